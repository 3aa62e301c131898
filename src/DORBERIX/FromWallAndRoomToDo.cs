/*
 * Helpers for pairs of walls. They test for a shared endpoint, find the room containing two walls,
 * collect endpoint points, and merge a wall into a nearly overlapping longer one. TestFuseWalls
 * picks the shorter of each pair and hands it to fuseWalls. fuseWalls uses getMinDis to decide
 * whether to merge, then removes both walls and rebuilds the run with
 * FromPointToDo.addAthenaWalls. Room lookups read ShareMethods.currentProgramData.RoomList and
 * leave their result in the static roomDto.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace DORBERIX
{
    public class FromWallAndRoomToDo
    {
        #region 判断两条墙是否吸附到一起
        /// <summary>
        /// 判断两条墙是否有公共端点
        /// </summary>
        /// <param name="OneWall">墙体1</param>
        /// <param name="TwoWall">墙体2</param>
        /// <returns>如果有公共端点返回真，否则返回假</returns>
        /// 
        public static bool IfTwoWallOnSameLine(AthenaWall OneWall, AthenaWall TwoWall)
        {
            // Despite the method name, this checks only for a shared endpoint GUID, not
            // collinearity. GUIDs are read through the data getters, so all four points must be in
            // Points.
            bool JudgeSameLine = false;

            if (OneWall.StartingPointData.GUID.Equals(TwoWall.StartingPointData.GUID))
            {
                JudgeSameLine = true;
            }

            if (OneWall.StartingPointData.GUID.Equals(TwoWall.EndingPointData.GUID))
            {
                JudgeSameLine = true;
            }

            if (OneWall.EndingPointData.GUID.Equals(TwoWall.StartingPointData.GUID))
            {
                JudgeSameLine = true;
            }


            if (OneWall.EndingPointData.GUID.Equals(TwoWall.EndingPointData.GUID))
            {
                JudgeSameLine = true;
            }

            return JudgeSameLine;
        }
        /// <summary>
        /// Result slot for GetTheRoomFromWall, reset to null on each call.
        /// </summary>
        public static RoomDto roomDto = null;
        public static void GetTheRoomFromWall(AthenaWall _thisWall , AthenaWall linkWall)
        {
            roomDto = null;
            foreach (var item in ShareMethods.currentProgramData.RoomList)
            {
                // Keeps the first room whose WallGUIDList holds both wall GUIDs; if no room does,
                // roomDto stays null.
                if(item.WallGUIDList.Contains(_thisWall.GUID)&&item.WallGUIDList.Contains(linkWall.GUID))
                {
                    roomDto = item;
                    break;
                }
            }
        }

        /// <summary>
        /// 取得下一个点列表
        /// </summary>
        /// <param name="StartRelatedWalls">起点关联墙体</param>
        /// <param name="EndRelatedWalls">终点关联墙体</param>
        /// <param name="AnotherPoints">返回Dto列表</param>
        /// 
        /// 
        public static void GetWallsOtherPoints(List<AthenaWall> StartRelatedWalls,List<AthenaWall> EndRelatedWalls, ref List<AthenaPoint> AnotherPoints)
        {
            // AnotherPoints is replaced, so any list the caller passed is discarded. It receives
            // the start point of each wall in StartRelatedWalls, then the end point of each wall
            // in EndRelatedWalls; a null list adds nothing.
            AnotherPoints = new List<AthenaPoint>();
            if (StartRelatedWalls != null)
            {
                foreach (var item in StartRelatedWalls)
                {
                    AnotherPoints.Add(item.StartingPointData);
                }
            }
            if (EndRelatedWalls != null)
            {
                foreach (var item in EndRelatedWalls)
                {
                    AnotherPoints.Add(item.EndingPointData);
                }
            }
        }
		#endregion

		public static void TestFuseWalls(AthenaWall _tempFuseWall) {
			if (_tempFuseWall == null)
				return;
			for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++) {
				var item = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
				if (item == _tempFuseWall)
					continue;
    
				// The shorter wall goes first, as the one folded into the longer; on equal lengths
				// item goes first. GetWallDis also refreshes each wall's Distance.
				if (item.GetWallDis() > _tempFuseWall.GetWallDis()) {
					// The loop stops at the first merge, since fuseWalls has just removed and
					// added entries in Walls.
					if (fuseWalls(_tempFuseWall, item))
					{
						break;
					}  
				} else
				{
					if (fuseWalls(item, _tempFuseWall))
					{
						break;
					} 
				}
			}
		}

		/// <summary>
		/// Merges wall1 into wall2 when both ends of wall1 are within 10 units of wall2 (the segment)
		/// and their two distances differ by less than 10.
		/// </summary>
		public static bool fuseWalls(AthenaWall wall1, AthenaWall wall2) {
		if (wall1.GUID == wall2.GUID)
			return false;

		float startDistance = 0f;
		float endDistance = 0f;

		getMinDis(wall1, wall2, out startDistance, out endDistance);
		

		// If GetMinDistance gives 3 and 4, the difference is 1 and the larger value is 4, both
		// under 10, so the walls merge. Values of 3 and 12 would not merge.
		if ((Math.Abs(startDistance - endDistance) < 10.0) && (Math.Max(Math.Abs(startDistance), Math.Abs(endDistance)) < 10.0) ) {
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);
				// Tests whether wall1 runs the same way as wall2. Example: wall2 starts at (0, 0)
				// and wall1 runs from (20, 3) to (60, 4). Since 20.2 is less than 60.1, the pieces
				// become (0, 0)–(20, 3), (20, 3)–(60, 4), and (60, 4) to wall2's end. wall1's ends
				// keep their positions.
				if (Vector2.Distance(wall1.StartingPointData.toVector2(), wall2.StartingPointData.toVector2()) < Vector2.Distance(wall1.EndingPointData.toVector2(), wall2.StartingPointData.toVector2())) {
					AthenaWall startPiece = FromPointToDo.addAthenaWalls(wall2.StartingPointData, wall1.StartingPointData);
					AthenaWall middlePiece = FromPointToDo.addAthenaWalls(wall1.StartingPointData, wall1.EndingPointData);
					AthenaWall endPiece = FromPointToDo.addAthenaWalls(wall1.EndingPointData, wall2.EndingPointData);
					// When the middle and end pieces were both under 10 units and refused, the
					// start piece is re-pointed to end at wall1's end so the run stays covered.
					if (middlePiece == null && endPiece == null) {
						startPiece.setStartAndEndPoint(wall2.StartingPointData, wall1.EndingPointData);
					}

					return true;
				}
			
			// Here wall1 runs against wall2. The pieces are wall2's start to wall1's end, wall1
			// itself, and wall1's start to wall2's end; any piece under 10 units is dropped.
			FromPointToDo.addAthenaWalls(wall2.StartingPointData, wall1.EndingPointData);
			FromPointToDo.addAthenaWalls(wall1.StartingPointData, wall1.EndingPointData);
			FromPointToDo.addAthenaWalls(wall1.StartingPointData, wall2.EndingPointData);
			return true;
			
		}
		return false;
	}
	/// <summary>
	/// Distance from each end of wall1 to the segment wall2, as shareMathD's GetMinDistance
	/// measures it.
	/// </summary>
	public static void getMinDis(AthenaWall wall1, AthenaWall wall2, out float startDistance, out float endDistance) {
		startDistance = DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall2.StartingPointData.toVector2(), wall2.EndingPointData.toVector2(), wall1.StartingPointData.toVector2());
		endDistance = DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall2.StartingPointData.toVector2(), wall2.EndingPointData.toVector2(), wall1.EndingPointData.toVector2());
	}
	}
}
