/*
 * Moves floor marks, beams and wall marks when a dimension line is edited, then redraws the
 * dimension lines that connect the moved object to the nearby walls, in both the 2D plan and the
 * 3D view. Most modify methods shift curTapObj by the difference between the current and requested
 * lengths. The 2D wall-mark method instead places the mark along its wall from the requested gap.
 * Each modify method asks drawingEnginee to accept the new position; if the engine refuses, the
 * object goes back to where it was, and only an accepted move calls the matching display method.
 * The display methods hide and reset a fixed set of marking-line objects before reusing them, and
 * the 3D ones refill the shared DrawWallSizeInfo.wallSizeLines list. Fields such as curTapObj,
 * curfloorMark, curBeam and curWallMark must already refer to the edited object.
 */
using Dest.Math;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using ActionResults = GaiaDrawingEnginee.ActionResults;
using System.Collections.Generic;
using UnityEngine;

public partial class AccurateDrawCreateGObj : MonoBehaviour {

	/// <summary>
	///2D平面RoomFloorMark位置修改
	/// </summary>
	/// <param name="markLineData">
	/// type: 0=没有辅助线 1=上 2=下 3=左 4=右
	/// </param>
	public void modified2DFloorMarkPosition(TapMarkLineData markLineData)
	{
		// Shifts the 2D floor mark by the change in gap, in whole units. changedLength is ten
		// times finer than curLength and is integer-divided by 10, so 1005 becomes 100. With
		// curLength 120 the shift is 20: y + 20 for type 1, y - 20 for type 2, x - 20 for type 3
		// and x + 20 for type 4.
		GameObject gObj = curTapObj;
		int curLength = markLineData.curLength;
		int changedLength = markLineData.changedLength / 10;
		int addLenth = curLength - changedLength;

		
		Vector3 oldV = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, 0);

		switch (markLineData.type)	{
			case 1: //上标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y + addLenth, gObj.transform.localPosition.z);
				break;
			case 2: //下标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y - addLenth, gObj.transform.localPosition.z);
				break;
			case 3: //左标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x - addLenth, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
				break;
			case 4: //右标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x + addLenth, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
				break;
		}
		// Canvas y is the engine's z axis, so the new plan position is sent as (x, 0, y) in canvas
		// units, with no scaling.
		Vector3 curV = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y);

		ActionResults.CommonActionResult iniRet = drawingEnginee.MoveMark(curfloorMark.Room, curfloorMark, curV);//Room内

		// If the engine rejects the move, the mark goes back to oldV and the dimension lines are
		// left as they were; only an accepted move redraws them.
		if (!iniRet.IsSuccess)	{
			gObj.transform.localPosition = oldV;
			return;
		}
		else
		{
			displayCurFloorMarkRelatedWall();
		}

	}

	//3D
	public void modified3DFloorMarkPosition(TapMarkLineData markLineData)
	{
		// The 3D version works in scene units. The length change is divided by
		// ShareMethods.exceptNum before it is added, and the position is multiplied by exceptNum
		// again when it is passed to the engine. changedLength is still integer-divided by 10
		// before it becomes a float, so its last digit is dropped.
		GameObject gObj = curTapObj;
		Vector3 oldV = gObj.transform.localPosition;
		float curLength = markLineData.curLength;
		float changedLength = markLineData.changedLength / 10;

		float addLenth = ((curLength - changedLength)/ ShareMethods.exceptNum);

		// In 3D the plan's up/down axis is z, so types 1 and 2 change z while types 3 and 4 change
		// x.
		switch (markLineData.type)	{
			case 1: //上标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, gObj.transform.localPosition.z + addLenth);
				break;
			case 2: //下标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, gObj.transform.localPosition.z - addLenth);
				break;
			case 3: //左标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x - addLenth, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
				break;
			case 4: //右标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x + addLenth, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
				break;

		}
		
		ActionResults.CommonActionResult iniRet = drawingEnginee.MoveMark(curfloorMark.Room, curfloorMark, gObj.transform.localPosition * ShareMethods.exceptNum);//Room内

		if (!iniRet.IsSuccess)	{
			gObj.transform.localPosition = oldV;
			return;
		}
		else {
			// Runs only after the engine accepted the move, so the 2D copy and the floor dimension
			// lines follow the committed position.
			disolayCur3DFloorMarkRelatedFloor(gObj);
		}

	}

	/// <summary>
	///三维横梁
	/// </summary>
	/// <param name="markLineData">
	/// </param>
	public void modified3DBeamPosition(TapMarkLineData markLineData)
	{
		// Follows the same steps as the 3D floor-mark move but commits through MoveBeam on
		// curBeam. The left and right cases are mirrored compared with floor marks: type 3 adds to
		// x and type 4 subtracts.
		GameObject gObj = curTapObj;
		Vector3 oldV = gObj.transform.localPosition;
		float curLength = markLineData.curLength;
		float changedLength = markLineData.changedLength / 10;

		float addLenth = ((curLength - changedLength) / ShareMethods.exceptNum);

		switch (markLineData.type)		{
			case 1: //上标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, gObj.transform.localPosition.z + addLenth);
				break;
			case 2: //下标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, gObj.transform.localPosition.z - addLenth);
				break;
			case 3: //左标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x + addLenth, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
				break;
			case 4: //右标线
				gObj.transform.localPosition = new Vector3(gObj.transform.localPosition.x - addLenth, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
				break;

		}
		Vector3 finalPosition = gObj.transform.localPosition;

		if (gObj != null) {
			// The beam's scene position is multiplied by exceptNum to get engine units. If the
			// engine rejects it, the beam returns to oldV and the ceiling lines are not redrawn.
			ActionResults.CommonActionResult iniRet = drawingEnginee.MoveBeam(curBeam.Room, curBeam, gObj.transform.localPosition * ShareMethods.exceptNum);//Room内
			if (!iniRet.IsSuccess) {
				gObj.transform.localPosition = oldV;
				return;
			}
			else	{
				disolayCur3DBeamRelatedCeil(gObj);
			}
		}

	}
	
	/// <summary>
	///3D WallMark位置修改
	/// </summary>
	/// <param name="markLineData">
	/// type: 0=没有辅助线 1=上 2=下 3=左 4=右
	/// </param>
	public void modified3DWallMarkPosition(TapMarkLineData markLineData)	{
		// In 3D the mark moves in its own rotated frame and is committed in engine units. Outside
		// 3D, the whole request goes to modified2DWallMarkPosition.
		if (curTapObj != null) {
			if (ShareMethods.is3D) {
				Vector3 oldPosition = new Vector3(curTapObj.transform.localPosition.x, curTapObj.transform.localPosition.y, curTapObj.transform.localPosition.z);
				float curLength = markLineData.curLength;
				float changedLength = markLineData.changedLength / 10;

				float addLenth = ((curLength - changedLength) / ShareMethods.exceptNum);

				// Transform.Translate works in the object's local space, and the negative factor
				// flips each vector. Type 1 moves along local +x by addLenth, type 2 along local
				// -x, type 3 along local -y and type 4 along local +y. For addLenth 0.5, type 1 is
				// Translate((0.5, 0, 0)).
				switch (markLineData.type) {
					case 1: //上标线
						curTapObj.transform.Translate(Vector3.left * -addLenth);
						break;
					case 2: //下标线
						curTapObj.transform.Translate(Vector3.right * -addLenth);
						break;
					case 3: //左标线
						curTapObj.transform.Translate(Vector3.up * -addLenth);
						break;
					case 4: //右标线
						curTapObj.transform.Translate(Vector3.down * -addLenth);
						break;
				}
				// The engine receives the scene position multiplied by exceptNum, together with
				// the room from current.getCurRoom() rather than the wall's own room object.
				ActionResults.CommonActionResult iniRet = current.drawingEnginee.MoveMark(current.getCurRoom(), curWallMark,
						curTapObj.transform.localPosition * ShareMethods.exceptNum);
				if (!iniRet.IsSuccess) {
					curTapObj.transform.localPosition = oldPosition;
					// A rejected move puts the object back and shows the engine's error message as
					// a toast.
					CSencesController.Instance.fnNewAlertCommonToast3DToIOS(iniRet.ErrorMessage, 0);
					return;
				} else {
					//长度会影响尺寸和两端距离
					if (curWallMark != null) {
						// Only a niche edited through the left line (type 3) updates its stored
						// size and floor margin. The call passes the specification's length, width
						// and height, plus the requested gap after the same integer division by
						// 10.
						if (curWallMark.WallMarkType == (WallMarkType)(ExpandWallMarkType.Niche3D)) {
							if (markLineData.type == 3) {
								current.updateWallMark3DSizeAndMarginFloor(curTapObj, ((Specification2)curWallMark.Specification).Length, ((Specification2)curWallMark.Specification).Width,
									curWallMark.Specification.Height, markLineData.changedLength / 10);
							}
						}
					}
					// Redraws the 3D wall lines for the moved mark, then calls
					// current.ClearCurrentRoom with the wall's room. That call reads
					// curWallMark.Wall, so curWallMark must be set whenever a 3D move succeeds.
					displayCur3DWallMarkRelatedWall(curTapObj);
					current.ClearCurrentRoom(curWallMark.Wall.Room);
				}
			} else {
				modified2DWallMarkPosition(markLineData);
			}
		}
	}
	
	/// <summary>
	///2D平面WallMark位置修改
	/// </summary>
	/// <param name="markLineData">
	/// type: 0=没有辅助线 1=上 2=下 3=左 4=右
	/// </param>
	public void modified2DWallMarkPosition(TapMarkLineData markLineData)	{
		if (curTapObj != null) {
			// The 2D wall mark is not shifted by a delta. Its centre is recomputed along the wall
			// from the wall's start point, using the requested gap, in engine units and in the x–z
			// plane.
			Vector3 oldPosition = new Vector3(curTapObj.transform.localPosition.x, curTapObj.transform.localPosition.y, curTapObj.transform.localPosition.z);
			float curLength = markLineData.curLength;
			float changedLength = markLineData.changedLength / 10;
			float addLenth = ((curLength - changedLength) / ShareMethods.exceptNum);


			GaiaWall gaiaWall = curWallMark.Wall;
			Vector3 moveVector = new Vector3(0, 0, 0);
			Vector2 gaiaWallStartingPoint = new Vector2(gaiaWall.StartingPoint.ToVector3().x, gaiaWall.StartingPoint.ToVector3().z);
			Vector2 gaiaWallEndingPoint = new Vector2(gaiaWall.EndingPoint.ToVector3().x, gaiaWall.EndingPoint.ToVector3().z);
			// wallLenth is measured in the x–z plane only. The two stored gap lengths use the
			// finer unit of markLineData.changedLength, which is why the computed one is
			// multiplied by 10.
			float wallLenth = Vector2.Distance(gaiaWallStartingPoint, gaiaWallEndingPoint);
			int wall1Length = 0, wall2Length = 0;

			switch (markLineData.type) {
				case 1: //上辅助线
					// Type 1 fixes the gap at the start end: the centre lies changedLength plus
					// half the mark length from the start. Example: wall 400, changedLength 1000
					// (becomes 100), mark length 80. The centre is 140 from the start, wall1Length
					// is 1000 and wall2Length is (400 - 100 - 80) * 10 = 2200.
					moveVector = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), changedLength + ((Specification2)(curWallMark.Specification)).Length / 2);  //反方向计算  
					wall1Length = markLineData.changedLength;
					wall2Length = ((int)(wallLenth - changedLength - ((Specification2)(curWallMark.Specification)).Length)) * 10;
					break;
				case 2: //下辅助线
					// Type 2 fixes the gap at the end: the centre lies changedLength plus half the
					// mark length back from the end point. With the same numbers the centre is 400
					// - 100 - 40 = 260 from the start, wall1Length is 2200 and wall2Length is
					// 1000. Any other type leaves moveVector at zero.
					moveVector = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), wallLenth - changedLength - ((Specification2)(curWallMark.Specification)).Length / 2);  //反方向计算  
					wall1Length = ((int)(wallLenth - changedLength - ((Specification2)(curWallMark.Specification)).Length)) * 10;
					wall2Length = markLineData.changedLength;
					break;
			}

			//距顶属性1是196.5太高    墙面中心 顶
			if (curWallMark.WallMarkType == WallMarkType.TopCornice3D || curWallMark.WallMarkType == WallMarkType.BaseboardUnder3D) {
				// Cornice and under-baseboard marks use half the room height, divided by 10, as
				// their y.
				RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);
				moveVector = new Vector3(moveVector.x, (ShareMethods.returnRoomHeight(curRoomDto) / 2) / 10, moveVector.z);
			} else if (curWallMark.WallMarkType == (WallMarkType)(ExpandWallMarkType.Niche3D)) {
				// A niche's y is the room height times 100, minus half the niche height.
				RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);
				moveVector = new Vector3(moveVector.x, ShareMethods.returnRoomHeight(curRoomDto) * 100 - curWallMark.Specification.Height / 2, moveVector.z);
			} else {
				//距顶属性2从3d的子节点中获取Y 如果没有则去本身的Y不改变坐标值
				GameObject gaiaWallMark3DChild = GameObject.Find(curTapObj.name + "_3DWallMark");
				if (gaiaWallMark3DChild != null) {
					moveVector = new Vector3(moveVector.x, gaiaWallMark3DChild.transform.localPosition.y, moveVector.z);
				} else {
					moveVector = new Vector3(moveVector.x, curWallMark.Position.y, moveVector.z);
				}
			}

			ActionResults.CommonActionResult iniRet = current.drawingEnginee.MoveMark(current.getCurRoom(), curWallMark, moveVector);
			
			if (!iniRet.IsSuccess) {
				curTapObj.transform.localPosition = oldPosition;
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS(iniRet.ErrorMessage, 0);
				return;
			} else {
				// On success the 2D object is placed at the accepted engine x and z, because
				// canvas y maps to engine z.
				curTapObj.transform.localPosition = new Vector3(moveVector.x, moveVector.z, 0);
				// The lengths to the wall's ends are stored once the engine has taken the move.
				if (markLineData.type == 1 || markLineData.type == 2) {
					ShareMethods.setWallDisplayLength(curTapObj.name + "_wall1", wall1Length);
					ShareMethods.setWallDisplayLength(curTapObj.name + "_wall2", wall2Length);
				}

				// Clears the door marking lines and hides the 2D wall-mark lines after the move.
				current. SetDoorMarkingLineDisplay();
				current.display2DWallMarkLine(false);

				// If a 3D copy exists, it is destroyed at once and rebuilt from curWallMark so the
				// 3D view shows the accepted position. DestroyImmediate removes it in the same
				// frame, before create3DWallMark builds the replacement.
				GameObject gaiaWallMark3DChild = GameObject.Find(curTapObj.name + "_3DWallMark");
				if (gaiaWallMark3DChild != null) {
					UnityEngine.MonoBehaviour.DestroyImmediate(gaiaWallMark3DChild);
					create3DWallMark(curWallMark);

				}

			}
		}
	}
	
	/// <summary>
	/// 2d调整RoomFloorMark后，需要重新计算关联Wall的辅助线
	/// </summary>
	public void displayCurFloorMarkRelatedWall()
	{
		// Asks the engine for the walls related to the moved 2D floor mark, then lays one plan
		// dimension line from each returned box point to its wall point.
		ShareMethods.shareMethods.AddLogStrMessage("displayCurFloorMarkRelatedWall start");
		GameObject gObj = null;
		// The object being dragged takes precedence over the tapped one, so during a drag the
		// lines are measured from the drag object.
		if (cur2DDragObj != null)	{
			gObj = cur2DDragObj;
		}
		else if (curTapObj != null)	{
			gObj = curTapObj;
		}
		GaiaRoom curRoom = curfloorMark.Room;
		List<BoxPoint> boxPoint = getCurMoveFloorMarkBoxPoints(gObj);
		ActionResults.GetRelatedWallsResult iniRet = drawingEnginee.GetRoomFloowMarkRelatedWalls(curRoom, curfloorMark, boxPoint);

		// On failure the earlier lines stay visible, because hiding happens only after a
		// successful query.
		if (!iniRet.IsSuccess)	{

			return;
		}

		//隐藏所有辅助线
		my2DfloorMarkWallDisplay();

		//设置辅助线
		for (int i = 0; i < iniRet.Results.Count; i++)
		{
			// Results map in order to MarkingLine1 through MarkingLine4. A fifth or later result
			// gets no line and is skipped by the null check.
			BoxPointToLine value = iniRet.Results[i];
			GameObject curGameObj = null;
			switch (i)
			{
				case 0:
					curGameObj = MarkingLine1;
					break;
				case 1:
					curGameObj = MarkingLine2;
					break;
				case 2:
					curGameObj = MarkingLine3;
					break;
				case 3:
					curGameObj = MarkingLine4;
					break;
			}

			if (curGameObj != null)
			{
				curGameObj.SetActive(true);
				// Each line starts at the box point, with canvas y taken from engine z, and keeps
				// the mark's z. It is rotated about z by the box-to-wall angle plus 180 degrees,
				// and its widget width is the distance truncated to int.
				curGameObj.transform.localPosition = new Vector3(value.BoxPoint.x, value.BoxPoint.z, gObj.transform.localPosition.z);
				Vector2 pointBox = new Vector2(value.BoxPoint.x, value.BoxPoint.z);
				Vector2 pointLine = new Vector2(value.LinePoint.x, value.LinePoint.z);
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointBox, pointLine);
				float lenth = Vector2.Distance(pointBox, pointLine);
				curGameObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
				curGameObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = ((int)Vector2.Distance(pointBox, pointLine));

				GameObject TextChild = curGameObj.transform.GetChild(0).gameObject;
				TextChild.GetComponent<UISprite>().spriteName = null;
				UILabel rightTitle = TextChild.GetComponentInChildren<UILabel>();
				// The distance and ShareMethods.furnitureScale are each truncated to int before
				// multiplying. For example, a distance of 123.7 with a scale of 10 shows 1230.
				int length = (int)(lenth) * (int)(ShareMethods.furnitureScale);
				rightTitle.text = length.ToString( );
				// The label sits 25 units above the middle of the line. The collider spans the
				// truncated length, is 30 units high and is centred on the midpoint.
				rightTitle.transform.localPosition = new Vector3(lenth / 2, 25, 0);
				curGameObj.GetComponent<BoxCollider>().size = new Vector3((int)lenth, 30, 0);
				curGameObj.GetComponent<BoxCollider>().center = new Vector3(lenth / 2, 10, 0);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("displayCurFloorMarkRelatedWall end");
	}

	/// <summary>
	/// 2d调整FloorMark后，隐藏所有相关wall的辅助线
	/// </summary>
	public void my2DfloorMarkWallDisplay()	{
		// Hides all four plan lines, gives them the colour (255, 255, 255), and clears
		// AccurateDrawShareMathods.current.LineGreen.
		UnityEngine.Color color = new UnityEngine.Color(255 , 255 , 255);
		MarkingLine1.SetActive(false);
		MarkingLine2.SetActive(false);
		MarkingLine3.SetActive(false);
		MarkingLine4.SetActive(false);

		MarkingLine1.GetComponent<UITexture>().color = color;
		MarkingLine2.GetComponent<UITexture>().color = color;
		MarkingLine3.GetComponent<UITexture>().color = color;
		MarkingLine4.GetComponent<UITexture>().color = color;

		//初始化绿色线   根据需求只剩一条绿色线
		AccurateDrawShareMathods.current.LineGreen = null;
	}

	/// <summary>
	/// 3d调整FloorMark后，隐藏所有的辅助线
	/// </summary>
	public void my3DfloorMarkWallDisplay()	{

		// Turning off accurateShowObjectBounds and clearing wallSizeLines drops the size lines
		// from the last 3D draw. Then the four 3D lines are hidden, and each inner Marking3DLine
		// child gets the my3DMarkLinebai material back.
		DrawWallSizeInfo.accurateShowObjectBounds = false;
		DrawWallSizeInfo.wallSizeLines.Clear();
		Marking3DLineLeft.SetActive(false);
		Marking3DLineRight.SetActive(false);
		Marking3DLineUp.SetActive(false);
		Marking3DLineDown.SetActive(false);
		
		Marking3DLineLeft.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
		Marking3DLineRight.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
		Marking3DLineUp.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
		Marking3DLineDown.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
	}

	/// <summary>
	/// 2D拖拽结束时恢复门标线颜色
	/// </summary>
	public void SetDoorMarkingLineDisplay() {
		// Resets the two door marking lines the same way: white colour, bounds display off,
		// wallSizeLines cleared, then hidden.
		DoorMarkingLine1.GetComponent<UISprite>().color = UnityEngine.Color.white;
		DoorMarkingLine2.GetComponent<UISprite>().color = UnityEngine.Color.white;
		DrawWallSizeInfo.accurateShowObjectBounds = false;
		DrawWallSizeInfo.wallSizeLines.Clear();
		DoorMarkingLine1.SetActive(false);
		DoorMarkingLine2.SetActive(false);
	}
	
	/// <summary>
	/// 3d调整WallMark后，需要重计算关联Room的辅助线
	/// </summary>
	/// <param name="gObj"></param>
	public void displayCur3DWallMarkRelatedWall(GameObject gObj)
	{
		// Nothing is drawn unless the object, its wall mark and the wall are present. Otherwise
		// all 3D lines are reset first, and the bounds display is turned on.
		if (gObj == null || curWallMark == null || curWallMark.Wall==null) {
			return;
		}
			my3DfloorMarkWallDisplay();
		DrawWallSizeInfo.accurateShowObjectBounds = true;
		// The wall ends are converted to scene units. The wall face is then outlined by four
		// segments between floor level 0 and the room height: a vertical edge at each end, a top
		// edge and a bottom edge.
		UnityEngine.Vector3 wallStart = curWallMark.Wall.StartingPoint.ToVector3() / ShareMethods.exceptNum;
		UnityEngine.Vector3 wallEnd = curWallMark.Wall.EndingPoint.ToVector3() / ShareMethods.exceptNum;
		//Wall===============================================================  
		//距顶属性如果该Wall的Y>0，则以起点终点为准构建辅助线
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);
		float roomHeight = ShareMethods.returnRoomHeight(roomDto);
		Vector3 wallStartThreeZ = new Vector3(wallStart.x, roomHeight, wallStart.z);
		Vector3 wallEndThreeZ = new Vector3(wallEnd.x, roomHeight, wallEnd.z);
		Vector3 wallStartZero = new Vector3(wallStart.x, 0, wallStart.z);
		Vector3 wallEndZero = new Vector3(wallEnd.x, 0, wallEnd.z);


		Segment3 wallStartBottom_TopSegment = new Segment3(wallStartZero, wallStartThreeZ);
		Segment3 wallEndBottom_TopSegment = new Segment3(wallEndThreeZ, wallEndZero);
		Segment3 wallTopSegment = new Segment3(wallStartThreeZ, wallEndThreeZ);
		Segment3 wallBottomSegment = new Segment3(wallEndZero, wallStartZero);
		//Wall===============================================================  
		//2D线条集合
		List<BoxPoint> boxPoints = new List<BoxPoint>();

		//BoxPoint为当前物体左上右下顶点，需要遍历自物体所有.3DWallMark的子物体  
		GameObject gaiaWallMark3DChild = ShareMethods.GetSubGameObjectBySubName(gObj, "3DWallMark");
		GameObject gaiaWallMark3DChildBoxSizeChild = ShareMethods.GetSubGameObjectBySubName(gaiaWallMark3DChild, "BoxSize");
		// The reference point is the world centre of the BoxCollider under the 3DWallMark and
		// BoxSize children. Point3Segment3 writes the closest point on each wall edge into its out
		// variable.
		Vector3 gaiaWallMark3DChildCenterP = gaiaWallMark3DChildBoxSizeChild.GetComponentInChildren<BoxCollider>().bounds.center;
		Vector3 intersectP_top = Vector3.zero;
		Distance.Point3Segment3(ref gaiaWallMark3DChildCenterP, ref wallTopSegment, out intersectP_top);
		Vector3 intersectP_bottom = Vector3.zero;
		Distance.Point3Segment3(ref gaiaWallMark3DChildCenterP, ref wallBottomSegment, out intersectP_bottom);
		Vector3 intersectP_left = Vector3.zero;
		Distance.Point3Segment3(ref gaiaWallMark3DChildCenterP, ref wallStartBottom_TopSegment, out intersectP_left);
		Vector3 intersectP_right = Vector3.zero;
		Distance.Point3Segment3(ref gaiaWallMark3DChildCenterP, ref wallEndBottom_TopSegment, out intersectP_right);

		//边界盒
		float thickness = curWallMark.Specification.Height / ShareMethods.exceptNum;
		float length = ((Specification2)(curWallMark.Specification)).Length / ShareMethods.exceptNum;
		
		Vector3 gaiaWallMark3DChildCenterP_localPosition = new Vector3((gObj).transform.localPosition.x, (gObj).transform.localPosition.y, (gObj).transform.localPosition.z);
		// drawWallMarkTempGObj serves as a scratch transform. It copies the mark's rotation and is
		// reset to the mark's position before each Translate. Each Translate moves it along the
		// mark's local axes, so the four edge centres follow the mark's rotation.
		drawWallMarkTempGObj.transform.localRotation = gObj.transform.localRotation;
		this.drawWallMarkTempGObj.transform.localPosition = gaiaWallMark3DChildCenterP_localPosition;

		drawWallMarkTempGObj.transform.Translate(Vector3.up * thickness / 2);
		Vector3 boundTopCenter = drawWallMarkTempGObj.transform.localPosition;

		this.drawWallMarkTempGObj.transform.localPosition = gaiaWallMark3DChildCenterP_localPosition;
		drawWallMarkTempGObj.transform.Translate(Vector3.down * thickness / 2);
		Vector3 boundBottomCenter = drawWallMarkTempGObj.transform.localPosition;

		this.drawWallMarkTempGObj.transform.localPosition = gaiaWallMark3DChildCenterP_localPosition;
		drawWallMarkTempGObj.transform.Translate(Vector3.right * length / 2);
		// The side centres take their y from the collider centre rather than from the translated
		// point, so the horizontal lines sit at the collider's centre height.
		Vector3 boundRightCenter = new Vector3(drawWallMarkTempGObj.transform.localPosition.x, gaiaWallMark3DChildCenterP.y, drawWallMarkTempGObj.transform.localPosition.z);

		this.drawWallMarkTempGObj.transform.localPosition = gaiaWallMark3DChildCenterP_localPosition;
		drawWallMarkTempGObj.transform.Translate(Vector3.left * length / 2);
		Vector3 boundLeftCenter = new Vector3(drawWallMarkTempGObj.transform.localPosition.x, gaiaWallMark3DChildCenterP.y, drawWallMarkTempGObj.transform.localPosition.z);

		

		// Each of the four lines runs from one edge centre to its closest wall-edge point. A line
		// shorter than 0.01 scene units is hidden instead of drawn.
		float len_Left = Vector3.Distance(boundRightCenter, intersectP_left);
		if (len_Left < 0.01) {
			Marking3DLineLeft.SetActive(false);
		} else {
			Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boundRightCenter, intersectP_left);
			float len = Mathf.Abs(Vector3.Distance(boundRightCenter, intersectP_left));
			Marking3DLineLeft.SetActive(true);
			Marking3DLineLeft.transform.localPosition = centerPoint;
			// The line is centred at the midpoint and stretched along x by its length in engine
			// units divided by default3DMarkLineSize. A line exactly default3DMarkLineSize engine
			// units long therefore gets scale 1. Its rotation follows the wall mark.
			Marking3DLineLeft.transform.localScale = new Vector3(len * ShareMethods.exceptNum / (default3DMarkLineSize), 0.2f, 0.2f);
			Marking3DLineLeft.transform.localRotation = gObj.transform.localRotation;  //left角度要跟随WallMark旋转角度
			GameObject mark3DLine = ShareMethods.GetSubGameObjectBySubName(Marking3DLineLeft, "Marking3DLine");
			mark3DLine.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.3f);//方块高度一定要接近0，且要接近平面
			LineJoint lineJoint = new LineJoint(boundRightCenter, intersectP_left, true);
			// Each drawn line is also added to wallSizeLines as a LineJoint, so the shared size
			// display includes it.
			DrawWallSizeInfo.wallSizeLines.Add(lineJoint);
		}

		float len_Right = Vector3.Distance(boundLeftCenter, intersectP_right);
		if (len_Right < 0.01) {
			Marking3DLineRight.SetActive(false);
		} else {
			Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boundLeftCenter, intersectP_right);
			float len = Mathf.Abs(Vector3.Distance(boundLeftCenter, intersectP_right));
			Marking3DLineRight.SetActive(true);
			Marking3DLineRight.transform.localPosition = centerPoint;
			Marking3DLineRight.transform.localScale = new Vector3(len * ShareMethods.exceptNum / (default3DMarkLineSize), 0.2f, 0.2f);
			Marking3DLineRight.transform.localRotation = gObj.transform.localRotation;  //right角度要跟随WallMark旋转角度
			GameObject mark3DLine = ShareMethods.GetSubGameObjectBySubName(Marking3DLineRight, "Marking3DLine");
			mark3DLine.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.3f);//方块高度一定要接近0，且要接近平面
			LineJoint lineJoint = new LineJoint(boundLeftCenter, intersectP_right, true);
			DrawWallSizeInfo.wallSizeLines.Add(lineJoint);
		}

		float len_Bottom = Vector3.Distance(boundTopCenter, intersectP_top);
		if (len_Bottom < 0.01) {
			Marking3DLineUp.SetActive(false);
		} else {
			Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boundTopCenter, intersectP_top);
			float len = Mathf.Abs(Vector3.Distance(boundTopCenter, intersectP_top));
			Marking3DLineUp.SetActive(true);
			Marking3DLineUp.transform.localPosition = centerPoint;
			// Vertical lines stretch along y instead of x, and their colliders use the matching
			// vertical shape.
			Marking3DLineUp.transform.localScale = new Vector3(0.2f, len * ShareMethods.exceptNum / (default3DMarkLineSize), 0.2f);
			Marking3DLineUp.transform.localRotation = gObj.transform.localRotation;  //Up角度要跟随WallMark旋转角度
			GameObject mark3DLine = ShareMethods.GetSubGameObjectBySubName(Marking3DLineUp, "Marking3DLine");
			mark3DLine.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);//方块高度一定要接近0，且要接近平面
			LineJoint lineJoint = new LineJoint(boundTopCenter, intersectP_top, true);
			DrawWallSizeInfo.wallSizeLines.Add(lineJoint);
		}

		float len_Up = Vector3.Distance(boundBottomCenter, intersectP_bottom);
		if (len_Up < 0.01) {
			Marking3DLineDown.SetActive(false);
		} else {
			Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(boundBottomCenter, intersectP_bottom);
			float len = Mathf.Abs(Vector3.Distance(boundBottomCenter, intersectP_bottom));
			Marking3DLineDown.SetActive(true);
			Marking3DLineDown.transform.localPosition = centerPoint;
			Marking3DLineDown.transform.localScale = new Vector3(0.2f, len * ShareMethods.exceptNum / (default3DMarkLineSize), 0.2f);
			Marking3DLineDown.transform.localRotation = gObj.transform.localRotation;  //Up角度要跟随WallMark旋转角度
			GameObject mark3DLine = ShareMethods.GetSubGameObjectBySubName(Marking3DLineDown, "Marking3DLine");
			mark3DLine.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);//方块高度一定要接近0，且要接近平面
			LineJoint lineJoint = new LineJoint(boundBottomCenter, intersectP_bottom, true);
			DrawWallSizeInfo.wallSizeLines.Add(lineJoint);
		}
	}

	/// <summary>
	/// 3d调整FloorMark后，需要重新计算关联Room的辅助线
	/// </summary>
	/// <param name="gObj"></param>
	public void disolayCur3DFloorMarkRelatedFloor(GameObject gObj)
	{
		// Copies the 3D floor mark's position to its 2D copy, found under accurateDraw2DParent by
		// the mark's GUID. x and z are scaled back to engine units, so the box points come from
		// the plan object at its new position.
		Vector3 gObjPosition = gObj.transform.localPosition;
		GameObject drawingEngineeFloorMark = ShareMethods.GetSubGameObjectBySubName(gObj, "FloorMakr_3DPrefab");
		GameObject gObjAccurateDraw2DFloorMark = null;
		string guid = (drawingEngineeFloorMark.GetComponent<FloorMarkData>().myRoomFloorMark).GUID;
		gObjAccurateDraw2DFloorMark = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, guid);
		gObjAccurateDraw2DFloorMark.transform.localPosition = new Vector3(gObjPosition.x * ShareMethods.exceptNum, gObjPosition.z * ShareMethods.exceptNum, 0);
		
		GaiaRoom curRoom = curfloorMark.Room;
		List<BoxPoint> boxPoint = getCurMoveFloorMarkBoxPoints(gObjAccurateDraw2DFloorMark);
		ActionResults.GetRelatedWallsResult iniRet = drawingEnginee.GetRoomFloowMarkRelatedWalls(curRoom, curfloorMark, boxPoint);

		// A failed query returns before any 3D line is hidden, so the earlier lines stay visible.
		if (!iniRet.IsSuccess)	{

			return;
		}
		
		//隐藏所有辅助线
		my3DfloorMarkWallDisplay();
		DrawWallSizeInfo.accurateShowObjectBounds = true;
		//设置辅助线
		for (int i = 0; i < iniRet.Results.Count; i++)
		{
			// Results map in order to the up, down, left and right lines. Results past the fourth
			// are skipped.
			BoxPointToLine value = iniRet.Results[i];
			GameObject curGameObj = null;
			switch (i)
			{
				case 0:
					curGameObj = Marking3DLineUp;
					break;
				case 1:
					curGameObj = Marking3DLineDown;
					break;
				case 2:
					curGameObj = Marking3DLineLeft;
					break;
				case 3:
					curGameObj = Marking3DLineRight;
					break;
			}

			if (curGameObj != null)
			{
				// This first placement is replaced when the line is drawn. The box and wall points
				// are flattened to y 0 and converted to scene units.
				curGameObj.transform.localPosition = new Vector3(value.BoxPoint.x, value.BoxPoint.z, gObj.transform.localPosition.z);
				Vector3 pointBox = new Vector3(value.BoxPoint.x, 0, value.BoxPoint.z) / ShareMethods.exceptNum;
				Vector3 pointLine = new Vector3(value.LinePoint.x, 0, value.LinePoint.z) / ShareMethods.exceptNum;
				float lenth = UnityEngine.Vector3.Distance(pointBox, pointLine);
				// Lines shorter than 0.01 scene units are hidden. The rest are centred, stretched
				// by length over default3DMarkLineSize, turned by the angle plus 180 degrees about
				// y, and added to wallSizeLines.
				if (lenth < 0.01) {
					curGameObj.SetActive(false);
				} else {
					Vector3 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(pointBox, pointLine);
					float len = Mathf.Abs(Vector3.Distance(pointBox, pointLine));
					curGameObj.SetActive(true);
					curGameObj.transform.localPosition = centerPoint;
					curGameObj.transform.localScale = new Vector3(len * ShareMethods.exceptNum / (default3DMarkLineSize), 0.2f, 0.5f);
					float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(pointBox, pointLine);
					curGameObj.transform.localRotation = Quaternion.Euler(new Vector3(-90, angle + 180, 0));
					GameObject mark3DLine = ShareMethods.GetSubGameObjectBySubName(curGameObj, "Marking3DLine");
					mark3DLine.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.5f);//方块高度一定要接近0，且要接近平面
					LineJoint lineJoint = new LineJoint(pointBox, pointLine, true);
					DrawWallSizeInfo.wallSizeLines.Add(lineJoint);
				}
			}
		}
	}
}
