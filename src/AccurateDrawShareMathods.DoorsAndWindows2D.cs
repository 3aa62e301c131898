/*
 * Turns a drag-and-drop onto a 2D wall into a door or window attachment in the drawing engine,
 * then rebuilds the affected scene objects. Both add methods follow the same path. They check the
 * target, shorten a mark that is longer than the wall, and snap the drop point onto the wall
 * segment. A temporary prefab finds a point just off the wall face, which is used to look for a
 * facing wall. The engine is then asked to attach the mark to one or two walls; on success each
 * affected room is rendered once, listed marks and walls are removed, and addMarkByDataNum is
 * incremented. destoryWallGObj removes a 2D wall object with its 3D counterpart, and tempEditLWin
 * resizes the three parts of a window preview and stores the two specifications in tempLWinASp3
 * and tempLWinBSp3.
 */
using UnityEngine;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using LitJson;
using System;
using System.Linq;

public partial class AccurateDrawShareMathods : MonoBehaviour {

	/// <summary>
	/// Adds a Door mark. fnDragMarkDontAdd(true) reports a refused drop to the controller and false
	/// reports an accepted one; the later early returns send no further signal, so the earlier
	/// false stands.
	/// </summary>
	public void add2DDoor(AddMarkData markData,Vector3 dropPoint,GameObject wall){
		if (wall == null) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		} else {
			if (wall.CompareTag ("Wall"))
				CSencesController.Instance.fnDragMarkDontAdd (false);
			else {
				CSencesController.Instance.fnDragMarkDontAdd (true);
				return;
			}
		}
		GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom ();
		// Refuses the drop while isForceSetwalllength is set or while the current room is not
		// closed.
		if(current.isForceSetwalllength || !curRoom.IsClosed){
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}
		GaiaWall curSeletedWall = null;
		// Later lines dereference curSeletedWall, so getTheCurrentSelectionOfWall must yield a
		// GaiaWall for this object, or a NullReferenceException follows.
		getTheCurrentSelectionOfWall (wall, out curSeletedWall);
		List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> _doubleFaceAttachments = curSeletedWall.GetDoubleFaceAttachments ();
		//假如有门窗，则不添加门
		if (_doubleFaceAttachments != null && _doubleFaceAttachments.Count > 0) {
			return;
		}
		// Moves the drop point from world space into the 2D parent's local space, which is the
		// space the wall end points are compared in below.
		Vector3 localPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (dropPoint);
		int wallWidth = 0;
		// The wall's length is taken from the width of its UI widget, so all clamping below is in
		// widget units.
		wallWidth = wall.GetComponent<UITexture>().GetComponent<UIWidget> ().width;

		// A door longer than the wall is shortened and recentred on the wall. For a wall of 80 and
		// a door of 90, the Length becomes 70 and the point moves 40 from the start toward the
		// end; wallWidth / 2 is integer division, so 81 also gives 40.
		if (markData.Length > wallWidth) {
			if (wallWidth < 100) {
				markData.Length = wallWidth - 10;
				// MoveTowards works on the x-z vectors of the wall ends; the next line copies z
				// into y to return to the view's x-y plane.
				localPoint = Vector3.MoveTowards (curSeletedWall.StartingPoint.ToVector3 (), curSeletedWall.EndingPoint.ToVector3 (), wallWidth / 2);
				localPoint = new Vector3 (localPoint.x, localPoint.z, 0);
			} else if (wallWidth >= 100) {
				// For example, a wall of 150 and a door of 200 give a door Length of 110.
				markData.Length = wallWidth - 40;
				localPoint = Vector3.MoveTowards (curSeletedWall.StartingPoint.ToVector3 (), curSeletedWall.EndingPoint.ToVector3 (), wallWidth / 2);
				localPoint = new Vector3 (localPoint.x, localPoint.z, 0);
			}
		}
		Specification3 markSpecification = new Specification3  {
			Length = markData.Length,
			Width = markData.Width,
			Height = markData.Height
		};
		// The drop point and the wall's two end points go in with a width of 40; the returned
		// localAddsorbsPoint is where the door is placed.
		bool isAddsorbs = false;
		int adsorbsWith = 40;
		Vector2 localAddsorbsPoint = Vector2.zero;
		Vector2 centerPoint = new Vector2 (localPoint.x, localPoint.y);
		Vector2 lpoint = new Vector2 (curSeletedWall.StartingPoint.ToVector3 ().x, curSeletedWall.StartingPoint.ToVector3 ().z);
		Vector2 rpoint = new Vector2 (curSeletedWall.EndingPoint.ToVector3 ().x, curSeletedWall.EndingPoint.ToVector3 ().z);
		DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment (lpoint, rpoint, centerPoint, adsorbsWith, out localAddsorbsPoint, out isAddsorbs);
		// The distance from the wall's start point to the placed point becomes the door's offset
		// along the wall, truncated to int when passed to the engine.
		float adsorbPointLeftLineDistance = Vector2.Distance (lpoint, localAddsorbsPoint);

		// A temporary door instance, rotated to the wall angle plus 180 degrees, is used only to
		// turn an offset in the door's own frame into parent-local coordinates; it is destroyed
		// once the points are read.
		GameObject winG = NGUITools.AddChild (AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawDoorPrefab) as GameObject;
		winG.transform.localPosition = new Vector3 (localAddsorbsPoint.x, localAddsorbsPoint.y, 0);
		float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (lpoint, rpoint);
		winG.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle+180));
		//假设，过到达碰撞点时需要放置的距离b，
		GameObject winGClosingPalpoint = ShareMethods.GetSubGameObjectBySubName(winG, "closingfalngpoint");
		Vector2 WinGClosingPalPointWorldSpc = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(winGClosingPalpoint.transform.position);
		Vector3 WinGClosingPalPointV3 = new Vector3 (WinGClosingPalPointWorldSpc.x, 0, WinGClosingPalPointWorldSpc.y);
		// distance cliss pal point distance
		winGClosingPalpoint.transform.localPosition = new Vector3 (0, markSpecification.Width + 10, 0);
		Vector2 DoorclosingfalngpointWorldLocalSpc = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(winGClosingPalpoint.transform.position);
		Destroy (winG);
		//在创建前检测
		GaiaWall hasExisitWall = null;
		Vector3 targtingPos = Vector3.zero;
		// Uses the snapped point and the probe point. It returns a second wall in hasExisitWall,
		// or null, and a position in targtingPos whose distance from that wall's start point
		// becomes its offset.
		checkDoubleFaceAttachmentFaceInFaceWall (curSeletedWall, localAddsorbsPoint, DoorclosingfalngpointWorldLocalSpc, out hasExisitWall,out targtingPos);
		if (hasExisitWall != null) {
			//获取到距离
			Vector2 hasExisitWallLPoint = new Vector2 (hasExisitWall.StartingPoint.ToVector3 ().x, hasExisitWall.StartingPoint.ToVector3 ().z);
			float adsorbPointHasExisitWallLineDistance = Vector2.Distance (hasExisitWallLPoint, targtingPos);
			GameObject hasExisitWallObj = current.get2DWallGObjByName (hasExisitWall.GUID);
			// The two-wall overload gets the found wall first and the selected wall second, with
			// their offsets in the same order and a margin of 0.
			ManagerDoubleFaceAttachment manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(hasExisitWall, curSeletedWall,GaiaDrawingEnginee.Attachment.AttachmentType.Door,
				markSpecification, ((int)adsorbPointHasExisitWallLineDistance), ((int)adsorbPointLeftLineDistance), 0);
			// On failure, no scene object has been touched yet.
			if (!manager.IsSuccess) {
				return;
			} else {
				addMarkByDataNum++;
				// The 2D objects of both walls, and their 3D counterparts, are removed before the
				// affected rooms are rendered again.
				destoryWallGObj (wall);
				destoryWallGObj (hasExisitWallObj);
				// Collects room GUIDs so that each room is rendered only once, even when several
				// affected walls belong to it.
				List<string> allRoomGUIDs = new List<string> ();
				foreach (GaiaDrawingEnginee.GaiaWall _gaiaWall in manager.AffactedWalls) {
					if (!allRoomGUIDs.Contains (_gaiaWall.Room.GUID)) {
						allRoomGUIDs.Add (_gaiaWall.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (_gaiaWall.Room);
					}
				}
				// For each mark the engine lists, the 2D object under the parent is removed at
				// once, and the 3D object, found by the "_3DWallMark" name suffix, is removed at
				// the end of the frame.
				foreach (string deleteMarkName in manager.deleteWallMarkGUIDs) {
					GameObject WallMarkObj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, deleteMarkName);
					if (WallMarkObj != null) {
						DestroyImmediate (WallMarkObj);
					}
					//销毁墙3D标记
					GameObject WallMarkObj3D = GameObject.Find (deleteMarkName + "_3DWallMark");
					if (WallMarkObj3D != null) {
						Destroy (WallMarkObj3D);
					}
				}

				// For each wall the engine deleted, the 2D object is looked up by GUID name;
				// destoryWallGObj also removes its 3D counterpart and ignores a null.
				foreach (string deleteWallName in manager.deleteWallGUIDs) {
					GameObject wallGObj = current.get2DWallGObjByName (deleteWallName);
					Destroy (wallGObj);
					destoryWallGObj (wallGObj);
				}
			}
		} else {
			// With no facing wall, the single-wall overload gets the Door type, the offset, a
			// margin of 0 and false as its last flag; the window path passes true there.
			ManagerDoubleFaceAttachment manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, GaiaDrawingEnginee.Attachment.AttachmentType.Door,
				markSpecification, ((int)adsorbPointLeftLineDistance), 0, false);
			if (!manager.IsSuccess) {
				return;
			} else {
				addMarkByDataNum++;
				List<string> allRoomGUIDs = new List<string> ();
				foreach (GaiaDrawingEnginee.GaiaWall _gaiaWall in manager.AffactedWalls) {
					if (!allRoomGUIDs.Contains (_gaiaWall.Room.GUID)) {
						allRoomGUIDs.Add (_gaiaWall.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (_gaiaWall.Room);
					}
				}
				foreach (string deleteMarkName in manager.deleteWallMarkGUIDs) {
					GameObject WallMarkObj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, deleteMarkName);
					if (WallMarkObj != null) {
						DestroyImmediate (WallMarkObj);
					}
					//销毁墙3D标记
					GameObject WallMarkObj3D = GameObject.Find (deleteMarkName + "_3DWallMark");
					if (WallMarkObj3D != null) {
						Destroy (WallMarkObj3D);
					}
				}

				foreach (string deleteWallName in manager.deleteWallGUIDs) {
					GameObject wallGObj = current.get2DWallGObjByName (deleteWallName);
					Destroy (wallGObj);
					destoryWallGObj (wallGObj);
				}
				// In this branch the selected wall's object is removed only after the rooms have
				// been rendered.
				destoryWallGObj (wall);
			}
		}
	}

	/// <summary>
	/// Does nothing for null. Otherwise it finds the 3D wall by the 2D object's name, which holds
	/// the wall GUID, and removes both immediately.
	/// </summary>
	public void destoryWallGObj(GameObject wallGObj){
		if (wallGObj != null) {
			if (ShareMethods.GetWall3DGObjByWallGUID (wallGObj.name) != null) {
				DestroyImmediate (ShareMethods.GetWall3DGObjByWallGUID (wallGObj.name));
			}
			DestroyImmediate (wallGObj);
		}
	}


	/// <summary>
	/// Adds a window-type mark chosen by MarkType: 5 is Window, 7 is BalconyDoor, 8 is BayWindow,
	/// and 9 goes through AddDoubleFaceAttachmentLWin. Wall selection and the facing-wall check run
	/// on instance, while the rest runs on this object.
	/// </summary>
	public void add2DWin(AccurateDrawShareMathods instance, AddMarkData markData,Vector3 dropPoint,GameObject wall){
		if (wall == null) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		} else {
			if (wall.CompareTag ("Wall"))
				CSencesController.Instance.fnDragMarkDontAdd (false);
			else {
				CSencesController.Instance.fnDragMarkDontAdd (true);
				return;
			}
		}
		GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom ();
		if(current.isForceSetwalllength || !curRoom.IsClosed){
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}
		GaiaWall curSeletedWall = null;
		instance.getTheCurrentSelectionOfWall (wall, out curSeletedWall);
		List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> _doubleFaceAttachments = curSeletedWall.GetDoubleFaceAttachments ();
		//假如有门窗，则不添加门
		if (_doubleFaceAttachments != null && _doubleFaceAttachments.Count > 0) {
			return;
		}
		Vector3 localPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (dropPoint);

		int wallWidth = 0;
		wallWidth = wall.GetComponent<UITexture>().GetComponent<UIWidget> ().width;
		/// 当前墙长小于默认突出出墙线值时。需要计算并修改
		if ((markData.MarkType == 5 || markData.MarkType == 7 || markData.MarkType == 8) && markData.Length > wallWidth) {
			if (wallWidth < 15) {
				return;
			} else if (wallWidth >= 95 && wallWidth < 200) {
				markData.Length = wallWidth - 20;
				localPoint = Vector3.MoveTowards (curSeletedWall.StartingPoint.ToVector3 (), curSeletedWall.EndingPoint.ToVector3 (), wallWidth / 2);
				localPoint = new Vector3 (localPoint.x, localPoint.z, 0);
			} else if (wallWidth >= 15 && wallWidth < 95) {
				markData.Length = wallWidth - 10;
				localPoint = Vector3.MoveTowards (curSeletedWall.StartingPoint.ToVector3 (), curSeletedWall.EndingPoint.ToVector3 (), wallWidth / 2);
				localPoint = new Vector3 (localPoint.x, localPoint.z, 0);
			}
		}

		Specification3 markSpecification = new Specification3 {
			Length = markData.Length,
			Width = markData.Width,
			Height = markData.Height
		};
		// The second part uses Length2 and Width2 but shares Height with the first; only type 9
		// uses it.
		Specification3 secondLegSpecification = new Specification3 {
			Length = markData.Length2,
			Width = markData.Width2,
			Height = markData.Height
		};

		bool isAddsorbs = false;
		int adsorbsWith = 40;
		Vector2 localAddsorbsPoint = Vector2.zero;
		Vector2 centerPoint = new Vector2 (localPoint.x, localPoint.y);
		Vector2 lpoint = new Vector2 (curSeletedWall.StartingPoint.ToVector3 ().x, curSeletedWall.StartingPoint.ToVector3 ().z);
		Vector2 rpoint = new Vector2 (curSeletedWall.EndingPoint.ToVector3 ().x, curSeletedWall.EndingPoint.ToVector3 ().z);
		DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment (lpoint, rpoint, centerPoint, adsorbsWith, out localAddsorbsPoint, out isAddsorbs);
		float adsorbPointLeftLineDistance = Vector2.Distance (lpoint, localAddsorbsPoint);

		// The same probe technique as for doors, here using the WinPingKai prefab for every window
		// type.
		GameObject winG = NGUITools.AddChild (AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawWinPingKaiPrefab) as GameObject;
		winG.transform.localPosition = new Vector3 (localAddsorbsPoint.x, localAddsorbsPoint.y, 0);
		float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (lpoint, rpoint);
		winG.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle+180));
		//假设，过到达碰撞点时需要放置的距离b，
		GameObject winGClosingPalpoint = ShareMethods.GetSubGameObjectBySubName(winG, "closingfalngpoint");
		Vector2 WinGClosingPalPointWorldSpc = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(winGClosingPalpoint.transform.position);
		Vector3 WinGClosingPalPointV3 = new Vector3 (WinGClosingPalPointWorldSpc.x, 0, WinGClosingPalPointWorldSpc.y);
		// distance cliss pal point distance
		winGClosingPalpoint.transform.localPosition = new Vector3 (0, markSpecification.Width + 10, 0);
		Vector2 clossingWorldLocalSpc = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(winGClosingPalpoint.transform.position);

		Destroy (winG);
		GaiaWall hasExisitWall = null;
		Vector3 targtingPos = Vector3.zero;
		instance.checkDoubleFaceAttachmentFaceInFaceWall (curSeletedWall, localAddsorbsPoint,clossingWorldLocalSpc, out hasExisitWall,out targtingPos);
		if (hasExisitWall != null) {
			Vector2 hasExisitWallLPoint = new Vector2 (hasExisitWall.StartingPoint.ToVector3 ().x, hasExisitWall.StartingPoint.ToVector3 ().z);
			GameObject hasExisitWallObj = current.get2DWallGObjByName (hasExisitWall.GUID);
			float adsorbPointHasExisitWallLineDistance = Vector2.Distance(hasExisitWallLPoint,targtingPos);
			ManagerDoubleFaceAttachment manager = new ManagerDoubleFaceAttachment ();
			if (markData.MarkType == 5) {
				// Unlike the door path, the selected wall and its offset go first and the found
				// wall second, and markData.Margin is passed as the margin.
				manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, hasExisitWall, GaiaDrawingEnginee.Attachment.AttachmentType.Window,
					markSpecification, ((int)adsorbPointLeftLineDistance), ((int)adsorbPointHasExisitWallLineDistance),markData.Margin);
			} else if (markData.MarkType == 7) {
				manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, hasExisitWall, GaiaDrawingEnginee.Attachment.AttachmentType.BalconyDoor,
					markSpecification, ((int)adsorbPointLeftLineDistance), ((int)adsorbPointHasExisitWallLineDistance),markData.Margin);
			} else if (markData.MarkType == 8) {
				manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, hasExisitWall, GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow,
					markSpecification, ((int)adsorbPointLeftLineDistance), ((int)adsorbPointHasExisitWallLineDistance),markData.Margin);
			}

			// Type 9 has no two-wall call, so in that case the default manager's IsSuccess decides
			// this branch.
			if (!manager.IsSuccess) {
				return;
			} else {
				addMarkByDataNum++;
				List<string> allRoomGUIDs = new List<string> ();
				foreach (GaiaDrawingEnginee.GaiaWall _gaiaWall in manager.AffactedWalls) {
					if (!allRoomGUIDs.Contains (_gaiaWall.Room.GUID)) {
						allRoomGUIDs.Add (_gaiaWall.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (_gaiaWall.Room);
					}
				}
				foreach (string deleteMarkName in manager.deleteWallMarkGUIDs) {
					GameObject WallMarkObj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, deleteMarkName);
					if (WallMarkObj != null) {
						DestroyImmediate (WallMarkObj);
					}
					//销毁墙3D标记
					GameObject WallMarkObj3D = GameObject.Find (deleteMarkName + "_3DWallMark");
					if (WallMarkObj3D != null) {
						Destroy (WallMarkObj3D);
					}
				}

				foreach (string deleteWallName in manager.deleteWallGUIDs) {
					GameObject wallGObj = current.get2DWallGObjByName (deleteWallName);
					Destroy (wallGObj);
					destoryWallGObj (wallGObj);
				}
				// Both source wall objects are removed after the rooms are rendered and the listed
				// objects are deleted.
				destoryWallGObj (wall);
				destoryWallGObj (hasExisitWallObj);
			}
		} else {
			ManagerDoubleFaceAttachment manager = new ManagerDoubleFaceAttachment ();
			if (markData.MarkType == 5) {
				manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, GaiaDrawingEnginee.Attachment.AttachmentType.Window,
					markSpecification, ((int)adsorbPointLeftLineDistance),markData.Margin, true);
			} else if (markData.MarkType == 7) {
				manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, GaiaDrawingEnginee.Attachment.AttachmentType.BalconyDoor,
					markSpecification, ((int)adsorbPointLeftLineDistance), markData.Margin, true);
			} else if (markData.MarkType == 8) {
				manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (curSeletedWall, GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow,
					markSpecification, ((int)adsorbPointLeftLineDistance), markData.Margin, true);
			} else if (markData.MarkType == 9) {
				
				// Type 9 needs a pedal point found from the snapped point on the wall; this type
				// is attached through that point rather than through the offset.
				bool isSuccess = false;
				GaiaPoint pedalPoint = null;

				ifThereIsAPedal (localAddsorbsPoint, curSeletedWall, out pedalPoint, out isSuccess);
				if (isSuccess) {
					manager = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachmentLWin (pedalPoint, markSpecification, secondLegSpecification,markData.Margin);
				} else {
					// When no pedal point is found, addMarkByDataNum is set to 2 rather than
					// incremented, room selection is cleared, and no toast is shown.
					addMarkByDataNum = 2;
					current.clearRoomSelectedStatus (null);
					return;
				}
			}

			// A failed single-wall add shows the engine's ErrorMessage as a toast; the two-wall
			// path returns silently.
			if (manager == null || !manager.IsSuccess) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS(manager.ErrorMessage);
			} else {
				addMarkByDataNum++;
				List<string> allRoomGUIDs = new List<string> ();
				foreach (GaiaDrawingEnginee.GaiaWall _gaiaWall in manager.AffactedWalls) {
					if (!allRoomGUIDs.Contains (_gaiaWall.Room.GUID)) {
						allRoomGUIDs.Add (_gaiaWall.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (_gaiaWall.Room);
					}
				}
				foreach (string deleteMarkName in manager.deleteWallMarkGUIDs) {
					GameObject WallMarkObj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, deleteMarkName);
					if (WallMarkObj != null) {
						DestroyImmediate (WallMarkObj);
					}
					//销毁墙3D标记
					GameObject WallMarkObj3D = GameObject.Find (deleteMarkName + "_3DWallMark");
					if (WallMarkObj3D != null) {
						Destroy (WallMarkObj3D);
					}
				}

				foreach (string deleteWallName in manager.deleteWallGUIDs) {
					GameObject wallGObj = current.get2DWallGObjByName (deleteWallName);
					destoryWallGObj (wallGObj);
				}
			}
		}
	}

	/// <summary>
	/// Resizes the children L1, L2 and L3 of winGobj, retags them, and moves each one's pos1 and
	/// pos2 children to sprite corners. For example, ASP3 of 120 by 24 and BSP3 of 80 by 24 give L1
	/// a height of 80 and a width of 24 with pos1 at (24,-80), L2 a 24 by 24 size with pos2 at
	/// (24,24), and L3 a width of 120 and a height of 24 with pos1 at (-120,24).
	/// </summary>
	public void tempEditLWin(GameObject winGobj,Specification3 ASP3,Specification3 BSP3){
		if (winGobj != null) {
			// Each named child and its pos1 and pos2 children must exist, since their results are
			// dereferenced without checks.
			GameObject lLWinLeftObj = ShareMethods.GetSubGameObjectBySubName (winGobj, "L1");
			lLWinLeftObj.tag = "2DDefaultWinLTag";
			GameObject lLWinRightObj = ShareMethods.GetSubGameObjectBySubName (winGobj, "L2");
			lLWinRightObj.tag = "2DDefaultWinLTag";
			GameObject lLWinCenterObj = ShareMethods.GetSubGameObjectBySubName (winGobj, "L3");
			lLWinCenterObj.tag = "2DDefaultWinLTag";
			//L1
			lLWinLeftObj.GetComponent<UISprite> ().GetComponent<UIWidget> ().height = BSP3.Length;
			lLWinLeftObj.GetComponent<UISprite> ().GetComponent<UIWidget> ().width =  BSP3.Width;
			GameObject llwinLeftWindPos1 = ShareMethods.GetSubGameObjectBySubName (lLWinLeftObj, "pos1");
			llwinLeftWindPos1.transform.localPosition = new Vector3 (BSP3.Width, -(BSP3.Length), 0);
			GameObject llwinLeftWindPos2 = ShareMethods.GetSubGameObjectBySubName (lLWinLeftObj, "pos2");
			llwinLeftWindPos2.transform.localPosition = new Vector3 (0, -(BSP3.Length), 0);
			//L2
			lLWinRightObj.GetComponent<UISprite> ().GetComponent<UIWidget> ().height =  ASP3.Width;
			lLWinRightObj.GetComponent<UISprite> ().GetComponent<UIWidget> ().width =   BSP3.Width;
			GameObject llwinRightWindPos1 = ShareMethods.GetSubGameObjectBySubName (lLWinRightObj, "pos1");
			llwinRightWindPos1.transform.localPosition = new Vector3 (0,0, 0);
			GameObject llwinRightWindPos2 = ShareMethods.GetSubGameObjectBySubName (lLWinRightObj, "pos2");
			llwinRightWindPos2.transform.localPosition = new Vector3 (BSP3.Width,  ASP3.Width, 0);
			//L3
			lLWinCenterObj.GetComponent<UISprite> ().GetComponent<UIWidget> ().height = ASP3.Width;
			lLWinCenterObj.GetComponent<UISprite> ().GetComponent<UIWidget> ().width = ASP3.Length;
			GameObject llwinCenterWindPos1 = ShareMethods.GetSubGameObjectBySubName (lLWinCenterObj, "pos1");
			llwinCenterWindPos1.transform.localPosition = new Vector3 (- (ASP3.Length),  ASP3.Width, 0);
			GameObject llwinCenterWindPos2 = ShareMethods.GetSubGameObjectBySubName (lLWinCenterObj, "pos2");
			llwinCenterWindPos2.transform.localPosition = new Vector3 (- (ASP3.Length), 0, 0);

			// The specifications are stored only after every part has been resized; a null winGobj
			// leaves both fields unchanged.
			tempLWinASp3 = ASP3;
			tempLWinBSp3 = BSP3;
		}
	}


}
