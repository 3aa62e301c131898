/*
 * Puts the 3D house objects on layer 0 or layer 15 according to a selected room, and handles the
 * 2D view's finger down, up and move gestures. Set3DGObjRendered walks the shared CHouse3D lists
 * of walls, floors, ceilings and furniture plus each room's BoDaXian groups, using isSingleWall,
 * setDingXianAndTiJiaoXianRender and setYaoXianRender for the walls, and finally asks CHouse3D to
 * refresh walls. The gesture handlers share flags such as isFingerDown, isDrawRectRoom,
 * isBeginDrag and isDragWall: a press can start rectangle-room drawing, a drag or a product-group
 * rectangle, and a release that follows an accepted press closes them. With product grouping on,
 * the second finger's press passes both corners to getAddGroupRectProducts, which fills
 * ShareMethods' currentGroupObjs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Relayers walls, floors, BoDaXian groups, ceilings and furniture for the room passed in.
    /// Objects in or on that room get layer 0 and most others layer 15, with the wall cases below.
    /// A null currentRoom puts every visited object on layer 0 and enables the wall colliders. Only
    /// objects already held in the CHouse3D lists and the room data are visited, so it must run
    /// after they are filled.
    /// </summary>
    private void Set3DGObjRendered(RoomDto currentRoom)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered start ");
        // Each wall parent is named by its wall GUID, which is how its DTO is found; parents with
        // no DTO or with DeleteStatus 1 are left exactly as they are.
        foreach (GameObject obj in CHouse3D.all3DWallParent)
        {
            // Unity's == null is also true for destroyed objects, so destroyed parents still in
            // the list are skipped.
            if (obj == null)
            {
                continue;
            }
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(obj.name);
            if (wallDto == null)
            {
                continue;
            }
            if (wallDto.DeleteStatus == 1)
            {
                continue;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层1 = " + obj.name);

            // Every wall child and its direct children are first made visible and active, so the
            // layer passes below start from a shown wall; deeper descendants keep their own active
            // state.
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform wallChild = obj.transform.GetChild(i);//墙壁
                if (wallChild.GetComponent<Renderer>() != null)
                {
                    wallChild.GetComponent<Renderer>().enabled = true;
                }
                wallChild.gameObject.SetActive(true);
                for (int j = 0; j < wallChild.childCount; j++)
                {
                    wallChild.GetChild(j).gameObject.SetActive(true);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层2 = ");
            // Activates the wall's DingXian and TiJiaoXian objects; with true the layer argument
            // is ignored. The setYaoXianRender call puts active YaoXian objects on layer 0 as a
            // default that the branches below may overwrite.
            setDingXianAndTiJiaoXianRender(true, obj, 0);
            setYaoXianRender(obj, 0);

            // With a room selected each wall ends in one of four states: a wall of that room gets
            // layer 0 with colliders on; a wall of no room whose end points fail the test gets
            // layer 0 with colliders off; one whose end points pass gets layer 15 with colliders
            // off; a wall listed by another room gets layer 15 with colliders off.
            if (currentRoom != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层3 = ");
                if (currentRoom.WallGUIDList.Contains(obj.name))
                {

                    for (int i = 0; i < obj.transform.childCount; i++)
                    {
                        GameObject wall = obj.transform.GetChild(i).gameObject;
                        wall.layer = 0;
                        if (wall.GetComponent<MeshCollider>() != null)
                        {
                            wall.GetComponent<MeshCollider>().enabled = true;
                        }
                        if (wall.transform.childCount > 0)
                        {
                            //多层遍历
                            foreach (Transform child in wall.GetComponentsInChildren<Transform>())
                            {
                                // GetComponentsInChildren<Transform>() includes the wall itself
                                // and skips inactive descendants, so only objects active at this
                                // point change layer.
                                child.gameObject.layer = 0;
                            }
                        }
                    }
                    // Relayers the DingXian/TiJiaoXian and YaoXian objects to match the wall; they
                    // were already activated above.
                    setDingXianAndTiJiaoXianRender(false, obj, 0);
                    setYaoXianRender(obj, 0);
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层4 = ");
                    // Reached only when the selected room does not list this wall, so isSingleWall
                    // true means no room lists it at all; such walls are judged by their end
                    // points, while walls of other rooms go straight to layer 15.
                    bool isSingle = isSingleWall(currentRoom.gUID, obj.name);
                    if (isSingle)//为单墙体
                    {
                        RoomWallDto wallDto2 = ShareMethods.GetWallDataByGUID(obj.name);
                        if (wallDto2 != null)
                        {
                            // Both end points must resolve; if either lookup fails nothing more is
                            // set, and the wall's children keep whatever layer and collider state
                            // they already had.
                            RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(wallDto2.BeginPointGUID);
                            RoomPointDto pointDto2 = ShareMethods.GetPointDataByGUID(wallDto2.EndPointGUID);
                            if (pointDto != null && pointDto2 != null)
                            {
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 5= ");
                                // Each end point is tested with TriangleInPolygonOuter against the
                                // selected room's wall list. If either result is false the wall
                                // goes to layer 0 with colliders off; only when both are true does
                                // it go to layer 15. Example: begin point true and end point false
                                // gives layer 0, no collider.
                                bool isInPolygon = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, new Vector2((float)pointDto.x, (float)pointDto.y));
                                bool isInPolygon2 = ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, new Vector2((float)pointDto2.x, (float)pointDto2.y));
                                if (!isInPolygon || !isInPolygon2)
                                {
                                    for (int i = 0; i < obj.transform.childCount; i++)
                                    {
                                        GameObject wall = obj.transform.GetChild(i).gameObject;
                                        wall.layer = 0;
                                        if (wall.GetComponent<MeshCollider>() != null)
                                        {
                                            wall.GetComponent<MeshCollider>().enabled = false;
                                        }
                                        if (wall.transform.childCount > 0)
                                        {
                                            //多层遍历
                                            foreach (Transform child in wall.GetComponentsInChildren<Transform>())
                                            {
                                                child.gameObject.layer = 0;
                                            }
                                        }
                                    }
                                    setDingXianAndTiJiaoXianRender(false, obj, 0);
                                    setYaoXianRender(obj, 0);
                                }
                                else
                                {
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 6= ");
                                    for (int i = 0; i < obj.transform.childCount; i++)
                                    {
                                        GameObject wall = obj.transform.GetChild(i).gameObject;
                                        // Both end points passed: the wall and its active
                                        // descendants go to layer 15, colliders off, and its
                                        // DingXian, TiJiaoXian and YaoXian objects follow to layer
                                        // 15.
                                        wall.layer = 15;
                                        if (wall.GetComponent<MeshCollider>() != null)
                                        {
                                            wall.GetComponent<MeshCollider>().enabled = false;
                                        }
                                        if (wall.transform.childCount > 0)
                                        {
                                            //多层遍历
                                            foreach (Transform child in wall.GetComponentsInChildren<Transform>())
                                            {
                                                child.gameObject.layer = 15;
                                            }
                                        }
                                    }
                                    setDingXianAndTiJiaoXianRender(false, obj, 15);
                                    setYaoXianRender(obj, 15);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The wall is listed by some other room, so it is handled as that room's
                        // wall: layer 15 and colliders disabled.
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 7= ");

                        for (int i = 0; i < obj.transform.childCount; i++)
                        {
                            GameObject wall = obj.transform.GetChild(i).gameObject;
                            wall.layer = 15;
                            if (wall.GetComponent<MeshCollider>() != null)
                            {
                                wall.GetComponent<MeshCollider>().enabled = false;
                            }
                            if (wall.transform.childCount > 0)
                            {
                                //多层遍历
                                foreach (Transform child in wall.GetComponentsInChildren<Transform>())
                                {
                                    child.gameObject.layer = 15;
                                }
                            }
                        }
                        setDingXianAndTiJiaoXianRender(false, obj, 15);
                        setYaoXianRender(obj, 15);
                    }
                }
            }
            else
            {
                // No room selected: every live wall gets the same treatment as a wall of the
                // selected room, layer 0 with colliders on.
                for (int i = 0; i < obj.transform.childCount; i++)
                {
                    GameObject wall = obj.transform.GetChild(i).gameObject;
                    wall.layer = 0;
                    if (wall.GetComponent<MeshCollider>() != null)
                    {
                        wall.GetComponent<MeshCollider>().enabled = true;
                    }
                    if (wall.transform.childCount > 0)
                    {
                        //多层遍历
                        foreach (Transform child in wall.GetComponentsInChildren<Transform>())
                        {
                            child.gameObject.layer = 0;
                        }
                    }
                }
                setDingXianAndTiJiaoXianRender(false, obj, 0);
                setYaoXianRender(obj, 0);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置墙壁层 8 = ");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置地板层 = ");
        // Floor parents are matched to the room by a substring test on their name, so any parent
        // whose name contains the room GUID counts as the room's floor; a null room puts all of
        // them on layer 0.
        foreach (GameObject go in CHouse3D.all3DFloorParent)
        {
            if (go == null)
            {
                continue;
            }

            if (currentRoom != null)
            {
                if (go.name.Contains(currentRoom.gUID))
                {
                    go.layer = 0;
                }
                else
                {
                    go.layer = 15;
                }
            }
            else
            {
                go.layer = 0;
            }
        }

        // BoDaXian objects are relayered room by room: rooms at DeleteStatus 1 are skipped,
        // objects of the selected room go to layer 0, those of every other room to layer 15, and
        // all go to layer 0 when no room is selected. Only each returned object's own layer is
        // set, not its children's; null entries in the returned lists are skipped.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.DeleteStatus == 1)
            {
                continue;
            }
            if (currentRoom != null)
            {
                if (room.gUID != currentRoom.gUID)
                {
                    foreach (BoDaXianDto dto in room.BoDaXianList)
                    {
                        List<GameObject> gameObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(dto, false);
                        foreach (GameObject gameObj in gameObjs)
                        {
                            if (gameObj == null)
                            {
                                continue;
                            }
                            gameObj.layer = 15;
                        }
                    }
                }
                else
                {
                    foreach (BoDaXianDto dto in room.BoDaXianList)
                    {
                        List<GameObject> gameObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(dto, false);
                        foreach (GameObject gameObj in gameObjs)
                        {
                            if (gameObj == null)
                            {
                                continue;
                            }
                            gameObj.layer = 0;
                        }
                    }
                }
            }
            else
            {
                foreach (BoDaXianDto dto in room.BoDaXianList)
                {
                    List<GameObject> gameObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(dto, false);
                    foreach (GameObject gameObj in gameObjs)
                    {
                        if (gameObj == null)
                        {
                            continue;
                        }
                        gameObj.layer = 0;
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置房顶层 = ");
        // Ceilings follow the same name-substring rule as floors.
        foreach (GameObject go in CHouse3D.all3DCeilingParent)
        {
            if (go == null)
            {
                continue;
            }

            if (currentRoom != null)
            {
                if (go.name.Contains(currentRoom.gUID))
                {
                    go.layer = 0;
                }
                else
                {
                    go.layer = 15;
                }
            }
            else
            {
                go.layer = 0;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered 设置家具层 = ");
        // Furniture entries are skipped when null, when CheckMyProDeleteStatus returns true, or
        // when they have no furniture object. Each handled item's whole active hierarchy is
        // relayered, the root included.
        foreach (FurnitureInfo3D go in CHouse3D.FurnitureInfoList)
        {
            if (go == null)
            {
                continue;
            }
            if (go.CheckMyProDeleteStatus())
            {
                continue;
            }
            if (go.furniture != null)
            {
                if (currentRoom != null)
                {
                    // Plain furniture is matched by RoomDtoGuid containing the room GUID, a
                    // substring test. An item whose product DTO is missing or not at DeleteStatus
                    // 0 keeps its current layer.
                    if (go.myType == FurnitureInfoType.Furniture)
                    {
                        RoomProductDto productDto = go.GetMyProductDto();
                        if (productDto != null && productDto.DeleteStatus == 0)
                        {
                            if (productDto.RoomDtoGuid != null && productDto.RoomDtoGuid.Contains(currentRoom.gUID))
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 0;
                                }

                            }
                            else
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 15;
                                }
                            }
                        }
                    }
                    else if (go.myType == FurnitureInfoType.Door)
                    {
                        // Doors, windows and holes are matched through the wall they sit on: layer
                        // 0 if the selected room's wall list, fetched again by GUID, contains
                        // their wallGUID, else layer 15. If that room lookup fails, every such
                        // item goes to layer 15. Items whose own DTO is missing or not at
                        // DeleteStatus 0 keep their layer, as do types not handled here.
                        RoomDto currentDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallDoorDto wallDto = go.GetMyDoorDto();
                        if (wallDto != null && wallDto.DeleteStatus == 0)
                        {
                            if (wallDto != null && wallDto.wallGUID != null && currentDto != null && currentDto.WallGUIDList.Contains(wallDto.wallGUID))
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 0;
                                }

                            }
                            else
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 15;
                                }
                            }
                        }
                    }
                    else if (go.myType == FurnitureInfoType.Window)
                    {
                        RoomDto currentDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallWindowDto windowDto = go.GetMyWinDto();
                        if (windowDto != null && windowDto.DeleteStatus == 0)
                        {
                            if (windowDto.wallGUID != null && currentDto != null && currentDto.WallGUIDList.Contains(windowDto.wallGUID))
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 0;
                                }

                            }
                            else
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 15;
                                }
                            }
                        }
                    }
                    else if (go.myType == FurnitureInfoType.Hole)
                    {
                        RoomDto currentDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.gUID);
                        RoomWallHoleDto holeDto = go.GetMyHoleDto();
                        if (holeDto != null && holeDto.DeleteStatus == 0)
                        {
                            if (holeDto.wallGUID != null && currentDto != null && currentDto.WallGUIDList.Contains(holeDto.wallGUID))
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 0;
                                }

                            }
                            else
                            {
                                foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                                {
                                    obj.gameObject.layer = 15;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no room selected every remaining furniture hierarchy goes to layer 0,
                    // whatever its type or DTO state.
                    foreach (Transform obj in go.furniture.GetComponentsInChildren<Transform>())
                    {
                        obj.gameObject.layer = 0;
                    }
                }
            }
        }
        // Runs once, after every pass above has set layers, active states and colliders.
        CHouse3D.cHouse3D.RefulshWall(false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Set3DGObjRendered end = ");
    }

    /// <summary>
    /// Returns false as soon as any room other than cRoomGUID lists wallGUID, else true.
    /// DeleteStatus is not checked, so a deleted room that still lists the wall counts. Example:
    /// rooms A and B, wall W listed only by B; isSingleWall("A","W") is false and
    /// isSingleWall("B","W") is true.
    /// </summary>
    private bool isSingleWall(string cRoomGUID, string wallGUID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isSingleWall ");
        for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
        {
            if (ShareMethods.currentProgramData.RoomList[i].gUID != cRoomGUID)
            {
                if (ShareMethods.currentProgramData.RoomList[i].WallGUIDList.Contains(wallGUID))
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Fetches the wall's two pairs of DingXian/TiJiaoXian objects through
    /// GetWallTiJiaoXianAndDingXian, once with key "a" and once with "B". With isActive true it
    /// only activates them, leaving layers; with false it only sets cLayer, leaving active state.
    /// Set3DGObjRendered calls it with true first and then with false, so the objects are both
    /// shown and relayered. Missing objects are skipped.
    /// </summary>
    private void setDingXianAndTiJiaoXianRender(bool isActive, GameObject cWallObj, int cLayer)
    {

        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin");
        GameObject A_DingLeftObj = null;
        GameObject A_DingRightObj = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "a", out A_DingLeftObj, out A_DingRightObj);

        GameObject B_DingLeftObj = null;
        GameObject B_DingRightObj = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(cWallObj.name, "B", out B_DingLeftObj, out B_DingRightObj);
        if (isActive)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin isActive");
            if (A_DingLeftObj != null)
            {
                A_DingLeftObj.SetActive(true);
            }
            if (A_DingRightObj != null)
            {
                A_DingRightObj.SetActive(true);
            }
            if (B_DingLeftObj != null)
            {
                B_DingLeftObj.SetActive(true);
            }

            if (B_DingRightObj != null)
            {
                B_DingRightObj.SetActive(true);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender begin !!isActive");
            if (A_DingLeftObj != null)
            {
                A_DingLeftObj.layer = cLayer;
            }
            if (A_DingRightObj != null)
            {
                A_DingRightObj.layer = cLayer;
            }
            if (B_DingLeftObj != null)
            {
                B_DingLeftObj.layer = cLayer;
            }

            if (B_DingRightObj != null)
            {
                B_DingRightObj.layer = cLayer;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setDingXianAndTiJiaoXianRender end");
    }
    /// <summary>
    /// 设置墙壁上摇线层
    /// </summary>
    /// <param name="wallObj"></param>
    private void setYaoXianRender(GameObject wallObj, int layer)
    {
        // Looks up the wall DTO by the object's name, then for each YaoXian entry not at
        // DeleteStatus 1 sets the layer of its 3D object and of its WallTex object. Objects with
        // activeSelf false keep their old layer.
        RoomWallDto curDto = ShareMethods.GetWallDataByGUID(wallObj.name);
        if (curDto != null && curDto.YaoXianList != null && curDto.YaoXianList.Count > 0)
        {
            for (int i = 0; i < curDto.YaoXianList.Count; i++)
            {
                if (curDto.YaoXianList[i].DeleteStatus == 1)
                {
                    continue;
                }
                GameObject yaoXian3D = ShareMethods.GetProduct3DGObj(curDto.YaoXianList[i].GUID);
                GameObject yaoXianTex3D = ShareMethods.GetProduct3DGObj(curDto.YaoXianList[i].WallTex.GUID);
                if (yaoXian3D != null && yaoXian3D.activeSelf)
                {
                    yaoXian3D.layer = layer;
                }
                if (yaoXianTex3D != null && yaoXianTex3D.activeSelf)
                {
                    yaoXianTex3D.layer = layer;
                }
            }
        }
    }
    /// <summary>
    /// Serializes the ChangeType value to JSON with LitJson and hands the string to
    /// CSencesController's fnUserChickWindowEvent2D; the same JSON is logged after the hand-off.
    /// </summary>
    public void _SendJsonToIOS(ChangeType changetype)
    {
        string jsonStr = LitJson.JsonMapper.ToJson(changetype);
        CSencesController.Instance.fnUserChickWindowEvent2D(jsonStr);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("_SendJsonToIOS  =" + jsonStr);
    }
    #region 手指按下事件响应处理 ------------- OnFingerDown(FingerDownEvent gesture)

    /// <summary>
    /// 手指按下事件响应处理
    /// </summary>
    /// <param name="gesture"></param>
    private void OnFingerDown(FingerDownEvent gesture)
    {
        // isFingerDown is set first so OnFingerUp only acts on releases whose press got past the
        // scroll-wheel check; a press during isMouseScrollWhell clears it again, while later early
        // returns leave it true.
        isFingerDown = true;
        if (isMouseScrollWhell)
        {
            isFingerDown = false;
            return;
        }
        // Cleared on every press that is not a scroll-wheel press, even when a later check stops
        // the rest of the handler.
        AccurateDrawCreateGObj.current.isSetWallPos = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown start");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 1");
        // Cleared before the pause and scanning checks, so a press blocked by them leaves
        // userFingerDownV2 false with no fingerDownV2 recorded; a press stopped by
        // isProhibitGesture returns before this and leaves the previous value.
        userFingerDownV2 = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 2");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        if (isBeginFacsimileScanning)
        {
            return;
        }

        //开启了产品组
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 3");
            //判断是第一个手指，还是第二个。
            if (gesture.Finger.Index == 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 4");
                // Product-group mode builds a rectangle from two fingers: finger 0 stores the
                // first screen corner and clears the second; finger 1 is accepted only while
                // isSetFirstPoint is true, so a second finger without a first is ignored.
                fingerTwoFirstPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
                fingerTwoSecondPoint = Vector2.zero;
                isSetFirstPoint = true;
            }
            else if (isSetFirstPoint && gesture.Finger.Index == 1)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 5");
                // Both corners are screen positions converted through camera2D to world space
                // before selection; isSetFirstPoint is cleared, so another finger 1 press needs a
                // new finger 0 first.
                fingerTwoSecondPoint = new Vector2(gesture.Finger.Position.x, gesture.Finger.Position.y);
                isSetFirstPoint = false;
                getAddGroupRectProducts(GlobalObject.camera2D.ScreenToWorldPoint(fingerTwoFirstPoint), GlobalObject.camera2D.ScreenToWorldPoint(fingerTwoSecondPoint));
            }
        }
        else
        {
            // Rectangle-room drawing starts only with no drag running and no points yet in
            // drawRoomFourPointList. It reads Input.mousePosition rather than the gesture
            // position, converts screen to world through camera2D, then into GlobalObject.points'
            // local space, which is what CreateRectRoom receives.
            if (isDrawRectRoom && !isBeginDrag && drawRoomFourPointList.Count == 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 6");
                Vector3 mouseScreenPos = Input.mousePosition;
                Vector3 mouseWorldPos = GlobalObject.camera2D.ScreenToWorldPoint(mouseScreenPos);
                drawRoomBeginPoint = GlobalObject.points.transform.InverseTransformPoint(mouseWorldPos);
                DrawHouseImage.current.CreateRectRoom(drawRoomBeginPoint);
            }

            // Records the press for drag handling unless a drag is already running or the
            // cloud-light angle is being set; fingerDownV2 holds the screen position and
            // userFingerDownV2 marks it valid. This can run in the same press as the
            // rectangle-room start above.
            if (!isBeginDrag && !CHouse3D.cHouse3D.isSetCloudLight)//如果用户没有拖动，且不是设置云彩角度操作。
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown 7");
                userFingerDownV2 = true;
                //记录鼠标按下。
                fingerDownV2 = new Vector2(gesture.Position.x, gesture.Position.y);
                // OnDragMoveBegin receives the gesture's screen position with My2DFingerDown,
                // marking this as the press step.
                DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DFingerDown);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerDown end");
    }
    #endregion

    #region 手指抬起事件响应处理 ------------- OnFingerUp(FingerUpEvent gesture)
    /// <summary>
    /// 手指抬起事件响应处理
    /// </summary>
    /// <param name="gesture"></param>
    private void OnFingerUp(FingerUpEvent gesture)
    {
        // Releases are ignored while scrolling and when no accepted press preceded them; the
        // remaining gates follow OnFingerDown's checks plus isFastLoad.
        if (isMouseScrollWhell)
        {
            return;
        }
        if (!isFingerDown)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp start");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 1");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 2");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        if (isBeginFacsimileScanning)
        {
            return;
        }
        if (isDrawRectRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 3");
            // Ends any rectangle room on release whenever isDrawRectRoom is set, in product-group
            // mode too.
            DrawHouseImage.current.EndRectRoom();
        }

        if (!ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp 4");
            // A wall drag ends only outside product-group mode and with no furniture drag active.
            // While drawing a rectangle room OnDragEnd is skipped, but isDragWall is still
            // cleared.
            if (isDragWall && !isDragFurniture && !FastLoadShowRoom.current.isFastLoad)
            {
                if (!isDrawRectRoom)
                {
                    DragPoingOrWall.current.OnDragEnd(gesture.Position, false);
                }
                isDragWall = false;
            }

        }
        // Runs on every release that passes the gates above, whatever the mode.
        ShareMethods.CancelOverlapProductSuperstratum();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerUp end");
    }
    #endregion

    #region  手指滑动事件响应处理 ------------- OnFingerMove(FingerMotionEvent gesture)
    /// <summary>
    /// 手指滑动事件响应处理
    /// </summary>
    /// <param name="gesture"></param>
    private void OnFingerMove(FingerMotionEvent gesture)
    {
        // Runs the same gate checks as the other handlers and writes log entries; no movement is
        // processed here.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove start");
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove 1");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }

        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        if (isBeginFacsimileScanning)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove 2");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnFingerMove end");
    }
    #endregion

    /// <summary>
    /// Builds a four-corner outline from two opposite corners and collects products for which
    /// isInPolygonOuterByVecs returns false, then adds each one, or every product of its
    /// groupParentObj group, to currentGroupObjs with their attached products and bedding. Example:
    /// first (0,0) and second (4,2) give (0,0), (0,2), (4,2), (4,0), a closed walk around the
    /// rectangle whichever corners are passed.
    /// </summary>
    public void getAddGroupRectProducts(Vector2 firstPoint, Vector2 secondPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts start");
        List<Vector2> rangeVecList = new List<Vector2>();
        rangeVecList.Add(firstPoint);
        rangeVecList.Add(new Vector2(firstPoint.x, secondPoint.y));
        rangeVecList.Add(secondPoint);
        rangeVecList.Add(new Vector2(secondPoint.x, firstPoint.y));

        List<GameObject> gameObjList = new List<GameObject>();
        if (ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (product == null || product.DeleteStatus == 1)
                {
                    continue;
                }
                // Products at DeleteStatus 1, products whose isOnlyCreateIn3D(categoryID) is true,
                // and products with no 2D object are left out.
                if (!ShareMethods.shareMethods.isOnlyCreateIn3D(product.categoryID))
                {
                    GameObject productGObj = ShareMethods.GetProductGObj(product.gUID);
                    if (productGObj != null)
                    {
                        // The test uses the object's transform position, so a product is judged by
                        // its pivot point, not its extent.
                        bool isIn = ShareMethods.isInPolygonOuterByVecs(rangeVecList, productGObj.transform.position);
                        if (!isIn)
                        {
                            gameObjList.Add(productGObj);
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts 1");
        if (gameObjList.Count > 0)
        {
            for (int i = 0; i < gameObjList.Count; i++)
            {
                GameObject gameObj = gameObjList[i];
                // Objects already in currentGroupObjs are skipped, so members of a group expanded
                // earlier in this call are not expanded again.
                if (ShareMethods.shareMethods.currentGroupObjs.Contains(gameObj))
                {
                    continue;
                }

                HouseGroupProduct groupObj = null;
                HouseGroupProduct groupParentObj = null;
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(gameObj.name, out groupObj, out groupParentObj);
                if (groupObj != null)
                {

                    // Membership comes from groupParentObj, not groupObj: every sub-product GUID
                    // of that group is added, tinted with currentClickGroupColor if it has a
                    // UITexture, and its attached products and bedding follow. Sub-products
                    // without data are skipped, attachments included.
                    List<string> guidList = ShareMethods.shareMethods.GetGroupAllSubProduct(groupParentObj);
                    for (int j = 0; j < guidList.Count; j++)
                    {
                        GameObject gObj = ShareMethods.GetProductGObj(guidList[j]);
                        RoomProductDto dataDto = ShareMethods.GetProductDataByGUID(guidList[j]);
                        if (dataDto == null)
                        {
                            continue;
                        }
                        if (gObj != null)
                        {
                            if (!ShareMethods.shareMethods.currentGroupObjs.Contains(gObj))
                            {
                                ShareMethods.shareMethods.currentGroupObjs.Add(gObj);
                            }
                            if (gObj.GetComponent<UITexture>() != null)
                            {
                                gObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.currentClickGroupColor;
                            }
                        }
                        //开始添加附属产品。
                        if (dataDto.OnProductsGUID != null && dataDto.OnProductsGUID != string.Empty && dataDto.OnProductsGUID.Length > 5)
                        {
                            string[] onProductstr = dataDto.OnProductsGUID.Split(',');
                            for (int k = 0; k < onProductstr.Length; k++)
                            {
                                GameObject gameObjTemp = ShareMethods.GetProductGObj(onProductstr[k]);
                                if (gameObjTemp != null)
                                {
                                    if (!gameObjTemp.activeSelf)
                                    {
                                        continue;
                                    }
                                    if (!ShareMethods.shareMethods.currentGroupObjs.Contains(gameObjTemp))
                                    {
                                        ShareMethods.shareMethods.currentGroupObjs.Add(gameObjTemp);
                                    }
                                }
                            }
                        }


                        //床垫
                        if (dataDto.BeddingGUID != null && dataDto.BeddingGUID != string.Empty && dataDto.BeddingGUID.Length > 5)
                        {
                            // BeddingGUID uses the same length rule, but its object joins whether
                            // active or not.
                            GameObject gameObjTemp = ShareMethods.GetProductGObj(dataDto.BeddingGUID);
                            if (gameObjTemp != null)
                            {
                                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(gameObjTemp))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(gameObjTemp);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Ungrouped product: the object itself is added, the Contains check at the
                    // loop top having already ruled out a duplicate, then its attached products
                    // and bedding follow by the same rules as above, without tinting.
                    ShareMethods.shareMethods.currentGroupObjs.Add(gameObj);
                    RoomProductDto productDto = ShareMethods.GetProductDataByGUID(gameObj.name);
                    if (productDto.OnProductsGUID != null && productDto.OnProductsGUID != string.Empty && productDto.OnProductsGUID.Length > 5)
                    {
                        string[] onProductstr = productDto.OnProductsGUID.Split(',');
                        for (int j = 0; j < onProductstr.Length; j++)
                        {
                            GameObject gameObjTemp = ShareMethods.GetProductGObj(onProductstr[j]);
                            if (gameObjTemp != null)
                            {
                                if (!gameObjTemp.activeSelf)
                                {
                                    continue;
                                }
                                if (!ShareMethods.shareMethods.currentGroupObjs.Contains(gameObjTemp))
                                {
                                    ShareMethods.shareMethods.currentGroupObjs.Add(gameObjTemp);
                                }
                            }
                        }
                    }


                    //床垫
                    if (productDto.BeddingGUID != null && productDto.BeddingGUID != string.Empty && productDto.BeddingGUID.Length > 5)
                    {
                        GameObject gameObjTemp = ShareMethods.GetProductGObj(productDto.BeddingGUID);
                        if (gameObjTemp != null)
                        {
                            if (!ShareMethods.shareMethods.currentGroupObjs.Contains(gameObjTemp))
                            {
                                ShareMethods.shareMethods.currentGroupObjs.Add(gameObjTemp);
                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts end");
    }
}
