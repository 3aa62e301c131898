/*
 * Handles taps in the 2D plan editor. It highlights a tapped room's walls, fits the green
 * selection frame over a tapped wall, generates chairs around a desk, and reports group or
 * surround sizes to the host through CSencesController. Rooms, walls and products are looked up by
 * GUID in the shared program data through ShareMethods, and ProviderVersion selects one of two
 * wall render paths. CreateSurroundDeskChair is a coroutine: it appends chair records and 2D
 * loading boxes, yields, then places the chairs against the desk's axis-aligned footprint from
 * GetDeskLengthAndWidth. On iPad, macOS and Windows, double taps and long presses share one
 * ordered chain of guard checks in onDoubleTapAndLongPressActive before reaching a drawing
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Linq;
using UnityEngine.EventSystems;

public partial class DrawRoomScript : MonoBehaviour {

	/// <summary>
	/// A null room only writes the start and end log lines; otherwise the camera is aimed, walls
	/// are tinted, the floor and click GUID are stored and the room's type and style are sent to
	/// the host.
	/// </summary>
	public void TapSelectRoom(RoomDto currentRoom)
	{
		if (currentRoom != null) 
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapSelectRoom start ");
			// Collects only points that resolve by GUID and are not marked deleted (DeleteStatus
			// 1), so the camera frames live geometry only.
			List<RoomPointDto> roomPointDtoList = new List<RoomPointDto>();

			if (currentRoom.PointGUIDList != null && currentRoom.PointGUIDList.Count > 0) 
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapSelectRoom 1 ");
				foreach(string pointGuid in currentRoom.PointGUIDList)
				{
					var roomPointDto = ShareMethods.GetPointDataByGUID(pointGuid);
					if (roomPointDto == null) 
					{
						continue;
					}

					if(roomPointDto.DeleteStatus != 1)
					{
						roomPointDtoList.Add (roomPointDto);
					}
				}

				// Set, and the camera moved, only when the room has at least one point GUID, even
				// if every one of them was filtered out.
				currentRoomChooseNumber = 1;
				cHouse3D_Set3DCam.SetCameraTargetPosition (roomPointDtoList, 2800);
			}

			// 设置房间选中颜色
			if (currentRoom.WallGUIDList != null && currentRoom.WallGUIDList.Count > 0)
			{
				// 新格式
				if (ShareMethods.currentProgramData.ProviderVersion == 2)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapSelectRoom ProviderVersion 2");
					// New format: each wall GUID resolves to its own GameObject, whose UITexture
					// is tinted green; walls outside this room are not reset in this branch.
					foreach (string wallGuid in currentRoom.WallGUIDList) 
					{
						var wallData = ShareMethods.GetWallDataByGUID (wallGuid);
						if (wallData == null) {
							continue;
						}

						if(wallData.DeleteStatus != 1)
						{
							var wallGObj = ShareMethods.GetWallGObj (wallData);
							if (wallGObj != null) 
							{
								wallGObj.transform.GetComponent<UITexture>().color = Color.green;
							}
						}
					}
				}
				else
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapSelectRoom ProviderVersion 1");
					// 老格式
					if (GlobalObject.lines != null && GlobalObject.lines.transform.childCount > 0)
					{
						// Old format: every child of the lines object tagged "Wall" is visited and
						// matched by its name against the room's wall GUIDs. Members turn green
						// and all others go back to defaultWallColor, so an earlier selection is
						// cleared in the same pass.
						for (var i = 0; i < GlobalObject.lines.transform.childCount; i++)
						{
							var lineChildGo = GlobalObject.lines.transform.GetChild(i).gameObject;
							if (lineChildGo != null && lineChildGo.CompareTag("Wall"))
							{
								if (currentRoom.WallGUIDList.Contains(lineChildGo.name))
								{
									lineChildGo.GetComponent<Renderer>().material.color = Color.green;
								}
								else
								{
									lineChildGo.GetComponent<Renderer>().material.color = defaultWallColor;
								}
							}
						}
					}
				}
			}

			// The floor object is looked up by the room GUID, and the same GUID becomes the
			// globally clicked room.
			currentChooseFloor = ShareMethods.GetFloorGObj(currentRoom.gUID);
			ShareMethods.currentClickRoomGUID = currentRoom.gUID;

			// Style ID is sent as a string; the object is serialized with LitJson and handed to
			// the host in one call.
			var roomJson =  new WeldefenRoomJson() { RoomType = currentRoom.romeTypeCode,StyleID = currentRoom.roomStyleID.ToString(),AIRoomID = currentRoom.AIRoomID }; 
			CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS (JsonMapper.ToJson(roomJson));
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapSelectRoom end ");
	}

	/// <summary>
	/// The tapped object's name is used as the wall GUID. The method returns without changes when
	/// either endpoint cannot be resolved; otherwise it moves, stretches and rotates the shared
	/// wallChooseState frame over that wall.
	/// </summary>
	public void ChooseWallSetState(GameObject obj)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChooseWallSetState start ");
		if (obj == null) {
			return;
		}

		RoomWallDto roomWall = ShareMethods.GetWallDataByGUID (obj.name);

		RoomPointDto beginPointDto = null;
		RoomPointDto endPointDto = null;
		ShareMethods.GetWallBeginAndEndPoint (roomWall, out beginPointDto, out endPointDto);

		if (beginPointDto == null || endPointDto == null) {

			return;
		}

		// Frame sits at the wall midpoint, at z -10; e.g. points (0,0) and (400,0) give
		// (200,0,-10).
		GlobalObject.wallChooseState.transform.localPosition = new Vector3 ((float)(beginPointDto.x + endPointDto.x) / 2, (float)(beginPointDto.y + endPointDto.y) / 2, -10);
		UITexture[] uiTextures = GlobalObject.wallChooseState.GetComponentsInChildren<UITexture> ();

		// Frame length is the endpoint distance less 14; the 400-long wall above gives 386.
		float wallLength = Vector2.Distance (new Vector2 ((float)beginPointDto.x, (float)beginPointDto.y), new Vector2 ((float)endPointDto.x, (float)endPointDto.y)) - 14f;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChooseWallSetState 1 ");
		foreach (UITexture uit in uiTextures) {
			uit.width = (int)wallLength;
			// The U extent grows with length, so the texture repeats once per 930 units instead of
			// stretching; 386 gives about 0.415.
			uit.uvRect = new Rect(0, 0, wallLength / 930, 1);
			//绿色状态边框调整

			var leftLine = ShareMethods.GetSubGameObjectBySubName (uit.transform.gameObject, "LeftLine");
			var rightLine = ShareMethods.GetSubGameObjectBySubName (uit.transform.gameObject, "RightLine");

			if (leftLine != null) {
				// End markers sit at plus and minus half the length, 193 each way for the 386
				// example, so they track the frame's ends.
				leftLine.transform.localPosition = new Vector3 (wallLength / 2, 0, 0);
			}

			if (rightLine != null) {
				rightLine.transform.localPosition = new Vector3 (-wallLength / 2, 0, 0);
			}
		}

		// Rotation from the begin-to-end direction is applied around Z only, after sizing, so the
		// children rotate with the frame.
		float currentZR = shareMathD.anglefromLine (new Vector2 ((float)beginPointDto.x, (float)beginPointDto.y), new Vector2 ((float)endPointDto.x, (float)endPointDto.y));

		GlobalObject.wallChooseState.transform.localEulerAngles = new Vector3 (0, 0, currentZR);

		SetWallBoxSize(obj);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChooseWallSetState 2 ");
		// Set only once the frame has been placed; the early returns above leave it unchanged.
		isFineTuningWallAndPoint = true;

		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			// In the new format the per-wall selected-state objects are cleared after the shared
			// frame is shown.
			clearWallSelectedStatusGObj ();
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChooseWallSetState end ");
	}

	/// <summary>
	/// Resizes the BOX child's collider so the wall stays easy to hit at any zoom; nothing happens
	/// when the child is absent.
	/// </summary>
	public void SetWallBoxSize(GameObject obj)
	{
		var childBoxGo = ShareMethods.GetSubGameObjectBySubName (obj, "BOX");
		if (childBoxGo != null)
		{
			var boxCollider = childBoxGo.GetComponent<BoxCollider>();
			var nowScale = houseAnParent.localScale.x;
			var stand = 120f;
			// At zoom 1 or below the height is 120 divided by the scale (0.5 gives 240), which
			// keeps a constant on-screen hit height; above 1 it stays 120. Z is always forced to
			// 0.
			if (nowScale <= 1)
			{
				boxCollider.size = new Vector3(boxCollider.size.x, stand / nowScale, 0);
			}
			else
			{
				boxCollider.size = new Vector3(boxCollider.size.x, stand, 0);
			}
			
			// A zero width or height falls back to the wall data's length for X and 120 for Y,
			// when the wall GUID resolves.
			if (boxCollider.size.x == 0 || boxCollider.size.y == 0)
			{
				var wallData = ShareMethods.GetWallDataByGUID (obj.name);

				if (wallData != null) 
				{
					boxCollider.size = new Vector3 ((float)wallData.WallLength (), stand, 0);
				}
			}
		}
	}

	/// <summary>
	/// Builds productNumber chair records for product chairId around the desk mainProGUID.
	/// direction picks the side: 1 is +y, 2 is -y, 3 is -x and 4 is +x. Does nothing but the final
	/// button check when the desk object is missing.
	/// </summary>
	public IEnumerator CreateSurroundDeskChair(string mainProGUID,string chairId,int productNumber,int productSpacing,int deskChairSpacing,int direction)
	{
		ShareMethods.shareMethods.AddLogStrMessage ("CreateSurroundDeskChair start mainProGUID = " + mainProGUID + " chairId = " + chairId + " productNumber =" + productNumber);
		GameObject mianObj = ShareMethods.GetProductGObj (mainProGUID);

		if (mianObj != null) 
		{
			FurnitureInfo3D proData = mianObj.GetComponent<FurnitureInfo3D> ();
			RoomProductDto product = proData.GetMyProductDto();
			var chairPros = new List<RoomProductDto>();

			Products cD3Dto = CSencesController.Instance.fnGetProducts(chairId);
			string productProsubs = string.Empty;
			var productList = new List<string>();
			var createProGUID = new List<string>();
			if (cD3Dto != null && cD3Dto.ModelList != null && cD3Dto.ModelList.Count > 0) 
			{
				for (int i = 0; i < productNumber; i++) 
				{
					// Each chair copies price, category and first-model data from the catalog
					// entry and gets a fresh GUID.
					RoomProductDto newpro = new RoomProductDto ();
					newpro.isMiniVersion = cD3Dto.isMiniVersion;
					newpro.productID = cD3Dto.ID;
					newpro.price = cD3Dto.DefaultFinallyPrice;
					newpro.productPriceID = cD3Dto.DefaultPriceID + "";
					newpro.gUID = Guid.NewGuid().ToString();
					newpro.categoryID = cD3Dto.CategoryID;
					newpro.DeleteStatus = 0;
					newpro.FlipStatus = "00";
					createProGUID.Add(newpro.gUID);

					// Sizes are stored as "length_width_height" strings, real size from the
					// Product* fields and original size from the unprefixed ones.
					newpro.realSize  = cD3Dto.ModelList[0].ProductLength + "_" + cD3Dto.ModelList[0].ProductWeight + "_" + cD3Dto.ModelList[0].ProductHeight;
					newpro.originalSize = cD3Dto.ModelList[0].Length + "_" + cD3Dto.ModelList[0].Weight + "_" + cD3Dto.ModelList[0].Height;
					// Placeholder coordinate; the single-chair path overwrites it below.
					newpro.coordinate = "1_1_1";
					newpro.RoomDtoGuid = product.RoomDtoGuid;
					if (cD3Dto.ModelList[0].ID != null) 
					{
						newpro.ModelID = cD3Dto.ModelList [0].ID + "";
					}

					// Makeup is set only from a non-empty first makeup entry; an empty list leaves
					// MakeupID unset.
					if (cD3Dto.ModelList[0].ModelMakeUPList.Count > 0 && !string.IsNullOrEmpty(cD3Dto.ModelList[0].ModelMakeUPList[0].ID))
					{
						newpro.MakeupID = cD3Dto.ModelList[0].ModelMakeUPList[0].ID + "";
					}

					ShareMethods.currentProgramData.RoomProductDtoList.Add (newpro);

					// Builds a comma-separated GUID list, e.g. "g1,g2,g3", later passed to
					// AddOrChangeProAround.
					if (i == 0)
						productProsubs = newpro.gUID;
					else
						productProsubs = productProsubs + "," + newpro.gUID;

					DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D (newpro,cD3Dto,false);

					chairPros.Add(newpro);
					productList.Add(newpro.gUID);
					CHouse2D.cHouse2D.SetProductInRoomByGUID(newpro.gUID,newpro.RoomDtoGuid);
				}

				// Placement below resumes on the next frame, after every creation call above has
				// returned.
				yield return 0;

				ShareMethods.shareMethods.AddLogStrMessage ("CreateSurroundDeskChair 1 product.realSize = " + product.realSize + " product.coordinate = " + product.coordinate );
				string[] size = product.realSize.Split ('_');
				string[] location = product.coordinate.Split ('_');
				double x = 0;
				double y = 0;
				int length = 0;
				int width = 0;
				// Desk x and y stay 0 when its coordinate has fewer than two fields.
				if (size.Length>=2 && location.Length>=2 ) 
				{
					x =Convert.ToDouble(location[0]);
					y = Convert.ToDouble(location[1]);
					length =(int)Convert.ToDouble(size[0]);
					width = (int)Convert.ToDouble(size[1]);
				}

				// Length and width become the axis-aligned extent of the rotated desk, not its raw
				// size.
				GetDeskLengthAndWidth(product,out length,out width);
				Vector2 centerChairPoint = new Vector2();

				// Offset is half the desk extent on that axis plus the desk-chair spacing, both
				// divided by furnitureScale; with a scale of 10, width 800 and spacing 100,
				// direction 1 puts the chair at y + 40 + 10. Any other direction leaves the point
				// at the origin.
				if (direction == 1) {
					centerChairPoint = new Vector2 ((float)x, (float)y + width / ShareMethods.furnitureScale / 2 + deskChairSpacing/ ShareMethods.furnitureScale);
				}

				if (direction == 2) {
					centerChairPoint = new Vector2 ((float)x, (float)y - width / ShareMethods.furnitureScale / 2 - deskChairSpacing/ ShareMethods.furnitureScale);
				}

				if (direction == 3) {
					centerChairPoint = new Vector2 ((float)x - length / ShareMethods.furnitureScale / 2 - deskChairSpacing/ ShareMethods.furnitureScale, (float)y );
				}

				if (direction == 4) {
					centerChairPoint = new Vector2 ((float)x + length / ShareMethods.furnitureScale / 2 + deskChairSpacing/ ShareMethods.furnitureScale, (float)y);
				}

				// Several chairs are laid out by cHouse2D, then grouped around the group's
				// reference point (pos3), and the surround parameters are stored with spacings
				// scaled back by furnitureScale.
				if (productNumber > 1 && chairPros.Count > 0)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateSurroundDeskChair 2 ");
					cHouse2D.changeAroundyiziRotationwithnew(x,y,length,width,1,chairPros[0],productSpacing,deskChairSpacing,direction,chairPros);
					Vector2 pos1 = new Vector2();
					Vector2 pos2 = new Vector2();
					Vector2 pos3 = new Vector2();
					ShareMethods.shareMethods.getMinAndMaxPointInGroup (null, productList, out pos1, out pos2, out pos3);
					ShareMethods.shareMethods.addGroup (productList, null,pos3.x + "_" + pos3.y + "_" + 0);
					ShareMethods.shareMethods.AddOrChangeProAround (null, product, cD3Dto, direction, productNumber, productSpacing * ShareMethods.furnitureScale, deskChairSpacing * ShareMethods.furnitureScale, productProsubs, length, width);

					// A "MainProCenterPoint" marker is placed in houseAnchor space at the desk's
					// local position, then moved under the node of the last entry of
					// groupProductList, which is the group addGroup just registered.
					GameObject newCenterObj = new GameObject ();
					newCenterObj.name = "MainProCenterPoint";
					int groupNumber = ShareMethods.currentProgramData.groupProductList.Count;
					newCenterObj.transform.parent = GlobalObject.houseAnchor.transform;
					newCenterObj.transform.localPosition = mianObj.transform.localPosition;
					newCenterObj.transform.localScale = new Vector3 (1, 1, 1);
					var groupParentObj = ShareMethods.shareMethods.getGroupNodeObjIn2D (ShareMethods.currentProgramData.groupProductList [groupNumber - 1].GUID);
					// Assigning transform.parent keeps world position, so the marker keeps the
					// desk location under the group node.
					newCenterObj.transform.parent = groupParentObj.transform;
					ShareMethods.currentProgramData.groupProductList [groupNumber - 1].RoomDtoGUID = product.RoomDtoGuid;
					foreach (RoomProductDto dto in chairPros) {
						dto.RoomDtoGuid = product.RoomDtoGuid;
					}

				} else if(productNumber == 1 && chairPros.Count > 0)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateSurroundDeskChair 3 ");
					// A single chair is moved to the computed point, keeping its z; directions 2,
					// 3 and 4 rotate it to 180, 90 and 270 degrees, while direction 1 keeps its
					// current angle.
					GameObject newProGameObject = ShareMethods.GetProductGObj (chairPros [0].gUID);
					newProGameObject.transform.localPosition = new Vector3 (centerChairPoint.x, centerChairPoint.y, newProGameObject.transform.localPosition.z);
					if (direction == 2) {
						newProGameObject.transform.localEulerAngles = new Vector3 (0, 0, 180);

					}
					if (direction == 3) {
						newProGameObject.transform.localEulerAngles = new Vector3 (0, 0, 90);
					}
					if (direction == 4) {
						newProGameObject.transform.localEulerAngles = new Vector3 (0, 0, 270);
					}
					// Position and angle are written back into the record so the data matches the
					// moved object.
					chairPros [0].coordinate = centerChairPoint.x + "_" + centerChairPoint.y;
					chairPros [0].angle = newProGameObject.transform.localEulerAngles.z;
					chairPros [0].RoomDtoGuid = product.RoomDtoGuid;
				}else
				{
					// Reached for a count of zero or less, where the loop created no chairs.
					CSencesController.Instance.fnNewAlertCommonToast3DToIOS("椅子数量不正确,请重试", 0);
				}

				// In 3D, loading boxes are created after placement, from the records re-read by
				// GUID so they carry the updated coordinates.
				if (ShareMethods.is3D) 
				{
					foreach (string guid in createProGUID) {
						var newpro =  ShareMethods.GetProductDataByGUID(guid);
						DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(newpro,cD3Dto);
					}
				}

			} else if (cD3Dto != null) 
			{
				// A catalog entry without models and a missing entry produce different toasts; no
				// records are created in either case.
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS(cD3Dto.ID + "该椅子没有模型,请使用其它椅子", 0);
			}else
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("椅子数据异常,请联网重试", 0);
			}
		}
		ShareMethods.CheckZuHeBtnShowOrHidden ();

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateSurroundDeskChair end ");
	}

	/// <summary>
	/// Reports the width and height of the axis-aligned box around the product after rotation, in
	/// the product's real units. It needs at least two fields in both realSize and coordinate.
	/// </summary>
	public void GetDeskLengthAndWidth(RoomProductDto product,out int length,out int width)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDeskLengthAndWidth strat ");
			string[] size = product.realSize.Split ('_');
			string[] location = product.coordinate.Split ('_');
			float x =(float)Convert.ToDouble(location[0]);
			float y = (float)Convert.ToDouble(location[1]);

			float realL =(float)Convert.ToDouble(size[0]);
			float realW = (float)Convert.ToDouble(size[1]);

		// The rectangle is shrunk by furnitureScale and rotated by (360 - angle) degrees,
		// converted to radians with pi/180.
		List<Vector2> currentProPoint = shareMathD.RotateAngleSolveFourVertex(realL / ShareMethods.furnitureScale, realW / ShareMethods.furnitureScale ,new Vector2( x,y), 0.017453292f * (360 - (float)product.angle));//计算当前要调整产品的四个坐标

		float minX = currentProPoint[0].x;
		float maxX = currentProPoint[0].x;
		float minY = currentProPoint[0].y;
		float maxY = currentProPoint[0].y;

		// Min/max over the four corners; a 200 by 100 desk at 90 degrees gives 100 by 200, and at
		// 45 degrees about 212 by 212 once scaled back.
		foreach(Vector2 ver in currentProPoint)
		{
			if(minX>ver.x)
			{
				minX = ver.x;
			}
			if(maxX<ver.x)
			{
				maxX = ver.x;
			}
			if(minY>ver.y)
			{
				minY = ver.y;
			}
			if(maxY<ver.y)
			{
				maxY = ver.y;
			}
		}

		length = (int)((maxX - minX) * ShareMethods.furnitureScale);
		width = (int)((maxY - minY) * ShareMethods.furnitureScale);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("GetDeskLengthAndWidth end ");
	}

	/// <summary>
	/// Finds the level-1 group that holds proName and sends that group, its subgroups and every
	/// product under it to the host as one JSON object.
	/// </summary>
	public void TapFavoritesGroupData(string proName)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapFavoritesGroupData strat ");
		HouseGroupProduct currentLevel0 = null;
		HouseGroupProduct currentLevel1 = null;
		ShareMethods.shareMethods.GetProductInGroupAndLevel1Group (proName,out currentLevel0,out currentLevel1);
		FavoritesGroup favoritesGroup = new FavoritesGroup ();
		favoritesGroup.groupList = ShareMethods.shareMethods.GetGroupSubGroups (currentLevel1);
		// The top group itself is appended after its subgroups.
		favoritesGroup.groupList.Add (currentLevel1);
		List<string> childProGUID = ShareMethods.shareMethods.GetGroupAllSubProduct (currentLevel1);
		foreach (string guid in childProGUID) {
			favoritesGroup.groupProList.Add (ShareMethods.GetProductDataByGUID(guid));
		}

		var json =  JsonMapper.ToJson(favoritesGroup);
		CSencesController.Instance.fnCurrentGroupData (json);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapFavoritesGroupData 1 jsonvalue =" + json);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapFavoritesGroupData end ");
	}

	/// <summary>
	/// Sends the selected product's rotated footprint size to the host. In 3D the selection is
	/// CHouse3D's object, whose name is the GUID; in 2D it is this script's choice read through
	/// FurnitureInfo3D. Nothing is sent when nothing is selected.
	/// </summary>
	public void TapCurrentAroundData()
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapCurrentAroundData start ");
		if (ShareMethods.is3D) {
			if (CHouse3D.cHouse3D.currentChooseProduct != null) 
			{
				RoomProductDto product = ShareMethods.GetProductDataByGUID (CHouse3D.cHouse3D.currentChooseProduct.name);
				string[] size = product.realSize.Split ('_');
				int length = (int)Convert.ToDouble(size[0]);
				int width = (int)Convert.ToDouble(size[1]);
				GetDeskLengthAndWidth(product,out length,out width);
				var json =  JsonMapper.ToJson(new AroundData () { MainProLength =length, MainProWidth = width });
				CSencesController.Instance.fnCurrentAroundData (json);
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapCurrentAroundData 1 jsonvalue =" + json);
			}
		} else {
			if (currentChooseProduct != null) 
			{
				FurnitureInfo3D proData = currentChooseProduct.GetComponent<FurnitureInfo3D> ();
				RoomProductDto product = proData.GetMyProductDto ();
				string[] size = product.realSize.Split ('_');
				int length = (int)Convert.ToDouble(size[0]);
				int width = (int)Convert.ToDouble(size[1]);
				GetDeskLengthAndWidth(product,out length,out width);
				var json =  JsonMapper.ToJson(new AroundData () { MainProLength =length, MainProWidth = width });
				CSencesController.Instance.fnCurrentAroundData (json);
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapCurrentAroundData 1 jsonvalue =" + json);
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("TapCurrentAroundData end ");
	}

	/// <summary>
	/// Ignored while drawing on iPad, while the scroll wheel is in use, and over UI.
	/// </summary>
	private void OnDoubleTap(TapGesture gesture)
	{
		if (ShareMethods.curDeviceType == MyDeviceType.iPad && HouseUIManger.Instance.DrawWay.State)
		{
			return;	
		}


		if (isMouseScrollWhell) {

			return;
		}

		if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
			return;
		}

		// Other device types only delete a double-tapped point, in ProviderVersion 1; they never
		// reach the shared handler.
		if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows) {
			if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag ("Point") && ShareMethods.currentProgramData.ProviderVersion == 1) 
			{
				ShareMethods.shareMethods.AddLogStrMessage ("longpress DeleteSinglePoint begin");
				currentChoosePoint = UICamera.lastHit.collider.gameObject;
				DeleteSinglePoint (currentChoosePoint,true);
			}
			return;
		}

		if(!ShareMethods.isDragWallandPoint)
		{
			onDoubleTapAndLongPressActive(gesture.Position, false);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap end ");
	}

	/// <summary>
	/// Skipped while scrolling with the wheel or while a drag has begun.
	/// </summary>
	private void OnLongPress(LongPressGesture gesture)
	{
		if (isMouseScrollWhell) {

			return;
		}

		if (drawRoomScript.isBeginDrag) {
			return;
		}

		if (!ShareMethods.isDragWallandPoint) 
		{
			// 长按模式
			curIsLongPress = true;
			// The long-press flag is set before the shared handler runs and is not cleared here.
			onDoubleTapAndLongPressActive (gesture.Position, true);

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnLongPress end ");
		}
	}

	/// <summary>
	/// The checks run in order and any match returns silently: panorama shown, forced wall length,
	/// gesture blocked, fast loading, paused or scanning, 2D/3D lock, moving, pinching, 3D, no user
	/// control, drawing, adding a group.
	/// </summary>
	private void onDoubleTapAndLongPressActive(Vector2 gesturePosition, bool isLongPress)
	{
		if (cHouse3D.quanJingObj.activeSelf) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap start ");
		if (AccurateDrawShareMathods.current.isForceSetwalllength) {

			return;
		}



		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 1 ");
		if (WallCenterLineDrawScript.current.isProhibitGesture()) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 2 ");
		if (FastLoadShowRoom.current.isFastLoad) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 3 ");
		if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 4 ");
		if (CSencesController.Instance.IsLock2Dand3D)
		{
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 5 ");
		if (isMove || isPinch || ShareMethods.is3D || !IsUserCntrol) 
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 6 ");
			return ;
		}

		if (isDrawRoom) {
			return;
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 7 ");
		if (ShareMethods.shareMethods.isAddProductGroup) {

			return;
		}

		// In cloud-light mode a tap on anything but a light only clears the current 2D draw-line
		// product.
		if (CHouse3D.cHouse3D.isSetCloudLight) 
		{
			if (UICamera.lastHit.collider != null) 
			{
				if (!UICamera.lastHit.collider.CompareTag ("MyLightTag") && DrawLineTo2D.current.currentDrawLine2DProductObj != null)
				{
					DrawLineTo2D.current.currentDrawLine2DProductObj = null;
				}
			}
		} else
		{
			// ProviderType 2 goes to the accurate-draw handler, which takes neither the tap
			// position nor the long-press flag.
			if (ShareMethods.currentProgramData.ProviderType == 2) {
				AccurateDrawShareMathods.current.OnDoubleTap2D(); 
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 8 ");
			} else 
			{
				onDoubleTapAndLongPress (gesturePosition, isLongPress);
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("OnDoubleTap 9 ");
			}
		}

	}
}
