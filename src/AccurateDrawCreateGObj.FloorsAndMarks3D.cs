/*
 * Builds the Unity objects for a drawn plan: a floor mesh from a room's wall outline, and 3D
 * markers for floor marks, wall marks and beams. Drawing data comes from GaiaRoom, GaiaWall and
 * drawingEnginee.Result.DataContext. Positions are divided by ShareMethods.exceptNum before they
 * are placed, and each marker's scale is its specification size over a reference size. Marker
 * objects are named from their GUID plus a suffix. GetHasRender3D, SetHasRender3D and
 * RemoveHasRender3D track which GUIDs already have an object, so the room-level methods reuse,
 * rebuild or destroy objects they find by that name. A null room makes the room-level methods
 * treat every mark as part of the current room.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;


public partial class AccurateDrawCreateGObj:MonoBehaviour
{
    //生成地板(绘图模式)
    public void createRoom2DFloor(GaiaRoom room)
    {

        // A room with fewer than three points cannot enclose an area, so no floor is created or
        // changed, and any existing floor object keeps its old mesh.
        if (room.GetPoints().Count < 3)
            return;

        // The floor object is looked up by the room GUID and reused. The facsimile transparency
        // is applied again after the floor material is assigned.
        GameObject floorParentObj = ShareMethods.GetFloorGObj(room.GUID);

        // A new floor is made from floorPrefab as a child of DrawRoomScript's floors object. Its
        // name is the room GUID plus "_myFloor", and its "Floor" tag selects the Floor branch of
        // the UV step further down.
        if (floorParentObj == null)
        {
            floorParentObj = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
            floorParentObj.name = room.GUID + "_myFloor";
            floorParentObj.transform.localScale = new Vector3(1f,1f,1f);
            floorParentObj.tag = "Floor";
            floorParentObj.transform.localPosition = new Vector3(0, 0, 0);

            if (!DrawRoomScript.drawRoomScript.facsimileState)
            {
                floorParentObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            }
            else
            {
                floorParentObj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                floorParentObj.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
            }
        }

        //如果还没有装修好,就把地板变成灰色
        if (!room.roomIsSetted() && ShareMethods.currentProgramData.ProviderType==(int)ProviderType.Production)
        {
            // With the Production provider type, a room for which roomIsSetted() is false gets
            // GlobalObject.defFloorColorMat. Every other case, including any other provider type,
            // gets GlobalObject.defWallMat.
            floorParentObj.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
        }
        else
        {
            floorParentObj.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        }
        if (DrawRoomScript.drawRoomScript.facsimileState)
        {
            // Reading renderer.material gives this renderer its own material instance, so the
            // half-transparent colour does not change the shared GlobalObject material.
            Material floorMat = floorParentObj.GetComponent<Renderer>().material;
            floorMat.shader = Shader.Find("Transparent/Diffuse");
            Color floorColor = floorMat.color;
            floorColor.a = 0.5f;
            floorMat.color = floorColor;
        }

        // Outline vertices are gathered in wall order. Each wall adds its starting point (X and
        // Z), and an arc wall also adds its inner arc points, so the polygon follows the walls
        // around the room.
        List<Vector2> verticesVector2s = new List<Vector2>();

        foreach (GaiaWall wall in room.GetWalls())
        {
            // A wall whose real distance is under 0.1 adds no vertex, which keeps nearly
            // coincident points out of the polygon given to the triangulator.
            if (wall.GetWallRealDistance() < 0.1f)
                continue;
            verticesVector2s.Add(new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z));

            if(wall.isArcWall && wall.unityArcPoints!=null && wall.unityArcPoints.Count>0)
            {
                // The first and last arc points are skipped. With 5 arc points, those at indices
                // 1, 2 and 3 are added after the wall's starting point.
                for (var j = 1; j < (wall.unityArcPoints.Count-1); j++)
                {
                    Vector3 arcPoint = wall.unityArcPoints[j];
                    verticesVector2s.Add(new Vector2(arcPoint.x, arcPoint.y));
                }
            }
        }

        MeshFilter filter = (MeshFilter)floorParentObj.GetComponent(typeof(MeshFilter));
        Mesh mesh = filter.mesh;
        // Triangles are cleared before vertices because Unity rejects a vertex array smaller than
        // the indices the current triangles use. For the same reason, the new vertices are
        // assigned before the new triangles further down.
        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];
        //把坐标从UI界面上的2D坐标转换到unity的坐标
        Vector2[] v2S = new Vector2[verticesVector2s.Count];
        // v3S holds the same points divided by ShareMethods.exceptNum and is used only for
        // triangulation, while the mesh keeps the undivided coordinates from v2S. Both arrays have
        // the same order, so the triangle indices from one fit the other.
        Vector2[] v3S = new Vector2[verticesVector2s.Count];
        for (var i = 0; i < verticesVector2s.Count; i++)
        {
            var v = verticesVector2s[i];
            v2S[i] = new Vector2(v.x, v.y);
            v3S[i] = new Vector2(v.x/ShareMethods.exceptNum, v.y / ShareMethods.exceptNum);
        }
        int[] triangles = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(v3S);
        // Vertices lie in the local X-Y plane with z set to 0, so the floor's placement in the
        // scene comes from the object's transform.
        Vector3[] v3s = new Vector3[v2S.Length];
        for (var i = 0; i < v2S.Length; i++)
        {
            var v = v2S[i];
            v3s[i] = new Vector3(v.x, v.y, 0);
        }

        mesh.vertices = v3s;
        mesh.triangles = triangles;
        // UVs start as the raw X-Y coordinates. The same array feeds the area calculation before
        // the UVs may be replaced in the tag branch below.
        Vector2[] uvs = new Vector2[v3s.Length];
        for (int i = 0; i < v3s.Length; i++)
        {
            uvs[i] = new Vector2(v3s[i].x, v3s[i].y);
        }

        //计算当前封闭的面积

        UILabel areaLabel = floorParentObj.transform.Find("AreaLabel").GetComponent<UILabel>();
        // The polygon area in raw units is divided by exceptNum twice, once for each axis, and
        // then 0.01 is added before formatting to two decimals. For example, if exceptNum were
        // 1000, a raw area of 12,000,000 would show as 12.01㎡.
        float floorArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(uvs) / ShareMethods.exceptNum / ShareMethods.exceptNum+0.01f;
        areaLabel.text = floorArea.ToString("0.00") + "㎡";

        //中文名称
        UILabel nameLabel = floorParentObj.transform.Find("NameLabel").GetComponent<UILabel>();


        string chineseName = null;
        // Returnroomproperties fills chineseName from room.RoomType through its out parameter, and
        // that text becomes the name label.
        ShareMethods.shareMethods.Returnroomproperties(room.RoomType,out chineseName);

        nameLabel.text = chineseName;
        //设置中文和面积文本框的本地坐标
        ShareMethods.setAreaAndNameLabelLocalPosition(areaLabel, nameLabel, verticesVector2s);
        mesh.uv = uvs;
        // The tag picks the UV path. A "Celling" object gets UVs from SetPolygonUV using its main
        // texture. A "Floor" object keeps the raw UVs, has bounds and normals recalculated, and is
        // then passed to Refresh2DFloorMesh with defFloorUVScale on both axes. A floor created by
        // this method is tagged "Floor".
        if (floorParentObj.CompareTag("Celling"))
        {
            mesh.uv = ShareMethods.SetPolygonUV(uvs, (Texture2D)floorParentObj.GetComponent<Renderer>().material.mainTexture, v2S);
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
        }
        else if (floorParentObj.CompareTag("Floor"))
        {
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            ShareMethods.Refresh2DFloorMesh(floorParentObj,ShareMethods.defFloorUVScale,ShareMethods.defFloorUVScale);
        }

        //添加碰撞器
        if (floorParentObj.GetComponent<MeshCollider>() != null)
        {
            // Every existing MeshCollider is destroyed and one new collider is added, so clicks
            // follow the rebuilt outline. Object.Destroy takes effect at the end of the frame, so
            // the old colliders still exist until then.
            MeshCollider[] meshColliders = floorParentObj.GetComponents<MeshCollider>();
            foreach (MeshCollider m in meshColliders)
            {
                UnityEngine.Object.Destroy(m);
            }
        }
        // A MeshCollider added this way takes the object's current MeshFilter mesh, which has just
        // been rebuilt.
        MeshCollider meshcol = floorParentObj.AddComponent<MeshCollider>();
    }

    /// <summary>
    /// Creates, updates or removes a 3D marker for every floor mark in the drawing. A mark in the
    /// given room, or any mark when the room is null, is placed and scaled. A mark outside the room
    /// that still has a rendered object loses its flag and its object.
    /// </summary>
    public void createFloorMark3DGobjByRoom(GaiaRoom _curRoom)
    {
        //获取2D绘图界面的下水位,地漏
        List<Attachment.RoomFloorMark> roomFloorMarks =
            drawingEnginee.Result.DataContext.GetRoomFloorMarks();

        foreach (Attachment.RoomFloorMark floorMark in roomFloorMarks)
        {
            //如果_curRoom=null,就显示所有的对象,否则,只显示相同GUID的对象
            bool isCurRoom = true;
            if (_curRoom != null && floorMark.Room.GUID != _curRoom.GUID)
            {
                isCurRoom = false;
            }

            // The texture depends only on the mark type. WashingMachineFloor reuses the
            // shangshuiwei texture of WaterLevelAbove, and a type not listed leaves markTexture
            // null, so that marker gets no main texture.
            Texture2D markTexture = null;
            //形体类型 0:排水孔,1:地漏,2:上水位,3:下水位  4 洗衣机
            switch (floorMark.RoomFloorMarkType)
            {
                case Attachment.RoomFloorMarkType.MultipleTube:
                    markTexture = zhuzi3D;
                    break;
                case Attachment.RoomFloorMarkType.DrainHole:
                    markTexture = matongwei;
                    break;
                case Attachment.RoomFloorMarkType.FloorDrain:
                    markTexture = dilou;
                    break;
                case Attachment.RoomFloorMarkType.WaterLevelAbove:
                    markTexture = shangshuiwei;
                    break;
                case Attachment.RoomFloorMarkType.WaterLevelUnder:
                    markTexture = xiashuiwei;
                    break;
                case Attachment.RoomFloorMarkType.WashingMachineFloor:
                    markTexture = shangshuiwei;
                    break;
            }

            if (isCurRoom)
            {
                //洗衣机柜有产品的地方不显示
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(floorMark.GUID);
                // A mark whose GUID has product data with a nonzero productID gets no marker, and
                // any object it already has is left untouched. productID must parse as an int, or
                // int.Parse throws.
                if (roomProductDto != null && int.Parse(roomProductDto.productID) != 0)
                {
                    continue;
                }

                GameObject floorMark3DGObj = null;
                // The render flag and the object name "<GUID>_3DFloorMark" must stay in step. If
                // the flag is set but no object with that name is found (GameObject.Find only sees
                // active objects), a new prefab instance is made and the flag is left as it is.
                if (!GetHasRender3D(floorMark.GUID))
                {
                    SetHasRender3D(floorMark.GUID);
                    floorMark3DGObj = Object.Instantiate(my3DFloorMarkPrefab);
                    floorMark3DGObj.name = floorMark.GUID + "_3DFloorMark";
                }
                else
                {
                    floorMark3DGObj = GameObject.Find(floorMark.GUID + "_3DFloorMark");
                    if (floorMark3DGObj == null)
                    {
                        floorMark3DGObj = Object.Instantiate(my3DFloorMarkPrefab);
                        floorMark3DGObj.name = floorMark.GUID + "_3DFloorMark";
                    }
                }

                #region

                // Position is divided by exceptNum, the same as the floor vertices. Each scale
                // axis is the mark's specification size over the matching floorMarkDefault value,
                // so a length twice floorMarkDefaultLength gives an x scale of 2.
                floorMark3DGObj.transform.localPosition = floorMark.Position / ShareMethods.exceptNum;
                float scLegth = (float) floorMark.Specification.Length / floorMarkDefaultLength;
                float scHeight = (float) floorMark.Specification.Height / floorMarkDefaultHeight;
                float scWidth = (float) floorMark.Specification.Width / floorMarkDefaultWidth;
                floorMark3DGObj.transform.localScale = new Vector3(scLegth, scHeight, scWidth);

                //显示标志位图片
                GameObject texture3DGObject = floorMark3DGObj.transform.Find("FloorMakr_3DPrefab").gameObject;
                //把数据保存到GameObject里面
                FloorMarkData floorMarkData = texture3DGObject.AddComponent<FloorMarkData>();
                // FloorMarkData on the textured child links a clicked marker back to its
                // RoomFloorMark.
                floorMarkData.myRoomFloorMark = floorMark;
                //贴图
                texture3DGObject.GetComponent<Renderer>().material.mainTexture = markTexture;

                //点击碰撞和小的mark点缩放比例
                float scValueL = scLegth;
                float scWidthL = scWidth;


                // Traced through the three checks: a length scale of 0.3 becomes 0.6, the collider
                // is first sized to (0.6, height, width), and then 0.6 > 0.4 resets it to a 0.2
                // cube. Any length or width scale other than exactly 0.4 ends in the 0.2 cube.
                // Only when both are exactly 0.4 does the prefab's own collider size remain.
                if (scValueL < 0.4f)
                {
                    scValueL = 0.6f;
                    texture3DGObject.GetComponent<BoxCollider>().size = new Vector3(scValueL, scHeight, scWidthL);
                }
                if (scWidthL < 0.4f)
                {
                    scWidthL = 0.6f;
                    texture3DGObject.GetComponent<BoxCollider>().size = new Vector3(scValueL, scHeight, scWidthL);
                }
                if (scValueL > 0.4f || scWidthL > 0.4f)
                {
                    texture3DGObject.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
                }

                //预制体中的BoxSize用于控制点中的位置大小
                GameObject sizeBoxObject = ShareMethods.GetSubGameObjectBySubName(texture3DGObject, "BoxSize");
                // The BoxSize child's collider is set to 0.2 by 0.001 by 0.2 in its local space,
                // so the parent's scale still stretches it.
                sizeBoxObject.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.001f, 0.2f);

                #endregion
            }
            else
            {
                //如果楼层发生了变化,删除那些不再该楼层的形体
                if (GetHasRender3D(floorMark.GUID))
                {
                    // The flag is removed before the object is destroyed, so a later call does not
                    // try to reuse an object that is gone. The object is found by the same
                    // GUID-based name used when it was created.
                    RemoveHasRender3D(floorMark.GUID);
                    GameObject floorMarkGO = GameObject.Find(floorMark.GUID + "_3DFloorMark");
                    Destroy(floorMarkGO);
                }
            }
        }
    }

    /// <summary>
    /// Builds or reuses the 3D marker for one floor mark, with no room filter. It follows the same
    /// steps as the in-room branch of createFloorMark3DGobjByRoom: texture by type, product check,
    /// flag and name lookup, position and scale, then colliders.
    /// </summary>
    public void createFloorMark3DGobjByGaiaRoom(Attachment.RoomFloorMark _floorMark)
    {
        Texture2D markTexture = null;
        //形体类型 0:排水孔,1:地漏,2:上水位,3:下水位  4 洗衣机
        switch (_floorMark.RoomFloorMarkType)
        {
            case Attachment.RoomFloorMarkType.MultipleTube:
                markTexture = zhuzi3D;
                break;
            case Attachment.RoomFloorMarkType.DrainHole:
                markTexture = matongwei;
                break;
            case Attachment.RoomFloorMarkType.FloorDrain:
                markTexture = dilou;
                break;
            case Attachment.RoomFloorMarkType.WaterLevelAbove:
                markTexture = shangshuiwei;
                break;
            case Attachment.RoomFloorMarkType.WaterLevelUnder:
                markTexture = xiashuiwei;
                break;
            case Attachment.RoomFloorMarkType.WashingMachineFloor:
                markTexture = shangshuiwei;
                break;
        }

        RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(_floorMark.GUID);
        // Returns before any object is created or changed when product data with a nonzero
        // productID exists for this GUID.
        if (roomProductDto != null && int.Parse(roomProductDto.productID) != 0)
            return;

        GameObject floorMark3DGObj = null;
        if (!GetHasRender3D(_floorMark.GUID))
        {
            SetHasRender3D(_floorMark.GUID);
            floorMark3DGObj = Object.Instantiate(my3DFloorMarkPrefab);
            floorMark3DGObj.name = _floorMark.GUID + "_3DFloorMark";
        }
        else
        {
            floorMark3DGObj = GameObject.Find(_floorMark.GUID + "_3DFloorMark");
            if (floorMark3DGObj == null)
            {
                floorMark3DGObj = Object.Instantiate(my3DFloorMarkPrefab);
                floorMark3DGObj.name = _floorMark.GUID + "_3DFloorMark";
            }
        }

        #region

        floorMark3DGObj.transform.localPosition = _floorMark.Position / ShareMethods.exceptNum;
        float scLegth = (float) _floorMark.Specification.Length /
                        floorMarkDefaultLength;
        float scHeight = (float) _floorMark.Specification.Height /
                         floorMarkDefaultHeight;
        float scWidth = (float) _floorMark.Specification.Width /
                        floorMarkDefaultWidth;
        floorMark3DGObj.transform.localScale = new Vector3(scLegth, scHeight, scWidth);

        //显示标志位图片
        GameObject texture3DGObject =
            floorMark3DGObj.transform.Find("FloorMakr_3DPrefab").gameObject;
        //把数据保存到GameObject里面
        FloorMarkData floorMarkData =
            texture3DGObject.AddComponent<FloorMarkData>();
        floorMarkData.myRoomFloorMark = _floorMark;
        //贴图
        texture3DGObject.GetComponent<Renderer>().material.mainTexture =
            markTexture;

        //点击碰撞和小的mark点缩放比例
        float scValueL = scLegth;
        float scWidthL = scWidth;

        // The same trace as in the room version applies: the collider ends as a 0.2 cube unless
        // both the length and width scales are exactly 0.4.
        if (scValueL < 0.4f)
        {
            scValueL = 0.6f;
            texture3DGObject.GetComponent<BoxCollider>().size =
                new Vector3(scValueL, scHeight, scWidthL);
        }
        if (scWidthL < 0.4f)
        {
            scWidthL = 0.6f;
            texture3DGObject.GetComponent<BoxCollider>().size =
                new Vector3(scValueL, scHeight, scWidthL);
        }


        if (scValueL > 0.4f || scWidthL > 0.4f)
        {
            texture3DGObject.GetComponent<BoxCollider>().size =
                new Vector3(0.2f, 0.2f, 0.2f);
        }

        //预制体中的BoxSize用于控制点中的位置大小
        GameObject sizeBoxObject =
            ShareMethods.GetSubGameObjectBySubName(texture3DGObject, "BoxSize");
        sizeBoxObject.GetComponent<BoxCollider>().size =
            new Vector3(0.2f, 0.001f, 0.2f);

        #endregion
    }

    public void addNewRoomByDoubleFace(GameObject point)
    {
        GameObject parentPoint = point.transform.parent.transform.parent
            .transform.parent.gameObject;
    }

    /// <summary>
    /// Brings the 3D objects for wall marks and beams in line with the drawing. With a room, only
    /// marks on its walls and beams of that room count as current, and with null, every mark and
    /// beam counts. isGo3D decides whether objects outside the room are destroyed.
    /// </summary>
    public void createWallMark3DGobjByRoom(GaiaRoom _curRoom, bool isGo3D)
    {
        //获取2D绘图界面的门/窗
        List<Attachment.WallMark> wallMarks =
            drawingEnginee.Result.DataContext.GetWallMarks();
        //获取主梁/多管
        List<Attachment.Beam> beams =
            drawingEnginee.Result.DataContext.GetBeams();

        //需要处理的Mark
        List<string> wallMarkList = new List<string>();
        //需要处理的Beams
        List<string> beamsList = new List<string>();

        // These GUID lists hold the room's own wall marks and beams. Each mark and beam in the
        // whole drawing is then tested for membership by GUID.
        if (_curRoom != null)
        {
            List<GaiaWall> walls = _curRoom.GetWalls();
            foreach (GaiaWall wall in walls)
            {
                List<Attachment.WallMark> wallMarks_t = wall.GetRoomWallMarks();
                if (wallMarks_t.Count > 0)
                {
                    foreach (Attachment.WallMark wallMark in wallMarks_t)
                    {
                        wallMarkList.Add(wallMark.GUID);
                    }
                }
            }

            List<Attachment.Beam> beams_t = _curRoom.GetBeams();
            if (beams_t.Count > 0)
            {
                foreach (Attachment.Beam beam in beams_t)
                {
                    beamsList.Add(beam.GUID);
                }
            }
        }

        if (wallMarks != null && wallMarks.Count > 0)
        {
            foreach (Attachment.WallMark wallMark in wallMarks)
            {
                // A wall mark with no wall, or whose wall GUID no longer resolves to a GaiaWall,
                // is skipped entirely: it is neither built nor removed.
                if (wallMark.Wall == null || AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallMark.Wall.GUID) == null)
                    continue;
                //如果_curRoom=null,就显示所有的对象,否则,只显示相同GUID的对象
                bool isCurRoom = true;
                if (_curRoom != null)
                {
                    if (!wallMarkList.Contains(wallMark.GUID))
                        isCurRoom = false;
                }

                if (isCurRoom)
                {
                    if (!GetHasRender3D(wallMark.GUID))
                    {
                        //生成3D模型
                        create3DWallMark(wallMark);
                    }
                    else
                    {
                        //有可能改变长高,重新生成

                        GameObject wallMarkObj =
                            GameObject.Find(wallMark.GUID + "_3DWallMark");
                        // Destroy is deferred to the end of the frame and the render flag is still
                        // set. create3DWallMark therefore finds the same old object by name and
                        // removes it at once with DestroyImmediate before it builds the new one.
                        Destroy(wallMarkObj);
                        create3DWallMark(wallMark);
                    }
                }
                else
                {
                    //如果是在从3D模式切换到2D模式,需要销毁真实的模型
                    if (isGo3D)
                    {
                        // Marks outside the room are removed only when isGo3D is true. Otherwise
                        // their objects and flags are left as they are.
                        RemoveHasRender3D(wallMark.GUID);
                        GameObject wallMarkObj = GameObject.Find(wallMark.GUID + "_3DWallMark");
                        Destroy(wallMarkObj);
                    }
                }
            }
        }

        //如果是在从3D模式切换到2D模式,需要销毁真实的主梁模型
        if (beams != null && beams.Count > 0)
        {
            foreach (Attachment.Beam beam in beams)
            {
                bool isCurRoom = true;
                if (_curRoom != null)
                {
                    if (!beamsList.Contains(beam.GUID))
                        isCurRoom = false;
                }
                if (isCurRoom)
                {
                    // Unlike wall marks, a beam that is already rendered is not rebuilt, so a
                    // changed specification size is not applied here. A beam whose GUID has data
                    // from GetRoomDtoDataByProduct is not built either.
                    if (!GetHasRender3D(beam.GUID) && ShareMethods.GetRoomDtoDataByProduct(beam.GUID) == null)
                    {
                        create3DBeam(beam);
                    }
                }
                else if (isGo3D)
                {
                    RemoveHasRender3D(beam.GUID);
                    GameObject wallMarkObj =
                        GameObject.Find(beam.GUID + "_3DBeam");
                    Destroy(wallMarkObj);
                }
            }
        }
    }

    #region 创建3D的主梁

    /// <summary>
    /// Instantiates a beam marker from my3DBeamPrefab, textured with zhuzi3D, and sets the render
    /// flag first. The prefab's first child carries the BeamData and the texture, so the child
    /// order in the prefab matters. Rotation is reset to identity, the position is divided by
    /// exceptNum, and scale uses the floorMarkDefault dimensions.
    /// </summary>
    private void create3DBeam(Attachment.Beam beam)
    {
        Texture2D beamTexture = zhuzi3D;

        SetHasRender3D(beam.GUID);
        GameObject beamObject = Object.Instantiate(my3DBeamPrefab);
        //有效的贴图对象
        GameObject beamTextureObject = beamObject.transform.GetChild(0).gameObject;
        //把数据保存到GameObject里面
        BeamData beamData = beamTextureObject.AddComponent<BeamData>();
        beamData.myBeam = beam;

        beamObject.name = beam.GUID + "_3DBeam";

        beamTextureObject.GetComponent<Renderer>().material.mainTexture = beamTexture;
        beamObject.transform.localPosition = beam.Position / ShareMethods.exceptNum;
        beamObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        float scLegth = (float)beam.Specification.Length / floorMarkDefaultLength;
        float scHeight = (float)beam.Specification.Height / floorMarkDefaultHeight;
        float scWidth = (float)beam.Specification.Width / floorMarkDefaultWidth;
        beamObject.transform.localScale = new Vector3(scLegth, scHeight, scWidth);
    }

    #endregion

    #region 在墙上显示Mark投影块

    /// <summary>
    /// Builds the 3D marker for one wall mark. It removes any earlier object for the GUID,
    /// instantiates the prefab for the mark's type, attaches WallMarkData, then places, rotates and
    /// scales the marker along its wall.
    /// </summary>
    public void create3DWallMark(Attachment.WallMark wallMark)
    {
        if (wallMark == null || wallMark.Wall == null)
            return;

        // DestroyImmediate is used so the old object is gone before the new one takes the same
        // name. Otherwise a later GameObject.Find by that name could still return the old object.
        if (GetHasRender3D(wallMark.GUID))
        {
            RemoveHasRender3D(wallMark.GUID);
            GameObject wallMarkObj = GameObject.Find(wallMark.GUID + "_3DWallMark");
            DestroyImmediate(wallMarkObj);
        }

        Texture2D markTexture= null;

        //模型
        GameObject wallMark3DGObj=null;
        //贴图尺寸
        float scLegth=0;
        float scHeight = 0;
        float scWidth = 0;
        // Every handled type must assign wallMark3DGObj. An unlisted type leaves it null, and the Find
        // below then throws. A column, flue or beam takes the common prefab with its default sizes.
        switch (wallMark.WallMarkType)
        {
            // Each axis divides the specification size by the type's reference size, so a mark
            // exactly as long as wallMarkBiGuaLuLength gets an x scale of 1.
            case Attachment.WallMarkType.BiGuaLu:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkBiGuaLuPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkBiGuaLuLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkBiGuaLuHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkBiGuaLuWidth;
                break;
            case Attachment.WallMarkType.KaiGuangWeiZhi:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkKaiGuanPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkKaiGuanLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkKaiGuanHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkKaiGuanWidth;
                break;
            case Attachment.WallMarkType.KongTiaoWeiZhi:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkKongTiaoPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkKongTiaoLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkKongTiaoHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkKongTiaoWidth;
                break;
            case Attachment.WallMarkType.NuanQiPian:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkNuanQiPianPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkNuanQiPianLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkNuanQiPianHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkNuanQiPianWidth;
                break;
            case Attachment.WallMarkType.RuoDianXiang:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkRuoDianXiangPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkDianXiangLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkDianXiangHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkDianXiangWidth;
                break;
            case Attachment.WallMarkType.RanQiBiao:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkRanQiBiaoPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkRanQiBiaoLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkRanQiBiaoHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkRanQiBiaoWidth;
                break;
            // RuoDianXiang2 uses the same prefab and the same DianXiang reference sizes as
            // RuoDianXiang.
            case Attachment.WallMarkType.RuoDianXiang2:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkRuoDianXiangPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkDianXiangLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkDianXiangHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkDianXiangWidth;
                break;
            // SanKong, WuKong and YouXian each have their own prefab but divide by the WangKou
            // reference sizes.
            case Attachment.WallMarkType.SanKong:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkSanKongPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                break;
            case Attachment.WallMarkType.ShuiBiao:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkShuiBiaoPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkShuiBiaoLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkShuiBiaoHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkShuiBiaoWidth;
                break;
            case Attachment.WallMarkType.WangKou:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkWangKouPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                break;
            case Attachment.WallMarkType.WuKong:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkWuKongPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                break;
            case Attachment.WallMarkType.WallPole:
            case Attachment.WallMarkType.SmokeExhause:
            case Attachment.WallMarkType.HouseBeam:
            case Attachment.WallMarkType.CommonWindows:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkDefaultLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkDefaultHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkDefaultWidth;
                break;
            // Both door types use the common prefab. Whether they stay in the scene is decided at
            // the end of this method.
            case Attachment.WallMarkType.CommonDoor:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkPrefab);
                // 设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkDefaultLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkDefaultHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkDefaultWidth;
                break;
            case Attachment.WallMarkType.ConstructDoor:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkDefaultLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkDefaultHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkDefaultWidth;
                break;
            case Attachment.WallMarkType.YouXian:
                wallMark3DGObj = Object.Instantiate(my3DWallMarkYouXianPrefab);
                //设置U方向贴图尺寸比例
                scLegth = (float)wallMark.Specification.Length / wallMarkWangKouLength;
                scHeight = (float)wallMark.Specification.Height / wallMarkWangKouHeight;
                scWidth = (float)wallMark.Specification.Width / wallMarkWangKouWidth;
                break;
        }
        //表示真实模型已经显示
        SetHasRender3D(wallMark.GUID);
        //把数据保存到GameObject里面
        GameObject texture3DGObject = wallMark3DGObj.transform.Find("3DWallMark").gameObject;
        // WallMarkData on the "3DWallMark" child lets a clicked marker lead back to its WallMark.
        // The root's GUID-based name is the key that later rebuilds and removals use to find it.
        WallMarkData wallMarksData = texture3DGObject.AddComponent<WallMarkData>();
        wallMarksData.myWallMark = wallMark;
        wallMark3DGObj.name = wallMark.GUID + "_3DWallMark";

        GameObject planeTextureGobj =
            wallMark3DGObj.transform.Find("3DWallMark").gameObject;

        //位置
        wallMark3DGObj.transform.localPosition = wallMark.Position / ShareMethods.exceptNum;
        //旋转
        //强制显示墙面,因为UNITY显示墙面的时候逆时针的
        Vector2 wallStartV2 = new Vector2(wallMark.Wall.StartingPoint.ToVector3().x,
            wallMark.Wall.StartingPoint.ToVector3().z);
        // The wall direction is taken in the X-Z plane from its start and end points, and
        // anglefromLine turns it into the Y rotation so the marker lines up with its wall.
        Vector2 wallEndV2 = new Vector2(wallMark.Wall.EndingPoint.ToVector3().x,
            wallMark.Wall.EndingPoint.ToVector3().z);
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartV2, wallEndV2);
        //因为顺时针和逆时针方向不一样,逆时针为正,顺时针为负
        wallMark3DGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, -angle, 0));
        wallMark3DGObj.transform.localScale = new Vector3(scLegth, scHeight, scWidth);


        //点击碰撞和小的mark点缩放比例
        float scValueL = 0.2f;
        float scWidthL = 0.2f;
        if (scLegth < 0.6f)
        {
            scValueL = scLegth + 0.2f;
        }
        if (scHeight < 0.6f)
        {
            scWidthL = scHeight + 0.2f;
        }
        GameObject markModelGObj =
            ShareMethods.GetSubGameObjectBySubName(wallMark3DGObj, "3DWallMark");
        // A BoxCollider added at runtime is fitted by Unity to the child's mesh bounds, so the
        // click area follows the marker's shape.
        markModelGObj.AddComponent<BoxCollider>();
        //预制体中的BoxSize用于控制点中的位置大小
        GameObject sizeBoxObject =
            ShareMethods.GetSubGameObjectBySubName(markModelGObj, "BoxSize");
        // The BoxSize child's collider is set to 0.2 by 0.1 by 0.2 and the child is activated,
        // giving a fixed pick box inside the marker.
        sizeBoxObject.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.2f);
        sizeBoxObject.SetActive(true);

        // When showEditWallMark3D is off, door markers are destroyed right after they are built,
        // while their render flag stays set.
        if (wallMark.WallMarkType == Attachment.WallMarkType.ConstructDoor ||
            wallMark.WallMarkType == Attachment.WallMarkType.CommonDoor)
        {
            if (!AccurateDrawShareMathods.current.showEditWallMark3D)
            {
                DestroyImmediate(wallMark3DGObj);
            }
        }
    }

    #endregion
}
