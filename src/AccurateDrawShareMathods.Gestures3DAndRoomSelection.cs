/*
 * Handles touch gestures in the 3D view and room selection in the 2D plan. A double tap raycasts
 * from the camera and selects a floor mark, wall mark or beam. Outside ProviderType 1 it also
 * stores the tapped object in AccurateDrawCreateGObj.current.curTapObj and records a drag plane
 * (dragV1–dragV3) and mouseOffset in fields of this class. The drag handlers must then run as
 * begin, update, end: begin checks that the ray still hits curTapObj and stops camera orbiting,
 * update slides the object across the stored plane, and end writes the final position to the
 * drawing engine and clears cur3DDragMarkObj. setRoomSelectedStatus and clearRoomSelectedStatus
 * highlight or restore the 2D walls of rooms, finding each wall object through
 * get2DWallGObjByName.
 */
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using UnityEngine.SceneManagement;
public partial class AccurateDrawShareMathods:MonoBehaviour
{
    /// <summary>
    /// Physics.RaycastAll does not sort hits by distance, so the first hit in the array that
    /// carries a handled tag decides the result. Each hit before it that matches no tag calls
    /// clearCurMarkData, and the loop moves on.
    /// </summary>
    public void OnDoubleTap3D(Vector2 fingerPos)
    {
        // While the wall mark edit marker is shown in 3D, double taps are ignored.
        if (showEditWallMark3D) return;
        // The ray starts from Input.mousePosition, while the drag line below is built from
        // fingerPos.
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
        var hits = Physics.RaycastAll(ray, 10000);
        foreach (var hit in hits)
        {
            if (hit.transform.CompareTag("3DFloorMarkTag"))
            {
                // With ProviderType 1 the mark is only stored and handed to AccurateDrawRoom.
                // curTapObj and the drag plane are not set here.
                if (ShareMethods.currentProgramData.ProviderType==1)
                {
                    AccurateDrawCreateGObj.current.curfloorMark = hit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
                    if (AccurateDrawCreateGObj.current.curfloorMark !=null) AccurateDrawRoom.current.doubleTapFloorMark(AccurateDrawCreateGObj.current.curfloorMark);
                }
                else
                {
                    // The drag handlers test curfloorMark, then curWallMark, then curBeam, so the
                    // branch that runs depends on which of these is set. clearCurMarkData is
                    // called before the new one is assigned.
                    AccurateDrawCreateGObj.current.clearCurMarkData();
                    // The tagged collider is a child; its parent is the object that is moved, and
                    // its name is what OnDrag3DMarkBegin compares against.
                    AccurateDrawCreateGObj.current.curTapObj = hit.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.weldefenGObj = AccurateDrawCreateGObj.current.curTapObj;
                    AccurateDrawCreateGObj.current.curfloorMark = hit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;

                    // dragV1–dragV3 are three points of a plane through the object: its position,
                    // plus 10 units along its local X axis and its local Z axis. A floor mark
                    // therefore slides in its own X–Z plane.
                    dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                    dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position +AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(1 * 10, 0, 0 * 10);
                    dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(0 * 10, 0, 1 * 10);

                    // dragL1 and dragL2 define the line from the camera through the finger: the
                    // camera position and the point 100 units in front of the camera at the
                    // finger's screen position.
                    dragL1 = GlobalObject.camera3D.transform.position;
                    dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                    // newPos is the point getLinePlanePoint returns for that line and plane.
                    // mouseOffset keeps the gap between the object and this point so the object
                    // does not jump under the finger. Example: object at (5,0,5) and newPos
                    // (4,0,5) give an offset of (1,0,0); a later plane point of (6,0,7) then
                    // places the object at (7,0,7).
                    var newPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                    mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - newPos;

                    AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.curTapObj);
                }
                // Only the first tagged hit is handled.
                break;
            }
            if (hit.transform.CompareTag("3DWallMarkTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    // With ProviderType 1 a wall mark is only stored. Unlike floor marks and
                    // beams, no AccurateDrawRoom call follows.
                    AccurateDrawCreateGObj.current.curWallMark = hit.transform.GetComponent<WallMarkData>().myWallMark;
                }
                else
                {
                    AccurateDrawCreateGObj.current.clearCurMarkData();
                    AccurateDrawCreateGObj.current.curTapObj = hit.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.weldefenGObj = AccurateDrawCreateGObj.current.curTapObj;
                    AccurateDrawCreateGObj.current.curWallMark = hit.transform.GetComponent<WallMarkData>().myWallMark;

                    dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                    dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(1 * 10, 0, 0 * 10);
                    // For a wall mark the plane uses local X and local Y, so the mark slides along
                    // the wall face instead of over the floor.
                    dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(0 * 10, 1 * 10, 0 * 10);

                    dragL1 = GlobalObject.camera3D.transform.position;
                    dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                    var newPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                    mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - newPos;

                    // FaceWindow and BackWindow marks skip the related-wall display; every other
                    // wall mark type shows it.
                    if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == Attachment.WallMarkType.FaceWindow || AccurateDrawCreateGObj.current.curWallMark.WallMarkType==Attachment.WallMarkType.BackWindow)
                    {
                    }
                    else
                    {
                        AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.curTapObj);
                    }
                    

                    if(AccurateDrawCreateGObj.current.curWallMark !=null)  AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
                }
                break;
            }
            if (hit.transform.CompareTag("3DBeamTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    AccurateDrawCreateGObj.current.curBeam = hit.transform.GetComponent<BeamData>().myBeam;
                    if (AccurateDrawCreateGObj.current.curBeam !=null) AccurateDrawRoom.current.doubleTapBeam(AccurateDrawCreateGObj.current.curBeam);
                }
                else
                {
                    AccurateDrawCreateGObj.current.clearCurMarkData();
                    AccurateDrawCreateGObj.current.curTapObj = hit.transform.parent.gameObject;
                    DrawRoomScript.drawRoomScript.weldefenGObj = AccurateDrawCreateGObj.current.curTapObj;
                    AccurateDrawCreateGObj.current.curBeam = hit.transform.GetComponent<BeamData>().myBeam;

                    dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
                    dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(1 * 10, 0, 0 * 10);
                    // Beams use the same local X–Z plane as floor marks.
                    dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(0 * 10, 0, 1 * 10);
                    dragL1 = GlobalObject.camera3D.transform.position;
                    dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

                    var newPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
                    mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - newPos;

                    AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.curTapObj);
                }
                break;
            }
            if (hit.transform.CompareTag("3DDefaultDoorTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    // The 2D counterpart is looked up under the 2D parent by the part of the
                    // parent's name before the first '_'. The loop stops at this hit for every
                    // ProviderType.
                    var attachment2DObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, hit.transform.parent.name.Split('_')[0]);
                    if (attachment2DObj!=null && attachment2DObj.GetComponent<DoubleFaceAttachmentData>()!=null)
                    {
                        var myDoorData = attachment2DObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                }
                break;
            }
            if (hit.transform.CompareTag("3DDefaultWinTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    var attachment2DObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, hit.transform.parent.name.Split('_')[0]);
                    if (attachment2DObj != null && attachment2DObj.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        var myDoorData = attachment2DObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                }
                break;
            }
            if (hit.transform.CompareTag("3DDefaultYaKouTag"))
            {
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    var attachment2DObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, hit.transform.parent.name.Split('_')[0]);
                    if (attachment2DObj != null && attachment2DObj.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        var myDoorData = attachment2DObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    }
                }
                break;
            }
            // Reached only by hits that carry none of the handled tags.
            AccurateDrawCreateGObj.current.clearCurMarkData();
        }
    }

    /// <summary>
    /// Starts a drag only if a prior double tap set curTapObj and the ray at the pointer hits a
    /// collider whose parent has the same name as curTapObj.
    /// </summary>
    public void OnDrag3DMarkBegin(Vector2 fingerPos)
    {
        if (AccurateDrawCreateGObj.current.curTapObj != null)
        {
            Ray ray = GlobalObject.camera3D.ScreenPointToRay(Input.mousePosition);
            var hits = Physics.RaycastAll(ray, 10000);
            foreach (var hit in hits)
            {
                if (hit.collider.transform.parent != null && hit.collider.transform.parent.name == AccurateDrawCreateGObj.current.curTapObj.name) //碰撞到的物体和当前点击的3d物体是同一个
                {
                    _3DIsBeginDrag = true;
                    // Orbit is switched off so the finger drag moves the mark instead of rotating
                    // the view. onDrag3DMarkEnd switches it back on.
                    GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
                    GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj = hit.collider.transform.parent.gameObject;
                    // The starting local position is kept in curDrawWallmarkOldV3 so that
                    // onDrag3DMarkEnd can put a wall mark back when its final position is off the
                    // wall.
                    curDrawWallmarkOldV3 = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);
                    break;
                }
            }
        }
        
    }
    /// <summary>
    /// Runs on each drag step and does nothing unless OnDrag3DMarkBegin set _3DIsBeginDrag and
    /// cur3DDragMarkObj. It reuses the plane and mouseOffset recorded by OnDoubleTap3D.
    /// </summary>
    public void onDrag3DMarkUpadte(Vector2 fingerPos)
    {
        if (_3DIsBeginDrag && AccurateDrawCreateGObj.current.cur3DDragMarkObj != null)
        {
            // Local position before this step, used to undo the step if the new point leaves the
            // room.
            Vector3 oldLToWorld =
                       new Vector3(
                       AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x,
                       AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y,
                       AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);



            dragL1 = GlobalObject.camera3D.transform.position;
            dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));

            var newPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
            var cameraWorldPos = newPos + mouseOffset;


            // The move is made in world space. The checks below read localPosition, so they see
            // the new spot relative to the parent.
            AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.position = cameraWorldPos;
            if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                // Multiplying the local position by ShareMethods.exceptNum converts it into engine
                // units before the room test.
                var enginePosition = (AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                var isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curfloorMark.Room, enginePosition);
				// Only a successful test that reports "not in room" reverts the step; a failed
				// test keeps the new position. Each step that would leave the room therefore
				// leaves the mark at its last position inside.
				if (!isPointInRoomResult.IsSuccess)
                {
                } 
				else if (!isPointInRoomResult.IsInRoom) {
					AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = oldLToWorld;
				} 
                AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                // Wall marks are not limited during the drag; their bounds are checked once in
                // onDrag3DMarkEnd.
                AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                // Beams are held inside curBeam.Room in the same way as floor marks.
                var enginePosition = (AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                var isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curBeam.Room, enginePosition);
				if(!isPointInRoomResult.IsSuccess){
				}
				else if(!isPointInRoomResult.IsInRoom)
				{
					AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = oldLToWorld;
				}
                AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
            }

        }
    }

    /// <summary>
    /// Ends a drag. Orbit and DragRecognizer are switched on whether or not a drag began. The final
    /// local position, scaled by exceptNum, is then sent to the engine for the selected floor mark,
    /// wall mark or beam.
    /// </summary>
    public void onDrag3DMarkEnd(Vector2 fingerPos)
    {
        _3DIsBeginDrag =false;
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        GlobalObject.camera3D.GetComponent<DragRecognizer>().enabled = true;

        // Without a dragged object, only the camera state is restored and cur3DDragMarkObj is set
        // to null.
        if (AccurateDrawCreateGObj.current.cur3DDragMarkObj != null)
        {
            if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                var isMoveMarkResult = AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.curfloorMark.Room, AccurateDrawCreateGObj.current.curfloorMark,
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                if (!isMoveMarkResult.IsSuccess)
                {
                   
                }
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                // A wall mark is out of bounds if its local y is below 0 or above the room height,
                // or if its scaled x/z fails CheckPointInSegment against the wall's start and end
                // X/Z. Example: if returnRoomHeight gives 2.8 and the dropped y is 3.1,
                // isOutWallData is set.
                bool isOutWallData = false;
                var roomDto = ShareMethods.GetRoomDtoDataByGUID(AccurateDrawCreateGObj.current.curWallMark.Wall.Room.GUID);
                if (AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y < 0
                    || AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y > ShareMethods.returnRoomHeight(roomDto))
                {
                    isOutWallData = true;
                }
                if (!isOutWallData)
                {
                    Vector2 startP = new Vector2(AccurateDrawCreateGObj.current.curWallMark.Wall.StartingPoint.X, AccurateDrawCreateGObj.current.curWallMark.Wall.StartingPoint.Z);
                    Vector2 endP = new Vector2(AccurateDrawCreateGObj.current.curWallMark.Wall.EndingPoint.X, AccurateDrawCreateGObj.current.curWallMark.Wall.EndingPoint.Z);
                    // x and z are scaled by exceptNum to match the engine coordinates of the
                    // wall's end points. y plays no part in this test.
                    Vector2 nextPos = new Vector2(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x * ShareMethods.exceptNum, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z * ShareMethods.exceptNum);
                    if (!DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(startP, endP, nextPos)) isOutWallData = true;
                }
                if (isOutWallData)
                {
                    // An out-of-bounds drop snaps the mark back to where the drag began, then
                    // refreshes its related-wall display.
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = curDrawWallmarkOldV3;
                    AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
                }
                // A FaceSill keeps its starting height, and only x and z from the drag survive.
                // Example: a mark that starts at (1, 0.9, 2) and is dropped at (3, 1.5, 2) ends at
                // (3, 0.9, 2).
                if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == Attachment.WallMarkType.FaceSill)
                {
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, curDrawWallmarkOldV3.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);
                    AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
                }
                // Unlike the floor mark and beam branches, the room passed here is getCurRoom().
                // On success, the wall's own room is passed to ClearCurrentRoom.
                var isMoveMarkResult = AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.getCurRoom(), AccurateDrawCreateGObj.current.curWallMark,
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                if (!isMoveMarkResult.IsSuccess)
                {

                }
                else
                {
                    AccurateDrawCreateGObj.current.ClearCurrentRoom(AccurateDrawCreateGObj.current.curWallMark.Wall.Room);
                }


            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                var isMoveMarkResult = AccurateDrawCreateGObj.current.drawingEnginee.MoveBeam(AccurateDrawCreateGObj.current.curBeam.Room, AccurateDrawCreateGObj.current.curBeam,
                    AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
                if (!isMoveMarkResult.IsSuccess)
                {
                    
                }
            }
        }

        // After this, update calls do nothing until the next drag begins. curTapObj and the
        // selected mark stay set.
        AccurateDrawCreateGObj.current.cur3DDragMarkObj = null;
    }

    /// <summary>
    /// Selects the first engine room whose GUID occurs anywhere in roomName; the substring test
    /// lets roomName hold more than the GUID. All earlier highlighting is cleared first through
    /// clearRoomSelectedStatus(null).
    /// </summary>
    public void setRoomSelectedStatus(string roomName)
    {
        AccurateDrawCreateGObj.current.clearCurMarkData();
        clearRoomSelectedStatus(null);
        var rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;

        // With a null or empty room list, everything stays cleared and no room is selected.
        if (rooms!=null && rooms.Count>0)
        {
            foreach (var item in rooms)
            {
                if (roomName.Contains(item.GUID))
                {
                    ShareMethods.currentClickRoomGUID = item.GUID;
                    var walls = item.GetWalls();
                    foreach (var wall in walls)
                    {
                        var wallObj = current.get2DWallGObjByName(wall.GUID);
                        if (wallObj!=null)
                        {
                            // A selected wall gets a green texture and height 8, and its label is
                            // scaled to twice numScale and moved to y -5. clearRoomSelectedStatus
                            // restores numScale and y 10.
                            wallObj.transform.GetComponent<UITexture>().color = Color.green;
                            var MidSprite_B = wallObj.transform.Find("Sprite_B").gameObject;
                            if (MidSprite_B != null) wallObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
                            var txt = wallObj.GetComponentInChildren<UILabel>();
                            if (txt != null)
                            {
                                txt.transform.localScale  = new Vector3(DrawRoomScript.drawRoomScript.numScale * 2, DrawRoomScript.drawRoomScript.numScale * 2, DrawRoomScript.drawRoomScript.numScale * 2);
                                txt.transform.localPosition = new Vector3(txt.transform.localPosition.x, -5, 0);

                            }

                            // Both end point objects are looked up by their point GUIDs and
                            // colored green as well.
                            GameObject startWallPoint = get2DWallPoint(wall.StartingPoint.GUID);
                            GameObject endWallPoint = get2DWallPoint(wall.EndingPoint.GUID);
                            startWallPoint.GetComponent<UISprite>().color = Color.green;
                            endWallPoint.GetComponent<UISprite>().color = Color.green;
                            // Arc walls are drawn through a Renderer material, so the green is set
                            // there too.
                            if (wall.isArcWall)
                            {
                                wallObj.GetComponent<Renderer>().material.color = Color.green;
                            }
                        }
                    }
                    if (ShareMethods.currentProgramData.ProviderType == 1)
                    {
                        // With ProviderType 1 the camera is aimed at the room's points. GUIDs
                        // without point data and points with DeleteStatus 1 are skipped. Without a
                        // room DTO, or with an empty point list, the camera is left as it is.
                        List<RoomPointDto> points = new List<RoomPointDto>();

                        var currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(item.GUID);
                        if (currentRoomDto != null && currentRoomDto.PointGUIDList != null && currentRoomDto.PointGUIDList.Count > 0)
                        {
                            foreach (var pointGUID in currentRoomDto.PointGUIDList)
                            {
                                var pointDtoByGUID = ShareMethods.GetPointDataByGUID(pointGUID);
                                if (pointDtoByGUID == null) continue;
                                if (pointDtoByGUID.DeleteStatus != 1)
                                {
                                    points.Add(pointDtoByGUID);
                                }
                            }
                           
                            DrawRoomScript.drawRoomScript.currentRoomChooseNumber = 1;
                            DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(points,2800);
                            
                        }

                    }

                    // Stops after the first matching room.
                    break;

                }
			}
		}

	}

	/// <summary>
	/// Resets the selection fields and restores the 2D look of walls. When rooms is null, the list
	/// is built from the current selection; if that yields nothing, every engine room is restored.
	/// </summary>
	public void clearRoomSelectedStatus(List<GaiaRoom> rooms = null)
	{
		doubleClickRoom = null;
		ShareMethods.currentClickRoomGUID = string.Empty;
		DrawRoomScript.drawRoomScript.weldefenGObj = null;
		AccurateDrawCreateGObj.current.curGaiaRoom = null;
		AccurateDrawCreateGObj.current.curDoubleFaceAttachment = null;
		if (rooms == null)
		{
			rooms = new List<GaiaRoom>();
            if (AccurateDrawCreateGObj.current.curGaiaRoom!=null)
            {
                rooms.Add(AccurateDrawCreateGObj.current.curGaiaRoom);
            }
            else if (AccurateDrawCreateGObj.current.curTapObj!=null)
            {
                // The tapped object's data component decides which rooms to restore: a floor
                // mark's room, a wall mark's wall room, or the face and back wall rooms of a
                // double-face attachment. The latter can add the same room twice, which only
                // repeats the restore.
                if (AccurateDrawCreateGObj.current.curTapObj.GetComponent<FloorMarkData>() !=null)
                {
                    var curMarkData = AccurateDrawCreateGObj.current.curTapObj.GetComponent<FloorMarkData>();
                    if (curMarkData.myRoomFloorMark != null)
                    {
                        rooms.Add(curMarkData.myRoomFloorMark.Room);
                    }
                }
                else if (AccurateDrawCreateGObj.current.curTapObj.GetComponent<WallMarkData>()!=null)
                {
                    var curMarkData = AccurateDrawCreateGObj.current.curTapObj.GetComponent<WallMarkData>();
                    if (curMarkData.myWallMark != null && curMarkData.myWallMark.Wall != null)
                    {
                        rooms.Add(curMarkData.myWallMark.Wall.Room);
                    }
                }
                else if (AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>()!=null)
                {
                    var curMarkData = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>();
                    if (curMarkData.myDoubleFaceAttachment != null)
                    {
                        if (curMarkData.myDoubleFaceAttachment.faceWall != null)
                        {
                            rooms.Add(curMarkData.myDoubleFaceAttachment.faceWall.Room);
                        }
                        if (curMarkData.myDoubleFaceAttachment.backWall != null)
                        {
                            rooms.Add(curMarkData.myDoubleFaceAttachment.backWall.Room);
                        }
                    }
                }
            }
            else if (DrawRoomScript.drawRoomScript.weldefenGObj != null && DrawRoomScript.drawRoomScript.weldefenGObj.CompareTag("Wall"))
            {
                GaiaWall gaiaWall = GetGaiaWallByWallGUID(DrawRoomScript.drawRoomScript.weldefenGObj.name);
                if (gaiaWall != null)
                {
                    rooms.Add(gaiaWall.Room);
                }
            }
            // An empty list falls back to drawingEnginee.Result.Rooms, so every wall is reset.
            if (rooms.Count == 0)
            {
                rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
            }
        }
		if (rooms != null && rooms.Count>0)
		{

			foreach (var item in rooms)
			{
                var walls = item.GetWalls();
				foreach (var wall in walls)
				{
					var wallObj = current.get2DWallGObjByName(wall.GUID);
					if (wallObj == null) continue;

					wallObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
					var txt = wallObj.GetComponentInChildren<UILabel>();
					if (txt != null)
					{
						txt.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.numScale, DrawRoomScript.drawRoomScript.numScale, DrawRoomScript.drawRoomScript.numScale);
						txt.transform.localPosition = new Vector3(txt.transform.localPosition.x, 10, 0);
					}

                    // With ProviderType 1 and basicsProviderType 2, every wall gets
                    // defaultWallColor. Otherwise walls with isSetted false get (1, 0.4, 0), which
                    // is RGB 255/102/0 divided by 255, and set walls get defaultWallColor. Arc
                    // walls are colored through their Renderer material, straight walls through
                    // UITexture.
                    if (ShareMethods.currentProgramData.ProviderType==1 && ShareMethods.currentProgramData.basicsProviderType==2)
                    {
                        if (wall.isArcWall)
                        {
                            wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                        }
                        else
                        {
                            wallObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                        }
                    }
                    else
                    {
                        if (!wall.isSetted)
                        {
                            if (wall.isArcWall)
                            {
                                wallObj.GetComponent<Renderer>().material.color = new Color(255 / 255.0f, 102 / 255.0f, 0 / 255.0f);
                            }
                            else
                            {
                                wallObj.GetComponent<UITexture>().color = new Color(255/255.0f, 102/255.0f, 0/255.0f);
                            }
                        }
                        else
                        {
                            if (wall.isArcWall)
                            {
                                wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                            }
                            else
                            {
                                wallObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                            }
                        }
                    }

                    // Each double-face attachment's BeginPoint, found under its "leftpoint" child,
                    // is hidden. With ProviderType 2 it is shown again unless AttachedWallFaceGUID
                    // is longer than 5 characters. When beginPointObj is null, nothing changes.
                    var attachments = wall.GetDoubleFaceAttachments();
                    if (attachments != null && attachments.Count > 0)
                    {
                        foreach (var attachment in attachments)
                        {
                            var parentObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, attachment.GUID);
                            var leftPointObj = ShareMethods.GetSubGameObjectBySubName(parentObj, "leftpoint");
                            var beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
                            if (beginPointObj != null)
                            {
                                beginPointObj.SetActive(false);
                                if (ShareMethods.currentProgramData.ProviderType == 2)
                                {
                                    beginPointObj.SetActive(true);
                                    if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5) beginPointObj.SetActive(false);
                                }
                            }

                        }
                    }
					
				}
			}
		}

		// Runs after the wall loop, so the entrance door's BeginPoint ends up shown even if the
		// loop hid it.
		clearSanJiao();
	}
	/// <summary>
	/// Hides both SanJiao prefabs and shows the entrance door's BeginPoint when an entrance door
	/// exists. It then refreshes the floor mark wall display and the door marking lines.
	/// </summary>
	void clearSanJiao()
	{
		AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
		AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
		if (AccurateDrawRoom.current.entranceDoor != null)
		{
			var leftPointObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawRoom.current.entranceDoor, "leftpoint");
			var beginPointObj = ShareMethods.GetSubGameObjectBySubName(leftPointObj, "BeginPoint");
			beginPointObj.SetActive(true);
		}
		AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
	}

	/// <summary>
	/// Linear search over the direct children only of accurateDraw2DParent, looking for an exact
	/// name match. Returns the first match, or null if none matches. Each call makes one pass over
	/// the children, and both selection methods call it once per wall.
	/// </summary>
	public GameObject get2DWallGObjByName(string guid)
	{
		GameObject wallGObj = null;
		for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
		{
			var child = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
			if (child != null && child.name == guid)
			{
				wallGObj = child;
				break;
			}
		}

		return wallGObj;
	}
}
