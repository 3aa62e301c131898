/*
 * Drops a door product onto whatever the pointer hit and gets its model loading. CreateDoorData
 * first accepts or rejects the hit target, and the rule depends on basicsProviderType; it reports
 * the result through fnDragProDontAdd. It then either rewrites an existing default door record in
 * place or builds a new door record positioned along the hit wall. Each record is pushed onto the
 * 2D or 3D undo/redo stack and passed on to loading-box creation. CreateDoorLoadingBox places 2D
 * and 3D placeholder boxes, registers them and the record in dictionaries keyed by the door's
 * GUID, and starts the asset download with downloadAssetEnd.
 */
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Exits without creating anything when the hit is null or rejected, when the product has no
    /// models, or when a default door has no matching record. Rejections call
    /// fnDragProDontAdd(true); the product check runs after acceptance has already been reported
    /// with false.
    /// </summary>
    void CreateDoorData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData start ");
        FurnitureInfo3D temFWip = null;
        // A null hit is reported as rejected so the dragged product is not added.
        if (curHitObj == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return");
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Provider type 2 accepts only the three door tags and Furniture whose myProSort equals
        // defaultMenID. A Wall hit is rejected here, unlike for other provider types.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData 1 ");
            if (curHitObj.CompareTag("Furniture"))
            {
                // temFWip is set only for Furniture hits. It is reused below to set isGaiadef and
                // to locate the door record through parentWall and myProGUID.
                temFWip = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
            }
            if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else if (temFWip != null && temFWip.myProSort == ProduceSortList.defaultMenID)
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData 2 ");
            // For other provider types a wall hit is accepted only when the wall belongs to a room
            // that is not deleted. A hit that is neither a wall nor a default door is rejected
            // here.
            if (curHitObj.CompareTag("Wall"))
            {
                // In 3D the wall GUID is the parent's name, because the hit is a child of the wall
                // object. In 2D it is the hit object's own name. A 3D hit with no parent is
                // rejected.
                string wallGUID = null;
                if (is3D)
                {
                    if (curHitObj.transform.parent != null)
                    {
                        wallGUID = curHitObj.transform.parent.name;
                    }
                }
                else
                {
                    wallGUID = curHitObj.name;
                }
                if (wallGUID == null)
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
                bool isRoomWall = false;
                // Deleted rooms (DeleteStatus 1) and null entries are skipped, and the first room
                // that lists the GUID ends the scan.
                foreach (var room in ShareMethods.currentProgramData.RoomList)
                {
                    if (room == null || room.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (room.WallGUIDList != null && room.WallGUIDList.Count > 0 && room.WallGUIDList.Contains(wallGUID))
                    {
                        isRoomWall = true;
                        break;
                    }
                }
                if (!isRoomWall)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                else
                {
                    CSencesController.Instance.fnDragProDontAdd(false);
                }
            }
            else if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }

        // ModelList[0] supplies every size used below, so a product without models stops here.
        if (proDto == null || proDto.ModelList == null || proDto.ModelList.Count <= 0)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData begin proDto id = " + proDto.ID);
        bool isGaiadef = false;
        RoomWallDoorDto wallDoorDto = null;
        GaiaDrawingEnginee.Attachment.DoubleFaceAttachment doubleFaceAttachmnetDto = null;
        // Mirrors the acceptance test: for type 2 every accepted target counts; otherwise only
        // default-door tags do, so a Wall hit falls through to the new-door branch.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("Door") || curHitObj.CompareTag("3DDefaultDoorTag") || (temFWip != null && temFWip.myProSort == ProduceSortList.defaultMenID))
            {
                isGaiadef = true;
            }
        }
        else
        {
            if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                isGaiadef = true;
            }
        }
        //更换的是GAIA默认的
        if (isGaiadef)
        {
            // goodsGUID starts as the hit's name and is replaced for 3D default doors and
            // Furniture. It names the object removed by deleteGobj before the new door loads.
            string goodsGUID = curHitObj.name;
            if (curHitObj.CompareTag("2DDefaultDoorTag") || curHitObj.CompareTag("3DDefaultDoorTag"))
            {
                if (ShareMethods.currentProgramData.basicsProviderType == 2)
                {
                    if (curHitObj.CompareTag("2DDefaultDoorTag"))
                    {
                        doubleFaceAttachmnetDto = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                    else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                    {
                        // The GUID is the text before the first '_' of the parent's name; for
                        // example a parent named "abc_2" gives "abc". The 2D object with that name
                        // under accurateDraw2DParent supplies the attachment data.
                        string temGguid = curHitObj.transform.parent.name.Split(new char[] { '_' })[0];
                        goodsGUID = temGguid;
                        var temGO = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, temGguid);
                        if (temGO != null && temGO.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            doubleFaceAttachmnetDto = temGO.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                    }
                    // The front face is tried first; a GUID of 5 characters or fewer counts as no
                    // attachment. The matching record gets wallGUID or backWallGUID set to match
                    // the side it was found on, and CreateDoorLoadingBox checks those two fields
                    // in the same order.
                    if (doubleFaceAttachmnetDto != null && doubleFaceAttachmnetDto.AttachedWallFaceGUID != null && doubleFaceAttachmnetDto.AttachedWallFaceGUID.Length > 5)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(doubleFaceAttachmnetDto.AttachedWallFaceGUID);
                        foreach (var item in wallDto.WallDoorList)
                        {
                            if (item.gUID == doubleFaceAttachmnetDto.GUID)
                            {
                                wallDoorDto = item;
                                wallDoorDto.wallGUID = wallDto.gUID;
                                break;
                            }
                        }
                    }
                    else if (doubleFaceAttachmnetDto != null && doubleFaceAttachmnetDto.AttachedWallBackGUID != null && doubleFaceAttachmnetDto.AttachedWallBackGUID.Length > 5)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(doubleFaceAttachmnetDto.AttachedWallBackGUID);
                        foreach (var item in wallDto.WallDoorList)
                        {
                            if (item.gUID == doubleFaceAttachmnetDto.GUID)
                            {
                                wallDoorDto = item;
                                wallDoorDto.backWallGUID = wallDto.gUID;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Without attachment data the wall is read from the hierarchy. A 2D default
                    // door's parent is named by the wall; a 3D default door takes its GUID from
                    // the grandparent's name prefix and its wall from the great-grandparent.
                    if (curHitObj.CompareTag("2DDefaultDoorTag"))
                    {
                        if (curHitObj.transform.parent != null)
                        {
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                            foreach (var item in wallDto.WallDoorList)
                            {
                                if (item != null && item.gUID == goodsGUID)
                                {
                                    wallDoorDto = item;
                                    break;
                                }
                            }
                        }
                    }
                    else if (curHitObj.CompareTag("3DDefaultDoorTag"))
                    {
                        string temGguid = curHitObj.transform.parent.parent.name.Split(new char[] { '_' })[0];
                        goodsGUID = temGguid;
                        if (curHitObj.transform.parent != null)
                        {
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.parent.parent.name);
                            foreach (var item in wallDto.WallDoorList)
                            {
                                if (item != null && item.gUID == goodsGUID)
                                {
                                    wallDoorDto = item;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Door"))
            {
                if (curHitObj.transform.parent != null)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    foreach (var item in wallDto.WallDoorList)
                    {
                        if (item != null && item.gUID == curHitObj.name)
                        {
                            wallDoorDto = item;
                            break;
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Furniture"))
            {
                // For Furniture, the wall comes from temFWip.parentWall and the record is the one
                // whose gUID equals myProGUID.
                if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(temFWip.parentWall.name);
                    foreach (var item in wallDto.WallDoorList)
                    {
                        if (item.gUID == temFWip.myProGUID)
                        {
                            goodsGUID = temFWip.myProGUID;
                            wallDoorDto = item;
                            break;
                        }
                    }
                }
            }
            // With no matching record there is nothing to replace, so no object is deleted and no
            // undo entry is made.
            if (wallDoorDto == null)
            {
                return;
            }
            // Replacing keeps the record's GUID and position and leaves realSize as it was.
            // originalSize is written as Length_Weight_Height, so 900, 40 and 2100 give
            // "900_40_2100".
            double doorLength = proDto.ModelList[0].Length;
            double doorWeight = proDto.ModelList[0].Weight;
            double doorHeight = proDto.ModelList[0].Height;
            wallDoorDto.originalSize = string.Format("{0}_{1}_{2}", doorLength, doorWeight, doorHeight);
            wallDoorDto.isGaiaDefault = false;
            wallDoorDto.name = proDto.Name;
            wallDoorDto.doorProductID = proDto.ID;
            // The first character of FlipStatus encodes mirrorX and the second mirrorZ, so mirrorX
            // true with mirrorZ false gives "10". Between them the two if chains cover all four
            // combinations.
            if (doubleFaceAttachmnetDto != null)
            {
                if (doubleFaceAttachmnetDto.mirrorX == false && doubleFaceAttachmnetDto.mirrorZ)
                {
                    wallDoorDto.FlipStatus = "01";
                }
                else if (doubleFaceAttachmnetDto.mirrorX == false && doubleFaceAttachmnetDto.mirrorZ == false)
                {
                    wallDoorDto.FlipStatus = "00";
                }
                if (doubleFaceAttachmnetDto.mirrorX && doubleFaceAttachmnetDto.mirrorZ)
                {
                    wallDoorDto.FlipStatus = "11";
                }
                else if (doubleFaceAttachmnetDto.mirrorX && doubleFaceAttachmnetDto.mirrorZ == false)
                {
                    wallDoorDto.FlipStatus = "10";
                }
            }
            else if (ShareMethods.currentProgramData.basicsProviderType == 2)
            {
                wallDoorDto.FlipStatus = "00";
            }
            // The old default door object is removed by GUID before the replacement is recorded
            // and loaded.
            if (!string.IsNullOrEmpty(goodsGUID))
            {
                AccurateDrawCreateGObj.current.deleteGobj(goodsGUID);
            }
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, wallDoorDto, null, null, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, wallDoorDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
        else//更换的非GAIA的模型
        {
            // A new record gets a fresh GUID and the hit wall's GUID, read the same way as in the
            // validation step. realSize uses the Product* dimensions and originalSize uses the
            // model's raw dimensions.
            wallDoorDto = new RoomWallDoorDto();
            wallDoorDto.isMiniVersion = proDto.isMiniVersion;
            wallDoorDto.gUID = System.Guid.NewGuid().ToString();
            if (is3D)
            {
                wallDoorDto.wallGUID = curHitObj.transform.parent.name;
            }
            else
            {
                wallDoorDto.wallGUID = curHitObj.name;
            }
            wallDoorDto.name = proDto.Name;
            wallDoorDto.doorProductID = proDto.ID;
            wallDoorDto.FlipStatus = "00";
            double doorLength = proDto.ModelList[0].ProductLength;
            double doorWeight = proDto.ModelList[0].ProductWeight;
            double doorHeight = proDto.ModelList[0].ProductHeight;

            double doorLengthOriginal = proDto.ModelList[0].Length;
            double doorWeightOriginal = proDto.ModelList[0].Weight;
            double doorHeightOriginal = proDto.ModelList[0].Height;
            wallDoorDto.realSize = string.Format("{0}_{1}_{2}", doorLength, doorWeight, doorHeight);
            wallDoorDto.originalSize = string.Format("{0}_{1}_{2}", doorLengthOriginal, doorWeightOriginal, doorHeightOriginal);

            wallDoorDto.marginFloor = ShareMethods.zeroY;
            // A wall GUID with no wall data aborts before the record is added. WallDoorList is
            // created on demand so the Add below has a list.
            var wallOne = ShareMethods.GetWallDataByGUID(wallDoorDto.wallGUID);
            if (wallOne == null)
            {
                return;
            }
            if (wallOne.WallDoorList == null)
            {
                wallOne.WallDoorList = new List<RoomWallDoorDto>();
            }
            RoomPointDto bPoint = null;
            RoomPointDto ePoint = null;
            if (wallOne != null)
            {
                ShareMethods.GetWallBeginAndEndPoint(wallOne, out bPoint, out ePoint);
            }
            Vector2 doorPoint = Vector2.zero;

            // The hit is turned into wall-plane coordinates. 3D uses x and z scaled by exceptNum.
            // 2D reparents _localPointHelper to houseParent with unit scale, so its localPosition
            // is the hit expressed in houseParent's space.
            if (is3D)
            {
                doorPoint = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                _localPointHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _localPointHelper.transform.localScale = new Vector3(1, 1, 1);
                _localPointHelper.transform.position = curHitPoint;
                doorPoint = new Vector2(_localPointHelper.transform.localPosition.x, _localPointHelper.transform.localPosition.y);
            }
            // The first distanceFromStart is the straight distance from the wall's begin point to
            // the hit point.
            if (bPoint != null)
            {
                wallDoorDto.distanceFromStart = Vector2.Distance(new Vector2((float)bPoint.x, (float)bPoint.y), doorPoint);
            }

            float wallWidth = 0f;
            Vector2 bPointV2 = new Vector2();
            Vector2 ePointV2 = new Vector2();
            if (bPoint != null && ePoint != null)
            {
                bPointV2 = new Vector2((float)bPoint.x, (float)bPoint.y);
                ePointV2 = new Vector2((float)ePoint.x, (float)ePoint.y);
                wallWidth = Vector2.Distance(bPointV2, ePointV2);
            }

            // Door length divided by furnitureScale is compared with the wall length in wall
            // units. For example, with furnitureScale 10, a wall of 300 and a door length of 4000,
            // 400 exceeds 300. The door is then shrunk to 3000, realSize is rewritten and the door
            // is centred at 150.
            if (doorLength / ShareMethods.furnitureScale > wallWidth)
            {
                doorPoint = (bPointV2 + ePointV2) / 2;
                doorLength = wallWidth * ShareMethods.furnitureScale;
                wallDoorDto.realSize = string.Format("{0}_{1}_{2}", doorLength, doorWeight, doorHeight);
                wallDoorDto.distanceFromStart = wallWidth / 2;
            }
            else
            {
                // Ponit_1 and Ponit_2 are the points for half a door length before and after the
                // hit. A point on the wall segment has distances to both ends that sum to
                // wallWidth, so a difference over 5 means a door edge sticks out past an end.
                float temdis = Vector2.Distance(new Vector2((float)bPoint.x, (float)bPoint.y), doorPoint);
                Vector2 Ponit_1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPointV2, ePointV2, temdis - (float)doorLength / ShareMethods.furnitureScale / 2);
                Vector2 Ponit_2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPointV2, ePointV2, temdis + (float)doorLength / ShareMethods.furnitureScale / 2);
                if (Mathf.Abs(wallWidth - Vector2.Distance(bPointV2, Ponit_1) - Vector2.Distance(ePointV2, Ponit_1)) > 5 || Mathf.Abs(wallWidth - Vector2.Distance(bPointV2, Ponit_2) - Vector2.Distance(ePointV2, Ponit_2)) > 5)
                {

                    // The door is pushed flush against the end it overran. With points along the
                    // wall, take a wall of 300, a door 100 wide and a hit at 280: Ponit_1 is at
                    // 230 and Ponit_2 is 30 past the end. Since 230 > 30, distanceFromStart
                    // becomes 250.
                    if (Vector2.Distance(bPointV2, Ponit_1) > Vector2.Distance(ePointV2, Ponit_2))
                    {
                        wallDoorDto.distanceFromStart = wallWidth - (float)doorLength / ShareMethods.furnitureScale / 2;
                    }
                    else
                    {
                        wallDoorDto.distanceFromStart = (float)doorLength / ShareMethods.furnitureScale / 2;
                    }
                    doorPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPointV2, ePointV2, (float)wallDoorDto.distanceFromStart);
                    // _localPointHelper is moved onto the corrected door point at depth -10.
                    _localPointHelper.transform.localPosition = new Vector3(doorPoint.x, doorPoint.y, -10);
                }
            }
            // The record joins the wall's list before the undo entry and loading box are made, so
            // both see the door already on the wall.
            wallOne.WallDoorList.Add(wallDoorDto);
            if (is3D)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, wallDoorDto, null, null, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, wallDoorDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end");
        // 3D placement runs as a coroutine because it yields between steps, while the 2D path runs
        // at once.
        if (is3D)
        {
            StartCoroutine(CreateDoorLoadingBox(wallDoorDto, proDto));
        }
        else
        {
            CreateDoorWinLoadingBoxIn2D(wallDoorDto, null, null, proDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData end ");
    }


    /// <summary>
    /// When proDto is null the product is looked up by doorProductID. The wall and distance come
    /// from wallGUID and distanceFromStart, or else from backWallGUID and
    /// backWallDistanceFromStart, with the same check of more than 5 characters.
    /// </summary>
    public IEnumerator CreateDoorLoadingBox(RoomWallDoorDto _doorData, Products proDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox start ");
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox begin");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(_doorData.doorProductID);
        }

        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;
        RoomWallDto _wall = null;
        RoomPointDto bP = null;
        RoomPointDto eP = null;
        float distanceFromStart = 0;

        if (_doorData.wallGUID != null && _doorData.wallGUID.Length > 5)
        {
            _wall = ShareMethods.GetWallDataByGUID(_doorData.wallGUID);
            distanceFromStart = (float)_doorData.distanceFromStart;
        }
        else if (_doorData.backWallGUID != null && _doorData.backWallGUID.Length > 5)
        {
            _wall = ShareMethods.GetWallDataByGUID(_doorData.backWallGUID);
            distanceFromStart = (float)_doorData.backWallDistanceFromStart;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox 1 ");
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);

        Vector2 bPV2 = new Vector2((float)bP.x, (float)bP.y);
        Vector2 ePV2 = new Vector2((float)eP.x, (float)eP.y);
        // MoveTowards walks from the begin point toward the end point and stops at the end. With
        // begin (0,0) and end (300,0), a distance of 120 gives (120,0) and a distance of 400 gives
        // (300,0).
        Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, distanceFromStart);

        // The 2D box comes from the ga2DBox prefab with its first child on layer 20. It is scaled
        // by model Length and Weight over furnitureScale, truncated to int, so 905 over 10 gives
        // 90. It is named by the door GUID.
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        int width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
        int height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        gaBox2D.transform.localScale = new Vector3(width, 5, height);
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        gaBox2D.name = _doorData.gUID;
        // The coroutine waits one frame, so the collider and all registration happen on the next
        // frame.
        yield return 0;
        BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
        gaBox2DBox.size = new Vector3(1, 1, 1);
        // loadingBoxs marks the GUID as a door placeholder. A repeated GUID keeps its first entry.
        if (!loadingBoxs.ContainsKey(_doorData.gUID))
        {
            loadingBoxs.Add(_doorData.gUID, "door");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox 2 ");
        bool Is2DYes = true;
        // Setting transform.parent keeps the world position, so localPosition is assigned again
        // afterwards to place the box at the wall-space point inside the wall object.
        if (_wall != null && ShareMethods.getWallObjectByGUID(_wall.gUID) != null)
        {
            gaBox2D.transform.parent = ShareMethods.GetWallGObj(_wall).transform;
        }
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox 3 ");
        if (Is2DYes)
        {
            Vector2 bothPont = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // The 3D box is built from the 2D box's local position and the door's marginFloor.
            // Both colliders are unit size, so their extent follows each box's transform scale.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, bothPont, gaBox2D, out gaBox3D, gaBox2D.name, (float)_doorData.marginFloor);
            BoxCollider gaBox3DBox = gaBox3D.AddComponent<BoxCollider>();
            gaBox3DBox.size = new Vector3(1, 1, 1);
            // The placeholder boxes, product ID and record are all keyed by the door GUID, and
            // each ContainsKey guard keeps the first value registered for that GUID.
            if (!_2DLoadingBoxDic.ContainsKey(_doorData.gUID))
            {
                _2DLoadingBoxDic.Add(_doorData.gUID, gaBox2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_doorData.gUID))
            {
                _3DLoadingBoxDic.Add(_doorData.gUID, gaBox3D);
            }
            if (!waitingLoadDic.ContainsKey(_doorData.gUID))
            {
                waitingLoadDic.Add(_doorData.gUID, _doorData.doorProductID);
            }
            if (!_doorDtoDic.ContainsKey(_doorData.gUID))
            {
                _doorDtoDic.Add(_doorData.gUID, _doorData);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox end");
            // The download starts only after every dictionary holds the door's entries, and it
            // carries the door GUID along with downloadAssetEnd.
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _doorData.gUID);
        }
        else
        {
            _wall.WallDoorList.Remove(_doorData);
            Destroy(gaBox2D);
            yield return 0;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox end ");
    }
}
