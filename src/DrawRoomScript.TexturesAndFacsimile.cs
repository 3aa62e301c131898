/*
 * Applies saved wall, floor and ceiling materials to a loaded house plan, and sets up the imported
 * floor-plan image (facsimile) with its scale ruler. The surface coroutines walk
 * ShareMethods.currentProgramData. They resolve product IDs through CSencesController, start
 * thumbnail downloads through DownloadManage and hand mesh creation to DownloadAndCreateAssect.
 * Most of that creation is awaited, so one surface finishes before the next starts, and custom
 * user images from HouseUsedCustomImage are placed after a surface's own texture. For the
 * facsimile, facsimileImageFilePath2 loads the image and shows the ruler,
 * DownLoadMainTextureCallBack sizes the quad when the texture arrives, and
 * facsimileChooseProportion turns the two ruler drag points into a saved scale. These steps share
 * facsimileImgWidth/Height, facsimileStart and facsimileState with the rest of the class.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 布置所有墙面的墙纸
    /// </summary>
    /// <param name="setTexWalls"></param>
    /// <returns></returns>
    public IEnumerator SetAllWallTexture(List<RoomWallDto> setTexWalls)
    {
        // Walls are handled one at a time, and null or deleted walls (DeleteStatus 1) are skipped.
        // Each wall has side A and an optional side B. Each side gets either a product texture or
        // a plain color, then any custom images placed on it. Each yield waits for the started
        // coroutine, so a side's texture box is built before its UV settings are applied.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllWallTexture start");
        foreach (RoomWallDto _wall in setTexWalls)
        {
            if (_wall == null || _wall.DeleteStatus == 1) continue;
            GameObject _wallGObj = ShareMethods.getWallObjectByGUID(_wall.gUID);
            GameObject meshA = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "WallMesh_A");
            GameObject meshB = ShareMethods.GetSubGameObjectBySubName(_wallGObj, "WallMesh_B");
            // A texture ID counts only when it is non-empty and not the text "0"; otherwise the
            // color string is tried.
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && (_wall.WallmeshATextureID != "0"))
            {
                Products proLocal = CSencesController.Instance.fnGetProducts(_wall.WallmeshATextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl,proLocal);
                // The thumbnail download is started without waiting, while the loading-box
                // coroutine is awaited so meshA has its new material before its UVs are changed.
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshA, proLocal, _wall, 2));
                // The string prefix picks which UV property SetYaoxianUVMeshChange changes: "0_"
                // offset, "1_" size, "2_" angle. Offset and size are only sent when they are
                // stored.
                if (_wall.WallMeshATex.TexOffset != null && _wall.WallMeshATex.TexOffset.Length > 0)
                {
                    ShareMethods.SetYaoxianUVMeshChange(meshA, "0_" + _wall.WallMeshATex.TexOffset);
                }
                if (_wall.WallMeshATex.TexSize != null && _wall.WallMeshATex.TexSize.Length > 0)
                {
                    ShareMethods.SetYaoxianUVMeshChange(meshA, "1_" + _wall.WallMeshATex.TexSize);
                }
                // The angle is sent even when it is 0.
                ShareMethods.SetYaoxianUVMeshChange(meshA, "2_" + _wall.WallMeshATex.TexAngle);
            }
            else if (_wall.WallmeshAcolor != null && _wall.WallmeshAcolor.Length > 0)
            {
                // The color is stored as three underscore-separated floats, e.g. "0.8_0.8_0.8"
                // becomes Color(0.8, 0.8, 0.8) with alpha 1; any other part count leaves the
                // material unchanged.
                string[] strsf = _wall.WallmeshAcolor.Split('_');
                if (strsf.Length == 3)
                {
                    Color meshColor = new Color(float.Parse(strsf[0]), float.Parse(strsf[1]), float.Parse(strsf[2]));
                    meshA.GetComponent<Renderer>().material.color = meshColor;
                    // Clearing the main texture lets the plain color show without an earlier
                    // wallpaper under it.
                    meshA.GetComponent<Renderer>().material.mainTexture = null;
                }
            }
            // A custom image belongs to this side when its WallGUID equals the wall's gUID and the
            // mesh name contains its WallMeshName; entries with State 1 are skipped, and each
            // match is awaited before the next.
            foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (parms == null || parms.State == 1) continue;
                if (parms.WallGUID == _wall.gUID && meshA.name.Contains(parms.WallMeshName))
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                }
            }

            //处理墙面B
            if (meshB != null)
            {
                // Side B follows the same texture, UV, color and custom-image steps as side A, and
                // runs only when the wall has a WallMesh_B child.
                if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && (_wall.WallmeshBTextureID != "0"))
                {
                    Products proLocal = CSencesController.Instance.fnGetProducts(_wall.WallmeshBTextureID);
                    DownloadManage.downloadManage.downloadButtonImageUrl(proLocal.ButtonImageUrl, proLocal);
                    yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateWallLoadingBox(meshB, proLocal, _wall, 2));
                    if (_wall.WallMeshBTex.TexOffset != null && _wall.WallMeshBTex.TexOffset.Length > 0)
                    {
                        ShareMethods.SetYaoxianUVMeshChange(meshB, "0_" + _wall.WallMeshBTex.TexOffset);
                    }
                    if (_wall.WallMeshBTex.TexSize != null && _wall.WallMeshBTex.TexSize.Length > 0)
                    {
                        ShareMethods.SetYaoxianUVMeshChange(meshB, "1_" + _wall.WallMeshBTex.TexSize);
                    }
                    ShareMethods.SetYaoxianUVMeshChange(meshB, "2_" + _wall.WallMeshBTex.TexAngle);
                }
                else if (_wall.WallmeshBcolor != null && _wall.WallmeshBcolor.Length > 0)
                {
                    string[] strsf = _wall.WallmeshBcolor.Split('_');
                    if (strsf.Length == 3)
                    {
                        Color meshColor = new Color(float.Parse(strsf[0]), float.Parse(strsf[1]), float.Parse(strsf[2]));
                        meshB.GetComponent<Renderer>().material.color = meshColor;
                    }
                }
                foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (parms == null || parms.State == 1) continue;
                    if (parms.WallGUID == _wall.gUID && meshB.name.Contains(parms.WallMeshName))
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllWallTexture end");
    }
    /// <summary>
    /// 设置3D界面的所有地毯的墙纸
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetAll2DFloorTexture()
    {
        // Builds 2D floor surfaces in two passes. The first gathers distinct product IDs so all
        // products are fetched with one fnGetProductsByIDs call. The second builds each room's
        // floor and border lines (BoDaXian) from that dictionary.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture start");
        #region 用户可见墙纸
        List<string> productIDs = new List<string>();
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room == null || _room.DeleteStatus == 1) continue;
            // IDs must be numeric text, because int.Parse throws on anything else; "0" and IDs
            // already listed are not added, so the list holds each product once.
            if (!string.IsNullOrEmpty(_room.floorTextureID) && int.Parse(_room.floorTextureID) != 0
                && !productIDs.Contains(_room.floorTextureID))
            {
                productIDs.Add(_room.floorTextureID);
            }
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                // Each live border entry adds both its line texture ID and its inner floor texture
                // ID.
                foreach (BoDaXianDto boDaXian in _room.BoDaXianList)
                {
                    if (boDaXian == null || boDaXian.DeleteStatus == 1) continue;
                    if (!string.IsNullOrEmpty(boDaXian.BoDaXianTex.ProductID) && int.Parse(boDaXian.BoDaXianTex.ProductID) != 0
                        && !productIDs.Contains(boDaXian.BoDaXianTex.ProductID))
                    {
                        productIDs.Add(boDaXian.BoDaXianTex.ProductID);
                    }
                    if (!string.IsNullOrEmpty(boDaXian.FloorTex.ProductID) && int.Parse(boDaXian.FloorTex.ProductID) != 0
                        && !productIDs.Contains(boDaXian.FloorTex.ProductID))
                    {
                        productIDs.Add(boDaXian.FloorTex.ProductID);
                    }
                }
            }
        }
        Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(productIDs);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture 1");
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            if (_room == null || _room.DeleteStatus == 1) continue;
            // A null result here sends the room to the custom-image branch below.
            Products floorProLocal = proDic.GetProductDto(_room.floorTextureID);
            if (floorProLocal != null)
            {
                // Unlike the 3D loaders, the 2D floor box is created without waiting for it.
                DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl, floorProLocal);
                //获取这个房间地面的信息
                ///3D界面的地毯也是创建出来的所以我们需要，将顶面和地面都隐藏掉
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBoxIn2D(_room, floorProLocal);
            }
            else
            {
                // With no floor product, a custom image is used when its WallGUID contains the
                // room gUID as a substring. The floor gets the default wall material, its mesh is
                // resized to the image's Width×Height, and the image is downloaded into it.
                foreach (HouseUsedCustomImage parm in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (parm == null || parm.State == 1) continue;
                    if (parm.WallGUID.Contains(_room.gUID))
                    {
                        GameObject chooseFloorGObj = ShareMethods.GetFloorGObj(_room.gUID);
                        if (chooseFloorGObj != null)
                        {
                            //用户可见
                            chooseFloorGObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                            GameObject floorGObj = ShareMethods.GetFloorGObj(_room.gUID);
                            ShareMethods.Refresh2DFloorMesh(floorGObj, (float)parm.Width, (float)parm.Height);
                            //获取素材数据
                            UserCustomImage customImage = CSencesController.Instance.fnGetUserCustomImageLocal(parm.ImageGUID);
                            // The custom image is looked up locally by ImageGUID and its
                            // DownloadUrl passed on; CHouse3D_DragObject's callback receives
                            // chooseFloorGObj as its target.
                            DownloadManage.downloadManage.downloadCustomTestureAsset2(customImage.DownloadUrl, new DownloadManage.DownLoadCustomTextureCallBack(CHouse3D_DragObject.current.DownLoadCustomTextureCallBack), chooseFloorGObj);
                        }
                    }
                }
            }
            //处理波打线问题
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXian in _room.BoDaXianList)
                {
                    if (boDaXian == null || boDaXian.DeleteStatus == 1) continue;
                    Products proBoDaXian = proDic.GetProductDto(boDaXian.BoDaXianTex.ProductID);
                    if (proBoDaXian != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(proBoDaXian.ButtonImageUrl, proBoDaXian);
                    }
                    Products proFloor = proDic.GetProductDto(boDaXian.FloorTex.ProductID);
                    if (proFloor != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(proFloor.ButtonImageUrl, proFloor);
                    }
                    // The border object is created for every live entry whether or not either
                    // product was found; thumbnails are only requested for products that were
                    // found.
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(boDaXian, false);
                }
            }
            // A 0.02 s pause per room spreads the building over frames; e.g. 10 rooms take at
            // least 0.2 s.
            yield return new WaitForSeconds(0.02f);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAll2DFloorTexture end");
        #endregion
    }

    /// <summary>
    /// 加载单个房间的顶面和底面素材
    /// </summary>
    public IEnumerator SetChoose3DCeilingFloorTexture(RoomDto _room)
    {
        // Loads one room's 3D ceiling and floor. For the ceiling, a numeric non-zero ID loads a
        // product box; otherwise a color string goes to setCeilingColor. The floor gets its
        // product box, its saved UV settings, border thumbnails, custom images and border
        // geometry, in that order.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture start");
        GameObject ceilGObj = null, floorGObj = null;
        // Both objects are found by the room's gUID, and either may come back null.
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceilGObj, out floorGObj);
        // The method goes on if either the ceiling or the floor exists; the custom image step
        // is skipped for a room with only a ceiling.
        if (ceilGObj != null || floorGObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 1");
            //顶面加载的时候在墙体脚本中
            if (!string.IsNullOrEmpty(_room.ceilingTextureID) && int.Parse(_room.ceilingTextureID) != 0)
            {
                Products ceilingProLocal = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(ceilingProLocal.ButtonImageUrl,ceilingProLocal);
                // The product is fetched here only to start its thumbnail; CreateCellingLoadingBox
                // receives null as its product argument.
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room, null));
            }
            else if (_room.ceilingTextureColor != null && _room.ceilingTextureColor != string.Empty)
            {
                setCeilingColor(ceilGObj, _room.ceilingTextureColor);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 2");
            if (!string.IsNullOrEmpty(_room.floorTextureID) && int.Parse(_room.floorTextureID) != 0)
            {
                Products floorProLocal = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl, floorProLocal);
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, floorProLocal));
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 3");
            // UV settings use the same "0_"/"1_"/"2_" prefixes as walls, but apply only to
            // products whose numeric ID exceeds ShareMethods.newDizhuanID. With newDizhuanID 5000,
            // for example, product "5001" gets them and "4999" does not. The angle is only sent
            // when it is positive.
            if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
            {
                if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "0_" + _room.FloorTex.TexOffset);
                }
                if (_room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "1_" + _room.FloorTex.TexSize);
                }
                if (_room.FloorTex.TexAngle > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "2_" + _room.FloorTex.TexAngle);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 4");
            //处理波打线
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXian in _room.BoDaXianList)
                {
                    // Like the 2D pass, null entries are skipped here, and a missing border product
                    // is not downloaded.
                    if (boDaXian == null || boDaXian.DeleteStatus == 1) continue;
                    Products proBoDaXian = CSencesController.Instance.fnGetProducts(boDaXian.BoDaXianTex.ProductID);
                    if (proBoDaXian != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(proBoDaXian.ButtonImageUrl, proBoDaXian);
                    Products proFloor = CSencesController.Instance.fnGetProducts(boDaXian.FloorTex.ProductID);
                    if (proFloor != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(proFloor.ButtonImageUrl, proFloor);
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture 5");
            // Custom images are matched to the floor by comparing WallGUID with the floor object's
            // name, and each match is awaited.
            foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (parms.State == 1) continue;
                if (floorGObj != null && parms.WallGUID == floorGObj.name)
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                }
            }
            // Border geometry is created after the custom images, then one frame passes before the
            // end log.
            createCurrentRoomBoDaXian(_room,false);
            yield return 0;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetChoose3DCeilingFloorTexture end");
    }
    /// <summary>
    /// 设置3D界面的所有地毯的地面
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetAllCeilAndFloorTexture()
    {
        // Does the single-room work for every room in RoomList, and skips rooms missing either the
        // ceiling or the floor object. Here texture IDs are compared with the text "0" instead of
        // being parsed, and the ceiling product itself is passed to CreateCellingLoadingBox.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllCeilAndFloorTexture start");
        foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
        {
            GameObject ceilGObj = null, floorGObj = null;
            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_room.gUID, out ceilGObj, out floorGObj);
            if (ceilGObj == null || floorGObj == null) continue;
            //顶面加载的时候在墙体脚本中
            if (!string.IsNullOrEmpty(_room.ceilingTextureID) && _room.ceilingTextureID != "0")
            {
                Products ceilingProLocal = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(ceilingProLocal.ButtonImageUrl,ceilingProLocal);
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateCellingLoadingBox(_room, ceilingProLocal));
            }
            else if (_room.ceilingTextureColor != null && _room.ceilingTextureColor != string.Empty)
            {
                setCeilingColor(ceilGObj, _room.ceilingTextureColor);
            }
            if (!string.IsNullOrEmpty(_room.floorTextureID) && _room.floorTextureID != "0")
            {
                Products floorProLocal = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                DownloadManage.downloadManage.downloadButtonImageUrl(floorProLocal.ButtonImageUrl, floorProLocal);
                yield return StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateFloorLoadingBox(_room, floorProLocal));
            }
            if (_room.FloorTex != null && _room.FloorTex.ProductID != null && _room.FloorTex.ProductID.Length > 0)
            {
                if (_room.FloorTex.TexOffset != null && _room.FloorTex.TexOffset.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "0_" + _room.FloorTex.TexOffset);
                }
                if (_room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Length > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "1_" + _room.FloorTex.TexSize);
                }
                if (_room.FloorTex.TexAngle > 0 && int.Parse(_room.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(floorGObj, "2_" + _room.FloorTex.TexAngle);
                }
            }
            //处理波打线
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXian in _room.BoDaXianList)
                {
                    if (boDaXian == null || boDaXian.DeleteStatus == 1) continue;
                    Products proBoDaXian = CSencesController.Instance.fnGetProducts(boDaXian.BoDaXianTex.ProductID);
                    if (proBoDaXian != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(proBoDaXian.ButtonImageUrl, proBoDaXian);
                    Products proFloor = CSencesController.Instance.fnGetProducts(boDaXian.FloorTex.ProductID);
                    if (proFloor != null)
                    {
                        DownloadManage.downloadManage.downloadButtonImageUrl(proFloor.ButtonImageUrl, proFloor);
                    }
                }
            }
            foreach (HouseUsedCustomImage parms in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (parms.State == 1) continue;
                // The floor object here is known to be non-null because of the skip above.
                if (parms.WallGUID == floorGObj.name)
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(parms, true));
                }
            }
            createCurrentRoomBoDaXian(_room,false);
            // Waits one frame between rooms.
            yield return 0;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAllCeilAndFloorTexture end");
    }
    /// <summary>
    /// 设置顶面的颜色
    /// </summary>
    /// <param name="cObj"></param>
    /// <param name="ceilingColor"></param>
    public void setCeilingColor(GameObject cObj, string ceilingColor)
    {
        // The color uses the same "R_G_B" layout as wall colors. The string is split and each
        // channel is parsed with float.Parse, which throws on non-numeric text; any other part
        // count is ignored.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCeilingColor");
        if (ceilingColor.Split('_').Length == 3)
        {
            float R = float.Parse(ceilingColor.Split('_')[0]);
            float G = float.Parse(ceilingColor.Split('_')[1]);
            float B = float.Parse(ceilingColor.Split('_')[2]);
        }
    }

    /**
    * displayBiLiChi 比例尺状态
    */
    public IEnumerator facsimileImageFilePath2(string path, bool displayBiLiChi, bool isLoadScene)
    {
        // Loads the floor-plan image named by path. The ruler and its two drag points are shown
        // only when displayBiLiChi is true. The image is copied into a local folder, downloaded
        // into GlobalObject.facsimileTexture, and its name and GUID are recorded in
        // houseLayoutSolutionDiagramDto. When isLoadScene is true, the controller is not told that
        // loading finished.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 start");
        if (displayBiLiChi)
        {
            //比例尺
            GlobalObject.bilichiObj.SetActive(true);
            //左右拖动点
            GlobalObject.leftDragPointObj.SetActive(true);
            GlobalObject.rightDragPointObj.SetActive(true);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 1");
        //重置初始位置
        GlobalObject.facsimileTexture.transform.localPosition = new Vector3(0, 0, 0);
        string oldUrl = ShareMethods.ReturnChoosePath(path, string.Empty);
        FileInfo oldFileInfo = new FileInfo(oldUrl.Replace("file://", string.Empty));
        oldUrl = oldUrl.Replace("/Furnitures/", "/LinMo/");//指定图片目录
        if (oldFileInfo.Exists)
        {
            string newUrl = oldUrl.Replace("file://", string.Empty);
            FileInfo newFileInfo = new FileInfo(newUrl);
            // The copy only happens when the destination is missing, since File.Copy without the
            // overwrite flag throws if the target exists.
            if (!newFileInfo.Exists)
            {
                File.Copy(oldFileInfo.FullName, newUrl);
            }
        }
        // Lets a frame pass between the copy and the download request.
        yield return 0;
        oldUrl = path.Replace(":", string.Empty);
        oldUrl = path.Replace("\\", "/");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 2");
        // The download hands its texture to DownLoadMainTextureCallBack, which sizes the quad and
        // applies the texture.
        DownloadManage.downloadManage.downloadLinMoTestureAsset(oldUrl, new DownloadManage.DownLoadTextureCallBack(this.DownLoadMainTextureCallBack), GlobalObject.facsimileTexture);
        yield return 0;
        string[] urls = path.Split('/');
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = path;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = path;
        // The GUID is the last '/' segment up to its first dot; e.g. "plans/house.v2.png" gives
        // "house".
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.gUID = urls[urls.Length - 1].Split('.')[0];
        // facsimileStart stays true until facsimileChooseProportion sets it false.
        facsimileStart = true;
        GlobalObject.houseAnchor.transform.localPosition = new Vector3(0, 0, 0);
        if (!isLoadScene)
            CSencesController.Instance.fnLoadFacsimileImageEnd();
        GlobalObject.RotateFacsimile.SetActive(true);
        facsimileState = true;//全局导入图纸完成状态
        //设置比例尺坐标及图片UV
        float bilichiWidth = (float)GlobalObject.bilichiTexture.width;
        float bilichiHeight = (float)GlobalObject.bilichiTexture.height;
        if (displayBiLiChi)
        {
            SetBilichiImageUV(GlobalObject.bilichiObj, bilichiWidth, bilichiHeight);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 3");
        // The saved angle is applied to both the rotate handle and the image, so the two stay
        // aligned.
        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        GlobalObject.houseAnchor.transform.localScale = new Vector3(1, 1, 1);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileImageFilePath2 end");
    }

    /**
    t_proportion--毫米的比例,不传入这个参数前端直接传1000来。前端调用后调整按钮功能
     * proportionNum前端自调整比例
     */
    public void facsimileChooseProportion(string scale, float proportionNum, bool createEntranceDoor)
    {
        // Turns the ruler measurement into a scale. The scale text is divided by 10, then by the
        // distance between the two drag points. For scale "1000" and points 50 apart, 100 / 50 =
        // 2, so an 800×600 image becomes a 1600×1200 quad.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion start");
        GlobalObject.RotateFacsimile.SetActive(false);
        facsimileStart = false;
        //通过选择毫米比例计算出长宽，算出比例，放大图
        float proFloat = shareMathD.StringToFloat(scale) / 10;
        Vector2 leftPoint = new Vector2(
                    GlobalObject.leftDragPointObj.transform.localPosition.x,
                    GlobalObject.leftDragPointObj.transform.localPosition.y);
        Vector2 rightPoint = new Vector2(
                    GlobalObject.rightDragPointObj.transform.localPosition.x,
                    GlobalObject.rightDragPointObj.transform.localPosition.y);
        float distance = Vector2.Distance(leftPoint, rightPoint);
        float scaleFloat = proFloat / distance;
        // A non-zero proportionNum replaces the computed ratio, including the case where the
        // points coincide and the distance is 0.
        if (proportionNum != 0)
        {
            scaleFloat = proportionNum;
        }
        // Without a Renderer on the image, facsimileState is cleared and the method stops before
        // scaling, leaving the ruler and drag points shown.
        if (GlobalObject.facsimileTexture.GetComponent<Renderer>() == null)
        {
            facsimileState = false;
        }
        if (GlobalObject.facsimileTexture.GetComponent<Renderer>() == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion 1");
        // The raw pixel size is stored; only the quad size below is multiplied by the ratio.
        facsimileImgWidth = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
        facsimileImgHeight = GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;
        float width = scaleFloat * GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width;
        float height = scaleFloat * GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.height;
        SetFacsimileImageUV(GlobalObject.facsimileTexture, width, height);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion 2");
        //延迟节中心点用此方法。
        GlobalObject.bilichiObj.SetActive(false);
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.rightDragPointObj.SetActive(false);
        // Undo and redo history is cleared once the scale is set.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        //保存缩放比例
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = scaleFloat;
        //以下方法为，改动了长度等问题，还原角度问题，所有这样写
        GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle);
        // The image's download URL and the scaled width and height are sent to the controller as
        // JSON through fnFacsimileRealScaleEnd.
        FacsimileRealScaleEndReturnData backData = new FacsimileRealScaleEndReturnData();
        backData.url = ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl;
        backData.width = width;
        backData.height = height;
        string _jsonDat = JsonMapper.ToJson(backData);
        CSencesController.Instance.fnFacsimileRealScaleEnd(_jsonDat);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("facsimileChooseProportion end");
    }
    /// <summary>
    /// 导入ＣＡＤ之后，初始化图片的大小等问题，从服务器下下来的图
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="obj"></param>
    /// <param name="prodto"></param>
    /// <param name="downloadURL"></param>
    public void DownLoadMainTextureCallBack(Texture2D texture, GameObject obj, Products prodto, string downloadURL)
    {
        // Runs when the facsimile download returns, and does nothing unless both the texture and
        // the target exist. A saved scale below 0.0001, including 0, becomes 1, so the quad takes
        // the texture's pixel size. For example, 1024×768 with scale 2 gives a 2048×1536 quad.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack start");
        if (texture != null && obj != null)
        {
            if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale < 0.0001f)
            {
                ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale = 1f;
            }
            float width = texture.width * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            float height = texture.height * (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
            facsimileImgWidth = texture.width;
            facsimileImgHeight = texture.height;
            //获取当前查详细地址,得到一个面对XZ平面的正方形
            SetFacsimileImageUV(obj, width, height);
            // The texture is assigned after the mesh is rebuilt, since SetFacsimileImageUV sets
            // the shader but not the texture.
            obj.GetComponent<Renderer>().material.mainTexture = texture;
            ShowHideFacsimileImage("show");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack end");
    }
    /// <summary>
    /// 设置比例尺的UV
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void SetBilichiImageUV(GameObject obj, float width, float height)
    {
        //得到一个图像的所有角点数据，中心点向右边的距离为X的正方形
        Vector3[] vertices = new Vector3[4];
        // Corners are 0 top-left, 1 top-right, 2 bottom-right and 3 bottom-left, centred on the
        // origin in the XY plane; e.g. width 200 and height 40 give corners at ±100 and ±20.
        vertices[0] = new Vector3(-width / 2, height / 2, 0);
        vertices[1] = new Vector3(width / 2, height / 2, 0);
        vertices[2] = new Vector3(width / 2, -height / 2, 0);
        vertices[3] = new Vector3(-width / 2, -height / 2, 0);
        //创建一个新的平面MESH对象
        Vector2[] uv = new Vector2[4]; // vetices长度的 uv 数组 
        int[] triangles = new int[6];
        MeshFilter mfilter = null;
        // An existing MeshFilter or MeshRenderer is reused, so repeated calls replace the mesh
        // instead of adding components.
        if (obj.GetComponent<MeshFilter>() == null)
        {
            mfilter = obj.AddComponent<MeshFilter>();//设置网格过滤器 
        }
        else
        {
            mfilter = obj.GetComponent<MeshFilter>();//设置网格过滤器
        }
        if (obj.GetComponent<MeshRenderer>() == null)
        {
            obj.AddComponent<MeshRenderer>();
        }
        // Triangles 0-1-2 and 2-3-0 run clockwise when seen from -Z, the side Unity draws as the
        // front.
        triangles = new int[] { 0, 1, 2, 2, 3, 0 };
        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);//插画的纹理尺寸
        obj.GetComponent<Renderer>().material.mainTexture = GlobalObject.bilichiTexture;//优化贴图
        uv[3] = new Vector2(0, 0);//四个点坐标及填充数据， 02 13
        // The u coordinate runs from 0 to width divided by the ruler texture width. When width
        // equals the texture width, as facsimileImageFilePath2 passes, the texture spans the quad
        // once.
        uv[2] = new Vector2((width / obj.GetComponent<Renderer>().material.mainTexture.width), 0);
        uv[1] = new Vector2((width / obj.GetComponent<Renderer>().material.mainTexture.width), 1);
        uv[0] = new Vector2(0, 1);
        mfilter.mesh = ShareMethods.DrawMesh(vertices, uv, triangles);
        //处理碰撞
        if (GlobalObject.bilichiObj.GetComponent<BoxCollider>() == null)
        {
            BoxCollider boxColl = GlobalObject.bilichiObj.AddComponent<BoxCollider>();
            boxColl.size = new Vector3(width, height);
        }
        else
        {
            BoxCollider boxColl = GlobalObject.bilichiObj.GetComponent<BoxCollider>();
            boxColl.size = new Vector3(width, height);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadMainTextureCallBack end");
    }
    /// <summary>
    /// 设置图纸图片的UV
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void SetFacsimileImageUV(GameObject obj, float width, float height)
    {
        // Builds the same centred width×height quad as the ruler, but with UVs fixed at 0 to 1.
        // The whole image therefore stretches over the quad once at any size; e.g. 1600×1200 still
        // maps the full texture.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFacsimileImageUV start");
        //得到一个图像的所有角点数据，中心点向右边的距离为X的正方形
        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4]; // vetices长度的 uv 数组 
        int[] triangles = new int[6];

        vertices[0] = new Vector3(-width / 2, height / 2, 0);
        vertices[1] = new Vector3(width / 2, height / 2, 0);
        vertices[2] = new Vector3(width / 2, -height / 2, 0);
        vertices[3] = new Vector3(-width / 2, -height / 2, 0);

        uv[3] = new Vector2(0, 0);//四个点坐标及填充数据， 02 13
        uv[2] = new Vector2(1, 0);
        uv[1] = new Vector2(1, 1);
        uv[0] = new Vector2(0, 1);
        MeshFilter mfilter = null;
        if (obj.GetComponent<MeshFilter>() == null)
        {
            mfilter = obj.AddComponent<MeshFilter>();//设置网格过滤器 
        }
        else
        {
            mfilter = obj.GetComponent<MeshFilter>();//设置网格过滤器
        }
        if (obj.GetComponent<MeshRenderer>() == null)
        {
            obj.AddComponent<MeshRenderer>();
        }
        triangles = new int[] { 0, 1, 2, 2, 3, 0 };
        // Only the mesh, shader and texture scale are set here; callers assign the texture
        // themselves.
        mfilter.mesh = ShareMethods.DrawMesh(vertices, uv, triangles);
        obj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
        obj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);//插画的纹理尺寸

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFacsimileImageUV end");
    }
}
