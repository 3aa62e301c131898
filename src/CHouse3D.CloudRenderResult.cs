/*
 * Handles panoramas and cloud-render export for the 3D house view. checkCloudPanorama with flag
 * "1" starts a panorama download, and checkCloudPanoramaCallBack shows the result on the sphere
 * object, switching from 2D to 3D if needed and recording that in isCheckQuanJingIn2D. Flag "0"
 * hides the panorama, drops its cached entries and, when that flag is set, restores the 2D view.
 * CreateCloudRenderResult fills one CloudRenderResult from the selected rooms through a fixed
 * sequence of Set... helpers, computes the bounding box of its points, adds sun data, serializes
 * it with LitJson and hands the string to CSencesController. SetHoleRelationRoom attaches nested
 * results for neighbouring rooms that share a wall carrying holes, and CreateCADResult builds a
 * similar JSON from the drawing engine and only logs it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Runtime.InteropServices;
using System.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using System.Xml.Linq;

public partial class CHouse3D : MonoBehaviour {

	// 检查云端全景图
	public void checkCloudPanorama(string info){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanorama start");
		// The input is split on every underscore: field 0 is the flag, field 1 the URL, and field
		// 2 the solution ID, taken only when there are exactly three parts. For example
		// "1_<url>_7" yields solution "7", and "1_<url>" keeps "0".
		string[] infoArr = info.Split ('_');
		string cIsCloud = infoArr [0];
		string cURL = infoArr [1];
		string cSolutionID = "0";
		if(infoArr.Length == 3 ){
			cSolutionID = infoArr [2];
		}

		// "1" opens the panorama and "0" closes it; any other flag only writes the start and end
		// log lines.
		if(cIsCloud == "1") {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanorama 1");
			// Kept for the "0" branch, which rebuilds the cache path from the URL and solution ID
			// saved by this call.
			curPanoramaURL = cURL;
			curPanoramSolutionID = cSolutionID;
			// The texture arrives later in checkCloudPanoramaCallBack together with
			// quanJingQiuObj; the 2D/3D lock set next stays on until the "0" branch clears it.
			DownloadManage.downloadManage.downloadPanoramaAsset(cURL, checkCloudPanoramaCallBack, quanJingQiuObj, cSolutionID);
			CSencesController.Instance.IsLock2Dand3D = true;
		} else if(cIsCloud == "0") {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanorama 2");
			// The sphere's texture is cleared before the cache entries are dropped, so nothing
			// still displays the texture being released.
			quanJingQiuObj.GetComponent<Renderer> ().material.mainTexture = null;

			// The cache path is rebuilt from the URL and solution ID stored by the last "1" call,
			// so a "0" without an earlier "1" works with whatever those fields held before.
			string cPath = ShareMethods.ReturnPanoramaChoosePath (curPanoramaURL, curPanoramSolutionID);
			// Both the derived path and the raw URL are removed from downloadedURL, so neither is
			// still listed as downloaded.
			if (ShareMethods.downloadedURL.Contains (cPath)) {
				ShareMethods.downloadedURL.Remove (cPath);
			}
			if (ShareMethods.downloadedURL.Contains (curPanoramaURL)) {
				ShareMethods.downloadedURL.Remove (curPanoramaURL);
			}
			// The loaded texture is kept in textureAssetDic under the raw URL; removing that key
			// drops the dictionary's reference.
			if (ShareMethods.shareMethods.textureAssetDic.ContainsKey (curPanoramaURL)) {
				Texture2D cT2D = ShareMethods.shareMethods.textureAssetDic [curPanoramaURL];
				cT2D = null;
				ShareMethods.shareMethods.textureAssetDic.Remove (curPanoramaURL); 
			}

			// Reverses the callback's display step: the panorama sphere is hidden, the normal 3D
			// camera object is shown again and 2D/3D switching is unlocked.
			quanJingObj.SetActive (false);
			_3DCamera.SetActive (true);
			CSencesController.Instance.IsLock2Dand3D = false;

			// True only when the callback had to switch from 2D into 3D, so this block puts the
			// user back into the 2D plan view they started in.
			if (isCheckQuanJingIn2D) {
				ShareMethods.close3DScript ();
				CHouse2D_API.open2DScript ();

				// Mirrors the callback in reverse: camera2D renders to screen again instead of
				// into newRenderTexture2D, and the roaming camera is turned off.
				GlobalObject.camera2D.targetTexture = null;
				GlobalObject.camera2D.GetComponent<Camera> ().enabled = true;
				GlobalObject.cameraRoam.SetActive (false);
				ShareMethods.is3D = false;
				if (GlobalObject.mapPanelObj2D != null) {
					GlobalObject.mapPanelObj2D.SetActive (true);
				}
				CancelDragEnabled_True();
				// The 3D undo/redo history is discarded when leaving 3D this way.
				CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
				ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (false);
				GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = false;
				// Input is handed back to the 2D plan: every drag, tap and long-press recognizer
				// on houseAnchor is enabled, plus its pinch recognizer.
				foreach (DragRecognizer dr in GlobalObject.houseAnchor.GetComponents<DragRecognizer>()){
					dr.enabled = true;
				}
				foreach (TapRecognizer dr in GlobalObject.houseAnchor.GetComponents<TapRecognizer>()){
					dr.enabled = true;
				}
				foreach (LongPressRecognizer dr in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>()){
					dr.enabled = true;
				}

				GlobalObject.houseAnchor.GetComponent<PinchRecognizer> ().enabled = true;

				// The CHouse3D object is looked up by name, and its own gesture recognizers are
				// disabled so 3D gestures stop reacting while in 2D.
				GameObject cHouse3DObj = GameObject.Find ("CHouse3D");
				foreach (TapRecognizer dr in cHouse3DObj.GetComponents<TapRecognizer>()){
					dr.enabled = false;
				}
				foreach (DragRecognizer dr in cHouse3DObj.GetComponents<DragRecognizer>()){
					dr.enabled = false;
				}
				foreach (LongPressRecognizer dr in cHouse3DObj.GetComponents<LongPressRecognizer>()){
					dr.enabled = false;
				}

				GlobalObject.camera3D.gameObject.SetActive (false);

			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanorama end");

	}


	/// <summary>
	/// Runs when the panorama download finishes, whatever the flag path that started it, and
	/// records whether the view was already 3D so the "0" branch of checkCloudPanorama knows
	/// whether to return to 2D.
	/// </summary>
	public void checkCloudPanoramaCallBack(Texture2D tex, GameObject obj){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanoramaCallBack start");
		if (ShareMethods.is3D) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanoramaCallBack 1");
			isCheckQuanJingIn2D = false;
		} else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanoramaCallBack 2");
			isCheckQuanJingIn2D = true;
			// 如果在2D 则自动切换到3D
			GlobalObject.camera3D.gameObject.SetActive (true);
			CHouse2D_API.close2DScript ();
			ShareMethods.open3DScript ();
			ShareMethods.is3D = true;
			GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
			GlobalObject.camera2D.GetComponent<Camera> ().enabled = false;
			GlobalObject.cameraRoam.SetActive (true);
			GlobalObject.camera3D.targetTexture = null;
			ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (true);
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = true;
			CHouse3D.cHouse3D.CancelDragEnabled_True ();
			ShareMethods.Goto3DSetHouseCenterPoint (null);
		}

		// The texture is set on obj, which is the object passed to downloadPanoramaAsset,
		// quanJingQiuObj in checkCloudPanorama.
		quanJingObj.SetActive (true);
		_3DCamera.SetActive (false);
		obj.GetComponent<Renderer> ().material.mainTexture = tex;
		CSencesController.Instance.panoImgDisplayEnd ();
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("checkCloudPanoramaCallBack end");

	}

	// 设置当前云端视角
	public void SetCurCloudPerspective(string cValue){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCurCloudPerspective start");
		// The value has the form "type_value", e.g. "0_45" sets field of view 45, "1_0.1" sets
		// near clip 0.1 and "2_1.6" sets the target's local Y to 1.6. Index 1 is read for every
		// type, so a reset still needs two fields, as in "3_0".
		string cType = cValue.Split ('_') [0];
		string fValueStr = cValue.Split ('_') [1];

		// 视野
		if (cType == "0") {
			_3DCamera.GetComponent<Camera> ().fieldOfView = float.Parse (fValueStr);
		} else if (cType == "1") {
			_3DCamera.GetComponent<Camera> ().nearClipPlane = float.Parse (fValueStr);
			//  视觉中心
		} else if (cType == "2") {
			_3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x,float.Parse (fValueStr),_3DTarget.transform.localPosition.z);
		} else if (cType == "3") {
			// Type 3 restores the defaults: field of view 60, near clip 0.3 and target height 1.4,
			// keeping the target's X and Z.
			_3DCamera.GetComponent<Camera> ().fieldOfView = 60f;
			_3DCamera.GetComponent<Camera> ().nearClipPlane = 0.3f;
			_3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x,1.4f,_3DTarget.transform.localPosition.z);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCurCloudPerspective end");

	}


	/// <summary>
	/// Builds a CAD description of rooms, walls and marks from the drawing engine's data context;
	/// the JSON is only written to the diagnosis log and not returned.
	/// </summary>
	void CreateCADResult(){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCADResult start");
		CADResult cResult = new CADResult ();
		cResult.HouseName = ShareMethods.currentProgramData.name;
		cResult.Rooms = new List<CADRoom> ();
		List<GaiaRoom> cRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms ();
		foreach (GaiaRoom c in cRooms) {
			CADRoom cRoom = new CADRoom ();
			// The room name field carries the room's GUID, not a display name.
			cRoom.RoomName = c.GUID;
			cRoom.Walls = new List<CADWall> ();
			foreach (GaiaWall cWall in c.GetWalls()) {
				CADWall nW = new CADWall ();
				// Engine X and Z become CAD X and Y, scaled by 10; a wall starting at (1.2, 0,
				// 3.5) gives interiorBegin (12, 35).
				nW.interiorBeginX = cWall.StartingPoint.X * 10;
				nW.interiorBeginY = cWall.StartingPoint.Z * 10;
				nW.interiorEndX = cWall.EndingPoint.X * 10;
				nW.interiorEndY = cWall.EndingPoint.Z * 10;
				cRoom.Walls.Add (nW);
			}
			cResult.Rooms.Add (cRoom);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCADResult 2");

		cResult.LandMarks = new List<CADLandMark> ();
		List<DoubleFaceAttachment> cPaperings = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments ();
		foreach (DoubleFaceAttachment c in cPaperings) {
			CADLandMark nLm = new CADLandMark ();

			// Codes: wallpaper 1, deep closet, door or window 0, double-face wall 6; any other
			// attachment type keeps CurrentType's default.
			if (c.Type == AttachmentType.Paperings) {
				nLm.CurrentType = 1;
			} else if (c.Type == AttachmentType.DeepCloset || c.Type == AttachmentType.Door || c.Type == AttachmentType.Window) {
				nLm.CurrentType = 0;
			} else if (c.Type == AttachmentType.DoubleFaceWall) {
				nLm.CurrentType = 6;
			}

			// The face-side wall is preferred over the back-side wall; with neither GUID set,
			// centre and rotation keep their defaults and only the size is filled.
			if (c.AttachedWallFaceGUID != null && c.AttachedWallFaceGUID.Length > 0) {
				GaiaWall cWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall (c.AttachedWallFaceGUID);

				Vector2 cWStart = new Vector2 (cWall.StartingPoint.ToVector3 ().x, cWall.StartingPoint.ToVector3 ().z);
				Vector2 cWEnd = new Vector2 (cWall.EndingPoint.ToVector3 ().x, cWall.EndingPoint.ToVector3 ().z);
				// Rotation is the wall line's angle truncated to int plus 180, so an angle of 30.7
				// becomes 210.
				float cAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (cWStart, cWEnd);

				// MoveTowards walks from the wall start toward its end by the stored offset and
				// stops at the end point, so an offset longer than the wall yields the wall's end.
				Vector3 cCentre = Vector3.MoveTowards (cWall.StartingPoint.ToVector3 (), cWall.EndingPoint.ToVector3 (), (float)c.OffsetOfFaceWallLineStartingPoint);
				nLm.CentralX = cCentre.x * 10;
				nLm.CentralY = cCentre.z * 10;

				nLm.RotationAngle = (int)cAngle + 180;

			} else if (c.AttachedWallBackGUID != null && c.AttachedWallBackGUID.Length > 0) {
				GaiaWall cWall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWall (c.AttachedWallBackGUID);

				Vector2 cWStart = new Vector2 (cWall.StartingPoint.ToVector3 ().x, cWall.StartingPoint.ToVector3 ().z);
				Vector2 cWEnd = new Vector2 (cWall.EndingPoint.ToVector3 ().x, cWall.EndingPoint.ToVector3 ().z);
				float cAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (cWStart, cWEnd);

				Vector3 cCentre = Vector3.MoveTowards (cWall.StartingPoint.ToVector3 (), cWall.EndingPoint.ToVector3 (), (float)c.OffsetOfBackWallLineStartingPoint);
				nLm.CentralX = cCentre.x * 10;
				nLm.CentralY = cCentre.z * 10;
				nLm.RotationAngle = (int)cAngle + 180;

			}
			nLm.CurrentLen = c.Specification.Length * 10;
			nLm.CurrentWidth = c.Specification.Width * 10;

			cResult.LandMarks.Add (nLm);

		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCADResult 3");

		// Floor marks take codes 7, 5, 2, 3 and 4 by type, with unlisted types keeping the
		// default; they use their own X/Z position and a fixed rotation of 0.
		List<RoomFloorMark> cFloorMarks = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks ();
		foreach (RoomFloorMark c in cFloorMarks) {
			CADLandMark nLm = new CADLandMark ();
			switch (c.RoomFloorMarkType) {
			case RoomFloorMarkType.VerticalInlaid:
				nLm.CurrentType = 7;
				break;
			case RoomFloorMarkType.TiJiaoXian:
				nLm.CurrentType = 5;
				break;
			case RoomFloorMarkType.XiaoDouXian:
				nLm.CurrentType = 2;
				break;
			case RoomFloorMarkType.JiuGeXian:
				nLm.CurrentType = 3;
				break;
			case RoomFloorMarkType.RuShuiKou:
				nLm.CurrentType = 4;
				break;
			}
			nLm.CurrentLen = c.Specification.Length * 10;
			nLm.CurrentWidth = c.Specification.Width * 10;
			nLm.CentralX = c.Position.x * 10;
			nLm.CentralY = c.Position.z * 10;
			nLm.RotationAngle = 0;
			cResult.LandMarks.Add (nLm);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCADResult 4");

		// Exterior walls are left as an empty list.
		cResult.ExteriorWalls = new List<CADWall> ();

		string cJson = JsonMapper.ToJson (cResult);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCADResult 6 json =" + cJson);

	}
	// 创建云渲染结果

	public void CreateCloudRenderResult(){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult begin ");
		// Clears _logStr before the export starts.
		_logStr = string.Empty;
		CloudRenderResult cloudResult = new CloudRenderResult ();
		string cJsonStrAll = null;

		// The clicked room supplies the overall RoomHeight; the camera data comes from _3DCamera.
		RoomDto currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		SetCloudRenderResultCameraData (cloudResult, _3DCamera);

		//户型数据基本设置
		cloudResult.GUID = ShareMethods.currentProgramData.gUID;
		cloudResult.ID = ShareMethods.currentProgramData.id;
		cloudResult.RoomHeight = ShareMethods.returnRoomHeight(currentRoom);
		cloudResult.Points = new List<CloudRenderPointDto> ();
		cloudResult.Walls = new List<CloudRenderWallDto> ();
		cloudResult.Products =  new List<CloudRenderProductDto> ();
		cloudResult.CustomizedLights = new List<CloudRenderLightDto> ();
		// The sun starts closed here and is filled in by the second room pass below.
		cloudResult.Sun = new CloudRenderSunDto ();
		cloudResult.Sun.IsOpen = false;
		// 取出房间进行遍历
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList) {
			if (room == null) {
				continue;
			}
			if (room.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(room.gUID)) {
				continue;
			}
			if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains (room.gUID)) {
				continue;
			}

			// Only light setup, products, lights and hole relations are guarded, so a failure
			// there is logged and the room continues; an exception in the other steps leaves the
			// method before the JSON is sent and the cleanup below runs.
			try{
				SetLightGObj (room, true);
			}catch (Exception e) {
				ShareMethods.shareMethods.AddLogStrMessage ("SetLightGObj error = " + e.Message);
			}

			// Overwritten for each room, so with several rooms the last exported room's GUID
			// remains.
			cloudResult.RoomGUID = room.gUID;

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultPointData ");
			// ProviderVersion 2 data is built by the accurate-drawing point builder; any other
			// version uses the default one.
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				SetCloudRenderResultPointData_Accurate (cloudResult, room);
			} else {
				SetCloudRenderResultPointData (cloudResult, room);
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultProductData ");
			try{
				SetCloudRenderResultProductData (cloudResult, room);
			}catch (Exception e) {
				ShareMethods.shareMethods.AddLogStrMessage ("SetCloudRenderResultProductData error = " + e.Message);
			}
			// Every helper appends to the same lists on cloudResult, so rooms accumulate into one
			// result.
			SetCloudRenderResultSubTex (cloudResult, room);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
			SetCloudRenderResultFloorMarkAndWallMarkData (cloudResult, room);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultWallData ");
			SetCloudRenderResultWallData (cloudResult, room);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
			SetCloudRenderResultCeilAndFloorData (cloudResult, room);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
			SetCloudRenderResultBoDaXianData (cloudResult, room);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");
			try{
				SetCloudRenderResultLight (cloudResult, room);
			}catch (Exception e){
				ShareMethods.shareMethods.AddLogStrMessage ("SetCloudRenderResultLight error = " + e.Message);
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
			SetCloudRenderResultTiJiaoXianAndDingXian (cloudResult, room);
			try {
				SetHoleRelationRoom (cloudResult,room);
			} catch (Exception e) {
				ShareMethods.shareMethods.AddLogStrMessage ("SetHoleRelationRoom error = " + e.Message);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult RoomCenter ");
		// Axis-aligned bounding box of all collected points; points spanning X 0..4 and Y 0..3
		// give length 4, height 3, centre (2, 1.5) and radius 2.5, half the diagonal of 5.
		if (cloudResult.Points != null && cloudResult.Points.Count > 0) {
			float minX = (float)cloudResult.Points [0].X;
			float minY = (float)cloudResult.Points [0].Y;
			float maxX = (float)cloudResult.Points [0].X;
			float maxY = (float)cloudResult.Points [0].Y;
			foreach (CloudRenderPointDto point in cloudResult.Points) {
				if (minX > (float)point.X) {
					minX = (float)point.X;
				}
				if (minY > (float)point.Y) {
					minY = (float)point.Y;
				}
				if (maxX < (float)point.X) {
					maxX = (float)point.X;
				}
				if (maxY < (float)point.Y) {
					maxY = (float)point.Y;
				}
			}
			cloudResult.FloorLength = maxX - minX;
			cloudResult.FloorHeight = maxY - minY;
			cloudResult.CenterX = minX + (maxX - minX)/2;
			cloudResult.CenterY = minY + (maxY - minY)/2;
			cloudResult.Radius = Vector2.Distance (new Vector2 (minX, minY), new Vector2 (maxX, maxY)) / 2;
		}

		// A second pass with the same room filter sets the sun, run after the centre and radius
		// have been computed.
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList) {
			if (room == null) {
				continue;
			}
			if (room.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(room.gUID)) {
				continue;
			}
			if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains (room.gUID)) {
				continue;
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCloudRenderResultSun ");
			SetCloudRenderResultSun (cloudResult, room);
		}
		cloudResult.SendMessage = "Success";
		cloudResult.texturechangecolors = ShareMethods.shareMethods.GetCurTextureChangeColorsData ();
		// The export image type is copied only while a StartRenderPanel window is open; otherwise
		// it keeps its default.
		if(UIBaseManger.GetWindow<StartRenderPanel>() != null){
			cloudResult.ExportImageType = UIBaseManger.GetWindow<StartRenderPanel> ().imageType;
		}

		cJsonStrAll = LitJson.JsonMapper.ToJson (cloudResult);

		// The serialized JSON is handed to the scene controller, after which lights are closed,
		// the panorama camera is turned off if it had been set, and the render status is reset to
		// "0".
		CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(cJsonStrAll);

		closeSetLight ();

		if (isSetQuanJingCamera) {
			isSetQuanJingCamera = false;
			GlobalObject.quanJingXiangJi.SetActive (false);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateCloudRenderResult end ");
		SetCurCloudRenderStatus ("0");
	}

    
  
	// 设置全屋孔洞数据
	private void SetHoleRelationRoom (CloudRenderResult cloudRender , RoomDto _room){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetHoleRelationRoom start");
		// The list is replaced on every call, and CreateCloudRenderResult calls this once per
		// exported room, so only the entries from the last room remain.
		cloudRender.holeRelationRoom = new List<CloudRenderResult>();
		foreach (var item in _room.WallGUIDList) {
			RoomWallDto wallData = ShareMethods.GetWallDataByGUID (item);
			GameObject wallObj = ShareMethods.getWallObjectByGUID (item);
			if (wallData == null || wallObj == null) {
				continue;
			}
			// 判断是否有复合墙
			bool hasParentWall = false;
			RoomDto parentRoom = null;
			// For version 1 a wall is shared when another non-deleted room lists the same wall
			// GUID; the first such room is taken as the parent.
			if (ShareMethods.currentProgramData.ProviderVersion == 1) {
				foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList) {
					if (roomDto == null) {
						continue;
					}
					if (roomDto.DeleteStatus == 1 || roomDto.gUID == _room.gUID) {
						continue;
					}
					if (roomDto.WallGUIDList.Contains (item)) {
						hasParentWall = true;
						parentRoom = roomDto;
						break;
					}
				}
			} else {
				// For other versions sharing comes from double-face wall attachments with both
				// sides set; the parent is the room on the opposite side from this wall.
				GaiaWall orgWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (wallData.gUID);
				if (orgWall != null && orgWall.GetDoubleFaceAttachments().Count > 0) {
					List<DoubleFaceAttachment> attchs = orgWall.GetDoubleFaceAttachments ();
					foreach (DoubleFaceAttachment _faceAttachment in attchs) {
						if (_faceAttachment != null && _faceAttachment.Type == AttachmentType.DoubleFaceWall && !string.IsNullOrEmpty (_faceAttachment.AttachedWallFaceGUID) && 
							!string.IsNullOrEmpty (_faceAttachment.AttachedWallBackGUID) && _faceAttachment.faceWall != null && _faceAttachment.backWall != null) {
							if (_faceAttachment.AttachedWallFaceGUID == orgWall.GUID) {
								hasParentWall = true;
								parentRoom = ShareMethods.GetRoomDtoDataByGUID (_faceAttachment.backWall.Room.GUID);
								break;
							} else if (_faceAttachment.AttachedWallBackGUID == orgWall.GUID) {
								hasParentWall = true;
								parentRoom = ShareMethods.GetRoomDtoDataByGUID (_faceAttachment.faceWall.Room.GUID);
								break;
							}
						}
					}
				}
			}
			if (hasParentWall) {
				bool hasHole = false;
				// A wall counts as having holes if at least one hole is non-null and not deleted.
				foreach (RoomWallHoleDto _wallHole in wallData.WallHoleList) {
					if (_wallHole == null || _wallHole.DeleteStatus == 1) {
						continue;
					}
					hasHole = true;
					break;
				}
				if (hasHole) {
					// The neighbour gets its own result with ID 0 and the parent room's GUID,
					// built with the same helpers minus camera, sub-textures and holes; none are
					// guarded, so an exception reaches the caller's try block and is logged there.
					CloudRenderResult cloudResult = new CloudRenderResult ();
					//户型数据基本设置
					cloudResult.GUID = parentRoom.gUID;
					cloudResult.ID = 0;
					cloudResult.RoomHeight = ShareMethods.returnRoomHeight(parentRoom);
					cloudResult.Points = new List<CloudRenderPointDto> ();
					cloudResult.Walls = new List<CloudRenderWallDto> ();
					cloudResult.Products =  new List<CloudRenderProductDto> ();
					cloudResult.CustomizedLights = new List<CloudRenderLightDto> ();
					cloudResult.Sun = new CloudRenderSunDto ();
					cloudResult.Sun.IsOpen = false;

					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultPointData ");
					if (ShareMethods.currentProgramData.ProviderVersion == 2) {
						SetCloudRenderResultPointData_Accurate (cloudResult, parentRoom);
					} else {
						SetCloudRenderResultPointData (cloudResult, parentRoom);
					}

					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultProductData ");
					SetCloudRenderResultProductData (cloudResult, parentRoom);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultFloorMarkAndWallMarkData ");
					SetCloudRenderResultFloorMarkAndWallMarkData (cloudResult, parentRoom);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultWallData ");
					SetCloudRenderResultWallData (cloudResult, parentRoom);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultCeilAndFloorData ");
					SetCloudRenderResultCeilAndFloorData (cloudResult, parentRoom);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultBoDaXianData ");
					SetCloudRenderResultBoDaXianData (cloudResult, parentRoom);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultLightAndSun ");
					SetCloudRenderResultLight (cloudResult, parentRoom);
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateCloudRenderResult SetCloudRenderResultTiJiaoXianAndDingXian ");
					SetCloudRenderResultTiJiaoXianAndDingXian (cloudResult, parentRoom);
					// Neighbours with no points or walls are dropped; a parent reached through
					// several such walls is added once per wall.
					if(cloudResult.Points.Count > 0 && cloudResult.Walls.Count > 0){
						cloudRender.holeRelationRoom.Add (cloudResult);
					}
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetHoleRelationRoom end");
	}


	/// <summary>
	/// 设置和提交线 0 提交线 1 顶线
	/// </summary>
	private void SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct(CloudRenderResult cloudRender, RoomProductDto roomPro,GameObject subObj){
		// The product needs at least four children, looked up by the names "Furniture01" through
		// "Furniture04".
		if (subObj.transform.childCount < 4) {
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct start");
		if (cloudRender.zhuZiTiJiaoXianAndDingXians == null) {
			cloudRender.zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto> ();
		}
		bool hasTiJiaoXianAndDingXian = false;
		CloudRenderTiJiaoXianAndDingXianDto cloudRenderTiJiaoXianAndDingXian = new CloudRenderTiJiaoXianAndDingXianDto ();

		int proId = 0;
		// 地面盯线高度
		List<Vector3> pointFloorWordList = new List<Vector3> ();
		// 吊顶盯线高度
		List<Vector3> pointCeilingWordList = new List<Vector3> ();
		// Vertex 0 of each child's mesh is taken as the floor point and vertex 1 as the ceiling
		// point, both in world space; each child is returned to subObj afterwards.
		for (int i = 0; i < 4; i++) {
			GameObject cObj = ShareMethods.GetSubGameObjectBySubName (subObj, "Furniture0" + (i+1));
			cObj.transform.parent = null;
			MeshFilter cMeshFilter = cObj.GetComponent<MeshFilter> ();
			Mesh cMesh = cMeshFilter.mesh;
			Vector3 pointOne = cObj.transform.TransformPoint (cMesh.vertices [0]);
			Vector3 pointTow = cObj.transform.TransformPoint (cMesh.vertices [1]);
			// Inserting the third point at index 1 reorders the corners to child 1, 3, 2, 4: after
			// three steps the list is [p1, p3, p2], and the fourth appends p4.
			if (i == 2) {
				pointFloorWordList.Insert (1, pointOne);
				pointCeilingWordList.Insert (1, pointTow);
			} else {
				pointFloorWordList.Add (pointOne);
				pointCeilingWordList.Add (pointTow);
			}
			cObj.transform.parent = subObj.transform;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 1");
		// 设置提子线测试使用的数据
		if (int.TryParse (roomPro.zhuZiTiJiaoXianID,out proId) && proId > 0) {
			hasTiJiaoXianAndDingXian = true;
			cloudRenderTiJiaoXianAndDingXian.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID (roomPro.zhuZiTiJiaoXianID);
			cloudRenderTiJiaoXianAndDingXian.TiJiaoXianHeight = roomPro.zhuZiTiJiaoXianHeight/ShareMethods.exceptNum;
			cloudRenderTiJiaoXianAndDingXian.TiJiaoXianPoints = new List<CloudRenderPointDto> ();
			foreach (Vector3 item in pointFloorWordList) {
				CloudRenderPointDto cloudRenderPoint = new CloudRenderPointDto ();
				cloudRenderPoint.X = item.x;
				cloudRenderPoint.Y = roomPro.zhuZiTiJiaoXianHeight / ShareMethods.exceptNum / 10.0f;
				cloudRenderPoint.Z = item.z;
				cloudRenderTiJiaoXianAndDingXian.TiJiaoXianPoints.Add (cloudRenderPoint);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct 2");
		int proDingId = 0;
		// 设置盯线测试使用的数据
		if (int.TryParse (roomPro.zhuZiDingXianID, out proDingId) && proDingId > 0) {
			hasTiJiaoXianAndDingXian = true;
			cloudRenderTiJiaoXianAndDingXian.DingXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID (roomPro.zhuZiDingXianID);
			cloudRenderTiJiaoXianAndDingXian.DingXianHeight = roomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
			cloudRenderTiJiaoXianAndDingXian.DingXianPoints = new List<CloudRenderPointDto> ();
			foreach (Vector3 item in pointCeilingWordList) {
				CloudRenderPointDto cloudRenderPoint = new CloudRenderPointDto ();
				cloudRenderPoint.X = item.x;
				cloudRenderPoint.Y = item.y - roomPro.zhuZiDingXianHeight / ShareMethods.exceptNum / 10.0f;
				cloudRenderPoint.Z = item.z;
				cloudRenderTiJiaoXianAndDingXian.DingXianPoints.Add (cloudRenderPoint);
			}
		}

		// The DTO is added when at least one of the two lines was set; the fields of an unset line
		// keep their defaults.
		if (hasTiJiaoXianAndDingXian) {
			cloudRender.zhuZiTiJiaoXianAndDingXians.Add (cloudRenderTiJiaoXianAndDingXian);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("SetCloudRenderResultTiJiaoXianAndDingXianByRoomProduct end");
	}

}
