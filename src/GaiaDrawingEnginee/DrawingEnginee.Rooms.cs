/*
 * Builds and edits the rooms of the plan. A room starts as one wall between two plan points: at
 * the entrance door, freely, or behind an existing door. AddPointToRoom then adds it one corner at
 * a time and CloseRoom closes it, after which its walls can be resized, cut into arcs or stepped
 * round columns. Each changing step checks its input, then calls Record, edits House and ends with
 * Done, while queries answer through Answer without a snapshot or log. Points[k] is the start of
 * Walls[k], and neighbouring walls share GaiaPoint objects, so moving one point moves both walls;
 * ReplaceRun and Resize keep doors, windows and wall marks attached while walls are split, merged
 * or moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    /// <summary>Drawing rooms: starting from a door, adding corners, closing, sizing walls, arcs.</summary>
    public partial class DrawingEnginee
    {
        /// <summary>
        /// Starts the first room at the entrance door: its first wall runs from the door's right
        /// point to its left point, and the door sits on it, distance from the wall's start.
        /// backPoints lie just behind the door line, outside the room.
        /// </summary>
        public StartDrawingResult Start(Vector3 rightPoint, Vector3 leftPoint, List<Vector3> backPoints, Specification3 specification,
            int distance, int height, bool mirrorX, bool mirrorZ, Specification3 displaySpecification)
        {
            var result = new StartDrawingResult();
            Vector2 a = PlanMath.Plan(rightPoint), b = PlanMath.Plan(leftPoint);
            // A door needs a specification, two distinct ends and back points strictly on one side
            // of the door line. With ends (0,0) and (900,0), back points all below the line pass,
            // but one point on the line or above it makes OneSide false.
            if (specification == null || Vector2.Distance(a, b) < PlanMath.Tolerance || !OneSide(a, b, backPoints))
            {
                return Fail(result, "入口门的位置不正确");
            }
            // Record runs only after every check, so its snapshot is the plan before this step and
            // a rejected call leaves the undo stack untouched.
            Record();
            // The first wall runs from the right point to the left point, so the door's offset on
            // its face is measured from the right point.
            var room = NewRoom(a, b);
            room.RoomHeight = height;
            House.DoubleFaceAttachments.Add(new DoubleFaceAttachment
            {
                Type = AttachmentType.Door,
                IsEntrance = true,
                Specification = specification.Copy(),
                displaySpecification = displaySpecification?.Copy(),
                mirrorX = mirrorX,
                mirrorZ = mirrorZ,
                HeightFromGround = 0,
                AttachedWallFaceGUID = room.Walls[0].GUID,
                OffsetOfFaceWallLineStartingPoint = distance
            });
            return Done(result);
        }

        /// <summary>Starts a room drawn freely, without a door: its first wall runs from startPoint to endPoint.</summary>
        public StartDrawingResult Start(Vector3 startPoint, Vector3 endPoint)
        {
            var result = new StartDrawingResult();
            Vector2 a = PlanMath.Plan(startPoint), b = PlanMath.Plan(endPoint);
            if (Vector2.Distance(a, b) < PlanMath.Tolerance)
            {
                return Fail(result, "两个点重合");
            }
            // A free start is refused while the current room is still open; an entrance start
            // makes no such check.
            if (Result.CurrentRoom != null && !Result.CurrentRoom.IsClosed)
            {
                return Fail(result, "请先闭合当前的房间");
            }
            Record();
            NewRoom(a, b);
            return Done(result);
        }

        /// <summary>
        /// Starts a new room on the far side of a door of a drawn room, as Start does for the
        /// entrance: the door becomes the face of the new room's first wall.
        /// </summary>
        public CommonActionResult CreateNewRoom(DoubleFaceAttachment attachment, Vector3 rightPoint, Vector3 leftPoint, Specification3 specification,
            List<Vector3> backPoints, int distance)
        {
            var result = new CommonActionResult();
            Vector2 a = PlanMath.Plan(rightPoint), b = PlanMath.Plan(leftPoint);
            if (attachment == null || !House.DoubleFaceAttachments.Contains(attachment))
            {
                return Fail(result, "门不存在");
            }
            // Only a door whose face side has no wall yet can start a room; the new room's first
            // wall takes that side.
            if (attachment.AttachedWallFaceGUID != null)
            {
                return Fail(result, "这扇门的两侧都已经有房间");
            }
            if (Result.CurrentRoom != null && !Result.CurrentRoom.IsClosed)
            {
                return Fail(result, "请先闭合当前的房间");
            }
            if (Vector2.Distance(a, b) < PlanMath.Tolerance || !OneSide(a, b, backPoints))
            {
                return Fail(result, "门的位置不正确");
            }
            Record();
            var room = NewRoom(a, b);
            // The new room remembers the door it was drawn from by GUID.
            room.StartAttachmentGUID = attachment.GUID;
            attachment.AttachedWallFaceGUID = room.Walls[0].GUID;
            attachment.OffsetOfFaceWallLineStartingPoint = distance;
            // With a null specification the door keeps the one it already has.
            if (specification != null)
            {
                attachment.Specification = specification.Copy();
            }
            return Done(result);
        }

        /// <summary>Adds a wall from the room's last point to a new corner.</summary>
        public AddPointToLineActionResult AddPointToRoom(GaiaRoom room, GaiaPoint lastPoint, Vector3 point)
        {
            var result = new AddPointToLineActionResult();
            Vector2 p = PlanMath.Plan(point);
            // The coincidence test runs only when Continuing found no error, because lastPoint may
            // be null in that case.
            string error = Continuing(room, lastPoint);
            if (error == null && Vector2.Distance(p, lastPoint.ToVector2()) < PlanMath.Tolerance)
            {
                error = "两个点重合";
            }
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            // The new wall joins the room's current last point to p.
            AddCorner(room, p);
            Result.CurrentRoom = room;
            // The next closing suggestions are returned with every added corner.
            result.SuggestionClosingPoints = Suggestions(room);
            return Done(result);
        }

        /// <summary>
        /// Closes the room through the given corner, or straight from the last point to the first
        /// when the corner is one of those two.
        /// </summary>
        public CommonActionResult CloseRoom(GaiaRoom room, GaiaPoint lastPoint, Vector3 point)
        {
            var result = new CommonActionResult();
            string error = Continuing(room, lastPoint);
            if (error != null)
            {
                return Fail(result, error);
            }
            Vector2 p = PlanMath.Plan(point);
            // Clicking on the last point or on the first point closes with a single wall; any
            // other point adds that corner first and then the closing wall.
            bool straight = Vector2.Distance(p, lastPoint.ToVector2()) < PlanMath.Tolerance || Vector2.Distance(p, room.FirstProint.ToVector2()) < PlanMath.Tolerance;
            // A room of one wall can close only through a new corner: 1 + 2 = 3 walls pass, while
            // a straight close gives 1 + 1 = 2 and fails.
            if (room.Walls.Count + (straight ? 1 : 2) < 3)
            {
                return Fail(result, "房间至少需要三面墙");
            }
            Record();
            if (!straight)
            {
                AddCorner(room, p);
            }
            // GetLastPoint is read after AddCorner, so the closing wall starts at the new corner
            // when one was added.
            room.Walls.Add(new GaiaWall { StartingPoint = room.GetLastPoint(), EndingPoint = room.FirstProint });
            room.IsClosed = true;
            Result.CurrentRoom = room;
            return Done(result);
        }

        /// <summary>Corners that would close the open room with square corners, then its last point (closing it straight).</summary>
        public AddPointToLineActionResult GetSuggestionClosingPoints(GaiaRoom room)
        {
            var result = new AddPointToLineActionResult();
            if (room == null || room.IsClosed)
            {
                return Fail(result, "没有正在绘制的房间");
            }
            result.SuggestionClosingPoints = Suggestions(room);
            // Answer sets success without Link, log or undo notification, because nothing in the
            // plan changes.
            return Answer(result);
        }

        /// <summary>
        /// Sets a wall's length (plan units) by moving its end point along it. The walls after it move
        /// along, keeping their lengths, up to the next wall parallel to it, which stretches instead.
        /// displayDistance is the length as typed, in display units.
        /// </summary>
        public SetWallDistanceActionResult SetWallDistance(GaiaRoom room, GaiaWall wall, int distance, int displayDistance)
        {
            var result = new SetWallDistanceActionResult();
            if (room == null || wall == null || wall.Room != room)
            {
                return Fail(result, "墙体不存在");
            }
            Action resize = null;
            // A non-positive length is rejected before Resize runs. Resize only works out the
            // change and hands it back as an action.
            string error = distance <= 0 ? "墙的长度必须大于0" : Resize(wall, distance, out resize);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            // The change is applied after Record, so the snapshot still holds the old geometry.
            resize();
            wall.displayDistance = displayDistance;
            // The typed length is kept apart from the geometric one, and isSetted marks the wall
            // as sized.
            wall.isSetted = true;
            result.refreshRoomGUIDs.Add(room.GUID);
            return Done(result);
        }

        /// <summary>
        /// Cuts an arc into a straight wall: offset is where it starts along the wall (plan units),
        /// length and depth are in display units; orientation 1 is clockwise, 2 counter-clockwise.
        /// </summary>
        public AddArcWallActionResult AddArcWall(GaiaWall wall, float offset, int length, int arcOrientation, int arcDepth)
        {
            var result = new AddArcWallActionResult();
            // Only straight walls with a room and no spans can take an arc.
            if (wall == null || wall.Room == null || wall.isArcWall || Spans(wall).Any())
            {
                return Fail(result, "只能在没有门窗的直墙上添加弧形墙");
            }
            // Display units are divided by ten to give plan units, so a length of 3000 is an arc
            // of 300 on the wall.
            float wallLength = wall.GetWallRealDistance(), arc = length / 10f;
            // The arc may exceed the wall by up to the tolerance, and that slack is clamped away
            // below.
            if (arc < PlanMath.Tolerance || arc > wallLength + PlanMath.Tolerance || arcDepth <= 0)
            {
                return Fail(result, "弧形墙的尺寸不正确");
            }
            Record();
            arc = Math.Min(arc, wallLength);
            // The start is clamped so the whole arc fits. On a wall of 500 with an arc of 300, an
            // offset of 350 gives from 200 and to 500.
            float from = Mathf.Clamp(offset, 0, wallLength - arc), to = from + arc;
            var path = new List<Vector2> { wall.Start };
            if (from >= PlanMath.Tolerance)
            {
                path.Add(wall.At(from));
            }
            // A piece shorter than the tolerance at either end is not made, so the arc then
            // reaches the wall's corner.
            if (to <= wallLength - PlanMath.Tolerance)
            {
                path.Add(wall.At(to));
            }
            path.Add(wall.End);
            var pieces = ReplaceRun(wall.Room, new List<GaiaWall> { wall }, path, result.deleteWallMarkGUIDs);
            // When a leading straight piece exists the arc is the second piece; otherwise it is
            // the first. With from 100 and to 400 on a wall of 500 the path has four points,
            // giving three pieces with the arc in the middle.
            var arcWall = pieces[from >= PlanMath.Tolerance ? 1 : 0];
            arcWall.isArcWall = true;
            arcWall.arcOrientation = arcOrientation;
            // This is integer division, so a depth of 25 is stored as 2.
            arcWall.arcDepth = arcDepth / 10;
            arcWall.displayDistance = length;
            // Marks that ReplaceRun moved onto the arc piece are dropped. Their original GUIDs are
            // already listed in deleteWallMarkGUIDs.
            House.WallMarks.RemoveAll(m => m.Wall == arcWall);
            result.deleteWallGUID = wall.GUID;
            result.refreshWalls = pieces;
            return Done(result);
        }

        /// <summary>Changes an arc wall's chord length, side and depth (display units).</summary>
        public SetWallDistanceActionResult UpdateArcWall(GaiaWall wall, int length, int arcOrientation, int arcDepth)
        {
            var result = new SetWallDistanceActionResult();
            if (wall == null || wall.Room == null || !wall.isArcWall)
            {
                return Fail(result, "不是弧形墙");
            }
            Action resize = null;
            // The minimum length matches AddArcWall's check on length / 10. A new chord is applied
            // through Resize, moving the following walls like SetWallDistance.
            string error = length < 10 * PlanMath.Tolerance || arcDepth <= 0 ? "弧形墙的尺寸不正确" : Resize(wall, length / 10f, out resize);
            if (error != null)
            {
                return Fail(result, error);
            }
            Record();
            resize();
            wall.arcOrientation = arcOrientation;
            wall.arcDepth = arcDepth / 10;
            wall.displayDistance = length;
            wall.isSetted = true;
            result.refreshRoomGUIDs.Add(wall.Room.GUID);
            return Done(result);
        }

        /// <summary>Turns an arc wall back into a straight one, joined with the straight walls in line on either side.</summary>
        public DeleteArcWallActionResult DeleteArcWall(GaiaWall wall)
        {
            var result = new DeleteArcWallActionResult();
            if (wall == null || wall.Room == null || !wall.isArcWall)
            {
                return Fail(result, "不是弧形墙");
            }
            Record();
            var run = new List<GaiaWall> { wall };
            GaiaWall last = wall.GetLastWall(), next = wall.GetNextWall();
            // A straight neighbour in line with the arc is merged with it, so the result is one
            // straight wall rather than three collinear ones.
            if (last != null && !last.isArcWall && PlanMath.InLine(last, wall))
            {
                run.Insert(0, last);
            }
            // When the walls before and after are the same wall, it is taken into the run only
            // once.
            if (next != null && next != last && !next.isArcWall && PlanMath.InLine(wall, next))
            {
                run.Add(next);
            }
            // A path of only the run's two ends makes ReplaceRun build a single wall and drop the
            // corners between.
            ReplaceRun(wall.Room, run, new List<Vector2> { run[0].Start, run[run.Count - 1].End }, result.deleteWallMarkGUIDs);
            result.deleteWallGUIDs.AddRange(run.Select(w => w.GUID));
            return Done(result);
        }

        /// <summary>Removes a room with everything placed in it; a door it shares with another room stays there.</summary>
        public CommonActionResult DeleteRoom(GaiaRoom room)
        {
            var result = new CommonActionResult();
            if (room == null || !House.Rooms.Contains(room))
            {
                return Fail(result, "房间不存在");
            }
            if (!room.roomCanBeDeleted())
            {
                return Fail(result, "有房间是从这个房间画出来的，不能删除");
            }
            Record();
            // Wall GUIDs are collected once so that attachments can be matched against them by
            // GUID.
            var walls = new HashSet<string>(room.Walls.Select(w => w.GUID));
            House.WallMarks.RemoveAll(m => room.Walls.Contains(m.Wall));
            House.RoomFloorMarks.RemoveAll(m => m.Room == room);
            House.Beams.RemoveAll(b => b.Room == room);
            House.Comments.RemoveAll(c => c.Room == room);
            foreach (var a in House.DoubleFaceAttachments)
            {
                // A door shared with another room loses only the side on this room and stays
                // attached to the other.
                if (walls.Contains(a.AttachedWallFaceGUID ?? ""))
                {
                    a.AttachedWallFaceGUID = null;
                }
                if (walls.Contains(a.AttachedWallBackGUID ?? ""))
                {
                    a.AttachedWallBackGUID = null;
                }
            }
            // An attachment is removed when it has no wall on either side, or when its
            // LWinBWallGUID names a wall of this room.
            House.DoubleFaceAttachments.RemoveAll(a => (a.AttachedWallFaceGUID == null && a.AttachedWallBackGUID == null) || walls.Contains(a.LWinBWallGUID ?? ""));
            House.Rooms.Remove(room);
            if (Result.CurrentRoom == room)
            {
                // The current room falls back to the last remaining room, or to null when none is
                // left.
                Result.CurrentRoom = House.Rooms.LastOrDefault();
            }
            return Done(result);
        }

        /// <summary>Sets a room's type and style codes and its height (millimetres).</summary>
        public ManagerRoomResult SetRoomTypeStryleHeight(GaiaRoom room, int roomType, int roomStyle, int roomHeight)
        {
            var result = new ManagerRoomResult();
            // A negative height fails with the same message as a missing room, while a height of 0
            // is accepted.
            if (room == null || !House.Rooms.Contains(room) || roomHeight < 0)
            {
                return Fail(result, "房间不存在");
            }
            Record();
            room.RoomType = roomType;
            room.RoomStyle = roomStyle;
            room.RoomHeight = roomHeight;
            return Done(result);
        }

        /// <summary>
        /// Before decorating: every wall column and flue marked on a wall of a closed room becomes
        /// part of the outline, the wall stepping in round it by the column's width; the new walls
        /// keep the column's GUID in widthRelationWallColumnGUID.
        /// </summary>
        public CommonActionResult EnterDecorationChangeWallColumnAndflue()
        {
            var result = new CommonActionResult();
            if (House.Rooms.Count == 0)
            {
                return Fail(result, "没有房间");
            }
            Record();
            // Only wall columns and flues with a specification, on straight walls of closed rooms,
            // are taken. A wall that already carries widthRelationWallColumnGUID is skipped, so a
            // column once stepped in is passed over on a later call.
            var columns = House.WallMarks.Where(m => (m.WallMarkType == WallMarkType.WallPole || m.WallMarkType == WallMarkType.SmokeExhause
                || m.WallMarkType == WallMarkType.CXLWallColumn) && m.Wall != null && m.Wall.Room.IsClosed && !m.Wall.isArcWall
                && m.Wall.widthRelationWallColumnGUID == null && m.Specification != null).ToList();
            foreach (var column in columns)
            {
                GaiaWall wall = column.Wall;
                float length = wall.GetWallRealDistance(), along = wall.Along(PlanMath.Plan(column.Position));
                // The column spans half its length either side of its position along the wall,
                // clipped to the wall. A column of length 100 at 200 along a wall of 400 spans 150
                // to 250.
                float from = Mathf.Clamp(along - column.Specification.Length / 2f, 0, length);
                float to = Mathf.Clamp(along + column.Specification.Length / 2f, 0, length);
                // A column that clips to nothing, or has no width, leaves the wall as it is.
                if (to - from < PlanMath.Tolerance || column.Specification.Width < PlanMath.Tolerance)
                {
                    continue;
                }
                // Start, end and the span points are read before any corner moves, so later steps
                // use the original line.
                Vector2 inward = Inward(wall) * column.Specification.Width, a = wall.At(from), b = wall.At(to), start = wall.Start, end = wall.End;
                // The path goes along the wall, in by the column's width, across, back out and on
                // to the end. A column in mid-wall gives six points and five pieces.
                var path = new List<Vector2> { start };
                if (from >= PlanMath.Tolerance)
                {
                    path.Add(a);
                }
                path.Add(a + inward);
                path.Add(b + inward);
                if (to <= length - PlanMath.Tolerance)
                {
                    path.Add(b);
                }
                path.Add(end);
                // A column in a corner moves the corner itself, so the wall beside it gets shorter.
                if (from < PlanMath.Tolerance)
                {
                    // Here a was not added, so path[1] is a + inward; the shared corner moves
                    // there and the previous wall follows it.
                    Move(wall.StartingPoint, path[1]);
                    path.RemoveAt(0);
                }
                if (to > length - PlanMath.Tolerance)
                {
                    // Here b was not added, so the second-last point is b + inward; the shared end
                    // corner moves there, changing the next wall.
                    Move(wall.EndingPoint, path[path.Count - 2]);
                    path.RemoveAt(path.Count - 1);
                }
                // ReplaceRun takes the first and last corners from the wall's own points, which
                // are already moved, so only the path's inner points become new corners. The
                // replaced mark GUIDs are discarded here.
                var pieces = ReplaceRun(wall.Room, new List<GaiaWall> { wall }, path, new List<string>());
                // Pieces whose midpoint is off the original line form the step round the column.
                foreach (var piece in pieces.Where(w => PlanMath.DistanceToSegment((w.Start + w.End) / 2, start, end) > PlanMath.Tolerance))
                {
                    piece.widthRelationWallColumnGUID = column.GUID;
                    // The inset face parallel to the original wall becomes the column's wall.
                    // Other marks of the old wall, including later columns in the list, were
                    // already moved onto the nearest pieces by ReplaceRun.
                    if (PlanMath.Parallel(piece.Direction, (end - start).normalized))
                    {
                        column.Wall = piece;
                    }
                }
            }
            return Done(result);
        }

        /// <summary>Whether a plan point lies inside a closed room.</summary>
        public IsPointInRoomResult IsPointInRoom(GaiaRoom room, Vector3 point)
        {
            var result = new IsPointInRoomResult();
            if (room == null || !room.IsClosed)
            {
                return Fail(result, "房间未闭合");
            }
            // The test uses the room's corner points as a polygon in plan.
            result.IsInRoom = Contains(room, PlanMath.Plan(point));
            return Answer(result);
        }

        /// <summary>
        /// For each side point of a mark's box, the nearest wall of the room straight out from it in
        /// the side's direction (the point itself when no wall is there).
        /// </summary>
        public GetRelatedWallsResult GetRoomFloowMarkRelatedWalls(GaiaRoom room, RoomFloorMark floorMark, List<BoxPoint> boxPoints)
        {
            var result = new GetRelatedWallsResult();
            // Without a room, the floor mark's own room is used.
            room = room ?? (floorMark == null ? null : floorMark.Room);
            if (room == null || boxPoints == null)
            {
                return Fail(result, "房间不存在");
            }
            foreach (var boxPoint in boxPoints)
            {
                Vector2 p = PlanMath.Plan(boxPoint.Point), d = Step(boxPoint.PositionType);
                // For each wall the distance along the ray is taken, and the smallest non-negative
                // one wins. A point lying on a wall gives 0, and with no such distance the default
                // 0 leaves the hit at p.
                float nearest = room.Walls.Select(w => PlanMath.Ray(p, d, w.Start, w.End)).Where(t => t >= 0).DefaultIfEmpty(0).Min();
                Vector2 hit = p + d * nearest;
                // The box point's height is kept, and only plan x and z come from the hit.
                result.Results.Add(new BoxPointToLine { BoxPoint = boxPoint.Point, LinePoint = new Vector3(hit.x, boxPoint.Point.y, hit.y) });
            }
            return Answer(result);
        }

        GaiaRoom NewRoom(Vector2 a, Vector2 b)
        {
            var room = new GaiaRoom();
            // The two points are new GaiaPoints, and the first wall holds those same objects so
            // that later moves reach it.
            room.Points.Add(GaiaPoint.At(a));
            room.Points.Add(GaiaPoint.At(b));
            room.Walls.Add(new GaiaWall { StartingPoint = room.Points[0], EndingPoint = room.Points[1] });
            House.Rooms.Add(room);
            // A new room always becomes the current room.
            Result.CurrentRoom = room;
            return room;
        }

        static void AddCorner(GaiaRoom room, Vector2 p)
        {
            // The last point is read before the corner is added, so the new wall joins the old end
            // to the new corner.
            var last = room.GetLastPoint();
            var corner = GaiaPoint.At(p);
            room.Points.Add(corner);
            room.Walls.Add(new GaiaWall { StartingPoint = last, EndingPoint = corner });
        }

        static string Continuing(GaiaRoom room, GaiaPoint lastPoint)
        {
            if (room == null || room.IsClosed)
            {
                return "没有正在绘制的房间";
            }
            // The given point must be the room's last point, so a room grows only from its end.
            return lastPoint != null && lastPoint == room.GetLastPoint() ? null : "只能从房间的最后一个点继续画";
        }

        /// <summary>True when all the given points lie strictly on one side of the line ab.</summary>
        static bool OneSide(Vector2 a, Vector2 b, List<Vector3> points)
        {
            if (points == null || points.Count == 0)
            {
                return false;
            }
            // The sign of the cross product tells the side of ab. A point exactly on the line
            // gives 0, and one zero or mixed signs make the test fail.
            var sides = points.Select(p => Math.Sign(PlanMath.Cross(b - a, PlanMath.Plan(p) - a))).ToList();
            return sides.All(s => s != 0 && s == sides[0]);
        }

        static List<Vector3> Suggestions(GaiaRoom room)
        {
            var points = new List<Vector3>();
            Vector2 first = room.FirstProint.ToVector2(), last = room.GetLastPoint().ToVector2(), square;
            // The axis-aligned corners pair one point's x with the other's z. With first (0,0) and
            // last (400,300) they are (400,0) and (0,300).
            var candidates = new List<Vector2> { new Vector2(last.x, first.y), new Vector2(first.x, last.y) };
            if (PlanMath.Intersect(last, PlanMath.Normal(room.Walls[room.Walls.Count - 1].Direction), first, PlanMath.Normal(room.Walls[0].Direction), out square))
            {
                // A square corner found by PlanMath.Intersect is tried before the axis-aligned
                // ones.
                candidates.Insert(0, square);
            }
            foreach (var c in candidates)
            {
                // At most two corners are kept. A candidate on an existing corner, or on one
                // already kept, is skipped.
                if (points.Count < 2 && room.Points.All(p => Vector2.Distance(p.ToVector2(), c) >= PlanMath.Tolerance)
                    && points.All(p => Vector2.Distance(PlanMath.Plan(p), c) >= PlanMath.Tolerance))
                {
                    points.Add(new Vector3(c.x, 0, c.y));
                }
            }
            if (room.Walls.Count >= 2)
            {
                // The last point is offered as the straight close that CloseRoom accepts once
                // there are at least two walls.
                points.Add(new Vector3(last.x, 0, last.y));
            }
            return points;
        }

        /// <summary>
        /// Works out how the wall's end moves to give it the new length (see SetWallDistance); the
        /// change is made by the returned action. Returns why it cannot be done, or null.
        /// </summary>
        string Resize(GaiaWall wall, float length, out Action apply)
        {
            apply = null;
            GaiaRoom room = wall.Room;
            var walls = room.Walls;
            int i = walls.IndexOf(wall), n = walls.Count;
            // The shift moves the end along the wall by the length change: from 300 to 400 it is
            // 100 along Direction.
            Vector2 shift = wall.Direction * (length - wall.GetWallRealDistance());
            var moved = new HashSet<GaiaPoint> { wall.EndingPoint };
            // The end points of the following walls move with the shift. The walk stops at a wall
            // parallel to the resized one, at the wall ending on its start, or at the end of an
            // open room. In a 400×300 rectangle, sizing the bottom wall to 500 moves the right
            // wall's two ends and stops at the top wall.
            for (int k = 1; k < n && (room.IsClosed || i + k < n); k++)
            {
                var w = walls[(i + k) % n];
                if (PlanMath.Parallel(w, wall) || w.EndingPoint == wall.StartingPoint)
                {
                    break;
                }
                moved.Add(w.EndingPoint);
            }
            // The function gives any point's position after the shift without changing the plan
            // yet.
            Func<GaiaPoint, Vector2> at = p => moved.Contains(p) ? p.ToVector2() + shift : p.ToVector2();
            foreach (var w in walls)
            {
                Vector2 now = at(w.EndingPoint) - at(w.StartingPoint);
                // Every wall must keep a non-zero length and its direction. A wall that would
                // shrink to nothing or flip rejects the change.
                if (now.magnitude < PlanMath.Tolerance || Vector2.Dot(now, w.End - w.Start) <= 0)
                {
                    return "尺寸错误，墙的长度不够";
                }
            }
            // Attachments on a wall whose start moves keep their place in the plan.
            var stretched = walls.Where(w => moved.Contains(w.StartingPoint) && !moved.Contains(w.EndingPoint)).ToList();
            var translated = walls.Where(w => moved.Contains(w.StartingPoint) && moved.Contains(w.EndingPoint)).ToList();
            foreach (var w in stretched.Concat(new[] { wall }))
            {
                // On a stretched wall, spans measured from the start shift by back, the shift's
                // part along that wall. For the top wall running in −x, back is −100, so a span at
                // 50–150 must fit at 150–250 within the new 500.
                float newLength = Vector2.Distance(at(w.StartingPoint), at(w.EndingPoint)), back = w == wall ? 0 : Vector2.Dot(shift, w.Direction);
                if (Spans(w).Any(s => s.From - back < -PlanMath.Tolerance || s.To - back > newLength + PlanMath.Tolerance))
                {
                    return "尺寸错误，墙上的门窗放不下";
                }
            }
            apply = () =>
            {
                foreach (var w in stretched)
                {
                    // The offsets are computed before the points move, using each wall's old
                    // direction, so doors and windows stay where they were in plan.
                    int back = (int)Math.Round(Vector2.Dot(shift, w.Direction));
                    foreach (var a in House.DoubleFaceAttachments)
                    {
                        if (a.AttachedWallFaceGUID == w.GUID)
                        {
                            a.OffsetOfFaceWallLineStartingPoint -= back;
                        }
                        if (a.AttachedWallBackGUID == w.GUID)
                        {
                            a.OffsetOfBackWallLineStartingPoint -= back;
                        }
                    }
                }
                // Marks on translated walls move by the shift, so they stay on their walls.
                foreach (var m in House.WallMarks.Where(m => translated.Contains(m.Wall)))
                {
                    m.Position += new Vector3(shift.x, 0, shift.y);
                }
                // Corners move last, and every wall sharing a moved GaiaPoint changes with it.
                foreach (var p in moved)
                {
                    Move(p, p.ToVector2() + shift);
                }
            };
            return null;
        }

        /// <summary>
        /// Replaces consecutive walls of a room by new walls along path (from the first wall's start
        /// to the last wall's end). Wall marks move to the nearest new wall under a new GUID (the old
        /// GUIDs are added to replacedMarks); doors and windows move there keeping their place.
        /// </summary>
        List<GaiaWall> ReplaceRun(GaiaRoom room, List<GaiaWall> run, List<Vector2> path, List<string> replacedMarks)
        {
            int i = room.Walls.IndexOf(run[0]);
            // A run that wraps past the list's end is first rotated to start at index 0. Walls and
            // points rotate by the same amount, so Points[k] stays the start of Walls[k]. With
            // four walls and a run of walls 3 and 0, 3 + 2 > 4 triggers this.
            if (i + run.Count > room.Walls.Count)
            {
                room.Walls = room.Walls.Skip(i).Concat(room.Walls.Take(i)).ToList();
                room.Points = room.Points.Skip(i).Concat(room.Points.Take(i)).ToList();
                i = 0;
            }
            // The run's own end points are reused as the first and last corners, so neighbouring
            // walls stay joined. Only the path's inner points become new GaiaPoints.
            var corners = new List<GaiaPoint> { run[0].StartingPoint };
            corners.AddRange(path.Skip(1).Take(path.Count - 2).Select(GaiaPoint.At));
            corners.Add(run[run.Count - 1].EndingPoint);
            // The run's inner corners are swapped for the path's inner ones. One wall with a
            // four-point path removes no points, inserts two and yields three pieces.
            room.Points.RemoveRange(i + 1, run.Count - 1);
            room.Points.InsertRange(i + 1, corners.Skip(1).Take(corners.Count - 2));
            var pieces = new List<GaiaWall>();
            for (int k = 0; k + 1 < corners.Count; k++)
            {
                pieces.Add(new GaiaWall { StartingPoint = corners[k], EndingPoint = corners[k + 1], Room = room });
            }
            room.Walls.RemoveRange(i, run.Count);
            room.Walls.InsertRange(i, pieces);
            // The nearest piece is picked by distance from the point to each piece segment.
            Func<Vector2, GaiaWall> nearest = p => pieces.OrderBy(w => PlanMath.DistanceToSegment(p, w.Start, w.End)).First();
            foreach (var mark in House.WallMarks.Where(m => run.Contains(m.Wall)))
            {
                replacedMarks.Add(mark.GUID);
                // A moved mark gets a new GUID, while its old one is reported through
                // replacedMarks.
                mark.GUID = Guid.NewGuid().ToString();
                mark.Wall = nearest(PlanMath.Plan(mark.Position));
            }
            foreach (var old in run)
            {
                foreach (var a in House.DoubleFaceAttachments)
                {
                    if (a.AttachedWallFaceGUID == old.GUID)
                    {
                        Vector2 c = old.At(a.OffsetOfFaceWallLineStartingPoint);
                        var w = nearest(c);
                        a.AttachedWallFaceGUID = w.GUID;
                        // The attachment's point on the old wall is found, then re-expressed as a
                        // rounded offset along the nearest piece.
                        a.OffsetOfFaceWallLineStartingPoint = (int)Math.Round(w.Along(c));
                    }
                    if (a.AttachedWallBackGUID == old.GUID)
                    {
                        Vector2 c = old.At(a.OffsetOfBackWallLineStartingPoint);
                        var w = nearest(c);
                        a.AttachedWallBackGUID = w.GUID;
                        a.OffsetOfBackWallLineStartingPoint = (int)Math.Round(w.Along(c));
                    }
                    if (a.LWinBWallGUID == old.GUID)
                    {
                        // LWinBWallGUID moves to the piece nearest the old wall's start.
                        a.LWinBWallGUID = nearest(old.Start).GUID;
                    }
                }
            }
            return pieces;
        }

        static void Move(GaiaPoint point, Vector2 to)
        {
            // The plan's z is stored in the Vector2's y.
            point.X = to.x;
            point.Z = to.y;
        }

        static bool Contains(GaiaRoom room, Vector2 p)
        {
            return PlanMath.Inside(room.Points.Select(x => x.ToVector2()).ToList(), p);
        }

        /// <summary>The unit normal of a wall pointing into its room.</summary>
        static Vector2 Inward(GaiaWall wall)
        {
            Vector2 left = PlanMath.Normal(wall.Direction);
            // The normal is used as it is when the outline's signed area is positive, and reversed
            // otherwise, so the result follows the winding of the room's points.
            return PlanMath.SignedArea(wall.Room.Points.Select(p => p.ToVector2()).ToList()) > 0 ? left : left * -1;
        }

        static Vector2 Step(DirectionType direction)
        {
            // 上 gives +z in plan, 下 −z, 左 −x, and any other value +x.
            switch (direction)
            {
                case DirectionType.上:
                    return new Vector2(0, 1);
                case DirectionType.下:
                    return new Vector2(0, -1);
                case DirectionType.左:
                    return new Vector2(-1, 0);
                default:
                    return new Vector2(1, 0);
            }
        }
    }
}
