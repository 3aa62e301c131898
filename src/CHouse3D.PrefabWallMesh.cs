/*
 * Rebuilds the 3D mesh of one face of a prefab wall so that it rises to the room height, or to a
 * lower waistline, and has openings cut for its doors, windows and holes. ModificationSingleMesh
 * drives the work. It keeps the face's four corner vertices, asks GetDoorWinListByWall_new for
 * vertical columns of points placed at every opening edge, and stitches neighbouring columns into
 * triangles. It then sets the UVs, collider, texture mirroring, colour and custom images.
 * GetDoorWinListByWall_new reads the current mesh of the same face from the wall's 3D object, so
 * that face must already exist with its four corners first. GetDoorWinListByGaiaWall separately
 * collects a GaiaWall's attachments, sorted by their offset from the wall start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using System.Linq;

public partial class CHouse3D : MonoBehaviour
{
    #region 修改预制墙Mesh
    /// <summary>
    /// Resizes one wall face and, when the wall has openings, retriangulates it around them. The
    /// first four vertices of the existing mesh are taken as the corners. The triangles join
    /// corners 0 and 3 to the first column and corners 1 and 2 to the last. The shared lookup
    /// places opening edges along the bottom edge from corner 3 toward corner 2. Colour or texture
    /// size and custom images are applied at the end, whichever geometry path was taken.
    /// </summary>
    public void ModificationSingleMesh(GameObject meshObj, RoomWallDto _wall, GameObject meshObjOther)
    {
        // May be null. It is only read to look for an LWinB attachment when the DTO lists no
        // doors, windows or holes.
        GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh start  ");
        // Only the first four vertices are kept, so vertices from an earlier cut-out build are
        // dropped and the face is rebuilt from its corners.
        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;

        List<Vector3> allVector = new List<Vector3>();

        for (int i = 0; i < 4; i++)
        {
            allVector.Add(mesh.vertices[i]);
        }

        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(_wall.RoomDtoGuid);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 1  ");
        float roomheight = ShareMethods.returnRoomHeight(room);

        if (_wall.YaoXianList.Count > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 2  ");
            //判断是否为腰线
            foreach (YaoXianDto yx in _wall.YaoXianList)
            {
                // Null entries and entries with DeleteStatus 1 are ignored.
                if (yx == null || yx.DeleteStatus == 1)
                {
                    continue;
                }
                // The second part of the object name after '_' is compared case-insensitively with
                // the waistline's WallMeshName, so WallMesh_A matches "a". Among matching live
                // waistlines, the lowest scaled MarginFloor below the current height wins. With a
                // room height of 2.8 and waistlines scaling to 1.2 and 0.9, roomheight ends at
                // 0.9.
                if (meshObj.name.Split(new char[] { '_' })[1].ToLower() == yx.WallMeshName.ToLower() && roomheight > yx.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale)
                {
                    roomheight = (float)yx.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 3  ");

        // Every corner above the floor (y > 0) is moved to the final height, so the face top
        // follows a waistline when one applied. Corners at or below zero stay where they are.
        for (int i = 0; i < allVector.Count; i++)
        {
            if (allVector[i].y > 0)
            {
                allVector[i] = new Vector3(allVector[i].x, roomheight, allVector[i].z);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 4  ");

        // Becomes true only when the opening lookup returns at least one column of points. It then
        // selects the cut-out rebuild instead of the plain four-corner rebuild further down.
        bool isAddOrReplace = false;
        List<MyDoorWinInWallPoints> doorWinInWallPoints = null;
        List<MyDoorWinInWall> doorWinInWall = null;

        //判断墙是否有门窗或者洞
        if ((_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
            || (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
            || (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 5  ");
            // Only objects named exactly WallMesh_A or WallMesh_B receive opening data. Face A
            // passes true and face B passes false, so each lookup reads that side's mesh and
            // margins.
            if (meshObj.name == "WallMesh_A")
            {
                GetDoorWinListByWall(_wall, out doorWinInWall, true);
                GetDoorWinListByWall_new(_wall, 0, roomheight, out doorWinInWallPoints, true);
            }
            else if (meshObj.name == "WallMesh_B")
            {
                GetDoorWinListByWall(_wall, out doorWinInWall, false);
                GetDoorWinListByWall_new(_wall, 0, roomheight, out doorWinInWallPoints, false);
            }

            if (doorWinInWallPoints.Count > 0)
            { 
                isAddOrReplace = true;
            }
        }
        else if ((wall != null) && (wall.GetLWinBDoubleFaceAttachments() != null))
        {
            if (meshObj.name == "WallMesh_A")
            {
                GetDoorWinListByWall(_wall, out doorWinInWall, true);
                GetDoorWinListByWall_new(_wall, 0, roomheight, out doorWinInWallPoints, true);
            }
            else if (meshObj.name == "WallMesh_B")
            {
                GetDoorWinListByWall(_wall, out doorWinInWall, false);
                GetDoorWinListByWall_new(_wall, 0, roomheight, out doorWinInWallPoints, false);
            }

            if (doorWinInWallPoints.Count > 0)
            {
                isAddOrReplace = true;
            }
        }

        if (isAddOrReplace)//重新生成Mesh
        {
            List<int> allTriangles = new List<int>();

            // thisBegin and thisEnd track the index range of a column inside allVector. Indices
            // 0-3 are the corners, so the first column starts at 4. At the start of iteration j,
            // thisEnd is the last index of column j-1, and column j begins at thisEnd + 1.
            int thisBegin = 0;
            int thisEnd = 3;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 6  ");
            // Column points are appended after the four corners in column order, each column
            // running from its top point to its bottom point. This is what makes the index
            // arithmetic below valid. For example, columns of 4 and 6 points occupy indices 4-7
            // and 8-13.
            for (int j = 0; j < doorWinInWallPoints.Count; j++)
            {
                MyDoorWinInWallPoints item = doorWinInWallPoints[j];
                foreach (MyDoorWinInWallPointAndRelation myPointAndRelation in item.pointsAndRelation)
                {
                    allVector.Add(myPointAndRelation.point);
                }
            }


            //生成所有的三角形
            for (int j = 0; j < doorWinInWallPoints.Count; j++)
            {
                MyDoorWinInWallPoints item = doorWinInWallPoints[j];
                //判断是否需要进入循环
                bool isEnterCicle = true;

                #region 第一个和最后一个point处理
                // The first column is joined to the start edge with two triangles: corner 0,
                // column top, column bottom; and corner 0, column bottom, corner 3. With a first
                // column of 4 points these are (0,4,7) and (0,7,3).
                if (j == 0)
                {
                    allTriangles.Add(thisBegin);
                    allTriangles.Add(thisEnd + 1);
                    allTriangles.Add(thisEnd + item.pointsAndRelation.Count);

                    allTriangles.Add(thisBegin);
                    allTriangles.Add(thisEnd + item.pointsAndRelation.Count);
                    allTriangles.Add(thisEnd);
                }

                //最后一个处理
                if (j == doorWinInWallPoints.Count - 1)//第1个和第2个3个点顺时针
                {
                    thisBegin = thisEnd + 1;
                    thisEnd = thisEnd + item.pointsAndRelation.Count;

                    allTriangles.Add(thisBegin);
                    allTriangles.Add(1);
                    allTriangles.Add(2);

                    allTriangles.Add(thisBegin);
                    allTriangles.Add(2);
                    allTriangles.Add(thisEnd);
                    isEnterCicle = false;
                }
                #endregion

                // Builds the strip between column j and column j+1. Current point k has index
                // thisEnd+k+1, and next point m has index thisEnd+count+m+1, where count is the
                // size of column j. The loops walk down both columns together, emitting triangles
                // along the nexePointRelation links.
                if (isEnterCicle)
                {
                    MyDoorWinInWallPoints itemNext = doorWinInWallPoints[j + 1];
                    bool isComplete = false;

                    // Shared across all k, so each next-column point is visited at most once. A
                    // later current point resumes where the previous one stopped.
                    int nextBeginPointsIndex = 0;
                    // Starts at the full height and is lowered after an unlinked next point, so
                    // current points above that level are no longer fanned.
                    float topHeight = roomheight;
                    for (int k = 0; k < item.pointsAndRelation.Count; k++)
                    {
                        // Current points flagged isBegin that have no link to the next column are
                        // skipped.
                        if (!item.pointsAndRelation[k].nexePointRelation && item.pointsAndRelation[k].isBegin)
                        {
                            continue;
                        }
                        if (item.pointsAndRelation[k].point.y > topHeight)
                        {
                            continue;
                        }

                        for (int m = nextBeginPointsIndex; m < itemNext.pointsAndRelation.Count; m++)
                        {
                            nextBeginPointsIndex++;
                            MyDoorWinInWallPointAndRelation itemNextPAR = itemNext.pointsAndRelation[m];
                            // The next column's top point is skipped when it carries no link.
                            if (m == 0 && (!itemNextPAR.nexePointRelation))
                            {
                                continue;
                            }
                            // Reaching the next column's bottom point closes the strip with one
                            // triangle to the current column's bottom point, and isComplete ends
                            // the walk for this pair of columns.
                            if (m == itemNext.pointsAndRelation.Count - 1)
                            {
                                allTriangles.Add(thisEnd + k + 1);
                                allTriangles.Add(thisEnd + item.pointsAndRelation.Count + m + 1);
                                allTriangles.Add(thisEnd + item.pointsAndRelation.Count);
                                isComplete = true;
                            }
                            else if (itemNextPAR.nexePointRelation)
                            {
                                // A linked next point fans a triangle from current point k to next
                                // points m and m+1.
                                allTriangles.Add(thisEnd + k + 1);
                                allTriangles.Add(thisEnd + item.pointsAndRelation.Count + m + 1);
                                allTriangles.Add(thisEnd + item.pointsAndRelation.Count + m + 2);
                            }
                            else
                            {
                                // An unlinked next point ends the fan from k. The triangle turns
                                // to current point k+1, topHeight drops to the height of next
                                // point m+1, and the break hands over to the following k.
                                allTriangles.Add(thisEnd + k + 1);
                                allTriangles.Add(thisEnd + item.pointsAndRelation.Count + m + 1);
                                allTriangles.Add(thisEnd + k + 2);
                                topHeight = itemNext.pointsAndRelation[m + 1].point.y;

                                //这个地方处理多出来的多边形
                                if (!item.pointsAndRelation[k].isBegin && (k + 1 < item.pointsAndRelation.Count && !item.pointsAndRelation[k + 1].isBegin))
                                {
                                    for (int n = k + 1; n < item.pointsAndRelation.Count; n++)
                                    {
                                        MyDoorWinInWallPointAndRelation itemCurrentPAR = item.pointsAndRelation[n];
                                        if (itemCurrentPAR.point.y > itemNextPAR.point.y)
                                        {
                                            if (Mathf.Abs(itemCurrentPAR.point.y - itemNextPAR.point.y) > 0.01f)
                                            {
                                                allTriangles.Add(thisEnd + n + 1);
                                                allTriangles.Add(thisEnd + item.pointsAndRelation.Count + m + 1);
                                                allTriangles.Add(thisEnd + n + 2);
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else//否则退出循环
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                        }

                        if (isComplete)
                        {
                            break;
                        }
                    }
                }

                // Advances the range to the column just handled. On the last column this steps
                // past the range already set above, but the loop ends there.
                thisBegin = thisEnd + 1;
                thisEnd = thisEnd + item.pointsAndRelation.Count;
            }

            Vector3[] vertices = new Vector3[allVector.Count];
            Vector2[] uvs = new Vector2[allVector.Count];
            // Every index in allTriangles refers into allVector, whose length equals the vertex
            // count.
            int[] triangles = new int[allTriangles.Count];
            RoomPointDto sPoint = null;
            RoomPointDto ePoint = null;
            // Wall endpoints are stored in other units and divided by exceptNum to match mesh
            // space. If no start point is found, the mesh is left as it was while isAddOrReplace
            // stays true.
            ShareMethods.GetWallBeginAndEndPoint(_wall, out sPoint, out ePoint);
            if (sPoint != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 14  ");
                Vector2 wallBegin = new Vector2((float)sPoint.x / ShareMethods.exceptNum, (float)sPoint.y / ShareMethods.exceptNum);
                Vector2 wallEnd = new Vector2((float)ePoint.x / ShareMethods.exceptNum, (float)ePoint.y / ShareMethods.exceptNum);
                float lengthWall = Vector2.Distance(wallBegin, wallEnd);
                bool getLryyy = false;
                bool canAddCollider = true;
                for (int i = 0; i < vertices.Length; i++)
                {
                    vertices[i].x = allVector[i].x;
                    vertices[i].y = allVector[i].y;
                    vertices[i].z = allVector[i].z;
                    // U is the distance along the wall from its start to the vertex's
                    // perpendicular foot, divided by the wall length. V is height over roomheight.
                    // For a 4-unit wall, a vertex whose foot is 1 unit from the start at height
                    // 1.4 of 2.8 gets UV (0.25, 0.5).
                    Vector2 point = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(wallBegin, wallEnd, new Vector2(allVector[i].x, allVector[i].z), out getLryyy);
                    float lengthWallNew = Vector2.Distance(wallBegin, point);
                    uvs[i] = new Vector2(lengthWallNew / lengthWall, allVector[i].y / roomheight);
                    for (int k = 0; k < vertices.Length; k++)
                    {
                        if (i == k)
                        {
                            continue;
                        }
                        Vector3 otherVertex = vertices[k];
                        if (Vector3.Distance(otherVertex, vertices[i]) < 0.001f && Vector3.Distance(otherVertex, vertices[i]) > 0.001f)
                        {
                            canAddCollider = false;
                        }
                    }
                }

                for (int i = 0; i < triangles.Length; i++)
                {
                    triangles[i] = allTriangles[i];
                }

                MeshFilter mf = null;
                mf = meshObj.GetComponent<MeshFilter>();
                // The new mesh is built from the copied vertex, UV and triangle arrays and
                // replaces the filter's mesh.
                mf.mesh = ShareMethods.DrawMesh(vertices, uvs, triangles);
                // Every existing MeshCollider is destroyed, so the collider added next follows the
                // new geometry. Unity applies Destroy at the end of the frame.
                if (meshObj.GetComponent<MeshCollider>() != null)
                {
                    MeshCollider[] meshCollidersdata = meshObj.GetComponents<MeshCollider>();
                    foreach (MeshCollider mcdata in meshCollidersdata)
                    {
                        UnityEngine.GameObject.Destroy(mcdata);
                    }
                }
                // Both provider versions add one MeshCollider under the same canAddCollider
                // condition.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)//此版本，加载墙体Mesh为单侧方式
                {
                    if (canAddCollider)
                    {
                        meshObj.AddComponent<MeshCollider>();
                    }
                }
                else if (canAddCollider)
                {
                    meshObj.AddComponent<MeshCollider>();
                }

                // The angle of the edge from vertex 0 to vertex 1, taken in the x,z plane, decides
                // the texture's horizontal direction. A value in (135, 315] keeps scale (1,1). Any
                // other value mirrors it with (-1,1).
                float anglefromLine = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vertices[0].x, vertices[0].z), new Vector2(vertices[1].x, vertices[1].z));
                if (anglefromLine > 135 && anglefromLine <= 315)
                {
                    meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, 1);
                }
                else
                {
                    meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-1f, 1);
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 15  ");

        // Without cut-outs, Create3DWallMesh rebuilds the face from the four adjusted corners,
        // using the same parent, name and existing object.
        if (!isAddOrReplace)//重新调整
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 16  ");
            this.Create3DWallMesh(meshObj.transform.parent.gameObject, meshObj.name, allVector,false,meshObj);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 17  ");
            // After a cut-out rebuild, the four corners are stored in WallMeshInfo for A or B
            // faces. Any earlier points are cleared, so the component holds exactly these four.
            if (meshObj != null && allVector.Count >= 4)
            {
                if (meshObj.name.ToLower().Contains("_a") || meshObj.name.ToLower().Contains("_b"))
                {
                    WallMeshInfo mii = meshObj.GetComponent<WallMeshInfo>();
                    if (mii == null)
                    {
                        mii = meshObj.AddComponent<WallMeshInfo>();
                    }
                    else
                    {
                        mii.points.Clear();
                    }
                    List<Vector3> points = new List<Vector3>();
                    points.Add(allVector[0]);
                    points.Add(allVector[1]);
                    points.Add(allVector[2]);
                    points.Add(allVector[3]);
                    mii.points.AddRange(points);
                }
            } 
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 18  ");

        // Face A uses the A fields and face B uses the matching B fields.
        if (meshObj.name.Contains("WallMesh_A"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 19  ");
            //判断是否有纹理，有纹理就不会修改颜色
            if ((_wall.WallmeshATextureID != null) && (_wall.WallmeshATextureID != string.Empty) && (_wall.WallmeshATextureID.ToLower() != "null")
                && (_wall.WallmeshATextureID.Length > 0) && (int.Parse(_wall.WallmeshATextureID) != 0))
            {
            }
            else if ((_wall.WallmeshAcolor != null) && (_wall.WallmeshAcolor != string.Empty) && (_wall.WallmeshAcolor.ToLower() != "null") && (_wall.WallmeshAcolor.Length > 0))
            {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] colors = _wall.WallmeshAcolor.Split(new char[] { '_' });
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            // TexSize holds two numbers joined by '_', such as "60_60". They are passed with the
            // final height to AccordingLengWidthRefreshMesh whether the face is textured or
            // coloured.
            string[] meshAtexSize = _wall.WallMeshATex.TexSize.Split(new char[] { '_' });
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(meshAtexSize[0]), (float)Convert.ToDouble(meshAtexSize[1]), roomheight);
        }
        else if (meshObj.name.Contains("WallMesh_B"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 20  ");
            if ((_wall.WallmeshBTextureID != null) && (_wall.WallmeshBTextureID != string.Empty) && (_wall.WallmeshBTextureID.ToLower() != "null")
                && (_wall.WallmeshBTextureID.Length > 0) && (int.Parse(_wall.WallmeshBTextureID) != 0))
            {
            }
            else if ((_wall.WallmeshBcolor != null) && (_wall.WallmeshBcolor != string.Empty) && (_wall.WallmeshBcolor.ToLower() != "null") && (_wall.WallmeshBcolor.Length > 0))
            {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] colors = _wall.WallmeshBcolor.Split(new char[] { '_' });
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }
            // Same as for face A, reading the B texture size.
            string[] meshAtexSize = _wall.WallMeshBTex.TexSize.Split(new char[] { '_' });
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(meshAtexSize[0]), (float)Convert.ToDouble(meshAtexSize[1]), roomheight);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 21  ");
        //修改墙体区域图片自定义，将该自定义内容装载在Mesh上，
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == 1)
            {
                continue;
            }
            if (meshObj.transform.parent.name.Contains(item.WallGUID) && meshObj.name.Contains(item.WallMeshName))
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh end  ");
    }
    #endregion

    #region 主要用于加载轴窗  获取门窗列表
    /// <summary>
    /// 用于加载轴窗  获取门窗列表
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="doorWinInWall"></param>
    public void GetDoorWinListByGaiaWall(GaiaWall _wall, out List<MyDoorWinInWall> doorWinInWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall start  ");
        // The list is created before any check, so a null wall yields an empty list rather than
        // null.
        doorWinInWall = new List<MyDoorWinInWall>();
        if (_wall == null)
        {
            return;
        }
        // Double-face attachments take priority. The single LWinB attachment is used only when
        // there are none.
        if (_wall.GetDoubleFaceAttachments().Count > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall 1  ");
            List<DoubleFaceAttachment> tmpDFALst = _wall.GetDoubleFaceAttachments();
            foreach (DoubleFaceAttachment item in tmpDFALst)
            {
                MyDoorWinInWall itemD = new MyDoorWinInWall();
                itemD.doubleFaceAttachment = item;
                // Archways use half their specification length as their offset.
                if (item.Type == AttachmentType.ARCHWAY)
                {
                    itemD.marginLeft = item.Specification.Length / 2;
                }
                else if (item.AttachedWallFaceGUID == _wall.GUID)
                {
                    // For a face or back match, the offset is the distance from the wall start's
                    // x,z to the x,y local position of the 2D object whose name contains the
                    // attachment GUID.
                    GameObject tmpDoor = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, item.GUID);
                    Vector2 wallBegin = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                    Vector2 wallDoorAttach = new Vector2(tmpDoor.transform.localPosition.x, tmpDoor.transform.localPosition.y);
                    //门或者窗 距离wallStart点的距离 cm*0.2
                    itemD.marginLeft = Vector2.Distance(wallBegin, wallDoorAttach);

                }
                else if (item.AttachedWallBackGUID == _wall.GUID)
                {
                    GameObject tmpDoor = ShareMethods.GetSubGameObjectOnAllChildrenBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, item.GUID);
                    Vector2 wallBegin = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
                    Vector2 wallDoorAttach = new Vector2(tmpDoor.transform.localPosition.x, tmpDoor.transform.localPosition.y);
                    //门或者窗 距离wallStart点的距离 cm*0.2
                    itemD.marginLeft = Vector2.Distance(wallBegin, wallDoorAttach);
                }
                // An attachment matching neither GUID is still added, with marginLeft left as its
                // object was created.
                doorWinInWall.Add(itemD);
            }
        }
        else if (_wall.GetLWinBDoubleFaceAttachments() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall 2  ");
            MyDoorWinInWall itemD = new MyDoorWinInWall();
            itemD.doubleFaceAttachment = _wall.GetLWinBDoubleFaceAttachments();
            // The LWinB entry's offset is half its LWinBSpecification length.
            itemD.marginLeft = _wall.GetLWinBDoubleFaceAttachments().LWinBSpecification.Length / 2;
            doorWinInWall.Add(itemD);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByGaiaWall 3  ");

        //按照从小到大排序marginLeft
        for (int i = 0; i < doorWinInWall.Count; i++)
        {
            for (int j = i + 1; j < doorWinInWall.Count; j++)
            {
                if (doorWinInWall[i].marginLeft > doorWinInWall[j].marginLeft)
                {
                    MyDoorWinInWall tmpD = doorWinInWall[i];
                    doorWinInWall[i] = doorWinInWall[j];
                    doorWinInWall[j] = tmpD;
                }
            }
        }
    }
    #endregion

    #region 根据获得门窗洞位置，分别生成point lists(能更好的处理门窗口凸面显示问题---包含另一种可以显示墙内部边框和凸面----屏蔽墙内部边框线--只显示外部门窗口 上下左右凸面显示)
    /// <summary>
    /// 根据获得门窗洞位置，分别生成point lists(能更好的处理门窗口凸面显示问题---包含另一种可以显示墙内部边框和凸面)
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="bottomNum">0</param>
    /// <param name="topNum">_wall.LineFromPoint.SpaceHeight</param>
    /// <param name="doorWinInWallPoints"></param>
    public void GetDoorWinListByWall_new(RoomWallDto _wall, float bottomNum, float topNum, out List<MyDoorWinInWallPoints> doorWinInWallPoints, bool isMarginBP)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall_new start  ");
        // Builds one vertical column of points for each opening edge on the chosen face, between
        // bottomNum and topNum. Each column runs from its top point through the tops and bottoms
        // of the openings it crosses down to its bottom point. The list is always returned, and it
        // stays empty when the wall endpoints or the 3D object are missing.
        doorWinInWallPoints = new List<MyDoorWinInWallPoints>();
        RoomPointDto sPoint = null;
        RoomPointDto ePoint = null;
        ShareMethods.GetWallBeginAndEndPoint(_wall, out sPoint, out ePoint);
        GameObject wallGObj = ShareMethods.GetWall3DGObj(_wall);
        if ((sPoint != null) && (ePoint != null) && (wallGObj != null))
        {
            GameObject wallMesh = null;
            //判断是内边距还是外边距 
            if (isMarginBP)
            {
                // isMarginBP true picks face A and false picks face B. The face's current first
                // four vertices give the baseline from corner 3 toward corner 2, along which edge
                // positions are measured.
                wallMesh = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_A");
            }
            else
            {
                wallMesh = ShareMethods.GetSubGameObjectBySubName(wallGObj, "WallMesh_B");
            }

            Mesh mesh = wallMesh.GetComponent<MeshFilter>().mesh;
            List<Vector3> allVector = new List<Vector3>();
            for (int i = 0; i < 4; i++)
            {
                allVector.Add(mesh.vertices[i]);
            }

            List<MyDoorWinInWall> doorWinInWall = null;
            //获得门窗洞数据部分
            GetDoorWinListByWall(_wall, out doorWinInWall, isMarginBP);

            //移除 不在顶部-底部之间的洞
            for (int i = doorWinInWall.Count - 1; i >= 0; i--)
            {
                MyDoorWinInWall itemD = doorWinInWall[i];
                float width;
                float height;
                float marginUp;
                string guid;
                returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, itemD, out width, out height, out marginUp, out guid);
                if (marginUp >= topNum || bottomNum >= (marginUp + height))
                {
                    doorWinInWall.Remove(itemD);
                }
            }
            //获得每个洞口，排序后 box的三维坐标.分别获得每个洞口的Lelf Top BOttom点和 门高宽
            List<MyDoorWinInWallSortData> allSortDoorWin = new List<MyDoorWinInWallSortData>();
            for (int i = 0; i < doorWinInWall.Count; i++)
            {
                MyDoorWinInWall itemD = doorWinInWall[i];
                float width;
                float height;
                float marginUp;
                string guid;
                returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, itemD, out width, out height, out marginUp, out guid);
                float boxLeft_height;
                float boxRight_height;
                float addNum = 0f;
                //坐标点距离 从该点沿着wall走的距离

                //判断是不是该墙的误差数值
                Vector2 sPoint2 = new Vector2((float)sPoint.x / ShareMethods.exceptNum, (float)sPoint.y / ShareMethods.exceptNum);
                Vector2 ePoint2 = new Vector2((float)ePoint.x / ShareMethods.exceptNum, (float)ePoint.y / ShareMethods.exceptNum);
                bool isBool = false;
                //计算该墙 去除误差后 实际墙长度
                Vector2 sPointReal = new Vector2(allVector[0].x, allVector[0].z);
                // Projects corner 0 onto the wall's start-end line in scaled units.
                Vector2 sPointRealAdd = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(sPoint2, ePoint2, sPointReal, out isBool);
                //设置是否两边延伸增加 2*（交点到开始或结束点的距离00
                if (!isBool)
                {
                    if (wallMesh.name.Contains("_B"))
                    {
                        addNum = Vector2.Distance(sPointRealAdd, ePoint2) * 2;
                    }
                    else
                    {
                        addNum = Vector2.Distance(sPointRealAdd, sPoint2) * 2;
                    }
                }
                //is or not add two lenght 
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    addNum = 0f;
                }
                // The edges sit half the opening width either side of its scaled offset. With an
                // offset of 1.5, width 0.8 and no shift, they fall at 1.1 and 1.9.
                boxLeft_height = (float)itemD.marginLeft / ShareMethods.exceptNum - width / 2 + addNum;
                boxRight_height = (float)itemD.marginLeft / ShareMethods.exceptNum + width / 2 + addNum;

                // Each opening yields two entries: a begin entry at its left edge and an end entry
                // at its right edge. Both share the opening's guid, floor margin, height and top
                // (floor margin plus height).
                MyDoorWinInWallSortData itemBoxLeft = new MyDoorWinInWallSortData();
                itemBoxLeft.bottomPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector[3], allVector[2], boxLeft_height);
                itemBoxLeft.doorWinData = itemD;
                itemBoxLeft.isBegin = true;
                itemBoxLeft.mLeft = boxLeft_height;
                itemBoxLeft.guid = guid;
                itemBoxLeft.marginFloor = marginUp;
                itemBoxLeft.height = height;
                itemBoxLeft.marginTop = marginUp + height;
                allSortDoorWin.Add(itemBoxLeft);

                MyDoorWinInWallSortData itemBoxRight = new MyDoorWinInWallSortData();
                itemBoxRight.bottomPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector[3], allVector[2], boxRight_height);
                itemBoxRight.doorWinData = itemD;
                itemBoxRight.isBegin = false;
                itemBoxRight.mLeft = boxRight_height;
                itemBoxRight.guid = guid;
                itemBoxRight.marginFloor = marginUp;
                itemBoxRight.height = height;
                itemBoxRight.marginTop = marginUp + height;
                allSortDoorWin.Add(itemBoxRight);
            }

            //其次，剔除多余的mLeft在marginLeft 边距上 和marginTop 朝前的洞数据 标准为后面的洞数据
            if (allSortDoorWin.Count > 0)
            {
                //第一步排序
                List<MyDoorWinInWallSortData> allSortDoorWin_Top = allSortDoorWin.OrderByDescending(p => p.marginTop).ToList();
                List<MyDoorWinInWallSortData> allSortDoorWin_MarginLeft = allSortDoorWin.OrderByDescending(p => p.mLeft).ToList();
                // Walking from the nearest edge, an entry whose bottom point lies within 0.01 of
                // the next farther entry is dropped. Edges shared by touching openings therefore
                // produce a single column.
                for (int j = allSortDoorWin_MarginLeft.Count - 1; j >= 0; j--)
                {
                    MyDoorWinInWallSortData itemCurOrg = allSortDoorWin_MarginLeft[j];
                    if ((j - 1) >= 0)
                    {
                        MyDoorWinInWallSortData itemCurOrg_After = allSortDoorWin_MarginLeft[j - 1];
                        if (Vector3.Distance(itemCurOrg.bottomPoint, itemCurOrg_After.bottomPoint) < 0.01f)
                        {
                            allSortDoorWin_MarginLeft.Remove(itemCurOrg);
                        }
                    }
                }


                // Creates one column per remaining edge, in order of increasing distance from
                // corner 3, which is the order the triangulation in ModificationSingleMesh
                // stitches them.
                for (int j = allSortDoorWin_MarginLeft.Count - 1; j >= 0; j--)
                {
                    MyDoorWinInWallPoints myDoorPointsAndRelation = new MyDoorWinInWallPoints();
                    if (myDoorPointsAndRelation.pointsAndRelation == null)
                    {
                        myDoorPointsAndRelation.pointsAndRelation = new List<MyDoorWinInWallPointAndRelation>();
                    }
                    MyDoorWinInWallSortData objDoorWin = allSortDoorWin_MarginLeft[j];
                    //构造第一个高度的Point值
                    Vector3 topPoint = new Vector3(objDoorWin.bottomPoint.x, topNum, objDoorWin.bottomPoint.z);

                    //构造最后一个点在顶部Point值
                    Vector3 bottomPoint = new Vector3(objDoorWin.bottomPoint.x, bottomNum, objDoorWin.bottomPoint.z);

                    //添加第一个顶部point
                    MyDoorWinInWallPointAndRelation topPointRelation = new MyDoorWinInWallPointAndRelation();
                    topPointRelation.point = topPoint;
                    // The column top is linked to the next column and the column bottom is not.
                    // These flags drive the fan triangles in ModificationSingleMesh.
                    topPointRelation.nexePointRelation = true;
                    topPointRelation.isBegin = false;
                    myDoorPointsAndRelation.pointsAndRelation.Add(topPointRelation);

                    // Both edges of an opening carry its guid, so recording it keeps one opening
                    // from adding points twice to the same column.
                    List<string> hadGuid = new List<string>();

                    //构造中间的Point
                    for (int k = 0; k < allSortDoorWin_Top.Count; k++)
                    {
                        MyDoorWinInWallSortData objDoorWinTmp = allSortDoorWin_Top[k];

                        //如果保存的店的GUID和当前的GUID一样就继续
                        if (hadGuid.Contains(objDoorWinTmp.guid))
                        {
                            continue;
                        }
                        float width;
                        float height;
                        float marginUp;
                        string guid;
                        returnLengthHeightMarginFlootByMyDoorWinInWall(_wall, objDoorWinTmp.doorWinData, out width, out height, out marginUp, out guid);
                        // An opening reaching topNum is shortened to end 0.001 below it, so its
                        // top point stays under the column top.
                        if ((height + marginUp) >= topNum)//如果洞口超过顶部，重新设置data
                        {
                            height = topNum - marginUp - 0.001f;
                        }

                        Vector3 point3_1 = Vector3.zero;
                        Vector3 point3_2 = Vector3.zero;
                        Vector3 point3_3 = Vector3.zero;
                        Vector3 point3_4 = Vector3.zero;

                        // Tolerance for edge comparisons along the wall.
                        float num = 0.01f;
                        //判断是否在左右活动
                        if (objDoorWinTmp.isBegin)
                        {
                            //判断左侧点距离左边界比较近 继续
                            if ((objDoorWinTmp.mLeft - num < objDoorWin.mLeft) && ((objDoorWinTmp.mLeft + width + num) < objDoorWin.mLeft))
                            {
                                continue;
                            }
                            if ((objDoorWinTmp.mLeft - num) > objDoorWin.mLeft)
                            {
                                continue;
                            }

                            // Points 1 and 2 are the opening's top at its left and right edges,
                            // and points 3 and 4 its bottom at the same edges.
                            point3_1 = new Vector3(objDoorWinTmp.bottomPoint.x, height + marginUp, objDoorWinTmp.bottomPoint.z);
                            point3_2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector[3], allVector[2], objDoorWinTmp.mLeft + width);
                            point3_2.y = height + marginUp;
                            point3_3 = new Vector3(objDoorWinTmp.bottomPoint.x, marginUp, objDoorWinTmp.bottomPoint.z);
                            point3_4 = new Vector3(point3_2.x, marginUp, point3_2.z);

                        }
                        else//结束点
                        {
                            //判断右侧点距离左边界比较近 继续
                            if ((objDoorWinTmp.mLeft + num) < objDoorWin.mLeft)
                            {
                                continue;
                            }
                            if (((objDoorWinTmp.mLeft - width - num) > objDoorWin.mLeft) && ((objDoorWinTmp.mLeft - num) > objDoorWin.mLeft))
                            {
                                continue;
                            }

                            point3_1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(allVector[3], allVector[2], objDoorWinTmp.mLeft - width);
                            point3_1.y = height + marginUp;
                            point3_2 = new Vector3(objDoorWinTmp.bottomPoint.x, height + marginUp, objDoorWinTmp.bottomPoint.z);
                            point3_3 = new Vector3(point3_1.x, marginUp, point3_1.z);
                            point3_4 = new Vector3(objDoorWinTmp.bottomPoint.x, marginUp, objDoorWinTmp.bottomPoint.z);
                        }

                        bool isBeginOut = true;
                        //判断是否是顶部和底部
                        if (Vector3.Distance(objDoorWin.bottomPoint, new Vector3(point3_4.x, objDoorWin.bottomPoint.y, point3_4.z)) < 0.02f)
                        {
                            isBeginOut = false;
                        }

                        // Adds the opening's top at this column's position. It links to the next
                        // column only when this column is the opening's own left edge.
                        if (point3_1.y < topNum)
                        {
                            //添加第二个point
                            MyDoorWinInWallPointAndRelation topPoint_2 = new MyDoorWinInWallPointAndRelation();
                            topPoint_2.point = new Vector3(objDoorWin.bottomPoint.x, height + marginUp, objDoorWin.bottomPoint.z);
                            if (objDoorWinTmp.isBegin && Vector3.Distance(objDoorWin.bottomPoint, objDoorWinTmp.bottomPoint) < 0.01f)
                            {
                                topPoint_2.nexePointRelation = true;
                            }
                            else
                            {
                                topPoint_2.nexePointRelation = false;
                            }
                            topPoint_2.isBegin = isBeginOut;
                            myDoorPointsAndRelation.pointsAndRelation.Add(topPoint_2);
                        }
                        else
                        {
                            topPointRelation.nexePointRelation = false;
                            topPointRelation.isBegin = true;
                        }

                        if ((height + marginUp) > topNum)
                        {
                            topPointRelation.nexePointRelation = false;
                        }

                        // The opening's bottom is added only when it is above bottomNum, so an
                        // opening starting at the floor contributes only its top. This point is
                        // always linked.
                        if (point3_4.y > bottomNum)
                        {
                            //添加第3个point
                            MyDoorWinInWallPointAndRelation topPoint_3 = new MyDoorWinInWallPointAndRelation();
                            topPoint_3.point = new Vector3(objDoorWin.bottomPoint.x, marginUp, objDoorWin.bottomPoint.z);
                            topPoint_3.nexePointRelation = true;
                            topPoint_3.isBegin = isBeginOut;
                            myDoorPointsAndRelation.pointsAndRelation.Add(topPoint_3);
                        }



                        hadGuid.Add(objDoorWinTmp.guid);
                    }

                    //添加最后一个点底部point
                    MyDoorWinInWallPointAndRelation bottomPointRelation = new MyDoorWinInWallPointAndRelation();
                    bottomPointRelation.point = bottomPoint;
                    bottomPointRelation.nexePointRelation = false;
                    bottomPointRelation.isBegin = false;
                    myDoorPointsAndRelation.pointsAndRelation.Add(bottomPointRelation);

                    doorWinInWallPoints.Add(myDoorPointsAndRelation);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall_new end  ");
    }
    #endregion

}
