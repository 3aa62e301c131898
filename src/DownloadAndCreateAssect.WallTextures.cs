/*
 * Applies wall, moulding, beam and column textures in the 3D house scene, and tracks the
 * placeholder boxes shown while those textures load. CreateFurWallLoadingBox places a box on the
 * clicked object. It records the box in _3DLoadingBoxDic and loadingBoxs, and in waitingLoadDic,
 * which maps box name to product ID. It then either applies a texture already cached in
 * textureAssetDic or starts a DownloadManage download with a callback. setShiGaoXianFenQuTexture
 * and ModificationWallPaper later find those entries by box name or product ID, paint the texture,
 * recompute tiling or UVs and remove the entries. ReturnCurrentWallScale and setLiangOrZhuZiTexUV
 * turn millimetre texture sizes into repeat counts, and the color methods replace a texture with a
 * flat color parsed from the product name.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 创建门窗载入框 2014/4/24
    /// </summary>
    /// <param name="curHitObj">被点击对象</param>
    /// <param name="proDto">托拽家具属性</param>
    /// <param name="_furWall">被点击家具\墙属性</param>
    /// <param name="parentnumber">墙1，家具2，引线3</param>
    /// <returns></returns>
    public IEnumerator CreateFurWallLoadingBox(GameObject curHitObj, Products proDto, RoomProductDto _furWall,int parentnumber)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFurWallLoadingBox  start");
        // Yielding once defers all of the box creation and download work to a later frame, so the
        // caller's frame finishes first.
        yield return 0;
        GameObject gaBox3D = null;
        Vector3 _pos = new Vector3(0, 0, 0);

        // Nothing is created unless the product carries a texture URL; without one the coroutine
        // only writes its start and end log lines.
        if (proDto != null && proDto.FloorTexturedownloadURL != null)
        {
            // The box position depends on parentnumber. With 2, the hit object must carry
            // WallMeshInfo, otherwise the box stays at the origin. With 1, the grandparent's
            // position is used. Any other value uses the hit object's own position.
            if (parentnumber == 2)
            {
                if (curHitObj != null && curHitObj.GetComponent<WallMeshInfo>() != null)
                {
                    WallMeshInfo wallMesh = curHitObj.GetComponent<WallMeshInfo>();
                    // Moving from points[0] toward points[2] by half their distance gives the
                    // midpoint of that diagonal. For example, points at (0,0,0) and (4,0,2) give
                    // (2,0,1), the centre of the wall face.
                    _pos = Vector3.MoveTowards(wallMesh.points[0], wallMesh.points[2], Vector3.Distance(wallMesh.points[0], wallMesh.points[2]) / 2);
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

            // A flat box: full size on x and z, thin on y. The collider gets the same size vector
            // so the box can be hit by raycasts.
            float scalex = 1.0f;
            float scaley = 0.05f;
            float scalez = 1.0f;
            Vector3 scale = new Vector3(scalex, scaley, scalez);
            // The box is cloned from the shared template on CHouse3D_DragObject.current with the
            // template's rotation, and the template's Euler angles are kept for the wall-face
            // rotation below.
            gaBox3D = Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, _pos, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            gaBox3D.transform.localScale = scale;
            Vector3 _rotation = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            BoxCollider collider = gaBox3D.AddComponent<BoxCollider>();
            collider.size = scale;

            // strText stays empty except for an "_a" wall face, so most boxes are named "<gUID>_"
            // and only A-face boxes get "<gUID>_A".
            string strText = string.Empty;
            if (parentnumber == 2)
            {
                // The check is case-insensitive. Only A faces are registered in loadingBoxs, under
                // the same "<gUID>_A" key that the box name gets below.
                if (curHitObj != null && curHitObj.name.ToLower().Contains("_a"))
                {
                    if (!loadingBoxs.ContainsKey(_furWall.gUID + "_A"))
                        loadingBoxs.Add(_furWall.gUID + "_A", "wall_a");
                    strText = "A";

                    // The box is turned about y by the negative wall angle, looked up from the
                    // wall's parent name, so it lies along that wall face.
                    gaBox3D.transform.Rotate(_rotation.x, -ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name), _rotation.z);
                }
            }
            else if (parentnumber == 1)
            {
                gaBox3D.transform.position = _pos;                     
            }
            else
            {
                // Line-type targets register the loading box under the GUID of the matching
                // YaoXianDto found on _furWall, not under the box name.
                YaoXianDto yaoxian = ShareMethods.shareMethods.getYaoXianOnZhuZiDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID, _furWall);
                if (!loadingBoxs.ContainsKey(yaoxian.GUID))
                    loadingBoxs.Add(yaoxian.GUID, "yaoxian");
            }
            // The x rotation is forced to -90 while the y and z angles set above are kept.
            gaBox3D.transform.localEulerAngles = new Vector3(-90f, gaBox3D.transform.localEulerAngles.y, gaBox3D.transform.localEulerAngles.z);

            // 挂载3D对象
            gaBox3D.name = _furWall.gUID + "_" + strText;
            if (curHitObj != null)
            {
                // Parenting to the hit object matters: ModificationWallPaper later treats the
                // box's parent as the wall mesh to repaint.
                gaBox3D.transform.parent = curHitObj.transform;
            }
            // If a box with the same name is already registered, its entry is replaced, so the
            // dictionary always points at the newest box.
            if (!_3DLoadingBoxDic.ContainsKey(gaBox3D.name))
            {
                _3DLoadingBoxDic.Add(gaBox3D.name, gaBox3D);
            }
            else
            {
                _3DLoadingBoxDic.Remove(gaBox3D.name);
                _3DLoadingBoxDic.Add(gaBox3D.name, gaBox3D);
            }
            // rDto carries only the box name as its gUID; the download callback uses it to find
            // the waiting entry.
            RoomProductDto rDto = new RoomProductDto();
            rDto.gUID = gaBox3D.name;
            // waitingLoadDic maps box name to product ID. When the name is already waiting, the
            // first product ID is kept.
            if (!waitingLoadDic.ContainsKey(gaBox3D.name))
            {
                waitingLoadDic.Add(gaBox3D.name, proDto.ID);
            }
            if (parentnumber == 2)
            {
                if (proDto.FloorTexturedownloadURL != null)
                {
                    // A texture already in textureAssetDic is applied straight away by calling
                    // downloadAssetEnd synchronously with false. Otherwise DownloadManage
                    // downloads it and calls downloadAssetEnd when done.
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        downloadAssetEnd(proDto, rDto, false, gaBox3D.name);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), rDto, gaBox3D.name);
                    }
                }
            }
            else if (parentnumber == 1)
            {
                //创建3D护墙板
                gaBox3D.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                // downLoadWallTextureGObjs already holding the URL means this texture was
                // requested before. The hit object is still recorded, but no second download is
                // started; the texture is applied now only if it is already cached.
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL,curHitObj);
                    #region 当前下载地址已下载并缓存完毕，直接更新显示
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setShiGaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                    #endregion
                }
                else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    #region 为添加到队列中，直接添加队列，赋值texture
                    // The first request for this URL records the object and queues a texture
                    // download whose completion calls setShiGaoXianFenQuTexture with the texture,
                    // curHitObj and proDto.
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setShiGaoXianFenQuTexture, curHitObj, proDto);
                    #endregion
                }
            }
            else
            {
                //创建3D引线饰品
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    #region 当前下载地址已下载并缓存完毕，直接更新显示
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setYaoXianFenQuTextureOnZhuZi(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                    #endregion
                }
                else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    #region 为添加到队列中，直接添加队列，赋值texture
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, null, 0, setYaoXianFenQuTextureOnZhuZi, curHitObj, proDto);
                    #endregion
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateFurWallLoadingBox  end");
    }

    /// <summary>
    /// 设置饰条或分区贴图
    /// </summary>
    /// <param name="texture">下载下来的贴图</param>
    /// <param name="fenquObj">饰条或分区</param>
    /// <param name="proLocal">贴图属性</param>
    /// <param name="downloadURL">贴图下载地址</param>
    public void setShiGaoXianFenQuTexture(Texture2D texture, GameObject fenquObj, Products proLocal, string downloadURL) 
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setShiGaoXianFenQuTexture  start");
        // A null texture leaves the loading boxes and the object unchanged; only the log lines
        // run.
        if (texture != null) 
        {
            // The loop iterates over a copy because entries are removed from waitingLoadDic inside
            // it, and changing a Dictionary while enumerating it throws.
            var waitDic = new Dictionary<string, string>(waitingLoadDic);
            foreach (var key in waitDic.Keys)
            {
                // Every waiting box for this product ID is cleared at once, including boxes on
                // other objects that requested the same product.
                if (waitDic[key] == proLocal.ID)
                {
                    _3DLoadingBoxDic.Destroy(key);
                    waitingLoadDic.Destroy(key);
                    loadingBoxs.Destroy(key);
                }
            }
            // The white tint keeps the material color from shading the new texture.
            fenquObj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
            fenquObj.GetComponent<Renderer>().material.mainTexture = texture;

            //判断是否要修改墙的材质，如果修改，要根据墙的贴图尺寸再修改

            ShareMethods.Refresh3DWallMeshSGX(fenquObj, texture, proLocal, previousWallProDto);

            // The part's grandparent is named with the owning product's GUID; that product's floor
            // texture settings drive the UV changes below.
            RoomProductDto parentDto = ShareMethods.GetProductDataByGUID(fenquObj.transform.parent.parent.name);
            // Each call passes a code prefix with the value: "1_" with the size, "0_" with the
            // offset, "2_" with the angle. Size and offset are skipped when empty, but the angle
            // call always runs, so with an empty TexAngle the string is just "2_".
            if (parentDto.ProductFloor.TexSize != null && parentDto.ProductFloor.TexSize.Length > 0)
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "1_" + parentDto.ProductFloor.TexSize);

            if (parentDto.ProductFloor.TexOffset != null && parentDto.ProductFloor.TexOffset.Length > 0)
                ShareMethods.SetYaoxianUVMeshChange(fenquObj, "0_" + parentDto.ProductFloor.TexOffset);

            ShareMethods.SetYaoxianUVMeshChange(fenquObj, "2_" + parentDto.ProductFloor.TexAngle);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setShiGaoXianFenQuTexture  end");
    }

    //设置梁－柱贴图UV
    public void setLiangOrZhuZiTexUV(RoomProductDto cRoomDto, GameObject furObj)
    {
        // Only the start log needs cRoomDto. A null cRoomDto, or a missing parent or component,
        // throws inside the try, ends in the catch log, and leaves the UVs unchanged.
        if (cRoomDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setLiangOrZhuZiTexUV  start cRoomDt =" + cRoomDto.productID);
        }
        try
        {
            RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(cRoomDto.RoomDtoGuid);
            // realSize is expected as "x_y_z", for example "400_600_2800" gives _x=400, _y=600,
            // _z=2800. If there are not three parts or one fails to parse, the chain stops there
            // and the remaining sizes stay 0.
            string[] _realSize = cRoomDto.realSize.Split('_');
            float _x = 0, _y = 0, _z = 0;
            float x = 1f, y = 1f;

            float parentScaleX = furObj.transform.parent.localScale.x;
            float parentScaleY = furObj.transform.parent.localScale.y;
            float parentScaleZ = furObj.transform.parent.localScale.z;
            // The sibling named "furniture_xnt" carries the FurnitureInfo3D whose myProSort
            // decides whether this part is handled as a beam or a column.
            GameObject ngob = ShareMethods.GetSubGameObjectBySubName(furObj.transform.parent.gameObject, "furniture_xnt");

            if (ngob != null)
            {
                FurnitureInfo3D info = ngob.GetComponent<FurnitureInfo3D>();
                if (info != null)
                {
                    if (_realSize.Length == 3 && float.TryParse(_realSize[0], out _x) && float.TryParse(_realSize[1], out _y) && float.TryParse(_realSize[2], out _z))
                    {

                    }

                    Texture2D cTex = (Texture2D)furObj.GetComponent<Renderer>().material.mainTexture;
                    Products liangZhuTexProDto = CSencesController.Instance.fnGetProducts(cRoomDto.liangZhuTexProID);

                    int txWidth, txHeight;
                    if (liangZhuTexProDto == null)
                    {
                        // Without a texture product, the texture's millimetre size comes from the
                        // texture alone, using the room height converted by exceptNum and
                        // furnitureScale as the reference.
                        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(cTex, 0, 0, (int)(ShareMethods.returnRoomHeight(cRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale), out txWidth, out txHeight);
                    }
                    else
                    {
                        double liangZhuTexDToWidth = 0, liangZhuTexDToHeight = 0;
                        CSencesController.Instance.fnGetTextureWidthHeight(liangZhuTexProDto.ID, out liangZhuTexDToWidth, out liangZhuTexDToHeight);

                        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(cTex, (int)liangZhuTexDToWidth, (int)liangZhuTexDToHeight, (int)(ShareMethods.returnRoomHeight(cRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale), out txWidth, out txHeight);
                        // Wall-tile textures override whatever size was computed with a fixed 600
                        // by 300 mm.
                        if (liangZhuTexProDto.proSort == ProduceSortList.defaultQiangZhuanID)
                        {
                            txWidth = 600;
                            txHeight = 300;
                        }
                    }

                    // The computed texture size is stored on the room product.
                    cRoomDto.liangZhuTexProTexWidth = txWidth;
                    cRoomDto.liangZhuTexProTexHeight = txHeight;
                    if (info.myProSort == ProduceSortList.defaultLiang)
                    {
                        if (furObj.name.ToLower() == "furniture01" || furObj.name.ToLower() == "furniture02")
                        {
                            // Beam faces 01 and 02 repeat along x by length over texture width.
                            // For example, _x=1200 and txWidth=600 give 2 repeats, with y fixed at
                            // 0.2 times the parent's y scale. Faces 03 and 04 use the parent's z
                            // scale, 05 and 06 get scale 0, and any other name keeps the default 1
                            // by 1.
                            x = _x / txWidth;
                            y = 0.2f * parentScaleY;
                        }
                        else if (furObj.name.ToLower() == "furniture03" || furObj.name.ToLower() == "furniture04")
                        {
                            x = _x / txWidth;
                            y = 0.2f * parentScaleZ;
                        }
                        else if (furObj.name.ToLower() == "furniture05" || furObj.name.ToLower() == "furniture06")
                        {
                            x = 0f;
                            y = 0f;
                        }
                        furObj.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(x, y));
                    }
                    else if (info.myProSort == ProduceSortList.defaultZhuZi)
                    {
                        // The UV quad starts as the unit square, in the corner order the column
                        // face meshes use: bottom-left, top-left, top-right, bottom-right.
                        Vector2[] columnUVs = new Vector2[4];
                        columnUVs[0] = new Vector2(0, 0);
                        columnUVs[1] = new Vector2(0, 1);
                        columnUVs[2] = new Vector2(1, 1);
                        columnUVs[3] = new Vector2(1, 0);
                        // Repeat counts per face: height over texture height, and both plan sizes
                        // over texture width. For example, _x=400, _y=600, _z=2800 with a 600 by
                        // 300 texture give x2≈0.67, y2=1 and z≈9.33.
                        float z = _z / txHeight;
                        float x2 = _x / txWidth;
                        float y2 = _y / txWidth;
                        // A null liangZhuTexProDto throws here and is only logged. A texture of
                        // any category other than wallpaper or wall tile leaves the mesh UVs
                        // untouched.
                        if (liangZhuTexProDto.proSort == ProduceSortList.defaultQiangZhiID)
                        {//墙纸柱子
                            // Faces 01 and 02 span the column's x size and faces 03 and 04 its y
                            // size. Faces 05 and 06 only reset x and y, which are not used
                            // afterwards, so their UVs stay as they were.
                            if (furObj.name.ToLower() == "furniture01" || furObj.name.ToLower() == "furniture02")
                            {
                                columnUVs[0] = new Vector2(0, 0);
                                columnUVs[1] = new Vector2(0, z);
                                columnUVs[2] = new Vector2(x2, z);
                                columnUVs[3] = new Vector2(x2, 0);
                                furObj.GetComponent<MeshFilter>().mesh.uv = columnUVs;
                            }
                            else if (furObj.name.ToLower() == "furniture03" || furObj.name.ToLower() == "furniture04")
                            {
                                columnUVs[0] = new Vector2(0, 0);
                                columnUVs[1] = new Vector2(0, z);
                                columnUVs[2] = new Vector2(y2, z);
                                columnUVs[3] = new Vector2(y2, 0);
                                furObj.GetComponent<MeshFilter>().mesh.uv = columnUVs;
                            }
                            else if (furObj.name.ToLower() == "furniture05" || furObj.name.ToLower() == "furniture06")
                            {
                                x = 0;
                                y = 0;
                            }
                        }
                        else if (liangZhuTexProDto.proSort == ProduceSortList.defaultQiangZhuanID)
                        { //墙砖柱子
                            if (furObj.name.ToLower() == "furniture01" || furObj.name.ToLower() == "furniture02")
                            {
                                columnUVs[0] = new Vector2(0, 0);
                                columnUVs[1] = new Vector2(0, z);
                                columnUVs[2] = new Vector2(x2, z);
                                columnUVs[3] = new Vector2(x2, 0);
                                furObj.GetComponent<MeshFilter>().mesh.uv = columnUVs;
                            }
                            else if (furObj.name.ToLower() == "furniture03" || furObj.name.ToLower() == "furniture04")
                            {
                                columnUVs[0] = new Vector2(0, 0);
                                columnUVs[1] = new Vector2(0, z);
                                columnUVs[2] = new Vector2(y2, z);
                                columnUVs[3] = new Vector2(y2, 0);
                                furObj.GetComponent<MeshFilter>().mesh.uv = columnUVs;
                            }
                            else if (furObj.name.ToLower() == "furniture05" || furObj.name.ToLower() == "furniture06")
                            {
                                x = 0;
                                y = 0;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setLiangOrZhuZiTexUV  ex.Message = " + ex.Message);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setLiangOrZhuZiTexUV  end");
    }

    /// <summary>
    /// 修改墙纸属性 2014/4/24
    /// </summary>
    /// <param name="proLocal">墙纸属性</param>
    /// <param name="cRoomDto">墙属性</param>
    /// <param name="waitingGUID">被点击具体位置墙GUID</param>
    private void ModificationWallPaper(Products proLocal, RoomProductDto cRoomDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  start");
        // Everything below needs proLocal's ID and URL, so a null product ends the call before any
        // box is cleared.
        if (proLocal == null)
        {
            return;
        }
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(cRoomDto.RoomDtoGuid);

        //修改梁或柱
        if (waitingGUID.Contains("_LiangZhuTexture"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  1");
            Texture2D cTex = null;
            // Only an already cached texture is used; if it is missing, the beam or column boxes
            // and waiting entries stay as they are and no load status is set.
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proLocal.FloorTexturedownloadURL))
                cTex = ShareMethods.shareMethods.textureAssetDic[proLocal.FloorTexturedownloadURL];

            var waitingLoadList = new Dictionary<string, string>(waitingLoadDic);
            if (cTex != null)
            {
                string waitKey = waitingGUID;
                // The box is finished only when its waiting entry still names this product, so a
                // box that was since given another product is left alone.
                if (waitingLoadList.ContainsKey(waitKey) && waitingLoadList[waitKey] == proLocal.ID)
                {
                    if (_3DLoadingBoxDic.ContainsKey(waitKey))
                    {
                        GameObject obj = _3DLoadingBoxDic[waitKey];
                        obj.AfterDownloaded();

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper _LiangZhuTexture = " + waitKey);
                        if (obj != null)
                        {
                            // The part of the key before the first underscore is the beam or
                            // column product GUID. The first child of its 3D object holds the face
                            // meshes, and children whose names contain "_xnt" are skipped.
                            string roomProGUID = waitingGUID.Split('_')[0];
                            GameObject roomProGObj = ShareMethods.GetProduct3DGObj(roomProGUID);
                            if (roomProGObj != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  111 ");
                                GameObject _cachedGObj = roomProGObj.transform.GetChild(0).gameObject;
                                for (int i = 0; i < _cachedGObj.transform.childCount; i++)
                                {
                                    GameObject _cachedGObjChild = _cachedGObj.transform.GetChild(i).gameObject;
                                    if (!_cachedGObjChild.name.ToLower().Contains("_xnt"))
                                    {
                                        // Each face gets a light grey tint and the texture, and
                                        // then its UVs are recomputed from the product's sizes by
                                        // setLiangOrZhuZiTexUV.
                                        _cachedGObjChild.GetComponent<Renderer>().material.color = new Color(0.9411765f, 0.9411765f, 0.9411765f);
                                        _cachedGObjChild.GetComponent<Renderer>().material.mainTexture = cTex;
                                        setLiangOrZhuZiTexUV(cRoomDto, _cachedGObjChild);
                                    }
                                }
                            }
                            _3DLoadingBoxDic.Destroy(waitKey);
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  222 ");
                        }
                        loadingBoxs.Destroy(waitKey);
                    }
                    // Both the full key and its GUID prefix are removed, so an entry stored under
                    // either form is cleared.
                    waitingLoadDic.Destroy(waitKey);
                    waitingLoadDic.Destroy(waitKey.Split('_')[0]);
                }
                // The product is marked DownloadComplete in 3D mode whenever the texture was
                // cached, even if no waiting entry matched.
                if (ShareMethods.is3D && proLocal != null)
                {
                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  1 end");
        }
        //修改墙
        else if (cRoomDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2");
            // The room product's gUID is split into a wall GUID before the first underscore and a
            // face suffix after it; the wall object is looked up by that wall GUID.
            string wallGUIDByYaoXian2D = cRoomDto.gUID.Split('_')[0];
            string finalWallMeshName = "WallMesh_" + cRoomDto.gUID.Split('_')[1];
            GameObject wallObject = ShareMethods.getWallObjectByGUID(wallGUIDByYaoXian2D);
            Texture2D cTex = null;
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proLocal.FloorTexturedownloadURL))
                cTex = ShareMethods.shareMethods.textureAssetDic[proLocal.FloorTexturedownloadURL];

            var waitingLoadList = new Dictionary<string,string>(waitingLoadDic);
            if (cTex != null && wallObject != null)
            {
                string waitKey = waitingGUID;
                if (waitingLoadList.ContainsKey(waitKey) && waitingLoadList[waitKey] == proLocal.ID)
                {
                    if (_3DLoadingBoxDic.ContainsKey(waitKey))
                    {                        
                        GameObject obj = _3DLoadingBoxDic[waitKey];
                        obj.AfterDownloaded();

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper = " + waitKey);
                        if (obj != null)
                        {
                            if (obj.transform.parent != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 222");
                                // The box was parented to the clicked wall face when it was
                                // created, so its parent is the mesh to repaint.
                                GameObject curWallObj = obj.transform.parent.gameObject;

                                // Assigning the default wall material replaces the tiling, so the
                                // face's current texture scale is saved first and put back
                                // afterwards.
                                Vector2 savedTextureScale = curWallObj.GetComponent<Renderer>().material.mainTextureScale;
                                curWallObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
                                curWallObj.GetComponent<Renderer>().material.mainTextureScale = savedTextureScale;

                                //修改后对应的通用设置
                                if (!isNewAndProgram)
                                {
                                    //自定义图片加载
                                    foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                                    {
                                        // Custom images already flagged with State 1, null entries
                                        // and JuZhong images are skipped. The rest are flagged
                                        // when they sit on this wall (parent name) and face (mesh
                                        // name).
                                        if (item == null || item.State == 1 || item.ShowType == CustomImageType.JuZhong)
                                            continue;
                                        if (item.WallGUID == curWallObj.transform.parent.name && item.WallMeshName == curWallObj.name)
                                        {
                                            item.State = 1;
                                        }
                                    }
                                }

                                curWallObj.GetComponent<Renderer>().material.mainTexture = cTex;
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 333");
                                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(curWallObj.transform.parent.name);
                                
                                // The height used for tiling starts at the room height and is
                                // lowered to the lowest floor margin of any undeleted line on the
                                // same face. For example, a room height of 2.8 and a line whose
                                // MarginFloor converts to 0.9 give 0.9.
                                float _height =  ShareMethods.returnRoomHeight(cRoom);
                                if (wallDto != null)
                                {
                                    wallDto.CreateStatus = 1;
                                    
                                    foreach (var yaoXian in wallDto.YaoXianList)
                                    {
                                        if (yaoXian.DeleteStatus == 1) continue;
                                        // The face letter comes from the mesh name, for example
                                        // "WallMesh_A" gives "a", and is compared
                                        // case-insensitively with the line's WallMeshName.
                                        if (curWallObj.name.Split('_')[1].ToLower()== yaoXian.WallMeshName.ToLower() && yaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < _height)
                                        {
                                            _height = (float)yaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                                        }
                                    }
                                }

                                // Because of this condition, Refresh3DWallMesh is only reached
                                // with isNewAndProgram false.
                                if(!isNewAndProgram)
                                    ShareMethods.Refresh3DWallMesh(curWallObj, cTex, _height, isNewAndProgram, proLocal);
                            }
                            _3DLoadingBoxDic.Destroy(waitKey);
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 444");
                        loadingBoxs.Destroy(waitKey);
                    }
                    waitingLoadDic.Destroy(waitKey);
                    waitingLoadDic.Destroy(waitKey.Split('_')[0]);
                }
                if (ShareMethods.is3D && proLocal != null)
                {
                    CSencesController.Instance.fnSetModelLoadStatus(proLocal.ID, SourcesLoadStatus.DownloadComplete);
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  2 end");
            }
            else
            {
                // With no cached texture or no wall object, the box's entries are still removed so
                // the loading state does not linger, but no texture is applied.
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  3");
                string waitKey = waitingGUID;
                if (waitingLoadList.ContainsKey(waitKey) && waitingLoadList[waitKey] == proLocal.ID)
                {
                    _3DLoadingBoxDic.Destroy(waitKey);
                    loadingBoxs.Destroy(waitKey);
                    waitingLoadDic.Destroy(waitKey);
                    waitingLoadDic.Destroy(waitKey.Split('_')[0]);
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  3 end");
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper  4");
            // The loading box is also removed from the scene: any child of WallMesh_A or
            // WallMesh_B named exactly like the key is destroyed. The two checks are independent.
            // Destroy takes effect at the end of the frame, so the child count does not change
            // while the loop runs.
            if (waitingGUID.Contains("_A"))
            {
               
                GameObject fMeshGameObject = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_A");
                if (fMeshGameObject != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  4 11");
                    for (int i = 0; i < fMeshGameObject.transform.childCount; i++)
                    {
                        GameObject _cachedGObjChild = fMeshGameObject.transform.GetChild(i).gameObject;
                        if (_cachedGObjChild != null )
                        {   
                            if (_cachedGObjChild.name == waitingGUID)
                            {
                                Destroy(_cachedGObjChild);
                            }
                        }
                    }
                }
            }
            if (waitingGUID.Contains("_B"))
            {
                GameObject fMeshGameObject = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_B");
                if (fMeshGameObject != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  4 22");
                    for (int i = 0; i < fMeshGameObject.transform.childCount; i++)
                    {
                        GameObject _cachedGObjChild = fMeshGameObject.transform.GetChild(i).gameObject;
                        if (_cachedGObjChild != null )
                        {
                            if (_cachedGObjChild.name == waitingGUID)
                            {
                                Destroy(_cachedGObjChild);
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaper  4 end");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationWallPaper  end");
    }

    /// <summary>
    /// 返回当前墙对象纹理的坐标缩放比例
    /// </summary>
    /// <param name="wallName">墙名</param>
    /// <param name="wallHeight">墙高度</param>
    /// <param name="cTex">纹理本身</param>
    /// <param name="proID">纹理</param>
    /// <param name="xNum">水平放置数量</param>
    /// <param name="yNum">垂直放置数量</param>
    public void ReturnCurrentWallScale(string wallName, int wallHeight, Texture2D cTex, string proID, out float xNum, out float yNum)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnCurrentWallScale  start");
        xNum = 1;
        yNum = 1;
        // The wall width is the plan distance between the wall's start and end points. If no start
        // point is found, it stays 1.
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallName);
        RoomPointDto _pointStart = null;
        RoomPointDto _pointEnd = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out _pointStart, out _pointEnd);
        float wallWidth = 1f;
        if (_pointStart != null)
            wallWidth = Vector2.Distance(new Vector2((float)_pointStart.x, (float)_pointStart.y),
                                    new Vector2((float)_pointEnd.x, (float)_pointEnd.y));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnCurrentWallScale  1");
        double wTextureWidth = 0, wTextureHeight = 0;
        // The width and height recorded for the texture product are passed along with the texture
        // and the wall height. getTextureWidthAndHeightToMillimeter turns them into the texture's
        // width and height in millimetres.
        CSencesController.Instance.fnGetTextureWidthHeight(proID, out wTextureWidth, out wTextureHeight);//查询纹理属性中记录的纹理宽高
        int width = 1, height = 1;
        ShareMethods.shareMethods.getTextureWidthAndHeightToMillimeter(cTex, (int)wTextureWidth, (int)wTextureHeight, wallHeight, out width, out height);

        if (width == 0)
        {
            width = 700;//700为默认值1:1
        }
        if (height == 0)
        {
            height = 700;//700为默认值1:1
        }
        // Repeat counts are wall size over texture size. For example, if wallWidth times
        // furnitureScale is 3500 and width is 700, xNum is 5; a wallHeight of 2800 with a height
        // of 700 gives yNum 4.
        xNum = wallWidth * ShareMethods.furnitureScale / width;
        yNum = (float)wallHeight / height;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnCurrentWallScale  end");
    }

    //修改墙纸颜色
    public void ChangeWallTextureColor(GameObject obj, Products proLocal)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeWallTextureColor  start");
        if (obj == null)
        {
            return;
        }
        if (proLocal != null)
        {
            // The shared color material replaces any texture. The product name holds the color as
            // "r_g_b", with each part parsed as a 0 to 1 channel, for example "0.5_0.5_0.5". A
            // name with fewer than three parts, or a part that does not parse, throws here.
            obj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
            obj.GetComponent<Renderer>().material.mainTexture = null;
            string[] colorRGB = proLocal.Name.Split('_');
            obj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorRGB[0]), float.Parse(colorRGB[1]), float.Parse(colorRGB[2]));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeWallTextureColor  end");
    }

    /// <summary>
    /// 修改天花板数据 2014－8/31
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="curHitObj"></param>
    private void ModificationTianHuaBanData(Products proDto, GameObject curHitObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationTianHuaBanData  start");
        // Dropping onto anything but a ceiling object tells the scene controller not to add the
        // dragged product and stops there. Otherwise the add flag is cleared before continuing.
        if (curHitObj == null || !curHitObj.name.Contains("Ceil"))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }else CSencesController.Instance.fnDragProDontAdd(false);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationTianHuaBanData begin");
        // The ceiling room's key is the first segment of the hit object's name plus "_Ceil".
        string roomDtoGUID = curHitObj.name.Split('_')[0] + "_" + "Ceil";

        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(roomDtoGUID);

        // The undo record is taken before the room is changed below.
        CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddTianHuaBan, null, room, null, null, null, null, null, null);

        // Only product ID "0" is a plain color. It is painted at once, and the room's ceiling
        // fields and CeilingTex get a fresh GUID, the ID and the "r_g_b" name.
        if (proDto.ID == "0")
        {
            ChangeCeilingTextureColor(curHitObj, proDto);
            room.ceilingTextureID = proDto.ID;
            room.ceilingTextureColor = proDto.Name;
            
            if(room.CeilingTex == null)
                room.CeilingTex = new MyTextureDto();
            room.CeilingTex.GUID = Guid.NewGuid() + "";
            room.CeilingTex.ProductID = proDto.ID;
            room.CeilingTex.TexColor = proDto.Name;
        }

        // Custom images linked to the ceiling through CeilingTex's GUID are flagged with State 1;
        // null, already flagged and JuZhong images are skipped.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item == null || item.State == 1 || item.ShowType == CustomImageType.JuZhong)
                continue;
            if (room.CeilingTex != null && item.WallGUID == room.CeilingTex.GUID)
            {
                item.State = 1;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationTianHuaBanData end");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationTianHuaBanData  end");
    }

    //修改天花板颜色
    public void ChangeCeilingTextureColor(GameObject obj, Products proLocal)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingTextureColor");
        if (obj == null)
        {
            return;
        }
        if (proLocal != null)
        {
            // Each call creates a new Diffuse material instead of reusing a shared one, clears its
            // texture and applies the color parsed from the "r_g_b" name, which throws on a
            // malformed name.
            obj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            string[] colorRGB = proLocal.Name.Split('_');
            obj.GetComponent<Renderer>().material.mainTexture = null;
            obj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorRGB[0]), float.Parse(colorRGB[1]), float.Parse(colorRGB[2]));
        }
    }
}
