using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    /// <summary>
    /// Drawing a room point to point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution:
    /// the point the chain ends at, snapping of a new point, and the wall from the last point to it.
    /// </summary>
    public class DrawRoom
    {
        /// <summary>
        /// Snap radius in plan units for points, walls and the merging of points.
        /// </summary>
        private const float AdsorbRange = 20f;

        /// <summary>
        /// The point the chain being drawn ends at; null before the first click of a chain.
        /// </summary>
        public static AthenaPoint lastPoint = null;

        public static void RecordLastPoint(AthenaPoint point)
        {
            lastPoint = point;
        }

        public static void ClearLastPoint()
        {
            lastPoint = null;
        }

        /// <summary>
        /// Finds the nearest point other than pointGUID within range of screenPoint.
        /// </summary>
        public static bool JudgePointToPoint(Vector2 screenPoint, string pointGUID, float range, out AthenaPoint closePoint)
        {
            closePoint = null;
            float best = range;
            foreach (AthenaPoint item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (item == null || item.GUID == pointGUID)
                    continue;
                float dis = Vector2.Distance(item.toVector2(), screenPoint);
                if (dis < best)
                {
                    best = dis;
                    closePoint = item;
                }
            }
            return closePoint != null;
        }

        /// <summary>
        /// Snaps p to a point within AdsorbRange, else onto a wall within AdsorbRange; whether either
        /// caught it. When neither did, c is what FromPointToDo.JudgePointToWall leaves in it.
        /// </summary>
        internal static bool Snap(Vector2 p, out Vector2 c)
        {
            AthenaPoint closePoint;
            AthenaWall wall;
            if (JudgePointToPoint(p, null, AdsorbRange, out closePoint))
            {
                c = closePoint.toVector2();
                return true;
            }
            return FromPointToDo.JudgePointToWall(p, out c, out wall);
        }

        /// <summary>
        /// Snaps a tap to a point within AdsorbRange, else onto a wall within AdsorbRange, else lines
        /// it up horizontally or vertically with the last point.
        /// </summary>
        public static void ConfirmPointPosition(Vector2 screenPoint, out Vector2 confirmPoint)
        {
            if (Snap(screenPoint, out confirmPoint) || lastPoint == null)
                return;
            bool horizontal, vertical;
            DrawRoomScript.drawRoomScript.shareMathD.CheckPointHorizontalAndVertical(screenPoint, lastPoint.toVector2(), out horizontal, out vertical);
            if (horizontal)
                confirmPoint.y = lastPoint.Z;
            if (vertical)
                confirmPoint.x = lastPoint.X;
        }

        /// <summary>
        /// Adds the wall from lastPoint to newP. Walls it crosses are split at the crossing, and the
        /// new wall is cut at every crossing and every point lying on it; the pieces made are
        /// returned (none when there is no last point or both are one point).
        /// </summary>
        public static List<AthenaWall> CreateWall(AthenaPoint newP)
        {
            List<AthenaWall> walls = new List<AthenaWall>();
            if (lastPoint == null || newP == null || lastPoint.GUID == newP.GUID)
                return walls;
            var solution = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution;
            var math = DrawRoomScript.drawRoomScript.shareMathD;
            Vector2 a = lastPoint.toVector2();
            Vector2 b = newP.toVector2();
            List<AthenaPoint> cuts = new List<AthenaPoint> { lastPoint, newP };
            foreach (AthenaWall wall in solution.Walls.ToArray())
            {
                AthenaPoint s = wall == null ? null : wall.StartingPointData;
                AthenaPoint e = wall == null ? null : wall.EndingPointData;
                Vector2 cross;
                if (s == null || e == null || cuts.Contains(s) || cuts.Contains(e)
                    || math.GetIntersections(a, b, s.toVector2(), e.toVector2(), out cross) == 0)
                    continue;
                bool isNewPoint;
                AthenaPoint p = FromPointToDo.addAthenaPoints(cross.x, cross.y, out isNewPoint);
                if (p != s && p != e)
                    wall.SplitWallByPoint(p);
                if (!cuts.Contains(p))
                    cuts.Add(p);
            }
            foreach (AthenaPoint p in solution.Points)
            {
                if (p != null && !cuts.Contains(p) && math.CheckPointInSegment(a, b, p.toVector2()))
                    cuts.Add(p);
            }
            cuts.Sort((p, q) => Vector2.Distance(a, p.toVector2()).CompareTo(Vector2.Distance(a, q.toVector2())));
            for (int i = 1; i < cuts.Count; i++)
            {
                if (AthenaWall.GetWallByPoints(cuts[i - 1].GUID, cuts[i].GUID) != null)
                    continue;
                AthenaWall w = FromPointToDo.addAthenaWalls(cuts[i - 1], cuts[i]);
                if (w != null)
                    walls.Add(w);
            }
            return walls;
        }

        /// <summary>
        /// Merges every point into another point lying within the snap radius of it, as
        /// FromPointToDo.TestFusePoint and fusePoint do for one point.
        /// </summary>
        public static void PointToPoint()
        {
            var points = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points;
            foreach (AthenaPoint p in points.ToArray())
            {
                if (p != null && points.Contains(p) && FromPointToDo.TestFusePoint(p))
                {
                    if (lastPoint == p)
                        lastPoint = FromPointToDo.adsorbpoint;
                    FromPointToDo.fusePoint(p);
                }
            }
        }
    }
}
