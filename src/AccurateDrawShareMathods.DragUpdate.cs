/*
 * Handles each update of a drag gesture in the 2D drawing view by moving the object held in
 * AccurateDrawCreateGObj.current.cur2DDragObj, with _2DDragTag choosing the behaviour. Tag 1 moves
 * doors, windows and YaKou pieces. When such a piece carries a double-face attachment, the cursor
 * is projected onto a wall segment taken from the dragDoubleFaceMinV3/MaxV3 fields, and the piece
 * is snapped onto BrackGaiaWallGobj or FaceGaiaWallGobj. Tag 2 moves a floor mark and rolls it
 * back when the drawing engine reports the point outside its room. Tag 3 moves either end of a
 * comment and redraws its line. The wall endpoints, the neighbour-wall flags, the wall objects and
 * beiZhuOther are class state set outside this method, and an object tagged MoveAccurate is also
 * handed to curDragMoveArrow on every update.
 */
using UnityEngine;
using Newtonsoft.Json;
using Mono.Data.Sqlite;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.ActionResults;
using WINDIMP = System.Windows.Forms.DialogResult;


public partial class AccurateDrawShareMathods : MonoBehaviour {

    /// <summary>
    /// 制图拖拽状态下的逻辑
    /// </summary>
    /// <param name="gesture">Gesture.</param>
	public void accurateDrawOnDragUpdate(DragGesture gesture)
	{
		// Nothing happens unless a drag target has been chosen, because every branch below
		// dereferences cur2DDragObj.
		if (AccurateDrawCreateGObj.current.cur2DDragObj != null)
		{
			// Tag 1 is the door, window and YaKou case. Values other than 1, 2 and 3 go straight
			// to the MoveAccurate check at the end.
			if (AccurateDrawCreateGObj.current._2DDragTag == 1)
			{
                if(!AccurateDrawRoom.current.canMoveDoor){//如果没有开启移动门，窗，压口的话，开启默认移动功能
					// The screen position is turned into a world position, and localPosition read
					// back gives the same point in the parent's frame. Only its depth is then
					// overwritten, so x and y keep the cursor mapping. When canMoveDoor is true
					// this free move is skipped, and only pieces that pass the attachment checks
					// below follow the cursor.
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);                
                }
				// Only the three attachment tags go on to wall snapping. Any other tag-1 object
				// keeps the free position, or stays put when canMoveDoor is true.
				if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag")
				    || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag")
                    || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag"))
				{
					if (AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<DoubleFaceAttachmentData>()!= null)//判断当前选中的门或窗户是位于双面墙上
					{
						// The cursor move is repeated here so a double-face piece follows the
						// pointer even when canMoveDoor skipped the move above.
						AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position); 
						AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                        // The dragged point uses local x and y, and it is compared with the x and
                        // z of the wall endpoint fields, so both must describe the same plane in
                        // the same parent frame.
                        Vector2 dragTransformLocationXz = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
						DoubleFaceAttachment curdoubleFaceAttachment = AccurateDrawCreateGObj.current.cur2DDragObj.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
						if (curdoubleFaceAttachment != null)
						{
							float BanWidthFloatValue = curdoubleFaceAttachment.Specification.Length / 2;
							// The GUID strings decide which wall the piece snaps to, and a GUID
							// counts as present only when it is longer than five characters. Both
							// present or back only uses the back wall with a Specification.Width
							// offset, while face only uses the face wall with zero offset. If none
							// qualifies, the piece stays where the cursor put it.
							if (curdoubleFaceAttachment.AttachedWallFaceGUID != null && curdoubleFaceAttachment.AttachedWallFaceGUID.Length > 5 && curdoubleFaceAttachment.AttachedWallBackGUID != null && curdoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
							{                               
								// The wall's second plane coordinate is the z of the endpoint
								// fields.
								Vector2 GaiaWallMinXZ = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
								Vector2 GaiaWallMaxXZ = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);
								// When the neighbouring wall on either side also has a double-face
								// piece, that end is pulled 15 units inward. For a wall from (0,0)
								// to (300,0) with both flags set, Min becomes (15,0) and Max
								// becomes (285,0). Max moves toward the already shortened Min and
								// MoveTowards never overshoots, so on a 20-long wall both points
								// end at (15,0).
								if (dragLastWallHaveDoubleFace) {
									GaiaWallMinXZ = Vector2.MoveTowards(GaiaWallMinXZ, GaiaWallMaxXZ, 15f);
								}
								if (dragNextWallHaveDoubleFace) {
									GaiaWallMaxXZ = Vector2.MoveTowards(GaiaWallMaxXZ, GaiaWallMinXZ, 15f);
								}
                                // This is the foot of the perpendicular from the dragged position
                                // onto the wall line. It can fall outside the segment, which the
                                // end-distance check below handles.
                                Vector2 dragContactPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(dragTransformLocationXz, GaiaWallMinXZ, GaiaWallMaxXZ);
                                // Both distances feed the on-segment test and the choice of which
                                // end to snap to.
                                float dragDistanceMax = Vector2.Distance(dragContactPoint, GaiaWallMaxXZ);
                                float dragDistanceMin = Vector2.Distance(dragContactPoint, GaiaWallMinXZ);
								// Placement needs the back wall object. Without it the piece keeps
								// its cursor position.
								if (BrackGaiaWallGobj != null) {
                                    // The contact point lies on the wall segment only when
                                    // neither of its distances to the two ends exceeds the wall
                                    // length. For example, on a 300-long wall a point 100 from
                                    // Min and 200 from Max has both within 300, so it counts as
                                    // inside. A point 50 past Max is 350 from Min, more than 300,
                                    // so it is outside and gets snapped to the nearer end instead.
                                    if (Vector3.Distance(GaiaWallMinXZ, GaiaWallMaxXZ) >= Mathf.Max(dragDistanceMax, dragDistanceMin)) {
                                        if (BrackGaiaWallGobj != null) {
									        // Snapping relies on Unity keeping the world position
									        // when the parent changes. The contact point is set in
									        // the current parent's frame, and the object is
									        // reparented to the wall so the same spot is expressed
									        // along the wall's axes. Its local y is then forced to
									        // Specification.Width and its depth to -5, and finally
									        // it is moved back under the wall's parent.
									        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = dragContactPoint;
									        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
									        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, curdoubleFaceAttachment.Specification.Width, -5);
									        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;
                                        }
                                    }
                                    else {
                                        // Off the segment, the nearer end wins. A contact point 40
                                        // beyond Min on a 300 wall gives dragDistanceMin 40 and
                                        // dragDistanceMax 340, and since 340 > 40 Min is picked.
                                        // Equal distances fall through to Max.
                                        if (dragDistanceMax > dragDistanceMin) {
                                            if (BrackGaiaWallGobj != null) {
                                                // This is the same reparent sequence as the
                                                // on-segment case, starting from the Min end instead
                                                // of the contact point.
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(GaiaWallMinXZ.x, GaiaWallMinXZ.y, -5);
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, curdoubleFaceAttachment.Specification.Width, -5);
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;
                                            }
                                        }
                                        else {
                                            if (BrackGaiaWallGobj != null) {
                                                // Snaps to the Max end with the same reparenting.
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(GaiaWallMaxXZ.x, GaiaWallMaxXZ.y, -5);
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, curdoubleFaceAttachment.Specification.Width, -5);
                                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;
                                            }
                                        }
                                    }
								}
							}
							else if (curdoubleFaceAttachment.AttachedWallBackGUID != null && curdoubleFaceAttachment.AttachedWallBackGUID.Length > 5)
							{
								// With only a back GUID, the geometry and snapping match the
								// two-sided case, including the Specification.Width offset on the
								// back wall.
								Vector2 GaiaWallMinXZ = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
								Vector2 GaiaWallMaxXZ = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);
								if (dragLastWallHaveDoubleFace) {
									GaiaWallMinXZ = Vector2.MoveTowards(GaiaWallMinXZ, GaiaWallMaxXZ, 15f);
								}
								if (dragNextWallHaveDoubleFace) {
									GaiaWallMaxXZ = Vector2.MoveTowards(GaiaWallMaxXZ, GaiaWallMinXZ, 15f);
								}
                                Vector2 dragContactPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(dragTransformLocationXz, GaiaWallMinXZ, GaiaWallMaxXZ);
                                float dragDistanceMax = Vector2.Distance(dragContactPoint, GaiaWallMaxXZ);
                                float dragDistanceMin = Vector2.Distance(dragContactPoint, GaiaWallMinXZ);

                                // The Vector2 ends are widened to Vector3 with z set to 0, so this
                                // is the plain 2D wall length.
                                if (Vector3.Distance(GaiaWallMinXZ, GaiaWallMaxXZ) >= Mathf.Max(dragDistanceMax, dragDistanceMin)) {
                                    if (BrackGaiaWallGobj != null) {
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = dragContactPoint;
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, curdoubleFaceAttachment.Specification.Width, -5);
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;
                                    }
                                }
                                else {
                                    // Snaps to the nearer end, as in the two-sided case.
                                    if (dragDistanceMax > dragDistanceMin) {
                                        if (BrackGaiaWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(GaiaWallMinXZ.x, GaiaWallMinXZ.y, -5);
					                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
					                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, curdoubleFaceAttachment.Specification.Width, -5);
					                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;
                                        }
                                    }
                                    else  {
                                        if (BrackGaiaWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(GaiaWallMaxXZ.x, GaiaWallMaxXZ.y, -5);
					                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
					                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, curdoubleFaceAttachment.Specification.Width, -5);
					                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;
                                        }
                                    }
                                }
							}
							else if (curdoubleFaceAttachment.AttachedWallFaceGUID != null && curdoubleFaceAttachment.AttachedWallFaceGUID.Length > 5)
							{
								// Face only uses the same projection, but the piece is placed
								// against FaceGaiaWallGobj.
								Vector2 GaiaWallMinXZ = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
								Vector2 GaiaWallMaxXZ = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);
								if (dragLastWallHaveDoubleFace) {
									GaiaWallMinXZ = Vector2.MoveTowards(GaiaWallMinXZ, GaiaWallMaxXZ, 15f);
								}
								if (dragNextWallHaveDoubleFace) {
									GaiaWallMaxXZ = Vector2.MoveTowards(GaiaWallMaxXZ, GaiaWallMinXZ, 15f);
								}
                                Vector2 dragContactPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(dragTransformLocationXz, GaiaWallMinXZ, GaiaWallMaxXZ);
                                float dragDistanceMax = Vector2.Distance(dragContactPoint, GaiaWallMaxXZ);
                                float dragDistanceMin = Vector2.Distance(dragContactPoint, GaiaWallMinXZ);

                                if (Vector3.Distance(GaiaWallMinXZ, GaiaWallMaxXZ) >= Mathf.Max(dragDistanceMax, dragDistanceMin)) {
                                    if (FaceGaiaWallGobj != null) {
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = dragContactPoint;
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
								        // A local y of 0 keeps the piece on the face wall's own
								        // axis rather than a width away from it.
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, -5);
								        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;
                                    }
                                }
                                else {
                                    // Snaps to the nearer end, as before, but under the face wall.
                                    if (dragDistanceMax > dragDistanceMin) {
                                        if (FaceGaiaWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(GaiaWallMinXZ.x, GaiaWallMinXZ.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;
                                        }
                                    }
                                    else {
                                        if (FaceGaiaWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(GaiaWallMaxXZ.x, GaiaWallMaxXZ.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;
                                        }
                                    }
                                }

							}

						}
					}
				}
			}
			else if (AccurateDrawCreateGObj.current._2DDragTag == 2)
			{
                // Tag 2 only moves floor marks, and any other object with this tag is ignored.
                if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag"))
				{
                    // The previous local position is saved first so the move can be undone if the
                    // new point leaves the room.
                    Vector3 oldTransformPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint((Vector3)gesture.Position);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                    // The 2D point is mapped to (x, 0, y) for the engine query, so the 2D y
                    // becomes the 3D z.
                    Vector3 transform3DPositon = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    //坐标转换
                    IsPointInRoomResult result = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curfloorMark.Room, transform3DPositon);

                    // When the query itself fails, the error is shown as a toast and the mark
                    // keeps its new position. No rollback and no wall refresh happen in that case.
                    if (!result.IsSuccess)
                    {
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
                        
                    }
                    else
                    {
                        // A point outside the room puts the mark back at the saved position, so it
                        // cannot be dragged out of curfloorMark.Room.
                        if (!result.IsInRoom)
                        {
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = oldTransformPosition;
                        }
                        // Related walls are redisplayed after every successful query, whether or
                        // not the move was undone.
                        AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();
                    }
                }        
			}
			else if (AccurateDrawCreateGObj.current._2DDragTag == 3)
			{
				// beiZhuOther's position is read before the tag checks and mapped to (x, 0, y),
				// the same way as the dragged end.
				Vector3 beizhu_other = new Vector3(beiZhuOther.transform.localPosition.x, 0, beiZhuOther.transform.localPosition.y);
				if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuAnchorTag"))
				{
                    // The dragged comment is remembered in curDragCommentData. The object must
                    // carry a CommentData component, or reading myComment throws.
                    curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
					// Comment ends keep a local depth of 0, unlike the -5 used for wall pieces and
					// floor marks.
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, 0);
					Vector3 beizhu_anchor = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
					// beiZhuOther's point is passed first and the dragged anchor second.
					AccurateDrawCreateGObj.current.refreshCurDragBeiZhuLine(beizhu_other, beizhu_anchor);
				}
				else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuLabelTag"))
				{
                    curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
					AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, 0);
					Vector3 beizhu_anchor = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
					// Here the dragged label is passed first and beiZhuOther second, the reverse
					// of the anchor branch. Swapping them would change which end
					// refreshCurDragBeiZhuLine receives in each slot.
					AccurateDrawCreateGObj.current.refreshCurDragBeiZhuLine(beizhu_anchor, beizhu_other);
				}
			}
			// This check runs after the tag branches whatever _2DDragTag is, so a MoveAccurate
			// object also gets curDragMoveArrow on each update.
			if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("MoveAccurate"))
			{
				curDragMoveArrow(gesture);
			}
		}
	}
}
