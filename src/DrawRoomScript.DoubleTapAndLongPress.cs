/*
 * Routes a double tap or long press on the 2D plan to a handler chosen by the tag of the collider
 * that UICamera last hit. Window, door and hole hits start a drag gesture and send a ClickWindow
 * message holding the object's size, margin, product, flip state and room height. Furniture hits
 * go through doubleTapFurniture, which clears room highlighting with UnselectedRoom and reports
 * one product or a list of stacked products. Floor hits select a room through TwoClickRoom or
 * delete it. The handlers share currentChooseProduct, currentChooseRoom and the tap state on
 * DrawLineTo2D.current.
 */
using UnityEngine;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using LitJson;
using System;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Handles both gestures in one place; isLongPress only changes the gesture type passed to
    /// OnDragMoveBegin and, for floors, whether the room is selected or deleted. All decisions read
    /// UICamera.lastHit, so this must run after the raycast for the same gesture has updated it.
    /// </summary>
    private void onDoubleTapAndLongPress(Vector2 gesturePosition, bool isLongPress)
    {
        // With no collider hit, nothing happens at all, not even the ProviderVersion 2 fallback at
        // the end.
        if (UICamera.lastHit.collider != null)
        {
            // Stays true only for branches that do not fully handle the gesture themselves: Point,
            // Wall, boDaXian, the loading box and untagged hits. Those then fall through to
            // OnDoubleTap2D when ProviderVersion is 2.
            bool o_IsShareDataEdit = true;
            // Filled in only by the window, door and hole branches; the other branches leave it
            // unused.
            ChangeType ipadparams = new ChangeType();
            if (UICamera.lastHit.collider.CompareTag("Furniture"))
            {
                o_IsShareDataEdit = false;
                // Prefers the topmost product overlapping the tap point, so stacked furniture
                // resolves to the upper item. It falls back to the collider's own object when the
                // overlap search returns null.
                GameObject furGObj = ShareMethods.OverlapProductSuperstratum(new Vector2(gesturePosition.x,gesturePosition.y));
                if (furGObj == null)
                    furGObj = UICamera.lastHit.collider.gameObject;
                // Only a tap farther than tapPointDistanceNum from the previous one starts a new
                // tap group. For example, with a threshold of 10 and taps at (100,100) then
                // (104,103), the distance is 5 and the collected tap objects are kept. That
                // collection drives the product list in doubleTapFurniture.
                if (Vector2.Distance(DrawLineTo2D.current.lastTapPos, gesturePosition) > ShareMethods.tapPointDistanceNum)
                {
                    DrawLineTo2D.current.clearAllTapGObj();
                    DrawLineTo2D.current.lastTapPos = gesturePosition;
                }

                // A floor mark and its furniture object share a GUID as the object's name. A match
                // goes to the floor-mark handler instead of the furniture path.
                RoomFloorMark cRoomFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(furGObj.name);
                if (cRoomFloorMark != null)
                {
                    AccurateDrawRoom.current.doubleTapFloorMark(cRoomFloorMark);
                }
                else
                {
                    // Passes true so that a group of more than two tapped objects can be shown as
                    // a list.
                    doubleTapFurniture(furGObj, true);
                }

            }
            else if (UICamera.lastHit.collider.CompareTag("Point"))
            {
                // Deleting a single point this way is limited to ProviderVersion 1 on devices
                // other than iPad and Android. On iPad or Android, and on other versions, the tap
                // does nothing here. o_IsShareDataEdit stays true, so ProviderVersion 2 still
                // reaches OnDoubleTap2D.
                if (ShareMethods.currentProgramData.ProviderVersion == 1&&ShareMethods.curDeviceType!=MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Android)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("longpress DeleteSinglePoint begin");
                    // DeleteSinglePoint receives the same object that is stored as the current
                    // point.
                    currentChoosePoint = UICamera.lastHit.collider.gameObject;
                    DeleteSinglePoint(currentChoosePoint, true);
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("Wall"))
            {
            }
            else if (UICamera.lastHit.collider.CompareTag("Window") || (ShareMethods.currentProgramData.ProviderType == 1 && UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")))
            {
                o_IsShareDataEdit = false;
                ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Window");
                if (isLongPress)
                {
                    // Starts a drag with mode 1 at the gesture position before the message is
                    // sent, tagged with the gesture that triggered it.
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DLongPress);
                }
                else
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DDoubleTap);
                }
                // Records the hit object as the current product even when it has no window data
                // and no message is sent.
                currentChooseProduct = UICamera.lastHit.collider.gameObject;
                if (currentChooseProduct != null)
                {
                    FurnitureInfo3D furInfo = currentChooseProduct.GetComponent<FurnitureInfo3D>();
                    // Only objects whose FurnitureInfo3D carries a window DTO produce a message;
                    // other hits only start the drag.
                    if (furInfo != null && furInfo.GetMyWinDto() != null)
                    {
                        RoomWallWindowDto winDto = furInfo.GetMyWinDto();

                        ipadparams.methodType = "ClickWindow";
                        // realSize is read as width_length_height. For example, "800_120_1500"
                        // gives width 800, length 120 and height 1500. A string with fewer than
                        // three parts makes the index access throw.
                        string[] aryWindowSize = winDto.realSize.Split('_');
                        ipadparams.paramsAry.length = shareMathD.StringToFloat(aryWindowSize[1]);
                        ipadparams.paramsAry.width = shareMathD.StringToFloat(aryWindowSize[0]);
                        ipadparams.paramsAry.height = shareMathD.StringToFloat(aryWindowSize[2]);
                        // The stored floor margin is multiplied by 10 before sending, so a
                        // marginFloor of 0.9 is sent as 9.
                        ipadparams.paramsAry.margin = winDto.marginFloor * 10f;
                        ipadparams.paramsAry.productID = winDto.doorProductID;
                        ipadparams.paramsAry.MirrorValue = winDto.FlipStatus;
                        ipadparams.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;

                        //是否能更改产品
                        double roomHeight = 0;
                        // A wall can belong to several rooms. The height comes from the first room
                        // in the list that is neither null nor marked deleted (DeleteStatus 1),
                        // and the loop stops there.
                        List<RoomDto> cRoomList = ShareMethods.GetWallInRoom(winDto.wallGUID);
                        if(cRoomList != null && cRoomList.Count > 0)
                        {
                            foreach(RoomDto cRoom in cRoomList)
                            {
                                if (cRoom == null || cRoom.DeleteStatus == 1)
                                    continue;
                                // The height is scaled by exceptNum and furnitureScale, the same
                                // factors TwoClickRoom uses for the room height. If no room
                                // qualifies, 0 is sent.
                                roomHeight = ShareMethods.returnRoomHeight(cRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                break;
                            }

                        }

                        ipadparams.paramsAry.RoomHeight = roomHeight;
                        // basicsProviderType 2 locks product replacement; every other value allows
                        // it.
                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            ipadparams.paramsAry.CanChange = false;
                        }
                        else
                        {
                            ipadparams.paramsAry.CanChange = true;
                        }                      
                        // Delete permission is looked up with the default window category ID, not
                        // with the object's own category.
                        ipadparams.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
                        // Hands the filled ChangeType to _SendJsonToIOS as the final step.
                        _SendJsonToIOS(ipadparams);
                    }
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("Door") || (ShareMethods.currentProgramData.ProviderType == 1 && UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")))
            {
                // Mirrors the window branch step for step, but reads the door DTO.
                o_IsShareDataEdit = false;
                ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Door");
                if (isLongPress)
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DLongPress);
                }
                else
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DDoubleTap);
                }
                currentChooseProduct = UICamera.lastHit.collider.gameObject;
                if (currentChooseProduct != null)
                {
                    FurnitureInfo3D furInfo = currentChooseProduct.GetComponent<FurnitureInfo3D>();
                    if (furInfo != null && furInfo.GetMyDoorDto() != null)
                    {
                        RoomWallDoorDto doorDto = furInfo.GetMyDoorDto();
                        // Doors reuse the ClickWindow method type, so the receiver tells doors and
                        // windows apart only by the product and size values.
                        ipadparams.methodType = "ClickWindow";
                        // The door's realSize follows the same width_length_height order as a
                        // window's.
                        string[] aryWindowSize = doorDto.realSize.Split('_');
                        ipadparams.paramsAry.length = shareMathD.StringToFloat(aryWindowSize[1]);
                        ipadparams.paramsAry.width = shareMathD.StringToFloat(aryWindowSize[0]);
                        ipadparams.paramsAry.height = shareMathD.StringToFloat(aryWindowSize[2]);
                        ipadparams.paramsAry.margin = doorDto.marginFloor * 10f;
                        ipadparams.paramsAry.productID = doorDto.doorProductID;
                        ipadparams.paramsAry.MirrorValue = doorDto.FlipStatus;
                        ipadparams.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
                        //是否能更改产品
                        double roomHeight = 0;
                        // Room height is taken from the first non-deleted room that owns the
                        // door's wall, as in the window branch.
                        List<RoomDto> cRoomList = ShareMethods.GetWallInRoom(doorDto.wallGUID);
                        if (cRoomList != null && cRoomList.Count > 0)
                        {
                            foreach (RoomDto cRoom in cRoomList)
                            {
                                if (cRoom == null || cRoom.DeleteStatus == 1)
                                    continue;
                                roomHeight = ShareMethods.returnRoomHeight(cRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                break;
                            }

                        }
                        ipadparams.paramsAry.RoomHeight = roomHeight;
                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            ipadparams.paramsAry.CanChange = false;
                        }
                        else
                        {
                            ipadparams.paramsAry.CanChange = true;
                        }
                        // Delete permission for doors is looked up with the default door category
                        // ID.
                        ipadparams.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
                        _SendJsonToIOS(ipadparams);
                    }
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("Hole") || (ShareMethods.currentProgramData.ProviderType == 1 && UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")))
            {
                // Wall holes follow the same path as windows and doors and also send ClickWindow.
                o_IsShareDataEdit = false;
                ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Hole");
                if (isLongPress)
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DLongPress);
                }
                else
                {
                    DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DDoubleTap);
                }
                currentChooseProduct = UICamera.lastHit.collider.gameObject;
                if (currentChooseProduct != null)
                {
                    FurnitureInfo3D furInfo = currentChooseProduct.GetComponent<FurnitureInfo3D>();
                    if (furInfo != null && furInfo.GetMyHoleDto() != null)
                    {
                        RoomWallHoleDto holeDto = furInfo.GetMyHoleDto();
                        ipadparams.methodType = "ClickWindow";
                        // The hole DTO stores its size in the same underscore-separated form.
                        string[] aryWindowSize = holeDto.realSize.Split('_');
                        ipadparams.paramsAry.length = shareMathD.StringToFloat(aryWindowSize[1]);
                        ipadparams.paramsAry.width = shareMathD.StringToFloat(aryWindowSize[0]);
                        ipadparams.paramsAry.height = shareMathD.StringToFloat(aryWindowSize[2]);
                        ipadparams.paramsAry.margin = holeDto.marginFloor * 10f;
                        ipadparams.paramsAry.productID = holeDto.doorProductID;
                        ipadparams.paramsAry.MirrorValue = holeDto.FlipStatus;
                        ipadparams.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;

                        //是否能更改产品
                        double roomHeight = 0;
                        // Same first-live-room height lookup as the window branch.
                        List<RoomDto> cRoomList = ShareMethods.GetWallInRoom(holeDto.wallGUID);
                        if (cRoomList != null && cRoomList.Count > 0)
                        {
                            foreach (RoomDto cRoom in cRoomList)
                            {
                                if (cRoom == null || cRoom.DeleteStatus == 1)
                                    continue;
                                roomHeight = ShareMethods.returnRoomHeight(cRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                break;
                            }

                        }
                        ipadparams.paramsAry.RoomHeight = roomHeight;
                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            ipadparams.paramsAry.CanChange = false;
                        }
                        else
                        {
                            ipadparams.paramsAry.CanChange = true;
                        }
                        // Delete permission for holes uses the default wall-hole category ID.
                        ipadparams.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
                        _SendJsonToIOS(ipadparams);
                    }
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("Floor"))
            {
                // Floor gestures never reach OnDoubleTap2D.
                o_IsShareDataEdit = false;
                if (isLongPress)
                {

                    // For ProviderVersion 1, a long press on iPad, MacOS or Windows does nothing.
                    // On other devices it selects the room as a double tap would.
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad
                            || ShareMethods.curDeviceType == MyDeviceType.MacOS
                            || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {

                        }
                        else
                        {
                            currentChooseRoom = UICamera.lastHit.collider.gameObject;
                            TwoClickRoom();
                        }
                    }
                    else if (ShareMethods.currentProgramData.ProviderType == 1)
                    {
                        // ProviderType 1 only shows a toast here; the room is kept.
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，无法删除房间", 0);
                    }
                    else
                    {
                        o_IsShareDataEdit = false;
                        currentChooseRoom = UICamera.lastHit.collider.gameObject;
                        // The room GUID is the part of the floor object's name before the first
                        // underscore. For example, "abc_floor" gives "abc".
                        GaiaRoom currentGaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(UICamera.lastHit.collider.gameObject.transform.name.Split('_')[0]);
                        if (currentGaiaRoom != null)
                        {
                            // curGaiaRoom is set before longPressDeleteRoom is called with the
                            // same room's GUID.
                            AccurateDrawCreateGObj.current.curGaiaRoom = currentGaiaRoom;
                            WallCenterLineDrawScript.current.longPressDeleteRoom(currentGaiaRoom.GUID);
                        }
                    }
                }
                else
                {
                    // A double tap on a floor selects the room on every provider version and type.
                    currentChooseRoom = UICamera.lastHit.collider.gameObject;
                    TwoClickRoom();
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("boDaXian"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("drawroomscript myTapTwoAction begin boDaXian");
                currentChooseProduct = UICamera.lastHit.collider.gameObject;
                // Notifies the host with argument "0" after recording the hit object as the
                // current product.
                CSencesController.Instance.fnBoDaXianMessage("0");
            }
            else if (UICamera.lastHit.collider.transform.childCount == 1 && UICamera.lastHit.collider.transform.GetChild(0).name == "Cube")
            {
                DrawLineTo2D.current.LoadingBox2D = UICamera.lastHit.collider.gameObject;
                DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = UICamera.lastHit.collider.name;
                CSencesController.Instance.fnDeleteLoadingBoxMessage();
            }
            // This shared 2D double-tap handler runs only for ProviderVersion 2 and only for hits
            // that no branch above marked as handled.
            if (o_IsShareDataEdit && ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                AccurateDrawShareMathods.current.OnDoubleTap2D();
            }
        }
    }

    /// <summary>
    /// 双击选中家具
    /// </summary>
    public void doubleTapFurniture(GameObject tapFurGObj, bool isDisplayList)
    {
        if (tapFurGObj == null)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture begin");

        // The drawing selection and the current product are set before the FurnitureInfo3D and
        // product DTO checks. An object without product data stays selected even though no message
        // is sent.
        DrawLineTo2D.current.setCurDrawLine2DObj(tapFurGObj, DrawLineTo2D.current.lastTapPos);
        currentChooseProduct = tapFurGObj;
        FurnitureInfo3D furInfo = tapFurGObj.GetComponent<FurnitureInfo3D>();
        if (furInfo == null)
            return;
        RoomProductDto cProd = furInfo.GetMyProductDto();
        if (cProd == null)
            return;
        // Clears any room highlighting before the furniture selection is reported.
        UnselectedRoom();

        bool isCanDisplayList = false;
        // The list needs at least three collected tap objects; with one or two, the single-product
        // path runs.
        if (isDisplayList && DrawLineTo2D.current.allTapGObjs.Count > 2)
        {
            isCanDisplayList = true;
        }
        if (isCanDisplayList)
        {
            ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture showList");
            List<string> allProductIDList = new List<string>();
            // Collects each distinct product ID among the tapped Furniture objects. For example,
            // two chairs of product 12 and a table of product 40 give "12" and "40".
            foreach (GameObject cGObj in DrawLineTo2D.current.allTapGObjs)
            {
                if (cGObj != null && cGObj.CompareTag("Furniture"))
                {
                    RoomProductDto cRoomProduct = ShareMethods.GetProductDataByGUID(cGObj.name);
                    if (cRoomProduct != null && !allProductIDList.Contains(cRoomProduct.productID))
                    {
                        allProductIDList.Add(cRoomProduct.productID);
                    }
                }
            }
            Dictionary<int, Products> productsDic = new Dictionary<int, Products>();
            ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture GetProductInfoByProducts");
            if (allProductIDList != null && allProductIDList.Count > 0)
                CSencesController.Instance.GetProductInfoByProducts(string.Join(",", allProductIDList.ToArray()), out productsDic);

            ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture GetProductInfoByProducts 111");
            List<DoubleClickRoomProData> cDoubleClickRoomProDataList = new List<DoubleClickRoomProData>();
            if (DrawLineTo2D.current.allTapGObjs != null && DrawLineTo2D.current.allTapGObjs.Count > 0)
            {
                // Builds one entry per tapped furniture instance, not per product. In the example
                // above, both chairs appear, each with its own GUID and the shared product 12
                // data.
                foreach (GameObject cGObj in DrawLineTo2D.current.allTapGObjs)
                {
                    if (cGObj != null && cGObj.CompareTag("Furniture"))
                    {
                        RoomProductDto cRoomProduct = ShareMethods.GetProductDataByGUID(cGObj.name);
                        if (cRoomProduct == null)
                        {
                            continue;
                        }
                        // productID must be numeric text here, because int.Parse converts it to
                        // the dictionary key.
                        int cProID = int.Parse(cRoomProduct.productID);
                        // Instances whose product was not returned by the lookup are left out of
                        // the list.
                        if (productsDic != null && productsDic.ContainsKey(cProID))
                        {
                            Products cProducts = productsDic[cProID];
                            DoubleClickRoomProData cDoubleClickRoomProData = new DoubleClickRoomProData();
                            cDoubleClickRoomProData.RoomProGUID = cRoomProduct.gUID;
                            cDoubleClickRoomProData.proData = cProducts;
                            cDoubleClickRoomProDataList.Add(cDoubleClickRoomProData);
                        }
                    }
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture fnDoubleClickPros");
            string value = JsonMapper.ToJson(cDoubleClickRoomProDataList);
            // The list is sent as JSON through fnDoubleClickPros.
            CSencesController.Instance.fnDoubleClickPros(value);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList");
            HouseGroupProduct cHouseGroupLeve0 = null;
            HouseGroupProduct cHouseGroupLeve1 = null;
            // Finds the product's direct group and its level-1 group. Only the level-1 group
            // changes what is sent.
            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(cProd.gUID, out cHouseGroupLeve0, out cHouseGroupLeve1);
            DoubleClickProduct o_Params = new DoubleClickProduct();
            // A clone of the product DTO is sent, so changes to the message do not touch the
            // stored product.
            o_Params.RoomProduct = cProd.Clone();
            o_Params.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
            /// 刷新墙辅长度
            DrawLineTo2D.current.refreshWallSize(Vector2.zero);
            if (cHouseGroupLeve1 != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList cHouseGroupLeve1!=null");

                // For a grouped product, the flip state comes from the level-1 group rather than
                // from the product.
                o_Params.FlipStatus = cHouseGroupLeve1.FlipStatus;
                o_Params.isGroup = 1;
                // isFavoriteGroup is sent as the string "1" or "0", and the favorite GUID only
                // when it is neither null nor empty.
                if (cHouseGroupLeve1.FavoriteGroupGUID != null && cHouseGroupLeve1.FavoriteGroupGUID != string.Empty)
                {
                    o_Params.FavoriteGroupGUID = cHouseGroupLeve1.FavoriteGroupGUID;
                    o_Params.isFavoriteGroup = "1";
                }
                else
                {
                    o_Params.isFavoriteGroup = "0";
                }
                double aroundRadius = 0;

                // Type 1 is checked first, so a product matching both tests is reported as 1. Type
                // 2 also carries the radian returned by isAroundProductByData, and anything else
                // is 0.
                if (ShareMethods.shareMethods.isproAroundProdut(cProd))
                {
                    o_Params.Type = 1;
                }
                else if (ShareMethods.shareMethods.isAroundProductByData(cProd, out aroundRadius))
                {
                    o_Params.AroundRadian = aroundRadius;
                    o_Params.Type = 2;
                }
                else
                {
                    o_Params.Type = 0;
                }

                if (o_Params != null)
                {
                    string value = JsonMapper.ToJson(o_Params);
                    // This group path does not set canDelete on the message.
                    CSencesController.Instance.fnUserChickEvent2D(value);
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList cHouseGroupLeve1 == null");
                // Ungrouped products get Type 1 or 0; the radian test used for groups is not
                // applied here.
                if (ShareMethods.shareMethods.isproAroundProdut(cProd))
                {
                    o_Params.Type = 1;
                }
                else
                {
                    o_Params.Type = 0;
                }

                // A product that passes CheckRoomProductIsPinHua is sent whole through
                // fnUserClickPinHuaEvent2D, and o_Params is not sent. canDelete is written to the
                // stored product DTO itself, not to the clone.
                if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(cProd))
                {
                    if (cProd != null)
                    {
                        cProd.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furInfo.myProSort);
                        string value = JsonMapper.ToJson(cProd);
                        CSencesController.Instance.fnUserClickPinHuaEvent2D(value);

                    }
                }
                else if(o_Params != null)
                {

                    // Delete permission uses the product's own category from FurnitureInfo3D,
                    // unlike the window, door and hole branches.
                    o_Params.canDelete = ShareMethods.shareMethods.getTapProCanDelete(furInfo.myProSort);
                    string value = JsonMapper.ToJson(o_Params);
                    CSencesController.Instance.fnUserChickEvent2D(value);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture end");
    }

    /// <summary>
    /// 发送2次选定房间信息
    /// </summary>
    private void TwoClickRoom()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom start ");
        // Returns before building any message while a room is being drawn.
        if (this.isDrawRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom 1 ");
            //绘制房间状态下不会出现UI面板
            return;
        }

        // The floor object's full name is used as the room GUID, unlike the delete path, which
        // cuts the name at the first underscore. If no room matches, nothing is sent.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(currentChooseRoom.name);
        if (currentRoom != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom 2 ");

            ChangeType chickRoomMessage = new ChangeType();
            chickRoomMessage.methodType = "ChickRoom";
 
            chickRoomMessage.paramsAry.RoomName = currentRoom.name;
            // roomStyleID and romeTypeCode go through Convert.ToInt32, so they must hold values
            // convertible to int.
            chickRoomMessage.paramsAry.roomStyleID = System.Convert.ToInt32(currentRoom.roomStyleID);
            chickRoomMessage.paramsAry.UserCompanyRange = this.UserCompanyRange;
            chickRoomMessage.paramsAry.romeTypeCode = System.Convert.ToInt32(currentRoom.romeTypeCode);
            // Height uses the same exceptNum × furnitureScale scaling as the ClickWindow messages.
            chickRoomMessage.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(currentRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;

            string stringvalue = LitJson.JsonMapper.ToJson(chickRoomMessage);
            CSencesController.Instance.fnUserChickRoomEvent2D(stringvalue);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom stringvalue = " + stringvalue);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom end ");
    }

    /// <summary>
    /// 让被选中房间状态进行清除
    /// </summary>
    public void UnselectedRoom()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom start ");
        // Reset before the walls are visited.
        currentRoomChooseNumber = 0;

        foreach (RoomDto cSchemeData in ShareMethods.currentProgramData.RoomList)
        {
            if (cSchemeData.WallGUIDList != null && cSchemeData.WallGUIDList.Count > 0)
            {
                foreach (string cWallGUID in cSchemeData.WallGUIDList)
                {
                    RoomWallDto _wallProgramData = ShareMethods.GetWallDataByGUID(cWallGUID);
                    // Skips GUIDs with no wall data, walls marked deleted (DeleteStatus 1) and
                    // walls with no GameObject.
                    if (_wallProgramData == null)
                    {
                        continue;
                    }
                    if (_wallProgramData.DeleteStatus != 1)
                    {
                        GameObject cWallGObj = ShareMethods.GetWallGObj(_wallProgramData);
                        if (cWallGObj != null)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 1 " + _wallProgramData.gUID);
                            // When facsimileState is true, only the default colour is restored: on
                            // the UITexture for ProviderVersion 2, otherwise on the renderer
                            // material. The label and height changes below are skipped.
                            if (facsimileState==true)
                            {
                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 2");
                                    cWallGObj.GetComponent<UITexture>().color = defaultWallColor;
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 3");
                                     cWallGObj.GetComponent<Renderer>().material.color = this.defaultWallColor;
                                }
                                
                            }
                            else
                            {

                                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 4 ");
                                    cWallGObj.GetComponent<UITexture>().color = this.defaultWallColor;
                                    GaiaWall cGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(cWallGUID);
                                    // With ProviderType 2, a wall whose GaiaWall is not yet set is
                                    // drawn orange, overriding the default colour just applied.
                                    if(ShareMethods.currentProgramData.ProviderType == 2 && cGaiaWall != null && !cGaiaWall.isSetted)
                                    {
                                        cWallGObj.GetComponent<UITexture>().color = new Color(1, 0.4f, 0);
                                    }

                                    RoomWallDto cRoomWall = ShareMethods.GetWallDataByGUID(cWallGUID);
                                    // Checks whether the wall is the last or second-to-last in the
                                    // room's list, but both cases only write a log line.
                                    if (cSchemeData.WallGUIDList.Count - 1 >= 0 && cRoomWall.gUID== cSchemeData.WallGUIDList[cSchemeData.WallGUIDList.Count-1])
                                    {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 5 ");
                                    }
                                    else if (cSchemeData.WallGUIDList.Count - 2 >= 0 && cRoomWall.gUID == cSchemeData.WallGUIDList[cSchemeData.WallGUIDList.Count - 2])
                                    {
                                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 6 ");
                                    }
                                    ///压上墙体文字

                                    cWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;

                                    // After the wall widget height is set to 8, the label under
                                    // the child "Sprite_B" is rescaled to numScale and moved to
                                    // local y 10 so it sits above the wall. A wall missing
                                    // "Sprite_B" throws here.
                                    GameObject cLbBackGround = cWallGObj.transform.Find("Sprite_B").gameObject;
                                    UILabel cLabel = cLbBackGround.GetComponentInChildren<UILabel>();
                                    cLabel.transform.localScale = new Vector3(numScale, numScale, numScale);
                                    cLabel.transform.localPosition = new Vector3(cLabel.transform.localPosition.x, 10, 0);
                                }
                                else
                                {
                                    // Outside ProviderVersion 2, the currently chosen wall keeps
                                    // its colour and every other wall is reset.
                                    if (currentChooseWall != null && currentChooseWall.name.Equals(cWallGObj.name))
                                    {
                                    }
                                    else
                                    {
                                        cWallGObj.GetComponent<Renderer>().material.color = this.defaultWallColor;
                                       
                                    }                                   
                                }

                            }
                            

                            GameObject beginPointObj = AccurateDrawShareMathods.current.get2DWallPoint(_wallProgramData.BeginPointGUID);
                            GameObject endPointObj = AccurateDrawShareMathods.current.get2DWallPoint(_wallProgramData.EndPointGUID);
                            // End-point sprites are set to white only when both end points exist;
                            // if either is missing, neither changes.
                            if (beginPointObj != null && endPointObj != null)
                            {
                                beginPointObj.GetComponent<UISprite>().color = Color.white;
                                endPointObj.GetComponent<UISprite>().color = Color.white;
                            }
                        }
                    }
                }

               
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom end ");
    }
}
