/*
 * Builds the doors, windows and holes of a floor plan in two stages. In the first stage,
 * CreateDoorWinLoadingBoxIn2D and CreateDoorWinBoxIn3D put placeholder boxes at the item's spot on
 * its wall. They record each item in shared dictionaries keyed by the item GUID: loadingBoxs,
 * _2DLoadingBoxDic or _3DLoadingBoxDic, waitingLoadDic, and the DTO dictionary for its kind. They
 * then ask DownloadManage for the 2D texture or the 3D asset. In the second stage, CreateDoorGobj
 * finishes a door whose GUID is still pending under its product ID: it builds the 2D plan graphic
 * and, if the 3D asset is cached, the 3D model, then destroys the placeholders and rebuilds the
 * wall meshes. createDoorWin2DGObjByScaningData builds a 2D door or window straight from scanned
 * data with no download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using ZXing;
using UnityEngine.SceneManagement;

using GaiaDrawingEnginee;
using LitJson;

public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// 创建门的模型
    /// </summary>
    /// <returns>The door GO bj.</returns>
    /// <param name="proDto">Pro dto.</param>
    /// <param name="waitingGUID">Waiting GU.</param>
    private IEnumerator CreateDoorGobj(Products proDto,string waitingGUID)
    {
        // Coroutine that finishes one door. The creation work runs only when waitingGUID is still
        // pending in waitingLoadDic and maps to proDto.ID. Any other call only logs, yields twice
        // and loops over an empty wall set.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj start ");

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorGobj begin");

        // The match test reads this snapshot, while the removal just below edits the live
        // waitingLoadDic.
        Dictionary<string,string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);

        // Holds the walls whose 3D door and window meshes are rebuilt after the yields at the end.
        // Because it is keyed by wall GUID, each wall is rebuilt at most once.
        Dictionary<string,RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();//后面会重新得重载相应墙的mesh

        string _gGUID = waitingGUID;

        // Both conditions must hold: the GUID is pending, and the product ID stored for it by
        // CreateDoorWinLoadingBoxIn2D equals proDto.ID. The entry is removed before any work, so a
        // second call with the same GUID fails this test.
        if(waitingLoadCopy.ContainsKey(waitingGUID) && waitingLoadCopy[_gGUID] == proDto.ID){
            waitingLoadDic.Remove(_gGUID);

            RoomWallDoorDto doorDto = null;
            // If no door DTO was stored, nothing is built. The GUID has still left waitingLoadDic,
            // and the Remove on _doorDtoDic after the yield is then a no-op.
            if (_doorDtoDic.ContainsKey(_gGUID))
            {
                doorDto = _doorDtoDic[_gGUID];
            }

            if (doorDto != null)
            {
                GameObject loadingBox2D = null;
                // This is the 2D placeholder from CreateDoorWinLoadingBoxIn2D. It is kept in a
                // local because its position and parent are copied onto the new plan graphic
                // before the placeholder is destroyed.
                if (_2DLoadingBoxDic.ContainsKey(_gGUID))
                {
                    loadingBox2D = _2DLoadingBoxDic[_gGUID];
                    loadingBox2D.AfterDownloaded();
                }

                GameObject loadingBox3D = null;
                // This is the 3D placeholder from CreateDoorWinBoxIn3D. The 3D model is built
                // below only when it exists.
                if (_3DLoadingBoxDic.ContainsKey(_gGUID))
                {
                    loadingBox3D = _3DLoadingBoxDic[_gGUID];
                    loadingBox3D.AfterDownloaded();
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj key = "+_gGUID);
                string wGUID = null;
                // wallGUID is used when it is longer than five characters, and backWallGUID
                // otherwise. If neither qualifies, wGUID stays null and is passed on that way. The
                // other methods in this class pick the wall with the same rule.
                if (doorDto.wallGUID != null && doorDto.wallGUID.Length > 5)
                {
                    wGUID = doorDto.wallGUID;
                }
                else if (doorDto.backWallGUID != null && doorDto.backWallGUID.Length > 5)
                {
                    wGUID = doorDto.backWallGUID;
                }

                RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wGUID);

                RoomPointDto spdto = null;
                RoomPointDto epdto = null;
                // The wall's start and end points give its direction. The angle from anglefromLine
                // rotates the 2D graphic (angle + 180 in ProviderVersion 1) and yaws the 3D model
                // (-angle).
                ShareMethods.GetWallBeginAndEndPoint(_wall, out spdto, out epdto);

                Vector2 _SP = new Vector2((float)spdto.x, (float)spdto.y);
                Vector2 _EP = new Vector2((float)epdto.x, (float)epdto.y);

                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_SP, _EP);

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 1 ");

				// The wall is queued even when no 3D model is built below, so its mesh is still
				// rebuilt at the end.
				if (!_reloadWalls.ContainsKey(wGUID))
				{
					_reloadWalls.Add(_wall.gUID,_wall);//需要重新载入此墙的Mesh
				}
				

                string[] realSizeArray = doorDto.realSize.Split('_');

                //创建2D上的线条图
                GameObject CreateGObj = Set2DPlanDoorWindowHoleTopImage(null,proDto.CategoryID, (int)Convert.ToDouble(realSizeArray[0]), (int)Convert.ToDouble(realSizeArray[1]));

                // The graphic is named after the door GUID, the same GUID later passed to
                // mirror_DoorAndWindow.
                CreateGObj.name = doorDto.gUID;

                CreateGObj.transform.localScale = new Vector3(1,1,1);

                realSizeArray = doorDto.realSize.Split('_');
                string[] originalSizeArray = doorDto.originalSize.Split('_');

                CreateGObj.tag = "Door";

                // ProviderVersion 1 copies the placeholder's local position, rotates by angle +
                // 180 about z, moves under the placeholder's parent, and then forces z to -10.
                // When there is no 2D placeholder, neither branch runs and the graphic keeps its
                // default transform.
                if (ShareMethods.currentProgramData.ProviderVersion == 1 && loadingBox2D != null)
                {
                    CreateGObj.transform.localPosition = loadingBox2D.transform.localPosition;
                    CreateGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180));
                    CreateGObj.transform.parent = loadingBox2D.transform.parent;
                    CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y, -10.0f);
                }
                else if (loadingBox2D != null)
                {
                    // The other provider versions keep rotation 0 and may shift the graphic up by
                    // category below. z is set to -10 after the parent change, so the depth holds
                    // in the new parent.
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 3 ");
                    CreateGObj.transform.localPosition = loadingBox2D.transform.localPosition;

                    CreateGObj.transform.parent = loadingBox2D.transform.parent;
                    CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y, -10.0f);
                    CreateGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0));


                    // flipHeight is the second realSize number truncated and then integer-divided
                    // by 10. For example, "240" gives 24, and flipHeight / 2 gives 12. The later
                    // shifts therefore move y by 12, or by 2 for the "- 10" categories.
                    int flipHeight = (int)(Convert.ToDouble(realSizeArray[1])) / 10;
                    if (CreateGObj.CompareTag("Hole"))
                    {
                        CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y + flipHeight / 2, -10.0f);
                    }

                    //如果是一体窗
                    if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                    {
                        //查找子物体中是否有  ChuangHu 组件
                        GameObject ChuangGObj = null;
                        // For category 6020 or 7325, the upward shift applies only when the
                        // graphic has a child named ChuangHu.
                        if (CreateGObj.transform.Find("ChuangHu").gameObject != null)
                        {
                            ChuangGObj = CreateGObj.transform.Find("ChuangHu").gameObject;

                            if (ChuangGObj != null)
                            {
                                CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y + flipHeight / 2, -10.0f);
                            }
                        }
                    }
                    else if (proDto.CategoryID == 7320)
                    {
                        // Categories 7320 and 7342 shift up by flipHeight / 2. Categories 7305 and
                        // 7310 below shift by flipHeight / 2 - 10. Any other category keeps the
                        // placeholder's y.
                        CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y + flipHeight / 2, -10.0f);
                    }
                    else if (proDto.CategoryID == 7342)
                    {
                        CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y + flipHeight / 2, -10.0f);
                    }
                    else if (proDto.CategoryID == 7305)
                    {
                        CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y + flipHeight / 2-10, -10.0f);
                    }
                    else if (proDto.CategoryID == 7310)
                    {
                        CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y + flipHeight / 2-10, -10.0f);
                    }
                }

                //说明3D上的Asset已经下载到了
                string modleKey = proDto.ModelList[0].U3DFileUrl;
                // modleKey is the first model's U3DFileUrl and also the key into the
                // loaderObjectDic cache. The 3D model is built only if that asset is cached and a
                // 3D placeholder exists. Otherwise only the steps after this block run, and the
                // placeholders are not destroyed here.
                if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(modleKey) && loadingBox3D != null)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 4 ");
                    // The model is a fresh instance of the cached loaded object, so each door gets
                    // its own copy.
                    GameObject d3GObj = GameObject.Instantiate(ShareMethods.shareMethods.loaderObjectDic[modleKey]) as GameObject;

                    ShareMethods.ModificationObjCollider(d3GObj, proDto.isMiniVersion);

                    // The 3D model and the 2D graphic each get a FurnitureInfo3D with the same
                    // GUID, sort, product DTO and parent wall. Both point their furniture field at
                    // the 3D instance, so either object leads to the model.
                    FurnitureInfo3D fInfo3D = d3GObj.GetComponentInChildren<FurnitureInfo3D>();
                    fInfo3D.myType = 1;
                    fInfo3D.myProGUID = doorDto.gUID;
                    fInfo3D.myProSort = proDto.proSort;
                    fInfo3D.furniture = d3GObj;
                    fInfo3D.dtoParms = proDto;
                    fInfo3D.parentWall = ShareMethods.GetWallGObj(_wall);

                    FurnitureInfo3D fInfo2D = CreateGObj.AddComponent<FurnitureInfo3D>();
                    fInfo2D.myType = 1;
                    fInfo2D.myProGUID = doorDto.gUID;
                    fInfo2D.myProSort = proDto.proSort;
                    fInfo2D.furniture = d3GObj;
                    fInfo2D.dtoParms = proDto;
                    fInfo2D.parentWall = fInfo3D.parentWall;

                    // The position starts as the 3D placeholder's. The model then goes under the
                    // first wall parent whose name contains wGUID; if none matches, it stays
                    // unparented.
                    d3GObj.transform.localPosition = loadingBox3D.transform.localPosition;
                    d3GObj.name = doorDto.gUID + "_3D";

                    //3d挂接Parent
                    foreach (var item in CHouse3D.all3DWallParent)
                    {
                        if (item != null && item.name.Contains(wGUID))
                        {
                            d3GObj.transform.parent = item.transform;
                            break;
                        }
                    }

                    // The height above the floor is marginFloor divided by ShareMethods.exceptNum,
                    // replacing the placeholder's y. A yaw of -angle turns the model along the
                    // wall.
                    float floorY = (float)doorDto.marginFloor;

                    d3GObj.transform.localPosition = new Vector3(d3GObj.transform.localPosition.x, floorY / ShareMethods.exceptNum, d3GObj.transform.localPosition.z);
                    d3GObj.transform.localEulerAngles = new Vector3(0, -angle, 0);
                    int doorAndWinXFlip = 1;
                    int doorAndWinZFlip = 1;
                    // GetFlipStatus turns FlipStatus into two multipliers. X multiplies the width
                    // ratio, and Z becomes the z scale directly.
                    ChangeDoorWin.changeDoorWin.GetFlipStatus(doorDto.FlipStatus, out doorAndWinXFlip, out doorAndWinZFlip);
                    // The x scale is real width / original width × X flip, and the y scale is
                    // realSize[2] / originalSize[2]. For example, real "1000_240_2100" against
                    // original "800_240_2000" gives x = 1.25 (or -1.25 when mirrored) and y =
                    // 1.05.
                    d3GObj.transform.localScale = new Vector3((float.Parse(realSizeArray[0])/DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeArray[0])) * doorAndWinXFlip, float.Parse(realSizeArray[2])/DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeArray [2]), doorAndWinZFlip);

                    // In ProviderVersion 2, the model moves along its own forward axis by half of
                    // realSize[1] / exceptNum / Scale. With 240, that is 120 / exceptNum / Scale.
                    // The move is backward when the looked-up wall's GUID equals wGUID or wGUID is
                    // null, and forward otherwise.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        if(_wall.gUID == wGUID){
                            float move2zposition = float.Parse(realSizeArray[1])/ShareMethods.exceptNum/(float)ShareMethods.currentProgramData.Scale/2;
                            d3GObj.transform.position += d3GObj.transform.TransformDirection(Vector3.forward * (-move2zposition));
                        }else if(wGUID != null){
                            float move2zposition = float.Parse(realSizeArray[1])/ShareMethods.exceptNum/(float)ShareMethods.currentProgramData.Scale/2;
                            d3GObj.transform.position += d3GObj.transform.TransformDirection(Vector3.forward * (move2zposition));
                        }else{
                            float move2zposition = float.Parse(realSizeArray[1])/ShareMethods.exceptNum/(float)ShareMethods.currentProgramData.Scale/2;
                            d3GObj.transform.position += d3GObj.transform.TransformDirection(Vector3.forward * (-move2zposition));
                        }
                        
                        if (ShareMethods.currentProgramData.basicsProviderType == 2) {
                            
                            GameObject doubleDoorPoint = ShareMethods.GetSubGameObjectBySubName (d3GObj.transform.GetChild (0).gameObject, "Furniture_XNT");

                        }
                        
                        
                    }



                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 5 ");

                    //下载材质到u3dMode上去
                    if (proDto.isMiniVersion) {
                        // Mini-version products get their textures set directly. Other products
                        // start a texture-download coroutine on the new model.
                        CHouse3D_DragObject.current.SetMiniVersion3DProTexture (d3GObj, proDto);
                    } else {
                        StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(d3GObj, proDto));
                    }

                    // The scene controller is told the model finished downloading only while the
                    // 3D view is active.
                    if ((ShareMethods.is3D == true) && (proDto != null))
                    {
                        //回调
                        CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj Destroy key = "+_gGUID);
                    // The placeholder entries for this GUID in all three registries go to
                    // DownloadBoxExtensions.Destroy. This happens only after the 3D model exists.
                    DownloadBoxExtensions.Destroy(_2DLoadingBoxDic,_gGUID);
                    DownloadBoxExtensions.Destroy(_3DLoadingBoxDic,_gGUID);
                    DownloadBoxExtensions.Destroy(loadingBoxs,_gGUID);
                    // Runs with the host wall once the 3D door is in place.
                    ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(_wall);
                }

                //重新载入这些墙的markingLine
                DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

                //动态创建的东西（只做2D上的翻转）
                ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(doorDto.FlipStatus, doorDto.gUID, true, true);

                //创建了门.重新生成nev
                CHouse3D.cHouse3D.ShowModelMeshList();
            }

            // Yields one frame before dropping the DTO, so the entry is still in _doorDtoDic
            // during that frame.
            yield return 0;

            _doorDtoDic.Remove(_gGUID);

        }

        // Every call reaches this point, matched or not, and yields one more frame before the
        // walls are rebuilt.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 6 ");
        yield return 0;

        //如果门窗穿插本墙之外的其他墙重新载入相应的mesh
        foreach (var item in _reloadWalls.Keys)
        {
            // Each queued wall gets its door and window mesh rebuilt. At most one wall is queued
            // per call.
            RoomWallDto _ergodicWall = _reloadWalls[item];
            //重新加载和该墙相对的墙的Mesh
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_ergodicWall);
        }

        // Clears the local references once the rebuild loop is done.
        _reloadWalls = null;

        waitingLoadCopy = null;

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorGobj end");
    }

    /// <summary>
    /// 创建2D平面上的loading box
    /// </summary>
    /// <param name="_doorData">Door data.</param>
    /// <param name="_WinData">Window data.</param>
    /// <param name="_holeData">Hole data.</param>
    /// <param name="proDto">Pro dto.</param>
    public void CreateDoorWinLoadingBoxIn2D(RoomWallDoorDto _doorData, RoomWallWindowDto _WinData, RoomWallHoleDto _holeData, Products proDto)
    {
        // Places a 2D placeholder for one door, window or hole and queues its top-view texture
        // download. Door data is used first, then window data. When both are null, _holeData must
        // be non-null.
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D begin");
        // A null product returns before anything is registered.
        if (proDto == null)
        {
            return;
        }

        string wallGUID = string.Empty;  
        float distacneFromStart = 0f;
       
        string cGUID = string.Empty;
        string cProductID = string.Empty;
 
        // The distance is taken from the same side as the chosen wall: distanceFromStart with
        // wallGUID, backWallDistanceFromStart with backWallGUID. If neither GUID qualifies,
        // wallGUID stays empty and the wall lookup below decides whether to go on.
        if (_doorData != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _doorData = " + _doorData.doorProductID);
            if (_doorData.wallGUID != null && _doorData.wallGUID.Length > 5)
            {
                wallGUID = _doorData.wallGUID;
                distacneFromStart = (float)_doorData.distanceFromStart;
            }
            else if (_doorData.backWallGUID != null && _doorData.backWallGUID.Length > 5)
            {
                wallGUID = _doorData.backWallGUID;
                distacneFromStart = (float)_doorData.backWallDistanceFromStart;
            }

            cGUID = _doorData.gUID;
            cProductID = _doorData.doorProductID;
            
            // loadingBoxs records the item kind ("door", "window" or "hole") per GUID. A duplicate
            // GUID keeps its first entry.
            if (!loadingBoxs.ContainsKey(cGUID))
            {
                loadingBoxs.Add(cGUID, "door");
            }
        }
        else if (_WinData != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _WinData = " + _WinData.doorProductID);
            if (_WinData.wallGUID != null && _WinData.wallGUID.Length > 5)
            {
                wallGUID = _WinData.wallGUID;
                distacneFromStart = (float)_WinData.distanceFromStart;
            }
            else if (_WinData.backWallGUID != null && _WinData.backWallGUID.Length > 5)
            {
                wallGUID = _WinData.backWallGUID;
                distacneFromStart = (float)_WinData.backWallDistanceFromStart;
            }

            cGUID = _WinData.gUID;
            cProductID = _WinData.doorProductID;

            if (!loadingBoxs.ContainsKey(cGUID))
            {
                loadingBoxs.Add(cGUID, "window");
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _holeData = " + _holeData.doorProductID);
            if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
            {
                wallGUID = _holeData.wallGUID;
                distacneFromStart = (float)_holeData.distanceFromStart;
            }
            else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
            {
                wallGUID = _holeData.backWallGUID;
                distacneFromStart = (float)_holeData.backWallDistanceFromStart;
            }

            cGUID = _holeData.gUID;
            cProductID = _holeData.doorProductID;
            
            if (!loadingBoxs.ContainsKey(cGUID))
            {
                loadingBoxs.Add(cGUID, "hole");
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D get wall point");
        
        GameObject gaBox2D = null;   

        Vector3 hitPoint = Vector3.zero;

        // Missing wall data, a missing wall object or missing end points end the method here. The
        // loadingBoxs entry added above stays.
        RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
        if (_wall == null)
        {
            return;
        }
        GameObject _wallGameObj = ShareMethods.GetWallGObj(_wall);
        if (_wallGameObj == null)
        {
            return;
        }

        RoomPointDto spdto = null;
        RoomPointDto epdto = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out spdto, out epdto);

        if (spdto == null || epdto == null)
        {
            return;
        }

        Vector2 _SP = new Vector2((float)spdto.x,(float)spdto.y);
        Vector2 _EP = new Vector2((float)epdto.x,(float)epdto.y);

        // MoveTowards walks from the start point toward the end point and stops at the end. For
        // example, start (0,0), end (300,0) and distance 120 give (120,0), while a distance of 500
        // gives (300,0).
        Vector2 hitp = Vector2.MoveTowards(_SP, _EP, distacneFromStart);

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D create box2D");
        // The box is created under houseParent with its first child on layer 20. It is moved under
        // the wall object after its transform is set.
        gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        gaBox2D.transform.GetChild(0).gameObject.layer = 20;
        bool Is2DYes = true;
        // Both branches give the same rotation, scale, name and unit collider. Length and Weight
        // of the first model are divided by furnitureScale and truncated; for example, 905 over a
        // scale of 10 gives 90. The y scale is fixed at 5, and with no models x and z are 0.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            gaBox2D.transform.localPosition = new Vector3(hitp.x, hitp.y, -6.0f);


            gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);

            int length = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                length = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
            }

            int height = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }

            gaBox2D.transform.localScale = new Vector3(length, 5, height);
            gaBox2D.name = cGUID;
            BoxCollider _BoxCollider = gaBox2D.AddComponent<BoxCollider>();
            // The collider's size of 1 is in local units, so its extent follows the box's scale.
            _BoxCollider.size = new Vector3(1,1,1);
        }
        else
        {
            gaBox2D.transform.eulerAngles = new Vector3(-90, -90, -90);

            int length = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                length = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
            }

            int height = 0;
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                height = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }

            gaBox2D.transform.localScale = new Vector3(length, 5, height);

            gaBox2D.transform.localPosition = new Vector3(hitp.x, hitp.y, -6.0f);
            gaBox2D.name = cGUID;
            BoxCollider _BoxCollider = gaBox2D.AddComponent<BoxCollider>();
            _BoxCollider.size = new Vector3(1,1,1);
            gaBox2D.transform.localPosition = new Vector3(hitp.x, hitp.y, -6.0f);
        }
        // The box is placed under the wall's object after positioning.
        gaBox2D.transform.parent = _wallGameObj.transform;
        // my2DProductAmount counts each 2D placeholder created.
        ShareMethods.my2DProductAmount++;

        // This branch registers the box, the pending product ID and the DTO. The product ID is
        // stored under the plain GUID, while CreateDoorWinBoxIn3D uses GUID + "_3D", so the two
        // pending entries can exist side by side.
        if (Is2DYes)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D Is2DYes");
            if (!_2DLoadingBoxDic.ContainsKey(cGUID))
            {
                _2DLoadingBoxDic.Add(cGUID, gaBox2D);
            }

            // CreateDoorGobj later compares this stored product ID against proDto.ID before it
            // builds anything.
            if (!waitingLoadDic.ContainsKey(cGUID))
            {
                waitingLoadDic.Add(cGUID, cProductID);
            }

            if (_doorData != null && !_doorDtoDic.ContainsKey(cGUID))
            {
                _doorDtoDic.Add(cGUID, _doorData);
            }
            else if (_WinData != null && !_winDtoDic.ContainsKey(cGUID))
            {
                _winDtoDic.Add(cGUID, _WinData);
            }
            else if (_holeData != null && !_holeDtoDic.ContainsKey(cGUID))
            {
                _holeDtoDic.Add(cGUID, _holeData);
            }

            // In ProviderVersion 2, doors move up by half of the first model's Weight /
            // furnitureScale, integer-divided. For example, 240 moves the box by 120. Assigning a
            // Vector2 converts with z = 0, so the earlier z of -6 is replaced.
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                if (_doorData != null)
                {
                    int oPlaceHeight = (int)(proDto.ModelList [0].Weight / ShareMethods.furnitureScale) / 2;
                    gaBox2D.transform.localPosition = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y + oPlaceHeight);
                }
            }

            // The first model's PlanformUrl texture is requested with createDoorWinIn2D as the
            // callback, and gaBox2D and proDto are passed along with it. Nothing is requested when
            // there are no models.
            if (proDto.ModelList != null && proDto.ModelList.Count > 0)
            {
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.ModelList[0].PlanformUrl, 0, null, 0, null, 0,
                    createDoorWinIn2D, gaBox2D, proDto);
            }
        }
        else
        {
            // This branch takes the item's DTO off the wall's door, window or hole list, counts it
            // in my2DProductTheCurrentLoad, and destroys the new box.
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D Is3DYes");
            if (_doorData != null && _wall.WallDoorList.Contains(_doorData))
            {
                _wall.WallDoorList.Remove(_doorData);
            }
            else if (_WinData != null && _wall.WallWindowList.Contains(_WinData))
            {
                _wall.WallWindowList.Remove(_WinData);
            }
            else if (_holeData != null && _wall.WallHoleList.Contains(_holeData))
            {
                _wall.WallHoleList.Remove(_holeData);
            }

            ShareMethods.my2DProductTheCurrentLoad++;
            
            Destroy(gaBox2D);
        }
    }

    /// <summary>
    /// 创建3D场景中的窗户和门框
    /// </summary>
    /// <returns>The window box In 3 d.</returns>
    /// <param name="cDoorDto">C door dto.</param>
    /// <param name="cWinDto">C window dto.</param>
    /// <param name="proDto">Pro dto.</param>
    public IEnumerator CreateDoorWinBoxIn3D(RoomWallDoorDto cDoorDto, RoomWallWindowDto cWinDto, Products proDto)
    {
        // Coroutine that places a 3D placeholder and requests the product's 3D asset. All of its
        // work happens before its single yield at the end. It handles doors and windows only, and
        // cWinDto must be non-null when cDoorDto is null.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D start ");
        GameObject gaBox3D = null;
        RoomWallDto _wall = null;
        
        float distacneFromStart = 0f;

        string cGUID = string.Empty;
        string cProductID = string.Empty;
        float cMarginFloor = 0f;
        string cFlipStatus = string.Empty;
        
        if (cDoorDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 1 ");
            // The wall is resolved here with the wallGUID-first rule. If neither GUID qualifies,
            // _wall stays null and only the loadingBoxs entry is made.
            if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 5)
            {
                _wall = ShareMethods.GetWallDataByGUID(cDoorDto.wallGUID);
                distacneFromStart = (float)cDoorDto.distanceFromStart;
            }
            else if (cDoorDto.backWallGUID != null && cDoorDto.backWallGUID.Length > 5)
            {
                _wall = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
                distacneFromStart = (float)cDoorDto.backWallDistanceFromStart;
            }
            
            cGUID = cDoorDto.gUID;
            cProductID = cDoorDto.doorProductID;
            // marginFloor sets the placeholder's height, and later the height of the door model in
            // CreateDoorGobj.
            cMarginFloor = (float)cDoorDto.marginFloor;
            cFlipStatus = cDoorDto.FlipStatus;

            if (!loadingBoxs.ContainsKey(cGUID))
            {
                loadingBoxs.Add(cGUID,"door");
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 2 ");
            if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 5)
            {
                _wall = ShareMethods.GetWallDataByGUID(cWinDto.wallGUID);
                distacneFromStart = (float)cWinDto.distanceFromStart;
            }
            else if (cWinDto.backWallGUID != null && cWinDto.backWallGUID.Length > 5)
            {
                _wall = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
                distacneFromStart = (float)cWinDto.backWallDistanceFromStart;
            }
            
            cGUID = cWinDto.gUID;
            cProductID = cWinDto.doorProductID;
            cMarginFloor = (float)cWinDto.marginFloor;
            cFlipStatus = cWinDto.FlipStatus;

            if (!loadingBoxs.ContainsKey(cGUID))
            {
                loadingBoxs.Add(cGUID,"window");
            }
        }
        
        if (_wall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 3 ");
            RoomPointDto spdto = null;
            RoomPointDto epdto = null;
            ShareMethods.GetWallBeginAndEndPoint(_wall, out spdto, out epdto);

            if (spdto != null && epdto != null)
            {
                Vector2 _SP = new Vector2((float)spdto.x, (float)spdto.y);
                Vector2 _EP = new Vector2((float)epdto.x, (float)epdto.y);
                
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_SP, _EP);
                
                // The point on the wall is found the same way as in the 2D placeholder. Its x and
                // y become the 3D x and z.
                Vector2 hitp = Vector2.MoveTowards(_SP, _EP, distacneFromStart);
                float hitPXValue = hitp.x;
                float hitPZValue = hitp.y;
                
                // A 3D box is made only for these sorts, and only when the ga2DBox template exists
                // and the product has models. The waiting entry and the download still happen
                // without it, and CreateDoorGobj then builds no 3D door.
                if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultChuangID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole || proDto.proSort == ProduceSortList.defultYangTai)
                {
                    if (CHouse2D.cHouse2D.ga2DBox && proDto.ModelList.Count > 0)
                    {
                        
                        // Model sizes are divided by 1000; for example, 900 becomes 0.9. Position
                        // values are divided by ShareMethods.exceptNum.
                        float d3length = (float)(proDto.ModelList[0].Length) / 1000;
                        float d3width = (float)(proDto.ModelList[0].Weight) / 1000;
                        float d3height = (float)(proDto.ModelList[0].Height) / 1000;
                        
                        Vector3 d3Scale = new Vector3(d3length, d3width, d3height);
                        Vector3 d3Position = new Vector3(hitPXValue / ShareMethods.exceptNum, cMarginFloor / ShareMethods.exceptNum, hitPZValue / ShareMethods.exceptNum);
                        
                        GameObject gaBox2DClone = Instantiate(CHouse2D.cHouse2D.ga2DBox, d3Position, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
                        gaBox2DClone.transform.localScale = d3Scale;
                        BoxCollider _BoxCollider = gaBox2DClone.AddComponent<BoxCollider>();
                        _BoxCollider.size = gaBox2DClone.transform.localScale;
                        
                        Vector3 bcLocalRotation = CHouse2D.cHouse2D.ga2DBox.transform.localEulerAngles;
                        
                        gaBox2DClone.transform.localEulerAngles = new Vector3(-90, gaBox2DClone.transform.localEulerAngles.y, gaBox2DClone.transform.localEulerAngles.z);
                        // This rotation replaces the one set on the line above: x is -90 and the
                        // yaw is -angle, matching the wall.
                        gaBox2DClone.transform.localRotation = Quaternion.Euler(new Vector3(-90, -angle, 0f));
                        
                        // Doors, floor windows and holes are put at world y 0. Other windows and
                        // balconies keep their marginFloor height.
                        if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole)
                        {
                            gaBox2DClone.transform.position = new Vector3(gaBox2DClone.transform.position.x, 0f, gaBox2DClone.transform.position.z);
                        }
                        
                        gaBox3D = gaBox2DClone;
                        gaBox3D.name = cGUID + "_3D";
                        
                        if (!_3DLoadingBoxDic.ContainsKey(cGUID))
                        {
                            _3DLoadingBoxDic.Add(cGUID, gaBox3D);
                        }
                    }
                }
                
                // The "_3D" suffix keeps this pending entry apart from the 2D one under the plain
                // GUID.
                if (!waitingLoadDic.ContainsKey(cGUID + "_3D"))
                {
                    waitingLoadDic.Add(cGUID + "_3D", cProductID);
                }
                
                // The request carries the "_3D" key and createDoorWinGobjIn3DCallBack, which is
                // how the download is later matched back to this item.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createDoorWinGobjIn3DCallBack, null, cGUID + "_3D");
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D end ");
        yield return 0;
    }
    /// <summary>
    /// 生成 默认门扫描模式门
    /// </summary>
    /// <param name="_wall">Wall.</param>
    /// <param name="_door">Door.</param>
    /// <param name="_win">Window.</param>
    public void createDoorWin2DGObjByScaningData(RoomWallDto _wall, RoomWallDoorDto _door, RoomWallWindowDto _win, ScanningWallDtoV2 scanningWall,Vector2 p3,Vector2 p4)
    {

		// Builds a 2D door or window graphic from scanned wall data and attaches it to its wall
		// without any download. If both a door and a window are given, the door is used.
		if (_wall == null)
		{
			return;
		}
		if(_door==null&&_win==null)
		{
			return;
		}
		
		string _wallGUID = _wall.gUID;
		string gUID = null;
		string flipStatus = null;
		
		bool isDoor = true;
		
		string[] realSizeArray = null;
		double marginF = 0;
		// doorId is passed as the category for the plan graphic. A door uses 7305, a window named
		// "窗" uses 7325, a window named "飘窗" uses 7342, and any other window name leaves it at 0.
		int doorId = 0;
		float distacneStart=0.0f;
		// The sort defaults to the door sort, and windows switch it to defaultChuangID.
		ProduceSortList s = ProduceSortList.defaultMenID;
		
		if (_door != null)
		{
			gUID = _door.gUID;
			flipStatus = _door.FlipStatus;
			marginF = _door.marginFloor;
			realSizeArray = _door.realSize.Split ('_');
			doorId = 7305;
			distacneStart=(float)_door.distanceFromStart;
			// realSize[0] is read as a number and may carry decimals.
			if(Convert.ToDouble(realSizeArray[0])>1000)
			{
			}
		}
		else if (_win != null)
		{
			gUID = _win.gUID;
			isDoor = false;
			flipStatus = _win.FlipStatus;
			marginF = _win.marginFloor;
			realSizeArray = _win.realSize.Split ('_');
			s = ProduceSortList.defaultChuangID;
			distacneStart=(float)_win.distanceFromStart;
			if(_win.name == "窗")
			{
				doorId = 7325;
			}
			else if(_win.name == "飘窗")
			{
				doorId = 7342;
			}
			
		}
		
		RoomPointDto spdto = null;
		RoomPointDto epdto = null;
		ShareMethods.GetWallBeginAndEndPoint(_wall, out spdto, out epdto);
		
		if (spdto != null && epdto != null)
		{
			Vector2 _SP = new Vector2((float)spdto.x, (float)spdto.y);
			Vector2 _EP = new Vector2((float)epdto.x, (float)epdto.y);
			
			float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_SP, _EP);
			
			int containingRoomCount = 0;
			RoomDto containingRoom=null;
			
			// containingRoomCount and containingRoom only count and remember the rooms that contain this wall. Nothing
			// below reads them.
			foreach (var item in ShareMethods.currentProgramData.RoomList)
			{
				if (item.WallGUIDList.Contains(_wall.gUID))
				{
					containingRoomCount++;
					containingRoom=item;
				}
			}
			
			// The plan graphic is built from doorId and the first two realSize numbers, truncated
			// to int.
			GameObject CreateGObj = Set2DPlanDoorWindowHoleTopImage(null,doorId,(int)Convert.ToDouble(realSizeArray[0]), (int)Convert.ToDouble(realSizeArray[1]));
			
			// The graphic gets no 3D model and no product DTO, only the GUID and sort. myType is 1
			// for doors and 2 for windows, and the tags differ to match.
			FurnitureInfo3D fInfo = CreateGObj.AddComponent<FurnitureInfo3D>();
			fInfo.myProGUID = gUID;
			fInfo.myProSort = s;
			fInfo.furniture = null;
			fInfo.dtoParms = null;
			
			if (isDoor)
			{
				fInfo.myType = 1;
				CreateGObj.tag = "2DDefaultDoorTag";
			}
			else
			{
				CreateGObj.tag = "2DDefaultWinTag";
				fInfo.myType = 2;
			}
			
			CreateGObj.name = gUID;
			CreateGObj.transform.localScale = new Vector3(1, 1, 1);
			
			GameObject _wallGameObj = ShareMethods.GetWallGObj(_wall);
			
			// The position is the point distacneStart along the wall from its start, clamped at
			// the end, and it is set before the parent change.
			Vector2 hitp = Vector2.MoveTowards(_SP, _EP, distacneStart);

			CreateGObj.transform.localPosition = new Vector3(hitp.x, hitp.y, -6.0f);
         
			// When doorId is 7342 and scanning data is present, the graphic first takes the wall
			// angle. Its child named "point" is then converted into houseAnchor's local space and
			// tested against the quad (start, end, p4, p3). If isInPolygonOuterByVecs returns
			// true, the graphic turns a further 180 degrees. All other cases use angle + 180.
			if (doorId==7342&&scanningWall!=null)
			{
				CreateGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
				GameObject _point = ShareMethods.GetSubGameObjectBySubName(CreateGObj, "point");
				Vector3 _point_local=GlobalObject.houseAnchor.transform.InverseTransformPoint(_point.transform.position);
				List<Vector2> pointsList =new List<Vector2>();
				pointsList.Add(_SP);
				pointsList.Add(_EP);
				pointsList.Add(p4);
				pointsList.Add(p3);
				if(ShareMethods.isInPolygonOuterByVecs(pointsList,_point_local))
				{
					CreateGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle+180));
				}
			}
			else
			{
				CreateGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle+180)); 
			}
			// The graphic is placed under the wall only when the wall's object exists. z is forced
			// to -10 afterwards in either case.
			if (_wallGameObj != null)
			{
				CreateGObj.transform.parent = _wallGameObj.transform;
			}
			CreateGObj.transform.localPosition = new Vector3(CreateGObj.transform.localPosition.x, CreateGObj.transform.localPosition.y,-10.0f);
			DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
			int doorAndWinXFlip = 1;
			int doorAndWinZFlip = 1;
			// The flip multipliers become the x and y scale of the flat graphic, so a mirrored
			// status gives -1 on that axis.
			ChangeDoorWin.changeDoorWin.GetFlipStatus(flipStatus, out doorAndWinXFlip, out doorAndWinZFlip);
			CreateGObj.transform.localScale = new Vector3(doorAndWinXFlip,doorAndWinZFlip,  1);		
			// Refreshes the model mesh list, as CreateDoorGobj does after creating a door.
			CHouse3D.cHouse3D.ShowModelMeshList();
		}


    }
}
