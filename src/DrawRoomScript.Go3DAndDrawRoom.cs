/*
 * Switches the plan between 2D drawing and the 3D view and routes edit commands from the host UI.
 * Go3D checks which room is selected, removes unused products and hands the build to the
 * Go3DByAsynchronous coroutine. The free-form and rectangle drawing modes turn each other off. The
 * group methods rebuild the group node hierarchy in 3D and in 2D, and another method removes the
 * strip objects on one side of a wall. The methods share state through
 * ShareMethods.currentProgramData and through instance fields such as isDrawRoom, isDrawRectRoom,
 * currentChooseWall and currentChooseProduct.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 负责添加和修改墙
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 根据可视角删除，墙相关的内容，，主要是针对墙上的瓷砖，腰线等。包括要显示的房间ID
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="curRoom"></param>
    private void deleteYaoXianTiJiaoXianDingXianByWall(RoomWallDto wall,RoomDto curRoom)
    {
        // Both sides start out marked for deletion. A side is kept only when the room on that side
        // of the wall is curRoom, so a null curRoom clears both sides.
        bool delA = true;
        bool delB = true;

        // If the wall is not one of curRoom's walls, both sides are cleared without looking up the
        // adjoining rooms.
        if (curRoom != null && !curRoom.WallGUIDList.Contains(wall.gUID))
        {
            delA = true;
            delB = true;
        }
        else
        {
            RoomDto roomA = null;
            RoomDto roomB = null;
            // Finds the rooms on side A and side B of the wall. Either one can be null, for
            // example on an outer wall.
            ShareMethods.Get2DWallMeshInRoom(wall, out roomA, out roomB);
            GameObject wallObj = ShareMethods.getWallObjectByGUID(wall.gUID);
            GameObject wallObjA = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
            GameObject wallObjB = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");
            // Compares rooms by gUID, not by reference, so a different RoomDto instance for the
            // same room still counts as the current room.
            if (roomA != null && curRoom != null && roomA.gUID == curRoom.gUID) delA = false;
            if (roomB != null && curRoom != null && roomB.gUID == curRoom.gUID) delB = false;
        }

        // Side A. Its 3D waistline objects go first, then its 2D skirting and crown line objects.
        if (delA)
        {
            for (int j = 0; j < wall.YaoXianList.Count; j++)
            {
                // Strips that are logically deleted have no scene objects to remove.
                if (wall.YaoXianList[j].DeleteStatus == 1) continue;
                // Picks strips with a case-sensitive substring test on WallMeshName. The side B
                // branch runs the same test with "b".
                if (wall.YaoXianList[j].WallMeshName.Contains("a"))
                {
                    GameObject yaoXianGobj = ShareMethods.GetProduct3DGObj(wall.YaoXianList[j].GUID);// 取得墙上腰线的3D 对象
                    // Each strip can have a second 3D object, found through WallTex.GUID, and it
                    // is removed along with the strip.
                    GameObject yaoXianTextureGobj = ShareMethods.GetProduct3DGObj(wall.YaoXianList[j].WallTex.GUID);// 取得墙上腰线边线的3D 对象

                    if (yaoXianGobj != null)
                    {
                        // Clears the texture on the renderer's material before the object is
                        // destroyed, so the material no longer points at it.
                        if (yaoXianGobj.GetComponent<Renderer>() != null)
                            yaoXianGobj.GetComponent<Renderer>().material.mainTexture = null;
                        // DestroyImmediate removes the object at once, not at the end of the
                        // frame. Later lookups by GUID in the same frame therefore no longer find
                        // it.
                        DestroyImmediate(yaoXianGobj);
                    }

                    if (yaoXianTextureGobj != null)
                    {
                        if (yaoXianTextureGobj.GetComponent<Renderer>() != null)
                            yaoXianTextureGobj.GetComponent<Renderer>().material.mainTexture = null;
                        DestroyImmediate(yaoXianTextureGobj);
                    }
                }
            }
            // 墙有腰线、踢脚线 踢脚线线2D 对象 
            GameObject g2DTiJiaoXianA = null;
            GameObject g2DDingXianA = null;
            // Looks up the 2D skirting and crown objects for side "a" of this wall. Either out
            // value can be null and is then skipped.
            ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out g2DTiJiaoXianA, out g2DDingXianA);//腰线,踢脚线线2D 对象
            if (g2DTiJiaoXianA != null)
            {
                g2DTiJiaoXianA.GetComponent<Renderer>().material.mainTexture = null;
                DestroyImmediate(g2DTiJiaoXianA);
            }
            if (g2DDingXianA != null)
            {
                g2DDingXianA.GetComponent<Renderer>().material.mainTexture = null;
                DestroyImmediate(g2DDingXianA);
            }
        }
        // Side B repeats the side A steps, using "b" for both the mesh name test and the 2D
        // lookup.
        if (delB)
        {
            for (int j = 0; j < wall.YaoXianList.Count; j++)
            {
                if (wall.YaoXianList[j].DeleteStatus == 1) continue;
                if (wall.YaoXianList[j].WallMeshName.Contains("b"))
                {

                    GameObject yaoXianGobj = ShareMethods.GetProduct3DGObj(wall.YaoXianList[j].GUID);// 取得墙上腰线的3D 对象
                    GameObject yaoXianTextureGobj = ShareMethods.GetProduct3DGObj(wall.YaoXianList[j].WallTex.GUID);// 取得墙上腰线边线的3D 对象

                    if (yaoXianGobj != null)
                    {
                        if (yaoXianGobj.GetComponent<Renderer>() != null)
                            yaoXianGobj.GetComponent<Renderer>().material.mainTexture = null;
                        DestroyImmediate(yaoXianGobj);
                    }

                    if (yaoXianTextureGobj != null)
                    {
                        if (yaoXianTextureGobj.GetComponent<Renderer>() != null)
                            yaoXianTextureGobj.GetComponent<Renderer>().material.mainTexture = null;
                        DestroyImmediate(yaoXianTextureGobj);
                    }
                }
            }

            // 墙有腰线、踢脚线 踢脚线线2D 对象 
            GameObject g2DTiJiaoXianB = null;
            GameObject g2DDingXianB = null;
            ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out g2DTiJiaoXianB, out g2DDingXianB);//腰线,踢脚线线2D 对象
            if (g2DTiJiaoXianB != null)
            {
                g2DTiJiaoXianB.GetComponent<Renderer>().material.mainTexture = null;
                DestroyImmediate(g2DTiJiaoXianB);
            }
            if (g2DDingXianB != null)
            {
                g2DDingXianB.GetComponent<Renderer>().material.mainTexture = null;
                DestroyImmediate(g2DDingXianB);
            }
        }
    }

    /// <summary>
    /// 设定组合信息，包括是否要设定镜面信息，不进行，旋转和移动（第二次调用该方法，会在返回上级或者加载历史方案时）
    /// </summary>
    /// <param name="isSetMirror"></param>
    public IEnumerator setGroupLevel3D(bool isSetMirror)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D start ");
        // A null or empty group list skips all work. The coroutine still logs and yields once.
        if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D 创建3d组，并将产品放进组里 ");
            //1.创建3d组，并将产品放进组里
            for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
            {
                HouseGroupProduct cHouseGroupProduct = ShareMethods.currentProgramData.groupProductList[i];

                // Groups with DeleteStatus 1 get no node and are not touched.
                if (cHouseGroupProduct.DeleteStatus == 1) continue;

                // Creates the 3D node only if none exists, so calling this again reuses the nodes
                // from the first call.
                if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroupProduct.GUID) == null)
                {
                    ShareMethods.shareMethods.addGroupParentNodeIn3D(cHouseGroupProduct);
                }

                GameObject currentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroupProduct.GUID);

                // Placement pass: parenting, position, rotation and scale, then the flip. When
                // isSetMirror is true, only the flip is applied again.
                if (!isSetMirror)
                {
                    // A ParentGUID longer than five characters counts as a real parent. Null,
                    // empty and short values leave the node where it is.
                    if (cHouseGroupProduct.ParentGUID != null && cHouseGroupProduct.ParentGUID != string.Empty && cHouseGroupProduct.ParentGUID.Length > 5)
                    {
                        // The parent's node is created on demand, so a child can come before its
                        // parent in the list. When the loop reaches the parent later, it finds
                        // this node and does not create a second one.
                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroupProduct.ParentGUID) == null)
                        {
                            HouseGroupProduct cHouseGroupProductParent = ShareMethods.shareMethods.GetHouseGroupProductByGUID(cHouseGroupProduct.ParentGUID);

                            if (cHouseGroupProductParent != null)
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(cHouseGroupProductParent);
                        }
                        GameObject parentObj = ShareMethods.shareMethods.getGroupNodeObjIn3D(cHouseGroupProduct.ParentGUID);
                        if (parentObj != null)
                            currentObj.transform.parent = parentObj.transform;
                    }
                    //纠正完位置
                    string[] cooordinate = cHouseGroupProduct.coordinate.Split('_');
                    // The coordinate string is "x_z" in plan units, divided by
                    // ShareMethods.exceptNum. For example, "1500_-300" gives a local position of
                    // (1500/exceptNum, 0, -300/exceptNum). The next line applies the stored angle
                    // about Y with the opposite sign.
                    currentObj.transform.localPosition = new Vector3(float.Parse(cooordinate[0]) / ShareMethods.exceptNum, 0, float.Parse(cooordinate[1]) / ShareMethods.exceptNum);
                    //设定角度 
                    currentObj.transform.localEulerAngles = new Vector3(0, -(float)cHouseGroupProduct.angel, 0);
                    currentObj.transform.localScale = new Vector3(1, 1, 1);

                    // The flip is applied after the scale has been reset to (1,1,1), so each call
                    // starts from the same scale.
                    ChangeProduct.Instance.MirrorOverturn(cHouseGroupProduct.FlipStatus, currentObj, true, true);
                }
                else
                {
                    ChangeProduct.Instance.MirrorOverturn(cHouseGroupProduct.FlipStatus, currentObj, true, true);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGroupLevel3D end ");
        // Every group is handled in one frame. The single yield only ends the coroutine.
        yield return 0;
    }
    /// <summary>
    /// 设定组合信息，包括是否要设定镜面信息，不进行，旋转和移动（第二次调用该方法，会在返回上级或者加载历史方案时）
    /// </summary>
    /// <param name="isSetMirror"></param>
    public void setGroupLevel2D(bool isSetMirror)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin");
        // In 2D, the first pass creates and places the nodes. The second pass attaches children to
        // their parent nodes once every node exists.
        if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 11111");
            //1.创建2d组，并将产品放进组里
            for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
            {
                HouseGroupProduct cHouseGroupProduct = ShareMethods.currentProgramData.groupProductList[i];

                if (cHouseGroupProduct.DeleteStatus == 1) continue;

                if (ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseGroupProduct.GUID) == null)
                {
                    ShareMethods.shareMethods.addGroupParentObjIn2D(cHouseGroupProduct);
                }
                GameObject currentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseGroupProduct.GUID);
                // In 2D the loop skips a group whose node is still null after creation. The 3D
                // version has no such check.
                if (currentObj == null) continue;

                if (!isSetMirror)
                {
                    // For now, a child group goes under houseAnchor. It is moved under its parent
                    // node in the second pass, because in this pass the parent node may not exist
                    // yet.
                    if (cHouseGroupProduct.ParentGUID != null && cHouseGroupProduct.ParentGUID != string.Empty && cHouseGroupProduct.ParentGUID.Length > 5)
                    {
                        currentObj.transform.parent = GlobalObject.houseAnchor.transform;
                        //纠正完位置
                        string[] cooordinate = cHouseGroupProduct.coordinate.Split('_');
                        float x = 0;
                        float y = 0;
                        // 2D group nodes sit at a fixed z of -6. x and y stay 0 when the
                        // coordinate has fewer than two parts. For example, "120.5_-40" gives
                        // (120.5, -40, -6) and an empty string gives (0, 0, -6).
                        float z = -6;
                        if (cooordinate.Length >= 2)
                        {
                            x = float.Parse(cooordinate[0]);
                            y = float.Parse(cooordinate[1]);
                        }
                        currentObj.transform.localPosition = new Vector3(x, y, z);
                        currentObj.transform.localScale = new Vector3(1, 1, 1);
                        // In 2D the stored angle is applied about Z with its original sign. The 3D
                        // version negates it about Y.
                        currentObj.transform.localEulerAngles = new Vector3(0, 0, (float)cHouseGroupProduct.angel);
                    }
                    else
                    {
                        // Only groups without a parent are flipped in this pass. Groups with a
                        // parent get no flip call when isSetMirror is false.
                        ChangeProduct.Instance.MirrorOverturn(cHouseGroupProduct.FlipStatus, currentObj, false, true);
                    }

                    //设定相对于组合的 主产品 锚点
                    foreach (HouseProAround cHouseProAround in ShareMethods.currentProgramData.proAroundList)
                    {
                        // Both are comma-joined GUID strings, compared by value.
                        if (cHouseGroupProduct.Products != null && cHouseGroupProduct.Products.Length > 0 && cHouseProAround.SubProGUIDs == cHouseGroupProduct.Products)
                        {
                            // A new "MainProCenterPoint" object is created for every matching
                            // proAroundList entry, each time this runs with isSetMirror false.
                            GameObject gaAroundPoint = new GameObject();
                            gaAroundPoint.name = "MainProCenterPoint";
                            gaAroundPoint.transform.parent = GlobalObject.houseAnchor.transform;
                            // MainProX and MainProY are first placed relative to houseAnchor.
                            gaAroundPoint.transform.localPosition = new Vector3((float)cHouseProAround.MainProX, (float)cHouseProAround.MainProY, 0);
                            gaAroundPoint.transform.localScale = new Vector3(1, 1, 1);
                            // Setting transform.parent keeps the world position. The point
                            // therefore stays where houseAnchor coordinates placed it, and its
                            // local coordinates become relative to the group node.
                            gaAroundPoint.transform.parent = currentObj.transform;
                        }
                    }
                }

                else
                {
                    ChangeProduct.Instance.MirrorOverturn(cHouseGroupProduct.FlipStatus, currentObj, false, true);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D begin 22222");
            // Second pass. All nodes now exist, so every child group can find its parent node.
            for (int i = 0; i < ShareMethods.currentProgramData.groupProductList.Count; i++)
            {
                HouseGroupProduct cHouseGroupProduct = ShareMethods.currentProgramData.groupProductList[i];

                if (cHouseGroupProduct.DeleteStatus == 1) continue;

                GameObject currentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseGroupProduct.GUID);
                if (currentObj == null) continue;

                if (!isSetMirror)
                {
                    if (cHouseGroupProduct.ParentGUID != null && cHouseGroupProduct.ParentGUID != string.Empty && cHouseGroupProduct.ParentGUID.Length > 5)
                    {
                        GameObject parentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(cHouseGroupProduct.ParentGUID);

                        // If the parent node is missing, the child stays under houseAnchor, and
                        // the coordinates below are applied relative to houseAnchor.
                        if (parentObj != null)
                            currentObj.transform.parent = parentObj.transform;

                        //纠正完位置
                        string[] cooordinate = cHouseGroupProduct.coordinate.Split('_');
                        float x = 0;
                        float y = 0;
                        float z = -6;
                        if (cooordinate.Length >= 2)
                        {
                            x = float.Parse(cooordinate[0]);
                            y = float.Parse(cooordinate[1]);
                        }
                        // The same numbers as in the first pass are applied again, now as local
                        // values under the new parent.
                        currentObj.transform.localPosition = new Vector3(x, y, z);
                        currentObj.transform.localScale = new Vector3(1, 1, 1);
                        currentObj.transform.localEulerAngles = new Vector3(0, 0, (float)cHouseGroupProduct.angel);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("setGroupLevel2D end");
    }
    /// <summary>
    /// 显示3D场景
    /// </summary>
    public void Go3D(bool isUseMemoryJudge)
    {
        // The mode is set to NormalMode before any check, so it stays set even when Go3D returns
        // early.
        AppCurrentMode = AppMode.NormalMode;
        ShareMethods.shareMethods.AddLogStrMessage("Go3D 11 ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);
        // While a tracing base image is being set, or a group is being assembled, Go3D shows a
        // toast and does nothing else.
        if (facsimileStart)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  begin 正在设置临摹底图 return");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置临摹底图", 0);
            return;
        }
        // Free-form drawing is ended first, which also logically deletes points that no wall uses.
        if (isDrawRoom)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  isDrawRoom ");
            EndDrawRoom();
        }

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置组合", 0);
            return;
        }

        // Checks which room is selected. Rooms that are null or logically deleted do not count.
        if (ShareMethods.currentProgramData.RoomList.Count >= 1)
        {
            List<RoomDto> dataAry = new List<RoomDto>();
            for (int i = 0; i < ShareMethods.currentProgramData.RoomList.Count; i++)
            {
                if (ShareMethods.currentProgramData.RoomList[i] == null || ShareMethods.currentProgramData.RoomList[i].DeleteStatus == 1) continue;
                dataAry.Add(ShareMethods.currentProgramData.RoomList[i]);
            }

            // With two or more live rooms, the user must have clicked one. The check runs before
            // the single-room case below.
            if (dataAry.Count > 1 && ShareMethods.currentClickRoomGUID == string.Empty)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("需选中一间房间", 0);
                return;
            }

            // With exactly one live room, that room is selected automatically.
            if (dataAry.Count == 1)
            {
                ShareMethods.currentClickRoomGUID = dataAry[0].gUID;
            }

            if (dataAry.Count == 0)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有封闭房间", 0);
                return;
            }

        }
        else if (ShareMethods.currentProgramData.RoomList.Count == 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  return 没有封闭房间! ");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有封闭房间", 0);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);

        // The selected GUID can still point at a room that no longer exists. From here on roomDto
        // is non-null.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (roomDto == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("需选中一间房间", 0);
            return;
        }

        // DisplayType and the loading indicator are set only after every check has passed.
        ShareMethods.currentProgramData.DisplayType = -1;

        CUserInterface.fnSetLoading("1");


        List<RoomWallDto> roomWallDtoAry = new List<RoomWallDto>();
        // Memory-judge mode collects the room's walls for the coroutine and also clears all unused
        // 2D products. Otherwise the coroutine gets null for the wall list.
        if (isUseMemoryJudge)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge");
            int productCount = 0;
            if (ShareMethods.currentClickRoomGUID != string.Empty && roomDto != null)
            {
                if (roomDto.RoomProductDtoGUIDList != null)
                {
                    productCount = roomDto.RoomProductDtoGUIDList.Count;
                }
                roomWallDtoAry = ShareMethods.shareMethods.getCurrentRoomAllWallData(roomDto);
            }
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            // Asks the host for a memory reading.
            CUserInterface.fnGetMemoryToIOS();
        }


        //清除单个房间的无用产品
        if (roomDto != null)
        {
            // Removes the products that getRemoveProductIDsByRoom lists for this room, in both
            // modes.
            ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomDto), roomDto);
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D 1");
        if (roomDto != null)
        {
            // Resets the list of doors and windows created by the previous 3D build.
            Go3DIsCreateDoorWin.Clear();

            // Objects of rooms that the last build marked as not rendered are cleared, and the
            // list is emptied so the new build can fill it again.
            if (dontRenderRoom != null && dontRenderRoom.Count > 0)
            {
                foreach (var item in dontRenderRoom)
                {
                    ClearOtherRoomObj(item, null, false);
                }
            }
            dontRenderRoom.Clear();


            if (!isUseMemoryJudge)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge !isUseMemoryJudge");
                // Go3D returns when the coroutine reaches its first yield, so "Go3D END" is logged
                // before the 3D scene is ready.
                StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, roomDto, null, false));
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Go3D isUseMemoryJudge isUseMemoryJudge");
                StartCoroutine(Go3DByAsynchronous(isUseMemoryJudge, roomDto, roomWallDtoAry, false));
            }

        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D END");
    }
    /// <summary>
    /// 生成当前房间所有波打线（在加载3D场景中，3D 和2D 房间边线同步展现到界面上）
    /// </summary>
    /// <param name="cRoomDto"></param>
    public void createCurrentRoomBoDaXian(RoomDto cRoomDto,bool is3D)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomBoDaXian state is3D =" + is3D);
        // Only entries with DeleteStatus exactly 0 are created. Null entries and any other status
        // are skipped.
        if (cRoomDto.BoDaXianList != null && cRoomDto.BoDaXianList.Count > 0)
        {
            for (int i = 0; i < cRoomDto.BoDaXianList.Count; i++)
            {
                if (cRoomDto.BoDaXianList[i] != null && cRoomDto.BoDaXianList[i].DeleteStatus == 0)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateBoDaXianObj(cRoomDto.BoDaXianList[i], is3D);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomBoDaXian end");
    }
    /// <summary>
    /// 生成当前房间所有腰线线（在加载3D场景中，3D 和2D 房间边线同步展现到界面上）
    /// </summary>
    /// <param name="cRoomDto"></param>
    public void createCurrentRoomYaoXian(RoomDto cRoomDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomYaoXian start");
        // Goes through the room's walls by GUID. Every GUID is expected to resolve to a wall,
        // because the result is used without a null check.
        for (int i = 0; i < cRoomDto.WallGUIDList.Count; i++)
        {
            RoomWallDto cRoomWallDto = ShareMethods.GetWallDataByGUID(cRoomDto.WallGUIDList[i]);

            if (cRoomWallDto.DeleteStatus == 1) continue;
            // Rebuilds the waistlines of each wall that is not deleted, passing true as the second
            // argument.
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cRoomWallDto, true);
        }
        ShareMethods.shareMethods.AddLogStrMessage("createCurrentRoomYaoXian end");
    }
    /// <summary>
    /// 开始绘制墙
    /// </summary>
    public void BeginDrawRoom()
    {
        // Clears the highlight on walls related to the selected wall, then clears the selection
        // itself.
        if (currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(currentChooseWall, 0);
            clearCurChooseWall();
        }
        clearPointSelectedStatusGObj();
        DORBERIX.DrawRoom.ClearLastPoint();
        // A rectangle drawing in progress is ended before free drawing starts.
        if (isDrawRectRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BeginDrawRoom 3");
            DrawHouseImage.current.EndRectRoom();
        }

        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom statr");
        changeVersionTo1();
        UnselectedRoom();
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom 0");
        // Clearing the clicked room means Go3D will ask for a room again when there are several.
        ShareMethods.currentClickRoomGUID = string.Empty;
        // Turns on free drawing and starts a new list of closing points.
        isDrawRoom = true;
        isAddClosePoints = true;
        closePoints.Clear();
        // EndRectDrawRoom hides the 2D room points, so the call that shows them must come after
        // it.
        EndRectDrawRoom();
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom 1");
        ShareMethods.showOrHidden2DRoomPoint(true);
        if (gaOrigenPoint != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom 2");
            DrawHouseImage.current.setPointSelectedStatus(gaOrigenPoint, false);
            gaOrigenPoint = null;
        }
        ShareMethods.shareMethods.AddLogStrMessage("BeginDrawRoom end");


        // Because isDrawRoom is now true, the hint shows "2" unless a live point already exists.
        setDrawWallHelpMessage();
    }
    /// <summary>
    /// 设置页面顶部的提示信息
    /// </summary>
    private void setDrawWallHelpMessage()
    {
        // The search stops at the first point that is non-null and not deleted.
        bool hadEffctPoint = false;
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.PointList != null)
        {
            foreach (var item in ShareMethods.currentProgramData.PointList)
            {
                if (item == null || item.DeleteStatus == 1) continue;
                hadEffctPoint = true;
                break;
            }
        }
        // Hint priority: "0" if any live point exists, even while drawing, then "2" while drawing,
        // then "1".
        if (hadEffctPoint)
            CSencesController.Instance.fnSetDrawWallHelpMessage("0");//选中
        else if (isDrawRoom)
            CSencesController.Instance.fnSetDrawWallHelpMessage("2");//绘制中
        else
            CSencesController.Instance.fnSetDrawWallHelpMessage("1");//可以绘制
    }

    /// <summary>
    /// 结束绘制房间
    /// </summary>
    public void EndDrawRoom()
    {
        // Ends free drawing: clears the closing-point suggestions, the last point and the
        // follow-mouse line, then removes points that no wall uses.
        WallSizeController.Instance.UnSelect = false;
        if (DrawHouseImage.current.ClosePaths != null)
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);

        }
        DORBERIX.DrawRoom.ClearLastPoint();

        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom start");
        isDrawRoom = false;
        _lastPoint = null;
        RemoveFollowMouseGObjAndLine();
        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom 1");

        //删除没有被墙引用的无用点
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
        {
            if (item == null || item.DeleteStatus == 1) continue;

            // Points that CheckDragPointObtainOtherPoint rejects are treated as unused by any
            // wall.
            if (ShareMethods.CheckDragPointObtainOtherPoint(item) == false)
            {
                GameObject gaTempPoint = ShareMethods.GetPointGObj(item);
                if (gaTempPoint != null)
                {
                    // Destroy removes the marker at the end of the frame. The DTO stays in
                    // PointList.
                    Destroy(gaTempPoint);
                }
                // Only a field is changed, not the list, so changing it inside the foreach is
                // allowed.
                item.DeleteStatus = 1;//逻辑删除节点
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom 2");

        if (gaOrigenPoint != null)
        {
            DrawHouseImage.current.setPointSelectedStatus(gaOrigenPoint, false);
            gaOrigenPoint = null;
        }
        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom 3");
        // Hides the point markers and then updates the hint. isDrawRoom is false here, so the hint
        // can only be "0" or "1".
        ShareMethods.showOrHidden2DRoomPoint(false);
        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom end");

        setDrawWallHelpMessage();

        closePoints.Clear();
    }


    /// <summary>
    /// 开始绘制矩形
    /// </summary>
    public void BeginRectDrawRoom()
    {
        // Unlike BeginDrawRoom, this keeps currentChooseWall selected and only clears the
        // highlight on related walls.
        if (currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(currentChooseWall, 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom start");
        changeVersionTo1();
        // Points the camera at the current point set.
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
        // The flag is set before EndDrawRoom, which does not touch it, so rectangle mode stays on
        // after free drawing ends.
        isDrawRectRoom = true;
        EndDrawRoom();
        ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom 1");
        // EndDrawRoom has just hidden the points, so they are shown again for rectangle drawing.
        ShareMethods.showOrHidden2DRoomPoint(true);
        ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom edn");
    }
    /// <summary>
    /// 结束绘制矩形
    /// </summary>
    public void EndRectDrawRoom()
    {
        // BeginDrawRoom also calls this method. It resets the rectangle drawer, clears the flag
        // and the follow-mouse line, and hides the points.
        DrawHouseImage.current.EndRectRoom();

        ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom start");
        isDrawRectRoom = false;
        RemoveFollowMouseGObjAndLine();
        ShareMethods.showOrHidden2DRoomPoint(false);
        ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom end");
    }


    /// <summary>
    /// 标注墙的中心线
    /// </summary>
    public void MarkWallCenter()
    {
        ShareMethods.shareMethods.AddLogStrMessage("MarkWallCenter");
        // Only the marking type changes here. MarkWallInter also redraws the marking lines.
        wallMarkingLineType = WallMarkingLine.CenterWall;
    }

    /// <summary>
    /// 标注墙的内线
    /// </summary>
    public void MarkWallInter()
    {
        ShareMethods.shareMethods.AddLogStrMessage("MarkWallInter");
        wallMarkingLineType = WallMarkingLine.InteriorWall;
        ReloadWallMarkingLine();
    }

    /// <summary>
    /// 删除当前的房间
    /// </summary>
    public void DeleteRoom()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom start");
        // The path depends on ProviderVersion. Version 2 deletes the current room object unless
        // the measurement is finished (ProviderType 1), in which case a toast is shown. Any other
        // version goes to DeleteSingleRoom.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            if (AccurateDrawCreateGObj.current.curGaiaRoom != null && ShareMethods.currentProgramData.ProviderType != 1)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 1");
                AccurateDrawCreateGObj.current.deleteGaiaRoom();
            }

            if (ShareMethods.currentProgramData.ProviderType == 1)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 2");
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，无法删除房间", 0);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 3");
            DeleteSingleRoom();
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom end");
        // The hint is updated because deleting a room can change whether any live point is left.
        setDrawWallHelpMessage();
    }



    /// <summary>
    /// 修改2D中的 产品的缩放和位置
    /// </summary>
    /// <param name="jsonvalue">传过来的JSON值</param>
    public void Modification2DHouseParams(string jsonvalue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Modification2DHouseParams jsonvalue = " + jsonvalue);
        ChangeType cChangeType = new ChangeType();
        // JSON such as {"methodType":"rotation_2DProduct","paramsAry":{"angle":90}} runs
        // fnRotateProduct(currentChooseProduct, 90, false, false). Malformed JSON throws here,
        // before any case runs.
        cChangeType = JsonMapper.ToObject<ChangeType>(jsonvalue);
        // Most cases act on whatever product or wall is selected at the moment. An unknown
        // methodType does nothing, and "copy_2DDoorAndWindow" is accepted but does nothing.
        switch (cChangeType.methodType)
        {
            // After scaling, the size labels are redrawn for the selected product, using the
            // current IsLengthShow setting.
            case "sure_2DProduct":
                ChangeProduct.Instance.Modification2DProductScale(cChangeType.paramsAry, currentChooseProduct, true, false);

                drawRoomScript.SetSingleFurnitureSize(string.Empty, this.currentChooseProduct, this.IsLengthShow);
                break;
            case "rotation_2DProduct":
                ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, cChangeType.paramsAry.angle, false, false);
                break;

            case "finetuning_2DProduct":
                ChangeProduct.Instance.FurnitureFineTuning(cChangeType.paramsAry.changeType, currentChooseProduct, false);
                break;
            case "finetuning_2DWall":
                this.OnClickFineTuning(cChangeType.paramsAry.changeType);
                break;
            case "delete_2DProduct":
                ChangeProduct.Instance.DeleteFurniture(currentChooseProduct, true, false);
                break;
            case "copy_2DProduct":
                
                // The copy runs as a coroutine, so it may finish in a later frame than this call.
                StartCoroutine( ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct, false));
                break;
            case "mirror_2DProduct":
                ChangeProduct.Instance.FurnitureMirrorImage(cChangeType.paramsAry.MirrorValue, currentChooseProduct, false, true);
                break;
            case "copy_2DDoorAndWindow":
                break;
            case "mirror_2DDoorAndWindow":
                // Doors and windows are handled by currentChooseProduct.name, not by the object
                // itself.
                cChangeDoorWin.mirror_DoorAndWindow(cChangeType.paramsAry.MirrorValue,
                    currentChooseProduct.name, false, false);
                break;
            case "delete_2DDoorAndWindow":
                cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name, true);
                break;
            case "sure_2DDoorAndWindow":
                cChangeDoorWin.sure_doorAndWindow(cChangeType.paramsAry, currentChooseProduct.name);
                break;
            case "separate_WallAndPoint":
                SplitWall(currentChooseWall);
                break;
            case "delete_WallAndPoint":
                ShareMethods.shareMethods.AddLogStrMessage("delete_WallAndPoint!!!!!!");
                DeleteWall(currentChooseWall, true, true);
                break;
            case "sure_WallAndPoint":
                SetWallLocation(currentChooseWall, cChangeType.paramsAry.length);

                break;
            case "ChangeLightValue":
                CHouse3D.cHouse3D.ChangeNvironmentLight((float)cChangeType.paramsAry.LightValue);
                break;
            case "delete_Room":
                DeleteRoom();
                break;
            case "sure_ChangeRoom":
                ModificationRoomName(cChangeType.paramsAry);
                break;
        }

    }



    /// <summary>
    /// 开始或结束旋转产品调用的方法
    /// </summary>
    /// <param name="isStart"></param>
    public void isStartOrEndRotateProduct(bool isStart)
    {
        ShareMethods.shareMethods.AddLogStrMessage("isStartOrEndRotateProduct isStart =" + isStart);
        // true starts a rotation of the selected product, and false ends it with true as the
        // second argument.
        if (isStart)
        {
            cHouse2D.BeginRotateProduct(currentChooseProduct);
        }
        else
        {
            cHouse2D.EndRotateProduct(currentChooseProduct, true);
        }
    }

}
