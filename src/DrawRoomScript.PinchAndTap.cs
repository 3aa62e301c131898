/*
 * Handles the 2D floor-plan gestures: pinch zoom, tap selection and dispatch, clearing of point
 * and wall selections, and merging of points after a wall is moved. A pinch first pivots
 * houseAnParent to the touch point and then steps curScaleSize, while isOutBGBorder keeps
 * houseParent within zoom-dependent bounds. setCurHouseAnParentScale applies the scale and
 * counter-scales labels, points and buttons by its inverse so they keep their on-screen size. The
 * isPinch and isMove flags, set during a pinch, make WeldeFen ignore taps. WeldeFen passes each
 * tap through a chain of early exits before routing it by drawing mode and provider fields.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System;
using System.Linq;
using LitJson;

public partial class DrawRoomScript : MonoBehaviour {
	#region performOnWallChooseWithGameObject
	/// <summary>
	/// Looks up the wall data by the GameObject's name and merges nearby points into the moved
	/// wall's end points. A live point other than the wall's own ends counts as overlapping when it
	/// lies closer than half of shareMathD.twoPointDis; for example, a twoPointDis of 20 gives a
	/// threshold of 10. The overlapping point is merged only when the walls using it number more
	/// than one in total. Those walls are re-pointed at the moved wall's point, and the overlapping
	/// point is marked deleted and its object destroyed. A point used by one wall or by none is
	/// left in place.
	/// </summary>
	void MoveWallEndCheckOverlapPoint (GameObject curMoverWallGObj) {
		if(curMoverWallGObj == null){
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage ("MoveWallEndCheckOverlapPoint begin!!" );
		RoomWallDto tmpCurWall = ShareMethods.GetWallDataByGUID (curMoverWallGObj.name);
		RoomPointDto wallBeginPoint = null;
		RoomPointDto wallEndPoint = null;
		if (tmpCurWall != null) {
			ShareMethods.GetWallBeginAndEndPoint (tmpCurWall, out wallBeginPoint, out wallEndPoint);
			if (wallBeginPoint != null && wallEndPoint != null) {
				Vector2 wallBeginPointV2 = new Vector2 ((float)wallBeginPoint.x, (float)wallBeginPoint.y);
				Vector2 wallEndPointV2 = new Vector2 ((float)wallEndPoint.x, (float)wallEndPoint.y);
				
				// Points that are null, already deleted, or are the wall's own ends are skipped,
				// so a wall never merges with itself.
				foreach (RoomPointDto tmpPoint in ShareMethods.currentProgramData.PointList) {
					if (tmpPoint == null || tmpPoint.DeleteStatus == 1 || tmpPoint.gUID == wallBeginPoint.gUID || tmpPoint.gUID == wallEndPoint.gUID) {
						continue;
					}

					Vector2 tmpPointV2 = new Vector2 ((float)tmpPoint.x, (float)tmpPoint.y);
					//移动墙与起始点重合
					if (Vector2.Distance (wallBeginPointV2, tmpPointV2) < shareMathD.twoPointDis / 2) {
						List<RoomWallDto> moveWallDtoList_start = new List<RoomWallDto> ();
						List<RoomWallDto> moveWallDtoList_end = new List<RoomWallDto> ();
						ShareMethods.GetWallsByPoint (tmpPoint, out moveWallDtoList_start, out moveWallDtoList_end);

						// GetWallsByPoint splits the point's walls by which end they touch. Walls
						// that started at the old point keep starting there under the new GUID,
						// and the same holds for walls that ended there.
						if (moveWallDtoList_start.Count + moveWallDtoList_end.Count > 1) {
							// Writes go to the entries of currentProgramData.WallList found by
							// gUID, skipping deleted walls.
							foreach (RoomWallDto tmpWall in ShareMethods.currentProgramData.WallList) {
								if (tmpWall == null || tmpWall.DeleteStatus == 1) {
									continue;
								}

								foreach (RoomWallDto tmpWall_start in moveWallDtoList_start) {
									if (tmpWall.gUID == tmpWall_start.gUID) {
										tmpWall.BeginPointGUID = wallBeginPoint.gUID;
									}
								}

								foreach (RoomWallDto tmpWall_end in moveWallDtoList_end) {
									if (tmpWall.gUID == tmpWall_end.gUID) {
										tmpWall.EndPointGUID = wallBeginPoint.gUID;
									}
								}
							}

							//删除该点
							foreach (RoomPointDto tmpPoint2 in ShareMethods.currentProgramData.PointList) {
								if (tmpPoint2 == null || tmpPoint2.DeleteStatus == 1) {
									continue;
								}

								if (tmpPoint2.gUID == tmpPoint.gUID) {
									tmpPoint2.DeleteStatus = 1;
									GameObject tmpPointGObj = ShareMethods.GetPointGObj (tmpPoint);
									if (tmpPointGObj != null) {
										Destroy (tmpPointGObj);
									}
									break;
								}
							}
						}
					//移动墙与终点点重合
					} else if (Vector2.Distance (wallEndPointV2, tmpPointV2) < shareMathD.twoPointDis / 2) {
						List<RoomWallDto> moveWallDtoList_start = new List<RoomWallDto> ();
						List<RoomWallDto> moveWallDtoList_end = new List<RoomWallDto> ();
						ShareMethods.GetWallsByPoint (tmpPoint, out moveWallDtoList_start, out moveWallDtoList_end);
						
						if (moveWallDtoList_start.Count + moveWallDtoList_end.Count > 1) {
							foreach (RoomWallDto tmpWall in ShareMethods.currentProgramData.WallList) {
								if (tmpWall == null || tmpWall.DeleteStatus == 1) {
									continue;
								}
								
								foreach (RoomWallDto tmpWall_start in moveWallDtoList_start) {
									if (tmpWall.gUID == tmpWall_start.gUID) {
										tmpWall.BeginPointGUID = wallEndPoint.gUID;
									}
								}
								
								foreach (RoomWallDto tmpWall_end in moveWallDtoList_end) {
									if (tmpWall.gUID == tmpWall_end.gUID) {
										tmpWall.EndPointGUID = wallEndPoint.gUID;
									}
								}
							}
							
							//删除该点
							foreach (RoomPointDto tmpPoint2 in ShareMethods.currentProgramData.PointList) {
								if (tmpPoint2 == null || tmpPoint2.DeleteStatus == 1) {
									continue;
								}
								
								if (tmpPoint2.gUID == tmpPoint.gUID) {
									tmpPoint2.DeleteStatus = 1;
									GameObject tmpPointGObj = ShareMethods.GetPointGObj (tmpPoint);
									if (tmpPointGObj != null) {
										Destroy (tmpPointGObj);
									}
									break;
								}
							}
						}
					}
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage ("MoveWallEndCheckOverlapPoint end!!" );
	}
	#endregion

	#region OnPinch
	/// <summary>
	/// The UI-over-pointer check is skipped for the Ended phase, so the flags are still reset when
	/// a pinch finishes over UI. Pinching does nothing while Unity is paused or in 3D view.
	/// </summary>
	void OnPinch (PinchGesture gesture)
	{
		//UI及相关操作不进行事件响应
		if (gesture.Phase != ContinuousGesturePhase.Ended && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ())
			return;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnPinch start " );
		if(ShareMethods.shareMethods.isPauseUnity)
		{
			return;
		}

		if(ShareMethods.is3D)
			return;
		
		if (gesture.Phase == ContinuousGesturePhase.Started) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnPinch 1 " ); 
			// The anchor is detached first so that moving houseAnParent to the pinch point on the
			// DrawBG surface leaves the plan in place. Once the anchor is reattached, later
			// scaling of houseAnParent pivots about that point. With no DrawBG hit, the pivot
			// keeps its old position.
			GlobalObject.houseAnchor.transform.parent = houseAnParent.parent;
			RaycastHit[] hit;
			Ray ray = GlobalObject.camera2D.ScreenPointToRay(gesture.Position);
			hit = Physics.RaycastAll(ray, Mathf.Infinity);
			foreach(RaycastHit h in hit) {
				if(h.transform.CompareTag("DrawBG")) {
					houseAnParent.position = h.point;
				}
			}
			houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;
			GlobalObject.houseAnchor.transform.parent = houseAnParent;
			// isPinch and isMove stay true until Ended. This makes WeldeFen ignore taps for the whole
			// gesture.
			isPinch = true;
			isMove = true;
		} else if (gesture.Phase == ContinuousGesturePhase.Updated) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnPinch 2 " );
			MyOnPinchMove(gesture);
		} else if (gesture.Phase == ContinuousGesturePhase.Ended) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnPinch 3 " );
			// Ending the pinch reparents houseParent under the 2D camera and resizes the selected
			// wall's box for the new zoom.
			houseParent.transform.parent = GlobalObject.camera2D.transform;
			isPinch = false;
			isMove = false;
			SetWallBoxSize(currentChooseWall);
		}
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnPinch end " ); 
	}

	/// <summary>
	/// Each update moves the scale by 10% of its current value and uses only the sign of Delta, not
	/// its size. For example, 1.0 becomes 1.1, and the next step of 0.11 gives 1.21. A Delta of
	/// exactly 0 counts as zooming out. Zooming is disabled while adding a product group.
	/// </summary>
	void MyOnPinchMove (PinchGesture gesture)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove start ");
		if(ShareMethods.shareMethods.isAddProductGroup){
			return;
		}
		scaleChangeNum = curScaleSize/10.0f;
		
		if (gesture.Delta > 0.0f) {
			//放大 与iPad保持一致
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 1 ");
			// The result is clamped to minScaleSize and maxScaleSize, so repeated pinches stop at
			// the limits.
			if ((curScaleSize + scaleChangeNum) >= maxScaleSize) {
				curScaleSize = maxScaleSize;
			} else {
				curScaleSize += scaleChangeNum;
			}
		} else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 2 ");
			if ((curScaleSize - scaleChangeNum) <= minScaleSize) {
				curScaleSize = minScaleSize;
			} else {
				curScaleSize -= scaleChangeNum;
			}
		}

		// The scale panel shows the new value before the border check runs.
		SetCameraScalePanel scalepanel = UIBaseManger.GetWindow<SetCameraScalePanel>();
		scalepanel.SetInitValue(curScaleSize,minScaleSize,maxScaleSize);

		// This is recomputed so that scaleChangeNum holds 10% of the updated scale.
		scaleChangeNum = curScaleSize/10.0f;
		
		// When houseParent lies outside the bounds for the new scale, the method returns without
		// changing the transform. curScaleSize already holds the new value at that point.
		if (!isOutBGBorder(curScaleSize,false)) {
			return;
		}
		setCurHouseAnParentScale();
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("MyOnPinchMove end ");
		
	}

	/// <summary>
	/// Applies curScaleSize uniformly and stores its inverse in numScale. For example, a scale of 2
	/// gives an inverse of 0.5, so children scaled by 0.5 keep their on-screen size.
	/// </summary>
	private void setCurHouseAnParentScale()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("setCurHouseAnParentScale start " );
		houseAnParent.localScale = new Vector3(curScaleSize, curScaleSize, curScaleSize);
		float inverseScale = 1/houseAnParent.localScale.x;
		numScale = inverseScale;
		
		for(int i = 0; i < GlobalObject.lines.transform.childCount; i ++) {
			GameObject tmpObj = GlobalObject.lines.transform.GetChild(i).gameObject;
			// Choose-state markers and inactive children are left untouched.
			if(tmpObj.name == "wall_choosestate" || !tmpObj.activeSelf || tmpObj.name == "ChooesWallState") {
				continue;
			}
			// The wall-select alert always gets a negative y scale. For other children, the
			// Sprite_B label keeps the sign of its current y scale, so flipped labels stay
			// flipped.
			if(tmpObj.name == "WallSelectAlertGObj(Clone)") {
				tmpObj.transform.localScale = new Vector3(inverseScale,-inverseScale,inverseScale);
			} else {
				UILabel tmpLabel = tmpObj.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
				
				if(tmpLabel.transform.localScale.y < 0) {
					tmpLabel.transform.localScale = new Vector3(inverseScale,-inverseScale,inverseScale);
				} else {
					tmpLabel.transform.localScale = new Vector3(inverseScale,inverseScale,inverseScale);
				}
			}
		}
		
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("setCurHouseAnParentScale 1 " );
		// The scale bar widens in proportion to the zoom. Its height, 27 divided by the inverse
		// scale, equals 27 times curScaleSize.
		GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width 
			= (int)(curScaleSize*ShareMethods.exceptNum);
		GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().height = (int)(27f/inverseScale);
		
		GameObject bar = GlobalObject.bilichiBar.transform.GetChild (0).gameObject;
		// The bar's child is placed at -(width - 55) / 2; for example, a width of 200 puts it at x
		// = -72.5.
		bar.transform.localPosition = new Vector3(-(GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width-55)/2f,bar.transform.localPosition.y,bar.transform.localPosition.z);
		
		// Labels of walls that belong to rooms are set with a positive y scale, whatever sign the
		// loop above gave them.
		foreach(RoomDto tmpRoom in ShareMethods.currentProgramData.RoomList) {
			foreach(string tmpGUID in tmpRoom.WallGUIDList) {
				RoomWallDto tmpWall = ShareMethods.GetWallDataByGUID(tmpGUID);
				if(tmpWall != null) {
					GameObject tmpObj = ShareMethods.GetWallGObj(tmpWall);
					if(tmpObj != null) {
						GameObject tmpWallLabel = tmpObj.transform.Find("Sprite_B").gameObject;
						UILabel tmpLabel = tmpWallLabel.GetComponentInChildren<UILabel>();
						tmpLabel.transform.localScale = new Vector3(inverseScale,inverseScale,inverseScale);
					}

				}
			}
		}
		
		// Passing two nulls rescales every child tagged Point under GlobalObject.points.
		set2DPointScale(null,null);
		setBiHeBtnScale();
		
		// Wall and door size displays are refreshed after the zoom changes.
		DrawLineTo2D.current.refreshWallSize(Vector2.zero);
		DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("setCurHouseAnParentScale end " );
	}

	/// <summary>
	/// Counter-scales each child of ClosingButton2DParent by the inverse of houseAnParent's scale
	/// so the buttons keep their size as the plan zooms.
	/// </summary>
	public void setBiHeBtnScale () {
		float inverseScale = 1/houseAnParent.localScale.x;
		for(int i = 0; i < CustomDrawCreateObj.instance.ClosingButton2DParent.transform.childCount; i ++) {
			GameObject tmpObj = CustomDrawCreateObj.instance.ClosingButton2DParent.transform.GetChild(i).gameObject;
			tmpObj.transform.localScale = new Vector3(inverseScale,inverseScale,inverseScale);
		}
	}
	
	//	改变顶点大小
	public void set2DPointScale(List<GameObject> gObjs,GameObject pointGobj)
	{
		// When pointGobj is given, it is always rescaled. When gObjs is given, only its non-null
		// entries are rescaled; otherwise every Point-tagged child under GlobalObject.points is.
		float inverseScale = 1/houseAnParent.localScale.x;
		
		if(pointGobj != null) {
			pointGobj.transform.localScale = new Vector3(inverseScale,inverseScale,inverseScale);
		}

		if(gObjs != null) {
			for(int i = 0; i < gObjs.Count; i ++) {
				GameObject tmpObj = gObjs[i];
				if(tmpObj != null) {
					tmpObj.transform.localScale = new Vector3(inverseScale,inverseScale,inverseScale);
				}
			}
		} else {
			for(int i = 0; i < GlobalObject.points.transform.childCount; i ++) {
				GameObject tmpObj = GlobalObject.points.transform.GetChild(i).gameObject;
				if(tmpObj != null && tmpObj.CompareTag("Point")) {
					tmpObj.transform.localScale = new Vector3(inverseScale,inverseScale,inverseScale);
				}
			}
		}
	}
	
	// 当前地图是否移动超过最大范围
	public bool isOutBGBorder(float cScaleSize,bool isMove)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("isOutBGBorder start " );
		float overMaxX = (cScaleSize-minScaleSize)*45135+6500;
		float overMinX = (cScaleSize-minScaleSize)*-45000+(-6000);
		
		// overMaxY holds the lower y bound and overMinY holds the upper one, as the comparisons
		// below show.
		float overMaxY = (cScaleSize-minScaleSize)*-45000+(-6000);
		float overMinY = (cScaleSize-minScaleSize)*45135+6500;
		
		if (houseParent.transform.localPosition.x >= overMaxX) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("isOutBGBorder 1 " );
			if(isMove) {
				houseParent.transform.localPosition = new Vector3(overMaxX-100,houseParent.transform.localPosition.y,houseParent.transform.localPosition.z);
			}
			return false;
		} else if (houseParent.transform.localPosition.x < overMinX) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("isOutBGBorder 2 " );
			if(isMove) {
				houseParent.transform.localPosition = new Vector3(overMinX+100,houseParent.transform.localPosition.y,houseParent.transform.localPosition.z);
			}
			return false;
		} else if (houseParent.transform.localPosition.y >= overMinY) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("isOutBGBorder 3 " );
			if(isMove) {
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x,overMinY-100,houseParent.transform.localPosition.z);
			}
			return false;
		} else if (houseParent.transform.localPosition.y <= overMaxY) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("isOutBGBorder 4 " );
			if(isMove) {
				houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x,overMaxY+100,houseParent.transform.localPosition.z);
			}
			return false;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("isOutBGBorder end " );
		return true;
	}
	#endregion

	#region clearCurChosePoint
	/// <summary>
	/// Resets the chosen point's collider to the default point size and parks the point-choose
	/// marker at x = 100000. This happens only when the point has a BoxCollider. currentChoosePoint
	/// itself is not cleared.
	/// </summary>
	public void clearCurChosePoint()
	{
		if (currentChoosePoint != null) {
			BoxCollider tmpBBox = currentChoosePoint.GetComponent<BoxCollider>();
			if(tmpBBox != null) {
				tmpBBox.size = new Vector3(PlatformDefaultValue.pointSize,PlatformDefaultValue.pointSize,-15);
				GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000,0,0);
			}
		}
	}
	#endregion
	
	#region clearCurChooseWall
	/// <summary>
	/// Restores the selected wall's colours and shrinks its selection box, but leaves
	/// currentChooseWall set. With ProviderVersion 2, the UITexture tint depends on facsimileState,
	/// and the renderer gets defaultWallColor2D. With other versions, the renderer gets
	/// defaultWallColor.
	/// </summary>
	public void clearCurChooseWall()
	{
		ShareMethods.shareMethods.AddLogStrMessage ("clearCurChooseWall start " );
		if (currentChooseWall == null) {
			return;
		}

		// Related walls are cleared first, before the colour reset.
		WallCenterLineDrawScript.current.clearRealtionAthenaWalls ();

		if (facsimileState) {
			ShareMethods.shareMethods.AddLogStrMessage ("clearCurChooseWall 1 " );
			if(ShareMethods.currentProgramData.ProviderVersion == 2) {
				if(currentChooseWall != null && currentChooseWall.GetComponent<UITexture> () != null) {
					currentChooseWall.GetComponent<UITexture>().color = facsimileWallColor;
				} 
				
				if(currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null && currentChooseWall.GetComponent<Renderer>().material != null) {
					currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor2D;
				}
			} else {
				if(currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null && currentChooseWall.GetComponent<Renderer>().material != null) {
					currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
				}
			}
		} else {
			if(ShareMethods.currentProgramData.ProviderVersion == 2) {
				ShareMethods.shareMethods.AddLogStrMessage ("clearCurChooseWall 2 " );
				if(currentChooseWall != null && currentChooseWall.GetComponent<UITexture> () != null) {
					currentChooseWall.GetComponent<UITexture>().color = defaultWallColor;
				}
				
				if(currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null && currentChooseWall.GetComponent<Renderer>().material != null) {
					currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor2D;
				}
			} else {
				if(currentChooseWall != null && currentChooseWall.GetComponent<Renderer>() != null && currentChooseWall.GetComponent<Renderer>().material != null) {
					currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
				}
			}
		}

		// The BOX child's collider height returns to wallLabelHeight, and the wall-choose marker
		// is parked at x = 100000.
		GameObject boxBorder = ShareMethods.GetSubGameObjectBySubName (currentChooseWall, "BOX");

		if (boxBorder != null && boxBorder.GetComponent<BoxCollider> () != null) {
			ShareMethods.shareMethods.AddLogStrMessage ("clearCurChooseWall 3 " );
			BoxCollider tmpBoxCollider = boxBorder.GetComponent<BoxCollider> ();

			if (tmpBoxCollider != null) {
				tmpBoxCollider.size = new Vector3 (tmpBoxCollider.size.x, PlatformDefaultValue.wallLabelHeight, 0);
			}

			if (GlobalObject.wallChooseState != null) {
				GlobalObject.wallChooseState.transform.localPosition = new Vector3 (100000, 0, 0);
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage ("clearCurChooseWall end " );
	}
	#endregion -------------------------------------ClearClick-------------------------------------

	#region WeldeFen
	/// <summary>
	/// Tap handler for the 2D plan. It returns early on iPad draw mode, panorama view, mouse-wheel
	/// scrolling, UGUI or EventSystem hits, forced wall length, fast load, pause, facsimile
	/// scanning, a preceding long press, and active move, pinch, drag or 3D. The remaining taps are
	/// dispatched by drawing mode.
	/// </summary>
	void WeldeFen (TapGesture gesture)
	{
		if (ShareMethods.curDeviceType == MyDeviceType.iPad && HouseUIManger.Instance.DrawWay.State)
		{
			return;
		}
		if (cHouse3D.quanJingObj.activeSelf)
		{
			return;
		}
		if(isMouseScrollWhell) {
			return;
		}

		if(!string.IsNullOrEmpty(PanelManger.IsClickOnUGUI)) {
			return;
		}
		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
			return;

		// Any pending LoadingBox2D is dropped on every tap that reaches this point.
		if(DrawLineTo2D.current.LoadingBox2D != null) {
			DrawLineTo2D.current.LoadingBox2D = null;
		}


		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen start ");
		if (AccurateDrawShareMathods.current.isForceSetwalllength) {
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen isDrawRoom 1111");
		if(FastLoadShowRoom.current.isFastLoad) {
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 1 ");
		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning) {
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 2 ");
		// A long press consumes exactly one following tap and resets its own flag.
		if (curIsLongPress) {
			curIsLongPress = false;
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 3 ");
		// In product-group mode, the tap goes only to the product chooser.
		if(ShareMethods.shareMethods.isAddProductGroup)
		{
			DrawLineTo2D.current.weldeFenChooseBegin(1, gesture.Position);
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 4 ");
		if (isMove || isPinch || ShareMethods.is3D || isBeginDrag)
			return;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 5 ");
		// On iPad and desktop, or on phones outside draw mode, the iOS UI closes unless the hit is
		// exactly one of the following: a LinePrefab outside MargineLine, or a non-LinePrefab
		// inside MargineLine. A missing hit also closes it.
		if (!facsimileStart && !ShareMethods.shareMethods.isAddProductGroup && !CHouse3D.cHouse3D.isSetCloudLight ) {
			if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS || !isDrawRoom ) {
				if ( UICamera.lastHit.collider != null )
				{
					if((UICamera.lastHit.collider.transform.parent.name.Equals("MargineLine") && !UICamera.lastHit.collider.CompareTag("LinePrefab")) ||
					   (UICamera.lastHit.collider.CompareTag("LinePrefab") && !UICamera.lastHit.collider.transform.parent.name.Equals("MargineLine"))) {
						
					}else {
						CSencesController.Instance.fnTwoClickCloseIOSUI("2");						
					}
				}
				else
				{
					CSencesController.Instance.fnTwoClickCloseIOSUI("2");	
				}
			}
		}


		ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen isDrawRoom 2222");
		// While setting cloud light, a tap only clears weldefenGObj.
		if (CHouse3D.cHouse3D.isSetCloudLight) {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 6 ");
			weldefenGObj = null;
		} else {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 7 ");
			// Taps on marking lines, wall-length labels or margin lines keep weldefenGObj. Any other
			// tap clears it.
			if(UICamera.lastHit.collider != null && (UICamera.lastHit.collider.CompareTag("MarkingLine") || 
			                                         UICamera.lastHit.collider.CompareTag("ChangeWallLabel") ||
			                                         UICamera.lastHit.collider.transform.parent.name.Equals("MargineLine"))) {
				
			}else {
				weldefenGObj = null;
			}

			// A drag end is reported for every tap that gets this far.
			DrawLineTo2D.current.OnDragMoveEnd(1,gesture.Position);

			// A selected wall is deselected unless the tap landed on a wall-length label.
			if (currentChooseWall != null) {
				if(UICamera.lastHit.collider!= null && UICamera.lastHit.collider.CompareTag("ChangeWallLabel")){
				}
				else {
					ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen isDrawRoom currentChooseWall != null");
					clearCurChooseWall ();
				}
			}
			if (isDrawRoom) {
				// During undo or redo, taps add no draw point. Otherwise the tap is routed by
				// ProviderVersion to the accurate-draw handler or the centre-line handler.
				if(CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo) {
				} else {
					ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen isDrawRoom" );
					if (ShareMethods.currentProgramData.ProviderVersion == 2){
						AccurateDrawShareMathods.current.WeldeFenDrawRoomPoint(gesture);
					} else
					{
						WallCenterLineDrawScript.current.WeldeFenDrawRoomPoint (gesture);
					}
					setDrawWallHelpMessage();
				}

			} else if (isDrawRectRoom) {
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 8 ");
				if (WallCenterLineDrawScript.current.isProhibitGesture())
					return;
				ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen isDrawRectRoom"  );
				// A rectangle room is finished on tap only when the tap is not a left mouse click
				// and the platform is not iOS.
				if(!isMouseLeftBtnClick&&!ShareMethods.CheckPlatformIsiOS()){
					EndRectDrawRoom();
				}
				setDrawWallHelpMessage();
			} else {
				// In selection mode, a chosen point is cleared first.
				if (currentChoosePoint != null) {
					clearCurChosePoint ();
					ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen currentChoosePoint != null");
				}
				// A floor collider, named with _myFloor, selects that room. ProviderVersion 1 uses
				// the centre-line handler; any other version uses the accurate-draw selection and
				// records the floor object.
				if (UICamera.lastHit.collider!= null && UICamera.lastHit.collider.name.Contains("_myFloor")) {
					ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen Contains(_myFloor)");
					if(ShareMethods.currentProgramData.ProviderVersion == 1){
						WallCenterLineDrawScript.current.WeldeFenRoomFloor (UICamera.lastHit.collider.name);
					}else
					{
						AccurateDrawShareMathods.current.setRoomSelectedStatus(UICamera.lastHit.collider.name);
						DrawLineTo2D.current.currentDrawLine2DProductObj = UICamera.lastHit.collider.gameObject;
					}
					if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows) {
						mobilePhoneTapAction (gesture);
					}
				} else {
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 11 ");
					// This branch tests ProviderType, not ProviderVersion.
					if(ShareMethods.currentProgramData.ProviderType == 2)
					{
						AccurateDrawShareMathods.current.accurateDrawWeldeFenAction();
					}
					else
					{
						ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("WeldeFen 12 ");
						if (WallCenterLineDrawScript.current.isProhibitGesture ()) {
							return;
						}
						
						// A hit on anything but the mini map deselects the room. It clears the
						// floor and room GUID, points the 3D camera at all plan points at distance
						// 2800, and tells iOS with RoomType and StyleID set to "-1". A tap with no
						// collider skips this deselect.
						if(UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture")) {
							ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen ! UICamera.lastHit.collider.name.Contains(littleMapTexture)");
							UnselectedRoom ();
							currentChooseFloor = null;
							ShareMethods.currentClickRoomGUID = string.Empty;
							cHouse3D_Set3DCam.SetCameraTargetPosition (ShareMethods.currentProgramData.PointList, 2800f);
							WeldefenRoomJson weldefenJs = new WeldefenRoomJson();
							weldefenJs.RoomType = "-1";
							weldefenJs.StyleID = "-1";
							weldefenJs.AIRoomID = null;
							string sendMessageToIosJson = LitJson.JsonMapper.ToJson(weldefenJs);
							
							
							CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(sendMessageToIosJson);
							ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen ! UICamera.lastHit.collider.name.Contains(littleMapTexture) end");
						}
						// Walls and points can be picked only when they are not locked and
						// basicsProviderType is 1. Doors, windows and furniture are checked on
						// every such tap.
						if (!lockWallAndPoint && ShareMethods.currentProgramData.basicsProviderType == 1) {
							WallCenterLineDrawScript.current.WeldeFenWallOrPoint();
						}
			
						WallCenterLineDrawScript.current.WeldeFenDoorWinOrFurniture (gesture);
					}
					if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.MacOS) {
						mobilePhoneTapAction (gesture);
					}
				}
				// Leftover rectangle corner points finish the rectangle room unless gestures are
				// prohibited.
				if(drawRoomFourPointList.Count > 0) {
					if (WallCenterLineDrawScript.current.isProhibitGesture())
						return;
					ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen EndRectRoom");
					DrawHouseImage.current.EndRectRoom();
				}
				
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("WeldeFen end");
	}

	/// <summary>
	/// Called only on devices other than iPad, Windows and MacOS. The tap position is passed with
	/// false as the second argument.
	/// </summary>
	private void mobilePhoneTapAction (TapGesture gesture) {
		//模拟长按事件
		onDoubleTapAndLongPressActive(gesture.Position,false);
	}
	#endregion -------------------------------------WeldeFen-------------------------------------
}
