/*
 * Applies wallpaper, colour and ceiling textures dropped into the 3D house scene, and finishes
 * those jobs once a texture is available. ModificationWallPaperAllOrSingle picks the target walls
 * and calls ModificationWallPaperData for each one. That method sorts the hit object into one of
 * several kinds: beam or column furniture, a waistline partition, an SGXFloor surface, or a wall
 * mesh side. For each kind it writes the choice into the saved layout DTOs, registers a key in
 * waitingLoadDic and usually starts CreateWallLoadingBox. That coroutine spawns a loading box,
 * records it in _3DLoadingBoxDic and loadingBoxs, and uses a cached texture or requests a
 * download. ModificationCellingTexture completes a job only while waitingLoadDic still maps its
 * key to the same product ID, and then removes the box and the keys, so waitingLoadDic,
 * _3DLoadingBoxDic, loadingBoxs and isCreateAllWall are shared state across all of these methods.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// Coroutine that completes one pending job identified by waitingGUID. The texture is taken
    /// only from the shared textureAssetDic cache, keyed by the product's FloorTexturedownloadURL.
    /// When the URL is not cached, texture stays null, and the ceiling branch below then leaves the
    /// ceiling untouched.
    /// </summary>
    IEnumerator ModificationCellingTexture(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin");
        Texture2D texture = null;
        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            texture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
        }

        // The checks read this snapshot, while the removals at the end act on the live
        // waitingLoadDic.
        Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string>(waitingLoadDic);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 11");
        string key = waitingGUID;
        if (waitingLoadCopy.ContainsKey(key))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 22");
            // The job completes only while the pending entry still names this product ID.
            // ModificationWallPaperData replaces the entry's ID when another texture is dropped on
            // the same target, so an older result that arrives later fails this test and changes
            // nothing.
            if (waitingLoadCopy[key] == proDto.ID && _3DLoadingBoxDic.ContainsKey(key))
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 33");
                GameObject _3DLoadBox = _3DLoadingBoxDic[key];
                _3DLoadBox.AfterDownloaded();
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCellingTexture key = "+key);

                // Keys ending in "_LiangZhuTexture" are built in ModificationWallPaperData from a
                // beam or column product GUID; every other key is handled as a room ceiling job.
                if (key.Contains("_LiangZhuTexture"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 44");
                    // The first underscore segment recovers the product GUID, so
                    // "p1_LiangZhuTexture" gives "p1"; a GUID that itself contains an underscore
                    // would be cut short.
                    string prosortGUID = waitingGUID.Split('_')[0];
                    GameObject curFurniture = ShareMethods.GetProduct3DGObj(prosortGUID);
                    // The furniture's first child holds the mesh parts, and every part whose name
                    // lacks "_xnt" gets the texture with a light grey tint of 240/255, about 0.94
                    // per channel.
                    GameObject productObj = curFurniture.transform.GetChild(0).gameObject;
                    for (int i = 0; i < productObj.transform.childCount; i++)
                    {
                        GameObject child = productObj.transform.GetChild(i).gameObject;
                        if (!child.name.ToLower().Contains("_xnt"))
                        {
                            child.GetComponent<Renderer>().material.color = new Color(240 / 255f, 240 / 255f, 240 / 255f);
                            child.GetComponent<Renderer>().material.mainTexture = texture;
                            //贴图加载完成
                            if (ShareMethods.is3D && proDto != null)
                            {
                                // The load status is reported inside the loop, once for each
                                // textured part, and only in 3D mode.
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID,SourcesLoadStatus.DownloadComplete);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 55");
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 66");
                    GameObject Room3DFloorObj = null;
                    GameObject Room3DCeilObj = null;
                    // The loading box name's first underscore segment is used as the room GUID to
                    // fetch that room's ceiling and floor objects.
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_3DLoadBox.name.Split('_')[0], out Room3DCeilObj, out Room3DFloorObj);
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 77");
                    if (Room3DCeilObj != null && texture != null)
                    {
                        Room3DCeilObj.GetComponent<Renderer>().material.color = Color.white;
                        // After the shared default wall material is assigned, reading
                        // Renderer.material gives this renderer its own instance, so setting
                        // mainTexture on the next line does not alter GlobalObject.defWallMat
                        // itself.
                        Room3DCeilObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                        Room3DCeilObj.GetComponent<Renderer>().material.mainTexture = texture;

                        // For the default ceiling panel sort, the ceiling mesh is refreshed with
                        // the room's saved tile size.
                        if (proDto.proSort == ProduceSortList.defaultKouBan)
                        {
                            RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(Room3DCeilObj.name.Split('_')[0]);
                            // TexSize is stored as "width_height", so "600_300" gives 600 by 300.
                            // A missing value, an empty value or one that does not split into
                            // exactly two parts keeps the 300 by 300 default, and a non-numeric
                            // part makes float.Parse throw.
                            float textureWidth = 300f;
                            float textureHeight = 300f;
                            if (curRoomDto.CeilingTex != null && curRoomDto.CeilingTex.TexSize != string.Empty && curRoomDto.CeilingTex.TexSize != null && curRoomDto.CeilingTex.TexSize.Split('_').Length == 2)
                            {
                                textureWidth = float.Parse(curRoomDto.CeilingTex.TexSize.Split('_')[0]);
                                textureHeight = float.Parse(curRoomDto.CeilingTex.TexSize.Split('_')[1]);
                            }
                            ShareMethods.Refresh3DFloorMesh(Room3DCeilObj, textureWidth, textureHeight, false);
                        }
                        //贴图加载完成
                        if (ShareMethods.is3D && proDto != null)
                        {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 88");
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 99");
                // Cleanup runs only for a matched job: the box is destroyed and the key is removed
                // from loadingBoxs and waitingLoadDic, so a repeat call with the same key does
                // nothing.
                DownloadBoxExtensions.Destroy(_3DLoadingBoxDic, key);
                ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 10");
                if (loadingBoxs.ContainsKey(key))
                {
                    loadingBoxs.Remove(key);
                }
                if (waitingLoadDic.ContainsKey(key))
                {
                    waitingLoadDic.Remove(key);
                }
            }
        }
        // All the work above runs synchronously; the coroutine only yields once at the end before
        // dropping the snapshot.
        yield return 0;
        waitingLoadCopy = null;
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture end");
    }
    /// <summary>
    /// Entry point for a dropped wall texture. A non-empty lastoverList, which holds the walls
    /// collected during the drag, means every listed wall is textured and isCreateAllWall is set.
    /// Otherwise only the hit object is textured. Either way the list is cleared afterwards and the
    /// layout is saved once.
    /// </summary>
    void ModificationWallPaperAllOrSingle(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperAllOrSingle");
        //贴所有墙面
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            // The flag turns on the room-wide "still loading" check in ModificationWallPaperData.
            // It stays true until the single-wall texture path there sets it back to false.
            isCreateAllWall = true;
            foreach (GameObject curWallObj in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                ModificationWallPaperData(proDto, curWallObj, curHitPoint);
            }
        }
        //贴单面墙面
        else
        {
            ModificationWallPaperData(proDto, curHitObj, curHitPoint);
        }
        DragProductToU3D.dragProductToU3D.lastoverList.Clear();
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }
    /// <summary>
    /// Routes the drop by what was hit. fnDragProDontAdd(true) rejects the drop and
    /// fnDragProDontAdd(false) accepts it. Each accepted path saves the new texture or colour into
    /// the DTOs before any box or download is started.
    /// </summary>
    void ModificationWallPaperData(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Names containing "furniture" but not "_floor" count as furniture parts. The furniture
        // root is the hit object's parent, and its first "_xnt" child carries the FurnitureInfo3D
        // data.
        if (curHitObj.name.ToLower().Contains("furniture") && !curHitObj.name.ToLower().Contains("_floor"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture");
            //家具贴图加载管理
            //贴家具时，先找到家具下的_xnt模型
            GameObject furXNTGObj = null;
            GameObject furObj = curHitObj.transform.parent.gameObject;
            for (int i = 0; i < furObj.transform.childCount; i++)
            {
                GameObject child = furObj.transform.GetChild(i).gameObject;
                if (child.name.ToLower().Contains("_xnt"))
                {
                    furXNTGObj = furObj.transform.GetChild(i).gameObject;
                    break;
                }
            }
            //再根据_xnt模型 添加 对应的贴图
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 1111");
            if (furXNTGObj != null)
            {
                FurnitureInfo3D fur3Dinfo = furXNTGObj.GetComponent<FurnitureInfo3D>();
                if (fur3Dinfo != null)
                {
                    // Only the column and beam sorts accept a texture; any other sort, or a
                    // missing FurnitureInfo3D, rejects the drop.
                    if (fur3Dinfo.myProSort == ProduceSortList.defaultZhuZi|| fur3Dinfo.myProSort == ProduceSortList.defaultLiang)
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }else
                    {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                }
                else
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }

                // There is one pending key per furniture. While a job is waiting under it, a
                // further drop is accepted but changes neither the data nor the loading state.
                string waitingGUID = fur3Dinfo.myProGUID+ "_LiangZhuTexture";
                if (!waitingLoadDic.ContainsKey(waitingGUID))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 22222");
                   RoomProductDto curProductDto= ShareMethods.GetProductDataByGUID(fur3Dinfo.myProGUID);
                    if (curProductDto != null) 
                    {
                        // The product DTO keeps the chosen texture's ID and URL, and the layout is
                        // saved before createLiangZhuLoadingBox starts.
                        curProductDto.liangZhuTexProID = proDto.ID;
                        curProductDto.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                        ShareMethods.shareMethods.writeCurHouseLayoutData();
                        StartCoroutine(createLiangZhuLoadingBox(curProductDto, furXNTGObj,proDto));
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData !!!! furniture");
            //原来墙面的添加贴图方法
            if (!curHitObj.name.Contains("WallMesh") && !curHitObj.CompareTag("yaoxianfenqu") && !curHitObj.CompareTag("SGXFloor"))
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }else
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            RoomWallDto curWallDto = null;
            RoomProductDto currSssDto=null;
            //腰线分区
            if (curHitObj.CompareTag("yaoxianfenqu"))
            {
                // A partition whose parentWall is tagged "Furniture" belongs to a product, so its
                // owner is looked up among the products by WallGUID. The else branch looks the
                // owner up among the walls instead.
                if (curHitObj.GetComponent<FurnitureInfo3D>() != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))//判断所贴腰线和分属于哪个的情况
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData yaoxianfenqu fur");
                    FurnitureInfo3D cFurnitureInfo3D = curHitObj.GetComponent<FurnitureInfo3D>();
                    YaoXianDto cYaoXian = cFurnitureInfo3D.yaoXianDto;
                    currSssDto = ShareMethods.GetProductDataByGUID(cFurnitureInfo3D.yaoXianDto.WallGUID);
                    if (currSssDto == null) { return; }
                    // Product ID "0" stands for a plain colour. Its Name is saved as TexColor, the
                    // texture fields are cleared and the colour is applied at once, with no
                    // download.
                    if (proDto.ID == "0")
                    {
                        if (cYaoXian.WallTex == null)
                        {
                            cYaoXian.WallTex = new MyTextureDto();
                        }
                        cYaoXian.WallTex.TexColor = proDto.Name;
                        cYaoXian.WallTex.ProductID = null;
                        cYaoXian.WallTex.ProductTexURL = null;
                        ChangeWallTextureColor(curHitObj, proDto);
                    }
                    else
                    {
                        // The texture path clears TexColor, so the saved partition holds either a
                        // colour or a texture, never both.
                        cYaoXian.WallTex.ProductID = proDto.ID;
                        cYaoXian.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                        cYaoXian.WallTex.TexColor = null;
                        // The pending key is the owning product's GUID. If a job is already
                        // pending under it, only the saved partition data changes and no new box
                        // is created.
                        if (!waitingLoadDic.ContainsKey(currSssDto.gUID))
                        {
                            if (!waitingLoadDic.ContainsKey(currSssDto.gUID))
                            {
                                waitingLoadDic.Add(currSssDto.gUID, proDto.ID);
                            }
                            // parentnumber 0 selects the partition placement and the partition
                            // callback in CreateWallLoadingBox.
                            StartCoroutine(CreateFurWallLoadingBox(curHitObj, proDto, currSssDto,0));

                        }
                    }
                    

                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData yaoxianfenqu !!! fur");
                    FurnitureInfo3D fur3D = curHitObj.GetComponent<FurnitureInfo3D>();
                    YaoXianDto cYaoXian = fur3D.yaoXianDto;
                    curWallDto = ShareMethods.GetWallDataByGUID(fur3D.yaoXianDto.WallGUID);
                    if (curWallDto == null) { return; }
                    if (proDto.ID == "0" && curWallDto != null)
                    {
                        if (cYaoXian.WallTex == null)
                        {
                            cYaoXian.WallTex = new MyTextureDto();
                        }
                        cYaoXian.WallTex.TexColor = proDto.Name;
                        cYaoXian.WallTex.ProductID = null;
                        cYaoXian.WallTex.ProductTexURL = null;
                        ChangeWallTextureColor(curHitObj, proDto);
                    }
                    else
                    {
                        cYaoXian.WallTex.ProductID = proDto.ID;
                        cYaoXian.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                        cYaoXian.WallTex.TexColor = null;
                        // For a partition that is already pending, the entry is replaced with the
                        // new product ID, so a completion that compares IDs, as
                        // ModificationCellingTexture does, ignores the older download. If a box
                        // already exists, a fresh download is requested under that box's name
                        // instead of creating another box.
                        if (waitingLoadDic.ContainsKey(curWallDto.gUID))
                        {
                            waitingLoadDic.Remove(curWallDto.gUID);
                            if (!waitingLoadDic.ContainsKey(curWallDto.gUID))
                            {
                                waitingLoadDic.Add(curWallDto.gUID, proDto.ID);
                            }
                            if (_3DLoadingBoxDic.ContainsKey(curWallDto.gUID))
                            {
                                // This throwaway DTO only carries the existing box's name as gUID
                                // for the download callback.
                                RoomProductDto curProduct = new RoomProductDto();
                                if (_3DLoadingBoxDic[curWallDto.gUID] != null)
                                {
                                    curProduct.gUID = _3DLoadingBoxDic[curWallDto.gUID].name;
                                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, curProduct, curWallDto.gUID);
                                }
                            }
                        }
                        else
                        {
                            if (!waitingLoadDic.ContainsKey(curWallDto.gUID))
                            {
                                waitingLoadDic.Add(curWallDto.gUID, proDto.ID);
                            }
                            StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, curWallDto, 0));
                        }
                    }
                }
            }
            //贴SGXFloor
            else if (curHitObj.CompareTag("SGXFloor"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData SGXFloor");
                // The SGXFloor object's grandparent is the furniture, and its "_xnt" child
                // supplies the product DTO and the GUID of the wall it sits on.
                GameObject XNTObj = CHouse3D_Drag.getXNT(curHitObj.transform.parent.parent.gameObject);
                RoomProductDto cRoomProductDto = XNTObj.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                curWallDto = ShareMethods.GetWallDataByGUID(cRoomProductDto.wallGUID);

                // A colour drop, ID "0", changes nothing on an SGXFloor surface, although the drop
                // was already accepted above.
                if (proDto.ID == "0")
                {
                }
                else
                {
                    // The earlier floor product counts only when its ID is non-null, not "0" and
                    // longer than one character, so "7" is skipped while "12" is looked up.
                    if (cRoomProductDto.ProductFloor.ProductID != null && cRoomProductDto.ProductFloor.ProductID != "0" && cRoomProductDto.ProductFloor.ProductID.Length > 1)
                    {
                        // The previously applied product is looked up and kept in previousWallProDto
                        // before the saved floor product is overwritten.
                        previousWallProDto = CSencesController.Instance.fnGetProducts(cRoomProductDto.ProductFloor.ProductID);
                    }
                    cRoomProductDto.ProductFloor.ProductID = proDto.ID;
                    cRoomProductDto.ProductFloor.ProductTexURL = proDto.FloorTexturedownloadURL;
                    // The pending key is the wall GUID. While a job is waiting under it, the new
                    // IDs are saved but no box or download is started; otherwise parentnumber 1
                    // places the box at the furniture.
                    if (!waitingLoadDic.ContainsKey(curWallDto.gUID))
                    {
                        waitingLoadDic.Add(curWallDto.gUID, proDto.ID);
                        StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, curWallDto, 1));
                    }
                }
            }

            //原来墙面的添加贴图方法
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData !!!! SGXFloor");
                if (curHitObj != null && curHitObj.transform.parent != null)
                {
                    // The wall found by the parent's name is replaced by the loop below when the
                    // hit object's name contains the GUID of a live wall.
                    curWallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
                    {
                        // Null entries and walls with DeleteStatus 1 are skipped.
                        if (ShareMethods.currentProgramData.WallList[i] == null || ShareMethods.currentProgramData.WallList[i].DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (curHitObj.name.Contains(ShareMethods.currentProgramData.WallList[i].gUID))
                        {
                            curWallDto = ShareMethods.currentProgramData.WallList[i];
                            foreach (RoomDto Rdto in ShareMethods.currentProgramData.RoomList)
                            {
                                foreach (string WallGUID in Rdto.WallGUIDList)
                                {
                                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(WallGUID);
                                    // During an all-walls drop, the whole drop stops with a toast
                                    // when a checked room wall has a side A texture ID that parses
                                    // to a non-zero number and CreateStatus 0. int.Parse throws if
                                    // that ID is not numeric.
                                    if (isCreateAllWall)
                                    {
                                        if (roomWallDto.WallmeshATextureID!=null&& roomWallDto.WallmeshATextureID!= string.Empty&& roomWallDto.WallmeshATextureID.ToLower()!= "null"&& roomWallDto.WallmeshATextureID.Length>0 &&int.Parse(roomWallDto.WallmeshATextureID)!=0&& roomWallDto.CreateStatus == 0)
                                        { CSencesController.Instance.fnNewAlertCommonToast3DToIOS("有墙面正在加载贴图请加载完再更换", 0); return; }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    if (proDto.ID == "0" && curWallDto !=null )
                    {
                        ChangeWallTextureColor(curHitObj, proDto);
                        // The side is chosen by a capital "A" anywhere in the object name. A
                        // colour is recorded with isTextureA or isTextureB set to 2 and the colour
                        // name stored, and it needs no download.
                        if (curHitObj.name.Contains("A"))
                        {
                            curWallDto.isTextureA = 2;
                            curWallDto.WallmeshATextureID = proDto.ID;
                            curWallDto.WallmeshAcolor = proDto.Name;
                            curWallDto.WallMeshATex.ProductID = proDto.ID;
                            curWallDto.WallMeshATex.TexColor = proDto.Name;
                        }
                        else
                        {
                            curWallDto.isTextureB = 2;
                            curWallDto.WallmeshBTextureID = proDto.ID;
                            curWallDto.WallmeshBcolor = proDto.Name;
                            curWallDto.WallMeshBTex.ProductID = proDto.ID;
                            curWallDto.WallMeshBTex.TexColor = proDto.Name;
                        }

                    }
                    else if (curWallDto != null)
                    {
                        // A single wall is refused with a toast while its side A texture ID is a
                        // non-zero number and CreateStatus is 0; only side A's ID is consulted,
                        // whichever side was hit.
                        if (curWallDto != null && curWallDto.WallmeshATextureID != null && curWallDto.WallmeshATextureID != string.Empty && curWallDto.WallmeshATextureID.ToLower() != "null" && curWallDto.WallmeshATextureID.Length > 0 && int.Parse(curWallDto.WallmeshATextureID) != 0)
                        {
                            if (curWallDto.CreateStatus == 0) {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该墙面正在加载贴图请加载完再更换", 0);
                                return;
                            }
                        }
                        isCreateAllWall = false;
                        if (curHitObj.name.Contains("A"))
                        {
                            curWallDto.isTextureA = 1;
                            curWallDto.WallmeshATextureID = proDto.ID;
                            curWallDto.WallMeshATex.ProductID = proDto.ID;
                            curWallDto.WallmeshAcolor = string.Empty;
                            curWallDto.WallMeshATex.TexColor = string.Empty;
                            // Resetting CreateStatus to 0 together with a non-zero texture ID
                            // makes both checks above refuse further changes to this wall until
                            // CreateStatus is changed elsewhere.
                            curWallDto.CreateStatus = 0;
                        }
                        else
                        {
                            curWallDto.isTextureB = 1;
                            curWallDto.WallmeshBTextureID = proDto.ID;
                            curWallDto.WallMeshBTex.ProductID = proDto.ID;
                            curWallDto.WallmeshBcolor = string.Empty;
                            curWallDto.WallMeshBTex.TexColor = string.Empty;
                            curWallDto.CreateStatus = 0;
                        }

                        // The key joins the wall GUID with "B" or "A" taken from a lower-case "_b"
                        // or "_a" in the name, so wall "w1" side A gives "w1_A", and a name with
                        // neither gives "w1_". This matches the names CreateWallLoadingBox gives
                        // its boxes.
                        string boxKey = curWallDto.gUID + "_" + (curHitObj.name.ToLower().Contains("_b") ? "B" : (curHitObj.name.ToLower().Contains("_a") ? "A" : ""));
                        // If a job is already pending, its ID is swapped and the download is
                        // re-requested into the existing box. Otherwise a new side box is created
                        // with parentnumber 2.
                        if (waitingLoadDic.ContainsKey(boxKey))
                        {
                            waitingLoadDic.Remove(boxKey);
                            if (!waitingLoadDic.ContainsKey(boxKey))
                            {
                                waitingLoadDic.Add(boxKey, proDto.ID);
                            }
                            if (_3DLoadingBoxDic.ContainsKey(boxKey))
                            {
                                RoomProductDto curProduct = new RoomProductDto();
                                if (_3DLoadingBoxDic[boxKey] != null)
                                {
                                    curProduct.gUID = _3DLoadingBoxDic[boxKey].name;
                                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, curProduct, boxKey);
                                }
                            }
                        }
                        else
                        {
                            // This registers the bare wall GUID; CreateWallLoadingBox then
                            // registers the side key as well.
                            if (!waitingLoadDic.ContainsKey(curWallDto.gUID))
                            {
                                waitingLoadDic.Add(curWallDto.gUID, proDto.ID);
                            }
                            StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, curWallDto, 2));
                        }
                    }
                }
            }
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData end");
    }

    /// <summary>
    /// Waits one frame and then, only when proDto and its URL are non-null, builds a flat loading
    /// box. parentnumber 2 places it on a wall mesh side, 1 on an SGXFloor surface and any other
    /// value on a waistline partition. The box is keyed by cWall.gUID plus "_" and the side, and it
    /// gets the texture from the cache or from a download.
    /// </summary>
    public IEnumerator CreateWallLoadingBox(GameObject curHitObj, Products proDto, RoomWallDto cWall, int parentnumber)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWallLoadingBox  start");
        yield return 0;
        GameObject gaBox3D = null;
        Vector3 _pos = new Vector3(0f, 0f, 0f);
        if (proDto != null && proDto.FloorTexturedownloadURL != null)
        {
            if (parentnumber == 2)
            {
                if (curHitObj != null && curHitObj.GetComponent<WallMeshInfo>() != null)
                {
                    // The box sits halfway between WallMeshInfo points 0 and 2; for example,
                    // (0,0,0) and (4,0,2) give (2,0,1). Without a WallMeshInfo it stays at the
                    // origin.
                    _pos = Vector3.MoveTowards(curHitObj.GetComponent<WallMeshInfo>().points[0], curHitObj.GetComponent<WallMeshInfo>().points[2], Vector3.Distance(curHitObj.GetComponent<WallMeshInfo>().points[0], curHitObj.GetComponent<WallMeshInfo>().points[2]) / 2);
                }
            }
            else if (parentnumber == 1)
            {
                _pos = curHitObj.transform.parent.parent.position;
            }
            else
            {
                _pos = curHitObj.transform.position;
            }
            float _posX = 1;
            float _posY = 0.05f;
            float _posZ = 1;
            // The box is flattened to 1 by 0.05 by 1, and its collider uses the same vector in
            // local units.
            Vector3 loadWinAndDoorBoxsize = new Vector3(_posX, _posY, _posZ);
            gaBox3D = Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, _pos, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            gaBox3D.transform.localScale = loadWinAndDoorBoxsize;
            // The prefab's angles are read here, before the Rotate calls below change the
            // instance.
            Vector3 boxPrefabAngles = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            BoxCollider gbBoxCollider = gaBox3D.AddComponent<BoxCollider>();
            gbBoxCollider.size = loadWinAndDoorBoxsize;

            string wallSide = string.Empty;
            if (parentnumber == 2)
            {
                if (curHitObj != null)
                {
                    // The yaw comes from the wall angle looked up by the parent's name. Side A
                    // turns by the negated angle and side B by the negated angle plus 180, so a 30
                    // degree wall gives -30 for A and -210 for B.
                    if (curHitObj.name.ToLower().Contains("_b"))
                    {
                        if (!loadingBoxs.ContainsKey(cWall.gUID + "_B"))
                        {
                            loadingBoxs.Add(cWall.gUID + "_B", "wall_b");
                        }
                        wallSide = "B";
                        gaBox3D.transform.Rotate(boxPrefabAngles.x, -(ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name) + 180), boxPrefabAngles.z);
                    }
                    else if (curHitObj.name.ToLower().Contains("_a"))
                    {
                        if (!loadingBoxs.ContainsKey(cWall.gUID + "_A"))
                        {
                            loadingBoxs.Add(cWall.gUID + "_A", "wall_a");
                        }
                        wallSide = "A";
                        gaBox3D.transform.Rotate(boxPrefabAngles.x, -ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name), boxPrefabAngles.z);
                    }
                }
            }
            else if (parentnumber == 1)
            {
                gaBox3D.transform.position = _pos;
            }
            else
            {
                // A partition box is registered under the partition's GUID, which is re-read
                // through getYaoXianDtoByGUID.
                YaoXianDto cYaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID); 
                if (!loadingBoxs.ContainsKey(cYaoXianDto.GUID))
                {
                    loadingBoxs.Add(cYaoXianDto.GUID, "yaoxian");
                }
            }
            // After the side rotation, the x angle is forced to -90 while y and z are kept.
            gaBox3D.transform.localEulerAngles = new Vector3(-90f, gaBox3D.transform.localEulerAngles.y, gaBox3D.transform.localEulerAngles.z);
            // wallSide stays empty for parentnumber 0 and 1, so those boxes are named "wallGUID_".
            gaBox3D.name = cWall.gUID + "_" + wallSide;
            if (curHitObj != null)
            {
                gaBox3D.transform.parent = curHitObj.transform;
            }
            // A new box under an existing name takes over that name's dictionary entry.
            if (!_3DLoadingBoxDic.ContainsKey(gaBox3D.name))
            {
                _3DLoadingBoxDic.Add(gaBox3D.name, gaBox3D);
            }
            else
            {
                _3DLoadingBoxDic.Remove(gaBox3D.name);
                _3DLoadingBoxDic.Add(gaBox3D.name, gaBox3D);
            }

            RoomProductDto curProduct = new RoomProductDto();
            curProduct.gUID = gaBox3D.name;
            // An existing pending entry for this name keeps its product ID; it is not overwritten
            // here.
            if (!waitingLoadDic.ContainsKey(gaBox3D.name))
            {
                waitingLoadDic.Add(gaBox3D.name, proDto.ID);
            }

            if (parentnumber == 2)
            {
                if (proDto.FloorTexturedownloadURL != null)
                {
                    // A cached texture calls downloadAssetEnd straight away in the same frame;
                    // otherwise the asset is downloaded with downloadAssetEnd as the callback.
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        downloadAssetEnd(proDto, curProduct, false, gaBox3D.name);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, curProduct, gaBox3D.name);
                    }
                }
            }
            else if (parentnumber == 1)
            {
                // The SGXFloor box drops the -90 tilt set above and uses a zero rotation.
                gaBox3D.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                // If this URL already has an entry, no second download starts. The hit object is
                // added under the URL and, when the texture is cached, setShiGaoXianFenQuTexture
                // applies it now. Otherwise the object is registered and a download with that
                // callback is started.
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setShiGaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                }else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setShiGaoXianFenQuTexture, curHitObj, proDto);
                }
                
            }
            else
            {
                // Partitions follow the same pattern, with setYaoXianFenQuTexture as the method
                // that applies the texture.
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setYaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                }
                else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setYaoXianFenQuTexture, curHitObj, proDto);
                }
                
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWallLoadingBox  end");
    }
}
