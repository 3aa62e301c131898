/*
 * Handles taps in the 3D view and prepares a 3D door edit preview. WeldeFen3D casts a ray from the
 * pointer and acts on the first hit tagged as a floor mark, wall mark, beam or marking line. For
 * the three mark kinds it selects the object, highlights it, and fixes a drag plane plus grab
 * offset. For a marking line it packages that line's length limits as JSON for CSencesController.
 * A tap that hits none of these clears the current selection. showEditTapEntranceDoor3DView is a
 * coroutine that sizes the door preview and its dimension lines, then moves the scene and gesture
 * input into 3D mode, using showEditKaiHeDirection3DView to set the door's mirroring.
 */
using System.Collections;
using UnityEngine;

public partial class AccurateDrawShareMathods: MonoBehaviour
{
	/// <summary>
	/// Selection state lives on AccurateDrawCreateGObj.current (curTapObj, curfloorMark,
	/// curWallMark, curBeam) and is shared with later taps. A marking-line tap reads the mark
	/// selected by an earlier tap, so the two must come in that order.
	/// </summary>
	public void WeldeFen3D(Vector2 fingerPos)
	{
		// While the 3D wall-mark edit mode is shown, taps are ignored and all selection state
		// stays as it is.
		if(showEditWallMark3D)
		{
			return;
		}
		
		RaycastHit[] floorMarkHits;
		// The ray is built from Input.mousePosition, while the drag line below is built from
		// fingerPos.
		Ray floorMarkRay = GlobalObject.camera3D.ScreenPointToRay (Input.mousePosition);
		// Casts the ray and get all floorMark
		floorMarkHits = Physics.RaycastAll (floorMarkRay, 10000);
		bool isBeHand = false;
		// RaycastAll hits are not sorted by distance, so array order decides which tagged object
		// wins. Each handled tag either breaks or returns, except a marking line tapped while
		// nothing is selected.
		foreach(RaycastHit floorTransform in floorMarkHits)
		{
			if(floorTransform.transform.CompareTag("3DFloorMarkTag"))
			{
				isBeHand = true;
				// Old selection data is cleared before the new one is set, so at most one of
				// curfloorMark, curWallMark and curBeam is non-null afterwards. The marking-line
				// branch relies on that to pick its mode.
				AccurateDrawCreateGObj.current.clearCurMarkData();
				// The collider sits on a child, so the parent GameObject is what is selected and
				// moved.
				AccurateDrawCreateGObj.current.curTapObj = floorTransform.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.weldefenGObj = AccurateDrawCreateGObj.current.curTapObj;

				greenGObj(floorTransform.transform.gameObject);
				AccurateDrawCreateGObj.current.curfloorMark = floorTransform.transform.GetComponent<FloorMarkData>().myRoomFloorMark;

				// dragV1..dragV3 span a plane through the object's origin along its local right
				// and forward axes, which gives a horizontal plane for floor marks.
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);
				dragL1 = GlobalObject.camera3D.transform.position;
				// The line runs from the camera to the finger's screen point projected 100 units
				// into the scene; getLinePlanePoint takes this line and the plane above.
				dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));
				Vector3 nowPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
				// The offset is the gap between the object's origin and the picked point. For
				// example, an origin at (5,0,5) and a hit at (4,0,5) give (1,0,0).
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - nowPos;

				AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			else if(floorTransform.transform.CompareTag("3DWallMarkTag"))
			{
				isBeHand = true;
				greenGObj(floorTransform.transform.gameObject);
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = floorTransform.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.weldefenGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curWallMark = floorTransform.transform.GetComponent<WallMarkData>().myWallMark;

				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
				// Wall marks use local right and up instead, so their drag plane is vertical,
				// lying in the wall's face.
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.up * 10);
				dragL1 = GlobalObject.camera3D.transform.position;
				dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));
				Vector3 nowPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - nowPos;
				// Window and door holes keep the selection and drag data but return before the
				// related-wall display is shown. The no-hit cleanup below is also skipped.
				if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.windowHole || 
					AccurateDrawCreateGObj.current.curWallMark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.doorHole) 
				{
					return;
				}
				AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			else if(floorTransform.transform.CompareTag("3DBeamTag"))
			{
				isBeHand = true;
				greenGObj(floorTransform.transform.gameObject);
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = floorTransform.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.weldefenGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curBeam = floorTransform.transform.GetComponent<BeamData>().myBeam;

				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
				// Beams share the floor mark's horizontal right/forward drag plane.
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);
				dragL1 = GlobalObject.camera3D.transform.position;
				dragL2 = GlobalObject.camera3D.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100));
				Vector3 nowPos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - nowPos;

				AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			else if(floorTransform.transform.CompareTag("Marking3DLine"))
			{
				isBeHand = true;
				// With no selected object, nothing is sent and there is no break. The loop goes on
				// to the remaining hits, and isBeHand stays true, so the selection is not cleared.
				if (AccurateDrawCreateGObj.current.curTapObj != null)
				{
					// curTapType records which kind of mark owns the tapped line: 3 for floor
					// mark, 4 for wall mark, 5 for beam. It is tested in that order.
					TapMarkLineData curTapMarkingLineData = new TapMarkLineData();
					int MaxNum = 0;
					if (AccurateDrawCreateGObj.current.curfloorMark != null)
					{
						curTapMarkingLineData.curTapType = 3;
						if (floorTransform.transform.parent.gameObject.name == "Marking3DLineUp")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							// Length is the line's x scale times default3DMarkLineSize, truncated
							// to int. For example, 1.5 × 100 gives 150.
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 1;
							// MaxNum is this line's length plus its paired line's length when that
							// line is active. With Up at 150 and an active Right at scale 2.0
							// (200), MaxNum is 350; with Right hidden it is 150.
							if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineDown")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 2;
							if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineLeft")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 3;
							if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineRight")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 4;
							if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
					}
					else if (AccurateDrawCreateGObj.current.curWallMark != null)
					{
						// Wall marks use a different mapping from name to type: Left=1, Right=2,
						// Down=3, Up=4. Left pairs with Right and Down with Up.
						curTapMarkingLineData.curTapType = 4;
						if (floorTransform.transform.parent.gameObject.name == "Marking3DLineLeft")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 1;
							if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineRight")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 2;
							if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineDown")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							// Up and Down lines on a wall mark are measured along their y scale
							// rather than x.
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 3;
							if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineUp")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 4;
							if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
					}
					else if (AccurateDrawCreateGObj.current.curBeam != null)
					{
						// Beams use the same name-to-type mapping and pairing as floor marks: Up=1
						// with Right, Down=2 with Left, Left=3 with Up, Right=4 with Down.
						curTapMarkingLineData.curTapType = 5;
						if (floorTransform.transform.parent.gameObject.name == "Marking3DLineUp")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 1;
							if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineDown")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 2;
							if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineLeft")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 3;
							if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
						else if (floorTransform.transform.parent.gameObject.name == "Marking3DLineRight")
						{
							AccurateDrawCreateGObj.current.my3DlineGreen(floorTransform.transform.parent.gameObject);
							curTapMarkingLineData.curLength = (int)(floorTransform.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							curTapMarkingLineData.type = 4;
							if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf)
							{
								MaxNum = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + curTapMarkingLineData.curLength;
							}
							else
							{
								MaxNum = curTapMarkingLineData.curLength;
							}
						}
					}
					// The GUID is the object name up to the first underscore, so "abc_12" gives
					// "abc"; a name with no underscore is used whole.
					curTapMarkingLineData.markGUID = AccurateDrawCreateGObj.current.curTapObj.name.Split('_')[0];
					// changedLength starts equal to the current length, so nothing counts as
					// changed until it is edited.
					curTapMarkingLineData.changedLength = curTapMarkingLineData.curLength;
					AccurateDrawCreateGObj.current.curTapMarkingLineData = curTapMarkingLineData;
					// Values are multiplied by furnitureScale and truncated to int. The lower
					// bound is always 0.
					TapMarkLineToiOSData toiOSData = new TapMarkLineToiOSData()
					{
						MarginNum = (int)(curTapMarkingLineData.curLength* ShareMethods.furnitureScale),
						MaxNum = (int)(MaxNum* ShareMethods.furnitureScale),
						MinNum = 0
					};
					string json = LitJson.JsonMapper.ToJson(toiOSData);
					CSencesController.Instance.fnTapMarginLine(json);
					break;
				}
			}
		}
		// A tap that hit none of the handled tags deselects everything: the current size info, the
		// mark data and the room selection. It then restores the default mark and wall display.
		if (!isBeHand)
		{

			if(DrawWallSizeInfo.current.currentXNT!=null)
			{
				DrawWallSizeInfo.current.setCurrentXNTNull();
			}
			AccurateDrawCreateGObj.current.clearCurMarkData();
			clearRoomSelectedStatus(null);
			AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
		}
	}

	/// <summary>
	/// Mirroring is done by the sign of the door's scale. _doorScaleX flips x and _doorScaleY flips
	/// z; y keeps its current sign.
	/// </summary>
	public void showEditKaiHeDirection3DView(bool _doorScaleX, bool _doorScaleY)
	{
		GameObject curExitGObj = null;
		curExitGObj = EditViewDoorGObj;
		// Absolute values are taken first, so the result depends only on the two flags and not on
		// earlier mirroring. Calling it twice with true still gives a negative x.
		float localScaleX = Mathf.Abs(EditViewDoorGObj.transform.localScale.x);
		float localScaleY = EditViewDoorGObj.transform.localScale.y;
		float localScaleZ = Mathf.Abs(EditViewDoorGObj.transform.localScale.z);
		if (_doorScaleX)
		{
			localScaleX = -localScaleX;
		}
		if (_doorScaleY)
		{
			localScaleZ = -localScaleZ;
		}
		curExitGObj.transform.localScale = new Vector3(localScaleX, localScaleY, localScaleZ);
	}

	/// <summary>
	/// Opens the door edit preview with fixed dimensions, ignoring any size already in data. The
	/// caller's object keeps 85, 20 and 230 afterwards.
	/// </summary>
	public IEnumerator showEditTapEntranceDoor3DView(ChangeFloorMarkOrWallMarkData data)
	{
		data.length = 85;
		data.width = 20;
		data.height = 230;

		showEditDoorWinHole3D = true;
		// is3D is read before this coroutine sets it to true at the end. So showEditDoorWinHole3D
		// ends up false only when the scene was already in 3D.
		if(ShareMethods.is3D)
		{
			showEditDoorWinHole3D = false;
		}
		EditView.SetActive(true);
		GlobalObject.camera3DTarget.transform.localPosition = new Vector3(29998, 1f, 0f);
		float scaleX = 1;
		float scaleY = 1;
		float scaleZ = 1;
		GameObject curChangeGObj = null;
		// Scale is the requested size over the model's size: 85 over my3DDoorLength, and likewise
		// for height and width. A zero model size gives an infinite scale.
		scaleX = data.length / (float)AccurateDrawCreateGObj.current.my3DDoorLength;
		scaleY = data.height / (float)AccurateDrawCreateGObj.current.my3DDoorHeight;
		scaleZ = data.width / (float)AccurateDrawCreateGObj.current.my3DDoorWidth;
		curChangeGObj = EditViewDoorGObj;
		curChangeGObj.SetActive(true);
		// Scale is set with positive values here, so the mirroring call below must come after it
		// or its signs would be overwritten.
		curChangeGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
		curChangeGObj.transform.localPosition = new Vector3(0, 0, 0);
		EditViewFloor.SetActive(true);

		current.showEditKaiHeDirection3DView(data.MirrorX, data.MirrorZ);

		// Floor footprint is derived from the door: 85/20 gives 4.25 along x, and 20/10 gives 2
		// along z.
		float floorScaleX = data.length / 20f;
		float floorScaleY = 0.1f;
		float floorScaleZ = data.width / 10f;
		EditViewFloor.transform.localScale = new Vector3(floorScaleX, floorScaleY, floorScaleZ);

		// The door was just placed at local zero, so every dimension line and label starts from
		// the origin.
		Vector3 doorPivot = new Vector3(curChangeGObj.transform.localPosition.x,
			curChangeGObj.transform.localPosition.y,
			curChangeGObj.transform.localPosition.z);
		EditViewLengthLine.transform.localPosition = doorPivot;
		EditViewLengthTxT.transform.localPosition = doorPivot;
		// Each dimension line's x scale is its measured size over 20, with a fixed thickness of 2
		// and 0.2.
		EditViewLengthLine.transform.localScale = new Vector3(data.length / 20f, 2, .2f);

		EditViewWidthLine.transform.localPosition = doorPivot;
		EditViewWidthTxT.transform.localPosition = doorPivot;
		EditViewWidthLine.transform.localScale = new Vector3(data.width / 20f, 2, .2f);
		// Translate works in the object's own space, so this moves along the line's rotation as it
		// stands before it is set on 367. Half the door length, divided by exceptNum, puts it at
		// the door's right edge.
		EditViewWidthLine.transform.Translate((Vector3.right) * (data.length / ShareMethods.exceptNum / 2f));
		EditViewWidthTxT.transform.Translate((Vector3.right) * (data.length / ShareMethods.exceptNum / 2f));

		// Moving back by half the width, in the same units, places the width line and label at the
		// door's side edge.
		EditViewWidthLine.transform.Translate((Vector3.back) * (data.width / ShareMethods.exceptNum / 2f));
		EditViewWidthTxT.transform.Translate((Vector3.back) * (data.width / ShareMethods.exceptNum / 2f));
		EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
		EditViewHeightLine.transform.localPosition = doorPivot;
		EditViewHeightTxT.transform.localPosition = doorPivot;
		EditViewHeightLine.transform.localScale = new Vector3(data.height / 20f, 2, .2f);
		// The height line goes to the right edge and up by half the height, so it spans the door's
		// height once rotated 90° about z.
		EditViewHeightLine.transform.Translate((Vector3.right) * (data.length / ShareMethods.exceptNum / 2f));
		EditViewHeightLine.transform.Translate((Vector3.up) * (data.height / ShareMethods.exceptNum / 2f));

		EditViewHeightTxT.transform.Translate((Vector3.right) * (data.length / ShareMethods.exceptNum / 2f));
		EditViewHeightTxT.transform.Translate((Vector3.up) * (data.height / ShareMethods.exceptNum / 2f));
		EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
		EditViewMarginLine.transform.localPosition = doorPivot;
		EditViewMarginTxT.transform.localPosition = doorPivot;
		// A zero scale keeps the margin line invisible; the door preview has no margin to show.
		EditViewMarginLine.transform.localScale = new Vector3(0, 0, 0);
		EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

		// 3D场景配置
		GlobalObject.camera3D.gameObject.SetActive(true);
		CHouse2D_API.close2DScript();
		ShareMethods.open3DScript();
		ShareMethods.is3D = true;
		// The 2D camera is redirected to a render texture and disabled, while the 3D camera is set
		// to render to the screen.
		GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
		GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
		GlobalObject.cameraRoam.SetActive(true);
		GlobalObject.camera3D.targetTexture = null;
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
		// The camera's local rotation is reset before orbiting so TBOrbit starts from a known
		// orientation.
		CHouse3D.cHouse3D._3DCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		CHouse3D.cHouse3D.CancelDragEnabled_True();
		// Waiting one frame lets the camera and script switches take effect before the orbit
		// targets are written.
		yield return new WaitForEndOfFrame();
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 7;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = -137;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 0;
		// Gestures are moved from DrawRoomScript's recognizers to CHouse3D's, so taps, drags, long
		// presses and pinches reach only the 3D handlers.
		foreach (DragRecognizer dragRecognizer in DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>())
		{
			dragRecognizer.enabled = false;
		}

		foreach (TapRecognizer tapRecognizer in DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>())
		{
			tapRecognizer.enabled = false;
		}

		foreach (LongPressRecognizer longPressRecognizer in DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>())
		{
			longPressRecognizer.enabled = false;
		}

		// Only the single PinchRecognizer returned by GetComponent is disabled here, whereas all
		// of CHouse3D's pinch recognizers are enabled below.
		DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = false;
		GameObject cHouse3DGObj = CHouse3D.cHouse3D.gameObject;
		foreach (TapRecognizer tapRecognizer in cHouse3DGObj.GetComponents<TapRecognizer>())
		{
			tapRecognizer.enabled = true;
		}

		foreach (DragRecognizer dragRecognizer in cHouse3DGObj.GetComponents<DragRecognizer>())
		{
			dragRecognizer.enabled = true;
		}

		foreach (LongPressRecognizer longPressRecognizer in cHouse3DGObj.GetComponents<LongPressRecognizer>())
		{
			longPressRecognizer.enabled = true;
		}

		foreach (PinchRecognizer pinchRecognizer in cHouse3DGObj.GetComponents<PinchRecognizer>())
		{
			pinchRecognizer.enabled = true;
		}
		// TBOrbit is left running for half a second to move toward the ideal distance, yaw and
		// pitch. It is then disabled with rotation off, so the preview stays still.
		yield return new WaitForSeconds(0.5f);

		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
	}
}
