/*
 * Applies a typed wall length and decides which walls may take one. setWallSize shortens or
 * lengthens changeSizeWall by moving one point along it. If the wall is the clicked wall itself,
 * or has an end shared with no other wall, that free point is moved through Athena2DPointEdit.
 * Otherwise the clicked wall is moved through a simulated wall drag. getCanBeModifiyWalls builds
 * the list of walls around a clicked wall that this resize may target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DORBERIX;

/// <summary>
/// corner of the wall, used for changing the wall's size
/// </summary>
public class Athena2DWallEdit : MonoBehaviour
{

    public Athena2DWallEdit()
    {

    }

    //how change the wall's size  by number int parameters
    public void setWallSize(int size, AthenaWall clickWall, AthenaWall changeSizeWall)
    {
        #region calculate the  distance the point moved and set the clickwall  endpoint baseally the  junctionwall 

        // Current length of the wall being resized.
        float MaxDistance = UnityEngine.Vector2.Distance(changeSizeWall.StartingPointData.toVector2(), changeSizeWall.EndingPointData.toVector2());

        // Distance the moving point must travel toward the other end. For example, length 300 and
        // size 2500 give 2500/10 = 250, so the point moves 50. If size/10 exceeds the length, the
        // value is negative and MoveTowards pushes the point away, lengthening the wall. A value
        // above the length is clamped by MoveTowards at the other endpoint.
        float PointDistance = MaxDistance - size / 10f;

        #region before set variable: changeSizeWall  variable

        // GUIDs are captured before any point moves; they are passed to selectClickWall at the
        // end.
        string CurentClickWallGUID = changeSizeWall.GUID;
        string CurentClickWallStarPointGUID = changeSizeWall.StartingPoint;
        string CurentClickWallEndPointGUID = changeSizeWall.EndingPoint;
        #endregion
        UnityEngine.Vector2 StartPoint = UnityEngine.Vector2.zero;
        UnityEngine.Vector2 EndPoint = UnityEngine.Vector2.zero;

        #region before variable:clickWall

        string TempClickWallGUID = clickWall.GUID;
        string TempClickWallStarPointGUID = clickWall.StartingPoint;
        string TempClickWallEndPointGUID = clickWall.EndingPoint;
        #endregion

        #region change the distance of the same wall
        // Case one: the clicked wall is the wall being resized.
        if (clickWall.GUID == changeSizeWall.GUID)
        {
            #region no an invoke ,addHistory

            // The layout JSON is snapshotted and stored as a MovePoint undo entry before anything
            // changes.
            string tempJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, tempJson, null);

            #endregion



            // The end point moves when only this wall uses it; otherwise the start point moves,
            // whatever its wall count.
            if (clickWall.EndingPointData.getRelationWalls().Count == 1)
            {
                EndPoint = UnityEngine.Vector2.MoveTowards(clickWall.EndingPointData.toVector2(), clickWall.StartingPointData.toVector2(), PointDistance);
                clickWall.EndingPointData.SetPointByXY(EndPoint.x, EndPoint.y);

                // Registers the moved point so renderPoint can merge or reposition it.
                DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint(clickWall.EndingPointData.GUID);
            }
            else
            {
                EndPoint = UnityEngine.Vector2.MoveTowards(clickWall.StartingPointData.toVector2(), clickWall.EndingPointData.toVector2(), PointDistance);
                clickWall.StartingPointData.SetPointByXY(EndPoint.x, EndPoint.y);
                DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint(clickWall.StartingPointData.GUID);
            }


            // 安娜点的位置编辑以及关联墙体的位置变化
            DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(EndPoint.x, EndPoint.y);
            // false selects the 9.8 merge radius and JudgePointToWall positioning in renderPoint.
            DragPoingOrWall.current.athena2DPointEdit.renderPoint(false);

            // 保持数据一致性
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom();
            // Follows CreateRoomDtoByAthenaRoom, which marks DTOs with no layout counterpart as
            // deleted, so the objects of a merged point are destroyed before all walls are
            // reloaded.
            DrawHouseV2SenseController.Instance.DeleteObj();
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            ShareMethods.showOrHidden2DRoomPoint(false);

            // 画墙中后处理，且选择墙体按钮
            if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null)
            {
                // While a room is being drawn and a last point exists, that point is reselected
                // and the closing-path suggestion and number input are refreshed.
                GameObject lastPointObj = ShareMethods.GetPointGObj(DORBERIX.DrawRoom.lastPoint);
                DrawHouseImage.current.setPointSelectedStatus(lastPointObj, true);

                RoomPointDto tempLastPointDTO = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
                RoomPointDto tempRelationPoint = null;
                // The relation point is whichever end of clickWall is not the last point.
                if (clickWall.EndingPoint == tempLastPointDTO.gUID)
                    tempRelationPoint = ShareMethods.GetPointDataByGUID(clickWall.StartingPoint);
                else
                    tempRelationPoint = ShareMethods.GetPointDataByGUID(clickWall.EndingPoint);

                DrawHouseImage.current.RefreshSuggestionClosingPath(tempLastPointDTO);
                DrawHouseImage.current.checkPointIntersectionInputNum(tempLastPointDTO, tempRelationPoint);

                List<RoomWallDto> tempCurentWallDtos = ShareMethods.GetPointAllRelationWalls(tempLastPointDTO);
                // Selection is updated only when the last point belongs to exactly one wall.
                if (tempCurentWallDtos.Count == 1)
                {
                    string tempCurentWallObjName = tempCurentWallDtos[0].gUID;
                    if (DrawRoomScript.drawRoomScript.currentChooseWall == null || DrawRoomScript.drawRoomScript.currentChooseWall.name != tempCurentWallObjName)
                    {
                        DrawHouseImage.current.setWallSizeSelectCreateWall(tempCurentWallObjName);
                    }
                    else if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
                    {
                        // The same wall is already chosen, so its state is reapplied instead of
                        // creating a selection.
                        DrawRoomScript.drawRoomScript.ChooseWallSetState(DrawRoomScript.drawRoomScript.currentChooseWall);
                    }
                }


            }
        }
        #endregion
        #region change the distance of the two wall
        else if (changeSizeWall.StartingPointData.getRelationWalls().Count == 1 || changeSizeWall.EndingPointData.getRelationWalls().Count == 1)
        {
            #region no an invoke ,addHistory firstrow message

            // Case two: a different wall that has at least one end used by no other wall. It gets
            // the same undo, move, sync and reselect steps as case one, applied to changeSizeWall.
            string tempJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, tempJson, null);

            #endregion

            // The free end point is preferred; the start point is moved only when the end point is
            // shared.
            if (changeSizeWall.EndingPointData.getRelationWalls().Count == 1)
            {
                EndPoint = UnityEngine.Vector2.MoveTowards(changeSizeWall.EndingPointData.toVector2(), changeSizeWall.StartingPointData.toVector2(), PointDistance);
                changeSizeWall.EndingPointData.SetPointByXY(EndPoint.x, EndPoint.y);

                DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint(changeSizeWall.EndingPointData.GUID);
            }
            else
            {
                EndPoint = UnityEngine.Vector2.MoveTowards(changeSizeWall.StartingPointData.toVector2(), changeSizeWall.EndingPointData.toVector2(), PointDistance);
                changeSizeWall.StartingPointData.SetPointByXY(EndPoint.x, EndPoint.y);
                DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint(changeSizeWall.StartingPointData.GUID);
            }


            // 安娜点的位置编辑以及关联墙体的位置变化
            DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(EndPoint.x, EndPoint.y);
            DragPoingOrWall.current.athena2DPointEdit.renderPoint(false);

            // 保持数据一致性
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom();
            DrawHouseV2SenseController.Instance.DeleteObj();
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            ShareMethods.showOrHidden2DRoomPoint(false);

            // 画墙中后处理，且选择墙体按钮
            if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null)
            {
                GameObject lastPointObj = ShareMethods.GetPointGObj(DORBERIX.DrawRoom.lastPoint);
                DrawHouseImage.current.setPointSelectedStatus(lastPointObj, true);

                RoomPointDto tempLastPointDTO = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
                RoomPointDto tempRelationPoint = null;
                if (changeSizeWall.EndingPoint == tempLastPointDTO.gUID)
                    tempRelationPoint = ShareMethods.GetPointDataByGUID(changeSizeWall.StartingPoint);
                else
                    tempRelationPoint = ShareMethods.GetPointDataByGUID(changeSizeWall.EndingPoint);

                DrawHouseImage.current.RefreshSuggestionClosingPath(tempLastPointDTO);
                DrawHouseImage.current.checkPointIntersectionInputNum(tempLastPointDTO, tempRelationPoint);

                List<RoomWallDto> tempCurentWallDtos = ShareMethods.GetPointAllRelationWalls(tempLastPointDTO);
                if (tempCurentWallDtos.Count == 1)
                {
                    string tempCurentWallObjName = tempCurentWallDtos[0].gUID;
                    if (DrawRoomScript.drawRoomScript.currentChooseWall == null || DrawRoomScript.drawRoomScript.currentChooseWall.name != tempCurentWallObjName)
                    {
                        DrawHouseImage.current.setWallSizeSelectCreateWall(tempCurentWallObjName);
                    }
                }
            }
        }
        #endregion
        #endregion
        #region change the distance of toe wall
        else
        {
            // Case three: both ends are shared. StartPoint is the corner changeSizeWall shares
            // with clickWall, and EndPoint is that corner moved PointDistance along
            // changeSizeWall. For example, a shared corner at (0,0), a far end at (300,0) and
            // PointDistance 50 give EndPoint (50,0). The else branch takes changeSizeWall's end
            // point as the shared corner without checking it.
            if ((changeSizeWall.StartingPoint == clickWall.StartingPoint || changeSizeWall.StartingPoint == clickWall.EndingPoint))
            {
                StartPoint = changeSizeWall.StartingPointData.toVector2();
                EndPoint = UnityEngine.Vector2.MoveTowards(
                     changeSizeWall.StartingPointData.toVector2(), changeSizeWall.EndingPointData.toVector2(), PointDistance);
            }
            else
            {
                StartPoint = changeSizeWall.EndingPointData.toVector2();
                EndPoint = UnityEngine.Vector2.MoveTowards(
                    changeSizeWall.EndingPointData.toVector2(), changeSizeWall.StartingPointData.toVector2(), PointDistance);
            }
            RoomWallDto tempRoomWallDto = ShareMethods.GetWallDataByGUID(clickWall.GUID);
            GameObject tempwallGo = ShareMethods.GetWallGObj(tempRoomWallDto);
            // Starts a drag on clickWall's object from the shared corner, as a user drag would.
            DragPoingOrWall.current.OnDragBeing(tempwallGo, StartPoint, true);

            DragPoingOrWall.current.athena2DFingerScript.beginDragUIPoint = StartPoint;
            DragPoingOrWall.current.isDrag = true;
            UnityEngine.Vector2 newStart = UnityEngine.Vector2.zero;
            UnityEngine.Vector2 newEnd = UnityEngine.Vector2.zero;
            // Intersect gives clickWall's new endpoints for a drag that ends at EndPoint.
            DragPoingOrWall.current.athena2DFingerScript.Intersect(EndPoint.x, EndPoint.y, out newStart, out newEnd);



            RoomPointDto tempSPoint = null;
            RoomPointDto tempEPoint = null;
            // The wall is moved only when both current endpoint DTOs of clickWall are found.
            ShareMethods.GetWallBeginAndEndPoint(tempRoomWallDto, out tempSPoint, out tempEPoint);
            if (tempSPoint != null && tempEPoint != null)
            {

                // When the user is not in control, the wall is not moved, but DragEndWall and
                // clearCurChooseWall still run below.
                if (DrawRoomScript.drawRoomScript.IsUserCntrol)
                {
                    Vector2 newCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(newStart, newEnd);

                    Vector2 oldCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(tempSPoint.MyV2(), tempEPoint.MyV2());

                    // Moves clickWall's object and data to the intersected endpoints.
                    DrawRoomScript.drawRoomScript.MoveWall_Athena(tempwallGo, newStart, newEnd);

                    tempwallGo.transform.localPosition = new Vector3(0, 0, -8);
                }
            }
            DragPoingOrWall.current.DragEndWall(true);
            DrawRoomScript.drawRoomScript.clearCurChooseWall();
        }
        #endregion

        #region setaysnchneafter
        // Outside room-drawing mode, the selection is restored from the GUIDs captured before the
        // edit.
        if (!DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            WallCenterLineDrawScript.current.selectClickWall(TempClickWallGUID,
                      TempClickWallStarPointGUID,
                      TempClickWallEndPointGUID,
                      CurentClickWallGUID,
                       CurentClickWallStarPointGUID,
                       CurentClickWallEndPointGUID);
        }
        #endregion
    }

    /// <summary>
    /// Returns curWall itself if either of its ends is used by only one wall. It also returns each
    /// neighbour at either end unless ThreePointInLine reports curWall's far end in line with that
    /// neighbour's two points. A null curWall yields an empty list.
    /// </summary>
    public List<AthenaWall> getCanBeModifiyWalls(AthenaWall curWall)
    {
        var tempWalls = new List<AthenaWall>();
        if (curWall == null)
        {
            return tempWalls;
        }
        // getRelationWalls results include curWall itself, which the loops skip by GUID.
        var tempWallsBeginPointWalls = curWall.StartingPointData.getRelationWalls();
        var tempWallsEndPointWalls = curWall.EndingPointData.getRelationWalls();
        if (tempWallsBeginPointWalls.Count == 1 || tempWallsEndPointWalls.Count == 1)
        {
            tempWalls.Add(curWall);
        }
        foreach (AthenaWall w in tempWallsBeginPointWalls)
        {
            if (w == null || w.GUID == curWall.GUID)
            {
                continue;
            }

            AthenaPoint p = w.StartingPointData;
            AthenaPoint end = w.EndingPointData;

            // At the start point, the test uses curWall's end point as the third point.
            if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(
                   curWall.EndingPointData.toVector2(),
                   p.toVector2(),
                   end.toVector2()
                   )
                )
            {
                continue;
            }


            tempWalls.Add(w);
        }
        foreach (AthenaWall w in tempWallsEndPointWalls)
        {
            if (w == null || w.GUID == curWall.GUID)
            {
                continue;
            }

            AthenaPoint p = w.StartingPointData;
            AthenaPoint end = w.EndingPointData;

            // At the end point, the test uses curWall's start point as the third point.
            if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(
                   curWall.StartingPointData.toVector2(),
                   p.toVector2(),
                   end.toVector2()
                   )
                )
            {
                continue;
            }


            tempWalls.Add(w);
        }
        return tempWalls;
    }
}
