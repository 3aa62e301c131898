/*
 * Turns GUID strings into scene GameObjects and layout records: walls, windows, doors, holes,
 * rooms, products, floors and custom images. Most lookups use substring matching against object
 * names or against GUIDs in currentProgramData, and return the first hit in list order.
 * GetWallVertexs builds a wall's 2D outline. It gets the wall's endpoints and its thickened quad
 * from shareMathD.getp, then has GetPerPointVertexs work out each end from the neighbouring walls
 * that GetWallsByPoint finds and GetOrderlyArrange sorts by angle. The last methods use these
 * lookups to move a wall's openings in 2D or detach them in 3D.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
public partial class ShareMethods : MonoBehaviour {

    /// <summary>
    /// Searches the direct children of GlobalObject.houseAnchor first. Only if none matches does it
    /// resolve the product's group and search that group's 2D node. Returns null when neither
    /// search finds a match.
    /// </summary>
    public static GameObject GetProductGObj(string productName)
    {
        // Each step posts a trace string through AddDiagnosisLogStrMessage. These calls do not
        // affect the result.
        shareMethods.AddDiagnosisLogStrMessage("GetProductGObj");
        GameObject productObj = null;
        for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
        {
            GameObject anchorChild = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
            // The test is reversed: the input must contain the child's name. For example,
            // "sofa01_copy" matches a child named "sofa01". A child with an empty name matches any
            // input.
            if (productName.Contains(anchorChild.name))
            {
                productObj = anchorChild;
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProductGObj 11");
        // Fallback for products that are not direct anchor children. It needs product data
        // registered under this string, found by GetProductDataByGUID.
        if (productObj == null)
        {
            RoomProductDto roomProduct = GetProductDataByGUID(productName);
            if (roomProduct != null)
            {
                HouseGroupProduct parentGroup=null;
                HouseGroupProduct root;
                // Only parentGroup is used below. It is the group that directly holds the product,
                // and the search is made among its 2D node's children with the same reversed
                // Contains test.
                shareMethods.GetProductInGroupAndLevel1Group(roomProduct.gUID, out parentGroup, out root);
                if (parentGroup != null && parentGroup.GUID != null)
                {
                    GameObject pobj = shareMethods.getGroupNodeObjIn2D(parentGroup.GUID);
                    if (pobj != null)
                    {
                        for (int i = 0; i < pobj.transform.childCount; i++)
                        {
                            GameObject child = pobj.transform.GetChild(i).gameObject;
                            if (productName.Contains(child.name))
                            {
                                productObj = child;
                                break;
                            }
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProductGObj end");
        return productObj;
    }

    /// <summary>
    /// Looks through the children of every 3D wall parent for an object whose name contains the 2D
    /// name. If none is found it falls back to a scene object named exactly name + "_3D". Returns
    /// null when both fail.
    /// </summary>
    public static GameObject GetWinAndDoor3DGObj(string _2dname)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor3DGObj _2dname = " + _2dname);
        GameObject winDoorObj = null;
        foreach (GameObject wall in CHouse3D.all3DWallParent)
        {
            for (int k = 0; k < wall.transform.childCount; k++)
            {
                GameObject wallChild = wall.transform.GetChild(k).gameObject;
                // The direction here is the reverse of GetProductGObj: the child's name must
                // contain the given name. So "win1" matches "win1_3D".
                if (wallChild.name.Contains(_2dname))
                {
                    winDoorObj = wallChild;
                    break;
                }
            }
            // The inner break only leaves the child loop, so this second check is needed to stop
            // scanning further walls once a match is found.
            if (winDoorObj != null)
            {
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor3DGObj 11");
        if (winDoorObj == null)
        {
            // GameObject.Find only returns active objects, so an inactive 3D opening outside the
            // wall parents is not found.
            if(GameObject.Find(_2dname + "_3D") != null)
            {
                winDoorObj = GameObject.Find(_2dname + "_3D");
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor3DGObj end");
        return winDoorObj;
    }

    /// <summary>
    /// Maps an opening's name back to its 2D object. It goes through every wall in WallList that is
    /// not marked DeleteStatus 1 and looks at that wall's GameObject children.
    /// </summary>
    public static GameObject GetWinAndDoor2DGObj(string _3dname)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor2DGObj _3dname = " + _3dname);
        GameObject winDoorObj = null;
        foreach (RoomWallDto _wall in currentProgramData.WallList)
        {
            // A null entry or one with DeleteStatus 1 is skipped before GetWallGObj is called.
            if (_wall != null && _wall.DeleteStatus != 1)
            {
                GameObject wallObj = GetWallGObj(_wall);
                if (wallObj != null && wallObj.transform.childCount > 0)
                {
                    for (int k = 0; k < wallObj.transform.childCount; k++)
                    {
                        if (wallObj.transform.GetChild(k) != null && wallObj.transform.GetChild(k).name != null)
                        {
                            // A child whose first grandchild is named "Cube" is passed over. Its
                            // name is never compared.
                            if (wallObj.transform.GetChild(k).childCount > 0)
                            {
                                if (wallObj.transform.GetChild(k).GetChild(0).name == "Cube")
                                {
                                    continue;
                                }
                            }
                            // Reversed containment as in GetProductGObj: the given name must
                            // contain the child's name.
                            if (_3dname.Contains(wallObj.transform.GetChild(k).name))
                            {
                                winDoorObj = wallObj.transform.GetChild(k).gameObject;
                                // This break only ends the loop over the current wall's children,
                                // and the wall loop keeps going. If a later wall also has a
                                // matching child, it overwrites the result, so the last matching
                                // wall in WallList wins.
                                break;
                            }
                        }
                    }
                }
            }
        }
        return winDoorObj;
    }

    /// <summary>
    /// Finds the 3D furniture object whose myProGUID contains the part of the name before the first
    /// underscore.
    /// </summary>
    public static GameObject GetProduct3DGObj(string _Name)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetProduct3DGObj _Name = " + _Name);
        string cname = _Name;
        // For example, "a1b2_3" is cut to "a1b2". A name starting with "_" gives an empty key,
        // which matches the first entry with a non-null GUID.
        if (_Name.Contains("_"))
        {
            cname = _Name.Split('_')[0];
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProduct3DGObj cname = " + cname);
        GameObject productObj = null;
        foreach (FurnitureInfo3D furnitureInfo in CHouse3D.FurnitureInfoList)
        {
            if (furnitureInfo != null && furnitureInfo.myProGUID != null)
            {
                // The first FurnitureInfoList entry that passes wins. Entries that are null or
                // have a null GUID are skipped.
                if (furnitureInfo.myProGUID.Contains(cname))
                {
                    productObj = furnitureInfo.furniture;
                    break;
                }
            }
        }
        return productObj;
    }

    /// <summary>
    /// A null floorName returns null without scanning. Otherwise it returns the first child of
    /// GlobalObject.flools whose name contains floorName.
    /// </summary>
    public static GameObject GetFloorGObj(string floorName)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetFloorGObj floorName = " + floorName);
        GameObject floor = null;
        if (floorName != null)
        {
            for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
            {
                GameObject floorChild = GlobalObject.flools.transform.GetChild(i).gameObject;
                if (floorChild.name.Contains(floorName))
                {
                    floor = floorChild;
                    break;
                }
            }
        }
        return floor;
    }


    /// <summary>
    /// Finds a window by exact GUID among the WallWindowList of walls not marked DeleteStatus 1. It
    /// returns both the window and the wall that owns it. Both outputs stay null when nothing
    /// matches.
    /// </summary>
    public static void GetWindowInWall(string winName, out RoomWallDto _wall, out RoomWallWindowDto _win)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWindowInWall");
        _win = null;
        _wall = null;
        foreach (RoomWallDto tempWall in currentProgramData.WallList)
        {
            // Null walls and walls without a window list are skipped. The window's own
            // DeleteStatus is not checked, so a window carrying DeleteStatus 1 can still be
            // returned.
            if (tempWall == null || tempWall.DeleteStatus == 1 || tempWall.WallWindowList == null)
            {
                continue;
            }
            foreach (RoomWallWindowDto win in tempWall.WallWindowList)
            {
                if (win == null)
                {
                    continue;
                }
                // Exact equality, unlike the substring matching used by the wall lookups.
                if (win.gUID == winName)
                {
                    _wall = tempWall;
                    _win = win;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as GetWindowInWall, applied to WallDoorList. The door and its wall are both
    /// returned, or both left null.
    /// </summary>
    public static void GetDoorInWall(string winName, out RoomWallDto _wall, out RoomWallDoorDto _door)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetDoorInWall");
        _door = null;
        _wall = null;
        foreach (RoomWallDto tempWall in currentProgramData.WallList)
        {
            // Only DeleteStatus and a missing door list cause a wall to be skipped here.
            if (tempWall.DeleteStatus == 1 || tempWall.WallDoorList == null)
            {
                continue;
            }
            foreach (RoomWallDoorDto drop in tempWall.WallDoorList)
            {
                if (drop != null)
                {
                    if (drop.gUID == winName)
                    {
                        _wall = tempWall;
                        _door = drop;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the GUID of the first room not marked DeleteStatus 1 whose point list accounts for
    /// every given point. Returns an empty string when there is no such room or the list is empty.
    /// </summary>
    public static string GetPointWhetherTheCurrentRoom(List<RoomPointDto> points)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointWhetherTheCurrentRoom");
        if (points.Count <= 0)
        {
            return string.Empty;
        }
        foreach (RoomDto tempRoom in currentProgramData.RoomList)
        {
            int count = 0;
            if (tempRoom.DeleteStatus == 1)
            {
                continue;
            }
            // Each equal pair between the room's PointGUIDList and the given points adds one. With
            // points {A,B}, a room [A,B,C] scores 2 and is returned, while [A,C] scores 1 and is
            // passed over. Repeated GUIDs on either side count more than once.
            foreach (string pointGUID in tempRoom.PointGUIDList)
            {
                foreach (RoomPointDto point in points)
                {
                    if (pointGUID == point.gUID)
                    {
                        count++;
                    }
                }
            }
            if (count == points.Count)
            {
                return tempRoom.gUID;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same pattern as GetWindowInWall, applied to WallHoleList. It returns the hole and its owning
    /// wall, or null for both.
    /// </summary>
    public static void GetHoleInWall(string winName, out RoomWallDto _wall, out RoomWallHoleDto _win)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetHoleInWall");
        _win = null;
        _wall = null;
        foreach (RoomWallDto tempWall in currentProgramData.WallList)
        {
            if (tempWall.DeleteStatus == 1 || tempWall.WallHoleList == null)
            {
                continue;
            }
            foreach (RoomWallHoleDto win in tempWall.WallHoleList)
            {
                if (win != null)
                {
                    if (win.gUID == winName)
                    {
                        _wall = tempWall;
                        _win = win;
                        return;
                    }
                }
            }
        }
    }

    public static void clearNullWallObject()
    {
        shareMethods.AddDiagnosisLogStrMessage("clearNullWallObject");
        // Walks backwards so that RemoveAt does not shift entries that are still to be checked.
        for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
        {
            // Unity's overloaded == is also true for objects that have been destroyed, so
            // destroyed walls are pruned here as well as true nulls.
            if (CHouse3D.all3DWallParent[i] == null)
            {
                CHouse3D.all3DWallParent.RemoveAt(i);
            }
        }
    }

    public static GameObject getWallObjectByGUID(string guid)
    {
        shareMethods.AddDiagnosisLogStrMessage("getWallObjectByGUID");
        // Pruning first keeps the name access below from touching a destroyed wall.
        clearNullWallObject();
        for (int i = 0; i < CHouse3D.all3DWallParent.Count; i++)
        {
            // Returns the first wall parent whose name contains the GUID. A name can carry extra
            // text around the GUID and still match.
            if (CHouse3D.all3DWallParent[i].name.Contains(guid))
            {
                return CHouse3D.all3DWallParent[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据房屋数据和墙的GUID 获取包含这个GUID的墙数据
    /// </summary>
    public static RoomWallDto GetWallDataByHouseDataAndWallGUID(HouseLayoutSolutionDto houseDto, string GUID)
    {
        // Works on the given layout rather than currentProgramData. The argument must contain the
        // wall's GUID, so a longer object name that embeds it also resolves. A wall with an empty
        // GUID matches any argument.
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID");
        RoomWallDto _tempWall = null;
        foreach (RoomWallDto tempWall in houseDto.WallList)
        {
            if (tempWall == null || tempWall.DeleteStatus == 1)
            {
                continue;
            }
            if (GUID.Contains(tempWall.gUID))
            {
                _tempWall = tempWall;
                break;
            }
        }
        return _tempWall;
    }

    /// <summary>
    /// Same as GetWallDataByGUID, except that walls marked DeleteStatus 1 are included.
    /// </summary>
    public static RoomWallDto GetWallDataByGUIDContainDelete(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID");
        RoomWallDto _tempWall = null;
        foreach (RoomWallDto tempWall in currentProgramData.WallList)
        {
            if (tempWall == null)
            {
                continue;
            }
            // The first wall whose GUID appears inside the argument wins, so list order decides
            // when one GUID contains another.
            if (GUID.Contains(tempWall.gUID))
            {
                _tempWall = tempWall;
                break;
            }
        }
        return _tempWall;
    }
    /// <summary>
    /// Returns the first wall not marked DeleteStatus 1 whose GUID appears inside the argument, or
    /// null.
    /// </summary>
    public static RoomWallDto GetWallDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID");
        RoomWallDto _tempWall = null;
        foreach (RoomWallDto tempWall in currentProgramData.WallList)
        {
            if (tempWall == null || tempWall.DeleteStatus == 1)
            {
                continue;
            }
            // The empty checks matter because an empty wall GUID would be contained in every
            // string and match the first wall it reached.
            if (!string.IsNullOrEmpty(GUID) && !string.IsNullOrEmpty(tempWall.gUID) && GUID.Contains(tempWall.gUID))
            {
                _tempWall = tempWall;
                break;
            }
        }
        return _tempWall;
    }

    /// <summary>
    /// The opposite filter to GetWallDataByGUID: only walls whose DeleteStatus is 1 are considered.
    /// </summary>
    public static RoomWallDto GetDeleteWallDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetDeleteWallDataByGUID");
        RoomWallDto _tempWall = null;
        foreach (RoomWallDto tempWall in currentProgramData.WallList)
        {
            if (tempWall.DeleteStatus != 1)
            {
                continue;
            }
            if (GUID.Contains(tempWall.gUID))
            {
                _tempWall = tempWall;
                break;
            }
        }
        return _tempWall;
    }

    /// <summary>
    /// 根据用户贴图数据的GUID，判断此GUid是否存在，并且如果存在，则返回此数据
    /// </summary>
    /// <param name="GUID">用户贴图数据的GUID</param>
    public static HouseUsedCustomImage GetUserCustomImageDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetUserCustomImageDataByGUID");
        HouseUsedCustomImage _tempWall = null;
        foreach (HouseUsedCustomImage tempCustomImageData in currentProgramData.HouseUsedCustomImage)
        {
            // Entries whose State is 1 are skipped, so they are never returned.
            if (tempCustomImageData.State == 1)
            {
                continue;
            }
            // Same containment direction as the wall lookups: the argument must contain the
            // image's GUID.
            if (GUID.Contains(tempCustomImageData.gUID))
            {
                _tempWall = tempCustomImageData;
                break;
            }
        }
        return _tempWall;
    }

    /// <summary>
    /// Looks in each 3D wall parent whose name contains wallname for a child named exactly
    /// wallchildname. Returns the first such child, or null.
    /// </summary>
    public static GameObject returnWallChildObj(string wallname, string wallchildname)
    {
        shareMethods.AddDiagnosisLogStrMessage("returnWallChildObj");
        //-------------3d
        foreach (GameObject wallobj in CHouse3D.all3DWallParent)
        {
            if (wallobj.name.Contains(wallname))
            {
                for (int i = 0; i < wallobj.transform.childCount; i++)
                {
                    if (wallobj.transform.GetChild(i).name == wallchildname)
                    {
                        return wallobj.transform.GetChild(i).gameObject;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the wall's outline points as the begin-end points followed by the end-end points.
    /// The two out lists are trimmed to two points each. Everything comes back empty when either
    /// endpoint is missing or has a DeleteStatus other than 0.
    /// </summary>
    public static List<Vector2> GetWallVertexs(RoomWallDto _wall, out List<Vector2> beginUvPoints, out List<Vector2> endUvPoints, out RoomPointDto _beginP, out RoomPointDto _endP)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallVertexs");
        beginUvPoints = new List<Vector2>();
        endUvPoints = new List<Vector2>();
        List<Vector2> points = new List<Vector2>();
        _beginP = null;
        _endP = null;
        GetWallBeginAndEndPoint(_wall, out _beginP, out _endP);
        if (_beginP != null && _endP != null && _beginP.DeleteStatus == 0 && _endP.DeleteStatus == 0)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallVertexs 111");
            // The quad comes from the wall's centre line and thickness. Going by how the corners
            // are used below, [0] and [3] sit at the begin point and [1] and [2] at the end point.
            Vector2[] currentWall = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_beginP.x, (float)_beginP.y), new Vector2((float)_endP.x, (float)_endP.y), (float)_wall.thickness);
            beginUvPoints = GetPerPointVertexs(_wall, _beginP, currentWall, true);
            endUvPoints = GetPerPointVertexs(_wall, _endP, currentWall, false);

            // AddRange copies the elements, so the trimming below changes only the out lists and
            // not the returned points.
            points.AddRange(beginUvPoints);
            points.AddRange(endUvPoints);
            // A junction of three or more walls gives three points: two edge intersections with
            // the wall's own endpoint between them. Removing index 1 drops that endpoint and
            // leaves the two corner points.
            if (beginUvPoints.Count == 3)
            {
                beginUvPoints.RemoveAt(1);
            }
            if (endUvPoints.Count == 3)
            {
                endUvPoints.RemoveAt(1);
            }
        }
        return points;
    }

    /// <summary>
    /// Works out the outline points of one wall end. If several walls meet at the point, it
    /// intersects this wall's long edges with the edges of its angular neighbours on either side.
    /// Otherwise it uses the wall's own quad corners. islocation is true for the begin end.
    /// </summary>
    public static List<Vector2> GetPerPointVertexs(RoomWallDto _wall, RoomPointDto _point, Vector2[] currentWall, bool islocation)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs");
        List<Vector2> beginUvPoints = new List<Vector2>();
        List<RoomWallDto> beginWallList;
        List<RoomWallDto> endWallList;
        // Collects every wall that starts or ends at the point and sorts them by direction. The
        // neighbours of _wall are then its positions in that circular order.
        GetWallsByPoint(_point, out beginWallList, out endWallList);
        List<RoomWallDto> orderlyWallList = GetOrderlyArrange(_point, beginWallList, endWallList);
        // The junction path needs at least two walls at the point. A lone wall end takes the
        // plain-corner branch below.
        if (orderlyWallList.Count > 1)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs 11");
            for (int i = 0; i < orderlyWallList.Count; i++)
            {
                // Walls are matched by GUID. Any later code that reads a neighbour's properties
                // depends on this match being found.
                if (orderlyWallList[i].gUID == _wall.gUID)
                {
                    RoomWallDto _wall0 = null;
                    RoomWallDto _wall1 = null;
                    // The neighbours wrap around. In [A,B,C] with the current wall A at index 0,
                    // _wall1 is C and _wall0 is B. With only two walls [A,B], both neighbours are
                    // B.
                    if (i == 0)
                    {
                        _wall1 = orderlyWallList[orderlyWallList.Count - 1];
                        _wall0 = orderlyWallList[i + 1];
                    }
                    else if (i == orderlyWallList.Count - 1)
                    {
                        _wall1 = orderlyWallList[i - 1];
                        _wall0 = orderlyWallList[0];
                    }
                    else
                    {
                        _wall1 = orderlyWallList[i - 1];
                        _wall0 = orderlyWallList[i + 1];
                    }
                    //--------------------------------
                    if (_wall1 != null)
                    {
                        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs _lastWall");
                        RoomPointDto _wp0 = null;
                        RoomPointDto _wp1 = null;
                        // The previous neighbour needs both endpoints present, with neither marked
                        // DeleteStatus 1, before its quad can be built.
                        GetWallBeginAndEndPoint(_wall1, out _wp0, out _wp1);
                        // This continue moves on to the next list index. For the current wall that
                        // means the centre point and the next-neighbour intersection are not added
                        // either.
                        if (_wp0 == null || _wp0.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_wp1 == null || _wp1.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Vector2[] lastWall = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_wp0.x, (float)_wp0.y), new Vector2((float)_wp1.x, (float)_wp1.y), (float)_wall1.thickness);
                        Vector2 delPoint = new Vector2();
                        // Which neighbour edge is used depends on whether it starts or ends at the
                        // shared point. Which of this wall's edges is used depends on islocation.
                        // If the neighbour does neither, delPoint stays (0,0).
                        if (_wall1.BeginPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], lastWall[2], lastWall[3]);
                            }
                            else
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], lastWall[2], lastWall[3]);
                            }
                        }
                        if (_wall1.EndPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], lastWall[0], lastWall[1]);
                            }
                            else
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], lastWall[0], lastWall[1]);
                            }
                        }

                        // Drops NaN and x or y values above 100000. Negative infinity still gets
                        // past this check and is caught by the final sweep.
                        if (!float.IsNaN(delPoint.x) && !float.IsNaN(delPoint.y) && delPoint.x <= 100000f && delPoint.y <= 100000f)
                        {
                            beginUvPoints.Add(delPoint);
                        }
                    }
                    //--------------------------------
                    if (_wall1.gUID != _wall0.gUID)
                    {
                        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs _lastWall.gUID != _nextWall.gUID");
                        float moveUnit = (float)_point.x;
                        float moveUn2 = (float)_point.y;
                        if (!float.IsNaN(moveUnit) && !float.IsNaN(moveUn2) && moveUnit <= 100000f && moveUn2 <= 100000f)
                        {
                            beginUvPoints.Add(new Vector2(moveUnit, moveUn2));
                        }
                    }
                    //--------------------------------
                    if (_wall0 != null)
                    {
                        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs _nextWall");
                        RoomPointDto _wp0 = null;
                        RoomPointDto _wp1 = null;
                        // Same endpoint checks for the next neighbour. Failing them skips only
                        // this last point, because the earlier ones have already been added.
                        GetWallBeginAndEndPoint(_wall0, out _wp0, out _wp1);
                        if (_wp0 == null || _wp0.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_wp1 == null || _wp1.DeleteStatus == 1)
                        {
                            continue;
                        }
                        Vector2[] nextWall = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_wp0.x, (float)_wp0.y), new Vector2((float)_wp1.x, (float)_wp1.y), (float)_wall0.thickness);
                        Vector2 delPoint = new Vector2();
                        // The edge pairing is mirrored from the previous-neighbour case: the
                        // opposite long edge of this wall is used for the same islocation value.
                        if (_wall0.BeginPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], nextWall[0], nextWall[1]);
                            }
                            else
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], nextWall[0], nextWall[1]);
                            }
                        }
                        if (_wall0.EndPointGUID == _point.gUID)
                        {
                            if (islocation)
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[2], currentWall[3], nextWall[2], nextWall[3]);
                            }
                            else
                            {
                                delPoint = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWall[0], currentWall[1], nextWall[2], nextWall[3]);
                            }
                        }
                        // An invalid intersection here is simply not added. The points collected
                        // so far for this end are kept.
                        if (float.IsNaN(delPoint.x) || float.IsNaN(delPoint.y) || delPoint.x > 100000f || delPoint.y > 100000f)
                        {
                            continue;
                        }
                        beginUvPoints.Add(delPoint);
                    }
                }
            }
        }
        else
        {
            // With one wall at the point, the end is squared off. The begin end adds corners [0]
            // and [3], the other end adds [2] and [1], and any NaN or oversized coordinate leaves
            // the list empty.
            if (islocation)
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs islocation");
                if (float.IsNaN(currentWall[0].x) || float.IsNaN(currentWall[0].y) || float.IsNaN(currentWall[3].x) || float.IsNaN(currentWall[3].y) || currentWall[0].x > 100000f || currentWall[0].y > 100000f || currentWall[3].x > 100000f || currentWall[3].y > 100000f)
                {
                }
                else
                {
                    beginUvPoints.Add(currentWall[0]);
                    beginUvPoints.Add(currentWall[3]);
                }

            }
            else
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs  !islocation");
                if (float.IsNaN(currentWall[1].x) || float.IsNaN(currentWall[1].y) || float.IsNaN(currentWall[2].x) || float.IsNaN(currentWall[2].y) || currentWall[1].x > 100000f || currentWall[1].y > 100000f || currentWall[2].x > 100000f || currentWall[2].y > 100000f)
                {
                }
                else
                {
                    beginUvPoints.Add(currentWall[2]);
                    beginUvPoints.Add(currentWall[1]);
                }
            }


        }
        // Final sweep. If any point is infinite or NaN, the whole junction result is thrown away
        // and the plain quad corners are used, with the same checks as the single-wall branch.
        bool isInfinity = false;
        for (int i = 0; i < beginUvPoints.Count; i++)
        {
            if (!float.IsInfinity(beginUvPoints[i].x) && !float.IsNaN(beginUvPoints[i].x) && !float.IsInfinity(beginUvPoints[i].y) && !float.IsNaN(beginUvPoints[i].y))
            {
                continue;
            }
            else
            {
                isInfinity = true;
                break;
            }
        }
        if (isInfinity)
        {
            beginUvPoints.Clear();
            if (islocation)
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs  111 !islocation");
                if (float.IsNaN(currentWall[0].x) || float.IsNaN(currentWall[0].y) || float.IsNaN(currentWall[3].x) || float.IsNaN(currentWall[3].y) || currentWall[0].x > 100000f || currentWall[0].y > 100000f || currentWall[3].x > 100000f || currentWall[3].y > 100000f)
                {
                }
                else
                {
                    beginUvPoints.Add(currentWall[0]);
                    beginUvPoints.Add(currentWall[3]);
                }

            }
            else
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs  222 !islocation");
                if (float.IsNaN(currentWall[1].x) || float.IsNaN(currentWall[1].y) || float.IsNaN(currentWall[2].x) || float.IsNaN(currentWall[2].y) || currentWall[1].x > 100000f || currentWall[1].y > 100000f || currentWall[2].x > 100000f || currentWall[2].y > 100000f)
                {
                }
                else
                {
                    beginUvPoints.Add(currentWall[2]);
                    beginUvPoints.Add(currentWall[1]);
                }
            }
        }
        return beginUvPoints;
    }

    /// <summary>
    /// Joins the walls that start at the point with those that end there, then bubble-sorts them by
    /// the direction each one leaves the point. Larger angles come first. A null point returns the
    /// unsorted list.
    /// </summary>
    public static List<RoomWallDto> GetOrderlyArrange(RoomPointDto _point, List<RoomWallDto> _beginWallList, List<RoomWallDto> _endWallList)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetOrderlyArrange");
        List<RoomWallDto> newList = new List<RoomWallDto>();
        newList.AddRange(_beginWallList);
        newList.AddRange(_endWallList);
        if (_point != null)
        {
            // Pass k runs up to Count - k. The i + 1 == Count guard only matters on the first
            // pass, when the last index would otherwise read past the end.
            for (int k = 0; k < newList.Count; k++)
            {
                for (int i = 0; i < newList.Count - k; i++)
                {
                    if (i + 1 == newList.Count)
                    {
                        continue;
                    }
                    // A pair is not compared when the later wall has DeleteStatus 1, is null, or
                    // lacks an endpoint. Such a wall can be left out of angle order relative to
                    // its neighbours.
                    if (newList[i + 1].DeleteStatus == 1)
                    {
                        continue;
                    }
                    RoomWallDto _nextWall = newList[i + 1];
                    RoomWallDto _lastWall = newList[i];
                    if (_lastWall == null || _nextWall == null)
                    {
                        continue;
                    }
                    RoomPointDto _wp0 = null;
                    RoomPointDto _wp1 = null;
                    GetWallBeginAndEndPoint(_nextWall, out _wp0, out _wp1);
                    if (_wp0 == null || _wp1 == null)
                    {
                        continue;
                    }
                    // The angle is always measured from the shared point outward, so the endpoint
                    // order is flipped for walls that end at the point. A wall that does neither
                    // keeps the angle 0.
                    float nextangle = 0;
                    if (_nextWall.BeginPointGUID == _point.gUID)
                    {
                        nextangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_wp0.x, (float)_wp0.y), new Vector2((float)_wp1.x, (float)_wp1.y));
                    }
                    else if (_nextWall.EndPointGUID == _point.gUID)
                    {
                        nextangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_wp1.x, (float)_wp1.y), new Vector2((float)_wp0.x, (float)_wp0.y));
                    }

                    RoomPointDto _lp0 = null;
                    RoomPointDto _lp1 = null;
                    GetWallBeginAndEndPoint(_lastWall, out _lp0, out _lp1);
                    if (_lp0 != null && _lp1 != null)
                    {
                        float lastangle = 0;
                        if (_lastWall.BeginPointGUID == _point.gUID)
                        {
                            lastangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_lp0.x, (float)_lp0.y), new Vector2((float)_lp1.x, (float)_lp1.y));
                        }
                        else if (_lastWall.EndPointGUID == _point.gUID)
                        {
                            lastangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_lp1.x, (float)_lp1.y), new Vector2((float)_lp0.x, (float)_lp0.y));
                        }
                        // A swap happens when the earlier wall has the smaller angle, which puts
                        // angles in descending order. For example, angles 10, 200, 95 become 200,
                        // 95, 10.
                        if (lastangle < nextangle)
                        {
                            RoomWallDto temp = newList[i];
                            newList[i] = newList[i + 1];
                            newList[i + 1] = temp;
                        }
                    }
                }
            }
        }
        return newList;
    }

    /// <summary>
    /// Returns the GUID of the first room not marked DeleteStatus 1 for which
    /// TriangleInPolygonOuterOther returns false for vec, tested against the room's WallGUIDList.
    /// Returns null when no room qualifies.
    /// </summary>
    public static string GetLoactionInRoomInside(Vector2 vec)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetLoactionInRoomInside vec = " + vec);
        string roomGuid = null;
        foreach (RoomDto tempRoom in currentProgramData.RoomList)
        {
            if (tempRoom == null || tempRoom.DeleteStatus == 1)
            {
                continue;
            }
            if (!TriangleInPolygonOuterOther(tempRoom.WallGUIDList, vec))
            {
                roomGuid = tempRoom.gUID;
                break;
            }
        }
        return roomGuid;
    }

    /// <summary>
    /// Identical in flow to GetLoactionInRoomInside, but with TriangleInPolygonOuterOther_lantavia
    /// as the per-room test. Its trace string is the same.
    /// </summary>
    public static string GetLoactionInRoomInside_lantavia(Vector2 vec)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetLoactionInRoomInside vec = " + vec);
        string roomGuid = null;
        foreach (RoomDto tempRoom in currentProgramData.RoomList)
        {
            if (tempRoom == null || tempRoom.DeleteStatus == 1)
            {
                continue;
            }
            if (!TriangleInPolygonOuterOther_lantavia(tempRoom.WallGUIDList, vec))
            {
                roomGuid = tempRoom.gUID;
                break;
            }
        }
        return roomGuid;
    }

    /// <summary>
    /// Places every window, door and hole of the wall on its 2D object, at its distance along the
    /// wall. All of them get one rotation taken from the wall's begin-to-end direction. Nothing
    /// happens if either endpoint is missing.
    /// </summary>
    public static void RefreshDoorAndWinLocationTo2D(RoomWallDto _wall)
    {
        shareMethods.AddDiagnosisLogStrMessage("RefreshDoorAndWinLocationTo2D");
        GameObject wallObj = GetWallGObj(_wall);
        RoomPointDto _point1;
        RoomPointDto _point2;
        GetWallBeginAndEndPoint(_wall, out _point1, out _point2);
        if (_point1 != null && _point2 != null)
        {
            Vector2 _p1 = new Vector2((float)_point1.x, (float)_point1.y);
            Vector2 _p2 = new Vector2((float)_point2.x, (float)_point2.y);
            // 180 is added to the begin-to-end line angle before it is applied as the z Euler
            // angle of each opening.
            float lastangle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_p1, _p2) + 180;
            //------------------     window go to  ----------------------------------
            if (_wall.WallWindowList != null)
            {
                foreach (RoomWallWindowDto win in _wall.WallWindowList)
                {
                    if (win == null || win.DeleteStatus == 1)
                    {
                        continue;
                    }
                    GameObject winObj = GetWinAndDoor2DGObj(win.gUID);
                    // The position comes from the opening's own wallGUID and distanceFromStart.
                    // Openings with no 2D object or a NaN position keep their old transform.
                    Vector2 locationDis = GetDisStartPointLocation(win.wallGUID, win.distanceFromStart);
                    if (winObj != null && !float.IsNaN(locationDis.x) && !float.IsNaN(locationDis.y))
                    {
                        // Local position with a fixed z of -6, so placement is relative to the
                        // object's current parent.
                        winObj.transform.localPosition = new Vector3(locationDis.x, locationDis.y, -6f);
                        winObj.transform.localEulerAngles = new Vector3(0, 0, lastangle);
                    }
                }
            }
            //-------------------     door to ---------------------------------------
            shareMethods.AddDiagnosisLogStrMessage("RefreshDoorAndWinLocationTo2D 11");
            if (_wall.WallDoorList != null)
            {
                foreach (RoomWallDoorDto door in _wall.WallDoorList)
                {
                    if (door == null || door.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // Doors follow the same lookup, skip rules and placement as windows.
                    GameObject doorObj = GetWinAndDoor2DGObj(door.gUID);
                    Vector2 locationDis = GetDisStartPointLocation(door.wallGUID, door.distanceFromStart);
                    if (doorObj != null && !float.IsNaN(locationDis.x) && !float.IsNaN(locationDis.y))
                    {
                        doorObj.transform.localPosition = new Vector3(locationDis.x, locationDis.y, -6f);
                        doorObj.transform.localEulerAngles = new Vector3(0, 0, lastangle);
                    }
                }
            }
            //--------------------     hole to ---------------------------------------
            shareMethods.AddDiagnosisLogStrMessage("RefreshDoorAndWinLocationTo2D 22");
            if (_wall.WallHoleList != null)
            {
                foreach (RoomWallHoleDto win in _wall.WallHoleList)
                {
                    if (win == null || win.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // Holes are resolved and placed exactly as windows are.
                    GameObject winObj = GetWinAndDoor2DGObj(win.gUID);
                    Vector2 locationDis = GetDisStartPointLocation(win.wallGUID, win.distanceFromStart);
                    if (winObj != null && !float.IsNaN(locationDis.x) && !float.IsNaN(locationDis.y))
                    {
                        winObj.transform.localPosition = new Vector3(locationDis.x, locationDis.y, -6f);
                        winObj.transform.localEulerAngles = new Vector3(0, 0, lastangle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True as soon as any room not marked DeleteStatus 1 lists this exact wall GUID in its
    /// WallGUIDList.
    /// </summary>
    public static bool GetWallInRoomInter(string guid)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallInRoomInter");
        foreach (RoomDto tempRoom in currentProgramData.RoomList)
        {
            if (tempRoom.DeleteStatus == 1)
            {
                continue;
            }
            foreach (string row in tempRoom.WallGUIDList)
            {
                if (guid == row)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True as soon as any room not marked DeleteStatus 1 lists this exact point GUID in its
    /// PointGUIDList.
    /// </summary>
    public static bool GetPointInRoomInter(string guid)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointInRoomInter");
        foreach (RoomDto tempRoom in currentProgramData.RoomList)
        {
            if (tempRoom.DeleteStatus == 1)
            {
                continue;
            }
            foreach (string row in tempRoom.PointGUIDList)
            {
                if (guid == row)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Collects the 3D objects of the wall's openings that are not marked DeleteStatus 1, detaches
    /// each from its parent and returns them. An unknown wall gives an empty list.
    /// </summary>
    public static List<GameObject> BeginRefreshDoorAndWinTo3D(string _wallName)
    {
        shareMethods.AddDiagnosisLogStrMessage("BeginRefreshDoorAndWinTo3D");
        List<GameObject> wallChilds = new List<GameObject>();
        // The lookup falls back to walls marked DeleteStatus 1, so openings can still be collected
        // from a wall whose status is 1.
        RoomWallDto _wall = GetWallDataByGUID(_wallName);
        if (_wall == null)
        {
            _wall = GetDeleteWallDataByGUID(_wallName);
        }
        if (_wall != null)
        {
            if (_wall.WallWindowList != null)
            {
                foreach (RoomWallWindowDto win in _wall.WallWindowList)
                {
                    if (win == null || win.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // Detaching has to follow the lookup, because GetWinAndDoor3DGObj searches the
                    // wall parents' children first. Once detached, an object is only found again
                    // through the name + "_3D" fallback.
                    GameObject winObj = GetWinAndDoor3DGObj(win.gUID);
                    if (winObj != null)
                    {
                        wallChilds.Add(winObj);
                        // Setting transform.parent keeps the world position, so the detached
                        // object stays where it was in the scene.
                        winObj.transform.parent = null;
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("BeginRefreshDoorAndWinTo3D 11");
            if (_wall.WallDoorList != null)
            {
                foreach (RoomWallDoorDto door in _wall.WallDoorList)
                {
                    if (door == null || door.DeleteStatus == 1)
                    {
                        continue;
                    }
                    GameObject doorObj = GetWinAndDoor3DGObj(door.gUID);
                    if (doorObj != null)
                    {
                        wallChilds.Add(doorObj);
                        doorObj.transform.parent = null;
                    }
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("BeginRefreshDoorAndWinTo3D 22");
            if (_wall.WallHoleList != null)
            {
                foreach (RoomWallHoleDto win in _wall.WallHoleList)
                {
                    if (win == null || win.DeleteStatus == 1)
                    {
                        continue;
                    }
                    GameObject winObj = GetWinAndDoor3DGObj(win.gUID);
                    if (winObj != null)
                    {
                        wallChilds.Add(winObj);
                        winObj.transform.parent = null;
                    }
                }
            }
        }
        return wallChilds;
    }
}
