/*
 * Handles one- and two-finger drag gestures on the 2D floor-plan canvas, and the wall edits that
 * go with them: thickness changes, deletion, fine tuning and splitting. OnDrag first decides
 * whether a drag belongs to the UI or to the canvas. It then checks several lock and mode flags
 * and routes each gesture phase to MyDragBegin, MyDragMove and MyDragEnd, and then to the
 * accurate-drawing handlers or the centre-line handlers depending on ProviderType. OnDoubleDrag
 * drives the same three methods with fingerIndex 2. Its isDoubleDrag flag keeps single-finger
 * handling off while a two-finger pan runs, and isMove, mouseLastPoint and facsimileAngle carry
 * state from begin through move to end. Wall deletion sets DeleteStatus to 1 on the data, hides
 * the matching GameObjects, removes the matching Athena points and walls, and then reloads the
 * affected walls.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using DORBERIX;

public partial class DrawRoomScript: MonoBehaviour{

	/// <summary>
	/// curDragType records who owns the current single-finger drag: 1 when it started over a UI
	/// element, 2 when it started on the canvas, and 0 when no drag is running. Each incoming phase
	/// is checked against this value before any drawing happens.
	/// </summary>
	void OnDrag(DragGesture gesture)
    {
		if (isMouseScrollWhell)
		{
			return;
		}

		if(!isFingerDown)
		{
			return;
		}

		// A drag that starts over UI sets curDragType to 1. If the pointer later leaves the UI,
		// the else branch sees 1 and keeps swallowing the drag until Ended resets the value to 0.
		// For example, a drag that starts on a button and is released over the plan never reaches
		// the drawing code.
		if (EventSystem.current.IsPointerOverGameObject() && curDragType != 2)
		{
			if (gesture.Phase == ContinuousGesturePhase.Ended)
			{
				curDragType = 0;
			}
			else
			{
				curDragType = 1;
			}
			return;
		}
		else
		{
			if(curDragType == 1)
			{
				if (gesture.Phase == ContinuousGesturePhase.Ended)
				{
					curDragType = 0;
				}
				return;
			}
			else
			{
				// After a drag is claimed for the canvas, passing over UI no longer diverts it,
				// because the first condition requires curDragType != 2.
				curDragType = 2;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag start");
		// This return and the ones that follow leave before the Ended reset further down, so
		// curDragType keeps its current value when a gesture is stopped here.
		if (AccurateDrawRoom.current.isHelp)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 1");
			return;
		}
		//播放视频和初次进入时不允许操作
		if (ShareMethods.shareMethods.isPauseUnity || (AccurateDrawShareMathods.current.showEditDoorWinHole3D && !AccurateDrawShareMathods.current.showEditWallMark3D))
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 2");

		if (CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 3");
		if (!IsUserCntrol || isLinmoDrag || isDragCameraLocation)
		{
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 4");
		// Every phase branch requires !isDoubleDrag, so single-finger drawing stays off while a
		// two-finger pan is active. For ProviderType 2, MyDragBegin, MyDragMove and MyDragEnd run
		// before the accurate-drawing handler. Any other provider type only goes to the
		// centre-line handlers.
		if (gesture.Phase == ContinuousGesturePhase.Started && !isDoubleDrag)
		{
			FurnitureMarginLine.Instance.unSelected();
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 5");
			if (ShareMethods.currentProgramData.ProviderType == 2)//精确是断点墙
			{
				this.MyDragBegin(1, gesture.Position);
				AccurateDrawShareMathods.current.accurateDrawOnDragBegin(gesture);
			}
			else//毛坯是中心线
			{
				WallCenterLineDrawScript.current.wallCenterOnDragBegin(gesture);
			}
		}
		else if (gesture.Phase == ContinuousGesturePhase.Updated && !isDoubleDrag)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 6");
			if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				this.MyDragMove(1, gesture.Position, gesture.DeltaMove);
				AccurateDrawShareMathods.current.accurateDrawOnDragUpdate(gesture);
			}
			else
			{
				WallCenterLineDrawScript.current.wallCenterOnDragUpdate(gesture);
			}

		}
		else if (gesture.Phase == ContinuousGesturePhase.Ended && !isDoubleDrag)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 7");
			if (ShareMethods.currentProgramData.ProviderType == 2)
			{
				this.MyDragEnd(1, gesture.Position);
				AccurateDrawShareMathods.current.accurateDrawOnDragEnd(gesture);
			}
			else
			{
				WallCenterLineDrawScript.current.wallCenterOnDragEnd(gesture);
			}
		}
		// The ownership latch is cleared on every Ended phase that gets this far, including one
		// that arrived while isDoubleDrag was set.
		if (gesture.Phase == ContinuousGesturePhase.Ended)
		{
			curDragType = 0;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag end");
	}

    // 双指拖动画布的时候触发的函数
    void OnDoubleDrag(DragGesture gesture)
    {
		// Events within the first 0.05 seconds of a two-finger gesture are dropped, so brief
		// two-finger contacts do not pan the canvas.
		if (gesture.ElapsedTime < 0.05f)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag start");
		if (FastLoadShowRoom.current.isFastLoad)
		{
			return;
		}

        // The Started phase only calls DrawLineTo2D.OnDragMoveEnd. MyDragBegin(2) is delayed until
        // the first Updated phase, when isDoubleDrag is still false, and later Updated phases go
        // to MyDragMove.
        if (gesture.Phase == ContinuousGesturePhase.Started) //表示触屏开始
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 1");
            DrawLineTo2D.current.OnDragMoveEnd(1, gesture.Position);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)////表示触屏移动
        {
            if (isDoubleDrag)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 2");
                this.MyDragMove(2, gesture.Position, gesture.DeltaMove);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 3");
                isDoubleDrag = true;
                this.MyDragBegin(2, gesture.Position);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)//表示触屏结束
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 4");
            this.MyDragEnd(2, gesture.Position);
            // isDoubleDrag is cleared after MyDragEnd, and from then on OnDrag accepts
            // single-finger phases again.
            isDoubleDrag = false;
        }

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag end");
	}

	/// <summary>
	/// fingerIndex 为1表示单手指滑动， 2表示双指滑动
	/// </summary>
	/// <param name="fingerIndex">Finger index.</param>
	/// <param name="fingerPos">Finger position.</param>
    public void MyDragBegin(int fingerIndex, Vector2 fingerPos){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin strat");
		// The iOS UI is closed with fnTwoClickCloseIOSUI("2") only when none of these modes is
		// active: facsimile start, fast load, room drawing, product-group adding, cloud-light
		// setting or forced wall length.
		if (!facsimileStart && !FastLoadShowRoom.current.isFastLoad && !isDrawRoom && !ShareMethods.shareMethods.isAddProductGroup && !CHouse3D.cHouse3D.isSetCloudLight && !AccurateDrawShareMathods.current.isForceSetwalllength)
		{
			CSencesController.Instance.fnTwoClickCloseIOSUI("2");
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin 1");
		//双指平移界面
		if (fingerIndex == 2)
        {
            // A two-finger drag stores its start point and sets isMove. Single-finger room drawing
            // in MyDragMove only runs while isMove is false, so drawing is held off while panning.
            mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
			isMove = true;
		}

        // When the last UI hit is the RotateFacsimile handle, facsimileAngle stores the
        // anglefromLine result for the pointer and handle minus the handle's current z rotation.
        // MyDragMove subtracts this offset, so the handle turns relative to where it was grabbed
        // instead of jumping. For example, a result of 30 with the handle at z 10 stores 20, and a
        // later result of 50 gives a rotation of 30. If the raycast misses, vPoint1 stays at the
        // origin.
        if (UICamera.lastHit.collider != null)
        {
            if (UICamera.lastHit.collider.name.Contains("RotateFacsimile"))
            {
                Vector2 vPoint2 = new Vector2(GlobalObject.RotateFacsimile.transform.localPosition.x, GlobalObject.RotateFacsimile.transform.localPosition.y);
                Vector3 vPoint1 = new Vector3();
                Ray ray1 = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit rh;
                if (Physics.Raycast(ray1, out rh))
                {
                    vPoint1 = GlobalObject.RotateFacsimile.transform.parent.transform.InverseTransformPoint(rh.point);
                }
                facsimileAngle = shareMathD.anglefromLine(new Vector2(vPoint1.x, vPoint1.y), vPoint2) - GlobalObject.RotateFacsimile.transform.localEulerAngles.z;
            }
        }
		// The 3D camera orbit is turned off at the start of each drag, so the drag does not also
		// orbit the 3D view.
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin end");
    }

	/// <summary>
	/// fingerIndex 为1表示单手指滑动， 2表示双指滑动
	/// </summary>
	/// <param name="fingerIndex">Finger index.</param>
	/// <param name="fingerPos">Finger position.</param>
	/// <param name="delta">Delta.</param>
    public void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove strat");
		
		// Nothing moves while a pinch, a product move, 3D mode or a wall or point drag is in
		// progress.
		if (isPinch||ShareMethods.isMoveProduct || ShareMethods.is3D || ShareMethods.isDragWallandPoint)
		{
			return;
		}
		if (fingerIndex == 2)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 1");
			if (UICamera.lastHit.collider != null)
			{
				// A two-finger pan only moves the plan when the last hit was the background, a
				// floor or a collider tagged boDaXianFenQu, and when isOutBGBorder allows it at
				// the current scale. Dividing the screen delta by ScreenWidthScale converts it to
				// houseParent local units. For example, a delta of (20,10) with a scale of 2 moves
				// the plan by (10,5).
				if (UICamera.lastHit.collider.name.Contains("BG") || UICamera.lastHit.collider.name.Contains("_myFloor") || UICamera.lastHit.collider.CompareTag("boDaXianFenQu"))
				{
					if (isOutBGBorder(houseParent.transform.localScale.x, true))
					{
						houseParent.transform.localPosition = houseParent.transform.localPosition + new Vector3(delta.x, delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;

						isMove = true;
					}
				}
			}
		}
		else if (fingerIndex == 1)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 2");
			// While no pan is active, free drawing moves followMouseGObj to the world point under
			// the mouse and runs the overlap and straightness check, and rectangle drawing updates
			// the rectangle instead.
			if (!isMove)
			{

				if (isDrawRoom)
				{
					Vector3 pos = Input.mousePosition;

					Vector3 _worldPos = GlobalObject.camera2D.ScreenToWorldPoint(pos);

					followMouseGObj.transform.position = _worldPos;

					CheckPointOverlapAndHorizontalAndVertical();
				}
				else if (isDrawRectRoom)
				{
					DrawHouseImage.current.UpDateRectRoom();
				}
			}

		}

		// The single-finger pan is skipped while drawing a rectangle room or dragging furniture. A
		// floor hit in cloud-light mode is also left for the light setting. In this branch the
		// delta is doubled before scaling, so (20,10) with a scale of 2 moves the plan by (20,10).
		// Setting isMove here also turns off the drawing branch above for the rest of the drag.
		if (!isDrawRectRoom && !isDragFurniture)
		{
			if (fingerIndex == 1)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 3");
				if (UICamera.lastHit.collider != null)
				{
					if (UICamera.lastHit.collider.name.Contains("_myFloor") && CHouse3D.cHouse3D.isSetCloudLight)
					{
						///单手滑动设置天棚光源
					}
					else
					{
						if (isOutBGBorder(houseParent.transform.localScale.x, true))
						{
							houseParent.transform.localPosition = houseParent.transform.localPosition + new Vector3(delta.x + delta.x, delta.y + delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;

							mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
							isMove = true;
						}
					}

				}
			}
		}

		// The facsimile rotation is applied to both the handle and the facsimile texture. It is
		// also written to the layout diagram's angle, so the rotation is kept in the program data.
		if (UICamera.lastHit.collider != null)
		{
			if (UICamera.lastHit.collider.name.Contains("RotateFacsimile"))
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 4");
				Vector2 vPoint2 = new Vector2(GlobalObject.RotateFacsimile.transform.localPosition.x, GlobalObject.RotateFacsimile.transform.localPosition.y);
				Vector3 vPoint1 = new Vector3();
				Ray ray1 = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit rh;
				if (Physics.Raycast(ray1, out rh))
				{
					vPoint1 = GlobalObject.RotateFacsimile.transform.parent.transform.InverseTransformPoint(rh.point);
				}
				float facsimileRotation = shareMathD.anglefromLine(new Vector2(vPoint1.x, vPoint1.y), vPoint2) - facsimileAngle;
				GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, facsimileRotation);
				GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, facsimileRotation);
				ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle = facsimileRotation;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove end");
	}

	/// <summary>
	/// fingerIndex 为1表示单手指滑动， 2表示双指滑动
	/// </summary>
	/// <param name="fingerIndex">Finger index.</param>
	/// <param name="fingerPos">Finger position.</param>
	public void MyDragEnd(int fingerIndex, Vector2 fingerPos)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragEnd start");
		// A pinch returns before isMove is reset, so isMove keeps its value through a pinch end.
		if (isPinch) return;
		if (isMovePointOrWall)
		{
			// The temporary follow-mouse object and its line are removed only when a point or wall
			// was being moved.
			RemoveFollowMouseGObjAndLine();
		}

		// Resetting isMove lets the next single-finger drag draw again instead of panning.
		isMove = false;
		// A pending create is reported with the product id, x and Screen.height minus y. The
		// subtraction turns Unity's bottom-origin screen y into a top-origin value, so y 200 on a
		// 1080-pixel screen is sent as 880. On iOS the method returns first and isCreate stays
		// true.
		if (isCreate)
		{
			if (ShareMethods.CheckPlatformIsiOS())
			{
				return;
			}
			CSencesController.Instance.fnUserReleaseEvent2D(_2DTestProID + "_" + fingerPos.x + "_" + (Screen.height - fingerPos.y));
			isCreate = false;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragEnd end");
    }

    //删掉上一次画出来的毕腊墙
    public void DeleteBiLiChiWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  start");
        // The last entry of WallList is taken whatever its DeleteStatus, so the list must not be
        // empty. That wall is deleted without an undo entry, and the walls are reloaded.
        GameObject biLiChiWall = ShareMethods.GetWallGObj(ShareMethods.currentProgramData.WallList[ShareMethods.currentProgramData.WallList.Count - 1]);
        DeleteWall(biLiChiWall, false, true);
        _lastPoint = null;
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  end");
        DrawRoom.ClearLastPoint();
    }

    //撤销删除上一次画出来的墙，退回到上上一下点上
    public void undoDrawPoint(RoomPointDto cPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("undoDrawPoint start");
        // A non-null point becomes the new last drawing point. A null point clears both this
        // script's last point and the one held by DrawRoom. In both cases the suggested closing
        // points are cleared.
        if(cPoint!=null){
            _lastPoint = cPoint;
        }else{
            _lastPoint = null;
            DrawRoom.ClearLastPoint();
        }

        if (DrawHouseImage.current.ClosePaths != null)
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("undoDrawPoint end");
    }

    //改变墙的厚度
    public void ChangeWallThickness(float value, bool isInsertUndoAndRedo)
    {

        // The undo snapshot is taken before the thickness changes. The new thickness is value /
        // 10, so 240 becomes 24, and it is applied only when the current thickness is between 0
        // and 500 exclusive. The wall is reloaded either way.
        if(currentChooseWall == null)
        {
            return;
        }
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(currentChooseWall.name);
        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeThickness, null, wall, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,null,null,null);
        }
        if (wall != null && wall.thickness > 0 && wall.thickness < 500)
        {
            wall.thickness = value / 10;
        }
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        wallList.Add(wall);
        DrawHouseImage.current.ReloadAllWall(true, true, wallList);
    }

    //删除墙壁
    public void DeleteWall(GameObject deleteWall, bool isInsertUndoAndRedo, bool reloadAllWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall start");
        if (deleteWall == null)
        {
            return;
        }
        // Deleting a wall also ends any room drawing in progress and clears the drawing origin
        // point.
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        List<RoomWallDto> reloadWallList = new List<RoomWallDto>();
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 start deleteWall.name= " + deleteWall.name);
        isDrawRoom = false;
        if (gaOrigenPoint != null)
        {
            gaOrigenPoint = null;
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 1");
		RoomWallDto deleteWallData = ShareMethods.GetWallDataByGUID(deleteWall.name);
		// If no data matches the GameObject name, the method skips straight to clearing
		// currentChooseWall, reloads an empty list and refreshes the help message.
		if (deleteWallData != null)
        {
			reloadWallList.Add(deleteWallData);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 2");
			// The undo entry stores the whole Athena JSON taken before any change, so undo
			// restores the layout as it was before the deletion.
			if (isInsertUndoAndRedo)
            {
				string athenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DeleteWall, null, null, athenaJsonStr , null);
			}

			RoomPointDto beginPoint = null;
			RoomPointDto endPoint = null;
			ShareMethods.GetWallBeginAndEndPoint(deleteWallData, out beginPoint, out endPoint);
			// Walls that share the begin or end point, and are not already deleted, are added to
			// the reload list so their joints are redrawn. The Contains check keeps a wall shared
			// by both ends from being added twice.
			if (beginPoint != null)
			{
				List<RoomWallDto> relationWallArr = ShareMethods.GetPointAllRelationWalls(beginPoint);
				foreach (RoomWallDto wall in relationWallArr)
				{
					if (wall == null || wall.DeleteStatus == 1)
					{
						continue;
					}
					//增加到待传输队列中
					if (!reloadWallList.Contains(wall))
					{
						reloadWallList.Add(wall);
					}
				}
			}
			if (endPoint != null)
			{
				List<RoomWallDto> relationWallArr = ShareMethods.GetPointAllRelationWalls(endPoint);
				foreach (RoomWallDto wall in relationWallArr)
				{
					if (wall == null || wall.DeleteStatus == 1)
					{
						continue;
					}
					//增加到待传输队列中
					if (!reloadWallList.Contains(wall))
					{
						reloadWallList.Add(wall);
					}
				}
			}

			// When the neighbour list of an endpoint has exactly one entry, that point is hidden,
			// marked deleted and removed from the Athena points. The begin-point branch also
			// clears the last drawing point, and the end-point branch does not.
			List<RoomPointDto> beginNeighbourPoints = null;
			List<RoomPointDto> endNeighbourPoints = null;
			ShareMethods.GetDragPointObtainOtherPoint(beginPoint, out beginNeighbourPoints);
			ShareMethods.GetDragPointObtainOtherPoint(endPoint, out endNeighbourPoints);
			if (beginNeighbourPoints.Count == 1)
			{
				GameObject pointGObj = ShareMethods.GetPointGObj(beginPoint);
				if (pointGObj != null)
				{
					pointGObj.SetActive(false);
				}
				beginPoint.DeleteStatus = 1;
				_lastPoint = null;
				DrawRoom.ClearLastPoint();
				AthenaPoint beginAthenaPoint = AthenaPoint.getAthenaPointByGUID(beginPoint.gUID);
				if (beginAthenaPoint != null)
				{
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(beginAthenaPoint);
				}
			}
			if (endNeighbourPoints.Count == 1)
			{
				GameObject pointGObj = ShareMethods.GetPointGObj(endPoint);
				if (pointGObj != null)
				{
					pointGObj.SetActive(false);
				}
				endPoint.DeleteStatus = 1;
				AthenaPoint beginAthenaPoint = AthenaPoint.getAthenaPointByGUID(endPoint.gUID);
				if (beginAthenaPoint != null)
				{
					DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(beginAthenaPoint);
				}
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 3");
			// The wall itself is hidden, marked deleted and removed from the Athena walls after
			// its endpoints have been handled.
			GameObject deleteWallGObj = ShareMethods.GetWallGObj(deleteWallData);
			if (deleteWallGObj != null)
			{
				deleteWallGObj.SetActive(false);
			}
			deleteWallData.DeleteStatus = 1;
			AthenaWall deleteAthenaWall = AthenaWall.GetAthenaWallByGUID(deleteWallData.gUID);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(deleteAthenaWall);

			ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 隐藏完");

			//删除与墙面相关的其他东西
			deleteOnTheWallObj(deleteWallData);

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 6");
			// Moving the wall selection marker to x 100000 puts it out of view instead of
			// destroying it.
			GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
		}
		ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end");


        currentChooseWall = null;

        // The reload covers the deleted wall and its neighbouring walls gathered above.
        if (reloadAllWall)
        {
            DrawHouseImage.current.ReloadAllWall(true, true, reloadWallList);
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end 222222");
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall end");
		setDrawWallHelpMessage();
    }

    /// <summary>
    /// Attached products are matched with a substring Contains on wallGUID, and their 3D objects
    /// are found under the gUID with a "_3D" suffix. Custom images with State 1 count as deleted
    /// and are skipped. Only the JuZhong type has a GameObject, found by gUID, to hide. Skirting
    /// and top lines are hidden for both the "a" and "b" sides, and YaoXian entries are marked
    /// deleted along with their texture objects.
    /// </summary>
    void deleteOnTheWallObj(RoomWallDto _wall)
    {
        //删除挂件或障碍物
        foreach (RoomProductDto productDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (productDto.wallGUID != null && productDto.wallGUID.Contains(_wall.gUID))
            {
                productDto.DeleteStatus = 1;
                //3d中更新物品

                GameObject product3DObj = ShareMethods.GetProduct3DGObj(productDto.gUID + "_3D");
                if (product3DObj != null)
                {
                    product3DObj.SetActive(false);
                }
            }
        }
        //删除与此墙关联的照片墙
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 4");
        foreach (HouseUsedCustomImage customWall in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {

            if (customWall.State == 1)
            {
                continue;
            }
            if (customWall.WallGUID == _wall.gUID)
            {
                customWall.State = 1;

                if (customWall.ShowType == CustomImageType.JuZhong)
                {
                    if (GameObject.Find(customWall.gUID) != null)
                    {
                        GameObject go = GameObject.Find(customWall.gUID);
                        if (go != null)
                        {
                            go.SetActive(false);
                        }

                    }
                }


            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 照片墙");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 5");
        //删除墙下部连接的线
        GameObject tjx = null;
        GameObject dx = null;
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out tjx, out dx);
        if (tjx != null)
        {
            tjx.SetActive(false);
        }
        if (dx != null)
        {
            dx.SetActive(false);
        }
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out tjx, out dx);
        if (tjx != null)
        {
            tjx.SetActive(false);
        }
        if (dx != null)
        {
            dx.SetActive(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 踢脚线顶线");
        //遥线删除

        if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
        {
            foreach (YaoXianDto yaoXian in _wall.YaoXianList)
            {
                yaoXian.DeleteStatus = 1;
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(yaoXian.WallGUID);
                GameObject yaoXianGob = ShareMethods.GetProduct3DGObj(yaoXian.GUID);
                GameObject texGob = ShareMethods.GetProduct3DGObj(yaoXian.WallTex.GUID);
                if (yaoXianGob != null)
                {
                    yaoXianGob.SetActive(false);
                }
                if (texGob != null)
                {
                    texGob.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// isFineTuningWallAndPoint decides whether the step moves the selected wall or the selected
    /// point.
    /// </summary>
    public void OnClickFineTuning(string changetype)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning start");
		if (isFineTuningWallAndPoint)
        {
            FineTuningWall(currentChooseWall, changetype);
        }
        else
        {
            FineTuningPoint(currentChoosePoint, changetype);
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning end");
	}

    /// <summary>
    /// A wall step saves an Athena JSON undo snapshot, starts a drag at (0,0) with the flag true
    /// and moves by fineTuningType. No OnDragEnd follows here.
    /// </summary>
    public void FineTuningWall(GameObject fineTuningWall, string fineTuningType)
    {
        if (fineTuningWall != null)
        {
			string athenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MoveWall, null, null, athenaJsonStr, null);
            DragPoingOrWall.current.OnDragBeing(fineTuningWall, new Vector2(0, 0), true);
            DragPoingOrWall.current.MoveFineTuningWall(fineTuningType);
        }
    }

    /// <summary>
    /// A point step records no undo entry. It starts, moves and ends the drag within the same call.
    /// </summary>
    public void FineTuningPoint(GameObject fineTuningPoint, string fineTuningType)
    {
        if (fineTuningPoint != null)
        {
            DragPoingOrWall.current.OnDragBeing(fineTuningPoint, new Vector2(0, 0), true);
            DragPoingOrWall.current.MoveFineTuningPoint(fineTuningType);
            DragPoingOrWall.current.OnDragEnd(new Vector2(0, 0), true);
        }
    }

    //立即拆分墙
    public void SplitDeleteWall(RoomWallDto _wall)
    {
        // Yao lines go through deleteYaoXian instead of only being hidden. Products are matched
        // with the same substring rule as in deleteOnTheWallObj, but their 3D objects are looked
        // up by the plain gUID with no "_3D" suffix.
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall begin ");
        GameObject splitWall = ShareMethods.GetWallGObj(_wall);
        if (splitWall != null)
        {
            splitWall.SetActive(false);
        }

        foreach (YaoXianDto yx in _wall.YaoXianList)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yx);
        }
        _wall.DeleteStatus = 1;
        //同时删除挂件
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian ");
        foreach (RoomProductDto productDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (productDto.wallGUID != null && productDto.wallGUID.Contains(_wall.gUID))
            {
                if (productDto == null)
                {
                    continue;
                }
                productDto.DeleteStatus = 1;
                GameObject product3DObj = ShareMethods.GetProduct3DGObj(productDto.gUID);
                if (product3DObj != null)
                {
                    product3DObj.SetActive(false);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian end");

        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian");
        //删除墙下部连接的线
        GameObject tjx = null;
        GameObject dx = null;
        // Skirting and top lines are hidden for both the "a" and "b" sides, in the same way as in
        // deleteOnTheWallObj.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out tjx, out dx);
        if (tjx != null)
        {
            tjx.SetActive(false);
        }
        if (dx != null)
        {
            dx.SetActive(false);
        }
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out tjx, out dx);
        if (tjx != null)
        {
            tjx.SetActive(false);
        }
        if (dx != null)
        {
            dx.SetActive(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian end");
    }

    /// <summary>
    /// The Athena JSON is read before the split but inserted into undo only after SplitWall
    /// succeeds, so undo returns to the unsplit layout. A failed split leaves no undo entry.
    /// </summary>
    public void SplitWall(GameObject splitWall)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall start");
        if (splitWall == null)
        {
            return;
        }
        WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(splitWall, 0);
        AthenaWall splitAthenaWall = AthenaWall.GetAthenaWallByGUID(splitWall.name);
        if (splitAthenaWall != null)
        {
			string athenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
			List<string> splitWallGUIDs;
            //开始拆墙，生成所有墙.包含原墙
            if (splitAthenaWall.SplitWall(out splitWallGUIDs))
            {
               //原墙标记为已删除
                deleteOnTheWallObj(ShareMethods.GetWallDataByGUID(splitAthenaWall.GUID));
                //参数自动为threeJson， 删除相关物品和加固件，销毁unity相关物品
                DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                DrawHouseV2SenseController.Instance.DeleteObj();

                List<RoomWallDto> reloadWallList = new List<RoomWallDto>();
                foreach (string wallGUID in splitWallGUIDs)
                {
                    // GetWallDataByGUIDContainDelete is used so that GUIDs whose walls are marked
                    // deleted are still reloaded. GUIDs with no data are skipped.
                    RoomWallDto wall = ShareMethods.GetWallDataByGUIDContainDelete(wallGUID);
                    if (wall != null)
                    {
                        reloadWallList.Add(wall);
                    }
                }
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.SplitWall, null, null, athenaJsonStr,null);
				DrawHouseImage.current.ReloadAllWall(true, true, reloadWallList);
                // The wall selection state is cleared after the reload.
                clearWallSelectedStatusGObj();
            }
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall end");
	}
}
