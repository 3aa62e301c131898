/*
 * Handles the 2D floor-plan editing actions: finding plan objects by GUID, adding points to an
 * open room and closing it, setting wall lengths, placing dragged materials (floor marks, wall
 * marks, comments, doors, windows, holes, arc walls), and updating comment text. Each action
 * follows one pattern: read the current room or wall from AccurateDrawCreateGObj.current, call a
 * drawingEnginee method, and only on IsSuccess re-render the affected rooms and record undo when
 * the caller asks for it. Editing a wall length or an arc wall then runs the
 * CheckNextSettingObject coroutine, which opens the editor for the next wall, attachment or wall
 * mark still to be set. Plan positions map screen x/y onto world x/z, so a 2D y value is passed as
 * z.
 */
using Dest.Math;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AccurateDrawShareMathods : MonoBehaviour
{

    #region 根据特定id查找2dGameobjetc
    /// <summary>
    /// 根据特定id查找2dGameobjetc 即 两点式拓展素材(可双向)
    /// </summary>
    public GameObject get2DDoubleFaceAttachmentGObjByGUID(string guid)
    {
        return ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, guid);
    }

    #endregion
    /// <summary>
    ///  根据特定id查找2d点gameobjetc
    /// </summary>
    public GameObject get2DWallPoint(string guid)
    {
        // Linear scan of the direct children of the 2D parent only; returns the first child whose
        // name equals the GUID exactly, or null when none matches or the parent has no children.
        GameObject pointGObj = null;
        for (int i = 0; i < (AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount); i++)
        {
            GameObject subGameObj = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
            if (subGameObj != null && subGameObj.name == guid)
            {
                pointGObj = subGameObj;
                break;
            }
        }
        return pointGObj;
    }

    /// <summary>
    ///  如果是闭合状态, 就变成非闭合, 避和按钮. 必须有个参考物点才能完成.
    ///  如果是非闭合状态, 就闭合, 避和按钮. 必须有个参考物点才能完成.
    /// </summary>

    #region 避和按钮  放在2D界面右和两个地方       
    public void biHeRoom(GameObject biHeBtn, bool isAddUndoRedo)
    {
        // In guided help mode each close press reports the current help step and then advances the
        // shared helpCurTap counter; free-draw help only reports the step and leaves the counter
        // unchanged.
        if (AccurateDrawRoom.current.isHelp)
        {
            CSencesController.Instance.fnHelpType(AccurateDrawRoom.current.helpCurTap + "");
            AccurateDrawRoom.current.helpCurTap += 1;
        }

        if (AccurateDrawRoom.current.isFreeDrawHelp)
        {
            CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap + "");
        }

        GaiaRoom _room = AccurateDrawCreateGObj.current.getCurRoom();
        Vector3 closingPoint = Vector3.zero;
        // The button's name decides which stored closing position is used; the stored 2D x/y
        // becomes world x/z. A button with any other name leaves the closing point at the origin.
        if (biHeBtn.name == "biheBtn")
        {
            closingPoint = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos1.x, 0, AccurateDrawCreateGObj.current.biheBtnPos1.y);
        }
        else if (biHeBtn.name == "biheBtn1")
        {
            closingPoint = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos2.x, 0, AccurateDrawCreateGObj.current.biheBtnPos2.y);
        }
        else if (biHeBtn.name == "biheBtn3")
        {
            closingPoint = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos3.x, 0, AccurateDrawCreateGObj.current.biheBtnPos3.y);
        }
        // The room is closed from its last drawn point to the chosen closing point; on failure
        // nothing else happens, so no undo entry is added and the UI is not refreshed.
        GaiaDrawingEnginee.ActionResults.CommonActionResult commonActionResult = AccurateDrawCreateGObj.current.drawingEnginee.CloseRoom(_room, _room.GetLastPoint(), closingPoint);
        if (!commonActionResult.IsSuccess)
        {

        }
        else
        {
            //2.处理  闭合区域填充也要更新的步骤.
            AccurateDrawCreateGObj.current.clearBiHeGObj();

            //3 刷新
            GaiaRoom _curRoom = AccurateDrawCreateGObj.current.getCurRoom();
            // Closing buttons are cleared before the room is fetched again and re-rendered, so the
            // stale suggestion objects do not stay in the new drawing.
            AccurateDrawCreateGObj.current.ClearCurrentRoom(_curRoom);

            //将快速打点状态  isFreeDraw  置为false
            DrawRoomScript.drawRoomScript.isDrawRoom = false;
            // Undo is skipped when the call itself comes from undo/redo replay, so replaying does
            // not push a duplicate entry.
            if (isAddUndoRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawBiHe, Vector3.zero, Vector3.zero);
            }

            //这里新房处理的时候 初始化一个房间 第一堵墙 铺建墙地面之后 点击地面进去就可以看到说话框.
            List<GaiaRoom> _roomList = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
            // The first-time hints are shown only when the plan holds exactly one room, which is
            // the state right after the first room is closed.
            if (_roomList.Count == 1)
            {
                PromptData data = new PromptData();
                List<GaiaWall> _wallList = _roomList[0].GetWalls();
                // Indexes the second wall of the room, so the room is expected to have two or more
                // walls at this point.
                GameObject secondWallGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _wallList[1].GUID);
                GameObject sprite_b = ShareMethods.GetSubGameObjectBySubName(secondWallGObj, "Sprite_B");
                // When the wall has no Sprite_B child the first prompt is still sent, but with
                // only the default PromptData values.
                if (sprite_b != null)
                {
                    UILabel label = sprite_b.GetComponentInChildren<UILabel>();
                    // A temporary child placed 30 local units above the label's x gives a world
                    // position to project; it is destroyed immediately after the projection.
                    GameObject labelPos = new GameObject();
                    labelPos.transform.parent = sprite_b.transform;
                    labelPos.transform.localPosition = new Vector2(label.transform.localPosition.x, 30);
                    Vector2 _mpos = GlobalObject.camera2D.WorldToScreenPoint(labelPos.transform.position);
                    GameObject.DestroyImmediate(labelPos);
                    // Halves the screen point and flips y against 768; for example a screen point
                    // (400, 1000) becomes (200, 500) and then (200, 268).
                    _mpos = _mpos / 2;
                    _mpos = new Vector2(_mpos.x, 768 - _mpos.y);
                    data.x = _mpos.x;
                    data.y = _mpos.y;
                    data.message = "单击墙，可修改墙尺寸";
                    data.arrowDirection = "top";
                }
                CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(data);

                PromptData materialPrompt = new PromptData();
                materialPrompt.x = 60;
                materialPrompt.y = 90;
                materialPrompt.message = "点开硬装素材从这里拖进房间";
                materialPrompt.arrowDirection = "left";
                CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(materialPrompt);

            }




        }
    }
    #endregion

    /// <summary>
    /// 绘制非闭合状态的房子 按下快捷键,在这里代码绘制点
    /// </summary>
    public void addPoint(Vector3 v3, bool isAddUndoRedo)
    {
        // In either help mode the point is refused once helpCurTap has reached 3, before the step
        // is reported or the counter advanced.
        if (AccurateDrawRoom.current.isHelp)
        {
            if (AccurateDrawRoom.current.helpCurTap == 3)
            {
                return;
            }
            CSencesController.Instance.fnHelpType(AccurateDrawRoom.current.helpCurTap + "");
            AccurateDrawRoom.current.helpCurTap += 1;
        }
        if (AccurateDrawRoom.current.isFreeDrawHelp)
        {
            if (AccurateDrawRoom.current.helpCurTap == 3)
            {
                return;
            }
            CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap + "");
            AccurateDrawRoom.current.helpCurTap += 1;
        }
        GaiaRoom _room = AccurateDrawCreateGObj.current.getCurRoom();
        // The 2D input's y becomes world z on the ground plane.
        Vector3 planPoint = new Vector3(v3.x, 0, v3.y);

        // Points closer than 10 units to the room's last point are ignored, so repeated taps on
        // one spot do not create zero-length walls.
        if (Vector3.Distance(planPoint, _room.GetLastPoint().ToVector3()) < 10f)
        {
            return;
        }

        GaiaDrawingEnginee.ActionResults.AddPointToLineActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.AddPointToRoom(_room, _room.GetLastPoint(), planPoint);
        if (!result.IsSuccess)
        {

        }
        else
        {
            // On success the suggested closing points are drawn as buttons; biHeRoom later reads
            // their stored positions.
            AccurateDrawCreateGObj.current.createSuggestionClisingPoints(result.SuggestionClosingPoints);
            AccurateDrawCreateGObj.current.ClearCurrentRoom(_room);
            if (isAddUndoRedo)
            {
                // The undo entry stores the raw 2D input v3, not the converted plane point.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddPoint, v3, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// 通过选中的墙体和输入的墙体长度设置墙体的长度
    /// </summary>
    public IEnumerator setTheLengthOfTheWall(int number, GameObject wall, bool isAddUndoRedo)
    {
        RoomWallDto _roomWall = null;
        if (wall != null)
        {
            // A clone of the wall data is taken before the change so the undo entry keeps the
            // previous length.
            _roomWall = ShareMethods.GetWallDataByGUID(wall.name).Clone();
        }
        GaiaWall _wall = current.GetGaiaWallByWallGUID(wall.name);

        if (_wall != null)
        {
            // Integer division truncates; an input of 2345 gives dis 234, and both the truncated
            // and the original value go to the engine.
            int dis = number / 10;
            GaiaDrawingEnginee.ActionResults.SetWallDistanceActionResult actionResult = AccurateDrawCreateGObj.current.drawingEnginee.SetWallDistance(_wall.Room, _wall, dis, number);

            if (!actionResult.IsSuccess)
            {
                // On failure the user is shown the engine's error, the room's selection state is
                // cleared and the length input for the same wall is reopened.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("尺寸错误 : " + actionResult.ErrorMessage, 0);
                List<GaiaRoom> roomList = new List<GaiaRoom>();
                roomList.Add(_wall.Room);
                clearRoomSelectedStatus(roomList);
                current.ForceSetwalllength(_wall);
            }
            else
            {

                //记录修改过尺寸的墙体
                SetWallDisplay.Add(_wall.GUID);

                // Only the rooms the engine reports are re-rendered; when it reports none, the
                // whole plan is cleared and rendered again.
                if (null != actionResult.refreshRoomGUIDs && actionResult.refreshRoomGUIDs.Count > 0)
                {
                    foreach (var roomGUID in actionResult.refreshRoomGUIDs)
                    {
                        GaiaRoom _gaiaRoom = current.GetGaiaRoomByRoomGUID(roomGUID);
                        if (_gaiaRoom != null)
                        {
                            AccurateDrawCreateGObj.current.ClearCurrentRoom(_gaiaRoom);
                        }
                    }
                }
                else
                {
                    AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                }

                if (isAddUndoRedo)
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawChangeWallLength, Vector3.zero, Vector3.zero, _roomWall);
                    _roomWall = null;
                }

                // The coroutine waits for the next-object check, so a caller that yields on this
                // method continues only after the next editor has been opened.
                yield return StartCoroutine(CheckNextSettingObject(_wall));
            }

        }
    }

    /// <summary>
    /// Run after a wall edit to move the user on to the next object still to be set, and only when
    /// ProviderType is 2; the 0.1 second wait lets the re-rendered plan objects exist before they
    /// are looked up by GUID.
    /// </summary>
    public IEnumerator CheckNextSettingObject(GaiaWall _wall)
    {
        yield return new WaitForSeconds(0.1f);
        ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 1111");
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            if (_wall != null)
            {
                if (_wall.GetReSequenceAllWalls() != null)
                {
                    List<GaiaWall> _walls = _wall.GetReSequenceAllWalls();
                    GaiaWall _nextWall = null;
                    // Walls are scanned in the engine's resequenced order. A wall that is not set
                    // is chosen and ends the scan. A set wall that has an unset attachment becomes
                    // the candidate, but scanning goes on, so a later such wall or the first unset
                    // wall replaces it.
                    for (int i = 0; i < _walls.Count; i++)
                    {
                        GaiaWall gw = _walls[i];
                        if (gw != null)
                        {
                            if (gw.isSetted)
                            {
                                List<DoubleFaceAttachment> wallAttachments = gw.GetDoubleFaceAttachments();
                                if (wallAttachments != null && wallAttachments.Count > 0)
                                {
                                    foreach (DoubleFaceAttachment df in wallAttachments)
                                    {
                                        if (df == null)
                                        {
                                            continue;
                                        }
                                        if (!df.isSetted)
                                        {
                                            _nextWall = gw;
                                        }
                                    }
                                }
                                continue;
                            }
                            else
                            {
                                _nextWall = gw;
                                break;
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 222");
                    if (_nextWall != null)
                    {
                        // When the chosen wall has attachments, the first non-null one is selected
                        // and its edit dialog opened, whatever its own set state.
                        List<DoubleFaceAttachment> doubleFaceAttachmentLists = _nextWall.GetDoubleFaceAttachments();
                        if (doubleFaceAttachmentLists != null && doubleFaceAttachmentLists.Count > 0)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 3333");
                            //点击第一个点开始弹.
                            foreach (DoubleFaceAttachment main in doubleFaceAttachmentLists)
                            {
                                if (main == null)
                                {
                                    continue;
                                }
                                // The selection is written to several shared fields (weldefenGObj,
                                // the 2D draw line object, curTapObj, curDoubleFaceAttachment)
                                // before the dialog opens; the dialog code reads the current
                                // selection from them.
                                GameObject mainGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, main.GUID);
                                DrawRoomScript.drawRoomScript.weldefenGObj = mainGObj;
                                DrawLineTo2D.current.setCurDrawLine2DObj(mainGObj, DrawLineTo2D.current.lastTapPos);
                                AccurateDrawCreateGObj.current.curTapObj = mainGObj;
                                AccurateDrawCreateGObj.current.curDoubleFaceAttachment = main;
                                AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(main);
                                break;
                            }
                        }
                        else
                        {
                            // With no attachments, the wall's length editor opens by default
                            // unless a light-slot wall mark, or a related wall column, is found to
                            // edit instead.
                            bool isOpenWallMark = true;
                            List<WallMark> _wallMarks = _nextWall.GetRoomWallMarks();
                            WallMark _wallMark = null;
                            if (_wallMarks != null && _wallMarks.Count > 0)
                            {
                                foreach (WallMark wallMark in _wallMarks)
                                {
                                    if (wallMark == null)
                                    {
                                        continue;
                                    }
                                    // The first light-slot mark, top or below, is taken and the
                                    // scan stops.
                                    if (wallMark.WallMarkType == WallMarkType.LightSlotBelow || wallMark.WallMarkType == WallMarkType.LightSlotTop)
                                    {
                                        isOpenWallMark = false;
                                        _wallMark = wallMark;
                                        break;
                                    }
                                }
                            }
                            else if (_nextWall.widthRelationWallColumnGUID != null && _nextWall.widthRelationWallColumnGUID.Length > 5)
                            {
                                _wallMark = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMark(_nextWall.widthRelationWallColumnGUID);
                                isOpenWallMark = false;
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 4444");
                            if (isOpenWallMark)
                            {
                                //从房型弹起的选中状态取消
                                DrawLineTo2D.current.currentDrawLine2DProductObj = null;
                                // Arc walls send their data to the native side instead of opening
                                // the straight-wall length input.
                                if (_nextWall.isArcWall)
                                {
                                    DrawCastingBase.drawCastingBase.ArcWallDataToIos(_nextWall);
                                }
                                else
                                {
                                    current.ForceSetwalllength(_nextWall);
                                }
                            }
                            else
                            {
                                // If no mark was found, or its plan object is missing, nothing is
                                // opened.
                                if (_wallMark != null)
                                {
                                    GameObject _wallMarkObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _wallMark.GUID);
                                    if (_wallMarkObj != null)
                                    {

                                        DrawRoomScript.drawRoomScript.weldefenGObj = _wallMarkObj;
                                        DrawLineTo2D.current.setCurDrawLine2DObj(_wallMarkObj, DrawLineTo2D.current.lastTapPos);
                                        AccurateDrawCreateGObj.current.curTapObj = _wallMarkObj;
                                        AccurateDrawCreateGObj.current.curWallMark = _wallMark;
                                        AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
                                    }
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 5555");


                        }
                    }

                }

            }
        }

    }

    /// <summary>
    ///  保存备注输入框中的值  保存到 gaiaComment 
    ///  刷新界面使用新数据.
    /// </summary>
    public void setBeiZhuInput(string input)
    {
        Comment curTapComment = null;
        if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
        {
            // The comment is read from the CommentData component of the currently selected object;
            // with no selection a null comment is passed to the engine.
            curTapComment = DrawRoomScript.drawRoomScript.weldefenGObj.GetComponent<CommentData>().myComment;
        }
        GaiaDrawingEnginee.ActionResults.ManagerCommentResult result = AccurateDrawCreateGObj.current.drawingEnginee.UpdateCommentContent(curTapComment, input);
        if (!result.IsSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("尺寸错误 : " + result.ErrorMessage, 0);
        }
        else
        {
            // The label is refreshed from the same comment object that was just updated.
            StartCoroutine(AccurateDrawCreateGObj.current.refreshCurTapCommentContent(curTapComment));
        }
    }

    #region 家具素材 拖上去之后 处理
    /// <summary>
    ///  单点式  地面素材
    /// </summary>
    public void addMarkByData(AddMarkData markData, Vector3 addPoint, GameObject hitGObj)
    {
        // MarkType selects the handler: 1 floor mark, 2 wall mark, 3 comment, 4 door, 6 hole, 10
        // arc wall, and 5, 7, 8 and 9 all go to the window handler. Any other value adds nothing.
        switch (markData.MarkType)
        {
            case 1:
                addRoomFloorMark(markData, addPoint, hitGObj);
                break;
            case 2:
                addWallMark(markData, addPoint, hitGObj);
                break;
            case 3:
                addComment(markData, addPoint);
                break;
            case 4:
                add2DDoor(markData, addPoint, hitGObj);
                break;
            case 5:
                add2DWin(this, markData, addPoint, hitGObj);
                break;
            case 6:

                add2Dhole(markData, addPoint, hitGObj);
                break;
            case 7:
                add2DWin(this, markData, addPoint, hitGObj);
                break;
            case 8:
                add2DWin(this, markData, addPoint, hitGObj);
                break;
            case 9:
                add2DWin(this, markData, addPoint, hitGObj);
                break;
            case 10:
                AddArcWall(markData, addPoint, hitGObj);
                // Arc walls set the counter to 2, which keeps the size hint below from showing
                // after them.
                addMarkByDataNum = 2;
                break;
        }
        // The size hint is shown only while addMarkByDataNum is exactly 1; the floor-mark handler
        // increments it on each success, so the hint appears on one count only.
        if (addMarkByDataNum == 1)
        {
            PromptData data = new PromptData();
            // Same conversion as the closing hint: halve the projected screen point, then flip y
            // against 768.
            Vector3 _mpos = GlobalObject.camera2D.WorldToScreenPoint(addPoint);
            _mpos = _mpos / 2;
            _mpos = new Vector3(_mpos.x, 768 - _mpos.y);
            data.x = _mpos.x;
            data.y = _mpos.y;
            data.message = "双击素材，可修改素材尺寸";
            data.arrowDirection = "top";
            CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(data);
        }
    }


    /// <summary>
    /// 定制弧形墙 修改方法
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="length"></param>
    /// <param name="arcOrientation"></param>
    /// <param name="arcDepth"></param>
    public void UpdateArcWall(GaiaWall _wall, int length, int arcOrientation, int arcDepth)
    {
        // Length, orientation and depth go to the engine unchanged. Refresh follows the
        // wall-length pattern: re-render the reported rooms or the whole plan, then move on to the
        // next object to set.
        GaiaDrawingEnginee.ActionResults.SetWallDistanceActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.UpdateArcWall(_wall, length, arcOrientation, arcDepth);

        if (!result.IsSuccess)
        {

        }
        else
        {
            if (null != result.refreshRoomGUIDs && result.refreshRoomGUIDs.Count > 0)
            {
                foreach (var roomGUID in result.refreshRoomGUIDs)
                {
                    GaiaRoom _gaiaRoom = current.GetGaiaRoomByRoomGUID(roomGUID);
                    if (_gaiaRoom != null)
                    {
                        AccurateDrawCreateGObj.current.ClearCurrentRoom(_gaiaRoom);
                    }
                }
            }
            else
            {
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
            }
            StartCoroutine(CheckNextSettingObject(_wall));
        }
    }

    /// <summary>
    /// 定制弧形墙 删除
    /// </summary>
    /// <param name="_wall"></param>
    public void DeleteArcWall(GaiaWall _wall)
    {
        // The engine removes the arc wall. The matching plan objects are then destroyed by name
        // with GameObject.Find, which returns one matching active object per GUID.
        GaiaDrawingEnginee.ActionResults.DeleteArcWallActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.DeleteArcWall(_wall);
        if (!result.IsSuccess)
        {

        }
        else
        {
            // The wall-mark objects are destroyed only when deleted wall GUIDs were reported,
            // because that loop sits inside this check.
            if (null != result.deleteWallGUIDs && result.deleteWallGUIDs.Count > 0)
            {
                foreach (var deleteWallGUID in result.deleteWallGUIDs)
                {
                    GameObject wallObj = GameObject.Find(deleteWallGUID);
                    GameObject.Destroy(wallObj);
                }
                foreach (var deleteWallMarkGUID in result.deleteWallMarkGUIDs)
                {
                    GameObject wallObj = GameObject.Find(deleteWallMarkGUID);
                    GameObject.Destroy(wallObj);
                }
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                // The deleted wall can no longer stay the current wall selection.
                AccurateDrawCreateGObj.current.curGaiaWall = null;
            }
        }
    }

    /// <summary>
    /// 定制弧形墙 添加
    /// </summary>
    /// <param name="markData"></param>
    /// <param name="dropPoint"></param>
    /// <param name="wall"></param>
    public void AddArcWall(AddMarkData markData, Vector3 dropPoint, GameObject wall)
    {
        // fnDragMarkDontAdd(true) tells the native side the drop was refused; it is sent for a
        // missing target, a non-Wall target, forced length mode or an open room.
        if (wall == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        if (wall.CompareTag("Wall"))
        {
            CSencesController.Instance.fnDragMarkDontAdd(false);
        }
        else
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        GaiaRoom _room = AccurateDrawCreateGObj.current.getCurRoom();
        // Arc walls can only be added to a closed room and not while a wall length must first be
        // entered.
        if (current.isForceSetwalllength || !_room.IsClosed)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        GaiaWall _wall;
        getTheCurrentSelectionOfWall(wall, out _wall);

        List<DoubleFaceAttachment> doubleFaceAttachmentLists = _wall.GetDoubleFaceAttachments();
        // A wall that already carries attachments is left unchanged without a refusal message,
        // since the acceptance signal was already sent above.
        if (doubleFaceAttachmentLists != null && doubleFaceAttachmentLists.Count > 0)
        {
            return;
        }
        // The drop point is converted into the 2D parent's local space, and its x/y are used as
        // the plan position.
        dropPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(dropPoint);
        Vector2 AddCircleArcPos = new Vector2(dropPoint.x, dropPoint.y);

        int _wallRealLength = Mathf.CeilToInt(_wall.GetWallRealDistance());
        // On walls of 100 or more, a drop within half the arc length of either end is moved inward
        // to half the length plus 20 from that end. With Length 60, a drop 25 from the start
        // (under 30) moves to 50 from the start.
        if (_wallRealLength >= 100)
        {
            // 约束可以塞在靠近墙体两边的拖拽
            //左侧
            if ((int)Vector2.Distance(AddCircleArcPos, _wall.StartingPoint.ToVector2()) < markData.Length * 0.5f)
            {
                AddCircleArcPos = Vector2.MoveTowards(_wall.StartingPoint.ToVector2(), _wall.EndingPoint.ToVector2(), (markData.Length / 2 + 20));
                AddCircleArcPos = new Vector3(AddCircleArcPos.x, AddCircleArcPos.y, 0);
            }
            //右侧
            else if ((int)Vector2.Distance(AddCircleArcPos, _wall.EndingPoint.ToVector2()) < markData.Length * 0.5f)
            {
                AddCircleArcPos = Vector2.MoveTowards(_wall.EndingPoint.ToVector2(), _wall.StartingPoint.ToVector2(), (markData.Length / 2 + 20));
                AddCircleArcPos = new Vector3(AddCircleArcPos.x, AddCircleArcPos.y, 0);
            }
        }
        else
        {
            // On shorter walls the arc spans a third of the wall and is centred: for a 90-long
            // wall, Length becomes 30 and the centre sits 30 + 15 = 45 from the start, the wall's
            // midpoint.
            markData.Length = _wallRealLength / 3;
            AddCircleArcPos = Vector2.MoveTowards(_wall.StartingPoint.ToVector2(), _wall.EndingPoint.ToVector2(), _wallRealLength / 3 + markData.Length / 2);
        }



        // The depth is half the arc length, using integer division.
        int arcOrientation = 0;
        int arcDepth = markData.Length / 2;
        // The offset is the centre's distance from the wall start minus half the length; length
        // and depth are scaled by 10. With Length 60 centred 50 from the start, this sends offset
        // 20, length 600, orientation 0 and depth 300.
        GaiaDrawingEnginee.ActionResults.AddArcWallActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.AddArcWall(_wall, Vector2.Distance(AddCircleArcPos, _wall.StartingPoint.ToVector2()) - markData.Length / 2, markData.Length * 10, arcOrientation, arcDepth * 10);

        if (!result.IsSuccess)
        {

        }
        else
        {
            // Several refreshed walls may share a room; the GUID list makes sure each room is
            // rendered once.
            List<string> refreshRoomGUIDs = new List<string>();
            foreach (var refreshWall in result.refreshWalls)
            {
                if (!refreshRoomGUIDs.Contains(refreshWall.Room.GUID))
                {
                    refreshRoomGUIDs.Add(refreshWall.Room.GUID);
                    AccurateDrawCreateGObj.current.RenderCurrentRoom(refreshWall.Room);
                }
            }
            foreach (var deleteWallMarkGUID in result.deleteWallMarkGUIDs)
            {
                GameObject wallObj = GameObject.Find(deleteWallMarkGUID);
                GameObject.Destroy(wallObj);
            }
            // The engine replaces the straight wall, so its plan object and the dropped-on wall
            // object are both removed.
            GameObject _wallObj = current.get2DWallGObjByName(result.deleteWallGUID);
            GameObject.Destroy(_wallObj);
            destoryWallGObj(_wallObj);
            destoryWallGObj(wall);
        }
    }


    /// <summary>
    /// Places a floor mark dropped onto a room's floor. The target must carry the Floor tag, and
    /// the room GUID is taken from the floor object's name before its first underscore.
    /// </summary>
    public void addRoomFloorMark(AddMarkData markData, Vector3 FloorMarkPosint, GameObject floorGObj)
    {
        if (floorGObj == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        if (floorGObj.CompareTag("Floor"))
        {
            CSencesController.Instance.fnDragMarkDontAdd(false);
        }
        else
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }

        // Only on iOS is the drop point converted into the 2D parent's local space; on other
        // platforms it is used as given.
        if (ShareMethods.CheckPlatformIsiOS())
        {
            FloorMarkPosint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(FloorMarkPosint);
        }
        GaiaRoom _room = current.GetGaiaRoomByRoomGUID(floorGObj.name.Split('_')[0]);
        List<GaiaPoint> roomPointList = _room.GetPoints();
        Specification3 ss = new Specification3
        {
            Length = markData.Length,
            Width = markData.Width,
            Height = markData.Height,
        };
        Vector3 _FlatPos = new Vector3(FloorMarkPosint.x, 0, FloorMarkPosint.y);
        // The material name picks the mark type; names not listed fall back to DrainPipe.
        GaiaDrawingEnginee.Attachment.RoomFloorMarkType _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.DrainPipe;
        switch (markData.Name)
        {
            case "柱子":
                _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Pillar;
                break;
            case "马桶位":
                _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.ToiletCenterLine;
                break;
            case "地漏位":
                _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.SewerLine;
                break;
            case "上水位":
                _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.WaterLine;
                break;
            case "下水位":
                _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.DrainPipe;
                break;
            case "燃气管":
                _FloorMarkType = GaiaDrawingEnginee.Attachment.RoomFloorMarkType.GasPipe;
                break;
            default:
                break;
        }
        GaiaDrawingEnginee.ActionResults.ManagerRoomFloorMarkResult floorMark = AccurateDrawCreateGObj.current.drawingEnginee.AddRoomFloorMark(_room, _FloorMarkType, _FlatPos, ss);
        if (!floorMark.IsSuccess)
        {

        }
        else
        {

            // Counts successful floor marks for the size-hint check in addMarkByData.
            addMarkByDataNum++;
            AccurateDrawCreateGObj.current.CreateFloorMarkGobjByFloorMark(floorMark.AffactedRoomFloorMark);

        }
    }

    /// <summary>
    /// 过滤掉相邻的墙体 选中墙体的面墙
    /// 检测填加特殊的线段有没有被面墙覆盖，如果有的话，还要把面墙一起塞进去.
    /// </summary>
    public void checkDoubleFaceAttachmentFaceInFaceWall(GaiaDrawingEnginee.GaiaWall backWall
        , UnityEngine.Vector2 addV2
        , UnityEngine.Vector2 movedV2
        , out GaiaDrawingEnginee.GaiaWall faceWall
        , out UnityEngine.Vector3 faceWallIntersectionPoint)
    {
        // The out values stay null and the origin when no wall of another room is found.
        faceWall = null;
        faceWallIntersectionPoint = Vector3.zero;
        Segment2 addedSeg = new Segment2(addV2, movedV2);

        List<GaiaWall> _walls = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        foreach (GaiaWall wall in _walls)
        {
            // Only walls of rooms other than the back wall's room are checked, so the back wall's
            // neighbours in its own room are skipped.
            if (wall.Room.GUID != backWall.Room.GUID)
            {
                // Walls are stored in world x/z; they are flattened to 2D as x and z to match the
                // added segment.
                UnityEngine.Vector2 wallStartV2 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                UnityEngine.Vector2 wallEndV2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                UnityEngine.Vector2 backWallStartV2 = new Vector2(backWall.StartingPoint.ToVector3().x, backWall.StartingPoint.ToVector3().z);
                UnityEngine.Vector2 backWallEndV2 = new Vector2(backWall.EndingPoint.ToVector3().x, backWall.EndingPoint.ToVector3().z);
                Segment2 wallSeg = new Segment2(wallStartV2, wallEndV2);

                Vector2 intersectionPoint = Vector2.zero;
                // A result of 0 from GetIntersection marks a wall whose line does not cross the
                // back wall; only those walls are tested against the added segment.
                int intersectionKind = DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(wallStartV2, wallEndV2, backWallStartV2, backWallEndV2, out intersectionPoint);
                if (intersectionKind == 0)//没有交点
                {
                    Segment2Segment2Intr result;
                    // Segments that overlap along a line are ignored; only a single crossing point
                    // counts. When several walls match, the last one in the list is returned.
                    bool segmentsMeet = Intersection.FindSegment2Segment2(ref addedSeg, ref wallSeg, out result);
                    if (segmentsMeet)
                    {
                        if (result.IntersectionType == IntersectionTypes.Point)
                        {
                            faceWallIntersectionPoint = result.Point0;
                            faceWall = wall;
                        }

                    }
                }
            }
        }

    }







    #endregion
}
