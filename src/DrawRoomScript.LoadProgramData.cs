/*
 * Loads a house layout solution into the shared ShareMethods.currentProgramData and builds the 2D
 * and 3D scene from it, or starts a blank solution when no layout JSON is given. With layout JSON,
 * the coroutine parses it and normalises heights, GUIDs and provider fields. It then prunes
 * deleted or mismatched openings, border lines and empty products and moves wall images into
 * HouseUsedCustomImage. After that it creates rooms, floors, openings and product loading boxes,
 * yielding between stages so frames keep rendering. Without layout JSON, a new DTO gets default
 * values, and the design info JSON can pull a scanned layout over WWW that
 * createHouselayoutSolutionByScanningSolutionJson turns into rooms. Both paths end by snapshotting
 * the solution textures and reporting the solution GUID and 2D download count to
 * CSencesController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using LitJson;
using System.Runtime.InteropServices;
using GaiaDrawingEnginee;
public partial class DrawRoomScript : MonoBehaviour {

	/// <summary>
	/// 克隆场景解析
	/// </summary>
	/// <param name="playU3DData">Launch U3D data.</param>
	public IEnumerator CurrentProgramDataJsonToObject(PlayU3DData playU3DData,bool isDeleteLog)
	{
        // This is a coroutine and must be started with StartCoroutine. The numbered log messages
        // that follow mark each stage of the load.
        ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  start");
        CUserInterface.fnGetMemoryToIOS();
		ShareMethods.shareMethods.AddLogStrMessage("ReadJson");
		// The wall categories are fetched only while the cached list is still empty, so later
		// loads reuse the first result.
		if(CSencesController.Instance != null &&
			wallCategorys.Count == 0){
			CSencesController.Instance.fnWallCategorys(out wallCategorys);
		}


        if (isDeleteLog)
        {
            ShareMethods.shareMethods.DeleteLogFile();
        }

        DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
		CUserInterface.fnGetTextureQuality();

		// When playU3DData is null, the diagnosis settings and company range keep their previous
		// values, and the code below falls through to the new-solution branch.
		if (playU3DData != null) {

			ShareMethods.shareMethods.SetDiagnosis (playU3DData.isOpenDiagnosis, playU3DData.diagnosisFolderName);

			UserCompanyRange = playU3DData.UserCompanyRange;

			// IsRestore turns on 2D undo/redo recording. A CrashGUID longer than five characters
			// also turns it on further down.
			if (playU3DData.IsRestore) {
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
			}
		}


		// Only a non-empty layout string takes the load path. A null playU3DData or an empty
		// string builds a fresh solution instead.
		if (playU3DData != null && !string.IsNullOrEmpty(playU3DData.houseLayoutSolutionData))
        {
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  1");
            //几何绘画引擎需要共享一个比例，所以此处写死
            drawRoomScript.setCur2DDisplayScale(0.75f);
			// Loaded data never gets an automatic entrance door here. The drawing-engine case
			// further down creates one only when the engine reports no rooms.
			AccurateDrawCreateGObj.current.isCreateEnterDoor = false;

			// 修正部分场景出现 NaN 导致2D坐标出问题
			playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("Infinity", "0");
			// Infinity is replaced before NaN, so a value written as -Infinity becomes -0, which
			// still parses as a number. This is a plain text replace, so it also alters any string
			// field that contains these words.
			playU3DData.houseLayoutSolutionData = playU3DData.houseLayoutSolutionData.Replace("NaN", "0");

			// This flag stays true while product loading boxes are queued and is set back to false
			// after the product loop.
			DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
			isLoadHouseFromData = true;
			ShareMethods.shareMethods.AddLogStrMessage("ReadJson begin");

			// LitJson writes into the static currentProgramData. Every later step in this method
			// reads and mutates that shared object.
			ShareMethods.currentProgramData = JsonMapper.ToObject<HouseLayoutSolutionDto>(playU3DData.houseLayoutSolutionData);

			//修正创建角度绘制的库比较老，没有此字段，做一个修正，防止出现无法区分库的问题。
			if (ShareMethods.currentProgramData.ProviderVersion == 0 ||
				ShareMethods.currentProgramData.ProviderVersion == 1)
			{
				// For example, a ProviderVersion of 0 ends as version 1 with both provider types
				// 1. The solution then takes the RoomDto-based creation path at the
				// ProviderVersion == 1 check below.
				ShareMethods.currentProgramData.ProviderVersion = 1;
				ShareMethods.currentProgramData.basicsProviderType = 1;
				ShareMethods.currentProgramData.ProviderType = 1;
			}

			if (ShareMethods.currentProgramData.ProviderType == 2) {
				// This only ever sets the flag to true, so an earlier true value is kept when
				// ProviderType is not 2.
				isAccurateDrawRoom = true;
			}
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  2");
            if (ShareMethods.currentProgramData.CrashGUID != null && ShareMethods.currentProgramData.CrashGUID.Length > 5)
            {
				CHouse2D_UndoAndRedo.isRecordHave2D = true;
			}

			// originalGUID is filled from the current gUID before either ChangeCurDataGUID call
			// below runs.
			if (ShareMethods.currentProgramData.originalGUID == null || ShareMethods.currentProgramData.originalGUID == string.Empty || ShareMethods.currentProgramData.originalGUID.Length <= 0) {
				ShareMethods.currentProgramData.originalGUID = ShareMethods.currentProgramData.gUID;
			}

			if(ShareMethods.currentProgramData.houseHeight < 0.01f)
			{
				ShareMethods.currentProgramData.houseHeight = 2.8f;
			}

			foreach(RoomDto room in ShareMethods.currentProgramData.RoomList)
			{
				// A room height of zero or less inherits the house height times 1000, rounded up.
				// For example, a houseHeight of 2.8 gives a RoomHeight of 2800.
				if(room.RoomHeight <= 0)
				{
					room.RoomHeight = Mathf.CeilToInt((float)ShareMethods.currentProgramData.houseHeight * 1000);
				}
			}
			refreshImageData();

			// A solution with SaveStatus 1 always gets ChangeCurDataGUID(…, true). Any other
			// status gets ChangeCurDataGUID(…, false) only when CSencesController reports that the
			// GUID needs fixing.
			if (ShareMethods.currentProgramData.SaveStatus == 1)
            {
				ChangeCurDataGUID(ShareMethods.currentProgramData,true);
            }
			else
            {
                //改正克隆方案存储不成功的问题
                bool isClone = CSencesController.Instance.fnCheckHouseNeedFixGUID(ShareMethods.currentProgramData.gUID);
                if (isClone)
                {
					ChangeCurDataGUID(ShareMethods.currentProgramData, false);
				}
            }
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  3");
            //这里需要删除，添加过的默认灯光的ProductID
            for (int i = ShareMethods.currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--)
			{
				string proid = ShareMethods.currentProgramData.addedDefLightProGUID[i];
				// GUIDs containing '_' are always kept. Any other GUID is removed unless some
				// product in RoomProductDtoList has the same gUID. The loop walks backwards so
				// that removal does not shift entries not yet visited.
				if (!proid.Contains("_"))
				{
					bool isInTheProList = false;
					foreach (var pro in ShareMethods.currentProgramData.RoomProductDtoList)
					{
						if (pro.gUID == proid)
						{
							isInTheProList = true;
						}
					}
					if (!isInTheProList)
					{
						ShareMethods.currentProgramData.addedDefLightProGUID.Remove(proid);
					}
				}
			}
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  4");
            // The minimap object is hidden and also parked far away, at 1000000 on each axis.
            if (GlobalObject.littleMapTextureObj != null) {
				GlobalObject.littleMapTextureObj.SetActive (false);
				GlobalObject.littleMapTextureObj.transform.localPosition = new Vector3 (1000000, 1000000, 1000000);
			}

			if ((ShareMethods.currentProgramData.GaiaHouseSolutionDataString != null))
			{
				AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);
			}
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  5");
            // Waits one frame before the layout JSON write starts.
            yield return 0;
            
			// The write runs as a separate coroutine and is not awaited, so it proceeds alongside
			// the rest of this load.
			StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());
			// The id always comes from the launch data and overrides any id in the parsed JSON.
			ShareMethods.currentProgramData.id = playU3DData.houseLayoutSolutionID;

			// 修正矩形画墙中画了墙没有移动户型，导致 RoomProductDtoList 有坏掉的产品数据
			if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
				// A product is dropped only when ModelID, MakeupID, realSize and originalSize are
				// all null or empty. A single non-empty field keeps it.
				for (int i = ShareMethods.currentProgramData.RoomProductDtoList.Count - 1; i >= 0; i--) {
					var roomProd = ShareMethods.currentProgramData.RoomProductDtoList [i];
					if ((roomProd.ModelID == null || roomProd.ModelID == string.Empty) &&
						(roomProd.MakeupID == null || roomProd.MakeupID == string.Empty) &&
						(roomProd.realSize == null || roomProd.realSize == string.Empty) &&
						(roomProd.originalSize == null || roomProd.originalSize == string.Empty)) {
						ShareMethods.currentProgramData.RoomProductDtoList.Remove (roomProd);
					}
				}
			}
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  6");
            // When textures exist, the render list button is shown, and textures without a small
            // image URL get one looked up in a single batch by GUID.
            if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
            {
                
                CSencesController.Instance.fnSetRenderListButtonStatusToiOS("display");
                List<string> noSmallImg = new List<string>();
                foreach(var item in ShareMethods.currentProgramData.solutionTextures)
                {
                    if(item.SmallImageUrl ==null || item.SmallImageUrl.Length <= 0)
                    {
                        // Each GUID is wrapped in single quotes with embedded quotes doubled. For
                        // example, a'b becomes 'a''b', and a null gUID becomes ''.
                        string quotedGUID = "'" + (item.gUID ?? string.Empty).Replace("'", "''") + "'";
                        noSmallImg.Add(quotedGUID);
                    }
                }
                if (noSmallImg.Count > 0)
                {
                    // For example, GUIDs g1 and g2 are joined into the single string 'g1','g2'.
                    string quotedGUIDList = string.Join(",", noSmallImg.ToArray());
                   Dictionary<string, string> imgDic = CSencesController.Instance.fnGetNoSmallImgHouseImageByGUIDs(quotedGUIDList);
                    foreach (var item in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (item.SmallImageUrl == null || item.SmallImageUrl.Length <= 0)
                        {
                            // The lookup uses the raw gUID, not the quoted form. Textures with no
                            // entry in the dictionary keep their empty URL.
                            if (imgDic.ContainsKey(item.gUID))
                            {
                                item.SmallImageUrl = imgDic[item.gUID];
                            }
                        }
                    }
                }
            }
            else
            {
                CSencesController.Instance.fnSetRenderListButtonStatusToiOS("hide");
            }

            //查找 此场景中最新的，且没有结束渲染的图，如果查到了此图，更新状态
            D3ProductScreenshotRelationshipDto _renderingImage = null;
            // Picks the first texture in list order that has a cloud render id and progress below
            // 100. A null solutionTextures list iterates as empty.
            foreach(var item in ShareMethods.currentProgramData.solutionTextures ?? new List<D3ProductScreenshotRelationshipDto>())
            {
                if (item == null)
                {
                    continue;
                }
                if(item.CloudRenderID > 0  && item.CloudRenderProgress < 100)
                {
                    _renderingImage = item;
                    break;
                }
            }
            // The unfinished render is handed to StartRenderPanel to resume status polling, but
            // only if that window exists.
            if (_renderingImage != null && UIBaseManger.GetWindow<StartRenderPanel>() != null)
            {
                UIBaseManger.GetWindow<StartRenderPanel>().tempGUID = _renderingImage.gUID;
                UIBaseManger.GetWindow<StartRenderPanel>().starGetRenderingStatus(_renderingImage.CloudRenderID, _renderingImage.CloudRenderProgress);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  7");

			//删除角度绘制墙上不需要的门窗洞 按道理服务器不应该给不需要的数据
			foreach (var wall in ShareMethods.currentProgramData.WallList) {
				// Walls marked deleted are skipped, so their openings stay as they are. On the
				// remaining walls, null or deleted doors, windows and holes are removed back to
				// front.
				if (wall.DeleteStatus == 1) {
					continue;
				}
				if (wall.WallDoorList != null && wall.WallDoorList.Count > 0) {
					for (int j = wall.WallDoorList.Count - 1; j >= 0; j--) {
						var wallDtoDoor = wall.WallDoorList [j];
						if (wallDtoDoor == null || wallDtoDoor.DeleteStatus == 1) {
							wall.WallDoorList.RemoveAt (j);
						}
					}
				}
				if (wall.WallWindowList != null && wall.WallWindowList.Count > 0) {
					for (int j = wall.WallWindowList.Count - 1; j >= 0; j--) {
						var wallDtoDoor = wall.WallWindowList [j];
						if (wallDtoDoor == null || wallDtoDoor.DeleteStatus == 1) {
							wall.WallWindowList.RemoveAt (j);
						}
					}
				}
				if (wall.WallHoleList != null && wall.WallHoleList.Count > 0) {
					for (int j = wall.WallHoleList.Count - 1; j >= 0; j--) {
						var wallDtoDoor = wall.WallHoleList [j];
						if (wallDtoDoor == null || wallDtoDoor.DeleteStatus == 1) {
							wall.WallHoleList.RemoveAt (j);
						}
					}
				}
			}

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  8");
            
			//删除不是本房间内的波打线 波打线有一种bug，经常出现不属于自己的房间里
			foreach (var room in ShareMethods.currentProgramData.RoomList) {
				if (room == null || room.DeleteStatus == 1) {
					continue;
				}
				if (room.BoDaXianList != null && room.BoDaXianList.Count > 0) {
					for (int i = room.BoDaXianList.Count - 1; i >= 0; i--) {
						var dxian = room.BoDaXianList [i];
						// A border line is removed when it is null, is marked deleted, or its
						// RoomGUID differs from the room holding it. Deleted rooms are skipped and
						// not checked.
						if (dxian == null || dxian.DeleteStatus == 1 || dxian.RoomGUID != room.gUID) {
							room.BoDaXianList.RemoveAt (i);
						}
					}
				}
			}

			// Runs after all the pruning above, so it only sees the cleaned lists.
			addHouseLayoutProductIDToList(false);

			ShareMethods.shareMethods.writeCurHouseLayoutData();

			// With a diagram URL, the coroutine waits for facsimileImageFilePath2 before applying
			// the stored scale. Setting facsimileState here is what later shows the image after
			// the floor textures are done.
			if (ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl != null &&
				ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl.Length > 0) {
				yield return StartCoroutine(facsimileImageFilePath2(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl,false,true));

				float diagramImageScale = (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
				facsimileState = true;
				facsimileChooseProportion("0",diagramImageScale,false);
			}

            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  9");

            // Walls whose begin or end point cannot be resolved are marked deleted, so every later
            // step that skips DeleteStatus 1 ignores them.
            for(int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i ++)
			{
				RoomWallDto w = ShareMethods.currentProgramData.WallList[i];

				if(w.DeleteStatus == 1)
				{
					continue;
				}
				RoomPointDto beginPoint = null;
				RoomPointDto endPoint = null;
				ShareMethods.GetWallBeginAndEndPoint(w,out beginPoint, out endPoint);

				//说明此墙离异常
				if(beginPoint == null ||  endPoint == null)
				{
					w.DeleteStatus = 1;
				}
				else{
					
					// Images with State 1 are skipped. All other images are copied into
					// HouseUsedCustomImage with category "wall", and afterwards the wall's own
					// list is cleared either way.
					foreach(var wallImage in w.WallCustomImageList)
					{
						if(wallImage.State == 1)
						{
							continue;
							
						}
						HouseUsedCustomImage huc = new HouseUsedCustomImage();
						huc.BelongCategory = "wall";

						// A centred image is placed at the wall midpoint divided by exceptNum, at
						// half the room height, written as x_y_z. For example, x values 0 and
						// 4000, y values 0 and 0, exceptNum 1000 and a room height of 2800 give
						// "2_1400_0". Other show types leave the coordinate unset.
						if(wallImage.ShowType == CustomImageType.JuZhong)
						{
							RoomPointDto startPoint = null;
							RoomPointDto endPointTemp = null;
							ShareMethods.GetWallBeginAndEndPoint(w,out startPoint, out endPointTemp);
							RoomDto room = ShareMethods.GetRoomDtoDataByGUID(startPoint.RoomDtoGuid);
							double x = (startPoint.x + endPointTemp.x)/2.0/ShareMethods.exceptNum;
							double y = ShareMethods.returnRoomHeight(room) /2.0f;
							double z = (startPoint.y + endPointTemp.y)/2.0/ShareMethods.exceptNum;
							huc.coordinate  = x + "_" +y +"_"+ z;
						}

						huc.id = wallImage.id;
						huc.gUID = wallImage.gUID;
						huc.ImageGUID = wallImage.ImageGUID;
						huc.WallGUID = wallImage.WallGUID;
						huc.WallMeshName = wallImage.WallMeshName;
						huc.Width = wallImage.Width;
						huc.Height= wallImage.Height;
						huc.ShowType = wallImage.ShowType;
						huc.State = wallImage.State;
						ShareMethods.currentProgramData.HouseUsedCustomImage.Add(huc);
					}
					//默认图集清空
					w.WallCustomImageList.Clear();

				}
			}
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  10");

            // The house is centred before the 3D camera target is computed from PointList with the
            // fixed 2800 argument.
            ShareMethods.Goto3DSetHouseCenterPoint(null);
			cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
            ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject  11");
            // Version 1 builds rooms from RoomDto data and then the 2D points and walls. Every
            // other version renders rooms through AccurateDrawCreateGObj.
            if (ShareMethods.currentProgramData.ProviderVersion == 1) {
				//根据RoomDto信息创建雅典的房间
				DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto ();
                //创建一遍2d的点
				Create2DRoomGObjScript.create2DAllPointAndWall (true);
			} else {
				//根据RoomDto信息创建雅典的房间
				AccurateDrawCreateGObj.current.RenderAllRoom ();
			}
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson floor");
            //设置同一地板的相交点的地板属性相同
            yield return StartCoroutine(SetAll2DFloorTexture());
            //这儿打开facsimileHouseObj 会改变2d的坐标 所以关闭之前创建2d组
            if (facsimileState) {
				ShowHideFacsimileImage("show");
			}
			// isSolution stays true while openings and products are created and is reset to false
			// near the end of this method.
			CHouse3D_DragObject.isSolution = true;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson doorwin");
            // 2D doors, windows and holes are created after the floor textures and facsimile
            // image. A 0.02 s wait follows before grouping.
            Create2DRoomGObjScript.create2DAllDoorWinHole();
            yield return new WaitForSeconds(0.02f);
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson setGroupLevel2D");
            // Grouping is switched off here. It is switched back on near the end only when no
            // entry is waiting in waitingLoadDic.
            setGroupLevel2D (false);

            //第二步：创建pro
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson pro");

            if (ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {

				// Collects each distinct non-empty productID of non-deleted products, so one batch
				// lookup serves all of them.
				List<string> proIDs =new List<string>();
				foreach (var _product in ShareMethods.currentProgramData.RoomProductDtoList) {
					if (_product == null || _product.DeleteStatus == 1) {
						continue;
					}
						
					if(!string.IsNullOrEmpty(_product.productID) && !proIDs.Contains(_product.productID)){
						proIDs.Add (_product.productID);
					}
				}

				DownloadManage.downloadManage.TotalProduct.Clear ();
				// TotalProduct is replaced by the gUIDs of non-deleted products that have a
				// productID and are not limited to 3D.
				List<string> downListGuids = new List<string> ();
				foreach (var _product in ShareMethods.currentProgramData.RoomProductDtoList) {
					if (_product == null || _product.DeleteStatus == 1) {
						continue;
					}
					if (!ShareMethods.shareMethods.isOnlyCreateIn3D(_product.categoryID) && !string.IsNullOrEmpty(_product.productID))
					{
						if(!downListGuids.Contains(_product.productID))
						downListGuids.Add (_product.gUID);
					}
				}
                DownloadManage.downloadManage.TotalProduct = downListGuids;
                
                yield return new WaitForSeconds(0.1f);
                // One call returns the product definitions for all collected ids, after a 0.1 s
                // wait.
                Dictionary<string,Products> proDic = CSencesController.Instance.fnGetProductsByIDs (proIDs);
                 
                foreach (var _product in ShareMethods.currentProgramData.RoomProductDtoList) {
					if (_product == null || _product.DeleteStatus == 1) {
						continue;
					}

					// A wallGUID longer than five characters that contains "Floor" or "Ceil" is
					// cleared to empty.
					if(_product.wallGUID != null && _product.wallGUID.Length > 5){

                            //--证明是2D的boom节点，上传的时候删除

							if (_product.wallGUID.Contains ("Floor") || _product.wallGUID.Contains ("Ceil")) {
								_product.wallGUID = string.Empty;
							}

					}

					Products _product_d3dto = proDic.GetProductDto (_product.productID);

                     
					// Products missing from the lookup get no button image, no loading box and no
					// room assignment.
					if (_product_d3dto == null){
						continue;
					}


					_product.isMiniVersion = _product_d3dto.isMiniVersion;
					DownloadManage.downloadManage.downloadButtonImageUrl(_product_d3dto.ButtonImageUrl,_product_d3dto);

					// Only products not limited to 3D are counted in my2DProductAmount and get a
					// 2D loading box.
					if (!ShareMethods.shareMethods.isOnlyCreateIn3D (_product.categoryID)) {
						ShareMethods.my2DProductAmount++;
						DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D (_product, _product_d3dto,false);
					}

					if (_product.RoomDtoGuid != null &&
						_product.RoomDtoGuid != string.Empty) {
						RoomDto room = ShareMethods.GetRoomDtoDataByGUID (_product.RoomDtoGuid);
						if (room != null) {
							CHouse2D.cHouse2D.SetProductInRoomByGUID (_product.gUID, room.gUID);
						}
					}
					// Waits 0.02 s after each product to spread creation over frames. For example,
					// 50 products add at least one second.
					yield return new WaitForSeconds(0.02f);
				}
				beginLoad = true;

			}else{
				// beginLoad is set true whether or not any products exist.
				beginLoad = true;
			}

            ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;

			ShareMethods.showOrHidden2DRoomPoint (false);

			loadScene = true;

			// 打开的是绘图引擎的  而且没有数据才会 初始化门
			var rooms	= AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms ();
			if (ShareMethods.currentProgramData.ProviderVersion == 2 &&
				ShareMethods.currentProgramData.ProviderType == 2 &&
				rooms.Count == 0) {
				AccurateDrawRoom.current.createEntranceDoor ();
				DrawRoomScript.drawRoomScript.isFirstPreservation = 1;
			}
 
			if(DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys == null ||
				DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count <= 0){
				setGroupLevel2D (true);
			}

			// 修正客户的guid 给的空的情况
			if(playU3DData != null){
				// Each launch value overrides the parsed JSON only when it is non-empty.
				if(!string.IsNullOrEmpty(playU3DData.ClientGUID)){
					ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
				}
				if(!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName)){
					ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
				}
			}

			string solutionGuid = ShareMethods.currentProgramData.gUID;
			// The area lookup uses the gUID as it stands after any ChangeCurDataGUID call above.
			ShareMethods.currentProgramData.houseSolutionArea = CSencesController.Instance.fnGetHouseSolution(solutionGuid);
		}else{
			// By default the new solution gets id 0 and a fresh GUID. An in-memory solution that
			// has a gUID keeps its id and gUID. A non-zero houseLayoutSolutionID in the launch
			// data wins, with that id and a fresh GUID; for example, id 42 gives id 42 and a new
			// GUID even if an old solution existed.
			string _guid = System.Guid.NewGuid().ToString();
			int _id = 0;

			if (ShareMethods.currentProgramData != null  && ShareMethods.currentProgramData.gUID != null) {
				_id = ShareMethods.currentProgramData.id;
				_guid = ShareMethods.currentProgramData.gUID;
			}

			if(playU3DData != null && playU3DData.houseLayoutSolutionID != 0){
				
				_id = playU3DData.houseLayoutSolutionID;
				_guid = System.Guid.NewGuid().ToString();
			}

			// The shared DTO is replaced outright, so anything from the previous solution other
			// than id and gUID is dropped.
			ShareMethods.currentProgramData = new HouseLayoutSolutionDto ();
			ShareMethods.currentProgramData.id = _id;
			ShareMethods.currentProgramData.gUID = _guid;
			ShareMethods.currentProgramData.Scale = 10;
			ShareMethods.currentProgramData.amount = 0;
			ShareMethods.currentProgramData.HouseLayoutSolutionArea = 0;
			ShareMethods.currentProgramData.lightvalue = 0;
			ShareMethods.currentProgramData.houseHeight = 2.8f;
			if (playU3DData != null) {
				// All three provider fields take the launch ProviderVersion. A value of 2 triggers
				// the automatic entrance door below.
				ShareMethods.currentProgramData.ProviderType = playU3DData.ProviderVersion;
				ShareMethods.currentProgramData.basicsProviderType = playU3DData.ProviderVersion;
				ShareMethods.currentProgramData.ProviderVersion = playU3DData.ProviderVersion;
			}
			ShareMethods.currentProgramData.HouseOwnerRequestID = HouseOwnerRequestID;
            ShareMethods.shareMethods.AddLogStrMessage("ReadJson new room end");

			if (ShareMethods.currentProgramData.ProviderType == 2) {
				//自动生成一个门
				AccurateDrawRoom.current.createEntranceDoor ();
			}

			// Waits one frame before applying the launch data and design info.
			yield return 0;
			if (playU3DData != null) {

				if(!string.IsNullOrEmpty(playU3DData.ClientGUID)){
					ShareMethods.currentProgramData.ClientGUID = playU3DData.ClientGUID;
				}
				if(!string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName)){
					ShareMethods.currentProgramData.name = playU3DData.HouseLayoutSolutionName;
				}

				if (!string.IsNullOrEmpty (playU3DData.DesignInfoDataJson)) {
					// Precedence is: a scan JSON URL first; otherwise a default room when
					// mobileSelectDrawType is 0 or more; otherwise desktop devices enter drawing
					// mode.
					DesignHouseLayoutInfoData infoData = JsonMapper.ToObject<DesignHouseLayoutInfoData> (playU3DData.DesignInfoDataJson);

					if (!string.IsNullOrEmpty (infoData.ScanningJsonUrl)) {
						CUserInterface.fnSetLoading("1");
						HouseSolutionArea houseArea  = new HouseSolutionArea();
						houseArea.SolutionGUID = ShareMethods.currentProgramData.gUID;
						if (!string.IsNullOrEmpty(infoData.Location)) {
							//省市区
							string[] location = infoData.Location.Split ('-');
							houseArea.Province = location [0];
							houseArea.City = location.Length <= 1 ? string.Empty : location [1];
							houseArea.County = location.Length <= 2 ? string.Empty : location [2];
							houseArea.CommunityName = infoData.CommunityName;
						}
						ShareMethods.currentProgramData.houseSolutionArea = houseArea;
						ShareMethods.currentProgramData.ScanningJsonUrl = infoData.ScanningJsonUrl;
						ShareMethods.currentProgramData.ScanningID = infoData.ScanningID;
						ShareMethods.currentProgramData.mobileSelectDrawType = infoData.mobileSelectDrawType;
						WWW www = new WWW (infoData.ScanningJsonUrl);
						yield return www;
						if (www.isDone && string.IsNullOrEmpty (www.error)) {
							createHouselayoutSolutionByScanningSolutionJson(www.text);
						} else {
							CSencesController.Instance.fnNewAlertCommonToast3DToIOS(www.error, 0);
							CUserInterface.fnSetLoading("0");
						}
					} else if (infoData.mobileSelectDrawType >= 0) {
						drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)infoData.mobileSelectDrawType);
					} else {
						if (ShareMethods.curDeviceType == MyDeviceType.MacOS ||	ShareMethods.curDeviceType == MyDeviceType.Windows) {
							CUserInterface.userInterface.fnCommonFromIOS ("DrawRoom");
							UIBaseManger.GetWindow<TopOpratePanel> ().DrawSpriteChange ();
						}
					}
				}
			}

			// On phones the loading indicator is turned off at the end of this branch, whichever
			// design path ran.
			if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone) {
				CUserInterface.fnSetLoading("0");
			}
		}
        // The snapshot is a new list holding the same texture items, and a null source list
        // becomes empty.
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures ?? new List<D3ProductScreenshotRelationshipDto>());
        CHouse3D_DragObject.isSolution = false;

		ShareMethods.CheckZuHeBtnShowOrHidden ();

		// Both branches report the final solution gUID and the 2D download count.
		CSencesController.Instance.fnCurrentHouseLayoutGUID (ShareMethods.currentProgramData.gUID);

		CSencesController.Instance.fnreutrnDownLoadNum2D (ShareMethods.my2DProductTheCurrentLoad);
        ShareMethods.shareMethods.AddLogStrMessage("ReadJson end");
        //该删的删 该改的改
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

		setDrawWallHelpMessage ();
	}

	/// <summary>
	/// Replaces only the points, walls and rooms of the current solution with those from the
	/// scanned JSON, parsed with Newtonsoft rather than LitJson. If parsing throws, a toast shows
	/// the message and the solution is left unchanged.
	/// </summary>
	private void createHouselayoutSolutionByScanningSolutionJson(String jsonStr)
	{
        HouseLayoutSolutionDto _dto;
        try
        {
            _dto =   Newtonsoft.Json.JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(jsonStr);
        }catch(Exception e)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据读取失败 : " + e.Message, 0);
            return;
        }
        
		ShareMethods.currentProgramData.PointList =  new List<RoomPointDto>(_dto.PointList);
		ShareMethods.currentProgramData.WallList =  new List<RoomWallDto>(_dto.WallList);
		ShareMethods.currentProgramData.RoomList =  new List<RoomDto>(_dto.RoomList);
		// The id is saved before ChangeCurDataGUID and written back after it, so the solution
		// keeps its id.
		int curId = ShareMethods.currentProgramData.id;
		ChangeCurDataGUID (ShareMethods.currentProgramData,true);
		ShareMethods.currentProgramData.id = curId;
        _dto = null;
		// Builds the rooms, 2D points, walls and openings in the same order the load path uses for
		// version 1.
		DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto ();
		Create2DRoomGObjScript.create2DAllPointAndWall (true);
		Create2DRoomGObjScript.create2DAllDoorWinHole();
		// Desktop devices send a save request built from SaveDataBaseDto. Other devices only turn
		// the loading indicator off.
		if (ShareMethods.curDeviceType == MyDeviceType.MacOS || ShareMethods.curDeviceType == MyDeviceType.Windows) {
			SaveDataBaseDto saveData = new SaveDataBaseDto((int)SaveType.Noraml,1);//1代表保存方案，1代表户型图保存情况
			CSencesController.Instance.fnModifySaveDataBaseTo(saveData.toJsonStr());
		}else{
			CUserInterface.fnSetLoading("0");
		}
	}

	/// <summary>
	/// Hides the object named bilichiBar when it exists, sets the default iOS screen size to 568 by
	/// 320, and gives the 3D camera a light grey background of 234,234,234.
	/// </summary>
	private void setCPortScene()
	{
        GameObject bilichiBar = GameObject.Find("bilichiBar");
		if (bilichiBar != null)
		{
            bilichiBar.SetActive(false);
        }
        ShareMethods.iOSDefScreenWidth = 568;
        ShareMethods.iOSDefScreenHeight = 320;
        GlobalObject.camera3D.GetComponent<Camera>().backgroundColor = new Color32(234,234,234,255);
	}
}
