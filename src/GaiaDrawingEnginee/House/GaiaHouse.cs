using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.House
{
    /// <summary>
    /// The whole plan: the rooms with their walls and points, and everything placed in them. The
    /// Get methods hand out copies of the lists.
    /// </summary>
    public class GaiaHouse
    {
        public List<GaiaRoom> Rooms { get; set; } = new List<GaiaRoom>();

        public List<DoubleFaceAttachment> DoubleFaceAttachments { get; set; } = new List<DoubleFaceAttachment>();

        public List<WallMark> WallMarks { get; set; } = new List<WallMark>();

        public List<RoomFloorMark> RoomFloorMarks { get; set; } = new List<RoomFloorMark>();

        public List<Beam> Beams { get; set; } = new List<Beam>();

        public List<Comment> Comments { get; set; } = new List<Comment>();

        public List<GaiaRoom> GetRooms()
        {
            return new List<GaiaRoom>(Rooms);
        }

        /// <summary>
        /// Builds a new flat list on each call, rooms in list order and each room's walls in their
        /// own order; the walls themselves are not copied.
        /// </summary>
        public List<GaiaWall> GetWalls()
        {
            return Rooms.SelectMany(r => r.Walls).ToList();
        }

        public GaiaWall GetWall(string guid)
        {
            // A null guid returns null without searching; if GUIDs repeat, the first wall in that
            // order wins.
            return guid == null ? null : Rooms.SelectMany(r => r.Walls).FirstOrDefault(w => w.GUID == guid);
        }

        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            return new List<DoubleFaceAttachment>(DoubleFaceAttachments);
        }

        public List<WallMark> GetWallMarks()
        {
            return new List<WallMark>(WallMarks);
        }

        public WallMark GetWallMark(string guid)
        {
            // Returns null when no mark has this GUID.
            return WallMarks.Find(m => m.GUID == guid);
        }

        public List<RoomFloorMark> GetRoomFloorMarks()
        {
            return new List<RoomFloorMark>(RoomFloorMarks);
        }

        public RoomFloorMark GetRoomFloorMark(string guid)
        {
            return RoomFloorMarks.Find(m => m.GUID == guid);
        }

        public List<Beam> GetBeams()
        {
            return new List<Beam>(Beams);
        }

        public Beam GetBeam(string guid)
        {
            return Beams.Find(b => b.GUID == guid);
        }

        public List<Comment> GetComments()
        {
            return new List<Comment>(Comments);
        }

        /// <summary>Sets the back references (room to house, wall and point to room) after a change or a load.</summary>
        internal void Link()
        {
            // Run Link again after replacing Rooms or any room's point or wall list, since the
            // setters do not set these references. Marks, beams and comments get no back reference
            // here.
            foreach (var room in Rooms)
            {
                room.House = this;
                room.Points.ForEach(p => p.Room = room);
                room.Walls.ForEach(w => w.Room = room);
            }
            DoubleFaceAttachments.ForEach(a => a.House = this);
        }
    }
}
