/*
 * Looks up and reshapes the floor-plan model held in currentProgramData, and finds the scene
 * GameObjects that display it. The model holds rooms, walls, points and products keyed by GUID
 * strings. Walls reference points only through BeginPointGUID and EndPointGUID, and rooms
 * reference walls, points and products through GUID lists, so most methods are linear scans that
 * resolve those strings and often skip entries whose DeleteStatus is 1. Scene lookups match
 * GameObject names against GUIDs, some by exact equality and some by substring, and two methods
 * branch on ProviderVersion to choose between two ways of finding walls. Geometry helpers turn
 * point coordinates into Vector2 values, pass them to DrawRoomScript's shared math object, and use
 * the results to tell which room lies on each side of a wall. RefreshAllWall is the only method
 * here that rewrites WallList.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

#endregion

public partial class ShareMethods : MonoBehaviour
{
    //绘制一个网格模型（用于显示方案的地板，天花板数据）
    public static Mesh DrawMesh(Vector3[] vs, Vector2[] uvs, int[] ts)
    {
        shareMethods.AddDiagnosisLogStrMessage("DrawMesh");
        Mesh mesh = new Mesh();
        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count, and uvs must hold one entry per vertex. Bounds and normals are
        // recalculated last so they reflect the final geometry.
        mesh.vertices = vs;
        mesh.uv = uvs;
        mesh.triangles = ts;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        return mesh;
    }

    //查询2D墙体两侧所在的区域
    public static void Get2DWallMeshInRoom(RoomWallDto _wall, out RoomDto meshAInRoom, out RoomDto meshBInRoom)
    {
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallMeshInRoom start");
        meshAInRoom = null;
        meshBInRoom = null;
        if (_wall != null)
        {
            RoomPointDto beginP = null;
            RoomPointDto endP = null;
            // Both endpoints must resolve from PointList; if either does not, both outputs stay
            // null.
            GetWallBeginAndEndPoint(_wall, out beginP, out endP);
            if (beginP != null && endP != null)
            {
                // getp gets the wall's endpoints and a fixed 30, and only its first four results
                // are used. The midpoint of entries 0 and 1 probes one side of the wall, and the
                // midpoint of entries 3 and 2 probes the other side.
                Vector2[] V2s = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)beginP.x, (float)beginP.y),
                                                                                      new Vector2((float)endP.x, (float)endP.y), 30);
                Vector2 firstV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(V2s[0], V2s[1]);
                Vector2 firstEndV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(V2s[3], V2s[2]);

                // Each probe point is resolved to a room key by GetLoactionInRoomInside. The side
                // from entries 0 and 1 fills meshBInRoom and the side from entries 3 and 2 fills
                // meshAInRoom. A side with no room leaves its output null.
                string loaction = GetLoactionInRoomInside(firstV2);
                string lastLoaction = GetLoactionInRoomInside(firstEndV2);

                if (loaction != null)
                {
                    meshBInRoom = GetRoomDtoDataByGUID(loaction);
                }

                if (lastLoaction != null)
                {
                    meshAInRoom = GetRoomDtoDataByGUID(lastLoaction);
                }

            }
        }
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallMeshInRoom end");
    }

    //查询当前墙体显示3D效果时所在的区域
    public static RoomDto GetWallMeshInRoom(RoomWallDto _wall, GameObject _wallMesh)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom start");
        RoomDto meshA = null;
        // ProviderVersion 1 finds the room physically by raycasting from the 3D wall mesh; any
        // other version reads room membership from the data lists.
        if (currentProgramData.ProviderVersion == 1)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom ProviderVersion 1");
            if (_wallMesh != null)
            {
                MeshFilter MF = _wallMesh.GetComponent<MeshFilter>();
                // The midpoint of mesh vertices 1 and 0 is found by moving from one toward the
                // other by half their distance; for example, (0,2,0) and (4,2,0) give (2,2,0). The
                // mesh must have at least two vertices.
                Vector3 wallV3AB = MF.mesh.vertices[1];
                Vector3 wallV3CD = MF.mesh.vertices[0];
                Vector3 wallcenterV3 = Vector3.MoveTowards(wallV3AB, wallV3CD, Vector3.Distance(wallV3AB, wallV3CD) / 2.0f);
                // The ray goes straight down for up to 1000 units. The first hit in the returned
                // array whose collider is tagged Floor ends the search, and the part of its
                // collider name before the first underscore is looked up as the room key.
                RaycastHit[] Rhits = Physics.RaycastAll(wallcenterV3, Vector3.down, 1000);
                for (int i = 0; i < Rhits.Length; i++)
                {
                    if (Rhits[i].collider.CompareTag("Floor"))
                    {
                        meshA = ShareMethods.GetRoomDtoDataByGUID(Rhits[i].collider.name.Split('_')[0]);
                        break;
                    }
                }
            }
        }
        else
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom ProviderVersion 2");
            if (_wall != null)
            {
                // Only the first room whose WallGUIDList holds this wall is returned.
                // GetWallInRoom does not skip deleted rooms, and an empty result leaves meshA
                // null.
                List<RoomDto> meshComms = ShareMethods.GetWallInRoom(_wall.gUID);
                if (meshComms.Count > 0)
                {
                    meshA = meshComms[0];
                }
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom end");
        return meshA;
    }

    //通过区域数据和墙体数据查询合适位置
    public static string GetWallMeshInRoomByRoomDtoAndWallDto(RoomDto _room, RoomWallDto _wall, RoomPointDto _beginP, RoomPointDto _endP)
    {
        // Builds the room outline from PointGUIDList in list order, dropping points that are
        // missing or marked deleted. _room must be non-null.
        List<Vector2> roomV2List = new List<Vector2>();
        foreach (string pguid in _room.PointGUIDList)
        {
            RoomPointDto pD = ShareMethods.GetPointDataByGUID(pguid);
            if (pD == null || pD.DeleteStatus == 1)
            {
                continue;
            }

            Vector2 V2 = new Vector2((float)pD.x, (float)pD.y);
            roomV2List.Add(V2);
        }


        string setLoaction = "A";
        // Here getp gets the wall's thickness, so the two probes sit at the midpoints of the edge
        // from entry 0 to entry 1 and the edge from entry 2 to entry 3.
        Vector2[] V2s = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_beginP.x, (float)_beginP.y),
                                                                              new Vector2((float)_endP.x, (float)_endP.y),
                                                                                (float)_wall.thickness);
        Vector2 v0 = V2s[0];
        Vector2 v1 = V2s[1];
        Vector2 v2 = V2s[2];
        Vector2 v3 = V2s[3];

        // "A" is returned when the first edge midpoint passes isInPolygonOuterByVecs against the
        // room outline, and "B" when only the second one does. When neither passes, the default is
        // also "A". _wall and both points must be non-null.
        if (ShareMethods.isInPolygonOuterByVecs(roomV2List, Vector2.MoveTowards(v0, v1, Vector2.Distance(v0, v1) / 2.0f)))
        {
            setLoaction = "A";
        }
        else if (ShareMethods.isInPolygonOuterByVecs(roomV2List, Vector2.MoveTowards(v2, v3, Vector2.Distance(v2, v3) / 2.0f)))
        {
            setLoaction = "B";
        }

        return setLoaction;
    }

    //查询墙体踢脚线和顶线
    public static void GetWallTiJiaoXianAndDingXian(string wallGUID, string meshName, out GameObject tiJiaoXianGObj, out GameObject dingXianGObj)
    {
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian begin");
        // Children are matched when their lowercased name contains wallGUID + "_" + meshName
        // lowercased; for example, wall "W1" and mesh "A" match a child named "w1_a_line". In each
        // parent the first match in child order wins, and an output stays null when nothing
        // matches.
        string name = wallGUID + "_" + meshName;
        tiJiaoXianGObj = null;
        dingXianGObj = null;

        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
        {
            Transform currentTrans = GlobalObject.tijiaoxianParent.transform.GetChild(i);
            if (currentTrans == null || currentTrans.gameObject == null)
            {
                continue;
            }

            GameObject objCurrent = currentTrans.gameObject;
            if (objCurrent.name.ToLower().Contains(name.ToLower()))
            {
                tiJiaoXianGObj = objCurrent;
                break;
            }
        }
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian tijiaoxianParent end");

        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
        {
            Transform currentTrans = GlobalObject.dingxianParent.transform.GetChild(i);
            if (currentTrans == null || currentTrans.gameObject == null)
            {
                continue;
            }

            GameObject objCurrent = currentTrans.gameObject;
            if (objCurrent.name.ToLower().Contains(name.ToLower()))
            {
                dingXianGObj = objCurrent;
                break;
            }
        }
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian end");
    }

    /// <summary>
    /// Searches only the direct children of parentGObj for a name equal to subName, ignoring case.
    /// It returns the first match in child order, or null, including when either argument is null.
    /// </summary>
    public static GameObject GetSubGameObjectBySubName(GameObject parentGObj, string subName)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName");
        GameObject subGObj = null;
        if (parentGObj != null && subName != null)
        {
            for (int i = 0; i < parentGObj.transform.childCount; i++)
            {
                if (parentGObj.transform.GetChild(i).name.ToLower() == subName.ToLower())
                {
                    subGObj = parentGObj.transform.GetChild(i).gameObject;
                    break;
                }
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName end");
        return subGObj;
    }

    /// <summary>
    /// Unlike GetSubGameObjectBySubName, GetComponentsInChildren(true) covers every depth,
    /// including inactive objects and parentGObj itself. If the parent's own name matches, the
    /// parent is returned.
    /// </summary>
    public static GameObject GetSubGameObjectOnAllChildrenBySubName(GameObject parentGObj, string subName)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName");
        GameObject subGObj = null;
        if (parentGObj != null && subName != null)
        {
            Transform[] transList = parentGObj.transform.GetComponentsInChildren<Transform>(true);
            foreach (var item in transList)
            {
                if (item.name.ToLower() == subName.ToLower())
                {
                    subGObj = item.gameObject;
                    break;
                }
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName end");
        return subGObj;
    }



    /// <summary>
    /// Each output is the first non-null entry in its CHouse3D list whose name contains roomGUID as
    /// a substring; no match leaves that output null.
    /// </summary>
    public static void GetRoom3DCeilAnd3DFloorByRoomGUID(string roomGUID, out GameObject ceilGObj, out GameObject floorGObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID");
        ceilGObj = null;
        floorGObj = null;

        foreach (GameObject gObj in CHouse3D.all3DCeilingParent)
        {
            if (gObj != null && gObj.name.Contains(roomGUID))
            {
                ceilGObj = gObj;
                break;
            }
        }

        foreach (GameObject gObj in CHouse3D.all3DFloorParent)
        {
            if (gObj != null && gObj.name.Contains(roomGUID))
            {
                floorGObj = gObj;
                break;
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID end");
    }

    //查询包含该墙体的区域
    public static List<RoomDto> GetWallInRoom(string GUID)
    {
        // Includes rooms regardless of DeleteStatus. It returns an empty list, never null, when no
        // room lists the wall.
        shareMethods.AddDiagnosisLogStrMessage("GetWallInRoom");
        List<RoomDto> roomList = new List<RoomDto>();
        foreach (var item in currentProgramData.RoomList)
        {
            if (item == null)
                continue;

            if (item.WallGUIDList != null && item.WallGUIDList.Count > 0 && item.WallGUIDList.Contains(GUID))
            {
                roomList.Add(item);
                continue;
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("GetWallInRoom end");
        return roomList;
    }

    /// <summary>
    /// A non-deleted room matches when any GUID in its RoomProductDtoGUIDList contains the argument
    /// as a substring. Null is returned when no room matches, and every room's product list must be
    /// non-null.
    /// </summary>
    public static RoomDto GetRoomDtoDataByProduct(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoomDtoDataByProduct GUID = " + GUID);
        RoomDto data = null;
        foreach (var item in currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
                continue;

            foreach (string productGUID in item.RoomProductDtoGUIDList)
            {
                if (productGUID.Contains(GUID))
                {
                    data = item;
                    break;
                }
            }
        }
        return data;
    }

    //根据GUID查询区域数据
    public static RoomDto GetRoomDtoDataByGUID(string GUID)
    {
        // The matching runs the other way from GetRoomDtoDataByProduct: the argument must contain
        // the room GUID. A composite key such as roomGUID + "_" + suffix therefore still finds its
        // room. A null or empty argument returns null; otherwise the first non-deleted match in
        // RoomList wins.
        shareMethods.AddDiagnosisLogStrMessage("GetRoomDtoDataByGUID GUID = " + GUID);
        RoomDto data = null;
        foreach (var item in currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
                continue;

            if (GUID != null && GUID != string.Empty)
            {
                if (GUID.Contains(item.gUID))
                {
                    data = item;
                    break;
                }
            }
        }
        return data;
    }

    public static RoomPointDto GetPointDataByGUID(string GUID)
    {
        // Exact match over PointList, including deleted points; null when absent.
        return ShareMethods.currentProgramData.PointList.FirstOrDefault(t => t.gUID == GUID);
    }

    public static RoomPointDto GetPointDataByGUIDAndPointList(List<RoomPointDto> points, string GUID)
    {
        // The same exact lookup over a caller-supplied list, skipping null entries.
        shareMethods.AddDiagnosisLogStrMessage("GetPointDataByGUID GUID = " + GUID);
        RoomPointDto data = null;
        foreach (var item in points)
        {
            if (item == null)
                continue;

            if (item.gUID == GUID)
            {
                data = item;
                break;
            }
        }
        return data;
    }

    public static RoomProductDto GetProductDataByGUID(string GUID)
    {
        // A product matches when the argument contains its GUID; the first in RoomProductDtoList
        // order wins, and null entries or a null argument are passed over.
        shareMethods.AddDiagnosisLogStrMessage("GetProductDataByGUID GUID = " + GUID);
        RoomProductDto data = null;
        foreach (var item in currentProgramData.RoomProductDtoList)
        {
            if (GUID != null && item != null)
            {
                if (GUID.Contains(item.gUID))
                {
                    data = item;
                    // A null or empty PriceOptionDetailID is overwritten with "0" on the stored
                    // product itself, so later readers of the list see the normalized value too.
                    if (data != null && string.IsNullOrEmpty(data.PriceOptionDetailID))
                    {
                        data.PriceOptionDetailID = "0";
                    }
                    break;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProductDataByGUID end");
        return data;
    }

    public static int CheckWallInRoomNum(RoomWallDto _wall)
    {
        // Counts non-deleted rooms that list the wall; a wall shared by two rooms gives 2. The
        // inner break counts each room once, even if its list repeats the GUID. Every room's
        // WallGUIDList must be non-null.
        shareMethods.AddDiagnosisLogStrMessage("CheckWallInRoomNum");
        int num = 0;
        foreach (var item in currentProgramData.RoomList)
        {
            if (item.DeleteStatus == 1)
                continue;

            foreach (string wall in item.WallGUIDList)
            {
                if (wall == _wall.gUID)
                {
                    num++;
                    break;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Orders the room's corners by walking from wall to wall through shared endpoints, starting
    /// with the given wall's begin point and then its end point.
    /// </summary>
    public static List<Vector2> CompositionRoomOrderPointList(RoomWallDto wall, RoomDto room)
    {
        shareMethods.AddDiagnosisLogStrMessage("CompositionRoomOrderPointList start");
        List<RoomWallDto> roomWallDtoList = new List<RoomWallDto>();
        // Without a room or a wall list, every wall in WallList is used, deleted ones included.
        if (room == null || room.WallGUIDList == null)
        {
            roomWallDtoList = ShareMethods.currentProgramData.WallList;
        }
        else
        {
            foreach (string wallGUID in room.WallGUIDList)
            {
                RoomWallDto item = ShareMethods.GetWallDataByGUID(wallGUID);
                if (item != null && item.DeleteStatus != 1)
                {
                    roomWallDtoList.Add(item);
                }
            }
        }


        List<RoomPointDto> orderPointlist = new List<RoomPointDto>();
        string endGUID = wall.BeginPointGUID;
        orderPointlist.Add(GetPointDataByGUID(endGUID));

        string hasAddPointGUID = wall.EndPointGUID;
        orderPointlist.Add(GetPointDataByGUID(hasAddPointGUID));

        int roopCount = 0;

        // Each pass adds at most one point: the first wall not yet fully listed whose begin or end
        // equals the last added point contributes its other endpoint. A closed room has as many
        // corners as walls, so the walk stops when the two counts match; a four-wall room starts
        // with 2 points and needs two more passes. The counter ends the walk after 101 passes when
        // the walls never close into a loop.
        while (orderPointlist.Count != roomWallDtoList.Count)
        {
            foreach (var item in roomWallDtoList)
            {
                if (!ShareMethods.isHaveContainPoint(orderPointlist, item.BeginPointGUID, item.EndPointGUID))
                {
                    if (item.BeginPointGUID == hasAddPointGUID)
                    {
                        orderPointlist.Add(ShareMethods.GetPointDataByGUID(item.EndPointGUID));
                        hasAddPointGUID = item.EndPointGUID;
                        break;
                    }
                    else if (item.EndPointGUID == hasAddPointGUID)
                    {
                        orderPointlist.Add(ShareMethods.GetPointDataByGUID(item.BeginPointGUID));
                        hasAddPointGUID = item.BeginPointGUID;
                        break;
                    }
                }
            }

            if (orderPointlist.Count == roomWallDtoList.Count)
            {
                break;
            }

            roopCount++;
            if (roopCount > 100)
            {
                break;
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("CompositionRoomOrderPointList wall end");

        List<Vector2> resultlist = new List<Vector2>();
        // Every collected GUID must resolve to a point, because x and y are read from each entry.
        foreach (var item in orderPointlist)
        {
            resultlist.Add(new Vector2((float)item.x, (float)item.y));
        }
        shareMethods.AddDiagnosisLogStrMessage("CompositionRoomOrderPointList end");
        return resultlist;
    }

    /// <summary>
    /// Counts how many listed points match either GUID. Exactly 2 means both of the wall's
    /// endpoints are already present, so the walk treats that wall as used.
    /// </summary>
    static bool isHaveContainPoint(List<RoomPointDto> orderPointlist, string beginguid, string endguid)
    {
        shareMethods.AddDiagnosisLogStrMessage("isHaveContainPoint");
        int conut = 0;
        foreach (var item in orderPointlist)
        {
            if (item.gUID == beginguid)
            {
                conut++;
            }
            if (item.gUID == endguid)
            {
                conut++;
            }
        }

        if (conut == 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first non-deleted wall that joins the two points in either direction, or null.
    /// Both points must be non-null.
    /// </summary>
    public static void GetWallBeginAndEndPointByWall(out RoomWallDto wall, RoomPointDto beginPoint, RoomPointDto endPoint)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallBeginAndEndPointByWall");
        wall = null;
        foreach (var item in currentProgramData.WallList)
        {
            if (item == null || item.DeleteStatus == 1)
                continue;

            if (((item.BeginPointGUID == beginPoint.gUID) && (item.EndPointGUID == endPoint.gUID)) || ((item.BeginPointGUID == endPoint.gUID) && (item.EndPointGUID == beginPoint.gUID)))
            {
                wall = item;
                break;
            }
        }
    }

    /// <summary>
    /// Collects the far endpoint of every non-deleted wall touching currPoint, in WallList order.
    /// Duplicates are kept, and an endpoint missing from PointList adds a null entry.
    /// </summary>
    public static void GetDragPointObtainOtherPoint(RoomPointDto currPoint, out List<RoomPointDto> otherPointList)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetDragPointObtainOtherPoint");
        otherPointList = new List<RoomPointDto>();
        if (currPoint != null)
        {
            foreach (RoomWallDto item in currentProgramData.WallList)
            {
                if (item == null || item.DeleteStatus == 1)
                    continue;

                if (item.BeginPointGUID == currPoint.gUID)
                {
                    RoomPointDto otherPoint = GetPointDataByGUID(item.EndPointGUID);
                    otherPointList.Add(otherPoint);
                }

                if (item.EndPointGUID == currPoint.gUID)
                {
                    RoomPointDto otherPoint = GetPointDataByGUID(item.BeginPointGUID);
                    otherPointList.Add(otherPoint);
                }
            }
        }
    }

    /// <summary>
    /// 点相连的墙体是否存在
    /// </summary>
    /// <param name="currPoint"></param>
    /// <returns></returns>
    public static bool CheckDragPointObtainOtherPoint(RoomPointDto currPoint)
    {
        // True as soon as any non-deleted wall starts or ends at currPoint; a null point gives
        // false.
        bool isExist = false;
        if (currPoint != null)
        {
            foreach (RoomWallDto item in currentProgramData.WallList)
            {
                if (item == null || item.DeleteStatus == 1)
                    continue;

                if (item.BeginPointGUID == currPoint.gUID)
                {
                    isExist = true;
                    break;
                }
                if (item.EndPointGUID == currPoint.gUID)
                {
                    isExist = true;
                    break;
                }
            }
        }
        return isExist;
    }

    //依照起始点和终点删除重复的墙体数据
    public static void RefreshAllWall()
    {
        // Keeps the first wall for each unordered pair of endpoints, so walls from P1 to P2 and
        // from P2 to P1 count as the same wall.
        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall start");
        List<RoomWallDto> NewWallDtoList = new List<RoomWallDto>();
        List<RoomWallDto> deleteWallDtoList = new List<RoomWallDto>();
        List<RoomWallDto> sameWallDtoList = new List<RoomWallDto>();
        foreach (var item in currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)
            {
                deleteWallDtoList.Add(item);
                continue;
            }
            int isSameNum = 0;
            foreach (var item_New in NewWallDtoList)
            {
                if (((item.BeginPointGUID == item_New.BeginPointGUID) && (item.EndPointGUID == item_New.EndPointGUID)) ||
                    ((item.BeginPointGUID == item_New.EndPointGUID) && (item.EndPointGUID == item_New.BeginPointGUID)))
                {
                    isSameNum++;
                }
            }

            if (isSameNum == 0)
            {
                NewWallDtoList.Add(item);
            }
            else
            {
                sameWallDtoList.Add(item);
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall  111");
        // Each later duplicate is flagged as deleted, and both of its 2D scene objects are hidden.
        foreach (var item in sameWallDtoList)
        {
            if (item.DeleteStatus != 1)
            {

                GameObject gObj = ShareMethods.GetWallGObj(item);
                if (gObj != null)
                {
                    gObj.SetActive(false);
                }
                item.DeleteStatus = 1;

                if (ShareMethods.getWallObjectByGUID(item.gUID) != null)
                {
                    GameObject wallObj = ShareMethods.getWallObjectByGUID(item.gUID);
                    if (wallObj != null)
                    {
                        wallObj.SetActive(false);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall  222");
        // WallList is rebuilt as the kept walls followed by the walls that were already deleted.
        // Duplicates flagged above are in neither list, so they leave WallList. For W1 (P1 to P2),
        // W2 (P2 to P1) and an already deleted W3, WallList becomes [W1, W3], and W2 remains only
        // as a hidden object with DeleteStatus 1.
        currentProgramData.WallList.Clear();
        currentProgramData.WallList.AddRange(NewWallDtoList);
        currentProgramData.WallList.AddRange(deleteWallDtoList);

        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall end");
    }

    /// <summary>
    /// Splits the point's non-deleted walls by which end touches it. A wall is kept only when its
    /// other endpoint exists with DeleteStatus 0. Because of the else-if, a wall with both ends on
    /// this point lands in beginPointWalls only.
    /// </summary>
    public static void GetWallsByPoint(RoomPointDto point, out List<RoomWallDto> beginPointWalls, out List<RoomWallDto> endPointWalls)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallsByPoint start");
        beginPointWalls = new List<RoomWallDto>();
        endPointWalls = new List<RoomWallDto>();
        if (point != null)
        {
            foreach (var item in currentProgramData.WallList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    if (item.BeginPointGUID == point.gUID)
                    {
                        RoomPointDto nullablePoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                        if (nullablePoint != null && nullablePoint.DeleteStatus == 0)
                        {
                            beginPointWalls.Add(item);
                        }
                    }
                    else if (item.EndPointGUID == point.gUID)
                    {
                        RoomPointDto nullablePoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                        if (nullablePoint != null && nullablePoint.DeleteStatus == 0)
                        {
                            endPointWalls.Add(item);
                        }

                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWallsByPoint end");
    }

    /// <summary>
    /// 校验点关联的墙体个数是否大于1
    /// </summary>
    /// <param name="_p"></param>
    /// <returns></returns>
    public static bool CheckPointRelationWallIsGreaterOne(RoomPointDto _p)
    {
        // Counts non-deleted walls that start or end at _p and stops at the second one. Unlike
        // GetWallsByPoint, it does not check the wall's other endpoint.
        bool isGreaterOne = false;
        if (_p != null)
        {
            int num = 0;
            foreach (var item in currentProgramData.WallList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    if (item.BeginPointGUID == _p.gUID)
                    {
                        num++;
                    }
                    else if (item.EndPointGUID == _p.gUID)
                    {
                        num++;
                    }
                }

                if (num > 1)
                {
                    isGreaterOne = true;
                    break;
                }
            }
        }

        return isGreaterOne;
    }

    /// <summary>
    /// Uses the same filter as GetWallsByPoint, with both groups merged into one list in WallList
    /// order.
    /// </summary>
    public static List<RoomWallDto> GetPointAllRelationWalls(RoomPointDto point)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointAllRelationWalls start");
        List<RoomWallDto> walls = new List<RoomWallDto>();
        if (point != null)
        {
            foreach (var item in currentProgramData.WallList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    if (item.BeginPointGUID == point.gUID)
                    {
                        RoomPointDto nullablePoint = ShareMethods.GetPointDataByGUID(item.EndPointGUID);
                        if (nullablePoint != null && nullablePoint.DeleteStatus == 0)
                        {
                            walls.Add(item);
                        }
                    }
                    else if (item.EndPointGUID == point.gUID)
                    {
                        RoomPointDto nullablePoint = ShareMethods.GetPointDataByGUID(item.BeginPointGUID);
                        if (nullablePoint != null && nullablePoint.DeleteStatus == 0)
                        {
                            walls.Add(item);
                        }

                    }
                }
            }

        }
        shareMethods.AddDiagnosisLogStrMessage("GetPointAllRelationWalls end");
        return walls;
    }

    //参考起点偏移一个距离的点
    public static Vector2 GetDisStartPointLocation(string wallGUID, double dislocation)
    {
        // Resolves the wall by GUID and returns the shared math result for the given offset from
        // the begin point toward the end point. The result is Vector2.zero when either endpoint is
        // missing.
        shareMethods.AddDiagnosisLogStrMessage("GetDisStartPointLocation");
        RoomWallDto wall = GetWallDataByGUID(wallGUID);
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
        Vector2 disPos = new Vector2();
        if (beginPoint != null && endPoint != null)
        {
            disPos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)beginPoint.x, (float)beginPoint.y)
                            , new Vector2((float)endPoint.x, (float)endPoint.y)
                            , (float)dislocation);
        }

        return disPos;
    }

    /// <summary>
    /// Does the same as the GUID overload, for a wall that is already resolved.
    /// </summary>
    public static Vector2 GetDisStartPointLocation(RoomWallDto _wall, double dislocation)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetDisStartPointLocation");
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
        Vector2 disPos = new Vector2();
        if (beginPoint != null && endPoint != null)
        {
            disPos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)beginPoint.x, (float)beginPoint.y)
                            , new Vector2((float)endPoint.x, (float)endPoint.y)
                            , (float)dislocation);
        }

        return disPos;
    }

    //墙体数据查询墙体起始点和终止点
    public static void GetWallBeginAndEndPoint(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // Scans PointList once and stops when both points are found; deleted points are not
        // skipped. Because of the else-if, a wall whose begin and end GUIDs are equal fills only
        // beginPoint.
        beginPoint = null;
        endPoint = null;
        if (wall != null)
        {
            foreach (var item in currentProgramData.PointList)
            {
                if (item != null && item.gUID == wall.BeginPointGUID)
                {
                    beginPoint = item;
                }
                else if (item != null && item.gUID == wall.EndPointGUID)
                {
                    endPoint = item;
                }

                if (beginPoint != null && endPoint != null)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Straight-line distance between the endpoints in plan coordinates; for example, (0,0) to
    /// (300,400) gives 500. Both endpoints must resolve, since their x and y are read.
    /// </summary>
    public static float GetWallLength(RoomWallDto _wall)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallLength");
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
        Vector2 V2AB = new Vector2((float)beginPoint.x, (float)beginPoint.y);
        Vector2 V2CD = new Vector2((float)endPoint.x, (float)endPoint.y);
        float LenghtAB = Vector2.Distance(V2AB, V2CD);

        return LenghtAB;
    }

    /// <summary>
    /// Adds 180 to the anglefromLine result for the line from begin to end. Both endpoints must
    /// resolve.
    /// </summary>
    public static float Get2DWallAngel(RoomWallDto _wall)
    {
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallAngel");
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;

        ShareMethods.GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
        Vector2 V2AB = new Vector2((float)beginPoint.x, (float)beginPoint.y);
        Vector2 V2CD = new Vector2((float)endPoint.x, (float)endPoint.y);

        return DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(V2AB, V2CD) + 180;
    }

    //通过回退和前进查找墙体的起始点和终止点
    public static void GetWallBeginAndEndPoint_UndoAndRedo(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // Unlike GetWallBeginAndEndPoint, the two checks are independent ifs, so both outputs can
        // come from the same entry. wall and every list entry must be non-null.
        shareMethods.AddDiagnosisLogStrMessage("GetWallBeginAndEndPoint_UndoAndRedo");
        beginPoint = null;
        endPoint = null;
        foreach (var item in currentProgramData.PointList)
        {
            if (wall.BeginPointGUID == item.gUID)
            {
                beginPoint = item;
            }
            if (wall.EndPointGUID == item.gUID)
            {
                endPoint = item;
            }

            if (beginPoint != null && endPoint != null)
            {
                break;
            }
        }
    }

    //根据GUID查询墙体数据
    public static RoomWallDto GetWallDataByGUID_UndoAndRedo(string GUID)
    {
        // A wall matches when the argument contains its GUID, deleted walls included. The argument
        // must be non-null.
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID_UndoAndRedo");
        RoomWallDto data = null;
        foreach (var item in currentProgramData.WallList)
        {
            if (GUID.Contains(item.gUID))
            {
                data = item;
                break;
            }
        }
        return data;
    }

    //查询起始点是那些点
    public static void GetWallBeginPointByEndPoint(RoomPointDto endPoint, out RoomPointDto beginPoint)
    {
        // Takes the first non-deleted wall that ends at endPoint and returns its begin point.
        // Walls that start at endPoint are not considered, and the output stays null when no wall
        // ends there.
        shareMethods.AddDiagnosisLogStrMessage("GetWallBeginPointByEndPoint");
        beginPoint = null;
        string beginGUID = null;

        foreach (var item in currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)
                continue;

            if (item.EndPointGUID == endPoint.gUID)
            {
                beginGUID = item.BeginPointGUID;
                break;
            }
        }

        if (beginGUID != null)
        {
            beginPoint = GetPointDataByGUID(beginGUID);
        }
    }

    //通过起始点找终止点
    public static void GetWallEndPointByBeginPoint(RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // The mirror of GetWallBeginPointByEndPoint: it uses the first non-deleted wall that
        // begins at beginPoint and ignores walls that end there.
        shareMethods.AddDiagnosisLogStrMessage("GetWallEndPointByBeginPoint");
        endPoint = null;
        string endGUID = null;

        foreach (var item in currentProgramData.WallList)
        {
            if (item.DeleteStatus == 1)
                continue;

            if (item.BeginPointGUID == beginPoint.gUID)
            {
                endGUID = item.EndPointGUID;
                break;
            }
        }

        if (endGUID != null)
        {
            endPoint = GetPointDataByGUID(endGUID);
        }
    }

    //查询点的显示在场景中的GameObject
    public static GameObject GetPointGObj(RoomPointDto point)
    {
        // Exact name match among the direct children of GlobalObject.points, so a point's scene
        // object must be named with its GUID.
        shareMethods.AddDiagnosisLogStrMessage("GetPointGObj");
        if (point == null)
        {
            return null;
        }

        GameObject pointGameParObject = null;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject eChlid_go = GlobalObject.points.transform.GetChild(i).gameObject;
            if (eChlid_go.name == point.gUID)
            {
                pointGameParObject = eChlid_go;
                break;
            }
        }
        return pointGameParObject;
    }

    //查询点的显示在场景中的GameObject
    public static GameObject GetPointGObj(AthenaPoint point)
    {
        // The same search, keyed by AthenaPoint.GUID.
        shareMethods.AddDiagnosisLogStrMessage("GetPointGObj");
        if (point == null)
        {
            return null;
        }

        GameObject pointGameParObject = null;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject eChlid_go = GlobalObject.points.transform.GetChild(i).gameObject;
            if (eChlid_go.name == point.GUID)
            {
                pointGameParObject = eChlid_go;
                break;
            }
        }
        return pointGameParObject;
    }

    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallGObj");
        GameObject gObj = null;
        // ProviderVersion 2 walls are children of accurateDraw2DParent; other versions use
        // GlobalObject.lines. A child's name must equal the wall GUID exactly, and a null wall
        // returns null.
        if (currentProgramData.ProviderVersion == 2)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallGObj ProviderVersion 2");
            if (gObj == null && AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount > 0)
            {
                for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
                {
                    GameObject wallTem = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
                    if (wallTem != null && wall != null)
                    {
                        if (wallTem.name == wall.gUID)
                        {
                            gObj = wallTem;
                            break;
                        }
                    }
                }
            }

        }
        else
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallGObj ProviderVersion 1");
            if (GlobalObject.lines != null && GlobalObject.lines.transform.childCount > 0)
            {
                for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
                {
                    GameObject lineObj = GlobalObject.lines.transform.GetChild(i).gameObject;
                    if (lineObj != null && wall != null)
                    {
                        if (lineObj.name == wall.gUID)
                        {
                            gObj = lineObj;
                            break;

                        }
                    }
                }
            }
        }

        return gObj;
    }

    public static GameObject GetWall3DGObj(RoomWallDto wall)
    {
        // 3D walls are matched by substring, so any entry of all3DWallParent whose name contains
        // the wall GUID qualifies. The first in list order wins.
        shareMethods.AddDiagnosisLogStrMessage("GetWall3DGObj");
        GameObject mesh = null;
        foreach (GameObject gObj in CHouse3D.all3DWallParent)
        {
            if (gObj != null && wall != null && gObj.name.Contains(wall.gUID))
            {
                mesh = gObj;
                break;
            }
        }

        return mesh;
    }

    /// <summary>
    /// The same substring search, keyed by a GUID string; a null GUID returns null.
    /// </summary>
    public static GameObject GetWall3DGObjByWallGUID(string wallGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWall3DGObjByWallGUID");
        GameObject mesh = null;
        foreach (GameObject gObj in CHouse3D.all3DWallParent)
        {
            if (gObj != null && wallGUID != null && gObj.name.Contains(wallGUID))
            {
                mesh = gObj;
                break;
            }
        }

        return mesh;
    }
}
