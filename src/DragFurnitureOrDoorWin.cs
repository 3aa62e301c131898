/*
 * Moves an object on the 2D plan under the pointer through three calls that must come in order:
 * OnBeingDrag picks the object and BeingDragFurniture records the offset between the ray hit and
 * the object, OnUpDateDrag repositions it from each new hit minus that offset, and OnEndDrag
 * writes the final position back into the data records, the matching 3D object and the undo
 * history. Fields carry the state between these calls: currentObj, oldVs, addUndoAndRedo, the
 * picked level-1 group and any bedding linked to the dragged product. When the product belongs to
 * a level-1 group, the group's 2D node is moved instead of the product. Types 1 to 3 are treated
 * as wall openings and type 0 as a free product.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DragFurnitureOrDoorWin : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake so other code can reach the instance; a later Awake on another instance
	/// overwrites it.
	/// </summary>
	public static DragFurnitureOrDoorWin current=null;
	/// <summary>
	/// Offset from the object's local position to the press point, in house-anchor local space,
	/// subtracted from every new hit so the object keeps the same grip point. Example: a press at
	/// (120,80) on an object at (100,50) stores (20,30); a later hit at (150,90) places the object
	/// at (130,60).
	/// </summary>
	Vector3 oldVs = new Vector3();
	/// <summary>
	/// Set by the first update call, so a press and release with no movement records no undo entry;
	/// cleared at the end of the drag.
	/// </summary>
	private bool addUndoAndRedo=false;
	/// <summary>
	/// Wall currently tinted green during the drag; it is restored to the facsimile or default wall
	/// colour when another wall is hit and again at the end.
	/// </summary>
	private GameObject gaWallTemp=null;
	public int myType=0;//物体类型 0普通产品1门2窗3孔洞4线条
	public string myProGUID=null;
	/// <summary>
	/// Bedding linked to the dragged product through its BeddingGUID: its 2D object follows the
	/// product during the drag, and its data and 3D object are updated at the end.
	/// </summary>
	bool isBeddingInBed=false;
	RoomProductDto cBeddingInBedDto=null;
	GameObject cBeddingInBedObj3D=null;
	GameObject cBeddingInBedObj2D=null;
	/// <summary>
	/// Filled at press time; when the level-1 group is found, groupParentNode replaces currentObj
	/// as the object that moves.
	/// </summary>
	HouseGroupProduct currentClickGroup=null;
	HouseGroupProduct currentClickHouseLeve1Group=null;
	GameObject groupParentNode=null;
	bool isOnRoom=false;
	CHouse2D cHouse2D;
	/// <summary>
	/// currentObj is what actually moves and may be a group node; currentsingleObj stays the picked
	/// product and is passed to fnSetCurrenXNT on every update.
	/// </summary>
	GameObject currentObj = null;
	GameObject currentsingleObj = null;
	RoomDto cSetLightRoom=null;
	void Awake() 
	{
		DragFurnitureOrDoorWin.current=this;
	}
	void Start () 
	{
		cHouse2D=GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
	}
	
	public void OnBeingDrag(GameObject _currentObj)
	{
		// Objects without FurnitureInfo3D are ignored, leaving currentObj unchanged, so the update
		// and end calls do nothing if it was null.
		if(_currentObj==null||_currentObj.GetComponent<FurnitureInfo3D>()==null)
		{
			return;
		}
		FurnitureInfo3D cFurnitureInfo3D=_currentObj.GetComponent<FurnitureInfo3D>();
		// In fast-load mode only type 0 products in the clicked room can be dragged; the room test
		// accepts either GUID string containing the other.
		if(FastLoadShowRoom.current.isFastLoad)
		{
			if(cFurnitureInfo3D.myType!=0)
			{
				return;
			}
			RoomProductDto cRoomProductDto=cFurnitureInfo3D.GetMyProductDto();
			if(!ShareMethods.currentClickRoomGUID.Contains(cRoomProductDto.RoomDtoGuid)&&!cRoomProductDto.RoomDtoGuid.Contains(ShareMethods.currentClickRoomGUID))
			{
				return;
			}
		}
		currentObj = _currentObj;
		currentsingleObj = _currentObj;
		myProGUID =cFurnitureInfo3D.myProGUID;
		myType = cFurnitureInfo3D.myType;
		BeingDragFurniture();
		
	}

	
	public void OnUpDateDrag()
	{

		if (currentObj == null) {
						return;
				}
		UpDateDragFurniture();
	}

	public void OnEndDrag()
	{
		
		if (currentObj == null) {
						return;
				}
		EndDragFurniture();
		
	}


	
	// 开始拖动  拖动家具
	private void BeingDragFurniture()
	{
		if (CHouse3D.cHouse3D.isSetCloudLight) {
		} else {
			if(!FastLoadShowRoom.current.isFastLoad)
			{
				CSencesController.Instance.fnTwoClickCloseIOSUI("2");
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing begin");
		if (currentObj == null) {
						return;
				}
		
		// Doors, windows and holes are reparented to the house anchor so their local position lies
		// in the same space as the hit points used for oldVs.
		if(myType == 1 ||myType == 2 ||myType == 3)
		{
			currentObj.transform.parent=GlobalObject.houseAnchor.transform;
		}
		
		currentClickGroup=null;
		currentClickHouseLeve1Group=null;
		// Both outputs are reset first so a product outside any group leaves them null and the
		// single-product path is taken at the end.
		ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(currentObj.name,out currentClickGroup,out currentClickHouseLeve1Group);
		if(currentClickHouseLeve1Group!=null)
		{
			groupParentNode=ShareMethods.shareMethods.getGroupNodeObjIn2D(currentClickHouseLeve1Group.GUID);
			currentObj=groupParentNode;
		}
		ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing begin 111");
		RaycastHit hit;
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		// If the ray hits nothing, oldVs keeps its previous value.
		if (Physics.Raycast(ray, out hit))
			oldVs=GlobalObject.houseAnchor.transform.InverseTransformPoint(hit.point);
		// In cloud-light mode the object's position is not subtracted, so oldVs holds the raw hit
		// point.
		if(CHouse3D.cHouse3D.isSetCloudLight)
		{
			
		}
		else
		{
			if(currentObj!=null)
			{
				oldVs=oldVs-currentObj.transform.localPosition;
			}
		}
		ShareMethods.isMoveProduct = true;
		ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing begin 222");
		// Bedding state is cleared on every press so a link from an earlier drag cannot carry
		// over.
		isBeddingInBed=false;
		cBeddingInBedDto=null;
		cBeddingInBedObj3D=null;
		cBeddingInBedObj2D=null;
		RoomProductDto cRoomProductDto=ShareMethods.GetProductDataByGUID(myProGUID);
		if(cRoomProductDto!=null)
		{
			if(!string.IsNullOrEmpty(cRoomProductDto.BeddingGUID))
			{
				isBeddingInBed=true;
				cBeddingInBedDto=ShareMethods.GetProductDataByGUID(cRoomProductDto.BeddingGUID);
				cBeddingInBedObj3D=ShareMethods.GetProduct3DGObj(cRoomProductDto.BeddingGUID);
				cBeddingInBedObj2D=ShareMethods.GetProductGObj(cRoomProductDto.BeddingGUID);
			}
		}
		// Relative positions of powered products are recorded here with true as the second
		// argument, and recorded again with false after the move in EndDragFurniture.
		if(myType == 0 && currentObj != null)
		{
			GameObject product3D=ShareMethods.GetProduct3DGObj(currentObj.name);
			//记录通电物品各自的相对距离
			CHouse2D_API.RecordOnProductsRelativePos(product3D, true, false);
			CHouse2D_API.recordOnProductsRelativePosInDrag2D(ShareMethods.GetProductDataByGUID(myProGUID), true, false);
		}
		DrawLineTo2D.current.isGroupAndShowDeleteBtn=true;
		ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing begin begin");
	}
	void EndDragFurniture()
	{
		// Returning here leaves currentObj, addUndoAndRedo and isMoveProduct unchanged.
		if(FingerGestures.Touches.Count >1)
		{
			//在双手拿起手机放大缩小，会导致恢复到默认家具颜色，为避免此状况，故有此逻辑判断
			return;
		}
		
		if(currentClickHouseLeve1Group!=null&&groupParentNode!=null)
		{
			ShareMethods.shareMethods.AddLogStrMessage ("drag2d productGroup fnPressDoing end");
			// The group move is pushed to undo before its coordinate is overwritten below.
			if(addUndoAndRedo)
			{
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,null,null,null,currentClickHouseLeve1Group);
			}
			addUndoAndRedo=false;
			// Stored as an "x_y" string; it is split on '_' below and each part divided by
			// exceptNum to place the 3D node, with the 2D y becoming the 3D z.
			currentClickHouseLeve1Group.coordinate=groupParentNode.transform.localPosition.x+"_"+groupParentNode.transform.localPosition.y;
			Vector2 vs=new Vector2(groupParentNode.transform.localPosition.x,groupParentNode.transform.localPosition.y);
			if(!FastLoadShowRoom.current.isFastLoad)
			{
				// The group takes the first non-deleted room for which TriangleInPolygonOuter
				// returns false at the group point; if none matches, RoomDtoGUID keeps its old
				// value, and every sub-product is then given that room.
				foreach(RoomDto cRoomData in ShareMethods.currentProgramData.RoomList)
				{
					if(cRoomData.DeleteStatus==1)continue;
					if(!ShareMethods.TriangleInPolygonOuter(cRoomData.WallGUIDList,vs))
					{
						currentClickHouseLeve1Group.RoomDtoGUID=cRoomData.gUID;
						break;
					}
				};
				List<string> groupProGuidList=ShareMethods.shareMethods.GetGroupAllSubProduct(currentClickHouseLeve1Group);
				if(groupProGuidList!=null&&groupProGuidList.Count>0)
				{
					for(int i=0;i<groupProGuidList.Count;i++)
					{
						if(ShareMethods.GetProductDataByGUID(groupProGuidList[i])!=null)
						{
							RoomProductDto ct=ShareMethods.GetProductDataByGUID(groupProGuidList[i]);
							ct.RoomDtoGuid=currentClickHouseLeve1Group.RoomDtoGUID;
							CHouse2D.cHouse2D.SetProductInRoomByGUID(ct.gUID,ct.RoomDtoGuid);
						}
					}
				}
			}
			if(ShareMethods.shareMethods.getGroupNodeObjIn3D(currentClickHouseLeve1Group.GUID)!=null)
			{
				string[] coordinateStr=currentClickHouseLeve1Group.coordinate.Split(new Char[] { '_' });
				GameObject groupNode3D=ShareMethods.shareMethods.getGroupNodeObjIn3D(currentClickHouseLeve1Group.GUID);
				if(coordinateStr.Length>1)
				{
					groupNode3D.transform.localPosition=new Vector3(float.Parse(coordinateStr[0])/ShareMethods.exceptNum,0f,float.Parse(coordinateStr[1])/ShareMethods.exceptNum);
				}
			}
			ShareMethods.shareMethods.setHouseAroundMainPro(currentClickHouseLeve1Group);
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing end");
			// Restores the last highlighted wall to the colour it would have outside a drag.
			if(gaWallTemp!=null)
			{
				if(DrawRoomScript.drawRoomScript.facsimileState)
				{
					ShareMethods.Change2DWallGObjColor(gaWallTemp,DrawRoomScript.drawRoomScript.facsimileWallColor);
				}
				else
				{
					ShareMethods.Change2DWallGObjColor(gaWallTemp,DrawRoomScript.drawRoomScript.defaultWallColor);
				}
			}
			RoomProductDto cDragDtoData=null;
			if(addUndoAndRedo)
			{
				// For a product, the undo entry also carries every product stacked on it,
				// collected recursively into onCurrentProducts, plus any linked bedding.
				if(myType == 0)
				{
					cDragDtoData=ShareMethods.GetProductDataByGUID(myProGUID);
					onCurrentProducts=new List<RoomProductDto>();
					getOnCurrentProducts(cDragDtoData);
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveFurniture, null, null, null, cDragDtoData, null, null, null, null, null, null, null, null, null, null, onCurrentProducts, null,null,null,cBeddingInBedDto);
					
				}
				else
				{
					// The first of door, window or hole found for the GUID decides which wall is
					// passed to CreateDoorWinEndChangeGuiZaoNi.
					RoomWallDoorDto doorData =ShareMethods.searchDoorFromData(myProGUID);
					RoomWallWindowDto winData =ShareMethods.searchWindowFromData(myProGUID);
					RoomWallHoleDto holeData =ShareMethods.searchHoleFromData(myProGUID);
					RoomWallDto wallData=null;
					if(doorData!=null)
					{
						wallData=ShareMethods.GetWallDataByGUID(doorData.wallGUID);
					}
					else if(winData!=null)
					{
						wallData=ShareMethods.GetWallDataByGUID(winData.wallGUID);
					}
					else if(holeData!=null)
					{
						wallData=ShareMethods.GetWallDataByGUID(holeData.wallGUID);
					}
					if(wallData!=null)
					{
						ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(wallData);
					}

					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveDoorOrWin, null, null, null, null, doorData, winData, holeData,null, null, null, null, null, null, null, null, null,null,null,null,null);

				}
			}
			addUndoAndRedo=false;//不设定flase state中的目标被销毁，不能重用
			FurnitureInfo3D cFurnitureInfo3D=currentObj.GetComponent<FurnitureInfo3D>();
			RoomProductDto cRoomProductDto=ShareMethods.GetProductDataByGUID(cFurnitureInfo3D.myProGUID);
			// Products passing CheckRoomProductIsPinHua skip the switch below: their coordinate,
			// 3D position and room are written directly here.
			if(ShareMethods.shareMethods.CheckRoomProductIsPinHua(cRoomProductDto))
			{
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing is Pinhua begin");
				cRoomProductDto.coordinate=currentObj.transform.localPosition.x+"_"+currentObj.transform.localPosition.y;
				GameObject obj3d=ShareMethods.GetProduct3DGObj(cFurnitureInfo3D.myProGUID);
				if(obj3d!=null)
				{
					float width=float.Parse(cRoomProductDto.realSize.Split(new Char[] { '_' })[0]);
					float height=float.Parse(cRoomProductDto.realSize.Split(new Char[] { '_' })[1]);
					obj3d.transform.localPosition=new Vector3(currentObj.transform.localPosition.x/ShareMethods.exceptNum,0,currentObj.transform.localPosition.y/ShareMethods.exceptNum);

				}
				// The room changes only when GetLoactionInRoomInside returns a GUID; null keeps
				// the previous room.
				string newroomoption=ShareMethods.GetLoactionInRoomInside(new Vector2(currentObj.transform.localPosition.x,currentObj.transform.localPosition.y));
				if(newroomoption!=null)
				{
					cRoomProductDto.RoomDtoGuid= newroomoption;
				}
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing is Pinhua end");
			}
			else
			{
				//如果该家具拖动到了墙
				switch(myType)
				{
				case 0:
					ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing MoveProductEnd");
					cHouse2D.MoveProductEnd(currentObj,false);
					break;
				case 1:
					ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 00");
					cHouse2D.CheckDoorOrWinAdsorptionWall(currentObj,0);
					break;
				case 2:
					ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 11");
					cHouse2D.CheckDoorOrWinAdsorptionWall(currentObj,1);
					break;
				case 3:
					ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing CheckDoorOrWinAdsorptionWall 22");
					cHouse2D.CheckDoorOrWinAdsorptionWall(currentObj,2);
					break;
				}
			}
			#region 物品重置尺寸
			
			if(myType == 0)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing myType==0");
				cDragDtoData=ShareMethods.GetProductDataByGUID(myProGUID);
				if(cDragDtoData!=null)
				{
					CHouse2D_API.recordOnProductsRelativePosInDrag2D(cDragDtoData, false, false);
					if(ShareMethods.shareMethods.isMeasuringDistance)
					{
						GameObject gamoveobj=ShareMethods.GetProductGObj(myProGUID);
						DrawLineTo2D.current.refreshMoveObjBiaoChi(gamoveobj);
					}
					GameObject obj=ShareMethods.GetProduct3DGObj(myProGUID);
					if(obj!=null)
					{
						CHouse2D_API.RecordOnProductsRelativePos(obj, false, false);
					}
					// For the defaultShiPinID sort, realSize "w_h" gives the footprint used in the
					// overlap test; a value without '_' leaves both at 0.
					if(currentObj.GetComponent<FurnitureInfo3D>()!=null&&currentObj.GetComponent<FurnitureInfo3D>().myProSort==ProduceSortList.defaultShiPinID)
					{
						
						string[] realSizeStr=cDragDtoData.realSize.Split(new Char[] { '_' });
						float width,height;
						width=0;height=0;
						if(realSizeStr.Length>1)
						{
							width=float.Parse(realSizeStr[0]);
							height=float.Parse(realSizeStr[1]);
						}
						RoomProductDto everOverlapProduct=null;
						List<RoomProductDto> overLapList = new List<RoomProductDto>();
						bool overlapProduct=CHouse2D.cHouse2D.isOverLapProduct(currentObj,width,height,out everOverlapProduct, out overLapList);
						// An item with an UpProductGUID longer than five characters that now
						// overlaps nothing is detached from that product, unless the overlap list
						// contains it: it is removed from the product's OnProductsGUID and its own
						// UpProductGUID is cleared.
						if(cDragDtoData.UpProductGUID!=null&&cDragDtoData.UpProductGUID!=string.Empty&&cDragDtoData.UpProductGUID.Length>5&&overlapProduct==false)
						{
							RoomProductDto workDesk = ShareMethods.GetProductDataByGUID(cDragDtoData.UpProductGUID);
							if(workDesk != null && !overLapList.Contains(workDesk))
							{
								string newOnGuidStr=CHouse2D.cHouse2D.getOnProductsGUIDStr(workDesk.OnProductsGUID, cDragDtoData.gUID,false);
								workDesk.OnProductsGUID=newOnGuidStr;
								cDragDtoData.UpProductGUID=null;
							}
							
						}
					}
				}
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing myType==0 end");
			}
			#endregion
			// The bedding is settled like a product, then its coordinate, 3D position (keeping its
			// own height) and room follow its 2D object, and the link fields are cleared.
			if(isBeddingInBed&&cBeddingInBedObj2D!=null)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing isBeddingInBed&&cBeddingInBedObj2D!=null");
				cHouse2D.MoveProductEnd(cBeddingInBedObj2D,false);
				cBeddingInBedDto.coordinate=cBeddingInBedObj2D.transform.localPosition.x+"_"+cBeddingInBedObj2D.transform.localPosition.y;
				if(cBeddingInBedObj3D!=null)
				{
					cBeddingInBedObj3D.transform.localPosition=new Vector3(cBeddingInBedObj2D.transform.localPosition.x/ShareMethods.exceptNum,cBeddingInBedObj3D.transform.localPosition.y,cBeddingInBedObj2D.transform.localPosition.y/ShareMethods.exceptNum);
				}
				string newroomoption=ShareMethods.GetLoactionInRoomInside(new Vector2(cBeddingInBedObj2D.transform.localPosition.x,cBeddingInBedObj2D.transform.localPosition.y));
				if(newroomoption!=null)
				{
					cBeddingInBedDto.RoomDtoGuid= newroomoption;
				}
				
				isBeddingInBed=false;
				cBeddingInBedObj2D=null;
				cBeddingInBedDto=null;
				cBeddingInBedObj3D=null;
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing isBeddingInBed&&cBeddingInBedObj2D!=null end");
			}
			else if(currentObj.GetComponent<FurnitureInfo3D>().myProSort==ProduceSortList.defaultShiPinID)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing shipin add _2DModifyPro");
				ShareMethods.shareMethods._2DModifyPro.Add(myProGUID);
			}
		}
		
		// Reached by both branches; clearing currentObj makes further update and end calls return
		// early until the next press.
		ShareMethods.isMoveProduct = false;
		ShareMethods.shareMethods.AddLogStrMessage ("drag2d product fnPressDoing end end");
		DrawLineTo2D.current.isGroupAndShowDeleteBtn=true;
		currentObj=null;
	}
	void UpDateDragFurniture()
	{
		// Any movement marks the drag as changed so EndDragFurniture records undo.
		addUndoAndRedo=true;
		DrawLineTo2D.current.isGroupAndShowDeleteBtn=false;
		Vector3 vs=new Vector3();
		RaycastHit[] hits;
		Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit= new RaycastHit();
		//移动时碰到墙壁变换颜色
		hits=Physics.RaycastAll(ray,10f);
		for (int i = 0; i < hits.Length; i++)	
		{
			if(hits[i].collider.CompareTag("Wall"))
			{
				if(hits[i].collider.name.Contains("BOX")||hits[i].collider.name.Contains("Sprite_A")||hits[i].collider.name.Contains("Sprite_B"))
				{
					if(gaWallTemp!=null)
					{
						if(DrawRoomScript.drawRoomScript.facsimileState)
						{
							ShareMethods.Change2DWallGObjColor(gaWallTemp,DrawRoomScript.drawRoomScript.facsimileWallColor);
						}
						else
						{
							ShareMethods.Change2DWallGObjColor(gaWallTemp,DrawRoomScript.drawRoomScript.defaultWallColor);
						}
					}
					gaWallTemp=hits[i].collider.transform.parent.gameObject;
					ShareMethods.Change2DWallGObjColor(gaWallTemp,Color.green);
				}
				else
				{
					if(gaWallTemp!=null)
					{
						if(DrawRoomScript.drawRoomScript.facsimileState)
						{
							ShareMethods.Change2DWallGObjColor(gaWallTemp,DrawRoomScript.drawRoomScript.facsimileWallColor);
						}
						else
						{
							ShareMethods.Change2DWallGObjColor(gaWallTemp,DrawRoomScript.drawRoomScript.defaultWallColor);
						}
					}
					gaWallTemp=hits[i].collider.gameObject;
					ShareMethods.Change2DWallGObjColor(gaWallTemp,Color.green);
				}
				break;
			}
		}
		// If the ray misses, vs stays zero and the object is placed at minus oldVs; z is always
		// kept from the current position.
		if (Physics.Raycast(ray,out hit))
			vs=GlobalObject.houseAnchor.transform.InverseTransformPoint(hit.point);
		vs=vs-oldVs; 
		currentObj.transform.localPosition = new Vector3(vs.x,vs.y,currentObj.transform.localPosition.z);
		if(isBeddingInBed&&cBeddingInBedObj2D!=null)
		{
			// The bedding follows by world position, so it overlaps the product whatever its
			// parent.
			cBeddingInBedObj2D.transform.position=currentObj.transform.position;
		}
		DrawLineTo2D.current.fnSetCurrenXNT(currentsingleObj);
	}
	
	/// <summary>
	/// Emptied by EndDragFurniture before each fill; getOnCurrentProducts only appends to it.
	/// </summary>
	private List<RoomProductDto> onCurrentProducts=new List<RoomProductDto>();
	/// <summary>
	/// Walks OnProductsGUID depth first: the comma-separated list is read only when the product has
	/// a 2D object and the string is longer than five characters, empty entries are skipped, and
	/// each non-deleted product is added and then searched for products placed on it. Example:
	/// "g1,,g2" adds g1 and everything on g1, then g2 and everything on g2.
	/// </summary>
	public void getOnCurrentProducts(RoomProductDto cDragDtoData)
	{
		if(cDragDtoData==null)
		{
			return;
		}
		GameObject cGameObj=ShareMethods.GetProductGObj(cDragDtoData.gUID);
		if(cGameObj!=null&&cDragDtoData!=null&&cDragDtoData.OnProductsGUID!=null&&cDragDtoData.OnProductsGUID.Length>5)
		{
			string[] tempGuiDs=cDragDtoData.OnProductsGUID.Split(new Char[] {','});
			for(int i=0;i<tempGuiDs.Length;i++)
			{
				if(tempGuiDs[i]!=null&&tempGuiDs[i].Length>0)
				{
					RoomProductDto canReState2Data=ShareMethods.GetProductDataByGUID(tempGuiDs[i]);
					if(canReState2Data!=null&&canReState2Data.DeleteStatus==0)
					{
						onCurrentProducts.Add(canReState2Data);
						getOnCurrentProducts(canReState2Data);//寻找可能有的放在产品上的产品
					}
				}
			}
		}
	}

}
