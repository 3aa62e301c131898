/*
 * Builds the 2D plan sprites and 3D scene objects for room products, either at once from cached
 * assets or through placeholder boxes that wait for a download. CreateProLoadingBoxIn3D places a
 * 3D box, records it in _3DLoadingBoxDic, loadingBoxs and waitingLoadDic under a "_3D" key, and
 * starts a download whose callback is createProductObjIn3DCallBack. createProductGobjIn2D takes
 * the waitingLoadDic entries for one product that have a box in _2DLoadingBoxDic and swaps each
 * box for a textured sprite. createProductGObj2D and createProductGObj3D build directly when the
 * texture or model is cached, and otherwise fall back to loading boxes. waitingLoadDic maps a
 * waiting GUID key to a product ID, and both the 2D and 3D paths share it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// Handles one product: every waiting GUID mapped to proDto.ID that also has a 2D box gets a
    /// sprite built in place of its box, and then the box is destroyed and counted as loaded.
    /// </summary>
    public void createProductGobjIn2D(Texture2D tex, GameObject obj, Products proDto, string downloadURL) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D staer");
        // A null product returns before the "begin" log and before the group-button check at the
        // end.
        if (proDto == null) {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn2D begin");
        // Iterates a copy because entries are removed from waitingLoadDic inside the loop, and
        // removing from a Dictionary while enumerating its Keys throws InvalidOperationException.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        foreach (string _proGUID in waitingLoadCopy.Keys) {
            // Keys without an entry in _2DLoadingBoxDic, such as the "_3D" keys added by
            // CreateProLoadingBoxIn3D, are left in waitingLoadDic untouched.
            if (waitingLoadCopy[_proGUID] == proDto.ID && _2DLoadingBoxDic.ContainsKey(_proGUID)) {
                // Removed before the null checks below, so even an entry that is skipped no longer
                // counts as waiting.
                waitingLoadDic.Remove(_proGUID);
                GameObject boxObj = _2DLoadingBoxDic[_proGUID];
                RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(_proGUID);
                if (boxObj == null || _roomProDto == null) {
                    // This continue also skips the Destroy, the load counter and the dictionary
                    // removals at the end of the loop body, so the box stays in _2DLoadingBoxDic.
                    continue;
                }
                GameObject body = null;
                string _flipStatus = _roomProDto.FlipStatus;
                // Only products with no wall GUID, and not of the four sorts tested next, get a
                // sprite. For all others the box is still destroyed and counted below, with
                // nothing put in its place.
                if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D  1 _roomProDto  =" + _roomProDto.gUID);
                    if (proDto.proSort != ProduceSortList.defaultDiaoDengID && proDto.proSort != ProduceSortList.defaultDiaoDing && proDto.proSort != ProduceSortList.defaultXiDingDengID && proDto.proSort != ProduceSortList.defaultLiang) {
                        // The sprite starts at the box's local position under houseParent, so it
                        // appears where the placeholder was.
                        body = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                        body.tag = "Furniture";
                        body.name = _roomProDto.gUID;
                        body.transform.localScale = new Vector3(1f, 1f, 1f);
                        body.transform.localPosition = boxObj.transform.localPosition;
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D  2 _roomProDto  =" + _roomProDto.gUID);

                        // For this sort the -7 is replaced by -7.5 in the depth branch further
                        // down.
                        if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                            body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7);
                        }

                        string roomProductTextureUrl = string.Empty;
                        // Pinhua room products use their own texture URL. All others use the plan
                        // image of the product's first model.
                        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_roomProDto)) {
                            roomProductTextureUrl = _roomProDto.ProductDtoTextureURL;
                        } else {
                            roomProductTextureUrl = proDto.ModelList[0].PlanformUrl;
                        }

                        if (body != null && body.GetComponent<UITexture>() != null) {
                            body.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(roomProductTextureUrl);
                        }

                        // realSize is "width_height..."; each part is divided by furnitureScale
                        // and truncated. With furnitureScale 10, "1205_800_750" gives 120 by 80.
                        string[] _size = _roomProDto.realSize.Split('_');
                        int _width = (int)((float.Parse(_size[0]) / ShareMethods.furnitureScale));
                        int _height = (int)((float.Parse(_size[1]) / ShareMethods.furnitureScale));
                        body.GetComponent<UITexture>().GetComponent<UIWidget>().width = _width;
                        body.GetComponent<UITexture>().GetComponent<UIWidget>().height = _height;

                        // The collider is given the same width and height as the widget, with
                        // depth 1, so hits match the drawn area.
                        BoxCollider collider = body.AddComponent<BoxCollider>();
                        collider.size = new Vector3(_width, _height, 1);

                        // Depth and z by sort: PinHua gets depth 9 and keeps its z, DiTan gets 10
                        // at -6.5, ShiPin gets 12 or 13 at -7.5, and any other sort gets 11 at -7.
                        // In NGUI, a higher depth draws on top.
                        if (proDto.proSort == ProduceSortList.defaultPinHua) {
                            body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                        } else if (proDto.proSort == ProduceSortList.defaultDiTanID) {
                            body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
                            body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -6.5f);
                        } else if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                            // ShiPin products whose room category is 边几 get depth 12, so other
                            // ShiPin products at 13 draw above them.
                            if (_roomProDto.categoryID == (int)e_JiaJuCategory.边几) {
                                body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                                body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7.5f);
                            } else {
                                body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                                body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7.5f);
                            }
                        } else {
                            body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                            body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7f);
                        }
                        // The rotation is about z only, by the stored angle in degrees.
                        body.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _roomProDto.angle));

                        HouseGroupProduct _groupDto;
                        HouseGroupProduct _level1GroupDto;
                        // Finds the product's own group and its level-1 group. Both outs may be
                        // null; only a non-null _groupDto enters the block below.
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out _groupDto, out _level1GroupDto);
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D  3 _roomProDto  =" + _roomProDto.gUID);
                        //如果分组不为空
                        if (_groupDto != null) {
                            //如果分组的父节点不存在
                            if (ShareMethods.shareMethods.getGroupNodeObjIn2D(_groupDto.GUID) == null) {
                                ShareMethods.shareMethods.addGroupParentObjIn2D(_groupDto);
                            }
                            // After the group node is created on demand, it is looked up again so
                            // body can be parented under it.
                            GameObject groupNode = ShareMethods.shareMethods.getGroupNodeObjIn2D(_groupDto.GUID);
                            // Once reparented, the stored coordinate "x_y" or "x_y_z" replaces the
                            // box position as a position relative to the group node. Two fields
                            // default z to -6, so "120_-40" gives (120, -40, -6), overriding the
                            // depth-based z above.
                            body.transform.parent = groupNode.transform;
                            string[] poss = _roomProDto.coordinate.Split('_');
                            float posZ = -6;
                            if (poss.Length == 3) {
                                posZ = float.Parse(poss[2]);
                            }
                            body.transform.localPosition = new Vector3(float.Parse(poss[0]), float.Parse(poss[1]), posZ);
                            body.transform.localScale = new Vector3(1f, 1f, 1f);
                            body.transform.localEulerAngles = new Vector3(0f, 0f, _roomProDto.angle);
                            // The level-1 group node's 2D position is the point used to decide
                            // which room the product belongs to. If that node is not found, the
                            // room membership is left as it was.
                            GameObject level1Node = ShareMethods.shareMethods.getGroupNodeObjIn2D(_level1GroupDto.GUID);
                            if (level1Node != null) {
                                Vector2 _vps = new Vector2(level1Node.transform.localPosition.x, level1Node.transform.localPosition.y);
                                RoomDto _checkRoom = null;
                                // Takes the first room in list order that is neither null nor
                                // marked DeleteStatus 1 and for which TriangleInPolygonOuterOther
                                // returns false for that point.
                                foreach (RoomDto _temRoom in ShareMethods.currentProgramData.RoomList) {
                                    if (_temRoom == null || _temRoom.DeleteStatus == 1) {
                                        continue;
                                    }
                                    if (!ShareMethods.TriangleInPolygonOuterOther(_temRoom.WallGUIDList, _vps)) {
                                        _checkRoom = _temRoom;
                                        break;
                                    }
                                }
                                // Both the product and its group get the room's GUID. The room's
                                // product list is created if null, and the GUID is added only
                                // once.
                                if (_checkRoom != null) {
                                    if (_checkRoom.RoomProductDtoGUIDList == null) {
                                        _checkRoom.RoomProductDtoGUIDList = new List<string>();
                                    }
                                    _roomProDto.RoomDtoGuid = _checkRoom.gUID;
                                    _groupDto.RoomDtoGUID = _checkRoom.gUID;
                                    if (!_checkRoom.RoomProductDtoGUIDList.Contains(_roomProDto.gUID)) {
                                        _checkRoom.RoomProductDtoGUIDList.Add(_roomProDto.gUID);
                                    }
                                }
                            }
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D 4 _roomProDto  =" + _roomProDto.gUID);
                        // The mirror is applied after all placement, with the stored FlipStatus.
                        ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, body, false, false);
                        // In 2D the component carries the GUID, sort and product data with
                        // furniture left null. createProductGObj3D fills furniture with the 3D
                        // clone instead.
                        FurnitureInfo3D furniture = body.AddComponent<FurnitureInfo3D>();
                        furniture.myType = 0;
                        furniture.myProGUID = _roomProDto.gUID;
                        furniture.myProSort = proDto.proSort;
                        furniture.furniture = null;
                        furniture.dtoParms = proDto;
                        // Applies the size display to this sprite according to the current
                        // IsLengthShow setting.
                        DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, body, DrawRoomScript.drawRoomScript.IsLengthShow);
                    }
                }
                // Cleanup runs for every matched entry that passed the null checks, whether or not
                // a sprite was built.
                Destroy(boxObj);
                // The shared counter goes up once per box removed, and the new total is passed to
                // CSencesController each time.
                ShareMethods.my2DProductTheCurrentLoad++;
                CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);
                _2DLoadingBoxDic.Remove(_proGUID);
                if (loadingBoxs.ContainsKey(_proGUID)) {
                    loadingBoxs.Remove(_proGUID);
                }
            }
        }
        waitingLoadCopy = null;
        proDto = null;
        ShareMethods.shareMethods.AddLogStrMessage("createProductGobjIn2D end");
        // Runs once per call, even when no entry matched.
        ShareMethods.CheckZuHeBtnShowOrHidden();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGobjIn2D end");
    }

    /// <summary>
    /// Builds a product's 2D sprite at once when its texture is already in textureAssetDic and
    /// returns it. Otherwise it places a 2D loading box and returns null. Wall products also return
    /// null. Unlike createProductGobjIn2D, the position comes from the stored coordinate, and no
    /// group or room is assigned.
    /// </summary>
    public GameObject createProductGObj2D(RoomProductDto _roomProDto) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj2D start");
        GameObject body = null;
        string _flipStatus = _roomProDto.FlipStatus;
        // orSize holds the "x_y" fields of the coordinate, used as the sprite position below.
        string[] orSize = _roomProDto.coordinate.Split('_');
        Products proDto = CSencesController.Instance.fnGetProducts(_roomProDto.productID);
        if (_roomProDto.wallGUID == null || _roomProDto.wallGUID.Length <= 0) {
            string roomProductTextureUrl = null;
            // Pinhua is decided here by proSort alone, whereas createProductGobjIn2D uses
            // CheckRoomProductIsPinHua.
            if (proDto.proSort == ProduceSortList.defaultPinHua) {
                roomProductTextureUrl = _roomProDto.ProductDtoTextureURL;
            } else {
                roomProductTextureUrl = proDto.ModelList[0].PlanformUrl;
            }
            // A cached texture decides between building now and waiting on a box.
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(roomProductTextureUrl)) {
                body = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D._2DTopImage);
                body.tag = "Furniture";
                body.name = _roomProDto.gUID;
                body.transform.localScale = new Vector3(1, 1, 1);
                // Starts at z -6. Every sort except PinHua then gets a new z in the depth branch.
                body.transform.localPosition = new Vector3(float.Parse(orSize[0]), float.Parse(orSize[1]), -6);
                if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                    body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7);
                }
                if (body != null && body.GetComponent<UITexture>() != null) {
                    body.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(roomProductTextureUrl);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj2D 1");
                // Uses the same size rule as createProductGobjIn2D: realSize parts divided by
                // furnitureScale and truncated to ints.
                string[] _size = _roomProDto.realSize.Split('_');
                int _width = (int)(float.Parse(_size[0]) / ShareMethods.furnitureScale);
                int _height = (int)(float.Parse(_size[1]) / ShareMethods.furnitureScale);
                body.GetComponent<UITexture>().GetComponent<UIWidget>().width = _width;
                body.GetComponent<UITexture>().GetComponent<UIWidget>().height = _height;
                BoxCollider collider = body.AddComponent<BoxCollider>();
                collider.size = new Vector3(_width, _height, 1);
                if (proDto.proSort == ProduceSortList.defaultPinHua) {
                    body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 9;
                } else if (proDto.proSort == ProduceSortList.defaultDiTanID) {
                    body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 10;
                    body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -6.5f);
                } else if (proDto.proSort == ProduceSortList.defaultShiPinID) {
                    // Here the ShiPin split tests the product's CategoryID against 床, whereas
                    // createProductGobjIn2D tests the room product's categoryID against 边几.
                    if (proDto.CategoryID == (int)e_JiaJuCategory.床) {
                        body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 12;
                        body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7.5f);
                    } else {
                        body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 13;
                        body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7.5f);
                    }
                } else {
                    body.GetComponent<UITexture>().GetComponent<UIWidget>().depth = 11;
                    body.transform.localPosition = new Vector3(body.transform.localPosition.x, body.transform.localPosition.y, -7);
                }
                body.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _roomProDto.angle));
                ChangeProduct.Instance.MirrorOverturn(_roomProDto.FlipStatus, body, false, false);
                FurnitureInfo3D furniture = body.AddComponent<FurnitureInfo3D>();
                furniture.myType = 0;
                furniture.myProGUID = _roomProDto.gUID;
                furniture.myProSort = proDto.proSort;
                furniture.furniture = null;
                furniture.dtoParms = proDto;
                DrawRoomScript.drawRoomScript.SetSingleFurnitureSize(null, body, DrawRoomScript.drawRoomScript.IsLengthShow);
            } else {
                // With no cached texture, a box is placed instead and body stays null.
                CreateProLoadingBoxIn2D(_roomProDto, proDto, true);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj2D end");
        return body;
    }

    /// <summary>
    /// Clones the cached 3D model for a room product and scales, places, textures and mirrors it,
    /// then returns the clone. If the model is not cached, it starts the loading-box coroutine and
    /// returns null.
    /// </summary>
    public GameObject createProductGObj3D(RoomProductDto _roomProDto, Products proDto) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D start");
        ChangeGroupDownloadProIDs(proDto.ID);
        GameObject body = null;
        // loaderObjectDic is keyed by the first model's U3D file URL.
        string modelUrl = proDto.ModelList[0].U3DFileUrl;
        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(modelUrl)) {
            // Works on a clone, so the cached object in loaderObjectDic is not modified.
            body = Instantiate(ShareMethods.shareMethods.loaderObjectDic[modelUrl]) as GameObject;
            ShareMethods.ModificationObjCollider(body, proDto.isMiniVersion);
            // The FurnitureInfo3D is searched in the clone's children, so it must already exist in
            // the loaded model.
            FurnitureInfo3D furnitureInfo3D = body.GetComponentInChildren<FurnitureInfo3D>();
            string[] orSize = _roomProDto.coordinate.Split('_');//在大的世界里的位置

            furnitureInfo3D.myType = 0;
            furnitureInfo3D.myProGUID = _roomProDto.gUID;
            furnitureInfo3D.myProSort = proDto.proSort;
            furnitureInfo3D.furniture = body;
            furnitureInfo3D.dtoParms = proDto;
            // A wall link is set only when wallGUID is longer than 5 characters.
            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5) {
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                furnitureInfo3D.parentWall = ShareMethods.GetWallGObj(roomWallDto);
            }
            // The "_3D" suffix follows the same naming as the keys and boxes made by
            // CreateProLoadingBoxIn3D.
            body.name = _roomProDto.gUID + "_3D";
            // The height is marginFloor divided by exceptNum, set while body has no parent.
            // Assigning Transform.parent keeps the world position, so this stays the world height.
            body.transform.localPosition = new Vector3(body.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, body.transform.localPosition.z);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D 1");
            body.transform.parent = GlobalObject.furniturePanel.transform;

            // Both sizes are "a_b_c". With original "1000_500_800" and real "2000_500_400", the
            // ratios are 2, 1 and 0.5, and the order (X, third, second) gives a scale of (2, 0.5,
            // 1). A "0" original part leaves its ratio at 1.
            string[] originalSizeData = _roomProDto.originalSize.Split('_');
            string[] realSizeData = _roomProDto.realSize.Split('_');
            float scaleX = float.Parse(realSizeData[0]) / float.Parse(originalSizeData[0]);
            float scaleZ = 1;
            if (originalSizeData[2] != "0") {
                scaleZ = float.Parse(realSizeData[2]) / float.Parse(originalSizeData[2]);
            }
            float scaleY = 1;
            if (originalSizeData[1] != "0") {
                scaleY = float.Parse(realSizeData[1]) / float.Parse(originalSizeData[1]);
            }
            // Wall products, except those whose wallGUID contains "_3DFloor", scale the root. The
            // 查米漏斗 category keeps the root at 1. All others scale the first child, not the root.
            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor")) {
                body.transform.localScale = new Vector3(scaleX, scaleZ, scaleY); //局部缩放
            } else if (_roomProDto.categoryID == (int)e_JiaJuCategory.查米漏斗) {
                body.transform.localScale = new Vector3(1, 1, 1);//局部缩放
            } else {
                body.transform.GetChild(0).localScale = new Vector3(scaleX, scaleZ, scaleY); //局部缩放
            }

            // Set3DGObjPointAndRotation runs after parenting and scaling.
            Set3DGObjPointAndRotation(proDto, _roomProDto, body, false);
            // Mini-version products get their texture set directly. Others download theirs in a
            // coroutine, so the texture may appear after this method returns.
            if (proDto.isMiniVersion) {
                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(body, proDto);
            } else {
                StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(body, proDto));
            }
            ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, body, true, false);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D 2");
            // When the room product's model or makeup differs from the product's first model and
            // its first makeup, a coroutine swaps them using the parsed productPriceID.
            if (proDto.ModelList != null && proDto.ModelList.Count > 0 && proDto.ModelList[0].ModelMakeUPList != null && proDto.ModelList[0].ModelMakeUPList.Count > 0) {
                if (_roomProDto.ModelID != proDto.ModelList[0].ID || _roomProDto.MakeupID != proDto.ModelList[0].ModelMakeUPList[0].ID) {
                    StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(_roomProDto.ModelID, _roomProDto.MakeupID, int.Parse(_roomProDto.productPriceID), body));
                }
            }
            // The model status is set to DownloadComplete only while ShareMethods.is3D is set.
            if (body != null && ShareMethods.is3D && proDto != null) {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }
        } else {
            // An uncached model gets a loading box from a coroutine, and null is returned.
            StartCoroutine(CreateProLoadingBox(_roomProDto, proDto));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductGObj3D end");
        return body;
    }

    /// <summary>
    /// Places one placeholder box in 3D for a room product, unless one already exists for its GUID.
    /// It registers the box and starts the product download with createProductObjIn3DCallBack as
    /// the callback.
    /// </summary>
    public void CreateProLoadingBoxIn3D(RoomProductDto cProductDto, Products proDto) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D start");
        GameObject gaProBox = null;
        // The variable named angle holds the first "_" field of coordinate and is used as the X
        // position. posZ holds the second field, used as Z. Both are divided by exceptNum below.
        float angle = float.Parse(cProductDto.coordinate.Split('_')[0]);
        float posZ = float.Parse(cProductDto.coordinate.Split('_')[1]);
        if (!_3DLoadingBoxDic.ContainsKey(cProductDto.gUID)) {
            // A ShiPin product at marginFloor 0 that has no level-1 group gets its floor margin
            // from whatever furniture lies below it.
            if (proDto.proSort == ProduceSortList.defaultShiPinID && cProductDto.marginFloor == 0) {
                HouseGroupProduct _groupDto;
                HouseGroupProduct _level1GroupDto;
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(cProductDto.gUID, out _groupDto, out _level1GroupDto);
                if (_level1GroupDto == null && proDto.proSort == ProduceSortList.defaultShiPinID) {
                    if (cProductDto.marginFloor == 0 || cProductDto.marginFloor > 250) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 1");
                        // The ray starts 2 units up at the product's X/Z position and reaches 1000
                        // units down.
                        Vector3 origin = new Vector3(angle / ShareMethods.exceptNum, 2f, posZ / ShareMethods.exceptNum);
                        Ray ray = new Ray(origin, Vector3.down);
                        RaycastHit[] vHit = Physics.RaycastAll(origin, Vector3.down, 1000f);
                        // RaycastAll returns hits in no set order and the loop never breaks, so
                        // the last qualifying hit in the array sets marginFloor.
                        foreach (RaycastHit hit in vHit) {
                            if (hit.transform.GetComponent<FurnitureInfo3D>() != null && hit.transform.GetComponent<FurnitureInfo3D>().myProGUID != null) {
                                FurnitureInfo3D f3d = hit.transform.GetComponent<FurnitureInfo3D>();
                                // Hits are skipped when their GUID is a substring of this
                                // product's GUID, which excludes the product itself, or when they
                                // have no product data.
                                if (!cProductDto.gUID.Contains(f3d.myProGUID) &&
                                    f3d.GetMyProductDto() != null) {
                                    // Hits on any of the listed categories are ignored for height.
                                    if (f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.查米漏斗 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.浴霸 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.浴霸2 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.空调 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.空调 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.空调_小风管 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.空调_大风管 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.新风 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.换气设备 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.窗帘盒 &&
                                    f3d.GetMyProductDto().categoryID != (int)e_JiaJuCategory.空调管) {
                                        // The hit height is converted back to stored units. With
                                        // exceptNum 1000, a hit at y 0.75 gives marginFloor 750.
                                        cProductDto.marginFloor = hit.point.y * ShareMethods.exceptNum;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // These five sorts use the ga2DBox prefab, sized from the first model.
            if (proDto.proSort == ProduceSortList.defaultMenID ||
                proDto.proSort == ProduceSortList.defaultChuangID ||
                proDto.proSort == ProduceSortList.defaultLuoDiChuangID ||
                proDto.proSort == ProduceSortList.defaultWallHole
                || proDto.proSort == ProduceSortList.defultYangTai) {
                if (CHouse2D.cHouse2D.ga2DBox) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 2");
                    // Each model dimension is divided by 1000, so a Length of 900 gives 0.9.
                    float _roomProductLength = (float)proDto.ModelList[0].Length / 1000;
                    float _roomProductWeigth = (float)proDto.ModelList[0].Weight / 1000;
                    float _roomProductHeight = (float)proDto.ModelList[0].Height / 1000;
                    Vector3 current_size = new Vector3(_roomProductLength, _roomProductWeigth, _roomProductHeight);

                    // The box center uses the same exceptNum division for X, height and Z.
                    Vector3 center = new Vector3(angle / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, posZ / ShareMethods.exceptNum);
                    GameObject curWallBox = Instantiate(CHouse2D.cHouse2D.ga2DBox, center, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
                    curWallBox.transform.localScale = current_size;
                    Vector3 lastBoxRo = CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;
                    // Keeps the prefab's Y and Z rotation and sets X to -90.
                    curWallBox.transform.localEulerAngles = new Vector3(-90, curWallBox.transform.localEulerAngles.y, curWallBox.transform.localEulerAngles.z);

                    // Three of the five sorts are moved to world height 0, ignoring marginFloor.
                    if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole) {

                        curWallBox.transform.position = new Vector3(curWallBox.transform.position.x, 0, curWallBox.transform.position.z);
                    }
                    gaProBox = curWallBox;
                }
            } else {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 3");
                // A pinhua box keeps the prefab's scale. current_size is not applied to it.
                if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(cProductDto)) {
                    if (CHouse2D.cHouse2D.gaLoadingBox) {
                        float current_length = 1;
                        float current_height = 1;
                        float current_width = 0.1f;
                        Vector3 current_size = new Vector3(current_length, current_height, current_width);
                        Vector3 center = new Vector3(angle / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, posZ / ShareMethods.exceptNum);
                        GameObject curWallBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, center, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                        gaProBox = curWallBox;
                    }
                } else if (CHouse2D.cHouse2D.gaLoadingBox && proDto.ModelList != null && proDto.ModelList.Count > 0) {
                    float _roomProductLength = (float)proDto.ModelList[0].Length / 1000;
                    float _roomProductWeigth = (float)proDto.ModelList[0].Weight / 1000;
                    float _roomProductHeight = (float)proDto.ModelList[0].Height / 1000;
                    Vector3 current_size = new Vector3(_roomProductLength, _roomProductWeigth, _roomProductHeight);
                    Vector3 center = new Vector3(angle / ShareMethods.exceptNum, (float)cProductDto.marginFloor / ShareMethods.exceptNum, posZ / ShareMethods.exceptNum);
                    GameObject curWallBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, center, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                    curWallBox.transform.localScale = current_size;
                    gaProBox = curWallBox;
                }
            }
            // If no prefab was available, nothing is registered and no download starts.
            if (gaProBox != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D 3");
                gaProBox.name = cProductDto.gUID + "_3D";
                if (!_3DLoadingBoxDic.ContainsKey(cProductDto.gUID)) {
                    _3DLoadingBoxDic.Add(cProductDto.gUID, gaProBox);
                }
                BoxCollider collider = gaProBox.AddComponent<BoxCollider>();
                // The collider size copies the box's localScale values.
                collider.size = gaProBox.transform.localScale;
                if (!loadingBoxs.ContainsKey(cProductDto.gUID)) {
                    loadingBoxs.Add(cProductDto.gUID, "product");
                }
                // The waiting key carries "_3D", keeping it apart from plain-GUID keys in the same
                // dictionary, and maps to the product ID.
                if (!waitingLoadDic.ContainsKey(cProductDto.gUID + "_3D")) {
                    waitingLoadDic.Add(cProductDto.gUID + "_3D", cProductDto.productID);
                }
                // The same waiting key is passed to the download, which hands it back to
                // createProductObjIn3DCallBack.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(createProductObjIn3DCallBack), cProductDto, cProductDto.gUID + "_3D");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProLoadingBoxIn3D end");
    }

    /// <summary>
    /// Forwards the download result unchanged to the createProductGobjIn3D coroutine, so the 3D
    /// build can run across several frames.
    /// </summary>
    public void createProductObjIn3DCallBack(Products proDto, RoomProductDto _croomProDto, bool isError, string waitingGUID) {
        StartCoroutine(createProductGobjIn3D(proDto, _croomProDto, isError, waitingGUID));
    }
}
