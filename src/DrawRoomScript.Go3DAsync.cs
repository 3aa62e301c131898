/*
 * Builds the 3D view of one room as a Unity coroutine and tears down another room's 3D objects.
 * Go3DByAsynchronous gathers the room's walls plus loose walls that hang off its corners and
 * builds walls, ceiling, floor and textures. It then moves group products into the room and
 * fetches product, model and texture records in bulk. Next it repositions products that already
 * exist in 3D, starts loading boxes for the rest, and creates doors, windows, holes and custom
 * images wall by wall. A top-level call finally starts a second run for each neighbouring room
 * that shares a wall with an open hole. ClearOtherRoomObj removes a room's ceiling, floor, wall,
 * furniture, partition and BoDaXian objects, keeping walls that the selected room also owns. Both
 * methods share class fields such as Go3DIsCreateDoorWin, dontRenderRoom, isLoadHouseFromData and
 * loadScene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Data.SqlClient;
using System.Data.Common;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Newtonsoft.Json;

using GaiaDrawingEnginee;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Coroutine that must be run with StartCoroutine. isRelationRoom marks a nested run started
    /// for a neighbouring room and blocks further nesting. cAllWalls may be null, in which case the
    /// room's walls are fetched when doors and windows are built. isUseMemoryJudge is not read in
    /// this body.
    /// </summary>
    private IEnumerator Go3DByAsynchronous(bool isUseMemoryJudge, RoomDto currentRoom, List<RoomWallDto> cAllWalls, bool isRelationRoom)
    {
        // Clears the 3D lock before building starts; nothing later in this coroutine sets it
        // again.
        CSencesController.Instance.IsLock3D = false;
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous begin");
        Go3DScript.Go3DSetDefault(isRelationRoom);
        // Stays empty when isNewDrawHouseCode is false or the room is null, so the wall texture
        // step at the next stage then gets an empty list.
        List<RoomWallDto> _createWalls = new List<RoomWallDto>();
        if (ShareMethods.isNewDrawHouseCode)
        {
            RoomDto _room = currentRoom;
            if (_room != null)
            {
                // First pass takes the room's own walls in WallGUIDList order, dropping deleted
                // walls (DeleteStatus 1), unresolved GUIDs and repeats.
                foreach (string _WallGUID in _room.WallGUIDList)
                {
                    RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_WallGUID);
                    if (_wall != null && _wall.DeleteStatus != 1 && !_createWalls.Contains(_wall))
                    {
                        _createWalls.Add(_wall);
                    }
                }
                // Second pass adds walls outside WallGUIDList that start at one of the room's
                // points and end inside it. A point counts as inside when
                // TriangleInPolygonOuterOtherV2 returns false. Example: a partition from corner P
                // to a spot within the room is added, while a wall from P out to a neighbour is
                // not. Walls with both ends on room points are skipped.
                foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
                {
                    if (_wall == null || _wall.DeleteStatus == 1) continue;
                    if (_room.WallGUIDList.Contains(_wall.gUID)) continue;
                    if (_room.PointGUIDList.Contains(_wall.BeginPointGUID) && _room.PointGUIDList.Contains(_wall.EndPointGUID)) continue;

                    RoomPointDto _beginPoint;
                    RoomPointDto _endPoint;
                    // Walls whose endpoints cannot be resolved are skipped rather than treated as
                    // attached.
                    ShareMethods.GetWallBeginAndEndPoint(_wall, out _beginPoint, out _endPoint);
                    if (_beginPoint == null || _endPoint == null) continue;
                    bool isIn = false;
                    if (_room.PointGUIDList.Contains(_beginPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOtherV2(_room.WallGUIDList, new Vector2(float.Parse(_endPoint.x.ToString()), float.Parse(_endPoint.y.ToString()))))
                    {
                        isIn = true;
                    }
                    else if (_room.PointGUIDList.Contains(_endPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOtherV2(_room.WallGUIDList, new Vector2(float.Parse(_beginPoint.x.ToString()), float.Parse(_beginPoint.y.ToString()))))
                    {
                        isIn = true;
                    }
                    if (isIn)
                    {
                        if (!_createWalls.Contains(_wall))
                        {
                            _createWalls.Add(_wall);
                        }
                    }
                }

                // Walls are built before ceiling and floor, and all of this happens before any
                // textures are applied.
                Go3DScript.Go3DCreateWall(_createWalls);
                // isDiBan stays true unless the floor texture resolves to a product whose proSort
                // equals defaultDiZhuanID. An empty or null floorTextureID keeps it true.
                bool isDiBan = true;
                if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                {
                    Products prods = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                    if (prods != null && prods.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        isDiBan = false;
                    }
                }
                cHouse3D.Create3DCeilAndFloor(_room, isDiBan);

                // Waits for the ceiling and floor textures to finish before the partition meshes
                // are refreshed on top of them.
                yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));

                foreach (CeilingPartitionDto _ceilingPartition in _room.CeilingPartitionList)
                {
                    DrawCeilingPartition.current.RefreshCeilingPartitionMesh(_ceilingPartition);
                }
                // setCeilingOpenDrawState(false) is called only when the room has at least one
                // ceiling partition.
                if (_room.CeilingPartitionList.Count > 0)
                {
                    DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
        // Awaited, so wall textures are in place before any product work begins.
        yield return StartCoroutine(SetAllWallTexture(_createWalls));

        ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");

        // From here on currentRoom is dereferenced directly, so it must not be null. Each group
        // tied to the room has its comma-separated Products GUIDs added once to the room's product
        // list. Each product that resolves gets its RoomDtoGuid set to this room, so the product
        // pass below picks it up.
        foreach (HouseGroupProduct _gp in ShareMethods.currentProgramData.groupProductList)
        {
            if (_gp == null || _gp.RoomDtoGUID == null) continue;
            if (_gp.RoomDtoGUID.Contains(currentRoom.gUID) && _gp.Products != null && _gp.Products.Split(',').Length > 0)
            {
                string[] _proGuids = _gp.Products.Split(',');
                foreach (string _proGuid in _proGuids)
                {
                    if (!currentRoom.RoomProductDtoGUIDList.Contains(_proGuid))
                    {
                        currentRoom.RoomProductDtoGUIDList.Add(_proGuid);
                    }
                    RoomProductDto _coo = ShareMethods.GetProductDataByGUID(_proGuid);
                    if (_coo != null)
                    {
                        _coo.RoomDtoGuid = currentRoom.gUID;
                    }
                }
            }
        }

        // Group levels are set up and awaited before products are positioned, because the grouped
        // branch below looks up group nodes in 3D.
        yield return StartCoroutine(setGroupLevel3D(false));

        // Distinct, non-empty product, model and texture IDs are gathered across every non-deleted
        // product in the program, not only this room. This lets the three lookups that follow run
        // once each instead of once per product.
        List<string> proIDs = new List<string>();
        List<string> proModelIDs = new List<string>();
        List<string> proTextureIDs = new List<string>();

        foreach (RoomProductDto coo in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (coo == null || coo.DeleteStatus == 1) continue;
            if (!string.IsNullOrEmpty(coo.productID) && !proIDs.Contains(coo.productID))
            {
                proIDs.Add(coo.productID);
            }
            if (!string.IsNullOrEmpty(coo.ModelID) && !proModelIDs.Contains(coo.ModelID))
            {
                proModelIDs.Add(coo.ModelID);
            }
            if (!string.IsNullOrEmpty(coo.MakeupID) && !proTextureIDs.Contains(coo.MakeupID))
            {
                proTextureIDs.Add(coo.MakeupID);
            }
        }
        // Yields for a tenth of a second before the batched lookups.
        yield return new WaitForSeconds(0.1f);
        Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(proIDs);
        Dictionary<string, ProductModels> proModelDic = CSencesController.Instance.fnGetProductModelsByIDs(proModelIDs);
        // Texture records are requested with one comma-joined string, for example "12,40,77" for
        // three makeup IDs.
        Dictionary<string, ProductModelTextures> proTextureDic = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(string.Join(",", proTextureIDs.ToArray()));


        // TotalProduct is rebuilt from products that have no 3D object yet and whose productID
        // resolved. Door and window product IDs are appended to it later.
        DownloadManage.downloadManage.TotalProduct.Clear();
        List<string> guids = new List<string>();
        foreach (RoomProductDto coo in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (coo == null || coo.DeleteStatus == 1) continue;
            if (ShareMethods.GetProduct3DGObj(coo.gUID) == null && proDic.ContainsKey(coo.productID) && !guids.Contains(coo.productID))
            {
                guids.Add(coo.gUID);
            }
        }
        DownloadManage.downloadManage.TotalProduct = guids;

        // Products whose sort is defaultGuiZaoNiChanPin are collected per product ID here, so that
        // one coroutine later handles all instances of the same product together.
        Dictionary<string, List<RoomProductDto>> guiZaoNiShangPinList = new Dictionary<string, List<RoomProductDto>>();
        Dictionary<string, Products> guiZaoNiShangPinProList = new Dictionary<string, Products>();

        foreach (RoomProductDto coo in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (coo == null || coo.DeleteStatus == 1) continue;
            // Only products whose RoomDtoGuid contains this room's GUID are processed.
            if (coo.RoomDtoGuid != null && coo.RoomDtoGuid.Contains(currentRoom.gUID))
            {
                // Ungrouped products that already have a 2D object are checked for position. The
                // object is briefly reparented to houseAnchor to read its local x,y in house
                // space, then its old parent is restored. This assumes the object has a parent.
                GameObject _productObj = ShareMethods.GetProductGObj(coo.gUID);
                if (_productObj != null)
                {
                    HouseGroupProduct _groupCeng = null;
                    HouseGroupProduct _groupIn3DCeng = null;
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(coo.gUID, out _groupCeng, out _groupIn3DCeng);
                    if (_groupCeng == null)
                    {
                        GameObject _groupPar = _productObj.transform.parent.gameObject;
                        _productObj.transform.parent = GlobalObject.houseAnchor.transform;
                        Vector2 _pos = new Vector2(_productObj.transform.localPosition.x, _productObj.transform.localPosition.y);
                        _productObj.transform.parent = _groupPar.transform;
                        // A true result from TriangleInPolygonOuter treats the product as lying
                        // outside this room. It moves to the first other live room for which the
                        // same check is false. Example: a product at (500,300) inside room B gets
                        // RoomDtoGuid B, joins B's list and leaves this room's list. It is skipped
                        // here either way, even when no other room matches.
                        if (ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, _pos))
                        {
                            foreach (RoomDto _r in ShareMethods.currentProgramData.RoomList)
                            {
                                if (_r == null || _r.DeleteStatus == 1 || _r.gUID == currentRoom.gUID) continue;
                                if (!ShareMethods.TriangleInPolygonOuter(_r.WallGUIDList, _pos))
                                {
                                    coo.RoomDtoGuid = _r.gUID;
                                    if (!_r.RoomProductDtoGUIDList.Contains(coo.gUID))
                                    {
                                        _r.RoomProductDtoGUIDList.Add(coo.gUID);
                                    }
                                    if (currentRoom.RoomProductDtoGUIDList.Contains(coo.gUID))
                                    {
                                        currentRoom.RoomProductDtoGUIDList.Remove(coo.gUID);
                                    }
                                    break;
                                }
                            }
                            continue;
                        }
                    }
                }

                // Products for which CheckRoomProductIsPinHua returns false are recorded as used.
                if (!ShareMethods.shareMethods.CheckRoomProductIsPinHua(coo))
                {
                    ShareMethods.shareMethods.addProToUsed(coo.productID);
                }
                // Products that already have a 3D object are only repositioned, with no download.
                // coordinate is "x_y" and height comes from marginFloor, each divided by
                // exceptNum. If exceptNum were 1000, "1200_800" with marginFloor 0 would give
                // (1.2, 0, 0.8).
                if (ShareMethods.GetProduct3DGObj(coo.gUID) != null)
                {
                    GameObject _temp3D = ShareMethods.GetProduct3DGObj(coo.gUID);
                    HouseGroupProduct _groupCeng = null;
                    HouseGroupProduct _groupIn3DCeng = null;
                    ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(coo.gUID, out _groupCeng, out _groupIn3DCeng);
                    // Grouped products are moved under their group's 3D node, which is created
                    // first if missing. Setting transform.parent keeps the world transform, so
                    // local scale and rotation are saved beforehand and restored after the move.
                    // Mirroring is then reapplied from FlipStatus.
                    if (_groupCeng != null)
                    {
                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_groupCeng.GUID) == null)
                        {
                            ShareMethods.shareMethods.addGroupParentNodeIn3D(_groupCeng);
                        }
                        Vector3 _oldScale = _temp3D.transform.localScale;
                        Quaternion _oldQua = _temp3D.transform.localRotation;


                        GameObject _par = ShareMethods.shareMethods.getGroupNodeObjIn3D(_groupCeng.GUID);
                        _temp3D.transform.parent = _par.transform;
                        string[] _coordinate = coo.coordinate.Split('_');
                        _temp3D.transform.localPosition = new Vector3(float.Parse(_coordinate[0]) / ShareMethods.exceptNum, float.Parse(coo.marginFloor.ToString()) / ShareMethods.exceptNum, float.Parse(_coordinate[1]) / ShareMethods.exceptNum);
                        _temp3D.transform.localScale = _oldScale;
                        _temp3D.transform.localRotation = _oldQua;

                        //镜像
                        ChangeProduct.Instance.MirrorOverturn(coo.FlipStatus, _temp3D, true, false);
                    }
                    else
                    {
                        // Ungrouped products keep their current parent and only have their local
                        // position updated.
                        float x = float.Parse(coo.coordinate.Split('_')[0]);
                        float y = float.Parse(coo.coordinate.Split('_')[1]);
                        _temp3D.transform.localPosition = new Vector3(x / ShareMethods.exceptNum, float.Parse(coo.marginFloor.ToString()) / ShareMethods.exceptNum, y / ShareMethods.exceptNum);
                    }
                }
                else if (proDic.ContainsKey(coo.productID))
                {
                    Products prod = proDic[coo.productID];
                    if (prod.ModelList.Count > 0)
                    {
                        // These changes are made to the shared Products instance in proDic, so
                        // every later entry in this loop with the same productID sees the replaced
                        // ModelList[0]. A saved ModelID different from the first model, and not
                        // "0" or null, swaps in that model if it was fetched.
                        if (prod.ModelList[0].ID != coo.ModelID && coo.ModelID != "0" && coo.ModelID != null)
                        {
                            if (proModelDic.ContainsKey(coo.ModelID))
                            {
                                ProductModels _proModel = proModelDic[coo.ModelID];
                                bool _needDefaultTex = true;
                                // With no saved makeup (null or "0"), the swapped model's first
                                // makeup is adopted and written back into coo.MakeupID. Otherwise,
                                // if the saved makeup was fetched, the model's makeup list is
                                // replaced by that single texture.
                                if (coo.MakeupID == null || coo.MakeupID == "0")
                                {
                                    if (_proModel.ModelMakeUPList.Count > 0)
                                    {
                                        _needDefaultTex = false;
                                        coo.MakeupID = _proModel.ModelMakeUPList[0].ID;
                                    }
                                }
                                if (_needDefaultTex)
                                {
                                    if (proTextureDic.ContainsKey(coo.MakeupID))
                                    {
                                        _proModel.ModelMakeUPList = new List<ProductModelTextures>();
                                        _proModel.ModelMakeUPList.Add(proTextureDic[coo.MakeupID]);
                                    }
                                }
                                prod.ModelList[0] = _proModel;
                            }
                        }
                        else
                        {
                            // When the model is unchanged, a saved MakeupID that differs from the
                            // first makeup replaces the makeup list contents with that texture.
                            // This happens only if the texture was fetched and the list was
                            // non-empty.
                            if (prod.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                if (prod.ModelList[0].ModelMakeUPList[0].ID != coo.MakeupID && coo.MakeupID != "0" && coo.MakeupID != null)
                                {
                                    if (proTextureDic.ContainsKey(coo.MakeupID))
                                    {
                                        prod.ModelList[0].ModelMakeUPList.Clear();
                                        prod.ModelList[0].ModelMakeUPList.Add(proTextureDic[coo.MakeupID]);
                                    }
                                }
                            }
                        }
                    }

                    // Products sorted as defaultShiPinID are queued in willDownloadedShiPin, keyed
                    // by instance GUID, at most once each.
                    if (prod.proSort == ProduceSortList.defaultShiPinID && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(coo.gUID))
                    {
                        ShareMethods.shareMethods.willDownloadedShiPin.Add(coo.gUID, prod);
                    }

                    // These products are grouped and also appended to allWallGuiZaoNiChanPin, and
                    // they get no individual loading box. Every other product gets its loading box
                    // straight away.
                    if (prod.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                    {
                        if (guiZaoNiShangPinList.ContainsKey(prod.ID))
                        {
                            guiZaoNiShangPinList[prod.ID].Add(coo);
                        }
                        else
                        {
                            List<RoomProductDto> productList = new List<RoomProductDto>();
                            productList.Add(coo);
                            guiZaoNiShangPinList.Add(prod.ID, productList);
                        }

                        if (!guiZaoNiShangPinProList.ContainsKey(prod.ID))
                        {
                            guiZaoNiShangPinProList.Add(prod.ID, prod);
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(coo);
                    }
                    else
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(coo, prod);
                    }
                }
            }
        }

        // One coroutine is started per product ID with all of its instances. None of them is
        // awaited, so the run goes on while they load.
        foreach (string _proId in guiZaoNiShangPinList.Keys)
        {
            List<RoomProductDto> _tempGuiZaoList = guiZaoNiShangPinList[_proId];
            Products _proDto = guiZaoNiShangPinProList[_proId];
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateGuiZaoNiProLoadingBox(_tempGuiZaoList, _proDto));
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
        // A null cAllWalls is filled from the room's wall data, and the per-wall loop runs only if
        // that result is non-null.
        if (cAllWalls == null)
        {
            cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
        }
        if (cAllWalls != null)
        {
            for (int i = 0; i < cAllWalls.Count; i++)
            {
                if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                    {
                        RoomWallDoorDto coo = cAllWalls[i].WallDoorList[j];
                        if (coo == null || coo.DeleteStatus == 1) continue;
                        // Go3DIsCreateDoorWin is a class field, so a door, window or hole is
                        // created only once across calls, including nested runs for neighbouring
                        // rooms. A door on a shared wall is therefore not built twice.
                        if (Go3DIsCreateDoorWin.Contains(coo.gUID)) continue;

                        Go3DIsCreateDoorWin.Add(coo.gUID);

                        // isGaiaDefault doors are built directly and synchronously. Other doors
                        // are marked used, resolved, skipped if the product is missing, added to
                        // TotalProduct, and loaded by an un-awaited coroutine.
                        if (coo.isGaiaDefault)
                        {
                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(coo, null, null);
                        }
                        else
                        {
                            ShareMethods.shareMethods.addProToUsed(coo.doorProductID);
                            Products prod = CSencesController.Instance.fnGetProducts(coo.doorProductID);
                            if (prod == null) continue;
                            DownloadManage.downloadManage.TotalProduct.Add(prod.ID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(coo, null, prod));
                        }
                    }
                }
                // Windows follow the same pattern as doors and share the same created-GUID set.
                if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                    {
                        RoomWallWindowDto coo = cAllWalls[i].WallWindowList[j];
                        if (coo == null || coo.DeleteStatus == 1) continue;
                        if (Go3DIsCreateDoorWin.Contains(coo.gUID)) continue;

                        Go3DIsCreateDoorWin.Add(coo.gUID);

                        if (coo.isGaiaDefault)
                        {
                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, coo, null);
                        }
                        else
                        {
                            ShareMethods.shareMethods.addProToUsed(coo.doorProductID);
                            Products prod = CSencesController.Instance.fnGetProducts(coo.doorProductID);
                            if (prod == null) continue;
                            DownloadManage.downloadManage.TotalProduct.Add(prod.ID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, coo, prod));
                        }
                    }
                }

                // Holes follow the same pattern, except that their product ID is not appended to
                // TotalProduct.
                if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                    {
                        RoomWallHoleDto coo = cAllWalls[i].WallHoleList[j];
                        if (coo == null || coo.DeleteStatus == 1) continue;
                        if (Go3DIsCreateDoorWin.Contains(coo.gUID)) continue;

                        Go3DIsCreateDoorWin.Add(coo.gUID);

                        if (coo.isGaiaDefault)
                        {
                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, null, coo);
                        }
                        else
                        {
                            ShareMethods.shareMethods.addProToUsed(coo.doorProductID);
                            Products prod = CSencesController.Instance.fnGetProducts(coo.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(coo, prod));
                        }
                    }
                }


                // Custom images attached to exactly this wall (State not 1, gUID longer than five
                // characters) are created one at a time, each awaited before the next.
                foreach (HouseUsedCustomImage _customPic in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (_customPic == null || _customPic.State == 1) continue;
                    if (_customPic.WallGUID == cAllWalls[i].gUID)
                    {
                        if (_customPic.gUID != null && _customPic.gUID.Length > 5)
                        {
                            yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_customPic, true));
                        }
                    }
                }

                // After each wall's openings and images, its YaoXian is refreshed and that single
                // wall's texture is reapplied and awaited. The texture call goes through
                // drawRoomScript rather than this instance.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);

                List<RoomWallDto> walls = new List<RoomWallDto> { cAllWalls[i] };
                yield return StartCoroutine(drawRoomScript.SetAllWallTexture(walls));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
        // A second pass creates custom images whose WallGUID contains the room's GUID, awaiting
        // each one.
        foreach (HouseUsedCustomImage _customPic in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (_customPic == null || _customPic.State == 1) continue;
            if (_customPic.WallGUID.Contains(currentRoom.gUID))
            {
                yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_customPic, true));
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
        List<RoomDto> _rooms = new List<RoomDto> { currentRoom };
        // BoDaXian is built for the current room only.
        Go3DScript.Go3DCreateBoDaXian(_rooms);
        // isLoadHouseFromData is cleared before ShiPin heights are set.
        isLoadHouseFromData = false;
        Go3DScript.Go3DSetShiPinHeight();
        // Only a top-level run (isRelationRoom false) looks at neighbours. For each live wall of
        // this room, the first other live room that also lists the wall is found. If the wall has
        // a non-deleted hole, that room is added to dontRenderRoom and a nested run is started
        // with isRelationRoom true. The nested run is not awaited and cannot nest further.
        // _startedRelationRooms starts each neighbour at most once per call.
        if (!isRelationRoom)
        {
            List<RoomDto> _startedRelationRooms = new List<RoomDto>();
            foreach (string _wallGuid in currentRoom.WallGUIDList)
            {
                RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wallGuid);
                if (_wall == null || _wall.DeleteStatus == 1) continue;
                bool isDongYongQiang = false;
                RoomDto otherRoom = null;
                foreach (RoomDto _r in ShareMethods.currentProgramData.RoomList)
                {
                    if (_r == null || _r.DeleteStatus == 1 || _r.gUID == currentRoom.gUID) continue;
                    if (_r.WallGUIDList.Contains(_wallGuid))//同用墙
                    {
                        isDongYongQiang = true;
                        otherRoom = _r;
                        break;
                    }
                }
                if (isDongYongQiang)
                {
                    bool isNeedRender = false;
                    foreach (RoomWallHoleDto _hole in _wall.WallHoleList)
                    {
                        if (_hole == null || _hole.DeleteStatus == 1) continue;
                        isNeedRender = true;
                        break;
                    }
                    if (isNeedRender)
                    {
                        if (!dontRenderRoom.Contains(otherRoom))
                        {
                            dontRenderRoom.Add(otherRoom);
                        }
                        if (!_startedRelationRooms.Contains(otherRoom))
                        {
                            _startedRelationRooms.Add(otherRoom);
                            StartCoroutine(Go3DByAsynchronous(false, otherRoom, null, true));
                        }
                    }
                }
            }
        }
        // loadScene is set once this method's own steps are done. The nested neighbour runs,
        // loading boxes and group coroutines started above may still be running.
        loadScene = true;

        ShareMethods.shareMethods.AddLogStrMessage("进入3D完成");
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
    }

    /// <summary>
    /// Removes the 3D objects tied to _room. A non-null selRoom keeps wall objects that selRoom
    /// also owns. isCreateAloneWall, together with selRoom, adds removal of YaoXian, TiJiaoXian and
    /// DingXian objects on affected walls. Every object is removed with DestroyImmediate, so
    /// changes take effect at once.
    /// </summary>
    public void ClearOtherRoomObj(RoomDto _room, RoomDto selRoom, bool isCreateAloneWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj start ");
        // Loops backwards so RemoveAt(j) does not shift entries still to be visited. A parent
        // matches when its name contains the room GUID.
        for (int j = CHouse3D.all3DCeilingParent.Count - 1; j >= 0; j--)
        {
            GameObject _ceilingObj = CHouse3D.all3DCeilingParent[j];
            if (_ceilingObj != null && _ceilingObj.name.Contains(_room.gUID))
            {
                if (_ceilingObj != null)
                {
                    DestroyImmediate(_ceilingObj);
                    _ceilingObj = null;
                }
                CHouse3D.all3DCeilingParent.RemoveAt(j);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 1 ");

        for (int j = CHouse3D.all3DFloorParent.Count - 1; j >= 0; j--)
        {
            GameObject _floorObj = CHouse3D.all3DFloorParent[j];
            if (_floorObj != null && _floorObj.name.Contains(_room.gUID))
            {
                if (_floorObj != null)
                {
                    DestroyImmediate(_floorObj);
                    _floorObj = null;
                }
                CHouse3D.all3DFloorParent.RemoveAt(j);
            }
        }

        // Filled near the end with the walls whose line objects are deleted.
        List<RoomWallDto> allIsContainWall = new List<RoomWallDto>();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 2 ");
        // A wall parent is removed when its name contains one of _room's wall GUIDs, unless
        // selRoom also lists that wall. Example: rooms A and B share wall W. Clearing A with
        // selRoom B keeps W, while clearing A with selRoom null destroys it.
        for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
        {
            GameObject _wallObj = CHouse3D.all3DWallParent[i];
            bool isRemove = false;
            foreach (string _wallGuid in _room.WallGUIDList)
            {
                if (_wallObj != null && _wallObj.name.Contains(_wallGuid))
                {
                    if (selRoom != null)
                    {
                        if (!selRoom.WallGUIDList.Contains(_wallGuid))
                        {
                            isRemove = true;
                            break;
                        }
                    }
                    else
                    {
                        isRemove = true;
                        break;
                    }
                }
            }
            // This branch also marks the wall parent for removal if its wall touches _room at one
            // endpoint with its other endpoint inside.
            if (!isRemove)//如果不是该房间的墙 判断是否和该房间墙重合
            {
                // The check runs against _room only, with no exception for selRoom. A false result
                // from TriangleInPolygonOuterOther_lantavia counts as inside.
                foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
                {
                    if (_wall == null || _wall.DeleteStatus == 1) continue;
                    if (_room.WallGUIDList.Contains(_wall.gUID)) continue;
                    if (_wallObj == null || !_wallObj.name.Contains(_wall.gUID)) continue;

                    RoomPointDto _beginPoint;
                    RoomPointDto _endPoint;
                    ShareMethods.GetWallBeginAndEndPoint(_wall, out _beginPoint, out _endPoint);
                    if (_beginPoint == null || _endPoint == null) continue;
                    if (_room.PointGUIDList.Contains(_beginPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList, new Vector2(float.Parse(_endPoint.x.ToString()), float.Parse(_endPoint.y.ToString()))))
                    {
                        isRemove = true;
                    }
                    else if (_room.PointGUIDList.Contains(_endPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList, new Vector2(float.Parse(_beginPoint.x.ToString()), float.Parse(_beginPoint.y.ToString()))))
                    {
                        isRemove = true;
                    }
                }
            }
            if (isRemove)
            {
                // 删掉画的3D
                if (_wallObj != null)
                {
                    // Each child's name up to its first '_' is passed to RemoveHasRender3D before
                    // the parent is destroyed.
                    for (int j = 0; j < _wallObj.transform.childCount; j++)
                    {
                        if (_wallObj.transform.GetChild(j) != null)
                        {
                            GameObject _invisibleWall = _wallObj.transform.GetChild(j).gameObject;
                            AccurateDrawCreateGObj.current.RemoveHasRender3D(_invisibleWall.name.Split('_')[0]);
                        }
                    }

                    // The wall record is looked up by the parent's full name. Its YaoXian,
                    // TiJiaoXian and DingXian objects are removed relative to selRoom before the
                    // object itself goes.
                    RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wallObj.name);
                    deleteYaoXianTiJiaoXianDingXianByWall(_wall, selRoom);
                    DestroyImmediate(_wallObj);
                    _wallObj = null;
                }
                CHouse3D.all3DWallParent.RemoveAt(i);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 3");

        // Loops backwards because DestroyImmediate removes children from furniturePanel at once.
        // Local x and z are scaled by exceptNum back into plan units. Objects for which
        // TriangleInPolygonOuterOther returns true are left alone.
        for (int i = GlobalObject.furniturePanel.transform.childCount - 1; i >= 0; i--)
        {
            GameObject _furnitureObj = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
            if (_furnitureObj != null)
            {
                Vector2 _pos = new Vector2(_furnitureObj.transform.localPosition.x * ShareMethods.exceptNum, _furnitureObj.transform.localPosition.z * ShareMethods.exceptNum);
                if (ShareMethods.TriangleInPolygonOuterOther(_room.WallGUIDList, _pos))
                {
                    continue;
                }
                // Only objects with names longer than 20 characters are destroyed. Lines attached
                // to their product record are deleted first.
                if (_furnitureObj.name.Length > 20)
                {
                    FurnitureInfo3D _furnitureInfo = _furnitureObj.GetComponentInChildren<FurnitureInfo3D>();
                    if (_furnitureInfo != null)
                    {
                        RoomProductDto _proDto = _furnitureInfo.GetMyProductDto();
                        if (_proDto != null)
                        {
                            DownloadAndCreateAssect.downloadAndCreateAssect.DeleteTiJiaoXianAndDingXianByRoomProDto(_proDto);
                            DownloadAndCreateAssect.downloadAndCreateAssect.DeleteYaoxianByRoomProDto(_proDto, true, null);
                        }
                    }
                    DestroyImmediate(_furnitureObj);
                    _furnitureObj = null;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 4 ");

        // Partition objects are found under CeilingPartitionParent by GUID and destroyed, while
        // the partition records stay in _room.CeilingPartitionList.
        foreach (CeilingPartitionDto _ceilingPartiton in _room.CeilingPartitionList)
        {
            if (_ceilingPartiton == null) continue;
            GameObject _cei = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, _ceilingPartiton.GUID);
            if (_cei != null)
            {
                DestroyImmediate(_cei);
                _cei = null;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 5 ");
        GameObject _floor = null;
        GameObject _ceiling = null;
        // The floor looked up here is reset rather than destroyed: its texture is cleared,
        // defWallMat is applied, and the mesh is refreshed with defFloorUVScale on both axes.
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out _ceiling, out _floor);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 6 ");
        if (_floor != null)
        {
            _floor.GetComponent<Renderer>().GetComponent<Renderer>().material.mainTexture = null;
            _floor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            ShareMethods.Refresh3DFloorMesh(_floor, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 7 ");
        // Each BoDaXian group object has its texture cleared, when it has a Renderer, and is then
        // destroyed. Null entries are skipped.
        foreach (BoDaXianDto boDaXian in _room.BoDaXianList)
        {
            List<GameObject> _parent = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(boDaXian, false);

            for (int i = 0; i < _parent.Count; i++)
            {
                if (_parent[i] == null) continue;

                GameObject _boDaXianObj = _parent[i];
                if (_boDaXianObj.GetComponent<Renderer>() != null)
                {
                    _boDaXianObj.GetComponent<Renderer>().material.mainTexture = null;
                }
                DestroyImmediate(_boDaXianObj);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj 8 ");

        #region 删除其它房间踢脚线 顶 腰线
        // Collects _room's own live walls, without repeats.
        foreach (string _wallGuid in _room.WallGUIDList)
        {
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wallGuid);
            if (_wall == null || _wall.DeleteStatus == 1) continue;
            if (!allIsContainWall.Contains(_wall))
            {
                allIsContainWall.Add(_wall);
            }
        }

        // Only runs when selRoom is given and isCreateAloneWall is true. Walls outside selRoom's
        // list that start at one of its points and end inside it are added. All collected walls
        // then have their YaoXian, TiJiaoXian and DingXian objects removed relative to _room.
        if (selRoom != null && isCreateAloneWall)
        {//如果是选中的房间 则同用墙也要计算入内
            foreach (RoomWallDto _wall in ShareMethods.currentProgramData.WallList)
            {
                if (_wall == null || _wall.DeleteStatus == 1) continue;
                if (selRoom.WallGUIDList.Contains(_wall.gUID)) continue;

                RoomPointDto _beginPoint;
                RoomPointDto _endPoint;
                ShareMethods.GetWallBeginAndEndPoint(_wall, out _beginPoint, out _endPoint);
                if (_beginPoint == null || _endPoint == null) continue;
                bool isIn = false;
                if (selRoom.PointGUIDList.Contains(_beginPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(selRoom.WallGUIDList, new Vector2(float.Parse(_endPoint.x.ToString()), float.Parse(_endPoint.y.ToString()))))
                {
                    isIn = true;
                }
                else if (selRoom.PointGUIDList.Contains(_endPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(selRoom.WallGUIDList, new Vector2(float.Parse(_beginPoint.x.ToString()), float.Parse(_beginPoint.y.ToString()))))
                {
                    isIn = true;
                }
                if (isIn)
                {
                    if (!allIsContainWall.Contains(_wall))
                    {
                        allIsContainWall.Add(_wall);
                    }
                }
            }

            foreach (RoomWallDto _wall in allIsContainWall)
            {
                deleteYaoXianTiJiaoXianDingXianByWall(_wall, _room);
            }
        }
        #endregion

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ClearOtherRoomObj end ");
    }
}
