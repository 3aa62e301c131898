/*
 * Turns a downloaded window or opening product into scene objects, and records where such a
 * product was dropped on a wall. CreateWinGobj is a coroutine keyed by a waiting GUID. It finishes
 * and destroys that key's 2D and 3D loading boxes and builds the 2D plan object. When the 3D asset
 * is already in loaderObjectDic, it also places, rotates and scales a 3D model on the wall, then
 * rebuilds that wall's mesh a frame later. CreateHoleData checks the drop target through
 * fnDragProDontAdd, then either reuses the existing opening's RoomWallHoleDto or adds a new one
 * clamped to the wall. It records an undo step and starts the 2D or 3D loading box. Both methods
 * share the class's loading-box dictionaries, waitingLoadDic, _winDtoDic and _localPointHelper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class DownloadAndCreateAssect : MonoBehaviour
{

    #region 下载并创建窗户数据


    /// <summary>
    ///  下载produce，并在房间墙加载2d和3d loadingbox
    /// </summary>
    private IEnumerator CreateWinGobj(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj start");
        ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj begin");
        // The membership check below reads this snapshot, while the key is removed from the live
        // waitingLoadDic.
        var waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        // Collects walls whose meshes are rebuilt after the wait at the end, keyed by wall GUID so
        // each wall is rebuilt once. Only one key is handled per call, so it holds at most one
        // wall.
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();//重新创建门洞和窗洞断开的墙

        string key = waitingGUID;
        // Work happens only if the GUID is still pending and still maps to this product ID. If the
        // entry was removed or now points to another product, nothing is created or destroyed, and
        // the rebuild loop at the end runs over an empty dictionary.
        if (waitingLoadCopy.ContainsKey(key) && waitingLoadCopy[key] == proDto.ID)
        {
            // Removing the pending entry before any creation means a second completion for the
            // same key fails the check above.
            waitingLoadDic.Remove(key);
            var _2DBox = _2DLoadingBoxDic[key];
            _2DBox.AfterDownloaded();
            var _3DBox = _3DLoadingBoxDic[key];
            _3DBox.AfterDownloaded();
            ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj  key = " + key);

            // The window DTO stored under the same key supplies the wall GUID, sizes, floor margin
            // and flip state. A null entry skips creation, but the loading boxes are still
            // destroyed below.
            var winDto = _winDtoDic[key];
            if (winDto != null)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(winDto.wallGUID);
                RoomPointDto edgePointBegin = null;
                RoomPointDto edgePointEnd = null;
                ShareMethods.GetWallBeginAndEndPoint(wallDto, out edgePointBegin, out edgePointEnd);
                Vector2 pointBegin = new Vector2((float)edgePointBegin.x, (float)edgePointBegin.y);
                Vector2 pointEnd = new Vector2((float)edgePointEnd.x, (float)edgePointEnd.y);
                // The wall's begin-to-end angle is reused twice: as the 2D z rotation (plus 180)
                // under ProviderVersion 1, and negated as the 3D model's Y rotation.
                float rotateAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointBegin, pointEnd);//角度，窗户的旋转角度
                // Counts the rooms whose WallGUIDList contains this wall and keeps the last such
                // room found.
                int currentRoomWallCount = 0;//挂该墙的房间的个数
                RoomDto currentRoom = null;
                foreach (var item in ShareMethods.currentProgramData.RoomList)
                {
                    if (item.WallGUIDList.Contains(wallDto.gUID))
                    {
                        currentRoomWallCount++;
                        currentRoom = item;
                    }
                }
                if (!_reloadWalls.ContainsKey(winDto.wallGUID))
                {
                    _reloadWalls.Add(wallDto.gUID, wallDto);
                }


                // realSize is an underscore-separated triple written by CreateHoleData as full
                // length, opening center value and opening height. Index 0 and index 1 size the 2D
                // object, and index 2 feeds the 3D height scale.
                string[] realSizeParts = winDto.realSize.Split(new char[] { '_' });

                GameObject window = Set2DPlanDoorWindowHoleTopImage(null, proDto.CategoryID, (int)Convert.ToDouble(realSizeParts[0]), (int)Convert.ToDouble(realSizeParts[1]));//创建2d窗户

                // The 2D object takes the window GUID as its name, which is the same GUID later
                // passed to mirror_DoorAndWindow.
                window.name = winDto.gUID;
                window.transform.localScale = new Vector3(1, 1, 1);
                string[] originalSizeParts = winDto.originalSize.Split(new char[] { '_' });
                window.tag = "Window";
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 2");
                // ProviderVersion 1 rotates the plan object along the wall. Every other version
                // leaves rotation at zero and may lift the object by half of tHeiInt, depending on
                // its tag or category.
                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    window.transform.localPosition = _2DBox.transform.localPosition;
                    window.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotateAngle + 180));
                    window.transform.parent = _2DBox.transform.parent;
                    // z is forced to -10 after reparenting; every branch below keeps that same
                    // depth.
                    window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y, -10f);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 3");
                    window.transform.localPosition = _2DBox.transform.localPosition;
                    window.transform.parent = _2DBox.transform.parent;
                    window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y, -10f);
                    window.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    // Integer division is used here and again in tHeiInt / 2. For example, "240"
                    // gives 24 and then a lift of 12, "245" also gives 12, and "15" gives 1 and
                    // then 0.
                    int tHeiInt = (int)Convert.ToDouble(realSizeParts[1]) / 10;
                    if (window.CompareTag("Hole"))
                        window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y + tHeiInt / 2, -10f);
                    // Categories 6020 and 7325 are lifted only when the object has a child named
                    // ChuangHu. Categories 7320 and 7342 are always lifted by half of tHeiInt.
                    if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                    {
                        GameObject chaungHuObj = null;
                        if (window.transform.Find("ChuangHu").gameObject != null)
                        {
                            chaungHuObj = window.transform.Find("ChuangHu").gameObject;
                            if (chaungHuObj != null)
                            {
                                window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y + tHeiInt / 2, -10f);
                            }
                        }

                    }
                    else if (proDto.CategoryID == 7320)
                        window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y + tHeiInt / 2, -10f);
                    else if (proDto.CategoryID == 7342)
                        window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y + tHeiInt / 2, -10f);
                    else if (proDto.CategoryID == 7305)
                    {

                        // Categories 7305 and 7310 are lifted by half of tHeiInt minus 10. With
                        // "240", that is 12 - 10 = 2 units.
                        window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y + tHeiInt / 2 - 10, -10f);
                    }
                    else if(proDto.CategoryID == 7310)
                    {
                        window.transform.localPosition = new Vector3(window.transform.localPosition.x, window.transform.localPosition.y + tHeiInt / 2 - 10, -10f);
                    }
                }
                //---------------------------------------------------------------------------------------------------------------------------
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 4");
                // The first model's U3D URL is the cache key. A 3D model is created only if that
                // asset is already in loaderObjectDic; otherwise only the 2D object exists and the
                // refresh calls after this block still run.
                string downloand3DStr = proDto.ModelList[0].U3DFileUrl;
                if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(downloand3DStr))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 5");
                    //创建3D
                    GameObject window3DObj = Instantiate<GameObject>((GameObject)ShareMethods.shareMethods.loaderObjectDic[downloand3DStr]);
                    
                    // Colliders on the new instance are adjusted according to the product's
                    // isMiniVersion flag.
                    ShareMethods.ModificationObjCollider(window3DObj, proDto.isMiniVersion);

                    // Both the 3D model and the 2D plan object get a FurnitureInfo3D with type 2,
                    // the window GUID, the product and the same parentWall. Each one's furniture
                    // field points at the 3D instance, so either object leads to the 3D model.
                    FurnitureInfo3D window3DInfo = window3DObj.GetComponentInChildren<FurnitureInfo3D>();
                    window3DInfo.myType = 2;
                    window3DInfo.myProGUID = winDto.gUID;
                    window3DInfo.myProSort = proDto.proSort;
                    window3DInfo.furniture = window3DObj;
                    window3DInfo.dtoParms = proDto;
                    window3DInfo.parentWall = ShareMethods.GetWallGObj(wallDto);

                    FurnitureInfo3D window2DInfo = window.AddComponent<FurnitureInfo3D>();
                    window2DInfo.myType = 2;
                    window2DInfo.myProGUID = winDto.gUID;
                    window2DInfo.myProSort = proDto.proSort;
                    window2DInfo.furniture = window3DObj;
                    window2DInfo.dtoParms = proDto;
                    window2DInfo.parentWall = window3DInfo.parentWall;


                    // The 3D box's local position is copied before reparenting. The parent is the
                    // first entry in all3DWallParent whose name contains the wall GUID as a
                    // substring; if none matches, the model stays where it is.
                    window3DObj.transform.localPosition = _3DBox.transform.localPosition;
                    window3DObj.name = winDto.gUID + "_3D";
                    foreach (var item in CHouse3D.all3DWallParent)
                    {
                        if (item != null && item.name.Contains(winDto.wallGUID))
                        {
                            window3DObj.transform.parent = item.transform;
                            break;
                        }
                    }

                    float floorHeight = (float)winDto.marginFloor;
                    // Only the height is replaced: marginFloor divided by ShareMethods.exceptNum.
                    // CreateHoleData uses the same divisor in reverse, multiplying 3D hit x and z
                    // by it to get plan coordinates.
                    window3DObj.transform.localPosition = new Vector3(window3DObj.transform.localPosition.x, floorHeight / ShareMethods.exceptNum, window3DObj.transform.localPosition.z);

                    window3DObj.transform.localEulerAngles = new Vector3(0f, -rotateAngle, 0f);

                    int flipX = 1, flipY = 1;
                    // flipX and flipY start at 1. Whatever GetFlipStatus returns for FlipStatus
                    // multiplies the X scale and becomes the whole Z scale.
                    ChangeDoorWin.changeDoorWin.GetFlipStatus(winDto.FlipStatus, out flipX, out flipY);

                    // X scale is real length over original length times flipX, and Y scale is real
                    // height over original height. For example, real "1500_240_1800" over original
                    // "1000_240_1200" gives (1.5·flipX, 1.5, flipY). The depth part [1] does not
                    // enter the scale.
                    window3DObj.transform.localScale = new Vector3(float.Parse(realSizeParts[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeParts[0]) * flipX,
                                                                  float.Parse(realSizeParts[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeParts[2]) * 1,
                                                                  flipY);
                    // Under ProviderVersion 2 the model is moved along its local forward axis by
                    // half the depth, realSize[1] / exceptNum / Scale / 2. It moves backward when
                    // anchored to its own wall, except for defultYangTai, which is not moved. It
                    // moves forward when wallGUID names another wall (longer than 5 characters),
                    // and backward otherwise.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        if (wallDto.gUID == winDto.wallGUID)//锚着的是自己墙
                        {
                            //假的阳台， 用于调节阳台的相关处理。
                            if (proDto.proSort == ProduceSortList.defultYangTai)
                            {

                            }
                            else
                            {
                                float translateToFront = float.Parse(realSizeParts[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                                window3DObj.transform.position += window3DObj.transform.TransformDirection(Vector3.forward * -translateToFront);
                            }
                        }
                        else if (winDto.wallGUID != null && winDto.wallGUID.Length > 5)//锚着别的墙
                        {
                            float translateToBack = float.Parse(realSizeParts[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                            window3DObj.transform.position += window3DObj.transform.TransformDirection(Vector3.forward * translateToBack);
                        }
                        else
                        {
                            float translateToFront = float.Parse(realSizeParts[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
                            window3DObj.transform.position += window3DObj.transform.TransformDirection(Vector3.forward * -translateToFront);
                        }

                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            GameObject qunTouObj = ShareMethods.GetSubGameObjectBySubName(window3DObj.transform.GetChild(0).gameObject, "Furniture_XNT");
                        }


                    }

                    // Mini-version products get their textures set directly. Others start the
                    // DownLoadTexture coroutine, so their textures can arrive after this coroutine
                    // has moved on.
                    if (proDto.isMiniVersion)
                    {
                        CHouse3D_DragObject.current.SetMiniVersion3DProTexture(window3DObj, proDto);
                    }
                    else
                    {
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(window3DObj, proDto));//3D这个 窗口和门都加载并且赋值材质修改。
                    }

                    // A ProviderVersion 1 balcony is pushed 0.06 along its local forward axis.
                    // TransformDirection ignores scale, so this is 0.06 world units whatever the
                    // model's scale.
                    if (proDto.proSort == ProduceSortList.defultYangTai && ShareMethods.currentProgramData.ProviderVersion == 1)//3d版阳台。 2d版的弥补3d版本结构上的缺陷
                    {
                        window3DObj.transform.position += window3DObj.transform.TransformDirection(Vector3.forward * 0.06f);
                    }

                    if (ShareMethods.is3D && proDto != null)
                    {
                        // The product's download-complete status is reported only in 3D mode.
                        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                    }

                    // The shared 3D load counter is incremented, and the running total is reported
                    // after each model is created.
                    ShareMethods.my3DProductTheCurrentLoad++;
                    CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);

                    ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(wallDto);
                }


                // These refresh steps run whether or not a 3D model was created: wall marking
                // lines, mirroring by FlipStatus on the window GUID, and the model mesh list.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 6");
                DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(winDto.FlipStatus, winDto.gUID, true, true);
                CHouse3D.cHouse3D.ShowModelMeshList();
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj Destroy key = " + key);

            // The loading boxes for this key are destroyed even when the window DTO was null.
            _2DLoadingBoxDic.Destroy(key);
            _3DLoadingBoxDic.Destroy(key);
            loadingBoxs.Destroy(key);


            // Waits one frame before dropping the DTO, so the entry stays in _winDtoDic for that
            // frame.
            yield return 0;
            _winDtoDic.Remove(key);


        }
        #region 墙体处理井字窗户
        // Waits one more frame, then rebuilds the mesh of each collected wall. When the key check
        // failed, no frame-delayed work runs beyond this wait.
        yield return 0;

        foreach (var wallGUID in _reloadWalls.Keys)
        {
            RoomWallDto wall = _reloadWalls[wallGUID];
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
        }
        #endregion
        _reloadWalls = null;
        waitingLoadCopy = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj end");
    }
    #endregion
    #region Createholedata 创建普通hole
    /// <summary>
    /// 创建hole数据
    /// </summary>
    private void CreateHoleData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint)
    {
        // Validates the drop target and reports the result through fnDragProDontAdd: true rejects
        // the drop, false accepts it. The method then either retargets an existing opening or
        // creates a new one, records undo, and starts the matching loading box.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleData start");
        FurnitureInfo3D furnitureScript = null;
        // With no hit object the drop is rejected at once.
        if (curHitObj == null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return");
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // basicsProviderType 2 accepts only existing openings: the default-opening tags, Hole, or
        // furniture whose myProSort is defaultWallHole. A plain wall is rejected, so the new-hole
        // branch below is never reached in this mode.
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 1111");
            if (curHitObj.CompareTag("Furniture"))
                furnitureScript = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();


            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole")
                                            || curHitObj.CompareTag("3DDefaultYaKouTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else if (furnitureScript != null && furnitureScript.myProSort == ProduceSortList.defaultWallHole)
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
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData2222");
            // Other provider types accept a wall that belongs to a non-deleted room, or the two
            // default-opening tags. A Hole-tagged object is rejected here.
            if (curHitObj.CompareTag("Wall"))
            {
                string hitName = null;
                // In 3D the wall GUID is the parent's name. In 2D, or in 3D when there is no
                // parent, it is the hit object's own name.
                if (is3D && curHitObj.transform.parent != null)
                {
                    if (curHitObj.transform.parent != null)
                    {
                        hitName = curHitObj.transform.parent.name;
                    }
                }
                else
                {
                    hitName = curHitObj.name;
                }
                if (hitName == null)
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
                bool isRoomWall = false;
                // Rooms that are null or have DeleteStatus 1 are skipped, so a wall listed only by
                // deleted rooms is rejected.
                foreach (RoomDto rItem in ShareMethods.currentProgramData.RoomList)
                {
                    if (rItem == null || rItem.DeleteStatus == 1)
                        continue;
                    if (rItem.WallGUIDList != null && rItem.WallGUIDList.Count > 0 && rItem.WallGUIDList.Contains(hitName))
                    {
                        isRoomWall = true;
                        break;
                    }
                }

                if (isRoomWall == false)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }

                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
        }
        // These conditions mirror the acceptance checks above. In provider type 2 every accepted
        // target counts as a default hole; in other types only the default-opening tags do, and a
        // wall leads to a new hole.
        bool isDefaultHole = false;
        RoomWallHoleDto yakongDto = null;
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole")
                                           || curHitObj.CompareTag("3DDefaultYaKouTag") || (furnitureScript != null && furnitureScript.myProSort == ProduceSortList.defaultWallHole))
            {
                isDefaultHole = true;
            }
        }
        else if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
        {
            isDefaultHole = true;
        }
        if (isDefaultHole)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 33333");
            //判断2D默认孔洞和窗洞；
            string hitObjName = curHitObj.name;
            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
            {
                if (ShareMethods.currentProgramData.basicsProviderType == 2)
                {
                    // For provider type 2, the opening DTO is found through the
                    // DoubleFaceAttachment on the 2D default-opening object.
                    GaiaDrawingEnginee.Attachment.DoubleFaceAttachment attachMents = null;
                    if (curHitObj.CompareTag("2DDefaultYaKouTag"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData qqq");
                        if (curHitObj.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            attachMents = curHitObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                    }
                    else if (curHitObj.CompareTag("3DDefaultYaKouTag") && curHitObj.transform.parent != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData www");
                        // The text before the first '_' in the parent's name names the 2D object,
                        // found under accurateDraw2DParent. For example, "abc_3D" gives "abc".
                        // hitObjName switches to that name, so the 2D object is the one deleted
                        // later.
                        string n2dObjName = curHitObj.transform.parent.name.Split(new char[] { '_' })[0];
                        hitObjName = n2dObjName;
                        GameObject n2dDefaultYaKouObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, n2dObjName);
                        if (n2dDefaultYaKouObj != null && n2dDefaultYaKouObj.GetComponent<DoubleFaceAttachmentData>() != null)
                        {
                            attachMents = n2dDefaultYaKouObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        }
                    }
                    if (attachMents != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData eee");
                        // The wall-face GUID is tried first. The back GUID is used only when the
                        // face GUID is null or 5 characters or fewer, and the hole is matched on
                        // the attachment's GUID.
                        if (attachMents.AttachedWallFaceGUID != null && attachMents.AttachedWallFaceGUID.Length > 5)
                        {
                            var wallDto = ShareMethods.GetWallDataByGUID(attachMents.AttachedWallFaceGUID);
                            if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                            {
                                foreach (var item in wallDto.WallHoleList)
                                {
                                    if (item.gUID == attachMents.GUID)
                                    {
                                        yakongDto = item;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (attachMents.AttachedWallBackGUID != null && attachMents.AttachedWallBackGUID.Length > 5)
                        {
                            var wallDto = ShareMethods.GetWallDataByGUID(attachMents.AttachedWallBackGUID);
                            if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                            {
                                foreach (var item in wallDto.WallHoleList)
                                {
                                    if (item.gUID == attachMents.GUID)
                                    {
                                        yakongDto = item;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The default-opening tags are resolved to their hole DTO on the owning wall.
                    if (curHitObj.CompareTag("2DDefaultYaKouTag"))
                    {
                        if (curHitObj.transform.parent != null)
                        {
                            // In 2D the default opening's parent is named after its wall, and the
                            // hole is matched on the opening object's own name.
                            var wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                            foreach (var item in wallDto.WallHoleList)
                            {
                                if (item != null && item.gUID == hitObjName)
                                {
                                    yakongDto = item;
                                    break;
                                }
                            }
                        }
                    }
                    else if (curHitObj.CompareTag("3DDefaultYaKouTag"))
                    {
                        // The 3D default opening sits three levels below its wall: its grandparent
                        // is named after the 2D opening and the next level up is named after the
                        // wall.
                        string n2dWinObjName = curHitObj.transform.parent.parent.name.Split(new char[] { '_' })[0];
                        // hitObjName becomes the 2D opening's name, so the later delete targets
                        // the 2D object rather than the 3D hit object.
                        hitObjName = n2dWinObjName;
                        if (curHitObj.transform.parent != null)
                        {
                            var wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.parent.parent.name);
                            foreach (var item in wallDto.WallHoleList)
                            {
                                if (item != null && item.gUID == hitObjName)
                                {
                                    yakongDto = item;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Hole"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 44444");
                if (curHitObj.transform.parent != null)
                {
                    // A Hole-tagged object is named by its hole GUID under a parent named by its
                    // wall GUID. This branch is only reachable with basicsProviderType 2.
                    var wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                    {
                        foreach (var item in wallDto.WallHoleList)
                        {
                            if (item.gUID == curHitObj.name)
                            {
                                yakongDto = item;
                                break;
                            }
                        }
                    }
                }
            }
            else if (curHitObj.CompareTag("Furniture"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 5555");
                if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
                {
                    // For hole furniture the wall comes from FurnitureInfo3D.parentWall.
                    // hitObjName is replaced by myProGUID only when a matching hole is found.
                    var wallDto = ShareMethods.GetWallDataByGUID(furnitureScript.parentWall.name);
                    if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                    {
                        foreach (var item in wallDto.WallHoleList)
                        {
                            if (item.gUID == furnitureScript.myProGUID)
                            {
                                hitObjName = furnitureScript.myProGUID;
                                yakongDto = item;
                                break;
                            }
                        }
                    }
                }
            }
            // If no hole DTO was found the method simply returns, although fnDragProDontAdd(false)
            // has already accepted the drop.
            if (yakongDto == null)
                return;
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 66666");
            // The undo step is recorded before the fields below are overwritten. 3D records it as
            // AddDoorOrWin and 2D as ReplaceDoorWin.
            if (is3D)
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, yakongDto);
            else
            {

                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ReplaceDoorWin, null, null, null, null, null, null, yakongDto);
            }

            //重新赋值
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 77777");
            // Only originalSize, name, product ID and the default flag change. realSize, position,
            // floor margin and flip state stay from the existing opening, so the new product fills
            // the old opening's size and place.
            double tLength = (double)proDto.ModelList[0].Length;
            double tWeight = (double)proDto.ModelList[0].Weight;
            double tHeight = (double)proDto.ModelList[0].Height;
            yakongDto.originalSize = string.Format("{0}_{1}_{2}", tLength, tWeight, tHeight);
            yakongDto.name = proDto.Name;
            yakongDto.doorProductID = proDto.ID;
            yakongDto.isGaiaDefault = false;
            //窗可能有光源删除不了这个物体要删除掉他
            if (hitObjName != null)
            {
                // The old opening's object is removed by name: the 2D name for default openings,
                // or the product GUID for hole furniture.
                AccurateDrawCreateGObj.current.deleteGobj(hitObjName);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 88888");
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData begin");
            // A new hole gets a fresh GUID and isMiniVersion from the product. Its wall GUID comes
            // from the parent's name in 3D and the hit object's name in 2D.
            yakongDto = new RoomWallHoleDto();
            yakongDto.isMiniVersion = proDto.isMiniVersion;
            yakongDto.gUID = Guid.NewGuid().ToString();
            if (is3D)
            {
                if (curHitObj.transform.parent != null)
                {
                    yakongDto.wallGUID = curHitObj.transform.parent.name;
                }
            }
            else
            {
                yakongDto.wallGUID = curHitObj.name;
            }
            yakongDto.name = proDto.Name;
            yakongDto.doorProductID = proDto.ID;
            // Flip defaults to "00" and becomes "01" when Get2DWallMeshInRoom reports a second
            // room for the wall.
            yakongDto.FlipStatus = "00";
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yakongDto.wallGUID);
            RoomDto btRoom = null;
            RoomDto larRoom = null;
            ShareMethods.Get2DWallMeshInRoom(wallDto, out btRoom, out larRoom);
            if (larRoom != null)
            {
                yakongDto.FlipStatus = "01";
            }

            double tWallFullLength = (double)proDto.ModelList[0].ProductLength;
            double tWallOpenCenterY = (double)proDto.ModelList[0].ProductWeight;
            double tWallOpenHeight = (double)proDto.ModelList[0].ProductHeight;
            double tLength = (double)proDto.ModelList[0].Length;
            double tWeight = (double)proDto.ModelList[0].Weight;
            double tHeight = (double)proDto.ModelList[0].Height;
            // realSize comes from the Product* dimensions and originalSize from the plain
            // dimensions. CreateWinGobj divides part 0 and part 2 of these to scale the 3D model.
            yakongDto.realSize = string.Format("{0}_{1}_{2}", tWallFullLength, tWallOpenCenterY, tWallOpenHeight);
            yakongDto.originalSize = string.Format("{0}_{1}_{2}", tLength, tWeight, tHeight);
            yakongDto.marginFloor = ShareMethods.zeroY;
            RoomWallDto currentWall = ShareMethods.GetWallDataByGUID(yakongDto.wallGUID);

            // The method returns when the wall cannot be found, before any undo step or loading
            // box is created.
            if (currentWall == null)
            {
                return;
            }
            if (currentWall != null && currentWall.WallDoorList == null)
            {
                currentWall.WallDoorList = new List<RoomWallDoorDto>();
            }
            RoomPointDto beginPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(currentWall, out beginPoint, out endPoint);
            Vector2 realPoints = Vector2.zero;
            // The hit point becomes plan coordinates. In 3D, x and z are multiplied by exceptNum.
            // In 2D the shared _localPointHelper is moved under houseParent at the hit point and
            // its local x, y are read; the helper stays parented there.
            if (is3D)
            {
                realPoints = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            }
            else
            {
                _localPointHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                _localPointHelper.transform.localScale = new Vector3(1, 1, 1);
                _localPointHelper.transform.position = curHitPoint;
                realPoints = new Vector2(_localPointHelper.transform.localPosition.x, _localPointHelper.transform.localPosition.y);
            }
            // This is a straight-line distance from the wall's begin point, not a projection onto
            // the wall, so a hit off the wall line adds its perpendicular offset.
            yakongDto.distanceFromStart = Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), realPoints);
            float wallLengthTemp = 0;
            Vector2 tgBeginPoint = new Vector2();
            Vector2 tgEndPoint = new Vector2();
            if (beginPoint != null && endPoint != null)
            {
                tgBeginPoint = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                tgEndPoint = new Vector2((float)endPoint.x, (float)endPoint.y);
                wallLengthTemp = Vector2.Distance(tgBeginPoint, tgEndPoint);
            }


            // The opening width in plan units is tWallFullLength / furnitureScale. If it exceeds
            // the wall, the opening is centered and shrunk to the wall. For example, wall 300 with
            // width 400 gives distanceFromStart 150 and a stored length of 300 · furnitureScale.
            if ((tWallFullLength / ShareMethods.furnitureScale) > wallLengthTemp)
            {
                realPoints = (tgBeginPoint + tgEndPoint) / 2;
                tWallFullLength = wallLengthTemp * ShareMethods.furnitureScale;
                yakongDto.realSize = string.Format("{0}_{1}_{2}", tWallFullLength, tWallOpenCenterY, tWallOpenHeight);
                yakongDto.distanceFromStart = wallLengthTemp / 2;
            }
            else
            {
                // The two ends are placed half a width either side of the hit distance. An end
                // counts as off the wall when begin-to-end plus end-to-wall-end differs from the
                // wall length by more than 5. For example, wall 500, width 200 and hit at 450 put
                // an end 550 from begin: 550 + 50 - 500 = 100.
                float hitLength = Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), realPoints);
                Vector2 openingBeginPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(tgBeginPoint, tgEndPoint, hitLength - (float)(tWallFullLength / ShareMethods.furnitureScale / 2));
                Vector2 openingEndPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(tgBeginPoint, tgEndPoint, hitLength + (float)(tWallFullLength / ShareMethods.furnitureScale / 2));
                if (Mathf.Abs(wallLengthTemp - Vector2.Distance(tgBeginPoint, openingBeginPoint) - Vector2.Distance(tgEndPoint, openingBeginPoint)) > 5f
                    || Mathf.Abs(wallLengthTemp - Vector2.Distance(tgBeginPoint, openingEndPoint) - Vector2.Distance(tgEndPoint, openingEndPoint)) > 5f)
                {
                    // When the opening start lies farther from begin than the opening end lies
                    // from the wall end, the overflow is at the far end. The opening is then
                    // pushed back so its edge meets the wall end: in the example, 500 - 100 = 400.
                    // Otherwise its edge meets the begin point, at half a width.
                    if (Vector2.Distance(tgBeginPoint, openingBeginPoint) > Vector2.Distance(tgEndPoint, openingEndPoint))
                    {
                        yakongDto.distanceFromStart = wallLengthTemp - (float)(tWallFullLength / ShareMethods.furnitureScale / 2);
                    }
                    else
                    {
                        yakongDto.distanceFromStart = (float)(tWallFullLength / ShareMethods.furnitureScale / 2);
                    }
                    realPoints = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(tgBeginPoint, tgEndPoint, (float)yakongDto.distanceFromStart);
                    // The helper is moved to the clamped point at z -10.
                    _localPointHelper.transform.localPosition = new Vector3(realPoints.x, realPoints.y, -10f);
                }
            }
            // The new hole is added to the wall's WallHoleList, and undo records AddDoorOrWin in
            // both modes.
            currentWall.WallHoleList.Add(yakongDto);
            if (is3D)
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, yakongDto);
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddDoorOrWin, null, null, null, null, null, null, yakongDto);
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData end");


        //创建LoadingBox
        if (is3D)
        {
            // Both reused and new hole DTOs get a loading box: through the CreateHoleLoadingBox
            // coroutine in 3D, or synchronously in 2D.
            StartCoroutine(CreateHoleLoadingBox(yakongDto, proDto));
        }
        else
        {
            CreateDoorWinLoadingBoxIn2D(null, null, yakongDto, proDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 444444");
    }
    #endregion
}
