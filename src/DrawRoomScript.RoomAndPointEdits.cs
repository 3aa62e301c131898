/*
 * Applies edits that arrive as JSON strings or Params objects to the 2D floor plan: changing the
 * last drawn wall's length, thickness and angle, deleting a point or a room, renaming a room,
 * changing room heights, clearing selection markers, and resizing a room to a width and height.
 * Each edit changes the DTOs shared through ShareMethods.currentProgramData, moves or hides the
 * matching GameObjects, and ends by passing the touched walls to
 * DrawHouseImage.current.ReloadAllWall so their meshes are rebuilt. Removed items are kept in
 * their lists and marked with DeleteStatus (or State) set to 1, which every loop here checks and
 * skips. The Athena drawing model is kept in step in both directions: DeleteSinglePoint edits it
 * first and rebuilds the DTOs from it, while DeleteSingleRoom edits the DTOs and then rebuilds
 * Athena from them. ModificationRoomName and SetRoomLocation reuse SetAllRoomHeight, and
 * DeleteSingleRoom calls DeleteInOtherWallObj for walls it shares with another room.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;
using UnityEngine.UI;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Moves _lastPoint so that the wall from its begin point has the requested length and angle,
    /// and sets that wall's thickness. The move is given up, with an early return and no wall
    /// reload, if the new end would lie on another live wall or if another live point would lie on
    /// the new wall. Thickness is written to the wall DTO before those checks, so it stays changed
    /// even when a check returns early.
    /// </summary>
    public void SetWallLengthseThinknessAngle(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle start");
        ChangeType _changeType = new ChangeType();
        // paramsAry supplies Thickness, angle and length. Further down, thickness is divided by 10
        // and length by the plan Scale to get plan units.
        _changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);
        // Holds only the edited wall. It stays empty when there is no _lastPoint, and
        // ReloadAllWall then gets an empty list.
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        //修改上一个点与上一堵墙
        if (_lastPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 1");
            //修改墙壁数据
            RoomPointDto beginPoint = null;
            // beginPoint is the point this lookup pairs with _lastPoint. From here on, the code
            // treats beginPoint to _lastPoint as the selected wall and its current direction.
            ShareMethods.GetWallBeginPointByEndPoint(_lastPoint, out beginPoint);

            RoomWallDto selectedWall = null;
            ShareMethods.GetWallBeginAndEndPointByWall(out selectedWall, beginPoint, _lastPoint);
            wallList.Add(selectedWall);
            // Example: a Thickness of 240 is stored as 24.
            selectedWall.thickness = _changeType.paramsAry.Thickness / 10d;

            float x = 0;
            float y = 0;
            float currentangle = shareMathD.anglefromLine(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y));
            // Both angles are reduced to whole degrees of their absolute value modulo 360. For
            // example, -90.4 becomes 90, so two directions that differ only in sign compare as
            // equal.
            int currentint = ((int)Mathf.Abs(currentangle)) % 360;

            int angleint = Mathf.Abs((int)_changeType.paramsAry.angle) % 360;
            // Treats the angle as unchanged when the two values differ by less than 3 degrees, or
            // by more than 357 so the wrap at 360 is covered. For example, 359 and 1 differ by 358
            // and count as the same. The wall then keeps its direction and only its length
            // changes.
            if (Mathf.Abs(currentint - angleint) < 3 || Mathf.Abs(currentint - angleint) > 357)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 2");
                // The new end is computed from beginPoint and _lastPoint with the distance length
                // / Scale. For example, a length of 3000 at Scale 10 gives 300 plan units.
                Vector2 newEndPoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y), (float)_changeType.paramsAry.length / (float)ShareMethods.currentProgramData.Scale);
                x = newEndPoint.x;
                y = newEndPoint.y;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 3");
                // Degrees to radians, for example 30 becomes about 0.5236.
                float angle = (float)_changeType.paramsAry.angle * Mathf.PI / 180.0f;
                float scal = (float)ShareMethods.currentProgramData.Scale;
                // The angle > 0 branch and the else branch use the same formulas. Only whether
                // _lastPoint is to the right of beginPoint picks the side. Because y subtracts the
                // sine, a positive angle on a wall running right moves the end to a smaller y.
                // Example: begin (0,0), last point to the right, angle 90, length 300, Scale 10
                // gives x = 0 and y = -30.
                if (angle > 0)
                {
                    if (_lastPoint.x > beginPoint.x)
                    {
                        x = (float)beginPoint.x + Mathf.Cos(angle) * (float)_changeType.paramsAry.length / scal;
                        y = (float)beginPoint.y - Mathf.Sin(angle) * (float)_changeType.paramsAry.length / scal;
                    }
                    else
                    {
                        x = (float)beginPoint.x - Mathf.Cos(angle) * (float)_changeType.paramsAry.length / scal;
                        y = (float)beginPoint.y + Mathf.Sin(angle) * (float)_changeType.paramsAry.length / scal;
                    }
                }
                else
                {
                    if (_lastPoint.x > beginPoint.x)
                    {
                        x = (float)beginPoint.x + Mathf.Cos(angle) * (float)_changeType.paramsAry.length / scal;
                        y = (float)beginPoint.y - Mathf.Sin(angle) * (float)_changeType.paramsAry.length / scal;
                    }
                    else
                    {
                        x = (float)beginPoint.x - Mathf.Cos(angle) * (float)_changeType.paramsAry.length / scal;
                        y = (float)beginPoint.y + Mathf.Sin(angle) * (float)_changeType.paramsAry.length / scal;
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 4");

            // Rejects the new end if it lies on any other live wall. For a wall AB and a new end
            // P, |AB| - |AP| - |PB| is 0 when P is on the segment and negative otherwise, so an
            // absolute value under 5 means P is on or very near AB. Example: A(0,0), B(100,0),
            // P(50,1) gives about 0.02, so the method returns and _lastPoint is left unchanged.
            foreach (RoomWallDto wallTemp in ShareMethods.currentProgramData.WallList)
            {
                // The edited wall itself is skipped by gUID, since its own end would always pass
                // the test.
                if (wallTemp.DeleteStatus == 1 || selectedWall.gUID == wallTemp.gUID)
                {
                    continue;
                }
                RoomPointDto pressBeginPoint = null;
                RoomPointDto pressEndPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(wallTemp, out pressBeginPoint, out pressEndPoint);
                if (pressBeginPoint == null || pressBeginPoint.DeleteStatus == 1)
                {
                    continue;
                }
                if (pressEndPoint == null || pressEndPoint.DeleteStatus == 1)
                {
                    continue;
                }
                Vector2 pressBeginPointVec = new Vector2((float)pressBeginPoint.x, (float)pressBeginPoint.y);
                Vector2 pressEndPointVec = new Vector2((float)pressEndPoint.x, (float)pressEndPoint.y);

                Vector2 newWallEndVec = new Vector2(x, y);
                float pressSelected = Mathf.Abs((Vector2.Distance(pressBeginPointVec, pressEndPointVec) - Vector2.Distance(pressBeginPointVec, newWallEndVec) - Vector2.Distance(newWallEndVec, pressEndPointVec)));
                if (pressSelected < 5)
                {
                    return;
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 5");
            // Uses the same distance test the other way round: the method returns if any other
            // live point lies on the new segment from beginPoint to (x,y). The wall's own two
            // points are skipped.
            foreach (RoomPointDto pointTemp in ShareMethods.currentProgramData.PointList)
            {
                if (pointTemp.DeleteStatus == 1)
                {
                    continue;
                }
                if (pointTemp.gUID == _lastPoint.gUID || pointTemp.gUID == beginPoint.gUID)
                {
                    continue;
                }
                Vector2 pressBeginPointVec = new Vector2((float)pointTemp.x, (float)pointTemp.y);

                Vector2 newWallBeginVec = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                Vector2 newWallEndVec = new Vector2(x, y);

                float pressSelected = Mathf.Abs((Vector2.Distance(newWallBeginVec, newWallEndVec) - Vector2.Distance(pressBeginPointVec, newWallEndVec) - Vector2.Distance(newWallBeginVec, pressBeginPointVec)));
                if (pressSelected < 5)
                {
                    return;
                }
            }

            // The DTO and the point's GameObject are moved only after both checks have passed.
            _lastPoint.x = x;
            _lastPoint.y = y;
            // The drawing's own point moves too: the plan's data is made again from it at the next tap.
            DORBERIX.DrawRoom.lastPoint.X = x;
            // The plan's y is written into the Z field of that drawing's point.
            DORBERIX.DrawRoom.lastPoint.Z = y;
            GameObject go = ShareMethods.GetPointGObj(_lastPoint);

            // The point marker sits at local z -15, the same depth SetRoomLocation uses for moved
            // points.
            go.transform.localPosition = new Vector3(x, y, -15f);
            if (isDrawRoom)
            {
                //修改封闭提示墙
                DrawHouseImage.current.RefreshSuggestionClosingPath(_lastPoint);
            }
        }
        // Runs even when _lastPoint is null, in which case it is called with an empty list.
        DrawHouseImage.current.ReloadAllWall(true, true, wallList);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle end");
    }
    /// <summary>
    /// Hides the magnifier and moves both point selection markers far outside the view instead of
    /// disabling them. It also shrinks every UITexture under the wall selection marker to width 1.
    /// The wall marker's position is left to clearWallSelectedStatusGObj.
    /// </summary>
    public void clearPointSelectedStatusGObj()
    {
        magnifierObj.SetActive(false);
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 100000, 0);
        UITexture[] chooseTextures = GlobalObject.wallChooseState.GetComponentsInChildren<UITexture>();
        foreach (UITexture textureTemp in chooseTextures)
        {
            textureTemp.width = 1;
        }
    }

    public void clearWallSelectedStatusGObj()
    {
        // Moves the wall selection marker out of view, the same way the point markers are moved.
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 100000, 0);
    }

    /// <summary>
    /// Deletes the point whose Athena GUID is the GameObject's name. Only when deleteCenterPoint
    /// reports success are the DTOs rebuilt, an undo entry added and the affected walls reloaded.
    /// Otherwise nothing changes.
    /// </summary>
    public void DeleteSinglePoint(GameObject _2dObj, bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint begin");
        if (_2dObj == null)
        {
            return;
        }

        AthenaPoint databasePoint = AthenaPoint.getAthenaPointByGUID(_2dObj.name);

        //添加撤销
        if (databasePoint != null)
        {
            // The Athena JSON is captured before deleteCenterPoint changes the model, so the undo
            // entry holds the state from before the deletion.
            string oldAthenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;

            List<String> wallGuids_SelectedWalls = new List<string>();
            // deleteCenterPoint outputs the GUIDs of the walls touched by the deletion, and these
            // are used below for the reload.
            if (databasePoint.deleteCenterPoint(out wallGuids_SelectedWalls))
            {
                //重刷墙体和墙体挂件
                DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                DrawHouseV2SenseController.Instance.DeleteObj();

                List<RoomWallDto> reloadWallList = new List<RoomWallDto>();
                foreach (string unique in wallGuids_SelectedWalls)
                {
                    // The lookup also returns walls marked deleted, so walls removed by the
                    // deletion are reloaded as well.
                    RoomWallDto wallTemp = ShareMethods.GetWallDataByGUIDContainDelete(unique);
                    if (wallTemp != null)
                    {
                        reloadWallList.Add(wallTemp);
                    }
                }
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DeletePoint, null, null, oldAthenaJsonStr, null);

                DrawHouseImage.current.ReloadAllWall(true, true, reloadWallList);
                clearPointSelectedStatusGObj();
            }
        }

        _2dObj = null;
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint end");
    }
    /// <summary>
    /// Applies the style ID, name and type code from paramsArr to the selected room, updates its
    /// NameLabel, and reports the new type and style to the host as JSON. currentChooseRoom's name
    /// is used as the room GUID.
    /// </summary>
    public void ModificationRoomName(Params paramsArr)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationRoomName start");
        if (currentChooseRoom == null)
        {
            return;
        }
        WeldefenRoomJson weldefenRoomJson = new WeldefenRoomJson();

        RoomDto roomTemp = ShareMethods.GetRoomDtoDataByGUID(currentChooseRoom.name);

        roomTemp.roomStyleID = paramsArr.roomStyleID;
        roomTemp.name = paramsArr.RoomName;
        // romeTypeCode is stored as a string, and that string is sent back unchanged in RoomType
        // below.
        roomTemp.romeTypeCode = paramsArr.romeTypeCode.ToString();


        currentChooseRoom.transform.Find("NameLabel").GetComponent<UILabel>().text = paramsArr.RoomName;

        // The height is applied only when basicsProviderType is 1. SetAllRoomHeight then chooses
        // house-wide or per-room mode from ProviderVersion, which is a separate field.
        if (ShareMethods.currentProgramData.basicsProviderType == 1)
        {
            SetAllRoomHeight((float)paramsArr.height);
        }

        if (IsAreaShow)
        {
            // The area rulers are redrawn only while they are shown.
            ShowAreaRulers();
        }

        //发送房间属性
        weldefenRoomJson.RoomType = roomTemp.romeTypeCode;
        weldefenRoomJson.StyleID = roomTemp.roomStyleID.ToString();
        weldefenRoomJson.AIRoomID = roomTemp.AIRoomID;
        string msg = JsonMapper.ToJson(weldefenRoomJson);
        // StyleID is sent as a string and AIRoomID is passed through unchanged.
        CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(msg);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationRoomName end");
    }

    /// <summary>
    /// Sets the house height or the clicked room's height, then moves ceiling-type products by the
    /// change and updates marginFloor for some products that have no 3D object.
    /// </summary>
    public void SetAllRoomHeight(float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin");
        float heightDelta = 0;
        RoomDto currentChooseRoomDto = null;
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            // The incoming height is divided by exceptNum and furnitureScale to get internal
            // units. heightDelta is the difference from the old height, and ceiling-mounted items
            // are moved by that difference.
            heightDelta = height / ShareMethods.exceptNum / ShareMethods.furnitureScale - (float)ShareMethods.currentProgramData.houseHeight;
            ShareMethods.currentProgramData.houseHeight = height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }
        else
        {
            // Per-room mode uses the room from currentClickRoomGUID. Its RoomHeight is truncated
            // by the int cast, for example 280.7 is stored as 280, while heightDelta keeps the
            // fraction.
            currentChooseRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            heightDelta = height / ShareMethods.exceptNum / ShareMethods.furnitureScale - ShareMethods.returnRoomHeight(currentChooseRoomDto);
            currentChooseRoomDto.RoomHeight = (int)(height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin 22");
        foreach (RoomProductDto productTemp in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (productTemp == null || productTemp.DeleteStatus == 1)
            {
                continue;
            }
            // In per-room mode only products listed in that room's RoomProductDtoGUIDList are
            // touched. In house-wide mode currentChooseRoomDto stays null, so every live product
            // is considered.
            if (currentChooseRoomDto != null && (currentChooseRoomDto.RoomProductDtoGUIDList == null || !currentChooseRoomDto.RoomProductDtoGUIDList.Contains(productTemp.gUID)))
            {
                continue;
            }

            GameObject go3d = ShareMethods.GetProduct3DGObj(productTemp.gUID);
            if (go3d != null)
            {
                // FurnitureInfo3D is read from the object returned by CHouse3D_Drag.getXNT rather
                // than from go3d itself.
                GameObject xntGo3d = CHouse3D_Drag.getXNT(go3d);
                FurnitureInfo3D info3d = xntGo3d.GetComponent<FurnitureInfo3D>();
                // Only products whose proSort is one of these three ProduceSortList defaults are
                // shifted by heightDelta.
                if (info3d.dtoParms.proSort == ProduceSortList.defaultDiaoDing || info3d.dtoParms.proSort == ProduceSortList.defaultDiaoDengID || info3d.dtoParms.proSort == ProduceSortList.defaultLiang)
                {
                    go3d.transform.localPosition = new Vector3(go3d.transform.localPosition.x, go3d.transform.localPosition.y + heightDelta, go3d.transform.localPosition.z);
                    // marginFloor is rebuilt from the new local y times exceptNum. Since internal
                    // heights are divided by exceptNum and furnitureScale, this gives the same
                    // units as height / furnitureScale in the branch below.
                    productTemp.marginFloor = go3d.transform.localPosition.y * ShareMethods.exceptNum;
                }
            }
            else
            {
                // Products with no 3D object and one of these four category IDs get marginFloor
                // set directly from the new height.
                if (productTemp.categoryID == 10110 || productTemp.categoryID == 3305 || productTemp.categoryID == 7333 || productTemp.categoryID == 7396)
                {
                    productTemp.marginFloor = height / ShareMethods.furnitureScale;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight end");
    }
    /// <summary>
    /// Deletes the selected room. Walls used only by this room are removed, and walls shared with
    /// other rooms lose only this room's side finishes. Points left unused or lying on a straight
    /// line are removed. The room's ceilings, floors, outline lines, custom images, products and
    /// groups are hidden or marked deleted, and one undo entry records all of it.
    /// </summary>
    public void DeleteSingleRoom()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom start");
        if (currentChooseRoom == null)
        {
            return;
        }
        RoomDto selectedRoomDtoTemp = null;

        foreach (RoomDto roomTemp in ShareMethods.currentProgramData.RoomList)
        {
            if (roomTemp == null || roomTemp.DeleteStatus == 1)
            {
                continue;
            }
            // The room is matched by its gUID being contained in the GameObject's name, and the
            // first live match wins.
            if (currentChooseRoom.name.Contains(roomTemp.gUID))
            {
                selectedRoomDtoTemp = roomTemp;
                break;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 1");
        //用于刷新房间mesh
        List<RoomWallDto> reloadWallList = new List<RoomWallDto>();

        if (selectedRoomDtoTemp != null)
        {
            // The click GUID is cleared and the room is unselected before anything is deleted.
            ShareMethods.currentClickRoomGUID = string.Empty;
            UnselectedRoom();

            List<RoomPointDto> undoselectedPointDtoList = new List<RoomPointDto>();
            List<RoomWallDto> undoselectedWallDtoList = new List<RoomWallDto>();
            List<RoomProductDto> selectedProductDtoList = new List<RoomProductDto>();

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom start");
            if (selectedRoomDtoTemp != null)
            {
                //根据墙壁列表，员墙壁是否属于其他房间，如果是，就删除该房间对应的贴图位置
                //如果本房间特有的room墙壁不属于其他房间，就墙壁上的物体，删除该墙壁being处点，以及墙壁本身
                foreach (string wallGUIDTemp in selectedRoomDtoTemp.WallGUIDList)
                {
                    RoomWallDto wallTemp = ShareMethods.GetWallDataByGUID(wallGUIDTemp);
                    if (wallTemp != null && wallTemp.DeleteStatus != 1)
                    {
                        bool isContainOtherWall = false;
                        foreach (RoomDto roomDtoTemp in ShareMethods.currentProgramData.RoomList)
                        {
                            if (roomDtoTemp == null || roomDtoTemp.DeleteStatus == 1)
                            {
                                continue;
                            }
                            // A wall counts as shared when any other live room lists its GUID.
                            if (roomDtoTemp.gUID != selectedRoomDtoTemp.gUID && roomDtoTemp.WallGUIDList.Contains(wallTemp.gUID))
                            {
                                isContainOtherWall = true;
                                break;
                            }
                        }

                        if (isContainOtherWall == false)
                        {
                            GameObject wall2DObj = ShareMethods.GetWallGObj(wallTemp);
                            if (wall2DObj != null)
                            {
                                // The two false flags are passed to DeleteWall. The wall DTO is
                                // recorded for undo even if it has no 2D object.
                                DeleteWall(wall2DObj, false, false);
                            }
                            undoselectedWallDtoList.Add(wallTemp);
                        }
                        else
                        {
                            //还原所有墙壁信息
                            DeleteInOtherWallObj(selectedRoomDtoTemp, wallTemp);
                        }
                    }
                }
            }

            // If every wall is shared, the method returns here. Points, 3D parts and products are
            // then untouched, there is no undo entry, the final reload does not run and
            // currentChooseRoom stays set.
            if (undoselectedWallDtoList.Count == 0)
            {
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 墙壁");
            foreach (string pointGUIDTemp in selectedRoomDtoTemp.PointGUIDList)
            {

                RoomPointDto pointTemp = ShareMethods.GetPointDataByGUID(pointGUIDTemp);
                if (pointTemp != null && pointTemp.DeleteStatus != 1)
                {
                    //计算出另外房间是否连接这个点
                    List<RoomWallDto> otherAWallList = null;
                    List<RoomWallDto> otherBWallList = null;
                    // The point's remaining walls come back in two lists. Walls in the first list
                    // are later re-anchored at their begin point, and walls in the second list at
                    // their end point.
                    ShareMethods.GetWallsByPoint(pointTemp, out otherAWallList, out otherBWallList);
                    // A point with no remaining walls is hidden and marked deleted. A point with
                    // exactly one wall is kept as it is.
                    if (otherAWallList.Count + otherBWallList.Count == 0)
                    {
                        GameObject pointObjTemp = ShareMethods.GetPointGObj(pointTemp);
                        if (pointObjTemp != null)
                        {
                            pointObjTemp.SetActive(false);
                        }
                        pointTemp.DeleteStatus = 1;
                        undoselectedPointDtoList.Add(pointTemp);
                    }
                    else if (otherAWallList.Count + otherBWallList.Count == 1)
                    {
                    }
                    else if (otherAWallList.Count + otherBWallList.Count == 2)
                    {
                        List<RoomPointDto> otherPoints = null;
                        ShareMethods.GetDragPointObtainOtherPoint(pointTemp, out otherPoints);
                        // With two walls, the point is removed only when it is within 5 degrees of
                        // straight (an angle near 0 or 180) with its two neighbours, so the two
                        // walls can bridge over it.
                        if (Mathf.Abs(shareMathD.Angle(new Vector2((float)otherPoints[0].x, (float)otherPoints[0].y), new Vector2((float)otherPoints[1].x, (float)otherPoints[1].y), new Vector2((float)pointTemp.x, (float)pointTemp.y))) < 5
                            || Mathf.Abs(shareMathD.Angle(new Vector2((float)otherPoints[0].x, (float)otherPoints[0].y), new Vector2((float)otherPoints[1].x, (float)otherPoints[1].y), new Vector2((float)pointTemp.x, (float)pointTemp.y)) - 180) < 5)
                        {
                            if (ShareMethods.GetPointGObj(pointTemp) != null)
                            {
                                GameObject pointObjTemp = ShareMethods.GetPointGObj(pointTemp);
                                if (pointObjTemp != null)
                                {
                                    pointObjTemp.SetActive(false);
                                }
                            }

                            pointTemp.DeleteStatus = 1;
                            undoselectedPointDtoList.Add(pointTemp);

                            //将这个点连接起来的两个墙壁，重新计算
                            foreach (RoomWallDto oneABWallTemp in otherAWallList)
                            {
                                // Each wall's BeginPointGUID is set to a neighbour that is not its
                                // EndPointGUID, and if both qualify the last one wins. Example:
                                // with neighbours Q and R, a wall ending at Q is given begin R.
                                foreach (RoomPointDto otherpoint in otherPoints)
                                {
                                    //判断这两个可以连接出一个墙壁
                                    if (otherpoint.gUID != oneABWallTemp.EndPointGUID)
                                    {
                                        oneABWallTemp.BeginPointGUID = otherpoint.gUID;
                                        reloadWallList.Add(oneABWallTemp);
                                    }
                                }
                            }

                            foreach (RoomWallDto oneABWallTemp in otherBWallList)
                            {
                                // Mirrors the loop above: each wall's EndPointGUID is set to a
                                // neighbour other than its BeginPointGUID.
                                foreach (RoomPointDto otherpoint in otherPoints)
                                {
                                    //判断这两个可以连接出一个墙壁
                                    if (oneABWallTemp.BeginPointGUID != otherpoint.gUID)
                                    {
                                        oneABWallTemp.EndPointGUID = otherpoint.gUID;
                                        reloadWallList.Add(oneABWallTemp);
                                    }
                                }
                            }
                        }
                    }
                    // Runs once for each live point of the room, after that point has been
                    // handled.
                    ShareMethods.RefreshAllWall();
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 点");

            // selectedProductDtoList is filled only further down, so it is always empty here.
            // Every resolvable point of the room is therefore added to the undo list, including
            // points already added above.
            if (selectedProductDtoList.Count == 0)
            {
                foreach (string pointGUIDTemp in selectedRoomDtoTemp.PointGUIDList)
                {
                    RoomPointDto pointTemp = ShareMethods.GetPointDataByGUID(pointGUIDTemp);
                    if (pointTemp != null)
                    {
                        undoselectedPointDtoList.Add(pointTemp);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 2");
            //删除3D天花
            foreach (GameObject celling3dGoTemp in CHouse3D.all3DCeilingParent)
            {
                // Ceilings and floors are found by the room GUID in their names and are hidden,
                // not destroyed.
                if (celling3dGoTemp != null && celling3dGoTemp.name.Contains(selectedRoomDtoTemp.gUID))
                {
                    celling3dGoTemp.SetActive(false);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 3");
            //删除3D地板
            foreach (GameObject floor3dGoTemp in CHouse3D.all3DFloorParent)
            {
                if (floor3dGoTemp != null && floor3dGoTemp.name.Contains(selectedRoomDtoTemp.gUID))
                {
                    floor3dGoTemp.SetActive(false);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 4");
            //墙面勾线处理
            if (selectedRoomDtoTemp.BoDaXianList != null && selectedRoomDtoTemp.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXianDtoTemp in selectedRoomDtoTemp.BoDaXianList)
                {
                    if (boDaXianDtoTemp == null)
                    {
                        continue;
                    }
                    // Each outline line is marked deleted, and both its 3D and 2D object groups
                    // are hidden.
                    boDaXianDtoTemp.DeleteStatus = 1;
                    List<GameObject> goList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXianDtoTemp, false);
                    for (int j = 0; j < goList.Count; j++)
                    {
                        if (goList[j] == null)
                        {
                            continue;
                        }
                        goList[j].SetActive(false);
                    }

                    List<GameObject> go2DList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(boDaXianDtoTemp, false);
                    for (int j = 0; j < go2DList.Count; j++)
                    {
                        if (go2DList[j] == null)
                        {
                            continue;
                        }
                        go2DList[j].SetActive(false);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 5");
            //删除挂件
            foreach (HouseUsedCustomImage customImageDtoTemp in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImageDtoTemp == null || customImageDtoTemp.State == 1)
                {
                    continue;
                }
                // Only images whose WallGUID holds this room's GUID are marked removed (State 1).
                // Only JuZhong images have an object under furniturePanel to hide.
                if (customImageDtoTemp.WallGUID == selectedRoomDtoTemp.gUID)
                {
                    customImageDtoTemp.State = 1;
                    if (customImageDtoTemp.ShowType == CustomImageType.JuZhong)
                    {
                        GameObject juzhongPic = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, customImageDtoTemp.gUID);
                        if (juzhongPic != null)
                        {
                            juzhongPic.SetActive(false);
                        }
                    }

                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 产品");
            List<HouseGroupProduct> level1Group = new List<HouseGroupProduct>();
            //删除产品
            foreach (string productGUIDTemp in selectedRoomDtoTemp.RoomProductDtoGUIDList)
            {
                RoomProductDto productTemp = ShareMethods.GetProductDataByGUID(productGUIDTemp);

                if (productTemp == null)
                {
                    continue;
                }

                if (productTemp.DeleteStatus == 0)
                {
                    // Only products that are still live are recorded for undo, but products
                    // already deleted still go through the group handling below.
                    selectedProductDtoList.Add(productTemp);
                }

                HouseGroupProduct productGroup = null;
                HouseGroupProduct productLevel1Group = null;
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(productGUIDTemp, out productGroup, out productLevel1Group);

                if (productLevel1Group != null)
                {
                    // level1Group keeps each top-level group only once, so its 2D and 3D nodes are
                    // hidden a single time.
                    if (!level1Group.Contains(productLevel1Group))
                    {
                        level1Group.Add(productLevel1Group);
                        //删除一级组的2D节点
                        GameObject target2DGObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(productLevel1Group.GUID);
                        target2DGObj.SetActive(false);

                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(productLevel1Group.GUID) != null)
                        {
                            GameObject target3DGObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(productLevel1Group.GUID);
                            // The current XNT reference is cleared before the group's 3D node is
                            // hidden.
                            DrawWallSizeInfo.current.setCurrentXNTNull();
                            target3DGObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    GameObject go2d = ShareMethods.GetProductGObj(productGUIDTemp);
                    if (go2d != null)
                    {
                        // Ungrouped products are deleted through their 2D object if there is one.
                        // Otherwise the 3D object is used, with the last flag set to true.
                        ChangeProduct.Instance.DeleteFurniture(go2d, false, false);
                    }
                    else
                    {
                        GameObject go3d = ShareMethods.GetProduct3DGObj(productGUIDTemp);
                        if (go3d != null)
                        {
                            ChangeProduct.Instance.DeleteFurniture(go3d, false, true);
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteSingleRoom 6");
            if (level1Group != null && level1Group.Count > 0)
            {
                foreach (HouseGroupProduct level1GroupTemp in level1Group)
                {
                    if (level1GroupTemp == null)
                    {
                        continue;
                    }
                    // The group nodes are already hidden. Here the data is marked as well: each
                    // sub-group, its products, the top-level group and that group's own products.
                    List<HouseGroupProduct> subGroups = ShareMethods.shareMethods.GetGroupSubGroups(level1GroupTemp);
                    foreach (HouseGroupProduct subGroup in subGroups)
                    {
                        if (subGroup == null)
                        {
                            continue;
                        }
                        subGroup.DeleteStatus = 1;
                        List<string> subProduct = ShareMethods.shareMethods.GetGroupSubProduct(subGroup);
                        foreach (string prdGUID in subProduct)
                        {
                            RoomProductDto product = ShareMethods.GetProductDataByGUID(prdGUID);
                            if (product != null)
                            {
                                product.DeleteStatus = 1;
                            }
                        }
                    }
                    level1GroupTemp.DeleteStatus = 1;
                    List<string> product2 = ShareMethods.shareMethods.GetGroupSubProduct(level1GroupTemp);
                    foreach (string prdGUID in product2)
                    {
                        RoomProductDto product = ShareMethods.GetProductDataByGUID(prdGUID);
                        if (product != null)
                        {
                            product.DeleteStatus = 1;
                        }
                    }
                }
            }

            // All recorded points, walls, products and groups go into a single DeleteRoom undo
            // entry.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteRoom, null, null, selectedRoomDtoTemp, null, null, null, null, null, undoselectedPointDtoList, null, undoselectedWallDtoList, selectedProductDtoList, null, null, null, null, null, null, null, null, null, level1Group);

            // Deleted walls are reloaded together with the walls re-anchored over removed points.
            reloadWallList.AddRange(undoselectedWallDtoList);

            // Athena is rebuilt from the edited DTOs so the drawing model matches the plan.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom end");
        // Also runs when no room matched, with an empty list, and the selection is then cleared.
        DrawHouseImage.current.ReloadAllWall(true, true, reloadWallList);
        currentChooseRoom = null;

        ShareMethods.CheckZuHeBtnShowOrHidden();

        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom end");
    }
    /// <summary>
    /// For a wall that another room also uses, clears the finishes on the side or sides that face
    /// deleteRoom. The wall itself is kept.
    /// </summary>
    public void DeleteInOtherWallObj(RoomDto deleteRoom, RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj start");
        RoomDto APhRoom = null;
        RoomDto BPhRoom = null;
        ShareMethods.Get2DWallMeshInRoom(_wall, out APhRoom, out BPhRoom);

        bool isAMoreThanOne = false;
        bool isBMoreThanOne = false;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 1");
        // The GUID must be longer than 5 characters before a side counts as belonging to
        // deleteRoom.
        if (APhRoom != null && APhRoom.gUID.Length > 5 && APhRoom.gUID == deleteRoom.gUID)
        {
            isAMoreThanOne = true;
        }
        if (BPhRoom != null && BPhRoom.gUID.Length > 5 && BPhRoom.gUID == deleteRoom.gUID)
        {
            isBMoreThanOne = true;
        }

        if (isAMoreThanOne)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 2");
            //只删除module贴图上数据，不需要删除预制件AssetModle等信息
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && _wall.WallmeshATextureID != "0")
            {
                _wall.WallmeshATextureID = string.Empty;
                _wall.WallMeshATex.ProductID = string.Empty;
            }
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                {
                    if (yaoxian.DeleteStatus == 1)
                    {
                        continue;
                    }

                    // Side A removes only lines whose lowercased WallMeshName has no "b", and side
                    // B removes only those with no "a". A name that holds both letters is removed
                    // by neither side.
                    if (yaoxian.WallMeshName.ToLower().Contains("b"))
                    {
                        continue;
                    }
                    yaoxian.DeleteStatus = 1;

                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian);
                }
            }
            // int.Parse throws a FormatException if the stored ID is not numeric. An ID that
            // parses to 0 is left as it is.
            if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshATiJiaoXianID) != 0)
            {
                _wall.WallMeshATiJiaoXianID = string.Empty;
            }
            if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && int.Parse(_wall.WallMeshADingXianID) != 0)
            {
                _wall.WallMeshADingXianID = string.Empty;
            }
        }

        if (isBMoreThanOne)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 3");
            //只删除module贴图上数据，不需要删除预制件AssetModle等信息
            if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0")
            {
                _wall.WallmeshBTextureID = string.Empty;
                _wall.WallMeshBTex.ProductID = string.Empty;
            }
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                {
                    if (yaoxian.DeleteStatus == 1)
                    {
                        continue;
                    }

                    if (yaoxian.WallMeshName.ToLower().Contains("a"))
                    {
                        continue;
                    }
                    yaoxian.DeleteStatus = 1;

                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian);
                }
            }
            if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshBTiJiaoXianID) != 0)
            {
                _wall.WallMeshBTiJiaoXianID = string.Empty;
            }
            if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && int.Parse(_wall.WallMeshBDingXianID) != 0)
            {
                _wall.WallMeshBDingXianID = string.Empty;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj end");
    }
    /// <summary>
    /// Ends rectangle drawing, then reports the clicked room's height to the host as JSON, with
    /// width and height set to 0.
    /// </summary>
    public void EndDrawRectRoomMessage()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage start");
        EndRectDrawRoom();
        if (ShareMethods.currentClickRoomGUID != string.Empty)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage 3");
            RoomDto roomDtoTemp = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (roomDtoTemp != null)
            {
                // RoomHeight is multiplied by exceptNum and furnitureScale, the reverse of the
                // division in SetAllRoomHeight, so the host gets outside units. The nested
                // paramsAry initializer sets fields on the paramsAry object that ChangeType
                // already holds, so that object must not be null.
                string jsonvalue = JsonMapper.ToJson(new ChangeType() { methodType = "EndDrawRectRoom", paramsAry = { width = 0d, height = 0d, RoomHeight = ShareMethods.returnRoomHeight(roomDtoTemp) * ShareMethods.exceptNum * ShareMethods.furnitureScale } });
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage jsonvalue = " + jsonvalue);
                CSencesController.Instance.fnUserDrawRectRoomEnd(jsonvalue);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage end");

    }
    /// <summary>
    /// Resizes the last drawn room to the requested width and height around its bounding-box
    /// centre. Each point is pushed outward or pulled inward by half the size change on each axis,
    /// then the room's walls are reloaded and the height is applied if one was given.
    /// </summary>
    public void SetRoomLocation(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation start");

        RoomDto deleteRoom = ShareMethods.GetRoomDtoDataByGUID(DrawHouseImage.current._lastRoomGuid);
        if (deleteRoom == null)
        {
            return;
        }
        ChangeType _changeType = new ChangeType();
        _changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);

        //取出所有逻辑点
        List<RoomPointDto> selectedRoomPointList = new List<RoomPointDto>();
        //取出逻辑点中最小X
        float minX = -10000;
        // -10000 marks a bound as unset, so a coordinate that is exactly -10000 is treated as
        // unset too.
        float maxX = -10000;
        float minY = -10000;
        float maxY = -10000;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 1");
        // Bounds are taken over every listed point, including deleted ones, while the move below
        // skips deleted points.
        foreach (String pointGUIDTemp in deleteRoom.PointGUIDList)
        {
            RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGUIDTemp);
            selectedRoomPointList.Add(point);

            if (minX == -10000 || minX > point.x)
            {
                minX = (float)point.x;
            }
            if (maxX == -10000 || maxX < point.x)
            {
                maxX = (float)point.x;
            }

            if (minY == -10000 || minY > point.y)
            {
                minY = (float)point.y;
            }
            if (maxY == -10000 || maxY < point.y)
            {
                maxY = (float)point.y;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 2");

        Vector2 middleVec = new Vector2((minX + maxX) / 2, (minY + maxY) / 2);

        // Width and height are divided by 10 to get plan units. Example: x from 0 to 300 with a
        // requested width of 4000 gives 400, so fX is (400 - 300) / 2 = 50. Points right of the
        // centre at 150 go to 350, the others to -50, and the new width is 400. A smaller request
        // makes fX negative and shrinks the room.
        float fX = ((float)(_changeType.paramsAry.width / 10.0f) - (maxX - minX)) / 2;
        float fY = ((float)(_changeType.paramsAry.height / 10.0f) - (maxY - minY)) / 2;
        if (selectedRoomPointList != null && selectedRoomPointList.Count > 0)
        {
            foreach (RoomPointDto _point in selectedRoomPointList)
            {
                if (_point.DeleteStatus == 1)
                {
                    continue;
                }
                // A point exactly on the centre line counts as being on the lower side.
                if (_point.x > middleVec.x)
                {
                    _point.x = _point.x + fX;
                }
                else
                {
                    _point.x = _point.x - fX;
                }

                if (_point.y > middleVec.y)
                {
                    _point.y = _point.y + fY;
                }
                else
                {
                    _point.y = _point.y - fY;
                }

                // The drawing's own point moves too: the next rectangle makes the plan's data again from it.
                AthenaPoint.getAthenaPointByGUID(_point.gUID).SetPointByXY(_point.x, _point.y);
                GameObject go = ShareMethods.GetPointGObj(_point);
                go.transform.localPosition = new Vector3((float)_point.x, (float)_point.y, -15f);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 3");
        List<RoomWallDto> reloadWallList = new List<RoomWallDto>();
        // Every wall listed by the room is reloaded, including walls whose lookup returns a
        // deleted DTO.
        for (int _i = 0; _i < deleteRoom.WallGUIDList.Count; _i++)
        {
            RoomWallDto wallTemp = ShareMethods.GetWallDataByGUID(deleteRoom.WallGUIDList[_i]);
            if (wallTemp != null)
            {
                reloadWallList.Add(wallTemp);
            }
        }
        DrawHouseImage.current.ReloadAllWall(true, true, reloadWallList);

        // The height goes through SetAllRoomHeight only when it is positive, in the same outside
        // units that the host sends.
        if (_changeType.paramsAry.RoomHeight > 0d)
        {
            SetAllRoomHeight((float)_changeType.paramsAry.RoomHeight);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation end");
    }
}
