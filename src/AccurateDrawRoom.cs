/*
 * Handles the room-drawing flow that starts from an entrance door, plus the double-tap size
 * editors for wall openings, floor marks, wall marks and beams. createEntranceDoor places a
 * default door object and its ChangeGaiaDefaultDoorData. changeEntranceDoor and
 * changeEntranceDoorAngle edit both. beginDrawRoomByEntranceDoor turns the door's marker children
 * into start points for drawingEnginee.Start and then destroys the door. Most double-tap methods
 * fill a ChangeFloorMarkOrWallMarkData, serialize it with LitJson and pass it to
 * CSencesController, unless they return early for ProviderType 1. State is shared through the
 * static current instance, AccurateDrawCreateGObj.current (curTapMarkingLineData,
 * curDoubleFaceAttachment) and DrawRoomScript flags. Display values are divided by
 * ShareMethods.furnitureScale to get model units, and model values are multiplied by it to go
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using LitJson;


/// <summary>
/// Scene component holding the entrance-door state. Its methods are called by other scripts through
/// the static current field.
/// </summary>
public class AccurateDrawRoom : MonoBehaviour
{
	/// <summary>
	/// Set to the instance whose Awake ran last. The method bodies here that write current.*
	/// therefore reach that instance.
	/// </summary>
	[HideInInspector]
	public static AccurateDrawRoom current;

	/// <summary>
	/// Door object created by createEntranceDoor. It becomes null again after clearEntranceDoor,
	/// which changeEntranceDoorAngle checks for.
	/// </summary>
	[HideInInspector]
	public GameObject entranceDoor;

	/// <summary>
	/// Size, angle and mirror flags of the entrance door in display units. It is only created in
	/// createEntranceDoor, so doubleTapEntranceDoor, changeEntranceDoor and
	/// beginDrawRoomByEntranceDoor need that call to have run first.
	/// </summary>
	[HideInInspector]
	public ChangeGaiaDefaultDoorData entranceDoorData;

	/// <summary>
	/// When true, a successful beginDrawRoomByEntranceDoor reports helpCurTap through fnHelpType
	/// and then advances it.
	/// </summary>
	[HideInInspector]
	public bool isHelp = false;

	[HideInInspector]
	public bool isFreeDrawHelp = false;

	/// <summary>
	/// Help step counter. It is sent as a string and incremented only after a successful
	/// beginDrawRoomByEntranceDoor while isHelp is set.
	/// </summary>
	[HideInInspector]
	public int helpCurTap = 0;

	/// <summary>
	/// Cleared when a new entrance door is created, and set once beginDrawRoomByEntranceDoor finds
	/// all three marker children of the door.
	/// </summary>
	[HideInInspector]
	public bool canMoveDoor;

	/// <summary>
	/// One-shot flag. The first beginDrawRoomByDoubleFaceAttachment call sends
	/// fnReturnJingZhunDrawSecondDoorPoint and clears it, so later calls skip the notice. Nothing
	/// in this class sets it back to true.
	/// </summary>
	[HideInInspector]
	bool returnJingZhunDrawSecondDoorPoint = true;


	/// <summary>
	/// Registers this instance as current before any Start runs, so callers in other scripts can
	/// reach it from their own Start.
	/// </summary>
	void Awake ()
	{
		current = this;
	}

	void Start ()
	{

	}

	/// <summary>
	/// Prepares a new accurate-draw session. It resets the drawing flags and 2D scale, marks the
	/// program data as provider type 2, creates the door object with default display sizes, makes
	/// it the current draw object, and shows a prompt anchored near the door's BeginPoint marker.
	/// </summary>
	public void createEntranceDoor ()
	{
		current.canMoveDoor = false;
		DrawRoomScript.drawRoomScript.isDrawRoom = false;
		GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;

		DrawRoomScript.drawRoomScript.setCur2DDisplayScale (0.75f);

		CHouse2D_UndoAndRedo.isRecordHave2D = true;
		DrawRoomScript.drawRoomScript.isAccurateDrawRoom = true;
		//1：百家拍摄  2：其他原因创建
		ShareMethods.currentProgramData.ProviderType = 2;
		ShareMethods.currentProgramData.basicsProviderType = 2;
		ShareMethods.currentProgramData.ProviderVersion = 2;



		entranceDoor = AccurateDrawCreateGObj.current.createEntranceDoor ();

		// Default door size in display units. Later code divides these by furnitureScale for model
		// units; with a scale of 10, the length 850 becomes 85.
		entranceDoorData = new ChangeGaiaDefaultDoorData ();
		entranceDoorData.length = 850;
		entranceDoorData.width = 200;
		entranceDoorData.height = 2300;
		entranceDoorData.angle = 0;
		entranceDoorData.MirrorX = false;
		entranceDoorData.MirrorZ = false;

		// The door is registered both as weldefenGObj and as the current 2D draw object at the
		// last tap position, so the drawing scripts treat it as the object being placed.
		DrawRoomScript.drawRoomScript.weldefenGObj = entranceDoor;
		DrawLineTo2D.current.setCurDrawLine2DObj (entranceDoor, DrawLineTo2D.current.lastTapPos);

		// BeginPoint is looked up under the leftpoint child. If either lookup yields null,
		// promptData keeps its default fields but is still sent below.
		GameObject leftPointGObj = ShareMethods.GetSubGameObjectBySubName (entranceDoor, "leftpoint");
		GameObject beginPointGObj = ShareMethods.GetSubGameObjectBySubName (leftPointGObj, "BeginPoint");
		PromptData promptData = new PromptData ();
		if (beginPointGObj != null) {
			// The world point is projected to screen pixels, offset by (500, 200), halved, and
			// flipped against 768. For example, screen (100, 300) becomes (600, 500), then (300,
			// 250), then (300, 518).
			Vector2 screenPoint = (Vector2)GlobalObject.camera2D.WorldToScreenPoint (beginPointGObj.transform.position);
			screenPoint = new Vector2 (screenPoint.x + 500, screenPoint.y + 200);
			screenPoint /= 2;
			screenPoint = new Vector2 (screenPoint.x, 768f - screenPoint.y);
			promptData.x = screenPoint.x;
			promptData.y = screenPoint.y;
			promptData.message = "点击入户门左上角，开始画房间";
			promptData.arrowDirection = "down";
		}

		CSencesController.Instance.fnJingZhunRuHuMenToast3DtoIOS (promptData);

		ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus ();
	}

	/// <summary>
	/// Opens the size editor for the entrance door. It copies entranceDoorData into the payload,
	/// uses the door length as WallLength, fixes margin and MarginNum at 0, and limits the range to
	/// 0..5000. It then starts the 3D edit-view coroutine without waiting for it.
	/// </summary>
	public void doubleTapEntranceDoor ()
	{
		ChangeFloorMarkOrWallMarkData changeFloorMarkOrWallMarkData = new ChangeFloorMarkOrWallMarkData ();
		changeFloorMarkOrWallMarkData.name = "门";
		changeFloorMarkOrWallMarkData.length = entranceDoorData.length;
		changeFloorMarkOrWallMarkData.width = entranceDoorData.width;
		changeFloorMarkOrWallMarkData.height = entranceDoorData.height;
		changeFloorMarkOrWallMarkData.angle = entranceDoorData.angle;
		changeFloorMarkOrWallMarkData.MirrorX = entranceDoorData.MirrorX;
		changeFloorMarkOrWallMarkData.MirrorZ = entranceDoorData.MirrorZ;
		changeFloorMarkOrWallMarkData.margin = 0;

		changeFloorMarkOrWallMarkData.WallLength = entranceDoorData.length;
		changeFloorMarkOrWallMarkData.MarginNum = 0;
		changeFloorMarkOrWallMarkData.MaxNum = 5000;
		changeFloorMarkOrWallMarkData.MinNum = 0;

		string jsonStr = JsonMapper.ToJson (changeFloorMarkOrWallMarkData);
		CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize (jsonStr);

		StartCoroutine (AccurateDrawShareMathods.current.showEditTapEntranceDoor3DView (changeFloorMarkOrWallMarkData));
	}

	/// <summary>
	/// Opens the size editor for a door, window or opening attached to a wall. It names the item by
	/// type, picks display or scaled model sizes, and builds a TapMarkLineData from the marking
	/// lines and wall lengths. It then stores that data as the current tap record, sends the JSON
	/// payload and starts the 3D hole editor.
	/// </summary>
	public void doubleTapDefaultDoubleFaceAttachment (DoubleFaceAttachment doubleFaceAttachment)
	{
		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment 1");
		//1：百家拍摄  2：其他原因创建
		if (ShareMethods.currentProgramData.ProviderType == 1) {
			if (doubleFaceAttachment.Type == AttachmentType.EntranceDoor) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，请拖动门进行替换", 1);
			} else if (doubleFaceAttachment.Type == AttachmentType.CasementWindow || doubleFaceAttachment.Type == AttachmentType.FrenchWindow || doubleFaceAttachment.Type == AttachmentType.BayWindow) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，请拖动窗进行替换", 1);
			} else if (doubleFaceAttachment.Type == AttachmentType.GateWay) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，请拖动垭口进行替换", 1);
			}

			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment 2");
		ChangeFloorMarkOrWallMarkData changeFloorMarkOrWallMarkData = new ChangeFloorMarkOrWallMarkData ();
		// A type not covered by this chain leaves name unset. The name is compared later to decide
		// whether the opening-direction editor is shown, which only happens for the EntranceDoor
		// name.
		if (doubleFaceAttachment.Type == AttachmentType.EntranceDoor) {
			changeFloorMarkOrWallMarkData.name = "门";
		} else if (doubleFaceAttachment.Type == AttachmentType.CasementWindow) {
			changeFloorMarkOrWallMarkData.name = "平开窗";
		} else if (doubleFaceAttachment.Type == AttachmentType.FrenchWindow) {
			changeFloorMarkOrWallMarkData.name = "落地窗";
		} else if (doubleFaceAttachment.Type == AttachmentType.BayWindow) {
			changeFloorMarkOrWallMarkData.name = "飘窗";
		} else if (doubleFaceAttachment.Type == AttachmentType.GateWay) {
			changeFloorMarkOrWallMarkData.name = "垭口";
		} else if (doubleFaceAttachment.Type == AttachmentType.LBayWindow) {
			changeFloorMarkOrWallMarkData.name = "L型飘窗";
		}

		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment 3");
		// displaySpecification already holds display units and is used once isSetted is true.
		// Otherwise the model Specification is multiplied by furnitureScale and truncated.
		// LBayWindow also fills the second leg from the matching LWinB data.
		if (doubleFaceAttachment.displaySpecification != null && doubleFaceAttachment.isSetted) {
			changeFloorMarkOrWallMarkData.length = doubleFaceAttachment.displaySpecification.Length;
			changeFloorMarkOrWallMarkData.width = doubleFaceAttachment.displaySpecification.Width;
			changeFloorMarkOrWallMarkData.height = doubleFaceAttachment.displaySpecification.Height;


			if (doubleFaceAttachment.Type == AttachmentType.LBayWindow) {
				changeFloorMarkOrWallMarkData.length2 = doubleFaceAttachment.LWinBDisplaySpecification.Length;
				changeFloorMarkOrWallMarkData.width2 = doubleFaceAttachment.LWinBDisplaySpecification.Width;
			}
		} else {
			changeFloorMarkOrWallMarkData.length = (int)(doubleFaceAttachment.Specification.Length * ShareMethods.furnitureScale);
			changeFloorMarkOrWallMarkData.width = (int)(doubleFaceAttachment.Specification.Width * ShareMethods.furnitureScale);
			changeFloorMarkOrWallMarkData.height = (int)(doubleFaceAttachment.Specification.Height * ShareMethods.furnitureScale);

			if (doubleFaceAttachment.Type == AttachmentType.LBayWindow) {
				changeFloorMarkOrWallMarkData.length2 = (int)(doubleFaceAttachment.LWinBSpecification.Length * ShareMethods.furnitureScale);
				changeFloorMarkOrWallMarkData.width2 = (int)(doubleFaceAttachment.LWinBSpecification.Width * ShareMethods.furnitureScale);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment 4");
		changeFloorMarkOrWallMarkData.angle = 0;
		changeFloorMarkOrWallMarkData.MirrorX = doubleFaceAttachment.mirrorX;
		changeFloorMarkOrWallMarkData.MirrorZ = doubleFaceAttachment.mirrorZ;
		// HeightFromGround is lifted to float?, scaled by furnitureScale, and truncated to an int
		// margin.
		changeFloorMarkOrWallMarkData.margin = (int)((float?)doubleFaceAttachment.HeightFromGround * ShareMethods.furnitureScale);

		// The shared tap record is cleared while the new one is built. It is assigned at the end,
		// once all its fields are set.
		AccurateDrawCreateGObj.current.curTapMarkingLineData = null;

		TapMarkLineData tapMarkLineData = new TapMarkLineData ();
		GameObject doorMarkingLine1 = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, "DoorMarkingLine1");
		// curLength is the display length stored for the attachment's own GUID. It also becomes
		// MarginNum and the initial changedLength.
		tapMarkLineData.curLength = ShareMethods.getWallDisplayLengt (doubleFaceAttachment.GUID);
		int maxLength = 0;
		tapMarkLineData.type = 1;
		// The upper bound is the DoorMarkingLine2 widget width plus curLength, or curLength alone
		// when that line has no UISprite. MaxNum later scales it by furnitureScale.
		if (AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite> () != null) {
			maxLength = AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite> ().GetComponent<UIWidget> ().width + tapMarkLineData.curLength; 
		} else {
			maxLength = tapMarkLineData.curLength;
		}
		tapMarkLineData.markGUID = doorMarkingLine1.name;
		DoubleFaceAttachment tapDoubleFaceAttachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;
		GaiaWall gaiaWall = null;
		// CasementWindow, FrenchWindow and BayWindow always use the face wall. Other types use the
		// back wall when its GUID is non-null and fall back to the face wall.
		if (doubleFaceAttachment.Type == AttachmentType.CasementWindow || doubleFaceAttachment.Type == AttachmentType.FrenchWindow || doubleFaceAttachment.Type == AttachmentType.BayWindow) {
			gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (doubleFaceAttachment.AttachedWallFaceGUID);
		} else {
			if (doubleFaceAttachment.AttachedWallBackGUID != null) {
				gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (doubleFaceAttachment.AttachedWallBackGUID);
			} else {
				gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (doubleFaceAttachment.AttachedWallFaceGUID);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment 5");
		int markGUIDCurWallLenth = 0;
		if (gaiaWall != null) {
			markGUIDCurWallLenth = ShareMethods.getWallDisplayLengt (gaiaWall.GUID);
		}
		int doorLength = markGUIDCurWallLenth - tapMarkLineData.curLength - tapDoubleFaceAttachment.Specification.Length * 10;
		tapMarkLineData.changedLength = tapMarkLineData.curLength;
		tapMarkLineData.curTapType = 2;
		GaiaWall doubleFaceAttachmentWall = null;
		float wallLength = 0;

		// This lookup picks the wall used for WallLength, with a different rule. Windows use the
		// face wall. Other types use the face wall when its GUID is longer than 5 characters,
		// otherwise the back wall if it is non-null. With no wall found, wallLength stays 0.
		if (doubleFaceAttachment.Type == AttachmentType.CasementWindow || doubleFaceAttachment.Type == AttachmentType.FrenchWindow || doubleFaceAttachment.Type == AttachmentType.BayWindow) {
			doubleFaceAttachmentWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (doubleFaceAttachment.AttachedWallFaceGUID);
		} else if (doubleFaceAttachment.AttachedWallFaceGUID != null && doubleFaceAttachment.AttachedWallFaceGUID.Length > 5) {
			doubleFaceAttachmentWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (doubleFaceAttachment.AttachedWallFaceGUID);
		} else {
			if (doubleFaceAttachment.AttachedWallBackGUID != null) {
				doubleFaceAttachmentWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (doubleFaceAttachment.AttachedWallBackGUID);
			}
		}

		// The wall length is measured in the XZ plane from the start and end points, ignoring Y.
		if (doubleFaceAttachmentWall != null && doubleFaceAttachmentWall.StartingPoint != null && doubleFaceAttachmentWall.EndingPoint != null) {
			Vector2 begin = new Vector2 (doubleFaceAttachmentWall.StartingPoint.ToVector3 ().x, doubleFaceAttachmentWall.StartingPoint.ToVector3 ().z);
			Vector2 end = new Vector2 (doubleFaceAttachmentWall.EndingPoint.ToVector3 ().x, doubleFaceAttachmentWall.EndingPoint.ToVector3 ().z);
			wallLength = Vector2.Distance (begin, end);
		}
		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment 6");
		// The cast truncates the distance before multiplying by 10; a distance of 123.7 gives
		// 1230.
		changeFloorMarkOrWallMarkData.WallLength = (int)wallLength * 10;
		changeFloorMarkOrWallMarkData.MarginNum = tapMarkLineData.curLength;
		changeFloorMarkOrWallMarkData.MaxNum = (int)(maxLength * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.MinNum = 0;

		AccurateDrawCreateGObj.current.curTapMarkingLineData = tapMarkLineData;


		string jsonStr = JsonMapper.ToJson (changeFloorMarkOrWallMarkData);
		CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize (jsonStr);

		// The coroutine is only started, so the direction editor below is shown without waiting
		// for it.
		StartCoroutine (AccurateDrawShareMathods.current.showEditDoorWinHole3DView (doubleFaceAttachment));

		if (changeFloorMarkOrWallMarkData.name == "门") {
			AccurateDrawShareMathods.current.showEditKaiHeDirection3DView (changeFloorMarkOrWallMarkData.MirrorX, changeFloorMarkOrWallMarkData.MirrorZ);
		}

		ShareMethods.shareMethods.AddLogStrMessage ("doubleTapDefaultDoubleFaceAttachment end");
	}

	/// <summary>
	/// Opens the size editor for a floor mark. For ProviderType 1 it only shows a toast for pillars
	/// and returns. Pillars also get tap type 3, edge distances from the marking lines, and the 3D
	/// editor.
	/// </summary>
	public void doubleTapFloorMark (RoomFloorMark roomFloorMark)
	{
		//1：百家拍摄  2：其他原因创建
		if (ShareMethods.currentProgramData.ProviderType == 1) {
			if (roomFloorMark.RoomFloorMarkType == RoomFloorMarkType.PillarPoint) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，请拖动柱子进行替换", 1);
			}
			return;
		}

		ChangeFloorMarkOrWallMarkData changeFloorMarkOrWallMarkData = new ChangeFloorMarkOrWallMarkData ();
		// Every case sets a name. Only PillarPoint also creates the tap record and fills
		// bianju1/bianju2.
		switch (roomFloorMark.RoomFloorMarkType) {
		case RoomFloorMarkType.PillarPoint:
			changeFloorMarkOrWallMarkData.name = "柱子";

			int maxLength = 0;
			TapMarkLineData tapMarkLineData = new TapMarkLineData ();
			tapMarkLineData.curTapType = 3;
			AccurateDrawCreateGObj.current.curTapMarkingLineData = tapMarkLineData;
			// An edge distance is a marking-line widget width times furnitureScale truncated to an
			// int. Width 40 with scale 10 gives 400, but with scale 2.5 the factor truncates to 2
			// and gives 80. When MarkingLine3 has a texture, its pair overwrites maxLength.
			if (AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture> () != null) {
				changeFloorMarkOrWallMarkData.bianju1 = AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture> ().GetComponent<UIWidget> ().width * (int)ShareMethods.furnitureScale; 

				if (AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture> () != null) {
					maxLength = AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture> ().GetComponent<UIWidget> ().width + changeFloorMarkOrWallMarkData.bianju1; 
				} else {
					maxLength = changeFloorMarkOrWallMarkData.bianju1;
				}
			}
			if (AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture> () != null) {
				changeFloorMarkOrWallMarkData.bianju2 = AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture> ().GetComponent<UIWidget> ().width * (int)ShareMethods.furnitureScale; 
				if (AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture> () != null) {
					maxLength = AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture> ().GetComponent<UIWidget> ().width + changeFloorMarkOrWallMarkData.bianju2; 
				} else {
					maxLength = changeFloorMarkOrWallMarkData.bianju2;
				}
			}

			break;
		case RoomFloorMarkType.CommodePoint:
			changeFloorMarkOrWallMarkData.name = "马桶位";
			break;
		case RoomFloorMarkType.FloorDrainPoint:
			changeFloorMarkOrWallMarkData.name = "地漏位";
			break;
		case RoomFloorMarkType.WaterOutPoint:
			changeFloorMarkOrWallMarkData.name = "上水位";
			break;
		case RoomFloorMarkType.WaterInPoint:
			changeFloorMarkOrWallMarkData.name = "下水位";
			break;
		case RoomFloorMarkType.FuelGasPipePoint:
			changeFloorMarkOrWallMarkData.name = "燃气管";
			break;
		}

		// Angle, size and margin are set the same way for every floor mark type. Sizes are the
		// model Specification scaled and truncated.
		changeFloorMarkOrWallMarkData.angle = 0;
		changeFloorMarkOrWallMarkData.length = (int)(roomFloorMark.Specification.Length * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.width = (int)(roomFloorMark.Specification.Width * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.height = (int)(roomFloorMark.Specification.Height * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.margin = 0;

		string jsonStr = JsonMapper.ToJson (changeFloorMarkOrWallMarkData);
		CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize (jsonStr);

		// Only pillars open the 3D wall-mark editor, passing the floor mark as the third argument.
		if (roomFloorMark.RoomFloorMarkType == RoomFloorMarkType.PillarPoint) {
			StartCoroutine (AccurateDrawShareMathods.current.showEditWallMark3DView (roomFloorMark.Room, null, roomFloorMark));
		}
	}

	/// <summary>
	/// Opens the size editor for a wall mark. There is no ProviderType check here. The margin rule
	/// depends on the name chosen by the switch, and vents, wall pillars and beams also set tap
	/// type 4 and open the 3D editor.
	/// </summary>
	public void doubleTapWallMark (WallMark wallMark)
	{
		ChangeFloorMarkOrWallMarkData changeFloorMarkOrWallMarkData = new ChangeFloorMarkOrWallMarkData ();
		switch (wallMark.WallMarkType) {
		case WallMarkType.BoilerPoint:
			changeFloorMarkOrWallMarkData.name = "壁挂炉";
			break;
		case WallMarkType.TerminalPoint:
			changeFloorMarkOrWallMarkData.name = "开关";
			break;
		case WallMarkType.AirConditioningPoint:
			changeFloorMarkOrWallMarkData.name = "空调孔";
			break;
		case WallMarkType.HeatingPoint:
			changeFloorMarkOrWallMarkData.name = "暖气片";
			break;
		case WallMarkType.PowerBoxPoint:
			changeFloorMarkOrWallMarkData.name = "强电箱";
			break;
		case WallMarkType.GasMeterPoint:
			changeFloorMarkOrWallMarkData.name = "燃气表";
			break;
		case WallMarkType.SocketPoint:
			changeFloorMarkOrWallMarkData.name = "弱电箱";
			break;
		case WallMarkType.ThreeHolesPoint:
			changeFloorMarkOrWallMarkData.name = "三孔";
			break;
		case WallMarkType.WaterMeterPoint:
			changeFloorMarkOrWallMarkData.name = "水表";
			break;
		case WallMarkType.NetworkPortPoint:
			changeFloorMarkOrWallMarkData.name = "网口";
			break;
		case WallMarkType.FiveHolesPoint:
			changeFloorMarkOrWallMarkData.name = "五孔";
			break;
		case WallMarkType.WirelessPoint:
			changeFloorMarkOrWallMarkData.name = "有线";
			break;
		case WallMarkType.BeamPoint:
			changeFloorMarkOrWallMarkData.name = "房梁";
			break;
		case WallMarkType.PillarPoint:
			changeFloorMarkOrWallMarkData.name = "墙柱";
			break;
		case WallMarkType.VentPoint:
			changeFloorMarkOrWallMarkData.name = "烟道";
			break;
		}

		changeFloorMarkOrWallMarkData.angle = 0;
		changeFloorMarkOrWallMarkData.length = (int)(wallMark.Specification.Length * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.width = (int)(wallMark.Specification.Width * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.height = (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);


		TapMarkLineData tapMarkLineData = new TapMarkLineData ();
		// Vents and wall pillars get margin 0.
		if (changeFloorMarkOrWallMarkData.name == "烟道" || changeFloorMarkOrWallMarkData.name == "墙柱") {
			tapMarkLineData.curTapType = 4;
			AccurateDrawCreateGObj.current.curTapMarkingLineData = tapMarkLineData;
			changeFloorMarkOrWallMarkData.margin = 0;
			StartCoroutine (AccurateDrawShareMathods.current.showEditWallMark3DView (wallMark.Wall.Room, wallMark, null));
		} else if (changeFloorMarkOrWallMarkData.name == "房梁") {
			tapMarkLineData.curTapType = 4;
			AccurateDrawCreateGObj.current.curTapMarkingLineData = tapMarkLineData;
			// A beam's margin is the room height minus its scaled height. RoomHeight 2800 with
			// Specification.Height 30 and scale 10 gives 2800 - 300 = 2500.
			changeFloorMarkOrWallMarkData.margin = wallMark.Wall.Room.RoomHeight - (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);
			// Beam edge distances come from the DoorMarkingLine widgets, times the truncated scale
			// factor, as in doubleTapFloorMark.
			if (AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite> () != null) {
				changeFloorMarkOrWallMarkData.bianju1 = AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite> ().GetComponent<UIWidget> ().width * (int)ShareMethods.furnitureScale; 
			}
			if (AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite> () != null) {
				changeFloorMarkOrWallMarkData.bianju2 = AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite> ().GetComponent<UIWidget> ().width * (int)ShareMethods.furnitureScale;
			}
			//now width direction is length and length direction is width, so swap value of length and width to fix it.
			changeFloorMarkOrWallMarkData.length = (int)(wallMark.Specification.Width * ShareMethods.furnitureScale);
			changeFloorMarkOrWallMarkData.width = (int)(wallMark.Specification.Length * ShareMethods.furnitureScale);
			changeFloorMarkOrWallMarkData.height = (int)(wallMark.Specification.Height * ShareMethods.furnitureScale);
			StartCoroutine (AccurateDrawShareMathods.current.showEditWallMark3DView (wallMark.Wall.Room, wallMark, null));
		} else {
			// For other marks, Position.y is treated as the mark's center: the scaled y minus half
			// the height. For example, y 100, scale 10 and height 200 give 1000 - 100 = 900.
			changeFloorMarkOrWallMarkData.margin = (int)(wallMark.Position.y * ShareMethods.furnitureScale) - changeFloorMarkOrWallMarkData.height / 2;
		}

		string jsonStr = JsonMapper.ToJson (changeFloorMarkOrWallMarkData);
		CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize (jsonStr);
	}

	/// <summary>
	/// Opens the size editor for a standalone Beam, unless ProviderType is 1, where it only toasts.
	/// Unlike a beam wall mark, the margin subtracts the full height from the scaled y: y 280,
	/// scale 10 and height 300 give 2800 - 300 = 2500.
	/// </summary>
	public void doubleTapBeam (Beam beam)
	{
		//1：百家拍摄  2：其他原因创建
		if (ShareMethods.currentProgramData.ProviderType == 1) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("您已完成量尺，请拖动梁进行替换", 1);
			return;
		}

		ChangeFloorMarkOrWallMarkData changeFloorMarkOrWallMarkData = new ChangeFloorMarkOrWallMarkData ();
		changeFloorMarkOrWallMarkData.name = "房梁";

		changeFloorMarkOrWallMarkData.angle = 0;

		changeFloorMarkOrWallMarkData.length = (int)(beam.Specification.Length * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.width = (int)(beam.Specification.Width * ShareMethods.furnitureScale);
		changeFloorMarkOrWallMarkData.height = (int)(beam.Specification.Height * ShareMethods.furnitureScale);

		changeFloorMarkOrWallMarkData.margin = (int)(beam.Position.y * ShareMethods.furnitureScale) - changeFloorMarkOrWallMarkData.height;

		string jsonStr = JsonMapper.ToJson (changeFloorMarkOrWallMarkData);
		CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize (jsonStr);

	}

	/// <summary>
	/// Applies edited door values. It stores the display values in entranceDoorData, converts them
	/// to model units by dividing by furnitureScale and truncating (855 at scale 10 gives 85),
	/// resizes the door, and then applies mirroring with the same model sizes.
	/// </summary>
	public void changeEntranceDoor (ChangeFloorMarkOrWallMarkData data)
	{
		
		int obj_height = (int)(data.height / ShareMethods.furnitureScale);
		int obj_width = (int)(data.width / ShareMethods.furnitureScale);
		int obj_length = (int)(data.length / ShareMethods.furnitureScale);

		entranceDoorData.height = data.height;
		entranceDoorData.width = data.width;
		entranceDoorData.length = data.length;
		entranceDoorData.angle = data.angle;
		entranceDoorData.MirrorX = data.MirrorX;
		entranceDoorData.MirrorZ = data.MirrorZ;

		AccurateDrawCreateGObj.current.changeEntranceDoorSize (entranceDoor, obj_length, obj_width, obj_height);
		Specification3 spcification = new Specification3 ();
		spcification.Height = (int)(data.height / ShareMethods.furnitureScale);
		spcification.Width = (int)(data.width / ShareMethods.furnitureScale);
		spcification.Length = (int)(data.length / ShareMethods.furnitureScale);
		AccurateDrawCreateGObj.current.MirrorDoubleFaceAttachment (data.MirrorX, data.MirrorZ, entranceDoor, spcification, true);
	}

	/// <summary>
	/// Applies edited sizes to curDoubleFaceAttachment through the drawing engine and does nothing
	/// when it is null. It builds model and display specifications for the main leg and for the B
	/// leg of an L bay window; the B leg reuses the main height. On success it re-renders the
	/// affected rooms and resizes the 3D hole. When isSure is set, it waits for the check of the
	/// next wall.
	/// </summary>
	public IEnumerator changeDoubleFaceAttachment (ChangeGaiaDefaultDoorData data, bool isSure)
	{
		Specification3 spcification = new Specification3 ();
		spcification.Height = (int)(data.height / ShareMethods.furnitureScale);
		spcification.Width = (int)(data.width / ShareMethods.furnitureScale);
		spcification.Length = (int)(data.length / ShareMethods.furnitureScale);

		Specification3 spcificationDisplay = new Specification3 ();
		spcificationDisplay.Height = data.height;
		spcificationDisplay.Width = data.width;
		spcificationDisplay.Length = data.length;

		Specification3 spcificationB = new Specification3 ();
		spcificationB.Height = (int)(data.height / ShareMethods.furnitureScale);
		spcificationB.Width = (int)(data.width2 / ShareMethods.furnitureScale);
		spcificationB.Length = (int)(data.length2 / ShareMethods.furnitureScale);

		Specification3 spcificationBDisplay = new Specification3 ();
		spcificationBDisplay.Height = data.height;
		spcificationBDisplay.Width = data.width2;
		spcificationBDisplay.Length = data.length2;

		DoubleFaceAttachment attachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;
		if (attachment != null) {
			// Reading Value requires HeightFromGround to have a value, even for the window types
			// whose margin is replaced below.
			int margin = attachment.HeightFromGround.Value;
			if (attachment.Type == AttachmentType.CasementWindow || attachment.Type == AttachmentType.FrenchWindow || attachment.Type == AttachmentType.BayWindow || attachment.Type == AttachmentType.LBayWindow) {
				// Window margins come from the edited value in model units, and any value of 0 or
				// less becomes 0. Other types keep their current height from ground.
				if (data.margin > 0) {
					margin = (int)(data.margin / ShareMethods.furnitureScale);
				} else {
					margin = 0;
				}
			}

			if (attachment.Type == AttachmentType.LBayWindow) {
				// The L-shaped branch passes both legs and no mirror flags. The other branch
				// passes the mirror flags and a single leg.
				ManagerDoubleFaceAttachment actionResult = AccurateDrawCreateGObj.current.drawingEnginee.UpdateDoubleFaceAttachmentLWinSpeication (attachment, spcification, spcificationB, margin, spcificationDisplay, spcificationBDisplay);
				if (actionResult.IsSuccess == false) {
					// On failure the coroutine ends before any re-render or 3D update.
					yield break;
				}

				// Only the rooms the engine reports are cleared. When the list is null or empty,
				// the whole plan is cleared and re-rendered.
				if (actionResult.refreshRoomGUIDs != null && actionResult.refreshRoomGUIDs.Count > 0) {
					foreach (string gaiaRoomGUID in actionResult.refreshRoomGUIDs) {
						GaiaRoom gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID (gaiaRoomGUID);
						if (gaiaRoom != null) {
							AccurateDrawCreateGObj.current.ClearCurrentRoom (gaiaRoom);
						}

					}
				} else {
					AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
				}
				AccurateDrawShareMathods.current.setDoorWinHole3DSize (attachment);
				GaiaWall gaiaWall = null;
				// Here the back wall is preferred when its GUID is longer than 5 characters, then
				// the face wall under the same length test.
				if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 5) {
					gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (attachment.AttachedWallBackGUID);
				} else if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5) {
					gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (attachment.AttachedWallFaceGUID);
				}
				// Waits for the check of the wall after this one before the coroutine completes.
				if (isSure) {
					yield return StartCoroutine (AccurateDrawShareMathods.current.CheckNextSettingObject (gaiaWall.GetNextWall ()));
				}
			} else {
				Debug.Log ("111");
				ManagerDoubleFaceAttachment actionResult = AccurateDrawCreateGObj.current.drawingEnginee.UpdateDoubleFaceAttachmentSpeication (attachment, spcification, margin, data.MirrorX, data.MirrorZ, spcificationDisplay);
				if (actionResult.IsSuccess == false) {				

					yield break;
				}

				if (actionResult.refreshRoomGUIDs != null && actionResult.refreshRoomGUIDs.Count > 0) {
					foreach (string gaiaRoomGUID in actionResult.refreshRoomGUIDs) {
						GaiaRoom gaiaRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID (gaiaRoomGUID);
						if (gaiaRoom != null) {
							AccurateDrawCreateGObj.current.ClearCurrentRoom (gaiaRoom);
						}

					}
				} else {
					AccurateDrawCreateGObj.current.ClearAllAndRenderRoom (true);
				}
				AccurateDrawShareMathods.current.setDoorWinHole3DSize (attachment);
				GaiaWall gaiaWall = null;
				if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 5) {
					gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (attachment.AttachedWallBackGUID);
				} else if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 5) {
					gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (attachment.AttachedWallFaceGUID);
				}
				if (isSure) {
					Debug.Log ("222");
					yield return StartCoroutine (AccurateDrawShareMathods.current.CheckNextSettingObject (gaiaWall.GetNextWall ()));
				}
			}
		}
	}

	/// <summary>
	/// Destroys the door object and nulls the field, so a second call does nothing.
	/// </summary>
	public void clearEntranceDoor ()
	{
		if (entranceDoor != null) {
			GameObject.Destroy (entranceDoor);
			entranceDoor = null;
		}
	}

	/// <summary>
	/// Ignored once the door has been cleared. Otherwise the angle is stored in the display data
	/// and applied to the object.
	/// </summary>
	public void changeEntranceDoorAngle (int angleNum)
	{
		if (entranceDoor == null) {
			return;
		}
		entranceDoorData.angle = angleNum;
		AccurateDrawCreateGObj.current.changeEntranceDoorAngle (entranceDoor, angleNum);
	}

	/// <summary>
	/// Starts room drawing from the placed entrance door. It needs the rightpoint, leftpoint and
	/// closingfalngpoint children and the 2D parent; without them only the log lines run. On
	/// success the door object is replaced by the engine's first room.
	/// </summary>
	public void beginDrawRoomByEntranceDoor ()
	{
		ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor 1");
		GameObject rightPointGObj = ShareMethods.GetSubGameObjectBySubName (entranceDoor, "rightpoint");
		GameObject leftPointGObj = ShareMethods.GetSubGameObjectBySubName (entranceDoor, "leftpoint");
		GameObject closingFalngPointGObj = ShareMethods.GetSubGameObjectBySubName (entranceDoor, "closingfalngpoint");

		if (rightPointGObj != null && leftPointGObj != null && closingFalngPointGObj != null && AccurateDrawCreateGObj.current.accurateDraw2DParent != null) {
			canMoveDoor = true;
			ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor 2");
			// Marker positions are converted into the 2D parent's local space, and their local x,y
			// become the engine's X,Z with Y 0.
			Vector2 rightPoint2D = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightPointGObj.transform.position);
			Vector2 leftPoint2D = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftPointGObj.transform.position);
			Vector2 closingingPoint2D = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingFalngPointGObj.transform.position);
			ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor 2 aa");
			Vector3 rightPoint = new Vector3 (rightPoint2D.x, 0, rightPoint2D.y);
			Vector3 leftPoint = new Vector3 (leftPoint2D.x, 0, leftPoint2D.y);

			// The side markers are shifted along their local y, sampled, and reset to 0
			// afterwards. The back point list uses the samples taken at y -1, which are one unit
			// off the door line.
			rightPointGObj.transform.localPosition = new Vector3 (rightPointGObj.transform.localPosition.x, -1, rightPointGObj.transform.localPosition.z);
			leftPointGObj.transform.localPosition = new Vector3 (leftPointGObj.transform.localPosition.x, -1, leftPointGObj.transform.localPosition.z);
			Vector2 rightPoint2D_T = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightPointGObj.transform.position);
			Vector2 leftPoint2D_T = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftPointGObj.transform.position);
			rightPointGObj.transform.localPosition = new Vector3 (rightPointGObj.transform.localPosition.x, -(int)(entranceDoorData.width / ShareMethods.furnitureScale), rightPointGObj.transform.localPosition.z);
			leftPointGObj.transform.localPosition = new Vector3 (leftPointGObj.transform.localPosition.x, -(int)(entranceDoorData.width / ShareMethods.furnitureScale), leftPointGObj.transform.localPosition.z);
			ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor 2 bb");
			Vector2 rightPoint2D1 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightPointGObj.transform.position);
			Vector2 leftPoint2D1 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftPointGObj.transform.position);
			Vector3 rightPoint1 = new Vector3 (rightPoint2D_T.x, 0, rightPoint2D_T.y);
			Vector3 leftPoint1 = new Vector3 (leftPoint2D_T.x, 0, leftPoint2D_T.y);
			Vector3 rightPoint12 = new Vector3 (rightPoint2D1.x, 0, rightPoint2D1.y);
			Vector3 leftPoint12 = new Vector3 (leftPoint2D1.x, 0, leftPoint2D1.y);
			Vector3 closingPoint = new Vector3 (closingingPoint2D.x, 0, closingingPoint2D.y);
			// Back points are passed in the order closing point, right, left.
			List<Vector3> backPointList = new List<Vector3> ();
			backPointList.Add (closingPoint);
			backPointList.Add (rightPoint1);
			backPointList.Add (leftPoint1);
			ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor 3");
			rightPointGObj.transform.localPosition = new Vector3 (rightPointGObj.transform.localPosition.x, 0, rightPointGObj.transform.localPosition.z);
			leftPointGObj.transform.localPosition = new Vector3 (leftPointGObj.transform.localPosition.x, 0, leftPointGObj.transform.localPosition.z);
			Specification3 spcification = new Specification3 ();
			spcification.Height = (int)(entranceDoorData.height / ShareMethods.furnitureScale);
			spcification.Width = (int)(entranceDoorData.width / ShareMethods.furnitureScale);
			spcification.Length = (int)(entranceDoorData.length / ShareMethods.furnitureScale);

			Specification3 spcificationDisplay = new Specification3 ();
			spcificationDisplay.Height = entranceDoorData.height;
			spcificationDisplay.Width = entranceDoorData.width;
			spcificationDisplay.Length = entranceDoorData.length;

			int height = 0;
			ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor 4");
			// The distance from the right point to the center point on the right-left line is
			// truncated to an int and passed together with height 0.
			Vector3 center = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine (rightPoint, leftPoint);
			float distance = Vector3.Distance (rightPoint, center);
			StartDrawingResult startingPoint = AccurateDrawCreateGObj.current.drawingEnginee.Start (rightPoint, leftPoint, backPointList, spcification, (int)distance, height, entranceDoorData.MirrorX, entranceDoorData.MirrorZ, spcificationDisplay);
			// If the engine call fails, the door object stays in place and no prompt or render
			// follows.
			if (startingPoint.IsSuccess == true) {

				PromptData promptData = new PromptData ();
				// The prompt uses fixed coordinates. If the leftpoint marker is missing, default
				// prompt fields are sent.
				GameObject leftPointMarker = ShareMethods.GetSubGameObjectBySubName (entranceDoor, "leftpoint");
				if (leftPointMarker != null) {
					promptData.x = 200;
					promptData.y = 609;
					promptData.message = "顺时针确认墙角点，逐步完成画房间";
					promptData.arrowDirection = "down";
				}

				CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS (promptData);

				DrawRoomScript.drawRoomScript.isDrawRoom = true;
				clearEntranceDoor ();
				AccurateDrawCreateGObj.current.RenderCurrentRoom ();
				if (isHelp) {
					CSencesController.Instance.fnHelpType (helpCurTap + "");
					current.helpCurTap++;
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("beginDrawRoomByEntranceDoor end");
	}

	/// <summary>
	/// Starts a new room from an existing door or window object. It samples the object's markers
	/// the same way as beginDrawRoomByEntranceDoor and calls CreateNewRoom with the attachment's
	/// own DoubleFaceAttachment and Specification. The object must have all three marker children
	/// and a DoubleFaceAttachmentData component.
	/// </summary>
	public void beginDrawRoomByDoubleFaceAttachment (GameObject attachmentGObj)
	{
		
		if (returnJingZhunDrawSecondDoorPoint) {
			returnJingZhunDrawSecondDoorPoint = false;
			CSencesController.Instance.fnReturnJingZhunDrawSecondDoorPoint ();
		}

		GameObject rightPointGObj = ShareMethods.GetSubGameObjectBySubName (attachmentGObj, "rightpoint");
		GameObject leftPointGObj = ShareMethods.GetSubGameObjectBySubName (attachmentGObj, "leftpoint");
		GameObject closingFalngPointGObj = ShareMethods.GetSubGameObjectBySubName (attachmentGObj, "closingfalngpoint");

		Vector2 rightPoint2D = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightPointGObj.transform.position);
		Vector2 leftPoint2D = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftPointGObj.transform.position);
		Vector2 closingingPoint2D = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingFalngPointGObj.transform.position);
		Vector3 rightPoint = new Vector3 (rightPoint2D.x, 0, rightPoint2D.y);
		Vector3 leftPoint = new Vector3 (leftPoint2D.x, 0, leftPoint2D.y);

		// The side markers are moved to local y -1 to sample back points and then returned to 0.
		rightPointGObj.transform.localPosition = new Vector3 (rightPointGObj.transform.localPosition.x, -1, rightPointGObj.transform.localPosition.z);
		leftPointGObj.transform.localPosition = new Vector3 (leftPointGObj.transform.localPosition.x, -1, leftPointGObj.transform.localPosition.z);
		Vector2 rightPoint2D1 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightPointGObj.transform.position);
		Vector2 leftPoint2D1 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftPointGObj.transform.position);
		Vector3 rightPoint1 = new Vector3 (rightPoint2D1.x, 0, rightPoint2D1.y);
		Vector3 leftPoint1 = new Vector3 (leftPoint2D1.x, 0, leftPoint2D1.y);
		Vector3 closingPoint = new Vector3 (closingingPoint2D.x, 0, closingingPoint2D.y);
		List<Vector3> backPointList = new List<Vector3> ();
		backPointList.Add (closingPoint);
		backPointList.Add (rightPoint1);
		backPointList.Add (leftPoint1);

		rightPointGObj.transform.localPosition = new Vector3 (rightPointGObj.transform.localPosition.x, 0, rightPointGObj.transform.localPosition.z);
		leftPointGObj.transform.localPosition = new Vector3 (leftPointGObj.transform.localPosition.x, 0, leftPointGObj.transform.localPosition.z);

		Vector3 center = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine (rightPoint, leftPoint);
		float distance = Vector3.Distance (rightPoint, center);
		DoubleFaceAttachment doubleFaceAttachment = attachmentGObj.GetComponent<DoubleFaceAttachmentData> ().myDoubleFaceAttachment;
		CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.CreateNewRoom (doubleFaceAttachment, rightPoint, leftPoint, doubleFaceAttachment.Specification, backPointList, (int)distance);
		// On failure the engine's error message is shown as a toast, and drawing state is left
		// unchanged.
		if (result.IsSuccess == false) {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS (result.ErrorMessage, 0);
		} else {
			DrawRoomScript.drawRoomScript.isDrawRoom = true;
			// The BeginPoint under leftpoint is hidden, any leftover entrance door is destroyed,
			// and the new room is rendered.
			GameObject beginPointMarker = ShareMethods.GetSubGameObjectBySubName (leftPointGObj, "BeginPoint");
			beginPointMarker.SetActive (false);
			clearEntranceDoor ();
			AccurateDrawCreateGObj.current.RenderCurrentRoom ();
		}
	}


}
