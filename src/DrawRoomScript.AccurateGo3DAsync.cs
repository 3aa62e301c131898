/*
 * Switches the editor from the 2D floor plan into the 3D view as a coroutine, then builds the 3D
 * scene. A top-level call (isRelationRoom false) first tears down the 2D drawing state, swaps the
 * cameras and hands touch input from this object to the 3D house object. It then creates walls,
 * floor and ceiling, either for one room or, when currentRoom is null, for every room in the
 * drawing engine's result. For a single room it reassigns products to rooms and creates furniture
 * loading boxes, doors, windows, holes, custom images and trim lines. For provider type 1 outside
 * HomeMode, it restarts itself with isRelationRoom true for rooms joined through exhaust-fan
 * attachments. Nested runs share Go3DIsCreateDoorWin, dontRenderRoom, willDownloadedShiPin,
 * loadScene and isNewAndProgram.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;

public partial class DrawRoomScript : MonoBehaviour {

    #region 从2D进入3D

    //  从2D进入3D 结尾写分割线
    private IEnumerator AccurateDrawGo3DByAsynchronous(GaiaRoom currentRoom, bool isRelationRoom)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous");       //2020-12-12           
        // Only the top-level call performs the view switch; relation-room runs started near the
        // end reuse the 3D setup that is already in place.
        if (isRelationRoom == false)
        {
            AccurateDrawCreateGObj.current.clearCurMarkData();
            AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
            AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
            //标记切换模式

            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            CSencesController.Instance.fnUserClickMapGoto3D();

            GlobalObject.camera3D.gameObject.SetActive(true);
            //关闭2D 窗口  打开3D窗口
            CHouse2D_API.close2DScript();
            ShareMethods.open3DScript();
            ShareMethods.is3D = true;

            EndDrawRoom();
            EndRectDrawRoom();

            RemoveFollowMouseGObjAndLine();
            
            // The 2D camera is redirected into an offscreen texture and disabled, while clearing
            // the 3D camera's targetTexture makes it render to the screen.
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;

            GlobalObject.cameraRoam.SetActive(true);

            GlobalObject.camera3D.targetTexture = null;

            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);

            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;

            // The 2D editor's undo history is dropped on leaving 2D; the drawing engine's own undo
            // and redo stacks are cleared separately near the end of the method.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

            CHouse3D.cHouse3D.CancelDragEnabled_True();                      //解决3D界面内有时候移动不了问题

            ShareMethods.Goto3DSetHouseCenterPoint(null);

            CHouse3D.cHouse3D.RefulshWall(false);

            // Emptied only on a top-level entry, so relation-room runs add to the same dictionary
            // of decorations that still need their height refreshed.
            ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 22222");    //2020-12-12

        // The recognizers on this object, used for 2D editing, are disabled and those on the
        // CHouse3D object are enabled, so gestures go to the 3D scene. This runs on relation-room
        // calls too.
        foreach (DragRecognizer _drag in gameObject.GetComponents<DragRecognizer>())
        {
            _drag.enabled = false;
        }
        foreach (TapRecognizer _tap in gameObject.GetComponents<TapRecognizer>())
        {
            _tap.enabled = false;
        }
        foreach (LongPressRecognizer _longPress in gameObject.GetComponents<LongPressRecognizer>())
        {
            _longPress.enabled = false;
        }
        // This object must carry a PinchRecognizer, otherwise this line throws and the coroutine
        // stops before any geometry is built.
        gameObject.GetComponent<PinchRecognizer>().enabled = false;

        GameObject cHouse3DGObj = cHouse3D.gameObject;
        foreach (TapRecognizer _tap in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            _tap.enabled = true;
            // Sets the longest gap, in seconds, between taps that still count as one multi-tap
            // gesture on the 3D object.
            _tap.MaxDelayBetweenTaps = 0.3f;
        }
        foreach (DragRecognizer _drag in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            _drag.enabled = true;
        }
        foreach (LongPressRecognizer _longPress in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            _longPress.enabled = true;
        }
        foreach (PinchRecognizer _pinch in cHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            _pinch.enabled = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 33333");
        // Pauses until the next frame before any geometry is built.
        yield return 0;

        // Collects only walls that had no 3D object before Create3DWall ran, because GetWall3DGObj
        // is read first. These new walls get their textures reapplied later, and walls that
        // already existed keep theirs.
        List<RoomWallDto> setTexWall = new List<RoomWallDto>();
        if (currentRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 创建3d地板和墙面");
            if (isRelationRoom == false)
            {
                // Only the user's chosen room becomes the current clicked room; relation rooms
                // must not replace it.
                ShareMethods.currentClickRoomGUID = currentRoom.GUID;
            }
            foreach (var _wal in currentRoom.GetWalls())
            {
                RoomWallDto _roomWallDto = ShareMethods.GetWallDataByGUID(_wal.GUID);

                if (_roomWallDto != null)
                {
                    GameObject wallobj = ShareMethods.GetWall3DGObj(_roomWallDto);
                    AccurateDrawCreateGObj.current.Create3DWall(_wal);
                    if (wallobj == null)
                    {
                        setTexWall.Add(_roomWallDto);
                    }
                }
            }
            // isDiBan starts true and turns false only when the room has a floor texture whose
            // product sorts under defaultDiZhuanID. An empty or null floorTextureID keeps it true.
            // The flag decides how Create3DCeilAndFloor builds the floor.
            bool isDiBan = true;
            RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);
            if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
            {
                Products product = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                if (product.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    isDiBan = false;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 5");
            AccurateDrawCreateGObj.current.Create3DCeilAndFloor(currentRoom, isDiBan);
            // Waits for the end of the frame after the floor and ceiling meshes are created, then
            // waits for the texture coroutine to finish before ceiling partitions are refreshed on
            // top of it.
            yield return new WaitForEndOfFrame();
            yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));
            if (_room.CeilingPartitionList != null)
            {
                foreach (CeilingPartitionDto _partition in _room.CeilingPartitionList)
                {
                    DrawCeilingPartition.current.RefreshCeilingPartitionMesh(_partition);
                }
                // The ceiling open-draw state is turned off only when at least one partition
                // exists; an empty list leaves it unchanged.
                if (_room.CeilingPartitionList.Count > 0)
                {
                    DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 6");
            // With no room selected, the same wall, floor and ceiling steps repeat for every room
            // of the drawing engine's result. Each room waits on two yields, so loading spans more
            // frames as the room count grows.
            foreach (var _gRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                foreach (var _wal in _gRoom.GetWalls())
                {
                    RoomWallDto _roomWallDto = ShareMethods.GetWallDataByGUID(_wal.GUID);

                    if (_roomWallDto != null)
                    {
                        GameObject wallobj = ShareMethods.GetWall3DGObj(_roomWallDto);
                        AccurateDrawCreateGObj.current.Create3DWall(_wal);
                        if (wallobj == null)
                        {
                            setTexWall.Add(_roomWallDto);
                        }
                    }
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous 7");

                bool isDiBan = true;
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(_gRoom.GUID);
                if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                {
                    Products product = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                    if (product.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        isDiBan = false;
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous Create3DCeilAndFloor");
                AccurateDrawCreateGObj.current.Create3DCeilAndFloor(_gRoom, isDiBan);
                yield return new WaitForEndOfFrame();
                yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));
                if (_room.CeilingPartitionList != null)
                {
                    foreach (CeilingPartitionDto _partition in _room.CeilingPartitionList)
                    {
                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(_partition);
                    }
                    if (_room.CeilingPartitionList.Count > 0)
                    {
                        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 9");

        // Provider type 2 always frames the whole program outline (PointList), even for relation
        // rooms. Otherwise only a top-level call frames the selected room. In both cases 2800 is
        // passed as the second argument.
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
        }
        else if (isRelationRoom == false)
        {
            // Converts the room outline into RoomPointDto. The engine point's X becomes x and its
            // Z becomes y, so the outline lies in the horizontal plane. Null points are skipped.
            // If currentRoom is null, an empty list is still passed to the camera.
            List<RoomPointDto> pointList = new List<RoomPointDto>();

            if (currentRoom != null && currentRoom.GetPoints() != null && currentRoom.GetPoints().Count > 0)
            {
                for (int i = 0; i < currentRoom.GetPoints().Count; i++)
                {
                    GaiaPoint _point1 = currentRoom.GetPoints()[i];
                    if (_point1 != null)
                    {
                        RoomPointDto _p1 = new RoomPointDto();
                        _p1.gUID = _point1.GUID;
                        _p1.x = _point1.X;
                        _p1.y = _point1.Z;
                        pointList.Add(_p1);
                    }
                }
            }
            drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(pointList, 2800);
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
        //依据房间数据，重新给墙上贴材质   (实测材质不用重新粘贴)     2019-07-16 实测要重新粘贴材质
        yield return StartCoroutine(SetAllWallTexture(setTexWall));


        ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");
        // Marks are created for currentRoom, which is null in the all-rooms case. Double-face
        // attachments are created here only for provider type 2.
        AccurateDrawCreateGObj.current.createFloorMark3DGobjByRoom(currentRoom);

        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(currentRoom, true);

        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            AccurateDrawCreateGObj.current.createDoubleFaceAttachment3DGobjByRoom(currentRoom);
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 创建所有房间的地标");

        // Stays null when no room is selected. This also keeps the exhaust-fan relation step at
        // the end from running.
        RoomDto _currentRoomDto = null;
        if (currentRoom != null)
        {

            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 如果是单个房间,创建房间中的家具等物体.");
            _currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);

            //初始化组数据中的房间和产品
            foreach (HouseGroupProduct _dto in ShareMethods.currentProgramData.groupProductList)
            {
                // Skips group entries without a room link. RoomDtoGUID is then tested with a
                // substring Contains, so a list-like string such as "a,b" matches room "b".
                if(_dto == null || _dto.RoomDtoGUID == null)
                {
                    continue;
                }                
                // For a group linked to this room, each comma-separated product GUID is added once
                // to the room's product list and gets this room as its RoomDtoGuid. For example,
                // Products "p1,p2" registers both p1 and p2.
                if (_dto.RoomDtoGUID.Contains(_currentRoomDto.gUID))
                {
                    if (_dto.Products != null && _dto.Products.Split(',').Length > 0)
                    {
                        string[] _productList = _dto.Products.Split(',');

                        foreach (string _s in _productList)
                        {
                            if (_currentRoomDto.RoomProductDtoGUIDList.Contains(_s) == false)
                            {
                                _currentRoomDto.RoomProductDtoGUIDList.Add(_s);
                            }

                            RoomProductDto _product = ShareMethods.GetProductDataByGUID(_s);
                            if (_product != null)
                            {
                                _product.RoomDtoGuid = _currentRoomDto.gUID;
                            }
                        }
                    }
                }
            }

            // Group nodes are brought up to date and awaited before any individual product is
            // placed.
            yield return StartCoroutine(setGroupLevel3D(false));

            //一个一个创建家具
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 刷新及创建3d组的节点");
            // Decides membership product by product; null products and those with DeleteStatus 1
            // are skipped.
            foreach (RoomProductDto _product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_product == null || _product.DeleteStatus == 1)
                {
                    continue;
                }

                bool isInCurrentRoom = false;
                // A product belongs to this room if its RoomDtoGuid contains the room GUID. A
                // wall-hung product also belongs if its wallGUID is longer than 5 characters and
                // the part before the first '_' is one of the room's walls. For example,
                // "w123_left" is checked as "w123".
                if (_product.RoomDtoGuid != null && _product.RoomDtoGuid.Contains(_currentRoomDto.gUID))
                {
                    isInCurrentRoom = true;
                }
                else if (_product.wallGUID != null && _product.wallGUID.Length > 5)          //墙挂类
                {
                    string _wallGuid = _product.wallGUID.Split('_')[0];
                    if (_currentRoomDto.WallGUIDList.Contains(_wallGuid))
                    {
                        isInCurrentRoom = true;
                    }
                }

                if (isInCurrentRoom == true)
                {
                    if (_currentRoomDto.RoomProductDtoGUIDList.Contains(_product.gUID) == false)
                    {
                        _currentRoomDto.RoomProductDtoGUIDList.Add(_product.gUID);
                    }
                    //检查家具是否已经创建成功在3D中
                    GameObject _pro3Dobj = ShareMethods.GetProductGObj(_product.gUID);
                    // For an existing 3D product outside any level-2 group, the parent is swapped
                    // temporarily to houseAnchor. Unity keeps the world position on reparenting,
                    // so localPosition is then measured relative to houseAnchor. The original
                    // parent is restored before the point is tested.
                    if (_pro3Dobj != null)                  //如果是大家具，有错的家具
                    {
                        HouseGroupProduct _curIn2Group = null;
                        HouseGroupProduct _curIn1Group = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_product.gUID, out _curIn2Group, out _curIn1Group);
                        if (_curIn2Group == null)
                        {
                            GameObject _curParentObj = _pro3Dobj.transform.parent.gameObject;
                            _pro3Dobj.transform.parent = GlobalObject.houseAnchor.transform;

                            Vector2 _point = new Vector2(_pro3Dobj.transform.localPosition.x, _pro3Dobj.transform.localPosition.y);

                            _pro3Dobj.transform.parent = _curParentObj.transform;
                            // TriangleInPolygonOuter returning true means the point is outside
                            // this room. The product is then given to the first other non-deleted
                            // room whose polygon contains it, moved between the two rooms' product
                            // lists, and the loop breaks.
                            if (ShareMethods.TriangleInPolygonOuter(_currentRoomDto.WallGUIDList, _point))      //如果判断错误，则重新计算家具所在房间
                            {
                                foreach (RoomDto _roomDto in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (_roomDto == null || _roomDto.DeleteStatus == 1 || _roomDto.gUID == _currentRoomDto.gUID)
                                    {
                                        continue;
                                    }
                                    if (ShareMethods.TriangleInPolygonOuter(_roomDto.WallGUIDList, _point) == false)
                                    {
                                        _product.RoomDtoGuid = _roomDto.gUID;
                                        if (_roomDto.RoomProductDtoGUIDList.Contains(_product.gUID) == false)
                                        {
                                            _roomDto.RoomProductDtoGUIDList.Add(_product.gUID);
                                        }
                                        if (_currentRoomDto.RoomProductDtoGUIDList.Contains(_product.gUID))
                                        {
                                            _currentRoomDto.RoomProductDtoGUIDList.Remove(_product.gUID);
                                        }
                                        break;
                                    }
                                }
                                // Whether or not another room matched, the product is not created
                                // as part of this room.
                                continue;           //同时当前家具，用下个房间来加载
                            }
                        }
                    }

                    // Products that are not PinHua are marked as used by their productID.
                    if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(_product) == false)
                    {
                        ShareMethods.shareMethods.addProToUsed(_product.productID);
                    }

                    // If the product already exists and belongs to a level-2 group, the group node
                    // is created if missing and the product is reparented under it. The scale is
                    // saved first because reparenting changes localScale to keep the world scale.
                    if (ShareMethods.GetProduct3DGObj(_product.gUID) != null)             //如果家具已经存在
                    {
                        GameObject _pro3D = ShareMethods.GetProduct3DGObj(_product.gUID);

                        HouseGroupProduct _curIn2Group = null;
                        HouseGroupProduct _curIn1Group = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_product.gUID, out _curIn2Group, out _curIn1Group);
                        if (_curIn2Group != null)
                        {
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(_curIn2Group.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(_curIn2Group);
                            }

                            Vector3 _sca = _pro3D.transform.localScale;
                            GameObject _curNodeParent = ShareMethods.shareMethods.getGroupNodeObjIn3D(_curIn2Group.GUID);
                            _pro3D.transform.parent = _curNodeParent.transform;

                            string[] _arr = _product.coordinate.Split('_');
                            // The coordinate is stored as "x_z". For example, "1200_800" with
                            // marginFloor m gives the local position (1200/exceptNum, m/exceptNum,
                            // 800/exceptNum). The mirror flip is then reapplied to the moved
                            // object.
                            _pro3D.transform.localPosition = new Vector3(float.Parse(_arr[0]) / ShareMethods.exceptNum, _product.marginFloor / ShareMethods.exceptNum, float.Parse(_arr[1]) / ShareMethods.exceptNum);
                            _pro3D.transform.localScale = _sca;
                            ChangeProduct.Instance.MirrorOverturn(_product.FlipStatus, _pro3D, true, false);

                        }
                    }
                    else
                    {
                        // A product with no 3D object yet has its catalogue entry adjusted to the
                        // saved model and makeup before a loading box is created for it.
                        Products product = CSencesController.Instance.fnGetProducts(_product.productID);

                        if (product.ModelList.Count > 0)
                        {
                            // When a saved ModelID other than "0" differs from the first model,
                            // that model replaces ModelList[0] on the returned Products object.
                            if (product.ModelList[0].ID != _product.ModelID && _product.ModelID != "0")
                            {
                                ProductModels _model = CSencesController.Instance.fnGetProductModels(_product.ModelID);
                                bool isModelMakeUpListAdd = true;
                                // If no makeup is saved and the model has makeups, MakeupID takes
                                // the first makeup's ID and the list is kept. For example,
                                // MakeupID "0" with makeups [t1, t2] becomes "t1".
                                if (_product.MakeupID == null || _product.MakeupID == "0")
                                {
                                    if (_model.ModelMakeUPList.Count > 0)
                                    {
                                        isModelMakeUpListAdd = false;
                                        _product.MakeupID = _model.ModelMakeUPList[0].ID;
                                    }
                                }
                                // In every other case, the makeup list is replaced by the single
                                // entry that fnGetProductModelTextures returns for the saved
                                // MakeupID.
                                if (isModelMakeUpListAdd)
                                {
                                    _model.ModelMakeUPList = new List<ProductModelTextures>();
                                    _model.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(_product.MakeupID));
                                }
                                product.ModelList[0] = _model;
                            }
                            else if (product.ModelList[0].ModelMakeUPList.Count > 0 && product.ModelList[0].ModelMakeUPList[0].ID != _product.MakeupID && _product.MakeupID != "0")            //如果旧数据,有个模型id没有材质数据
                            {
                                product.ModelList[0].ModelMakeUPList.Clear();
                                product.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(_product.MakeupID));
                            }
                        }

                        // Decoration products are recorded once per GUID, so their height can be
                        // refreshed after the room has loaded.
                        if (product.proSort == ProduceSortList.defaultShiPinID && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(_product.gUID))
                        {
                            ShareMethods.shareMethods.willDownloadedShiPin.Add(_product.gUID, product);
                        }

                        // Only a loading box is created here; nothing waits for the model to
                        // finish.
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(_product, product);
                    }

                }
            }

            // All wall data of the current room; each wall's openings, custom images and trim are
            // processed in turn.
            List<RoomWallDto> cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(_currentRoomDto);


            ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
            if (cAllWalls != null)
            {
                for (int i = 0; i < cAllWalls.Count; i++)
                {
                    if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                    {
                        for (int doorIndex = 0; doorIndex < cAllWalls[i].WallDoorList.Count; doorIndex++)
                        {
                            RoomWallDoorDto _DoorDto = cAllWalls[i].WallDoorList[doorIndex];
                            if (_DoorDto == null || _DoorDto.DeleteStatus == 1)
                            {
                                continue;
                            }
                            // Go3DIsCreateDoorWin is shared and is not cleared in this method.
                            // Each door, window or hole GUID is therefore handled at most once,
                            // even when two rooms share a wall or relation-room runs repeat the
                            // work.
                            if (Go3DIsCreateDoorWin.Contains(_DoorDto.gUID))
                            {
                                continue;
                            }
                            Go3DIsCreateDoorWin.Add(_DoorDto.gUID);

                            // isGaiaDefault openings are drawing-engine double-face attachments,
                            // created directly when no object named "<GUID>_3D" exists. Other
                            // openings are catalogue products.
                            if (_DoorDto.isGaiaDefault == true)     //如果是teshu mao
                            {
                                DoubleFaceAttachment _teshu = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_DoorDto.gUID);
                                if (_teshu != null && GameObject.Find(_teshu.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_teshu);
                                }
                            }
                            else
                            {
                                if (GameObject.Find(_DoorDto.gUID + "_3D") == null)
                                {
                                    ShareMethods.shareMethods.addProToUsed(_DoorDto.doorProductID);
                                    Products _pDoor = CSencesController.Instance.fnGetProducts(_DoorDto.doorProductID);
                                    // The door coroutine is started but not awaited, so doors
                                    // download alongside the rest of this method.
                                    StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(_DoorDto, null, _pDoor));
                                }
                            }

                        }
                    }

                    if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                    {
                        for (int windowIndex = 0; windowIndex < cAllWalls[i].WallWindowList.Count; windowIndex++)
                        {
                            RoomWallWindowDto _WindowDto = cAllWalls[i].WallWindowList[windowIndex];
                            if (_WindowDto == null || _WindowDto.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (Go3DIsCreateDoorWin.Contains(_WindowDto.gUID))
                            {
                                continue;
                            }
                            Go3DIsCreateDoorWin.Add(_WindowDto.gUID);

                            if (_WindowDto.isGaiaDefault == true)     //如果是teshu mao
                            {
                                DoubleFaceAttachment _teshu = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_WindowDto.gUID);
                                if (_teshu != null && GameObject.Find(_teshu.GUID + "_3D") == null)
                                {
                                    // For bay windows, existence is checked by the "_3D1" suffix
                                    // instead of "_3D".
                                    if (_teshu.Type == GaiaDrawingEnginee.Attachment.AttachmentType.bayWindow)
                                    {
                                        if (GameObject.Find(_teshu.GUID + "_3D1") == null)
                                        {
                                            GameObject go1 = GameObject.Find(_teshu.GUID + "_3D1");
                                            GameObject go2 = GameObject.Find(_teshu.GUID + "_3D2");
                                            GameObject go3 = GameObject.Find(_teshu.GUID + "_3D3");
                                            DestroyImmediate(go1);
                                            DestroyImmediate(go2);
                                            DestroyImmediate(go3);
                                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_teshu);
                                        }
                                    }
                                    else
                                    {
                                        AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_teshu);
                                    }
                                }
                            }
                            else
                            {
                                // Non-default windows go through CreateDoorWinBoxIn3D with a null
                                // door argument, which selects the window path.
                                ShareMethods.shareMethods.addProToUsed(_WindowDto.doorProductID);
                                Products _pDoor = CSencesController.Instance.fnGetProducts(_WindowDto.doorProductID);
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, _WindowDto, _pDoor));
                            }

                        }
                    }

                    if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                    {
                        for (int holeIndex = 0; holeIndex < cAllWalls[i].WallHoleList.Count; holeIndex++)
                        {
                            RoomWallHoleDto _HoleDto = cAllWalls[i].WallHoleList[holeIndex];
                            if (_HoleDto == null || _HoleDto.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (Go3DIsCreateDoorWin.Contains(_HoleDto.gUID))
                            {
                                continue;
                            }
                            Go3DIsCreateDoorWin.Add(_HoleDto.gUID);

                            if (_HoleDto.isGaiaDefault == true)     //如果是teshu mao
                            {
                                DoubleFaceAttachment _teshu = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_HoleDto.gUID);
                                if (_teshu != null && GameObject.Find(_teshu.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_teshu);
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.addProToUsed(_HoleDto.doorProductID);
                                Products _pDoor = CSencesController.Instance.fnGetProducts(_HoleDto.doorProductID);
                                // Non-default holes use their own loading-box coroutine, which is
                                // also started without being awaited.
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(_HoleDto, _pDoor));
                            }

                        }
                    }

                    //创建自定义图片
                    foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        // Custom images with State 1 are skipped. Those attached to exactly this
                        // wall, with a GUID longer than 5 characters, are created one at a time,
                        // each awaited.
                        if (customImage.State == 1)
                        {
                            continue;
                        }
                        if (customImage.WallGUID == cAllWalls[i].gUID && customImage.gUID != null && customImage.gUID.Length > 5)
                        {
                            yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
                        }
                    }

                    // Refreshes this wall's trim after its openings and images have been queued.
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
                }
            }

            //创建所有房间的自定义图片 到3D场景中            
            ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
            foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImage.State == 1)
                {
                    continue;
                }
                // A second pass over all custom images matches those whose WallGUID contains the
                // room GUID as a substring, rather than equals a wall GUID.
                if (customImage.WallGUID.Contains(_currentRoomDto.gUID))
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
                }
            }


            //创建背打线 在方向灯的下面
            ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
            // Trim lines are created only after every wall of the room has been processed.
            createCurrentRoomBoDaXian(_currentRoomDto, true);

            isLoadHouseFromData = false;

            // Every decoration collected in willDownloadedShiPin, including entries from earlier
            // runs that were not cleared, has its height or bedding set again.
            if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
                foreach (string _guid in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[_guid], _guid);
                }
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
            }
        }


        // Clears the engine's undo and redo stacks so edits made in 2D cannot be undone from the
        // 3D view.
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous GO3D完成");

        // Relation rooms are loaded only for provider type 1, on a top-level call with a selected
        // room, outside HomeMode. Relation runs never reach this block, so nesting stops one level
        // deep.
        if (ShareMethods.currentProgramData.ProviderType == 1 && isRelationRoom == false && _currentRoomDto != null && AppCurrentMode != AppMode.HomeMode)
        {

            // Only exhaust-fan attachments are followed. A room on the face or back wall other
            // than the current room is added once to dontRenderRoom and loaded by a new, unawaited
            // run with isRelationRoom true.
            List<DoubleFaceAttachment> allWallMark = currentRoom.getCurRoomAllDoubleFaceAttachment();
            foreach (DoubleFaceAttachment _doubleFace in allWallMark)
            {
                if (_doubleFace.Type != GaiaDrawingEnginee.Attachment.AttachmentType.exhaustFan)
                {
                    continue;
                }

                if (_doubleFace.faceWall != null && _doubleFace.faceWall.Room != null)
                {
                    RoomDto _roomdto1 = ShareMethods.GetRoomDtoDataByGUID(_doubleFace.faceWall.Room.GUID);
                    if(_roomdto1 != null && _roomdto1.gUID != currentRoom.GUID)
                    {
                        if (!dontRenderRoom.Contains(_roomdto1))
                        {
                            dontRenderRoom.Add(_roomdto1);
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous _doubleFace.faceWall.Room = "+ _doubleFace.faceWall.Room);
                        StartCoroutine(AccurateDrawGo3DByAsynchronous(_doubleFace.faceWall.Room, true));
                    }
                }
                if (_doubleFace.backWall != null && _doubleFace.backWall.Room != null)
                {
                    RoomDto _roomdto2 = ShareMethods.GetRoomDtoDataByGUID(_doubleFace.backWall.Room.GUID);
                    if (_roomdto2 != null && _roomdto2.gUID != currentRoom.GUID)
                    {
                        if (!dontRenderRoom.Contains(_roomdto2))
                        {
                            dontRenderRoom.Add(_roomdto2);
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous _doubleFace.backWall.Room = " + _doubleFace.backWall.Room);
                        StartCoroutine(AccurateDrawGo3DByAsynchronous(_doubleFace.backWall.Room, true));
                    }
                }
            }
        }
        // Every run, including each relation-room run, sets these flags when it finishes.
        loadScene = true;
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;

        // Called after dontRenderRoom has been filled for this run.
        drawRoomScript.setDontRenderRoom(true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous 进入3D完成");
    }

    #endregion
}
