/*
 * Places wall-mounted products in the 3D scene, and re-seats products edited in 2D onto whatever
 * lies beneath them. RefuleshWallProduct is a coroutine. It clones a model cached in
 * loaderObjectDic and fills its FurnitureInfo3D. It places the clone along its wall with
 * DistanceWallPos, nudges it toward its room and scales it from the size strings. It then waits
 * for textures before mirroring it and turning it to face the wall. setShiPinHeightOrBedding acts
 * only on GUIDs queued in _2DModifyPro: it drops the 3D object by raycast to find a support and
 * rewrites the product's marginFloor, coordinate and scale. Stored positions are scene units
 * multiplied by ShareMethods.exceptNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
	//权值墙摆放的物体
    public IEnumerator RefuleshWallProduct(Products proDto,RoomProductDto _roomProDto)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefuleshWallProduct");

		// Only the first model entry is used, and its URL is read from loaderObjectDic directly,
		// so the model must already be cached under that key.
		string url = proDto.ModelList[0].U3DFileUrl;
		{

			GameObject _3DGObj = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
            ShareMethods.ModificationObjCollider(_3DGObj, proDto.isMiniVersion);

			RoomWallDto _roomWall = null;
			//获取家具信息脚本（GUID&家具属性）
			FurnitureInfo3D _furInfo3D = _3DGObj.GetComponentInChildren<FurnitureInfo3D>();

			// The clone's FurnitureInfo3D is tagged with type 0, the product GUID, sort, the clone
			// itself and the DTO; the model must carry that component somewhere in its children.
			_furInfo3D.myType = 0;
			_furInfo3D.myProGUID = _roomProDto.gUID;
			_furInfo3D.myProSort = proDto.proSort;
			_furInfo3D.furniture = _3DGObj;
			_furInfo3D.dtoParms = proDto;

			Vector3 cVecPos = new Vector3(0, 0, 0); 

			// A wall GUID longer than five characters counts as set. Only then is the wall
			// resolved and a position taken marginLeft along it; otherwise cVecPos stays at the
			// origin.
			if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 5)
			{
				_roomWall = ShareMethods.GetWallDataByGUID(_roomProDto.wallGUID);
				_furInfo3D.parentWall = ShareMethods.GetWallGObj(_roomWall);

				cVecPos = DistanceWallPos(_roomWall, (float)_roomProDto.marginLeft);

			}

			GameObject wallObj = ShareMethods.getWallObjectByGUID(_roomWall.gUID);
			
			RoomDto cMeshARoom = null;
			RoomDto cMeshBRoom = null;
			GameObject wallMeshA = null;
			GameObject wallMeshB = null;

			if (wallObj != null)
			{
				wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_A");
				wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallObj, "WallMesh_B");
				// Direct children named exactly WallMesh_A or WallMesh_B replace the helper's
				// result; if no such child exists, the helper's value is kept.
				for (int i = 0; i < wallObj.transform.childCount; i++)
				{
					if (wallObj.transform.GetChild(i).name == "WallMesh_A")
					{
						wallMeshA = wallObj.transform.GetChild(i).gameObject;
						break;
					}
				}
				for (int i = 0; i < wallObj.transform.childCount; i++)
				{
					if (wallObj.transform.GetChild(i).name == "WallMesh_B")
					{
						wallMeshB = wallObj.transform.GetChild(i).gameObject;
						break;
					}
				}
				// The room each wall face belongs to decides below which side of the wall the
				// product sits on.
				cMeshARoom = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshA); //wallMeshA为顶部墙面（靠近门口的墙面）
				cMeshBRoom = ShareMethods.GetWallMeshInRoom(_roomWall, wallMeshB); ;//该morsh为尾部墙面（靠近门口的顶部墙面）
			}

			_3DGObj.name = _roomProDto.gUID + "_3D";
			// Height is marginFloor divided by exceptNum. The clone has no parent yet, so this
			// local position is also its world position.
			_3DGObj.transform.localPosition = new Vector3(cVecPos.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, cVecPos.z);
            RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(_roomProDto.RoomDtoGuid);

            // The winding order of the room's points tells which local direction points into the
            // room.
            bool isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(_roomWall, cRoomDto));
			// 通过墙线的方向，朝内向外移动 0.5格
			if (cMeshARoom != null && cMeshARoom.gUID == _roomProDto.RoomDtoGuid && wallMeshA != null)
			{
				// If face A belongs to this product's room, a clockwise room moves it 0.05 forward
				// and any other room 0.05 back; for face B the directions swap. Translate works in
				// the clone's own local axes.
				if (isclockwise) _3DGObj.transform.Translate(Vector3.forward * 0.05f);
				else _3DGObj.transform.Translate(Vector3.back * 0.05f);
			}
			else
			{
				if (isclockwise) _3DGObj.transform.Translate(Vector3.back * 0.05f);
				else _3DGObj.transform.Translate(Vector3.forward * 0.05f);
			}
			// Setting parent this way keeps the world position just computed.
			_3DGObj.transform.parent = GlobalObject.furniturePanel.transform;

			// 在墙角 与 踢脚线产品  缩放值要重新 计算
			string[] originalSize = _roomProDto.originalSize.Split('_');
			string[] realSize = _roomProDto.realSize.Split('_');

			float scaleX = (float.Parse(realSize[0]) / float.Parse(originalSize[0]));
			float scaleY = 1;
			// An original third part of exactly "0" leaves Y at 1 rather than dividing by zero.
			if (originalSize[2] != "0")
			{
				scaleY = (float.Parse(realSize[2]) / float.Parse(originalSize[2]));
			}
			float scaleZ = (float.Parse(realSize[1]) / float.Parse(originalSize[1]));

			// Products on a wall that is not a "_3DFloor" GUID, and category 7333, are scaled at
			// the root. All others scale only their first child and keep the root scale.
			if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
				_3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
			else if(_roomProDto.categoryID == 7333)
				_3DGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
			else _3DGObj.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);

			//对位置 角度赋值 
			Set3DGObjPointAndRotation(proDto, _roomProDto, _3DGObj, true);

			// Mini-version textures are applied at once. Otherwise the coroutine waits for
			// DownLoadTexture to finish, so mirroring and the final rotation come only after the
			// download.
			if(proDto.isMiniVersion)
            {
				CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_3DGObj, proDto);
            }
            else
            {
                yield return StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_3DGObj, proDto));
            }

			//产品镜像 no263 
			ChangeProduct.Instance.FurnitureMirrorImage(_roomProDto.FlipStatus, _3DGObj, true, false);

			// 设置其面向方向值角度  
			if (cMeshARoom != null && cMeshARoom.gUID == _roomProDto.RoomDtoGuid && wallMeshA != null)
			{
				// This rotation replaces any earlier one. On face A the product takes the negated
				// wall angle; on face B it is turned a further 180, so a 30-degree wall gives -30
				// or -210.
				_3DGObj.transform.localEulerAngles = new Vector3(0, -ShareMethods.GetWallAngle(null, _roomWall.gUID), 0);
			}
			else
				_3DGObj.transform.localEulerAngles = new Vector3(0, -(ShareMethods.GetWallAngle(null, _roomWall.gUID) + 180), 0);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefuleshWallProduct end");

	}
	
	/// <summary>
	/// Returns the point distanceL along the wall from its begin point. MoveTowards stops at the
	/// end point if distanceL is longer than the wall. Plan y maps to scene z, both divided by
	/// exceptNum; for example, begin (0,0), end (300,0) and distanceL 100 give x = 100 / exceptNum.
	/// </summary>
	public Vector3 DistanceWallPos(RoomWallDto cWall, float distanceL)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DistanceWallPos");
		RoomPointDto beginP = null;
		RoomPointDto endP = null;
		//通过墙的GUID获取墙的两个点的坐标
		ShareMethods.GetWallBeginAndEndPoint(cWall, out beginP, out endP);

		Vector2 p1 = new Vector2((float)beginP.x, (float)beginP.y);
		Vector2 p2 = new Vector2((float)endP.x, (float)endP.y);
		float moveAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p1, p2);
		
		Vector2 p3 = Vector2.MoveTowards(p1, p2, distanceL); //计算位置
		float endPonseX = p3.x;
		float endPonseY = p3.y;
		// 生成物体 位置
		Vector3 endPos = new Vector3(endPonseX / ShareMethods.exceptNum, 0, endPonseY / ShareMethods.exceptNum);

		return endPos;
	}

    #region 更改产品的位置

    /// <summary>
    /// 厨盆上放产品，移动墙上产品
    /// </summary>
    /// <param name="proDto"></param>
    /// <param name="cProductGUID"></param>
    public void setShiPinHeightOrBedding(Products proDto, string cProductGUID)
	{
		ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding begin proDto = " + proDto.ID + "  cProductGUID = " + cProductGUID);
		//修改厨电调整到墙上
		RoomProductDto _roomProDto = ShareMethods.GetProductDataByGUID(cProductGUID);
		// Missing or deleted products (DeleteStatus 1) are skipped, as are grouped products (next
		// check) and GUIDs not queued in _2DModifyPro.
		if (_roomProDto == null || _roomProDto.DeleteStatus == 1)
		{
			return;
		}
		HouseGroupProduct _roomProductGroup = null;
		HouseGroupProduct levelGroup = null;
		if (_roomProDto != null)
		{
			ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(_roomProDto.gUID, out _roomProductGroup, out levelGroup);
		}
		if (_roomProductGroup != null || levelGroup != null) return;

		if (ShareMethods.shareMethods._2DModifyPro == null || ShareMethods.shareMethods._2DModifyPro.Count <= 0 || !ShareMethods.shareMethods._2DModifyPro.Contains(cProductGUID))
		{
			return;
		}
		// The queued GUID is removed before any work, so each queued change is applied once.
		ShareMethods.shareMethods._2DModifyPro.Remove(cProductGUID);
		// 调整产品到墙上

		string[] offset = _roomProDto.coordinate.Split('_');
		string[] realSize = _roomProDto.realSize.Split('_');
		string[] originalSize = _roomProDto.originalSize.Split('_');
		// Width and depth default to the product's own realSize but are replaced by the bed's size
		// when bedding lands on a bed.
		float originalScaleX = float.Parse(realSize[0]);
		float originalScaleY = float.Parse(realSize[1]);

		GameObject cObject = ShareMethods.GetProduct3DGObj(cProductGUID);
		GameObject cProductObj = ShareMethods.GetProductGObj(cProductGUID);
		Vector3 bedPointPosition = new Vector3(0, 0, 0);
		bool isBeddingInBed = false;
		// Plan coordinate X_Y becomes scene x,z at a start height of 2.7; the 3D object is moved
		// there and the ray is cast straight down from it.
		Vector3 tOXAndFloorPos = new Vector3(float.Parse(offset[0]) / ShareMethods.exceptNum, 2.7f, float.Parse(offset[1]) / ShareMethods.exceptNum);
		if (cObject != null && cProductObj != null)
		{
			cObject.transform.localPosition = tOXAndFloorPos;
			Ray cRay = new Ray(tOXAndFloorPos, Vector3.down);

			RaycastHit hit;

			// For category 3175 every hit within 10000 is examined. RaycastAll returns hits in no
			// guaranteed order, so the first qualifying hit in the array wins.
			if (proDto.CategoryID == 3175)
			{
				ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding proDto.categoryID==3175");
				RaycastHit[] hits = Physics.RaycastAll(tOXAndFloorPos, Vector3.down, 10000f);
				if (hits.Length > 0)
				{
					for (int tI = 0; tI < hits.Length; tI++)
					{
						if (hits[tI].transform.CompareTag("Furniture"))
						{

							// The product GUID is the grandparent's name before its first
							// underscore, matching the "<guid>_3D" naming set in
							// RefuleshWallProduct.
							string tStrGUID = hits[tI].transform.parent.parent.name.Split('_')[0];
							RoomProductDto cHitProduct = ShareMethods.GetProductDataByGUID(tStrGUID);
							if (cHitProduct != null)
							{
								if (cHitProduct.categoryID == 1010 || cHitProduct.categoryID == 22400)
								{
									// Category 1010 or 22400 products already paired with this
									// bedding are passed over.
									if (cHitProduct.BeddingGUID != _roomProDto.gUID)
									{
										ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding cHitProduct.categoryID == 1010");
										GameObject bingC = hits[tI].transform.parent.gameObject;
										for (int i = 0; i < bingC.transform.childCount; i++)
										{
											// A child whose name contains "bed_point" in any
											// letter case supplies the world position for the
											// bedding.
											if (bingC.transform.GetChild(i).name.ToLower().Contains("bed_point"))
											{
												bedPointPosition = bingC.transform.GetChild(i).position;
												isBeddingInBed = true;
												bool hasBed = false;
												// Older bedding on this bed (GUID longer than five
												// characters) has its 3D and 2D objects destroyed
												// and its DTO marked deleted. The bed and the new
												// bedding then reference each other through
												// BeddingGUID.
												if (cHitProduct.BeddingGUID != null && cHitProduct.BeddingGUID.Length > 5)
												{
													hasBed = true;
													GameObject cBeddingObj = ShareMethods.GetProduct3DGObj(cHitProduct.BeddingGUID);
													if (cBeddingObj != null)
													{
														Destroy(cBeddingObj);
													}
													GameObject cBeddingPObj = ShareMethods.GetProductGObj(cHitProduct.BeddingGUID);
													if (cBeddingPObj != null)
													{
														Destroy(cBeddingPObj);
													}
													RoomProductDto tDtoBP = ShareMethods.GetProductDataByGUID(cHitProduct.BeddingGUID);
													if (tDtoBP != null)
													{
														tDtoBP.DeleteStatus = 1;
													}
												}
												cHitProduct.BeddingGUID = _roomProDto.gUID;
												_roomProDto.BeddingGUID = cHitProduct.gUID;
												_roomProDto.marginFloor = cObject.transform.localPosition.y * ShareMethods.exceptNum;
												string[] sizeA = cHitProduct.realSize.Split('_');
												originalScaleX = float.Parse(sizeA[0]);

												originalScaleY = float.Parse(sizeA[1]);
												// The bedding takes the bed's width and depth and
												// keeps its own third part: bed "180_200_45" and
												// bedding "150_200_30" give "180_200_30". The 2D
												// widget and its collider are resized to those sizes
												// divided by furnitureScale and truncated to int.
												_roomProDto.realSize = sizeA[0] + "_" + sizeA[1] + "_" + realSize[2];
												int targetWidth = (int)(float.Parse(sizeA[0]) / ShareMethods.furnitureScale);
												int targetHeight = (int)(float.Parse(sizeA[1]) / ShareMethods.furnitureScale);

												cProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = targetWidth;
												cProductObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = targetHeight;

												cProductObj.GetComponent<BoxCollider>().size = new Vector3(
													targetWidth, targetHeight, 1);
												break;
											}
										}
										// Scanning stops at the first unpaired bed hit, even if
										// that bed had no bed_point child.
										break;
									}
								}
							}
						}


					}
				}
			}
			else
			{
				ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding proDto.categoryID!=3175");
				// Other categories use the nearest hit only. A Furniture hit whose GUID is not yet
				// in a non-null OnProductsGUID sets marginFloor from the hit height. It also
				// records the support as UpProductGUID and registers this product in the support's
				// OnProductsGUID.
				if (Physics.Raycast(cRay, out hit))
				{
					if (hit.transform.CompareTag("Furniture"))
					{
						ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding hit.transform tag Furniture");
						if (hit.transform.parent != null && hit.transform.parent.parent != null)
						{
							if (_roomProDto.OnProductsGUID != null && !_roomProDto.OnProductsGUID.Contains(hit.transform.parent.parent.name.Split('_')[0]))
							{
								_roomProDto.marginFloor = hit.point.y * ShareMethods.exceptNum;
								_roomProDto.UpProductGUID = hit.transform.parent.parent.name.Split('_')[0];
								ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding getOnProductsGUIDStr");
								RoomProductDto cUpProduct = ShareMethods.GetProductDataByGUID(_roomProDto.UpProductGUID);
								if (cUpProduct != null)
								{
									cUpProduct.OnProductsGUID = CHouse2D.cHouse2D.getOnProductsGUIDStr(cUpProduct.OnProductsGUID, _roomProDto.gUID, true);
								}
								ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding getOnProductsGUIDStr end");
							}
						}
					}
				}
				else
				{
					// No hit at all puts the product on the floor. A hit on something that is not
					// Furniture leaves marginFloor unchanged.
					_roomProDto.marginFloor = 0;
				}
			}
			if (isBeddingInBed) //放在床上设置
			{
				ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding isBeddingInBed");
				cObject.transform.position = bedPointPosition;
				// The 2D object takes the scene x and z multiplied by exceptNum as its x and y,
				// keeping its own z. The stored coordinate is rebuilt from those values.
				cProductObj.transform.localPosition = new Vector3(cObject.transform.localPosition.x * ShareMethods.exceptNum, cObject.transform.localPosition.z * ShareMethods.exceptNum, cProductObj.transform.localPosition.z);
				_roomProDto.marginFloor = ShareMethods.exceptNum * cObject.transform.localPosition.y;
				_roomProDto.coordinate = cProductObj.transform.localPosition.x + "_" + cProductObj.transform.localPosition.y;
			}
			else //没有放在床上
			{

				ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding !isBeddingInBed");
				// Products of the default carpet sort sit at a fixed 0.003; all others use
				// marginFloor.
				if (proDto.proSort == ProduceSortList.defaultDiTanID) //地毯高度调整
				{
					cObject.transform.localPosition = new Vector3(cObject.transform.localPosition.x, 0.003f, cObject.transform.localPosition.z);
				}
				else
				{
					cObject.transform.localPosition = new Vector3(cObject.transform.localPosition.x, (float)_roomProDto.marginFloor / ShareMethods.exceptNum, cObject.transform.localPosition.z);
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding set scale");
			float scaleX = (originalScaleX / float.Parse(originalSize[0]));
			float scaleY = 1;
			// Y is scaled only when both size strings have three parts and the original third part
			// is not "0". The root-or-first-child rule matches RefuleshWallProduct.
			if (realSize.Length == 3 && originalSize.Length == 3 && originalSize[2] != "0")
			{
				scaleY = (float.Parse(realSize[2]) / float.Parse(originalSize[2]));
			}
			float scaleZ = (originalScaleY / float.Parse(originalSize[1]));

			if (_roomProDto.wallGUID != null && _roomProDto.wallGUID.Length > 0 && !_roomProDto.wallGUID.Contains("_3DFloor"))
				cObject.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
			else if(_roomProDto.categoryID == 7333)
				cObject.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
			else cObject.transform.GetChild(0).localScale = new Vector3(scaleX, scaleY, scaleZ);
		}
		ShareMethods.shareMethods.AddLogStrMessage("setShiPinHeightOrBedding end");
	}
	#endregion
}
