/*
 * Shows or hides everything attached to one wall, attaches, detaches or destroys furniture tied to
 * a wall, captures screenshots of the scene, and builds JSON payloads for printing an inventory
 * and for buying products. The methods share static state: ShareMethods.currentProgramData holds
 * rooms, products, walls and the solutionTextures screenshot list, FurnitureInfoList pairs
 * furniture objects with their walls, and GlobalObject holds scene roots and cameras. SaveDefImage
 * and CutImage are coroutines that must be started with StartCoroutine; each writes a full-size
 * PNG and a 608x458 "_s" copy, waits for both files, then appends a screenshot record to
 * solutionTextures. The two Request methods reset alreadydetectionwall before each call to
 * GetProductAndWuCaiList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <param name="_wall">Wall.</param>
    /// <param name="wallMesh">Wall mesh.</param>
    /// <param name="isMeshA">If set to <c>true</c> is mesh a.</param>
    static void SetWallTex(RoomWallDto _wall, GameObject wallMesh, bool isMeshA)
    {
    }

    /// <param name="wallguid"></param>
    /// <param name="show"></param>
    public static void setFurnitureActive(string wallguid, bool show)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive start  ");
        // Products are matched to the wall by substring, not equality: a wallGUID of "A,B" would
        // match a wallguid of "B".
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Null entries and entries with DeleteStatus 1 are skipped; any other status is still
            // toggled.
            if (item == null || item.DeleteStatus == 1)
                continue;
            if (item.wallGUID != null && item.wallGUID.Length > 0)
            {
                // Products with no scene object are skipped.
                GameObject productObj = ShareMethods.GetProduct3DGObj(item.gUID);
                if (productObj != null && item.wallGUID.Contains(wallguid))
                {
                    productObj.SetActive(show);
                }
            }
        }

        //Find wall Object .
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive 1  ");
        // wallDto is used without a null check, so wallguid must name an existing wall.
        // _wallObject is dereferenced as soon as any door, window or hole is listed.
        GameObject _wallObject = ShareMethods.getWallObjectByGUID(wallguid);
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallguid);
        // Doors, windows and holes are handled the same way. Each wall child whose name contains
        // an opening's gUID gets its renderer toggled, then its own active state, then the active
        // state of its direct children.
        if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
        {
            foreach (RoomWallDoorDto item in wallDto.WallDoorList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    for (int i = 0; i < _wallObject.transform.childCount; i++)
                    {
                        Transform wallChild = _wallObject.transform.GetChild(i);
                        if (wallChild.name.Contains(item.gUID))
                        {
                            // The renderer flag is set as well as the active state, so showing the
                            // wall again also re-enables a renderer that was switched off
                            // separately.
                            if (wallChild.GetComponent<Renderer>() != null)
                            {
                                wallChild.GetComponent<Renderer>().enabled = show;
                            }

                            wallChild.gameObject.SetActive(show);
                            // Only the first level of children is touched. Deeper descendants keep
                            // their own activeSelf and follow their parent's active state.
                            for (int j = 0; j < wallChild.childCount; j++)
                            {
                                wallChild.GetChild(j).gameObject.SetActive(show);
                            }
                        }
                    }
                }
            }
        }
        // Windows are matched to wall children by gUID substring, exactly as doors are above.
        if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
        {
            foreach (RoomWallWindowDto item in wallDto.WallWindowList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    for (int i = 0; i < _wallObject.transform.childCount; i++)
                    {
                        Transform wallChild = _wallObject.transform.GetChild(i);
                        if (wallChild.name.Contains(item.gUID))
                        {
                            if (wallChild.GetComponent<Renderer>() != null)
                            {
                                wallChild.GetComponent<Renderer>().enabled = show;
                            }

                            wallChild.gameObject.SetActive(show);
                            for (int j = 0; j < wallChild.childCount; j++)
                            {
                                wallChild.GetChild(j).gameObject.SetActive(show);
                            }
                        }
                    }
                }
            }
        }
        // Holes are matched to wall children by gUID substring, exactly as doors and windows are.
        if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
        {
            foreach (RoomWallHoleDto item in wallDto.WallHoleList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    for (int i = 0; i < _wallObject.transform.childCount; i++)
                    {
                        Transform wallChild = _wallObject.transform.GetChild(i);
                        if (wallChild.name.Contains(item.gUID))
                        {
                            if (wallChild.GetComponent<Renderer>() != null)
                            {
                                wallChild.GetComponent<Renderer>().enabled = show;
                            }

                            wallChild.gameObject.SetActive(show);
                            for (int j = 0; j < wallChild.childCount; j++)
                            {
                                wallChild.GetChild(j).gameObject.SetActive(show);
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive 2  ");
        //tijiao gaoduxian.
        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
        {
            // Objects under tijiaoxianParent belong to this wall when their name contains the wall
            // GUID.
            GameObject tiJiaoXianObj = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
            if (tiJiaoXianObj.name.Contains(wallguid))
            {
                tiJiaoXianObj.SetActive(show);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive 3  ");
        //顶线
        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
        {
            // Objects under dingxianParent are matched by wall GUID in their name, as above.
            GameObject dingXianObj = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
            if (dingXianObj.name.Contains(wallguid))
            {
                dingXianObj.SetActive(show);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive 4  ");
        //腰线
        if (wallDto.YaoXianList != null && wallDto.YaoXianList.Count > 0)
        {
            for (int index = 0; index < wallDto.YaoXianList.Count; index++)
            {
                YaoXianDto item = wallDto.YaoXianList[index];
                // Only entries with DeleteStatus exactly 0 are toggled. item.WallTex is read
                // unconditionally, so it must be set on every such entry.
                if (item.DeleteStatus == 0)
                {
                    // Both the entry's own object and its WallTex object are toggled, each only if
                    // it exists in the scene.
                    GameObject yaoXianObj = ShareMethods.GetProduct3DGObj(item.GUID);
                    GameObject yaoXianTexObj = ShareMethods.GetProduct3DGObj(item.WallTex.GUID);
                    if (yaoXianObj != null)
                    {
                        yaoXianObj.SetActive(show);
                    }
                    if (yaoXianTexObj != null)
                    {
                        yaoXianTexObj.SetActive(show);
                    }
                }
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive 5  ");
        //custom images.
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            // Images with State 1 are skipped. The rest match by exact WallGUID equality, unlike
            // the substring match used for products.
            if (item.State == 1)
                continue;
            if (item.WallGUID == wallDto.gUID)
            {
                // The gUID must be longer than 5 characters before it is searched for under
                // furniturePanel; shorter or null ids are ignored.
                if (item.gUID != null && item.gUID.Length > 5)
                {
                    GameObject customImageObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, item.gUID);
                    if (customImageObj != null)
                    {
                        customImageObj.SetActive(show);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setFurnitureActive end  ");
    }


    /// <param name="guid"></param>
    public static void inParent(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("inParent start  ");
        // A parentWall tagged "Wall" is identified by its parent's name; any other parentWall is
        // identified by its own name. Every matching furniture object is re-parented under
        // parentWall so it follows that transform.
        for (int j = 0; j < FurnitureInfoList.Count; j++)
        {
            if (FurnitureInfoList[j].parentWall.transform.CompareTag("Wall"))
            {
                if (FurnitureInfoList[j].parentWall.transform.parent.name == guid)
                {
                    // Assigning transform.parent keeps the furniture's world position; only its
                    // local coordinates change.
                    FurnitureInfoList[j].furniture.transform.parent = FurnitureInfoList[j].parentWall.transform;
                }
            }
            else
            {
                if (FurnitureInfoList[j].parentWall.transform.name == guid)
                {
                    FurnitureInfoList[j].furniture.transform.parent = FurnitureInfoList[j].parentWall.transform;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("inParent end  ");
    }

    /// <summary>
    /// Undoes inParent by moving matching furniture back under furniturePanel. The wall is
    /// identified the same way as in inParent.
    /// </summary>
    public static void outParent(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("outParent start  ");

        for (int j = 0; j < FurnitureInfoList.Count; j++)
        {
            if (FurnitureInfoList[j].parentWall.transform.CompareTag("Wall"))
            {
                if (FurnitureInfoList[j].parentWall.transform.parent.name == guid)
                {
                    FurnitureInfoList[j].furniture.transform.parent = GlobalObject.furniturePanel.transform;
                }
            }
            else
            {
                // parentWall.name and parentWall.transform.name are the same value, so the
                // matching rule is identical to inParent.
                if (FurnitureInfoList[j].parentWall.name == guid)
                {
                    FurnitureInfoList[j].furniture.transform.parent = GlobalObject.furniturePanel.transform;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("outParent end  ");
    }

    /// <param name="guid"></param>
    public static void deleteFurniture(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteFurniture start  ");
        // The loop runs backwards so that RemoveAt(j) only shifts entries already visited. With 3
        // entries, removing index 2 leaves indexes 0 and 1 valid.
        for (int j = FurnitureInfoList.Count - 1; j >= 0; j--)
        {
            if (FurnitureInfoList[j].parentWall.transform.CompareTag("Wall"))
            {
                if (FurnitureInfoList[j].parentWall.transform.parent.name == guid)
                {
                    // Destroy takes effect at the end of the frame, but the list entry is removed
                    // at once, so later lookups no longer see the furniture.
                    Destroy(FurnitureInfoList[j].furniture);
                    FurnitureInfoList.RemoveAt(j);
                }
            }
            else
            {
                if (FurnitureInfoList[j].parentWall.transform.name == guid)
                {
                    Destroy(FurnitureInfoList[j].furniture);
                    FurnitureInfoList.RemoveAt(j);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("deleteFurniture end  ");
    }

    /// <param name="guid"></param>
    public static GameObject getFurnitureWall(string guid)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFurnitureWall start  ");
        // Returns the wall of the first entry whose furniture name equals guid. For a
        // "Wall"-tagged child it returns that child's parent, which matches the identity rule the
        // other methods use.
        for (int i = 0; i < FurnitureInfoList.Count; i++)
        {
            if (FurnitureInfoList[i].furniture.name == guid)
            {
                FurnitureInfo3D furnitureInfo = FurnitureInfoList[i];
                if (furnitureInfo.parentWall.CompareTag("Wall"))
                {
                    return furnitureInfo.parentWall.transform.parent.gameObject;
                }
                else
                {
                    return furnitureInfo.parentWall;
                }
            }
        }
        // Reached only when no furniture matches, so the end log appears only on a miss.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getFurnitureWall end  ");
        return null;
    }


    /// <returns></returns>
    public IEnumerator SaveDefImage()
    {
        ShareMethods.shareMethods.AddLogStrMessage("SaveDefImage start timer = " + ShareMethods.GetCurTime(null));
        // The resource must exist and be a readable Texture2D. It is renamed and PNG-encoded with
        // no check.
        Texture2D HouseDefImage = Resources.Load("UnityCore/600x450") as Texture2D;
        string guid = Guid.NewGuid().ToString();

        HouseDefImage.name = guid;
        // 获取方案当前图片存储路径
        string path = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
        Debug.Log("SaveDefImage path = " + path);

        string url = path.Replace("/Furnitures/", "/FangAnBrowse/");
        byte[] bts = HouseDefImage.EncodeToPNG();

        ShareMethods.CreateAssetsFile(url.Replace("file://", string.Empty), bts, bts.Length);

        // The wait budget shrinks by Time.deltaTime per resumption, not by the 0.05 s waited. At
        // 60 fps each resumption subtracts about 0.017 s, so the loop can run well past 5 seconds
        // of real time. It also stops early as soon as the file exists.
        float time = 5;

        while (!File.Exists(url.Replace("file://", string.Empty)) && time > 0)
        {
            yield return new WaitForSeconds(0.05f);
            time -= Time.deltaTime;
        }
        bts = null;
        ShareMethods.shareMethods.AddLogStrMessage("SaveDefImage save localend timer = " + ShareMethods.GetCurTime(null));
        CSencesController.Instance.fnCreateSmallImgByLocalPath(url.Replace("file://", string.Empty));
        D3ProductScreenshotRelationshipDto st = new D3ProductScreenshotRelationshipDto();
        st.gUID = guid;

        st.downLoadUrl = url;
        // The small-image URL replaces "<guid>.png" with "<guid>_s.png"; for example
        // ".../FangAnBrowse/abc.png" becomes ".../FangAnBrowse/abc_s.png".
        st.SmallImageUrl = url.Replace(guid + ".png", guid + "_s.png");
        // This record is flagged as the main photo, but the flags on earlier records are left as
        // they are.
        st.isMainPhoto = true;
        st.downLoadAllUrl = url;
        st.statusUpload = 0;
        st.Type = 0;
        st.houseGUID = ShareMethods.currentProgramData.gUID;
        st.RoomGUID = ShareMethods.currentClickRoomGUID;

        // The scaled copy is written next to the full image under the "_s" name recorded in
        // SmallImageUrl.
        Texture2D smallImage = ShareMethods.shareMethods.ScaleTexture(HouseDefImage, 608, 458);
        smallImage.name = guid + "_s.png";
        byte[] smallBts = smallImage.EncodeToPNG();
        string smallPath = url.Replace(guid + ".png", guid + "_s.png");
        ShareMethods.CreateAssetsFile(smallPath.Replace("file://", string.Empty), smallBts, smallBts.Length);
        time = 5;
        while (!File.Exists(smallPath.Replace("file://", string.Empty)) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;
        }
        smallBts = null;
        Debug.Log("smallImage path = " + smallPath);
        // The record is appended only after both file waits have finished or timed out.
        ShareMethods.currentProgramData.solutionTextures.Add(st);

        // Re-enables the roam camera, which CutImage switches off during capture.
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;

        // The main image fields hold file names only, not paths.
        ShareMethods.currentProgramData.MainImageFullName = guid + ".png";
        ShareMethods.currentProgramData.MainSmallImageFullName = guid + "_s.png";
        ShareMethods.shareMethods.AddLogStrMessage("SaveDefImage end timer = " + ShareMethods.GetCurTime(null));
    }



    /// <param name="isSaveCutIamge"></param>
    /// <returns></returns>
    public IEnumerator CutImage(bool isSaveCutIamge)
    {
        // The canvas is looked up by name and hidden so the UI is not captured. If it is missing,
        // capture goes ahead with the UI as is.
        GameObject CanvasGObj = GameObject.Find("PCCanvas");
        // When saving as the main image, the loading panel is closed before capture. It is
        // reopened after capture in both modes.
        if (isSaveCutIamge)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        if (CanvasGObj != null)
        {
            CanvasGObj.SetActive(false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage start  ");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin");
        //camera
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;

        // The minimap is deactivated and moved along Y before capture. Both changes are undone at
        // the end with a fixed position.
        GlobalObject.littleMapTextureObj.SetActive(false);
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x, 100000, GlobalObject.littleMapTextureObj.transform.localPosition.z);
        // Waiting for the end of a frame lets the hidden canvas, camera and minimap take effect in
        // a rendered frame before pixels are read.
        yield return new WaitForEndOfFrame();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin 11111");

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;

        Rect rect = new Rect(0, 0, width, height);
        Texture2D cutImage = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // Standard unity screenshot.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 1  ");

        // ReadPixels copies from the current render target, so it runs after a second end-of-frame
        // wait, once rendering for that frame has finished.
        yield return new WaitForEndOfFrame();
        cutImage.ReadPixels(rect, 0, 0, false);
        cutImage.Apply();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 2  ");
        // Yielding an ordinary object makes Unity resume the coroutine on the next frame.
        yield return cutImage;

        if (CanvasGObj != null)
        {
            CanvasGObj.SetActive(true);
        }
        LoadingPanel.loadingPanel.openLoading();
        string guid = Guid.NewGuid().ToString();
        cutImage.name = guid;
        string path = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());

        // The full and small PNG files are written and awaited exactly as in SaveDefImage, with a
        // 0.1 s wait step.
        string url = path.Replace("/Furnitures/", "/FangAnBrowse/");
        byte[] bts = cutImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://", string.Empty), bts, bts.Length);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 3  ");
        float time = 5;
        while (!File.Exists(url.Replace("file://", string.Empty)) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;
        }
        bts = null;
        Texture2D smallImage = ShareMethods.shareMethods.ScaleTexture(cutImage, 608, 458);
        smallImage.name = guid + "_s.png";
        byte[] smallBts = smallImage.EncodeToPNG();
        string smallPath = url.Replace(guid + ".png", guid + "_s.png");
        ShareMethods.CreateAssetsFile(smallPath.Replace("file://", string.Empty), smallBts, smallBts.Length);
        time = 5;
        while (!File.Exists(smallPath.Replace("file://", string.Empty)) && time > 0)
        {
            yield return new WaitForSeconds(0.1f);
            time -= Time.deltaTime;
        }
        smallBts = null;


        CSencesController.Instance.fnCreateSmallImgByLocalPath(url.Replace("file://", string.Empty));
        D3ProductScreenshotRelationshipDto st = new D3ProductScreenshotRelationshipDto();
        st.gUID = guid;
        st.downLoadUrl = url;
        st.SmallImageUrl = url.Replace(guid + ".png", guid + "_s.png");
        st.downLoadAllUrl = url;
        st.statusUpload = 0;
        st.Type = 0;
        st.houseGUID = ShareMethods.currentProgramData.gUID;
        st.RoomGUID = ShareMethods.currentClickRoomGUID;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 4  ");
        // The record is added before its main-photo flag is decided. st is the same object as the
        // list entry, so setting the flag later still updates the list.
        ShareMethods.currentProgramData.solutionTextures.Add(st);
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin 22222");
        // Waits one more frame before the captured texture is destroyed.
        yield return cutImage;

        Destroy(cutImage);
        cutImage = null;

        // When saving as the main image, every record's isMainPhoto is cleared, including st, and
        // then st alone is set. The order matters: reversing it would leave no main photo.
        if (isSaveCutIamge)
        {
            ShareMethods.currentProgramData.MainImageFullName = guid + ".png";
            ShareMethods.currentProgramData.MainSmallImageFullName = guid + "_s.png";
            if (ShareMethods.is3D)
            { //3D
                // In 3D mode camera3D is switched to render to the screen and rendered once.
                GlobalObject.camera3D.targetTexture = null;
                GlobalObject.camera3D.Render();
            }
            //截图后将其他图片全部设置为非主图
            foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
            {
                if (item != null)
                {
                    item.isMainPhoto = false;
                }
            }
            st.isMainPhoto = true;
        }
        else
        {
            // An effect picture becomes the main image only if none is set yet. The controller is
            // then told capture has ended and given the record as JSON.
            if (string.IsNullOrEmpty(ShareMethods.currentProgramData.MainImageFullName))
            {
                ShareMethods.currentProgramData.MainImageFullName = guid + ".png";
                ShareMethods.currentProgramData.MainSmallImageFullName = guid + "_s.png";
            }
            CSencesController.Instance.fnCaptureEffectPictureEnd();
            string data = JsonMapper.ToJson(st);
            CSencesController.Instance.fnCreateEffectPictureEndAddDBSendMessage(data);

            // On Windows and macOS editor or player builds, the save action of TopOpratePanel runs
            // after an effect picture is captured.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                UIBaseManger.GetWindow<TopOpratePanel>().saveBtnAction();
            }

        }
        GlobalObject.littleMapTextureObj.SetActive(true);
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x, 325.3217f, GlobalObject.littleMapTextureObj.transform.localPosition.z);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage end");
    }

    /// <returns></returns>
    public string RequestPrintInventoryData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData start  ");
        // alreadydetectionwall is reset before the GetProductAndWuCaiList calls below, so no state
        // carries over from a previous request.
        alreadydetectionwall = string.Empty;
        PrintData data = new PrintData();
        foreach (D3ProductScreenshotRelationshipDto item in ShareMethods.currentProgramData.solutionTextures)
        {
            // Screenshot records with a null URL or one shorter than 6 characters are left out of
            // the print data.
            if (item.downLoadUrl == null || item.downLoadUrl.Length < 6)
            {
                continue;
            }
            RoomImage rImage = new RoomImage();
            rImage.imagepath = item.downLoadUrl;
            rImage.SmallImageUrl = item.SmallImageUrl;
            rImage.RoomGUID = item.RoomGUID;
            rImage.Type = item.Type;
            data.RoomImages.Add(rImage);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData 1  ");

        // Deleted rooms are skipped. Each remaining room gets its product list from
        // GetProductAndWuCaiList.
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
            {
                continue;
            }
            RoomData room = new RoomData();
            room.Name = item.name;
            room.GUID = item.gUID;
            List<ProductDtos> roomProducts;
            GetProductAndWuCaiList(item, out roomProducts);
            room.ProductsList = roomProducts;
            data.RoomList.Add(room);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData 2  ");
        // SelectedRoom is set only when a floor is chosen, and takes the floor name up to its
        // first '_': "F1_abc" gives "F1", and a name with no '_' is used whole.
        data.HouseIntroduction = ShareMethods.currentProgramData.Description;
        data.HouseName = ShareMethods.currentProgramData.name;
        data.HouseGUID = ShareMethods.currentProgramData.gUID;
        // 适配售楼经理，售楼经理 currentChooseFloor 为null
        if (DrawRoomScript.drawRoomScript.currentChooseFloor != null)
            data.SelectedRoom = DrawRoomScript.drawRoomScript.currentChooseFloor.name.Split('_')[0];
        string inventoryData = JsonMapper.ToJson(data);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestPrintInventoryData end  ");
        return inventoryData;
    }

    /// <summary>
    /// requestGotowardshop...
    /// </summary>
    public string RequestBuyProductsData()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData start  ");
        // alreadydetectionwall is reset before the per-room product lookups, as in
        // RequestPrintInventoryData.
        alreadydetectionwall = string.Empty;
        BuyProductsData data = new BuyProductsData();
        List<ProductDtos> ProductsList = new List<ProductDtos>();
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
            {
                continue;
            }
            List<ProductDtos> roomProducts;
            GetProductAndWuCaiList(item, out roomProducts);
            ProductsList.AddRange(roomProducts);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData 1  ");
        // pidAll gets one id per ProductDtos with IfShowPrice set. Duplicate ids are kept because
        // each entry is added.
        List<string> pidAll = new List<string>();
        List<string> ppidAll = new List<string>();
        foreach (ProductDtos item in ProductsList)
        {
            if (!item.IfShowPrice) continue;
            pidAll.Add(item.productID + string.Empty);

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData 2  ");
        Dictionary<int, Products> proInfoDic;
        // Product info is fetched in one batch keyed by int id. Ids missing from the batch are
        // fetched one at a time.
        CSencesController.Instance.GetProductInfoByProducts(string.Join(",", pidAll.ToArray()), out proInfoDic);
        foreach (string item in pidAll)
        {
            Products product = null;
            if (proInfoDic.ContainsKey(int.Parse(item)))
            {
                product = proInfoDic[int.Parse(item)];
            }
            else
            {
                product = CSencesController.Instance.fnGetProducts(item);
            }
            // Only products with a DefaultPriceID above 0 contribute to ppidAll.
            if (product != null)
                if (product.DefaultPriceID > 0)
                {
                    ppidAll.Add(product.DefaultPriceID + string.Empty);
                }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData 3  ");
        Dictionary<int, int> ProductIfShowPriceDic;
        CSencesController.Instance.GetProductIfShowPriceByProducts(string.Join(",", pidAll.ToArray()), out ProductIfShowPriceDic);

        Dictionary<int, List<string>> ProductPriceOptionTitleDic = null;
        // Option titles are fetched only when some price id exists. Otherwise the dictionary stays
        // null, which the check below relies on.
        if (ppidAll.Count > 0)
        {
            CSencesController.Instance.GetProductPriceOptionTitleByPriceIDs(string.Join(",", ppidAll.ToArray()), out ProductPriceOptionTitleDic);
        }
        // The three output lists are created if missing, so every list is serialized even when
        // empty.
        if (data.CompanyList == null)
        {
            data.CompanyList = new List<BuyProduct>();
        }
        if (data.lineList == null)
        {
            data.lineList = new List<BuyProduct>();
        }
        if (data.onlineList == null)
        {
            data.onlineList = new List<BuyProduct>();
        }
        LogHelper.LogLevel = 5;
        LogHelper.I(GetType().ToString(), "RequestBuyProductsData 4");
        // A second pass over the same products builds one BuyProduct per IfShowPrice entry.
        // Products that cannot be found are skipped.
        foreach (ProductDtos item in ProductsList)
        {

            if (!item.IfShowPrice) continue;
            Products product = null;
            if (proInfoDic.ContainsKey(item.productID))
            {
                product = proInfoDic[item.productID];
            }
            else
            {
                LogHelper.I(GetType().ToString(), "proInfoDic does not contain any values 4");
                product = CSencesController.Instance.fnGetProducts(item.productID + string.Empty);
            }

            if (product == null)
            {
                continue;
            }
            BuyProduct bp1 = new BuyProduct();
            bp1.productID = item.productID + string.Empty;
            bp1.imageurl = product.SmallImageURL;
            bp1.title = product.Name;
            bp1.priceID = item.productPriceID;
            bp1.count = item.count;
            bp1.price = item.price;
            // bp1.priceID, taken from productPriceID, must parse as an integer, because it is
            // parsed whenever option titles exist.
            if (ProductPriceOptionTitleDic != null && ProductPriceOptionTitleDic.ContainsKey(int.Parse(bp1.priceID)))
            {
                bp1.priceOption = ProductPriceOptionTitleDic[int.Parse(bp1.priceID)];
            }
            // A show-price flag of 1 puts the item in onlineList. Any other value, or no entry at
            // all, puts it in lineList.
            if (ProductIfShowPriceDic.ContainsKey(item.productID))
            {
                if (ProductIfShowPriceDic[item.productID] == 1)
                {
                    data.onlineList.Add(bp1);
                }
                else
                {
                    data.lineList.Add(bp1);
                }

            }
            else
            {
                data.lineList.Add(bp1);
            }
        }
        // Returns the serialized lists; CompanyList is always present but nothing adds to it here.
        string buyProductsData = JsonMapper.ToJson(data);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RequestBuyProductsData end  ");
        return buyProductsData;
    }

}
