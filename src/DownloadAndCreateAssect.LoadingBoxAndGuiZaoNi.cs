/*
 * Handles the GuiZaoNi wall products and the placeholder boxes shown while their assets download.
 * CreateProductGZNDataWithAllWall builds one RoomProductDto per targeted object.
 * CreateGuiZaoNiProLoadingBox then puts a 2D and a 3D placeholder box for each product into
 * _2DLoadingBoxDic, _3DLoadingBoxDic, waitingLoadDic and loadingBoxs, keyed by the product gUID,
 * and asks DownloadManage for the asset. CreateGuiZaoNiShangPin3DGobj turns the matching entries
 * of allWallGuiZaoNiChanPin into 3D objects and drops their 3D boxes. DeleteLoadingBox reads the
 * kind stored in loadingBoxs, marks the chosen item deleted or clears its texture, and removes its
 * boxes from the same dictionaries. The DownloadBoxExtensions helpers remove entries, destroy box
 * objects and tint finished boxes green.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Removes whatever the currentChooseBox key points to. The kind stored in loadingBoxs decides
    /// which data object is flagged deleted or which texture ID is cleared, and then every
    /// placeholder box and waiting entry under that key is dropped. Nothing happens besides logging
    /// when the key is null or empty, or when loadingBoxs has no entry for it.
    /// </summary>
    public void DeleteLoadingBox()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox start");

        if (currentChooseBox != null && currentChooseBox.Length > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox 1");
            // gUID is reassigned below, while currentChooseBox itself is left unchanged.
            string gUID = currentChooseBox;
            // In 3D mode a selected name can carry the '_3D' suffix that
            // CreateGuiZaoNiShangPin3DGobj gives its objects, so it is cut back to the loadingBoxs
            // key. For example, 'abc_3D' becomes 'abc' and 'abc_Floor_3D' becomes 'abc_Floor'.
            // Guid.NewGuid().ToString() holds hyphens and no underscores, so a generated gUID
            // stays whole in idAndstage[0].
            if (gUID.Contains("_3D") && ShareMethods.is3D)
            {
                string[] idAndstage = gUID.Split('_');
                if (gUID.Contains("_Floor"))
                {
                    gUID = idAndstage[0] + "_" + idAndstage[1];
                }
                else
                {
                    gUID = idAndstage[0];
                }
            }
            // Only keys registered in loadingBoxs are handled. CreateGuiZaoNiProLoadingBox, for
            // instance, registers each of its boxes with the kind 'product'.
            if (loadingBoxs.ContainsKey(gUID))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox 2");
                // Each case looks up its data object by gUID and skips the change when the lookup
                // returns null. A kind not listed here goes straight to the box cleanup.
                switch (loadingBoxs[gUID])
                {
                    case "zuhe":
                        HouseGroupProduct _group = null;
                        HouseGroupProduct _group1 = null;
                        // Finds the groups holding gUID. Only the second out value, _group1, is
                        // used in this case.
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(gUID, out _group, out _group1);
                        if (_group1 != null)
                        {
                            // The whole group goes: the group, each of its subgroups and each
                            // product in it get DeleteStatus 1.
                            _group1.DeleteStatus = 1;
                            List<HouseGroupProduct> _subGroups = ShareMethods.shareMethods.GetGroupSubGroups(_group1);
                            foreach (HouseGroupProduct _subG in _subGroups)
                            {
                                if (_subG != null)
                                {
                                    _subG.DeleteStatus = 1;
                                }
                            }
                            List<string> subProductList = ShareMethods.shareMethods.GetGroupAllSubProduct(_group1);
                            for (int i = 0; i < subProductList.Count; i++)
                            {
                                RoomProductDto subPro = ShareMethods.GetProductDataByGUID(subProductList[i]);
                                if (subPro != null)
                                {
                                    subPro.DeleteStatus = 1;
                                    // Each sub product's boxes are destroyed here because the
                                    // cleanup below only covers the group's own key.
                                    _2DLoadingBoxDic.Destroy(subPro.gUID);
                                    _3DLoadingBoxDic.Destroy(subPro.gUID);
                                    // For a category 3175 product whose BeddingGUID is longer than
                                    // five characters, the linked product's BeddingGUID is
                                    // cleared, so it no longer points at the deleted one.
                                    if (subPro.categoryID == 3175 && subPro.BeddingGUID != null && subPro.BeddingGUID.Length > 5)
                                    {
                                        RoomProductDto _childPro = ShareMethods.GetProductDataByGUID(subPro.BeddingGUID);
                                        if (_childPro != null)
                                        {
                                            _childPro.BeddingGUID = null;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "floor":
                        RoomDto _setFloorRoom = ShareMethods.GetRoomDtoDataByGUID(gUID);
                        if (_setFloorRoom != null)
                        {
                            // The floor, ceiling and wall cases delete no object. They only clear
                            // texture IDs, so the surface stops referring to the chosen texture.
                            _setFloorRoom.floorTextureID = string.Empty;
                            _setFloorRoom.FloorTex.ProductID = string.Empty;
                        }
                        break;
                    case "bodaxianfenqu":
                        // The entry is found by its fenqu gUID and is flagged with DeleteStatus
                        // rather than removed from any list.
                        BoDaXianDto _bodaxian = ShareMethods.shareMethods.getBoDaXianDtoByFenquGUID(gUID);
                        if (_bodaxian != null)
                        {
                            _bodaxian.DeleteStatus = 1;
                        }
                        break;
                    case "ceiling":
                        RoomDto _setDingMianRoom = ShareMethods.GetRoomDtoDataByGUID(gUID);
                        if (_setDingMianRoom != null)
                        {
                            _setDingMianRoom.ceilingTextureID = string.Empty;
                        }
                        break;
                    case "wall_a":
                        RoomWallDto _setAWall = ShareMethods.GetWallDataByGUID(gUID);
                        if (_setAWall != null)
                        {
                            _setAWall.WallmeshATextureID = string.Empty;
                        }
                        break;
                    case "wall_b":
                        RoomWallDto _setBWall = ShareMethods.GetWallDataByGUID(gUID);
                        if (_setBWall != null)
                        {
                            _setBWall.WallmeshBTextureID = string.Empty;
                        }
                        break;
                    case "yaoxian":
                        YaoXianDto _yaoXian = ShareMethods.shareMethods.getYaoXianDtoByFenquGUID(gUID);
                        if (_yaoXian != null)
                        {
                            _yaoXian.DeleteStatus = 1;
                        }
                        break;
                    case "product":
                        // A single product is flagged deleted, and its gUID is taken out of the
                        // comma-separated Products string of both groups that hold it.
                        RoomProductDto _product = ShareMethods.GetProductDataByGUID(gUID);
                        if (_product != null)
                        {
                            _product.DeleteStatus = 1;
                            HouseGroupProduct _productGroup = null;
                            HouseGroupProduct _productGroup1 = null;
                            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_product.gUID, out _productGroup, out _productGroup1);
                            if (_productGroup1 != null && _productGroup1.Products != null && _productGroup1.Products.Length > 0)
                            {
                                // Rebuilds the list without this gUID, so '1,2,3' with product '2'
                                // becomes '1,3'. If the product was the only entry, Products ends
                                // as string.Empty because the join loop never runs.
                                string[] _oldGroupPros = _productGroup1.Products.Split(',');
                                _productGroup1.Products = string.Empty;
                                List<string> _newGroupPros = new List<string>();
                                for (int i = 0; i < _oldGroupPros.Length; i++)
                                {
                                    if (_oldGroupPros[i] != _product.gUID)
                                    {
                                        _newGroupPros.Add(_oldGroupPros[i]);
                                    }
                                }
                                for (int i = 0; i < _newGroupPros.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        _productGroup1.Products = _newGroupPros[0];
                                    }
                                    else
                                    {
                                        _productGroup1.Products = _productGroup1.Products + "," + _newGroupPros[i];
                                    }
                                }
                            }
                            // Same removal for the other group. When both out values are the same
                            // group, this second pass finds nothing left to remove and rebuilds
                            // the same string.
                            if (_productGroup != null && _productGroup.Products != null && _productGroup.Products.Length > 0)
                            {
                                string[] _oldGroup1Pros = _productGroup.Products.Split(',');
                                _productGroup.Products = string.Empty;
                                List<string> _newGroup1Pros = new List<string>();
                                for (int i = 0; i < _oldGroup1Pros.Length; i++)
                                {
                                    if (_oldGroup1Pros[i] != _product.gUID)
                                    {
                                        _newGroup1Pros.Add(_oldGroup1Pros[i]);
                                    }
                                }
                                for (int i = 0; i < _newGroup1Pros.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        _productGroup.Products = _newGroup1Pros[0];
                                    }
                                    else
                                    {
                                        _productGroup.Products = _productGroup.Products + "," + _newGroup1Pros[i];
                                    }
                                }
                            }
                        }
                        break;
                    case "door":
                        // Doors, windows and holes are flagged first, and only then is their host
                        // wall rebuilt with CreateWinAndDoorWallMesh. The rebuild therefore runs
                        // after the opening is marked deleted. If the wall lookup fails, the wall
                        // mesh is left as it is.
                        RoomWallDoorDto _searchDoor = ShareMethods.searchDoorFromData(gUID);
                        if (_searchDoor != null)
                        {
                            _searchDoor.DeleteStatus = 1;
                            RoomWallDto _doorWall = ShareMethods.GetWallDataByGUID(_searchDoor.wallGUID);
                            if (_doorWall != null)
                            {
                                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_doorWall);
                            }
                        }
                        break;
                    case "window":
                        RoomWallWindowDto _searchWindow = ShareMethods.searchWindowFromData(gUID);
                        if (_searchWindow != null)
                        {
                            _searchWindow.DeleteStatus = 1;
                            RoomWallDto _windowWall = ShareMethods.GetWallDataByGUID(_searchWindow.wallGUID);
                            if (_windowWall != null)
                            {
                                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_windowWall);
                            }
                        }
                        break;
                    case "hole":
                        RoomWallHoleDto _searchHole = ShareMethods.searchHoleFromData(gUID);
                        if (_searchHole != null)
                        {
                            _searchHole.DeleteStatus = 1;
                            RoomWallDto _holeWall = ShareMethods.GetWallDataByGUID(_searchHole.wallGUID);
                            if (_holeWall != null)
                            {
                                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_holeWall);
                            }
                        }
                        break;
                }
    
                #region Destroy loadingbox
    
                // Boxes may be registered under the full key or only under its first '_' part, so
                // both are cleared. For 'abc_Floor', newGUID is 'abc'; for a plain gUID the two
                // keys are equal and the second check finds nothing.
                string newGUID = gUID.Split('_')[0];
    
                if (_2DLoadingBoxDic.ContainsKey(gUID))
                {
                    // The Destroy extension below destroys the box object and removes the entry.
                    // These ContainsKey checks repeat its own guard.
                    _2DLoadingBoxDic.Destroy(gUID);
                }
                if (_2DLoadingBoxDic.ContainsKey(newGUID))
                {
                    _2DLoadingBoxDic.Destroy(newGUID);
                }
    
                if (_3DLoadingBoxDic.ContainsKey(gUID))
                {
                    _3DLoadingBoxDic.Destroy(gUID);
                }
                if (_3DLoadingBoxDic.ContainsKey(newGUID))
                {
                    _3DLoadingBoxDic.Destroy(newGUID);
                }
    
                // waitingLoadDic maps each gUID still waiting for its asset to a productID. The
                // entry is dropped here even when the switch found no data object.
                if (waitingLoadDic.ContainsKey(newGUID))
                {
                    waitingLoadDic.Destroy(newGUID);
                }
                if (waitingLoadDic.ContainsKey(gUID))
                {
                    waitingLoadDic.Destroy(gUID);
                }
    
                // In 3D mode, the 2D and 3D scene objects that ShareMethods finds for gUID are
                // destroyed too. Unity removes them at the end of the frame.
                if (ShareMethods.is3D)
                {
                    GameObject _2DObj = ShareMethods.GetWinAndDoor2DGObj(gUID);
                    if (_2DObj != null)
                    {
                        Destroy(_2DObj);
                    }
                    GameObject _3DObj = ShareMethods.GetProductGObj(gUID);
                    if (_3DObj != null)
                    {
                        Destroy(_3DObj);
                    }
    
                }
    
                #endregion
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox end");
    }

    /// <summary>
    /// 创建硅藻泥产品数据 - 刷全墙
    /// </summary>
    void CreateProductGZNDataWithAllWall(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductData begin");
        //点击了墙面
        List<GameObject> wallParentList = new List<GameObject>();

        // When the drag is over several objects, lastoverList wins and every object in it becomes
        // a target. Otherwise only the hit object is used.
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            foreach (GameObject go in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                wallParentList.Add(go);
            }
        }
        else if (curHitObj != null)
        {
            wallParentList.Add(curHitObj);
        }

        // With no target or no product, fnDragProDontAdd(true) is reported and no data is created.
        // Otherwise false is reported before building.
        if (wallParentList.Count == 0 || proDto == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }

        CSencesController.Instance.fnDragProDontAdd(false);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall 11");
        List<RoomProductDto> productList = new List<RoomProductDto>();

        // One RoomProductDto is made per target object. All of them share the same hit point as
        // their coordinate.
        foreach (GameObject go in wallParentList)
        {
            RoomProductDto _product = new RoomProductDto();
            _product.isMiniVersion = proDto.isMiniVersion;

            if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
            {
                // The default GuiZaoNiSuCai sort gets a fixed starting color. Other sorts leave
                // guiZaoNiSuCaiColor unset.
                _product.guiZaoNiSuCaiColor = "255_255_255";
            }

            // Each target gets a fresh gUID. Price, category and IDs are copied from proDto, with
            // DefaultPriceID turned into a string.
            _product.gUID = Guid.NewGuid().ToString();
            _product.productID = proDto.ID;
            _product.isUserCreate = proDto.CanUseIn3D;
            _product.productPriceID = proDto.DefaultPriceID + "";
            _product.categoryID = proDto.CategoryID;
            _product.price = proDto.DefaultFinallyPrice;
            _product.RoomDtoGuid = ShareMethods.currentClickRoomGUID;

            // The hit point's x and z become the stored 2D coordinate by multiplying by exceptNum
            // and joining with '_'. With exceptNum 100, a hit at (1.5, 0, 2.25) is stored as
            // '150_225'. CreateGuiZaoNiShangPin3DGobj divides by exceptNum to get back to scene
            // units.
            Vector2 newPoint = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            _product.coordinate = newPoint.x + "_" + newPoint.y;
            _product.GuiZaoNiAngel = 0;
            _product.marginFloor = 0;

            // Only objects whose parent is tagged WallParent are tied to a wall, with the parent's
            // name used as wallGUID. Only these products go into allWallGuiZaoNiChanPin and
            // checkPointWallProList, so only they are turned into 3D objects by
            // CreateGuiZaoNiShangPin3DGobj. Other targets still join RoomProductDtoList and still
            // get boxes.
            if (go.transform.parent != null && go.transform.parent.tag == "WallParent")
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall 2");
                checkPointWallProList.Add(_product.gUID);

                _product.wallGUID = go.transform.parent.name;
                RoomWallDto _room = ShareMethods.GetWallDataByGUID(_product.wallGUID);
               
                RoomPointDto _startP = null, _endP = null;
                ShareMethods.GetWallBeginAndEndPoint(_room, out _startP,out _endP);

                // Angle and marginFloor stay 0 unless both wall end points are found.
                _product.angle = 0;

                if (_startP != null && _endP != null)
                {
                    Vector2 startP = new Vector2((float)_startP.x, (float)_startP.y);
                    Vector2 endP = new Vector2((float)_endP.x, (float)_endP.y);
                    float _xyF = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startP, endP);
                    _product.angle = _xyF;
                    // marginFloor is houseHeight divided by 10, so a houseHeight of 2800 gives
                    // 280.
                    _product.marginFloor = ShareMethods.currentProgramData.houseHeight / 10d;
                }
                // Runs after angle and marginFloor are set, so BespreadGuiZaoNiWithAllWall
                // receives the product with its final wall values.
                ChangeProduct.Instance.BespreadGuiZaoNiWithAllWall(_room, _product);
                allWallGuiZaoNiChanPin.Add(_product);
            }
    
            _product.DeleteStatus = 0;
            _product.FlipStatus = "00";

            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall 3");
                // originalSize takes the first model's Length_Weight_Height.
                // CreateGuiZaoNiShangPin3DGobj later replaces it with a size derived from the
                // texture.
                _product.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                if (proDto.ModelList[0].ID != null)
                {
                    _product.ModelID = proDto.ModelList[0].ID + "";
                }
                if (proDto.ModelList[0].ModelMakeUPList[0].ID != null)
                {
                    _product.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID + "";
                }

            }
            // The product enters the program data before room assignment and before any box
            // exists.
            ShareMethods.currentProgramData.RoomProductDtoList.Add(_product);

            #region 房间加入当前产品guid链表

            // Assigns the product to the first room in list order that is not deleted and for
            // which TriangleInPolygonOuter returns false, adding its gUID to that room only once.
            // If no room matches, RoomDtoGuid keeps currentClickRoomGUID.
            for (int k = 0; k < ShareMethods.currentProgramData.RoomList.Count; k++)
            {
                RoomDto _checkRoom = ShareMethods.currentProgramData.RoomList[k];
                if (_checkRoom == null || _checkRoom.DeleteStatus == 1)
                {
                    continue;
                }

                Vector2 curProPoint = new Vector2(newPoint.x, newPoint.y);
                //判断点是否在房间内
                if (!ShareMethods.TriangleInPolygonOuter(_checkRoom.WallGUIDList, curProPoint))
                {
                    _product.RoomDtoGuid = _checkRoom.gUID;
                    if (!_checkRoom.RoomProductDtoGUIDList.Contains(_product.gUID))
                    {
                        _checkRoom.RoomProductDtoGUIDList.Add(_product.gUID);
                    }
                    break;
                }
            }

            #endregion
            productList.Add(_product);
        }
        // The boxes are made in a coroutine after all data is in place. The AddFurniture undo
        // entry is recorded right away, without waiting for the boxes.
        StartCoroutine(CreateGuiZaoNiProLoadingBox(productList, proDto));
        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddFurniture, null, null, null, null, null, null, null, null);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall end");
    }

    /// <summary>
    /// Creates a 2D and a 3D placeholder box for each product and registers both under the product
    /// gUID. After one frame, it asks DownloadManage once for the whole batch. _proDatas must not
    /// be empty because the first entry's gUID is passed on; CreateProductGZNDataWithAllWall only
    /// starts this coroutine after finding at least one target.
    /// </summary>
    public IEnumerator CreateGuiZaoNiProLoadingBox(List<RoomProductDto> _proDatas, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiProLoadingBox start");
        
        foreach (RoomProductDto _roomProduct in _proDatas)
        {
            #region 创建硅藻泥产品2D盒子
    
            // coordinate is 'x_y' in stored units. float.Parse throws if either part is missing or
            // not a number.
            float posX = float.Parse(_roomProduct.coordinate.Split('_')[0]);
            float posY = float.Parse(_roomProduct.coordinate.Split('_')[1]);
            GameObject _GObj2D = null;
            GameObject _GObj3d = null;

            Vector3 oldPos = Vector3.zero;
            // The 2D box is a copy of the ga2DBox template placed under houseParent, and its first
            // child is put on layer 20.
            _GObj2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            _GObj2D.transform.GetChild(0).gameObject.layer = 20;

            if (proDto.proSort == ProduceSortList.defaultShiPinID) //视频
            {
                _GObj2D.transform.localPosition = new Vector3(posX, posY, -7f);
            }

            _GObj2D.transform.localPosition = new Vector3(posX, posY, -6);
            _GObj2D.transform.eulerAngles = new Vector3(-90, -90f, -90);

            float _ScaleX = 0;
            float _ScaleY = 0;
            // Box size: a pinhua product uses its realSize, while other products use the first
            // model's Length and Weight truncated to whole numbers. Both are divided by
            // furnitureScale, so with furnitureScale 10 a Length of 1234 gives 123.
            if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_roomProduct) == true)
            {
                _ScaleX = float.Parse(_roomProduct.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                _ScaleY = float.Parse(_roomProduct.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
            }
            else
            {
                _ScaleX = (int)((proDto.ModelList[0].Length) / ShareMethods.furnitureScale);
                _ScaleY = (int)((proDto.ModelList[0].Weight) / ShareMethods.furnitureScale);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiProLoadingBox 1");
            // The box height is fixed at 5. The unit BoxCollider scales with the transform, so it
            // covers the whole box.
            _GObj2D.transform.localScale = new Vector3(_ScaleX, 5, _ScaleY);
            _GObj2D.name = _roomProduct.gUID;
            BoxCollider _boxCollider = _GObj2D.AddComponent<BoxCollider>();
            _boxCollider.size = new Vector3(1f, 1f, 1f);
    
            // Registered with the kind 'product', so DeleteLoadingBox handles a selected box
            // through its product case.
            if (!loadingBoxs.ContainsKey(_roomProduct.gUID))
            {
                loadingBoxs.Add(_roomProduct.gUID, "product");
            }

            #endregion
    
    
            #region 创建硅藻泥产品3D盒子
    
            Vector2 posxy = new Vector2(_GObj2D.transform.localPosition.x, _GObj2D.transform.localPosition.y);
            // The 3D box is placed from the 2D box's local x and y and the product's marginFloor.
            // fnStartLoadBoxIn3D returns it through the out parameter, and its scale is then reset
            // to 1.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, posxy, null, out _GObj3d, _GObj2D.name, (float)_roomProduct.marginFloor);
            _GObj3d.transform.localScale = new Vector3(1, 1, 1);
            BoxCollider _boxCollider3D = _GObj3d.AddComponent<BoxCollider>();
            _boxCollider3D.size = new Vector3(1f, 1f, 1f);
    
            #endregion
    
            // Keys are added only when absent, so a repeated gUID keeps its first box.
            if (!_2DLoadingBoxDic.ContainsKey(_roomProduct.gUID))
            {
                _2DLoadingBoxDic.Add(_roomProduct.gUID, _GObj2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_roomProduct.gUID))
            {
                _3DLoadingBoxDic.Add(_roomProduct.gUID, _GObj3d);
            }
    
            if (!waitingLoadDic.ContainsKey(_roomProduct.gUID))
            {
                waitingLoadDic.Add(_roomProduct.gUID, _roomProduct.productID);
            }
        }
        // Waits one frame after all boxes exist before starting the single download, whose end
        // goes to downloadAssetEnd. Only the first product's gUID is passed; the whole batch is
        // tracked by gUID in waitingLoadDic.
        yield return 0;
        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), null, _proDatas[0].gUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiProLoadingBox end");
    }

    #region  创建硅藻泥产品3DGobj

    /// <summary>
    /// 创建硅藻泥产品3DGobj
    /// </summary>
    public IEnumerator CreateGuiZaoNiShangPin3DGobj(Products proDto, string waitingGUID)
    {
        // Turns every entry of allWallGuiZaoNiChanPin whose productID matches proDto.ID into a 3D
        // object, one product per frame, and clears its placeholder. Entries for other products
        // stay in the list for their own call.
        ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj begin");
        // A snapshot of waitingLoadDic is taken at the start, while the loop removes entries from
        // the live dictionary.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        if (proDto != null)
        {
            double imgW = 1000, imgH = 1000;
            // The texture size returned here is converted to millimetres later to set
            // originalSize.
            CSencesController.Instance.fnGetTextureWidthHeight(proDto.ID, out imgW, out imgH);

            if (ShareMethods.is3D && proDto != null)
            {
                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
            }

            // Iterates over a copy because entries are removed from allWallGuiZaoNiChanPin inside
            // the loop, and the coroutine yields between products. Walking backward handles the
            // newest entries first.
            List<RoomProductDto> allWallGuiZaoNiChanPinTemp = new List<RoomProductDto>(allWallGuiZaoNiChanPin);

            for (int i = allWallGuiZaoNiChanPinTemp.Count - 1; i >= 0; i--)
            {
                RoomProductDto _roomProDto = allWallGuiZaoNiChanPinTemp[i];

                // Matching is by productID, so one finished download serves every wall product of
                // that product.
                if (_roomProDto.productID != proDto.ID)
                {
                    continue;
                }
                string _boxKey = _roomProDto.gUID;
                double gZNAngel = _roomProDto.angle;

                ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj _roomProDto!=null");

                // The product no longer counts as waiting. Its boxes are tinted green by
                // AfterDownloaded before the deleted check below.
                waitingLoadDic.Remove(_boxKey);

                GameObject _2DBox = null;

                if (_2DLoadingBoxDic.ContainsKey(_boxKey))
                {
                    _2DBox = _2DLoadingBoxDic[_boxKey];
                    _2DBox.AfterDownloaded();
                }
                GameObject _3DBox = null;
                if (_3DLoadingBoxDic.ContainsKey(_boxKey))
                {
                    _3DBox = _3DLoadingBoxDic[_boxKey];
                    _3DBox.AfterDownloaded();
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiShangPin3DGobj key = " + _boxKey);

                #region 顺序

                #region 设置饰品及硅藻泥座标及翻转等相关信息

                String cFilpStatus = _roomProDto.FlipStatus;

                #endregion

                #region 如果删除

                // A product deleted while its asset was loading gets no 3D object. Its boxes and
                // its loadingBoxs entry are removed instead.
                if (_roomProDto.DeleteStatus == 1)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj _roomProDto.DeleteStatus == 1");
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiShangPin3DGobj Destroy 111 key = " + _boxKey);
                    _2DLoadingBoxDic.Destroy(_boxKey);
                    _3DLoadingBoxDic.Destroy(_boxKey);
                    loadingBoxs.Destroy(_boxKey);
                }
                else
                {
                    #region 创建产品

                    ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj create ! isPinhua");
                    Vector3 _beddingPos = new Vector3(0, 0, 0);
                    String url = null;

                    if (proDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
                    {
                        url = proDto.ModelList[0].U3DFileUrl;
                    }

                    RoomWallDto _roomWall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                    // Builds the object from the GlobalObject.GuiZaoNiSuCai template. The root,
                    // its first child and Furniture_XNT are all put on layer 23 with the tag
                    // Furniture.
                    GameObject _3DGObj = Instantiate(GlobalObject.GuiZaoNiSuCai);
                    _3DGObj.layer = 23;
                    GameObject subObj = _3DGObj.transform.GetChild(0).gameObject;
                    GameObject xnt = subObj.transform.Find("Furniture_XNT").transform.gameObject;

                    _3DGObj.tag = "Furniture";
                    subObj.layer = 23;
                    subObj.tag = "Furniture";

                    xnt.layer = 23;
                    xnt.tag = "Furniture";

                    if (_3DGObj != null)
                    {
                        #region 创建产品

                        ShareMethods.ModificationObjCollider(subObj, proDto.isMiniVersion);

                        // FurnitureInfo3D ties the scene object back to its product gUID, its sort
                        // and the product data.
                        FurnitureInfo3D _furInfo3D = xnt.GetComponentInChildren<FurnitureInfo3D>();

                        if (_furInfo3D != null)
                        {
                            _furInfo3D.myType = 0;
                            _furInfo3D.myProGUID = _roomProDto.gUID;
                            _furInfo3D.myProSort = proDto.proSort;
                            _furInfo3D.furniture = _3DGObj;
                            _furInfo3D.dtoParms = proDto;
                            var proDataModel = _furInfo3D.GetMyProductDto();
                            int _texWidth = 1, _texHeight = 1;
                            // Converts the texture size with getTextureWidthAndHeightToMillimeter,
                            // passing 2800. originalSize is stored as width_1000_height, replacing
                            // the model size set when the product was created.
                            ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(null, (int)imgW, (int)imgH, 2800, out _texWidth, out _texHeight);
                            _roomProDto.originalSize = _texWidth + "_" + 1000 + "_" + _texHeight;

                            // Taken out of the shared list once it is being built, so a later call
                            // does not build it again.
                            allWallGuiZaoNiChanPin.Remove(_roomProDto);

                            string[] _oldSizeTemp = _roomProDto.originalSize.Split('_');
                            string[] _sizeTemp = _roomProDto.realSize.Split('_');

                            float oldLenthF = 0, oldWidthF = 0, oldHeightF = 0;
                            // A realSize with exactly three '_' parts sets the size; otherwise the
                            // texture size is used. Values are millimetres divided by 1000, so
                            // '3000_1000_2800' scales Furniture01 and Furniture_XNT to (3, 1,
                            // 2.8). A part that fails TryParse stays 0.
                            if (_sizeTemp.Length == 3)
                            {
                                float.TryParse(_sizeTemp[0], out oldLenthF);
                                float.TryParse(_sizeTemp[1], out oldWidthF);
                                float.TryParse(_sizeTemp[2], out oldHeightF);
                            }
                            else
                            {
                                oldLenthF = _texWidth;
                                oldWidthF = 1000;
                                oldHeightF = _texHeight;
                            }

                            float lenthF = oldLenthF / 1000f;
                            float widthF = oldWidthF / 1000f;
                            float heightF = oldHeightF / 1000f;
                            GameObject _goFurni = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture01");
                            _goFurni.transform.localScale = new Vector3(lenthF, widthF, heightF);

                            GameObject _goXNT = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture_XNT");
                            _goXNT.transform.localScale = new Vector3(lenthF, widthF, heightF);
                            _3DGObj.transform.localScale = new Vector3(1f, 1f, 1f);

                            // parentWall is set only when wallGUID is longer than five characters
                            // and the wall data exists.
                            if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5 && _roomWall != null)
                            {
                                _furInfo3D.parentWall = ShareMethods.GetWallGObj(_roomWall);
                            }
                        }

                        // The '_3D' suffix is what DeleteLoadingBox strips to get back to the
                        // gUID.
                        _3DGObj.name = _roomProDto.gUID + "_3D";

                        #region 初始化底图位置角度

                        yield return 0;
                        float posxFloat = 0, posyFloat = 0;
                        // The stored coordinate divided by exceptNum gives the scene x and z, and
                        // marginFloor divided by exceptNum gives the height. With exceptNum 100,
                        // '150_225' puts the object at x 1.5, z 2.25.
                        float.TryParse(_roomProDto.coordinate.Split('_')[0], out posxFloat);
                        float.TryParse(_roomProDto.coordinate.Split('_')[1], out posyFloat);

                        float posX = posxFloat / ShareMethods.exceptNum;//x 
                        float posY = posyFloat / ShareMethods.exceptNum;//z

                        _3DGObj.transform.localPosition = new Vector3(posX, 0, posY);
                        _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                        // Translate moves the object 0.005 along its own forward axis, and the
                        // coordinate saved next includes that offset.
                        _3DGObj.transform.Translate(Vector3.forward * 0.005f);

                        #region 记录大硅藻泥的当前坐标位置

                        // Writes the position back in stored units, so the product data matches
                        // where the object now stands.
                        _roomProDto.coordinate = _3DGObj.transform.localPosition.x * ShareMethods.exceptNum + "_" + _3DGObj.transform.localPosition.z * ShareMethods.exceptNum;

                        #endregion

                        #endregion

                        Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, false);

                        if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
                        {
                            double tempAngel = _roomProDto.GuiZaoNiAngel;
                            _3DGObj.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                        }
                        
                        // The object has had no parent until this point. Assigning
                        // transform.parent keeps its world position, and its local position is
                        // recomputed relative to furniturePanel.
                        _3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

                        // Only the defaultGuiZaoNiChanPin sort renames Furniture01 to
                        // FurnitureDefault and gets its wall mesh and sub-textures built. The wall
                        // is looked up again for this.
                        if (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            GameObject _oldFur = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture01");
                            _oldFur.name = "FurnitureDefault";

                            _roomWall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
                            ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(_roomWall, _roomProDto, _3DGObj, false);

                            //记录初始化子贴图信息
                            EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinSubTex(proDto, _roomProDto);
                            EditSculptureFurredCeiling.Instance.create3DGObjSubTex(_roomProDto, _3DGObj, true);
                        }

                        // The texture download runs as its own coroutine. Only the 3D box and the
                        // loadingBoxs entry are removed here; the green 2D box stays in
                        // _2DLoadingBoxDic.
                        StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
                        ShareMethods.shareMethods.AddLogStrMessage("CreateGuiZaoNiShangPin3DGobj Destroy 222 key = " + _boxKey);
                        _3DLoadingBoxDic.Destroy(_boxKey);
                        loadingBoxs.Destroy(_boxKey);
                        #endregion
                    }

                    ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(_roomProDto.wallGUID);
                    #endregion
                }

                #endregion

                #endregion

                // Waits one frame between products. checkPointWallProList loses the gUID once the
                // product is handled, whether it was deleted or built.
                yield return 0;

                if (checkPointWallProList.Contains(_roomProDto.gUID))
                {
                    checkPointWallProList.Remove(_roomProDto.gUID);
                }
            }
        }

        yield return 0;
        waitingLoadCopy = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductGobj end");
        // CheckZuHeBtnShowOrHidden runs once, after all matching products are handled.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    void createGuiZaoNiZaoXingQiangOrDiaoDing(Products proDto, RoomProductDto _croomProDto, GameObject _3DGObj)
    {
        // Marks the model load status complete first. Then each child of the object's first child
        // is reset to the Diffuse shader without a texture: Furniture01 turns white and every
        // other child takes defGuiZaoNiColor. Finally create3DGObjSubTex is called with false.
        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiZaoXingQiangOrDiaoDing start");

        if (_3DGObj.transform.childCount > 0)
        {
            GameObject _mainChildFur = _3DGObj.transform.GetChild(0).gameObject;
            if (_mainChildFur != null)
            {
                for (int i = 0, j = _mainChildFur.transform.childCount; i < j; i++)
                {
                    if (_mainChildFur != null && _mainChildFur.transform.GetChild(i) != null)
                    {
                        GameObject go = _mainChildFur.transform.GetChild(i).gameObject;
                        // Reading Renderer.material gives this renderer its own material instance,
                        // so the changes do not reach other objects sharing the original. A child
                        // without a Renderer throws here.
                        go.GetComponent<Renderer>().material.mainTexture = null;
                        go.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

                        //默认
                        if (go.name == "Furniture01")
                        {
                            go.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
                        }
                        //子块
                        else
                        {
                            go.GetComponent<Renderer>().material.color = EditSculptureFurredCeiling.Instance.defGuiZaoNiColor;
                        }
                    }
                }
            }
        }

        EditSculptureFurredCeiling.Instance.create3DGObjSubTex(_croomProDto, _3DGObj, false);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createGuiZaoNiZaoXingQiangOrDiaoDing end");
    }

    #endregion
}

/// <summary>
/// Helpers for the box dictionaries. Each one checks for the key first, so a missing key does
/// nothing.
/// </summary>
public static class DownloadBoxExtensions
{
    /// <summary>
    /// Tints the box stored under key green, but only when both the entry and its object exist.
    /// </summary>
    public static void AfterDownload(this Dictionary<string, GameObject> dict, string key)
    {
        if (dict.Keys.Contains(key))
        {
            var gameObject = dict[key];
            if (gameObject != null)
            {
                gameObject.AfterDownloaded();
            }
        }
    }

    /// <summary>
    /// Removes the entry for key when present. The string dictionaries hold no objects to destroy.
    /// </summary>
    public static void Destroy(this Dictionary<string, string> dict, string key)
    {
        if (dict.Keys.Contains(key))
        {
            dict.Remove(key);
        }
    }

    /// <summary>
    /// Destroys the stored object, which Unity removes at the end of the frame, and then removes
    /// the entry. The entry is removed even when the stored object is already null.
    /// </summary>
    public static void Destroy(this Dictionary<string, GameObject> dict, string key)
    {
        if (dict.Keys.Contains(key))
        {
            var gameObject = dict[key];
            if (gameObject != null)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            dict.Remove(key);
        }
    }

    /// <summary>
    /// Tints a box green once its asset is done. Accessing material gives the box its own material
    /// copy. Objects without a Renderer are left alone.
    /// </summary>
    public static void AfterDownloaded(this GameObject gameObject)
    {
        if (gameObject != null)
        {
            var renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null)
            {
                renderer.material.color = Color.green;
            }
        }
    }
}
