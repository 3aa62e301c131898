/*
 * Turns downloaded door, window and hole products into scene objects, once for the 2D floor plan
 * and once for the 3D house. Both paths are driven by waitingLoadDic, which maps a placement key
 * to the product ID being fetched. The 2D method handles every key without "_3D" whose value
 * matches the product. The 3D coroutine handles the single "_3D" key its callback passes in. Each
 * path reads the placement's DTO, finds the owning wall for its angle, builds and positions the
 * object, applies flip and size scaling, then removes the placeholder box and bumps a shared load
 * counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

//下载创建门窗物件
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 根据2d boxlist 创建门窗3d物件

    /// <summary>
    /// Called when a product is ready for the 2D plan; of the parameters, only proDto is read here.
    /// For each pending 2D key of that product it reads the placeholder box's position and parent,
    /// finds the window, door or hole DTO for the key, builds the top-view object through
    /// Set2DPlanDoorWindowHoleTopImage and places it where the box was. When the box exists, it is
    /// then destroyed, counted and removed from every pending dictionary, whether or not anything
    /// was built.
    /// </summary>
    public void createDoorWinIn2D(Texture2D tex,  GameObject obj,  Products proDto , string downloadURL)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D begin");

        // The loop runs over a copy because matching keys are removed from waitingLoadDic inside
        // it, and changing a Dictionary while enumerating it throws.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();

        foreach (var key in waitingLoadCopy.Keys)
        { 
            // Keys containing "_3D" belong to CreateDoorWinGobjIn3D and are left in waitingLoadDic
            // for that path.
            if(key.Contains("_3D"))
            {
                continue;
            }
            // One product can be placed several times, so every key waiting on this product ID is
            // handled in the same call; for example, two windows of the same model under keys A
            // and B are both built here.
            if (waitingLoadCopy[key] == proDto.ID)
            {
                // Removed as soon as it matches, so a later call for the same product ID will not
                // pick this key up again.
                waitingLoadDic.Remove(key);

                ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D proDto.id = " + proDto.ID);

                if (_2DLoadingBoxDic.ContainsKey(key))
                {
                    GameObject _2DBox =_2DLoadingBoxDic[key];
                    // Unity's overloaded == also reports a destroyed GameObject as null. A null
                    // box is skipped without touching the DTO or box dictionaries, but the key is
                    // already out of waitingLoadDic.
                    if (_2DBox == null)
                    {
                        continue;
                    }
                    // Both the local and the world position are captured because the
                    // provider-version branches below place the new object differently: version 1
                    // uses localPos, every other version uses pos.
                    Vector3 localPos = new Vector3(_2DBox.transform.localPosition.x, _2DBox.transform.localPosition.y, _2DBox.transform.localPosition.z);
                    Transform parent = _2DBox.transform.parent;
                    Vector3 pos = new Vector3(_2DBox.transform.position.x, _2DBox.transform.position.y, _2DBox.transform.position.z);

                    RoomWallDoorDto cDoorDto = null;
                    RoomWallWindowDto cWinDto = null;
                    RoomWallHoleDto cHole = null;
                    string wallGUID = null;
                    string modelGUID = null;
                    string flipStatus = null;
                    int type = 0;//0 表示门 1 表示窗户 2 表示洞口

                    // Filled from the DTO's underscore-separated size string; for example,
                    // "900_240_2100" splits into three parts, and indices 0 and 1 are read below.
                    string[] realSize = null;
                    // Lookup order is window, then door, then hole; a key present in more than one
                    // dictionary is treated as the first match only.
                    if (_winDtoDic.ContainsKey(key))
                    {

                        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _winDtoDic");
                        type = 1;
                        cWinDto = _winDtoDic[key];
                        // The front wall GUID wins. The back wall GUID is used only when the front
                        // one is null or five characters or shorter. If both fail, wallGUID stays
                        // null and the wall lookup below finds nothing.
                        if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 5)
                        {
                            wallGUID = cWinDto.wallGUID;
                        }
                        else if (cWinDto.backWallGUID != null && cWinDto.backWallGUID.Length > 5)
                        {
                            wallGUID = cWinDto.backWallGUID;
                        }
                        modelGUID = cWinDto.gUID;
                        flipStatus = cWinDto.FlipStatus;
                        realSize = cWinDto.realSize.Split('_');
                    }
                    else if (_doorDtoDic.ContainsKey(key))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _doorDtoDic");
                        type = 0;
                        cDoorDto = _doorDtoDic[key];
                        if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 5)
                        {
                            wallGUID = cDoorDto.wallGUID;
                        }
                        else if (cDoorDto.backWallGUID != null && cDoorDto.backWallGUID.Length > 5)
                        {
                            wallGUID = cDoorDto.backWallGUID;
                        }
                        modelGUID = cDoorDto.gUID;
                        flipStatus = cDoorDto.FlipStatus;
                        realSize = cDoorDto.realSize.Split('_');
                    }
                    else if (_holeDtoDic.ContainsKey(key))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D _holeDtoDic");

                        type = 2;
                        cHole = _holeDtoDic[key];

                        if (cHole.wallGUID != null && cHole.wallGUID.Length > 5)
                        {
                            wallGUID = cHole.wallGUID;
                        }
                        else if (cHole.backWallGUID != null && cHole.backWallGUID.Length > 5)
                        {
                            wallGUID = cHole.backWallGUID;
                        }
                        modelGUID = cHole.gUID;
                        flipStatus = cHole.FlipStatus;
                        realSize = cHole.realSize.Split('_');
                    }
                    // Runs only when one of the three DTOs was found. Otherwise nothing is built,
                    // but the box is still destroyed and counted below.
                    if (cWinDto != null || cDoorDto != null || cHole != null)
                    {
                        RoomWallDto cWall = ShareMethods.GetWallDataByGUID(wallGUID);
              
                        RoomPointDto beginPoint = null;
                        RoomPointDto endPoint = null;

                        ShareMethods.GetWallBeginAndEndPoint(cWall, out beginPoint, out endPoint);

                        // Without the wall and both of its end points no object is built, yet
                        // CreateDoorWinEndChangeGuiZaoNi below still runs with whatever cWall
                        // holds.
                        if (cWall != null && beginPoint != null && endPoint != null)
                        {
                            Vector2 _begin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                            Vector2 _end = new Vector2((float)endPoint.x, (float)endPoint.y);
                            // The angle of the line from the wall's begin point to its end point
                            // is used only by the provider-version 1 branch, turned a further 180
                            // degrees.
                            float rotateZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_begin, _end);

                            int roomNum = 0;
                            RoomDto _curRoom = null;
                            foreach (RoomDto rD in ShareMethods.currentProgramData.RoomList)
                            {
                                if (rD.WallGUIDList.Contains(cWall.gUID))
                                {
                                    roomNum++;
                                    _curRoom = rD;
                                }
                            }

                            if (!_reloadWalls.ContainsKey(wallGUID))
                            {
                                _reloadWalls.Add(cWall.gUID, cWall);
                            }

                            //生成 product 物件
                            GameObject _2DGameObj = Set2DPlanDoorWindowHoleTopImage(null, proDto.CategoryID, (int)Convert.ToDouble(realSize[0]), (int)Convert.ToDouble(realSize[1]));
                            // The call above sizes the top image from realSize[0] and realSize[1],
                            // converted through double and then truncated, so "900.7" becomes 900.
                            // The added FurnitureInfo3D carries the placement GUID, the sort and
                            // the product DTO, with furniture left null on this 2D path.
                            FurnitureInfo3D fn = _2DGameObj.AddComponent<FurnitureInfo3D>();

                            fn.myProGUID = modelGUID;
                            fn.myProSort = proDto.proSort;

                            fn.furniture = null;
                            fn.dtoParms = proDto;

                            // Maps the local type code to myType and tag: a door becomes 1 and
                            // "Door", a window 2 and "Window", a hole 3 and "Hole". The tag is
                            // read back with CompareTag in the provider-version 2 block.
                            if (type == 0)
                            {
                                fn.myType = 1;
                                _2DGameObj.tag = "Door";
                            }
                            else if (type == 1)
                            {
                                _2DGameObj.tag = "Window";
                                fn.myType = 2;
                            }
                            else
                            {
                                _2DGameObj.tag = "Hole";
                                fn.myType = 3;
                            }

                            // Named after the placement GUID rather than the product ID, so each
                            // placement of the same product gets its own name.
                            _2DGameObj.name = modelGUID;

                            // Scale is reset here, and the flip signs later replace it through the
                            // final localScale assignment.
                            _2DGameObj.transform.localScale = new Vector3(1, 1, 1);

                            // Version 1 writes the box's local position and a wall-aligned
                            // rotation before reparenting, then pins z to -10 in the parent's
                            // space. Assigning Transform.parent keeps the world pose, so this
                            // order decides which space the copied values end up in.
                            if (ShareMethods.currentProgramData.ProviderVersion == 1)
                            {
                                _2DGameObj.transform.localPosition = localPos;
                                _2DGameObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (rotateZ + 180)));
                                _2DGameObj.transform.parent = parent;
                                _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y, -10);
                            }
                            else
                            {
                                // Other versions copy the box's world position, reparent, pin z to
                                // -10 and reset rotation to zero, so the symbol does not turn to
                                // follow the wall.
                                _2DGameObj.transform.position = pos;

                                _2DGameObj.transform.parent = parent;
                                _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y, -10);
                                _2DGameObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                            }

                            //供应商版本 2 进行特殊的处理
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                // hh uses integer division: realSize[1] of "250" gives hh 25, and
                                // every shift below adds hh / 2, which is also integer, so 12
                                // rather than 12.5.
                                int hh = (int)Convert.ToDouble(realSize[1]) / 10;
                                // Holes are shifted up by hh / 2. The category checks that follow
                                // are a separate if chain, not an else of this one.
                                if (_2DGameObj.CompareTag("Hole"))//洞口
                                {
                                    _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y + hh / 2, -10);
                                }
                                //6020 7325 是主门
                                if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
                                {
                                    GameObject doorFrameGbj = null;

                                    // For the first pair of category IDs the shift only happens
                                    // when the object has a child named "ChuangHu".
                                    if (_2DGameObj.transform.Find("ChuangHu") != null)
                                    {
                                        doorFrameGbj = _2DGameObj.transform.Find("ChuangHu").gameObject;
                                        if (doorFrameGbj != null)
                                        {
                                            _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y + hh / 2, -10);
                                        }
                                    } 
                                }
                                else if (proDto.CategoryID == 7320) //阳台门
                                {
                                    _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y + hh / 2, -10);
                                }
                                else if (proDto.CategoryID == 7342) //暗门
                                {
                                    _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y + hh / 2, -10);
                                }
                                else if (proDto.CategoryID == 7305)  //普通窗户
                                {
                                    // Categories 7305 and 7310 get the same hh / 2 lift, less a
                                    // further 10 units; for example, hh 24 gives a lift of 2.
                                    _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y + hh / 2 - 10, -10);
                                }
                                else if (proDto.CategoryID == 7310)//平开窗
                                {
                                    _2DGameObj.transform.localPosition = new Vector3(_2DGameObj.transform.localPosition.x, _2DGameObj.transform.localPosition.y + hh / 2 - 10, -10);
                                }


                            }

                            //为了让 墙上 显示下栏 在物件生成的时候 强制画一次
                            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

                            // GetFlipStatus turns the flip string into a sign for each axis. Out
                            // parameters must be assigned by the callee, so these starting values
                            // of 1 are always replaced.
                            int pmx = 1;
                            int pmz = 1;

                            ChangeDoorWin.changeDoorWin.GetFlipStatus(flipStatus, out pmx, out pmz);

                            // pmz drives the local y scale here because the 2D symbol lies in the
                            // xy plane, while z stays 1.
                            _2DGameObj.transform.localScale = new Vector3(pmx, pmz, 1);

                            // Called after every built object, so the model mesh list is refreshed
                            // once per placement, not once per call.
                            CHouse3D.cHouse3D.ShowModelMeshList();


                        }

                        // Runs once per handled key that had a DTO, even when the wall or its
                        // points were missing.
                        ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(cWall);
                    }

                    // The placeholder is destroyed and counted as loaded even when nothing was
                    // built, so the 2D progress count still advances for that key.
                    Destroy(_2DBox);

                    // A shared counter across all products; the scene controller receives the
                    // running total after each placement.
                    ShareMethods.my2DProductTheCurrentLoad += 1;
                    CSencesController.Instance.fnreutrnDownLoadNum2D(ShareMethods.my2DProductTheCurrentLoad);

                    //加载完毕 移除物体
                    if (_2DLoadingBoxDic.ContainsKey(key))
                    {
                        _2DLoadingBoxDic.Remove(key);
                    }
                    if (loadingBoxs.ContainsKey(key))
                    {
                        loadingBoxs.Remove(key);
                    }

                    // Only the dictionary the DTO came from is cleared, following the same window,
                    // door, hole priority as the lookup above.
                    if (cDoorDto != null)
                    {
                        _doorDtoDic.Remove(key);
                    }
                    else if (cWinDto != null)
                    {
                        _winDtoDic.Remove(key);
                    }
                    else if (cHole != null)
                    {
                        _holeDtoDic.Remove(key);
                    }
                }
            }                                                                   
                            
        }

        _reloadWalls = null;

        waitingLoadCopy = null;

        ShareMethods.shareMethods.AddLogStrMessage("createDoorWinIn2D end");  
    }
    #endregion

    #region 构建3d 创建门窗

    /// <summary>
    /// Completion callback for a 3D model download. It starts the build coroutine for the waiting
    /// key and passes false as isError.
    /// </summary>
    public void createDoorWinGobjIn3DCallBack(Products proDto ,RoomProductDto roomProDto, bool isError, string waitingGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createDoorWinGobjIn3DCallBack");
        StartCoroutine(CreateDoorWinGobjIn3D(proDto , roomProDto , false , waitingGUID));
    }

    /// <summary>
    /// Coroutine that builds one 3D door or window for waitingGUID; holes are not handled here. It
    /// gets the DTO through the wall data and finds the 3D wall object by name. It then
    /// instantiates the cached model, parents it to that wall and sets its height, rotation, depth
    /// offset and scale. After waiting for the texture it clears the loading box. A frame later,
    /// outside provider version 2, it rebuilds the opening mesh of the wall it touched.
    /// </summary>
    public IEnumerator CreateDoorWinGobjIn3D(Products proDto ,RoomProductDto roomProDto, bool isError, string waitingGUID)
    {

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D start");

        Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();

        string key_3D = waitingGUID;
        // Example: "abc_3D" gives key "abc". The loading box may be stored under either form, so
        // both are tried below.
        string key = key_3D.Split('_')[0];
        // Proceeds only while the key is still pending for this product. A repeated callback finds
        // the key removed and only waits a frame before ending, with no wall to rebuild.
        if (waitingLoadDic.ContainsKey(key_3D) && waitingLoadDic[key_3D] == proDto.ID)
        {
            waitingLoadDic.Remove(key_3D);
            RoomWallDoorDto cDoorDto = null;
            RoomWallWindowDto cWinDto = null;
            RoomWallDto _wall = null;
            float marginFloor = 0.0f;
            string cFlipStatus = string.Empty;
            // Three elements each because the scaling below reads indices 0, 1 and 2 of both size
            // arrays.
            string[] realSize = new string[3];
            string[] originalSize = new string[3];

            // Door first; a window is looked up only when no door exists for the key. Both lookups
            // return a wall through _wall, which the search below may replace.
            ShareMethods.GetDoorInWall(key, out _wall, out cDoorDto);

            bool isDoor = false;
            if (cDoorDto == null)
            {
                isDoor = false;
                ShareMethods.GetWindowInWall(key, out _wall, out cWinDto);
                if (cWinDto != null)
                {
                    marginFloor = (float)cWinDto.marginFloor;
                    cFlipStatus = cWinDto.FlipStatus;
                    realSize = cWinDto.realSize.Split('_');
                    originalSize = cWinDto.originalSize.Split('_');
                }
            }
            else
            {
                isDoor = true;
                marginFloor = (float)cDoorDto.marginFloor;
                cFlipStatus = cDoorDto.FlipStatus;
                realSize = cDoorDto.realSize.Split('_');
                originalSize = cDoorDto.originalSize.Split('_');
            }

            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 1");

            GameObject cWallObj = null;
            RoomWallDto faceWallDto = null;
            // Finds the 3D wall object whose name contains the DTO's front wall GUID, else its
            // back wall GUID. The test runs object by object, so an earlier object matching the
            // back GUID is taken before a later one matching the front GUID. A match resets _wall
            // and faceWallDto to that GUID's wall data.
            foreach (GameObject item in CHouse3D.all3DWallParent)
            {
                if (item != null)
                {
                    //判断门
                    if (isDoor)
                    {
                        //正面门
                        if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 0 && item.name.Contains(cDoorDto.wallGUID))
                        {

                            cWallObj = item;
                            _wall = ShareMethods.GetWallDataByGUID(cDoorDto.wallGUID);
                            faceWallDto = ShareMethods.GetWallDataByGUID(cDoorDto.wallGUID);
                            break;

                        }
                        else if (cDoorDto.backWallGUID != null && cDoorDto.backWallGUID.Length > 0 && item.name.Contains(cDoorDto.backWallGUID))//背面门
                        {

                            cWallObj = item;
                            _wall = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
                            faceWallDto = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
                            break;

                        }
                    }
                    else
                    if (cWinDto != null)
                    {

                        if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 0 && item.name.Contains(cWinDto.wallGUID))
                        {
                            cWallObj = item;
                            _wall = ShareMethods.GetWallDataByGUID(cWinDto.wallGUID);
                            faceWallDto = ShareMethods.GetWallDataByGUID(cWinDto.wallGUID);
                            break;
                        }
                        else if (cWinDto.backWallGUID != null && cWinDto.backWallGUID.Length > 0 && item.name.Contains(cWinDto.backWallGUID))
                        {
                            cWallObj = item;
                            _wall = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
                            faceWallDto = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
                            break;
                        }                   
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 2");
            // When no wall data was found at all, nothing is built, counted or cleared for this
            // key.
            if (_wall != null)
            {
                if (!_reloadWalls.ContainsKey(_wall.gUID))
                {
                    _reloadWalls.Add(_wall.gUID, _wall);
                }

                GameObject _3DBox = null;
                // The box is looked for under the bare key first, then under the "_3D" key, and is
                // told through AfterDownloaded that its download finished.
                if (_3DLoadingBoxDic.ContainsKey(key))
                {
                    _3DBox = _3DLoadingBoxDic[key];
                    _3DBox.AfterDownloaded();
                }
                else if(_3DLoadingBoxDic.ContainsKey(key_3D))
                {
                    _3DBox = _3DLoadingBoxDic[key_3D];
                    _3DBox.AfterDownloaded();
                }
             
              


                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D key = " + key + "  key_3D =" + key_3D);
                GameObject _3DGObj = null;

                //对比 判断是否已经生成了
                if (ShareMethods.GetSubGameObjectBySubName(cWallObj, key + "_3D") == null && _3DBox!=null)
                {
                    // A new object is built only when the wall has no child named key + "_3D" and
                    // a loading box was found; otherwise the else branch further down reuses the
                    // existing child. The model comes from the first ModelList entry, and only
                    // when its URL is already in loaderObjectDic.
                    string url = proDto.ModelList[0].U3DFileUrl;

                    if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url))
                    {

                        float rotationZ = 0;
                        RoomPointDto beginPoint = null;
                        RoomPointDto endPoint = null;

                        ShareMethods.GetWallBeginAndEndPoint(faceWallDto, out beginPoint, out endPoint);

                        // If the face wall has no end points, rotationZ stays 0 and the model
                        // keeps the wall object's own orientation.
                        if (beginPoint != null && endPoint != null)
                        {
                            Vector2 _begin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                            Vector2 _end = new Vector2((float)endPoint.x, (float)endPoint.y);
                            rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_begin, _end);
                        }

                        int roomNum = 0;
                        RoomDto _curRoom = null;
                        foreach (RoomDto rD in ShareMethods.currentProgramData.RoomList)
                        {
                            if (rD.WallGUIDList.Contains(_wall.gUID))
                            {
                                roomNum++;
                                _curRoom = rD;
                            }
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 AA");

                        if (ShareMethods.shareMethods.loaderObjectDic != null
                        && ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) 
                        && ShareMethods.shareMethods.loaderObjectDic[url] != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 0001");
                            // Each placement gets its own copy through Instantiate, and the cached
                            // loaded object in loaderObjectDic stays as it is.
                            _3DGObj =  Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
                        }

                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 111");
                            // Adjusts the instance's colliders according to the product's
                            // isMiniVersion flag before its info component is filled in.
                            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);

                        if (_3DGObj != null)
                        {
                             ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 2222");
                            // The info component is looked for on the model or its children. When
                            // it is absent, the naming, parenting, height and rotation steps below
                            // are skipped, while the depth offset and scaling further down still
                            // run.
                            FurnitureInfo3D fn = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();
                            if (fn != null)
                            {
                                if (isDoor)
                                {
                                    fn.myType = 1;
                                }
                                else
                                {
                                    fn.myType = 2;
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 333");
                                fn.myProGUID = key;
                                fn.myProSort = proDto.proSort;

                                fn.furniture = _3DGObj;
                                fn.dtoParms = proDto;
                                // Links the model to the wall's scene object, separately from the
                                // transform parent set below.
                                fn.parentWall = ShareMethods.GetWallGObj(_wall);

                                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 333 1111");
                                if (_3DBox != null)
                                {
                                    // The box's local position is copied first. The object is then
                                    // reparented to the wall, and its height is set to marginFloor
                                    // / exceptNum; for example, a marginFloor of 900 and an
                                    // exceptNum of 100 would give 9.
                                    _3DGObj.transform.localPosition = _3DBox.transform.localPosition;
                                }

                                _3DGObj.name = key + "_3D";

                                if (cWallObj != null)
                                {
                                    
                                    _3DGObj.transform.parent = cWallObj.transform;
                                }
                                    

                                _3DGObj.transform.localPosition = new Vector3(_3DGObj.transform.localPosition.x, marginFloor / ShareMethods.exceptNum, _3DGObj.transform.localPosition.z);
                                // The wall's plan angle is applied about the vertical axis, with
                                // its sign flipped.
                                _3DGObj.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 4 4444");
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5 aa");
                            // Provider version 2 moves the model along its local forward axis by
                            // realSize[1] / exceptNum / Scale / 2; for example, "240" with
                            // exceptNum 100 and Scale 1 gives 1.2. Front-wall placements move
                            // backward. Back-wall placements move forward when the DTO also has a
                            // front GUID, and backward otherwise. Products with the balcony-door
                            // sort skip this shift.
                            if (ShareMethods.currentProgramData.ProviderVersion == 2 && _3DGObj != null)
                            {
                                if (proDto.proSort == ProduceSortList.defultYangTai) //产品是 阳台门
                                {
                                }
                                else
                                {
                                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5");
                        
                               
                                        if (isDoor && cDoorDto != null)
                                        {
                                    // _wall was reset by the wall search to the GUID that matched,
                                    // so comparing it with the DTO's GUIDs tells a front placement
                                    // from a back one.
                                    if (_wall.gUID == cDoorDto.wallGUID)
                                    {
                                                //找出来自墙面中心的距离
                                                float wallHalfDistance = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2.0f;

                                                //计算移动修正距离，向法线反方向移动对应的距离
                                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -wallHalfDistance);
                                            }
                                                else if (_wall.gUID == cDoorDto.backWallGUID)
                                            {
                                                
                                                if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 5)//单面墙 需要移动模型的距离
                                                {
                                                    //如果为单面墙的 门 正面 是 0  反面 是 distance
                                                    //找出来自墙面中心的距离
                                                    float wallHalfDistance = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2.0f;

                                                    //计算移动修正距离，向法线方向移动对应的距离
                                                    _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * wallHalfDistance);

                                                }
                                                else
                                                {
                                                    //如果为暗墙的门 正面是 distance 反面 是 0 
                                                    //找出来自墙面中心的距离
                                                    float wallHalfDistance = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2.0f;

                                                    //计算移动修正距离，向法线反方向移动对应的距离
                                                    _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -wallHalfDistance);
                                                }
                                            
                                            }
                                    }
                                    else if (!isDoor && cWinDto != null)
                                    {
                                        // For windows the second test only checks that a front
                                        // GUID exists, so any non-front match that has a valid
                                        // front GUID moves forward.
                                        if (_wall.gUID == cWinDto.wallGUID)
                                        {
                                            //找出来自墙面中心的距离
                                            float wallHalfDistance = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2.0f;

                                            //计算移动修正距离，向法线反方向移动对应的距离
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -wallHalfDistance);

                                        }
                                        else if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 5)//单面墙 需要移动模型的距离
                                        {
                                            //如果为单面墙的 窗户 正面 是 0  反面 是 distance
                                            //找出来自墙面中心的距离
                                            float wallHalfDistance = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2.0f;

                                            //计算移动修正距离，向法线方向移动对应的距离
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * wallHalfDistance);
                                        }
                                        else
                                        {
                                            //如果为暗墙的窗户 正面是 distance 反面 是 0 
                                            //找出来自墙面中心的距离
                                            float wallHalfDistance = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2.0f;

                                            //计算移动修正距离，向法线反方向移动对应的距离
                                            _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * -wallHalfDistance);
                                        }
                                    
                                }
                                }

                            if (ShareMethods.currentProgramData.basicsProviderType == 2)
                                {
                                    GameObject FurnitureXNTObj = ShareMethods.GetSubGameObjectBySubName(_3DGObj.transform.GetChild(0).gameObject, "Furniture_XNT");
                                }
                            }

                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5 111");
                        int pmx = 1;
                        int pmz = 1;

                        // The flip signs replace the defaults of 1. Only pmx is used in the scale
                        // below, on both the x and z axes.
                        ChangeDoorWin.changeDoorWin.GetFlipStatus(cFlipStatus, out pmx, out pmz);

                        if (_3DGObj != null)
                        {
                            // Each axis is real size over original size. For example, realSize
                            // "1800_240_2100" over originalSize "900_240_2100" gives x 2 times
                            // pmx, y 1 and z 1 times pmx. Index 2 drives y and index 1 drives z.
                            _3DGObj.transform.localScale = new Vector3((float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0])) * pmx, (float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2])), (float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]) * pmx));
                        }


                        // Mini-version products get their texture set directly. Others wait here
                        // until DownLoadTexture finishes, so every line after this runs one or
                        // more frames later.
                        if (proDto.isMiniVersion)
                        {
                            CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
                        }
                        else
                        {
                            yield return StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(_3DGObj, proDto));
                        }
                        // Products with the balcony-door sort, outside provider version 2, are
                        // pushed 0.06 along local forward after texturing. This is the only depth
                        // offset they receive.
                        if (proDto.proSort == ProduceSortList.defultYangTai)
                        {
                            if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                            }
                            else if (_3DGObj != null)
                            {
                                _3DGObj.transform.position += _3DGObj.transform.TransformDirection(Vector3.forward * 0.06f);
                            }
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 5 222");
                        // The scene controller is told the product finished downloading only while
                        // the 3D view is active.
                        if (ShareMethods.is3D && proDto != null)
                        {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }


                }
                else
                {
                    // Reached when the wall already has a child for this key or no loading box was
                    // found. The existing child, if any, is repositioned and rescaled instead of
                    // being instantiated again.
                    ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 6");
                    _3DGObj = ShareMethods.GetSubGameObjectBySubName(cWallObj, key + "_3D");
                    if (_3DGObj != null)
                    {
                        //水管幕墙
                        if (ShareMethods.currentProgramData.ProviderVersion == 1)
                        {
                            //首先找到 朝向
                            RoomPointDto _beginPoint = null;
                            RoomPointDto _endPoint = null;

                            ShareMethods.GetWallBeginAndEndPoint(_wall, out _beginPoint, out _endPoint);

                            // Provider version 1 walks distanceFromStart from the begin point
                            // toward the end point. MoveTowards stops at the end point, so a
                            // distance longer than the wall clamps there; for example, from (0,0)
                            // toward (400,0) with 100 gives (100,0).
                            Vector2 _begin = new Vector2((float)_beginPoint.x, (float)_beginPoint.y);
                            Vector2 _end = new Vector2((float)_endPoint.x, (float)_endPoint.y);
                            float rotationZ = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_begin, _end);

                            _3DGObj.transform.localEulerAngles = new Vector3(0, -rotationZ, 0);

                            Vector2 _vector2 = Vector2.zero;
                            if (isDoor && cDoorDto != null) { _vector2 = Vector2.MoveTowards(_begin, _end, (float)cDoorDto.distanceFromStart); }
                            else if (!isDoor && cWinDto != null) { _vector2 = Vector2.MoveTowards(_begin, _end, (float)cWinDto.distanceFromStart); }
                            //水工 y轴是高度 
                            float _x = _vector2.x;
                            float _y = _vector2.y;
                            float _z = 0;
                            if (isDoor && cDoorDto != null) { _z = (float)cDoorDto.marginFloor / ShareMethods.exceptNum; }
                            else if (!isDoor && cWinDto != null) { _z = (float)cWinDto.marginFloor / ShareMethods.exceptNum; }

                            // Plan x and y become 3D x and z, both divided by exceptNum, and
                            // marginFloor becomes the vertical y.
                            Vector3 _cPoint = new Vector3(_x / ShareMethods.exceptNum, _z, _y / ShareMethods.exceptNum);
                            _3DGObj.transform.localPosition = _cPoint;
                    }

                        int pmx = 1;
                        int pmz = 1;

                        ChangeDoorWin.changeDoorWin.GetFlipStatus(cFlipStatus, out pmx, out pmz);

                        // Same scale formula as the new-object path: real size over original size
                        // per axis, with pmx on x and z.
                        _3DGObj.transform.localScale = new Vector3((float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0])) * pmx, (float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2])), (float.Parse(realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[1]) * pmx));
                    }
                }

                // Runs for both the new and the reused path, followed by mirroring by flip status
                // and a refresh of the model mesh list.
                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 7");
                //为了让 墙上 显示下缘线 在物件生成的时候 强制画一次
                DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

                //单壁 墙  把窗户 镜像过去
                ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(cFlipStatus, key, true, true);

                CHouse3D.cHouse3D.ShowModelMeshList();

                //门物件 加载完毕
                if (_3DBox != null)
                {
                    // The 3D counter only advances when a loading box existed, so repositioning an
                    // existing object without a box is not counted.
                    ShareMethods.my3DProductTheCurrentLoad += 1;
                    CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D Destroy key = "+ key);

                // Both box dictionaries are cleared under the bare key.
                _3DLoadingBoxDic.Destroy(key);
                loadingBoxs.Destroy(key);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D 8");



        // Waits one frame before rebuilding wall meshes; Unity carries out Destroy calls at the
        // end of a frame.
        yield return 0;

        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
        }
        else
        {
            // Outside provider version 2, each wall recorded above gets its door and window
            // opening mesh rebuilt. A single call records at most one wall.
            foreach (string key1 in _reloadWalls.Keys)
            {
                RoomWallDto wallDtoItem = _reloadWalls[key1];
                CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDtoItem);
            }
        }


        _reloadWalls = null;

        ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinGobjIn3D end");
    }
#endregion
}
