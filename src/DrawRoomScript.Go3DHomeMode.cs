/*
 * Builds the whole-house 3D view from ShareMethods.currentProgramData, and can move chosen rooms'
 * 3D objects onto layer 15. setDontRenderRoom walks the dontRenderRoom field and passes every 3D
 * object it finds for those rooms to SetAllChildrenLayerToDontRender. In wall-only mode it handles
 * just the walls; in full mode it also covers floors, ceilings, trims, marks, furniture, custom
 * images and ceiling partitions. BirdEyeView picks between AccurateDrawGo3DHome and the
 * Go3DByHomeMode coroutine. Go3DByHomeMode builds the scene in a fixed order: camera and defaults,
 * walls, per-room floors and ceilings, wall textures, groups, furniture, then per-wall doors,
 * windows, holes and images, then room images, bo da xian lines and the camera-scale panel.
 * Go3DIsCreateDoorWin is shared state, emptied at the start so that within one run each door,
 * window or hole GUID is created at most once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine.EventSystems;
using System.Linq;

/// <summary>
/// 描述: 2d画户型图脚本
/// </summary>

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Does nothing when the dontRenderRoom field is null. With onlySetWall true, only each room's
    /// wall objects are moved. Otherwise the room's floor, ceiling, bo da xian lines, walls and
    /// their trims, furniture, custom images and ceiling partitions are moved as well. Rooms that
    /// are null or have DeleteStatus 1 are skipped.
    /// </summary>
    public void setDontRenderRoom(bool onlySetWall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setDontRenderRoom " + onlySetWall);
        if (dontRenderRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDontRenderRoom  /dontRenderRoom");
            // The clicked room is looked up once, before the loop, and shared by every room. If
            // currentClickRoomGUID matches no room, clickedRoom is null and no wall is spared by
            // the ProviderVersion 1 checks below.
            RoomDto clickedRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            // The loop variable has the same name as the field, so inside the body dontRenderRoom
            // means the single room being processed, not the collection.
            foreach (RoomDto dontRenderRoom in dontRenderRoom)
            {
                if (dontRenderRoom == null || dontRenderRoom.DeleteStatus == 1)
                {
                    continue;
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom");
                if (onlySetWall)
                {
                    foreach (string wallGUID in dontRenderRoom.WallGUIDList)
                    {
                        RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        if (roomWallDto == null || roomWallDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // With ProviderVersion 1, a wall that also belongs to the clicked room
                        // keeps its layer. Example: the hidden room has walls A, B and C, and the
                        // clicked room has C and D; only A and B are moved, so the shared wall C
                        // stays visible.
                        if (ShareMethods.currentProgramData.ProviderVersion == 1 && clickedRoom != null && clickedRoom.WallGUIDList.Contains(wallGUID))
                        {
                            continue;
                        }
                        // GetWall3DGObj may return null, for example when the wall has no 3D
                        // object yet; the null check skips it.
                        GameObject wallgobj = ShareMethods.GetWall3DGObj(roomWallDto);
                        if (wallgobj != null)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom SetAllChildrenLayerToDontRender");
                            SetAllChildrenLayerToDontRender(wallgobj);
                        }
                    }
                }
                else
                {
                    //精画
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        // With ProviderVersion 2, floor marks come from the drawing engine's data
                        // context. A mark is hidden when its Room.GUID equals this room's gUID,
                        // and its 3D object is found by the name "<mark GUID>_3DFloorMark".
                        // GameObject.Find returns null when no active object has that name, and
                        // the helper ignores null.
                        List<RoomFloorMark> floorMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();
                        foreach (RoomFloorMark _floorMark in floorMarks)
                        {
                            if (_floorMark != null && _floorMark.Room.GUID == dontRenderRoom.gUID)
                            {
                                GameObject _floorMark3D = GameObject.Find(_floorMark.GUID + "_3DFloorMark");
                                SetAllChildrenLayerToDontRender(_floorMark3D);
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom _floorMark.GUID = " + _floorMark.GUID);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom");
                    GameObject ceilingParent = null;
                    GameObject floorParent = null;
                    // Both parents come back through out parameters and may be null. They are
                    // passed on unchecked because SetAllChildrenLayerToDontRender ignores null.
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(dontRenderRoom.gUID, out floorParent, out ceilingParent);
                    SetAllChildrenLayerToDontRender(ceilingParent);
                    SetAllChildrenLayerToDontRender(floorParent);
                    // For each bo da xian entry that is not deleted, three kinds of object are
                    // looked up by GUID under GlobalObject.boDaXianParent: the line itself, each
                    // of its walls, and each wall's begin point.
                    if (dontRenderRoom.BoDaXianList != null && dontRenderRoom.BoDaXianList.Count > 0)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 拨打线");
                        foreach (BoDaXianDto boDaXian in dontRenderRoom.BoDaXianList)
                        {
                            if (boDaXian == null || boDaXian.DeleteStatus == 1)
                            {
                                continue;
                            }
                            GameObject bodaxianobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXian.GUID);
                            SetAllChildrenLayerToDontRender(bodaxianobj);
                            // Null wall entries are skipped by index. The begin point is resolved
                            // through getBoDaXianPointDto against this bo da xian entry, and is
                            // skipped when it isn't found.
                            for (int i = 0; i < boDaXian.BoDaXianWalls.Count; i++)
                            {
                                if (boDaXian.BoDaXianWalls[i] == null)
                                {
                                    continue;
                                }
                                GameObject bodaxianwallobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXian.BoDaXianWalls[i].GUID);
                                SetAllChildrenLayerToDontRender(bodaxianwallobj);
                                BoDaXianWallDto boDaXianWallDto = boDaXian.BoDaXianWalls[i];
                                BoDaXianPointDto beginBoDaXianPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(boDaXianWallDto.BeginPointGUID, boDaXian);
                                if (beginBoDaXianPointDto != null)
                                {
                                    GameObject bodaxianobj1_obj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, beginBoDaXianPointDto.GUID);
                                    SetAllChildrenLayerToDontRender(bodaxianobj1_obj);
                                }
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom begin 墙壁");
                    // Full-mode wall pass. It uses the same skip rules as wall-only mode: deleted
                    // walls are skipped, and with ProviderVersion 1 so are walls shared with the
                    // clicked room. It then hides, per wall, the wall marks (ProviderVersion 2),
                    // the wall object, the trims for sides a and b, the waist lines and the
                    // centred custom images.
                    foreach (string wallGUID in dontRenderRoom.WallGUIDList)
                    {
                        RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                        if (roomWallDto == null || roomWallDto.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (ShareMethods.currentProgramData.ProviderVersion == 1 && clickedRoom != null && clickedRoom.WallGUIDList.Contains(wallGUID))
                        {
                            continue;
                        }
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            // The matching GaiaWall supplies the wall marks. Each non-null mark is
                            // found by the name "<mark GUID>_3DWallMark".
                            GaiaWall gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(roomWallDto.gUID);
                            List<WallMark> wallMarks = gaiaWall.GetRoomWallMarks();
                            if (wallMarks.Count > 0)
                            {
                                foreach (WallMark _wm in wallMarks)
                                {
                                    if (_wm == null)
                                    {
                                        continue;
                                    }
                                    GameObject _wmg = GameObject.Find(_wm.GUID + "_3DWallMark");
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom _wm.GUID = " + _wm.GUID);
                                    SetAllChildrenLayerToDontRender(_wmg);
                                }
                            }
                        }
                        GameObject wallgobj = ShareMethods.GetWall3DGObj(roomWallDto);
                        if (wallgobj != null)
                        {
                            SetAllChildrenLayerToDontRender(wallgobj);
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom tijiaoxian");
                        GameObject tiajiaoParenta = null;
                        GameObject dingxianParenta = null;
                        GameObject tiajiaoParentb = null;
                        GameObject dingxianParentb = null;
                        // Each wall side, "a" and "b", gives one ti jiao xian parent and one ding
                        // xian parent, so four objects are passed to the helper. Any of them may
                        // be null.
                        ShareMethods.GetWallTiJiaoXianAndDingXian(roomWallDto.gUID, "a", out tiajiaoParenta, out dingxianParenta);
                        ShareMethods.GetWallTiJiaoXianAndDingXian(roomWallDto.gUID, "b", out tiajiaoParentb, out dingxianParentb);
                        SetAllChildrenLayerToDontRender(tiajiaoParenta);
                        SetAllChildrenLayerToDontRender(dingxianParenta);
                        SetAllChildrenLayerToDontRender(tiajiaoParentb);
                        SetAllChildrenLayerToDontRender(dingxianParentb);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom yaoxian");
                        if (roomWallDto.YaoXianList != null && roomWallDto.YaoXianList.Count > 0)
                        {
                            for (int j = 0; j < roomWallDto.YaoXianList.Count; j++)
                            {
                                YaoXianDto yaoxian = roomWallDto.YaoXianList[j];
                                // Only waist lines with DeleteStatus exactly 0 are handled here,
                                // whereas the other loops skip only status 1. Both the waist line
                                // object and its WallTex object are looked up through
                                // GetProduct3DGObj.
                                if (yaoxian != null && yaoxian.DeleteStatus == 0)
                                {
                                    GameObject yaoxian3d = ShareMethods.GetProduct3DGObj(yaoxian.GUID);
                                    GameObject yaoxianTex3d = ShareMethods.GetProduct3DGObj(yaoxian.WallTex.GUID);
                                    SetAllChildrenLayerToDontRender(yaoxian3d);
                                    SetAllChildrenLayerToDontRender(yaoxianTex3d);
                                }
                            }
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom HouseUsedCustomImage");
                        // Custom images are matched to this wall by an exact WallGUID match. The
                        // image must also not have State 1, have a gUID longer than 5 characters,
                        // and use ShowType JuZhong.
                        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                        {
                            if (customImage == null || customImage.State == 1)
                            {
                                continue;
                            }
                            if (customImage.WallGUID == roomWallDto.gUID && customImage.gUID != null && customImage.gUID.Length > 5 && customImage.ShowType == CustomImageType.JuZhong)
                            {
                                GameObject customImageGo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, customImage.gUID);
                                if (customImageGo != null)
                                {
                                    SetAllChildrenLayerToDontRender(customImageGo);
                                }
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 家具");
                    // Furniture belongs to the room when its RoomDtoGuid contains the room's gUID.
                    // The scan covers the whole RoomProductDtoList once for every hidden room.
                    foreach (RoomProductDto roomPd in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        if (roomPd == null || roomPd.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (roomPd.RoomDtoGuid != null && roomPd.RoomDtoGuid.Contains(dontRenderRoom.gUID))
                        {
                            GameObject pro3D = ShareMethods.GetProduct3DGObj(roomPd.gUID);
                            if (pro3D != null)
                            {
                                SetAllChildrenLayerToDontRender(pro3D);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 房顶上的自定义图片");
                    // Unlike the exact per-wall match above, this pass matches any JuZhong image
                    // whose WallGUID contains the room gUID. Go3DByHomeMode likewise treats the
                    // text before the first '_' of WallGUID as a room GUID.
                    foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if (customImage == null || customImage.State == 1)
                        {
                            continue;
                        }
                        if (customImage.WallGUID.Contains(dontRenderRoom.gUID) && customImage.ShowType == CustomImageType.JuZhong)
                        {
                            GameObject customImageGo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, customImage.gUID);
                            if (customImageGo != null)
                            {
                                SetAllChildrenLayerToDontRender(customImageGo);
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 吊顶区域");
                    // Each non-null ceiling partition is found by its GUID under
                    // GlobalObject.CeilingPartitionParent.
                    foreach (CeilingPartitionDto ceilingPartition in dontRenderRoom.CeilingPartitionList)
                    {
                        if (ceilingPartition == null)
                        {
                            continue;
                        }
                        GameObject grompartitionGo = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, ceilingPartition.GUID);
                        if (grompartitionGo != null)
                        {
                            SetAllChildrenLayerToDontRender(grompartitionGo);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignores null. Otherwise sets layer 15 on the object and on its descendants, because a
    /// GameObject's layer does not pass down to its children in Unity.
    /// </summary>
    private void SetAllChildrenLayerToDontRender(GameObject gObj)
    {
        if (gObj != null)
        {
            // The root's layer is set directly because the descendant pass only runs when there
            // are children.
            gObj.layer = 15;
            if (gObj.transform.childCount > 0)
            {
                // GetComponentsInChildren<Transform>() also returns the object's own transform.
                // Without includeInactive it leaves out inactive descendants, so those keep their
                // current layer.
                Transform[] gObjts = gObj.GetComponentsInChildren<Transform>();
                foreach (Transform ts in gObjts)
                {
                    ts.gameObject.layer = 15;
                }
            }
        }
    }

    /// <summary>
    /// When basicsProviderType is 2, AccurateDrawGo3DHome handles the switch. Any other value runs
    /// the Go3DByHomeMode coroutine, which has to be started through StartCoroutine.
    /// </summary>
    public void BirdEyeView()
    {
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            AccurateDrawGo3DHome();
        }
        else
        {
            StartCoroutine(Go3DByHomeMode());
        }
    }

    /// <summary>
    /// 切换到大空间模式
    /// </summary>
    private System.Collections.IEnumerator Go3DByHomeMode()
    {
        // The camera target is set from the program's PointList with the value 2800, before any 3D
        // object is built.
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
        // Emptying the set lets every door, window and hole be created again in this run, while
        // the checks below still stop any single GUID from being created twice.
        Go3DIsCreateDoorWin.Clear();
        CUserInterface.fnSetLoading("1");
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode begin");
        AppCurrentMode = AppMode.HomeMode;
        // Suspends until the next frame after the loading state and AppCurrentMode are set, before
        // the 3D defaults are applied.
        yield return 0;
        Go3DScript.Go3DSetDefault(false);
        //3d设置墙壁
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create walls");
        Go3DScript.Go3DCreateWall(ShareMethods.currentProgramData.WallList);
        //3d设置地板
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create floor");
        // One pass collects distinct room GUIDs and floor texture IDs, so every floor product is
        // fetched with a single fnGetProductsByIDs call. roomGUIDs is used again near the end to
        // match room-level custom images.
        List<string> floorTextureIDs = new List<string>();
        List<string> roomGUIDs = new List<string>();
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room == null || _room.DeleteStatus == 1)
            {
                continue;
            }
            if (!roomGUIDs.Contains(_room.gUID))
            {
                roomGUIDs.Add(_room.gUID);
            }
            if (!string.IsNullOrEmpty(_room.floorTextureID) && !floorTextureIDs.Contains(_room.floorTextureID))
            {
                floorTextureIDs.Add(_room.floorTextureID);
            }
        }
        Dictionary<string, Products> floorTextureDic = CSencesController.Instance.fnGetProductsByIDs(floorTextureIDs);
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room == null || _room.DeleteStatus == 1)
            {
                continue;
            }
            // isDiBan stays true unless the room's floor texture product is found and its proSort
            // equals ProduceSortList.defaultDiZhuanID. A missing ID, an unknown ID or a null
            // product all leave it true.
            bool isDiBan = true;
            if (!string.IsNullOrEmpty(_room.floorTextureID) && floorTextureDic.ContainsKey(_room.floorTextureID))
            {
                Products _pro = floorTextureDic[_room.floorTextureID];
                if (_pro != null && _pro.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    isDiBan = false;
                }
            }
            cHouse3D.Create3DCeilAndFloor(_room, isDiBan);
            // Each room's floor and ceiling textures finish before the next room starts, because
            // the inner coroutine is awaited.
            yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));
            foreach (CeilingPartitionDto ceilingPartition in _room.CeilingPartitionList)
            {
                DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilingPartition);
            }
            // setCeilingOpenDrawState(false) is called once for every room that has at least one
            // ceiling partition, after that room's partition meshes are refreshed.
            if (_room.CeilingPartitionList.Count > 0)
            {
                DrawCeilingPartition.current.setCeilingOpenDrawState(false);
            }
            // 以及吊顶遮挡层的可视状况
        }
        //3d设置墙壁花纹
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create Wall Texture");
        yield return StartCoroutine(SetAllWallTexture(ShareMethods.currentProgramData.WallList));
        //3d设置地组3D
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode set GroupLevel3D");
        yield return StartCoroutine(setGroupLevel3D(false));


        //3d设置家具
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode get ids");
        // Three distinct ID lists let products, models and model textures each be fetched in one
        // batch. The texture IDs are passed as a single comma-joined string, for example "t1,t2".
        List<string> proIDs = new List<string>();
        List<string> proModelIDs = new List<string>();
        List<string> proTextureIDs = new List<string>();
        foreach (RoomProductDto _roomPro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (_roomPro == null || _roomPro.DeleteStatus == 1)
            {
                continue;
            }
            if (!string.IsNullOrEmpty(_roomPro.productID) && !proIDs.Contains(_roomPro.productID))
            {
                proIDs.Add(_roomPro.productID);
            }
            if (!string.IsNullOrEmpty(_roomPro.ModelID) && !proModelIDs.Contains(_roomPro.ModelID))
            {
                proModelIDs.Add(_roomPro.ModelID);
            }
            if (!string.IsNullOrEmpty(_roomPro.MakeupID) && !proTextureIDs.Contains(_roomPro.MakeupID))
            {
                proTextureIDs.Add(_roomPro.MakeupID);
            }
        }
        // Waits 0.1 seconds before the batched product lookups.
        yield return new WaitForSeconds(0.1f);
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode DB get pro");
        Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(proIDs);
        Dictionary<string, ProductModels> proModelDic = CSencesController.Instance.fnGetProductModelsByIDs(proModelIDs);
        Dictionary<string, ProductModelTextures> proTextureDic = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(string.Join(",", proTextureIDs.ToArray()));
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode get download pro");
        // TotalProduct is emptied and then replaced by the guids list itself. The door and window
        // IDs added later go into that same list object.
        DownloadManage.downloadManage.TotalProduct.Clear();

        List<string> guids = new List<string>();
        foreach (RoomProductDto roompro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roompro == null || roompro.DeleteStatus == 1)
            {
                continue;
            }
            // A room product is counted for download only when it has no 3D object yet and its
            // productID was found in proDic.
            if (ShareMethods.GetProduct3DGObj(roompro.gUID) == null && proDic.ContainsKey(roompro.productID) && !guids.Contains(roompro.productID))
            {
                guids.Add(roompro.gUID);
            }
        }
        DownloadManage.downloadManage.TotalProduct = guids;

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode gui zao ni");
        Dictionary<string, List<RoomProductDto>> guiZaoNiShangPinList = new Dictionary<string, List<RoomProductDto>>();
        Dictionary<string, Products> guiZaoNiShangPinProList = new Dictionary<string, Products>();
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create pro");
        foreach (RoomProductDto roompro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roompro == null || roompro.DeleteStatus == 1)
            {
                continue;
            }
            // Only room products with a non-null RoomDtoGuid are placed or created.
            if (roompro.RoomDtoGuid != null)
            {
                GameObject productObj = ShareMethods.GetProductGObj(roompro.gUID);
                if (productObj != null)
                {
                    //判断家具中心点坐标和二维中心点是不是偏离
                    HouseGroupProduct _groupPro = null;
                    HouseGroupProduct _group1Pro = null;
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roompro.gUID, out _groupPro, out _group1Pro);
                    if (_groupPro == null)
                    {
                        GameObject gObj = productObj.transform.parent.gameObject;
                        productObj.transform.parent = GlobalObject.houseAnchor.transform;
                        Vector2 tempPoint = new Vector2(productObj.transform.localPosition.x, productObj.transform.localPosition.y);
                        productObj.transform.parent = gObj.transform;
                    }
                }
                // Room products that CheckRoomProductIsPinHua rejects are recorded with
                // addProToUsed by productID.
                if (!ShareMethods.shareMethods.CheckRoomProductIsPinHua(roompro))
                {
                    ShareMethods.shareMethods.addProToUsed(roompro.productID);
                }
                // A room product that already has a 3D object is repositioned rather than created
                // again. coordinate holds "x_y", and its 2D y becomes the 3D z. Example:
                // "1200_-300" with marginFloor 900 gives localPosition (1200, 900, -300), with
                // each part divided by ShareMethods.exceptNum.
                if (ShareMethods.GetProduct3DGObj(roompro.gUID) != null)
                {
                    GameObject obj3D = ShareMethods.GetProduct3DGObj(roompro.gUID);
                    {
                        HouseGroupProduct _groupPro = null;
                        HouseGroupProduct _group1Pro = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(roompro.gUID, out _groupPro, out _group1Pro);
                        if (_groupPro != null)
                        {
                            // The group's 3D parent node is created on first use, then fetched
                            // again below so the object can be moved under it.
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_groupPro.GUID) == null)
                            {
                                //不存在添加当前家具所属的群组
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(_groupPro);
                            }
                            // Scale and rotation are saved before reparenting and restored
                            // afterwards. Assigning transform.parent keeps the world transform,
                            // which changes the local values. MirrorOverturn then applies
                            // FlipStatus again to the moved object.
                            Vector3 scale = obj3D.transform.localScale;
                            Quaternion rotation = obj3D.transform.localRotation;

                            GameObject _groupNode = ShareMethods.shareMethods.getGroupNodeObjIn3D(_groupPro.GUID);
                            obj3D.transform.parent = _groupNode.transform;
                            string[] coordinateArr = roompro.coordinate.Split(new char[] { '_' });
                            obj3D.transform.localPosition = new Vector3(float.Parse(coordinateArr[0]) / ShareMethods.exceptNum, (float)roompro.marginFloor / ShareMethods.exceptNum, float.Parse(coordinateArr[1]) / ShareMethods.exceptNum);
                            obj3D.transform.localScale = scale;
                            obj3D.transform.localRotation = rotation;
                            ChangeProduct.Instance.MirrorOverturn(roompro.FlipStatus, obj3D, true, false);
                        }
                        else
                        {
                            // An ungrouped product keeps its current parent; only its local
                            // position is rewritten, and its scale and rotation are left alone.
                            string[] coordinateArr = roompro.coordinate.Split(new char[] { '_' });
                            float x = float.Parse(coordinateArr[0]);
                            float y = float.Parse(coordinateArr[1]);
                            obj3D.transform.localPosition = new Vector3(x / ShareMethods.exceptNum, (float)roompro.marginFloor / ShareMethods.exceptNum, y / ShareMethods.exceptNum);
                        }
                    }
                }
                else if (proDic.ContainsKey(roompro.productID))
                {
                    // _pro is the shared entry from proDic. Any change to ModelList[0] below
                    // therefore carries over to later room products with the same productID.
                    Products _pro = proDic[roompro.productID];
                    if (_pro.ModelList.Count > 0)
                    {
                        // The first model is replaced when the saved ModelID differs from it, is
                        // neither "0" nor null, and was found in the model batch.
                        if (_pro.ModelList[0].ID != roompro.ModelID && roompro.ModelID != "0" && roompro.ModelID != null)
                        {
                            if (proModelDic.ContainsKey(roompro.ModelID))
                            {

                                ProductModels _productModel = proModelDic[roompro.ModelID];
                                //Products中的ModelMakeUPList替换成model中的ModelMakeUPList
                                bool isRight = true;
                                // If no makeup was chosen, MakeupID takes the model's first makeup
                                // and isRight goes false, so the model's makeup list is kept
                                // whole. Example: MakeupID "0" and makeups [m1, m2] give MakeupID
                                // m1 with the list still [m1, m2].
                                if (roompro.MakeupID == null || roompro.MakeupID == "0")
                                {
                                    if (_productModel.ModelMakeUPList.Count > 0)
                                    {
                                        isRight = false;
                                        roompro.MakeupID = _productModel.ModelMakeUPList[0].ID;
                                    }
                                }

                                // Otherwise, when the chosen makeup was fetched, the model's
                                // makeup list is replaced by that one texture.
                                if (isRight && proTextureDic.ContainsKey(roompro.MakeupID))
                                {
                                    _productModel.ModelMakeUPList = new List<ProductModelTextures>();
                                    _productModel.ModelMakeUPList.Add(proTextureDic[roompro.MakeupID]);
                                }
                                _pro.ModelList[0] = _productModel;
                            }
                        }
                        else if (_pro.ModelList[0].ModelMakeUPList.Count > 0 && _pro.ModelList[0].ModelMakeUPList[0].ID != roompro.MakeupID && roompro.MakeupID != "0" && roompro.MakeupID != null && proTextureDic.ContainsKey(roompro.MakeupID))
                        {
                            _pro.ModelList[0].ModelMakeUPList.Clear();
                            _pro.ModelList[0].ModelMakeUPList.Add(proTextureDic[roompro.MakeupID]);
                        }
                    }
                    // Shi pin products are queued in willDownloadedShiPin, keyed by the room
                    // product gUID, and each key is added only once.
                    if (_pro.proSort == ProduceSortList.defaultShiPinID && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(roompro.gUID))
                    {
                        ShareMethods.shareMethods.willDownloadedShiPin.Add(roompro.gUID, _pro);
                    }
                    // Gui zao ni products are grouped by product ID, so all room products sharing
                    // one product are built together after this loop. Each one is also appended to
                    // allWallGuiZaoNiChanPin. Every other product gets its own loading box right
                    // away.
                    if (_pro.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                    {
                        if (guiZaoNiShangPinList.ContainsKey(_pro.ID))
                        {
                            guiZaoNiShangPinList[_pro.ID].Add(roompro);
                        }
                        else
                        {
                            List<RoomProductDto> _rpdList = new List<RoomProductDto>();
                            _rpdList.Add(roompro);
                            guiZaoNiShangPinList.Add(_pro.ID, _rpdList);
                        }
                        if (!guiZaoNiShangPinProList.ContainsKey(_pro.ID))
                        {
                            guiZaoNiShangPinProList.Add(_pro.ID, _pro);
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(roompro);
                    }
                    else
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(roompro, _pro);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create guizaoni");
        // One CreateGuiZaoNiProLoadingBox coroutine is started for each product ID. None is
        // awaited, so they run alongside the rest of this coroutine.
        foreach (string key in guiZaoNiShangPinList.Keys)
        {
            List<RoomProductDto> _rpdList = guiZaoNiShangPinList[key];
            Products _pro = guiZaoNiShangPinProList[key];
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateGuiZaoNiProLoadingBox(_rpdList, _pro));
        }
        //3d设置窗 门 洞
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create door win hole");
        // Per wall: doors, then windows, then holes. Each one is either built directly when
        // isGaiaDefault is set, or looked up as a product and given a loading box. After that come
        // the custom images on the wall, a waist line refresh and the wall's texture.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            if (ShareMethods.currentProgramData.WallList[i].WallDoorList != null && ShareMethods.currentProgramData.WallList[i].WallDoorList.Count > 0)
            {
                for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallDoorList.Count; j++)
                {
                    RoomWallDoorDto doorDto = ShareMethods.currentProgramData.WallList[i].WallDoorList[j];
                    if (doorDto == null || doorDto.DeleteStatus == 1) { continue; }
                    // A GUID already created earlier in this run is skipped, even if it shows up
                    // again in another wall's list.
                    if (Go3DIsCreateDoorWin.Contains(doorDto.gUID))
                    {
                        continue;
                    }
                    Go3DIsCreateDoorWin.Add(doorDto.gUID);
                    if (doorDto.isGaiaDefault)
                    {
                        AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(doorDto, null, null);
                    }
                    else
                    {
                        ShareMethods.shareMethods.addProToUsed(doorDto.doorProductID);
                        Products doorPro = CSencesController.Instance.fnGetProducts(doorDto.doorProductID);
                        // The door's product ID is appended to the download list that was set from
                        // guids above.
                        DownloadManage.downloadManage.TotalProduct.Add(doorPro.ID);
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(doorDto, null, doorPro));
                    }
                }
            }
            if (ShareMethods.currentProgramData.WallList[i].WallWindowList != null && ShareMethods.currentProgramData.WallList[i].WallWindowList.Count > 0)
            {
                for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallWindowList.Count; j++)
                {
                    RoomWallWindowDto windowDto = ShareMethods.currentProgramData.WallList[i].WallWindowList[j];
                    if (windowDto == null || windowDto.DeleteStatus == 1) { continue; }
                    if (Go3DIsCreateDoorWin.Contains(windowDto.gUID))
                    {
                        continue;
                    }
                    Go3DIsCreateDoorWin.Add(windowDto.gUID);
                    if (windowDto.isGaiaDefault)
                    {
                        AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, windowDto, null);
                    }
                    else
                    {
                        ShareMethods.shareMethods.addProToUsed(windowDto.doorProductID);
                        Products windowPro = CSencesController.Instance.fnGetProducts(windowDto.doorProductID);
                        // The window's product ID is also appended to the download list.
                        DownloadManage.downloadManage.TotalProduct.Add(windowPro.ID);
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, windowDto, windowPro));
                    }
                }
            }
            if (ShareMethods.currentProgramData.WallList[i].WallHoleList != null && ShareMethods.currentProgramData.WallList[i].WallHoleList.Count > 0)
            {
                for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallHoleList.Count; j++)
                {
                    RoomWallHoleDto holeDto = ShareMethods.currentProgramData.WallList[i].WallHoleList[j];
                    if (holeDto == null || holeDto.DeleteStatus == 1) { continue; }
                    if (Go3DIsCreateDoorWin.Contains(holeDto.gUID))
                    {
                        continue;
                    }
                    Go3DIsCreateDoorWin.Add(holeDto.gUID);
                    if (holeDto.isGaiaDefault)
                    {
                        AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, null, holeDto);
                    }
                    else
                    {
                        ShareMethods.shareMethods.addProToUsed(holeDto.doorProductID);
                        // Unlike doors and windows, a hole's product ID is not appended to
                        // TotalProduct.
                        Products holePro = CSencesController.Instance.fnGetProducts(holeDto.doorProductID);
                        StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(holeDto, holePro));
                    }
                }
            }

            foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImage == null || customImage.State == 1)
                {
                    continue;
                }
                // Images on this wall need an exact WallGUID match and a gUID longer than 5
                // characters. Each one is awaited, so they are created one at a time.
                if (customImage.WallGUID == ShareMethods.currentProgramData.WallList[i].gUID && customImage.gUID != null && customImage.gUID.Length > 5)
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
                }
            }
            // The waist lines are refreshed and then this single wall is retextured. The texture
            // coroutine is awaited before the next wall begins.
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(ShareMethods.currentProgramData.WallList[i], true);
            List<RoomWallDto> walls = new List<RoomWallDto>();
            walls.Add(ShareMethods.currentProgramData.WallList[i]);
            yield return StartCoroutine(drawRoomScript.SetAllWallTexture(walls));
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create House Used Custom Image");
        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage == null || customImage.State == 1)
            {
                continue;
            }
            // Room-level images are matched by the part of WallGUID before the first '_'. Example:
            // "R1_x" gives "R1", which must be one of the undeleted room GUIDs collected earlier.
            // A WallGUID with no '_' is compared whole.
            if (roomGUIDs.Contains(customImage.WallGUID.Split(new char[] { '_' })[0]))
            {
                yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create bo da xian");
        Go3DScript.Go3DCreateBoDaXian(ShareMethods.currentProgramData.RoomList);

        //处理视频高度为0的情况
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode set shi pin height");
        Go3DScript.Go3DSetShiPinHeight();

        // These flags are set once every creation step has been started. Coroutines started
        // without yield, such as the loading boxes, may still be running.
        loadScene = true;
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode 222222");
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
        CSencesController.Instance.IsLock3D = true;

        // The panel is set up with the orbit camera's current IdealDistance and the range 1 to 20.
        float nowIdealDistance = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
        var window = UIBaseManger.GetWindow<SetCameraScalePanel>();
        window.SetInitValue(nowIdealDistance, 1f, 20f);
    }
}
