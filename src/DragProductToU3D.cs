/*
 * Handles dragging a catalog item (a product, a ZuHe group or a mark) over the 2D plan or the 3D
 * scene, and it also handles the quick-copy showroom drag. For item drags, beginDrag stores the
 * item's category and turns off camera orbit. Each moveDrag call then raycasts from the pointer,
 * picks a drop target by collider tag and category, and tints it. The target and its old colours
 * are kept in shared fields: lastover, oldColor, lastoverList, oldColorList, curHitObj and
 * curHitPoint. One of the three end methods restores those colours, passes the last target and
 * point to the creation code, and turns orbit back on. The quick-copy pair does the same with
 * rooms: it highlights the room under the pointer and keeps it in rayRoom between calls.
 */
using System;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

public class DragProductToU3D : MonoBehaviour
{
	/// <summary>
	/// Category of the item being dragged, set by beginDrag. Both move paths use it to decide which
	/// tags and surfaces count as a valid drop target.
	/// </summary>
	private ProduceSortList curDragProSort;

	/// <summary>
	/// Drop target found by the latest move, or null when that move found none. The end methods
	/// pass it on as is, null included.
	/// </summary>
	private GameObject curHitObj;

	private string raytag = string.Empty;

	/// <summary>
	/// The object currently tinted as hovered. The next move or the end call reads it to put its
	/// colour back.
	/// </summary>
	private GameObject lastover;

	/// <summary>
	/// Colour that lastover had before the 3D path tinted it with overColor. It is restored through
	/// setObjectColorWithChild.
	/// </summary>
	private Color oldColor = Color.white;

	[HideInInspector]
	public DrawingEnginee drawingEnginee;

	/// <summary>
	/// Static handle to this component, assigned in Awake. If several instances exist, the one that
	/// woke last is the one reached.
	/// </summary>
	public static DragProductToU3D dragProductToU3D;

	/// <summary>
	/// Objects tinted as a group, such as every child of a column or beam, or the walls of a room.
	/// They are restored together through oldColorList.
	/// </summary>
	public System.Collections.Generic.List<GameObject> lastoverList = new System.Collections.Generic.List<GameObject>();

	/// <summary>
	/// Saved colours, keyed by the parent object's name rather than the tinted object's name. Each
	/// restore loop looks up item.transform.parent.name, so all children of one parent share the
	/// single colour stored first for that parent.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, Color> oldColorList = new System.Collections.Generic.Dictionary<string, Color>();

	/// <summary>
	/// World point of the last accepted hit. The move methods clear curHitObj but not this field,
	/// so after a miss it still holds the previous hit point.
	/// </summary>
	private Vector3 curHitPoint = Vector3.zero;

	/// <summary>
	/// Drop position worked out by QuickCopyShowroomDragEnd, in plan coordinates.
	/// </summary>
	private Vector2 endPos;

	/// <summary>
	/// Name of the floor collider (used as the room GUID) highlighted by the last quick-copy
	/// update. The next update clears that room's highlight; it is null when no room is pending.
	/// </summary>
	private string rayRoom;

	private void Awake()
	{
		dragProductToU3D = this;
	}

	/// <summary>
	/// Starts an item drag. Call it before moveDrag, so the category checks use the new item and no
	/// earlier highlight is undone by mistake.
	/// </summary>
	public void beginDrag(ProduceSortList parms)
	{
		lastover = null;
		raytag = string.Empty;
		curDragProSort = parms;
		fingerDownEvent();
	}

	/// <summary>
	/// Turns off camera orbit so that dragging does not rotate the view. It stays off until
	/// endDrag, endDragMark or endDragZuHe turns it back on.
	/// </summary>
	private void fingerDownEvent()
	{
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(isTrue: false);
	}

	/// <summary>
	/// Called for every pointer move during an item drag. It picks the 3D or 2D path from the is3D
	/// flag supplied by the caller.
	/// </summary>
	public void moveDrag(Vector2 pos, bool is3D)
	{
		// Set on every move. In this class, only a successful QuickCopyShowroomDragEnd sets it
		// back to false.
		ShareMethods.shareMethods.isPauseUnity = true;
		// On iOS the incoming position first goes through to3DPoint before it is used with
		// ScreenPointToRay.
		if (ShareMethods.CheckPlatformIsiOS())
		{
			pos = ShareMethods.to3DPoint(pos);
		}
		if (is3D)
		{
			moveDragOn3D(pos);
		}
		else
		{
			moveDragOn2D(pos);
		}
	}

	/// <summary>
	/// Ends a ZuHe drag. It undoes the hover tints, then asks DownloadAndCreateAssect to create the
	/// group at the last target and hit point.
	/// </summary>
	public void endDragZuHe(string zuheGUID, Vector2 vec, bool is3D)
	{
		if (is3D)
		{
			// lastover with oldColor undoes a single-object tint. The loop then restores group
			// members from the colour stored under each one's parent name.
			if (lastover != null)
			{
				CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
			}
			if (lastoverList.Count > 0)
			{
				foreach (GameObject item in lastoverList)
				{
					if ((bool)item.transform.parent && oldColorList.ContainsKey(item.transform.parent.name))
					{
						CHouse3D_Drag.setObjectColorWithChild(item, oldColorList[item.transform.parent.name]);
					}
				}
				// Only the dictionary is cleared here. lastoverList keeps its items until the next
				// moveDragOn3D, which finds no stored colours for them and then empties the list.
				oldColorList.Clear();
			}
		}
		else if (lastover != null)
		{
			// The 2D wall is reset straight to defaultWallColor on its material, whatever
			// facsimileState is.
			lastover.transform.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
		}
		// Cleared so that a later drag does not restore a wall or object that is no longer
		// hovered.
		lastover = null;
		if (ShareMethods.CheckPlatformIsiOS())
		{
			vec = ShareMethods.to3DPoint(vec);
		}
		// curHitObj may be null if the last move found no valid target. It is passed on unchanged
		// together with the last hit point.
		DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragZuHe(zuheGUID, is3D, curHitObj, curHitPoint);
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(isTrue: true);
	}

	/// <summary>
	/// Ends a mark drag. It uses the same colour restore as the other end methods, then adds the
	/// mark at the last hit point and target.
	/// </summary>
	public void endDragMark(AddMarkData markData, Vector2 vec, bool is3D)
	{
		if (is3D)
		{
			if (lastover != null)
			{
				CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
			}
			if (lastoverList.Count > 0)
			{
				foreach (GameObject item in lastoverList)
				{
					if ((bool)item && (bool)item.transform.parent && oldColorList.ContainsKey(item.transform.parent.name))
					{
						CHouse3D_Drag.setObjectColorWithChild(item, oldColorList[item.transform.parent.name]);
					}
				}
				oldColorList.Clear();
			}
		}
		else if (lastover != null)
		{
			// In 2D, facsimileState decides which colour counts as the wall's resting colour.
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
			}
			else
			{
				ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
			}
		}
		lastover = null;
		if (ShareMethods.CheckPlatformIsiOS())
		{
			vec = ShareMethods.to3DPoint(vec);
		}
		AccurateDrawShareMathods.current.addMarkByData(markData, curHitPoint, curHitObj);
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(isTrue: true);
	}

	/// <summary>
	/// Ends a product drag. It restores the hover tints, checks that the product has a usable
	/// model, and either creates the product at the last target or reports a data error.
	/// </summary>
	public void endDrag(Products proDto, Vector2 vec, bool is3D)
	{
		if (is3D)
		{
			if (lastover != null)
			{
				CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
			}
			if (lastoverList.Count > 0)
			{
				foreach (GameObject item in lastoverList)
				{
					if ((bool)item && (bool)item.transform.parent && oldColorList.ContainsKey(item.transform.parent.name))
					{
						CHouse3D_Drag.setObjectColorWithChild(item, oldColorList[item.transform.parent.name]);
					}
				}
				oldColorList.Clear();
			}
		}
		else if (lastover != null)
		{
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
			}
			else
			{
				ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
			}
		}
		lastover = null;
		if (ShareMethods.CheckPlatformIsiOS())
		{
			vec = ShareMethods.to3DPoint(vec);
		}
		// A product passes only if ModelList has at least one entry and that first entry's ID is
		// neither null nor empty. For example, a product with one model whose ID is "" is logged
		// and rejected.
		bool isModelValid = true;
		if (proDto.ModelList.Count <= 0)
		{
			isModelValid = false;
			ShareMethods.shareMethods.AddLogStrMessage("proDto.id = " + proDto.ID + " proDto.ModelList.Count <= 0");
		}
		else if (proDto.ModelList[0].ID == null || proDto.ModelList[0].ID == string.Empty)
		{
			isModelValid = false;
			ShareMethods.shareMethods.AddLogStrMessage("proDto.id = " + proDto.ID + " model.ID == null");
		}
		if (isModelValid)
		{
			// This tests the static ShareMethods.is3D, not the is3D argument. The product is
			// recorded as used and its file URL is checked only in 3D mode.
			if (ShareMethods.is3D)
			{
				ShareMethods.shareMethods.createProToUsed(proDto.ID);
				ShareMethods.shareMethods.checkProFileURLInUsedPro(proDto, 0);
			}
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(proDto, is3D, curHitObj, curHitPoint);
		}
		else
		{
			// With invalid model data nothing is created. Orbit is still turned back on below.
			CSencesController.Instance.fnDragProDataError();
		}
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(isTrue: true);
	}

	/// <summary>
	/// 2D move path. It casts a ray from the 2D camera. Wall-mounted categories look for walls and
	/// openings and tint the wall under the pointer; every other category just takes Floor hits.
	/// </summary>
	private void moveDragOn2D(Vector2 pos)
	{
		// A room selection is dropped when currentRoomChooseNumber is 1.
		if (DrawRoomScript.drawRoomScript.currentRoomChooseNumber == 1)
		{
			DrawRoomScript.drawRoomScript.UnselectedRoom();
		}
		// Reset first, so a move that matches nothing leaves no target.
		curHitObj = null;
		bool isWallProduct = false;
		// These six categories are treated as wall-mounted. Any other category only ever matches
		// colliders tagged Floor.
		if (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole || curDragProSort == ProduceSortList.default3DWallParentID)
		{
			isWallProduct = true;
		}
		Ray ray = GlobalObject.camera2D.ScreenPointToRay(new Vector3(pos.x, pos.y));
		// Every collider within 100 units along the ray is returned. Unity does not sort
		// RaycastAll results, so "first match" below means first in array order, not nearest.
		RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
		// The previously hovered wall is reset before the scan, so only the wall found in this
		// move stays tinted.
		if (lastover != null)
		{
			if (DrawRoomScript.drawRoomScript.facsimileState)
			{
				ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
			}
			else
			{
				ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
			}
		}
		foreach (RaycastHit raycastHit in hits)
		{
			if (isWallProduct)
			{
				if (raycastHit.collider.CompareTag("Wall"))
				{
					// Colliders named with BOX, Sprite_A or Sprite_B belong to a wall object;
					// their parent is the object that is tinted and used as the target.
					if (raycastHit.collider.name.Contains("BOX") || raycastHit.collider.name.Contains("Sprite_A") || raycastHit.collider.name.Contains("Sprite_B"))
					{
						// The old wall is reset only when it is a different parent, compared by
						// name, so hovering the same wall again does not flicker.
						if (lastover != null && lastover.name != raycastHit.collider.transform.parent.name)
						{
							if (DrawRoomScript.drawRoomScript.facsimileState)
							{
								ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
							}
							else
							{
								ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
							}
						}
						lastover = raycastHit.collider.transform.parent.gameObject;
						// ProviderVersion 1 tints the parent through its Renderer material. Other
						// versions tint through a UITexture, when one is present.
						if (ShareMethods.currentProgramData.ProviderVersion == 1)
						{
							raycastHit.collider.transform.parent.GetComponent<Renderer>().material.color = Color.green;
						}
						else
						{
							bool canHighlight = true;
							// With basicsProviderType 2 and ProviderType 1, the opening categories
							// (default3DWallParentID excluded) still choose the wall as target but
							// leave it untinted.
							if (ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1 && (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole))
							{
								canHighlight = false;
							}
							if (canHighlight && lastover.GetComponent<UITexture>() != null)
							{
								lastover.GetComponent<UITexture>().color = Color.green;
							}
						}
						curHitObj = raycastHit.collider.transform.parent.gameObject;
					}
					else
					{
						GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
						if (lastover != null)
						{
							// When a current room exists and the old wall is white,
							// isForceSetwalllength is set, or the room is not closed, the method
							// returns at once. This wall is then neither tinted nor chosen.
							if (curRoom != null && (lastover.GetComponent<UITexture>().color == Color.white || AccurateDrawShareMathods.current.isForceSetwalllength || !curRoom.IsClosed))
							{
								return;
							}
							if (DrawRoomScript.drawRoomScript.facsimileState)
							{
								ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
							}
							else
							{
								ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
							}
						}
						lastover = raycastHit.collider.gameObject;
						// The same three conditions are checked on the new wall. lastover already
						// points at it, but curHitObj is not set, so the move ends with no target.
						if (curRoom != null && (bool)lastover.GetComponent<UITexture>() && (lastover.GetComponent<UITexture>().color == Color.white || AccurateDrawShareMathods.current.isForceSetwalllength || !curRoom.IsClosed))
						{
							return;
						}
						bool canHighlightWall = true;
						if (ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1 && (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole))
						{
							canHighlightWall = false;
						}
						if (canHighlightWall)
						{
							lastover.GetComponent<UITexture>().color = Color.green;
						}
						curHitObj = raycastHit.collider.gameObject;
					}
					curHitPoint = raycastHit.point;
					// With basicsProviderType 2 and ProviderType 1 the scan goes on, so a later
					// Wall hit in the array can replace this one. Otherwise the first wall hit
					// wins.
					if (ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1)
					{
						continue;
					}
					break;
				}
				// For wall-mounted categories, an existing opening is targeted directly by its
				// tag, without any tint, and the scan stops.
				if (raycastHit.collider.CompareTag("2DDefaultDoorTag"))
				{
					curHitObj = raycastHit.collider.transform.gameObject;
					curHitPoint = raycastHit.point;
					break;
				}
				if (raycastHit.collider.CompareTag("2DDefaultWinTag"))
				{
					curHitObj = raycastHit.collider.transform.gameObject;
					curHitPoint = raycastHit.point;
					break;
				}
				if (raycastHit.collider.CompareTag("2DDefaultYaKouTag"))
				{
					curHitObj = raycastHit.collider.transform.gameObject;
					curHitPoint = raycastHit.point;
					break;
				}
				if (raycastHit.collider.CompareTag("Door"))
				{
					curHitObj = raycastHit.collider.transform.gameObject;
					curHitPoint = raycastHit.point;
					break;
				}
				if (raycastHit.collider.CompareTag("Hole"))
				{
					curHitObj = raycastHit.collider.transform.gameObject;
					curHitPoint = raycastHit.point;
					break;
				}
				if (raycastHit.collider.CompareTag("Window"))
				{
					curHitObj = raycastHit.collider.transform.gameObject;
					curHitPoint = raycastHit.point;
					break;
				}
				// A hit that is neither a wall nor an opening. Under ProviderVersion 2 the scan
				// stops and the old wall keeps its tint if it shows facsimileWallColor, length
				// setting is forced, or the room is open. Otherwise the wall's colour is reset.
				if (lastover != null)
				{
					if (ShareMethods.currentProgramData.ProviderVersion == 2)
					{
						GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
						if (lastover.GetComponent<UITexture>().color == DrawRoomScript.drawRoomScript.facsimileWallColor || AccurateDrawShareMathods.current.isForceSetwalllength || (curRoom != null && !curRoom.IsClosed))
						{
							break;
						}
					}
					else if (DrawRoomScript.drawRoomScript.facsimileState)
					{
						ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.facsimileWallColor);
					}
					else
					{
						ShareMethods.Change2DWallGObjColor(lastover, DrawRoomScript.drawRoomScript.defaultWallColor);
						if (ShareMethods.currentProgramData.ProviderVersion == 2)
						{
							GaiaWall gaiaWallByWallGUID = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(lastover.name);
							if (gaiaWallByWallGUID != null && lastover.GetComponent<UITexture>() != null)
							{
								if (!gaiaWallByWallGUID.isSetted)
								{
									lastover.GetComponent<UITexture>().color = new Color(1f, 0.4f, 0f);
								}
								else
								{
									lastover.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
								}
							}
						}
					}
					// Clearing both here means that, after the wall branch has used continue, a
					// later unrelated hit can drop the wall chosen earlier.
					curHitObj = null;
					lastover = null;
				}
			}
			else if (raycastHit.collider.CompareTag("Floor"))
			{
				curHitObj = raycastHit.collider.gameObject;
				curHitPoint = raycastHit.point;
			}
		}
	}

	/// <summary>
	/// 3D move path. It first undoes the previous move's tints. It then tests the single nearest
	/// hit against a chain of tag and category cases, and falls back to scanning every hit along
	/// the ray.
	/// </summary>
	private void moveDragOn3D(Vector2 pos)
	{
		if (lastover != null)
		{
			CHouse3D_Drag.setObjectColorWithChild(lastover, oldColor);
		}
		if (lastoverList.Count > 0)
		{
			foreach (GameObject item in lastoverList)
			{
				if ((bool)item && (bool)item.transform.parent && oldColorList.ContainsKey(item.transform.parent.name))
				{
					CHouse3D_Drag.setObjectColorWithChild(item, oldColorList[item.transform.parent.name]);
				}
			}
			// Both collections are emptied, so each move rebuilds its group highlights from
			// scratch.
			lastoverList.Clear();
			oldColorList.Clear();
		}
		curHitObj = null;
		Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
		// allHits is read only by the final fallback branch. The branches above work on the
		// nearest hit from Physics.Raycast.
		RaycastHit[] allHits = Physics.RaycastAll(ray, 100f);
		// When a cast in this chain misses, hitInfo keeps a null collider, so the
		// (bool)hitInfo.collider tests in the later branches fail safely.
		if (Physics.Raycast(ray, out var hitInfo, 100f) && (bool)hitInfo.collider && hitInfo.collider.CompareTag("yaoxianfenqu") && TypeManager.checkType(curDragProSort, hitInfo.collider.tag))
		{
			// A hit on layer 15 ends the move with no target.
			if (hitInfo.transform.gameObject.layer == 15)
			{
				return;
			}
			GameObject hitObj = hitInfo.transform.gameObject;
			// The colour is copied component by component before the overColor tint, so oldColor
			// keeps the value from before the highlight.
			oldColor = new Color(hitObj.GetComponent<Renderer>().material.color.r, hitObj.GetComponent<Renderer>().material.color.g, hitObj.GetComponent<Renderer>().material.color.b, hitObj.GetComponent<Renderer>().material.color.a);
			CHouse3D_Drag.setObjectColor(hitObj, CHouse3D_Drag.overColor);
			lastover = hitObj;
			curHitObj = hitObj;
			curHitPoint = hitInfo.point;
			// If the hit piece's parentWall is tagged Furniture, the target becomes the product's
			// Furniture_XNT child, but only when WallMeshName contains a lowercase "a". QiangZhi
			// and QiangZhuan drags keep the hit piece itself as the target.
			if ((bool)curHitObj.GetComponent<FurnitureInfo3D>() && (bool)curHitObj.GetComponent<FurnitureInfo3D>().parentWall && curHitObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
			{
				if (curDragProSort != ProduceSortList.defaultQiangZhiID && curDragProSort != ProduceSortList.defaultQiangZhuanID)
				{
					YaoXianDto yaoXianDto = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
					GameObject product3DGObj = ShareMethods.GetProduct3DGObj(yaoXianDto.WallGUID);
					if (yaoXianDto.WallMeshName.Contains("a"))
					{
						curHitObj = ShareMethods.GetSubGameObjectBySubName(product3DGObj.transform.GetChild(0).gameObject, "Furniture_XNT");
					}
				}
			}
			else if (curDragProSort != ProduceSortList.defaultQiangZhiID && curDragProSort != ProduceSortList.defaultQiangZhuanID)
			{
				// Otherwise, except for QiangZhi and QiangZhuan, the target moves to the parent
				// wall's mesh. It is wallmesh_a when WallMeshName contains a lowercase "a", and
				// wallmesh_b otherwise.
				YaoXianDto wallYaoXianDto = curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
				GameObject wallObjectByGUID = ShareMethods.getWallObjectByGUID(wallYaoXianDto.WallGUID);
				curHitObj = ((!wallYaoXianDto.WallMeshName.Contains("a")) ? ShareMethods.GetSubGameObjectBySubName(wallObjectByGUID, "wallmesh_b") : ShareMethods.GetSubGameObjectBySubName(wallObjectByGUID, "wallmesh_a"));
			}
		}
		else if (Physics.Raycast(ray, out hitInfo, 100f) && (bool)hitInfo.collider && hitInfo.collider.CompareTag("boDaXianFenQu") && TypeManager.checkType(curDragProSort, hitInfo.collider.tag))
		{
			if (hitInfo.transform.gameObject.layer == 15)
			{
				return;
			}
			// checkType is run again with the lowercased tag, so both the raw tag and the
			// lowercased tag must pass.
			string text = hitInfo.collider.tag.ToLower();
			GameObject hitObj = hitInfo.transform.gameObject;
			if (TypeManager.checkType(curDragProSort, text))
			{
				oldColor = new Color(hitObj.GetComponent<Renderer>().material.color.r, hitObj.GetComponent<Renderer>().material.color.g, hitObj.GetComponent<Renderer>().material.color.b, hitObj.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(hitObj, CHouse3D_Drag.overColor);
				lastover = hitObj;
				curHitObj = hitObj;
				curHitPoint = hitInfo.point;
				// Sets currentClickRoomGUID to the room that holds this boDaXian. The fallback
				// wall check later requires wall faces to belong to that room.
				ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(hitInfo.transform.gameObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
			}
		}
		else if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("Furniture") && EditSculptureFurredCeiling.Instance.GetCurIsEditView())
		{
			GameObject hitObj = hitInfo.transform.gameObject;
			if (!hitObj.name.ToLower().Contains("_xnt"))
			{
				oldColor = new Color(hitObj.GetComponent<Renderer>().material.color.r, hitObj.GetComponent<Renderer>().material.color.g, hitObj.GetComponent<Renderer>().material.color.b, hitObj.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(hitObj, CHouse3D_Drag.overColor);
				if (!oldColorList.ContainsKey(hitObj.name))
				{
					oldColorList.Add(hitObj.name, oldColor);
				}
				lastover = hitObj;
				curHitObj = hitObj;
				curHitPoint = hitInfo.point;
			}
		}
		else if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("Furniture") && (bool)hitInfo.collider.transform.parent && hitInfo.collider.transform.parent.name == "zhuzi_M" && (curDragProSort == ProduceSortList.defaultWallDengID || curDragProSort == ProduceSortList.defaultZaoXinQiang || curDragProSort == ProduceSortList.defaultPinHua || curDragProSort == ProduceSortList.defaultTiJiaoXian || curDragProSort == ProduceSortList.defaultDingXian || curDragProSort == ProduceSortList.defaultYaoXian))
		{
			if (curDragProSort != ProduceSortList.defaultMenID && curDragProSort != ProduceSortList.defaultChuangID && curDragProSort != ProduceSortList.defaultLuoDiChuangID && curDragProSort != ProduceSortList.defaultWallHole)
			{
				FurnitureInfo3D furnitureInfo = hitInfo.transform.gameObject.GetComponent<FurnitureInfo3D>();
				if ((bool)furnitureInfo && furnitureInfo.myProSort == ProduceSortList.defaultZhuZi)
				{
					GameObject columnParent = hitInfo.transform.parent.gameObject;
					GameObject columnFirstChild = columnParent.transform.GetChild(0).gameObject;
					// Only the first child's colour is saved, and it is used to restore every
					// child. A column with 3 children adds 3 items to lastoverList but only 1
					// entry to oldColorList.
					oldColor = new Color(columnFirstChild.GetComponent<Renderer>().material.color.r, columnFirstChild.GetComponent<Renderer>().material.color.g, columnFirstChild.GetComponent<Renderer>().material.color.b, columnFirstChild.GetComponent<Renderer>().material.color.a);
					for (int i = 0; i < columnParent.transform.childCount; i++)
					{
						GameObject columnChild = columnParent.transform.GetChild(i).gameObject;
						CHouse3D_Drag.setObjectColor(columnChild, CHouse3D_Drag.overColor);
						lastoverList.Add(columnChild);
						if (!oldColorList.ContainsKey(columnParent.name))
						{
							oldColorList.Add(columnParent.name, oldColor);
						}
					}
					// The first child becomes both lastover and the target, even when the pointer
					// hit a different child.
					lastover = columnFirstChild;
					curHitObj = columnFirstChild;
					curHitPoint = hitInfo.point;
				}
			}
		}
		else if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("Furniture") && (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID || curDragProSort == ProduceSortList.defaultDingQi))
		{
			FurnitureInfo3D hitFurnitureInfo = hitInfo.transform.gameObject.GetComponent<FurnitureInfo3D>();
			if ((bool)hitFurnitureInfo && hitFurnitureInfo.myProSort == ProduceSortList.defaultLiang)
			{
				GameObject beamParent = hitInfo.transform.parent.gameObject;
				GameObject beamFirstChild = beamParent.transform.GetChild(0).gameObject;
				oldColor = new Color(beamFirstChild.GetComponent<Renderer>().material.color.r, beamFirstChild.GetComponent<Renderer>().material.color.g, beamFirstChild.GetComponent<Renderer>().material.color.b, beamFirstChild.GetComponent<Renderer>().material.color.a);
				for (int j = 0; j < beamParent.transform.childCount; j++)
				{
					GameObject beamChild = beamParent.transform.GetChild(j).gameObject;
					CHouse3D_Drag.setObjectColor(beamChild, CHouse3D_Drag.overColor);
					lastoverList.Add(beamChild);
					if (!oldColorList.ContainsKey(beamParent.name))
					{
						oldColorList.Add(beamParent.name, oldColor);
					}
				}
				lastover = beamFirstChild;
				curHitObj = beamFirstChild;
				curHitPoint = hitInfo.point;
			}
			else if ((bool)hitFurnitureInfo && hitFurnitureInfo.myProSort == ProduceSortList.defaultZhuZi && curDragProSort != ProduceSortList.defaultDingQi)
			{
				GameObject pillarParent = hitInfo.transform.parent.gameObject;
				GameObject pillarFirstChild = pillarParent.transform.GetChild(0).gameObject;
				oldColor = new Color(pillarFirstChild.GetComponent<Renderer>().material.color.r, pillarFirstChild.GetComponent<Renderer>().material.color.g, pillarFirstChild.GetComponent<Renderer>().material.color.b, pillarFirstChild.GetComponent<Renderer>().material.color.a);
				for (int k = 0; k < pillarParent.transform.childCount; k++)
				{
					GameObject pillarChild = pillarParent.transform.GetChild(k).gameObject;
					CHouse3D_Drag.setObjectColor(pillarChild, CHouse3D_Drag.overColor);
					lastoverList.Add(pillarChild);
					if (!oldColorList.ContainsKey(pillarParent.name))
					{
						oldColorList.Add(pillarParent.name, oldColor);
					}
				}
				lastover = pillarFirstChild;
				curHitObj = pillarFirstChild;
				curHitPoint = hitInfo.point;
			}
		}
		else if (ShareMethods.currentProgramData.basicsProviderType == 2 && curDragProSort == ProduceSortList.defaultLiang && ShareMethods.currentProgramData.ProviderType == 1)
		{
			if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("3DBeamTag"))
			{
				GameObject beamParentObj = hitInfo.transform.parent.gameObject;
				GameObject beamObj = hitInfo.transform.gameObject;
				oldColor = new Color(beamObj.GetComponent<Renderer>().material.color.r, beamObj.GetComponent<Renderer>().material.color.g, beamObj.GetComponent<Renderer>().material.color.b, beamObj.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(beamObj, CHouse3D_Drag.overColor);
				if (!oldColorList.ContainsKey(beamParentObj.name))
				{
					oldColorList.Add(beamParentObj.name, oldColor);
				}
				lastover = beamObj;
				curHitObj = beamObj;
				curHitPoint = hitInfo.point;
			}
		}
		else if (ShareMethods.currentProgramData.basicsProviderType == 2 && curDragProSort == ProduceSortList.defaultZhuZi && ShareMethods.currentProgramData.ProviderType == 1)
		{
			// In the same provider setup, a column drag matches floor marks only when their mark
			// type is RoomFloorMarkType.脚线.
			if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("3DFloorMarkTag"))
			{
				RoomFloorMark myRoomFloorMark = hitInfo.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
				if (myRoomFloorMark != null && myRoomFloorMark.RoomFloorMarkType == RoomFloorMarkType.脚线)
				{
					GameObject markParent = hitInfo.transform.parent.gameObject;
					GameObject markObj = hitInfo.transform.gameObject;
					oldColor = new Color(markObj.GetComponent<Renderer>().material.color.r, markObj.GetComponent<Renderer>().material.color.g, markObj.GetComponent<Renderer>().material.color.b, markObj.GetComponent<Renderer>().material.color.a);
					CHouse3D_Drag.setObjectColor(markObj, CHouse3D_Drag.overColor);
					if (!oldColorList.ContainsKey(markParent.name))
					{
						oldColorList.Add(markParent.name, oldColor);
					}
					lastover = markObj;
					curHitObj = markObj;
					curHitPoint = hitInfo.point;
				}
			}
		}
		else if ((bool)hitInfo.collider && ShareMethods.currentProgramData.basicsProviderType == 2 && ShareMethods.currentProgramData.ProviderType == 1 && (curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole))
		{
			bool isMatchingOpening = false;
			FurnitureInfo3D furnitureInfo3D = null;
			if (hitInfo.collider.CompareTag("Furniture"))
			{
				furnitureInfo3D = hitInfo.transform.gameObject.GetComponent<FurnitureInfo3D>();
			}
			if ((bool)hitInfo.collider && curDragProSort == ProduceSortList.defaultMenID)
			{
				if (hitInfo.collider.CompareTag("3DDefaultDoorTag"))
				{
					isMatchingOpening = true;
				}
				else if ((bool)furnitureInfo3D && furnitureInfo3D.myProSort == ProduceSortList.defaultMenID)
				{
					isMatchingOpening = true;
				}
			}
			else if ((bool)hitInfo.collider && (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai))
			{
				if (hitInfo.collider.CompareTag("3DDefaultWinTag"))
				{
					isMatchingOpening = true;
				}
				else if ((bool)furnitureInfo3D && (furnitureInfo3D.myProSort == ProduceSortList.defaultChuangID || furnitureInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || furnitureInfo3D.myProSort == ProduceSortList.defultYangTai))
				{
					isMatchingOpening = true;
				}
			}
			else if ((bool)hitInfo.collider && curDragProSort == ProduceSortList.defaultWallHole)
			{
				if (hitInfo.collider.CompareTag("3DDefaultYaKouTag"))
				{
					isMatchingOpening = true;
				}
				else if ((bool)furnitureInfo3D && furnitureInfo3D.myProSort == ProduceSortList.defaultWallHole)
				{
					isMatchingOpening = true;
				}
			}
			if (isMatchingOpening)
			{
				GameObject openingParent = hitInfo.transform.parent.gameObject;
				GameObject openingObj = hitInfo.transform.gameObject;
				oldColor = new Color(openingObj.GetComponent<Renderer>().material.color.r, openingObj.GetComponent<Renderer>().material.color.g, openingObj.GetComponent<Renderer>().material.color.b, openingObj.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(openingObj, CHouse3D_Drag.overColor);
				if (!oldColorList.ContainsKey(openingParent.name))
				{
					oldColorList.Add(openingParent.name, oldColor);
				}
				lastover = openingObj;
				curHitObj = openingObj;
				curHitPoint = hitInfo.point;
			}
		}
		else
		{
			// With nothing at all along the ray, the move ends with no target.
			if (allHits.Length <= 0)
			{
				return;
			}
			bool hasCeilingPartition = false;
			// For defaultDiaoDing, a CeilingPartitionFloor anywhere along the ray makes every
			// Celling hit be skipped in the scan below.
			if (curDragProSort == ProduceSortList.defaultDiaoDing)
			{
				foreach (RaycastHit partitionHit in allHits)
				{
					if (partitionHit.collider.CompareTag("CeilingPartitionFloor"))
					{
						hasCeilingPartition = true;
						break;
					}
				}
			}
			bool hitSgxFloor = false;
			// For these four categories, a SGXFloor hit that passes checkType and is not on layer
			// 15 takes priority over every other hit.
			if (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID || curDragProSort == ProduceSortList.defaultGuiZaoNiChanPin || curDragProSort == ProduceSortList.defaultGuiZaoNiSuCai)
			{
				foreach (RaycastHit floorHit in allHits)
				{
					if (floorHit.collider.CompareTag("SGXFloor") && TypeManager.checkType(curDragProSort, floorHit.collider.tag) && floorHit.transform.gameObject.layer != 15)
					{
						GameObject sgxFloor = floorHit.transform.gameObject;
						oldColor = new Color(sgxFloor.GetComponent<Renderer>().material.color.r, sgxFloor.GetComponent<Renderer>().material.color.g, sgxFloor.GetComponent<Renderer>().material.color.b, sgxFloor.GetComponent<Renderer>().material.color.a);
						CHouse3D_Drag.setObjectColor(sgxFloor, CHouse3D_Drag.overColor);
						lastover = sgxFloor;
						curHitObj = sgxFloor;
						curHitPoint = floorHit.point;
						hitSgxFloor = true;
						break;
					}
				}
			}
			if (hitSgxFloor)
			{
				return;
			}
			foreach (RaycastHit hit in allHits)
			{
				if (hit.transform.gameObject == null)
				{
					continue;
				}
				GameObject target = hit.transform.gameObject;
				string targetTag = target.tag.ToLower();
				if (target.layer == 15)
				{
					continue;
				}
				// Wall faces, named with _a or _b, whose renderer is disabled are skipped.
				if (targetTag == "wall" && (target.name.ToLower().Contains("_a") || target.name.ToLower().Contains("_b")) && !hit.collider.GetComponent<Renderer>().enabled)
				{
					continue;
				}
				// A Furniture_XNT object whose FurnitureInfo3D.myType is above 0 is handled as a
				// wall and is mapped to a wall face further down.
				bool isVirtualWall = false;
				if (target.name == "Furniture_XNT")
				{
					FurnitureInfo3D xntInfo = target.GetComponent<FurnitureInfo3D>();
					if ((bool)xntInfo && xntInfo.myType > 0)
					{
						isVirtualWall = true;
					}
				}
				// Anything other than a ceiling, floor, ceiling partition, wall face or virtual
				// wall cannot be a surface target. Only default opening tags can still highlight
				// here, and that test reads hitInfo, the nearest hit, not the current hit.
				if (!(targetTag == "celling") && !(targetTag == "floor") && !(targetTag == "ceilingpartitionfloor") && (targetTag != "wall" || (!target.name.ToLower().Contains("_a") && !target.name.ToLower().Contains("_b"))) && !isVirtualWall)
				{
					if (targetTag == "3ddefaultdoortag" || targetTag == "3ddefaultwintag" || targetTag == "3ddefaultyakoutag")
					{
						if (curDragProSort == ProduceSortList.defaultMenID || curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai || curDragProSort == ProduceSortList.defaultWallHole)
						{
							bool isDefaultOpening = false;
							if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("3DDefaultDoorTag") && curDragProSort == ProduceSortList.defaultMenID)
							{
								isDefaultOpening = true;
							}
							else if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("3DDefaultWinTag") && (curDragProSort == ProduceSortList.defaultChuangID || curDragProSort == ProduceSortList.defaultLuoDiChuangID || curDragProSort == ProduceSortList.defultYangTai))
							{
								isDefaultOpening = true;
							}
							else if ((bool)hitInfo.collider && hitInfo.collider.CompareTag("3DDefaultYaKouTag") && curDragProSort == ProduceSortList.defaultWallHole)
							{
								isDefaultOpening = true;
							}
							if (isDefaultOpening)
							{
								GameObject defaultOpeningParent = hitInfo.transform.parent.gameObject;
								target = hitInfo.transform.gameObject;
								oldColor = new Color(target.GetComponent<Renderer>().material.color.r, target.GetComponent<Renderer>().material.color.g, target.GetComponent<Renderer>().material.color.b, target.GetComponent<Renderer>().material.color.a);
								CHouse3D_Drag.setObjectColor(target, CHouse3D_Drag.overColor);
								if (!oldColorList.ContainsKey(defaultOpeningParent.name))
								{
									oldColorList.Add(defaultOpeningParent.name, oldColor);
								}
								lastover = target;
								curHitObj = target;
								curHitPoint = hitInfo.point;
							}
						}
					}
					continue;
				}
				// In the Unity editor only, a QiangZhi drag over a floor is accepted at once,
				// before checkType runs.
				if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				{
					if (curDragProSort.Equals(ProduceSortList.defaultQiangZhiID) && targetTag == "floor")
					{
						oldColor = new Color(target.GetComponent<Renderer>().material.color.r, target.GetComponent<Renderer>().material.color.g, target.GetComponent<Renderer>().material.color.b, target.GetComponent<Renderer>().material.color.a);
						CHouse3D_Drag.setObjectColor(target, CHouse3D_Drag.overColor);
						lastover = target;
						curHitObj = target;
						curHitPoint = hit.point;
						break;
					}
				}
				// The virtual wall's great-grandparent is the wall object, named by its GUID. If
				// GetWallMeshInRoomByRoomDtoAndWallDto returns "B" for the clicked room,
				// WallMesh_B is used; any other result gives WallMesh_A.
				if (isVirtualWall)
				{
					targetTag = "wall";
					target = target.transform.parent.parent.parent.gameObject;
					RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(target.name);
					RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
					RoomPointDto beginPointData = ShareMethods.GetPointDataByGUID(wallDataByGUID.BeginPointGUID);
					RoomPointDto endPointData = ShareMethods.GetPointDataByGUID(wallDataByGUID.EndPointGUID);
					string wallMeshInRoomByRoomDtoAndWallDto = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(roomDtoDataByGUID, wallDataByGUID, beginPointData, endPointData);
					target = ((!(wallMeshInRoomByRoomDtoAndWallDto == "B")) ? ShareMethods.GetSubGameObjectBySubName(target, "WallMesh_A") : ShareMethods.GetSubGameObjectBySubName(target, "WallMesh_B"));
					lastover = target;
					curHitObj = target;
				}
				// If checkType rejects the surface, some categories still react to a floor or
				// ceiling hit by tinting every wall of that room, with the object's name used as
				// the room GUID, and then stop. For example, a defaultYaoXian drag whose first hit
				// is a floor tints the room's walls but sets no target.
				if (!TypeManager.checkType(curDragProSort, targetTag))
				{
					if (curDragProSort == ProduceSortList.defaultGuiZaoNiChanPin && targetTag == "floor")
					{
						RoomDto floorRoom = ShareMethods.GetRoomDtoDataByGUID(target.name);
						SetCurrentRoomAllWallsColor(floorRoom);
						break;
					}
					if (curDragProSort == ProduceSortList.defaultQiangZhiID || curDragProSort == ProduceSortList.defaultQiangZhuanID)
					{
						if (targetTag == "celling" || targetTag == "floor")
						{
							RoomDto floorRoom = ShareMethods.GetRoomDtoDataByGUID(target.name);
							SetCurrentRoomAllWallsColor(floorRoom);
							break;
						}
					}
					if (curDragProSort == ProduceSortList.defaultTiJiaoXian || curDragProSort == ProduceSortList.defaultDingXian)
					{
						if (targetTag == "celling" || targetTag == "floor")
						{
							RoomDto floorRoom = ShareMethods.GetRoomDtoDataByGUID(target.name);
							SetCurrentRoomAllWallsColor(floorRoom);
							break;
						}
					}
					if (curDragProSort == ProduceSortList.defaultYaoXian && (targetTag == "celling" || targetTag == "floor"))
					{
						RoomDto floorRoom = ShareMethods.GetRoomDtoDataByGUID(target.name);
						SetCurrentRoomAllWallsColor(floorRoom);
						break;
					}
					continue;
				}
				// A wall face is accepted only if it lies in a room whose GUID is a substring of
				// currentClickRoomGUID. Any other wall face stops the scan with no target.
				if (targetTag == "wall")
				{
					RoomWallDto hitWallData = ShareMethods.GetWallDataByGUID(target.transform.parent.name);
					RoomDto wallMeshInRoom = ShareMethods.GetWallMeshInRoom(hitWallData, target);
					if (wallMeshInRoom == null)
					{
						break;
					}
					if (!ShareMethods.currentClickRoomGUID.Contains(wallMeshInRoom.gUID))
					{
						break;
					}
				}
				if (hasCeilingPartition && hit.collider.CompareTag("Celling"))
				{
					continue;
				}
				// The first hit that passes every check becomes the tinted target, and the scan
				// ends.
				oldColor = new Color(target.GetComponent<Renderer>().material.color.r, target.GetComponent<Renderer>().material.color.g, target.GetComponent<Renderer>().material.color.b, target.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(target, CHouse3D_Drag.overColor);
				lastover = target;
				curHitObj = target;
				curHitPoint = hit.point;
				break;
			}
		}
	}

	/// <summary>
	/// Tints the walls of one room as a group and records them in lastoverList and oldColorList, so
	/// the normal restore loops can undo the tint.
	/// </summary>
	private void SetCurrentRoomAllWallsColor(RoomDto room)
	{
		foreach (string wallGUID in room.WallGUIDList)
		{
			RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(wallGUID);
			// Walls with no data, or marked deleted with DeleteStatus 1, are skipped.
			if (wallDataByGUID == null || wallDataByGUID.DeleteStatus == 1)
			{
				continue;
			}
			GameObject wallObjectByGUID = ShareMethods.getWallObjectByGUID(wallDataByGUID.gUID);
			if (wallObjectByGUID == null)
			{
				continue;
			}
			// Under ProviderVersion 2 only WallMesh_A is tinted. Other versions tint each face, A
			// or B, that GetWallMeshInRoom places in this room.
			if (ShareMethods.currentProgramData.ProviderVersion == 2)
			{
				GameObject wallMesh = ShareMethods.GetSubGameObjectBySubName(wallObjectByGUID, "WallMesh_A");
				Color color = new Color(wallMesh.GetComponent<Renderer>().material.color.r, wallMesh.GetComponent<Renderer>().material.color.g, wallMesh.GetComponent<Renderer>().material.color.b, wallMesh.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(wallMesh, CHouse3D_Drag.overColor);
				lastoverList.Add(wallMesh);
				// Both faces of one wall share the same parent, so only the first face's colour is
				// stored, and that colour restores both faces.
				if (!oldColorList.ContainsKey(wallMesh.transform.parent.name))
				{
					oldColorList.Add(wallMesh.transform.parent.name, color);
				}
				continue;
			}
			GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallObjectByGUID, "WallMesh_A");
			GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallObjectByGUID, "WallMesh_B");
			RoomDto roomOfMeshA = ShareMethods.GetWallMeshInRoom(wallDataByGUID, wallMeshA);
			RoomDto roomOfMeshB = ShareMethods.GetWallMeshInRoom(wallDataByGUID, wallMeshB);
			if (roomOfMeshA != null && roomOfMeshA.gUID == room.gUID && wallMeshA != null)
			{
				Color colorA = new Color(wallMeshA.GetComponent<Renderer>().material.color.r, wallMeshA.GetComponent<Renderer>().material.color.g, wallMeshA.GetComponent<Renderer>().material.color.b, wallMeshA.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(wallMeshA, CHouse3D_Drag.overColor);
				lastoverList.Add(wallMeshA);
				if (!oldColorList.ContainsKey(wallMeshA.transform.parent.name))
				{
					oldColorList.Add(wallMeshA.transform.parent.name, colorA);
				}
			}
			if (roomOfMeshB != null && roomOfMeshB.gUID == room.gUID && wallMeshB != null)
			{
				Color colorB = new Color(wallMeshB.GetComponent<Renderer>().material.color.r, wallMeshB.GetComponent<Renderer>().material.color.g, wallMeshB.GetComponent<Renderer>().material.color.b, wallMeshB.GetComponent<Renderer>().material.color.a);
				CHouse3D_Drag.setObjectColor(wallMeshB, CHouse3D_Drag.overColor);
				lastoverList.Add(wallMeshB);
				if (!oldColorList.ContainsKey(wallMeshB.transform.parent.name))
				{
					oldColorList.Add(wallMeshB.transform.parent.name, colorB);
				}
			}
		}
	}

	/// <summary>
	/// Called on each move of a quick-copy showroom drag. It clears the room highlighted last time,
	/// then highlights the room under the pointer: its floor in 3D, its walls in 2D.
	/// </summary>
	public void QuickCopyShowroomDragUpDate(Vector2 pos)
	{
		ShareMethods.shareMethods.isPauseUnity = true;
		RaycastHit hitInfo;
		bool isHit;
		// The 3D cast reaches 100 units and the 2D cast only 10. This depends on the static is3D
		// flag.
		if (ShareMethods.is3D)
		{
			Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
			isHit = Physics.Raycast(ray, out hitInfo, 100f);
		}
		else
		{
			Ray ray = GlobalObject.camera2D.ScreenPointToRay(pos);
			isHit = Physics.Raycast(ray, out hitInfo, 10f);
		}
		// With no collider hit, the method returns before clearing the old highlight, so the
		// previous room stays highlighted.
		if (hitInfo.collider == null)
		{
			return;
		}
		// In 3D the old room's floor is set to white. In 2D its walls are set to defaultWallColor,
		// then overwritten with facsimileWallColor when facsimileState is on.
		if (rayRoom != null)
		{
			if (ShareMethods.is3D)
			{
				GameObject floorObj = null;
				GameObject ceilObj = null;
				ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(rayRoom, out ceilObj, out floorObj);
				if (floorObj != null)
				{
					floorObj.GetComponent<Renderer>().material.color = Color.white;
				}
			}
			else
			{
				RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
				if (roomDtoDataByGUID != null)
				{
					foreach (string wallGUID in roomDtoDataByGUID.WallGUIDList)
					{
						RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(wallGUID);
						if (wallDataByGUID != null)
						{
							GameObject wallGObj = ShareMethods.GetWallGObj(wallDataByGUID);
							if (wallGObj != null)
							{
								if (ShareMethods.currentProgramData.ProviderVersion == 2)
								{
									wallGObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
								}
								else
								{
									wallGObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
								}
								if (DrawRoomScript.drawRoomScript.facsimileState)
								{
									if (ShareMethods.currentProgramData.ProviderVersion == 2)
									{
										wallGObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
									}
									else
									{
										wallGObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
									}
								}
							}
						}
					}
				}
			}
		}
		// Only Floor hits are highlighted. Otherwise rayRoom keeps the room just cleared, and it
		// is cleared again on the next call.
		if (!isHit || !hitInfo.collider.CompareTag("Floor"))
		{
			return;
		}
		if (ShareMethods.is3D)
		{
			hitInfo.collider.GetComponent<Renderer>().material.color = Color.green;
		}
		else
		{
			// The floor collider's name is the room GUID. In 2D the hit also becomes the clicked
			// room and the chosen room.
			RoomDto hitRoom = ShareMethods.GetRoomDtoDataByGUID(hitInfo.collider.name);
			if (hitRoom != null)
			{
				ShareMethods.currentClickRoomGUID = hitRoom.gUID;
				GameObject floorGObj = ShareMethods.GetFloorGObj(hitRoom.gUID);
				DrawRoomScript.drawRoomScript.currentChooseRoom = floorGObj;
				foreach (string hitWallGUID in hitRoom.WallGUIDList)
				{
					RoomWallDto hitWallData = ShareMethods.GetWallDataByGUID(hitWallGUID);
					if (hitWallData != null)
					{
						GameObject hitWallGObj = ShareMethods.GetWallGObj(hitWallData);
						if (hitWallGObj != null)
						{
							if (ShareMethods.currentProgramData.ProviderVersion == 2)
							{
								hitWallGObj.GetComponent<UITexture>().color = Color.green;
							}
							else
							{
								hitWallGObj.GetComponent<Renderer>().material.color = Color.green;
							}
						}
					}
				}
			}
		}
		rayRoom = hitInfo.collider.name;
	}

	/// <summary>
	/// Ends a quick-copy showroom drag. It works out the drop position, then either places the
	/// showroom in the room under the pointer or reports that the drop was outside a room.
	/// </summary>
	public void QuickCopyShowroomDragEnd(Vector2 pos)
	{
		RaycastHit hitInfo;
		bool isHit;
		if (ShareMethods.is3D)
		{
			Ray ray = GlobalObject.camera3D.ScreenPointToRay(pos);
			isHit = Physics.Raycast(ray, out hitInfo, 100f);
			// The 3D hit point is scaled by exceptNum, and x and z are taken as plan coordinates.
			// For example, a hit at (1.2, 0, 3.4) with exceptNum 100 gives (120, 340).
			Vector3 scaledPoint = hitInfo.point * ShareMethods.exceptNum;
			endPos = new Vector2(scaledPoint.x, scaledPoint.z);
		}
		else
		{
			Ray ray = GlobalObject.camera2D.ScreenPointToRay(pos);
			isHit = Physics.Raycast(ray, out hitInfo, 10f);
			// The 2D hit point is converted into houseAnchor's local space. The conversion to
			// Vector2 drops z.
			endPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(hitInfo.point);
		}
		if (isHit)
		{
			// A Floor hit places the showroom in that room at endPos and resumes Unity updates.
			// fnCheckQuickCopyIsInRoom is sent "false" here and "true" on a miss or on any other
			// tag.
			if (hitInfo.collider.CompareTag("Floor"))
			{
				CUserInterface.fnSetLoading("1");
				ShareMethods.shareMethods.isPauseUnity = false;
				rayRoom = hitInfo.collider.name;
				FastLoadShowRoom.current.setRoomAndPos(rayRoom, endPos);
				CSencesController.Instance.fnCheckQuickCopyIsInRoom("false");
				if (ShareMethods.is3D)
				{
					GameObject floorObj = null;
					GameObject ceilObj = null;
					ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(rayRoom, out ceilObj, out floorObj);
					if (floorObj != null)
					{
						floorObj.GetComponent<Renderer>().material.color = Color.white;
					}
				}
				else
				{
					RoomDto roomDtoDataByGUID = ShareMethods.GetRoomDtoDataByGUID(rayRoom);
					if (roomDtoDataByGUID != null)
					{
						ShareMethods.currentClickRoomGUID = roomDtoDataByGUID.gUID;
						GameObject floorGObj = ShareMethods.GetFloorGObj(roomDtoDataByGUID.gUID);
						DrawRoomScript.drawRoomScript.currentChooseRoom = floorGObj;
						foreach (string wallGUID in roomDtoDataByGUID.WallGUIDList)
						{
							RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(wallGUID);
							if (wallDataByGUID != null)
							{
								GameObject wallGObj = ShareMethods.GetWallGObj(wallDataByGUID);
								if (wallGObj != null)
								{
									if (ShareMethods.currentProgramData.ProviderVersion == 2)
									{
										wallGObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
									}
									else
									{
										wallGObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
									}
									if (DrawRoomScript.drawRoomScript.facsimileState)
									{
										if (ShareMethods.currentProgramData.ProviderVersion == 2)
										{
											wallGObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
										}
										else
										{
											wallGObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
										}
									}
								}
							}
						}
					}
				}
				// Cleared after the highlight is reset, so a later quick-copy update has nothing
				// to undo.
				rayRoom = null;
			}
			else
			{
				CSencesController.Instance.fnCheckQuickCopyIsInRoom("true");
			}
		}
		else
		{
			CSencesController.Instance.fnCheckQuickCopyIsInRoom("true");
		}
	}
}
