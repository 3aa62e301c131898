/*
 * Switches the accurate-drawing screen into a 3D edit view focused on one wall mark or floor mark,
 * and routes double taps on 2D plan objects to their handlers. showEditWallMark3DView is a
 * coroutine, so it must be started with StartCoroutine. It sets the edit flags, clears other rooms
 * and every existing 3D wall and floor mark, then rebuilds the floor or ceiling shell and the
 * chosen mark. It places dimension lines and labels around the mark, then hands the cameras and
 * gesture recognizers from the 2D drawing object to the 3D house. OnDoubleTap2D reads
 * UICamera.lastHit, branches on the collider tag, and records the hit object on shared singletons
 * before passing its model to AccurateDrawRoom.current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using LitJson;
using UnityEngine;

#region AccurateDraw


public partial class AccurateDrawShareMathods :MonoBehaviour {

	/// <summary>
	/// Either mark may be null; a non-null wallmark gets wall-mark dimension lines, a non-null
	/// floorMark gets length, width and height lines, and the camera and recognizer switch runs in
	/// every case. The frame waits split the work so that clearing, rebuilding and the camera
	/// switch happen over several frames.
	/// </summary>
	public IEnumerator showEditWallMark3DView(GaiaRoom gaiaRoom,WallMark wallmark, RoomFloorMark floorMark)
	{
		ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView begin");
		// Both edit flags are raised first, but when the app is already in 3D mode the
		// door/window/hole flag is turned back off, so only the wall-mark flag stays set.
		showEditDoorWinHole3D = true;
		showEditWallMark3D = true;
		if(ShareMethods.is3D)
		{
			showEditDoorWinHole3D = false;
		}
		EditView.SetActive(true);
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled=true;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();

		// Other rooms' objects are cleared only when a room is supplied; with a null room this
		// step is skipped and the remaining steps still run.
		if(gaiaRoom!=null)
		{
			RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
			DrawRoomScript.drawRoomScript.ClearOtherRoomObj(roomDto, null, false);
		}


		ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 222");
		yield return new WaitForEndOfFrame();
		// Every 3D wall mark object is destroyed by its GUID + "_3DWallMark" name, so only the
		// mark recreated below carries that name when it is looked up again.
		List<WallMark>wallMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks();
		foreach(WallMark mark in wallMarks)
		{
			GameObject mark3DGobj = GameObject.Find(mark.GUID+"_3DWallMark");
			UnityEngine.Object.DestroyImmediate(mark3DGobj);
		}
		yield return new WaitForEndOfFrame();
		// Floor marks are cleared the same way, using the "_3DFloorMark" suffix that the
		// floor-mark lookup further down depends on.
		List<RoomFloorMark>FloorMark = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks();
		foreach(RoomFloorMark floor in FloorMark)
		{
			GameObject floor3DGobj = GameObject.Find(floor.GUID+"_3DFloorMark");
			UnityEngine.Object.DestroyImmediate(floor3DGobj);
		}
		ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 333");
		yield return new WaitForEndOfFrame();
		DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);



		// The mark type selects the shell. RoomWindow and None build the floor version and
		// RoomShadowWall builds the ceiling version. Any other type gets no shell, but its mark is
		// still created.
		if (wallmark != null)
		{
			if (wallmark.WallMarkType == WallMarkType.RoomWindow
				||wallmark.WallMarkType == WallMarkType.None)
			{
				AccurateDrawCreateGObj.current.cereateOnDoubleTapWallMarkGO3DFloor(gaiaRoom,false);			}
			else if(wallmark.WallMarkType == WallMarkType.RoomShadowWall)
			{
				AccurateDrawCreateGObj.current.cereateOnDoubleTapWallMarkGO3DCeil(gaiaRoom,false);
			}
			
			ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 444");
			AccurateDrawCreateGObj.current.create3DWallMark(wallmark);
			GameObject wallMarkGobj = GameObject.Find(wallmark.GUID+"_3DWallMark");
            if (wallMarkGobj != null)
			{
			    // The orbit target sits 2 units back along x from the mark, at a fixed height of
			    // 1.4, keeping the mark's z.
			    CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(wallMarkGobj.transform.localPosition.x - 2f, 1.4f,wallMarkGobj.transform.localPosition.z);
                // The mark's localPosition is converted into EditDoorWinHoleParent's space. Each
                // dimension line and label in this branch starts from this point.
                Vector3 pos = EditDoorWinHoleParent.transform.InverseTransformPoint(wallMarkGobj.transform.localPosition);
				
				if(wallmark.WallMarkType==WallMarkType.RoomShadowWall)
				{
					ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 555");
					AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(wallMarkGobj);
					EditViewWidthLine.transform.localPosition = pos;
					EditViewKuanTxT.transform.localPosition = pos;
					// Line scale is the spec length divided by 20, so a Length of 100 gives an x
					// scale of 5; the other two axes stay fixed at 2 and 0.2.
					EditViewWidthLine.transform.localScale = new Vector3((float)wallmark.Specification.Length / 20, 2f, 0.2f);
					float y = wallMarkGobj.transform.localEulerAngles.y;
					EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, y - 180, 0));
					// Assigning transform.parent keeps the world pose, and Translate moves along
					// the line's own axes. The line is nudged 0.04 up and 0.02 forward, then
					// returned under EditDoorWinHoleParent.
					EditViewWidthLine.transform.parent = wallMarkGobj.transform;
					EditViewWidthLine.transform.Translate(Vector3.up * 0.04f);
					EditViewWidthLine.transform.Translate(Vector3.forward * 0.02f);
					EditViewWidthLine.transform.parent = EditDoorWinHoleParent.transform;
					EditViewKuanTxT.transform.localPosition = new Vector3(EditViewWidthLine.transform.localPosition.x, EditViewWidthLine.transform.localPosition.y, EditViewWidthLine.transform.localPosition.z);
					// The label follows the line's position but uses y - 270 instead of the line's
					// y - 180, so it is turned a further 90 degrees from the line.
					EditViewKuanTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, y - 270, 0));

					EditViewMarginLine.transform.localPosition = pos;
					RoomDto room = ShareMethods.GetRoomDtoDataByGUID(wallmark.Wall.Room.GUID);
					// The margin line spans the gap between the room height, scaled by 100, and
					// the mark height. A room height of 2.8 gives 280, and with a Height of 200
					// the gap is 80, giving a scale of 80 / 20 = 4.
					EditViewMarginLine.transform.localScale = new Vector3((float)(ShareMethods.returnRoomHeight(room)*100 - wallmark.Specification.Height) / 20, 2f, 0.2f);
					// The two downward shifts add up to half the room height over exceptNum,
					// whatever the mark height. With Height 200 and room 280 they are 100 and 40,
					// so 140 / exceptNum in total.
					EditViewMarginLine.transform.Translate(Vector3.down * (wallmark.Specification.Height/ShareMethods.exceptNum/2));
					EditViewMarginLine.transform.Translate(Vector3.down*((float)(ShareMethods.returnRoomHeight(room)* 100 - wallmark.Specification.Height)/ ShareMethods.exceptNum/2));
					// A 90-degree turn about z stands the margin line upright, so its scaled x
					// axis runs vertically.
					EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
					EditViewMarginTxT.transform.localPosition = new Vector3(EditViewMarginLine.transform.localPosition.x, EditViewMarginLine.transform.localPosition.y, EditViewMarginLine.transform.localPosition.z);
				}
				else
				{
					// Marks other than RoomShadowWall get a length line along the mark and a width
					// line at its end.
					ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 666");
					EditViewLengthLine.transform.localPosition = pos;
					EditViewLengthTxT.transform.localPosition = pos;
					EditViewLengthLine.transform.localScale = new Vector3((float)wallmark.Specification.Length / 20, 2f, 0.2f);
					float y = wallMarkGobj.transform.localEulerAngles.y;
					EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, y - 180, 0));
					EditViewLengthLine.transform.parent = wallMarkGobj.transform;
					EditViewLengthLine.transform.Translate(Vector3.up * 0.04f);
					EditViewLengthLine.transform.Translate(Vector3.forward * 0.02f);
					EditViewLengthLine.transform.parent = EditDoorWinHoleParent.transform;
					EditViewLengthTxT.transform.localPosition = new Vector3(EditViewLengthLine.transform.localPosition.x, EditViewLengthLine.transform.localPosition.y, EditViewLengthLine.transform.localPosition.z);
					EditViewLengthTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, y - 180, 0));

					EditViewWidthLine.transform.localPosition = pos;
					EditViewKuanTxT.transform.localPosition = pos;
					// The width line is first turned to y - 90. It is then shifted half the length
					// forward and half the width right, which puts it at the end of the length
					// line, and once reparented it is set to y + 90.
					EditViewWidthLine.transform.localScale = new Vector3((float)wallmark.Specification.Width / 20, 2f, 0.2f);
					EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, y - 90, 0));
					EditViewWidthLine.transform.parent = wallMarkGobj.transform;
					EditViewWidthLine.transform.Translate(Vector3.forward*((float)wallmark.Specification.Length/ ShareMethods.exceptNum/2));
					EditViewWidthLine.transform.Translate(Vector3.right * ((float)wallmark.Specification.Width/ ShareMethods.exceptNum/2));
					EditViewWidthLine.transform.Translate(Vector3.up * 0.04f);
					EditViewWidthLine.transform.Translate(Vector3.forward * 0.02f);
					EditViewWidthLine.transform.parent = EditDoorWinHoleParent.transform;
					EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, y +90, 0));
					EditViewKuanTxT.transform.localPosition = new Vector3(EditViewWidthLine.transform.localPosition.x, EditViewWidthLine.transform.localPosition.y, EditViewWidthLine.transform.localPosition.z);
					EditViewKuanTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, y + 90, 0));
				}
			}
		}
		// The floor-mark layout runs independently of the wall-mark block; when both marks are
		// given, both sets of positions are written to the shared line objects.
		if (floorMark != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 777");
			// The floor version of the shell is always built for a floor mark, before the mark
			// itself is created and then found by name.
			AccurateDrawCreateGObj.current.cereateOnDoubleTapWallMarkGO3DFloor(gaiaRoom,false);
			AccurateDrawCreateGObj.current.createFloorMark3DGobjByGaiaRoom(floorMark);
			GameObject FloorMarkGobj = GameObject.Find(floorMark.GUID+"_3DFloorMark");
			CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(FloorMarkGobj.transform.localPosition.x-2f, 1.4f,FloorMarkGobj.transform.localPosition.z);
			AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(FloorMarkGobj);
			Vector3 pos =  EditDoorWinHoleParent.transform.InverseTransformPoint(FloorMarkGobj.transform.localPosition);
				
			EditViewLengthLine.transform.localPosition =pos;
			EditViewLengthTxT.transform.localPosition =pos;
			EditViewLengthLine.transform.localScale = new Vector3((float)floorMark.Specification.Length / 20, 2f, 0.2f);
			// The length line is pushed forward by half the mark width, so it runs along the
			// mark's front edge instead of its centre.
			EditViewLengthLine.transform.Translate(Vector3.forward * ((float)floorMark.Specification.Width / ShareMethods.exceptNum / 2));
			EditViewLengthLine.transform.Translate(Vector3.forward * 0.02f);
			EditViewLengthLine.transform.Translate(Vector3.up * 0.04f);


			EditViewLengthTxT.transform.localPosition = new Vector3(EditViewLengthLine.transform.localPosition.x, EditViewLengthLine.transform.localPosition.y, EditViewLengthLine.transform.localPosition.z);

			EditViewWidthLine.transform.localPosition =  pos;
			EditViewKuanTxT.transform.localPosition =  pos;
			EditViewWidthLine.transform.localScale = new Vector3((float)floorMark.Specification.Width / 20, 2f, 0.2f);
			// This shift is applied before the rotation on the next line, so it moves along the
			// unrotated x axis. The later up and forward nudges use the rotated axes.
			EditViewWidthLine.transform.Translate(Vector3.right*((float)floorMark.Specification.Length/ ShareMethods.exceptNum/2));
			EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

			EditViewWidthLine.transform.Translate(Vector3.up * 0.04f);
			EditViewWidthLine.transform.Translate(Vector3.forward * 0.02f);
			EditViewKuanTxT.transform.localPosition = new Vector3(EditViewWidthLine.transform.localPosition.x, EditViewWidthLine.transform.localPosition.y, EditViewWidthLine.transform.localPosition.z);
			// The width label keeps a zero rotation, unlike the width line, which is turned 90
			// degrees about y.
			EditViewKuanTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

			EditViewHeightLine.transform.localPosition = pos;
			// The height line is raised by half the mark height and pushed forward by half the
			// width. It is then rotated 90 degrees about z, which stands it upright at the front
			// edge.
			EditViewHeightLine.transform.localScale = new Vector3((float)floorMark.Specification.Height / 20, 2f, 0.2f);
			EditViewHeightLine.transform.Translate(Vector3.up*((float)floorMark.Specification.Height/ ShareMethods.exceptNum/2));
			EditViewHeightLine.transform.Translate(Vector3.forward * ((float)floorMark.Specification.Width / ShareMethods.exceptNum / 2));
			EditViewHeightLine.transform.Translate(Vector3.forward * 0.02f);

			EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
			EditViewHeightTxT.transform.localPosition =new Vector3(EditViewHeightLine.transform.localPosition.x, EditViewHeightLine.transform.localPosition.y, EditViewHeightLine.transform.localPosition.z);

		}
		ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 888");
		// The 2D camera is redirected into newRenderTexture2D and disabled, while the 3D camera's
		// targetTexture is cleared, so the 3D camera becomes the one drawing to the screen.
		GlobalObject.camera3D.gameObject.SetActive(true);

		CHouse2D_API.close2DScript();
        ShareMethods.open3DScript();

		// is3D is set here, after the layout work, so the check at the top of the method saw the
		// mode from before this call.
		ShareMethods.is3D = true;
        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
        GlobalObject.cameraRoam.SetActive(true);
        GlobalObject.camera3D.targetTexture = null;
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        CHouse3D.cHouse3D._3DCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        CHouse3D.cHouse3D.CancelDragEnabled_True();
        // The orbit's ideal distance, yaw and pitch are set only after a further end-of-frame wait
        // that follows the 3D scripts being opened.
        yield return new WaitForEndOfFrame();
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 7f;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = -137;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 0;


		ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 999");
		// Drag, tap and long-press recognizers on the drawing object are all disabled. Only the
		// single PinchRecognizer fetched with GetComponent is turned off there.
		DragRecognizer[] allDragRecognizer=DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>();
		foreach(DragRecognizer drag in allDragRecognizer)
		{
			drag.enabled=false;
		}
		TapRecognizer[] allTapRecognizer=DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>();
		foreach(TapRecognizer tap in allTapRecognizer)
		{
			tap.enabled=false;
		}
		LongPressRecognizer[] allLongPressRecognizer=DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>();
		foreach(LongPressRecognizer longPress in allLongPressRecognizer)
		{
			longPress.enabled=false;
		}
		DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled=false;
		// The matching recognizers on the 3D house object, every instance of each of the four
		// kinds, are enabled so gestures now reach the 3D scene.
		GameObject cHouse3DGObj=CHouse3D.cHouse3D.gameObject;
		TapRecognizer[] Recognizer3DTap=cHouse3DGObj.GetComponents<TapRecognizer>();
		foreach(TapRecognizer tapRe in Recognizer3DTap)
		{
			tapRe.enabled=true;
		}
		DragRecognizer[] Recognizer3DDrag=cHouse3DGObj.GetComponents<DragRecognizer>();
		foreach(DragRecognizer dragRe in Recognizer3DDrag)
		{
			dragRe.enabled=true;
		}
		LongPressRecognizer[] Recognizer3DLongPress=cHouse3DGObj.GetComponents<LongPressRecognizer>();
		foreach(LongPressRecognizer longRe in Recognizer3DLongPress)
		{
			longRe.enabled=true;
		}
		PinchRecognizer[] Recognizer3DPinch=cHouse3DGObj.GetComponents<PinchRecognizer>();
		foreach(PinchRecognizer pinchRe in Recognizer3DPinch)
		{
			pinchRe.enabled=true;
		}
		ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView end");
	}




	//双击
	public void OnDoubleTap2D() {
		// Nothing happens when the last UI raycast hit no collider. The tags are tested in order,
		// and only the first matching branch runs.
		if (UICamera.lastHit.collider != null)
		{
			if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag"))
			{
				// The entrance door is recognized by its collider name and goes to its own handler
				// without any selection bookkeeping.
				if(UICamera.lastHit.collider.name == "EntranceDoor")
				{
					AccurateDrawRoom.current.doubleTapEntranceDoor();
				}
				else
				{
					// Door objects lacking DoubleFaceAttachmentData are skipped. Otherwise
					// selection is cleared and the hit object is stored as weldefenGObj, the
					// current 2D draw line object and curTapObj before its attachment is handed
					// on.
					if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
					{
					clearRoomSelectedStatus();
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

					DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                        AccurateDrawCreateGObj.current.curTapObj=UICamera.lastHit.collider.gameObject;
						AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.
								curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

						DoubleFaceAttachment door = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
						AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(door);
					}
				}
					// clearSanJiao runs for every door-tagged hit, including the entrance door and
					// objects without attachment data.
					clearSanJiao();
			}
			else if (UICamera.lastHit.collider.CompareTag("2DDefaultWinTag"))
            {
				// Windows follow the same bookkeeping as doors, but this branch does not call
				// clearSanJiao.
				if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
				{
					clearRoomSelectedStatus();
					DrawRoomScript.drawRoomScript.weldefenGObj  = UICamera.lastHit.collider.gameObject;
					
					DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
					
					AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
					AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.
						curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

					DoubleFaceAttachment win = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
					AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(win);
				}
            }
			else if (UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
			{
				if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
				{
					clearRoomSelectedStatus();
					DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
					DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
					
					AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
					
					AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.
						curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

					DoubleFaceAttachment yaKou = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
					AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(yaKou);
				}
				// Like the door branch, this clears the triangle markers whether or not the hit
				// object carried attachment data.
				clearSanJiao();
			}
			else if(UICamera.lastHit.collider.CompareTag("2DFloorMarkTag"))
			{
				if (UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>() != null)
				{
					clearRoomSelectedStatus();
					DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
					DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
				
					AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
					
					// The floor mark is stored as curfloorMark and its related wall is displayed
					// before AccurateDrawRoom receives the mark.
					AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;
					AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();
				
					RoomFloorMark win = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;
					AccurateDrawRoom.current.doubleTapFloorMark(win);
				}
			}
			else if(UICamera.lastHit.collider.CompareTag("Floor"))
			{
				// The room GUID is the collider name up to its first underscore, so a name "R1_x"
				// looks up room "R1"; a name without an underscore is used whole.
				GaiaRoom room=current.GetGaiaRoomByRoomGUID(UICamera.lastHit.collider.name.Split('_')[0]);
				ChangeType ct = new ChangeType ();

				if(room!=null)
				{
                    doubleClickRoom = room;
					// The room's type, style and height are copied into a ChangeType, serialized
					// with LitJson and passed as a JSON string to CSencesController.
					// doubleClickRoom keeps the room for later use.
					ct.paramsAry.romeTypeCode = Convert.ToInt32(room.RoomType);
					ct.paramsAry.roomStyleID = Convert.ToInt32(room.RoomStyle);
					ct.paramsAry.RoomHeight = room.RoomHeight;
					string RoomJson = LitJson.JsonMapper.ToJson (ct);
					CSencesController.Instance.fnreturnJingZhunClickRoomByValueto (RoomJson);

				}
			}
			else if(UICamera.lastHit.collider.CompareTag("2DWallMark"))
			{
				if (UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>() != null)
				{
					// Unlike the other object branches, wall marks do not clear the room selection
					// status before being recorded.
					DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
					DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
					AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
				
					AccurateDrawCreateGObj.current.curWallMark = UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>().myWallMark;
					// RoomWindow and None marks skip the 2D marker line, while every other
					// wall-mark type displays it before the hand-off.
					if(AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.RoomWindow
						||
						AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.None
						)
					{
					
					}
					else
					{
					AccurateDrawCreateGObj.current.display2DWallMarkLine(true);
					}
					if (AccurateDrawCreateGObj.current.curWallMark != null)
					{
						AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
					}
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("2DDefaultWinLTag"))
			{
				// The presence check is on the hit object itself, but the attachment passed on is
				// read from the DoubleFaceAttachmentData on its parent.
				if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
				{
					clearRoomSelectedStatus();
					DrawRoomScript.drawRoomScript.weldefenGObj  = UICamera.lastHit.collider.gameObject;
					DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

					AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
				    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.
                        transform.parent.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

					DoubleFaceAttachment win = UICamera.lastHit.collider.gameObject.transform.parent.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
					AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(win);
				}
			}
		}
		
	}
    
    
}
#endregion
