/*
 * Turns a finished product download into scene objects and builds the 2D and 3D objects for a
 * downloaded wall hole. downloadAssetEnd is the entry point: on failure it clears the waiting
 * entry, loading boxes and pending door, window or hole record for the GUID; on success it starts
 * the builder that matches the product's sort. CreateHoleGobj reads the pending hole record and
 * its loading boxes, all keyed by the waiting GUID, and calls Set2DPlanDoorWindowHoleTopImage for
 * the plan symbol. It then clones a cached 3D model onto the host wall and rebuilds that wall's
 * mesh a frame later.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public partial class DownloadAndCreateAssect : MonoBehaviour
{

	/// <summary>
	/// Coroutine that builds one hole. It needs waitingLoadDic to map waitingGUID to proDto.ID, and
	/// needs matching entries in both loading box dictionaries and _holeDtoDic. The 3D model must
	/// already be cached in loaderObjectDic; otherwise no 3D object is made and the loading boxes
	/// stay in place.
	/// </summary>
	private IEnumerator CreateHoleGobj (Products proDto, string waitingGUID)
	{
	
		ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj begin id =" + proDto.ID);
		
		// The checks below read this snapshot while the live waitingLoadDic has the key removed.
		Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string> (waitingLoadDic);
		
		// Collects the walls whose meshes must be rebuilt after the frame wait at the end.
		Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto> ();
		
		string key = waitingGUID;
		
		
		if (waitingLoadCopy.ContainsKey (key)) {
			// The waiting entry is dropped whenever the key is present, even if the product ID
			// does not match.
			waitingLoadDic.Remove (key);
			if (waitingLoadCopy [key] == proDto.ID && _2DLoadingBoxDic.ContainsKey (key)) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj 1");
				GameObject _2DBox = _2DLoadingBoxDic [key];
				_2DBox.AfterDownloaded ();
				
				GameObject _3DBox = _3DLoadingBoxDic [key];
				_3DBox.AfterDownloaded ();
				
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj key = " + key);
				
				RoomWallHoleDto holeDto = _holeDtoDic [key];
				
				GameObject parentObj = null;
				string parentWallGUID = null;
				float wallDistanceFromStart = 0;
				if (holeDto != null) {
					RoomDto SelectRoomDto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);
					// A wall counts as the host only if its GUID is longer than five characters
					// and belongs to the room that is currently clicked. The back wall is tested
					// second, so it wins when both qualify.
					if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5 && SelectRoomDto.WallGUIDList.Contains( holeDto.wallGUID)) {
						parentWallGUID = holeDto.wallGUID;
						wallDistanceFromStart = (float)holeDto.distanceFromStart;
					}
					if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5 && SelectRoomDto.WallGUIDList.Contains( holeDto.backWallGUID)) {
						parentWallGUID = holeDto.backWallGUID;
						wallDistanceFromStart = (float)holeDto.backWallDistanceFromStart;
					}
					
					// If neither wall qualified, parentWallGUID is still null here and the lookup
					// decides whether anything is built.
					parentObj = ShareMethods.GetWall3DGObjByWallGUID (parentWallGUID);
					
					if (parentObj != null) {
						// A child named key + "_3D" already on the wall means this hole was built
						// before, so nothing is rebuilt.
						if (ShareMethods.GetSubGameObjectBySubName (parentObj, key + "_3D") == null) {						
								ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj 2");
								RoomWallDto wall = ShareMethods.GetWallDataByGUID (parentWallGUID);
								RoomPointDto originPoint = null;
								RoomPointDto endPoint = null;
								ShareMethods.GetWallBeginAndEndPoint (wall, out originPoint, out endPoint);
								Vector2 w3PointA = new Vector2 ((float)originPoint.x, (float)originPoint.y);
								Vector2 w3PointB = new Vector2 ((float)endPoint.x, (float)endPoint.y);
						
								// Angle of the wall from its start point to its end point, used to
								// rotate both the 2D symbol and the 3D model.
								float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (w3PointA, w3PointB);
						
								if (!_reloadWalls.ContainsKey (parentWallGUID)) {
									_reloadWalls.Add (wall.gUID, wall);
								}
						
								// Both sizes are '_'-separated triples. Index 0 drives the 2D
								// length and 3D x scale, index 1 the 2D width and 3D z scale, and
								// index 2 the 3D y scale.
								string[] originalSizeArray = holeDto.originalSize.Split('_');
						
								string[] realSizeStr = holeDto.realSize.Split ('_');
						
								// Sizes go through double and are truncated to int, so "905.6"
								// gives 905.
								GameObject actualObj = Set2DPlanDoorWindowHoleTopImage (null, proDto.CategoryID, (int)Convert.ToDouble (realSizeStr [0]), (int)Convert.ToDouble (realSizeStr [1]));
								actualObj.name = holeDto.gUID;
								actualObj.transform.localScale = new Vector3 (1, 1, 1);
								actualObj.tag = "Hole";
								// Provider version 1 rotates the symbol to the wall angle plus 180
								// degrees. Other versions keep it unrotated and shift it up by
								// half of the width in tenths.
								if ( ShareMethods.currentProgramData.ProviderVersion == 1) {
									actualObj.transform.localPosition = _2DBox.transform.localPosition;
									actualObj.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, angle + 180));
									// Assigning transform.parent keeps the world pose, so z is set
									// to -10 again in the new parent's space on the next line.
									actualObj.transform.parent = _2DBox.transform.parent;
									actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y, -10);
								} else {
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj 3");
									actualObj.transform.localPosition = _2DBox.transform.localPosition;
									actualObj.transform.parent = _2DBox.transform.parent;
									actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y, -10);
									actualObj.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
									// Integer maths: a width of 240 gives mindle 24, and each
									// mindle / 2 shift below adds 12.
									var mindle = (int)Convert.ToDouble (realSizeStr [1]) / 10;
									if (actualObj.CompareTag ("Hole")) { 
										// The tag was set to "Hole" above, so this first shift
										// always applies, and the category cases below add a
										// second one.
										actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y + mindle / 2, -10);
									}
									// windows
									if(proDto.CategoryID == 6020 || proDto.CategoryID == 7325){ 
										GameObject chuanghu = null;
										if (actualObj.transform.Find("ChuangHu").gameObject != null) {
											chuanghu = actualObj.transform.Find("ChuangHu").gameObject;
											if (chuanghu != null) {
												actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y + mindle / 2, -10);
											}					
										}	
									}else if(proDto.CategoryID == 7320){ 
										actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y + mindle / 2, -10);
									}else if(proDto.CategoryID == 7342){ 
										actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y + mindle / 2, -10);
									}else if(proDto.CategoryID == 7305){ 
										// Single and double doors get the same half-width shift
										// minus 10 units.
										actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y +mindle /2 - 10, -10);
									}else if(proDto.CategoryID == 7310){ 
										actualObj.transform.localPosition = new Vector3 (actualObj.transform.localPosition.x, actualObj.transform.localPosition.y + mindle/2 - 10, -10);
									}
								}
						
				
								// The first model's file URL is the key into the cache of loaded
								// 3D assets.
								string destination = proDto.ModelList [0].U3DFileUrl;
								if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey (destination)) {
							
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj 4");
									// Each hole gets its own clone of the cached asset, so the
									// cached object is never placed in the scene.
									GameObject furniture3D = Instantiate (ShareMethods.shareMethods.loaderObjectDic [destination]) as GameObject;
									ShareMethods.ModificationObjCollider(furniture3D, proDto.isMiniVersion);
									// The clone and the 2D symbol each carry a FurnitureInfo3D
									// with the same GUID, product and wall, so either one can
									// reach the 3D model through furniture.
									FurnitureInfo3D actualObjScript2 = furniture3D.GetComponentInChildren<FurnitureInfo3D> ();
									actualObjScript2.myType = 3;
									actualObjScript2.myProGUID = holeDto.gUID;
									actualObjScript2.myProSort = proDto.proSort;
									actualObjScript2.furniture = furniture3D;
									actualObjScript2.dtoParms = proDto;
									actualObjScript2.parentWall = ShareMethods.GetWallGObj (wall);
							
									FurnitureInfo3D actualObjScript1 = actualObj.AddComponent<FurnitureInfo3D> ();
									actualObjScript1.myType = 3;
									actualObjScript1.myProGUID = holeDto.gUID;
									actualObjScript1.myProSort = proDto.proSort;
									actualObjScript1.furniture = furniture3D;
									actualObjScript1.dtoParms = proDto;
									actualObjScript1.parentWall = actualObjScript2.parentWall;
									// The loading box's local position is copied before
									// reparenting onto the wall, and the height and rotation are
									// then set in the wall's space.
									furniture3D.transform.localPosition = _3DBox.transform.localPosition;
									furniture3D.name = holeDto.gUID + "_3D";
									furniture3D.transform.parent = parentObj.transform;
									float yPos = (float)holeDto.marginFloor;
									// marginFloor is divided by exceptNum to convert it into scene
									// units for the height above the floor.
									furniture3D.transform.localPosition = new Vector3 (furniture3D.transform.localPosition.x, yPos / ShareMethods.exceptNum, furniture3D.transform.localPosition.z);
									// The 3D yaw is the negative of the 2D wall angle because the
									// plan's z rotation and the world's y rotation turn in
									// opposite senses.
									furniture3D.transform.localEulerAngles = new Vector3 (0, -angle, 0);	
									int flipXNum = 1;
									int flipYNum = 1;

									// GetFlipStatus turns the stored flip code into x and y
									// multipliers of 1 or -1.
									ChangeDoorWin.changeDoorWin.GetFlipStatus (holeDto.FlipStatus, out flipXNum, out flipYNum);
									// Each axis is scaled by the real size over the model's
									// original size. A real length of 1000 over an original of 800
									// gives 1.25 on x, and -1.25 if flipped.
									furniture3D.transform.localScale = new Vector3 ((float.Parse (realSizeStr [0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeArray [0])) * flipXNum, float.Parse (realSizeStr [2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeArray [2]), (float.Parse (realSizeStr [1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat (originalSizeArray [1])) * flipYNum);
							
									// Version 2 pushes the model half its depth along its local
									// forward axis. Depth is realSize[1] / exceptNum / Scale / 2;
									// the wall-match and no-wall cases move backwards, and the
									// other case moves forwards.
									if (ShareMethods.currentProgramData.ProviderVersion == 2) {
										ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj 5");
										if (wall.gUID == parentWallGUID) {
											float z = float.Parse (realSizeStr [1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
											furniture3D.transform.position += furniture3D.transform.TransformDirection (Vector3.forward * -z);
								
										} else if (parentWallGUID != null) {
											float z = float.Parse (realSizeStr [1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
											furniture3D.transform.position += furniture3D.transform.TransformDirection (Vector3.forward * z);
								
										} else {
											float z = float.Parse (realSizeStr [1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2;
											furniture3D.transform.position += furniture3D.transform.TransformDirection (Vector3.forward * -z);
										}
									}
							
									// The next steps load the hole textures, redraw the wall
									// marking lines, apply the mirror state, refresh the 3D mesh
									// list and report progress.
									StartCoroutine (CHouse3D_DragObject.current.DownLoadTextureQiangDong (furniture3D,proDto));
									DrawRoomScript.drawRoomScript.ReloadWallMarkingLine ();
									ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow (holeDto.FlipStatus, holeDto.gUID, true, true);
									CHouse3D.cHouse3D.ShowModelMeshList ();
									if (ShareMethods.is3D && proDto != null) {
										CSencesController.Instance.fnSetModelLoadStatus (proDto.ID, SourcesLoadStatus.DownloadComplete);									
									}
									// The shared count of loaded 3D products goes up by one, and
									// the new total is passed to the scene controller.
									ShareMethods.my3DProductTheCurrentLoad++;
									CSencesController.Instance.fnreutrnDownLoadNum3D (ShareMethods.my3DProductTheCurrentLoad);
									//***销毁方框***
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateHoleGobj Destroy  key = " + key);
									_2DLoadingBoxDic.Destroy (key);
									_3DLoadingBoxDic.Destroy (key);
									loadingBoxs.Destroy (key);
									// This runs only when the 3D model was actually built, after
									// the loading boxes are gone.
									ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi (wall);
								}
						}
					}
				}
				// Waits one frame before dropping the hole record. The record is dropped whether
				// or not the build succeeded.
				yield return 0;
				_holeDtoDic.Remove (key);
			}
		}
		// Waits another frame so the new objects exist before the wall meshes are cut.
		yield return 0;
		
		// Rebuilds each collected wall's window and door mesh. At most one wall is collected per
		// call.
		foreach (string str in _reloadWalls.Keys) {
			RoomWallDto item = _reloadWalls [str];
			CHouse3D.cHouse3D.CreateWinAndDoorWallMesh (item);
		}
		
		_reloadWalls = null;
		waitingLoadCopy = null;
		ShareMethods.shareMethods.AddLogStrMessage ("CreateHoleGobj end");
	
	}
	
	/// <summary>
	/// Creates or reuses the 2D plan symbol for a door, window or hole. A null ActualObj means a
	/// new child of houseAnchor is made from the category's template. length and width are in
	/// source units, and the sprites use tenths: a length of 905 gives 90 because of integer
	/// division.
	/// </summary>
	public GameObject Set2DPlanDoorWindowHoleTopImage(GameObject ActualObj, int categoryID, int length, int width)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage start");
		// Categories 6020 and 7325 use the window template. Width sets the sprite width, and the
		// collider is 5 units larger on each axis.
		if(categoryID == 6020 || categoryID == 7325) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage 11");
			if (ActualObj == null) {
				// NGUITools.AddChild instantiates the template under houseAnchor.
				ActualObj = NGUITools.AddChild (GlobalObject.houseAnchor, GlobalObject.ChuangHuObj);
			}						
			UISprite mySprite = ActualObj.GetComponentInChildren<UISprite> ();
			if (mySprite != null) {
				mySprite.width = length / 10;			
			}
			if (ActualObj.GetComponent<BoxCollider> () == null) {
				ActualObj.AddComponent<BoxCollider> ();
				
			}			
			ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 5, width / 10 + 5, -10);
			// Version 2 re-centres the inner part and also sets the sprite height from width;
			// version 1 leaves the height alone.
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				GameObject chuangHuObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "ChuangHu");
				chuangHuObj.transform.localPosition = new Vector3 (0, 0, 0);
				if (mySprite != null) {
					mySprite.height = width / 10;			
				}
			}
		} else if(categoryID == 7320){ 
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage 2");
			if (ActualObj == null) {
				ActualObj = NGUITools.AddChild (GlobalObject.houseAnchor, GlobalObject.LuoDiChuangObj);
			}						
			UISprite mySprite = ActualObj.GetComponentInChildren<UISprite> ();
			if (mySprite != null) {
				mySprite.width = length / 10;			
			}
			if (ActualObj.GetComponent<BoxCollider> () == null) {
				ActualObj.AddComponent<BoxCollider> ();
				
			}			
			ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 5, width / 10 + 5, -10);
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				GameObject luoDiChuangObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "LuoDiChuang");
				luoDiChuangObj.transform.localPosition = new Vector3 (0, 0, 0);
				if (mySprite != null) {
					mySprite.height = width / 10;			
				}
			}
		}else if(categoryID == 7342){ 
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage 3");
			if (ActualObj == null) {
				ActualObj = NGUITools.AddChild (GlobalObject.houseAnchor, GlobalObject.PiaoChuangObj);
			}						
			UISprite mySprite = ActualObj.GetComponentInChildren<UISprite> ();
			if (mySprite != null) {
				mySprite.width = length / 10;			
			}
			if (ActualObj.GetComponent<BoxCollider> () == null) {
				ActualObj.AddComponent<BoxCollider> ();
				
			}			
			ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 5, 40, -10);
			ActualObj.GetComponent<BoxCollider> ().center = new Vector3 (0, 20, 0);
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				GameObject piaoChuangObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "PiaoChuang");
				piaoChuangObj.transform.localPosition = new Vector3 (0, 0, 0);
				if (mySprite != null) {
					mySprite.height = width / 10;			
				}
			}
		}else if(categoryID == 7305){ 
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage 4");
			if (ActualObj == null) {
				ActualObj = NGUITools.AddChild (GlobalObject.houseAnchor, GlobalObject.DanKaiMenObj);
			}		
			GameObject MenBanObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "MenBan");
			GameObject MenKuangObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "MenKuang");
			GameObject MenObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "Men");
			UISprite mySprite_MenBan = MenBanObj.GetComponent<UISprite> ();
			UISprite mySprite_MenKuang = MenKuangObj.GetComponent<UISprite> ();
			UISprite mySprite_Men = MenObj.GetComponent<UISprite> ();			
			mySprite_MenBan.height = length / 10;
			mySprite_MenBan.width = length / 50;
			mySprite_MenKuang.width = length / 10 + 8;
			mySprite_MenKuang.height = length / 10 + length / 100;
			
			mySprite_Men.width = length / 10;
			mySprite_Men.height = width / 10 / 2;
			// Moves the leaf half the door length to the left, so it hangs off one end of the
			// opening.
			MenBanObj.transform.localPosition = new Vector3 (-length / 10 / 2, 0, 0);
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				// Version 2 moves the frame down by half the width; version 1 uses a fixed -5
				// offset and a 10-unit opening sprite.
				MenKuangObj.transform.localPosition = new Vector3 (0, -width / 10 / 2, 0);
			} else {
				MenKuangObj.transform.localPosition = new Vector3 (0, -5, 0);
				mySprite_Men.height = 10;
			}						
			if (ActualObj.GetComponent<BoxCollider> () == null) {
				ActualObj.AddComponent<BoxCollider> ();
			}
			// The collider spans the swing: 20 units wider than the door and as tall as the leaf
			// plus doorWinBoxFixNum. Its centre is raised by half the length, and version 2 adds
			// 20 more units of height.
			ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 20, length / 10 + 10 + doorWinBoxFixNum, 1);
			ActualObj.GetComponent<BoxCollider> ().center = new Vector3 (0, length / 10 / 2, -10);
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 20, length / 10 + 10 + 20 + doorWinBoxFixNum, 1);
			}
		}else if(categoryID == 7310){ 
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage 5");
			if (ActualObj == null) {
				ActualObj = NGUITools.AddChild (GlobalObject.houseAnchor, GlobalObject.ShuangKaiMenObj);
			}		
			GameObject LeftMenBanObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "LeftMenBan");
			GameObject RightMenBanObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "RightMenBan");
			GameObject MenKuangObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "MenKuang");
			GameObject MenObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "Men");
			UISprite mySprite_Men = MenObj.GetComponent<UISprite> ();
			UISprite mySprite_LeftMenBan = LeftMenBanObj.GetComponent<UISprite> ();
			UISprite mySprite_RightMenBan = RightMenBanObj.GetComponent<UISprite> ();
			UISprite mySprite_MenKuang = MenKuangObj.GetComponent<UISprite> ();						
			mySprite_MenKuang.width = length / 10 + 8;
			mySprite_MenKuang.height = length / 10 / 2 + length / 100;						
			mySprite_Men.width = length / 10;
			mySprite_Men.height = width / 10 / 2;			
			mySprite_LeftMenBan.height = length / 10 / 2;
			mySprite_LeftMenBan.width = length / 50 / 2;
			mySprite_RightMenBan.height = length / 10 / 2;
			mySprite_RightMenBan.width = length / 50 / 2;
			LeftMenBanObj.transform.localPosition = new Vector3 (-length / 10 / 2, 0, 0);
			RightMenBanObj.transform.localPosition = new Vector3 (length / 10 / 2, 0, 0);
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				MenKuangObj.transform.localPosition = new Vector3 (0, -width / 10 / 2, 0);
			} else {
				MenKuangObj.transform.localPosition = new Vector3 (0, -5, 0);
				mySprite_Men.height = 10;
			}						
			if (ActualObj.GetComponent<BoxCollider> () == null) {
				ActualObj.AddComponent<BoxCollider> ();
			}
			// Same collider rule as the single door, but using half the length because each leaf
			// sweeps only half the opening.
			ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 20, length / 10 / 2 + 10 + doorWinBoxFixNum, 1);
			ActualObj.GetComponent<BoxCollider> ().center = new Vector3 (0, length / 10 / 2 / 2, -10);
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				ActualObj.GetComponent<BoxCollider> ().size = new Vector3 (length / 10 + 20, length / 10 / 2 + 10 + 20 + doorWinBoxFixNum, 1);
			}
		}else{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage 6");
			if(ActualObj == null){
				ActualObj = NGUITools.AddChild (GlobalObject.houseAnchor, GlobalObject.TuiLaMenObj);
			}						
			UISprite mySprite = ActualObj.GetComponentInChildren<UISprite>();
			if(mySprite != null)
			{
				mySprite.width = length / 10;			
			}
			if (ActualObj.GetComponent <BoxCollider>() == null) {
				ActualObj.AddComponent <BoxCollider>();
			}			
			ActualObj.GetComponent<BoxCollider>().size = new Vector3 (length / 10 + 5, width / 10 + 5, -10);	
			if (ShareMethods.currentProgramData.ProviderVersion == 2) {
				GameObject tuiLaMenObj = ShareMethods.GetSubGameObjectBySubName (ActualObj, "TuiLaMen");
				// Only this fallback checks for a missing named child before moving it.
				if(tuiLaMenObj != null)
				{
					tuiLaMenObj.transform.localPosition = new Vector3 (0, 0, 0);	
				}
				if (mySprite != null) {
					mySprite.height = width / 10;			
				}
			}		
		}	
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("Set2DPlanDoorWindowHoleTopImage end");
		return ActualObj;
	}
	
	/// <summary>
	/// Called when a product download ends. waitingGUID identifies the pending placement and is the
	/// key into the waiting, loading box and pending record dictionaries.
	/// </summary>
	void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID){
		ShareMethods.shareMethods.AddLogStrMessage ("downloadAssetEnd");
		// On failure, shows a toast and undoes the pending placement so no loading box or record
		// is left behind.
		if(isError) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("downloadAssetEnd 1");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("产品下载失败", 0);
			
			// Reads from a copy and removes from the live dictionary. The entry may be under the
			// plain key or the key with "_3D", and it is removed only if it still maps to this
			// product.
			Dictionary<string, string> waitingLoadCopy = new Dictionary<string, string> (waitingLoadDic);
			string key = waitingGUID;
			if (waitingLoadCopy.ContainsKey (key) && waitingLoadCopy [key] == proDto.ID) {
				waitingLoadDic.Remove (key);
			}else if (waitingLoadCopy.ContainsKey (key+"_3D") && waitingLoadCopy [key+"_3D"] == proDto.ID) { //下载失败
				waitingLoadDic.Remove (key+"_3D");
			}			
			//***销毁方框***
			_2DLoadingBoxDic.Destroy (key);
			_3DLoadingBoxDic.Destroy (key);
			loadingBoxs.Destroy (key);//销毁载入箭头对象gameObject;
			//门
			if(proDto.proSort == ProduceSortList.defaultMenID ){
				if(_doorDtoDic.ContainsKey(key)) {
					_doorDtoDic.Remove(key);
				}
			}else if(proDto.proSort == ProduceSortList.defaultChuangID || 
					proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defultYangTai){
				if(_winDtoDic.ContainsKey(key)) {
					_winDtoDic.Remove(key);
				}
			}else if(proDto.proSort == ProduceSortList.defaultWallHole){
				if(_holeDtoDic.ContainsKey(key)) {
					_holeDtoDic.Remove(key);
				}
			}			
		} else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("downloadAssetEnd 2");
			// Updates the group download IDs with this product before building its objects.
			ChangeGroupDownloadProIDs (proDto.ID);
			// Each sort goes to its own builder; most run as coroutines, while wallpaper is
			// applied directly. Skirting lines, top lines and ceiling boards do nothing here, and
			// any unlisted sort is built as a common product.
			switch(proDto.proSort){
			case ProduceSortList.defaultMenID:
				StartCoroutine (CreateDoorGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defultYangTai:
			case ProduceSortList.defaultChuangID:
			case ProduceSortList.defaultLuoDiChuangID:
				StartCoroutine (CreateWinGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultWallHole:
				StartCoroutine (CreateHoleGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultQiangZhuanID:
			case ProduceSortList.defaultQiangZhiID:
			case ProduceSortList.defaultZhengQiang:
				ModificationWallPaper (proDto, roomProDto, waitingGUID);
				break;
			case ProduceSortList.defaultTiJiaoXian:
			case ProduceSortList.defaultDingXian:
				break;
			case ProduceSortList.defaultDiBanID:
			case ProduceSortList.defaultDiZhuanID:
				StartCoroutine ( ModificationFloorTexture (proDto, waitingGUID));
				break;
			case ProduceSortList.defaultTianHuaBanID:
				break;
			case ProduceSortList.defaultPinHua:
			case ProduceSortList.defaultBedID:
			case ProduceSortList.defaultShiPinID:
			case ProduceSortList.defaultDiTanID:
			case ProduceSortList.defaultHuanRaoZhuo:
			case ProduceSortList.defaultHuanRaoYi:
			case ProduceSortList.defaultCommon:
				StartCoroutine (CreateProductGobj(proDto, waitingGUID));
				break;
			case ProduceSortList.defaultDingQi:
			case ProduceSortList.defaultKouBan:
				StartCoroutine ( ModificationCellingTexture (proDto, waitingGUID));
				break;
			case ProduceSortList.defaultGuiZaoNiChanPin:
				StartCoroutine (CreateGuiZaoNiShangPin3DGobj (proDto, waitingGUID));
				break;
			default:
				StartCoroutine (CreateProductGobj(proDto, waitingGUID));
				break;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("downloadAssetEnd end");
	}	
}
