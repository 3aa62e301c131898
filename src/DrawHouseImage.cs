/*
 * Turns taps and rectangle drags into points and walls of a 2D floor plan, redraws wall meshes
 * with their length labels, and works out which closed wall loops form rooms. New geometry goes
 * both into ShareMethods.currentProgramData (point, wall and room lists) and into the Athena
 * layout held by DrawHouseV2SenseController. It is then passed to ReloadAllWall, which rebuilds
 * only walls whose outline changed and, when asked, calls CycleAllLine to rebuild rooms, floors
 * and which room owns each product. Drawing state is shared with the DrawRoomScript singleton: its
 * _lastPoint, gaOrigenPoint, closePoints and mode flags are read and written here, and the
 * Athena-side last point is kept in step through DORBERIX.DrawRoom. The rectangle tool expects
 * CreateRectRoom first, UpDateRectRoom on each drag and EndRectRoom once at the end, because all
 * three share the drawRoomFourWallList and isNewPoint fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class DrawHouseImage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other code reaches the instance that woke last; CycleAllLine also reads
	/// ClosePaths through it.
	/// </summary>
	public static DrawHouseImage current = null;
	
	/// <summary>
	/// Emptied at the start of CycleAllLine. At the end of that method it is replaced by a copy of
	/// the new rooms, which is then cleared, so it holds no rooms once CycleAllLine returns.
	/// </summary>
	[HideInInspector]
	public List<RoomDto> setRoomTypeList;
	
	/// <summary>
	/// JSON snapshot of the Athena layout, taken on the first tap of a drawing chain, when no last
	/// point exists. The next tap uses it for its undo entry and then clears it, so undoing that
	/// step returns the plan to its state before the chain started.
	/// </summary>
	private string lastPointIsNummAthenaJson = null;
	private float fFangDa = 1.5f;
	
	/// <summary>
	/// GUID of the room selected after a rectangle room is finished. EndRectRoom resets it to empty
	/// before building and then sets it to the first live new room.
	/// </summary>
	[HideInInspector]
	public string _lastRoomGuid = string.Empty;
	
    /// <summary>
    /// Cache keyed by wall GUID that holds the end-point GUIDs and outline vertices each wall mesh
    /// was last built from. ReloadAllWall compares against it to skip rebuilding unchanged walls,
    /// overwrites the entry after each comparison and drops it when a wall is deleted.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, OldWallPointDto> oldWalls = new Dictionary<string, OldWallPointDto>();

	
	/// <summary>
	/// Closing-path suggestions currently on screen. RefreshSuggestionClosingPath clears their
	/// markers before replacing the list, and CycleAllLine clears them once a new room has formed.
	/// </summary>
	public List<ClosePathDto> ClosePaths;
	
	/// <summary>
	/// Nothing in this class reassigns this private field, so GetWallLength takes its centre-line
	/// branch and measures a wall as the distance between its two end points.
	/// </summary>
	private DrawRoomScript.WallMarkingLine wallMarkingLineType = DrawRoomScript.WallMarkingLine.CenterWall;
	
	/// <summary>
	/// Number of live rooms found by the previous CycleAllLine run. A larger count on the next run
	/// while drawing is what ends draw mode and selects the new room.
	/// </summary>
	private int oldRoomCount;
	
	void Awake()
	{
		current = this;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Filled by addAthenaPoints in CreateRectRoom and read in EndRectRoom; it tells both methods
	/// whether the rectangle's first corner is a new point or an existing point it snapped to.
	/// ClickedCreatePoint declares a local of the same name, so that method never touches this
	/// field.
	/// </summary>
	private bool isNewPoint = false;
	
	//快捷矩形添加四个点围墙房间
	private List<RoomWallDto> drawRoomFourWallList = new List<RoomWallDto>();
	
	/// <summary>
	/// Handles a tap while drawing walls. The tap becomes a point in houseAnchor space, is snapped,
	/// and is either added as a new Athena point or matched to an existing one. A new point gets a
	/// wall from the previous point via CreateWall. An existing point gets a wall only when no wall
	/// already joins it to the previous point; otherwise the tap just moves the selection
	/// highlight. Afterwards the last point moves on, an undo entry is pushed, closing suggestions
	/// are refreshed, walls and rooms are reloaded if a wall was made, and the new wall is
	/// selected.
	/// </summary>
	public void ClickedCreatePoint(TapGesture gesture)
	{
		bool isHaveLastPoint = true;
		// Captured before anything changes, so an undo entry built from it restores the plan as it
		// was before this tap.
		string nowJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
		
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint begin");
		
		List<RoomWallDto> createWalls = new List<RoomWallDto>();
		// The tap goes from screen to world through the 2D camera and then into houseAnchor local
		// space, where point and wall data are stored; z is dropped for the 2D point.
		Vector3 fingerPos = GlobalObject.camera2D.ScreenToWorldPoint(gesture.Position);
		Vector3 localFingerPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(fingerPos);
		
		Vector2 newPoint = new Vector2(localFingerPos.x, localFingerPos.y);
		Vector2 newPointTemp = newPoint;
		int oldPointCount = ShareMethods.currentProgramData.WallList.Count;
		// newPointTemp receives the snapped position, and the code below uses it; newPoint keeps
		// the raw tap.
		DORBERIX.DrawRoom.ConfirmPointPosition(newPoint, out newPointTemp);
		
		// z −15 is also the depth CreatePointGObj gives point objects in any case.
		Vector3 newPoint3D = new Vector3(newPointTemp.x, newPointTemp.y, -15);
		
		bool isNewPoint = true;
		// The out flag reports whether addAthenaPoints made a new point. When it is false, newP is
		// an existing point the tap landed on, and the else branch below handles it.
		AthenaPoint newP = DORBERIX.FromPointToDo.addAthenaPoints(newPointTemp.x, newPointTemp.y, out isNewPoint);
		
		// 第一次点击
		if (DORBERIX.DrawRoom.lastPoint == null)
		{
			// First tap of a chain: only the snapshot is kept and isHaveLastPoint becomes false,
			// so no undo entry is pushed for this tap.
			lastPointIsNummAthenaJson = nowJsonStr;
			isHaveLastPoint = false;
		}
		
		bool isCreateWall = false;
		
		List<AthenaWall> walls;
		if (isNewPoint)
		{
			// The walls returned here drive the selection step at the end of the method.
			walls = DORBERIX.DrawRoom.CreateWall(newP);
			DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
			isCreateWall = true;
		}
		else
		{
			// On this path the list stays empty even when CreateWall is called below, because that
			// call's result is not kept. The final selection block then takes its else branch.
			walls = new List<AthenaWall>();
			// No wall is tried when there is no previous point or when the tap landed on the
			// previous point itself.
			if (DORBERIX.DrawRoom.lastPoint != null && DORBERIX.DrawRoom.lastPoint.GUID != newP.GUID)
			{
				// If a wall already joins the two points, the tap only continues the chain from
				// this point and adds no geometry.
				AthenaWall w = AthenaWall.GetWallByPoints(DORBERIX.DrawRoom.lastPoint.GUID, newP.GUID);
				if (w == null)
				{
					DORBERIX.DrawRoom.CreateWall(newP);
					DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
					isCreateWall = true;
				}
			}
			
			// The selection highlight moves from the previously selected point object to the
			// tapped one. If GetPointGObj returns null, nothing is highlighted.
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
			{
				setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(newP);
				if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
				{
					setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
				}
			}
			else
			{
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(newP);
				if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
				{
					setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
				}
			}
		}
		
		// The previous last point's GUID is read before RecordLastPoint overwrites it, so the undo
		// entry can restore which point the chain continued from.
		string lastPointGUID = null;
		if (DORBERIX.DrawRoom.lastPoint != null)
		{
			lastPointGUID = DORBERIX.DrawRoom.lastPoint.GUID;
		}
		DORBERIX.DrawRoom.RecordLastPoint(newP);
		
		// Worked order: tap A (first) stores snapshot S0 and pushes nothing. Tap B pushes S0 with
		// A's GUID and clears the snapshot. Tap C pushes the state captured before C (the plan
		// with wall A–B) with B's GUID.
		if (isHaveLastPoint)
		{
			if (lastPointIsNummAthenaJson != null)
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint,
					null, null, lastPointIsNummAthenaJson, lastPointGUID);
				lastPointIsNummAthenaJson = null;
			}
			else
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint,
					null, null, nowJsonStr, lastPointGUID);
			}
		}
		
		// isAddClosePoints asks for the candidate list to be rebuilt once, and addClosePoints
		// clears the flag. Otherwise only the suggestions for the new point are recomputed from
		// the existing candidates.
		if (DrawRoomScript.drawRoomScript.isAddClosePoints)
		{
			addClosePoints(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(newP));
		}
		else
		{
			RefreshSuggestionClosingPath(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(newP));
		}
		
		// A new wall may close a loop, so every wall is reloaded with room detection on. The point
		// object is created first if the lookup finds none.
		if (isCreateWall)
		{
			GameObject go = ShareMethods.GetPointGObj(newP);
			if (go == null)
			{
				CreatePointGObj(newP, newPoint3D, true);
			}
			ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
		}
		
		// With exactly one new wall, that wall is selected once the frame ends. With several, the
		// new point becomes the selected point, and a wall is selected only if the point has just
		// one wall in the data.
		if (walls != null && walls.Count >= 1 && DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			if (walls.Count == 1)
			{
				StartCoroutine(selectCreateWall(walls[0].GUID));
			}
			else
			{
				if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
				{
					setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
				}
				DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(newP);
				
				if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
				{
					setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
				}
				
				List<RoomWallDto> allWalls = ShareMethods.GetPointAllRelationWalls(ShareMethods.GetPointDataByGUID(newP.GUID));
				if (allWalls.Count == 1)
				{
					StartCoroutine(selectCreateWall(allWalls[0].gUID));
				}
			}
		}
		else if (DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			WallSizeController.Instance.UnSelect = false;
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint end");
	}
	
	/// <summary>
	/// Switches a point object between its selected and normal look by changing sprite name, widget
	/// size and collider size. In facsimile mode a selected point uses sprite "red", and an
	/// unselected one also uses "red" unless CheckPointRelationWallIsGreaterOne passes for it. The
	/// point data is looked up by the object's name, which CreatePointGObj sets to the point GUID.
	/// </summary>
	public void setPointSelectedStatus(GameObject pointGObj, bool isSelected)
	{
		if (pointGObj != null)
		{
			UISprite s = pointGObj.GetComponent<UISprite>();
			if (s != null)
			{
				if (isSelected)
				{
					if (DrawRoomScript.drawRoomScript.facsimileState)
					{
						s.spriteName = "red";
					}
					else
					{
						s.spriteName = "select";
					}
					
					s.GetComponent<UIWidget>().width = PlatformDefaultValue.pointSelectedSize;
					s.GetComponent<UIWidget>().height = PlatformDefaultValue.pointSelectedSize;
					
					BoxCollider box = pointGObj.transform.GetComponent<BoxCollider>();
					box.size = new Vector3(PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, 15);
				}
				else
				{
					if (DrawRoomScript.drawRoomScript.facsimileState)
					{
						if (ShareMethods.CheckPointRelationWallIsGreaterOne(ShareMethods.GetPointDataByGUID(pointGObj.name)))
						{
							s.spriteName = "Oval";
						}
						else
						{
							s.spriteName = "red";
						}
					}
					else
					{
						s.spriteName = "Oval";
					}
					
					s.width = PlatformDefaultValue.pointSize;
					s.height = PlatformDefaultValue.pointSize;
					
					BoxCollider box = pointGObj.transform.GetComponent<BoxCollider>();
					box.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
				}
			}
		}
	}
	
	/// <summary>
	/// Public entry point so other components can start the wall-selection coroutine on this
	/// behaviour.
	/// </summary>
	public void setWallSizeSelectCreateWall(string wallGUID)
	{
		StartCoroutine(selectCreateWall(wallGUID));
	}
	
	/// <summary>
	/// Waits until the end of the frame, so a wall object and its Sprite_B label built earlier in
	/// the frame are in place before the wall is highlighted and the label is handed to
	/// WallSizeController. After a further 0.2 seconds it checks whether the wall runs under the
	/// number-input panel, passing the end point as the point to keep in view.
	/// </summary>
	private IEnumerator selectCreateWall(string wallGuid)
	{
		yield return new WaitForEndOfFrame();
		RoomWallDto _clickWallDto = ShareMethods.GetWallDataByGUID(wallGuid);
		if (_clickWallDto != null)
		{
			GameObject _wGObj = ShareMethods.GetWallGObj(_clickWallDto);
			WallCenterLineDrawScript.current.setWallChooseStatus(_wGObj, true);
			
			GameObject scriptBGObj = ShareMethods.GetSubGameObjectBySubName(_wGObj, "Sprite_B");
			if (scriptBGObj != null)
			{
				GameObject labelGObj = ShareMethods.GetSubGameObjectBySubName(scriptBGObj, "Label");
				UILabel lLabel = labelGObj.GetComponent<UILabel>();
				WallSizeController.Instance.InitLabelCompent(lLabel, true);
			}
			yield return new WaitForSeconds(0.2f);
			checkPointIntersectionInputNum(ShareMethods.GetPointDataByGUID(_clickWallDto.EndPointGUID),
				ShareMethods.GetPointDataByGUID(_clickWallDto.BeginPointGUID));
		}
	}
	
	/// <summary>
	/// Clears the markers of the old suggestions, then computes and draws new ones for pointDto.
	/// With a null point only the clearing happens, and ClosePaths keeps referring to the old list.
	/// </summary>
	public void RefreshSuggestionClosingPath(RoomPointDto pointDto)
	{
		if (ClosePaths != null)
		{
			CustomDrawCreateObj.instance.clearSuggestionClosingPoints(ClosePaths);
		}
		
		if (pointDto != null)
		{
			ClosePaths = checkCurPointCanClosed(pointDto);
			if (ClosePaths != null)
			{
				CustomDrawCreateObj.instance.createSuggestionClisingPoints(ClosePaths);
			}
		}
	}
	
	/// <summary>
	/// Adds a drawn point whose position is forced onto a horizontal or vertical line from
	/// DrawRoomScript's last point, joins the two with a wall, redraws and records undo. Without a
	/// last point the point is placed as given and starts a new chain. The method returns without
	/// adding anything when another point lies on the straightened segment.
	/// </summary>
	public void AddPointByVector3(Vector3 _newP, bool isLocalPosition)
	{
		RoomPointDto _dP = new RoomPointDto();
		_dP.gUID = System.Guid.NewGuid().ToString();
		_dP.x = _newP.x;
		_dP.y = _newP.y;
		
		_dP.DeleteStatus = 0;
		
		if (DrawRoomScript.drawRoomScript._lastPoint != null)
		{
			if (!isLocalPosition)
			{
				// The position is converted into GlobalObject.points space, and the flag is set so
				// the later CreatePointGObj call treats it as local.
				_newP = GlobalObject.points.transform.InverseTransformPoint(_newP);
				isLocalPosition = true;
			}
			
			// Angle of the line from the last point to the tap, in degrees; the Sin and Cos calls
			// below scale it by the degrees-to-radians factor.
			float _ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,
				(float)DrawRoomScript.drawRoomScript._lastPoint.y),
				new Vector2(_newP.x, _newP.y));
				
			float _len = Vector2.Distance(new Vector2(_newP.x,_newP.y), new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x,
				(float)DrawRoomScript.drawRoomScript._lastPoint.y));
			
			float _x = 0;
			float _y = 0;
			
			// Angles strictly inside 45–135 or 225–315 make a vertical wall: x is copied from the
			// last point and y moves by the full distance times sin. Other angles, including
			// exactly 45, 135, 225 and 315, make a horizontal wall: y is copied and x moves by the
			// distance times cos. Example: distance 100 at 60° keeps x and shifts y by 100·sin 60°
			// ≈ 86.6; at 30° it keeps y and shifts x by 100·cos 30° ≈ 86.6.
			if (_ang < 315 && _ang > 225 || _ang > 45 && _ang < 135)
			{
				//x不便
				_y = (float)DrawRoomScript.drawRoomScript._lastPoint.y - _len * Mathf.Sin(0.017453292f * _ang);
					
				_x = (float)DrawRoomScript.drawRoomScript._lastPoint.x;
			}
			else
			{
				//y不便
				_x = (float)DrawRoomScript.drawRoomScript._lastPoint.x - _len * Mathf.Cos(0.017453292f * _ang);
					
				_y = (float)DrawRoomScript.drawRoomScript._lastPoint.y;
			}
			_dP.x = _x;
			_dP.y = _y;
			
			_newP = new Vector3(_x, _y, -15);
			
			// Rejects the point when any other live point lies on the segment from the last point
			// to the snapped point, using |d(last,new) − d(p,new) − d(last,p)| < 5. Example: last
			// (0,0), new (0,100), p (0,40) gives 100 − 60 − 40 = 0, so the method returns. With p
			// (30,50), both distances are about 58.3, giving |−16.6| ≥ 5, so p does not block.
			foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
			{
				if (p.DeleteStatus == 1)
				{
					continue;
				}
				
				if (p.gUID == DrawRoomScript.drawRoomScript._lastPoint.gUID)
				{
					continue;
				}
				
				Vector2 pointPos = new Vector2((float)p.x, (float)p.y);
				Vector2 lastPointPos = new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y);
				
				if (Mathf.Abs(Vector2.Distance(lastPointPos, new Vector2(_x , _y)) - Vector2.Distance(pointPos, new Vector2(_x, _y))
					- Vector2.Distance(lastPointPos, pointPos)) < 5)
				{
					return;
				}
			}
		}

		// The point is stored in both models and becomes the Athena-side last point. This keeps
		// DORBERIX.DrawRoom in step with DrawRoomScript._lastPoint, which is updated at the end of
		// the method.
		ShareMethods.currentProgramData.PointList.Add(_dP);
		
		AthenaPoint newP = new AthenaPoint(_dP);
		DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(newP);
		DORBERIX.DrawRoom.RecordLastPoint(newP);
		
		//创建结点
		CreatePointGObj(_dP, _newP, isLocalPosition);
		
		if (DrawRoomScript.drawRoomScript._lastPoint != null)
		{
			// The new wall runs from the last point to the new one with the default line width and
			// is added to both the program data and the Athena walls.
			RoomWallDto _newWall = new RoomWallDto();
			_newWall.gUID = System.Guid.NewGuid().ToString();
			
			_newWall.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
			_newWall.EndPointGUID = _dP.gUID;
			
			_newWall.DeleteStatus = 0;
			
			_newWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add(_newWall);
			AthenaWall aw = new AthenaWall(_newWall);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(aw);
			
			// Outside facsimile start mode, the wall's thickness, label length and angle are
			// reported through GetWallLengthThinknessAngle. This call runs before ReloadAllWall
			// below builds or updates the wall object.
			if (DrawRoomScript.drawRoomScript.facsimileStart)
			{
			}
			else
			{
				GetWallLengthThinknessAngle(_dP);
			}
			
			List<RoomWallDto> relationWalls = new List<RoomWallDto>();
			List<RoomWallDto> beginP_walls = null;
			List<RoomWallDto> endP_walls = null;
			// The walls found at the last point are reloaded. isCycleAllLine is true, so room
			// detection still runs over the whole wall list.
			ShareMethods.GetWallsByPoint(DrawRoomScript.drawRoomScript._lastPoint, out beginP_walls, out endP_walls);
			relationWalls.AddRange(beginP_walls);
			relationWalls.AddRange(endP_walls);
			ReloadAllWall(true, true, relationWalls);
			// This undo entry stores the previous last point, the new wall and the new point; the
			// first point of a chain stores only the point.
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint, DrawRoomScript.drawRoomScript._lastPoint,
				_newWall, null, null, null, null, null, null, null, null, null, null, _dP, null, null, null, null, null, null, null, null, null);
		}
		else
		{
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint, null, null, null, null, null, null, null, null, null, null, null, null, _dP, null, null, null, null, null, null, null, null, null);
		}
		
		// Updated after the undo entry so that the entry still refers to the previous last point.
		DrawRoomScript.drawRoomScript._lastPoint = _dP;
		
		if (DrawRoomScript.drawRoomScript.isAddClosePoints)
		{
			addClosePoints(_dP);
		}
		else
		{
			RefreshSuggestionClosingPath(_dP);
		}
	}
	
	/// <summary>
	/// When the number-input panel is visible, the corners of its collider bounds are passed
	/// through ScreenToWorldPoint into houseAnchor space and tested as a rectangle against the wall
	/// segment. If the segment passes through the rectangle and _point lies right of _otherPoint,
	/// the plan is panned left so _point ends 80 local units left of where the panel's left edge
	/// was. Example: _point.x 500, left edge 420, anchor scale 2 moves the anchor x by −(500 − 420
	/// + 80)·2 = −320.
	/// </summary>
	public void checkPointIntersectionInputNum(RoomPointDto _point, RoomPointDto _otherPoint)
	{
		if (InputNumberPanel.Instance.gameObject.activeSelf)
		{
			BoxCollider box = InputNumberPanel.Instance.gameObject.GetComponent<BoxCollider>();
			Vector3 minVec = box.bounds.min;
			Vector3 maxVec = box.bounds.max;
			Vector3 mMin = GlobalObject.houseAnchor.transform.InverseTransformPoint(GlobalObject.camera2D.ScreenToWorldPoint(minVec));
			Vector3 mMax = GlobalObject.houseAnchor.transform.InverseTransformPoint(GlobalObject.camera2D.ScreenToWorldPoint(maxVec));
			
			Vector2 _pv2 = _point.MyV2();
			
			List<Vector2> inPointAry = new List<Vector2>();
			inPointAry.Add(new Vector2(mMin.x, mMin.y));
			inPointAry.Add(new Vector2(mMax.x, mMin.y));
			inPointAry.Add(new Vector2(mMax.x , mMax.y));
			inPointAry.Add(new Vector2(mMin.x, mMax.y));
			
			Dest.Math.Segment2 seg = new Dest.Math.Segment2(_point.MyV2(), _otherPoint.MyV2());
					
			// Corners are written in the order min, (max.x, min.y), max, (min.x, max.y), so
			// consecutive corners form the rectangle's edges. UpdateEdges runs after the writes so
			// the edges match the corners.
			Dest.Math.Polygon2 testPolygon = new Dest.Math.Polygon2(4);
			for (int j = 0; j < inPointAry.Count; j++)
			{
				testPolygon[j] = inPointAry[j];
			}

			testPolygon.UpdateEdges();
			
			Dest.Math.Segment2ConvexPolygon2Intr testInter;
			
			bool isHave = Dest.Math.Intersection.FindSegment2ConvexPolygon2(ref seg, testPolygon, out testInter);
			if (isHave)
			{
				if(testInter.IntersectionType == Dest.Math.IntersectionTypes.Segment)
				{
					if (_pv2.x > _otherPoint.x)
					{
						Vector3 gllp = GlobalObject.houseAnchor.transform.localPosition;
						
						float offX = gllp.x - (_pv2.x - mMin.x + 80) * GlobalObject.houseAnchor.transform.localScale.x;
						GlobalObject.houseAnchor.transform.localPosition = new Vector3(offX, gllp.y, gllp.z);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the candidate end points for closing suggestions in DrawRoomScript.closePoints. The
	/// candidates are the new point, the far end of each of its walls, and every other point with
	/// exactly one wall (a loose end) whose wall's far end has at least one wall. Clearing
	/// isAddClosePoints first makes this a one-shot rebuild. The list is only added to here, never
	/// cleared.
	/// </summary>
	public void addClosePoints(RoomPointDto _newPoint)
	{
		DrawRoomScript.drawRoomScript.isAddClosePoints = false;
		
		List<RoomWallDto> beginP_walls = null;
		List<RoomWallDto> endP_walls = null;
		
		RoomPointDto bPoint = null;
		RoomPointDto ePoint = null;
		
		DrawRoomScript.drawRoomScript.closePoints.Add(_newPoint);
		
		ShareMethods.GetWallsByPoint(_newPoint, out beginP_walls, out endP_walls);
		
		// With two or more walls, the other end of each is added. With exactly one wall, both of
		// its ends are added, which includes the new point again. With no walls, nothing is added
		// beyond the new point.
		if (2 <= beginP_walls.Count + endP_walls.Count)
		{
			foreach (RoomWallDto w in beginP_walls)
			{
				bPoint = ShareMethods.GetPointDataByGUID(w.BeginPointGUID);
				ePoint = ShareMethods.GetPointDataByGUID(w.EndPointGUID);
				
				if (_newPoint.gUID == bPoint.gUID)
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(ePoint);
				}
				else
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(bPoint);
				}
			}
			
			foreach (RoomWallDto w in endP_walls)
			{
				bPoint = ShareMethods.GetPointDataByGUID(w.BeginPointGUID);
				ePoint = ShareMethods.GetPointDataByGUID(w.EndPointGUID);
				
				if (_newPoint.gUID == bPoint.gUID)
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(ePoint);
				}
				else
				{
					DrawRoomScript.drawRoomScript.closePoints.Add(bPoint);
				}
			}
		}
		else if (beginP_walls.Count + endP_walls.Count == 1)
		{
			RoomWallDto tw = null;
			
			if (beginP_walls.Count != 0)
			{
				tw = beginP_walls[0];
			}
			else
			{
				tw = endP_walls[0];
			}
			
			DrawRoomScript.drawRoomScript.closePoints.Add(ShareMethods.GetPointDataByGUID(tw.BeginPointGUID));
			DrawRoomScript.drawRoomScript.closePoints.Add(ShareMethods.GetPointDataByGUID(tw.EndPointGUID));
		}
		
		List<RoomPointDto> allPoints = ShareMethods.currentProgramData.PointList;
		foreach (RoomPointDto p in allPoints)
		{
			if (p == _newPoint)
			{
				continue;
			}
				
			beginP_walls = null;
			endP_walls = null;
			ShareMethods.GetWallsByPoint(p, out beginP_walls, out endP_walls);

			// Only loose ends qualify; p is compared by reference with the wall's begin point to
			// pick the wall's far end.
			if (beginP_walls.Count + endP_walls.Count == 1)
			{
				//添加不共线的
				if (beginP_walls.Count == 1)
				{
					foreach (RoomWallDto w in beginP_walls)
					{
						List<RoomWallDto> rbw = null;
						List<RoomWallDto> rew = null;
						
						bPoint = ShareMethods.GetPointDataByGUID(w.BeginPointGUID);
						ePoint = ShareMethods.GetPointDataByGUID(w.EndPointGUID);
						
						if (p != bPoint)
						{
							ShareMethods.GetWallsByPoint(bPoint, out rbw, out rew);
							if (1 <= rbw.Count + rew.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(p);
							}
						}
						else
						{
							ShareMethods.GetWallsByPoint(ePoint, out rbw, out rew);
							if (1 <= rbw.Count + rew.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(p);
							}
						}
					}
				}
				else
				{
					foreach (RoomWallDto w in endP_walls)
					{
						List<RoomWallDto> rbw = null;
						List<RoomWallDto> rew = null;
						
						bPoint = ShareMethods.GetPointDataByGUID(w.BeginPointGUID);
						ePoint = ShareMethods.GetPointDataByGUID(w.EndPointGUID);
						
						if (p != bPoint)
						{
							ShareMethods.GetWallsByPoint(bPoint, out rbw, out rew);
							if (1 <= rbw.Count + rew.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(p);
							}
						}
						else
						{
							ShareMethods.GetWallsByPoint(ePoint, out rbw, out rew);
							if (1 <= rbw.Count + rew.Count)
							{
								DrawRoomScript.drawRoomScript.closePoints.Add(p);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true when a proposed line would run into existing geometry. That happens when it
	/// crosses a live wall more than 0.1 from every end of both lines, when an end whose GUID is
	/// null (a suggested corner, not yet a point) lies on a wall, or when a live point other than
	/// the two named ends lies on the line. Example: line (0,0)–(100,0) meets wall (50,−50)–(50,50)
	/// at (50,0), away from all ends, so it is blocked. Against wall (100,−50)–(100,50) it meets at
	/// its own end (100,0), and that wall alone does not block it.
	/// </summary>
	private bool CheckNewLineIntersectionAllWall(Vector2 newLineBP, Vector2 newLineEP, string BPGUID, string EPGUID)
	{
		bool isInline = false;
		foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
		{
			if (w != null && w.DeleteStatus != 1)
			{
				RoomPointDto oldW_P1 = null;
				RoomPointDto oldW_P2 = null;
				ShareMethods.GetWallBeginAndEndPoint(w, out oldW_P1, out oldW_P2);
				// Walls whose end points are missing or deleted are ignored.
				if (oldW_P1 == null || oldW_P1.DeleteStatus == 1)
				{
					continue;
				}
				
				if (oldW_P2 == null || oldW_P2.DeleteStatus == 1)
				{
					continue;
				}
				
				Vector2 oldW_BeginV2 = new Vector2((float)oldW_P1.x, (float)oldW_P1.y);
				Vector2 oldW_EndV2 = new Vector2((float)oldW_P2.x, (float)oldW_P2.y);
				
				Vector2 segmentIntersection = Vector2.zero;
				int status = DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(oldW_BeginV2, oldW_EndV2, newLineBP,
					newLineEP, out segmentIntersection);
				
				// Status 1 from GetIntersections is the case treated as a crossing. A meeting
				// within 0.1 of any end counts as a joint, not a crossing.
				if (status == 1)
				{
					if (!(Vector2.Distance(segmentIntersection, oldW_BeginV2) < 0.1f || Vector2.Distance(segmentIntersection, oldW_EndV2) < 0.1f
						|| Vector2.Distance(segmentIntersection, newLineBP) < 0.1f || Vector2.Distance(segmentIntersection, newLineEP) < 0.1f))
					{
						isInline = true;
						break;
					}
				}

				//用两条新线端点去线两侧墙体求证
				if (!isInline)
				{
					// A null GUID marks an end that is not an existing point, so that end blocks
					// the line if it falls on a wall. An end that is a point may sit on a wall as
					// a joint.
					if (BPGUID == null)
					{
						if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(oldW_BeginV2, oldW_EndV2, newLineBP))
						{
							isInline = true;
							break;
						}
					}

					if (EPGUID == null)
					{
						if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(oldW_BeginV2, oldW_EndV2, newLineEP))
						{
							isInline = true;
							break;
						}
					}
				}
			}
		}
		
		//点在线上
		if (!isInline)
		{
			// The two named ends are skipped here, so a line may start or finish on those points
			// but may not pass over any other point.
			foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
			{
				if (p == null || p.DeleteStatus == 1)
				{
					continue;
				}
				
				if (p.gUID == BPGUID || p.gUID == EPGUID)
				{
					continue;
				}
				
				Vector2 pv2 = new Vector2((float)p.x, (float)p.y);
				if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(newLineBP, newLineEP, pv2))
				{
					isInline = true;
					break;
				}
			}
		}
		
		return isInline;
	}
	
	/// <summary>
	/// Builds closing suggestions from the new point to each candidate in closePoints. It skips
	/// deleted entries, the point itself and points it is already joined to. A candidate within 10
	/// units in x or y gets a direct line. Any other candidate gets up to two L-shaped paths
	/// through a corner, each kept only if CheckNewLineIntersectionAllWall finds both legs clear.
	/// </summary>
	private List<ClosePathDto> checkCurPointCanClosed(RoomPointDto _newPoint)
	{
		//公共层处理
		List<ClosePathDto> closePaths = new List<ClosePathDto>();
		
		List<string> pointIncidentPointGUIDs = _newPoint.GetAllRelationPointGUIDs();
		
		foreach (RoomPointDto p in DrawRoomScript.drawRoomScript.closePoints)
		{
			if (p == null || p.DeleteStatus == 1)
			{
				continue;
			}
			
			//除了自身
			if (p.gUID == _newPoint.gUID)
			{
				continue;
			}
			
			//除掉本来已关联点
			if (pointIncidentPointGUIDs.Contains(p.gUID))
			{
				continue;
			}
			
			//单线负责
			if (Mathf.Abs((float)p.x - (float)_newPoint.x) <= 10 || Mathf.Abs((float)p.y - (float)_newPoint.y) <= 10)
			{
				//除掉入点关联的点
				RoomPointDto beginP = null;
				// Example: new (0,0) and candidate (5,400) give |dx| = 5 ≤ 10, so a single line is
				// offered. It also needs a wall ending at the new point whose begin point is not
				// the candidate; when the lookup yields no begin point, no direct suggestion is
				// made.
				ShareMethods.GetWallBeginPointByEndPoint(_newPoint, out beginP);
				if (beginP != null && beginP.gUID != p.gUID)
				{
					Vector2 newLineBP = new Vector2((float)_newPoint.x, (float)_newPoint.y);
					Vector2 newLineEP = new Vector2((float)p.x, (float)p.y);
					
					bool isIL = CheckNewLineIntersectionAllWall(newLineBP, newLineEP, _newPoint.gUID, p.gUID);
					
					if (!isIL)
					{
						ClosePathDto twoDto= new ClosePathDto();
						twoDto.closePoint = p;
						twoDto.suggestionPoint = Vector2.zero;
						
						twoDto.haveSuggestion = false;
						
						twoDto.curPoint = _newPoint;
						twoDto.curNum = 1;
						
						closePaths.Add(twoDto);
					}
				}
			}
			else
			{
				// Example: new (0,0) and candidate (200,300) give corner (200,0), recorded with
				// curNum 1, and corner (0,300), recorded with curNum 2. Each leg passes null for
				// the corner's GUID, so the corner itself is tested against walls.
				Vector2 suggestionFirstP = new Vector2((float)p.x, (float)_newPoint.y);
				Vector2 suggestionSecondP = new Vector2((float)_newPoint.x, (float)p.y);
				
				Vector2 inputP = new Vector2((float)_newPoint.x, (float)_newPoint.y);;
				Vector2 inputOtherP = new Vector2((float)p.x, (float)p.y);
				
				bool isIL_F = CheckNewLineIntersectionAllWall(inputP, suggestionFirstP, _newPoint.gUID, null);
				bool isIL_F1 = CheckNewLineIntersectionAllWall(suggestionFirstP, inputOtherP, null, p.gUID);
				if (!isIL_F)
				{
					if (!isIL_F1)
					{
						ClosePathDto twoDto= new ClosePathDto();
						twoDto.closePoint = p;
						twoDto.suggestionPoint = suggestionFirstP;
						
						twoDto.haveSuggestion = true;
						
						twoDto.curPoint = _newPoint;
						twoDto.curNum = 1;
						
						closePaths.Add(twoDto);
					}
				}
				
				bool isIL_S = CheckNewLineIntersectionAllWall(inputP, suggestionSecondP, _newPoint.gUID, null);
				bool isIL_S1 = CheckNewLineIntersectionAllWall(suggestionSecondP, inputOtherP, null, p.gUID);
				if (!isIL_S)
				{
					if (!isIL_S1)
					{
						ClosePathDto twoDto= new ClosePathDto();
						twoDto.closePoint = p;
						twoDto.suggestionPoint = suggestionSecondP;
						
						twoDto.haveSuggestion = true;
						
						twoDto.curPoint = _newPoint;
						twoDto.curNum = 2;
						
						closePaths.Add(twoDto);
					}
				}
			}
		}
		
		return closePaths;
	}
	
	/// <summary>
	/// 创建中间有点的墙
	/// </summary>
	public RoomPointDto AddCenterPointByVector3(Vector3 _newP, int index, RoomPointDto _newlastPoint,
		RoomPointDto _newnextPoint, bool setLastPoint)
	{
		// Inserts a point into PointList right after position index and joins it with new walls to
		// up to three neighbours: from DrawRoomScript's last point, from _newlastPoint, and to
		// _newnextPoint. Each wall is made only when that point exists and is not deleted, and the
		// walls go into currentProgramData.WallList only. index + 1 must not exceed the list
		// count, or List.Insert throws.
		RoomPointDto _dP = new RoomPointDto();
		_dP.gUID = System.Guid.NewGuid().ToString();
		_dP.x = _newP.x;
		_dP.y = _newP.y;
		_dP.DeleteStatus = 0;
		
		ShareMethods.currentProgramData.PointList.Insert((index+1), _dP);
		
		// Passed as local, so _newP must already be in GlobalObject.points space.
		CreatePointGObj(_dP, _newP, true);
		
		List<RoomWallDto> relationWalls = new List<RoomWallDto>();
		
		if (DrawRoomScript.drawRoomScript._lastPoint != null && DrawRoomScript.drawRoomScript._lastPoint.DeleteStatus != 1)
		{
			RoomWallDto _newWall = new RoomWallDto();
			_newWall.gUID = System.Guid.NewGuid().ToString();
			
			_newWall.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
			_newWall.EndPointGUID = _dP.gUID;
			
			_newWall.DeleteStatus = 0;
			
			_newWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add(_newWall);
			
			relationWalls.Add(_newWall);
		}
		
		if (_newlastPoint != null && _newlastPoint.DeleteStatus != 1)
		{
			RoomWallDto _newWall = new RoomWallDto();
			_newWall.gUID = System.Guid.NewGuid().ToString();
			
			_newWall.BeginPointGUID = _newlastPoint.gUID;
			_newWall.EndPointGUID = _dP.gUID;
			
			_newWall.DeleteStatus = 0;
			
			_newWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add(_newWall);
			
			relationWalls.Add(_newWall);
		}
		
		if (_newnextPoint != null && _newnextPoint.DeleteStatus != 1)
		{
			RoomWallDto _newWall = new RoomWallDto();
			_newWall.gUID = System.Guid.NewGuid().ToString();
			
			_newWall.BeginPointGUID = _dP.gUID;
			_newWall.EndPointGUID = _newnextPoint.gUID;
			
			_newWall.DeleteStatus = 0;
			
			_newWall.thickness = ShareMethods.lineWidth;
			
			ShareMethods.currentProgramData.WallList.Add(_newWall);
			
			relationWalls.Add(_newWall);
		}
		
		// The new point becomes the last point only when setLastPoint is set and no chain is open.
		// Every other case closes the chain on both the DrawRoomScript and the Athena side.
		if (setLastPoint)
		{
			if (DrawRoomScript.drawRoomScript._lastPoint == null)
			{
				DrawRoomScript.drawRoomScript._lastPoint = _dP;
			}
			else
			{
				DrawRoomScript.drawRoomScript._lastPoint = null;
				DORBERIX.DrawRoom.ClearLastPoint();
			}
		}
		else
		{
			DrawRoomScript.drawRoomScript._lastPoint = null;
			DORBERIX.DrawRoom.ClearLastPoint();
		}
		
		if (DrawRoomScript.drawRoomScript.isAddClosePoints)
		{
			addClosePoints(_dP);
		}
		else
		{
			RefreshSuggestionClosingPath(_dP);
		}
		
		return _dP;
	}
	
	/// <summary>
	/// Moves each live point's object back to its data position at z −15, then shows or hides all
	/// plan points in one call.
	/// </summary>
	public void ReloadAllPointGObj(bool isHidden)
	{
		foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
		{
			if (p == null || p.DeleteStatus == 1)
			{
				continue;
			}
			
			GameObject gobj = ShareMethods.GetPointGObj(p);
			
			if (gobj != null)
			{
				gobj.transform.localPosition = new Vector3((float)p.x, (float)p.y, -15);
			}
		}
		
		ShareMethods.showOrHidden2DRoomPoint(!isHidden);
	}
	
	/// <summary>
	/// Finds the object named by the point GUID under GlobalObject.points, or instantiates the
	/// point prefab there. The name must stay the GUID, because setPointSelectedStatus and other
	/// lookups find point data through it. The position is applied as local or world, z is then
	/// forced to −15, size and collider are reset, and in draw mode the object becomes the selected
	/// point.
	/// </summary>
	public void CreatePointGObj(AthenaPoint pointObj, Vector3 v3, bool isLocalPosition)
	{
		GameObject pointGameObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.points, pointObj.GUID);
		if (pointGameObject == null)
		{
			pointGameObject = NGUITools.AddChild(GlobalObject.points, DrawRoomScript.drawRoomScript.pointPrefab);
		}
		pointGameObject.name = pointObj.GUID;
		pointGameObject.tag = "Point";
		
		if (isLocalPosition)
		{
			pointGameObject.transform.localPosition = new Vector3(v3.x, v3.y, 0);
		}
		else
		{
			pointGameObject.transform.position = new Vector3(v3.x, v3.y, 0);
		}
		
		pointGameObject.transform.localPosition = new Vector3(pointGameObject.transform.localPosition.x,
			pointGameObject.transform.localPosition.y, -15f);
		
		pointGameObject.GetComponent<UISprite>().GetComponent<UIWidget>().width = PlatformDefaultValue.pointSize;
		pointGameObject.GetComponent<UISprite>().GetComponent<UIWidget>().height = PlatformDefaultValue.pointSize;
		
		pointGameObject.transform.localScale = new Vector3(1, 1, 1);
		
		BoxCollider box = pointGameObject.transform.GetComponent<BoxCollider>();
		box.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
		
		if (DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
			{
				setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
			}
			DrawRoomScript.drawRoomScript.gaOrigenPoint = pointGameObject;
			setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
		}
		
		DrawRoomScript.drawRoomScript.set2DPointScale(null, pointGameObject);
	}
	
	/// <summary>
	/// Same as the Athena overload, except that when v3 is a world position the resulting local x
	/// and y are written back into the point data, so data and object agree.
	/// </summary>
	public void CreatePointGObj(RoomPointDto pointObj, Vector3 v3, bool isLocalPosition)
	{
		GameObject pointGameObject = ShareMethods.GetSubGameObjectBySubName(GlobalObject.points, pointObj.gUID);
		if (pointGameObject == null)
		{
			pointGameObject = NGUITools.AddChild(GlobalObject.points, DrawRoomScript.drawRoomScript.pointPrefab);
		}
		pointGameObject.name = pointObj.gUID;
		pointGameObject.tag = "Point";
		
		if (isLocalPosition)
		{
			pointGameObject.transform.localPosition = new Vector3(v3.x, v3.y, 0);
		}
		else
		{
			pointGameObject.transform.position = new Vector3(v3.x, v3.y, 0);
			pointObj.x = pointGameObject.transform.localPosition.x;
			pointObj.y = pointGameObject.transform.localPosition.y;
		}
		
		pointGameObject.transform.localPosition = new Vector3(pointGameObject.transform.localPosition.x,
			pointGameObject.transform.localPosition.y, -15f);
		
		BoxCollider box = pointGameObject.transform.GetComponent<BoxCollider>();
		box.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
		
		pointGameObject.GetComponent<UISprite>().GetComponent<UIWidget>().width = PlatformDefaultValue.pointSize;
		pointGameObject.GetComponent<UISprite>().GetComponent<UIWidget>().height = PlatformDefaultValue.pointSize;
		
		pointGameObject.transform.localScale = new Vector3(1, 1, 1);
		
		if (DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
			{
				setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
			}
			DrawRoomScript.drawRoomScript.gaOrigenPoint = pointGameObject;
			setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
		}
		
		DrawRoomScript.drawRoomScript.set2DPointScale(null, pointGameObject);
	}
	
	/// <summary>
	/// 计算标注信息
	/// </summary>
	public void GetWallLengthThinknessAngle(RoomPointDto pointDto)
	{
		// Reports the wall that ends at pointDto to CSencesController as JSON. The JSON holds the
		// thickness × 10, the integer shown on the wall's Sprite_B label (0 when the label is
		// missing or not an integer), and the angle from the wall's begin point to pointDto.
		// Example: thickness 24 and label "350" give Thickness 240 and length 350.
		ChangeType changeType = new ChangeType();
		
		if (pointDto != null)
		{
			RoomPointDto lp = null;
			ShareMethods.GetWallBeginPointByEndPoint(pointDto, out lp);
			
			RoomWallDto wd = null;
			ShareMethods.GetWallBeginAndEndPointByWall(out wd, lp, pointDto);
			
			List<Vector2> outLine = null;
			List<Vector2> interLine = null;
			RoomPointDto bP = null;
			RoomPointDto eP = null;
			
			List<Vector2> v2s = ShareMethods.GetWallVertexs(wd, out outLine, out interLine, out bP, out eP);
			int currentLabelVal = 0;
			
			GameObject csgo = ShareMethods.GetWallGObj(wd);
			if (csgo != null)
			{
				GameObject arrowSprite = ShareMethods.GetSubGameObjectBySubName(csgo, "Sprite_B");
				if (arrowSprite != null)
				{
					UISprite aSprite = arrowSprite.GetComponent<UISprite>();
					if (aSprite != null)
					{
						UILabel aLabel = aSprite.GetComponentInChildren<UILabel>();
						if (aLabel != null)
						{
							int re = 0;
							if (int.TryParse(aLabel.text, out re))
							{
								currentLabelVal = re;
							}
						}
					}
				}
			}
			
			changeType.paramsAry.Thickness = wd.thickness * 10;
			changeType.paramsAry.length = currentLabelVal;
			changeType.paramsAry.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)lp.x,
				(float)lp.y), new Vector2((float)pointDto.x, (float)pointDto.y));
			
			string jsonStr = JsonMapper.ToJson(changeType);
			CSencesController.Instance.fnDrawDrawWallComplete(jsonStr);
		}
	}
	
	
	//创建矩形房间
	public void CreateRectRoom(Vector2 fingerPos)
	{
		// Starts a quick rectangle at the tap. Corner 1 is a new or existing point (recorded in
		// the isNewPoint field), and corners 2–4 start at the same spot. Athena points carry the
		// plan y in Z, which is why objects are placed from X and Z. Walls 1→2, 3→1, 4→3 and 2→4
		// form the loop. They are converted into DTOs in drawRoomFourWallList and added to the
		// wall list for display while dragging. Corner 1 is added to the point list only when it
		// is new.
		List<RoomPointDto> _pointList = new List<RoomPointDto>();
		DrawHouseV2SenseController.Instance.TranslateToPointDto(out _pointList);
		
		// fingerPos is replaced by its snapped value before corner 1 is created.
		DORBERIX.DrawRect.ConfirmStartPointPosition(fingerPos, out fingerPos);
		DORBERIX.DrawRect.point1 = DORBERIX.FromPointToDo.addAthenaPoints(fingerPos.x, fingerPos.y,
			out isNewPoint);
		DORBERIX.DrawRect.point2 = AthenaPoint.CreatePoint(new Vector3(fingerPos.x, 0, fingerPos.y));
		
		DORBERIX.DrawRect.point3 = AthenaPoint.CreatePoint(new Vector3(fingerPos.x, 0, fingerPos.y));
		
		DORBERIX.DrawRect.point4 = AthenaPoint.CreatePoint(new Vector3(fingerPos.x, 0, fingerPos.y));
		
		List<AthenaWall> walls = new List<AthenaWall>();
		
		DORBERIX.DrawRect.SetPointTransform(new Vector3(fingerPos.x, fingerPos.y));
		
		walls.Add(AthenaWall.CreateWall(DORBERIX.DrawRect.point1, DORBERIX.DrawRect.point2, null, null));
		walls.Add(AthenaWall.CreateWall(DORBERIX.DrawRect.point3, DORBERIX.DrawRect.point1, null, null));
		walls.Add(AthenaWall.CreateWall(DORBERIX.DrawRect.point4, DORBERIX.DrawRect.point3, null, null));
		walls.Add(AthenaWall.CreateWall(DORBERIX.DrawRect.point2, DORBERIX.DrawRect.point4, null, null));
		
		
		if(isNewPoint)
		{
			CreatePointGObj(DORBERIX.DrawRect.point1, new Vector3(DORBERIX.DrawRect.point1.X, DORBERIX.DrawRect.point1.Z, -15f), true);
		}
		
		CreatePointGObj(DORBERIX.DrawRect.point2, new Vector3(DORBERIX.DrawRect.point2.X, DORBERIX.DrawRect.point2.Z, -15f), true);
		CreatePointGObj(DORBERIX.DrawRect.point3, new Vector3(DORBERIX.DrawRect.point3.X, DORBERIX.DrawRect.point3.Z, -15f), true);
		
		CreatePointGObj(DORBERIX.DrawRect.point4, new Vector3(DORBERIX.DrawRect.point4.X, DORBERIX.DrawRect.point4.Z, -15f), true);
		
		DORBERIX.DrawRect.PointObj2 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point2);
		DORBERIX.DrawRect.PointObj3 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point3);
		DORBERIX.DrawRect.PointObj4 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point4);

		// Walls from an earlier rectangle are dropped here; TranslateToWallDto fills the list
		// again below.
		if (drawRoomFourWallList.Count > 0)
		{
			drawRoomFourWallList.Clear();
		}
		
		if(isNewPoint)
		{
			ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DORBERIX.DrawRect.point1));
		}
		ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DORBERIX.DrawRect.point2));
		ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DORBERIX.DrawRect.point3));
		ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DORBERIX.DrawRect.point4));
		
		DrawHouseV2SenseController.Instance.TranslateToWallDto(walls, out drawRoomFourWallList);
		
		ShareMethods.currentProgramData.WallList.AddRange(drawRoomFourWallList);
		
		DrawHouseV2SenseController.Instance.TranslateToPointDto(out _pointList);
	}
	
	/// <summary>
	/// Called on each drag. It maps the follow-mouse object into GlobalObject.points space, lets
	/// SetPointTransform move the corners, and copies corners 2–4 into their objects and point
	/// data. Only the four temporary walls are redrawn, with no 3D walls and no room detection.
	/// </summary>
	public void UpDateRectRoom()
	{
		Vector3 v1 = GlobalObject.points.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.followMouseGObj.transform.position);
		DORBERIX.DrawRect.SetPointTransform(v1);
		
		if (DORBERIX.DrawRect.PointObj2 != null && DORBERIX.DrawRect.point2 != null)
		{
			DORBERIX.DrawRect.PointObj2.transform.localPosition = new Vector3(DORBERIX.DrawRect.point2.X, DORBERIX.DrawRect.point2.Z, -15);
			ShareMethods.GetPointDataByGUID(DORBERIX.DrawRect.point2.GUID).x = DORBERIX.DrawRect.point2.X;
			ShareMethods.GetPointDataByGUID(DORBERIX.DrawRect.point2.GUID).y = DORBERIX.DrawRect.point2.Z;
		}
		
		if (DORBERIX.DrawRect.PointObj3 != null && DORBERIX.DrawRect.point3 != null)
		{
			DORBERIX.DrawRect.PointObj3.transform.localPosition = new Vector3(DORBERIX.DrawRect.point3.X, DORBERIX.DrawRect.point3.Z, -15);
			ShareMethods.GetPointDataByGUID(DORBERIX.DrawRect.point3.GUID).x = DORBERIX.DrawRect.point3.X;
			ShareMethods.GetPointDataByGUID(DORBERIX.DrawRect.point3.GUID).y = DORBERIX.DrawRect.point3.Z;
		}
		
		if (DORBERIX.DrawRect.PointObj4 != null && DORBERIX.DrawRect.point4 != null)
		{
			DORBERIX.DrawRect.PointObj4.transform.localPosition = new Vector3(DORBERIX.DrawRect.point4.X, DORBERIX.DrawRect.point4.Z, -15);
			ShareMethods.GetPointDataByGUID(DORBERIX.DrawRect.point4.GUID).x = DORBERIX.DrawRect.point4.X;
			ShareMethods.GetPointDataByGUID(DORBERIX.DrawRect.point4.GUID).y = DORBERIX.DrawRect.point4.Z;
		}
		
		ReloadAllWall(false, false, drawRoomFourWallList);
	}
	
	/// <summary>
	/// 快捷矩形房间结束
	/// </summary>
	public void EndRectRoom()
	{
		// Finishes the rectangle by removing the temporary walls from the wall list and deleting
		// their objects. When DORBERIX.DrawRect.IfCreateRoom() passes, the corners become real
		// geometry and rooms are rebuilt; otherwise the corner objects are destroyed. Afterwards
		// the first live new room, if any, is selected.
		foreach (RoomWallDto w in drawRoomFourWallList)
		{
			ShareMethods.currentProgramData.WallList.Remove(w);
			AccurateDrawCreateGObj.current.deleteGobj(w.gUID);
		}
		
		_lastRoomGuid = string.Empty;
		
		List<RoomDto> newRoomList = null;
		
		if (DORBERIX.DrawRect.IfCreateRoom())
		{
			// Corner 1 is taken out of the Athena points while the snapshot is taken, so the undo
			// entry holds the plan without any part of the rectangle. It is then put back along
			// with the other corners.
			if(isNewPoint)
			{
				DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(DORBERIX.DrawRect.point1);
			}
			string rwa = DrawHouseV2SenseController.Instance.AthenaJsonStr;
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DrawRectRoom, null, null,
				DrawHouseV2SenseController.Instance.AthenaJsonStr, null);
			if(isNewPoint)
			{
				DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DORBERIX.DrawRect.point1);
			}
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DORBERIX.DrawRect.point2);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DORBERIX.DrawRect.point3);
			DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DORBERIX.DrawRect.point4);
			
			// Each side is added as real Athena walls and passed through TestFuseWalls. Then each
			// corner that TestFusePoint accepts is fused; corner 1 is fused only when it was new.
			DORBERIX.FromWallAndRoomToDo.TestFuseWalls(DORBERIX.FromPointToDo.addAthenaWalls(DORBERIX.DrawRect.point1, DORBERIX.DrawRect.point2));
			DORBERIX.FromWallAndRoomToDo.TestFuseWalls(DORBERIX.FromPointToDo.addAthenaWalls(DORBERIX.DrawRect.point3, DORBERIX.DrawRect.point1));
			DORBERIX.FromWallAndRoomToDo.TestFuseWalls(DORBERIX.FromPointToDo.addAthenaWalls(DORBERIX.DrawRect.point4, DORBERIX.DrawRect.point3));
			DORBERIX.FromWallAndRoomToDo.TestFuseWalls(DORBERIX.FromPointToDo.addAthenaWalls(DORBERIX.DrawRect.point2, DORBERIX.DrawRect.point4));

			if (isNewPoint && DORBERIX.FromPointToDo.TestFusePoint(DORBERIX.DrawRect.point1))
			{
				DORBERIX.FromPointToDo.fusePoint(DORBERIX.DrawRect.point1);
			}
			
			if (DORBERIX.FromPointToDo.TestFusePoint(DORBERIX.DrawRect.point2))
			{
				DORBERIX.FromPointToDo.fusePoint(DORBERIX.DrawRect.point2);
			}
			
			if (DORBERIX.FromPointToDo.TestFusePoint(DORBERIX.DrawRect.point3))
			{
				DORBERIX.FromPointToDo.fusePoint(DORBERIX.DrawRect.point3);
			}
			
			if (DORBERIX.FromPointToDo.TestFusePoint(DORBERIX.DrawRect.point4))
			{
				DORBERIX.FromPointToDo.fusePoint(DORBERIX.DrawRect.point4);
			}
			
			
			DORBERIX.DrawRect.WallToWall();
			
			DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
			
			// Full reload with room detection; the new rooms it returns decide which room is
			// selected below.
			newRoomList = ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
		}
		else
		{
			// Cancel path: the corner objects are destroyed and the Athena room data is rebuilt.
			if(isNewPoint)
			{
				DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(DORBERIX.DrawRect.point1);
			}
			
			GameObject point1 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point1);
			if (point1 != null)
			{
				GameObject.DestroyObject(point1);
			}
			
			GameObject point2 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point2);
			if (point2 != null)
			{
				GameObject.DestroyObject(point2);
			}
			
			GameObject point3 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point3);
			if (point3 != null)
			{
				GameObject.DestroyObject(point3);
			}
			
			GameObject point4 = ShareMethods.GetPointGObj(DORBERIX.DrawRect.point4);
			if (point4 != null)
			{
				GameObject.DestroyObject(point4);
			}
			
			DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
		}
		
		DrawHouseV2SenseController.Instance.DeleteObj();
		DORBERIX.DrawRect.SetPointNull();
		
		if (newRoomList != null && newRoomList.Count > 0)
		{
			// The first live new room is selected. Its GUID becomes the current click room, the 3D
			// camera is retargeted, and the end-of-rectangle message is sent before the room is
			// tapped as selected.
			foreach (RoomDto r in newRoomList)
			{
				if (r != null && r.DeleteStatus == 0)
				{
					_lastRoomGuid = r.gUID;
					ShareMethods.currentClickRoomGUID = _lastRoomGuid;
					
					DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList,
						2800);
					
					//触发UI
					DrawRoomScript.drawRoomScript.EndDrawRectRoomMessage();
					// The message ends the rectangle mode, whose EndRectRoom (no rectangle left) clears _lastRoomGuid.
					_lastRoomGuid = r.gUID;
					
					DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
					
					DrawRoomScript.drawRoomScript.UnselectedRoom();
					
					GameObject myFloorGObj = ShareMethods.GetFloorGObj(_lastRoomGuid);
					DrawRoomScript.drawRoomScript.currentChooseRoom = myFloorGObj;
					
					DrawRoomScript.drawRoomScript.TapSelectRoom(r);
					break;
				}
			}
		}
		
		ShareMethods.shareMethods.AddLogStrMessage("EndRectRoom end");
	}
	
	/// <summary>
	/// Turns a set of points on one line into consecutive wall DTOs. Duplicates by GUID are
	/// dropped, keeping the first. The rest are bubble-sorted by descending y when index is 1, and
	/// by descending x otherwise. Each neighbouring pair then becomes a wall. Example: y values 10,
	/// 50, 30 with index 1 sort to 50, 30, 10 and give walls 50→30 and 30→10. The walls are
	/// returned without being added to any list; fewer than two points give an empty list.
	/// </summary>
	public List<RoomWallDto> OverlapPointSortCreateWall(List<RoomPointDto> overlapWallPoints, int index)
	{
		List<RoomPointDto> newOWPs = new List<RoomPointDto>();
		foreach (RoomPointDto p in overlapWallPoints)
		{
			int isHave = 0;
			
			foreach (RoomPointDto ps in newOWPs)
			{
				if (ps.gUID == p.gUID)
				{
					isHave++;
				}
			}
			
			if (isHave == 0)
			{
				newOWPs.Add(p);
			}
		}
		
		if (index == 1)
		{
			for (int j = 0; j < newOWPs.Count; j++)
			{
				// Each pass moves the smallest remaining value to position Count − 1 − j; the i +
				// 1 == Count guard stops comparisons at the end of the list.
				for (int i = 0; i < newOWPs.Count - j; i++)
				{
					if ((i+1) == newOWPs.Count)
					{
						continue;
					}
					else
					{
						if (newOWPs[i].y < newOWPs[i+1].y)
						{
							RoomPointDto temp = newOWPs[i];
							newOWPs[i] = newOWPs[i+1];
							newOWPs[i+1] = temp;
						}
					}
				}
			}
		}
		else
		{
			for (int j = 0; j < newOWPs.Count; j++)
			{
				for (int i = 0; i < newOWPs.Count - j; i++)
				{
					if ((i+1) == newOWPs.Count)
					{
						continue;
					}
					else
					{
						if (newOWPs[i].x < newOWPs[i+1].x)
						{
							RoomPointDto temp = newOWPs[i];
							newOWPs[i] = newOWPs[i+1];
							newOWPs[i+1] = temp;
						}
					}
				}
			}
		}

		List<RoomWallDto> newSortWs = new List<RoomWallDto>();
		for (int i = 0; i < newOWPs.Count; i++)
		{
			if (i == newOWPs.Count - 1)
			{
				continue;
			}
			else
			{
				int acindex = i;
				int uindex = i+1;
				
				RoomWallDto newSortW = new RoomWallDto();
				newSortW.gUID = System.Guid.NewGuid().ToString();
				newSortW.BeginPointGUID = newOWPs[acindex].gUID;
				newSortW.EndPointGUID = newOWPs[uindex].gUID;
				
				newSortW.DeleteStatus = 0;
			
				newSortW.thickness = ShareMethods.lineWidth;
				
				newSortWs.Add(newSortW);
			}
		}
		
		return newSortWs;
	}
	
	/// <summary>
	/// 计算墙体的长度
	/// </summary>
	/// <param name="v2"></param>
	/// <returns></returns>
	public double GetWallLength(List<Vector2> v2, RoomPointDto beginP, RoomPointDto endP, bool isClockwise)
	{
		// With the centre-line marking, the result is the distance between the end points.
		// Otherwise the length is taken along one side of the wall outline v2, chosen from
		// isClockwise and the marking type. Which vertex indices bound that side depends on
		// whether more than two walls meet at the begin and end points. Example: 3 walls at the
		// begin and 2 at the end give v2[0]→v2[4] on one side, or v2[2]→v2[3] on the other.
		double length = 0;
		
		List<RoomWallDto> bw;
		List<RoomWallDto> ew;
		
		ShareMethods.GetWallsByPoint(beginP, out bw, out ew);
		int beginW = bw.Count + ew.Count;
		
		ShareMethods.GetWallsByPoint(endP, out bw, out ew);
		int endW = bw.Count + ew.Count;
		
		if (wallMarkingLineType == DrawRoomScript.WallMarkingLine.CenterWall)
		{
			length = Vector2.Distance(new Vector2((float)beginP.x, (float)beginP.y), new Vector2((float)endP.x, (float)endP.y));
		}
		else
		{
			//是否按照顺时针方向
			bool isDirection = true;
			if (wallMarkingLineType == 0)//外部
			{
				if (isClockwise)
				{
					isDirection = true;
				}
				else
				{
					isDirection = false;
				}
			}
			else
			{
				if (isClockwise)
				{
					isDirection = false;
				}
				else
				{
					isDirection = true;
				}
			}
			
			if (isDirection)//顺时针方向算外墙
			{
				Vector2 sideStart = v2[0];
				
				Vector2 sideEnd = new Vector2(0, 0);
				if (endW > 2)
				{
					if (beginW > 2)
					{
						sideEnd = v2[5];
					}
					else
					{
						sideEnd = v2[4];
					}
				}
				else if (beginW > 2)
				{
					sideEnd = v2[4];
				}
				else
				{
					sideEnd = v2[3];
				}

				length = Vector2.Distance(sideStart, sideEnd);
			}
			else
			{
				Vector2 sideStart = new Vector2(0, 0);
				Vector2 sideEnd = new Vector2(0, 0);
				if (beginW > 2)
				{
					sideStart = v2[2];
					sideEnd = v2[3];
				}
				else
				{
					sideStart = v2[1];
					sideEnd = v2[2];
				}
				
				length = Vector2.Distance(sideStart,sideEnd);
			}
		}

		return length;
	}
	
	public List<RoomDto> ReloadAllWall(bool isCreate3DWall, bool isCycleAllLine, List<RoomWallDto> changeWalls)
	{
		// Redraws the given walls and optionally rebuilds rooms. A live wall's object is
		// reactivated and its outline recomputed. Its mesh and 3D wall are rebuilt unless oldWalls
		// holds an entry with the same wall and end-point GUIDs and every vertex within 0.01. A
		// deleted wall has its 2D object hidden, along with the first 3D wall whose name contains
		// its GUID, and its cache entry dropped. Returns the new rooms from CycleAllLine, or null
		// when isCycleAllLine is false.
		List<RoomWallDto> _wallLists = new List<RoomWallDto>();
		// Stays false here, so CycleAllLine is called with isChange false and may take its
		// drag-only shortcut.
		bool isShareWall = false;
		
		foreach (RoomWallDto w in changeWalls)
		{
			if (w == null)
			{
				continue;
			}
			
			GameObject csGObj = ShareMethods.GetWallGObj(w);
			if (w.DeleteStatus != 1)
			{
				List<Vector2> outLineAry = null;
				List<Vector2> interLineAry = null;

				if (csGObj != null)
				{
					csGObj.SetActive(true);
				}
				
				RoomPointDto curW_BP = null;
				RoomPointDto curW_EP = null;
				List<Vector2> v2s = ShareMethods.GetWallVertexs(w, out outLineAry, out interLineAry,
					out curW_BP, out curW_EP);
				
				//如果顶点没有变化，墙体不重建
				bool isNew = true;
				if (oldWalls != null)
				{
					if (oldWalls.ContainsKey(w.gUID))
					{
						OldWallPointDto oldWall = oldWalls[w.gUID];
						if (oldWall.wallGUID == w.gUID && oldWall.startGUID == w.BeginPointGUID && oldWall.endGUID == w.EndPointGUID && oldWall.v2.Count == v2s.Count)
						{
							int count = 0;
							for (int i = 0; i < v2s.Count; i++)
							{
								if (Vector2.Distance(v2s[i], oldWall.v2[i]) < 0.01f)
								{
									count++;
								}
							}

							if (count == v2s.Count)
							{
								isNew = false;
							}
						}
					}
				}
				
				// The cache is refreshed even when the mesh is not rebuilt, so the next comparison
				// uses the latest outline.
				OldWallPointDto ow = new OldWallPointDto();
				ow.wallGUID = w.gUID;
				ow.startGUID = w.BeginPointGUID;
				ow.endGUID = w.EndPointGUID;
				ow.v2 = new List<Vector2>(v2s);
				if (oldWalls != null && oldWalls.ContainsKey(w.gUID))
				{
					oldWalls[w.gUID] = ow;
				}
				else
				{
					oldWalls.Add(w.gUID, ow);
				}
				
				if (isNew)
				{
					CreateWallGObj(csGObj, w.gUID, v2s, isCreate3DWall, outLineAry, interLineAry, isCycleAllLine, w, curW_BP, curW_EP);
				}
			}
			//隐藏线
			else if (w.DeleteStatus == 1 && csGObj != null)
			{
				if (csGObj != null)
				{
					csGObj.SetActive(false);
				}
				
				// Only the first 3D wall whose name contains the GUID is hidden.
				foreach (GameObject cg in CHouse3D.all3DWallParent)
				{
					if (cg != null)
					{
						if (cg.name.Contains(w.gUID))
						{
							cg.SetActive(false);
							break;
						}
					}
				}

				if (oldWalls != null)
				{
					if (oldWalls.ContainsKey(w.gUID))
					{
						oldWalls.Remove(w.gUID);
					}
				}
			}
		}
		
		List<RoomDto> newRoomList = null;
		
		if (isCycleAllLine)
		{
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				DrawRoomScript.drawRoomScript.SetWallOrPointColor("show");
			}
			CycleAllLine(ShareMethods.currentProgramData.WallList, isCreate3DWall, isShareWall, out newRoomList);
		}
		
		return newRoomList;
	}
	
	/// <summary>
	/// 求墙起点，终点标签位置
	/// </summary>
	/// <returns></returns>
	protected Vector2 GetStartPointExtendPointInRoom(RoomWallDto _wall, Vector2 _sV2, Vector2 _eV2,
		float extendNum)
	{
		// Chooses where a wall's label sits. GetLineExtendPoint gives two candidates for the line
		// from _sV2 towards _eV2 at extendNum, and the first candidate is the default. When the
		// wall belongs to exactly one live room, the second candidate is used if
		// isInPolygonOuterByVecs returns false for the first against that room's outline. Walls in
		// no room or in several rooms keep the first candidate.
		Vector2 useV2 = Vector2.zero;
		Vector2[] newPoints = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(_sV2, _eV2, extendNum);
	
		Vector2 newV1 = newPoints[0];
		Vector2 newV2 = newPoints[1];

		useV2 = newV1;
		
		List<RoomDto> newRooms = new List<RoomDto>();
		foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
		{
			if (r == null || r.DeleteStatus == 1)
			{
				continue;
			}
			
			if (r.WallGUIDList.Contains(_wall.gUID))
			{
				if (!newRooms.Contains(r))
				{
					newRooms.Add(r);
				}
			}
		}
		
		if (newRooms.Count == 1)
		{
			RoomDto cr = newRooms[0];
			List<Vector2> rins = cr.getRoomPointV2s();
			if (!ShareMethods.isInPolygonOuterByVecs(rins, newV1))
			{
				useV2 = newV2;
			} else if (!ShareMethods.isInPolygonOuterByVecs(rins, newV2))
			{
				useV2 = newV1;
			}
		}
		
		return useV2;
	}
	
	public void setWallLabelLocalPos(RoomWallDto _w)
	{
		// Places the wall's Sprite_B label using a point computed from the wall midpoint and begin
		// point with an extension of 20; GetStartPointExtendPointInRoom picks the side. A NaN
		// result leaves the label where it was.
		GameObject wallGObj = ShareMethods.GetWallGObj(_w);
		GameObject labelSpriteBGObj = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");

		if (labelSpriteBGObj != null)
		{
			RoomPointDto p1 = null;
			RoomPointDto p2 = null;
			ShareMethods.GetWallBeginAndEndPoint(_w, out p1, out p2);

			if (p1 != null && p2 != null)
			{
				Vector3 midPoint = (Vector3)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1.MyV2(), p2.MyV2());
				midPoint = new Vector3(midPoint.x, midPoint.y, -15f);
				
				Vector2 rp = GetStartPointExtendPointInRoom(_w,
					new Vector2(midPoint.x, midPoint.y),
					p1.MyV2(), 20);
				
				if (!float.IsNaN(rp.x) && !float.IsNaN(rp.y))
				{
					labelSpriteBGObj.transform.localPosition = new Vector3(rp.x, rp.y, labelSpriteBGObj.transform.localPosition.z);
				}
			}
		}
	}
	
	public void CreateWallGObj(GameObject wallGObj, string GUID, List<Vector2> v2, bool isCreate3DWall, List<Vector2> bl,
		List<Vector2> el, bool isCycleAllLine, RoomWallDto currentWall, RoomPointDto beginP, RoomPointDto endP)
	{
		// Builds or updates one wall's 2D mesh and label. It also builds the 3D wall when both
		// flags are set and ShareMethods.isNewDrawHouseCode is false. It returns early, drawing
		// nothing, when the outline, side lists, wall or end points are missing.
		if (v2 == null || v2.Count <= 0)
		{
			return;
		}
		
		if (bl == null || el == null)
		{
			return;
		}

		bool isShareWall = false;
		
		//double 长度过小会造成网格数组越界,过滤小于1的墙体
		if (currentWall == null)
		{
			return;
		}
		
		if (!isShareWall)
		{
			if (beginP == null || endP == null)
			{
				return;
			}

			// The distance is truncated to an integer before the test: 0.9 becomes 0 and is
			// skipped, while 1.7 becomes 1 and is drawn.
			double pointDistance = (int)(DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(
				beginP.x, beginP.y, endP.x, endP.y));
			if(pointDistance < 1)
			{
				return;
			}
			
			// Measured with isClockwise true; the value sets the label number and the width of
			// both the label and the hit box.
			double length = GetWallLength(v2, beginP, endP, true);
			
			GameObject curWGameObj = null;
			//sei mesh
			if (wallGObj == null)
			{
				curWGameObj = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
				curWGameObj.name = GUID;
				curWGameObj.tag = "Wall";
			}
			else
			{
				curWGameObj = wallGObj;
			}
			
			changeWallGobjMesh(curWGameObj, v2.ToArray(), beginP.MyV2(), endP.MyV2(), length);
		}
		
		if (isCreate3DWall && isCycleAllLine && !ShareMethods.isNewDrawHouseCode)
		{
			DrawRoomScript.drawRoomScript.cHouse3D.Create3DWall(currentWall, v2, bl, el, isShareWall);
		}
	}

	/// <summary>
	/// Replaces the wall mesh with the triangulated outline v2 at z 0, with all UVs zero, and
	/// places the object at local z −8. It then lays out three children found by name at the wall
	/// centre, rotated along the wall and as wide as length: Sprite_A is hidden, Sprite_B carries
	/// the length label and BOX is the hit area.
	/// </summary>
	public void changeWallGobjMesh(GameObject go, Vector2[] v2, Vector2 bpV2, Vector2 ePV2, double length)
	{
		go.transform.localPosition = new Vector3(0, 0, -8);
		MeshFilter mf = go.GetComponent<MeshFilter>();
		Mesh m = mf.mesh;
		m.Clear();
		
		Vector3[] idxPAry = new Vector3[v2.Length];
		Vector2[] idxUVAry = new Vector2[v2.Length];
		int[] idxTriAry = new int[0];

		idxTriAry = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(v2);

		for (int i = 0; i < idxPAry.Length; i++)
		{
			idxPAry[i].x = v2[i].x;
			idxPAry[i].y = v2[i].y;
			idxPAry[i].z = 0;
		}
		
		m.vertices = idxPAry;
		m.uv = idxUVAry;
		m.triangles = idxTriAry;
		m.RecalculateNormals();
		// Adding 180, reducing mod 360 and folding values above 180 keeps the label rotation
		// within a half turn, so opposite wall directions share one orientation. Example: wall
		// angle 30 → 210 → 30; wall angle 200 → 380 → 20.
		float ange = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bpV2, ePV2) + 180;
		
		Vector3 centerP = (Vector3)DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(bpV2, ePV2);
		centerP = new Vector3(centerP.x, centerP.y, -15f);
		
		if (!float.IsNaN(centerP.x) && !float.IsNaN(centerP.y))
		{
			float _lss = 1 / GlobalObject.houseAnchor.transform.localScale.x;
			
			GameObject arrowSprite = null;
			GameObject labelSprite = null;
			GameObject boxColider = null;

			for (int i = 0; i < go.transform.childCount; i++)
			{
				GameObject childGO = go.transform.GetChild(i).gameObject;
				if (childGO.name == "Sprite_A")
				{
					arrowSprite = childGO;
				}
				else if (childGO.name == "Sprite_B")
				{
					labelSprite = childGO;
				}
				else if (childGO.name == "BOX")
				{
					boxColider = childGO;
				}

				if (arrowSprite != null && labelSprite != null && boxColider != null)
				{
					break;
				}
			}
			UISprite uSs = labelSprite.GetComponent<UISprite>();
			// Sprite_B is parented to GlobalObject.lines while its position and rotation are set,
			// so those values are in the lines' space. Assigning transform.parent back to the wall
			// keeps the resulting world placement.
			uSs.transform.parent = GlobalObject.lines.transform;
			uSs.transform.localPosition = centerP;
			ange %= 360;

			if (ange > 180)
			{
				ange -= 180;
			}
			
			uSs.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, ange));
			
			uSs.GetComponentInChildren<UIWidget>().width = (int)length;
			
			uSs.transform.parent = go.transform;
			
			UILabel label = uSs.GetComponentInChildren<UILabel>();
			label.GetComponent<BoxCollider>().enabled = false;
			// The label text is length × furnitureScale rounded to a whole number; for example,
			// length 35.04 with scale 10 shows "350".
			label.text = Convert.ToDouble((length * ShareMethods.furnitureScale)).ToString("0");
			
			// localEulerAngles.z lies in 0–360, so the label stays upright from 0 to 90 degrees
			// and is turned 180 degrees otherwise.
			float angle = uSs.transform.localEulerAngles.z;
			if ((angle <= 90 && angle > 0) || (angle <= 0 && angle >= -90))
			{
				label.transform.localEulerAngles = Vector3.zero;
			}
			else
			{
				label.transform.localEulerAngles = new Vector3(0, 0, 180);
			}

			// The label scale is the inverse of the houseAnchor scale, so its on-screen size does
			// not change with zoom; a negative y scale keeps its sign.
			if (label.transform.localScale.y < 0)
			{
				label.transform.localScale = new Vector3(_lss, -_lss, _lss);
			}
			else
			{
				label.transform.localScale = new Vector3(_lss, _lss, _lss);
			}
			
			label.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
			label.fontSize = PlatformDefaultValue.wallLabelFontSize;

			GameObject bgGObj = ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
			if (bgGObj != null)
			{
				bgGObj.transform.localScale = new Vector3(1, 1, 1);
				// The background width is character count × font size; for example, "3500" at size
				// 20 gives 80.
				bgGObj.GetComponent<UIWidget>().width = label.text.Length * label.fontSize;
				bgGObj.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
			}
			
			UISprite arrowSS = arrowSprite.GetComponent<UISprite>();
			arrowSS.enabled = false;

			Transform bT = boxColider.transform;
			bT.parent = GlobalObject.lines.transform;
			
			bT.localPosition = centerP;
			bT.localRotation = Quaternion.Euler(new Vector3(0, 0, ange));
			
			bT.GetComponent<UIWidget>().width = (int)length;
			bT.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
			
			bT.parent = go.transform;
		}
	}
	
	/// <summary>
	/// Prunes boundary points from addedGUIDs. A point not in the list is left alone. Otherwise its
	/// neighbours are reduced to those still in the list, and when one or none remains the point is
	/// removed.
	/// </summary>
	public void checkPointRelation(List<string> addedGUIDs, RoomPointDto _point)
	{
		if (!addedGUIDs.Contains(_point.gUID))
		{
			return;
		}
		
		List<string> allP = _point.GetAllRelationPointGUIDs();
		for (int i = (allP.Count - 1); i >= 0; i--)
		{
			string pointGUID = allP[i];
			if (!addedGUIDs.Contains(pointGUID))
			{
				allP.Remove(pointGUID);
			}
		}
		
		//如果点拥有的有效连点两个
		if (allP.Count == 2)
		{
			if (addedGUIDs.Contains(allP[0]) && addedGUIDs.Contains(allP[1]))
			{
			}
			else
			{
				//移除自己
				addedGUIDs.Remove(_point.gUID);
				
				//删除同测有效连点为两个的点
				if (addedGUIDs.Contains(allP[0]))
				{
					checkPointRelation(addedGUIDs, ShareMethods.GetPointDataByGUID(allP[0]));
				}
				else if (addedGUIDs.Contains(allP[1]))
				{
					checkPointRelation(addedGUIDs, ShareMethods.GetPointDataByGUID(allP[1]));
				}
			}
		}
		else if (allP.Count <= 1)
		{
			addedGUIDs.Remove(_point.gUID);
		}
	}

	public void CycleAllLine(List<RoomWallDto> _wallLists, bool isCreate3DWall, bool isChange, out List<RoomDto> newRoomList)
	{
		// Rebuilds rooms from the wall graph. Every non-null room is marked deleted, and the live
		// connected points and walls become a planar graph. Each face of the graph's embedding
		// becomes a room. An existing room matched by WhetherTheCurrentRoom is revived and its
		// floor refreshed when changed; otherwise a new room with a new floor object is created
		// and returned in newRoomList. Rooms left deleted are destroyed along with their 3D floor
		// and ceiling. Then BoDaXian entries, products and group products are reassigned to rooms
		// by position, and wall labels are placed.
		if (setRoomTypeList == null)
		{
			setRoomTypeList = new List<RoomDto>();
		}
		
		setRoomTypeList.Clear();
		newRoomList = new List<RoomDto>();
		
		// Drag shortcut: while a point or wall is being moved and isChange is false, only the
		// floor meshes of live rooms are reshaped from their current points. Rooms, walls and
		// ownership are left untouched. NaN coordinates are reset to 0 and left out of this pass.
		if (!isChange && ShareMethods.isDragWallandPoint && DrawRoomScript.drawRoomScript.isMovePointOrWall)
		{
			//只变地砖大小
			foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
			{
				if (rd == null || rd.DeleteStatus == 1)
				{
					continue;
				}
				List<Vector2> floorPoints = new List<Vector2>();
				
				foreach (string pString in rd.PointGUIDList)
				{
					RoomPointDto wa = ShareMethods.GetPointDataByGUID(pString);

					if (double.IsNaN(wa.x) || double.IsNaN(wa.y))
					{
						if (double.IsNaN(wa.x))
						{
							wa.x = 0;
						}
						if (double.IsNaN(wa.y))
						{
							wa.y = 0;
						}
						continue;
					}
					
					floorPoints.Add(new Vector2((float)wa.x, (float)wa.y));
				}
				
				GameObject cg = ShareMethods.GetFloorGObj(rd.gUID);
				if (cg != null)
				{
					ShareMethods.RefreshFloor(cg, floorPoints, false);
				}
			}

			return;
		}
		
		List<BoDaXianDto> allBds = new List<BoDaXianDto>();
		if (ShareMethods.currentProgramData.RoomList.Count > 0)
		{
			//删除所有房间
			foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
			{
				if (r == null)
				{
					continue;
				}
				
				// Marking rooms deleted up front means a room survives only if a face below
				// matches it and sets it back to 0. Its BoDaXian entries are collected first so
				// they can be handed out again.
				r.DeleteStatus = 1;
				
				allBds.AddRange(r.BoDaXianList);
			}
		}
		
		List<RoomPointDto> newAllPs = new List<RoomPointDto>();
		//过滤孤立点
		foreach (RoomPointDto _point in ShareMethods.currentProgramData.PointList)
		{
			// A point enters the graph only if it is live, CheckDragPointObtainOtherPoint accepts
			// it, and its integer coordinates have at most 9 characters. Example: x 1234567890 (10
			// characters) is dropped, and so is −123456789, because the minus sign counts.
			if (_point != null && _point.DeleteStatus != 1 && ShareMethods.CheckDragPointObtainOtherPoint(_point))
			{
				int px = (int)_point.x;
				int py = (int)_point.y;
				//剔除出错点
				if (px.ToString().Length > 9)
				{
					continue;
				}
				
				if (py.ToString().Length > 9)
				{
					continue;
				}
				
				newAllPs.Add(_point);
			}
		}
		
		//墙体邻接索引集合
		List<Line> lines = new List<Line>();
		
		foreach (RoomWallDto _wall in _wallLists)
		{
			if (_wall != null && _wall.DeleteStatus != 1)
			{
				RoomPointDto bPoint = null;
				RoomPointDto ePoint = null;
				ShareMethods.GetWallBeginAndEndPoint(_wall, out bPoint, out ePoint);
				
				int indexBP = 0;
				int indexEP = 0;
				
				bool isIn = false;
				// A wall becomes a graph edge between the positions of its end points in newAllPs.
				for (int i = 0; i < newAllPs.Count; i++)
				{
					if (bPoint != null && bPoint.gUID == newAllPs[i].gUID)
					{
						isIn = true;
						indexBP = i;
					}
					if (ePoint != null && ePoint.gUID == newAllPs[i].gUID)
					{
						isIn = true;
						indexEP = i;
					}
				}
				
				if (isIn)
				{
					Line l = new Line();
					l.startindex = indexBP;
					l.endindex = indexEP;
					lines.Add(l);
				}
			}
		}
		
		// Coordinates are divided by ShareMethods.exceptNum before entering the graph. Vertex j is
		// newAllPs[j], so face indices map straight back to points.
		PlannarGraph pg = new PlannarGraph();
		
		for (int j = 0; j < newAllPs.Count; j++)
		{
			RoomPointDto newP = newAllPs[j];
			//生成点
			pg.addVertex((float)newP.x / ShareMethods.exceptNum, (float)newP.y / ShareMethods.exceptNum);
		}
		
		foreach (Line l in lines)
		{
			//链接点
			pg.addEdge(l.startindex, l.endindex);
		}
		
		//调用算法
		pg.embedding();
		
		//main room point group, main room wall group
		List<List<RoomWallDto>> mainRoomWallGroups = new List<List<RoomWallDto>>();
		List<List<string>> mainRoomPointGroups = new List<List<string>>();
		foreach (SubPlannarGraph sg in pg.subGraphSet)
		{
			if (sg.faces != null && sg.faces.Count > 0)
			{
				foreach (List<int> ai in sg.faces)
				{
					List<RoomWallDto> roomBoundaryRoomWalls = new List<RoomWallDto>();
					List<string> roomBoundaryPointGUIDs = new List<string>();
					// Each face is walked as consecutive index pairs with wrap-around, looking up
					// the wall between each pair. Example: face [3,7,9] gives pairs (9,3), (3,7)
					// and (7,9). Point GUIDs are kept in face order, and a pair with no wall adds
					// no wall.
					for (int index = 0; index < ai.Count; index++)
					{
						
						RoomPointDto fis = null;//（x,y）
						RoomPointDto fie = null;//(x,y)
						
						if (index == 0)
						{
							fis = newAllPs[ai[ai.Count - 1]];
						}
						else
						{
							fis = newAllPs[ai[index - 1]];
						}
						
						fie = newAllPs[ai[index]];
						
						RoomWallDto inW = null;
						ShareMethods.GetWallBeginAndEndPointByWall(out inW, fis, fie);
						if (inW != null)
						{
							roomBoundaryRoomWalls.Add(inW);
						}
						roomBoundaryPointGUIDs.Add(newAllPs[ai[index]].gUID);
					}
					
					mainRoomWallGroups.Add(roomBoundaryRoomWalls);
					mainRoomPointGroups.Add(roomBoundaryPointGUIDs);
				}
			}
		}
		
		List<RoomWallDto> allUpdateWalls = new List<RoomWallDto>();
		
		for (int i = 0; i < mainRoomWallGroups.Count; i++)
		{
			List<RoomWallDto> roomWs = mainRoomWallGroups[i];
			
			if (roomWs == null || roomWs.Count == 0)
			{
				continue;
			}
			
			List<Vector2> roomBoundaryV2s = new List<Vector2>();
			
			List<RoomPointDto> checkRelationPointList = new List<RoomPointDto>();
			List<string> rm_RelationPointGUID = mainRoomPointGroups[i];
			List<string> rm_RelationPointGUID_f = new List<string>();
			// Keeps face points that are live and touch more than one wall, without repeats.
			foreach (string _p in rm_RelationPointGUID)
			{
				RoomPointDto _rp = ShareMethods.GetPointDataByGUID(_p);
				if (_rp == null || _rp.DeleteStatus == 1)
				{
					continue;
				}
				List<RoomWallDto> rPW;
				List<RoomWallDto> rPW1;
				
				ShareMethods.GetWallsByPoint(_rp, out rPW, out rPW1);
				
				//除了自身的点，过滤封闭线中无关联线的孤立点
				if (rPW != null && rPW1 != null)
				{
					if (rPW1.Count + rPW.Count > 1 && !checkRelationPointList.Contains(_rp))
					{
						rm_RelationPointGUID_f.Add(_rp.gUID);
						checkRelationPointList.Add(_rp);
					}
				}
			}
			
			//判断点只有两个连接线，抛弃此点，getPoint回退多一格
			for (int i4 = (checkRelationPointList.Count - 1); i4 >= 0; i4--)
			{
				// Points are checked from the end of the list backwards against the filtered GUID
				// list.
				RoomPointDto _point = checkRelationPointList[i4];
				checkPointRelation(rm_RelationPointGUID_f, _point);
			}
			
			foreach (string p in rm_RelationPointGUID_f)
			{
				RoomPointDto roomPointDto = ShareMethods.GetPointDataByGUID(p);
				if (roomPointDto == null || roomPointDto.DeleteStatus == 1)
				{
					continue;
				}
				roomBoundaryV2s.Add(new Vector2((float)roomPointDto.x, (float)roomPointDto.y));
			}
			
			//剔除重合的点
			for (int i2 = (roomBoundaryV2s.Count - 1); i2 >= 0; i2--)
			{
				// Corners within 0.01 of an earlier corner are removed, keeping the earlier one:
				// for A, B, A' with A' within 0.01 of A, A' is dropped.
				Vector3 index2Vec = (Vector3)roomBoundaryV2s[i2];
				if ((i2 - 1) >= 0)
				{
					for (int i3 = (i2 - 1); i3 >= 0; i3--)
					{
						Vector3 index3Vec = (Vector3)roomBoundaryV2s[i3];
						if (Vector3.Distance(index2Vec, index3Vec) < 0.01f)
						{
							roomBoundaryV2s.RemoveAt(i2);
							break;
						}
					}
				}
			}

			RoomDto _tempRoom = null;
			bool ifSomeRoom = false;

			// The first room that WhetherTheCurrentRoom accepts for these points is revived and
			// reused.
			foreach (RoomDto _tr in ShareMethods.currentProgramData.RoomList)
			{
				if (_tr == null)
				{
					continue;
				}
				
				if (ShareMethods.WhetherTheCurrentRoom(checkRelationPointList, null, _tr))
				{
					_tempRoom = _tr;
					_tempRoom.DeleteStatus = 0;
					ifSomeRoom = true;
					break;
				}
			}
			
			bool isSameRoom = false;
			//重绘房间
			bool ifReloadFloorTex = true;
			if (!ifSomeRoom)
			{
				// New room: its point list comes from the unfiltered face GUIDs, while the floor
				// outline uses the pruned, de-duplicated corners. The floor object is named GUID +
				// "_myFloor" and uses the default wall material; in facsimile mode it gets a
				// transparent shader at half alpha.
				_tempRoom = new RoomDto();
                newRoomList.Add(_tempRoom);
                _tempRoom.isOpenedSetLight = false;
				_tempRoom.WallGUIDList = new List<string>();
				_tempRoom.gUID = System.Guid.NewGuid().ToString();
				_tempRoom.PointGUIDList = new List<string>();
				_tempRoom.DeleteStatus = 0;
				_tempRoom.ceilingTextureColor = "1_1_1";
				
				foreach (string pointGUID in rm_RelationPointGUID)
				{
					if (!_tempRoom.PointGUIDList.Contains(pointGUID))
					{
						_tempRoom.PointGUIDList.Add(pointGUID);
					}
				}
				
				ShareMethods.currentProgramData.RoomList.Add(_tempRoom);
				
				GameObject myFloor = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors,
					DrawRoomScript.drawRoomScript.floorPrefab);
				myFloor.name = _tempRoom.gUID + "_myFloor";
				myFloor.transform.localScale = new Vector3(1, 1, 1);
				
				myFloor.tag = "Floor";
				myFloor.transform.localPosition = new Vector3(0, 0, 0);
				
				myFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
				
				if (!DrawRoomScript.drawRoomScript.facsimileState)
				{
					myFloor.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
				}
				else
				{
					myFloor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
					myFloor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
				}
				
				//重画房间
				foreach (RoomWallDto r in roomWs)
				{
					if (r != null && r.DeleteStatus != 1)
					{
						_tempRoom.WallGUIDList.Add(r.gUID);
					}
				}
				
				ShareMethods.RefreshFloor(myFloor, roomBoundaryV2s, false);
				
				// Old mesh colliders are removed. A new one is added when the floor's area label
				// parses to at least 1 after dropping the "㎡" sign, or when there is no label.
				// Example: "0.6㎡" gets no collider and "12.5㎡" gets one; text that does not parse
				// counts as 0.
				if (myFloor.GetComponent<MeshCollider>() != null)
				{
					MeshCollider[] mcs = myFloor.GetComponents<MeshCollider>();
					foreach (MeshCollider m in mcs)
					{
						UnityEngine.Object.Destroy(m);
					}
				}

				if (myFloor.GetComponentInChildren<UILabel>() != null)
				{
					
					float areaNum = 0f;
					float.TryParse(myFloor.GetComponentInChildren<UILabel>().text.Replace("㎡", string.Empty), out areaNum);
					if (areaNum < 1f)
					{
						
					}
					else
					{
						myFloor.AddComponent<MeshCollider>();
					}
				}
				else
				{
					myFloor.AddComponent<MeshCollider>();
				}
			}
			else
			{
				// Existing room: its wall list is rebuilt from this face, and its floor is redrawn
				// only when it counts as changed.
				if (_tempRoom.WallGUIDList.Count > 0)
				{
					_tempRoom.WallGUIDList.Clear();
				}
				foreach (RoomWallDto r in roomWs)
				{
					if (r != null && r.DeleteStatus != 1)
					{
						_tempRoom.WallGUIDList.Add(r.gUID);
					}
				}

				GameObject tempFloor = ShareMethods.GetFloorGObj(_tempRoom.gUID);
				if (tempFloor != null)
				{
					//获得筛选点重合数
					int geted = 0;
					MeshFilter mf = tempFloor.GetComponent<MeshFilter>();
					foreach (Vector3 to in mf.mesh.vertices)
					{
						foreach (Vector2 two in roomBoundaryV2s)
						{
							if(Vector2.Distance(two, new Vector2(to.x, to.y)) < 0.01f)
							{
								geted++;
								break;
							}
						}
					}
					if (geted == mf.mesh.vertices.Length)
					{
						isSameRoom = true;
					}
					
					//获取房间高度，小于3big不重生成
					GameObject r3DCeil = null;
					GameObject r3DFloor = null;
					ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(_tempRoom.gUID, out r3DCeil, out r3DFloor);
					// When a 3D ceiling exists, its test replaces the vertex result. Ceiling y ×
					// exceptNum is compared with room height ÷ furnitureScale, and the room counts
					// as unchanged if they differ by less than 3. Example: 280 against 281.5
					// differ by 1.5, so the floor is not redrawn.
					if (r3DCeil != null)
					{
						float cy = r3DCeil.transform.localPosition.y;
						cy *= ShareMethods.exceptNum;
						if (Mathf.Abs(cy - (ShareMethods.returnRoomHeight(_tempRoom) / ShareMethods.furnitureScale)) < 3f)
						{
							isSameRoom = true;
						}
						else
						{
							isSameRoom = false;
						}
					}
					
					if (!isSameRoom)
					{
						ShareMethods.RefreshFloor(tempFloor, roomBoundaryV2s, false);
						
						if (tempFloor.GetComponent<MeshCollider>() != null)
						{
							MeshCollider[] mcs = tempFloor.GetComponents<MeshCollider>();
							foreach (MeshCollider m in mcs)
							{
								UnityEngine.Object.Destroy(m);
							}
						}
						
						if (tempFloor.GetComponentInChildren<UILabel>() != null)
						{
							float areaNum = 0f;
							float.TryParse(tempFloor.GetComponentInChildren<UILabel>().text.Replace("㎡", string.Empty), out areaNum);
							if (areaNum < 1f)
							{
								
							}
							else
							{
								tempFloor.AddComponent<MeshCollider>();
							}
						}
						else
						{
							tempFloor.AddComponent<MeshCollider>();
						}
						
						// For a floor product in the default tile category whose numeric ID
						// exceeds ShareMethods.newDizhuanID, the 2D floor mesh is refreshed with
						// the tile size parsed from TexSize "W_H"; for example, "600_300" gives
						// 600 by 300.
						if (_tempRoom.floorTextureID != null && _tempRoom.floorTextureID.Length > 0)
						{
							Products roomPd = CSencesController.Instance.fnGetProducts(_tempRoom.floorTextureID);
							if (roomPd.proSort == ProduceSortList.defaultDiZhuanID)
							{
								ifReloadFloorTex = false;
								if (Int32.Parse(roomPd.ID) > ShareMethods.newDizhuanID)
								{
									string[] ts = _tempRoom.FloorTex.TexSize.Split('_');
									float txfieldW = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ts[0]);
									float txfieldH = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ts[1]);
									
									ShareMethods.Refresh2DFloorMesh(tempFloor, txfieldW, txfieldH);
								}
							}
						}
					}
				}
				else
				{
					// The room exists but its floor object is missing, so a floor is created the
					// same way as for a new room.
					GameObject myFloor = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors,
						DrawRoomScript.drawRoomScript.floorPrefab);
					myFloor.name = _tempRoom.gUID + "_myFloor";
					myFloor.transform.localScale = new Vector3(1, 1, 1);
					
					myFloor.tag = "Floor";
					myFloor.transform.localPosition = new Vector3(0, 0, 0);
					
					myFloor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
					
					if (!DrawRoomScript.drawRoomScript.facsimileState)
					{
						myFloor.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
					}
					else
					{
						myFloor.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
						myFloor.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
					}
					
					ShareMethods.RefreshFloor(myFloor, roomBoundaryV2s, false);
					
					if (myFloor.GetComponent<MeshCollider>() != null)
					{
						MeshCollider[] mcs = myFloor.GetComponents<MeshCollider>();
						foreach (MeshCollider m in mcs)
						{
							UnityEngine.Object.Destroy(m);
						}
					}
					
					// The collider rule differs here: a mesh with more than three vertices gets
					// one, a mesh with exactly three gets one only when they are not collinear,
					// and a mesh with fewer gets none.
					MeshFilter mfs = (MeshFilter)myFloor.GetComponent(typeof(MeshFilter));
					Mesh me = mfs.mesh;
					//兼容2d图,2顶点和三顶点斜线
					if (me.vertices.Length <= 3)
					{
						if (me.vertices.Length == 3)
						{
							Vector3 first = me.vertices[0];
							Vector3 second = me.vertices[1];
							Vector3 third = me.vertices[2];
							if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(first,
								second, third))
							{
								myFloor.AddComponent<MeshCollider>();
							}
						}
					}
					else
					{
						myFloor.AddComponent<MeshCollider>();
					}
					
					if (_tempRoom.floorTextureID != null && _tempRoom.floorTextureID.Length > 0)
					{
						Products roomPd = CSencesController.Instance.fnGetProducts(_tempRoom.floorTextureID);
						if (roomPd.proSort == ProduceSortList.defaultDiZhuanID)
						{
							ifReloadFloorTex = false;
							if (Int32.Parse(roomPd.ID) > ShareMethods.newDizhuanID)
							{
								string[] ts = _tempRoom.FloorTex.TexSize.Split('_');
								float txfieldW = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ts[0]);
								float txfieldH = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ts[1]);
								
								ShareMethods.Refresh2DFloorMesh(myFloor, txfieldW, txfieldH);
							}
						}
					}
				}
			}
			
			//刷轮廓碰撞器
			foreach (RoomWallDto theW in roomWs)
			{
				// Each boundary wall's Sprite_B label is put at the wall midpoint at z −7, once
				// per wall even when two rooms share it. setWallLabelLocalPos moves labels again
				// at the end of this method.
				if (theW != null && theW.DeleteStatus != 1 && !allUpdateWalls.Contains(theW))
				{
					GameObject myWallGO = ShareMethods.GetWallGObj(theW);
					if (myWallGO != null)
					{
						allUpdateWalls.Add(theW);
						
						RoomPointDto beginPoint = null;
						RoomPointDto endPoint = null;
						ShareMethods.GetWallBeginAndEndPoint(theW, out beginPoint, out endPoint);
					
						GameObject csSP_B = ShareMethods.GetSubGameObjectBySubName(myWallGO, "Sprite_B");
						
						Vector2 beginP = new Vector2((float)beginPoint.x, (float)beginPoint.y);
						Vector2 endP = new Vector2((float)endPoint.x, (float)endPoint.y);
	
						Vector2 newPos = Vector2.MoveTowards(beginP, endP, Vector2.Distance(beginP, endP) / 2);
						
						newPos = new Vector3(newPos.x, newPos.y, -7);
						csSP_B.transform.localPosition = newPos;
					}
				}
			}
		}
		
		//寻找被删除的房间
		List<RoomDto> deletedRooms = new List<RoomDto>();
		// Rooms still marked deleted lose their floor object and the first 3D floor and ceiling
		// whose names contain their GUID. They are removed from RoomList after this loop, because
		// a list cannot change while it is being enumerated.
		foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
		{
			if (r.DeleteStatus == 1)
			{
				GameObject fgo = ShareMethods.GetFloorGObj(r.gUID);
				if (fgo != null)
				{
					UnityEngine.Object.Destroy(fgo);
				}
				
				deletedRooms.Add(r);
				
				//3d吊顶
				GameObject deleteCeilGObj3D = null;
				foreach (GameObject fo in CHouse3D.all3DFloorParent)
				{
					if (fo.name.Contains(r.gUID))
					{
						deleteCeilGObj3D = fo;
						break;
					}
				}
				
				if (deleteCeilGObj3D != null)
				{
					CHouse3D.all3DFloorParent.Remove(deleteCeilGObj3D);
					UnityEngine.Object.Destroy(deleteCeilGObj3D);
					deleteCeilGObj3D = null;
				}
				
				deleteCeilGObj3D = null;
				foreach (GameObject co in CHouse3D.all3DCeilingParent)
				{
					if (co.name.Contains(r.gUID))
					{
						deleteCeilGObj3D = co;
						break;
					}
				}
				
				if (deleteCeilGObj3D != null)
				{
					CHouse3D.all3DCeilingParent.Remove(deleteCeilGObj3D);
					UnityEngine.Object.Destroy(deleteCeilGObj3D);
					deleteCeilGObj3D = null;
				}
			}
		}
		
		foreach (RoomDto r in deletedRooms)
		{
			ShareMethods.currentProgramData.RoomList.Remove(r);
		}
		
		//寻找被删除的房间地板,并移除所有包围线
		foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
		{
			// Lists are cleared so each entry is placed again from scratch below.
			r.BoDaXianList.Clear();
		}

		//重新加载包围线
		foreach (BoDaXianDto bd in allBds)
		{
			// Each BoDaXian entry goes to the first room whose wall-outline test returns false for
			// the mean of its points; for example, points (0,0), (100,0), (100,50) give (66.7,
			// 16.7). Entries that no room takes have their 3D and 2D objects destroyed.
			float fx = 0;
			float fy = 0;
			
			foreach (BoDaXianPointDto bp in bd.BoDaXianPoints)
			{
				fx += (float)bp.X;
				fy += (float)bp.Y;
			}
			
			bool isToRoom = false;
			foreach (RoomDto rt in ShareMethods.currentProgramData.RoomList)
			{
				if (!ShareMethods.TriangleInPolygonOuterOther(rt.WallGUIDList, new Vector2(fx/bd.BoDaXianPoints.Count,
					fy/bd.BoDaXianPoints.Count)))
				{
					rt.BoDaXianList.Add(bd);
					isToRoom = true;
					break;
				}
			}
			
			if (!isToRoom)
			{
				List<GameObject> delGObjAry = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bd, false);
				for (int i = 0; i < delGObjAry.Count; i++)
				{
					if (delGObjAry[i] == null)
					{
						continue;
					}
					GameObject.Destroy(delGObjAry[i]);
				}
				
				List<GameObject> delGObjAry2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(bd, false);
				for (int i = 0; i < delGObjAry2D.Count; i++)
				{
					if (delGObjAry2D[i] == null)
					{
						continue;
					}
					GameObject.Destroy(delGObjAry2D[i]);
				}
			}
		}
		
		//未放置在对应的房间的家居和地产工具重新放回
		foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
		{
			if (r.DeleteStatus == 1)
			{
				continue;
			}
			
			// Product ownership is rebuilt from scratch. A product's position comes from its
			// object mapped into houseAnchor space, or from its "x_y" coordinate string when it
			// has no object. A product that passes for several rooms is listed by each of them but
			// keeps the GUID of the last room checked.
			r.RoomProductDtoGUIDList.Clear();
			
			foreach (RoomProductDto rp in ShareMethods.currentProgramData.RoomProductDtoList)
			{
				if (rp.DeleteStatus == 1)
				{
					continue;
				}
				
				GameObject rpGO = ShareMethods.GetProductGObj(rp.gUID);
			
				if (rpGO != null)
				{
					Vector3 holdP = GlobalObject.houseAnchor.transform.InverseTransformPoint(rpGO.transform.position);

					Vector2 holdPV2 = new Vector2(holdP.x , holdP.y);
					if (!ShareMethods.TriangleInPolygonOuterOther(r.WallGUIDList, holdPV2))
					{
						//设置房间GUID
						rp.RoomDtoGuid = r.gUID;
						
						//保存家居变动数据到房间家居
						if (!r.RoomProductDtoGUIDList.Contains(rp.gUID))
						{
							r.RoomProductDtoGUIDList.Add(rp.gUID);
						}
					}
				}
				else
				{
					string[] ps = rp.coordinate.Split('_');
					Vector2 pv2 = new Vector2((float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ps[0]),
						(float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ps[1]));
					
					if (!ShareMethods.TriangleInPolygonOuterOther(r.WallGUIDList, pv2))
					{
						//设置房间GUID
						rp.RoomDtoGuid = r.gUID;
						
						//保存家居变动数据到房间家居
						if (!r.RoomProductDtoGUIDList.Contains(rp.gUID))
						{
							r.RoomProductDtoGUIDList.Add(rp.gUID);
						}
					}
				}
				
			}
			
			// Group products get a room GUID the same way but are not listed on the room.
			if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
			{
				foreach (HouseGroupProduct gp in ShareMethods.currentProgramData.groupProductList)
				{
					if (gp.DeleteStatus == 1)
					{
						continue;
					}

					string[] ps = gp.coordinate.Split('_');
					Vector2 pv2 = new Vector2((float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ps[0]),
						(float)DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(ps[1]));
					
					if (!ShareMethods.TriangleInPolygonOuterOther(r.WallGUIDList, pv2))
					{
						//设置房间GUID
						gp.RoomDtoGUID = r.gUID;
					}
				}
			}
		}
		
		// Counts live rooms for the comparison with oldRoomCount.
		int roomNum = 0;
		foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
		{
			if (r == null || r.DeleteStatus == 1)
			{
				continue;
			}
			roomNum++;
		}

		// Walls inside a room get their labels placed. Walls in no room take the GUID of the first
		// room listing either of their end points, then get their labels placed too.
		List<RoomWallDto> trywalls = new List<RoomWallDto>();
		//end room
		foreach (RoomWallDto wa in ShareMethods.currentProgramData.WallList)
		{
			if (wa == null || wa.DeleteStatus == 1)
			{
				continue;
			}
			bool isIn = false;
			
			foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
			{
				if (rd == null || rd.DeleteStatus == 1)
				{
					continue;
				}
				
				if (rd.WallGUIDList.Contains(wa.gUID))
				{
					isIn = true;
					setWallLabelLocalPos(wa);
					
					break;
				}
			}
			
			if (!isIn && !trywalls.Contains(wa))
			{
				trywalls.Add(wa);
			}
		}
		
		if (trywalls.Count > 0)
		{
			foreach (RoomWallDto w in trywalls)
			{
				foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
				{
					if (r.PointGUIDList.Contains(w.BeginPointGUID) || r.PointGUIDList.Contains(w.EndPointGUID))
					{
						w.RoomDtoGuid = r.gUID;
						break;
					}
				}
				
				setWallLabelLocalPos(w);
			}
		}
		
		// Leaves setRoomTypeList as a fresh empty list.
		setRoomTypeList = new List<RoomDto>(newRoomList);
		setRoomTypeList.Clear();
		
		// More live rooms than last time while drawing: draw mode ends, the last room in RoomList
		// is selected (new rooms are appended), the chain and suggestions are cleared, and plan
		// points are hidden. Example: oldRoomCount 2 and roomNum 3 trigger this; 3 and 3 do not.
		if (roomNum > oldRoomCount && DrawRoomScript.drawRoomScript.isDrawRoom)
		{
			DrawRoomScript.drawRoomScript.EndDrawRoom();
			CSencesController.Instance.fnUserDrawPoint();
			
			//点击选中创建好的房间
			int chooseRoomNum = ShareMethods.currentProgramData.RoomList.Count - 1;
			RoomDto tempRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.RoomList[chooseRoomNum].gUID);
			
			DrawRoomScript.drawRoomScript.UnselectedRoom();
			GameObject myFloorGObj = ShareMethods.GetFloorGObj(tempRoom.gUID);
			DrawRoomScript.drawRoomScript.currentChooseRoom = myFloorGObj;
			DrawRoomScript.drawRoomScript.TapSelectRoom(tempRoom);
			DORBERIX.DrawRoom.ClearLastPoint();
			
			if (current.ClosePaths != null)
			{
				CustomDrawCreateObj.instance.clearSuggestionClosingPoints(current.ClosePaths);
			}
			if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
			{
				setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
			}
			ShareMethods.showOrHidden2DRoomPoint(false);
		}
		
		// Stored for the next run, including when draw mode is off.
		oldRoomCount = roomNum;
	}
	
	/// <summary>
	/// 新建房间不允许落在已有房间内
	/// </summary>
	private bool CheckNewRoomIsInOtherRoom(List<RoomPointDto> _newPoints, List<RoomWallDto> _newWalls, bool isShareWall)
	{
		// With isShareWall set, checks each live room other than one matching the new points. The
		// new room counts as overlapping if any new point not on that room lies inside its walls,
		// or any of the room's points not among the new points lies inside the new walls. Inside
		// means TriangleInPolygonOuterOther returns false. With isShareWall false, nothing is
		// checked and false is returned.
		List<string> wallGUIDs = new List<string>();
		foreach (RoomWallDto w in _newWalls)
		{
			wallGUIDs.Add(w.gUID);
		}
		
		bool isOut = false;
		
		if (isShareWall)
		{
			foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
			{
				//自重叠
				if (r.DeleteStatus == 1 || ShareMethods.WhetherTheCurrentRoom(_newPoints, null, r))
				{
					continue;
				}
				

				int index = 0;
				
				foreach (RoomPointDto p in _newPoints)
				{
					if (r.PointGUIDList.Contains(p.gUID))
					{
						continue;
					}
					
					if (!ShareMethods.TriangleInPolygonOuterOther(r.WallGUIDList, new Vector2((float)p.x, (float)p.y)))
					{
						index++;
					}
				}
				
				if (index > 0)
				{
					isOut = true;
					break;
				}
				
				if (!isOut)
				{
					foreach (string p in r.PointGUIDList)
					{
						bool isAmongNewPoints = false;
						foreach (RoomPointDto _p in _newPoints)
						{
							if (_p.gUID == p)
							{
								isAmongNewPoints = true;
								break;
							}
						}

						if (isAmongNewPoints)
						{
							continue;
						}
						
						RoomPointDto rp = ShareMethods.GetPointDataByGUID(p);
						if (!ShareMethods.TriangleInPolygonOuterOther(wallGUIDs, new Vector2((float)rp.x, (float)rp.y)))
						{
							index++;
						}
					}
					if (index > 0)
					{
						isOut = true;
						break;
					}
				}
			}
		}

		// On overlap, rectangle mode is switched off and the user is told. The last new wall is
		// hidden and marked deleted, points are hidden, and the new walls are reloaded with room
		// detection.
		if (isOut)
		{
			DrawRoomScript.drawRoomScript.isDrawRectRoom = false;
			
			//界面提示：新建房间不允许落在已有房间内
			CSencesController.Instance.fnNewRoomInOtherRoom();
			GameObject curWGameObj = ShareMethods.GetWallGObj(_newWalls[_newWalls.Count - 1]);
			if (curWGameObj != null)
			{
				curWGameObj.SetActive(false);
			}
			_newWalls[_newWalls.Count - 1].DeleteStatus = 1;
			ShareMethods.showOrHidden2DRoomPoint(false);
		}
		
		if (isOut)
		{
			ReloadAllWall(true, true, _newWalls);
		}
		
		return isOut;
	}
}
