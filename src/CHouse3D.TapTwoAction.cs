/*
 * Handles a double tap in the 3D house view. It finds the hit object, raycasting from the mouse
 * position when the caller passes none, then branches on the object's tag and, for furniture, on
 * its FurnitureInfo3D myType and product sort. Each branch looks up the matching product, wall,
 * room, door, window, hole or strip data by GUID through ShareMethods. It builds either a
 * JsonMapper-serialised ChangeType/DoubleClickProduct payload or an underscore-joined string, and
 * passes it to a CSencesController panel call. Most branches record the chosen object in
 * currentChooseProduct, and some also record it in DrawWallSizeInfo.current.currentObj/currentXNT,
 * so later edit commands know which scene object to change.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Newtonsoft.Json;
using LitJson;
using System.Security.Cryptography;
using UnityEngine.UI;
using GaiaDrawingEnginee.Attachment;
using System.Net.NetworkInformation;

using System.Collections.Concurrent;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Color = UnityEngine.Color;
using UnityEngine.EventSystems;

public partial class CHouse3D : MonoBehaviour
{
    #region 双击事件
    /// <summary>
    /// Entry point for a double tap; hitGObj may be null, in which case the target is found by
    /// raycast. The start and end are logged through AddLogStrMessage, but the early returns below
    /// skip the end log.
    /// </summary>
    public void myTapTwoAction(GameObject hitGObj)
    {
        Debug.Log("myTapTwoAction 2222");
        // With no object supplied and the pointer over a UI element, the tap belongs to the UI.
        // The method leaves before logging or raycasting so the 3D scene does not react under an
        // overlay.
        if (hitGObj == null && EventSystem.current.IsPointerOverGameObject()) {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin");
        // The raycast runs only when the caller gave no object, and the returned hit point is
        // ignored. If it also finds nothing, hitGObj stays null and only the end log below runs.
        if (hitGObj == null) {
            Vector3 mPosition = Vector3.zero;
            WeldeFen3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitGObj, out mPosition);
        }
        if (hitGObj != null)
        {
            // Every non-Furniture tag, including doors and windows taken by the branch below,
            // first ends the WeldeFen choice on DrawWallSizeInfo. Furniture taps leave that choice
            // alone.
            if (!hitGObj.CompareTag("Furniture"))
            {
                DrawWallSizeInfo.current.WeldeFenChooseEnd();
            }
            // Furniture-tagged objects always take the furniture path. The three default door,
            // YaKou and window tags join it only when the program's ProviderType is 1; otherwise
            // they fall through to the tag checks further down.
            if (hitGObj.CompareTag("Furniture") || ((ShareMethods.currentProgramData.ProviderType == 1) && (hitGObj.CompareTag("3DDefaultDoorTag") || hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag"))))
            {
				Debug.Log("myTapTwoAction 333");
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture");
                // The panel-closing call is made only when cloud rendering is off and the ceiling
                // partition is not being drawn, and then only on iPad, Windows or MacOS devices.
                if (cloudRenderStatus == false && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }
                }
				// myObj is the object whose data drives the panel and myScript its
				// FurnitureInfo3D. For yaoxianfenqu parts both are redirected to the owning
				// furniture before any lookup.
				GameObject myObj = null;
                FurnitureInfo3D myScript = null;
                // The lowercased name is split on '_' and its second segment is tested, so the
                // name needs at least one underscore. For example, "x_yaoxianfenqu_2" yields
                // "yaoxianfenqu" and takes the redirect.
                if (hitGObj.name.ToLower().Split(new char[] { '_' })[1].Contains("yaoxianfenqu"))
                {
                    myObj = hitGObj;
                    myScript = myObj.GetComponent<FurnitureInfo3D>();
                    // myObj becomes the parent furniture. The script is then taken from the
                    // "Furniture_XNT" object found under that parent's first child, so myObj and
                    // myScript come from different objects.
                    myObj = myScript.parentWall;
                    myScript = ShareMethods.GetSubGameObjectBySubName(myObj.transform.GetChild(0).transform.gameObject, "Furniture_XNT").GetComponent<FurnitureInfo3D>();
                }
                else
                {
				Debug.Log("myTapTwoAction 4444");
                    myObj = hitGObj;
                    myScript = myObj.GetComponent<FurnitureInfo3D>();
                }

                // Without a FurnitureInfo3D there is no product GUID to look up, so the tap is
                // dropped. On iOS/Android this also skips the CancelDragEnabled_False call at the
                // end of this branch.
                if (myScript == null || myObj == null)
                {
                    return;
                }
                // The product may be null here. The PinHua check receives it as is, and only the
                // myType 0 branch tests it explicitly.
                RoomProductDto product = ShareMethods.GetProductDataByGUID(myScript.myProGUID);
				Debug.Log("myTapTwoAction 5555");
                // A PinHua product is handled before myType is considered. The whole product is
                // sent as JSON to the PinHua panel, and no per-sort switch runs.
                if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(product))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture PinHua 双击拼花");
                    currentChooseProduct = myScript.furniture;
                    // cornerObj is cleared whenever a product panel opens from this path, in the
                    // PinHua and the myType 0 branches alike.
                    ShareMethods.cornerObj = null;
                    string strSend = JsonMapper.ToJson(product);
                    CSencesController.Instance.fnUserClickPinHuaEvent3D(strSend);
                }
                else if (myScript.myType == 0)
                {
                    // myType 0 marks an ordinary placed product; it needs product data to
                    // continue.
                    if (product == null){
                        return;
                    }
                    // dtoParms is filled lazily from fnGetProducts and stored on the script. Later
                    // taps on the same object reuse it, and its proSort chooses the case below.
                    if (myScript.dtoParms == null)
                    {
                        myScript.dtoParms = CSencesController.Instance.fnGetProducts(product.productID);
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + myScript.dtoParms.proSort + ",product.productID is:" + product.productID);
                    currentChooseProduct = myScript.furniture;
                    ShareMethods.cornerObj = null;
                    switch (myScript.dtoParms.proSort)
                    {
                        case ProduceSortList.defaultGuiZaoNiChanPin:
                            TwoClickGuiZaoNiShangPin(product);
                            break;
                        case ProduceSortList.defaultGuiZaoNiSuCai:
                            TwoClickGuiZaoNiSuCai(product);
                            break;
                        // These five sorts share one wall-decoration handler, which receives the
                        // full product serialised as JSON.
                        case ProduceSortList.defaultWallDengID:
                        case ProduceSortList.default3DWallParentID:
                        case ProduceSortList.defaultGuaHuaID:
                        case ProduceSortList.defaultChuangLianID:
                        case ProduceSortList.defaultShiGaoXian:
                            string strSendWallDecor = JsonMapper.ToJson(product);
                            CSencesController.Instance.fnUserChickEventWallDecor3D(strSendWallDecor);
                            break;
						case ProduceSortList.defaultDiaoDing:
							TwoClickDiaoDing (product);
							break;
                        // Both of these lamp sorts go through TwoClickXiDingDeng.
                        case ProduceSortList.defaultDiaoDengID:
                        case ProduceSortList.defaultXiDingDengID:
                            TwoClickXiDingDeng(product);
                            break;
                        case ProduceSortList.defaultZaoXinQiang:
                            // The ChangeType payload here has an empty methodType, unlike the
                            // "ClickWindow"/"ClickHoule" payloads built for doors, windows and
                            // holes.
                            ChangeType ZaoXinQiangParams = new ChangeType();
                            ZaoXinQiangParams.methodType = string.Empty;
                            ZaoXinQiangParams.paramsAry.productID = product.productID;
                            // realSize holds three '_'-separated parts read as width, length,
                            // height (indices 0, 1, 2). For example, "1200_2400_80" gives width
                            // 1200, length 2400 and height 80 after StringToFloat.
                            string[] strAryRealSize_ZaoXinQiang = product.realSize.Split(new char[] { '_' });
                            ZaoXinQiangParams.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_ZaoXinQiang[1]);
                            ZaoXinQiangParams.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_ZaoXinQiang[0]);
                            ZaoXinQiangParams.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_ZaoXinQiang[2]);
                            // Only products in categories 22300 or 22290 are flagged editable in
                            // the panel; every other category gets isCanEdit false.
                            if (product.categoryID == 22300 || product.categoryID == 22290)
                            {
                                ZaoXinQiangParams.paramsAry.isCanEdit = true;
                            }
                            else
                            {
                                ZaoXinQiangParams.paramsAry.isCanEdit = false;
                            }
                            string ZaoXinQiangStrSend = JsonMapper.ToJson(ZaoXinQiangParams);
                            CSencesController.Instance.fnUserChickEventSculpture3D(ZaoXinQiangStrSend);
                            break;
                        // Any other sort is treated as a general product and described by a
                        // DoubleClickProduct payload. The payload is sent here unless the GUID
                        // belongs to a floor mark or beam, or the product is a material.
                        default:
                            HouseGroupProduct myProduct = null;
                            HouseGroupProduct parentProduct = null;
                            // Fills parentProduct with the level-1 group containing this product.
                            // Only the parentProduct output is used below, and its being non-null
                            // is what marks the tap as a group tap.
                            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(product.gUID, out myProduct, out parentProduct);
                            DoubleClickProduct jsonClickProduct_3D = new DoubleClickProduct();
                            jsonClickProduct_3D.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
                            // The payload carries the product's data, while canDelete for
                            // non-material products is set on the payload itself further down.
                            jsonClickProduct_3D.RoomProduct = product.Clone();
                            jsonClickProduct_3D.isGroup = 0;
                            double aroundRadian = 0;

                            // Type is 1 when isproAroundProdut matches. Otherwise it is 2 when
                            // isAroundProductByData matches, and only then is AroundRadian filled
                            // from its out value; in all other cases it is 0.
                            if (ShareMethods.shareMethods.isproAroundProdut(product))
                            {
                                jsonClickProduct_3D.Type = 1;
                            }
                            else if (ShareMethods.shareMethods.isAroundProductByData(product, out aroundRadian))
                            {
                                jsonClickProduct_3D.AroundRadian = aroundRadian;
                                jsonClickProduct_3D.Type = 2;
                            }
                            else
                            {
                                jsonClickProduct_3D.Type = 0;
                            }

                            // A grouped product takes the group's FlipStatus and is sent straight
                            // to the product panel. isFavoriteGroup is the string "1" only when
                            // the group has a non-empty FavoriteGroupGUID.
                            if (parentProduct != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");
                                jsonClickProduct_3D.FlipStatus = parentProduct.FlipStatus;
                                jsonClickProduct_3D.isGroup = 1;
                                if (parentProduct.FavoriteGroupGUID != null && parentProduct.FavoriteGroupGUID != string.Empty)
                                {
                                    jsonClickProduct_3D.FavoriteGroupGUID = parentProduct.FavoriteGroupGUID;
                                    jsonClickProduct_3D.isFavoriteGroup = "1";
                                }
                                else
                                {
                                    jsonClickProduct_3D.isFavoriteGroup = "0";
                                }
                                string strSend = JsonMapper.ToJson(jsonClickProduct_3D);
                                CSencesController.Instance.fnUserChickEvent3D(strSend);
                            }
                            else
                            {
                                // The same GUID is tried as a floor mark, then as a beam, before
                                // the product is treated as material or furniture. The first match
                                // in that order decides the handler.
                                RoomFloorMark myMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(myScript.myProGUID);
                                Beam myBeam = AccurateDrawShareMathods.current.GetBeamDataByGUID(myScript.myProGUID);
                                if (myMark != null)
                                {
                                    if(myMark.RoomFloorMarkType==RoomFloorMarkType.pinhuaxiantiao&& (product.gUID!=null))
                                    {
                                    }
                                    else
                                    {
                                        // Floor marks are passed to AccurateDrawRoom's own
                                        // double-tap handler rather than to the product panel.
                                        AccurateDrawRoom.current.doubleTapFloorMark(myMark);
                                    }
                                }
                                else if (myBeam != null)
                                {
                                    AccurateDrawRoom.current.doubleTapBeam(myBeam);
                                }
                                else if (myScript.dtoParms.IsMaterial)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");
                                    // For materials canDelete is written onto the looked-up
                                    // product itself, based on its sort. That product, not the
                                    // DoubleClickProduct payload, is what gets serialised for the
                                    // material panel.
                                    product.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myScript.dtoParms.proSort);
                                    string strSend = JsonMapper.ToJson(product);
                                    CSencesController.Instance.fnUserChickEventSucai3D(strSend);
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");
                                    // For non-material products, canDelete goes on the payload.
                                    // The hit object is then recorded as DrawWallSizeInfo's
                                    // current object and XNT so follow-up size edits target it.
                                    jsonClickProduct_3D.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myScript.dtoParms.proSort);
                                    string strSend = JsonMapper.ToJson(jsonClickProduct_3D);
                                    CSencesController.Instance.fnUserChickEvent3D(strSend);
                                    DrawWallSizeInfo.current.currentObj = hitGObj;
                                    DrawWallSizeInfo.current.currentXNT = hitGObj;
                                }
                            }
                            break;
                    }
                }
                else if (myScript.myType == 2)
                {
                    // myType 2 is a window. If no window record matches the GUID, nothing is sent
                    // and no selection changes.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture Window 双击窗户");
                    RoomWallWindowDto roomWindow = ShareMethods.searchWindowFromData(myScript.myProGUID);
                    if (roomWindow != null)
                    {
                        currentChooseProduct = myScript.furniture;
                        ChangeType paramsAry = new ChangeType();
                        paramsAry.methodType = "ClickWindow";
                        // A window's realSize is read in the same width_length_height order as
                        // products, index 1 going to length and index 0 to width.
                        string[] strAryRealSize_window = roomWindow.realSize.Split(new char[] { '_' });
                        paramsAry.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_window[1]);
                        paramsAry.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_window[0]);
                        paramsAry.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_window[2]);
                        // marginFloor is multiplied by 10 before sending; for example, 90 becomes
                        // 900.
                        paramsAry.paramsAry.margin = roomWindow.marginFloor * 10;
                        paramsAry.paramsAry.productID = roomWindow.doorProductID;
                        paramsAry.paramsAry.MirrorValue = roomWindow.FlipStatus;
                        // LightValue is the program-wide light value rather than anything stored
                        // on the window.
                        paramsAry.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
                        double RoomHeight = 0;
                        // RoomHeight comes from the first room sharing this wall that is non-null
                        // and not deleted (DeleteStatus 1), scaled by exceptNum and
                        // furnitureScale. If every room is skipped or the list is empty, 0 is
                        // sent.
                        List<RoomDto> myRoomList = ShareMethods.GetWallInRoom(roomWindow.wallGUID);
                        if (myRoomList != null && myRoomList.Count > 0)
                        {
                            foreach (RoomDto myRoom in myRoomList)
                            {
                                if (myRoom == null || myRoom.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomHeight = ShareMethods.returnRoomHeight(myRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                break;
                            }
                        }
                        paramsAry.paramsAry.RoomHeight = RoomHeight;
                        // A basicsProviderType of 2 locks the window so the panel cannot change
                        // it; every other provider type allows changes.
                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            paramsAry.paramsAry.CanChange = false;
                        }
                        else
                        {
                            paramsAry.paramsAry.CanChange = true;
                        }
                        // Deletability is decided by the generic window sort, not by the window's
                        // own product.
                        paramsAry.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
                        string strSend = JsonMapper.ToJson(paramsAry);
                        CSencesController.Instance.fnUserChickWindowEvent3D(strSend);
                        DrawWallSizeInfo.current.currentObj = hitGObj;
                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                    }
                }
                else if (myScript.myType == 1)
                {
                    // myType 1 is a door. It builds exactly the window payload, including
                    // methodType "ClickWindow", and goes to the same window event; only the lookup
                    // and the defaultMenID delete rule differ.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture 双击门");
                    RoomWallDoorDto roomDoor = ShareMethods.searchDoorFromData(myScript.myProGUID);
                    if (roomDoor != null)
                    {
                        currentChooseProduct = myScript.furniture;
                        ChangeType paramsAry = new ChangeType();
                        paramsAry.methodType = "ClickWindow";
                        string[] strAryRealSize_window = roomDoor.realSize.Split(new char[] { '_' });
                        paramsAry.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_window[1]);
                        paramsAry.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_window[0]);
                        paramsAry.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_window[2]);
                        paramsAry.paramsAry.margin = roomDoor.marginFloor * 10;
                        paramsAry.paramsAry.productID = roomDoor.doorProductID;
                        paramsAry.paramsAry.MirrorValue = roomDoor.FlipStatus;
                        paramsAry.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
                        double RoomHeight = 0;
                        List<RoomDto> myRoomList = ShareMethods.GetWallInRoom(roomDoor.wallGUID);
                        if (myRoomList != null && myRoomList.Count > 0)
                        {
                            foreach (RoomDto myRoom in myRoomList)
                            {
                                if (myRoom == null || myRoom.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomHeight = ShareMethods.returnRoomHeight(myRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                break;
                            }
                        }
                        paramsAry.paramsAry.RoomHeight = RoomHeight;
                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            paramsAry.paramsAry.CanChange = false;
                        }
                        else
                        {
                            paramsAry.paramsAry.CanChange = true;
                        }
                        paramsAry.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
                        string strSend = JsonMapper.ToJson(paramsAry);
                        CSencesController.Instance.fnUserChickWindowEvent3D(strSend);
                        DrawWallSizeInfo.current.currentObj = hitGObj;
                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                    }
                }
                else if (myScript.myType == 3)
                {
                    // myType 3 is a wall hole. Its payload mirrors the door/window one but uses
                    // "ClickHoule", omits LightValue, and is sent to the hole event.
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture other");
                    RoomWallHoleDto roomHoule = ShareMethods.searchHoleFromData(myScript.myProGUID);
                    if (roomHoule != null)
                    {
                        currentChooseProduct = myScript.furniture;
                        ChangeType paramsAry = new ChangeType();
                        paramsAry.methodType = "ClickHoule";
                        string[] strAryRealSize_houle = roomHoule.realSize.Split(new char[] { '_' });
                        paramsAry.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_houle[1]);
                        paramsAry.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_houle[0]);
                        paramsAry.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(strAryRealSize_houle[2]);
                        // As with doors and windows, marginFloor is scaled by 10 and the first
                        // live room on the wall supplies RoomHeight.
                        paramsAry.paramsAry.margin = roomHoule.marginFloor * 10;
                        paramsAry.paramsAry.productID = roomHoule.doorProductID;
                        paramsAry.paramsAry.MirrorValue = roomHoule.FlipStatus;
                        double RoomHeight = 0;
                        List<RoomDto> myRoomList = ShareMethods.GetWallInRoom(roomHoule.wallGUID);
                        if (myRoomList != null && myRoomList.Count > 0)
                        {
                            foreach (RoomDto myRoom in myRoomList)
                            {
                                if (myRoom == null || myRoom.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomHeight = ShareMethods.returnRoomHeight(myRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                break;
                            }
                        }
                        paramsAry.paramsAry.RoomHeight = RoomHeight;
                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            paramsAry.paramsAry.CanChange = false;
                        }
                        else
                        {
                            paramsAry.paramsAry.CanChange = true;
                        }
                        paramsAry.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
                        string strSend = JsonMapper.ToJson(paramsAry);
                        CSencesController.Instance.fnUserChickEventHole3D(strSend);
                        DrawWallSizeInfo.current.currentObj = hitGObj;
                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                    }
                }
                // On iOS and Android, dragging is cancelled after any furniture double tap that
                // did not return early, whichever sub-branch handled it.
                if (ShareMethods.isIOSandAndroid())
                {
                    CancelDragEnabled_False();
                }
            } else if (hitGObj != null && hitGObj.CompareTag("CustomImage")) {
                ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin CustomImage");
                if (cloudRenderStatus == false && !DrawCeilingPartition.current.isDrawCeilingState)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
                GameObject now = hitGObj;
                currentChooseProduct = now;
                // The object's name doubles as the custom image GUID. The looked-up data, possibly
                // null, is passed on with mode 1.
                HouseUsedCustomImage myData = ShareMethods.GetUserCustomImageDataByGUID(now.name);
                TwoClickCustomImage(myData, 1);
            }
            else
            {
                // For TiJiaoXian/DingXian strips, the object name's first '_' segment is a wall
                // GUID and the second is the wall side, "a" or "b".
                if (hitGObj != null && (hitGObj.CompareTag("TiJiaoXian") || hitGObj.CompareTag("DingXian")))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin TiJiaoXian DingXian");
                    // The tapped strip is stored in curTiJiaoXianAndDingXian rather than
                    // currentChooseProduct.
                    curTiJiaoXianAndDingXian = hitGObj;
                    if (cloudRenderStatus == false && !DrawCeilingPartition.current.isDrawCeilingState)
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                    }
                    string strWallID = hitGObj.name.Split(new char[] { '_' })[0];
                    string strWallPianWang = hitGObj.name.Split(new char[] { '_' })[1];
                    RoomWallDto wallData = ShareMethods.GetWallDataByGUID(strWallID);
                    int tijiaoxianAndDingXianHeight = 0;
                    string tijiaoxianAndDingXianID = string.Empty;
                    string clickViewtyoe = string.Empty;
                    if (wallData != null)
                    {
                        // Side and tag together pick one of the wall's four strip settings. A side
                        // other than a or b leaves the defaults, so the message becomes "_0_".
                        if (strWallPianWang.ToLower() == "a")
                        {
                            if (hitGObj.CompareTag("TiJiaoXian"))
                            {
                                clickViewtyoe = "tijiaoxian";
                                tijiaoxianAndDingXianHeight = wallData.WallMeshATiJiaoXianHeight;
                                tijiaoxianAndDingXianID = wallData.WallMeshATiJiaoXianID;
                            }
                            else if (hitGObj.CompareTag("DingXian"))
                            {
                                clickViewtyoe = "dingxian";
                                tijiaoxianAndDingXianHeight = wallData.WallMeshADingXianHeight;
                                tijiaoxianAndDingXianID = wallData.WallMeshADingXianID;
                            }
                        }
                        else if (strWallPianWang.ToLower() == "b")
                        {
                            if (hitGObj.CompareTag("TiJiaoXian"))
                            {
                                clickViewtyoe = "tijiaoxian";
                                tijiaoxianAndDingXianHeight = wallData.WallMeshBTiJiaoXianHeight;
                                tijiaoxianAndDingXianID = wallData.WallMeshBTiJiaoXianID;
                            }
                            else if (hitGObj.CompareTag("DingXian"))
                            {
                                clickViewtyoe = "dingxian";
                                tijiaoxianAndDingXianHeight = wallData.WallMeshBDingXianHeight;
                                tijiaoxianAndDingXianID = wallData.WallMeshBDingXianID;
                            }
                        }
                        // The message is ID, height times 10, and view type joined by '_'. For
                        // example, ID "5001" with height 12 on a TiJiaoXian gives
                        // "5001_120_tijiaoxian".
                        CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(tijiaoxianAndDingXianID + "_" + (tijiaoxianAndDingXianHeight * 10) + "_" + clickViewtyoe);
                    }
                    else
                    {
                        // When the first segment is not a wall, the strip belongs to a product
                        // such as a column. The first product whose GUID occurs in the name
                        // (ignoring case) is used, and its GUID replaces the view type as the
                        // third field.
                        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
                        {
                            if (hitGObj.name.ToLower().Contains(proDto.gUID.ToLower()))
                            {
                                if (hitGObj.CompareTag("TiJiaoXian"))
                                {
                                    CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(proDto.zhuZiTiJiaoXianID + "_" + (proDto.zhuZiTiJiaoXianHeight * 10) + "_" + proDto.gUID);
                                }
                                else if (hitGObj.CompareTag("DingXian"))
                                {
                                    CSencesController.Instance.fnUserChickTiJiaoXianAndDingXian(proDto.zhuZiDingXianID + "_" + (proDto.zhuZiDingXianHeight * 10) + "_" + proDto.gUID);
                                }
                                break;
                            }
                        }
                    }
                }
                else if (hitGObj.CompareTag("Celling"))
                {
                    // Ceiling double taps act only on iPad, MacOS and Windows. Draw mode is
                    // switched on before the controller is notified, and other devices ignore the
                    // tap.
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
					    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Celling");
					    DrawCeilingPartition.current.setCeilingOpenDrawState (true);
						CSencesController.Instance.fnDoubleCeilingPartition ();
					}
                }
                else if (hitGObj.CompareTag("SGXFloor"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin SGXFloor");
                    // For SGXFloor, the owning product's GUID is the name of the object's
                    // grandparent. Without both a parent and a grandparent, nothing is sent.
                    currentChooseProduct = hitGObj; 
                    if (hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null)
                    {
                        RoomProductDto pro = ShareMethods.GetProductDataByGUID(hitGObj.transform.parent.parent.name);
                        string strSize = pro.ProductFloor.TexSize;
                        // Tile panel messages use the format TexSize_1_ProductID. The "1" appears
                        // in the floor, wall and SGXFloor paths, while the boDaXianFenQu and
                        // yaoxianfenqu paths send "0".
                        CSencesController.Instance.fnCiZhuanViewMessage(strSize + "_1_" + pro.ProductFloor.ProductID);
                    }
                }
                else if (hitGObj.CompareTag("Wall"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Wall");
                    currentChooseProduct = hitGObj;
                    if (hitGObj.transform.parent != null)
                    {
                        // A wall mesh's parent is named after the wall GUID. A mesh name
                        // containing "_A" selects side A's texture, and any other name selects
                        // side B.
                        RoomWallDto wall = ShareMethods.GetWallDataByGUID(hitGObj.transform.parent.name);
                        if (wall != null)
                        {
                            string strSize = string.Empty;
                            string strProductID = string.Empty;
                            if (hitGObj.transform.name.Contains("_A"))
                            {
                                strSize = wall.WallMeshATex.TexSize;
                                strProductID = wall.WallMeshATex.ProductID;
                            }
                            else
                            {
                                strSize = wall.WallMeshBTex.TexSize;
                                strProductID = wall.WallMeshBTex.ProductID;
                            }
                            int iproID = 0;
                            // The panel opens only if the texture's ProductID is a non-empty
                            // integer string. For example, "10234" passes, while "" or "abc" sends
                            // nothing and still leaves the wall in currentChooseProduct.
                            if (!String.IsNullOrEmpty(strProductID) && int.TryParse(strProductID, out iproID))
                            {
                                DrawWallSizeInfo.current.currentObj = currentChooseProduct;
                                CSencesController.Instance.fnCiZhuanViewMessage(strSize + "_1_" + strProductID);
                            }
                        }                        
                    }
                }
                else if (hitGObj.CompareTag("Floor"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Floor");
                    currentChooseProduct = hitGObj.transform.gameObject;
                    // The floor object's name is the room GUID. A texture ID of length 0 or 1
                    // counts as no texture.
                    RoomDto room = ShareMethods.GetRoomDtoDataByGUID(currentChooseProduct.name);
                    if (room != null && room.floorTextureID != null && room.floorTextureID.Length > 1)
                    {
                        Products pro = CSencesController.Instance.fnGetProducts(room.floorTextureID);
                        int iproID = 0;
                        // The tile panel needs FloorTex.ProductID to parse as an int; if it does
                        // not, nothing is sent and no toast appears either.
                        if (!String.IsNullOrEmpty(room.FloorTex.ProductID) && int.TryParse(room.FloorTex.ProductID, out iproID))
                        {
                            DrawWallSizeInfo.current.currentObj = currentChooseProduct;
                            string strSize = room.FloorTex.TexSize;
                            CSencesController.Instance.fnCiZhuanViewMessage(strSize + "_1_" + room.FloorTex.ProductID);
                        }
                    }
                    else if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
                        // The toast appears only for a room without a usable floor texture, and
                        // only on iPad, MacOS or Windows.
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该地面不支持修改", 0);
                    }
                }
                else if (hitGObj.CompareTag("yaoxian"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxian");
                    ChangeType yaoxianParam = new ChangeType();
                    // The strip data lives on the hit object's FurnitureInfo3D yaoXianDto, and its
                    // RoomGUID gives the room for the height.
                    YaoXianDto dtoTemp = hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                    RoomDto myDto = ShareMethods.GetRoomDtoDataByGUID(dtoTemp.RoomGUID);
                    // Unlike the door/window path, this height is scaled by the program's Scale
                    // instead of furnitureScale.
                    yaoxianParam.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(myDto) * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale;
                    yaoxianParam.paramsAry.width = dtoTemp.Width;
                    yaoxianParam.paramsAry.margin = dtoTemp.MarginFloor;
                    yaoxianParam.paramsAry.productID = dtoTemp.YaoXianTex.ProductID;
                    // isUseAllRoom is 1 only when the strip has a group GUID and that group holds
                    // more than one strip; a single-member group or no group gives 0.
                    if (dtoTemp.MyGroupGUID != null && dtoTemp.MyGroupGUID != string.Empty)
                    {
                        List<YaoXianDto> yaoxianDtoList = ShareMethods.getGroupYaoXianDto(dtoTemp.MyGroupGUID);
                        if (yaoxianDtoList != null && yaoxianDtoList.Count > 1)
                        {
                            yaoxianParam.paramsAry.isUseAllRoom = 1;
                        }
                        else
                        {
                            yaoxianParam.paramsAry.isUseAllRoom = 0;
                        }
                    }
                    else
                    {
                        yaoxianParam.paramsAry.isUseAllRoom = 0;
                    }

                    currentChooseProduct =hitGObj;
                    string strSend = JsonMapper.ToJson(yaoxianParam);
                    CSencesController.Instance.fnUserChickEventYaoXian3D(strSend);
                }
                else if (hitGObj.CompareTag("boDaXian"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian");
                    currentChooseProduct = hitGObj;
                    // boDaXian taps send the fixed argument "0" and keep no other data besides the
                    // selection.
                    CSencesController.Instance.fnBoDaXianMessage(0.ToString());
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXian end");
                }
                else if (hitGObj.CompareTag("boDaXianFenQu"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin boDaXianFenQu");
                    currentChooseProduct = hitGObj;
                    // isfloorMess stays true until a tile message is sent, and a true value at the
                    // end triggers the unsupported-floor toast.
                    bool isfloorMess = true;
                    if (currentChooseProduct != null && currentChooseProduct.GetComponent<FurnitureInfo3D>() != null && currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto != null)
                    {
                        BoDaXianDto boDaXianDto = currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
                        // Whatever the product's sort, a ProductID that parses to a positive
                        // integer sends TexSize_0_ProductID. For example, "0" or "abc" leaves
                        // iproID at 0 and falls through to the toast.
                        if (boDaXianDto.FloorTex != null && !String.IsNullOrEmpty(boDaXianDto.FloorTex.ProductID))
                        {
                            Products pro = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                            if (pro.proSort == ProduceSortList.defaultDiZhuanID)
                            {
                                int iproID = 0;
                                int.TryParse(boDaXianDto.FloorTex.ProductID, out iproID);
                                if (iproID > 0)
                                {
                                    isfloorMess = false;
                                    CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID);
                                }
                            }
                            else
                            {
                                int iproID = 0;
                                int.TryParse(boDaXianDto.FloorTex.ProductID, out iproID);
                                if (iproID > 0)
                                {
                                    isfloorMess = false;
                                    CSencesController.Instance.fnCiZhuanViewMessage(boDaXianDto.FloorTex.TexSize + "_0_" + boDaXianDto.FloorTex.ProductID);
                                }
                            }
                        }
                    }

                    if (isfloorMess)
                    {
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        {
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该地面不支持修改", 0);
                        }
                    }
                }
                else if (hitGObj.CompareTag("yaoxianfenqu"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu");
                    if (hitGObj.transform.GetComponent<FurnitureInfo3D>() != null)
                    {
                        // A yaoxianfenqu whose parentWall is tagged Furniture is handled as a tap
                        // on that furniture's product. Any other yaoxianfenqu opens the tile panel
                        // for its own wall texture.
                        if (hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall != null && hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                        {
                            if (cloudRenderStatus == false && !DrawCeilingPartition.current.isDrawCeilingState)
                            {
                                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu 11");
							GameObject myObj = null;
                            FurnitureInfo3D myScript = null;
                            myObj = hitGObj.transform.GetComponent<FurnitureInfo3D>().parentWall;
                            // Here the script is taken from the first FurnitureInfo3D under the
                            // parent itself. This differs from the Furniture path, which looks for
                            // a child named "Furniture_XNT".
                            myScript = myObj.GetComponentInChildren<FurnitureInfo3D>();
                            if (myScript == null || myObj == null)
                            {
                                return;
                            }
                            RoomProductDto product = ShareMethods.GetProductDataByGUID(myScript.myProGUID);
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin yaoxianfenqu 22");
                            if (product == null)
                            {
                                return;
                            }
                            if (myScript.dtoParms == null)
                            {
                                myScript.dtoParms = CSencesController.Instance.fnGetProducts(product.productID);
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture JiaJu,proSort is:" + myScript.dtoParms.proSort + ",product.productID is:" + product.productID);
                            // From this point the product is handled like the default case of the
                            // furniture switch, with no proSort-specific cases.
                            currentChooseProduct = myScript.furniture;
                            ShareMethods.cornerObj = null;
                            {
                                HouseGroupProduct myProduct = null;
                                HouseGroupProduct parentProduct = null;
                                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(product.gUID, out myProduct, out parentProduct);
                                DoubleClickProduct jsonClickProduct_3D = new DoubleClickProduct();
                                jsonClickProduct_3D.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
                                jsonClickProduct_3D.RoomProduct = product.Clone();
                                jsonClickProduct_3D.isGroup = 0;
                                double aroundRadian = 0;
                                // In this path Type and AroundRadian are worked out only for
                                // grouped products. Ungrouped products sent below keep the
                                // payload's default Type.
                                if (parentProduct != null)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction ZuHe!!!");
                                    jsonClickProduct_3D.FlipStatus = parentProduct.FlipStatus;
                                    jsonClickProduct_3D.isGroup = 1;
                                    if (parentProduct.FavoriteGroupGUID != null && parentProduct.FavoriteGroupGUID != string.Empty)
                                    {
                                        jsonClickProduct_3D.FavoriteGroupGUID = parentProduct.FavoriteGroupGUID;
                                        jsonClickProduct_3D.isFavoriteGroup = "1";
                                    }
                                    else
                                    {
                                        jsonClickProduct_3D.isFavoriteGroup = "0";
                                    }
                                    if (ShareMethods.shareMethods.isproAroundProdut(product))
                                    {
                                        jsonClickProduct_3D.Type = 1;
                                    }
                                    else if (ShareMethods.shareMethods.isAroundProductByData(product, out aroundRadian))
                                    {
                                        jsonClickProduct_3D.AroundRadian = aroundRadian;
                                        jsonClickProduct_3D.Type = 2;
                                    }
                                    else
                                    {
                                        jsonClickProduct_3D.Type = 0;
                                    }
                                    string strSend = JsonMapper.ToJson(jsonClickProduct_3D);
                                    CSencesController.Instance.fnUserChickEvent3D(strSend);
                                }
                                else
                                {
                                    // The floor mark, beam, material, then furniture order matches
                                    // the furniture path, so the same GUID opens the same handler
                                    // from either entry.
                                    RoomFloorMark myMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(myScript.myProGUID);
                                    Beam myBeam = AccurateDrawShareMathods.current.GetBeamDataByGUID(myScript.myProGUID);
                                    if (myMark != null)
                                    {
                                        if (myMark.RoomFloorMarkType == RoomFloorMarkType.pinhuaxiantiao && (product.gUID != null))
                                        {
                                        }
                                        else {
                                            AccurateDrawRoom.current.doubleTapFloorMark(myMark);
                                        }
                                    }
                                    else if (myBeam != null)
                                    {
                                        AccurateDrawRoom.current.doubleTapBeam(myBeam);
                                    }
                                    else if (myScript.dtoParms.IsMaterial)
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction SuCai!!!");
                                        product.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myScript.dtoParms.proSort);
                                        string strSend = JsonMapper.ToJson(product);
                                        CSencesController.Instance.fnUserChickEventSucai3D(strSend);
                                    }
                                    else
                                    {
                                        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction BuShi SuCai!!!");
                                        jsonClickProduct_3D.canDelete = ShareMethods.shareMethods.getTapProCanDelete(myScript.dtoParms.proSort);
                                        string strSend = JsonMapper.ToJson(jsonClickProduct_3D);
                                        CSencesController.Instance.fnUserChickEvent3D(strSend);
                                        DrawWallSizeInfo.current.currentObj = hitGObj;
                                        DrawWallSizeInfo.current.currentXNT = hitGObj;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The hit strip's own yaoXianDto supplies the wall texture size and
                            // product ID. The message uses the "_0_" form.
                            currentChooseProduct = hitGObj;
                            foreach (YaoXianDto dto in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList)
                            {
                                if (dto.WallTex.GUID == hitGObj.transform.name)
                                {
                                    currentChooseProduct = hitGObj;
                                }
                            }
                            YaoXianDto dtoTemp = currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
                            CSencesController.Instance.fnCiZhuanViewMessage(dtoTemp.WallTex.TexSize + "_0_" + dtoTemp.WallTex.ProductID);
                        }
                    }
                }
                else if (hitGObj.transform.childCount >= 1 && hitGObj.transform.GetChild(0).name == "Cube")
                {
                    DrawWallSizeInfo.current.LoadingBOX = hitGObj;
                    DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitGObj.name;
                    CSencesController.Instance.fnDeleteLoadingBoxMessage();
                }else if(hitGObj.CompareTag("CeilingPartitionFloor"))
                {
                    DrawCeilingPartition.current.currentChooseCeilingObj = hitGObj.gameObject;
                    // A ceiling partition floor asks the modify panel for the "floor" method and
                    // then marks the partition as chosen in DrawWallSizeInfo.
                    string strLoad = JsonMapper.ToJson(new ChangeType() { methodType = "floor" });
                    CSencesController.Instance.fnDoubleCeilingPartitionModify(strLoad);
                    DrawWallSizeInfo.current.WeldeFenChooseCeilingPartition(1,hitGObj, false);
                }
                else if (hitGObj.CompareTag("CeilingPartition"))
                {
                    ChangeType paramsObj = new ChangeType();
                    paramsObj.methodType = "bounds";
                    
                    DrawCeilingPartition.current.currentChooseCeilingObj = hitGObj;
                    // The direction of the partition's first mesh edge, vertex 0 to 1 projected
                    // onto X and Z, decides which kind of change the panel offers.
                    Vector3 startPoint = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[0];
                    Vector3 endPoint = DrawCeilingPartition.current.currentChooseCeilingObj.GetComponent<MeshFilter>().mesh.vertices[1];
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(startPoint.x, startPoint.z), new Vector2(endPoint.x, endPoint.z));
                    // Angles below 45, between 135 and 225, or above 315 give "0", and the rest
                    // give "1". For example, 30 or 200 give "0", while 90 or exactly 45 give "1".
                    if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
                    {
                        paramsObj.paramsAry.changeType = "0";
                    }
                    else
                    {
                        paramsObj.paramsAry.changeType = "1";
                    }
                    string strLoad = JsonMapper.ToJson(paramsObj);
                    CSencesController.Instance.fnDoubleCeilingPartitionModify(strLoad);
                    DrawWallSizeInfo.current.WeldeFenChooseCeilingPartition(1,hitGObj, false);
                }
                else
                {
                    // Anything unmatched goes to AccurateDrawShareMathods' generic 3D double tap
                    // with a zero position, because no hit point is kept.
                    AccurateDrawShareMathods.current.OnDoubleTap3D(Vector3.zero);
                }
            }
        }
		// Skipped by every early return above, so a missing end log marks a tap dropped before
		// dispatch.
		ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction end");
    }
    #endregion
}
