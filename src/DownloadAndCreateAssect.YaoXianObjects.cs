/*
 * Builds the 3D waist line (腰线) strips and the wall panels (分区) above them, either on a room wall
 * or wrapped around a column, and keeps related objects in step. For each line it reuses or
 * creates a GameObject under GlobalObject.yaoXianParent, named by GUID and tagged, with a
 * FurnitureInfo3D registered in CHouse3D.FurnitureInfoList. It then builds the mesh and applies a
 * colour or a texture, either from the texture cache or through DownloadManage. On a wall,
 * CreateYaoXianGObj also rebuilds the panels of lower lines on the same wall mesh and waits one
 * frame before refreshing walls, trims and custom images. On a column, CreateYaoXianGObjToZhuZi
 * sorts up to two lines by MarginFloor and works out each panel height; CreateYaoXianMeshToZhuZi
 * collects the corner points; CreateYaoXianOrFenQuMeshOnZhuZi builds a fixed four-quad mesh from
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 创建腰线
    /// </summary>
    public IEnumerator CreateYaoXianGObj(RoomWallDto _wallDto,YaoXianDto yaoXianDto, Products proDto, GameObject yaoxianGObj, GameObject fenQuGObj, bool isCreateAllWall,bool isDownloadTex)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj begin");
        // currentRoom comes from the wall's own room GUID and later gives the room height that
        // caps the panel.
        RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(_wallDto.RoomDtoGuid);
        bool isNewCreate = false;

        // An existing object is updated in place; isNewCreate records whether one was made here,
        // and later steps such as list registration, panel component handling and the final mesh
        // refresh depend on it.
        if (yaoxianGObj == null)//创建腰线
        {
            yaoxianGObj = new GameObject();
            isNewCreate = true;

        }

        // Naming the object by the line's GUID is what lets GetSubGameObjectBySubName find it
        // again, for example when another line on this wall reads it back as heightYaoXianobj.
        yaoxianGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        yaoxianGObj.name = yaoXianDto.GUID;

        FurnitureInfo3D productData = null;
        if (yaoxianGObj.GetComponent<FurnitureInfo3D>() != null)
        {
            productData = yaoxianGObj.GetComponent<FurnitureInfo3D>();
        }
        else
        {
            productData = yaoxianGObj.AddComponent<FurnitureInfo3D>();
        }
        productData.myProGUID = yaoXianDto.GUID;
        productData.furniture = yaoxianGObj;
        productData.dtoParms = proDto;
        productData.yaoXianDto = yaoXianDto;
        // Only new objects are added to FurnitureInfoList, so rebuilding an existing line adds no
        // duplicate entry.
        if (isNewCreate)
        {
            CHouse3D.FurnitureInfoList.Add(productData);
        }

        yaoxianGObj.tag = "yaoxian";


        float offsetWallFront = 0.008f;
        //腰线 和顶覆线 角线
        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(yaoXianDto.RoomGUID);
        bool isRefulshDingXian = false;

        bool isTwoYaoxian = false;
        // This offset and heightYaoXianobj are passed to
        // RefushDingXianOrTiJiaoXianWithCreateYaoXian at the end to adjust the top and corner
        // trims.
        float heightYaoXianOffset = 0.008f;
        GameObject heightYaoXianobj = null;

        // Every other non-deleted line returned for this wall and room changes both offsets once.
        // The last one seen decides heightYaoXianobj.
        if (_room != null)
        {
            List<YaoXianDto> yaoxianList = ShareMethods.ReturnCurWallYaoXianNum(null, _wallDto, _room.gUID);

            foreach (YaoXianDto curYaoXianDto in yaoxianList)
            {
                if (curYaoXianDto.DeleteStatus == 1)
                {
                    continue;
                }
                if (curYaoXianDto.GUID == yaoXianDto.GUID)
                {
                    continue;
                }
                isTwoYaoxian = true;
                // Example with one other line: if it is higher, offsetWallFront goes 0.008→0.005,
                // heightYaoXianOffset goes 0.008→0.003, and the higher line's object is chosen. If
                // it is lower, the results are 0.011 and 0.002, and this line's own object is
                // chosen.
                if (curYaoXianDto.MarginFloor > yaoXianDto.MarginFloor)//说明腰线高于现在进来的.说明现在的要低于另外的腰线
                {
                    heightYaoXianobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, curYaoXianDto.GUID);
                    offsetWallFront -= 0.003f;
                    heightYaoXianOffset -= 0.005f;
                }
                else
                {
                    heightYaoXianobj = yaoxianGObj;
                    offsetWallFront += 0.003f;
                    heightYaoXianOffset -= 0.006f;
                }

            }


        }
        // With no other line, the offset becomes 0.008-0.003 = 0.005 and this line's own object is
        // used.
        if (!isTwoYaoxian)
        {
            heightYaoXianOffset -= 0.003f;
            heightYaoXianobj = yaoxianGObj;
        }


        // The strip mesh is built before any texture is applied, because the texture callbacks
        // work on this object's renderer.
        CreateYaoXianOrFenQuMesh(yaoXianDto, yaoxianGObj, _wallDto,0.001f, false);

        //墙线更新完了之后需要对墙体的mesh重定义。



        if (isDownloadTex)
        {
            // The texture URL takes precedence. The colour string is only read when there is no
            // URL.
            if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.ProductTexURL != null && yaoXianDto.YaoXianTex.ProductTexURL != string.Empty && yaoXianDto.YaoXianTex.ProductTexURL.Length > 0)
            {
                // If the URL is already in downLoadWallTextureGObjs, a download was requested
                // before. The object is queued on that URL, and if the texture is already in
                // textureAssetDic it is applied at once instead of waiting.
                if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                {

                    addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);

                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                    {
                        DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.YaoXianTex.ProductTexURL], yaoxianGObj, proDto, yaoXianDto.YaoXianTex.ProductTexURL);
                    }

                }
                else
                {

                    // First use of this URL: the object is registered under it and the download is
                    // started, with DownLoadWallTextureCallBacks applying the result to
                    // yaoxianGObj.
                    addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);

                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.YaoXianTex.ProductTexURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, yaoxianGObj, proDto);


                }


            }
            else if (yaoXianDto.YaoXianTex.TexColor != null && yaoXianDto.YaoXianTex.TexColor != string.Empty)
            {
                // TexColor is "r_g_b" with float components, for example "0.5_0.5_0.5". It must
                // have at least three parts, or indexing fails.
                string[] texrgb = yaoXianDto.YaoXianTex.TexColor.Split('_');

                yaoxianGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(texrgb[0]), float.Parse(texrgb[1]), float.Parse(texrgb[2]));
            }


        }



        //创建分区
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj");
        // The panel object is created from scratch only if none was passed in. It is named by
        // WallTex.GUID, which is the name used to find panels in the loop below and to match
        // custom images at the end.
        if (fenQuGObj == null)
        {
            fenQuGObj = new GameObject();
        }

        fenQuGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        fenQuGObj.name = yaoXianDto.WallTex.GUID;

        fenQuGObj.tag = "yaoxianfenqu";

        FurnitureInfo3D fenQuData = null;
        // Whether the FurnitureInfo3D is added or fetched follows isNewCreate for the line object,
        // not whether fenQuGObj was just created here.
        if (isNewCreate)
        {
            fenQuData = fenQuGObj.AddComponent<FurnitureInfo3D>();
        }
        else
        {
            fenQuData = fenQuGObj.GetComponent<FurnitureInfo3D>();
        }
        fenQuData.myProGUID = yaoXianDto.WallTex.GUID;
        fenQuData.furniture = fenQuGObj;
        fenQuData.yaoXianDto = yaoXianDto;
        if (isNewCreate)
        {
            CHouse3D.FurnitureInfoList.Add(fenQuData);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj Mesh");
        float fenQuOffsetWallFront = offsetWallFront - 0.001f;
        // The panel starts as room height minus the line's floor margin, converted with exceptNum
        // and furnitureScale. The loop below may shorten it.
        float currentFenquHeight = (float)(ShareMethods.returnRoomHeight(currentRoom) - yaoXianDto.MarginFloor / ShareMethods.exceptNum/ShareMethods.furnitureScale);
        // Only lines on the same wall mesh face matter, and the names are compared without case.
        // Deleted lines are ignored.
        foreach (YaoXianDto curWallYaoXianDto in _wallDto.YaoXianList)
        {
            if (curWallYaoXianDto.DeleteStatus == 1)
            {
                continue;
            }
            if (yaoXianDto.WallMeshName.ToLower() == curWallYaoXianDto.WallMeshName.ToLower())//如果所对应的Mesh墙相同
            {
                // A lower line's panel reaches up to this line, so a change here means that
                // panel's mesh is rebuilt, and its UV offset, size and angle are reapplied
                // afterwards.
                if (curWallYaoXianDto.GUID != yaoXianDto.GUID && curWallYaoXianDto.MarginFloor < yaoXianDto.MarginFloor)//意思说明正在操作的这个腰线不止一个。就需要刷新其他腰线下面的分区Mesh，因为腰线下面的分区需要刷新
                {
                    //和当前创建腰线相关联的所有的分区继续刷新mesh
                    
                    GameObject curFenQuObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, curWallYaoXianDto.WallTex.GUID);
                    if (curFenQuObj != null)
                    {
                        CreateYaoXianOrFenQuMesh(curWallYaoXianDto, curFenQuObj, _wallDto, 0, true);

                        if (curWallYaoXianDto.WallTex.TexOffset != null && curWallYaoXianDto.WallTex.TexOffset.Length>0)
                        {//设置分区的偏移值
                            // The leading "0_", "1_" and "2_" tell SetYaoxianUVMeshChange whether
                            // the value is an offset, a size or an angle. The angle is always
                            // reapplied, even when offset or size are empty.
                            ShareMethods.SetYaoxianUVMeshChange(curFenQuObj, "0_"+curWallYaoXianDto.WallTex.TexOffset);
                        }
                        if (curWallYaoXianDto.WallTex.TexSize != null && curWallYaoXianDto.WallTex.TexSize.Length > 0)
                        {//设置分区的缩放值

                            ShareMethods.SetYaoxianUVMeshChange(curFenQuObj, "1_"+curWallYaoXianDto.WallTex.TexSize);
                        }
                        //设置角度值
                        ShareMethods.SetYaoxianUVMeshChange(curFenQuObj, "2_"+curWallYaoXianDto.WallTex.TexAngle);//碰到腰线之后的

                    }

                }
                

                
                // If a higher line exists on the same wall mesh, the panel stops at the nearest
                // one. For MarginFloor 900 and 1500, the height is 600 / exceptNum / furnitureScale.
                if (curWallYaoXianDto.GUID != yaoXianDto.GUID && curWallYaoXianDto.MarginFloor > yaoXianDto.MarginFloor)
                {
                    //这时候需要重新计算当前分区的高度
                    currentFenquHeight = Mathf.Min(currentFenquHeight, (float)(curWallYaoXianDto.MarginFloor - yaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                }

            }
            

        }

        // This line's own panel mesh is built after the lower panels, once currentFenquHeight is
        // final.
        CreateYaoXianOrFenQuMesh(yaoXianDto, fenQuGObj, _wallDto, 0, true);

        bool isWallTex = false;
        if (isDownloadTex)
        {
            // A plain colour is used only when it is not pure white "1.000000_1.000000_1.000000"
            // and ProductID is "0". Otherwise the texture URL path is tried.
            if (yaoXianDto.WallTex.TexColor != null && yaoXianDto.WallTex.TexColor != string.Empty && yaoXianDto.WallTex.TexColor != "1.000000_1.000000_1.000000" && yaoXianDto.WallTex.ProductID == "0")
            {
                string[] texrgb = yaoXianDto.WallTex.TexColor.Split('_');

                fenQuGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(texrgb[0]), float.Parse(texrgb[1]), float.Parse(texrgb[2]));
            }
            else if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductTexURL != null && yaoXianDto.WallTex.ProductTexURL != string.Empty)
            {
                // The value "default" makes setYaoXianFenQuTexture run with no texture instead of
                // downloading.
                if (yaoXianDto.WallTex.ProductTexURL == "default")
                {
                    setYaoXianFenQuTexture(null, fenQuGObj, null, null);
                }
                else
                {

                    Products WallTexProDto = CSencesController.Instance.fnGetProducts(yaoXianDto.WallTex.ProductID);
                    // The stored URL is replaced with the product's FloorTexturedownloadURL before
                    // the download. isWallTex then marks that a product texture was requested.
                    yaoXianDto.WallTex.ProductTexURL = WallTexProDto.FloorTexturedownloadURL;
                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);

                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.WallTex.ProductTexURL, 0, null, 0, null, 0, setYaoXianFenQuTexture, fenQuGObj, WallTexProDto);
                    isWallTex = true;
                }

            }
        }
        // Everything after this yield runs on a later frame, so the wall refresh and the trim
        // update see the meshes built above.
        yield return 0;

        // Walls are only refreshed while the scene is in 3D mode.
        if (ShareMethods.is3D)
        {
            CHouse3D.cHouse3D.RefulshWall(false);

        }

        RefushDingXianOrTiJiaoXianWithCreateYaoXian(yaoXianDto.WallMeshName, _wallDto, heightYaoXianOffset, _room, heightYaoXianobj);

        if (isNewCreate)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isNewCreate");


            // For a new panel with a product texture outside isNewAndProgram, the tile size is
            // taken from the wall face before the UVs are rescaled to currentFenquHeight.
            if (isWallTex && !isNewAndProgram)
            {
                // "a" is checked first, so a mesh name containing both letters uses side A's
                // TexSize. If neither letter matches, the existing TexSize is kept.
                if (yaoXianDto.WallMeshName.ToLower().Contains("a"))
                {
                    yaoXianDto.WallTex.TexSize = _wallDto.WallMeshATex.TexSize;
                }
                else if (yaoXianDto.WallMeshName.ToLower().Contains("b"))
                {
                    yaoXianDto.WallTex.TexSize = _wallDto.WallMeshBTex.TexSize;
                }
                string[] tSize = yaoXianDto.WallTex.TexSize.Split('_');

                ShareMethods.AccordingLengWidthRefreshMesh(fenQuGObj, (float)Convert.ToDouble(tSize[0]), (float)Convert.ToDouble(tSize[1]), currentFenquHeight);
            }
            else
            {
                // The fallback path rescales with the renderer's current mainTexture and passes
                // proDto, which is the line product, not the panel product.
                ShareMethods.Refresh3DWallMesh(fenQuGObj, fenQuGObj.GetComponent<Renderer>().material.mainTexture, currentFenquHeight, isNewAndProgram, proDto);
            }
            // Window and door openings in the wall are recreated after the panel exists.
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
        }

        // Custom images that are not in State 1 and sit on this panel's GUID are placed again in
        // 3D, each through its own coroutine.
        foreach (HouseUsedCustomImage curHouseUsedCustImg in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (curHouseUsedCustImg.State == 1)
            {
                continue;
            }
            if (curHouseUsedCustImg.WallGUID == fenQuGObj.name)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(curHouseUsedCustImg, true));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj end");
    }

    public void CreateYaoXianGObjToZhuZi(RoomProductDto zhuZiRoomPro)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObjToZhuZi begin");

        // Returns without changes if the column entry is null, has no 3D object, or has no lines.
        if (zhuZiRoomPro == null)
        {
            return;
        }

        GameObject zhuZiGObj = ShareMethods.GetProduct3DGObj(zhuZiRoomPro.gUID);
        if (zhuZiGObj == null)
        {
            return;
        }

        if (zhuZiRoomPro.zhuZiYaoXianList == null || zhuZiRoomPro.zhuZiYaoXianList.Count == 0) return;

        YaoXianDto highYaoxianDto = null;
        YaoXianDto lowYaoxianDto = null;

        Products highYaoXianPro = null;
        Products highFenQuPro = null;

        Products lowYaoXianPro = null;
        Products lowFenQuPro = null;

        //先分出两两腰线
        foreach (YaoXianDto curYaoxianDto in zhuZiRoomPro.zhuZiYaoXianList)
        {
            // The first line fills highYaoxianDto. Each later line either displaces it or becomes
            // lowYaoxianDto. Trace [1500, 900]: high=1500, then 1500>900 makes low=1500 and
            // high=900. [900, 1500] gives the same result. So with two lines, highYaoxianDto holds
            // the smaller MarginFloor. With more than two, lowYaoxianDto is only the last one
            // displaced or seen.
            if (highYaoxianDto == null)
            {
                highYaoxianDto = curYaoxianDto;
            }
            else
            {
                if (highYaoxianDto.MarginFloor > curYaoxianDto.MarginFloor)
                {
                    lowYaoxianDto = highYaoxianDto;

                    highYaoxianDto = curYaoxianDto;
                }
                else
                {
                    lowYaoxianDto = curYaoxianDto;
                }
            }

        }

        //找到和腰线关联的腰线材质，和分区材质
        if (highYaoxianDto != null)
        {
            // The line texture product is always looked up. The panel product is looked up only
            // when the guard on WallTex.ProductID passes, and otherwise stays null.
            highYaoXianPro = CSencesController.Instance.fnGetProducts(highYaoxianDto.YaoXianTex.ProductID);
            if (highYaoxianDto.WallTex != null && string.IsNullOrEmpty(highYaoxianDto.WallTex.ProductID))
            {
                highFenQuPro = CSencesController.Instance.fnGetProducts(highYaoxianDto.WallTex.ProductID);
            }
        }

        if (lowYaoxianDto != null)
        {
            lowYaoXianPro = CSencesController.Instance.fnGetProducts(lowYaoxianDto.YaoXianTex.ProductID);
            if (lowYaoxianDto.WallTex != null && string.IsNullOrEmpty(lowYaoxianDto.WallTex.ProductID))
            {
                lowFenQuPro = CSencesController.Instance.fnGetProducts(lowYaoxianDto.WallTex.ProductID);
            }
        }

        // realSize is read as "x_z_height", and the third part is the column height in the same
        // units as MarginFloor.
        float hight = float.Parse(zhuZiRoomPro.realSize.Split('_')[2]);

        //开始创建柱子mesh
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObjToZhuZi getZhuZiMian");
        if (highYaoxianDto != null)
        {
            // A panel runs from its line to the next line, or to the column top. Example: column
            // 2800, lines at 900 and 1500. The 900 panel is (1500-900)/1000 = 0.6, and the 1500
            // panel is (2800-1500)/1000 = 1.3, minus the top trim height.
            float fenQuHeight = (hight - (float)highYaoxianDto.MarginFloor) / 1000f;
            if (lowYaoxianDto != null)
            {
                fenQuHeight = ((float)lowYaoxianDto.MarginFloor - (float)highYaoxianDto.MarginFloor) / 1000f;
            }

            // The top trim is taken off only for the panel that reaches the column top, that is,
            // when there is no second line above.
            if (lowYaoxianDto == null)//如果没有另外一个腰线。判断有没有顶角线。有多少减多少
            {
                if (!string.IsNullOrEmpty(zhuZiRoomPro.zhuZiDingXianID) && zhuZiRoomPro.zhuZiDingXianHeight > 0)
                {
                    fenQuHeight -= zhuZiRoomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
                }
            }

            //如果腰线高于柱子，分区高度取最小值
            if (highYaoxianDto.MarginFloor > hight)
            {
                // A line above the column top still gets a panel, but one only 0.01 high.
                fenQuHeight = 0.01f;
            }

            CreateYaoXianMeshToZhuZi(zhuZiRoomPro, highYaoxianDto, fenQuHeight, highYaoXianPro, highFenQuPro, zhuZiGObj);
        }

        if (lowYaoxianDto != null)
        {
            // The upper line's panel always reaches the column top, so the top trim height is
            // always subtracted when a trim is set.
            float fenQuHeight = (hight - (float)lowYaoxianDto.MarginFloor) / 1000f;

            if (!string.IsNullOrEmpty(zhuZiRoomPro.zhuZiDingXianID) && zhuZiRoomPro.zhuZiDingXianHeight > 0)
            {
                fenQuHeight -= zhuZiRoomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
            }

            if (lowYaoxianDto.MarginFloor > hight)
            {
                fenQuHeight = 0.01f;
            }

            CreateYaoXianMeshToZhuZi(zhuZiRoomPro, lowYaoxianDto, fenQuHeight, lowYaoXianPro, lowFenQuPro, zhuZiGObj);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObjToZhuZi end");
    }
    /// <summary>
    /// 根据选择的产品创建腰线。替换立面上对应的面Mesh
    /// </summary>
    /// <param name="zhuZiProDto">柱子的处理后的数据</param>
    /// <param name="yaoXianDto">腰线dto</param>
    /// <param name="fenQuHeight">分区显示高度米单位</param>
    /// <param name="yaoXianPro">腰线材质产品</param>
    /// <param name="fenQuPro">分区材质产品</param>
    /// <param name="zhuZiGObj">柱子你物体</param>
    private void CreateYaoXianMeshToZhuZi(RoomProductDto zhuZiProDto, YaoXianDto yaoXianDto, float fenQuHeight, Products yaoXianPro, Products fenQuPro, GameObject zhuZiGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianMeshToZhuZi begin");
        List<Vector3> mianPoint = new List<Vector3>();

        // The four faces are expected as children "Furniture01" to "Furniture04" of the column's
        // first child. Each face gives the world position of its first vertex, multiplied by 1000.
        GameObject zhuZiMeshObj = zhuZiGObj.transform.GetChild(0).gameObject;
        for (int subIndex = 0; subIndex < 4; subIndex++)
        {
            GameObject strZhuZiR = ShareMethods.GetSubGameObjectBySubName(zhuZiMeshObj, "Furniture0" + (subIndex + 1));

            // Each face is detached while its point is read and is put back under zhuZiMeshObj
            // afterwards.
            strZhuZiR.transform.parent = null;
            MeshFilter subStrZhuZiR = strZhuZiR.GetComponent<MeshFilter>();
            Mesh curMesh = subStrZhuZiR.mesh;

            Vector3 curPoint = strZhuZiR.transform.TransformPoint(curMesh.vertices[0]);
            // Inserting face 3 at index 1 orders the points as faces 1, 3, 2, 4: [p1] → [p1,p2] →
            // [p1,p3,p2] → [p1,p3,p2,p4].
            if (subIndex == 2)
            {
                mianPoint.Insert(1, curPoint * 1000);
            }
            else
            {
                mianPoint.Add(curPoint * 1000);
            }
            strZhuZiR.transform.parent = zhuZiMeshObj.transform;
        }

        //基于当前的点数量进行扩展
        List<Vector3> resultMainPoints = ShareMethods.shareMethods.kuoZhanV3(mianPoint, 4);

        // originPointsX collects the line strip vertices. originPointsY collects the panel
        // vertices, which start at the top of the strip.
        List<Vector3> originPointsX = new List<Vector3>();
        List<Vector3> originPointsY = new List<Vector3>();
        //根据处理后的点。先创建腰线Mesh
        float yaoxianHeight = (float)yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        float yaoxinWidth = (float)yaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        // Each corner and the one before it add four vertices to each list: corner bottom, corner
        // top, previous bottom, previous top. The mesh builder indexes exactly 16 vertices, so
        // resultMainPoints must hold four points.
        for (int j = resultMainPoints.Count - 1; j >= 0; j--)
        {
            Vector3 cornerPoint = resultMainPoints[j] / 1000;

            //一个是腰线         a1Point
            originPointsX.Add(new Vector3(cornerPoint.x, yaoxianHeight, cornerPoint.z));
            originPointsX.Add(new Vector3(cornerPoint.x, yaoxianHeight + yaoxinWidth, cornerPoint.z));

            originPointsY.Add(new Vector3(cornerPoint.x, yaoxianHeight + yaoxinWidth, cornerPoint.z));
            originPointsY.Add(new Vector3(cornerPoint.x, yaoxianHeight + fenQuHeight, cornerPoint.z));

            // 墙     a1Point
            Vector3 previousCorner = Vector3.zero;
            // Corner 0 wraps to the last point, which closes the loop around the column.
            if (j == 0)
            {
                previousCorner = resultMainPoints[resultMainPoints.Count - 1] / 1000;
            }
            else
            {
                previousCorner = resultMainPoints[j - 1] / 1000;
            }
            originPointsX.Add(new Vector3(previousCorner.x, yaoxianHeight, previousCorner.z));
            originPointsX.Add(new Vector3(previousCorner.x, yaoxianHeight + yaoxinWidth, previousCorner.z));

            originPointsY.Add(new Vector3(previousCorner.x, yaoxianHeight + yaoxinWidth, previousCorner.z));
            originPointsY.Add(new Vector3(previousCorner.x, yaoxianHeight + fenQuHeight, previousCorner.z));
        }

        bool isNewCreate = false;

        // The strip object is looked up by the line's GUID under yaoXianParent and is only created
        // when it is not found.
        GameObject yaoxianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianDto.GUID);
        if (yaoxianGObj == null)//创建腰线
        {
            yaoxianGObj = new GameObject();
            isNewCreate = true;

        }

        yaoxianGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        yaoxianGObj.name = yaoXianDto.GUID;

        FurnitureInfo3D productData = null;
        if (yaoxianGObj.GetComponent<FurnitureInfo3D>() != null)
        {
            productData = yaoxianGObj.GetComponent<FurnitureInfo3D>();
        }
        else
        {
            productData = yaoxianGObj.AddComponent<FurnitureInfo3D>();
        }
        productData.myProGUID = yaoXianDto.GUID;
        productData.furniture = yaoxianGObj;
        productData.dtoParms = yaoXianPro;

        // parentWall points at the column's 3D object instead of a wall.
        productData.parentWall = ShareMethods.GetProduct3DGObj(zhuZiProDto.gUID);

        productData.yaoXianDto = yaoXianDto;
        if (isNewCreate)
        {
            CHouse3D.FurnitureInfoList.Add(productData);
        }
        yaoxianGObj.tag = "yaoxian";

        // The strip uses originPointsX. Passing isFenQu=false gives 0–1 UVs, followed by the
        // width-based rescale.
        CreateYaoXianOrFenQuMeshOnZhuZi(yaoXianDto, yaoxianGObj, zhuZiProDto, false, 0, originPointsX);


        // Same cache-or-download logic as the wall version: a known URL reuses the cached texture
        // when it is present, and a new URL starts a download with the object registered for the
        // callback.
        if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.ProductTexURL != null && yaoXianDto.YaoXianTex.ProductTexURL != string.Empty && yaoXianDto.YaoXianTex.ProductTexURL.Length > 0)
        {
            if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
            {

                addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);

                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                {
                    DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.YaoXianTex.ProductTexURL], yaoxianGObj, yaoXianPro, yaoXianDto.YaoXianTex.ProductTexURL);
                }

            }
            else
            {

                addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);

                DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.YaoXianTex.ProductTexURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, yaoxianGObj, yaoXianPro);


            }


        }
        else if (yaoXianDto.YaoXianTex.TexColor != null && yaoXianDto.YaoXianTex.TexColor != string.Empty)
        {
            string[] texrgb = yaoXianDto.YaoXianTex.TexColor.Split('_');

            yaoxianGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(texrgb[0]), float.Parse(texrgb[1]), float.Parse(texrgb[2]));
        }





        //创建分区
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj");
        // The panel is found by WallTex.GUID, or created if missing. Unlike the strip, it gets no
        // isNewCreate flag of its own.
        GameObject fenQuGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianDto.WallTex.GUID);
        if (fenQuGObj == null)
        {
            fenQuGObj = new GameObject();
        }

        fenQuGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        fenQuGObj.name = yaoXianDto.WallTex.GUID;

        fenQuGObj.tag = "yaoxianfenqu";

        // The component is added only when it is absent, so a reused panel keeps its
        // FurnitureInfo3D.
        FurnitureInfo3D fenQuData = fenQuGObj.GetComponent<FurnitureInfo3D>();
        if (fenQuData == null)
        {
            fenQuData = fenQuGObj.AddComponent<FurnitureInfo3D>();
        }

        fenQuData.myProGUID = yaoXianDto.WallTex.GUID;
        fenQuData.furniture = fenQuGObj;
        fenQuData.yaoXianDto = yaoXianDto;
        fenQuData.parentWall = ShareMethods.GetProduct3DGObj(zhuZiProDto.gUID);

        // Registration follows the strip's isNewCreate. A panel created alongside an existing
        // strip is not added to the list.
        if (isNewCreate)
        {
            CHouse3D.FurnitureInfoList.Add(fenQuData);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj Mesh");
        // The panel uses originPointsY, and fenQuHeight sets its V tiling.
        CreateYaoXianOrFenQuMeshOnZhuZi(yaoXianDto, fenQuGObj, zhuZiProDto, true, fenQuHeight, originPointsY);


        //创建好mesh后设置下贴图材质
        if (yaoXianDto.WallTex.TexColor != null && yaoXianDto.WallTex.TexColor != string.Empty && yaoXianDto.WallTex.TexColor != "1.000000_1.000000_1.000000" && yaoXianDto.WallTex.ProductID == "0")
        {
            // Colour rule as on walls: a non-white "r_g_b" colour with ProductID "0".
            string[] texrgb = yaoXianDto.WallTex.TexColor.Split('_');

            fenQuGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(texrgb[0]), float.Parse(texrgb[1]), float.Parse(texrgb[2]));
        }
        else if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductTexURL != null && yaoXianDto.WallTex.ProductTexURL != string.Empty)
        {
            if (yaoXianDto.WallTex.ProductTexURL == "default")
            {
                setYaoXianFenQuTextureOnZhuZi(null, fenQuGObj, null, null);
            }
            else
            {

                // The URL is replaced with the product's FloorTexturedownloadURL. Unlike the wall
                // version, the cache is checked before downloading.
                Products WallTexProDto = CSencesController.Instance.fnGetProducts(yaoXianDto.WallTex.ProductID);
                yaoXianDto.WallTex.ProductTexURL = WallTexProDto.FloorTexturedownloadURL;
                if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.WallTex.ProductTexURL))
                {
                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);

                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.WallTex.ProductTexURL))
                    {
                        setYaoXianFenQuTextureOnZhuZi(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.WallTex.ProductTexURL], fenQuGObj, WallTexProDto, WallTexProDto.FloorTexturedownloadURL);
                    }

                }
                else
                {

                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);

                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.WallTex.ProductTexURL, 0, null, 0, null, 0, setYaoXianFenQuTextureOnZhuZi, fenQuGObj, WallTexProDto);


                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj end");
    }

    private void CreateYaoXianOrFenQuMeshOnZhuZi(YaoXianDto cYaoXianDto, GameObject cYaoxianObj, RoomProductDto _zhuZiProDto, bool isFenQu, float fenQuHeight, List<Vector3> points)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateYaoXianOrFenQuMeshOnZhuZi  " + "start");
        // Exits when either the line or the column entry is null. This happens before any
        // component is added.
        if (_zhuZiProDto == null || cYaoXianDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMeshOnZhuZi begin");
        List<int> listTri = new List<int>();
        // MeshFilter and MeshRenderer are added together, so an object that already has a
        // MeshFilter is assumed to have a renderer as well.
        if (cYaoxianObj.GetComponent<MeshFilter>() == null)
        {
            cYaoxianObj.AddComponent<MeshFilter>();
            cYaoxianObj.AddComponent<MeshRenderer>();
        }
        Mesh meshYaoxian = cYaoxianObj.GetComponent<MeshFilter>().mesh;
        List<Vector3> pointsTemp = new List<Vector3>(points);

        // Each quad k uses vertices 4k to 4k+3 in the order corner-bottom, corner-top,
        // previous-bottom, previous-top. Triangles (0,1,3) and (0,3,2) cover that quad.
        listTri.Add(0);
        listTri.Add(1);
        listTri.Add(3);
        listTri.Add(0);
        listTri.Add(3);
        listTri.Add(2);

        listTri.Add(4);
        listTri.Add(5);
        listTri.Add(7);
        listTri.Add(4);
        listTri.Add(7);
        listTri.Add(6);

        listTri.Add(8);
        listTri.Add(9);
        listTri.Add(11);
        listTri.Add(8);
        listTri.Add(11);
        listTri.Add(10);

        listTri.Add(12);
        listTri.Add(13);
        listTri.Add(15);
        listTri.Add(12);
        listTri.Add(15);
        listTri.Add(14);

        Vector3[] vectors = new Vector3[pointsTemp.Count];
        Vector2[] uvVectors = new Vector2[pointsTemp.Count];
        int[] vectorsIndex = new int[listTri.Count];
        for (int i = 0; i < vectors.Length; i++)
        {
            vectors[i].x = pointsTemp[i].x;
            vectors[i].y = pointsTemp[i].y;
            vectors[i].z = pointsTemp[i].z;
        }

        // Strip UVs map each quad to the whole 0–1 texture. The real tiling comes from
        // AccordingLengWidthRefreshMesh at the end.
        if (!isFenQu)
        {
            uvVectors[0] = new Vector2(0, 0);
            uvVectors[1] = new Vector2(0, 1);
            uvVectors[2] = new Vector2(1, 0);
            uvVectors[3] = new Vector2(1, 1);

            uvVectors[4] = new Vector2(0, 0);
            uvVectors[5] = new Vector2(0, 1);
            uvVectors[6] = new Vector2(1, 0);
            uvVectors[7] = new Vector2(1, 1);

            uvVectors[8] = new Vector2(0, 0);
            uvVectors[9] = new Vector2(0, 1);
            uvVectors[10] = new Vector2(1, 0);
            uvVectors[11] = new Vector2(1, 1);

            uvVectors[12] = new Vector2(0, 0);
            uvVectors[13] = new Vector2(0, 1);
            uvVectors[14] = new Vector2(1, 0);
            uvVectors[15] = new Vector2(1, 1);

        }
        else
        {
            // Panel UVs tile by real size. TexSize "tileX_tileZ" gives the tile. U is the column's
            // X or Z size divided by tileX, alternating Z, X, Z, X over the quads. V is
            // fenQuHeight*1000/tileZ. Example: tile 600_600, column 400×300, height 1.2 → V=2,
            // U=0.5 on the Z quads and 0.667 on the X quads.
            string[] scale = cYaoXianDto.WallTex.TexSize.Split('_');
            float dingXianx = float.Parse(scale[0]);
            float dingxianz = float.Parse(scale[1]);

            float zhuZiX = float.Parse(_zhuZiProDto.realSize.Split('_')[0]);
            float zhuZiZ = float.Parse(_zhuZiProDto.realSize.Split('_')[1]);

            float zhuZiHeight = (fenQuHeight * 1000) / dingxianz;
            float dX = zhuZiX / dingXianx;
            float dZ = zhuZiZ / dingXianx;


            uvVectors[0] = new Vector2(0, 0);
            uvVectors[1] = new Vector2(0, zhuZiHeight);
            uvVectors[2] = new Vector2(dZ, 0);
            uvVectors[3] = new Vector2(dZ, zhuZiHeight);

            uvVectors[4] = new Vector2(0, 0);
            uvVectors[5] = new Vector2(0, zhuZiHeight);
            uvVectors[6] = new Vector2(dX, 0);
            uvVectors[7] = new Vector2(dX, zhuZiHeight);

            uvVectors[8] = new Vector2(0, 0);
            uvVectors[9] = new Vector2(0, zhuZiHeight);
            uvVectors[10] = new Vector2(dZ, 0);
            uvVectors[11] = new Vector2(dZ, zhuZiHeight);

            uvVectors[12] = new Vector2(0, 0);
            uvVectors[13] = new Vector2(0, zhuZiHeight);
            uvVectors[14] = new Vector2(dX, 0);
            uvVectors[15] = new Vector2(dX, zhuZiHeight);
        }

        for (int index = 0; index < listTri.Count; index++)
        {
            vectorsIndex[index] = listTri[index];
        }
        MeshFilter meshRender = null;
        meshRender = cYaoxianObj.GetComponent<MeshFilter>();
        // The built mesh replaces whatever mesh the filter held before.
        meshRender.mesh = ShareMethods.DrawMesh(vectors, uvVectors, vectorsIndex);

        // Every existing MeshCollider is destroyed before a new one is added. Destroy takes effect
        // at the end of the frame, so the old colliders are still present until then.
        if (cYaoxianObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] mcs = cYaoxianObj.GetComponents<MeshCollider>();

            foreach (var curMC in mcs)
            {
                GameObject.Destroy(curMC);
            }
        }
        cYaoxianObj.AddComponent<MeshCollider>();
        // Strips are rescaled with the default UV width yaoXianDefUVW, the line Width, and that
        // width converted to scene units.
        if (!isFenQu)
        {
            //如果是墙线那么我已经知道了它的宽度。那么需要以宽度为基准刷新它的缩放
            ShareMethods.AccordingLengWidthRefreshMesh(cYaoxianObj, ShareMethods.yaoXianDefUVW, (float)cYaoXianDto.Width, (float)cYaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMeshOnZhuZi end");
    }
}
