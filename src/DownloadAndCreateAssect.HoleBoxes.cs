/*
 * Places door and window openings in walls: each hole first gets a placeholder box at its spot
 * along the wall, then its product model is downloaded and put in place of the box.
 * CreateHoleLoadingBoxIn3D and CreateHoleLoadingBox register the hole by GUID in the shared
 * _holeDtoDic, loadingBoxs and _3DLoadingBoxDic (plus _2DLoadingBoxDic for the plan box). They
 * record the expected product ID in waitingLoadDic before asking DownloadManage for the asset. The
 * 3D-only path uses the key GUID + "_3D" and finishes through createHoleGobjIn3DCallBack, which
 * starts CreateHoleGobjIn3D. That coroutine checks the waiting entry, builds or re-places the
 * model on its wall, and then clears the hole's entries. The registrations are made before the
 * download call, so the completion can find the box and the hole data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Builds only the 3D placeholder for a hole and queues its download; a null proDto is looked
    /// up by the hole's doorProductID. When the wall's begin and end points are not found, neither
    /// a box nor a download is started.
    /// </summary>
    public IEnumerator CreateHoleLoadingBoxIn3D(RoomWallHoleDto _holeData, Products proDto)
    {
        // The numbered diagnosis messages mark progress through the steps of the method.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D start");
        if (_holeData != null)
        {
            GameObject gaBox3D = null;
          	if(proDto == null) {
                proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID);
            }
            Vector3 vcScreen = Vector3.zero;
          
            //===========1.find wall gameobject

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 1");
            RoomWallDto _wall = null;
            float distanceFromStart = 0;
            // The front wall wins: backWallGUID and its distance are used only when wallGUID is
            // null or has five or fewer characters. If neither qualifies, _wall stays null and the
            // distance stays 0.
            if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
            {
                _wall = ShareMethods.GetWallDataByGUID(_holeData.wallGUID);
                distanceFromStart = (float)_holeData.distanceFromStart;
            }
            else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
            {
                _wall = ShareMethods.GetWallDataByGUID(_holeData.backWallGUID);
                distanceFromStart = (float)_holeData.backWallDistanceFromStart;
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 2");
            RoomPointDto bP = null;
            RoomPointDto eP = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
            if (bP != null && eP != null)
            {
                Vector2 bPV2 = new Vector2(bP.x, bP.y);
                Vector2 ePV2 = new Vector2(eP.x, eP.y);
                // MoveTowards walks distanceFromStart from the begin point toward the end point
                // and stops at the end. For example, begin (0,0) and end (4000,0) with distance
                // 1000 give (1000,0), while distance 5000 gives (4000,0).
                Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, distanceFromStart);
                // The angle of the wall line, negated below and used as the Y rotation so the box
                // lines up with the wall.
                float angleForZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                //=====2.create loading box

                float x3D = newPoint.x;
                float y3D = newPoint.y;

                if (proDto != null)
                {
                    // A placeholder is made only when the prefab exists and the product has at
                    // least one model. Otherwise the download below still starts, but no box and
                    // no _3DLoadingBoxDic entry are made for this hole.
                    if (CHouse2D.cHouse2D.ga2DBox && proDto.ModelList.Count > 0)
                    {
                        // Model sizes are divided by 1000. For example, Length 900, Weight 240 and
                        // Height 2100 give a scale of (0.9, 0.24, 2.1), with Weight on the second
                        // axis.
                        float widthFor2DBox = (float)proDto.ModelList[0].Length/ 1000f;
                        float la2sFor2DBox = (float)proDto.ModelList[0].Weight/ 1000f;
                        float heightFor2DBox = (float)proDto.ModelList[0].Height/ 1000f;
                        Vector3 proBoxScale = new Vector3(widthFor2DBox, la2sFor2DBox, heightFor2DBox);
                        // Plan X and Y become world X and Z, and marginFloor becomes the height;
                        // all three are divided by ShareMethods.exceptNum.
                        Vector3 pos3D = new Vector3(x3D / ShareMethods.exceptNum, _holeData.marginFloor / ShareMethods.exceptNum, y3D / ShareMethods.exceptNum);
                        GameObject boxIn3D = GameObject.Instantiate(CHouse2D.cHouse2D.ga2DBox, pos3D, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
                        boxIn3D.transform.localScale = proBoxScale;
                        // Each registration is guarded by ContainsKey, so a repeated call for the
                        // same GUID keeps the first entries.
                        if (!_holeDtoDic.ContainsKey(_holeData.gUID))
                        {
                            _holeDtoDic.Add(_holeData.gUID, _holeData);
                        }
                        BoxCollider bc = boxIn3D.AddComponent<BoxCollider>();
                        bc.size = proBoxScale;
                        if (!loadingBoxs.ContainsKey(_holeData.gUID))
                        {
                            loadingBoxs.Add(_holeData.gUID, "hole");
                        }

                        Vector3 boxRotation = CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;
                        boxIn3D.transform.localEulerAngles = new Vector3(-90f,   boxIn3D.transform.localEulerAngles.y, boxIn3D.transform.localEulerAngles.z);
                        // The box keeps this rotation: -90 about X, with the negated wall angle
                        // about Y.
                        boxIn3D.transform.localRotation = Quaternion.Euler(new Vector3(-90, -angleForZ, 0));



                        // For these three product sorts the box is dropped to world height 0,
                        // whatever marginFloor holds.
                        if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole)
                            boxIn3D.transform.position = new Vector3(boxIn3D.transform.position.x,0, boxIn3D.transform.position.z);
                        
                        gaBox3D = boxIn3D;
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 3");
                        // The "_3D" suffix matches the waiting key below and the child name
                        // searched for when the model is built.
                        gaBox3D.name = _holeData.gUID + "_3D";
                        if (!_3DLoadingBoxDic.ContainsKey(_holeData.gUID))
                        {
                            _3DLoadingBoxDic.Add(_holeData.gUID, gaBox3D);
                        }
                    }
                }
                //==========3.download the product
                if (!waitingLoadDic.ContainsKey(_holeData.gUID + "_3D"))
                {
                    // The stored product ID is compared with the finished product in
                    // CreateHoleGobjIn3D, so a completion for any other product ID does nothing
                    // for this hole.
                    waitingLoadDic.Add(_holeData.gUID + "_3D", _holeData.doorProductID);
                }
                // Completion goes to createHoleGobjIn3DCallBack, with the same GUID + "_3D" key
                // passed back as waitingGUID.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createHoleGobjIn3DCallBack, null, _holeData.gUID + "_3D");
            }
            yield return 0;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D end");
    }

    /// <summary>
    /// Matches the download callback signature and hands off to a coroutine; isError is not
    /// forwarded, and false is passed instead.
    /// </summary>
    public void createHoleGobjIn3DCallBack(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createHoleGobjIn3DCallBack");
        //===========5.create hole
        StartCoroutine(CreateHoleGobjIn3D(proDto, roomProDto, false, waitingGUID));


    }

    private IEnumerator CreateHoleGobjIn3D(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D start");
        // Lookups read a snapshot of waitingLoadDic taken on entry, while removals go to the live
        // dictionary.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        // Collects the walls that get a new model, so each wall's opening mesh is rebuilt once at
        // the end.
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
        string key_3D = waitingGUID;
        if (waitingLoadCopy.ContainsKey(key_3D))
        {
            // The hole GUID is the text before the first underscore, e.g. "abc_3D" gives "abc".
            // This relies on hole GUIDs containing no underscore.
            string key = key_3D.Split('_')[0];
            // Continues only when the finished product is the one this key is still waiting for.
            // Otherwise the box, the hole data and the load counter are left as they are.
            if (waitingLoadCopy[key_3D] == proDto.ID)
            {
                waitingLoadDic.Remove(key_3D);
                GameObject _3DBox = _3DLoadingBoxDic[key];
                _3DBox.AfterDownloaded();
                ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D key = " + key);
                RoomWallHoleDto holeDto = _holeDtoDic[key];
                GameObject parentObj = null;
                if(holeDto!=null){
                    RoomWallDto _wall = null;
                    // The parent is the first wall object whose name contains the hole's wallGUID,
                    // or, checked second for the same object, its backWallGUID.
                    foreach (GameObject gob in CHouse3D.all3DWallParent)
                    {
                        if (gob != null)
                        {
                            if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
                            {
                                if (gob.name.Contains(holeDto.wallGUID))
                                {
                                    parentObj = gob;
                                    break;
                                }
                            }
                            if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5)
                            {
                                if (gob.name.Contains(holeDto.backWallGUID))
                                {
                                    parentObj = gob;
                                    break;
                                }
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 2");
                    string flipStatus = string.Empty;
                    string[] holeSizeStrArr = new string[3];
                    string[] holeOriginalSizeStrArr = new string[3];


                    flipStatus = holeDto.FlipStatus;
                    // realSize and originalSize are underscore-separated. Index 0 feeds the X
                    // scale, index 2 the Y scale, and index 1 both the Z scale and the depth
                    // offset further down.
                    holeSizeStrArr = holeDto.realSize.Split('_');
                    holeOriginalSizeStrArr = holeDto.originalSize.Split('_');
                    // The same wall choice as when the box was made: wallGUID if it has more than
                    // five characters, otherwise backWallGUID.
                    if(holeDto.wallGUID!=null&& holeDto.wallGUID.Length>5){
                        _wall = ShareMethods.GetWallDataByGUID(holeDto.wallGUID);
                    }else{
                        _wall = ShareMethods.GetWallDataByGUID(holeDto.backWallGUID);
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 3");
                    GameObject proGO = null;
                    // A new model is made only when the wall object exists and has no child named
                    // key_3D yet; otherwise an existing child is re-placed.
                    if (parentObj != null && ShareMethods.GetSubGameObjectBySubName(parentObj, key + "_3D") == null)
                    {
                        RoomPointDto bP = null;
                        RoomPointDto eP = null;
                        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
                        Vector2 bPV2 = new Vector2(bP.x, bP.y);
                        Vector2 ePV2 = new Vector2(eP.x, eP.y);
                       
                        float angleForZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                        
                        // Only walls that receive a new model are queued for the mesh rebuild.
                        if (!_reloadWalls.ContainsKey(_wall.gUID))
                        {
                            _reloadWalls.Add(_wall.gUID, _wall);
                        }
                        
                        string _assetBundleName = proDto.ModelList[0].U3DFileUrl;
                        // The model is copied from assets cached in loaderObjectDic under the
                        // first model's U3DFileUrl. If it is not cached, proGO stays null, so no
                        // model is made and the offset step below is skipped.
                        if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(_assetBundleName))
                        {
                            proGO = GameObject.Instantiate(ShareMethods.shareMethods.loaderObjectDic[_assetBundleName]) as GameObject;
							ShareMethods.ModificationObjCollider(proGO,proDto.isMiniVersion);
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 4");
                            FurnitureInfo3D temFur3DInfo = proGO.GetComponentInChildren<FurnitureInfo3D>();
                            // FurnitureInfo3D ties the model back to its hole GUID, product sort,
                            // product and wall object; myType is set to 3 on this path.
                            temFur3DInfo.myType = 3;
                            temFur3DInfo.myProGUID = holeDto.gUID;
                            temFur3DInfo.myProSort = proDto.proSort;
                            temFur3DInfo.furniture = proGO;
                            temFur3DInfo.dtoParms = proDto;
                            temFur3DInfo.parentWall = ShareMethods.GetWallGObj(_wall);
                            // The box position is copied while proGO has no parent. Assigning the
                            // parent next keeps that world position, and after that only the local
                            // height is replaced by marginFloor.
                            proGO.transform.localPosition = _3DBox.transform.localPosition;
                            proGO.name = holeDto.gUID + "_3D";
                            proGO.transform.parent = parentObj.transform;  

                            float yValue = (float)holeDto.marginFloor;
                            

                            proGO.transform.localPosition = new Vector3(proGO.transform.localPosition.x, yValue/ ShareMethods.exceptNum, proGO.transform.localPosition.z);
                            // The model turns about Y only, unlike the placeholder, which is also
                            // tilted -90 about X.
                            proGO.transform.localEulerAngles = new Vector3(0, -angleForZ, 0);
                            int hStatus = 1;
                            int vStatus = 1;
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(flipStatus, out hStatus, out vStatus);
                            // Scale is real size over original size. For example, realSize
                            // "1000_240_2100" over originalSize "800_240_2100" gives (1.25 ×
                            // hStatus, 1, 1), where hStatus comes from FlipStatus.
                            float scalex = (float.Parse(holeSizeStrArr[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeOriginalSizeStrArr[0])) * hStatus;
                            float scaley = (float.Parse(holeSizeStrArr[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeOriginalSizeStrArr[2]));
                            float scalez = (float.Parse(holeSizeStrArr[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeOriginalSizeStrArr[1]));

                            // Each factor at or below 0.001 is raised to 0.001, so the model never
                            // collapses to zero size.
                            if (scalex <= 0.001f)
                                scalex = 0.001f;

                            if (scaley <= 0.001f)
                                scaley = 0.001f;

                            if (scalez <= 0.001f)
                                scalez = 0.001f;
                            proGO.transform.localScale = new Vector3(scalex, scaley, scalez);

                            // Mini-version products get their textures set at once; for other
                            // products a texture download coroutine is started, which finishes
                            // later.
                            if(proDto.isMiniVersion)
                            {
                                CHouse3D_DragObject.current.SetMiniVersion3DProTexture(proGO, proDto);
                            }else{
                                StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(proGO, proDto));
                            }
                             
                            // Once the model is placed, the wall marking lines are redrawn, the
                            // hole's flip state is applied, and the model mesh list is shown
                            // again.
                            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                            ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(holeDto.FlipStatus, holeDto.gUID, true, true);
                            CHouse3D.cHouse3D.ShowModelMeshList();
                            if (ShareMethods.is3D && proDto != null)
                            {
                                // The product's load status is reported only in 3D mode.
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }
                        }
                    }
                    else
                    {
                         ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 5");
                        // Reached when the wall object is missing or a child named key_3D already
                        // exists; only an existing child is updated.
                        proGO = ShareMethods.GetSubGameObjectBySubName(parentObj, key + "_3D");
                        if (proGO != null)
                        {
                             RoomPointDto bP = null;
                             RoomPointDto eP = null;
                             ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);
                             Vector2 bPV2 = new Vector2(bP.x, bP.y);
                             Vector2 ePV2 = new Vector2(eP.x, eP.y);
                             float angleForZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bPV2, ePV2);
                            
                            proGO.transform.localEulerAngles = new Vector3(0, -angleForZ, 0);

                            Vector2 newPoint = Vector2.zero;
                            // The distance is taken from whichever side's GUID matches the wall in
                            // use.
                            if(_wall.gUID == holeDto.wallGUID)
                            {
                                newPoint = Vector2.MoveTowards(bPV2, ePV2, holeDto.distanceFromStart);
                            }
                            else
                            {
                                newPoint = Vector2.MoveTowards(bPV2, ePV2, holeDto.backWallDistanceFromStart);
                            }

                            float x3D = newPoint.x;
                            float y3D = newPoint.y;
                            float z3D = (float)holeDto.marginFloor / ShareMethods.exceptNum;
                            // The position is rebuilt in the wall's local space from the plan
                            // point and marginFloor, each divided by exceptNum.
                            Vector3 pos3D = new Vector3(x3D / ShareMethods.exceptNum, z3D, y3D / ShareMethods.exceptNum);
                            proGO.transform.localPosition = pos3D;

                            int hStatus = 1;
                            int vStatus = 1;
                            ChangeDoorWin.changeDoorWin.GetFlipStatus(flipStatus, out hStatus, out vStatus);

                            float scalex = (float.Parse(holeSizeStrArr[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeOriginalSizeStrArr[0])) * hStatus;
                            float scaley = (float.Parse(holeSizeStrArr[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeOriginalSizeStrArr[2]));
                            // On this path vStatus also multiplies the Z scale.
                            float scalez = (float.Parse(holeSizeStrArr[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeOriginalSizeStrArr[1])) * vStatus;
                            proGO.transform.localScale = new Vector3(scalex, scaley, scalez);
                        }

                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 6");
                    // With ProviderVersion 2, the model is shifted by half the depth entry along
                    // its own forward axis. For example, a depth of 240 moves it 120 / exceptNum /
                    // Scale units.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2 && proGO != null)
                    {

                        // The shift is backward when the wall in use is the hole's wallGUID wall,
                        // or when only backWallGUID is set. It is forward when wallGUID is set but
                        // a different wall is in use.
                        if (_wall.gUID == holeDto.wallGUID)
                        {
                            float offset = float.Parse(holeSizeStrArr[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale;
                            offset = 0.5f * offset;
                            proGO.transform.position += proGO.transform.TransformDirection(Vector3.forward * -offset);
                        }
                        else if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
                        {
                            float offset = float.Parse(holeSizeStrArr[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale;
                            offset = 0.5f * offset;

                            proGO.transform.position += proGO.transform.TransformDirection(Vector3.forward * offset);
                        }
                        else
                        {
                            float offset = float.Parse(holeSizeStrArr[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale;
                            offset = 0.5f * offset;
                            proGO.transform.position += proGO.transform.TransformDirection(Vector3.forward * -offset);
                        }



                        if (ShareMethods.currentProgramData.basicsProviderType == 2)
                        {
                            GameObject offsetObj = ShareMethods.GetSubGameObjectBySubName(proGO.transform.GetChild(0).gameObject, "Furniture_XNT");
                        }
                    }

                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 7");
                // Waits a frame before counting this hole as loaded.
                yield return 0;
                // The shared load counter goes up once for each finished hole, and the new total
                // is reported to the scene controller.
                ShareMethods.my3DProductTheCurrentLoad++;
                CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);

                ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D Destroy key = " + key);
                // Clears the hole's placeholder, hole data and loading marker under the bare GUID;
                // the waiting entry was already removed above.
                _3DLoadingBoxDic.Destroy(key);
                _holeDtoDic.Remove(key);

                loadingBoxs.Destroy(key);
            }
        }
        yield return 0;
        // For providers other than version 2, the wall mesh with its openings is rebuilt for each
        // wall that received a new model.
        if (ShareMethods.currentProgramData.ProviderVersion != 2)
        {
            foreach (string s in _reloadWalls.Keys)
            {
                RoomWallDto _wall = _reloadWalls[s];
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wall);
            }
        }

        _reloadWalls = null;
        waitingLoadCopy = null;


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D end");

    }


    /// <summary>
    /// reload box
    /// </summary>
    /// <param name="_holeData"></param>
    /// <param name="proDto"></param>
    /// <returns></returns>
    public IEnumerator CreateHoleLoadingBox(RoomWallHoleDto _holeData, Products proDto)
    {
        // Builds the 2D plan box and, through CHouse2D, its 3D counterpart, then queues the
        // download. The hole must resolve to a wall with begin and end points, and the product
        // must have a model, since both are read directly.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox start");
       	if(proDto == null){
            proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID);
        }
        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        Vector3 vcScreen = Vector3.zero;

        //===========1.find wall gameobject
        string wallGUID = null;
        float distanceFromStart = 0;
        // The same front-wall-first rule as the 3D-only path; when neither GUID qualifies,
        // wallGUID stays null and the distance stays 0.
        if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
        {
            wallGUID = _holeData.wallGUID;
            distanceFromStart = (float)_holeData.distanceFromStart;
        }
        else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
        {
            wallGUID = _holeData.backWallGUID;
            distanceFromStart = (float)_holeData.backWallDistanceFromStart;
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox 1");
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomPointDto bP = null;
        RoomPointDto eP = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out bP, out eP);



        Vector2 bPV2 = new Vector2(bP.x, bP.y);
        Vector2 ePV2 = new Vector2(eP.x, eP.y);
        Vector2 newPoint = Vector2.MoveTowards(bPV2, ePV2, distanceFromStart);
        //=====2.create loading box
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);

        // The plan box's first child is moved to layer 20.
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);
        // Width comes from Length and depth from Weight, divided by furnitureScale and truncated
        // to an int, e.g. 905 / 10 gives 90. The middle scale is fixed at 5.
        int width = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
        int height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
        gaBox2D.transform.localScale = new Vector3(width, 5, height);
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);
        gaBox2D.name = _holeData.gUID;
        BoxCollider gaBox2DBox = gaBox2D.AddComponent<BoxCollider>();
        gaBox2DBox.size = new Vector3(1f, 1f, 1f);
        if (!loadingBoxs.ContainsKey(_holeData.gUID))
        {
            loadingBoxs.Add(_holeData.gUID, "hole");
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox 2");
        bool Is2DYes = true;
        if (_wall != null && ShareMethods.getWallObjectByGUID(_wall.gUID) != null)
            gaBox2D.transform.parent = ShareMethods.GetWallGObj(_wall).transform;

        // Reparenting above keeps the world position, so the plan point is set again here to apply
        // in the wall's local space.
        gaBox2D.transform.localPosition = new Vector3(newPoint.x, newPoint.y, -6);

        if (Is2DYes)
        {
            Vector2 position = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
            // fnStartLoadBoxIn3D returns the matching 3D placeholder through gaBox3D, under the
            // hole GUID name; both boxes get unit-size colliders.
            CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, position, gaBox2D, out gaBox3D, gaBox2D.name,0);

            BoxCollider gaBox3DBox = gaBox3D.AddComponent<BoxCollider>();
            gaBox3DBox.size = new Vector3(1f, 1f, 1f);
            // The plan box, the 3D box and the hole data are all filed under the bare hole GUID.
            if (!_2DLoadingBoxDic.ContainsKey(_holeData.gUID))
            {
                _2DLoadingBoxDic.Add(_holeData.gUID, gaBox2D);
            }
            if (!_3DLoadingBoxDic.ContainsKey(_holeData.gUID))
            {
                _3DLoadingBoxDic.Add(_holeData.gUID, gaBox3D);
            }
            if (!_holeDtoDic.ContainsKey(_holeData.gUID))
            {
                _holeDtoDic.Add(_holeData.gUID, _holeData);
            }

            //===========3.download the product

            if (!waitingLoadDic.ContainsKey(_holeData.gUID))
            {
                // This path waits under the bare GUID and completes through downloadAssetEnd, so
                // its waiting keys never collide with the "_3D" keys of the 3D-only path.
                waitingLoadDic.Add(_holeData.gUID, _holeData.doorProductID);
            }
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _holeData.gUID);
        }
        else
        {
            _wall.WallHoleList.Remove(_holeData);
            
            Destroy(gaBox2D);
            yield return 0;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox end");
    }

}
