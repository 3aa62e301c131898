/*
 * Routes drag and tap gestures on the 2D floor plan to wall, point, room, furniture and door or
 * window handling, and drives the wall-size editing labels. Selection lives in shared fields of
 * DrawRoomScript.drawRoomScript, above all weldefenGObj, which the tap handlers set and the drag
 * handlers read. A drag on a wall or point starts only when that object was already selected by a
 * tap. Selecting a wall starts refreshRelationAthenaWalls, which turns the labels of neighbouring
 * editable walls into tappable "ChangeWallLabel" targets. clearRealtionAthenaWalls undoes those
 * label changes. WeldeFenWall reports the clicked wall through _SendJsonToIOS.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORBERIX;
public class WallCenterLineDrawScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the last instance that woke; other scripts and this class reach the handlers
	/// through it.
	/// </summary>
	public static WallCenterLineDrawScript current;
	/// <summary>
	/// Tap-hint objects created by createWallSelectAlertGObjs; they are destroyed and the list
	/// emptied by clearWallSelectAlertGObjs.
	/// </summary>
	private List<GameObject> wallSelectAlertGObjs = new List<GameObject>();
	
	/// <summary>
	/// Created once in Awake; it finds the walls whose size can change with a wall and applies new
	/// sizes.
	/// </summary>
	Athena2DWallEdit athena2DWallEdit;
	/// <summary>
	/// Neighbouring walls whose labels refreshRelationAthenaWalls changed; clearRealtionAthenaWalls
	/// uses this list to restore them and then empties it.
	/// </summary>
	private List<AthenaWall> relationAthenaWalls;
	/// <summary>
	/// Holds the wall label last tapped with the ChangeWallLabel tag, not a wall; changeWallSize
	/// reads the wall GUID two parents above it.
	/// </summary>
	private GameObject clickRelationAthenaWalls;
	/// <summary>
	/// Tip shown by refreshRelationAthenaWalls when ZFTools reports status 1, and hidden on the
	/// next WeldeFenWallOrPoint tap.
	/// </summary>
	public GameObject ChangeWallTip;
	/// <summary>
	/// The static reference and the wall editor are set here, before any Start, so gesture
	/// callbacks can use them from the first frame.
	/// </summary>
	void Awake() {
        current = this;
        athena2DWallEdit = new Athena2DWallEdit();
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Recolours the size labels of all walls editable together with selectWall. A null selectWall,
	/// or a wall with no such neighbours, changes nothing, and walls without a Sprite_B child or
	/// sprite are skipped.
	/// </summary>
	public void clearSelectWallRelationWallStatus(GameObject selectWall,int colorState){
		if (selectWall != null) {
			// Walls are looked up by the game object's name, which is used as the wall GUID. The
			// colour state colorState is applied to every editable neighbour's label.
			List<AthenaWall> relationWalls = WallCenterLineDrawScript.current.athena2DWallEdit.getCanBeModifiyWalls (AthenaWall.GetAthenaWallByGUID (selectWall.name));
			if (relationWalls.Count > 0) {
				foreach (AthenaWall athenaWall in relationWalls) {
					GameObject wallGObj = ShareMethods.GetWallGObj (ShareMethods.GetWallDataByGUID (athenaWall.GUID));
					if (wallGObj != null) {
						GameObject spriteG = ShareMethods.GetSubGameObjectBySubName (wallGObj, "Sprite_B");
						if (spriteG != null) {
							UISprite sprite = spriteG.GetComponent<UISprite> ();
							if (sprite != null) {
								UILabel label = sprite.GetComponentInChildren<UILabel> ();
								WallSizeController.Instance.SetUITextureColor (label,colorState);
							}
						}
					}
				}
			}
		}

	}
	#region 拖拽处理事件
	/// <summary>
	/// A drag that starts far enough from the last tap restarts DrawLineTo2D's tracking at the new
	/// spot. Nothing happens while a product group is being placed, while a drag is already running
	/// or while cloud light is being set.
	/// </summary>
	public void wallCenterOnDragBegin(DragGesture gesture)
	{
		if (!ShareMethods.shareMethods.isAddProductGroup) //为了支持文件 2014 在组合物体放置时不进行点击事件处理
		{
			if (!DrawRoomScript.drawRoomScript.isBeginDrag && !CHouse3D.cHouse3D.isSetCloudLight)
			{
				// A recorded finger-down position is preferred over the gesture position, because
				// the gesture is reported only after the finger has already moved.
				Vector2 dragBeginPos = Vector2.zero;
				if (DrawRoomScript.drawRoomScript.userFingerDownV2)
				{
					dragBeginPos = DrawRoomScript.drawRoomScript.fingerDownV2;
				}
				else
				{
					dragBeginPos = gesture.Position;
				}
				// Example: with tapPointDistanceNum 10, a drag beginning 12 units from lastTapPos
				// ends the old tracking and begins a new My2DDrag; at 8 units nothing is
				// restarted.
				if (Vector2.Distance(DrawLineTo2D.current.lastTapPos, dragBeginPos) > ShareMethods.tapPointDistanceNum)
				{
					DrawLineTo2D.current.OnDragMoveEnd(1, dragBeginPos);
					DrawLineTo2D.current.OnDragMoveBegin(1, dragBeginPos, My2DFingerGestureType.My2DDrag);
				}
			}
		}
	}
	/// <summary>
	/// The first update of a drag (isBeginDrag false) decides what is dragged and sets isDragWall
	/// or isDragFurniture. Later updates only forward the motion to the object chosen then.
	/// </summary>
	public void wallCenterOnDragUpdate(DragGesture gesture)
	{
		if (DrawRoomScript.drawRoomScript.isBeginDrag)
		{
			// The drag motion is forwarded on every update, even during cloud-light setting or
			// group placement, which only block moving walls and furniture.
			DrawRoomScript.drawRoomScript.MyDragMove(1, gesture.Position, gesture.DeltaMove);
			DrawLineTo2D.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
			// 拖拉物体
			if (!CHouse3D.cHouse3D.isSetCloudLight && !ShareMethods.shareMethods.isAddProductGroup) //为了支持文件 2014 在组合物体放置时不进行点击事件处理
			{
				if (DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint && !DrawRoomScript.drawRoomScript.isDrawRectRoom)
				{
					DragPoingOrWall.current.OnDragUpDate(gesture.Position);
				}
				if (!DrawRoomScript.drawRoomScript.isDragWall && DrawRoomScript.drawRoomScript.isDragFurniture)
				{
					DragFurnitureOrDoorWin.current.OnUpDateDrag();
				}
			}
		}
		else
		{
			// isBeginDrag is set before the checks below; they may reset it to false, so the next
			// update runs this decision branch again.
			DrawRoomScript.drawRoomScript.isBeginDrag = true;
			DrawRoomScript.drawRoomScript.MyDragBegin(1, gesture.Position);
			if (!CHouse3D.cHouse3D.isSetCloudLight && !ShareMethods.shareMethods.isAddProductGroup) //为了支持文件 2014 在组合物体放置时不进行点击事件处理
			{
				// 判定是否拖拉物体
				if (!DrawRoomScript.drawRoomScript.isDrawRectRoom && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint && UICamera.lastHit.collider != null)
				{
					// The hit point can be dragged only if it is the object selected by an earlier
					// tap. Hitting another point while something is selected cancels this drag
					// start.
					if (UICamera.lastHit.collider.CompareTag("Point"))//拖PNG图 和 点 都是有 "Point" 的tag 所以暂时这里要进行一次判定
					{
						GameObject _Ontaphit = UICamera.lastHit.collider.gameObject;
						// Comparing with weldefenGObj forces a tap to select the point before it
						// can be dragged.
						if (_Ontaphit == DrawRoomScript.drawRoomScript.weldefenGObj)
						{
							DragPoingOrWall.current.OnDragBeing(UICamera.lastHit.collider.gameObject, gesture.Position, false);
							DrawRoomScript.drawRoomScript.isDragWall = true;
						}
						else
						{
							// If weldefenGObj is null, isBeginDrag stays true, so later updates
							// only forward motion and nothing is moved.
							DrawRoomScript.drawRoomScript.isDragWall = false;
							if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
							{
								DrawRoomScript.drawRoomScript.isBeginDrag = false;
							}
						}
					}
					else if (UICamera.lastHit.collider.CompareTag("Wall"))
					{
						if (!DrawRoomScript.drawRoomScript.isDrawRoom) //不是在画墙状态的时候，长按墙才可以移动
						{
							GameObject _Ontaphit = null;
							// Sprite_ and BOX colliders are children of the wall object, so the
							// parent is what gets compared with the selection.
							if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX"))
							{
								_Ontaphit = UICamera.lastHit.collider.transform.parent.gameObject;
							}
							else
							{
								_Ontaphit = UICamera.lastHit.collider.gameObject;
							}
							if (_Ontaphit == DrawRoomScript.drawRoomScript.weldefenGObj)
							{
								DragPoingOrWall.current.OnDragBeing(_Ontaphit, gesture.Position, false);
								DrawRoomScript.drawRoomScript.isDragWall = true;
							}
							else
							{
								DrawRoomScript.drawRoomScript.isDragWall = false;
								if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
								{
									DrawRoomScript.drawRoomScript.isBeginDrag = false;
								}
							}
						}
					}
				}
				// A wall or point drag found above takes priority; furniture is tested only when
				// no wall drag was started.
				if (!DrawRoomScript.drawRoomScript.isDragWall) // 如果当前拖拽的不是墙壁，则进行拖拽物体的判断，因为拖拽墙壁的优先级比较高
				{
					GameObject hitProductGObj = null;
					// A product DrawLineTo2D already picked up on tap wins over a fresh overlap
					// test at the gesture position.
					if (DrawLineTo2D.current.currentDrawLine2DProductObj != null) //判定在 DrawLineTo2D 中，有点击到物体则获取到物体的gameobjec．
					{
						hitProductGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
					}
					else
					{
						hitProductGObj = ShareMethods.OverlapProductSuperstratum(gesture.Position);
					}
					// Dragging needs both a product under the finger and a current selection.
					// Otherwise the else branch drops a product selection but keeps a selected
					// wall or point.
					if (hitProductGObj != null && DrawRoomScript.drawRoomScript.weldefenGObj != null)
					{
						// Default door, window and opening tags count as draggable only when
						// ProviderType and basicsProviderType are both 1.
						if (hitProductGObj.CompareTag("Furniture") || hitProductGObj.CompareTag("Door") || hitProductGObj.CompareTag("Window") || hitProductGObj.CompareTag("Hole")
							|| ((hitProductGObj.CompareTag("2DDefaultDoorTag") || hitProductGObj.CompareTag("2DDefaultWinTag") || hitProductGObj.CompareTag("2DDefaultYaKouTag"))
								&& (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)))
						{
							HouseGroupProduct weldefenInGroup = null;
							HouseGroupProduct weldefenLevel1Group = null;
							ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(DrawRoomScript.drawRoomScript.weldefenGObj.name, out weldefenInGroup, out weldefenLevel1Group);
							// When the selected product sits in a level-1 group, any product of
							// that same group can be dragged. Example: selecting one chair of a
							// table set lets a drag on the table move it, while a drag on an item
							// outside the set clears the selection.
							if (weldefenLevel1Group != null)
							{
								HouseGroupProduct hitInGroup = null;
								HouseGroupProduct hitLevel1Group = null;
								ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(hitProductGObj.name, out hitInGroup, out hitLevel1Group);
								// hitLevel1Group must be checked for null first, because an
								// ungrouped hit product has no GUID to compare.
								if (hitLevel1Group != null && weldefenLevel1Group.GUID == hitLevel1Group.GUID)
								{
									DragFurnitureOrDoorWin.current.OnBeingDrag(hitProductGObj);
									DrawRoomScript.drawRoomScript.isDragFurniture = true;
								}
								else
								{
									DrawRoomScript.drawRoomScript.weldefenGObj = null;
									DrawLineTo2D.current.clearCurDrawLine2DProduct();
								}
							}
							else if (DrawRoomScript.drawRoomScript.weldefenGObj == hitProductGObj)
							{
								// Outside a group, only the selected product itself can be
								// dragged.
								DragFurnitureOrDoorWin.current.OnBeingDrag(hitProductGObj);
								DrawRoomScript.drawRoomScript.isDragFurniture = true;
							}
							else 
							{
								// Any other product cancels the drag and clears the selection in
								// both this script and DrawLineTo2D.
								DrawRoomScript.drawRoomScript.isDragFurniture = false;
								DrawRoomScript.drawRoomScript.isBeginDrag = false;
								hitProductGObj = null;
								DrawRoomScript.drawRoomScript.weldefenGObj = null;
								DrawLineTo2D.current.clearCurDrawLine2DProduct();
							}
						}
					}
					else
					{
						// Wall and point selections stay selected here so that a later drag on
						// them can still start.
						if (DrawRoomScript.drawRoomScript.weldefenGObj != null && !DrawRoomScript.drawRoomScript.weldefenGObj.CompareTag("Wall") && !DrawRoomScript.drawRoomScript.weldefenGObj.CompareTag("Point"))
						{
							DrawRoomScript.drawRoomScript.weldefenGObj = null;
						}
						DrawLineTo2D.current.clearCurDrawLine2DProduct();
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Finishes every drag: hides the selection markers, ends the drag in DrawRoomScript, then
	/// commits a wall or furniture move if one started in wallCenterOnDragUpdate.
	/// </summary>
	public void wallCenterOnDragEnd(DragGesture gesture)
	{
		// Parks the point markers at a far-off position instead of deactivating them; the tap
		// handlers move them back under a chosen point.
		GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
		GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
		DrawRoomScript.drawRoomScript.isBeginDrag = false;

		
		DrawRoomScript.drawRoomScript.MyDragEnd(1, gesture.Position);
		if (!CHouse3D.cHouse3D.isSetCloudLight && !ShareMethods.shareMethods.isAddProductGroup) //为了支持文件 2014 在组合物体放置时不进行点击事件处理
		{
			//拖拽墙壁
			if (DrawRoomScript.drawRoomScript.isDragWall && !DrawRoomScript.drawRoomScript.isDragFurniture && !FastLoadShowRoom.current.isFastLoad && !DrawRoomScript.drawRoomScript.isBeginFacsimileScanning && !DrawRoomScript.drawRoomScript.lockWallAndPoint)
			{
				// The wall move is committed through DragPoingOrWall only in ProviderVersion 1
				// outside rectangle-room drawing. isDragWall is cleared in every case, so the
				// furniture block below can also run.
				if (!DrawRoomScript.drawRoomScript.isDrawRectRoom && ShareMethods.currentProgramData.ProviderVersion == 1)
				{
					DragPoingOrWall.current.OnDragEnd(gesture.Position, false);
				}
				DrawRoomScript.drawRoomScript.isDragWall = false;
			}
			//拖拽物体
			if (!DrawRoomScript.drawRoomScript.isDragWall && DrawRoomScript.drawRoomScript.isDragFurniture)
			{
				// After the move, the wall size labels are refreshed for the drop position.
				DragFurnitureOrDoorWin.current.OnEndDrag();
				DrawLineTo2D.current.refreshWallSize(gesture.Position);
				DrawRoomScript.drawRoomScript.isDragFurniture = false;
				
			}
		}
		// The magnifier is hidden after every drag, including one blocked by group placement or
		// cloud-light setting.
		if (DrawRoomScript.drawRoomScript.magnifierObj.activeSelf)
		{
			DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
		}
	}

	#endregion

	#region 点击处理事件

	/// <summary>
	/// Handles a tap while a room is being drawn. In click mode the tap adds a point or accepts a
	/// closing path. Otherwise it drops the last point, or finishes the drawing when no last point
	/// is left.
	/// </summary>
	public void WeldeFenDrawRoomPoint(TapGesture gesture)
	{
		ShareMethods.shareMethods.AddLogStrMessage("WeldeFenDrawRoomPoint 11");
		//两种模式：画墙模式，选择模式 (W D模式)
		if (current.isProhibitGesture())
		{
			return;
		}
		// Both choose-state markers are moved away first, so no old selection marker stays visible
		// during drawing.
		if (GlobalObject.pointChooseState != null)
		{
			GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);

		}
		if (GlobalObject.wallChooseState != null)
		{
			GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
		}
		//如果是DraW状态
		if (DrawRoomScript.drawRoomScript.isMouseLeftBtnClick)
        {
            ShareMethods.shareMethods.AddLogStrMessage("WeldeFenDrawRoomPoint 22");
            // A tap on anything other than a ClosingBtn collider creates a new point. A closing
            // button, or a tap that hits no collider, goes to the else branch.
            if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.CompareTag("ClosingBtn"))
            {
                DrawHouseImage.current.ClickedCreatePoint(gesture);
            }
            else
            {
                GameObject closeBtnGObj = UICamera.lastHit.transform != null ? UICamera.lastHit.transform.gameObject : null;
                // The button is matched by its object name against each path's closeBtnGUID. Only
                // the first match is created, and the suggested closing points are then cleared in
                // all cases.
                if (DrawHouseImage.current.ClosePaths != null && closeBtnGObj != null)
                {
                    foreach (ClosePathDto closePath in DrawHouseImage.current.ClosePaths)
                    {
                        if (closePath == null)
                        {
                            continue;
                        }
                        if (closeBtnGObj.name == closePath.closeBtnGUID)
                        {
                            CustomDrawCreateObj.instance.CreateClosingElectPath(closePath, true);
                            break;
                        }
                    }
                    if (DrawHouseImage.current.ClosePaths != null)
                    {
                        CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("WeldeFenDrawRoomPoint 33");
            // The first tap only drops the pending last point. A second tap, with no last point
            // left, ends drawing.
            if (DrawRoomScript.drawRoomScript._lastPoint != null)
            {
                DrawRoomScript.drawRoomScript._lastPoint = null;
                DrawRoom.ClearLastPoint();
            }
            else if (DrawRoomScript.drawRoomScript._lastPoint == null)
            {
                //如果没有最后一个点，则单击需要表示绘制完毕
                ShareMethods.shareMethods.AddLogStrMessage("WeldeFen isDrawRoom _lastPoint == null");
                // Before ending, the camera is framed on the plan's PointList at 2800; on iOS only
                // the framing happens here.
                DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
                if (!ShareMethods.CheckPlatformIsiOS())
                {
                    DrawRoomScript.drawRoomScript.EndDrawRoom();
                }
            }
        }
    }
	/// <summary>
	/// Toggles room selection: a room other than the current one is selected, and a second tap on
	/// the selected room clears it. A tap on littleMapTexture keeps the selection. UnselectedRoom
	/// is called first in every case, so at most one room stays highlighted.
	/// </summary>
	public void WeldeFenRoomFloor(string name)
	{
		DrawRoomScript.drawRoomScript.UnselectedRoom();
		// name is the room GUID; an empty currentClickRoomGUID means no room is selected yet.
		if (ShareMethods.currentClickRoomGUID == string.Empty || ShareMethods.currentClickRoomGUID != name)
		{
			RoomDto currRoom = ShareMethods.GetRoomDtoDataByGUID(name);
			DrawRoomScript.drawRoomScript.TapSelectRoom(currRoom);
		}
		else if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
		{
			//如果当前点击的是已选中的房间，则取消选择
			DrawRoomScript.drawRoomScript.UnselectedRoom();
			ShareMethods.currentClickRoomGUID = string.Empty;
			DrawRoomScript.drawRoomScript.currentChooseFloor = null;
			DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
		}
		DrawLineTo2D.current.clearAllTapGObj();
	}
	/// <summary>
	/// Applies size to the selected wall through athena2DWallEdit. If a neighbour's size label was
	/// tapped, that neighbour is passed as the second wall; otherwise the selected wall is passed
	/// twice.
	/// </summary>
	public  void changeWallSize(int size){
		// clickRelationAthenaWalls is the tapped label; its parent's parent is the wall object,
		// whose name is used as the wall GUID.
		if (DrawRoomScript.drawRoomScript.weldefenGObj != null&& clickRelationAthenaWalls!=null && clickRelationAthenaWalls.transform.parent!=null) {
			athena2DWallEdit.setWallSize(size, AthenaWall.GetAthenaWallByGUID(DrawRoomScript.drawRoomScript.weldefenGObj.name), AthenaWall.GetAthenaWallByGUID(clickRelationAthenaWalls.transform.parent.parent.name));
		} else if(DrawRoomScript.drawRoomScript.weldefenGObj!=null) {
			AthenaWall athenaWall=AthenaWall.GetAthenaWallByGUID (DrawRoomScript.drawRoomScript.weldefenGObj.name);
			athena2DWallEdit.setWallSize(size,athenaWall, athenaWall);
		}
		
	}
	/// <summary>
	/// Passes an externally supplied size string straight to WallSizeController.
	/// </summary>
	public void ExternalSettingWallSize(string value)
    {
		WallSizeController.Instance.ExternalWallSize(value);
	}
	/// <summary>
	/// Handles a tap in select mode on a neighbour's size label, a wall or a point. A label tap
	/// only retargets the size edit. A wall or point tap first restores all neighbour labels.
	/// </summary>
	public  void WeldeFenWallOrPoint()
	{
		ChangeWallTip.SetActive (false);
		ShareMethods.shareMethods.AddLogStrMessage ("WeldeFenWallOrPoint 00");
		//点击线段处理
		if(UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("ChangeWallLabel"))
        {
			// The previously tapped label goes back to colour state 1 before the new one is
			// stored, so only one label carries the picked state.
			if(clickRelationAthenaWalls!=null)
				{
					
					UISprite sprite = clickRelationAthenaWalls.GetComponent<UISprite>();
					if (sprite != null)
					{
						UILabel label = sprite.GetComponentInChildren<UILabel>();
						WallSizeController.Instance.SetUITextureColor(label , 1);
					}
				}
			// Returning early keeps relationAthenaWalls and their label changes, so changeWallSize
			// can use the picked neighbour.
			clickRelationAthenaWalls = UICamera.lastHit.collider.gameObject;
			if (clickRelationAthenaWalls.GetComponent<UILabel>() != null)
			{
				UILabel label = clickRelationAthenaWalls.GetComponent<UILabel>();
				WallSizeController.Instance.InitLabelCompent(label, false);
				// Setting displayedWallSelectAlert to 1 stops refreshRelationAthenaWalls from
				// creating tap hints for the rest of the plan's session.
				ShareMethods.currentProgramData.displayedWallSelectAlert = 1;
				clearWallSelectAlertGObjs();
			}
			return;
		}
		// Runs before the wall and point branches, so a new selection never keeps the old
		// neighbour label state.
		clearRealtionAthenaWalls();
		ShareMethods.shareMethods.AddLogStrMessage ("WeldeFenWallOrPoint 11");
		// With null, setWallChooseStatus selects the wall from UICamera.lastHit; WeldeFenWall then
		// reports it and starts the neighbour refresh.
		if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Wall"))
		{
			setWallChooseStatus(null , false);
			WeldeFenWall(null,null,null);
		}
		//点击点处理
		else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Point"))
		{
			ShareMethods.shareMethods.AddLogStrMessage ("WeldeFenWallOrPoint 33");
			// A point is selected by pointing weldefenGObj at it, so a drag on the same point can
			// start in wallCenterOnDragUpdate.
			DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
			ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen UICamera.lastHit.collider.tag == Point");
			DrawRoomScript.drawRoomScript.currentChoosePoint = UICamera.lastHit.collider.gameObject;
			// The marker takes the point's x and y with z at -15.
			GlobalObject.pointChooseState.transform.localPosition = new Vector3 (DrawRoomScript.drawRoomScript.currentChoosePoint.transform.localPosition.x, DrawRoomScript.drawRoomScript.currentChoosePoint.transform.localPosition.y, -15);


			// Marker and collider are enlarged to the selected sizes from PlatformDefaultValue,
			// which makes the chosen point easier to grab.
			GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().width = PlatformDefaultValue.pointSelectedSize;
			GlobalObject.pointChooseState.transform.GetComponent<UIWidget>().height = PlatformDefaultValue.pointSelectedSize;
			BoxCollider boxCollider = DrawRoomScript.drawRoomScript.currentChoosePoint.GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("WeldeFenWallOrPoint 33 aa");
				boxCollider.size = new Vector3 (PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, -15);
				DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;
			}

		}
		ShareMethods.shareMethods.AddLogStrMessage ("WeldeFenWallOrPoint end");
	}
	/// <summary>
	/// Coroutine that turns the labels of the walls editable with the selected wall into tappable
	/// ChangeWallLabel targets. The three GUIDs name a wall whose size just changed; it picks which
	/// neighbour label is highlighted. The alerts are cleared and the tip is shown at once, and the
	/// label changes wait for the end of the frame.
	/// </summary>
	public IEnumerator refreshRelationAthenaWalls(string changeSizeWallGUID,string changeSizeWallSPGUID,string changeSizeWallEPGUID){
		clearWallSelectAlertGObjs ();
		if (ZFTools.getShowWallSelectAlertStringStatus () == 1) {
			ChangeWallTip.SetActive (true);
			ZFTools.setShowWallSelectAlertStringStatus (0);
		}
		//等待刷新
		yield return new WaitForEndOfFrame();
		// The old list is emptied without restoring its labels; clearRealtionAthenaWalls is what
		// restores them.
		if (relationAthenaWalls != null) {
			relationAthenaWalls.Clear ();
		}
		// With no selected wall the list keeps its old reference, so the loop below can run on an
		// emptied or old list.
		if(DrawRoomScript.drawRoomScript.weldefenGObj!=null){
			relationAthenaWalls = athena2DWallEdit.getCanBeModifiyWalls (AthenaWall.GetAthenaWallByGUID (DrawRoomScript.drawRoomScript.weldefenGObj.name));
		}
		if(relationAthenaWalls != null&& relationAthenaWalls.Count>0){
			//找主动点击进来的墙壁对象
			string searchWallGUID=null;
			// Search order: an exact GUID match first, then the first neighbour sharing an
			// endpoint with the changed wall. Example: a changed wall from P1 to P2 and neighbours
			// A (P2 to P3) and B (P3 to P4) give A when the changed GUID itself is not among them.
			if (changeSizeWallGUID != null && changeSizeWallSPGUID != null && changeSizeWallEPGUID != null) {
				foreach (AthenaWall athenaW in relationAthenaWalls) {
					if (athenaW.GUID == changeSizeWallGUID) {
						searchWallGUID = athenaW.GUID;
						break;
					}
				}
				if (searchWallGUID == null) {
					foreach (AthenaWall athenaW in relationAthenaWalls) {
						if (athenaW.StartingPoint == changeSizeWallSPGUID || athenaW.StartingPoint == changeSizeWallEPGUID) {
							searchWallGUID = athenaW.GUID;
							break;
						} else if (athenaW.EndingPoint == changeSizeWallSPGUID || athenaW.EndingPoint == changeSizeWallEPGUID) {
							searchWallGUID = athenaW.GUID;
							break;
						} 
					}
				}
			}

			// Each neighbour label gets a larger font, a ChangeWallLabel tag, a depth above the
			// walls, an enabled collider and a trimmed text; clearRealtionAthenaWalls reverses
			// these settings.
			foreach (AthenaWall athenaWall in relationAthenaWalls) {
				GameObject wallGObj = ShareMethods.GetWallGObj (ShareMethods.GetWallDataByGUID (athenaWall.GUID));
				if (wallGObj != null) {
					GameObject spriteG = ShareMethods.GetSubGameObjectBySubName (wallGObj, "Sprite_B");
		
					Vector3 spriteGLocal=spriteG.transform.localPosition;

					BoxCollider spriteGLoc = spriteG.GetComponent<BoxCollider> ();
					Vector3 spriteGsize = spriteGLoc.size;
					// The collider's y size is set to the label height and the old y size moves
					// into z.
					spriteGLoc.size =new Vector3(spriteGsize.x,PlatformDefaultValue.wallLabelHeight,spriteGsize.y);



					if (spriteG != null) {
						UISprite sprite = spriteG.GetComponent<UISprite> ();
						if (sprite != null) {
							UILabel label = sprite.GetComponentInChildren<UILabel> ();
							// Depth 19 for the label and 18 for its texture draws them above walls
							// and other labels, so a tap on it hits the label collider.
							label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;
							// The tag change makes later taps on this label take the
							// ChangeWallLabel branch in WeldeFenWallOrPoint instead of being treated
							// as a wall tap.
							label.transform.tag = "ChangeWallLabel";

							label.transform.localPosition = new Vector3 (0, 0, -30);
							label.depth = 19;
							label.GetComponentInChildren<UITexture> ().depth = 18;
							label.GetComponent<BoxCollider> ().enabled = true;
							string labTextValue = label.text;
							// Keeps the text before the first 'm'; a label reading 3600mm becomes
							// 3600, and text with no 'm' stays unchanged.
							labTextValue = labTextValue.Split ('m') [0];
							label.text = labTextValue;

							WallSizeController.Instance.SetUITextureColor(label, 1);
							GameObject bg =ShareMethods.GetSubGameObjectBySubName(label.gameObject, "bg");
							if (bg != null) {
								bg.transform.localScale = new Vector3 (1f, 1f, 1f);
								// The background width grows with the text. Example: four
								// characters at font size 30 give a width of 120.
								bg.GetComponent<UIWidget>().width = labTextValue.Length*label.fontSize;
								bg.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
							}
							// The label of the wall found by the search above gets an opaque white
							// texture, so it stands out from the colour state 1 set on the others.
							if(searchWallGUID!=null && athenaWall.GUID==searchWallGUID){
								UITexture uitexture = label.gameObject.transform.GetComponentInChildren<UITexture> ();
								if (uitexture != null) {
									uitexture.color = new Color (1, 1, 1, 1);
								}
							}
							// The tap alerts are created only until the user has picked a label
							// once; WeldeFenWallOrPoint then sets displayedWallSelectAlert to 1.
							if (ShareMethods.currentProgramData.displayedWallSelectAlert == 0) {
								createWallSelectAlertGObjs (bg);
							}
					} 
					}
				}
			}
			}
	}
	/// <summary>
	/// Adds one tap-hint animation under GlobalObject.lines at the position of pointGObj and
	/// records it for clearWallSelectAlertGObjs.
	/// </summary>
	private void createWallSelectAlertGObjs(GameObject pointGObj){
		GameObject alertGObj =NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallSelectAlertAnimationPrefab);
		alertGObj.transform.position = pointGObj.transform.position;
		alertGObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		// Scaling by the inverse of houseAnParent's x scale keeps the hint the same on-screen size
		// at any zoom. Example: a parent scale of 0.5 gives 2. The negative y also flips the hint
		// vertically.
		float _myKScale=1/DrawRoomScript.drawRoomScript.houseAnParent.localScale.x;
		alertGObj.transform.localScale = new Vector3(_myKScale,-1f * _myKScale,_myKScale);
		// The hint is four times the selected label font size. Example: font size 30 gives a 120
		// by 120 hint.
		alertGObj.GetComponent<UIWidget>().width = PlatformDefaultValue.wallLabelSelectedFontSize* 4;
		alertGObj.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelSelectedFontSize* 4;
		// The alpha setting is read on a 0–255 scale. Example: 128 becomes about 0.5 opacity.
		alertGObj.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, PlatformDefaultValue.wallSelectAlertAlphaNum/255f);
		wallSelectAlertGObjs.Add (alertGObj);

	}
	/// <summary>
	/// Destroys every hint and empties the list, so later clears find nothing and do nothing.
	/// </summary>
	private void clearWallSelectAlertGObjs(){
		if (wallSelectAlertGObjs != null && wallSelectAlertGObjs.Count > 0) {
			foreach(GameObject alertGObj in wallSelectAlertGObjs){
				UnityEngine.Object.Destroy (alertGObj);
			}
			wallSelectAlertGObjs.Clear ();
		}
	}
	/// <summary>
	/// Restores every label changed by refreshRelationAthenaWalls, drops the picked label, removes
	/// the tap hints and reloads the wall marking lines. The lines are reloaded even when there was
	/// nothing to restore.
	/// </summary>
	public  void clearRealtionAthenaWalls(){
		clearWallSelectAlertGObjs ();
		//恢复原来的名称
		clickRelationAthenaWalls = null;
		// Each Sprite_B goes back to the Wall tag, z -7 and a collider y size of 20. The labels
		// lose the ChangeWallLabel tag, drop to depth 9 and have their colliders disabled, so taps
		// reach the walls again.
		if (relationAthenaWalls != null && relationAthenaWalls.Count > 0) {
			foreach (AthenaWall athenaWall in relationAthenaWalls) {
				
				GameObject wallGObj = ShareMethods.GetWallGObj (ShareMethods.GetWallDataByGUID (athenaWall.GUID));
				if (wallGObj != null) {
					GameObject spriteG = ShareMethods.GetSubGameObjectBySubName (wallGObj, "Sprite_B");
					// This restore code reads Sprite_B before any null check, so each listed wall
					// must still have that child.
					spriteG.transform.tag = "Wall";

					Vector3 spriteGLocal=spriteG.transform.localPosition;
					spriteG.transform.localPosition = new Vector3(spriteGLocal.x,spriteGLocal.y,-7);
					BoxCollider spriteGLoc = spriteG.GetComponent<BoxCollider> ();
					Vector3 spriteGsize = spriteGLoc.size;
					spriteGLoc.size =new Vector3(spriteGsize.x,20,spriteGsize.y);

					if (spriteG != null) {
						UISprite sprite = spriteG.GetComponent<UISprite> ();
						if (sprite != null) {
							UILabel label = sprite.GetComponentInChildren<UILabel> ();
							label.fontSize = PlatformDefaultValue.wallLabelFontSize;
							label.transform.tag = "Wall";
							label.depth = 9;
							label.GetComponentInChildren<UITexture>().depth=9;
							label.transform.localPosition = new Vector3 (0, 0, 0);
							label.color = PlatformDefaultValue.wallLabelFontColor;
							label.GetComponent<BoxCollider>().enabled=false;
							// UnSelect is cleared and colour state 0 is applied, which sets the
							// labels apart from the state 1 used while editing.
							WallSizeController.Instance.UnSelect = false;
							WallSizeController.Instance.SetUITextureColor(label, 0);
						}
					}
				}
			}
			relationAthenaWalls.Clear ();
		}
		// Runs on every call, also when no neighbours were listed.
		DrawRoomScript.drawRoomScript.ReloadWallMarkingLine (); //重新加载墙壁标记线
	}
    /// <summary>
    /// Reports the selected wall as a ClickWall change with its thickness, length and orientation.
    /// The three GUIDs are passed to refreshRelationAthenaWalls to pick the highlighted neighbour.
    /// Nothing is sent without a selected wall that has wall data.
    /// </summary>
    public void WeldeFenWall(string changeSizeWallGUID,string changeSizeWallSPGUID,string changeSizeWallEPGUID)
    {
		// The coroutine runs up to its end-of-frame wait right here, so the label changes come
		// after the message below is sent.
		if (DrawRoomScript.drawRoomScript.weldefenGObj != null) {
			StartCoroutine (refreshRelationAthenaWalls(changeSizeWallGUID,changeSizeWallSPGUID,changeSizeWallEPGUID));
		}

		ChangeType changeType = new ChangeType ();
		ShareMethods.shareMethods.AddLogStrMessage("WeldeFenWallOrPoint 22");
		RoomWallDto _currRoomWallDto = null;
		if (DrawRoomScript.drawRoomScript.weldefenGObj != null)
		{
			_currRoomWallDto = ShareMethods.GetWallDataByGUID (DrawRoomScript.drawRoomScript.weldefenGObj.name);
		}
		if (_currRoomWallDto != null)
		{
			changeType.methodType = "ClickWall";
			// The stored thickness is multiplied by ten before it is sent.
			changeType.paramsAry.Thickness=_currRoomWallDto.thickness * 10;
			RoomPointDto _wallS = null;
			RoomPointDto _wallE = null;
			ShareMethods.GetWallBeginAndEndPoint(_currRoomWallDto, out _wallS, out _wallE);
			if (_wallS != null && _wallE != null)
			{
				Vector2 _v2s = new Vector2((float)_wallS.x, (float)_wallS.y);
				Vector2 _v2e = new Vector2((float)_wallE.x, (float)_wallE.y);
				float _wallleng = Vector2.Distance(_v2s, _v2e);
				// The display length is the default; it is replaced only when the wall's label
				// text parses as a whole number.
				changeType.paramsAry.length = ShareMethods.getWallDisplayLengt(DrawRoomScript.drawRoomScript.weldefenGObj.name);
				GameObject wallGObj = ShareMethods.GetWallGObj (_currRoomWallDto);
				if (wallGObj != null) {
					GameObject spriteG = ShareMethods.GetSubGameObjectBySubName (wallGObj, "Sprite_B");
					if (spriteG != null) {
						UISprite sprite = spriteG.GetComponent<UISprite> ();
						if (sprite != null) {
							UILabel label = sprite.GetComponentInChildren<UILabel> ();
							if (label != null) {
								int currWallLength = 0;
								// A text such as 3600 replaces the length; a text that still holds
								// non-digits fails TryParse, and the display length stays.
								if (int.TryParse (label.text, out currWallLength)) {
									changeType.paramsAry.length = currWallLength;
								}
							}
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage ("WeldeFenWallOrPoint 22 aa");
			//重置高度
			if(ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.weldefenGObj.GetComponent<UITexture>() != null && DrawRoomScript.drawRoomScript.weldefenGObj.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
			{
				// In ProviderVersion 2 the selected wall texture's height is set back to 8.
				DrawRoomScript.drawRoomScript.weldefenGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
				                                   
			}
			//根据墙壁已有的属性，来确定画墙的方向
			int _hoxiang = Mathf.Abs((int)ShareMethods.GetWallAngle(null, DrawRoomScript.drawRoomScript.weldefenGObj.name));
			if (_hoxiang < 45 || (_hoxiang < 225 && _hoxiang > 135) || _hoxiang > 315)
			{
				changeType.paramsAry.changeType = "0";
			}
			else
			{
				changeType.paramsAry.changeType = "1";

			}
			// In measuring mode the wall is still selected and the neighbour labels still refresh;
			// only the message is skipped.
			if (!ShareMethods.shareMethods.isMeasuringDistance) //如果是测量距离模式 则点击墙壁不需要执行任何代码
			{
				DrawRoomScript.drawRoomScript._SendJsonToIOS(changeType);
			}
		}
	}
	/// <summary>
	/// Tap in select mode on products and openings. The branches are tested in order, and the first
	/// match sets weldefenGObj and starts a one-tap in DrawLineTo2D. A tap that matches none clears
	/// DrawLineTo2D's tap objects.
	/// </summary>
	public void WeldeFenDoorWinOrFurniture(TapGesture gesture)
	{
		// In measuring mode a wall tap becomes a measuring start point instead of a wall
		// selection.
		if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Wall") && ShareMethods.shareMethods.isMeasuringDistance)
		{
			DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
			DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;

		}
		else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("Furniture"))
		{

			// Furniture-tagged objects that have a RoomFloorMark under their name are ignored.
			GaiaDrawingEnginee.Attachment.RoomFloorMark roomFloorMarkDto = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(UICamera.lastHit.collider.gameObject.name);
			if (roomFloorMarkDto == null) //如果是 铺贴，则进行不处理
			{
				DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
				ShareMethods.shareMethods.AddLogStrMessage("WeldeFen UICamera.lastHit.collider tag Furniture");
				DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
				
				DrawLineTo2D.current.refreshWallSize(gesture.Position);
                // The selection is replaced with the product DrawLineTo2D picked from the tap, so
                // it may differ from the hit collider or become null.
                DrawRoomScript.drawRoomScript.weldefenGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
            }
        }

        else if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("Door") || UICamera.lastHit.collider.CompareTag("Window") || UICamera.lastHit.collider.CompareTag("Hole")))
		{
			// Door, Window and Hole taps are ignored when ProviderType is 1 and basicsProviderType
			// is 2.
			if (!(ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2))
			{
				DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
				ShareMethods.shareMethods.AddLogStrMessage("WeldeFen UICamera.lastHit.collider tag  Door");
				DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
				DrawLineTo2D.current.refreshDoorWallSize(gesture.Position);
			}
		}
		else if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") || UICamera.lastHit.collider.CompareTag("2DDefaultWinTag") || UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
			&& ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
		{
			DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
			ShareMethods.shareMethods.AddLogStrMessage("WeldeFen UICamera.lastHit.collider tag  Door");
			DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
			DrawLineTo2D.current.refreshDoorWallSize(gesture.Position);
		}
		//-------  拉取户型图
		else if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform.parent.name.Equals("MargineLine"))
		{
			// A MargineLine child with exactly one child named Cube is taken as a loading box and
			// chosen for download; other MargineLine children are handled like a product tap.
			if (UICamera.lastHit.collider.transform.childCount == 1 && UICamera.lastHit.collider.transform.GetChild(0).name == "Cube")
			{
				DrawLineTo2D.current.LoadingBox2D = UICamera.lastHit.collider.gameObject;
				DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = UICamera.lastHit.collider.name;
				CSencesController.Instance.fnDeleteLoadingBoxMessage();
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("WeldeFen UICamera.lastHit.collider tag Furniture");
				DrawLineTo2D.current.OnDragMoveBegin(1, gesture.Position, My2DFingerGestureType.My2DOneTap);
				
				DrawLineTo2D.current.refreshWallSize(gesture.Position);
			}
		}
		else
		{
			// With no matching hit, all tap selections in DrawLineTo2D are cleared, but
			// weldefenGObj is kept.
			ShareMethods.shareMethods.AddLogStrMessage("WeldeFen clearAllTapGObj");
			DrawLineTo2D.current.clearAllTapGObj();
		}
	}
	

	


	#endregion
	
	#region 系统中EDIT部分
	/// <summary>
	/// Both branches return false, so callers such as WeldeFenDrawRoomPoint go on handling the
	/// gesture.
	/// </summary>
	public bool isProhibitGesture()
    {
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            return false;
        }
        return false;
		
	}
	#endregion
	
	#region 处理编辑选中部分
	/// <summary>
	/// Sets currentChooseWall and weldefenGObj either to wallGObj or, when it is null, to the wall
	/// under UICamera.lastHit, then tints it green. isDrawRoomSelectWall true leaves the colour
	/// unchanged.
	/// </summary>
	public void setWallChooseStatus(GameObject wallGObj,bool isDrawRoomSelectWall)
    {
        // A non-null wallGObj is used as is. With null and no last hit, the previous selection is
        // kept and tinted again.
        if (wallGObj != null)
        {
            DrawRoomScript.drawRoomScript.currentChooseWall = wallGObj;
           
            DrawRoomScript.drawRoomScript.weldefenGObj = wallGObj;
        }
        else
        {
            if (UICamera.lastHit.collider != null)
            {
                //如果当前点击的是点，则需要判定它上层是否为墙壁
                if (UICamera.lastHit.collider.name.Contains("Sprite_") || UICamera.lastHit.collider.name.Contains("BOX"))
                {
                    // A Sprite_ or BOX collider with no parent leaves the selection unchanged.
                    if (UICamera.lastHit.collider.gameObject.transform.parent != null)
                    {
                        DrawRoomScript.drawRoomScript.currentChooseWall = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                        
                        DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                    }
                }
                else
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall = UICamera.lastHit.collider.gameObject;
                  
                    DrawRoomScript.drawRoomScript.weldefenGObj = UICamera.lastHit.collider.gameObject;
                }
            }
        }
        //-----SDK---法线图---
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            // Only ProviderVersion 1 calls ChooseWallSetState and tints just the Renderer; other
            // versions tint the UITexture and the Renderer.
            DrawRoomScript.drawRoomScript.ChooseWallSetState(DrawRoomScript.drawRoomScript.currentChooseWall);

			if (DrawRoomScript.drawRoomScript.weldefenGObj != null && DrawRoomScript.drawRoomScript.weldefenGObj.transform.GetComponent<UnityEngine.Renderer>() != null && !isDrawRoomSelectWall)
            {
                DrawRoomScript.drawRoomScript.weldefenGObj.transform.GetComponent<UnityEngine.Renderer>().material.color = Color.green;
            }
        }
        else //----SDK---平面3D2档---3d二档
        {
            // Each component is checked separately, so an object with only one of them still gets
            // tinted.
            if (DrawRoomScript.drawRoomScript.weldefenGObj != null && DrawRoomScript.drawRoomScript.weldefenGObj.transform.GetComponent<UITexture>() != null && !isDrawRoomSelectWall)
            {
                DrawRoomScript.drawRoomScript.weldefenGObj.transform.GetComponent<UITexture>().color = Color.green;
            }
            if (DrawRoomScript.drawRoomScript.weldefenGObj != null && DrawRoomScript.drawRoomScript.weldefenGObj.transform.GetComponent<UnityEngine.Renderer>() != null && !isDrawRoomSelectWall)
            {
                DrawRoomScript.drawRoomScript.weldefenGObj.transform.GetComponent<UnityEngine.Renderer>().material.color = Color.green;
            }
        }
    }
    /// <summary>
    /// Selects the wall under the last hit, then passes the long-press delete request to
    /// CSencesController.
    /// </summary>
    public void longPressDeleteWall()
    {
        setWallChooseStatus(null , false);
        CSencesController.Instance.fnLongpressDeleteWall3DtoIOS();
    }
	/// <summary>
	/// Selects the room with the same toggle as a tap, then passes the delete request on; a second
	/// long press on the selected room clears the selection before the request.
	/// </summary>
	public void longPressDeleteRoom(string name)
	{
		WeldeFenRoomFloor(name);
		CSencesController.Instance.fnLongpressDeleteRoom3DtoIOS();
	}
	
	/// <summary>
	/// IOS 内存点击导致的算法不统一，需要重新根据线段来匹配
	/// </summary>
	/// <param name="clickWallGUID">Wall GUID.</param>
	/// <param name="clickWallSPGUID">线段开始点GUID</param>
	/// <param name="clickWallEPGUID">线段结束点GUID</param>
	public  void selectClickWall(string clickWallGUID,string clickWallSPGUID,string clickWallEPGUID,string changeSizeWallGUID,string changeSizeWallSPGUID,string changeSizeWallEPGUID) {
		
		// The search runs in a coroutine so that it happens after the end-of-frame wait.
		StartCoroutine (selectClickWallWaitForEndOfFrame (clickWallGUID, clickWallSPGUID, clickWallEPGUID, changeSizeWallGUID, changeSizeWallSPGUID, changeSizeWallEPGUID));

		
	}
	/// <summary>
	/// Finds and selects a wall after the frame ends: first by its GUID, then through its endpoints
	/// if the GUID is not found. Every match is selected with setWallChooseStatus and reported
	/// through WeldeFenWall with the change GUIDs. When nothing matches, the selection is left as
	/// it was.
	/// </summary>
	private IEnumerator selectClickWallWaitForEndOfFrame(string clickWallGUID,string clickWallSPGUID,string clickWallEPGUID,string changeSizeWallGUID,string changeSizeWallSPGUID,string changeSizeWallEPGUID)  {
		
		//等待刷新
		yield return new WaitForEndOfFrame();
		
		//先尝试根据wallGUID 进行选取
		RoomWallDto _clickWallDto = ShareMethods.GetWallDataByGUID (clickWallGUID);
		// A GUID that still has wall data is selected directly, and the endpoint search is
		// skipped.
		if (_clickWallDto != null) {
			GameObject clickWallGObj = ShareMethods.GetWallGObj (_clickWallDto);
			setWallChooseStatus (clickWallGObj,false);
			WeldeFenWall (changeSizeWallGUID,changeSizeWallSPGUID,changeSizeWallEPGUID);
		} else {
			// The endpoint search requires the point's DeleteStatus to be 0; the start point is
			// tried before the end point.
			RoomPointDto _currpSP = ShareMethods.GetPointDataByGUID (clickWallSPGUID);
			RoomPointDto _currpEP = ShareMethods.GetPointDataByGUID (clickWallEPGUID);
			if (_currpSP != null && _currpSP.DeleteStatus == 0) {
				List<RoomWallDto> _relationWalls = ShareMethods.GetPointAllRelationWalls (_currpSP);
				// With both endpoints known, the wall sought is the one at the start point whose
				// far end lies on the segment from start to end point.
				if (_currpEP != null) {
					foreach (RoomWallDto rmwall in _relationWalls) {
						// The far end is the point at the other end from the start point,
						// whichever way round the wall is stored.
						if (rmwall.BeginPointGUID == _currpSP.gUID) {
							RoomPointDto rmpoint = ShareMethods.GetPointDataByGUID (rmwall.EndPointGUID);
							// Example: start (0,0), end (400,0) and a wall from (0,0) to (200,0)
							// match, because (200,0) lies on the segment; a wall to (0,300) does
							// not.
							if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (_currpSP.MyV2 (), _currpEP.MyV2 (), rmpoint.MyV2 ())) {
								GameObject wallGObj = ShareMethods.GetWallGObj (rmwall);
								setWallChooseStatus (wallGObj,false);
								WeldeFenWall (changeSizeWallGUID,changeSizeWallSPGUID,changeSizeWallEPGUID);
								break;
							}
						} else if (rmwall.EndPointGUID == _currpSP.gUID) {
							RoomPointDto rmpoint = ShareMethods.GetPointDataByGUID (rmwall.BeginPointGUID);
							if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment (_currpSP.MyV2 (), _currpEP.MyV2 (), rmpoint.MyV2 ())) {
								GameObject wallGObj = ShareMethods.GetWallGObj (rmwall);
								setWallChooseStatus (wallGObj,false);
								WeldeFenWall (changeSizeWallGUID,changeSizeWallSPGUID,changeSizeWallEPGUID);
								break;
							}
						}
					}

				} else {
					// Without a usable end point, the first wall at the start point is chosen.
					if (_relationWalls.Count > 0) {
						GameObject wallGObj = ShareMethods.GetWallGObj (_relationWalls [0]);
						setWallChooseStatus (wallGObj,false);
						WeldeFenWall (changeSizeWallGUID,changeSizeWallSPGUID,changeSizeWallEPGUID);
					}
				}
			} else if (_currpEP != null && _currpEP.DeleteStatus == 0) {
				// If only the end point is usable, the first wall at that point is chosen.
				List<RoomWallDto> _relationWalls = ShareMethods.GetPointAllRelationWalls (_currpEP);
				if (_relationWalls.Count > 0) {
					GameObject wallGObj = ShareMethods.GetWallGObj (_relationWalls [0]);
					setWallChooseStatus (wallGObj,false);
					WeldeFenWall (changeSizeWallGUID,changeSizeWallSPGUID,changeSizeWallEPGUID);
				}
			}
		}
		
	}

	#endregion
}
