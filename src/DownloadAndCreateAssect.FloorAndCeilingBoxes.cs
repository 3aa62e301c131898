/*
 * Places placeholder loading boxes for floor, ceiling, wave-line ("BoDaXian") zone and beam/column
 * textures, then applies each downloaded texture to the matching 2D and 3D meshes. Four shared
 * dictionaries tie the steps together, keyed by strings such as roomGUID + "_Floor", roomGUID +
 * "_Celling_3D", the zone GUID, or proGUID + "_LiangZhuTexture": _2DLoadingBoxDic and
 * _3DLoadingBoxDic hold the box objects, loadingBoxs holds the kind of surface, and waitingLoadDic
 * maps each key to the product ID it waits for. The Create methods fill these dictionaries first.
 * They then hand the key to downloadAssetEnd, either directly when textureAssetDic already caches
 * the texture or through DownloadManage. The completion code settles a key only while
 * waitingLoadDic still maps it to the same product ID, so a newer request for the same surface
 * keeps its own boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 生成地面loadingBox--并下载资源
    /// </summary>
    public IEnumerator CreateFloorLoadingBox(RoomDto cRoom, Products proDto)
    {
        // Coroutine body; nothing below runs until the caller's StartCoroutine or enumerator
        // advances it. When proDto is null, the product is resolved from the room's
        // floorTextureID, and later steps read proDto.ID without a further null check.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBox  start");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID);
        }
        GameObject _2DBox = null;
        GameObject _3DBox = null;
        float maxRadius = 0;
        // The centre is in 2D plan units; maxRadius is filled by the call but not used for sizing
        // below.
        Vector2 boxPosIn2D = ShareMethods.GetRoomCenter(cRoom, out maxRadius);
        // Reuses the room's existing 2D box when the dictionary holds a live one, so repeated
        // requests for the same room move one box rather than stacking new ones.
        if (_2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && _2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            _2DBox = _2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            _2DBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        // Puts the box's first child on layer 20; the 2D prefab must have at least one child, or
        // GetChild(0) throws.
        _2DBox.transform.GetChild(0).gameObject.layer = 20;
        _2DBox.transform.localPosition = boxPosIn2D;
        // Keeps the plan x/y and forces z to -6, overriding any depth the centre vector gave.
        _2DBox.transform.localPosition = new Vector3(_2DBox.transform.localPosition.x, _2DBox.transform.localPosition.y, -6);
        _2DBox.transform.eulerAngles = new Vector3(-90, -90, -90);
        int maxRadiusInt = 100;
        int maxRadiusInt2 = 100;
        // Scale is a fixed 100 x 1 x 100 whatever the room's size.
        _2DBox.transform.localScale = new Vector3(maxRadiusInt, 1, maxRadiusInt2);
        _2DBox.name = cRoom.gUID + "_Floor";
        // Converts the plan centre to 3D: 2D x and y are divided by exceptNum and become world X
        // and Z, with Y lifted to 0.01 so the box sits just above the floor plane.
        Vector3 vecPoint = new Vector3(boxPosIn2D.x / ShareMethods.exceptNum, 0.01f, boxPosIn2D.y / ShareMethods.exceptNum);
        _3DBox = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, vecPoint, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        _3DBox.name = _2DBox.name + "_3D";
        _3DBox.transform.localScale = new Vector3(1, 1, 0.01f);

        // The Add calls are guarded so that a second request for a room whose key is already
        // present leaves the first entries in place instead of throwing on a duplicate key.
        if (!_2DLoadingBoxDic.ContainsKey(_2DBox.name))
        {
            _2DLoadingBoxDic.Add(_2DBox.name, _2DBox);
        }

        if (!_3DLoadingBoxDic.ContainsKey(_2DBox.name))
        {
            _3DLoadingBoxDic.Add(_2DBox.name, _3DBox);
        }

        BoxCollider _2DBoxBox = _2DBox.AddComponent<BoxCollider>();
        _2DBoxBox.size = new Vector3(1, 1, 1);

        BoxCollider _3DBoxBox = _3DBox.AddComponent<BoxCollider>();
        _3DBoxBox.size = new Vector3(1, 1, 0.01f);

        if (!loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }

        // Records which product this floor is waiting for; completion code compares against this
        // ID before it clears the key.
        if (!waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        // Yields one frame after all dictionaries are filled, so the download or cached callback
        // starts only after the boxes are registered.
        yield return 0;
        // With a null URL neither branch runs, and the "_Floor" key stays in waitingLoadDic with
        // its boxes in place.
        if (proDto.FloorTexturedownloadURL != null)
        {
            // A cached texture skips the download and calls the completion callback at once with
            // the same key that a download would pass back.
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                downloadAssetEnd(proDto, null, false, cRoom.gUID + "_Floor");
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, cRoom.gUID + "_Floor");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBox  end");
    }

    /// <summary>
    /// 生成地面loadingBox--并下载资源
    /// </summary>
    public void CreateFloorLoadingBoxIn2D(RoomDto cRoom, Products proDto)
    {
        // Synchronous 2D-only counterpart of CreateFloorLoadingBox: no 3D box is created and there
        // is no frame wait before the download starts.
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  start");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.floorTextureID);
        }
        GameObject _2DBox = null;
        float maxRadius = 0;
        Vector2 boxPosIn2D = ShareMethods.GetRoomCenter(cRoom, out maxRadius);
        if (_2DLoadingBoxDic.ContainsKey(cRoom.gUID + "_Floor") && _2DLoadingBoxDic[cRoom.gUID + "_Floor"] != null)
        {
            _2DBox = _2DLoadingBoxDic[cRoom.gUID + "_Floor"];
        }
        else
        {
            _2DBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
        }
        // Same placement as the coroutine version: first child on layer 20, plan centre at z = -6,
        // fixed 100 x 1 x 100 scale.
        _2DBox.transform.GetChild(0).gameObject.layer = 20;
        _2DBox.transform.localPosition = boxPosIn2D;
        _2DBox.transform.localPosition = new Vector3(_2DBox.transform.localPosition.x, _2DBox.transform.localPosition.y, -6);
        _2DBox.transform.eulerAngles = new Vector3(-90, -90, -90);
        int maxRadiusInt = 100;
        int maxRadiusInt2 = 100;
        _2DBox.transform.localScale = new Vector3(maxRadiusInt, 1, maxRadiusInt2);
        _2DBox.name = cRoom.gUID + "_Floor";
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  111 ");

        if (!_2DLoadingBoxDic.ContainsKey(_2DBox.name))
        {
            _2DLoadingBoxDic.Add(_2DBox.name, _2DBox);
        }

        BoxCollider _2DBoxBox = _2DBox.AddComponent<BoxCollider>();
        _2DBoxBox.size = new Vector3(1, 1, 1);
        if (!loadingBoxs.ContainsKey(cRoom.gUID + "_Floor"))
        {
            loadingBoxs.Add(cRoom.gUID + "_Floor", "floor");
        }

        if (!waitingLoadDic.ContainsKey(cRoom.gUID + "_Floor"))
        {
            waitingLoadDic.Add(cRoom.gUID + "_Floor", proDto.ID);
        }
        // Unlike the coroutine version, a null or empty URL does not skip loading; it falls to the
        // download manager along with every uncached URL.
        if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            downloadAssetEnd(proDto, null, false, cRoom.gUID + "_Floor");
        }
        else
        {
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, cRoom.gUID + "_Floor");
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateFloorLoadingBoxIn2D  end");
    }

    /// <summary>
    /// 生成波打线分区的loadingBox
    /// </summary>
    public IEnumerator CreateFloorLoadingBoxInBoDaXianFenQu(Products proDto, BoDaXianDto cBoDto, GameObject cBoObj)
    {
        // Builds a 3D-only loading box for one wave-line zone. The box name and every dictionary
        // key is the zone GUID, so createFloorInBoDaXianFenQu can match it later.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBoxInBoDaXianFenQu  start");
        GameObject _3DBox = null;
        // The zone's stored points are turned into plan vectors, and their centre gives the box
        // position, scaled by exceptNum the same way as for room floors.
        List<Vector2> points = getBoDaXianPointsVec(cBoDto.BoDaXianPoints, true);
        Vector2 boxPosIn2D = ShareMethods.GetPointsCenter(points);
        Vector3 vecPoint = new Vector3(boxPosIn2D.x / ShareMethods.exceptNum, 0.01f, boxPosIn2D.y / ShareMethods.exceptNum);
        _3DBox = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, vecPoint, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        _3DBox.name = cBoDto.GUID;
        _3DBox.transform.localScale = new Vector3(1, 1, 0.01f);

        BoxCollider _3DBoxBox = _3DBox.AddComponent<BoxCollider>();
        _3DBoxBox.size = new Vector3(1, 1, 0.01f);
        // Records the surface kind as "bodaxianfenqu" and the product ID, so the zone key is
        // pending until the texture callback settles it.
        if (!loadingBoxs.ContainsKey(cBoDto.GUID))
        {
            loadingBoxs.Add(cBoDto.GUID, "bodaxianfenqu");
        }

        if (!_3DLoadingBoxDic.ContainsKey(_3DBox.name))
        {
            _3DLoadingBoxDic.Add(_3DBox.name, _3DBox);
        }

        if (!waitingLoadDic.ContainsKey(cBoDto.GUID))
        {
            waitingLoadDic.Add(cBoDto.GUID, proDto.ID);
        }
        // The texture URL comes from the zone's own FloorTex rather than from the product; without
        // FloorTex or its URL no texture request is made and the key stays pending.
        if (cBoDto.FloorTex != null && cBoDto.FloorTex.ProductTexURL != null)
        {
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(cBoDto.FloorTex.ProductTexURL))
            {
                // A cached texture is passed straight to the callback with a null URL argument,
                // taking the same path a finished download takes.
                createFloorInBoDaXianFenQu(ShareMethods.shareMethods.textureAssetDic[cBoDto.FloorTex.ProductTexURL], cBoObj, proDto, null);
            }
            else
            {
                DownloadManage.downloadManage.downloadTestureAsset2(cBoDto.FloorTex.ProductTexURL, 0, null, 0, null, 0, createFloorInBoDaXianFenQu, cBoObj, proDto);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFloorLoadingBoxInBoDaXianFenQu  end");
        // The only yield is at the end, so all the work runs on the coroutine's first step.
        yield return 0;
    }

    /// <summary>
    /// 回调。为波打线分区创建地砖、地板。
    /// </summary>
    public void createFloorInBoDaXianFenQu(Texture2D texture, GameObject cBoObj, Products proDto, string downloadURL)
    {
        // Texture callback for a wave-line zone. It re-reads the zone DTO through the
        // FurnitureInfo3D on the 3D zone object and finds the 2D twin under BoDaXianParent_2D by
        // the zone GUID, then textures both if the zone key is still pending for this product.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorInBoDaXianFenQu  start");

        // Iterates a copy because the loop calls Destroy on waitingLoadDic for the key it is
        // visiting; enumerating the live Dictionary while changing it would throw.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);

        // A destroyed or missing zone object, or one without FurnitureInfo3D, ends the callback
        // with every pending entry untouched.
        if (cBoObj == null)
        {
            return;
        }
        if (cBoObj.GetComponent<FurnitureInfo3D>() == null)
        {
            return;
        }
        BoDaXianDto cBoDto = ShareMethods.GetBoDaXianDtoByGUID(cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
        GameObject fengQu2D = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, cBoDto.GUID);

        // The product is marked DownloadComplete in 3D mode as soon as a texture arrives, before
        // the key check below.
        if (texture != null && ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        // Only this zone's own pending key is settled here. Other zones or rooms waiting on the
        // same product are settled by their own callbacks.
        foreach (string key in waitingLoadCopy.Keys)
        {
            // Requires both the zone GUID and the stored product ID to match. A later request for
            // the same zone with another product leaves this older callback with nothing to apply.
            if (key == cBoDto.GUID && waitingLoadCopy[key] == proDto.ID)
            {
                // The zone's entries in waitingLoadDic, _3DLoadingBoxDic and loadingBoxs are all
                // settled with its key before the texture is applied.
                waitingLoadDic.Destroy(key);

                _3DLoadingBoxDic.Destroy(key);

                loadingBoxs.Destroy(key);
                // Floor boards use the default floor UV scale on both axes; tiles, in the next
                // branch, use the tile size in TexSize.
                if (proDto.proSort == ProduceSortList.defaultDiBanID)
                {
                    if (cBoDto != null)
                    {
                        List<Vector2> points = getBoDaXianPointsVec(cBoDto.BoDaXianPoints, true);
                    }
                    cBoObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    cBoObj.GetComponent<Renderer>().material.mainTexture = texture;

                    ShareMethods.Refresh3DFloorMesh(cBoObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);

                    if (fengQu2D != null)
                    {
                        fengQu2D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        fengQu2D.GetComponent<Renderer>().material.mainTexture = texture;

                        ShareMethods.Refresh2DFloorMesh(fengQu2D, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
                    }
                }
                else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    // Tile size defaults to 600 x 600; a TexSize such as "800_400" splits into
                    // width 800 and height 400, and any other part count keeps the default.
                    cBoObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                    cBoObj.GetComponent<Renderer>().material.mainTexture = texture;
                    float width = 600f;
                    float height = 600f;

                    if (cBoDto.FloorTex.TexSize != string.Empty && cBoDto.FloorTex.TexSize != null && cBoDto.FloorTex.TexSize.Split('_').Length == 2)
                    {
                        // float.Parse throws a FormatException if either part is not a number,
                        // which ends the callback before the mesh refresh.
                        width = float.Parse(cBoDto.FloorTex.TexSize.Split('_')[0]);
                        height = float.Parse(cBoDto.FloorTex.TexSize.Split('_')[1]);
                    }
                    // Passes isNewAndProgram through to the 3D refresh, whereas the floor-board
                    // branch always passes true.
                    ShareMethods.Refresh3DFloorMesh(cBoObj, width, height, isNewAndProgram);
                    if (fengQu2D != null)
                    {
                        fengQu2D.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        fengQu2D.GetComponent<Renderer>().material.mainTexture = texture;

                        ShareMethods.Refresh2DFloorMesh(fengQu2D, width, height);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorInBoDaXianFenQu  end");
    }

    /// <summary>
    /// Completion step for a room floor key: takes the cached texture for the product's floor URL,
    /// applies it to the room's 2D and 3D floors, and settles every dictionary entry for
    /// waitingGUID. If no texture is cached, it clears the entries without touching the floors.
    /// </summary>
    private IEnumerator ModificationFloorTexture(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture begin");
        Texture2D texture = null;
        // The texture is read only for a URL longer than five characters that textureAssetDic
        // already holds; any other case leaves texture null and takes the cleanup branch.
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5 && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            try
            {
                texture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
            }
            catch (Exception e)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture e = " + e.Message);
            }
        }
        // A snapshot of the pending map is taken so that the match check reads the state from
        // before this method's Destroy calls.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        if (texture != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture texture != null");
            // Work goes ahead only while waitingGUID is still mapped to this product's ID; a key
            // re-pointed to another product is left for that product's completion.
            if (waitingGUID != null && waitingLoadCopy.ContainsKey(waitingGUID) && waitingLoadCopy[waitingGUID] == proDto.ID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture temp[key] == proDto.ID");
                GameObject _2DBox = null;
                if (_2DLoadingBoxDic.ContainsKey(waitingGUID))
                {
                    _2DBox = _2DLoadingBoxDic[waitingGUID];
                    // Both loading boxes get AfterDownloaded before their dictionary entries are
                    // destroyed further down.
                    _2DBox.AfterDownloaded();
                }
                GameObject _3DBox = null;
                if (_3DLoadingBoxDic.ContainsKey(waitingGUID))
                {
                    _3DBox = _3DLoadingBoxDic[waitingGUID];
                    _3DBox.AfterDownloaded();
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorTexture key = " + waitingGUID);
                GameObject _3DFloor = null;
                GameObject _3DCeill = null;
                string roomGUID = string.Empty;

                // Floors are found only through the 2D box, so a key with a 3D box alone passes
                // this check without applying anything or clearing its entries.
                if (_2DBox != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null");
                    // Recovers the room GUID from the box name by cutting at the first underscore,
                    // e.g. "abc_Floor" gives "abc"; this relies on the room GUID itself holding no
                    // underscore.
                    roomGUID = _2DBox.name.Split('_')[0];
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(roomGUID, out _3DCeill, out _3DFloor);

                    if (texture != null)
                    {
                        GameObject _2DFloor = ShareMethods.GetFloorGObj(roomGUID);
                        if (proDto.proSort == ProduceSortList.defaultDiBanID)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture di ban");
                            // For floor boards the 2D floor outline is rebuilt from the room's
                            // point list, skipping points whose data cannot be found, before the
                            // texture is applied.
                            RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
                            List<Vector2> vecs = new List<Vector2>();
                            if (cRoom != null)
                            {
                                foreach (string item in cRoom.PointGUIDList)
                                {
                                    RoomPointDto cPoint = ShareMethods.GetPointDataByGUID(item);
                                    if (cPoint != null)
                                    {
                                        vecs.Add(new Vector2(cPoint.x, cPoint.y));
                                    }
                                }
                                if (_2DFloor != null)
                                    ShareMethods.RefreshFloor(_2DFloor, vecs, false);
                            }
                            if (_3DFloor != null)
                            {
                                _3DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                _3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                ShareMethods.Refresh3DFloorMesh(_3DFloor, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
                            }
                            if (_2DFloor != null)
                            {
                                _2DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                // Outside facsimileState the 2D floor gets an opaque Diffuse
                                // shader; inside it gets Transparent/Diffuse with a white tint at
                                // 0.5 alpha.
                                if (!DrawRoomScript.drawRoomScript.facsimileState)
                                {
                                    _2DFloor.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                                }
                                else
                                {
                                    _2DFloor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                                    _2DFloor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
                                }
                                _2DFloor.GetComponent<Renderer>().material.mainTexture = texture;

                                ShareMethods.Refresh2DFloorMesh(_2DFloor, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
                            }
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan");
                            // Tile size defaults to 600 x 600 and is replaced by the room's
                            // FloorTex.TexSize when it splits into exactly two parts, e.g.
                            // "300_600" gives width 300, height 600.
                            float width = 600f;
                            float height = 600f;
                            RoomDto cRoom = null;

                            // The room is looked up by the name of the 3D floor object when one
                            // exists, otherwise by the GUID taken from the box name.
                            if (_3DFloor != null)
                            {
                                cRoom = ShareMethods.GetRoomDtoDataByGUID(_3DFloor.name);
                            }
                            else
                            {
                                cRoom = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
                            }
                            if (cRoom != null)
                            {
                                if (cRoom.FloorTex != null && cRoom.FloorTex.TexSize != string.Empty && cRoom.FloorTex.TexSize != null && cRoom.FloorTex.TexSize.Split('_').Length == 2)
                                {
                                    width = float.Parse(cRoom.FloorTex.TexSize.Split('_')[0]);
                                    height = float.Parse(cRoom.FloorTex.TexSize.Split('_')[1]);
                                }
                                if (_3DFloor != null && _3DFloor.GetComponent<Renderer>() != null && _3DFloor.GetComponent<Renderer>().material != null)
                                {
                                    _3DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                    _3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                    // When isNewAndProgram is true only the texture is swapped and
                                    // the 3D floor mesh is not rebuilt for the tile size.
                                    if (!isNewAndProgram)
                                    {
                                        ShareMethods.Refresh3DFloorMesh(_3DFloor, width, height, isNewAndProgram);
                                    }
                                }
                                if (_2DFloor != null && _2DFloor.GetComponent<Renderer>() != null && _2DFloor.GetComponent<Renderer>().material != null)
                                {
                                    _2DFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                    _2DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                }

                                if (!isNewAndProgram)
                                {
                                    ShareMethods.Refresh2DFloorMesh(_2DFloor, width, height);
                                }
                            }
                        }
                        // All four dictionary entries for the key are settled only after both
                        // floors have been textured; the DownloadComplete status is set last, and
                        // only in 3D mode.
                        _2DLoadingBoxDic.Destroy(waitingGUID);
                        _3DLoadingBoxDic.Destroy(waitingGUID);

                        loadingBoxs.Destroy(waitingGUID);

                        waitingLoadDic.Destroy(waitingGUID);
                        if (ShareMethods.is3D && proDto != null)
                        {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }
                }
            }
            // The house layout is saved whenever a texture was found, even if the key no longer
            // matched and nothing was applied.
            ShareMethods.shareMethods.writeCurHouseLayoutData();
        }
        else
        {
            // Without a texture the same ownership check applies, and the loading boxes and
            // pending entry are cleared so the placeholder does not stay.
            if (waitingGUID != null && waitingLoadCopy.ContainsKey(waitingGUID) && waitingLoadCopy[waitingGUID] == proDto.ID)
            {
                _2DLoadingBoxDic.Destroy(waitingGUID);
                _3DLoadingBoxDic.Destroy(waitingGUID);

                loadingBoxs.Destroy(waitingGUID);

                waitingLoadDic.Destroy(waitingGUID);
            }
        }
        yield return 0;
        waitingLoadCopy = null;
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture end");
    }

    /// <summary>
    /// Creates a 3D loading box for a texture on a beam or column and requests the product
    /// download. It passes roomPro and the key proGUID + "_LiangZhuTexture" to downloadAssetEnd.
    /// </summary>
    private IEnumerator createLiangZhuLoadingBox(RoomProductDto roomPro, GameObject xntObj, Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createLiangZhuLoadingBox begin");
        GameObject _3DBox = null;

        FurnitureInfo3D fInfo = xntObj.GetComponent<FurnitureInfo3D>();

        string name = fInfo.myProGUID + "_LiangZhuTexture";
        // The box starts at the local position of xntObj's grandparent, so xntObj must sit at
        // least two levels deep in the hierarchy.
        _3DBox = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, xntObj.transform.parent.parent.localPosition, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        _3DBox.name = name;
        _3DBox.transform.localScale = new Vector3(1, 1, 1);

        // For a beam, the box is lowered by 0.5 on Y from that position; columns keep the
        // grandparent position.
        if (fInfo.myProSort == ProduceSortList.defaultLiang)
        {
            _3DBox.transform.localPosition = new Vector3(xntObj.transform.parent.parent.localPosition.x, xntObj.transform.parent.parent.localPosition.y - 0.5f, xntObj.transform.parent.parent.localPosition.z);
        }

        BoxCollider _3DBoxBox = _3DBox.AddComponent<BoxCollider>();
        _3DBoxBox.size = new Vector3(1, 1, 1);

        // Unlike floor and ceiling boxes, no loadingBoxs entry is added; only the 3D box and the
        // pending product ID are recorded.
        if (!_3DLoadingBoxDic.ContainsKey(_3DBox.name))
        {
            _3DLoadingBoxDic.Add(_3DBox.name, _3DBox);
        }

        if (!waitingLoadDic.ContainsKey(name))
        {
            waitingLoadDic.Add(name, proDto.ID);
        }
        // Waits one frame after registration before starting the download; this path always
        // downloads, with no check of textureAssetDic first.
        yield return 0;

        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, roomPro, name);
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox end");
    }

    /// <summary>
    /// Handles a product dropped on a hit object. Beam or column targets get a texture request.
    /// Ceilings get their CeilingTex data updated and a ceiling loading box. Each branch calls
    /// fnDragProDontAdd with false when the drop is accepted and with true when it is rejected.
    /// </summary>
    private void ModificationDingQi(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi begin");
        // The furniture branch is taken only for a hit whose name contains "furniture" and only
        // when the product is not a KouBan; a KouBan dropped on furniture falls to the ceiling
        // checks and is rejected there unless the hit also passes them.
        if (curHitObj != null && curHitObj.name.ToLower().Contains("furniture") && proDto.proSort != ProduceSortList.defaultKouBan)
        {
            GameObject _3DXnt = null;

            // Searches the hit object's siblings (the children of its parent) for the first whose
            // name contains "_xnt", case-insensitively, and reads FurnitureInfo3D from it.
            GameObject furGO = curHitObj.transform.parent.gameObject;

            for (int i = 0; i < furGO.transform.childCount; i++)
            {
                GameObject fur = furGO.transform.GetChild(i).gameObject;
                if (fur.name.ToLower().Contains("_xnt"))
                {
                    _3DXnt = furGO.transform.GetChild(i).gameObject;
                    break;
                }
            }

            FurnitureInfo3D fInfo = _3DXnt.GetComponent<FurnitureInfo3D>();
            // Only column (ZhuZi) and beam (Liang) furniture accept the texture; any other sort
            // rejects the drop and returns.
            if (fInfo != null && (fInfo.myProSort == ProduceSortList.defaultZhuZi || fInfo.myProSort == ProduceSortList.defaultLiang))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi liang");
            string name = fInfo.myProGUID + "_LiangZhuTexture";
            // A pending key for this beam or column skips the whole update, so a second drop
            // during a download neither overwrites the stored texture data nor starts another box.
            if (!waitingLoadDic.ContainsKey(name))
            {
                RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(fInfo.myProGUID);
                roomPro.liangZhuTexProID = proDto.ID;
                roomPro.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                ShareMethods.shareMethods.writeCurHouseLayoutData();
                StartCoroutine(createLiangZhuLoadingBox(roomPro, _3DXnt, proDto));
            }
        }
        else
        {
            // A ceiling target must be named with "3DCeil" or tagged "Celling", and its name must
            // split on '_' into exactly two parts, e.g. "abc_3DCeil" gives room GUID "abc".
            if (curHitObj == null || ((!curHitObj.name.Contains("3DCeil")) && !curHitObj.tag.Equals("Celling")) || curHitObj.name.Split('_').Length != 2)
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            CSencesController.Instance.fnDragProDontAdd(false);
            ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi ceilling");
            RoomDto theRoom = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name.Split('_')[0]);
            if (theRoom == null)
                return;
            // Outside new-program mode, each custom image on this ceiling (matched by CeilingTex
            // GUID or by "<roomGUID>_3dceil"), skipping null entries, centred (JuZhong) images and
            // those already at State 1, is set to State 1.
            if (!isNewAndProgram)
            {
                foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (item == null || item.State == 1 || item.ShowType == CustomImageType.JuZhong)
                    {
                        continue;
                    }
                    if ((theRoom.CeilingTex != null && item.WallGUID == theRoom.CeilingTex.GUID) || item.WallGUID.ToLower() == theRoom.gUID.ToLower() + "_3dceil")
                    {
                        item.State = 1;
                    }
                }
            }
            // Dropping the product the ceiling already uses returns here, after the custom-image
            // update above has already run.
            if (theRoom.CeilingTex != null && theRoom.CeilingTex.ProductID == proDto.ID)
            {
                return;
            }
            // A ceiling without texture data gets a new record with a fresh GUID, white colour
            // "1_1_1", size "1_1", zero offset and zero angle.
            if (theRoom.CeilingTex == null)
            {
                theRoom.CeilingTex = new MyTextureDto();
                theRoom.CeilingTex.GUID = Guid.NewGuid().ToString();
                theRoom.CeilingTex.TexColor = "1_1_1";
                theRoom.CeilingTex.ParentGUID = theRoom.gUID;
                theRoom.CeilingTex.TexSize = "1_1";
                theRoom.CeilingTex.TexOffset = "0_0";
                theRoom.CeilingTex.TexAngle = 0;
            }
            // KouBan products override the size with "300_300", in the same width_height form the
            // tile code parses.
            if (proDto.proSort == ProduceSortList.defaultKouBan)
            {
                theRoom.CeilingTex.TexSize = "300_300";
            }
            theRoom.CeilingTex.ProductID = proDto.ID;
            theRoom.CeilingTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            theRoom.ceilingTextureID = proDto.ID;
            theRoom.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;

            // The layout is saved before the loading box is created, so the new ceiling product is
            // stored even if its download never finishes.
            ShareMethods.shareMethods.writeCurHouseLayoutData();
            string name = theRoom.gUID + "_Celling_3D";
            // The pending-key check keeps repeated drops on one ceiling from starting a second box
            // while the first is still waiting.
            if (!waitingLoadDic.ContainsKey(name))
            {
                StartCoroutine(CreateCellingLoadingBox(theRoom, proDto));
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi end");
    }

    /// <summary>
    /// 生成顶棚loadingBox--并下载资源
    /// </summary>
    public IEnumerator CreateCellingLoadingBox(RoomDto cRoom, Products proDto)
    {
        // Builds the ceiling loading box and starts or reuses the texture load. When proDto is
        // null, the product is resolved from the room's ceilingTextureID.
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox begin");
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.ceilingTextureID);
        }
        GameObject _3DBox = null;

        float maxRadius = 0;
        Vector2 boxPosIn2D = ShareMethods.GetRoomCenter(cRoom, out maxRadius);
        // The box height is the room height less 0.01, so it sits just below the ceiling plane;
        // the floor box, by contrast, sits at 0.01 above zero.
        float height = ShareMethods.returnRoomHeight(cRoom) - 0.01f;

        // The "_Celling_3D" suffix must match the key ModificationDingQi checks in waitingLoadDic
        // before it starts this coroutine.
        string name = cRoom.gUID + "_Celling_3D";

        Vector3 vecPoint = new Vector3(boxPosIn2D.x / ShareMethods.exceptNum, height, boxPosIn2D.y / ShareMethods.exceptNum);
        _3DBox = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, vecPoint, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        _3DBox.name = name;
        _3DBox.transform.localScale = new Vector3(1, 1, 0.01f);

        BoxCollider _3DBoxBox = _3DBox.AddComponent<BoxCollider>();
        _3DBoxBox.size = new Vector3(1, 1, 0.01f);
        if (!loadingBoxs.ContainsKey(name))
        {
            loadingBoxs.Add(name, "ceiling");
        }

        if (!_3DLoadingBoxDic.ContainsKey(_3DBox.name))
        {
            _3DLoadingBoxDic.Add(_3DBox.name, _3DBox);
        }

        if (!waitingLoadDic.ContainsKey(name))
        {
            waitingLoadDic.Add(name, proDto.ID);
        }

        // Waits one frame after registration; then a cached texture goes straight to
        // downloadAssetEnd, and a null or uncached URL goes to the download manager.
        yield return 0;
        if (proDto.FloorTexturedownloadURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            downloadAssetEnd(proDto, null, false, name);
        }
        else
        {
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, name);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox end");
    }
}
