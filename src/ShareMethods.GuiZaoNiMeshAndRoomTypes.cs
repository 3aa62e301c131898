/*
 * Builds the mesh of a wall-covering product so that it follows the wall's doors, windows and
 * holes, rebuilds those meshes when a wall's openings change, maps room-type codes to Chinese
 * labels and back, finds neighbouring walls of a room, and collects the colour-change texture data
 * for the host controller. createGuiZaoNiShangPinMesh reads the product's placeholder mesh, cuts a
 * strip mesh around each opening when the wall has any, and puts the result under the product's 3D
 * object. CreateDoorWinEndChangeGuiZaoNi calls it for every such product on one wall.
 * GetChangeTextures groups price-option details by title for the clicked room, and it also
 * refreshes changeColorPriceOptionDetailsList and changeColorPriceList. getproductPriceID and
 * SetBatchChangeTexturesBtnStatus both use those grouped results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using LitJson;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// Builds or rebuilds the visible "Furniture01" mesh of one wall-covering product. When the
    /// wall has live openings and checkGuiZaoNiShangPinPuMan allows it, the panel is split into
    /// strips around each opening. Otherwise it is drawn as one textured quad. When
    /// isCreateDoorWinEnd is true, the product's sub-textures also get a fixed originalSize.
    /// </summary>
    public void createGuiZaoNiShangPinMesh(RoomWallDto wallDto, RoomProductDto guiZaoNiShangPin, GameObject _3dObj,bool isCreateDoorWinEnd)
    {
		shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh start" );

        // If any argument is null, nothing is built or changed, and only the start and end log
        // lines are written.
        if (wallDto != null && guiZaoNiShangPin != null && _3dObj != null)
        {
            //除了造泥 其余都返回
            if ((ProduceSortList)guiZaoNiShangPin.categoryID != ProduceSortList.defaultGuiZaoNiChanPin)
            {
                return;
            }
            // The object's local pose is saved here and restored near the end, because the steps
            // below need it at the origin.
            Vector3 wallGuiZaoNiQingXieRota = new Vector3(_3dObj.transform.localRotation.eulerAngles.x, _3dObj.transform.localRotation.eulerAngles.y, _3dObj.transform.localRotation.eulerAngles.z);
            Vector3 wallGuiZaoNiQingXiePos = new Vector3(_3dObj.transform.localPosition.x, _3dObj.transform.localPosition.y, _3dObj.transform.localPosition.z);

            // At identity pose, the placeholder's corners taken into furniturePanel space describe
            // the panel unrotated. Later, Furniture01 is parented under this object, so restoring
            // the pose moves the new mesh along with it.
            _3dObj.transform.localPosition = new Vector3(0, 0, 0);
            _3dObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            // Only when this is true and the wall has a live opening is the cut-out mesh built. In
            // every other case the plain quad is built.
            bool isPuManGuiZaoNi = checkGuiZaoNiShangPinPuMan(wallDto, guiZaoNiShangPin);

            // realSize is read as underscore-separated parts. Part 0 is the width and part 2 is
            // the length, each divided by 1000. For example, "2400_0_2700" gives w = 2.4 and l =
            // 2.7. Both are also used later as texture tiling.
            string[] size = guiZaoNiShangPin.realSize.Split('_');
            string[] size2 = guiZaoNiShangPin.originalSize.Split('_');

            float w = float.Parse(size[0]) / 1000;
            float l = float.Parse(size[2]) / 1000;
            // Height scale stays 1, so only the panel's two surface axes are stretched.
            float h = 1;

            // The placeholder child and the default child get the same scale, so the default
            // mesh's corners read below match the product's real size.
            GameObject xntGObj = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "Furniture_XNT");
            xntGObj.transform.localScale = new Vector3(w, h, l);

            GameObject defaultGObj = GetSubGameObjectBySubName(_3dObj.transform.GetChild(0).gameObject, "FurnitureDefault");
            defaultGObj.transform.localScale = new Vector3(w, h, l);

            // The default mesh must have at least four vertices. Its first four are taken as the
            // panel's corners.
            Mesh mesh = defaultGObj.GetComponent<MeshFilter>().mesh;


            // The insert at index 1 reorders the corners. After i=0 and i=1 the list is [v0, v1].
            // At i=2 it becomes [v0, v2, v1], and at i=3 it becomes [v0, v2, v1, v3]. Each corner
            // is first taken to world space and then into furniturePanel's local space.
            List<Vector3> vlist = new List<Vector3>();
            for (int i = 0; i < 4; i++)
            {
                Vector3 v = mesh.vertices[i];
                CloudRenderPointDto cvp = new CloudRenderPointDto();
                Vector3 worldPoint = defaultGObj.transform.TransformPoint(v);
                Vector3 realPosition = GlobalObject.furniturePanel.transform.InverseTransformPoint(worldPoint);
                if (i == 2)
                {
                    vlist.Insert(1, realPosition);
                }
                else
                {
                    vlist.Add(realPosition);
                }
            }

            // Reversing gives [v3, v1, v2, v0]. Indices 0 to 3 stay as the fixed corners from here
            // on: 0 to 1 is the top edge and 3 to 2 is the bottom edge. The cutting below only
            // appends after them, and the triangles refer to these four indices directly.
            List<Vector3> panelVertices = new List<Vector3>();
            for (int i = vlist.Count - 1; i >= 0; i--)
            {
                panelVertices.Add(vlist[i]);
            }

            vlist = null;

            //使用场景缓存3d对象
			shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh 1" );

			// An existing Furniture01 under child 0 is reused along with its MeshFilter and
			// material. Only a missing one is created and given the default renderer's material.
			GameObject gameObject = GetSubGameObjectBySubName( _3dObj.transform.GetChild(0).gameObject, "Furniture01" );
            MeshFilter meshFilter = null;

            if (gameObject == null)
            {
                gameObject = new GameObject();
                gameObject.tag = "Furniture";
                gameObject.layer = 23;
                gameObject.name = "Furniture01";

                meshFilter = gameObject.AddComponent<MeshFilter>();
                MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();

                gameObject.GetComponent<Renderer>().material = defaultGObj.GetComponent<Renderer>().material;
            }
            else
            {
                meshFilter = gameObject.GetComponent<MeshFilter>();
            }

            // Furniture01 is placed under furniturePanel with an identity local transform, so the
            // panel-space vertices above can be used as mesh coordinates unchanged.
            gameObject.transform.parent = GlobalObject.furniturePanel.transform;
            gameObject.transform.localPosition = new Vector3(0, 0, 0);
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));



            // Becomes true at the first door, window or hole on the wall that is non-null and not
            // marked deleted. Once it is true, the remaining lists are not scanned.
            bool humanUsePuMan = false;
            if (!humanUsePuMan && wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
            {
				shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh WallDoorList" );

                foreach (RoomWallDoorDto curDoor in wallDto.WallDoorList)
                {
                    if (curDoor == null || curDoor.DeleteStatus == (int)DeleteStatusEnum.Delete)
                    {
                        continue;
                    }


                    humanUsePuMan = true;
                    break;
                }
            }
            if (!humanUsePuMan && wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
				shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh WallWindowList" );
                foreach (RoomWallWindowDto curWin in wallDto.WallWindowList)
                {
                    if (curWin == null || curWin.DeleteStatus == (int)DeleteStatusEnum.Delete)
                    {
                        continue;
                    }

                    humanUsePuMan = true;
                    break;
                }
            }
            if (!humanUsePuMan && wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
            {
				shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh WallHoleList" );
                foreach (RoomWallHoleDto curHole in wallDto.WallHoleList)
                {
                    if (curHole == null || curHole.DeleteStatus == (int)DeleteStatusEnum.Delete)
                    {
                        continue;
                    }

                    humanUsePuMan = true;
                    break;
                }
            }



			shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh 2" );

            // The cut-out mesh is built only when the wall has a live opening and the panel passes
            // checkGuiZaoNiShangPinPuMan.
            if (humanUsePuMan && isPuManGuiZaoNi)
            {
                // The house height is compared against each opening's top to decide whether any
                // wall stays above that opening.
                float mHouseHeight = (float)currentProgramData.houseHeight;
                List<MyDoorWinInWall> dwList = null;
                RoomDto meshARoom = null;
                RoomDto meshBRoom = null;
                GameObject wall = GetWall3DGObj(wallDto);
                GameObject glwall = null;

                // Gets the rooms on the wall's two sides. The side whose room GUID equals the
                // product's RoomDtoGuid picks the opening list (true for side A, false for side B)
                // and the side mesh, WallMesh_A or WallMesh_B.
                Get2DWallMeshInRoom(wallDto, out meshARoom, out meshBRoom);

                if (meshARoom != null && meshARoom.gUID == guiZaoNiShangPin.RoomDtoGuid)
                {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto, out dwList, true);

                    glwall = GetSubGameObjectBySubName(wall, "WallMesh_A");
                }
                else if (meshBRoom != null && meshBRoom.gUID == guiZaoNiShangPin.RoomDtoGuid)
                {
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto, out dwList, false);

                    glwall = GetSubGameObjectBySubName(wall, "WallMesh_B");
                }

                // tlist collects the triangle indices. curPoint1 and curPoint2 are the vertices on
                // the top and bottom edges where the next strip begins. They start at the left
                // corners, 0 and 3, and move to each opening's right-side cut.
                List<int> tlist = new List<int>();
                int curPoint1 = 0;
                int curPoint2 = 3;
                shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh 2444" );
                // dwList is filled only when the panel's room matches the wall's left or right
                // room; otherwise the panel is drawn whole as a single quad.
                if (dwList == null)
                {
                    dwList = new List<MyDoorWinInWall>();
                    tlist.AddRange(new int[] { 0, 1, 2, 0, 2, 3 });
                }
                for (int i = 0; i < dwList.Count; i++)
                {
                    MyDoorWinInWall opening = dwList[i];

                    // These stay zero when an entry has no door, window or hole. The opening then
                    // becomes a zero-width cut at its marginLeft.
                    float doorWinWidth = 0;
                    float doorWinHeight = 0;
                    float doorWinMarginBottom = 0;

                    if (opening._myDoor != null)
                    {
                        string[] doorWinSize = opening._myDoor.realSize.Split('_');
                        // As with the panel, size part 0 is the width and part 2 is the height.
                        // Both are divided by furnitureScale and exceptNum, and the floor margin
                        // is divided by exceptNum.
                        doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[0]) / furnitureScale / exceptNum;
                        doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[2]) / furnitureScale / exceptNum;
                        doorWinMarginBottom = (float)opening._myDoor.marginFloor / exceptNum;
                    }
                    else if (opening._myWin != null)
                    {
                        string[] doorWinSize = opening._myWin.realSize.Split('_');
                        doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[0]) / furnitureScale / exceptNum;
                        doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(doorWinSize[2]) / furnitureScale / exceptNum;
                        doorWinMarginBottom = (float)opening._myWin.marginFloor / exceptNum;
                    }
					else if ( opening._myHole != null ) {
						string[] doorWinSize = opening._myHole.realSize.Split('_');
						doorWinWidth = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat( doorWinSize[ 0 ] ) / furnitureScale / exceptNum;
						doorWinHeight = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat( doorWinSize[ 2 ] ) / furnitureScale / exceptNum;
						doorWinMarginBottom = (float)opening._myHole.marginFloor / exceptNum;
					}
                    float margin1 = 0;
                    float margin2 = 0;
                    float extendw = 0;
                    RoomPointDto p1, p2;
                    // The wall's end points are divided by exceptNum, the same as the opening
                    // sizes, so distances along the wall compare in one unit.
                    GetWallBeginAndEndPoint(wallDto, out p1, out p2);

                    Vector2 v1 = new Vector2(p1.x / exceptNum, p1.y / exceptNum);
                    Vector2 v2 = new Vector2(p2.x / exceptNum, p2.y / exceptNum);

                    bool isTongChui = false;
                    MeshFilter glwallMeshFilter = glwall.GetComponent<MeshFilter>();
                    // Uses the first vertex of the chosen side mesh, on the X/Z plane, as the
                    // reference point against the wall line from v1 to v2.
                    Vector2 v3 = new Vector2(glwallMeshFilter.mesh.vertices[0].x, glwallMeshFilter.mesh.vertices[0].z);

                    // When isTongChui comes back false, extendw is twice the distance from the
                    // returned point to the wall's begin point (side A) or end point (side B). It
                    // stays 0 otherwise. The value shifts both cut positions of this opening along
                    // the panel.
                    Vector2 touqiuTou = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(v1, v2, v3, out isTongChui);
                    if (!isTongChui)
                    {
                        if (meshARoom != null && meshARoom.gUID == guiZaoNiShangPin.RoomDtoGuid)
                        {
                            extendw = Vector2.Distance(touqiuTou, v1) * 2;
                        }
                        else if (meshBRoom != null && meshBRoom.gUID == guiZaoNiShangPin.RoomDtoGuid)
                        {
                            extendw = Vector2.Distance(touqiuTou, v2) * 2;
                        }
                    }

                    // marginLeft is taken as the distance to the opening's centre, so half the
                    // width is subtracted and added. For example, marginLeft/exceptNum = 1.5,
                    // width 0.8 and extendw 0 give margin1 = 1.1 and margin2 = 1.9.
                    margin1 = (float)opening.marginLeft / exceptNum - doorWinWidth / 2f + extendw;
                    margin2 = (float)opening.marginLeft / exceptNum + doorWinWidth / 2f + extendw;

                    Vector3 topLeftCut = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[0], panelVertices[1], margin1);
                    // Each opening cuts the panel with two new points at margin1, one on the top
                    // edge (panelVertices[0] to panelVertices[1]) and one on the bottom edge (panelVertices[3] to
                    // panelVertices[2]), so the strip left of the opening can be triangulated.
                    Vector3 bottomLeftCut = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[3], panelVertices[2], margin1);

                    panelVertices.Add(topLeftCut);
                    panelVertices.Add(bottomLeftCut);

                    // These two triangles fill the strip from the previous cut (curPoint1 on top,
                    // curPoint2 on the bottom) to this opening's left cuts. For the first opening,
                    // with new vertices 4 and 5, they are (0,4,5) and (0,5,3). The strips tile the
                    // panel only if the openings come in order of increasing margin and do not
                    // overlap.
                    tlist.Add(curPoint1);

                    tlist.Add(panelVertices.Count - 2);
                    tlist.Add(panelVertices.Count - 1);

                    tlist.Add(curPoint1);
                    tlist.Add(panelVertices.Count - 1);
                    tlist.Add(curPoint2);

                    // These keep the indices of this opening's left cut on the top edge and on the
                    // bottom edge. The lintel and sill triangles below start from them.
                    int zuoxia = panelVertices.Count - 2;
                    int youxia = panelVertices.Count - 1;
                    // The lintel is built only when more than 0.01 of height stays above the
                    // opening. For example, house height 2.8, opening height 2.1 and margin bottom
                    // 0 leave 0.7, so it is built. A full-height opening skips it.
                    if (mHouseHeight - (doorWinHeight + doorWinMarginBottom) > 0.01)
                    {
                        //计算高度  比较下方的顶点 减去(房高 - (dh+db)) 得到的高度
                        float newH = panelVertices[0].y - (mHouseHeight - (doorWinHeight + doorWinMarginBottom));

                        // topRightCut lies on the top edge at margin2. The other two points are
                        // taken at margin2 and margin1 and then moved down to newH, the height of
                        // the opening's top. The three points together with zuoxia form the lintel
                        // quad.
                        Vector3 topRightCut = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[0], panelVertices[1], margin2);
                        Vector3 openingTopRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[3], panelVertices[2], margin2);
                        openingTopRight.y = newH;

                        Vector3 openingTopLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[0], panelVertices[1], margin1);
                        openingTopLeft.y = newH;

                        panelVertices.Add(topRightCut);
                        panelVertices.Add(openingTopRight);
                        panelVertices.Add(openingTopLeft);

                        // These two triangles fill the lintel above the opening, between the left
                        // cut on the top edge and the new points at the opening's top.
                        tlist.Add(zuoxia);

                        tlist.Add(panelVertices.Count - 3);
                        tlist.Add(panelVertices.Count - 2);

                        tlist.Add(zuoxia);
                        tlist.Add(panelVertices.Count - 2);
                        tlist.Add(panelVertices.Count - 1);

                        // The next strip starts on the top edge at topRightCut, the right side of this
                        // opening.
                        curPoint1 = panelVertices.Count - 3;
                    }
                    else
                    {
                        // With no lintel, only the right cut on the top edge is added, and the
                        // next top strip starts there.
                        Vector3 topRightCut = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[0], panelVertices[1], margin2);
                        panelVertices.Add(topRightCut);

                        curPoint1 = panelVertices.Count - 1;
                    }


                    // The sill below the opening is built only when the opening sits more than
                    // 0.01 above the floor. For example, a window with margin bottom 0.9 gets a
                    // sill whose top is at the bottom edge's y plus 0.9.
                    if (doorWinMarginBottom > 0.01)
                    {
                        float newH = panelVertices[2].y + doorWinMarginBottom;

                        Vector3 openingBottomLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[3], panelVertices[2], margin1);
                        openingBottomLeft.y = newH;

                        Vector3 openingBottomRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[3], panelVertices[2], margin2);
                        openingBottomRight.y = newH;

                        Vector3 bottomRightCut = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[3], panelVertices[2], margin2);

                        panelVertices.Add(openingBottomLeft);
                        panelVertices.Add(openingBottomRight);
                        panelVertices.Add(bottomRightCut);

                        // These two triangles fill the sill, from the opening's bottom corners
                        // down to bottomRightCut and to youxia, the left cut on the bottom edge.
                        tlist.Add(panelVertices.Count - 3);
                        tlist.Add(panelVertices.Count - 2);
                        tlist.Add(panelVertices.Count - 1);

                        tlist.Add(panelVertices.Count - 3);
                        tlist.Add(panelVertices.Count - 1);
                        tlist.Add(youxia);

                        // The next strip starts on the bottom edge at bottomRightCut, the right side of this
                        // opening, on the original bottom edge.
                        curPoint2 = panelVertices.Count - 1;
                    }
                    else
                    {
                        Vector3 bottomRightCut = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(panelVertices[3], panelVertices[2], margin2);
                        panelVertices.Add(bottomRightCut);

                        curPoint2 = panelVertices.Count - 1;
                    }

                    // After the last opening, one more strip joins the last right cuts to the
                    // right corners 1 and 2. For example, one full-height door with no sill adds
                    // vertices 4 to 7 and the triangles (0,4,5), (0,5,3), (6,1,2), (6,2,7), which
                    // leaves the area between vertices 4, 5, 7 and 6 open.
                    if (i + 1 == dwList.Count)
                    {
                        tlist.Add(curPoint1);
                        tlist.Add(1);
                        tlist.Add(2);

                        tlist.Add(curPoint1);
                        tlist.Add(2);
                        tlist.Add(curPoint2);
                    }
                }
				shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh 3555" );
                // The UVs are the vertex x and y in panel space, so the texture is laid out by
                // position rather than stretched per strip. Its tiling is set to
                // puManGuiZaoNiScale below.
                Vector3[] vertexArray = new Vector3[panelVertices.Count];
                Vector2[] uvArray = new Vector2[panelVertices.Count];
                int[] triangleArray = new int[tlist.Count];
                for (int i = 0; i < vertexArray.Length; i++)
                {
                    vertexArray[i].x = panelVertices[i].x;
                    vertexArray[i].y = panelVertices[i].y;
                    vertexArray[i].z = panelVertices[i].z;

                    uvArray[i] = new Vector2(panelVertices[i].x, panelVertices[i].y);
                }

                for (int i = 0; i < tlist.Count; i++)
                {
                    triangleArray[i] = tlist[i];
                }

                meshFilter.mesh = DrawMesh(vertexArray, uvArray, triangleArray);

                if (humanUsePuMan)
                {
                    gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(puManGuiZaoNiScale, puManGuiZaoNiScale);
                    gameObject.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(puManGuiZaoNiScale, puManGuiZaoNiScale));
                }
                else
                {
                    gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(w, l);
                    gameObject.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(w, l));
                }
            }
            else
            {
				shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh 4666" );

                // Plain quad: the four reordered corners with the fixed triangles (0,1,2) and
                // (0,2,3).
                Vector3[] vertexArray = new Vector3[panelVertices.Count];
                Vector2[] uvlist = new Vector2[panelVertices.Count];
                Vector2[] xzUVs = new Vector2[panelVertices.Count];
                int[] tlist = new int[]
                {
                    0,1,2,
                    0,2,3
                };

                for (int i = 0; i < vertexArray.Length; i++)
                {
                    vertexArray[i].x = panelVertices[i].x;
                    vertexArray[i].y = panelVertices[i].y;
                    vertexArray[i].z = panelVertices[i].z;
                    // xzUVs is filled but only uvlist is passed to DrawMesh.
                    xzUVs[i] = new Vector2(panelVertices[i].x, panelVertices[i].z);
                }

                // Corner UVs follow the reordered list. Index 3 (first mesh vertex) gets (0,0),
                // index 2 gets (1,0), index 1 gets (1,1) and index 0 gets (0,1). The texture
                // tiling (w, l) then repeats the texture once per unit of panel size.
                uvlist[3] = new Vector2(0, 0);
                uvlist[2] = new Vector2(1, 0);
                uvlist[1] = new Vector2(1, 1);
                uvlist[0] = new Vector2(0, 1);

                meshFilter.mesh = DrawMesh(vertexArray, uvlist, tlist);

                gameObject.GetComponent<Renderer>().material.mainTextureScale = new Vector2(w, l);
                gameObject.GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(w, l));
            }

            //加载3d chuangjian
            gameObject.transform.parent = _3dObj.transform.GetChild(0).transform;
            // Furniture01 was just moved under child 0 by assigning Transform.parent, which keeps
            // its world placement. Child 0's own scale is then set back to 1.
            _3dObj.transform.GetChild(0).localScale = new Vector3(1, 1, 1);

            // The default mesh is hidden but not removed, because a later rebuild reads its
            // corners again.
            MeshRenderer glDoorM = defaultGObj.GetComponent<MeshRenderer>();
            glDoorM.enabled = false;
            // The saved pose is restored, which carries the new mesh, now a child, to the
            // product's place on the wall.
            _3dObj.transform.localPosition = wallGuiZaoNiQingXiePos;
            _3dObj.transform.localRotation = Quaternion.Euler(wallGuiZaoNiQingXieRota);

            if (isCreateDoorWinEnd)
            {
                // Only sub-textures of this product are changed. Deleted ones and those whose name
                // contains "_xnt" in any letter case are skipped.
                foreach (RoomProductSubTexture curTSub in currentProgramData.roomProSubTexs)
                {
                    if (curTSub == null || curTSub.DeleteStatus == (int)DeleteStatusEnum.Delete || curTSub.subName.ToLower().Contains("_xnt"))
                    {
                        continue;
                    }

                    //这里处理门窗的问题
                    if (guiZaoNiShangPin.gUID == curTSub.roomProductGUID)
                    {
                        //为了导致改变编辑器主贴图，必须改变原始尺寸，当时使用更改realsize导致3d贴图不能成功变换。
                        curTSub.originalSize = "1000_1000_0";
                    }
                }
            }
        }
		shareMethods.AddDiagnosisLogStrMessage( "createGuiZaoNiShangPinMesh end" );
    }

    /// <summary>
    /// Rebuilds every wall-covering product on the given wall after its openings change. A null
    /// wall does nothing.
    /// </summary>
    public void CreateDoorWinEndChangeGuiZaoNi(RoomWallDto wallDto)
    {
        if (wallDto == null)
        {
            return;
        }

		shareMethods.AddDiagnosisLogStrMessage( "CreateDoorWinEndChangeGuiZaoNi" );

        // Each live product whose wallGUID matches the wall is checked. Only products with a 3D
        // object and a FurnitureInfo3D of the wall-covering category are touched.
        foreach (RoomProductDto roomProductDto in currentProgramData.RoomProductDtoList)
        {
            if (roomProductDto == null || roomProductDto.DeleteStatus == (int)DeleteStatusEnum.Delete)
            {
                continue;
            }

            if (roomProductDto.wallGUID == wallDto.gUID)
            {
                GameObject gameObject3D = GetProduct3DGObj(roomProductDto.gUID);

                if (gameObject3D != null)
                {
                    FurnitureInfo3D finfo = gameObject3D.GetComponentInChildren<FurnitureInfo3D>();

                    // In 3D mode the mesh is rebuilt with isCreateDoorWinEnd set to true.
                    // Otherwise the 3D object is destroyed, which in Unity takes effect at the end
                    // of the current frame.
                    if ( finfo != null && finfo.myProSort == ProduceSortList.defaultGuiZaoNiChanPin)
                    {
                        if (is3D)
                        {
                            createGuiZaoNiShangPinMesh(wallDto, roomProductDto, gameObject3D, true);
                        }
                        else
                        {
                            Destroy(gameObject3D);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a RoomTypeEnum value to its Chinese label. Any value not listed, OTHER included, leaves
    /// the default "其它". Keep this table in step with ReturnRoomTypeID.
    /// </summary>
    public void Returnroomproperties(int roomType, out string name)
    {
		shareMethods.AddDiagnosisLogStrMessage( "Returnroomproperties" );
        name = "其它";
        if (roomType == (int)RoomTypeEnum.ZhuWo)
        {
            name = "主卧";
        }
        else if (roomType == (int)RoomTypeEnum.KeTing)
        {
            name = "客厅";
        }
        else if (roomType == (int)RoomTypeEnum.CanTing)
        {
            name = "餐厅";
        }
        else if (roomType == (int)RoomTypeEnum.ChuFang)
        {
            name = "厨房";
        }
        else if (roomType == (int)RoomTypeEnum.ShuFang)
        {
            name = "书房";
        }
        else if (roomType == (int)RoomTypeEnum.CangChuShi)
        {
            name = "储藏室";
        }
        else if (roomType == (int)RoomTypeEnum.CiWo)
        {
            name = "次卧";
        }
        else if (roomType == (int)RoomTypeEnum.KeCanTing)
        {
            name = "客餐厅";
        }
        else if (roomType == (int)RoomTypeEnum.ERTONGFANG)
        {
            name = "儿童房";
        }
        else if (roomType == (int)RoomTypeEnum.WEIYU)
        {
            name = "卫浴";
        }
        else if (roomType == (int)RoomTypeEnum.ZhuWei)
        {
            name = "主卫";
        }
        else if (roomType == (int)RoomTypeEnum.CiWei)
        {
            name = "次卫";
        }
        else if (roomType == (int)RoomTypeEnum.GuoDao)
        {
            name = "过道";
        }
        else if (roomType == (int)RoomTypeEnum.XiuXianYangTai)
        {
            name = "休闲阳台";
        }
        else if (roomType == (int)RoomTypeEnum.ShengHuoYangTai)
        {
            name = "生活阳台";
        }
        else if (roomType == (int)RoomTypeEnum.ChuZiCanT)
        {
            name = "厨房＋餐厅";
        }
        else if (roomType == (int)RoomTypeEnum.LaoBanJian)
        {
            name = "老板间";
        }
        else if (roomType == (int)RoomTypeEnum.QianTai)
        {
            name = "前台";
        }
        else if (roomType == (int)RoomTypeEnum.BanGongQu)
        {
            name = "办公区";
        }
        else if (roomType == (int)RoomTypeEnum.ZhiYuanShi)
        {
            name = "职员室";
        }
        else if (roomType == (int)RoomTypeEnum.HuiYiShi)
        {
            name = "会议室";
        }
        else if (roomType == (int)RoomTypeEnum.JieDaiShi)
        {
            name = "接待室";
        }
        else if (roomType == (int)RoomTypeEnum.XiuXiJ)
        {
            name = "休息间";
        }
        else if (roomType == (int)RoomTypeEnum.ShiYanShi)
        {
            name = "实验室";
        }
        else if (roomType == (int)RoomTypeEnum.JiaoSHi)
        {
            name = "教室";
        }
        else if (roomType == (int)RoomTypeEnum.LiTang)
        {
            name = "礼堂";
        }
        else if (roomType == (int)RoomTypeEnum.TuShuGuan)
        {
            name = "图书馆";
        }
        else if (roomType == (int)RoomTypeEnum.SHenPanTing)
        {
            name = "审判庭";
        }
        else if (roomType == (int)RoomTypeEnum.DuoMeiTBanGongShi)
        {
            name = "多媒体室";
        }
        else if (roomType == (int)RoomTypeEnum.YiJu)
        {
            name = "一居";
        }
        else if (roomType == (int)RoomTypeEnum.ErJu)
        {
            name = "二居";
        }
        else if (roomType == (int)RoomTypeEnum.SanJu)
        {
            name = "三居";
        }
        else if (roomType == (int)RoomTypeEnum.SiJu)
        {
            name = "四居";
        }
        else if (roomType == (int)RoomTypeEnum.WuJu)
        {
            name = "五居";
        }
        else if (roomType == (int)RoomTypeEnum.LiuJu)
        {
            name = "六居";
        }
        else if (roomType == (int)RoomTypeEnum.MINYONG)
        {
            name = "民用";
        }
        else if (roomType == (int)RoomTypeEnum.BANGONG)
        {
            name = "办公";
        }
        else if (roomType == (int)RoomTypeEnum.OTHER)
        {
            name = "其它";
        }
    }

    /// <summary>
    /// The inverse of Returnroomproperties. The match is exact string equality, so "厨房＋餐厅" must use
    /// the same full-width plus sign. An unknown or null name leaves RoomTypeId at 0.
    /// </summary>
    public void ReturnRoomTypeID(string name, out int RoomTypeId)
    {
		shareMethods.AddDiagnosisLogStrMessage( "ReturnRoomTypeID" );
        RoomTypeId = 0;

        if (name == "主卧")
        {
            RoomTypeId = (int)RoomTypeEnum.ZhuWo;
        }
        else if (name == "客厅")
        {
            RoomTypeId = (int)RoomTypeEnum.KeTing;
        }
        else if (name == "餐厅")
        {
            RoomTypeId = (int)RoomTypeEnum.CanTing;
        }
        else if (name == "厨房")
        {
            RoomTypeId = (int)RoomTypeEnum.ChuFang;
        }
        else if (name == "书房")
        {
            RoomTypeId = (int)RoomTypeEnum.ShuFang;
        }
        else if (name == "储藏室")
        {
            RoomTypeId = (int)RoomTypeEnum.CangChuShi;
        }
        else if (name == "次卧")
        {
            RoomTypeId = (int)RoomTypeEnum.CiWo;
        }
        else if (name == "客餐厅")
        {
            RoomTypeId = (int)RoomTypeEnum.KeCanTing;
        }
        else if (name == "儿童房")
        {
            RoomTypeId = (int)RoomTypeEnum.ERTONGFANG;
        }
        else if (name == "卫浴")
        {
            RoomTypeId = (int)RoomTypeEnum.WEIYU;
        }
        else if (name == "主卫")
        {
            RoomTypeId = (int)RoomTypeEnum.ZhuWei;
        }
        else if (name == "次卫")
        {
            RoomTypeId = (int)RoomTypeEnum.CiWei;
        }
        else if (name == "过道")
        {
            RoomTypeId = (int)RoomTypeEnum.GuoDao;
        }
        else if (name == "休闲阳台")
        {
            RoomTypeId = (int)RoomTypeEnum.XiuXianYangTai;
        }
        else if (name == "生活阳台")
        {
            RoomTypeId = (int)RoomTypeEnum.ShengHuoYangTai;
        }
        else if (name == "厨房＋餐厅")
        {
            RoomTypeId = (int)RoomTypeEnum.ChuZiCanT;
        }
        else if (name == "老板间")
        {
            RoomTypeId = (int)RoomTypeEnum.LaoBanJian;
        }
        else if (name == "前台")
        {
            RoomTypeId = (int)RoomTypeEnum.QianTai;
        }
        else if (name == "办公区")
        {
            RoomTypeId = (int)RoomTypeEnum.BanGongQu;
        }
        else if (name == "职员室")
        {
            RoomTypeId = (int)RoomTypeEnum.ZhiYuanShi;
        }
        else if (name == "会议室")
        {
            RoomTypeId = (int)RoomTypeEnum.HuiYiShi;
        }
        else if (name == "接待室")
        {
            RoomTypeId = (int)RoomTypeEnum.JieDaiShi;
        }
        else if (name == "休息间")
        {
            RoomTypeId = (int)RoomTypeEnum.XiuXiJ;
        }
        else if (name == "实验室")
        {
            RoomTypeId = (int)RoomTypeEnum.ShiYanShi;
        }
        else if (name == "教室")
        {
            RoomTypeId = (int)RoomTypeEnum.JiaoSHi;
        }
        else if (name == "礼堂")
        {
            RoomTypeId = (int)RoomTypeEnum.LiTang;
        }
        else if (name == "图书馆")
        {
            RoomTypeId = (int)RoomTypeEnum.TuShuGuan;
        }
        else if (name == "审判庭")
        {
            RoomTypeId = (int)RoomTypeEnum.SHenPanTing;
        }
        else if (name == "多媒体室")
        {
            RoomTypeId = (int)RoomTypeEnum.DuoMeiTBanGongShi;
        }
        else if (name == "一居")
        {
            RoomTypeId = (int)RoomTypeEnum.YiJu;
        }
        else if (name == "二居")
        {
            RoomTypeId = (int)RoomTypeEnum.ErJu;
        }
        else if (name == "三居")
        {
            RoomTypeId = (int)RoomTypeEnum.SanJu;
        }
        else if (name == "四居")
        {
            RoomTypeId = (int)RoomTypeEnum.SiJu;
        }
        else if (name == "五居")
        {
            RoomTypeId = (int)RoomTypeEnum.WuJu;
        }
        else if (name == "六居")
        {
            RoomTypeId = (int)RoomTypeEnum.LiuJu;
        }
        else if (name == "民用")
        {
            RoomTypeId = (int)RoomTypeEnum.MINYONG;
        }
        else if (name == "办公")
        {
            RoomTypeId = (int)RoomTypeEnum.BANGONG;
        }
        else if (name == "其它")
        {
            RoomTypeId = (int)RoomTypeEnum.OTHER;
        }
    }

    /// <summary>
    /// Returns the first wall in GetPointAllRelationWalls' order that shares curWall's begin point
    /// and is in curRoom's WallGUIDList, or null when there is none. Both arguments must be
    /// non-null.
    /// </summary>
    public RoomWallDto GetLastWall(RoomDto curRoom, RoomWallDto curWall)
    {
        RoomWallDto rw = null;

        RoomPointDto p = GetPointDataByGUID(curWall.BeginPointGUID);
        List<RoomWallDto> allw = GetPointAllRelationWalls(p);

        if (allw != null && allw.Count > 0)
        {
            foreach (RoomWallDto a in allw)
            {
                if (a.gUID != curWall.gUID && curRoom.WallGUIDList.Contains(a.gUID))
                {
                    rw = a;
                    break;
                }
            }
        }

        return rw;
    }

    /// <summary>
    /// The mirror of GetLastWall, using curWall's end point. It returns the first other wall of the
    /// room that touches that point, or null.
    /// </summary>
    public RoomWallDto GetNextWall(RoomDto curRoom, RoomWallDto curWall)
    {
        RoomWallDto rw = null;

        RoomPointDto p = GetPointDataByGUID(curWall.EndPointGUID);
        List<RoomWallDto> allw = GetPointAllRelationWalls(p);

        if (allw != null && allw.Count > 0)
        {
            foreach (RoomWallDto a in allw)
            {
                if (a.gUID != curWall.gUID && curRoom.WallGUIDList.Contains(a.gUID))
                {
                    rw = a;
                    break;
                }
            }
        }

        return rw;
    }

    /// <summary>
    /// Builds the colour-change payload for the current scheme. Sub-textures are grouped by room
    /// GUID, and each room lists its images.
    /// </summary>
    public ReturnTextureChangeColorsData GetCurTextureChangeColorsData()
    {
        ReturnTextureChangeColorsData curRoomBatchTextures = new ReturnTextureChangeColorsData();

        curRoomBatchTextures.solutionGUID = currentProgramData.gUID;
        curRoomBatchTextures.rooms = new List<ReturnTextureChangeColorsRoomData>();

        foreach (RoomProductSubTexture curPS in currentProgramData.roomProSubTexs)
        {
            // Skips null and deleted entries and those whose name contains "_xnt". After that, an
            // entry is kept only when ChangeColorGUID is longer than 4 characters and it has a
            // pattern image URL.
            if (curPS == null || curPS.DeleteStatus == (int)DeleteStatusEnum.Delete || curPS.subName.ToLower().Contains( "_xnt" ))
            {
                continue;
            }

            //这里只追加支持变色的图
            if (curPS.ChangeColorGUID == null || curPS.ChangeColorGUID.Length <= 4 || string.IsNullOrEmpty( curPS.GuiZaoNiTuAnImageURL ))
            {
                continue;
            }

            // A sub-texture with no room GUID is filed under the first non-deleted room. If there
            // is none, it goes under a null room GUID.
            string mroomGUID = curPS.roomGUID;
            if (mroomGUID == null)
            {
                foreach (RoomDto room in currentProgramData.RoomList)
                {
                    if(room == null || room.DeleteStatus == (int)DeleteStatusEnum.Delete)
                    {
                        continue;
                    }

                    mroomGUID = room.gUID;
                    break;
                }
            }

            // Looks for an existing group with the same room GUID and appends to it. Otherwise a
            // new group is created. For example, entries in rooms R1, R2, R1 give two groups, and
            // R1 holds two images.
            bool isAdd = true;

            foreach (ReturnTextureChangeColorsRoomData roomImage in curRoomBatchTextures.rooms)
            {
                if (roomImage.roomGUID == mroomGUID)
                {
                    isAdd = false;
                    ReturnTextureChangeColorsImageData tempImage = new ReturnTextureChangeColorsImageData();
                    tempImage.guid = curPS.gUID;
                    // MakeupID must be a decimal integer string. int.Parse throws on null or other
                    // text, which ends the whole method.
                    tempImage.textureID = int.Parse(curPS.MakeupID);
                    tempImage.targetGUID = curPS.roomProductGUID;
                    tempImage.imageurl = curPS.GuiZaoNiTuAnImageURL;
                    tempImage.imageguid = curPS.ChangeColorGUID;

                    roomImage.images.Add(tempImage);

                    break;
                }
            }
            if (isAdd)
            {
                ReturnTextureChangeColorsRoomData tt = new ReturnTextureChangeColorsRoomData();

                tt.roomGUID = mroomGUID;
                if(tt.images == null)
                {
                    tt.images = new List<ReturnTextureChangeColorsImageData>();
                }

                ReturnTextureChangeColorsImageData tempImage = new ReturnTextureChangeColorsImageData();
				tempImage.guid = curPS.gUID;
				tempImage.textureID = int.Parse( curPS.MakeupID );
				tempImage.targetGUID = curPS.roomProductGUID;
				tempImage.imageurl = curPS.GuiZaoNiTuAnImageURL;
				tempImage.imageguid = curPS.ChangeColorGUID;

				tt.images.Add(tempImage);

				curRoomBatchTextures.rooms.Add(tt);
            }
        }

        return curRoomBatchTextures;
    }

	/// <summary>
	/// 获得产品价格id方法。目前给开单软件使用
	/// </summary>
	public void getproductPriceID ()
	{
		// Serialises the grouped textures of the clicked room to JSON with LitJson and passes them
		// to the controller. Calling GetChangeTextures also refreshes the two price lists kept on
		// this class.
		ProductTitleData dt = new ProductTitleData ();
		dt.textures = GetChangeTextures ();

		string js = JsonMapper.ToJson (dt);
		CSencesController.Instance.fnReturnBatchChangeReturnTextures (js);
	}
	/// <summary>
	/// <para>获取当前变色的触发状态</para>
	/// </summary>
	public void SetBatchChangeTexturesBtnStatus ()
	{
		shareMethods.AddDiagnosisLogStrMessage( "SetBatchChangeTexturesBtnStatus " );
		// The batch colour-change button is shown only in 3D mode and only when the clicked room
		// has at least one texture title shared by two or more placed products. Otherwise it is
		// hidden.
		if ( is3D ) {
			List<Textures> textures = GetChangeTextures ();
			shareMethods.AddDiagnosisLogStrMessage( "SetBatchChangeTexturesBtnStatus ShareMethods.currentClickRoomGUID = " + ShareMethods.currentClickRoomGUID );
			if ( textures.Count > 0 ) {
				CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus ("display");
			}
			else {
				CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus ("hide");
			}
		} else {
			CSencesController.Instance.fnSetBatchChangeTexturesBtnStatus ("hide");
		}
		
		
	}
	/// <summary>
	/// 获取产品可用变色贴图
	/// </summary>
	/// <returns></returns>
	private List<Textures> GetChangeTextures() {
		// Returns the texture titles that can be applied to more than one placed product in
		// currentClickRoomGUID. As a side step, it refreshes changeColorPriceOptionDetailsList and
		// changeColorPriceList for the same product IDs.
		List<Textures> textures = new List<Textures>();

		List<string> productIDList = new List<string> ();
		foreach ( RoomProductDto roomProduct in currentProgramData.RoomProductDtoList ) {
			if ( roomProduct == null || roomProduct.DeleteStatus == (int)DeleteStatusEnum.Delete ) {
				continue;
			}

			if ( roomProduct.RoomDtoGuid != currentClickRoomGUID ) {
				continue;
			}

			if ( !productIDList.Contains(roomProduct.productID) ) {
				productIDList.Add( roomProduct.productID ) ;
			}
		}
		// The distinct product IDs of the room's live products are sent to the controller as one
		// comma-separated string.
		string productIDs = string.Join( ",", productIDList.ToArray() );
		//得到变色贴图选项
		changeColorPriceOptionDetailsList = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByProductIDs( productIDs );
		//得到价格选项。只用于变色。传递产品swatch
		changeColorPriceList = CSencesController.Instance.fnGetProductPriceAndDetails( productIDs );

		List<string> titlelist = new List<string>();

		// Groups option details by Title. titleCount counts every detail with that title, and
		// productIDs keeps each product ID once.
		foreach (ProductPriceOptionDetails detail in changeColorPriceOptionDetailsList)//遍历价格选项
		{
			if (!titlelist.Contains(detail.Title))//取到的title没有在titlelist之中，直接加入titlelist和textures容器
			{
				Textures newEntry = new Textures();
				newEntry.title = detail.Title;
				newEntry.productIDs = new List<string>();
				// Adding string.Empty turns productID into a string, so it can be compared with
				// RoomProductDto.productID below.
				newEntry.productIDs.Add( detail.productID + string.Empty );
				newEntry.titleCount = 1;
				newEntry.productCount = 0;
				textures.Add(newEntry);
				titlelist.Add(detail.Title);
			}
			else//取到的title已经存在，就遍历textures，对比是哪个title，将这个title对应的Count值增加
			{
				foreach (Textures entry in textures)
				{
					if (entry.title == detail.Title)
					{
						entry.titleCount++;
						if ( !entry.productIDs.Contains( detail.productID + string.Empty ) ) {
							entry.productIDs.Add( detail.productID + string.Empty );
						}
					}
				}
			}
		}
		//计算 贴图可变色产品数量
		foreach ( RoomProductDto roomProduct in currentProgramData.RoomProductDtoList ) {
			if ( roomProduct == null || roomProduct.DeleteStatus == (int)DeleteStatusEnum.Delete ) {
				continue;
			}

			if ( roomProduct.RoomDtoGuid != currentClickRoomGUID ) {
				continue;
			}
			// productCount counts placed instances, not distinct products. Two copies of the same
			// product in the room add 2 to each title that lists it.
			foreach ( Textures entry in textures ) {
				if ( entry.productIDs.Contains( roomProduct.productID ) ) {
					entry.productCount++;
				}
			}
		}
		//移除产品数量不大于1的贴图
		for ( int i = textures.Count - 1; i >= 0; i-- ) {
			// Titles that reach fewer than two placed products are dropped. For example, a title
			// listing products A and B stays with one A and one B placed (count 2), but is removed
			// with only one A placed (count 1). The loop runs backwards, so removals do not skip
			// entries.
			Textures entry = textures[ i ];
			if ( entry.productCount <= 1 ) {
				textures.Remove( entry );
			}
		}
		return textures;//返回textures的值
	}
}
