/*
 * Snapping and editing helpers that work on the shared Points and Walls lists. The three-argument
 * JudgePointToWall and TestFusePoint find nearby walls or points within fixed plan-unit radii. The
 * parameterless JudgePointToWall splits walls at points lying on them. addAthenaPoints and
 * addAthenaWalls add items while reusing close points and refusing short walls. Static fields
 * carry results between calls: TestFusePoint(AthenaPoint) leaves a match in adsorbpoint, and
 * fusePoint then moves the walls of a point onto it. Because of this, the two calls must come in
 * that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    public class FromPointToDo
    {

        #region 判断点吸到墙上 修改过

        /// <summary>
        /// Snap radius in plan units, used by the three-argument JudgePointToWall and by both
        /// TestFusePoint overloads.
        /// </summary>
        private const float AdsorbRange = 20f;

        /// <summary>
        /// 首先判断这个点是否吸到了暗墙上
        /// 如果吸到了暗墙，会将吸附点返回
        /// </summary>
        /// <param name="screenPoint">传进来的点</param>
        /// <param name="pointGUID">与这个点相连的墙将被略过，以防与自吸附冲突</param>
        /// <returns></returns>
        public static bool JudgePointToWall(Vector2 screenPoint, string pointGUID, out Vector2 AdsorbPoint)
        {
            bool ReturnBool = false;

            // The out parameter AdsorbPoint hides the static field of the same name, so this
            // method never writes that field. It starts as screenPoint, so a miss returns the
            // input.
            AdsorbPoint = screenPoint;

            if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count > 0)
            {
                foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                {
                    // Skipping walls attached to pointGUID keeps a dragged point from snapping
                    // onto its own walls. A null pointGUID checks every wall.
                    if (pointGUID != null)
                        if (item.StartingPoint == pointGUID || item.EndingPoint == pointGUID)//将跟这个点有关系的墙略过
                            continue;

                    bool _isAds = false;
                    var foot = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(item.StartingPointData.toVector2(), item.EndingPointData.toVector2(), screenPoint, out _isAds);

                    // foot must be under 15 units from screenPoint (AdsorbPoint still equals it
                    // here), and _isAds must be true. The first such wall in Walls order wins, not
                    // the nearest.
                    if (Vector2.Distance(foot, AdsorbPoint) < 15f && _isAds)
                    {
                        AdsorbPoint = foot;
                        ReturnBool = true;
                        break;
                    }
                }
            }

            return ReturnBool;
        }

        /// <summary>
        /// 首先判断这个点是否吸到了暗墙上
        /// 如果吸到了暗墙，会将吸附点返回
        /// </summary>
        /// <param name="screenPoint">传进来的点</param>
        /// <param name="wall">如果吸到了墙，那么返回吸到的墙</param>
        /// <returns></returns>
        public static bool JudgePointToWall(Vector2 screenPoint, out Vector2 AdsorbPoint, out AthenaWall wall)
        {
            AdsorbPoint = screenPoint;
            wall = null;
            if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count > 0)
            {
                foreach (AthenaWall item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                {
                    // Walls with a missing end are skipped, unlike in the two-argument overload.
                    if (item == null || item.StartingPointData == null || item.EndingPointData == null)
                        continue;
                    Vector2 snapPoint = Vector2.zero;
                    // isAds here is the static field, used as the out target, and its value after
                    // the call decides the match. The first wall that snaps within AdsorbRange is
                    // returned.
                    DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(
                        item.StartingPointData.toVector2(), item.EndingPointData.toVector2(), screenPoint, AdsorbRange, out snapPoint, out isAds);
                    if (isAds)
                    {
                        AdsorbPoint = snapPoint;
                        wall = item;
                        return true;
                    }
                }
            }

            return false;
        }

		#endregion

		/// <summary>
		/// Splits each wall that another point lies on. The point must be within 5 units of the
		/// wall's line and project strictly between its ends.
		/// </summary>
		public static void JudgePointToWall() {
			AthenaPoint wallStart = null;
			AthenaPoint wallEnd = null;
			for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++) {
				if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i] == null)
					continue;
				if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].StartingPointData == null)
					continue;
				if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].EndingPointData == null)
					continue;
				wallStart = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].StartingPointData;
				wallEnd = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].EndingPointData;

				for (int j = 0; j < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Count; j++) {
					if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j] == null)
						continue;
					// The wall's own ends are skipped, since they always lie on its line.
					if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].StartingPoint == DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j].GUID
						|| DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].EndingPoint == DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j].GUID
						)
						continue;

					// Both dot products must be positive, which puts the projection strictly
					// between the ends. Wall (0, 0) to (100, 0) with point (40, 2) gives 4000 and
					// 6000, so the wall splits there. Point (120, 2) gives −2000 for the second
					// product and is skipped.
					if (DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(wallStart.toVector2(),wallEnd.toVector2(), DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j].toVector2()) < 5f)
						if (DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(wallStart.toVector2(),wallEnd.toVector2(), DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j].toVector2()) > -5f)
						if (Vector2.Dot(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j].toVector2() - wallStart.toVector2(), wallEnd.toVector2() - wallStart.toVector2()) > 0f
							&& Vector2.Dot(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j].toVector2() - wallEnd.toVector2(), wallStart.toVector2() - wallEnd.toVector2()) > 0f)
					{
						// After this removal Walls[i] refers to the next wall, so the inner loop
						// stops and i steps back so that wall is visited next.
						DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i]);
						// The pieces are appended to the end of Walls, so the outer loop reaches
						// them later and can split them again at other points. Pieces under 10
						// units are not created.
						addAthenaWalls(wallStart, DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j]);
						addAthenaWalls(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[j], wallEnd);
						i--;
						break;
					}
				}
			}
		}

        /// <summary>
        /// Both point and _thisWall must be non-null, otherwise both lists come back empty.
        /// _thisWall is left out, and because of the else a wall whose two ends are both point goes
        /// only into beginPointWalls.
        /// </summary>
        public static void GetWallsByPoint(AthenaPoint point, AthenaWall _thisWall, out List<AthenaWall> beginPointWalls, out List<AthenaWall> endPointWalls)
        {
            beginPointWalls = new List<AthenaWall>();
            endPointWalls = new List<AthenaWall>();
            if(point!=null && _thisWall!=null)
            {
                foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                {
                    if (item.StartingPoint == point.GUID && item!= _thisWall)
                    {
                        beginPointWalls.Add(item);
                    }
                    else if (item.EndingPoint == point.GUID && item != _thisWall)
                    {
                        endPointWalls.Add(item);
                    }
                }
            }

            
        }

        public static bool TestFusePoint(AthenaPoint _tempFusePoint)
        {
            // adsorbpoint is cleared first, so null input or a miss leaves it null, and a
            // following fusePoint then does nothing.
            adsorbpoint = null;
            if (_tempFusePoint == null)
                return false;
            for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Count; i++)
            {
                var item = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[i];
                if (item.GUID == _tempFusePoint.GUID)
                    continue;
                // Plan distance must be strictly under 20. The first such point in Points order is
                // chosen, not the nearest.
                if (Vector2.Distance(item.toVector2(), _tempFusePoint.toVector2()) < AdsorbRange)
                {
                    adsorbpoint = item;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Searches ShareMethods.currentProgramData.PointList rather than Points, and reports
        /// through the static Vector3 AdsorbPoint rather than adsorbpoint.
        /// </summary>
        public static bool TestFusePoint(Vector3 _tempFusePoint)
        {
 
            for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
            {
                var item = ShareMethods.currentProgramData.PointList[i];

                // Compares the item's x and y with the vector's x and y, so this overload takes
                // plan positions in x and y rather than x and z. The input's z is kept in the
                // result.
                if (Vector2.Distance(new Vector2((float)item.x, (float)item.y), new Vector2(_tempFusePoint.x, _tempFusePoint.y)) < AdsorbRange)
                {
                    AdsorbPoint = new Vector3((float)item.x, (float)item.y, _tempFusePoint.z);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Moves every wall of fusedPoint onto adsorbpoint, then drops fusedPoint; it needs a match left by
        /// TestFusePoint and always clears adsorbpoint afterwards.
        /// </summary>
        public static void fusePoint(AthenaPoint fusedPoint)
        {
            if (adsorbpoint != null)
            {
                // This early return skips the clearing at the end, so adsorbpoint keeps its value
                // when a point is fused onto itself.
                if (adsorbpoint.GUID == fusedPoint.GUID)
                    return;

                // Both caches are refilled from Walls before anything is removed. They are
                // separate lists, so removing from Walls inside the loops below does not disturb
                // the iteration.
                fusedPoint.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                fusedPoint.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);

                foreach (var item in fusedPoint.startPointWall)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(item);
                    // addAthenaWalls returns null for a wall shorter than 10 units, so a wall
                    // joining fusedPoint to a point right next to adsorbpoint disappears instead of
                    // being rebuilt.
                    addAthenaWalls(adsorbpoint, item.EndingPointData);
                }
                foreach (var item in fusedPoint.endPointWall)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(item);
                    // Mirror of the loop above for walls ending at fusedPoint, with adsorbpoint as
                    // the new end.
                    addAthenaWalls(item.StartingPointData, adsorbpoint);
                }

                fusedPoint.clearPointWall();

                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(fusedPoint);
            }
            adsorbpoint = null;
        }
        /// <summary>
        /// Reuses the first existing point within 10 units (inclusive) and sets isNewPoint to
        /// false; otherwise it creates a point at X = x, Y = 0, Z = y and appends it. Example:
        /// (100, 50) with a point at (104, 53), 5 apart, returns that point.
        /// </summary>
        public static AthenaPoint addAthenaPoints(float x, float y,out bool isNewPoint)
        {
            isNewPoint = true;

            Vector3 v = new Vector3(x, 0, y);
            Vector2 v2 = new Vector2(x, y);

            AthenaPoint point = null;

            foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (item == null) continue;
                if (Vector2.Distance(item.toVector2(), v2) <= 10f)
                {
                    point = item;
                    isNewPoint = false;
                    break;
                }
            }

            if(point == null)
            {
                point = AthenaPoint.CreatePoint(v);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(point);
            }

            return point;
        }

        public static AthenaWall addAthenaWalls(AthenaPoint sp, AthenaPoint ep)
        {
			// Walls under 10 plan units are refused and null is returned, so callers must allow
			// for null. (0, 0) to (6, 8) is exactly 10 and is kept; (0, 0) to (6, 7) is about 9.22
			// and is not.
			if (Vector2.Distance(sp.toVector2(), ep.toVector2()) < 10f)
            {
                return null; 
            }

            AthenaWall worldWall = AthenaWall.CreateWall(sp, ep, null, null);

            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(worldWall);

            return worldWall;
        }

        /// <summary>
        /// The far end of the wall moved so that its start lies at newStartPoint, keeping its
        /// length and direction.
        /// </summary>
        public static void getNewEndPoint(out Vector2 newEndPoint, AthenaWall wall, Vector2 newStartPoint)
        {
            // Wall (0, 0) to (10, 0) with newStartPoint (5, 5) gives (15, 5).
            newEndPoint = newStartPoint + (wall.EndingPointData.toVector2() - wall.StartingPointData.toVector2());
        }

        /// <summary>
        /// Same either-direction search as AthenaWall.GetWallByPoints, returned through an out
        /// parameter. wall is null when no wall joins the two points.
        /// </summary>
        public static void GetWallBeginAndEndPointByWall(out AthenaWall wall, AthenaPoint beginPoint, AthenaPoint endPoint)
        {
            wall = null;
            foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
            {
                if ((beginPoint.GUID ==item.StartingPoint && endPoint.GUID == item.EndingPoint) 
                    || (beginPoint.GUID == item.EndingPoint && endPoint.GUID == item.StartingPoint))
                {
                    wall = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Scratch out target for GetPointIsAdsorbsSegment in the three-argument JudgePointToWall.
        /// </summary>
        private static bool isAds = false;

        /// <summary>
        /// Set by TestFusePoint(AthenaPoint), then read and cleared by fusePoint. No other
        /// TestFusePoint(AthenaPoint) call may come between the two.
        /// </summary>
        public static AthenaPoint adsorbpoint=null;

        /// <summary>
        /// Written only by TestFusePoint(Vector3).
        /// </summary>
        public static Vector3 AdsorbPoint = Vector3.zero;

        /// <summary>
        /// 根据点信息取得指定ATponitDTO
        /// </summary>
        /// <returns>点的DTO</returns>
        public static AthenaPoint GetPointDataByGUID(string GUID)
        {
            // Linear search of Points for the first GUID match, or null when none is found.
            AthenaPoint PointDTO = null;
            foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (item.GUID == GUID)
                {
                    PointDTO = item;
                    break;
                }
            }
            return PointDTO;
        }

        /// <summary>
        /// Like the four-argument overload without an excluded wall. A wall with both ends at point
        /// goes only into beginPointWalls.
        /// </summary>
        public static void GetWallsByPoint(AthenaPoint point, out List<AthenaWall> beginPointWalls, out List<AthenaWall> endPointWalls)
        {
            beginPointWalls = new List<AthenaWall>();
            endPointWalls = new List<AthenaWall>();
            if (point != null )
            {
                foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                {
                    if (item.StartingPoint == point.GUID )
                    {
                        beginPointWalls.Add(item);
                    }
                    else if (item.EndingPoint == point.GUID )
                    {
                        endPointWalls.Add(item);
                    }
                }
            }


        }
    }
}
