using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.House;
using GaiaDrawingEnginee.Serialization;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// A room's outline: Walls[i] runs from Points[i] to Points[i + 1]. While the room is drawn it is
    /// open (one point more than walls); once closed the last wall ends at Points[0].
    /// </summary>
    public class GaiaRoom : DrawingElement
    {
        public List<GaiaPoint> Points { get; set; } = new List<GaiaPoint>();

        public List<GaiaWall> Walls { get; set; } = new List<GaiaWall>();

        public bool IsClosed { get; set; }

        /// <summary>Height in millimetres; 0 leaves the program's default.</summary>
        public int RoomHeight { get; set; }

        public int RoomStyle { get; set; }

        public int RoomType { get; set; }

        /// <summary>The door this room was drawn from (CreateNewRoom), if any.</summary>
        public string StartAttachmentGUID { get; set; }

        [XmlIgnore]
        public GaiaHouse House { get; set; }

        public GaiaPoint FirstProint
        {
            get { return Points.Count > 0 ? Points[0] : null; }
        }

        public GaiaPoint GetLastPoint()
        {
            return Points.Count > 0 ? Points[Points.Count - 1] : null;
        }

        public List<GaiaPoint> GetPoints()
        {
            return new List<GaiaPoint>(Points);
        }

        public List<GaiaWall> GetWalls()
        {
            return new List<GaiaWall>(Walls);
        }

        public List<Beam> GetBeams()
        {
            return House.Beams.FindAll(b => b.Room == this);
        }

        public List<DoubleFaceAttachment> getCurRoomAllDoubleFaceAttachment()
        {
            var guids = new HashSet<string>(Walls.Select(w => w.GUID));
            return House.DoubleFaceAttachments.FindAll(a => guids.Contains(a.AttachedWallFaceGUID ?? "")
                || guids.Contains(a.AttachedWallBackGUID ?? "") || guids.Contains(a.LWinBWallGUID ?? ""));
        }

        /// <summary>True once the room is closed and every wall and attachment of it is measured.</summary>
        public bool roomIsSetted()
        {
            return IsClosed && Walls.All(w => w.isSetted) && getCurRoomAllDoubleFaceAttachment().All(a => a.isSetted);
        }

        /// <summary>A room that another room was drawn from (through one of its doors) stays.</summary>
        public bool roomCanBeDeleted()
        {
            var own = new HashSet<string>(getCurRoomAllDoubleFaceAttachment().Select(a => a.GUID));
            return !House.Rooms.Any(r => r != this && r.StartAttachmentGUID != null && own.Contains(r.StartAttachmentGUID));
        }

        /// <summary>The wall step places before or after the given one; null past the ends of an open room.</summary>
        internal GaiaWall Neighbour(GaiaWall wall, int step)
        {
            int i = Walls.IndexOf(wall) + step;
            if (IsClosed)
            {
                return Walls.Count == 0 ? null : Walls[(i + Walls.Count) % Walls.Count];
            }
            return i >= 0 && i < Walls.Count ? Walls[i] : null;
        }
    }
}
