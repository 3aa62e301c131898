using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.House;
using GaiaDrawingEnginee.Serialization;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// One wall of a room, from StartingPoint to EndingPoint; the walls of a room follow each other
    /// in drawing order. Doors and windows (DoubleFaceAttachment) and wall marks are kept by the house
    /// and found by the wall they are placed on.
    /// </summary>
    public class GaiaWall : DrawingElement
    {
        public GaiaPoint StartingPoint { get; set; }

        public GaiaPoint EndingPoint { get; set; }

        [XmlIgnore]
        public GaiaRoom Room { get; set; }

        public bool isArcWall { get; set; }

        /// <summary>How far the arc bulges out of its chord, in plan units.</summary>
        public int arcDepth { get; set; }

        /// <summary>1 clockwise, 2 counter-clockwise.</summary>
        public int arcOrientation { get; set; }

        /// <summary>The arc's outline as the 2D view last drew it (createArcPoint); not saved.</summary>
        [XmlIgnore]
        public List<Vector3> unityArcPoints { get; set; }

        /// <summary>The length the user confirmed, in display units (ten per plan unit).</summary>
        public int displayDistance { get; set; }

        /// <summary>True once the user has confirmed the wall's length.</summary>
        public bool isSetted { get; set; }

        /// <summary>The wall column mark this wall was built around (EnterDecorationChangeWallColumnAndflue).</summary>
        public string widthRelationWallColumnGUID { get; set; }

        internal GaiaHouse House
        {
            get { return Room == null ? null : Room.House; }
        }

        internal Vector2 Start
        {
            get { return StartingPoint.ToVector2(); }
        }

        internal Vector2 End
        {
            get { return EndingPoint.ToVector2(); }
        }

        internal Vector2 Direction
        {
            get { return (End - Start).normalized; }
        }

        public void createArcPoint(List<Vector3> points)
        {
            unityArcPoints = points;
        }

        /// <summary>Plan length from start to end (the chord, for an arc wall).</summary>
        public float GetWallRealDistance()
        {
            return Vector2.Distance(Start, End);
        }

        public GaiaWall GetLastWall()
        {
            return Room.Neighbour(this, -1);
        }

        public GaiaWall GetNextWall()
        {
            return Room.Neighbour(this, 1);
        }

        /// <summary>True when the previous wall runs on in the same line into this one.</summary>
        public bool lastWallIsInLine()
        {
            return PlanMath.InLine(GetLastWall(), this);
        }

        public bool nextWallIsInLine()
        {
            return PlanMath.InLine(this, GetNextWall());
        }

        /// <summary>All walls of the room in drawing order, starting with this one.</summary>
        public List<GaiaWall> GetReSequenceAllWalls()
        {
            var walls = Room.Walls;
            int i = walls.IndexOf(this);
            return walls.Skip(i).Concat(walls.Take(i)).ToList();
        }

        public List<WallMark> GetRoomWallMarks()
        {
            return House.WallMarks.FindAll(m => m.Wall == this);
        }

        /// <summary>Doors, windows and openings whose face or back lies on this wall.</summary>
        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return House.DoubleFaceAttachments.FindAll(a => a.AttachedWallFaceGUID == GUID || a.AttachedWallBackGUID == GUID);
        }

        /// <summary>The L window whose second leg lies on this wall, or null.</summary>
        public DoubleFaceAttachment GetLWinBDoubleFaceAttachments()
        {
            return House.DoubleFaceAttachments.Find(a => a.LWinBWallGUID == GUID);
        }

        /// <summary>Distance of a plan point along the wall from its start.</summary>
        internal float Along(Vector2 p)
        {
            return Vector2.Dot(p - Start, Direction);
        }

        /// <summary>The point at the given distance along the wall from its start.</summary>
        internal Vector2 At(float along)
        {
            return Start + Direction * along;
        }
    }
}
