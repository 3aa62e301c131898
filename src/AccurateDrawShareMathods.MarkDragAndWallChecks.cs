/*
 * Turns the drawing engine's two-sided wall attachments (doors, windows and holes) into wall DTOs,
 * and relays drag messages for placing marks into the drag controller. It also hides door and
 * window 3D objects according to wall and camera angles, sends a wall's thickness, length and
 * direction as a "ClickWall" message, exports house data for CAD, and checks whether a bay window
 * can be placed on a wall. The drag methods share curAddMarkData: MarkDragBegin must run before
 * MarkDragEnd, since MarkDragEnd hands over whatever MarkDragBegin last parsed. Most methods read
 * the engine result through AccurateDrawCreateGObj.current, and look up wall DTOs and wall objects
 * by GUID through ShareMethods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// Builds a door, window or hole DTO for each attachment and adds the same DTO instance to the
    /// list of its face wall and its back wall, so one opening can show up in two walls' lists. It
    /// also destroys any leftover child of the wall's 3D object whose name holds the attachment
    /// GUID. A null wall means every attachment in the engine's data context is processed.
    /// </summary>
    public void CreateRoomWallDoorWinHoleByGaiaData(GaiaWall _gaiaWall)
    {
        // The attachments come either from one wall or from the whole data context; all later
        // steps treat both sources the same way.
        List<DoubleFaceAttachment> doubleFaceAttachments;
        if (_gaiaWall == null)
        {
            doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        }
        else
        {
            doubleFaceAttachments = _gaiaWall.GetDoubleFaceAttachments();
        }
        foreach (DoubleFaceAttachment _doubleFaceAttachment in doubleFaceAttachments)
        {
            // Each of the three branches copies the same fields. Only the DTO type, the target
            // list and, for windows, CurWinType differ.
            if (_doubleFaceAttachment.Type == AttachmentType.Door)
            {
                RoomWallDoorDto _RoomWallDoorDto = new RoomWallDoorDto();
                _RoomWallDoorDto.gUID = _doubleFaceAttachment.GUID;
                _RoomWallDoorDto.DeleteStatus = 0;
                // A missing HeightFromGround becomes a floor margin of 0 rather than staying
                // unset.
                if (_doubleFaceAttachment.HeightFromGround != null) _RoomWallDoorDto.marginFloor = ((double)_doubleFaceAttachment.HeightFromGround);
                else _RoomWallDoorDto.marginFloor = 0;
                _RoomWallDoorDto.distanceFromStart = _doubleFaceAttachment.OffsetOfFaceWallLineStartingPoint;
                _RoomWallDoorDto.wallGUID = _doubleFaceAttachment.AttachedWallFaceGUID;
                _RoomWallDoorDto.backWallDistanceFromStart = _doubleFaceAttachment.OffsetOfBackWallLineStartingPoint;
                _RoomWallDoorDto.backWallGUID = _doubleFaceAttachment.AttachedWallBackGUID;
                // Size is "length_width_height", with each specification value multiplied by 10;
                // for example 90, 24 and 210 give "900_240_2100".
                _RoomWallDoorDto.realSize = (_doubleFaceAttachment.Specification.Length * 10) + "_" + (_doubleFaceAttachment.Specification.Width * 10) + "_" + (_doubleFaceAttachment.Specification.Height * 10);
                _RoomWallDoorDto.doorProductID = "0";
                // FlipStatus holds two digits: the first is mirrorX and the second is mirrorZ. For
                // example, mirrorX false and mirrorZ true give "01". The four cases cover every
                // combination, so the field is always set.
                if (!_doubleFaceAttachment.mirrorX && _doubleFaceAttachment.mirrorZ) _RoomWallDoorDto.FlipStatus = "01";
                else if (!_doubleFaceAttachment.mirrorX && !_doubleFaceAttachment.mirrorZ) _RoomWallDoorDto.FlipStatus = "00";
                if (_doubleFaceAttachment.mirrorX && _doubleFaceAttachment.mirrorZ) _RoomWallDoorDto.FlipStatus = "11";
                else if (_doubleFaceAttachment.mirrorX && !_doubleFaceAttachment.mirrorZ) _RoomWallDoorDto.FlipStatus = "10";
                // originalSize starts out equal to realSize, because both come from the same
                // specification.
                _RoomWallDoorDto.originalSize = (_doubleFaceAttachment.Specification.Length * 10) + "_" + (_doubleFaceAttachment.Specification.Width * 10) + "_" + (_doubleFaceAttachment.Specification.Height * 10);
                _RoomWallDoorDto.isGaiaDefault = true;
                // If the GUID has no wall DTO, the door is left out of that wall's list and no
                // error is raised.
                if (_RoomWallDoorDto.wallGUID != null)
                {
                    RoomWallDto OriginalWall = ShareMethods.GetWallDataByGUID(_RoomWallDoorDto.wallGUID);
                    if (OriginalWall != null)
                    {
                        OriginalWall.WallDoorList.Add(_RoomWallDoorDto);
                    }
                }
                // The back wall gets the same DTO object, so changing it through either wall
                // affects both lists.
                if (_RoomWallDoorDto.backWallGUID != null)
                {
                    RoomWallDto RightWall = ShareMethods.GetWallDataByGUID(_RoomWallDoorDto.backWallGUID);
                    if (RightWall != null)
                    {
                        RightWall.WallDoorList.Add(_RoomWallDoorDto);
                    }
                }
            }
            else if (_doubleFaceAttachment.Type == AttachmentType.OtherWindow || _doubleFaceAttachment.Type == AttachmentType.LeftTopCornerWindow || _doubleFaceAttachment.Type == AttachmentType.LeftWeiKeWindow || _doubleFaceAttachment.Type == AttachmentType.LeftPianTouWindow)
            {
                // Windows follow the door path but also record the attachment type, so later code
                // can tell the four accepted window kinds apart.
                RoomWallWindowDto _RoomWallWindowDto = new RoomWallWindowDto();
                _RoomWallWindowDto.gUID = _doubleFaceAttachment.GUID;
                _RoomWallWindowDto.DeleteStatus = 0;
                if (_doubleFaceAttachment.HeightFromGround != null) _RoomWallWindowDto.marginFloor = ((double)_doubleFaceAttachment.HeightFromGround);
                else _RoomWallWindowDto.marginFloor = 0;
                // Only these four window types reach this branch. Any other attachment type adds
                // no DTO and goes straight to the child cleanup below.
                _RoomWallWindowDto.CurWinType = _doubleFaceAttachment.Type;
                _RoomWallWindowDto.distanceFromStart = _doubleFaceAttachment.OffsetOfFaceWallLineStartingPoint;
                _RoomWallWindowDto.wallGUID = _doubleFaceAttachment.AttachedWallFaceGUID;
                _RoomWallWindowDto.backWallDistanceFromStart = _doubleFaceAttachment.OffsetOfBackWallLineStartingPoint;
                _RoomWallWindowDto.backWallGUID = _doubleFaceAttachment.AttachedWallBackGUID;
                _RoomWallWindowDto.realSize = (_doubleFaceAttachment.Specification.Length * 10) + "_" + (_doubleFaceAttachment.Specification.Width * 10) + "_" + (_doubleFaceAttachment.Specification.Height * 10);
                _RoomWallWindowDto.doorProductID = "0";
                if (!_doubleFaceAttachment.mirrorX && _doubleFaceAttachment.mirrorZ) _RoomWallWindowDto.FlipStatus = "01";
                else if (!_doubleFaceAttachment.mirrorX && !_doubleFaceAttachment.mirrorZ) _RoomWallWindowDto.FlipStatus = "00";
                if (_doubleFaceAttachment.mirrorX && _doubleFaceAttachment.mirrorZ) _RoomWallWindowDto.FlipStatus = "11";
                else if (_doubleFaceAttachment.mirrorX && !_doubleFaceAttachment.mirrorZ) _RoomWallWindowDto.FlipStatus = "10";
                _RoomWallWindowDto.originalSize = (_doubleFaceAttachment.Specification.Length * 10) + "_" + (_doubleFaceAttachment.Specification.Width * 10) + "_" + (_doubleFaceAttachment.Specification.Height * 10);
                _RoomWallWindowDto.isGaiaDefault = true;
                if (_RoomWallWindowDto.wallGUID != null)
                {
                    RoomWallDto OriginalWall = ShareMethods.GetWallDataByGUID(_RoomWallWindowDto.wallGUID);
                    if (OriginalWall != null)
                    {
                        OriginalWall.WallWindowList.Add(_RoomWallWindowDto);
                    }
                }
                if (_RoomWallWindowDto.backWallGUID != null)
                {
                    RoomWallDto RightWall = ShareMethods.GetWallDataByGUID(_RoomWallWindowDto.backWallGUID);
                    if (RightWall != null)
                    {
                        RightWall.WallWindowList.Add(_RoomWallWindowDto);
                    }
                }
            }
            else if (_doubleFaceAttachment.Type == AttachmentType.Hole)
            {
                // Holes are stored the same way as doors, in each wall's WallHoleList.
                RoomWallHoleDto _RoomWallHoleDto = new RoomWallHoleDto();
                _RoomWallHoleDto.gUID = _doubleFaceAttachment.GUID;
                _RoomWallHoleDto.DeleteStatus = 0;
                if (_doubleFaceAttachment.HeightFromGround != null) _RoomWallHoleDto.marginFloor = ((double)_doubleFaceAttachment.HeightFromGround);
                else _RoomWallHoleDto.marginFloor = 0;
                _RoomWallHoleDto.distanceFromStart = _doubleFaceAttachment.OffsetOfFaceWallLineStartingPoint;
                _RoomWallHoleDto.wallGUID = _doubleFaceAttachment.AttachedWallFaceGUID;
                _RoomWallHoleDto.backWallDistanceFromStart = _doubleFaceAttachment.OffsetOfBackWallLineStartingPoint;
                _RoomWallHoleDto.backWallGUID = _doubleFaceAttachment.AttachedWallBackGUID;
                _RoomWallHoleDto.realSize = (_doubleFaceAttachment.Specification.Length * 10) + "_" + (_doubleFaceAttachment.Specification.Width * 10) + "_" + (_doubleFaceAttachment.Specification.Height * 10);
                _RoomWallHoleDto.doorProductID = "0";
                if (!_doubleFaceAttachment.mirrorX && _doubleFaceAttachment.mirrorZ) _RoomWallHoleDto.FlipStatus = "01";
                else if (!_doubleFaceAttachment.mirrorX && !_doubleFaceAttachment.mirrorZ) _RoomWallHoleDto.FlipStatus = "00";
                if (_doubleFaceAttachment.mirrorX && _doubleFaceAttachment.mirrorZ) _RoomWallHoleDto.FlipStatus = "11";
                else if (_doubleFaceAttachment.mirrorX && !_doubleFaceAttachment.mirrorZ) _RoomWallHoleDto.FlipStatus = "10";
                _RoomWallHoleDto.originalSize = (_doubleFaceAttachment.Specification.Length * 10) + "_" + (_doubleFaceAttachment.Specification.Width * 10) + "_" + (_doubleFaceAttachment.Specification.Height * 10);
                _RoomWallHoleDto.isGaiaDefault = true;
                if (_RoomWallHoleDto.wallGUID != null)
                {
                    RoomWallDto OriginalWall = ShareMethods.GetWallDataByGUID(_RoomWallHoleDto.wallGUID);
                    if (OriginalWall != null)
                    {
                        OriginalWall.WallHoleList.Add(_RoomWallHoleDto);
                    }
                }
                if (_RoomWallHoleDto.backWallGUID != null)
                {
                    RoomWallDto RightWall = ShareMethods.GetWallDataByGUID(_RoomWallHoleDto.backWallGUID);
                    if (RightWall != null)
                    {
                        RightWall.WallHoleList.Add(_RoomWallHoleDto);
                    }
                }
            }
            // This cleanup runs for every attachment, whether or not a DTO was built for it.
            GameObject _wall3DobjByGuid = null;
            // A GUID of five characters or fewer counts as absent. The face wall is preferred, and
            // the back wall is only used when the face GUID fails that test.
            if (_doubleFaceAttachment.AttachedWallFaceGUID != null && _doubleFaceAttachment.AttachedWallFaceGUID.Length > 5)
            {
                _wall3DobjByGuid = ShareMethods.GetWall3DGObjByWallGUID(_doubleFaceAttachment.AttachedWallFaceGUID);
            }
            else if (_doubleFaceAttachment.AttachedWallBackGUID != null && _doubleFaceAttachment.AttachedWallBackGUID.Length > 5)
            {
                _wall3DobjByGuid = ShareMethods.GetWall3DGObjByWallGUID(_doubleFaceAttachment.AttachedWallBackGUID);
            }
            if (_wall3DobjByGuid != null)
            {
                // Only the first child whose lower-cased name contains the attachment GUID is
                // destroyed, and the loop stops there. Because the GUID is not lower-cased, the
                // match also depends on how the GUID itself is cased.
                for (int i = 0; i < _wall3DobjByGuid.transform.childCount; i++)
                {
                    GameObject _child = _wall3DobjByGuid.transform.GetChild(i).gameObject;
                    if (_child.name.ToLower().Contains(_doubleFaceAttachment.GUID))
                    {
                        Destroy(_child);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses the JSON drag payload into curAddMarkData, divides its sizes by the integer part of
    /// ShareMethods.furnitureScale, and starts a drag in the product category picked by MarkType.
    /// </summary>
    public void MarkDragBegin(string value)
    {
        curAddMarkData = LitJson.JsonMapper.ToObject<AddMarkData>(value);
        // All six size fields are scaled the same way before any drag starts, so MarkDragEnd later
        // receives values that are already scaled.
        curAddMarkData.Length = curAddMarkData.Length / (int)ShareMethods.furnitureScale;
        curAddMarkData.Width = curAddMarkData.Width / (int)ShareMethods.furnitureScale;
        curAddMarkData.Length2 = curAddMarkData.Length2 / (int)ShareMethods.furnitureScale;
        curAddMarkData.Width2 = curAddMarkData.Width2 / (int)ShareMethods.furnitureScale;
        curAddMarkData.Height = curAddMarkData.Height / (int)ShareMethods.furnitureScale;
        curAddMarkData.Margin = curAddMarkData.Margin / (int)ShareMethods.furnitureScale;
        // MarkType chooses the drag category. 1 and 3 use the common category, 2 and 10 the
        // wall-mounted one, 4 doors, 5/7/8/9 windows and 6 wall holes. Any other value starts no
        // drag, but curAddMarkData is still replaced.
        if (curAddMarkData.MarkType == 1)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);//软装
        }
        if (curAddMarkData.MarkType == 2 || curAddMarkData.MarkType == 10)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.default3DWallParentID);//软装贴墙
        }
        if (curAddMarkData.MarkType == 3)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);//硬装大件
        }
        if (curAddMarkData.MarkType == 4)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultMenID);//门
        }
        if (curAddMarkData.MarkType == 5 || curAddMarkData.MarkType == 7 || curAddMarkData.MarkType == 8 || curAddMarkData.MarkType == 9)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);//窗
        }
        if (curAddMarkData.MarkType == 6)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultWallHole);//墙洞
        }
    }

    
    /// <summary>
    /// Expects "x_y" text; for example "120.5_300" becomes (120.5, 300). Parts after the second are
    /// ignored, and with fewer than two parts the indexing throws.
    /// </summary>
    public void MarkDragUpDate(string value)
    {
        string[] _coords = value.Split(new char[1] { '_' });
        Vector2 _xy;
        _xy = new Vector2();
        _xy.x = float.Parse(_coords[0]);
        _xy.y = float.Parse(_coords[1]);

        // The 3D flag passed along tells the drag controller which view the coordinates belong to.
        if (ShareMethods.is3D)
        {
            DragProductToU3D.dragProductToU3D.moveDrag(_xy, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.moveDrag(_xy, false);
        }
    }



    /// <summary>
    /// 拖拽结束，拖到了2D 或者 3D 平面图上，是否需要变成3D相对的组件
    /// </summary>
    /// <param name="value"></param>
    public void MarkDragEnd(string value)
    {
        // Uses the same "x_y" format as MarkDragUpDate. Together with the data stored by the last
        // MarkDragBegin, it ends the drag in the current view.
        string[] _coords = value.Split(new char[1] { '_' });
        Vector2 _xy;
        _xy = new Vector2();
        _xy.x = float.Parse(_coords[0]);
        _xy.y = float.Parse(_coords[1]);
        if (ShareMethods.is3D)//在3d界面内，松开的话，创建对应的3D模型
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, _xy, true);
        }
        else//松开的话，创建对应的2d模型
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, _xy, false);
        }
    }

    /// <summary>
    /// Linear search that returns the first attachment with exactly this GUID, or null if none
    /// matches. The comparison is case-sensitive.
    /// </summary>
    public GaiaDrawingEnginee.Attachment.DoubleFaceAttachment GetDoubleFaceAttachmentByGUID(string guid)
    {
        GaiaDrawingEnginee.Attachment.DoubleFaceAttachment _doubleFaceAttachment = null;
        List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment _attachment in doubleFaceAttachments)
        {
            if (_attachment.GUID == guid)
            {
                _doubleFaceAttachment = _attachment;
                break;
            }
        }
        return _doubleFaceAttachment;
    }

    /// <summary>
    /// Returns true when the room list is empty; otherwise it stops at the first open room and
    /// returns false.
    /// </summary>
    public bool AllRoomIsClosed()
    {
        bool isClosed = true;
        foreach (GaiaDrawingEnginee.GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!room.IsClosed)
            {
                isClosed = false;
                break;
            }
        }
        return isClosed;
    }

    /// <summary>
    /// Makes the object both the current object and the current size target. It then resets the
    /// size-display bounds to that object's BoxCollider box and turns the wall size display on.
    /// </summary>
    void greenGObj(GameObject lvsegobj)
    {
        DrawWallSizeInfo.current.currentObj = lvsegobj;
        DrawWallSizeInfo.current.currentXNT = lvsegobj;
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            // The bounds list is cleared first, so it always holds exactly one entry, taken from
            // the collider's world-space min and max. The object must carry a BoxCollider.
            DrawWallSizeInfo.furnitureBounds.Clear();
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.min, DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.max));
            DrawWallSizeInfo.showWallSize = true;
        }
    }


    /// <summary>
    /// /handDrag 改用拖动画面机制后，需要重写的处理飘窗存在状态
    /// </summary>
    public void My3DDragSetDoorWinDisplayStatus()
    {
        // Any exception stops the whole pass and is only logged, so attachments after the failing
        // one keep their earlier active state.
        try
        {
            // The camera's yaw, in degrees, is compared against each wall's direction to decide
            // which openings to hide.
            float _cameraAngle = GlobalObject.camera3D.transform.localEulerAngles.y;
            List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
            foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment _attachment in doubleFaceAttachments)
            {
                // Attachments with valid GUIDs on both faces are never hidden; only openings tied
                // to a single wall are handled.
                if (_attachment.AttachedWallBackGUID != null && _attachment.AttachedWallBackGUID.Length > 5 && _attachment.AttachedWallFaceGUID != null && _attachment.AttachedWallFaceGUID.Length > 5)
                {
                    continue;
                }
                string _wallGuid = null;
                if (_attachment.AttachedWallFaceGUID != null && _attachment.AttachedWallFaceGUID.Length > 5)
                {
                    _wallGuid = _attachment.AttachedWallFaceGUID;
                }
                else if (_attachment.AttachedWallBackGUID != null && _attachment.AttachedWallBackGUID.Length > 5)
                {
                    _wallGuid = _attachment.AttachedWallBackGUID;
                }
                // The wall direction is taken from its start and end points in the X/Z plane and
                // cut to whole degrees by the int cast.
                GaiaWall attachedWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall(_wallGuid);
                Vector2 beginV2 = new Vector2(attachedWall.StartingPoint.X, attachedWall.StartingPoint.Z);
                Vector2 endV2 = new Vector2(attachedWall.EndingPoint.X, attachedWall.EndingPoint.Z);
                int isHuTiao = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginV2, endV2);
                GameObject _wall = ShareMethods.GetWall3DGObjByWallGUID(_wallGuid);
                // The 3D opening object is the wall child named with the attachment GUID plus
                // "_3D". It is shown first and then hidden if any of the four ranges below
                // matches.
                GameObject _doorwinobj = ShareMethods.GetSubGameObjectBySubName(_wall, _attachment.GUID + "_3D");
                _doorwinobj.SetActive(true);
                // Each branch pairs a range of wall directions with a range of camera yaws. For
                // example, a wall at 180 seen with the camera at 180 matches here and is hidden. A
                // wall at 10 with the camera at 350 matches the last branch.
                if (isHuTiao < 240 && isHuTiao > 120 && _cameraAngle < 240 && _cameraAngle > 120) //屏蔽
                {
                    _doorwinobj.SetActive(false);
                }
                else if (isHuTiao < 328 && isHuTiao > 211 && _cameraAngle < 150 && _cameraAngle > 30) //屏蔽
                {
                    _doorwinobj.SetActive(false);
                }
                else if (isHuTiao < 150 && isHuTiao > 30 && _cameraAngle < 328 && _cameraAngle > 211) //屏蔽
                {
                    _doorwinobj.SetActive(false);
                }
                else if ((isHuTiao < 63 || isHuTiao > 297) && (_cameraAngle < 63 || _cameraAngle > 297)) //屏蔽
                {
                    _doorwinobj.SetActive(false);
                }
            }
        }
        catch (Exception ex)
        {
            // The log entry records only the exception message.
            ShareMethods.shareMethods.AddLogStrMessage("My3DDragSetDoorWinDisplayStatus catch error = " + ex.Message);
        }
    }

    /// <summary>
    /// //添加判断横墙纵墙，处理单一维度拉伸
    /// </summary>
    /// <param name="_wall"></param>
    public void ForceSetwalllength(GaiaWall _wall)
    {
        // Sends a "ClickWall" message for the wall's 2D object, holding thickness and length both
        // multiplied by 10 and a direction flag. Nothing is sent while a distance measurement is
        // running.
        if (_wall != null)
        {
            // weldefenGObj is cleared first, so it stays null when no 2D object exists for this wall.
            DrawRoomScript.drawRoomScript.weldefenGObj = null;
            // weldefenGObj is set only when the 2D object exists and is left null otherwise; the
            // DTO lookup below then uses the object's name as the wall GUID.
            GameObject _lvsegobj = get2DWallGObjByName(_wall.GUID);
            if (_lvsegobj != null)
            {
                DrawRoomScript.drawRoomScript.weldefenGObj = _lvsegobj;
                ChangeType _changeType = new ChangeType();
                RoomWallDto _wallDto = ShareMethods.GetWallDataByGUID(_lvsegobj.name);
                if (_wallDto != null)
                {
                    // Colours the 2D wall green and sets its widget height to 8.
                    _lvsegobj.transform.GetComponent<UITexture>().color = Color.green;
                    _lvsegobj.GetComponent<UITexture>().GetComponent<UIWidget>().height = (int)8;
                    UILabel _LllabText = _lvsegobj.GetComponentInChildren<UILabel>();

                    _changeType.methodType = "ClickWall";
                    _changeType.paramsAry.Thickness = _wallDto.thickness * 10;
                    
                    RoomPointDto _firstPoint = null;
                    RoomPointDto _secondPoint = null;
                    // Length is sent only when both end points resolve. If they don't,
                    // paramsAry.length keeps whatever ChangeType gives it by default.
                    ShareMethods.GetWallBeginAndEndPoint(_wallDto, out _firstPoint, out _secondPoint);
                    if (_firstPoint != null && _secondPoint != null)
                    {
                        Vector2 _firstV2 = new Vector2((float)_firstPoint.x, (float)_firstPoint.y);
                        Vector2 _secondV2 = new Vector2((float)_secondPoint.x, (float)_secondPoint.y);
                        // For example, points (0,0) and (300,400) give a length of 500, which is
                        // sent as 5000.
                        float _wallLength = Vector2.Distance(_firstV2, _secondV2);
                        _changeType.paramsAry.length = _wallLength * 10;
                    }
                    // The angle is cut to an integer and its absolute value taken, so -30 is
                    // treated as 30.
                    int _vAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, _lvsegobj.name));
                    // "0" marks a wall within 45 degrees of horizontal (for example 30 or 170),
                    // and "1" marks any other angle (for example 90). An angle of exactly 45 or
                    // 135 gets "1".
                    if (_vAngle < 45 || (_vAngle < 225 && _vAngle > 135) || _vAngle > 315)
                    {
                        _changeType.paramsAry.changeType = "0";
                    }
                    else
                    {
                        _changeType.paramsAry.changeType = "1";
                    }
                    if (!ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        DrawRoomScript.drawRoomScript._SendJsonToIOS(_changeType);
                    }
                }
            }
        }
    }

    public void ReturnfnExportCadGetHouseData()
    {
        // Export runs only when basicsProviderType is 2; any other value shows a toast and exports
        // nothing.
        if (ShareMethods.currentProgramData.basicsProviderType==2)
        {
            List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
            foreach (DoubleFaceAttachment _doubleFaceAttachment in doubleFaceAttachments)
            {
                if (_doubleFaceAttachment == null)
                {
                    continue;
                }
                // Attachments that are null or have no 2D object are skipped and keep their old
                // CADPosition.
                GameObject _attachmentGObj = get2DDoubleFaceAttachmentGObjByGUID(_doubleFaceAttachment.GUID);
                if (_attachmentGObj == null)
                {
                    continue;
                }
                // The 2D local x becomes CAD x and the 2D local y becomes CAD z, with height set
                // to 0.
                _doubleFaceAttachment.CADPosition = new Vector3(_attachmentGObj.transform.localPosition.x, 0, _attachmentGObj.transform.localPosition.y);
            }
            // The engine's string form is stored in the program data before serializing, so the
            // exported JSON includes the updated CADPositions.
            ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            HouseLayoutSolutionDto houseLayout = ShareMethods.currentProgramData;
            string jsonData = LitJson.JsonMapper.ToJson(houseLayout);
            CSencesController.Instance.returnExportCadHouseData(jsonData);
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                string path = ShareMethods.ReturnChoosePath("CAD.txt", string.Empty).Replace("file://", string.Empty);
                ShareMethods.CreateU3dLogFile(path, jsonData, 0);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该状态不支持导出CAD，精准量房状态可导出CAD", 0);
        }
    }

    /// <summary>
    /// Empty handler; a press on this component does nothing.
    /// </summary>
    void OnPress(bool pressed)
    {
    }



    /// <summary>
    /// Checks whether a bay window can go at _newV2 on hostWall. It requires a right-angled
    /// neighbouring wall, hostWall at least 150 long and that wall at least 100 long. Point is the
    /// hostWall endpoint shared with the neighbour, or null on failure.
    /// </summary>
    public void ifThereIsAPedal(Vector2 _newV2, GaiaWall hostWall, out GaiaPoint Point, out bool isPedal)
    {
        // Both out values start as failure, so every rejecting path returns Point null and isPedal
        // false.
        Point = null;
        isPedal = false;
        bool judgeWallRight = false;
        GaiaWall neighbourWall = null;
        // Fills neighbourWall and judgeWallRight; neighbourWall is only used once a right angle is
        // confirmed.
        AccurateDrawCreateGObj.current.JudgeWhetherTheTwoWallsAreRightAngles(hostWall, _newV2, out neighbourWall, out judgeWallRight);
        if (judgeWallRight)
        {

            // Uses real lengths; for example, a 160 host wall next to a 90 neighbour is rejected
            // because the neighbour is under 100.
            if (hostWall.GetWallRealDistance() >= 150 && neighbourWall.GetWallRealDistance() >= 100)
            {
                // A temporary 2D marker is placed and rotated along hostWall reversed, and its child
                // is moved 20 units along the local y axis. This turns a point 20 units off the
                // wall into parent space. The marker is destroyed once that point has been read.
                GameObject zuoobj = NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.WallMark_2DPrefab);
                zuoobj.name = "tempWallMarktempWallMark";
                zuoobj.transform.localPosition = new Vector3(_newV2.x, _newV2.y, 0);
                // Adding 180 turns the marker to face along the reversed wall direction, which
                // decides which side of the wall the -20 offset falls on.
                float _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(hostWall.StartingPoint.ToVector2(), hostWall.EndingPoint.ToVector2());
                zuoobj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _angle + 180));
                GameObject _valueLablezuo = ShareMethods.GetSubGameObjectBySubName(zuoobj, "closingfalngpoint");
                _valueLablezuo.transform.localPosition = new Vector3(0, -20, 0);

                // The world position of the moved child is converted back into the 2D parent's
                // local space, the same space the wall points use.
                Vector2 offsetPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(_valueLablezuo.transform.position);
                Destroy(zuoobj);
                bool isTuck = false;
                // isTuck is true when the perpendicular from that offset point lands on neighbourWall.
                Vector2 intersectionVector2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(neighbourWall.StartingPoint.ToVector2(), neighbourWall.EndingPoint.ToVector2(), offsetPoint, out isTuck);
                if (isTuck)
                {
                    isPedal = isTuck;
                    // If neighbourWall is the wall before hostWall, they meet at hostWall's start; otherwise the
                    // end is used.
                    if (hostWall.GetLastWall().GUID == neighbourWall.GUID)
                    {
                        // The shared end point is what callers get as Point when the check passes.
                        Point = hostWall.StartingPoint;
                    }
                    else
                    {
                        Point = hostWall.EndingPoint;
                    }
                    if (!isPedal)
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
                    }
                }
                else
                {
                    // Failing the perpendicular test leaves isPedal false and shows the same toast
                    // as the length and angle failures.
                    isPedal = isTuck;
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
                }
            }
            else
            {
                // Reached when either wall is shorter than its minimum length.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
            }
        }
        else
        {
            // Reached when no right-angled neighbouring wall is found.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前墙壁长度不能添加飘窗", 0);
        }
    }
}
