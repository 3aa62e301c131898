/*
 * Measures and labels door and window offsets in the 2D plan, picks room heights and wall colours,
 * reads column mesh corners, and orders and positions wall-attached products in categories 22270
 * and 22260. getSetDoorMarkingLine reads the current tap object, attachment and wall mark from
 * AccurateDrawCreateGObj.current, measures from the marker's end points to a wall end, and hands
 * each measured length to setWallDisplayLength. A name already in displayWallLengthDic is returned
 * from there without measuring. setGuiZaoNiLayerByWallGUID renumbers a wall's product layers and
 * then calls setGuiZaoNiLocalPositionByWallGUID, which turns those layer numbers into forward
 * offsets, so renumbering must happen before positioning.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using Mono.Data.Sqlite;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using Dest.Math;
using GaiaDrawingEnginee;
using Attachment = GaiaDrawingEnginee.Attachment;

public partial class ShareMethods : MonoBehaviour
{
	/// <summary>
	/// Returns the rounded-up distance, scaled by furnitureScale, between one end of the tapped
	/// marker and one end of its wall. A name ending in "_wall1" measures from the wall start, and
	/// one ending in "_wall2" measures to the wall end. For example, a distance of 1.2342 that
	/// scales to 1234.2 gives 1235, because CeilToInt always rounds up.
	/// </summary>
	public static int getSetDoorMarkingLine(string weldefenGobjName){
		shareMethods.AddDiagnosisLogStrMessage ("getSetDoorMarkingLine start");
		int doorLengthNum = 0;
		// A cached length wins even when it is 0, so the geometry is not read again for that name.
		if (currentProgramData.displayWallLengthDic != null && currentProgramData.displayWallLengthDic.ContainsKey (weldefenGobjName)) {
			doorLengthNum = currentProgramData.displayWallLengthDic [weldefenGobjName];
		} else if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null) {
			// Windows are measured on their face wall, as display2DDoorLine draws them; the others on their back wall
			// ("_wall1" from its start, "_wall2" to its end). One of the others with no back-wall GUID computes nothing
			// here, so the method returns 0 and caches nothing.
			bool onFace = AccurateDrawCreateGObj.MeasuredOnFaceWall(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);
			if (!onFace && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID == null) {
			} else if (onFace) {
				shareMethods.AddDiagnosisLogStrMessage ("getSetDoorMarkingLine 11");
				GameObject rightGameObj = GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
				GameObject leftGameObj = GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.curTapObj, "leftpoint");
				// Assigning a Vector2 to localPosition keeps x and y but sets z to 0 before the
				// world positions are read.
				rightGameObj.transform.localPosition = new Vector2 (rightGameObj.transform.localPosition.x, rightGameObj.transform.localPosition.y);
				leftGameObj.transform.localPosition = new Vector2 (leftGameObj.transform.localPosition.x, leftGameObj.transform.localPosition.y);
				// Both points are converted into accurateDraw2DParent's local space, which is the
				// space the wall's x/z coordinates are compared in here.
				Vector2 leftV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftGameObj.transform.position);
				Vector2 rightV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightGameObj.transform.position);
				GaiaWall curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallFaceGUID);
				Vector2 curWallStarP = new Vector2 (curWall.StartingPoint.ToVector3 ().x, curWall.StartingPoint.ToVector3 ().z);
				Vector2 curWallEndP = new Vector2 (curWall.EndingPoint.ToVector3 ().x, curWall.EndingPoint.ToVector3 ().z);
				// On the face wall, "_wall2" measures from the left point to the wall end and
				// anything else from the wall start to the right point.
				float disN = weldefenGobjName.EndsWith ("_wall2") ? Vector2.Distance (leftV2, curWallEndP) : Vector2.Distance (curWallStarP, rightV2);
				doorLengthNum = Mathf.CeilToInt (disN * furnitureScale);


				setWallDisplayLength (weldefenGobjName, doorLengthNum);


			} else {
				shareMethods.AddDiagnosisLogStrMessage ("getSetDoorMarkingLine 22");
				GameObject rightGameObj = GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
				GameObject leftGameObj = GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.curTapObj, "leftpoint");

				Vector2 rightV2Temp = (Vector2)rightGameObj.transform.localPosition;
				Vector2 leftV2Temp = (Vector2)leftGameObj.transform.localPosition;
                
				// Both markers are shifted down by the attachment's Specification.Width only long
				// enough to read their world positions. They are then restored from the saved
				// values, which also leaves their z at 0.
				rightGameObj.transform.localPosition = new Vector2 (rightGameObj.transform.localPosition.x, rightGameObj.transform.localPosition.y - AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width);
				leftGameObj.transform.localPosition = new Vector2 (leftGameObj.transform.localPosition.x, leftGameObj.transform.localPosition.y - AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width);

				Vector2 leftV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftGameObj.transform.position);
				Vector2 rightV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightGameObj.transform.position);
				rightGameObj.transform.localPosition = rightV2Temp;
				leftGameObj.transform.localPosition = leftV2Temp;

				GaiaWall curWall = null;
				// A back-wall GUID of five characters or fewer computes nothing, so 0 is returned
				// and nothing is cached.
				if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5) {
					curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.AttachedWallBackGUID);
					Vector2 curWallStarP = new Vector2 (curWall.StartingPoint.ToVector3 ().x, curWall.StartingPoint.ToVector3 ().z);
					Vector2 curWallEndP = new Vector2 (curWall.EndingPoint.ToVector3 ().x, curWall.EndingPoint.ToVector3 ().z);
					// On the back wall the ends are swapped compared with the face branch:
					// "_wall2" uses the right point and the start side uses the left point.
					float disN = weldefenGobjName.EndsWith ("_wall2") ? Vector2.Distance (rightV2, curWallEndP) : Vector2.Distance (curWallStarP, leftV2);
					doorLengthNum = Mathf.CeilToInt (disN * furnitureScale);

					setWallDisplayLength (weldefenGobjName, doorLengthNum);
				}
			}
		} else {
			shareMethods.AddDiagnosisLogStrMessage ("getSetDoorMarkingLine 33");
			GameObject rightGameObj = GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.curTapObj, "rightpoint");
			// Without a double-face attachment, the left end is read from the child named
			// "leftpointS", not "leftpoint".
			GameObject leftGameObj = GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.curTapObj, "leftpointS");

			rightGameObj.transform.localPosition = new Vector2 (rightGameObj.transform.localPosition.x, rightGameObj.transform.localPosition.y);
			leftGameObj.transform.localPosition = new Vector2 (leftGameObj.transform.localPosition.x, leftGameObj.transform.localPosition.y);


			Vector2 leftV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (leftGameObj.transform.position);
			Vector2 rightV2 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (rightGameObj.transform.position);
		
			GaiaWall curWall = null;
			if (AccurateDrawCreateGObj.current.curWallMark.Wall != null && AccurateDrawCreateGObj.current.curWallMark.Wall.GUID.Length > 5) {
				curWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (AccurateDrawCreateGObj.current.curWallMark.Wall.GUID);
				Vector2 curWallStarP = new Vector2 (curWall.StartingPoint.ToVector3 ().x, curWall.StartingPoint.ToVector3 ().z);
				Vector2 curWallEndP = new Vector2 (curWall.EndingPoint.ToVector3 ().x, curWall.EndingPoint.ToVector3 ().z);
				float disN = 0;
				// The second '_'-separated part of the name picks the end. A name with no '_'
				// throws here. A second part other than "wall1" or "wall2" leaves disN at 0, and
				// that 0 is still cached.
				if (weldefenGobjName.Split ('_') [1] == "wall1") {
					disN = Vector2.Distance (leftV2, curWallStarP);
				} else if (weldefenGobjName.Split ('_') [1] == "wall2") {
					disN = Vector2.Distance (rightV2, curWallEndP);
				}


				doorLengthNum = Mathf.CeilToInt (disN * furnitureScale);
				setWallDisplayLength (weldefenGobjName, doorLengthNum);

			}

		}

		shareMethods.AddDiagnosisLogStrMessage ("getSetDoorMarkingLine end");
		return doorLengthNum;
	}
		
	// 2018.04.07 获取墙体的高度
	public static float returnRoomHeight(RoomDto RoomDto){
		shareMethods.AddDiagnosisLogStrMessage("returnRoomHeight");
		// Returns metres. It defaults to 2.8 when no provider rule or room height applies.
		float roomHeight = 2.8f;
		if(currentProgramData.ProviderVersion == 1){
			// 天猫3D
			roomHeight = (float)currentProgramData.houseHeight;
		} else if (RoomDto != null && RoomDto.RoomHeight != 0) {
			// RoomHeight is in millimetres, so 2650 becomes 2.65. A height of 0 keeps the default.
			roomHeight = RoomDto.RoomHeight / 1000f;
		}

		return roomHeight;
	}

	public static  void Change2DWallGObjColor(GameObject _2DGObj,Color changeColor){
		if (_2DGObj == null) {
			return;
		}
		shareMethods.AddDiagnosisLogStrMessage ("Change2DWallGObjColor");
		// For provider version 2, only objects with a UITexture are recoloured, and the object's
		// name is used as the wall GUID. Any other provider version tints the Renderer's material
		// instead.
		if (currentProgramData.ProviderVersion == 2) {
			if (_2DGObj.GetComponent<UITexture> () != null) {
				GaiaWall curGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID (_2DGObj.name);
				if (curGaiaWall != null && !curGaiaWall.isSetted && currentProgramData.ProviderType == 2) {
					// 选中的墙体将会显示默认颜色
					_2DGObj.GetComponent<UITexture> ().color = DrawRoomScript.drawRoomScript.defaultWallColor2D;
				} else {
					_2DGObj.GetComponent<UITexture>().color = changeColor;
				}
			}
		} else {
			_2DGObj.transform.GetComponent<Renderer> ().material.color = changeColor;
		}

	}

	/// <summary>
	/// 搭接墙
	/// </summary>
	/// <param name="_roomPro">Room pro.</param>
	public GameObject GetOnZhuZiMeshGObj(RoomProductDto _roomPro){
		shareMethods.AddDiagnosisLogStrMessage("GetOnZhuZiMeshGObj");
		GameObject onWallGobj = null;
		// Returns null unless the product names a column GUID longer than five characters, and
		// that column's 3D object exists and has at least one child. The mesh is looked up by
		// onZhuZiMeshName under the first child.
		if (_roomPro != null && _roomPro.onZhuZiGUID != null && _roomPro.onZhuZiGUID.Length > 5) {
			GameObject onZhuZiGobj = GetProduct3DGObj (_roomPro.onZhuZiGUID);
			if (onZhuZiGobj != null && onZhuZiGobj.transform.childCount > 0) {
				onWallGobj = GetSubGameObjectBySubName (onZhuZiGobj.transform.GetChild (0).gameObject, _roomPro.onZhuZiMeshName);
			}
		}

		return onWallGobj;
	}

	/// <summary>
	/// Returns the world positions of mesh vertices 0 to 3, in that order, so the mesh needs at
	/// least four vertices. The object must have a parent: it is detached while the points are
	/// computed and then reattached to the same parent.
	/// </summary>
	public List<Vector3> GetZhuZiMeshV3s(GameObject zhuZiMeshGObj){
		shareMethods.AddDiagnosisLogStrMessage ("GetZhuZiMeshV3s");
		GameObject firstParent = zhuZiMeshGObj.transform.parent.gameObject;
		zhuZiMeshGObj.transform.parent = null;
		MeshFilter sphereMeshFilter = zhuZiMeshGObj.GetComponent<MeshFilter> ();
		Mesh sphereMesh = sphereMeshFilter.mesh;

		List<Vector3> v3s = new List<Vector3> ();
		Vector3 V3_1 = zhuZiMeshGObj.transform.TransformPoint (sphereMesh.vertices [0]);
		Vector3 V3_2 = zhuZiMeshGObj.transform.TransformPoint (sphereMesh.vertices [1]);
		Vector3 V3_3 = zhuZiMeshGObj.transform.TransformPoint (sphereMesh.vertices [2]);
		Vector3 V3_4 = zhuZiMeshGObj.transform.TransformPoint (sphereMesh.vertices [3]);

		v3s.Add (V3_1);
		v3s.Add (V3_2);
		v3s.Add (V3_3);
		v3s.Add (V3_4);
		zhuZiMeshGObj.transform.parent = firstParent.transform;

		return v3s;
	}

	/// <summary>
	/// Builds a CadDrawHelp with kuoZhanNum and returns whatever its KuozhanDuoBianXing produces
	/// for the given points.
	/// </summary>
	public List<Vector3> kuoZhanV3(List<Vector3> curV3s,int kuoZhanNum){
		shareMethods.AddDiagnosisLogStrMessage ("kuoZhanV3");
		CadDrawHelp dataDraw = new CadDrawHelp(null, kuoZhanNum);
		return dataDraw.KuozhanDuoBianXing(curV3s);
	}

	/// <summary>
	/// Reports whether a product covers a whole wall face: its width must match the face width, and
	/// its height must match the usable wall height or the full house height, each within 50 mm.
	/// </summary>
	public bool checkGuiZaoNiShangPinPuMan(RoomWallDto wallDto,RoomProductDto guiZaoNiShangPin){
		shareMethods.AddLogStrMessage ("checkGuiZaoNiShangPinPuMan 111");
		bool pd = false;
		if (wallDto == null || guiZaoNiShangPin == null) {
			return pd;
		}
		// Any angle that is not a multiple of 360 fails the check. A negative remainder, such as
		// -90, is not greater than 0, so that case continues.
		if (guiZaoNiShangPin.GuiZaoNiAngel % 360 > 0) {
			return pd;
		}

		shareMethods.AddLogStrMessage ("checkGuiZaoNiShangPinPuMan 22");
		GameObject wall3DGObj = GetWall3DGObj (wallDto);
		RoomDto roomA = null;
		RoomDto roomB = null;
		Get2DWallMeshInRoom (wallDto, out roomA, out roomB);

		float _x = 0;
		float _y = (float)currentProgramData.houseHeight;
		Vector3 faceCentre = Vector3.zero;
		float topNum = 0;
		// The face to test is the one whose room GUID equals the product's RoomDtoGuid. If neither
		// room matches, the width stays 0 and the height stays the full house height.
		if (roomA != null && roomA.gUID == guiZaoNiShangPin.RoomDtoGuid) {
			shareMethods.AddLogStrMessage ("checkGuiZaoNiShangPinPuMan AA");
			// 检查A面
			GameObject WallMesh_GObj = GetSubGameObjectBySubName (wall3DGObj, "WallMesh_A");
			if (WallMesh_GObj == null) {
				return pd;
			}
			MeshFilter curMeshFilter = WallMesh_GObj.GetComponent<MeshFilter>();
			Vector3 curZuoZheng = curMeshFilter.mesh.vertices [2];
			Vector3 curJiaoJi = curMeshFilter.mesh.vertices [3];
			// The face width is the distance between mesh vertices 2 and 3 of that face.
			_x = Vector3.Distance (curZuoZheng, curJiaoJi);
			Vector2 centerP = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (new Vector2(curZuoZheng.x,curZuoZheng.z), new Vector2(curJiaoJi.x,curJiaoJi.z));
			faceCentre = new Vector3 (centerP.x,0,centerP.y);
			if (wallDto.WallMeshATiJiaoXianID != null) {
				int tiJiao = 0;
				// A skirting line counts only when its ID parses as a non-zero integer. Its
				// height, divided by exceptNum, is then taken off the usable height.
				if (Int32.TryParse (wallDto.WallMeshATiJiaoXianID, out tiJiao) && tiJiao != 0) {
					_y = _y - wallDto.WallMeshATiJiaoXianHeight / exceptNum;
					topNum = wallDto.WallMeshATiJiaoXianHeight / exceptNum;
				}
			}
			if (wallDto.WallMeshADingXianID != null) {
				int dingXian = 0;
				// A crown line is removed from the usable height by the same rule.
				if (Int32.TryParse (wallDto.WallMeshADingXianID, out dingXian) && dingXian != 0) {
					_y = _y - wallDto.WallMeshADingXianHeight / exceptNum;

				}
			}
		} else if (roomB != null && roomB.gUID == guiZaoNiShangPin.RoomDtoGuid) {
			shareMethods.AddLogStrMessage ("checkGuiZaoNiShangPinPuMan BB");
			// 检查B面
			GameObject WallMesh_GObj = GetSubGameObjectBySubName (wall3DGObj, "WallMesh_B");
			if (WallMesh_GObj == null) {
				return pd;
			}
			MeshFilter curMeshFilter = WallMesh_GObj.GetComponent<MeshFilter>();
			Vector3 curZuoZheng = curMeshFilter.mesh.vertices [2];
			Vector3 curJiaoJi = curMeshFilter.mesh.vertices [3];
			_x = Vector3.Distance (curZuoZheng, curJiaoJi);
			Vector2 centerP = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (new Vector2(curZuoZheng.x,curZuoZheng.z), new Vector2(curJiaoJi.x,curJiaoJi.z));
			faceCentre = new Vector3 (centerP.x,0,centerP.y);
			if (wallDto.WallMeshBTiJiaoXianID != null) {
				int tiJiao = 0;
				// Face B applies the same skirting and crown deductions, using its own IDs and
				// heights.
				if (Int32.TryParse (wallDto.WallMeshBTiJiaoXianID, out tiJiao) && tiJiao != 0) {
					_y = _y - wallDto.WallMeshBTiJiaoXianHeight / exceptNum;
					topNum = wallDto.WallMeshBTiJiaoXianHeight / exceptNum;
				}
			}
			if (wallDto.WallMeshBDingXianID != null) {
				int dingXian = 0;
				if (Int32.TryParse (wallDto.WallMeshBDingXianID, out dingXian) && dingXian != 0) {
					_y = _y - wallDto.WallMeshBDingXianHeight / exceptNum;
				}
			}
		}

		shareMethods.AddLogStrMessage ("checkGuiZaoNiShangPinPuMan 33");
		// Width and height are converted to whole millimetres, rounding up. For example, a 3.2
		// face width gives 3200, and a realSize starting with 3180 passes because the difference
		// is 20.
		int _curX = (int)Mathf.Ceil (_x * 1000);
		int _curY = (int)Mathf.Ceil (_y * 1000);
		int top = (int)Mathf.Ceil ((float)currentProgramData.houseHeight * 1000);
		// realSize must have at least three '_'-separated numeric parts: part 0 is compared with
		// the width and part 2 with the height. Int32.Parse throws on any other text.
		string[] liH = guiZaoNiShangPin.realSize.Split ('_');
		if (Mathf.Abs(Int32.Parse (liH [0]) - _curX) < 50) {
			if (Mathf.Abs(Int32.Parse (liH [2]) - _curY) < 50 || Mathf.Abs(Int32.Parse (liH [2]) - top) < 50) {
				pd = true;
			}
		}
		shareMethods.AddLogStrMessage ("checkGuiZaoNiShangPinPuMan 44");
		return pd;
	}
		
	public void setGuiZaoNiLayerByWallGUID(string wallGUID){
		shareMethods.AddDiagnosisLogStrMessage ("setGuiZaoNiLayerByWallGUID");
		// GUIDs of five characters or fewer are ignored. Otherwise, layers on the wall become 1..n
		// in their previous order and the products are then repositioned.
		if (wallGUID != null && wallGUID.Length > 5) {
			List<RoomProductDto> roomProList = new List<RoomProductDto> ();

			foreach (var pro in currentProgramData.RoomProductDtoList) {
				if (pro == null || pro.DeleteStatus == 1) {
					continue;
				}
				// Only products in these two categories on this wall, and not deleted, take part.
				if (pro.categoryID == 22270 || pro.categoryID == 22260) {
					if (pro.wallGUID == wallGUID) {
						// A layer of 0 counts as unset and is sent to the end. For example, layers
						// 0, 5, 2 become 1000000, 5, 2, sort to 2, 5, 1000000, and are then
						// renumbered 1, 2, 3.
						if (pro.GuiZaoNiLayer == 0) {
							pro.GuiZaoNiLayer = 1000000;
						}
						roomProList.Add (pro);
					}
				}
			}

			// Insertion sort by ascending layer. Swaps happen only when strictly smaller, so
			// products with equal layers keep their list order. Because the earlier part is
			// already sorted, no swaps happen past the first element that is not larger.
			for (int i = 1 ; i < roomProList.Count ; i++) {
				int preIndex = i - 1, curIndex = i;
				for (; preIndex >= 0; preIndex--) {
					if (roomProList [curIndex].GuiZaoNiLayer < roomProList [preIndex].GuiZaoNiLayer) {
						ChangeRoomProductValue (roomProList, curIndex, preIndex);
						curIndex = preIndex;
					}
				}
			}
			for (int i = 0; i < roomProList.Count; i++) {
				RoomProductDto pro = roomProList [i];
				// The renumbering writes back to the same product objects held in
				// currentProgramData.RoomProductDtoList.
				pro.GuiZaoNiLayer = i + 1;
			}

			setGuiZaoNiLocalPositionByWallGUID (wallGUID,null);
		}
	}

	/// <summary>
	/// Swaps the two list entries in place.
	/// </summary>
	private void ChangeRoomProductValue(List<RoomProductDto> roomProList, int indexA, int indexB){
        shareMethods.AddDiagnosisLogStrMessage ("ChangeRoomProductValue");
        RoomProductDto temp = roomProList [indexA];
		roomProList [indexA] = roomProList [indexB];
		roomProList [indexB] = temp;
	}

	// 根据墙体的guid重新设置波打线3D位置
	public void setGuiZaoNiLocalPositionByWallGUID(string wallGUID,RoomProductDto roomPro){
        shareMethods.AddDiagnosisLogStrMessage ("setGuiZaoNiLocalPositionByWallGUID");
        // With a product given, only that product is repositioned, using a step of layer/500 and
        // no polygon test. The wall GUID is then not used.
        if (roomPro != null) {
            shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiLocalPositionByWallGUID roomPro != null ");
            GameObject curProGobj = GetProduct3DGObj (roomPro.gUID);
			if (curProGobj != null) {
				// coordinate holds "x_z" in the same units as marginFloor. All three values are
				// divided by exceptNum to get the local position.
				float curPointX = float.Parse (roomPro.coordinate.Split ('_') [0]);
				float curPointZ = float.Parse (roomPro.coordinate.Split ('_') [1]);

				Vector3 curPosition = new Vector3 (curPointX / exceptNum, (float)roomPro.marginFloor / exceptNum, curPointZ / exceptNum);
				curProGobj.transform.localPosition = curPosition;
				// Translate uses the object's own forward axis, so a higher layer ends further out
				// from its base position.
				curProGobj.transform.Translate (Vector3.forward * (roomPro.GuiZaoNiLayer / 500.0f));
			}
		} else if (wallGUID != null) {
            shareMethods.AddDiagnosisLogStrMessage ("setGuiZaoNiLocalPositionByWallGUID wallGUID != null ");
            RoomWallDto _wallDto = GetWallDataByGUID (wallGUID);
			GameObject wall3DGObj = GetWall3DGObj (_wallDto);
			RoomDto roomA = null;
			RoomDto roomB = null;
			Get2DWallMeshInRoom (_wallDto, out roomA, out roomB);

			// Builds a polygon from the wall's extended end points. Entries 2 and 3 are swapped
			// first, so Polygon2 receives them in that changed order. The polygon is used to test
			// product positions in wall units.
			Vector2[] extendPoints = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(_wallDto.MyBPV2 (),_wallDto.MyEPV2 (), 5);
			Vector2 tempVector2 = extendPoints[2];
			Vector2 tempVector2_2 = extendPoints[3];
			extendPoints[2] = tempVector2_2;
			extendPoints[3] = tempVector2;
			Polygon2 square = new Polygon2(extendPoints);
			square.UpdateEdges();
			foreach (var pro in currentProgramData.RoomProductDtoList) {

				if (pro == null || pro.DeleteStatus == 1) {
					continue;
				}

				if (pro.categoryID == 22270 || pro.categoryID == 22260) {
					if (pro.wallGUID == wallGUID) {
						GameObject curProGobj = GetProduct3DGObj (pro.gUID);
						if (curProGobj != null) {
							float curPointX = float.Parse (pro.coordinate.Split ('_') [0]);
							float curPointZ = float.Parse (pro.coordinate.Split ('_') [1]);

							Vector3 curPosition = new Vector3 (curPointX / exceptNum, (float)pro.marginFloor / exceptNum, curPointZ / exceptNum);
							// Each product is first reset to its stored position, so repeated
							// calls do not add offsets on top of each other.
							curProGobj.transform.localPosition = curPosition;
							curProGobj.transform.Translate (Vector3.forward * (pro.GuiZaoNiLayer / 1000.0f)); 
							// After the first offset of layer/1000, the position is scaled back by
							// exceptNum and tested against the wall polygon. A product inside it
							// moves a further layer/230. For layer 3 that is 0.003 plus about
							// 0.01304.
							bool isInPoly = square.ContainsSimple(new Vector2(curProGobj.transform.localPosition.x * exceptNum, curProGobj.transform.localPosition.z * exceptNum));
							if (isInPoly) {
								curProGobj.transform.Translate (Vector3.forward * (pro.GuiZaoNiLayer / 230.0f));
							}
						}
					}
				}
			}
		}
	}
}
