/*
 * Adds, resizes, moves and deletes floor marks, wall fixtures, beams and comments in the House.
 * Each public method first validates its input and returns Fail with a message on any problem;
 * only after that does it call Record, change the model and return Done. Floor marks and beams are
 * checked with InRoom, which requires a closed room of the House that contains the plan point.
 * Wall fixtures go through OnWall, which snaps the point onto the wall and rejects a fixture that
 * overhangs the wall's ends or overlaps an opening found by Overlaps. Results that change a wall's
 * look put the wall's room in refreshRoomGUIDs.
 */
using System.Linq;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>Marks on floors and walls, beams and comments. Positions are plan units, y the height.</summary>
    public partial class DrawingEnginee
    {
        public ManagerRoomFloorMarkResult AddRoomFloorMark(GaiaRoom room, RoomFloorMarkType type, Vector3 position, Specification3 specification)
        {
            var result = new ManagerRoomFloorMarkResult();
            // A missing specification is reported before InRoom runs, so the Copy call below never
            // meets null.
            string error = specification == null ? "尺寸不正确" : InRoom(room, position);
            if (error != null)
            {
                return Fail(result, error);
            }
            // Record is reached only once every check has passed, so a rejected call changes
            // nothing.
            Record();
            result.AffactedRoomFloorMark = new RoomFloorMark { Room = room, RoomFloorMarkType = type, Position = position, Specification = specification.Copy() };
            House.RoomFloorMarks.Add(result.AffactedRoomFloorMark);
            return Done(result);
        }

        public ManagerRoomFloorMarkResult UpdateRoomFloorMark(RoomFloorMark floorMark, Specification3 specification)
        {
            var result = new ManagerRoomFloorMarkResult();
            string error = floorMark == null || !House.RoomFloorMarks.Contains(floorMark) || specification == null ? "地面标注不存在"
                : InRoom(floorMark.Room, floorMark.Position, specification);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            floorMark.Specification = specification.Copy();
            result.AffactedRoomFloorMark = floorMark;
            return Done(result);
        }

        public ManagerRoomFloorMarkResult DeleteRoomFloorMark(RoomFloorMark floorMark)
        {
            var result = new ManagerRoomFloorMarkResult();
            if (floorMark == null || !House.RoomFloorMarks.Contains(floorMark))
            {
                return Fail(result, "地面标注不存在");
            }
            Record();
            House.RoomFloorMarks.Remove(floorMark);
            result.AffactedRoomFloorMark = floorMark;
            return Done(result);
        }

        /// <summary>Moves a floor mark to a point inside the given room (its own room when null).</summary>
        public CommonActionResult MoveMark(GaiaRoom room, RoomFloorMark floorMark, Vector3 position)
        {
            var result = new CommonActionResult();
            // A null room keeps the mark in its own room, and a given room reassigns it; only the
            // point is tested there, not the mark's size.
            room = room ?? (floorMark == null ? null : floorMark.Room);
            string error = floorMark == null || !House.RoomFloorMarks.Contains(floorMark) ? "地面标注不存在" : InRoom(room, position);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            floorMark.Room = room;
            floorMark.Position = position;
            return Done(result);
        }

        /// <summary>
        /// Places a fixture on a wall, its middle at the point of the wall nearest position; a
        /// corner wall given must meet the wall. A wall column or flue rebuilds the wall (new GUID).
        /// </summary>
        public ManagerWallMarkResult AddWallMark(GaiaWall wall, WallMarkType type, Vector3 position, Specification3 specification, GaiaWall cornerWall)
        {
            var result = new ManagerWallMarkResult();
            Vector3 placed = position;
            // placed needs a starting value because OnWall, the only thing that sets it, is
            // skipped when the wall, its room or the specification is missing; on that path placed
            // is never used.
            string error = wall == null || wall.Room == null || specification == null ? "墙体不存在" : OnWall(wall, position, specification.Length, out placed);
            // The corner wall is checked only as being this wall's previous or next wall; it is
            // not stored on the mark.
            if (error == null && cornerWall != null && cornerWall != wall.GetLastWall() && cornerWall != wall.GetNextWall())
            {
                error = "两面墙不相连";
            }
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            result.AffactedWallMark = new WallMark { Wall = wall, WallMarkType = type, Position = placed, Specification = specification.Copy() };
            House.WallMarks.Add(result.AffactedWallMark);
            // For these two types Renew swaps the wall's GUID and rewrites the face, back and
            // L-window GUIDs of openings that used the old one, so they stay attached to the wall.
            if (type == WallMarkType.WallPole || type == WallMarkType.SmokeExhause)
            {
                Renew(wall);
            }
            result.refreshRoomGUIDs.Add(wall.Room.GUID);
            return Done(result);
        }

        public ManagerWallMarkResult UpdateWallMark(WallMark wallMark, Specification3 specification, Vector3 position)
        {
            var result = new ManagerWallMarkResult();
            Vector3 placed = position;
            // Unlike the floor-mark update, this one also moves the mark: the new position is
            // snapped onto the mark's own wall and checked there with the new length.
            string error = wallMark == null || !House.WallMarks.Contains(wallMark) || specification == null ? "墙面标注不存在"
                : OnWall(wallMark.Wall, position, specification.Length, out placed);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            wallMark.Specification = specification.Copy();
            wallMark.Position = placed;
            result.AffactedWallMark = wallMark;
            result.refreshRoomGUIDs.Add(wallMark.Wall.Room.GUID);
            return Done(result);
        }

        /// <summary>Moves a wall mark along its own wall (whatever room is given).</summary>
        public CommonActionResult MoveMark(GaiaRoom room, WallMark wallMark, Vector3 position)
        {
            var result = new CommonActionResult();
            Vector3 placed = position;
            // The room argument is not used; the mark stays on its wall and keeps its current
            // length, so only the new middle is tested.
            string error = wallMark == null || !House.WallMarks.Contains(wallMark) ? "墙面标注不存在"
                : OnWall(wallMark.Wall, position, wallMark.Specification.Length, out placed);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            wallMark.Position = placed;
            return Done(result);
        }

        public ManagerWallMarkResult DeleteWallMark(WallMark wallMark)
        {
            var result = new ManagerWallMarkResult();
            if (wallMark == null || !House.WallMarks.Contains(wallMark))
            {
                return Fail(result, "墙面标注不存在");
            }
            Record();
            House.WallMarks.Remove(wallMark);
            result.AffactedWallMark = wallMark;
            // The room to refresh is read from the removed mark's wall, which the mark still
            // references.
            result.refreshRoomGUIDs.Add(wallMark.Wall.Room.GUID);
            return Done(result);
        }

        public ManagerBeamResult AddBeam(GaiaRoom room, Vector3 position, Specification3 specification)
        {
            var result = new ManagerBeamResult();
            string error = specification == null ? "尺寸不正确" : InRoom(room, position);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            House.Beams.Add(new Beam { Room = room, Position = position, Specification = specification.Copy() });
            return Done(result);
        }

        public ManagerBeamResult UpdateBeam(Beam beam, Specification3 specification, Vector3 position)
        {
            var result = new ManagerBeamResult();
            // Beams get only the point test; the size check of the three-argument InRoom is used
            // by floor marks alone.
            string error = beam == null || !House.Beams.Contains(beam) || specification == null ? "梁不存在" : InRoom(beam.Room, position);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            beam.Specification = specification.Copy();
            beam.Position = position;
            return Done(result);
        }

        /// <summary>Moves a beam to a point inside the given room (its own room when null).</summary>
        public CommonActionResult MoveBeam(GaiaRoom room, Beam beam, Vector3 position)
        {
            var result = new CommonActionResult();
            // As with floor marks, a null room keeps the beam where it is and a given room becomes
            // its new room.
            room = room ?? (beam == null ? null : beam.Room);
            string error = beam == null || !House.Beams.Contains(beam) ? "梁不存在" : InRoom(room, position);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            beam.Room = room;
            beam.Position = position;
            return Done(result);
        }

        public ManagerBeamResult DeleteBeam(Beam beam)
        {
            var result = new ManagerBeamResult();
            if (beam == null || !House.Beams.Contains(beam))
            {
                return Fail(result, "梁不存在");
            }
            Record();
            House.Beams.Remove(beam);
            return Done(result);
        }

        /// <summary>Adds a note: its text stands at contentPosition and points at anchorPosition (drawing x, y).</summary>
        public ManagerCommentResult AddComment(GaiaRoom room, string content, Vector3 contentPosition, Vector3 anchorPosition)
        {
            // Comments are added without any check: room may be null and neither position is
            // tested.
            Record();
            House.Comments.Add(new Comment { Room = room, Content = content, ContentPosition = contentPosition, AnchorPosition = anchorPosition });
            return Done(new ManagerCommentResult());
        }

        public ManagerCommentResult UpdateCommentContent(Comment comment, string content)
        {
            var result = new ManagerCommentResult();
            if (comment == null || !House.Comments.Contains(comment))
            {
                return Fail(result, "没有选中备注");
            }
            Record();
            comment.Content = content;
            return Done(result);
        }

        public ManagerCommentResult DeleteComment(Comment comment)
        {
            var result = new ManagerCommentResult();
            if (comment == null || !House.Comments.Contains(comment))
            {
                return Fail(result, "没有选中备注");
            }
            Record();
            House.Comments.Remove(comment);
            return Done(result);
        }

        string InRoom(GaiaRoom room, Vector3 position)
        {
            // A room that is null, not in the House, or not closed fails before the containment
            // test, so Contains is asked only about closed rooms of this House.
            if (room == null || !House.Rooms.Contains(room) || !room.IsClosed)
            {
                return "房间未闭合";
            }
            return Contains(room, PlanMath.Plan(position)) ? null : "请放在房间内";
        }

        /// <summary>
        /// Why a floor mark of this size cannot stand in its room, or null: its box (Length along x, Width along z) no
        /// wider than the room's outline across (within the tolerance), so that it fits there; where it stands is the
        /// caller's (a column kept in its corner grows along its walls, then takes its margins).
        /// </summary>
        string InRoom(GaiaRoom room, Vector3 position, Specification3 specification)
        {
            // points stays null for a null room, but in that case the two-argument InRoom already
            // returns an error. The ?? then skips the extent test, so Max and Min never run on
            // null.
            var points = room == null ? null : room.Points.Select(p => p.ToVector2()).ToList();
            // For room points whose x runs from 0 to 3600, a mark of Length 3600 passes, and one
            // longer than 3600 plus the tolerance fails. Width is compared the same way against
            // the spread of the points' y.
            return InRoom(room, position) ?? (specification.Length > points.Max(p => p.x) - points.Min(p => p.x) + PlanMath.Tolerance
                || specification.Width > points.Max(p => p.y) - points.Min(p => p.y) + PlanMath.Tolerance ? "超出了房间的范围" : null);
        }

        /// <summary>Why a fixture of this length cannot have its middle at the wall point nearest position, or null.</summary>
        string OnWall(GaiaWall wall, Vector3 position, float length, out Vector3 placed)
        {
            // along is the distance along the wall, and half is half the fixture's length. For
            // example, a 600-long fixture at along 200 spans −100 to 500 and fails at the start
            // end, since −100 is below minus the tolerance.
            float along = wall.Along(PlanMath.Plan(position)), half = length / 2;
            Vector2 on = wall.At(along);
            // The snapped plan point fills x and z, while the given height is kept in y.
            placed = new Vector3(on.x, position.y, on.y);
            // Unlike the opening check, this one does not let a fixture run past the wall's ends
            // into a wall that continues in line.
            if (along - half < -PlanMath.Tolerance || along + half > wall.GetWallRealDistance() + PlanMath.Tolerance)
            {
                return "超出了墙体的范围";
            }
            // Passing null as self counts every opening on the wall, because a fixture owns none
            // of the spans.
            return Overlaps(wall, along - half, along + half, null) ? "与墙上的门窗重叠" : null;
        }
    }
}
