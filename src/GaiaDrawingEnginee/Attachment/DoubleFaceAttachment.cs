using System.Xml.Serialization;
using GaiaDrawingEnginee.House;
using UnityEngine;

namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// A door, window or opening through a wall. It can sit on one wall of a room or join two rooms:
    /// the face wall and the back wall run the opposite ways through the same opening. Each offset is
    /// the distance from that wall's start to the opening's middle.
    /// </summary>
    public class DoubleFaceAttachment : Attachment
    {
        public AttachmentType Type { get; set; }

        public string AttachedWallFaceGUID { get; set; }

        public string AttachedWallBackGUID { get; set; }

        /// <summary>For an L window: the wall its second leg (LWinBSpecification) lies on.</summary>
        public string LWinBWallGUID { get; set; }

        public int OffsetOfFaceWallLineStartingPoint { get; set; }

        public int OffsetOfBackWallLineStartingPoint { get; set; }

        /// <summary>Sill height above the floor, in plan units.</summary>
        public int? HeightFromGround { get; set; }

        public bool IsEntrance { get; set; }

        public bool mirrorX { get; set; }

        public bool mirrorZ { get; set; }

        /// <summary>True once the user has confirmed the size.</summary>
        public bool isSetted { get; set; }

        /// <summary>The size as the user typed it, in display units.</summary>
        public Specification3 displaySpecification { get; set; }

        public Specification3 LWinBSpecification { get; set; }

        public Specification3 LWinBDisplaySpecification { get; set; }

        /// <summary>Where the 2D view last showed the attachment (x, 0, y), set by the program.</summary>
        public Vector3 CADPosition { get; set; }

        internal GaiaHouse House { get; set; }

        [XmlIgnore]
        public GaiaWall faceWall
        {
            get { return House == null ? null : House.GetWall(AttachedWallFaceGUID); }
        }

        [XmlIgnore]
        public GaiaWall backWall
        {
            get { return House == null ? null : House.GetWall(AttachedWallBackGUID); }
        }
    }
}
