/*
 * Builds scene objects from BoDaXian data: corner pieces where consecutive walls turn, and a
 * filled area mesh under either a 3D parent (XZ plane) or a 2D parent (XY plane). Both area
 * builders find or create a child named after the BoDaXianDto GUID and triangulate its outline
 * through RefreshBoDaXianFenQu. They then apply a floor texture or colour, and copy a live custom
 * image of the room onto the area. Corner rotation comes from snapping wall angles to multiples of
 * 90 through getCurrentCornerAngle and betweenTwoNumbersValue. RefulshBoDaXianLayer gives a room's
 * BoDaXian objects and floor products stepped heights, and two lookup helpers resolve wall and
 * point DTOs by GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// 下载资源
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    //创建波打线转角
    public void createBoDaXianPointObj(BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianPointObj");
        // Corners are only built for a live BoDaXian (DeleteStatus normal) whose corner texture
        // URL is longer than five characters; otherwise the method returns without creating,
        // showing or hiding any corner object.
        if (boDaXianDto != null && boDaXianDto.DeleteStatus == (int)ProduceDeleteStatusEmun.正常 && boDaXianDto.BoDaXianTex.AroundCornerURL != null &&
             boDaXianDto.BoDaXianTex.AroundCornerURL != String.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
        {
            BoDaXianWallDto beforeWallDto = null;
            BoDaXianWallDto currentWallDto = null;
            for (int i = 0; i < boDaXianDto.BoDaXianWalls.Count; i++)
            {
                currentWallDto = boDaXianDto.BoDaXianWalls[i];
                // Walls are treated as a closed ring, so the wall before index 0 is the last wall;
                // with walls A, B, C the pairs checked are (A,C), (B,A) and (C,B).
                if (i == 0)
                {
                    beforeWallDto = boDaXianDto.BoDaXianWalls[boDaXianDto.BoDaXianWalls.Count - 1];
                }
                else
                {
                    beforeWallDto = boDaXianDto.BoDaXianWalls[i - 1];
                }
                // Each corner belongs to the begin point of the current wall, where it meets the
                // previous wall; a wall whose begin point is not found among BoDaXianPoints is
                // skipped entirely.
                BoDaXianPointDto boDaXianPointDto = downloadAndCreateAssect.getBoDaXianPointDto(currentWallDto.BeginPointGUID, boDaXianDto);
                if (boDaXianPointDto != null)
                {
                    BoDaXianPointDto currEndtPointDto = downloadAndCreateAssect.getBoDaXianPointDto(currentWallDto.EndPointGUID, boDaXianDto);
                    // The current wall's direction runs from its begin point to its end point, in
                    // degrees, matching the ±90 and ±270 windows tested below.
                    float currWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)boDaXianPointDto.X, (float)boDaXianPointDto.Y),
                                                                                                 new Vector2((float)currEndtPointDto.X, (float)currEndtPointDto.Y));//算出来的线的角度
                    BoDaXianPointDto beforeBeginPointDto = downloadAndCreateAssect.getBoDaXianPointDto(beforeWallDto.BeginPointGUID, boDaXianDto);
                    BoDaXianPointDto beforeEndPointDto = downloadAndCreateAssect.getBoDaXianPointDto(beforeWallDto.EndPointGUID, boDaXianDto);
                    float beforeWallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)beforeBeginPointDto.X, (float)beforeBeginPointDto.Y),
                                                                                                   new Vector2((float)beforeEndPointDto.X, (float)beforeEndPointDto.Y));//计算出来的线的角度
                    // Absolute values drop the sign of each direction: current 90 with previous 0
                    // gives 90, current 180 with previous -90 gives 90, and two collinear walls
                    // give 0, which is not a corner.
                    float compareAngle = Mathf.Abs(currWallAngle) - Mathf.Abs(beforeWallAngle); //差值90度,或者270度,或者-90度.或者-270度是转角. 
                    // Each window is open and one degree wide on either side, so 89.5 counts as a
                    // turn while exactly 89 or 91 does not.
                    if (betweenTwoNumbers(compareAngle, 89, 91) || betweenTwoNumbers(compareAngle, -91, -89) || 
                        betweenTwoNumbers(compareAngle, 269, 271) || betweenTwoNumbers(compareAngle, -271, -269))
                    {
                        // The corner object is named after the point GUID, so at most one is
                        // created per point; later calls only reactivate the existing one.
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianPointDto.GUID) == null)
                        {
                            // The new corner takes its height from the current wall's object under
                            // the same parent, raised by 0.0002 so it sits just above that wall.
                            GameObject currWallObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, currentWallDto.GUID);//当前墙体
                            GameObject bodxObj = null;
                            bodxObj = GameObject.Instantiate(GlobalObject.boDaXianZhuanJiao);
                            bodxObj.transform.parent = GlobalObject.boDaXianParent.transform;
                            bodxObj.name = boDaXianPointDto.GUID;
                            // Point coordinates are divided by ShareMethods.exceptNum to convert
                            // data units into scene units, and data Y becomes scene Z because the
                            // piece lies on the floor plane.
                            bodxObj.transform.localPosition = new Vector3((float)boDaXianPointDto.X / ShareMethods.exceptNum, currWallObj.transform.localPosition.y + 0.0002f, (float)boDaXianPointDto.Y / ShareMethods.exceptNum);
                            // A uniform scale comes from the BoDaXian width: Width divided by
                            // exceptNum, then by furnitureScale, applied to all three axes.
                            float bodxScale = (float)((float)boDaXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale);
                            bodxObj.transform.localScale = new Vector3(bodxScale, bodxScale, bodxScale);
                            // The rotation about the vertical axis comes from the snapped angle
                            // pair; for example, current 90 with previous 0 gives 90 degrees.
                            float newWallAngle = getCurrentCornerAngle(currWallAngle, beforeWallAngle);
                            bodxObj.transform.localEulerAngles = new Vector3(bodxObj.transform.localEulerAngles.x, newWallAngle, bodxObj.transform.localEulerAngles.z);
                            // A new material for each corner keeps the downloaded texture on this
                            // object alone.
                            bodxObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
                          
                            FurnitureInfo3D furnitureInfo3D = bodxObj.AddComponent<FurnitureInfo3D>();
                            furnitureInfo3D.boDaXianDto = boDaXianDto;
                            bodxObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);//剪裁完成调整成原来的图片大小

                            List<Vector2> cornerVecList = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((float)boDaXianDto.Width / 10, (float)boDaXianDto.Width / 10, new Vector2((float)boDaXianPointDto.X, (float)boDaXianPointDto.Y), 0);
                            List<Vector2> cornerNewVecList = new List<Vector2>();
                            for (int j = 0; j < cornerVecList.Count; j++)
                            {
                                Vector2 newCornet = new Vector2(cornerVecList[j].x / ShareMethods.exceptNum, cornerVecList[j].y / ShareMethods.exceptNum);
                                cornerNewVecList.Add(newCornet);
                            }
                            if (boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != String.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
                            {
                                // The corner is registered against the texture URL, and then the
                                // download is requested with DownLoadWallTextureCallBacks and this
                                // corner object passed along.
                                addDownloadWallTextureGobj(boDaXianDto.BoDaXianTex.AroundCornerURL, bodxObj);
                                DownloadManage.downloadManage.downloadTestureAsset2(boDaXianDto.BoDaXianTex.AroundCornerURL, boDaXianDto.BoDaXianTex.AroundCornerResourceSize, null, 0, null, 0, DownLoadWallTextureCallBacks, bodxObj, boDaXianProductDto);
                            }
                        }
                        else
                        {
                            GameObject pointObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianPointDto.GUID);
                            // A corner hidden on an earlier pass, when the walls met in a straight
                            // line, is shown again now that they form a turn.
                            if (!pointObj.activeSelf)
                            {
                                pointObj.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        // When the two walls no longer form a turn, a corner left at this point by
                        // an earlier call is hidden rather than destroyed, so it can be
                        // reactivated later.
                        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianPointDto.GUID) != null)
                        {
                            GameObject currWallObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianPointDto.GUID);
                            if (currWallObj.activeSelf)
                            {
                                currWallObj.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    //获取当前角的角度
    float getCurrentCornerAngle(float currWallAngle, float lastWallAngle)
    {
        // Maps a pair of wall directions to the Y rotation of a corner piece. Both angles are
        // first snapped to 0, 90, 180 or 270. Eight ordered pairs give 90, -180, 0 or -90; any
        // other pair, including two equal directions, falls through to 0. Example: current 180.4
        // and previous -90.2 snap to 180 and 270, which gives 90.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getCurrentCornerAngle start");
        float newAngle = 0;
        currWallAngle = betweenTwoNumbersValue(currWallAngle);
        lastWallAngle = betweenTwoNumbersValue(lastWallAngle);
        if ( (currWallAngle == 180 && lastWallAngle == 270) ||  (currWallAngle == 90 && lastWallAngle == 0) ){//墙体角
            newAngle = 90;
        }
        else if ((currWallAngle==90&&lastWallAngle==180) ||(currWallAngle == 0 && lastWallAngle == 270) )
        {
            newAngle = -180;
        }
        else if ((currWallAngle == 180 && lastWallAngle == 90) ||(currWallAngle == 270 && lastWallAngle == 0))
        {
            newAngle = 0;
        }
        else if ((currWallAngle == 0 && lastWallAngle == 90)||(currWallAngle == 270 && lastWallAngle == 180))
        {
            newAngle = -90;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getCurrentCornerAngle end");
        return newAngle;
    }

    //获取阀值
    float betweenTwoNumbersValue(float valueAngle)
    {
        // Snaps an angle in degrees to 90, 180, 270 or 0. Values within one degree (exclusive) of
        // 90 or -270 give 90; of -90 or 270 give 270; of 180 or -180 give 180. Anything else, such
        // as 45 or exactly 91, gives 0. Example: -89.7 gives 270.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("betweenTwoNumbersValue start");
        float value = 0;
        if (betweenTwoNumbers(valueAngle, 89, 91) || betweenTwoNumbers(valueAngle, -271, -269))
        {
            value = 90;
        }
        else if (betweenTwoNumbers(valueAngle, -91, -89) || betweenTwoNumbers(valueAngle, 269, 271))
        {
            value = 270;
        }
        else if (betweenTwoNumbers(valueAngle, 179, 181) || betweenTwoNumbers(valueAngle, -181, -179))
        {
            value = 180;
        }
        else
        {
            value = 0;
        }
        return value;
    }

    /// <summary>
    /// Returns true only when value lies strictly between minNum and maxNum; both bounds are
    /// excluded, so betweenTwoNumbers(89, 89, 91) is false.
    /// </summary>
    bool betweenTwoNumbers(float value, float minNum, float maxNum)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("betweenTwoNumbers");
        if (value > minNum && value < maxNum)
        {
            return true;
        }
        return false;
    }


    //刷新边角OBJ MESH
    public void RefreshCornerMesh(GameObject fenquObj, List<Vector2> cornerPoints)
    {
        // Rebuilds the mesh of fenquObj in place from an outline laid on the XZ plane at y 0.
        // Fewer than three points cannot form a triangle, so in that case the mesh is left
        // unchanged. UVs equal each vertex's scene X and Z, so the texture repeats once per scene
        // unit.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshCornerMesh");
        if (fenquObj == null)
        {
            return;
        }
        if (cornerPoints.Count < 3)
            return; // Avoid problems 
        // Reading MeshFilter.mesh gives this object its own mesh instance, so the edits below do
        // not change a shared mesh.
        var mf = (MeshFilter)fenquObj.GetComponent(typeof(MeshFilter));
        var mesh = mf.mesh;

        // Triangles are cleared before the vertices are replaced, because Unity rejects a vertex
        // array smaller than the indices that the current triangles still refer to.
        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];

        Vector2[] vertices2D = new Vector2[cornerPoints.Count];

        // Use the triangulator to get indices for creating triangles 
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 newVector = cornerPoints[i];
            vertices2D[i] = new Vector2(newVector.x, newVector.y);
        }
        // TriangulatePolygon returns index triples into vertices2D; vertex order is kept, so the
        // same indices stay valid for the Vector3 array built next.
        int[] indices = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(vertices2D);

        // Create the Vector3 vertices 
        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices2D.Length; i++)
        {
            Vector2 newVector = vertices2D[i];
            // Outline Y becomes scene Z so that the mesh lies flat on the floor.
            vertices[i] = new Vector3((newVector.x), 0, (newVector.y));
        }

        mesh.vertices = vertices;
        mesh.triangles = indices;
        float minX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        float maxX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;
        foreach (Vector2 po in cornerPoints)
        {
            if (po.x < minX)
            {
                minX = po.x;
            }
            if (po.y > maxY)
            {
                maxY = po.y;
            }
            if (po.x > maxX)
            {
                maxX = po.x;
            }
            if (po.y < minY)
            {
                minY = po.y;
            }
        }
        Vector2[] newUVs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            // Each UV equals the vertex position: a vertex at (2.5, 0, 4) gets UV (2.5, 4).
            newUVs[i] = new Vector2(vertices[i].x, vertices[i].z);
        }
        mesh.uv = newUVs;
        // Bounds and normals are recalculated after the new vertices and triangles are set, so
        // culling and lighting follow the new shape.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }
    /// <summary>
    /// Coroutine that builds or refreshes the flat area of one BoDaXian under the 2D parent,
    /// textures it, then places custom images. It waits for the floor loading coroutine to finish
    /// before setting the UV scale, so the scale is applied after the product is loaded.
    /// </summary>
    public IEnumerator createBoDaXianFenQuObj2D(BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianFenQuObj2D start");
        GameObject fenquObj = null;
        // An existing child named after the BoDaXian GUID is reused. A new one is set up once with
        // its tag, layer 20, mesh components, a FurnitureInfo3D that RefreshBoDaXianFenQu reads
        // back, and z -5 under the 2D parent.
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID) != null)
        {
            fenquObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID);
        }
        else
        {
            fenquObj = new GameObject();
            fenquObj.name = boDaXianDto.GUID;
            fenquObj.tag = "boDaXianFenQu";
            fenquObj.transform.parent = GlobalObject.BoDaXianParent_2D.transform;
            fenquObj.layer = 20;
            fenquObj.AddComponent<MeshFilter>();
            fenquObj.AddComponent<MeshRenderer>();
            fenquObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            FurnitureInfo3D furnitureInfo3D = fenquObj.AddComponent<FurnitureInfo3D>();
            furnitureInfo3D.boDaXianDto = boDaXianDto;
            fenquObj.transform.localPosition = new Vector3(0, 0, -5f);
            fenquObj.transform.localScale = new Vector3(1, 1, 1);
        }
        // The outline is built with the false flag, and the mesh is laid on the XY plane because
        // is3D is false.
        List<Vector2> pointList = getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, false);
        RefreshBoDaXianFenQu(fenquObj, pointList, true, false);
        // Every MeshCollider is removed, including any that RefreshBoDaXianFenQu re-added, because
        // Destroy only takes effect at the end of the frame; the 2D area keeps no collider.
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] colliders = fenquObj.GetComponents<MeshCollider>();
            foreach (MeshCollider each in colliders)
                GameObject.Destroy(each);
        }
        // Reading Renderer.material afterwards returns this object's own copy of defWallMat, so a
        // colour set below changes only this area.
        fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;//设置波打线的粉属材质.默认波打线是粉属材质
        // Both branches reset the UV scale to the default; a "default" URL stops there, while any
        // other value goes on to a product texture or a colour.
        if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL == "default")
        {//洞洞板材重置floor的属性
            ShareMethods.Refresh2DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
        }
        else
        {
            ShareMethods.Refresh2DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
            if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL != null && boDaXianDto.FloorTex.ProductTexURL != String.Empty && boDaXianDto.FloorTex.ProductTexURL.Length > 0)
            {
                // The product is looked up by ID, and its download URL is written back into
                // FloorTex.ProductTexURL before the loading coroutine runs.
                Products cFloorDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                if (cFloorDto != null)
                {
                    boDaXianDto.FloorTex.ProductTexURL = cFloorDto.FloorTexturedownloadURL;
                    // The yield makes the UV settings below wait until
                    // CreateFloorLoadingBoxInBoDaXianFenQu has finished.
                    yield return StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(cFloorDto, boDaXianDto, fenquObj));
                    if (cFloorDto.proSort == ProduceSortList.defaultDiBanID)
                    {
                        ShareMethods.Refresh2DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale);
                    }
                    else if (cFloorDto.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(cFloorDto.ID)> ShareMethods.newDizhuanID)
                    {
                        // Tile products with a numeric ID above newDizhuanID take their UV scale
                        // from TexSize, two numbers joined by '_': "600_300" gives 600 and 300.
                        // int.Parse throws if the product ID is not numeric text, which ends the
                        // coroutine.
                        string[] texSizeArr = boDaXianDto.FloorTex.TexSize.Split(new Char[] { '_' });
                        ShareMethods.Refresh2DFloorMesh(fenquObj, (float)Convert.ToDouble(texSizeArr[0]), (float)Convert.ToDouble(texSizeArr[1]));
                    }
                }
            }
            else if (boDaXianDto.BoDaXianTex.TexColor != null && boDaXianDto.BoDaXianTex.TexColor != String.Empty)
            {
                // With no floor texture URL, TexColor is read as red_green_blue floats; for
                // example, "1_0.5_0" gives Color(1, 0.5, 0), and fewer than three parts throws.
                string[] colorArr = boDaXianDto.BoDaXianTex.TexColor.Split(new Char[] { '_' });
                fenquObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorArr[0]), float.Parse(colorArr[1]), float.Parse(colorArr[2]));
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianFenQuObj2D 1");
        HouseUsedCustomImage _newCustomImage = null;//自定义铺贴
        // Looks for live custom images (State other than 1) whose WallGUID contains the room GUID;
        // when several match, the last one in the list is the one cloned.
        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage.State == 1)
            {
                continue;
            }
            if (customImage.WallGUID.Contains(boDaXianDto.RoomGUID))
            {
                _newCustomImage = customImage.Clone();//复制添加到 
            }
        }
        // The copy is only made when this is not a whole new program and the area has no live
        // image yet. It gets a fresh GUID and this area's name as its WallGUID, so it belongs to
        // the area rather than to the room.
        if (_newCustomImage != null && !isNewAndProgram && !ShareMethods.currentProgramData.HouseUsedCustomImage.Exists(c => c.State != 1 && c.WallGUID == fenquObj.name))
        {
            // The fresh GUID makes the copy a separate record. ModificationCustomImageData then
            // receives its size and one flag for its display type.
            _newCustomImage.gUID = Guid.NewGuid().ToString();
            _newCustomImage.WallGUID = fenquObj.name;
            _newCustomImage.BelongCategory = "bodaxianfenqu";
            ShareMethods.currentProgramData.HouseUsedCustomImage.Add(_newCustomImage);
            StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_newCustomImage, true));
            Params param = new Params();
            param.width = _newCustomImage.Width;
            param.height = _newCustomImage.Height;
            // Only the flag matching ShowType is set to 1; the other two keep their default
            // values.
            if (_newCustomImage.ShowType == CustomImageType.JuZhong)
            {
                param.isJuZhong = 1;
            }
            if (_newCustomImage.ShowType == CustomImageType.PingPu)
            {
                param.isPingPu = 1;
            }
            if (_newCustomImage.ShowType == CustomImageType.ZhengPu)
            {
                param.isZhengPu = 1;
            }
            CHouse3D.cHouse3D.ModificationCustomImageData(param, fenquObj);
        }
        // Draws every other live custom image already attached to this area; the new copy is
        // skipped because it was drawn when it was added.
        foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (customImage.State == 1)
            {
                continue;
            }
            if (customImage.WallGUID == fenquObj.name && customImage != _newCustomImage)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianFenQuObj2D end");
    }
    //创建波打线分区obj
    public IEnumerator createBoDaXianFenQuObj(BoDaXianDto boDaXianDto)
    {
        // Coroutine that creates the 3D area of one BoDaXian under the 3D parent. It acts only
        // when no child with that GUID exists there yet, so a repeat call for the same GUID does
        // nothing. In order, the area gets an XZ-plane mesh, one collider, a floor texture or
        // colour, and then custom images.
        ShareMethods.shareMethods.AddLogStrMessage("createBoDaXianFenQuObj");
        GameObject fenquObj = null;
        if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID) == null)
        {
            if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID) != null)
            {
                fenquObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID);
            }
            else
            {
                fenquObj = new GameObject();
                fenquObj.name = boDaXianDto.GUID;
                fenquObj.tag = "boDaXianFenQu";
                fenquObj.transform.parent = GlobalObject.boDaXianParent.transform;
                fenquObj.AddComponent<MeshFilter>();
                fenquObj.AddComponent<MeshRenderer>();
                fenquObj.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
                FurnitureInfo3D furnitureInfo3D = fenquObj.AddComponent<FurnitureInfo3D>();
                furnitureInfo3D.boDaXianDto = boDaXianDto;
            }
            // With is3D true, the mesh lies on the XZ plane and outline Y maps to scene Z.
            List<Vector2> pointList = getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, true);
            RefreshBoDaXianFenQu(fenquObj, pointList, true, true);
            // Every MeshCollider is removed and exactly one is then added, so the object ends with
            // a single collider built from the fresh mesh.
            if (fenquObj.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] colliders = fenquObj.GetComponents<MeshCollider>();
                foreach (MeshCollider each in colliders)
                    GameObject.Destroy(each);
            }
            MeshCollider fenquObjCollider = fenquObj.AddComponent<MeshCollider>();
            // A collider's transform is its object's own transform, so these lines raise the whole
            // area 0.001 above its parent's origin and reset its scale.
            fenquObjCollider.transform.localPosition = new Vector3(0, 0.001f, 0);
            fenquObjCollider.transform.localScale = new Vector3(1, 1, 1);
            fenquObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL == "default")
            {//洞洞板材重置floor的属性
                ShareMethods.Refresh3DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
            }
            else
            {
                ShareMethods.Refresh3DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);

                if (boDaXianDto.FloorTex != null && boDaXianDto.FloorTex.ProductTexURL != null && boDaXianDto.FloorTex.ProductTexURL != String.Empty && boDaXianDto.FloorTex.ProductTexURL.Length > 0)
                {
                    Products cFloorDto = CSencesController.Instance.fnGetProducts(boDaXianDto.FloorTex.ProductID);
                    if (cFloorDto != null)
                    {
                        // The UV changes below wait for the floor loading coroutine to finish.
                        yield return StartCoroutine(CreateFloorLoadingBoxInBoDaXianFenQu(cFloorDto, boDaXianDto, fenquObj));
                        if (cFloorDto.proSort == ProduceSortList.defaultDiBanID)
                        {
                            ShareMethods.Refresh3DFloorMesh(fenquObj, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
                        }
                        else if (cFloorDto.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(cFloorDto.ID)> ShareMethods.newDizhuanID)
                        {
                            // Outside a whole-program apply, the tile size follows the room
                            // floor's TexSize and overwrites this BoDaXian's own size.
                            if (!isNewAndProgram)
                            {//选择的花型不是整个方案
                                if (ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID) != null && ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID).FloorTex != null)
                                {
                                    boDaXianDto.FloorTex.TexSize = ShareMethods.GetRoomDtoDataByGUID(boDaXianDto.RoomGUID).FloorTex.TexSize;
                                }
                            }
                            // UV changes are sent as tagged strings, in this order: "0_" plus the
                            // offset, "1_" plus the size, and "2_" plus the angle. Offset and size
                            // are skipped when empty; a TexSize of "600_600" is sent as
                            // "1_600_600".
                            if (boDaXianDto.FloorTex.TexOffset != null && boDaXianDto.FloorTex.TexOffset.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(fenquObj, ("0_" + boDaXianDto.FloorTex.TexOffset));
                            }
                            if (boDaXianDto.FloorTex.TexSize != null && boDaXianDto.FloorTex.TexSize.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(fenquObj, ("1_" + boDaXianDto.FloorTex.TexSize));
                            }
                            ShareMethods.SetNewFloorUVMeshChange(fenquObj, ("2_" + boDaXianDto.FloorTex.TexAngle));
                        
                        }
                    }
                }
                else if (boDaXianDto.BoDaXianTex.TexColor != null && boDaXianDto.BoDaXianTex.TexColor != String.Empty)
                {//波打线没花型apply颜色
                    // With no floor texture URL, TexColor is read as red_green_blue floats, and
                    // fewer than three parts throws.
                    string[] colorArr = boDaXianDto.BoDaXianTex.TexColor.Split(new Char[] { '_' });
                    fenquObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorArr[0]), float.Parse(colorArr[1]), float.Parse(colorArr[2]));
                }
            }
            HouseUsedCustomImage _newCustomImage = null;//自定义铺贴
            // As in the 2D builder, the last live custom image whose WallGUID contains the room
            // GUID is the one cloned.
            foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImage.State == 1)
                {
                    continue;
                }
                if (customImage.WallGUID.Contains(boDaXianDto.RoomGUID))
                {
                    _newCustomImage = customImage.Clone();//复制添加到 
                }
            }
            // The copy is kept only outside a whole-program apply and only when the area has no
            // live image yet; it gets a fresh GUID and the area's name as its WallGUID.
            if (_newCustomImage != null && !isNewAndProgram && !ShareMethods.currentProgramData.HouseUsedCustomImage.Exists(c => c.State != 1 && c.WallGUID == fenquObj.name))
            {
                _newCustomImage.gUID = Guid.NewGuid().ToString();
                _newCustomImage.WallGUID = fenquObj.name;
                _newCustomImage.BelongCategory = "bodaxianfenqu";
                ShareMethods.currentProgramData.HouseUsedCustomImage.Add(_newCustomImage);
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_newCustomImage, true));
                Params param = new Params();
                param.width = _newCustomImage.Width;
                param.height = _newCustomImage.Height;
                if (_newCustomImage.ShowType == CustomImageType.JuZhong)
                {
                    param.isJuZhong = 1;
                }
                if (_newCustomImage.ShowType == CustomImageType.PingPu)
                {
                    param.isPingPu = 1;
                }
                if (_newCustomImage.ShowType == CustomImageType.ZhengPu)
                {
                    param.isZhengPu = 1;
                }
                CHouse3D.cHouse3D.ModificationCustomImageData(param, fenquObj);
            }
            // Draws every other live image already attached to this area; the new copy was drawn
            // when it was added.
            foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (customImage.State == 1)
                {
                    continue;
                }
                if (customImage.WallGUID == fenquObj.name && customImage != _newCustomImage)
                {
                    StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true));
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds an area mesh from its outline, with vertices on XZ when is3D is true and on XY
    /// otherwise. UVs start as plane coordinates, are shifted so the smallest U and V become 0,
    /// then moved by the saved floor offset. Example: 2D points (2,3), (5,3), (5,6) give UVs (0,0),
    /// (3,0), (3,3); with TexOffset "0.5_0.25" they become (0.5,0.25), (3.5,0.25), (3.5,3.25).
    /// </summary>
    public void RefreshBoDaXianFenQu(GameObject fenquObj, List<Vector2> cornerPoints, bool isCreate, bool is3D)
    {
        if (fenquObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshBoDaXianFenQu start");
        // Fewer than three points cannot be triangulated, so the mesh is left unchanged.
        if (cornerPoints.Count < 3)
            return; // Avoid problems 
        MeshFilter mf = fenquObj.GetComponent<MeshFilter>();
        Vector2[] vertices2D = new Vector2[cornerPoints.Count];

        for (int i = 0; i < cornerPoints.Count; i++)
        {
            Vector2 newVector = cornerPoints[i];
            vertices2D[i] = new Vector2(newVector.x, newVector.y);
        }
        // The index triples refer to vertices2D in its original order, which the vertex array
        // built next keeps.
        int[] indices = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(vertices2D);

        // Create the Vector3 vertices 
        Vector3[] vertices = new Vector3[vertices2D.Length];
        for (int i = 0; i < vertices2D.Length; i++)
        {
            Vector2 newVector = vertices2D[i];
            if (is3D)
            {
                vertices[i] = new Vector3((newVector.x), 0, (newVector.y));
            }
            else {
                vertices[i] = new Vector3((newVector.x), (newVector.y), 0);
            }
        }
        float minX = cornerPoints[0].x;
        float maxY = cornerPoints[0].y;
        float maxX = cornerPoints[0].x;
        float minY = cornerPoints[0].y;
        foreach (Vector2 po in cornerPoints)
        {
            if (po.x < minX)
            {
                minX = po.x;
            }
            if (po.y > maxY)
            {
                maxY = po.y;
            }
            if (po.x > maxX)
            {
                maxX = po.x;
            }
            if (po.y < minY)
            {
                minY = po.y;
            }
        }
        Vector2[] newUV = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            if (is3D)
            {
                newUV[i] = new Vector2(vertices[i].x, vertices[i].z);
            }
            else{
                newUV[i] = new Vector2(vertices[i].x, vertices[i].y);
            }
        }
        // The smallest U and V over all vertices are subtracted below, which anchors the texture
        // at the lower-left of the outline's bounds instead of at the scene origin.
        float xOriginalValue = newUV[0].x;
        float yOriginalValue = newUV[0].y;
        float max_Width = newUV[0].x;
        float max_Height = newUV[0].y;
        for (int i = 0; i < newUV.Length; i++)
        {
            if (newUV[i].x < xOriginalValue)
            {
                xOriginalValue = newUV[i].x;
            }
            if (newUV[i].y < yOriginalValue)
            {
                yOriginalValue = newUV[i].y;
            }
        }
        // The BoDaXian record is fetched again by the GUID held in FurnitureInfo3D, so the object
        // must carry that component; both area builders add it before calling this method.
        BoDaXianDto boDto = ShareMethods.GetBoDaXianDtoByGUID(fenquObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
        float xLoadingValue = 0;
        float yLoadingValue = 0;
        // The offset is applied only when FloorTex names a product that fnGetProducts finds and
        // TexOffset contains '_'; otherwise it stays at (0, 0).
        if (boDto.FloorTex != null && boDto.FloorTex.ProductID != null)
        {
            Products cFloorDto = CSencesController.Instance.fnGetProducts(boDto.FloorTex.ProductID);
            if (cFloorDto != null && boDto.FloorTex != null && boDto.FloorTex.TexOffset != null && boDto.FloorTex.TexOffset.Contains("_"))
            {
                string[] texOffset = boDto.FloorTex.TexOffset.Split(new char[] { '_' });
                xLoadingValue = float.Parse(texOffset[0]);
                yLoadingValue = float.Parse(texOffset[1]);
            }
        }
        for (int i = 0; i < newUV.Length; i++)
        {
            newUV[i] = new Vector2(newUV[i].x - xOriginalValue + xLoadingValue, newUV[i].y - yOriginalValue + yLoadingValue);
        }
        // The filter receives a newly built mesh rather than an edited one.
        mf.mesh = ShareMethods.DrawMesh(vertices, newUV, indices);
        // An existing collider is replaced so it can follow the new mesh, while an area without
        // one gets none here. Destroy is deferred to the end of the frame, so both colliders exist
        // until then.
        if (fenquObj.GetComponent<MeshCollider>() != null)
        {
            GameObject.Destroy(fenquObj.GetComponent<MeshCollider>());
            fenquObj.AddComponent<MeshCollider>();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshBoDaXianFenQu end");
    }
    //刷新波打线层次
    public void RefulshBoDaXianLayer(RoomDto cRoomDto)
    {
        // Gives a room's BoDaXian objects stepped heights, then its floor products. The BoDaXian
        // pass runs only when the room has more than one; they are sorted by SortBoDaXian and
        // destroyed ones are skipped. floatValue starts at 1 and carries the level reached over to
        // the floor products as marginFloor.
        ShareMethods.shareMethods.AddLogStrMessage("RefulshBoDaXianLayer");
        float refulshLayerY = 0.0011f;
        float floatValue = 1f;
        if (cRoomDto.BoDaXianList != null && cRoomDto.BoDaXianList.Count > 1)
        {//如果波打线只有1个那么层级刷新就没有意义了
            SortBoDaXian(cRoomDto.BoDaXianList);
            for (int i = 0; i < cRoomDto.BoDaXianList.Count; i++)
            {
                if (cRoomDto.BoDaXianList[i].DeleteStatus == (int)ProduceDeleteStatusEmun.销毁)
                {
                    continue;
                }
                List<GameObject> bodGrobjs = getBoDaXianGroupObjs(cRoomDto.BoDaXianList[i], false);
                for (int j = 0; j < bodGrobjs.Count; j++)
                {
                    // Within one BoDaXian group, the area sits 0.0003 below the level, the line
                    // object sits at the level, and any other object sits 0.0002 above it.
                    if (bodGrobjs[j].CompareTag("boDaXianFenQu"))
                    {
                        bodGrobjs[j].transform.localPosition = new Vector3(bodGrobjs[j].transform.localPosition.x,
                                                                           (refulshLayerY - 0.0003f),
                                                                           bodGrobjs[j].transform.localPosition.z);
                    }
                    else if (bodGrobjs[j].CompareTag("boDaXian"))
                    {
                        bodGrobjs[j].transform.localPosition = new Vector3(bodGrobjs[j].transform.localPosition.x,
                                                                          refulshLayerY,
                                                                          bodGrobjs[j].transform.localPosition.z);
                    }
                    else
                    {
                        bodGrobjs[j].transform.localPosition = new Vector3(bodGrobjs[j].transform.localPosition.x,
                                                                         refulshLayerY + 0.0002f,
                                                                         bodGrobjs[j].transform.localPosition.z);
                    }
                }
                // The level rises by 0.0006 only while it is below 0.0014. Trace: the first live
                // BoDaXian uses 0.0011 (area 0.0008, others 0.0013), then the level becomes 0.0017
                // and floatValue becomes 3. Since 0.0017 fails the test, the second and all later
                // ones share 0.0017 and floatValue stays 3.
                if (refulshLayerY < 0.0014f)//如果多余1,所以在3个波打线以下时加层叠不能超过3
                {
                    refulshLayerY += 0.0006f;
                    floatValue += 2;
                }
            }
        }
        //刷新完波打线层级在刷新其他地面商品层级
        if (cRoomDto.RoomProductDtoGUIDList != null && cRoomDto.RoomProductDtoGUIDList.Count > 0)
        {
            int dibanNum = 0;
            for (int i = 0; i < cRoomDto.RoomProductDtoGUIDList.Count; i++)
            {
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(cRoomDto.RoomProductDtoGUIDList[i]);
                if (roomProductDto == null)
                {
                    continue;
                }
                // Only live products of category 7390 that have a 3D object are re-layered; all
                // others are skipped.
                if (roomProductDto.DeleteStatus == (int)ProduceDeleteStatusEmun.正常 && roomProductDto.categoryID == 7390)//地板
                {
                    GameObject goObj = ShareMethods.GetProduct3DGObj(roomProductDto.gUID);
                    if (goObj != null)
                    {
                        // The first matching product gets floatValue and the rest get floatValue +
                        // 4, because the raise happens only while dibanNum is below 2. With two
                        // live BoDaXian this gives 3, then 7, 7 and so on.
                        roomProductDto.marginFloor = floatValue;//重置层级数
                        float newWidth = float.Parse(roomProductDto.realSize.Split(new char[] { '_' })[0]) / ShareMethods.furnitureScale;
                        float newLength = float.Parse(roomProductDto.realSize.Split(new char[] { '_' })[1]) / ShareMethods.furnitureScale;
                        float XCoord = float.Parse(roomProductDto.coordinate.Split(new char[] { '_' })[0]) / ShareMethods.exceptNum;
                        float YCoord = float.Parse(roomProductDto.coordinate.Split(new char[] { '_' })[1]) / ShareMethods.exceptNum;
                        // realSize is read as width_length. Each part is divided by
                        // furnitureScale, then by exceptNum, then halved to give the half extents
                        // of a rectangle centred on the origin, which RefreshPinHuaMesh receives
                        // with the product.
                        List<Vector2> newCorners = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0, 0), ((newWidth / ShareMethods.exceptNum) / 2), ((newLength / ShareMethods.exceptNum) / 2));
                        RefreshPinHuaMesh(goObj, newCorners, roomProductDto);
                        dibanNum ++;
                        if (dibanNum < 2)
                        {
                            floatValue += 4;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the first wall whose GUID occurs inside wGuid, or null when none does. The substring
    /// match means wGuid may carry extra text around the GUID.
    /// </summary>
    public BoDaXianWallDto getBoDaXianWallDto(string wGuid, BoDaXianDto cBoDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianWallDto start");
        BoDaXianWallDto bodxwallDto = null;
        for (int i = 0; i < cBoDto.BoDaXianWalls.Count; i++)
        {
            if (wGuid.Contains(cBoDto.BoDaXianWalls[i].GUID))
            {
                bodxwallDto = cBoDto.BoDaXianWalls[i];
                break;
            }
        }
        return bodxwallDto;
    }

    /// <summary>
    /// Uses the same substring rule for points; createBoDaXianPointObj relies on the null result to
    /// skip walls whose begin point is not found.
    /// </summary>
    public BoDaXianPointDto getBoDaXianPointDto(string boPGuid, BoDaXianDto cBoDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getBoDaXianPointDto");
        BoDaXianPointDto bodxPointDto = null;
        for (int i = 0; i < cBoDto.BoDaXianPoints.Count; i++)
        {
            if (boPGuid.Contains(cBoDto.BoDaXianPoints[i].GUID))
            {
                bodxPointDto = cBoDto.BoDaXianPoints[i];
                break;
            }
        }
        return bodxPointDto;
    }
}
