using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    /// <summary>
    /// Drawing a rectangle room by dragging: point1 is the corner pressed, point4 follows the cursor,
    /// point2 and point3 are the other corners (walls 1-2, 2-4, 4-3, 3-1); and the clean-up of the
    /// layout after an edit: walls split where they meet, points joined to no wall dropped.
    /// </summary>
    public class DrawRect
    {
        /// <summary>
        /// Shortest side of a rectangle that makes a room; FromPointToDo.addAthenaWalls makes no
        /// shorter wall.
        /// </summary>
        private const float MinSide = 10f;

        public static AthenaPoint point1 = null;
        public static AthenaPoint point2 = null;
        public static AthenaPoint point3 = null;
        public static AthenaPoint point4 = null;

        public static GameObject PointObj2 = null;
        public static GameObject PointObj3 = null;
        public static GameObject PointObj4 = null;

        /// <summary>
        /// Snaps the first corner to a point within the snap radius, else onto a wall.
        /// </summary>
        public static void ConfirmStartPointPosition(Vector2 screenPoint, out Vector2 confirmPoint)
        {
            DrawRoom.Snap(screenPoint, out confirmPoint);
        }

        /// <summary>
        /// Puts the corner opposite point1 at (v.x, v.y) and the two others on the axes through
        /// point1 and v.
        /// </summary>
        public static void SetPointTransform(Vector3 v)
        {
            if (point1 == null)
                return;
            if (point4 != null)
                point4.SetPointByXY(v.x, v.y);
            if (point2 != null)
                point2.SetPointByXY(v.x, point1.Z);
            if (point3 != null)
                point3.SetPointByXY(point1.X, v.y);
        }

        /// <summary>
        /// Whether the rectangle is wide and deep enough to make a room.
        /// </summary>
        public static bool IfCreateRoom()
        {
            return point1 != null && point4 != null && point2 != null && point3 != null
                && Mathf.Abs(point4.X - point1.X) >= MinSide && Mathf.Abs(point4.Z - point1.Z) >= MinSide;
        }

        public static void SetPointNull()
        {
            point1 = point2 = point3 = point4 = null;
            PointObj2 = PointObj3 = PointObj4 = null;
        }

        /// <summary>
        /// Splits every wall at each wall's end point lying inside it and splits two walls that cross
        /// at the crossing, so that walls meet only at their end points (points no wall uses, which
        /// ClearOnePoint drops, cut nothing).
        /// </summary>
        public static void WallToWall()
        {
            var solution = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution;
            var math = DrawRoomScript.drawRoomScript.shareMathD;
            for (int i = 0; i < solution.Walls.Count; i++)
            {
                AthenaWall wall = solution.Walls[i];
                AthenaPoint s = wall == null ? null : wall.StartingPointData;
                AthenaPoint e = wall == null ? null : wall.EndingPointData;
                if (s == null || e == null)
                    continue;
                Vector2 a = s.toVector2();
                Vector2 b = e.toVector2();
                AthenaPoint cut = null;
                foreach (AthenaPoint p in solution.Points)
                {
                    if (p != null && p != s && p != e && p.getRelationWalls().Count > 0 && math.CheckPointInSegment(a, b, p.toVector2())
                        && Vector2.Distance(a, p.toVector2()) > 1f && Vector2.Distance(b, p.toVector2()) > 1f)
                    {
                        cut = p;
                        break;
                    }
                }
                for (int j = 0; cut == null && j < solution.Walls.Count; j++)
                {
                    AthenaWall other = solution.Walls[j];
                    AthenaPoint os = other == null ? null : other.StartingPointData;
                    AthenaPoint oe = other == null ? null : other.EndingPointData;
                    Vector2 cross;
                    if (os == null || oe == null || os == s || os == e || oe == s || oe == e
                        || math.GetIntersections(a, b, os.toVector2(), oe.toVector2(), out cross) == 0)
                        continue;
                    if (Mathf.Min(Vector2.Distance(cross, a), Vector2.Distance(cross, b)) <= 1f
                        || Mathf.Min(Vector2.Distance(cross, os.toVector2()), Vector2.Distance(cross, oe.toVector2())) <= 1f)
                        continue;
                    cut = AthenaPoint.CreatePoint(new Vector3(cross.x, 0, cross.y));
                    solution.Points.Add(cut);
                    other.SplitWallByPoint(cut);
                }
                if (cut != null)
                {
                    // Splitting moves walls in the list: start over until nothing is split.
                    wall.SplitWallByPoint(cut);
                    i = -1;
                }
            }
        }

        /// <summary>
        /// Drops the points that no wall uses, except the point a chain being drawn ends at.
        /// </summary>
        public static void ClearOnePoint()
        {
            List<AthenaPoint> points = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points;
            for (int i = points.Count - 1; i >= 0; i--)
            {
                if (points[i] != null && points[i] != DrawRoom.lastPoint && points[i].getRelationWalls().Count == 0)
                    points.RemoveAt(i);
            }
        }
    }
}
