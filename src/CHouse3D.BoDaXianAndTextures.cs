/*
 * Handles the BoDaXian border-strip drawing mode of CHouse3D, plus several texture, print and
 * cloud-render hand-offs for the currently clicked room. BoDaXian state lives in boDaXianPointList
 * and boDaXianWallList. Each entry has a scene object under GlobalObject.boDaXianParent, named by
 * its GUID, which getBoDaXianObj finds so that SetCurrentBoDaXianLength and cancelHandBoDaXian can
 * destroy the objects and their list entries together. setBoDaXianOpenDrawState switches the 3D
 * camera into or out of a top-down orthographic view and moves the room's furniture between
 * layers. A texture refresh first strips textures and cached assets from the room's products, then
 * a coroutine requests them again, one renderer per frame. The remaining methods collect product
 * and screenshot data, or sub-texture data, into DTOs and serialize them with LitJson for
 * CSencesController.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    // 所有3D对象
    public static List<GameObject> all3DWallParent = new List<GameObject>();//墙
    public static List<GameObject> all3DCeilingParent = new List<GameObject>();//天花顶
    public static List<GameObject> all3DFloorParent = new List<GameObject>();//地板
    /// <summary>
    /// Entries may be null; setBoDaXianOpenDrawState skips them and only changes layers and
    /// colliders of entries whose myType is 0 and whose product belongs to the clicked room.
    /// </summary>
    public static List<FurnitureInfo3D> FurnitureInfoList = new List<FurnitureInfo3D>();//模型

    /// <summary>
    /// 获取每个房间的点集
    /// </summary>
    public static List<List<RoomPointDto>> clockwisePoints = new List<List<RoomPointDto>>();
    public static List<RoomPointDto> roomPoints = new List<RoomPointDto>();//三维房间点集合
    public static bool isRoam = false;

    /// <summary>
    /// 墙是否生成贴图
    /// </summary>
    public static bool isShowHideWallSwitch = true;
    /// <summary>
    /// 隔墙是否生成贴图
    /// </summary>
    static bool isShowHideInterWall = false;

    #region 波打线 创建，返回，设置
    /// <summary>
    /// Replaces the last BoDaXian point with one placed length/10 from the second-to-last point
    /// along the last segment's angle, then rebuilds that segment through CreateBoDaXianDto. Needs
    /// at least two entries in boDaXianPointList, because the last and second-to-last entries are
    /// read before any check.
    /// </summary>
    public void SetCurrentBoDaXianLength(float length)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurrentBoDaXianLength start");
        Vector2 lastButtomP1 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 2].X,
            (float)boDaXianPointList[boDaXianPointList.Count - 2].Y);
        Vector2 lastButtomP2 = new Vector2((float)boDaXianPointList[boDaXianPointList.Count - 1].X,
            (float)boDaXianPointList[boDaXianPointList.Count - 1].Y);

        // Angle in degrees of the last segment, from lastButtomP1 to lastButtomP2, as returned by
        // anglefromLine; it drives both the branch choice below and the cos/sin offsets.
        float lastSegmentAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(lastButtomP1, lastButtomP2);//获得角度
        // In every branch Y becomes lastButtomP1.y minus distance times sin(angle). X is
        // lastButtomP1.x plus distance times cos(angle) only when the angle lies strictly between
        // 135 and 225 degrees and P2 is left of P1; otherwise it is minus. Example: length 500,
        // angle 180, P1 (0,0), P2 (-10,0) gives distance 50, X = 0 + 50 * -1 = -50 and Y about 0.
        float pointX = 0, pointY = 0;
        if (((lastSegmentAngle > 135 && lastSegmentAngle < 225) || (lastSegmentAngle > 315 && lastSegmentAngle < 45)))
        {
            if (lastButtomP2.x < lastButtomP1.x)
            {
                // The entered length is divided by 10 before use. For example, a length of 1000
                // moves the point 100 units along the segment direction from lastButtomP1.
                pointX = lastButtomP1.x + length / 10f * Mathf.Cos(lastSegmentAngle * Mathf.Deg2Rad);
            }
            else
            {
                pointX = lastButtomP1.x - length / 10f * Mathf.Cos(lastSegmentAngle * Mathf.Deg2Rad);
            }

            if (lastButtomP2.y > lastButtomP1.y)
            {
                pointY = lastButtomP1.y - length / 10f * Mathf.Sin(lastSegmentAngle * Mathf.Deg2Rad);
            }
            else
            {
                pointY = lastButtomP1.y - length / 10f * Mathf.Sin(lastSegmentAngle * Mathf.Deg2Rad);
            }
        }
        else
        {
            if (lastButtomP2.x > lastButtomP1.x)
            {
                pointX = lastButtomP1.x - length / 10f * Mathf.Cos(lastSegmentAngle * Mathf.Deg2Rad);
            }
            else
            {
                pointX = lastButtomP1.x - length / 10f * Mathf.Cos(lastSegmentAngle * Mathf.Deg2Rad);
            }

            if (lastButtomP2.y > lastButtomP1.y)
            {
                pointY = lastButtomP1.y - length / 10f * Mathf.Sin(lastSegmentAngle * Mathf.Deg2Rad);
            }
            else
            {
                pointY = lastButtomP1.y - length / 10f * Mathf.Sin(lastSegmentAngle * Mathf.Deg2Rad);
            }
        }
        // The 2D result becomes a ground-plane point, with the computed Y used as the Z
        // coordinate.
        Vector3 lastpoint = new Vector3(pointX, 0, pointY);
        // With no wall yet, the computed point is dropped and nothing changes. Otherwise the last
        // wall and the last point are removed from both the scene and the lists before the
        // replacement point is passed on.
        if (boDaXianWallList.Count > 0)
        {
            //删除最后画出的一面大面板
            GameObject lastWallObj = getBoDaXianObj(boDaXianWallList[boDaXianWallList.Count - 1].GUID);
            if (lastWallObj != null)
            {
                Destroy(lastWallObj);
            }
            boDaXianWallList.RemoveAt(boDaXianWallList.Count - 1);

            //删除最后画出来的三维点
            GameObject pointObj = getBoDaXianObj(boDaXianPointList[boDaXianPointList.Count - 1].temporaryGUID);
            if (pointObj != null)
            {
                Destroy(pointObj);
            }
            boDaXianPointList.RemoveAt(boDaXianPointList.Count - 1);

            // Rebuilds from the replacement point; the removed point is not reused.
            CreateBoDaXianDto(lastpoint, false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurrentBoDaXianLength end");
    }

    /// <summary>
    /// 设置波打线obj的mesh
    /// </summary>
    /// <param name="boDaXianGObj"></param>
    /// <param name="boLine"></param>
    public void setBoDaXianGObjMesh(GameObject boDaXianGObj, Vector2[] boLine)
    {
        // Builds a flat quad mesh for one BoDaXian strip from the four corners in boLine, which
        // must hold at least four points; any extra points are ignored. Components are added only
        // when missing, so calling this again on the same object replaces the mesh without
        // stacking filters, renderers or colliders.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBoDaXianGObjMesh start");
        List<Vector3> verticeArray = new List<Vector3>();
        // Corners are divided by ShareMethods.exceptNum and laid on the y = 0 plane, with the 2D y
        // going to Z.
        verticeArray.Add(new Vector3(boLine[0].x / ShareMethods.exceptNum, 0, boLine[0].y / ShareMethods.exceptNum));
        verticeArray.Add(new Vector3(boLine[1].x / ShareMethods.exceptNum, 0, boLine[1].y / ShareMethods.exceptNum));
        verticeArray.Add(new Vector3(boLine[2].x / ShareMethods.exceptNum, 0, boLine[2].y / ShareMethods.exceptNum));
        verticeArray.Add(new Vector3(boLine[3].x / ShareMethods.exceptNum, 0, boLine[3].y / ShareMethods.exceptNum));
        // The winding of the raw boLine decides the Y scale: +1 when JudgeClockwise returns true,
        // -1 otherwise, so the sign of the scale follows the order in which the corners are given.
        if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(boLine)))
        {
            boDaXianGObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            boDaXianGObj.transform.localScale = new Vector3(1, -1, 1);
        }
        Vector2[] uvs = new Vector2[verticeArray.Count];
        // Two triangles fanning from vertex 0 cover the quad: (0,1,2) and (0,2,3).
        int[] triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBoDaXianGObjMesh 1");
        // UVs map vertex 3 to the texture's bottom-left, 2 to bottom-right, 1 to top-right and 0
        // to top-left, so the whole texture spans the strip once.
        uvs[3] = new Vector2(0.0f, 0.0f);
        uvs[2] = new Vector2(1.0f, 0.0f);
        uvs[1] = new Vector2(1.0f, 1.0f);
        uvs[0] = new Vector2(0.0f, 1.0f);

        MeshFilter meshFilter = null;
        if (boDaXianGObj.GetComponent<MeshFilter>() == null)
        {
            meshFilter = boDaXianGObj.AddComponent<MeshFilter>();
        }
        else
        {
            meshFilter = boDaXianGObj.GetComponent<MeshFilter>();
        }
        if (boDaXianGObj.GetComponent<MeshRenderer>() == null)
        {
            MeshRenderer meshRenderer = boDaXianGObj.AddComponent<MeshRenderer>();
        }
        // A BoxCollider is removed and a MeshCollider added if absent, so the object ends up with
        // a MeshCollider rather than a box.
        if (boDaXianGObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(boDaXianGObj.GetComponent<BoxCollider>());
        }
        if (boDaXianGObj.GetComponent<MeshCollider>() == null)
        {
            boDaXianGObj.AddComponent<MeshCollider>();
        }

        // ShareMethods.DrawMesh assembles the mesh from the vertices, UVs and triangle indices;
        // the result replaces any mesh already on the filter.
        meshFilter.mesh = ShareMethods.DrawMesh(verticeArray.ToArray(), uvs, triangles);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBoDaXianGObjMesh end");
    }
    /// <summary>
    /// 获得name相同的波打线obj
    /// </summary>
    /// <param name="name">obj的name</param>
    /// <returns>波打线obj</returns>
    private GameObject getBoDaXianObj(string name)
    {
        // Linear search over the direct children of GlobalObject.boDaXianParent only. It returns
        // the first child whose name equals the given string exactly, or null when none does;
        // deeper descendants are not searched.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianObj");
        for (int k = 0; k < GlobalObject.boDaXianParent.transform.childCount; k++)
        {
            if (GlobalObject.boDaXianParent.transform.GetChild(k).name == name)
            {
                return GlobalObject.boDaXianParent.transform.GetChild(k).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 设置画波打线的开关状态
    /// </summary>
    /// <param name="isDraw">开启或关闭波打线</param>
    public void setBoDaXianOpenDrawState(bool isDraw)
    {
        // Enters (isDraw true) or leaves BoDaXian draw mode. The camera is always reset to yaw 0,
        // pitch 90 and a straight-down rotation. Only in draw mode does it become orthographic,
        // lock 2D/3D switching, disable its TBOrbit control and move above the room's centre.
        ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState start");
        GlobalObject.camera3D.GetComponent<Camera>().orthographic = (isDraw);
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
        GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 90;

        CSencesController.Instance.IsLock2Dand3D = isDraw;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(!isDraw);
        if (isDraw)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState 1");
            // The room is looked up by the clicked GUID, but when the program has exactly one
            // room, that room is used regardless.
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (ShareMethods.currentProgramData.RoomList.Count == 1)
            {
                room = ShareMethods.currentProgramData.RoomList[0];
            }
            // The centre is the mean of the room's point coordinates after dividing each by
            // exceptNum. For scaled corners (0,0), (4,0), (4,3), (0,3) it is (2, 1.5), and the
            // camera is placed 4 units above it.
            float selecetRoomCenterX = 0;
            float selecetRoomCenterZ = 0;
            foreach (string pointGUID in room.PointGUIDList)
            {
                RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGUID);
                if (point != null)
                {
                    selecetRoomCenterX += (float)point.x / ShareMethods.exceptNum;
                    selecetRoomCenterZ += (float)point.y / ShareMethods.exceptNum;
                }
            }
            selecetRoomCenterX /= room.PointGUIDList.Count;
            selecetRoomCenterZ /= room.PointGUIDList.Count;
            GlobalObject.camera3D.transform.position = new Vector3(selecetRoomCenterX, 4, selecetRoomCenterZ);
        }
        GlobalObject.camera3D.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
        ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState 2");
        // If a drawing had begun, the point and wall lists are emptied; the scene objects for
        // those entries are not destroyed here.
        if (isBeginDrawBoDaXian)
        {
            boDaXianWallList.Clear();
            boDaXianPointList.Clear();
        }
        foreach (FurnitureInfo3D item in FurnitureInfoList)
        {
            if (item == null)
                continue;
            if (item.myType == 0)
            {
                RoomProductDto productDto = item.GetMyProductDto();
                if (productDto != null)
                {
                    // Only undeleted products of the clicked room are changed; the match is that
                    // currentClickRoomGUID contains the product's RoomDtoGuid as a substring.
                    if (productDto.DeleteStatus == 0 && productDto.RoomDtoGuid != null &&
                        ShareMethods.currentClickRoomGUID.Contains(productDto.RoomDtoGuid))
                    {
                        // GetComponentsInChildren includes the furniture root itself, and each
                        // transform's own GetComponentInChildren call finds the first MeshCollider
                        // on it or below it, so colliders along the hierarchy are toggled
                        // together.
                        Transform[] trans = item.furniture.GetComponentsInChildren<Transform>();
                        foreach (var t in trans)
                        {
                            // Leaving draw mode re-enables colliders and restores layer 23 for
                            // mini-version products, or layer 0 otherwise. Entering draw mode
                            // disables colliders and puts every transform on layer 15.
                            if (!isDraw)
                            {
                                if (t.gameObject.GetComponentInChildren<MeshCollider>() != null)
                                {
                                    t.gameObject.GetComponentInChildren<MeshCollider>().enabled = true;
                                }
                                if (productDto.isMiniVersion == true)
                                {
                                    t.gameObject.layer = 23;
                                }
                                else
                                {
                                    t.gameObject.layer = 0;
                                }
                            }
                            else
                            {
                                if (t.gameObject.GetComponentInChildren<MeshCollider>() != null)
                                {
                                    t.gameObject.GetComponentInChildren<MeshCollider>().enabled = false;
                                }
                                t.gameObject.layer = 15;
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setBoDaXianOpenDrawState end");
    }
    /// <summary>
    /// 撤销绘制波打线
    /// </summary>
    public void cancelHandBoDaXian()
    {
        // Undo for the whole drawing: destroys every wall object and point object found by name,
        // then empties both lists.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("cancelHandBoDaXian start");
        foreach (BoDaXianWallDto boDaXianWallDto in boDaXianWallList)
        {
            GameObject boDaXianObj = getBoDaXianObj(boDaXianWallDto.GUID);
            if (boDaXianObj != null)
            {
                Destroy(boDaXianObj);
            }
        }
        foreach (BoDaXianPointDto boDaXianPointDto in boDaXianPointList)
        {
            GameObject boDaXianObj = getBoDaXianObj(boDaXianPointDto.temporaryGUID);
            if (boDaXianObj != null)
            {
                Destroy(boDaXianObj);
            }
        }
        boDaXianPointList.Clear();
        boDaXianWallList.Clear();
        // The flag is reset before leaving draw mode, so setBoDaXianOpenDrawState skips its
        // list-clearing branch; the lists are already empty at that point.
        isBeginDrawBoDaXian = false;

        setBoDaXianOpenDrawState(false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("cancelHandBoDaXian end");
    }
    #endregion

    /// <summary>
    /// e3d_图集 根据新配置的下载最低图素加载最低下载图素文件
    /// </summary>
    public void refreshTextureByCurTextureQuality()
    {
        // Reloads the textures of the clicked room's products after the texture quality setting
        // changes. In 3D it first strips current textures and cached assets, then frees unused
        // server resources, then starts refreshTextureLoadingFile. In 2D only the resource release
        // runs, and the loading indicator is turned off right away.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshTextureByCurTextureQuality begin");
        CUserInterface.fnSetLoading("1");
        List<string> proIDs = null;
        if (ShareMethods.is3D)
        {
            // 清楚当前保存的所有物件的图素数据
            removeCurAllGObjTex(out proIDs);
        }
        // With a known room, only that room's removable product IDs are released; with no room,
        // both arguments are null.
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        /// 释放从资源服务器返回回来没有使用的图素资源！    
        if (room != null)
        {
            ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(room), room);
        }
        else
        {
            ShareMethods.shareMethods.clearDontUsedProByIDs(null, null);
        }
        if (ShareMethods.is3D)
        {
            StartCoroutine(refreshTextureLoadingFile(proIDs));
        }
        else
        {
            CUserInterface.fnSetLoading("0");
        }
    }
    /// <summary>
    /// e3d_图集 重新刷新多方案模型中的图素根据配置的媒体控制下载对应的图素资源文件
    /// </summary>
    private IEnumerator refreshTextureLoadingFile(List<string> proIDs)
    {
        // Requests textures again for renderers under each product of the clicked room. A product
        // needs a 3D object, ProductModelTextures for its MakeupID, an XNT object carrying
        // FurnitureInfo3D, and at least one child. The renderers searched are the direct children
        // of that first child, skipping names that contain bed_point or xnt in any case.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshTextureLoadingFile start");
        // waitingSetTexGObjs is rebuilt from scratch, and each object is added just before its
        // download request is issued.
        waitingSetTexGObjs.Clear();
        foreach (RoomProductDto fur in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (fur == null || fur.DeleteStatus == 1)
            {
                continue;
            }
            // Unlike setBoDaXianOpenDrawState, the match here is that the product's RoomDtoGuid
            // contains currentClickRoomGUID.
            if (fur.RoomDtoGuid != null && fur.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
            {
                GameObject gObj = ShareMethods.GetProduct3DGObj(fur.gUID);
                if (gObj != null)
                {
                    ProductModelTextures textureData = CSencesController.Instance.fnGetProductModelTextures(fur.MakeupID);
                    GameObject xntGObj = CHouse3D_Drag.getXNT(gObj);
                    if (xntGObj != null && textureData != null && gObj.transform.childCount > 0)
                    {
                        FurnitureInfo3D furData = xntGObj.GetComponent<FurnitureInfo3D>();
                        GameObject subObj = gObj.transform.GetChild(0).gameObject;//模型二级物件
                        if (subObj != null && subObj.transform.childCount > 0)//该物件下的子物件（点位）
                        {
                            for (int k = 0; k < subObj.transform.childCount; k++)
                            {
                                if (subObj.transform.GetChild(k) != null)
                                {
                                    GameObject childobj = subObj.transform.GetChild(k).gameObject;
                                    if (childobj != null && !childobj.name.ToLower().Contains("bed_point") && !childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                                    {
                                        waitingSetTexGObjs.Add(childobj);
                                        // One end-of-frame wait per renderer spreads the requests
                                        // out: a room with 30 matching renderers takes at least 30
                                        // frames to finish the loop.
                                        yield return new WaitForEndOfFrame();
                                        // Passes the main, small and normal texture URLs with
                                        // their sizes, together with DownLoadMainTextureCallBacks,
                                        // the target object and the furniture's dtoParms.
                                        DownloadManage.downloadManage.downloadTestureAsset2(
                                            textureData.ImageU3DUrl,
                                            textureData.ImageU3DFileResourceSize,
                                            textureData.smallImageU3DUrl,
                                            textureData.smallImageU3DUrlResourceSize,
                                            textureData.NormalU3DUrl,
                                            textureData.NormalU3DFileSizeByte,
                                            DownLoadMainTextureCallBacks, childobj, furData.dtoParms);
                                        // Opaque tints (alpha at least 1) are reset to white;
                                        // materials with alpha below 1 keep their colour and
                                        // transparency.
                                        if (childobj != null && childobj.GetComponent<Renderer>() != null)
                                        {
                                            if (childobj.GetComponent<Renderer>().material.HasProperty("_Color"))
                                            {
                                                if (childobj.GetComponent<Renderer>().material.color.a >= 1)
                                                {
                                                    childobj.GetComponent<Renderer>().material.color = Color.white;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Set after the loop has issued every request.
        changeTextureQuality = true;//设置图素发生变化
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshTextureLoadingFile end");
    }
    /// <summary>
    /// e3d_图集 清除当前保存的所有物件的图素数据
    /// </summary>
    public void removeCurAllGObjTex(out List<string> proIDs)
    {
        // Removes main textures from the clicked room's products and drops cached texture assets
        // tied to those products. proIDs receives each distinct productID that had at least one
        // renderer with a _MainTex property cleared; it is an empty list, not null, when nothing
        // matched.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("removeCurAllGObjTex start");
        proIDs = new List<string>();
        foreach (RoomProductDto fur in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (fur == null || fur.DeleteStatus == 1)
            {
                continue;
            }
            if (fur.RoomDtoGuid != null && fur.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
            {
                GameObject gObj = ShareMethods.GetProduct3DGObj(fur.gUID);
                if (gObj != null && gObj.transform.childCount > 0 && gObj.transform.GetChild(0) != null)
                {

                    GameObject subObj = gObj.transform.GetChild(0).gameObject;
                    if (subObj.transform.childCount > 0)//该物件下的子物件（点位）
                    {
                        for (int k = 0; k < subObj.transform.childCount; k++)
                        {
                            // Only the direct children of the product object's first child are
                            // visited, the same level that refreshTextureLoadingFile later
                            // re-textures.
                            GameObject childobj = subObj.transform.GetChild(k).gameObject;
                            if (childobj.GetComponent<Renderer>() != null && childobj.GetComponent<Renderer>().material.HasProperty("_MainTex"))
                            {
                                childobj.GetComponent<Renderer>().material.mainTexture = null;
                                if (!proIDs.Contains(fur.productID))
                                {
                                    proIDs.Add(fur.productID);
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("removeCurAllGObjTex 1");
        // Cache cleanup runs only when _3DUsedPro has entries and at least one product was
        // stripped.
        if (ShareMethods.shareMethods._3DUsedPro != null && ShareMethods.shareMethods._3DUsedPro.Keys.Count > 0 && proIDs.Count > 0)
        {
            foreach (string key in ShareMethods.shareMethods._3DUsedPro.Keys)
            {
                if (proIDs.Contains(key))
                {
                    UsedProDto dto = ShareMethods.shareMethods._3DUsedPro[key];
                    if (dto.fileURLs != null && dto.fileURLs.Count > 0)
                    {
                        // Walking fileURLs backwards keeps the remaining indexes valid while
                        // entries are removed from it. A URL absent from textureAssetDic stays in
                        // fileURLs.
                        for (int i = dto.fileURLs.Count - 1; i >= 0; i--)
                        {
                            string url = dto.fileURLs[i];
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(url))
                            {
                                Texture2D tex = ShareMethods.shareMethods.textureAssetDic[url];
                                tex = null;
                                // Each cached URL is dropped from textureAssetDic, downloadedURL
                                // and the product's fileURLs together.
                                ShareMethods.shareMethods.textureAssetDic.Remove(url);
                                ShareMethods.downloadedURL.Remove(url);
                                dto.fileURLs.Remove(url);
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("removeCurAllGObjTex end");
    }

    /// <summary>
    /// 返回IOS打印信息
    /// </summary>
    public IEnumerator returnPrintData()
	{
        // Coroutine that builds the print package, made of grouped product lines with prices and a
        // full-screen PNG screenshot of the 2D view, then serializes it and passes the JSON to
        // CSencesController. If called in 3D, it switches to 2D for the capture and returns to 3D
        // for the same room afterwards.
        string roomGuid = null;
        bool isGo3d = false;
        // The clicked room is remembered here and written back just before Goto3DClickDown.
        if (ShareMethods.currentClickRoomGUID != string.Empty)
        {
            roomGuid = ShareMethods.currentClickRoomGUID;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnPrintData start");
		returnPrintData printData = new returnPrintData();
		printData.soulutionGUID = ShareMethods.currentProgramData.gUID;//方案guid

		List<PrintDataproductlist> PrintDataproductlist = new List<PrintDataproductlist>();
		// The first pass collects distinct product IDs and price IDs, so products and prices are
		// each fetched with a single call.
		List<string> ProIDs = new List<string>();//保存家具流水id
		List<string> priceIDs = new List<string>();//保存家具priceID
		foreach (RoomProductDto roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (roomProduct == null || roomProduct.DeleteStatus == 1)
				continue;
			if (!string.IsNullOrEmpty(roomProduct.productID) && !ProIDs.Contains(roomProduct.productID))
				ProIDs.Add(roomProduct.productID);
			if (!string.IsNullOrEmpty(roomProduct.productPriceID) && !priceIDs.Contains(roomProduct.productPriceID))
				priceIDs.Add(roomProduct.productPriceID);
		}
		List<Products> pros = new List<Products>();
		if (ProIDs.Count > 0)
			pros = CSencesController.Instance.fnGetProductsByProductIDs(ProIDs);

		Dictionary<int, float> proPricesDic = new Dictionary<int, float>();
		// Price IDs are joined with commas, for example "12,40", and the prices come back keyed by
		// integer price ID.
		if (priceIDs.Count > 0)
			CSencesController.Instance.fnGetProductPricesByPriceIDs(string.Join(",", priceIDs.ToArray()), out proPricesDic);

		foreach (RoomProductDto roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (roomProduct == null || roomProduct.DeleteStatus == 1)
				continue;
			// Lines are grouped by product ID, room GUID and price ID together: the same product
			// in two rooms, or at two prices, yields two lines, and a repeat only increments
			// count.
			bool isNoOne = true;
			foreach (PrintDataproductlist printItem in PrintDataproductlist)
			{
				if (printItem.ID == roomProduct.productID && printItem.RoomGUID == roomProduct.RoomDtoGuid && printItem.PriceID == roomProduct.productPriceID)
				{
					isNoOne = false;
					printItem.count++;
					break;
				}
			}
			if (isNoOne)
			{
				// A new line is created only if the fetched products contain this ID; otherwise
				// the room product is left out of the list.
				foreach (Products productInfo in pros)
				{
					if (productInfo.ID == roomProduct.productID)
					{
						PrintDataproductlist proPrint = new PrintDataproductlist();
						proPrint.ID = roomProduct.productID;
						proPrint.Name = productInfo.Name;
						proPrint.GuiGe = roomProduct.realSize;
						proPrint.imageurl = productInfo.SmallImageURL;
						proPrint.unit = productInfo.Unit;

						// Price is filled only for sellable products whose price ID parses as an
						// integer present in the fetched prices; otherwise price keeps its
						// default.
						if (productInfo.CanSell)
						{
							int priceID;
							if (int.TryParse(roomProduct.productPriceID, out priceID) && proPricesDic.ContainsKey(priceID))
								proPrint.price = proPricesDic[(priceID)];
						}
						proPrint.count = 1;
						proPrint.PriceID = roomProduct.productPriceID;
						proPrint.RoomGUID = roomProduct.RoomDtoGuid;
						RoomDto productRoom = ShareMethods.GetRoomDtoDataByGUID(roomProduct.RoomDtoGuid);
						if (productRoom != null)
						{
							// RoomName takes the room's romeTypeCode and stays unset when the room
							// GUID does not resolve.
							proPrint.RoomName = productRoom.romeTypeCode;
						}
						PrintDataproductlist.Add(proPrint);
					}
				}
			}
		}
		printData.ProductList = PrintDataproductlist;
        if (ShareMethods.is3D)
        {
            // The capture always happens in the 2D view; isGo3d remembers to switch back
            // afterwards.
            Back2D(true);
            isGo3d = true;
        }
        yield return new WaitForEndOfFrame();
        // The roam camera is disabled, and the mini-map is hidden and moved to y 100000, so
        // neither appears in the screenshot; the end-of-frame waits let the screen render without
        // them.
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;
        GlobalObject.littleMapTextureObj.SetActive(false);
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x,
            100000, GlobalObject.littleMapTextureObj.transform.localPosition.z);
        yield return new WaitForEndOfFrame();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage begin 11111");
        Texture2D cutImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 1  ");
        // ReadPixels copies the full screen from the current render target once the frame has been
        // drawn, which is why it follows a WaitForEndOfFrame.
        yield return new WaitForEndOfFrame();
        cutImage.ReadPixels(rect, 0, 0, false);
        cutImage.Apply();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 2  ");
        // Yielding the texture itself, an object Unity does not treat specially, only waits one
        // more frame.
        yield return cutImage;
        string randomName = System.Guid.NewGuid().ToString();
        cutImage.name = randomName;
        string path = ShareMethods.ReturnChoosePath(randomName + ".png", ShareMethods.currentProgramData.id.ToString());
        string url = path.Replace("/Furnitures/", "/FangAnBrowse/");
        byte[] bts = cutImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://",string.Empty), bts, bts.Length);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 3  ");
        // Polls every 0.1 s until the file exists, giving up once outTimer, reduced by
        // Time.deltaTime on each pass, reaches zero.
        float outTimer = 5f;
        while (!File.Exists(url.Replace("file://", string.Empty)) && outTimer > 0)
        {
            yield return new WaitForSeconds(0.1f);
            outTimer -= Time.deltaTime;
        }
        bts = null;
        CSencesController.Instance.fnCreateSmallImgByLocalPath(url.Replace("file://", string.Empty));
        printData.ImageUrl = url;
        // SmallImageUrl appends _s to the GUID file name, so <guid>.png becomes <guid>_s.png.
        printData.SmallImageUrl = url.Replace(randomName + ".png", randomName + "_s.png");
        printData.GUID = randomName;
        // The mini-map is shown again at y 325.
        GlobalObject.littleMapTextureObj.SetActive(true);
        GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3(GlobalObject.littleMapTextureObj.transform.localPosition.x,
            325, GlobalObject.littleMapTextureObj.transform.localPosition.z);
        if (isGo3d)
        {
            // Restores the remembered room before re-entering 3D, then allows one frame for the
            // switch.
            ShareMethods.currentClickRoomGUID = roomGuid;
            DrawRoomScript.drawRoomScript.Goto3DClickDown();
            yield return new WaitForEndOfFrame();
        }
        string jsonvalue = JsonMapper.ToJson(printData);
        CSencesController.Instance.fnreturnPrintDataTo3DToIOS(jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("returnPrintData end json =" + jsonvalue);
	}

    /// <summary>
    /// e3d_家具 调用IOS归灶逻辑（2次点击进入归灶）
    /// </summary>
    public void TwoClickGuiZaoNiShangPin(RoomProductDto product)
    {
        // Sends a two-click GuiZaoNi product request; unless cloud rendering or ceiling drawing is
        // active, UI "3" is closed first. realSize must split on '_' into at least three parts
        // (length, width, height), for example "1200_600_750". productPriceID, MakeupID and
        // ModelID must be integer strings, because int.Parse throws otherwise.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiShangPin start");
        if (!cloudRenderStatus)
        {
            if (!DrawCeilingPartition.current.isDrawCeilingState) 
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ChangeType changeType = new ChangeType();
        changeType.methodType = string.Empty;//TwoClickGuiZaoNiShangPin3D.methodType
        string[] sizeStr = product.realSize.Split('_');
        changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[0]);
        changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[1]);
        changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[2]);
        // margin is marginFloor times 10, so 8 becomes 80.
        changeType.paramsAry.margin = product.marginFloor * 10;//TwoClickGuiZaoNiShangPin3D.margin
        changeType.paramsAry.productID = product.productID;//TwoClickGuiZaoNiShangPin3D.productID
        changeType.paramsAry.PriceID = int.Parse(product.productPriceID);//TwoClickGuiZaoNiShangPin3D.PriceID
        changeType.paramsAry.isCanEdit = true;//TwoClickGuiZaoNiShangPin3D.TwoClickGuiZaoNiShangPin3D.isCanEdit

        string makeupId = product.MakeupID;//_makeupValue
        string modelId = product.ModelID;//_modelValue
        changeType.paramsAry.MakeupID = int.Parse(makeupId);//TwoClickGuiZaoNiShangPin3D.MakeupID
        changeType.paramsAry.ModelID = int.Parse(modelId);//TwoClickGuiZaoNiShangPin3D.ModelID

        string jsonString = JsonMapper.ToJson(changeType);
        CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D(jsonString);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiShangPin end json =" + jsonString);
    }

    /// <summary>
    /// e3d_家具 调用IOS归灶逻辑（2次点击进入归灶）
    /// </summary>
    public void TwoClickGuiZaoNiSuCai(RoomProductDto product)
    {
        // Same request as TwoClickGuiZaoNiShangPin, without isCanEdit but with the colour, sent to
        // fnUserChickEventGuiZaoNiSuCai3D; the same realSize and integer-ID preconditions apply.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiSuCai start");
        if (!cloudRenderStatus)
        {
            if (!DrawCeilingPartition.current.isDrawCeilingState)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ChangeType changeType = new ChangeType();
        changeType.methodType = string.Empty;//TwoClickGuiZaoNiShangPin3D.methodType
        string[] sizeStr = product.realSize.Split('_');
        changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[0]);
        changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[1]);
        changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeStr[2]);
        changeType.paramsAry.margin = product.marginFloor * 10;//TwoClickGuiZaoNiShangPin3D.margin
        changeType.paramsAry.productID = product.productID;//TwoClickGuiZaoNiShangPin3D.productID
        changeType.paramsAry.PriceID = int.Parse(product.productPriceID);//TwoClickGuiZaoNiShangPin3D.PriceID

        string makeupId = product.MakeupID;//_makeupValue
        string modelId = product.ModelID;//_modelValue
        changeType.paramsAry.MakeupID = int.Parse(makeupId);//TwoClickGuiZaoNiShangPin3D.MakeupID
        changeType.paramsAry.ModelID = int.Parse(modelId);//TwoClickGuiZaoNiShangPin3D.ModelID

        // The colour is read from the product stored under this GUID rather than from the
        // argument, so the lookup must find it.
        RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(product.gUID);
        changeType.paramsAry.color = roomPro.guiZaoNiSuCaiColor;
        string jsonString = JsonMapper.ToJson(changeType);

        CSencesController.Instance.fnUserChickEventGuiZaoNiSuCai3D(jsonString);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickGuiZaoNiSuCai end json =" + jsonString);
    }

    /// <summary>
    /// 设置云渲染结果-图素信息
    /// </summary>
    /// <param name="cloudRender"></param>
    /// <param name="_room"></param>
	private void SetCloudRenderResultSubTex(CloudRenderResult cloudRender, RoomDto _room)
    {
        // Appends a CloudRenderSubTexDto to cloudRender.subTexDtos, creating the list if null, for
        // each program sub-texture that is non-null, not deleted and not named with _xnt in any
        // case. Category 22270 sub-textures must also have a GuiZaoNiTuAnImageURL. Entries already
        // in the list are kept.
        if (cloudRender.subTexDtos == null)
        {
            cloudRender.subTexDtos = new List<CloudRenderSubTexDto>();
        }
        foreach (var subTex in ShareMethods.currentProgramData.roomProSubTexs)
        {
            if (subTex == null)
            {
                continue;
            }
            if (subTex.DeleteStatus == 1)
            {
                continue;
            }
            if (subTex.subName.ToLower().Contains("_xnt"))
            {
                continue;
            }
            if (subTex.categoryID == 22270 && String.IsNullOrEmpty(subTex.GuiZaoNiTuAnImageURL))//对归灶材质需要上传归灶贴图
            {
                continue;
            }
            CloudRenderSubTexDto subTexDto = new CloudRenderSubTexDto();
            subTexDto.gUID = subTex.gUID;
            subTexDto.subName = subTex.subName;
            subTexDto.roomProductGUID = subTex.roomProductGUID;
            subTexDto.myLayer = subTex.myLayer;
            subTexDto.productID = subTex.productID;
            subTexDto.categoryID = subTex.categoryID;
            subTexDto.originalSize = subTex.originalSize;
            subTexDto.realSize = subTex.realSize;
            subTexDto.ModelID = subTex.ModelID;
            subTexDto.MakeupID = subTex.MakeupID;
            subTexDto.TexTilingX = subTex.TexTilingX;
            subTexDto.TexTilingY = subTex.TexTilingY;
            if (subTex.categoryID == 22270)//trick: 如果是归灶材质，需要根据Tiling转换Offset值
            {
                // For category 22270 the offset is converted as 1/(2·tiling) − 0.5 −
                // offset/tiling: tiling 2 and offset 0.1 give 0.25 − 0.5 − 0.05 = −0.3, and tiling
                // 1 with offset 0 gives 0.
                subTexDto.TexOffsetX = 1.0 / subTex.TexTilingX / 2.0 - 0.5 + 1.0 / subTex.TexTilingX * (-subTex.TexOffsetX);
                subTexDto.TexOffsetY = 1.0 / subTex.TexTilingY / 2.0 - 0.5 + 1.0 / subTex.TexTilingY * (-subTex.TexOffsetY);
            }
            else
            {
                subTexDto.TexOffsetX = subTex.TexOffsetX;
                subTexDto.TexOffsetY = subTex.TexOffsetY;
            }
            subTexDto.ChangeColorGUID = subTex.ChangeColorGUID;
            subTexDto.isPuMan = subTex.isPuMan;
            if (subTex.categoryID == 22270)//归灶材质
            {
                // The category 22270 type comes from the price option detail for the MakeupID.
                // Text containing 平 gives 0, 凹 gives 1 and 凸 gives 2, checked in that order so the
                // first match wins. Anything else, including no detail at all, gives 0.
                string guiZaoNiType = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByTextureID(subTex.MakeupID);
                if (guiZaoNiType == null)
                {
                    subTexDto.GuiZaoNiSuCaiType = 0;
                }
                else
                {
                    if (guiZaoNiType.Contains("平"))
                        subTexDto.GuiZaoNiSuCaiType = 0;
                    else if (guiZaoNiType.Contains("凹"))
                        subTexDto.GuiZaoNiSuCaiType = 1;
                    else if (guiZaoNiType.Contains("凸"))
                        subTexDto.GuiZaoNiSuCaiType = 2;
                    else
                        subTexDto.GuiZaoNiSuCaiType = 0;
                }
            }
            cloudRender.subTexDtos.Add(subTexDto);
        }
    }
}
