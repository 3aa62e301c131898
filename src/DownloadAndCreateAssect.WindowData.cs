/*
 * Places a window product on a wall, or swaps an existing window for it, and then starts building
 * the placeholder boxes that stand in while the model downloads. CreateWinData checks the hit
 * object against the placement rules for the current basicsProviderType and reports acceptance or
 * rejection through fnDragProDontAdd. It then either reuses the RoomWallWindowDto of the window
 * that was hit or builds a new one positioned along the wall, and records an undo step. It
 * finishes in CreateWinLoadingBox (3D) or CreateDoorWinLoadingBoxIn2D (2D). CreateWinLoadingBox
 * registers the 2D and 3D boxes and the DTO in shared dictionaries keyed by the window gUID before
 * it asks DownloadManage for the asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

public partial class DownloadAndCreateAssect : MonoBehaviour {
    /// <summary>
    /// Validates the drop target, resolves or creates the window DTO, and starts box creation.
    /// Every rejected target calls fnDragProDontAdd(true) before it returns, and every accepted
    /// target calls it with false. The replacement path returns silently when no matching DTO is
    /// found, so the flag has already been set to false.
    /// </summary>
    private void CreateWinData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint) //创建窗户
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData start");
        FurnitureInfo3D fInfo = null;
        if (curHitObj == null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 1");
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // With provider type 2, the drop is accepted only on a window-tagged object or on
        // furniture whose myProSort is one of the three window-like sorts. Any other type accepts
        // only room walls or the two default window tags.
        if (ShareMethods.currentProgramData.basicsProviderType == 2) //要在门或家具上
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 2");
            if (curHitObj.CompareTag("Furniture")) {
                fInfo = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
            }
            if (curHitObj.CompareTag("2DDefaultWinTag")//点击到窗户
                    || curHitObj.CompareTag("Window")//点击到窗户
                    || curHitObj.CompareTag("3DDefaultWinTag"))//点击到3d窗户
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            } else {
                // A furniture hit is accepted only when its FurnitureInfo3D carries one of the
                // defaultChuangID, defaultLuoDiChuangID or defultYangTai sorts. Furniture without
                // the component, or any other untagged object, is rejected.
                if (fInfo != null) {
                    if (fInfo.myProSort == ProduceSortList.defaultChuangID
                       || fInfo.myProSort == ProduceSortList.defaultLuoDiChuangID
                       || fInfo.myProSort == ProduceSortList.defultYangTai) {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    } else {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                } else {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
            }
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 3");
            if (curHitObj.CompareTag("Wall"))//墙上
            {
                // In 3D the wall GUID is the name of the collider's parent, and in 2D it is the
                // hit object's own name. If a 3D hit has no parent, the else branch is taken and
                // the object's own name is used.
                string wallGUID = null;
                if (is3D && curHitObj.transform.parent != null) {
                    if (curHitObj.transform.parent != null) {
                        wallGUID = curHitObj.transform.parent.name;
                    }
                } else {
                    wallGUID = curHitObj.name;
                }

                if (wallGUID == null) {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
                bool isRoomWall = false;
                // The wall counts as a room wall only if some room that is non-null and not marked
                // DeleteStatus 1 lists its GUID. Walls that belong only to deleted rooms are
                // rejected.
                foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList) {
                    if (roomDto == null || roomDto.DeleteStatus == 1) { continue; }
                    if (roomDto.WallGUIDList != null && roomDto.WallGUIDList.Count > 0)//找墙
                    {
                        if (roomDto.WallGUIDList.Contains(wallGUID)) {
                            isRoomWall = true;
                            break;
                        }
                    }
                }
                if (!isRoomWall) {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                } else {
                    CSencesController.Instance.fnDragProDontAdd(false);
                }
            } else if (curHitObj.CompareTag("2DDefaultWinTag")//点击到窗户
                    || curHitObj.CompareTag("3DDefaultWinTag")) {
                CSencesController.Instance.fnDragProDontAdd(false);
            } else {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData begin");
        // Furniture with one of the window-like sorts is treated like a window hit, so with
        // provider type 2 dropping onto it replaces that window.
        bool isGaiaTypeWin = false;
        if (fInfo != null) {
            if (fInfo.myProSort == ProduceSortList.defaultChuangID
                || fInfo.myProSort == ProduceSortList.defaultLuoDiChuangID
                || fInfo.myProSort == ProduceSortList.defultYangTai) //双模型的
            {
                isGaiaTypeWin = true;
            }
        }
        // is2DWin selects replacement of an existing window instead of creating a new one. Under
        // other provider types only the two default window tags select it, so a wall hit always
        // creates a new window.
        bool is2DWin = false;
        RoomWallWindowDto defaultWinDto = null;
        if (ShareMethods.currentProgramData.basicsProviderType == 2)//要在门或家具上
        {
            if (curHitObj.CompareTag("2DDefaultWinTag")  //点击到窗户
                    || curHitObj.CompareTag("Window") //点击到窗户
                    || curHitObj.CompareTag("3DDefaultWinTag") //点击到窗户
                    || isGaiaTypeWin) {
                is2DWin = true;
            }
        } else {
            if (curHitObj.CompareTag("2DDefaultWinTag")) {
                is2DWin = true;
            } else if (curHitObj.CompareTag("3DDefaultWinTag")) {
                is2DWin = true;
            }
        }
        if (is2DWin)//双模型的
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  111");
            // oldWinGuid defaults to the hit object's name and is overwritten below when the
            // window's identity lives elsewhere: the 2D object name for 3D hits, or myProGUID for
            // furniture hits. This identity is also used to delete the old object.
            string oldWinGuid = curHitObj.name;
            if (ShareMethods.currentProgramData.basicsProviderType == 2)//要在门或家具上
            {
                if (curHitObj.CompareTag("2DDefaultWinTag")
                        || curHitObj.CompareTag("3DDefaultWinTag")) {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateWinData 5");
                    DoubleFaceAttachment attachment = null;
                    if (curHitObj.CompareTag("2DDefaultWinTag")) {
                        attachment = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    } else if (curHitObj.CompareTag("3DDefaultWinTag")) {
                        // A 3D default window's parent is named with the 2D object's name as the
                        // part before the first '_'. That prefix is used to find the 2D object,
                        // which holds the DoubleFaceAttachmentData.
                        string curDrGobjName = curHitObj.transform.parent.name;
                        string[] curDrGobjMess = curDrGobjName.Split('_');
                        string curDrGobj2DName = curDrGobjMess[0];
                        oldWinGuid = curDrGobj2DName;
                        GameObject curDrGobj2D = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, curDrGobj2DName);
                        if (curDrGobj2D != null && curDrGobj2D.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            attachment = curDrGobj2D.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                    }
                    if (attachment != null) {
                        // The attachment's face-wall GUID is preferred, and the back-wall GUID is
                        // used only when the face GUID is null or has five or fewer characters.
                        // The window DTO is then the entry in that wall's WallWindowList whose
                        // gUID equals the attachment GUID.
                        if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5) {
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(attachment.AttachedWallFaceGUID);
                            foreach (RoomWallWindowDto winDto in wallDto.WallWindowList) {
                                if (winDto.gUID == attachment.GUID) {
                                    defaultWinDto = winDto;
                                    break;
                                }
                            }
                        } else if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 5) {
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(attachment.AttachedWallBackGUID);
                            foreach (RoomWallWindowDto winDto in wallDto.WallWindowList) {
                                if (winDto.gUID == attachment.GUID) {
                                    defaultWinDto = winDto;
                                    break;
                                }
                            }
                        }
                    }
                } else if (curHitObj.CompareTag("Window")) {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  222");
                    if (curHitObj.transform.parent != null) {
                        // For a Window-tagged hit, the parent's name is the wall GUID and the hit
                        // object's name is the window gUID.
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                        if (wallDto != null) {
                            foreach (RoomWallWindowDto winDto in wallDto.WallWindowList) {
                                if (winDto.gUID == curHitObj.name) {
                                    defaultWinDto = winDto;
                                    break;
                                }
                            }
                        }
                    }
                } else if (curHitObj.CompareTag("Furniture")) {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  333");
                    if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null) {
                        // For furniture, the wall comes from fInfo.parentWall and the window entry
                        // is matched on myProGUID. This is also why oldWinGuid switches to that
                        // GUID.
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(fInfo.parentWall.name);
                        if (wallDto != null) {
                            foreach (RoomWallWindowDto winDto in wallDto.WallWindowList) {
                                if (winDto.gUID == fInfo.myProGUID) {
                                    oldWinGuid = fInfo.myProGUID;
                                    defaultWinDto = winDto;
                                    break;
                                }
                            }
                        }
                    }
                }
            } else if (curHitObj.CompareTag("2DDefaultWinTag")) {
                if (curHitObj.transform.parent != null) {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    foreach (RoomWallWindowDto winDto in wallDto.WallWindowList) {
                        if (winDto != null && winDto.gUID == oldWinGuid) {
                            defaultWinDto = winDto;
                            break;
                        }
                    }
                }
            } else if (curHitObj.CompareTag("3DDefaultWinTag")) {
                // Outside provider type 2, a 3D default window sits one level deeper, so the 2D
                // name prefix is read from the grandparent. The wall GUID is read from the
                // great-grandparent.
                string curDrGobjName = curHitObj.transform.parent.parent.name;
                string[] curDrGobjMess = curDrGobjName.Split('_');
                string curDrGobj2DName = curDrGobjMess[0];
                oldWinGuid = curDrGobj2DName;
                if (curHitObj.transform.parent != null) {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.parent.parent.name);
                    foreach (RoomWallWindowDto winDto in wallDto.WallWindowList) {
                        if (winDto != null && winDto.gUID == oldWinGuid) {
                            defaultWinDto = winDto;
                            break;
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  444");
            if (defaultWinDto == null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 8");
                return;
            }
            //记录撤销反撤销(暂定，可能有需求，是修改多个数据)

            if (is3D) {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null, defaultWinDto, null, null, null);
            } else {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null, null, null, null, defaultWinDto);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  555");

            // originalSize is stored as "Length_Weight_Height" from the first model. For example,
            // 1200, 240 and 1500 give "1200_240_1500".
            double oldWidth = proDto.ModelList[0].Length;
            double oldDepth = proDto.ModelList[0].Weight;
            double oldHeight = proDto.ModelList[0].Height;
            defaultWinDto.originalSize = oldWidth + "_" + oldDepth + "_" + oldHeight;
            defaultWinDto.name = proDto.Name;
            defaultWinDto.doorProductID = proDto.ID;
            defaultWinDto.isGaiaDefault = false;
            // The old window object is deleted by its resolved GUID. The DTO itself stays in the
            // wall's list with the same gUID, and the loading box is rebuilt for it at the end.
            if (oldWinGuid != null)
            {
                AccurateDrawCreateGObj.current.deleteGobj(oldWinGuid);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 9");

            ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData  666");
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 10");
            // A new window gets a fresh GUID and belongs to the wall that was hit, with its GUID
            // resolved the same way as in the validation above. FlipStatus starts at "00".
            defaultWinDto = new RoomWallWindowDto();
            defaultWinDto.isMiniVersion = proDto.isMiniVersion;
            defaultWinDto.gUID = System.Guid.NewGuid().ToString();
            if (is3D) {
                defaultWinDto.wallGUID = curHitObj.transform.parent.name;
            } else {
                defaultWinDto.wallGUID = curHitObj.name;
            }
            defaultWinDto.name = proDto.Name;
            defaultWinDto.doorProductID = proDto.ID;
            defaultWinDto.FlipStatus = "00";
            RoomWallDto _wall2D = ShareMethods.GetWallDataByGUID(defaultWinDto.wallGUID);
            RoomDto winRoomDto = null;
            RoomDto winOutWallRoomDto = null;
            // When Get2DWallMeshInRoom reports a room on the wall's outer side, FlipStatus becomes
            // "01".
            ShareMethods.Get2DWallMeshInRoom(_wall2D, out winRoomDto, out winOutWallRoomDto);
            if (winOutWallRoomDto != null)//说明在房间外面
            {
                defaultWinDto.FlipStatus = "01";
            }
            double realWidth = proDto.ModelList[0].ProductLength;
            double realDepth = proDto.ModelList[0].ProductWeight;
            double realHeight = proDto.ModelList[0].ProductHeight;
            double oldWidth = proDto.ModelList[0].Length;
            double oldDepth = proDto.ModelList[0].Weight;
            double oldHeight = proDto.ModelList[0].Height;
            defaultWinDto.realSize = realWidth + "_" + realDepth + "_" + realHeight;
            defaultWinDto.originalSize = oldWidth + "_" + oldDepth + "_" + oldHeight;
            // The two sorts named here get a floor margin derived from realHeight, and every other
            // window gets ShareMethods.zeroY. For example, realHeight 2000 gives 2600, which is
            // not above 2800, so the margin is 60. realHeight 2500 gives 3100, so the margin is
            // (2800-2500-10)/10 = 29. Heights of 2790 or more clamp the margin to 0.
            if ((proDto.proSort == ProduceSortList.defaultChuangID || proDto.proSort == ProduceSortList.defultYangTai)) {
                if (realHeight + 600 > 2800d) {
                    defaultWinDto.marginFloor = (2800d - realHeight - 10) / 10;
                    if (defaultWinDto.marginFloor < 0) {
                        defaultWinDto.marginFloor = 0;
                    }
                } else {
                    defaultWinDto.marginFloor = 60;
                }
            } else {
                defaultWinDto.marginFloor = ShareMethods.zeroY;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 11");
            RoomWallDto _wall = ShareMethods.GetWallDataByGUID(defaultWinDto.wallGUID);
            if (_wall == null) { return; }
            // Both lists are created when missing so that the Add below and later lookups on this
            // wall have a list to work with.
            if (_wall.WallDoorList == null) { _wall.WallDoorList = new List<RoomWallDoorDto>(); }
            if (_wall.WallWindowList == null) { _wall.WallWindowList = new List<RoomWallWindowDto>(); }
            RoomPointDto bp = null, ep = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out bp, out ep);
            Vector2 newHitPoint = new Vector2();
            if (is3D) {
                // The 3D hit uses the x-z ground plane. Scaling it by ShareMethods.exceptNum puts
                // it in the same x-y coordinate space as the wall's begin and end points.
                newHitPoint = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            } else {
                // In 2D the hit point is in world space; parenting _localPointHelper under houseParent
                // with unit scale gives it in the plan's local coordinates.
                _localPointHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _localPointHelper.transform.localScale = new Vector3(1, 1, 1);
                _localPointHelper.transform.position = curHitPoint;
                newHitPoint = new Vector2(_localPointHelper.transform.localPosition.x, _localPointHelper.transform.localPosition.y);
            }
            // distanceFromStart is the straight-line distance from the wall's begin point to the
            // hit. The steps below may clamp it so that the window fits on the wall.
            defaultWinDto.distanceFromStart = (float)Vector2.Distance(new Vector2((float)bp.x, (float)bp.y), newHitPoint);
            float wallLength = 0;
            Vector2 bPoint = new Vector2();
            Vector2 ePoint = new Vector2();
            if (bp != null && ep != null) {
                bPoint = new Vector2((float)bp.x, (float)bp.y);
                ePoint = new Vector2((float)ep.x, (float)ep.y);
                wallLength = Vector2.Distance(bPoint, ePoint);
            }

            // realWidth / furnitureScale is the window width in wall coordinates. If it exceeds
            // the wall, the window is centred and shrunk to the wall length. For example, on a
            // wall of length 200 its width becomes 200 * furnitureScale and distanceFromStart
            // becomes 100.
            if ((realWidth / ShareMethods.furnitureScale) > wallLength)//如果太长
            {
                newHitPoint = (bPoint + ePoint) / 2;
                realWidth = wallLength * ShareMethods.furnitureScale;
                defaultWinDto.realSize = realWidth + "_" + realDepth + "_" + realHeight;
                defaultWinDto.distanceFromStart = wallLength / 2;
            } else {
                // The two points lie half a window width before and after the hit distance along
                // the wall. They test whether the window centred on the hit would overhang either
                // end.
                float tempDistance = Vector2.Distance(new Vector2((float)bp.x, (float)bp.y), newHitPoint);
                Vector2 oldPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPoint, ePoint, tempDistance - (float)realWidth / ShareMethods.furnitureScale / 2);
                Vector2 newPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPoint, ePoint, tempDistance + (float)realWidth / ShareMethods.furnitureScale / 2);
                //如果curHitGobjPoint作为中心的前30厘米后30厘米，超出墙的区域，那么门就不偏，
                if (Mathf.Abs(wallLength - Vector2.Distance(bPoint, oldPoint) - Vector2.Distance(ePoint, oldPoint)) > 5
                    ||
                    Mathf.Abs(wallLength - Vector2.Distance(bPoint, newPoint) - Vector2.Distance(ePoint, newPoint)) > 5
                    ) {
                    // The window goes to the end nearer the overhang. For example, with wall
                    // length 300 and half-width 50, distanceFromStart becomes 250 when the start
                    // edge is farther from the begin point than the end edge is from the end
                    // point, and 50 otherwise.
                    if (Vector2.Distance(bPoint, oldPoint) > Vector2.Distance(ePoint, newPoint)) {
                        defaultWinDto.distanceFromStart = wallLength - (float)realWidth / ShareMethods.furnitureScale / 2;
                    } else {
                        defaultWinDto.distanceFromStart = (float)realWidth / ShareMethods.furnitureScale / 2;
                    }
                    newHitPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPoint, ePoint, (float)defaultWinDto.distanceFromStart);
                    _localPointHelper.transform.localPosition = new Vector3(newHitPoint.x, newHitPoint.y, -10);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 12");
            // The new DTO is added to the wall before the undo step is recorded and before any box
            // is built, so the loaders find it in WallWindowList.
            _wall.WallWindowList.Add(defaultWinDto);
            //记录撤销反撤销(暂定，可能有需求，是修改多个数据)
            if (is3D) {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null, defaultWinDto, null, null, null);
            } else {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, defaultWinDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 13");
        // Both paths continue with the same DTO. In 3D, CreateWinLoadingBox runs as a coroutine,
        // and in 2D the door/window box builder is called directly with the door slots left null.
        if (is3D) {
            StartCoroutine(CreateWinLoadingBox(defaultWinDto, proDto));
        } else {
            CreateDoorWinLoadingBoxIn2D(null, defaultWinDto, null, proDto);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData end");
    }

    //创建窗户
    public IEnumerator CreateWinLoadingBox(RoomWallWindowDto _winData, Products proDto) {
        // Builds the 2D placeholder box on the wall at the window's offset, copies it into 3D, and
        // starts the download. This path has no yield, so StartCoroutine runs the whole body in
        // its first step. When proDto is null, the product is looked up by the DTO's
        // doorProductID.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinLoadingBox start");
        if (proDto == null) {
            proDto = CSencesController.Instance.fnGetProducts(_winData.doorProductID);
        }
        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_winData.wallGUID);
        RoomPointDto bP = null, eP = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
        Vector2 newPoint = Vector2.zero;
        if (bP != null && eP != null) {
            Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
            Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
            // MoveTowards walks distanceFromStart from the begin point toward the end point and
            // stops at the end point. For example, with begin (0,0) and end (300,0), a distance of
            // 120 gives (120,0) and 400 gives (300,0). If either point is missing, newPoint stays
            // at the origin.
            newPoint = Vector2.MoveTowards(bPV2, ePV2, (float)_winData.distanceFromStart);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinLoadingBox 1");
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        // The box footprint is Length by Weight divided by furnitureScale. It falls back to 1000
        // by 1000 only when no product could be found.
        int width = 1000;
        int height = 1000;
        if (proDto != null) {
            width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
            height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        }
        gaBox2D.transform.localScale = new Vector3(width, 5, height);
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6f);
        gaBox2D.name = _winData.gUID;
        // A unit-size BoxCollider on a transform scaled by width, 5 and height covers exactly the
        // scaled box.
        BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();//增加包裹墙的Collider
        gaBox2DBox.size = new Vector3(1, 1, 1);
        // loadingBoxs records that this gUID's pending box is a window. Every dictionary here
        // keeps its first entry when the gUID is already present, instead of throwing on a
        // duplicate key.
        if (!loadingBoxs.ContainsKey(_winData.gUID)) {
            loadingBoxs.Add(_winData.gUID, "window");
        }
        GameObject wallGObj = ShareMethods.GetWallGObj(_wall);
        // Setting transform.parent keeps the world position, so the local position is assigned
        // again to place the box at the same offsets relative to the wall object.
        gaBox2D.transform.parent = wallGObj.transform;
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6f);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinLoadingBox 2");

        bool Is2DYes = true;
        if (Is2DYes) {

            Vector2 ga2DBox2D = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // fnStartLoadBoxIn3D produces the 3D counterpart from the 2D box's local position and
            // the window's marginFloor, and returns it through gaBox3D. It is given the same unit
            // collider as the 2D box.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, ga2DBox2D, gaBox2D, out gaBox3D, gaBox2D.name, (float)_winData.marginFloor); //copy一个box给3D
            BoxCollider box3d = gaBox3D.AddComponent<BoxCollider>();//增加包裹墙的Collider
            box3d.size = new Vector3(1, 1, 1);
            // The 2D box, 3D box, DTO and product ID are all stored under the window gUID. That
            // same gUID is passed to downLoadProductDtoAsset along with the downloadAssetEnd
            // callback, so the completed download can be matched to these entries.
            if (!_2DLoadingBoxDic.ContainsKey(_winData.gUID)) {
                _2DLoadingBoxDic.Add(_winData.gUID, gaBox2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_winData.gUID)) {
                _3DLoadingBoxDic.Add(_winData.gUID, gaBox3D);
            }
            if (!_winDtoDic.ContainsKey(_winData.gUID)) {
                _winDtoDic.Add(_winData.gUID, _winData);
            }
            if (!waitingLoadDic.ContainsKey(_winData.gUID)) {
                waitingLoadDic.Add(_winData.gUID, _winData.doorProductID);//加入列表
            }
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _winData.gUID);
        } else {
            _wall.WallWindowList.Remove(_winData);
            Destroy(gaBox2D);
            yield return 0;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinLoadingBox end");
    }
}
