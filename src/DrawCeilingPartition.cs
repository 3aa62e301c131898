/*
 * Lets the user drag axis-aligned rectangular ceiling partitions in a top-down orthographic view
 * of one room, then nudge, move or delete them. Each partition is a CeilingPartitionDto with four
 * corners stored as x and world z. Its visuals are one child object per edge, named by that edge's
 * starting corner GUID, and one floor object named by the partition GUID, all under
 * GlobalObject.CeilingPartitionParent; these names are how selections map back to data.
 * setCeilingOpenDrawState(true) must run first to pick currentRoom. Drags and nudges are tested by
 * ISContainsCeilingPartitions before data changes, and RefreshCeilingPartitionMesh redraws from
 * the data.
 */
using System.Collections.Generic;


using System;

using UnityEngine;

using UnityEngine.UI;



using Newtonsoft.Json;





using System.Data.SqlClient;

using System.Xml.Linq;



using System.Linq;


public class DrawCeilingPartition :MonoBehaviour{

	/// <summary>
	/// Layers of the 3D scene that ray casts mask: the one tested alone while ceilings are drawn
	/// (layer 22 in WeldeFen3DSelectGameObject).
	/// </summary>
	public enum LayerList
	{
		productMorenceZhuoMianGaiWu = 22
	}

	/// <summary>
	/// Holds the instance whose Awake ran last; it stays null until some instance has awoken.
	/// </summary>
	public static DrawCeilingPartition current = null;

	void Awake() {
		current = this;
	}

	// Use this for initialization
	void Start () {

	}

	//开始画天花板造型
	[HideInInspector]
	public bool isBeginDrawCeiling = false;
	/// <summary>
	/// True between setCeilingOpenDrawState(true) and setCeilingOpenDrawState(false); that method
	/// reads it to choose between rebuilding meshes and tearing down edge objects.
	/// </summary>
	[HideInInspector]
	public bool isDrawCeilingState = false;
	/// <summary>
	/// The partition being dragged; CreateCeilingBegin creates it, and once CreateCeilingEnd
	/// accepts it the same instance is stored in the room and in currentCeilingPartitions.
	/// </summary>
	private CeilingPartitionDto drawCeilingDto = null;
	/// <summary>
	/// The room chosen by setCeilingOpenDrawState; CreateCeilingBegin, FineTuningCeilingBounds and
	/// DeleteCeilingPartition dereference it without a null check, so that method must have found a
	/// room first.
	/// </summary>
	private RoomDto currentRoom = null;
	/// <summary>
	/// Partitions added since the last setCeilingOpenDrawState call; it drives the 1/0 feedback and
	/// decides which partitions ExitCeilingPartitionDelete removes.
	/// </summary>
	private List<CeilingPartitionDto> currentCeilingPartitions = new List<CeilingPartitionDto>();
	/// <summary>
	/// Cleared when CreateCeilingBegin rejects the press against the room walls, so
	/// CreateCeilingUpDate and CreateCeilingEnd ignore the rest of that drag.
	/// </summary>
	private bool isCreate = true;
	/// <summary>
	/// Orbit yaw, pitch and camera position are saved on entering draw mode and restored on leaving
	/// it.
	/// </summary>
	private float idealYaw;
	private float idealPitch = 90f;
	private Vector3 OldCameraVec = default(Vector3);
	/// <summary>
	/// 开始绘画 初始化Dto
	/// </summary>
	public void CreateCeilingBegin()
	{

		CHous3D_UndoAndRedo.isRecordHave3D = true;

		// The screen point is converted with the orthographic camera, so worldPoint.x and
		// worldPoint.z are floor-plan coordinates; they are multiplied by exceptNum only for the
		// wall test, while the DTO keeps unscaled values.
		Vector3 mousePostion = Input.mousePosition;
		Vector3 worldPoint = GlobalObject.camera3D.ScreenToWorldPoint(mousePostion);
		bool isLigal = ShareMethods.TriangleInPolygonOuterOther(currentRoom.WallGUIDList, new Vector2(worldPoint.x, worldPoint.z) * ShareMethods.exceptNum);
		if(isLigal)
		{
			isCreate = false;
		}
		else
		{
            isCreate = true;

			drawCeilingDto = new CeilingPartitionDto();

			drawCeilingDto.GUID = Guid.NewGuid().ToString();

			// All four corners start at the press point. Corner 0 stays there, and
			// CreateCeilingUpDate never writes corner 1's y or corner 3's x, so those keep the
			// press coordinates and the shape stays an axis-aligned rectangle.
			for (int i = 0; i < 4; i++)
			{
				CeilingPartitionPointDto ceilingPartitionPointDto = new CeilingPartitionPointDto();
				ceilingPartitionPointDto.GUID = Guid.NewGuid().ToString();
				ceilingPartitionPointDto.x = worldPoint.x;
				ceilingPartitionPointDto.y = worldPoint.z;
				drawCeilingDto.CeilingPartitionPointList.Add(ceilingPartitionPointDto);
			}
		}

	}

	//绘制过程中
	public void CreateCeilingUpDate()
	{
		if (!isCreate)
		{
			return;
		} else if (drawCeilingDto == null || currentRoom == null)
		{
			return;
		}
		Vector3 mousePostion = Input.mousePosition;
		
		Vector3 worldPoint = GlobalObject.camera3D.ScreenToWorldPoint(mousePostion);

		// Builds the candidate rectangle from the fixed corner and the mouse: pressing at (1, 2)
		// and moving to (4, 5) gives corners (1, 2), (4, 2), (4, 5), (1, 5), each multiplied by
		// exceptNum for the overlap test.
		List<Vector2> list = new List<Vector2>();
		list.Add(new Vector2((float)drawCeilingDto.CeilingPartitionPointList[0].x, (float)drawCeilingDto.CeilingPartitionPointList[0].y) * ShareMethods.exceptNum);
		list.Add(new Vector2(worldPoint.x, (float)drawCeilingDto.CeilingPartitionPointList[1].y) * ShareMethods.exceptNum);
		list.Add(new Vector2(worldPoint.x, worldPoint.z) * ShareMethods.exceptNum);
		list.Add(new Vector2((float)drawCeilingDto.CeilingPartitionPointList[3].x, worldPoint.z) * ShareMethods.exceptNum);

		bool isHave = ISContainsCeilingPartitions(drawCeilingDto, currentRoom,list);

		// The data changes only when the candidate overlaps nothing, so dragging into another
		// partition or across a wall leaves the last valid rectangle on screen.
		if (!isHave)
		{
			drawCeilingDto.CeilingPartitionPointList[1].x = worldPoint.x;

			drawCeilingDto.CeilingPartitionPointList[2].y = worldPoint.z;
			drawCeilingDto.CeilingPartitionPointList[2].x = worldPoint.x;
			drawCeilingDto.CeilingPartitionPointList[3].y = worldPoint.z;

			RefreshCeilingPartitionMesh(drawCeilingDto);
		}
	}



	//绘制结束
	public void CreateCeilingEnd()
	{
		if (!isCreate)
		{
			return;
		} else if (drawCeilingDto == null)
		{
			return;
		}
		// Side lengths are measured from corner 0 to 1 and from 1 to 2, which are the rectangle's
		// width and depth.
		Vector2 firstCorner = new Vector2((float)drawCeilingDto.CeilingPartitionPointList[0].x, (float)drawCeilingDto.CeilingPartitionPointList[0].y);
		Vector2 secondCorner = new Vector2((float)drawCeilingDto.CeilingPartitionPointList[1].x, (float)drawCeilingDto.CeilingPartitionPointList[1].y);
		Vector2 thirdCorner = new Vector2((float)drawCeilingDto.CeilingPartitionPointList[2].x, (float)drawCeilingDto.CeilingPartitionPointList[2].y);

		float sideFirstLenDistance = Vector2.Distance(firstCorner, secondCorner);

		float sideSecondLenDistance = Vector2.Distance(secondCorner, thirdCorner);

		// A drag shorter than 0.05 on either side, such as a click with no movement (both lengths
		// 0), is discarded: its floor and edge objects are destroyed and it never enters the
		// room's list.
		if (sideFirstLenDistance < 0.05f || sideSecondLenDistance < 0.05f)
		{
			//删除
			GameObject gobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, drawCeilingDto.GUID);
			if (gobj !=null)
			{
				Destroy(gobj);
			}
			foreach (var item in drawCeilingDto.CeilingPartitionPointList)
			{
				GameObject pointGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, item.GUID);
				if (pointGObj != null)
				{
                    Destroy(pointGObj);

                }
			}
		}
		else
		{

            if (currentRoom == null)
            {
                return;
            }
            // The accepted partition joins the room data and the session list; the session list is
            // what ExitCeilingDrawFeedbackInformation counts and ExitCeilingPartitionDelete
            // removes.
            currentRoom.CeilingPartitionList.Add(drawCeilingDto);
			
			currentCeilingPartitions.Add(drawCeilingDto);

		}

		// The drawing flag is reset only here and in BeingDrawCeilingPartition; the scene
		// controller is then notified that the stroke ended.
		isBeginDrawCeiling = false;
		CSencesController.Instance.fnDrawCeilingPartitionEnd();
	}

    //退出设计 删除在此新绘制的天花板造型
    public void ExitCeilingPartitionDelete()
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;

		// Iterates backwards because DeleteCeilingPartition removes each entry from
		// currentCeilingPartitions; a partition whose floor object cannot be found is left in
		// place.
		for (int i = currentCeilingPartitions.Count - 1; i >= 0; i--)
		{
			CeilingPartitionDto cpDto = currentCeilingPartitions[i];

			GameObject gobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, cpDto.GUID);
			if (gobj != null)
			{
				DeleteCeilingPartition(gobj);
			}
		}

	}

	//退出设计，反馈1:表示新绘制了天花板；0：没有
	public void ExitCeilingDrawFeedbackInformation()
	{
		// Reports "1" if any partition was added since draw mode was last opened or closed,
		// otherwise "0".
		if (currentCeilingPartitions.Count > 0)
		{
			CSencesController.Instance.fnExitCeilingDrawFeedbackInformation("1");
		}
		else
		{
			CSencesController.Instance.fnExitCeilingDrawFeedbackInformation("0");
		}
	}

	//开始天花板绘制
	public void BeingDrawCeilingPartition(string value)
	{
		CHous3D_UndoAndRedo.isRecordHave3D = true;
		// Only the exact string "true" turns drawing on; any other value, including null, turns it
		// off.
		if (value == "true")
        {
			isBeginDrawCeiling = true;
		} else
        {
			isBeginDrawCeiling = false;
		}
	}

	//刷新天花板绘制的造型
	public void RefreshCeilingPartitionMesh(CeilingPartitionDto _drawCeilingDto)
	{

		// boLine collects the four corners for the floor polygon; it is filled before the NaN
		// checks below, so the floor always gets every corner even when an edge strip is skipped.
		Vector2[] boLine = new Vector2[4];

		for (int i = 0; i < _drawCeilingDto.CeilingPartitionPointList.Count; i++)
		{
			CeilingPartitionPointDto cpData = _drawCeilingDto.CeilingPartitionPointList[i];

			CeilingPartitionPointDto cpAfterDta = null;
			// Edge i runs from corner i to corner i+1, wrapping from corner 3 back to corner 0, so
			// the loop assumes exactly four corners.
			if (i == 3)
			{
				cpAfterDta = _drawCeilingDto.CeilingPartitionPointList[0];
			} else
			{
				cpAfterDta = _drawCeilingDto.CeilingPartitionPointList[i + 1];
			}

			// Edge objects are found or created by the starting corner's GUID, which is how
			// FineTuningCeilingBounds later maps a selected edge back to its two corners.
			GameObject gobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent,cpData.GUID);

			if (gobj == null)
			{
				gobj = new GameObject();
				gobj.tag = "CeilingPartition";	
				gobj.name = cpData.GUID;
				gobj.AddComponent<MeshFilter>();
				gobj.AddComponent<MeshRenderer>();				
				gobj.transform.parent = GlobalObject.CeilingPartitionParent.transform;
				gobj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

                gobj.layer = 22;

			}

			gobj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;

			Vector2 edgeStart = new Vector2((float)cpData.x, (float)cpData.y);
			boLine[i] = edgeStart;
			Vector2 edgeEnd = new Vector2((float)cpAfterDta.x, (float)cpAfterDta.y);

			float marginDistance = 0.05f;

			// getp receives the edge and the 0.05 margin. Its four result points are re-measured
			// in pairs through GetPointByMarginSegmentBeginPointTo2D, the first pair with their
			// mutual distance plus the margin and the second with it minus the margin, giving the
			// strip quad for this edge.
			Vector2[] pPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(edgeStart, edgeEnd, marginDistance);

			Vector2[] transformationPoints = new Vector2[4];
			transformationPoints[0] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(pPoints[1], pPoints[0], Vector2.Distance(pPoints[1], pPoints[0]) + marginDistance);
			transformationPoints[1] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(pPoints[0], pPoints[1], Vector2.Distance(pPoints[0], pPoints[1]) + marginDistance);
			transformationPoints[2] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(pPoints[3], pPoints[2], Vector2.Distance(pPoints[3], pPoints[2]) - marginDistance);
			transformationPoints[3] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(pPoints[2], pPoints[3], Vector2.Distance(pPoints[2], pPoints[3]) - marginDistance);

			// If any strip coordinate is NaN, this edge's mesh is not rebuilt and the loop moves
			// on to the next edge.
			if (float.IsNaN(transformationPoints[0].x) || float.IsNaN(transformationPoints[1].x) ||
				float.IsNaN(transformationPoints[2].x) ||
				float.IsNaN(transformationPoints[3].x))
			{
				continue;
			}
			if (float.IsNaN(transformationPoints[0].y) || float.IsNaN(transformationPoints[1].y) ||
				float.IsNaN(transformationPoints[2].y) ||
				float.IsNaN(transformationPoints[3].y))
			{
				continue;
			}

			// In a drawn rectangle, edges 0 and 2 run along x and edges 1 and 3 along z; the flag
			// tells setCeilingGObjMesh which way to lay the collider.
			bool isODD = true;
			if (i % 2 != 0)
			{
				isODD = false;
			}	

			setCeilingGObjMesh(gobj, transformationPoints,false, isODD);
		}

		//地板
		GameObject floorGobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent,_drawCeilingDto.GUID);
			
		// The floor object is named by the partition GUID and tagged so that FineTuningCeiling
		// routes it to FineTuningCeilingFloor and DeleteCeilingPartition can find it.
		if ( floorGobj == null)
		{
			floorGobj = new GameObject();
			floorGobj.tag = "CeilingPartitionFloor";
			floorGobj.name = _drawCeilingDto.GUID;
			floorGobj.AddComponent<MeshFilter>();
			floorGobj.AddComponent<MeshRenderer>();
			floorGobj.transform.parent = GlobalObject.CeilingPartitionParent.transform;
			floorGobj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");

            floorGobj.layer = 22;
		}

		floorGobj.GetComponent<Renderer>().material.color = new Color(0.6796875f, 0.6796875f, 0.6796875f, 0.6796875f);

		// The floor uses the raw corners, while the edges used their strip quads.
		setCeilingGObjMesh(floorGobj, boLine, true, false);
    }


	/// <summary>
	/// 设置单个生成的墙
	/// <summary>
	public void setCeilingGObjMesh(GameObject ceilingGObj, Vector2[] boLine,bool isFloor, bool isOddEven)
	{
		// Needs at least four points in boLine: only boLine[0] to boLine[3] become vertices, and
		// the UV array is written up to index 3.
		List<Vector3> vector3s = new List<Vector3>();

		// Vertices sit at the room height plus 0.01, with 0.02 more taken off for the floor: at a
		// room height of 2.8, edge strips are at 2.81 and the floor at 2.79.
		float num = 0;
		if (isFloor)
		{
			num = 0.02f;
		}


		// The height comes from the room named by ShareMethods.currentClickRoomGUID, not from
		// currentRoom.
		RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

		vector3s.Add(new Vector3(boLine[0].x, ShareMethods.returnRoomHeight(roomDto) + 0.01f - num, boLine[0].y));
		vector3s.Add(new Vector3(boLine[1].x, ShareMethods.returnRoomHeight(roomDto) + 0.01f - num, boLine[1].y));
		vector3s.Add(new Vector3(boLine[2].x, ShareMethods.returnRoomHeight(roomDto) + 0.01f - num, boLine[2].y));
		vector3s.Add(new Vector3(boLine[3].x, ShareMethods.returnRoomHeight(roomDto) + 0.01f - num, boLine[3].y));

		//从新计算创建，是用来刷新互动的生成的包围盒

		ceilingGObj.transform.localScale = new Vector3(1, 1, 1);

		Vector2[] newUV = new Vector2[vector3s.Count];
		// Triangle indices come from TriangulatePolygon on the 2D outline; the UVs map corners 0
		// to 3 onto the corners of the unit square.
		int[] pm = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(boLine);


		newUV[3] = new Vector2(0, 0);
		newUV[2] = new Vector2(1, 0);
		newUV[1] = new Vector2(1, 1);
		newUV[0] = new Vector2(0, 1);


		MeshFilter wmf = null;
		if (ceilingGObj.GetComponent<MeshFilter>() == null)
		{
			wmf = ceilingGObj.AddComponent<MeshFilter>();
		}
		else
		{
			wmf = ceilingGObj.GetComponent<MeshFilter>();
		}

		if (ceilingGObj.GetComponent<MeshRenderer>() == null)
		{
			ceilingGObj.AddComponent<MeshRenderer>();
		}

		// Old box colliders are destroyed before one new box is added, so the object ends up with
		// a single collider for its current shape once Unity's deferred Destroy runs at the end of
		// the frame.
		BoxCollider[] boxs = ceilingGObj.GetComponents<BoxCollider>();
		foreach (var item in boxs)
		{
			Destroy(item);
		}

		BoxCollider meshCollider = ceilingGObj.AddComponent<BoxCollider>();

		// w1 is the length of side 0–1 and w2 the length of side 1–2; the collider centre is the
		// mean of the four vertices.
		float w1Distance = Vector2.Distance(boLine[0], boLine[1]);

		float w2Distance = Vector2.Distance(boLine[2], boLine[1]);

		//计算包围盒中心点
		Vector3 centerPoint = new Vector3();
		foreach (var item in vector3s)
		{
			centerPoint = centerPoint + item;
		}
		centerPoint = centerPoint / vector3s.Count;

		meshCollider.center = centerPoint;

		// Floor boxes are 0.1 thick and follow the two side lengths. Edge boxes are 0.2 thick with
		// w2 tripled; odd-flagged edges put w1 on x, while the others put it on z.
		if (isFloor)
		{
			meshCollider.size = new Vector3(w1Distance, 0.1f, w2Distance);
		} else if (isOddEven)
		{
			meshCollider.size = new Vector3(w1Distance, 0.2f, w2Distance * 3);
		} else
		{
			meshCollider.size = new Vector3(w2Distance * 3, 0.2f, w1Distance);
		}
		wmf.mesh = ShareMethods.DrawMesh(vector3s.ToArray(), newUV, pm);

	}

	//绘制顺逆时针调整 isWise true 顺时针
	public void setCeilingGObjClockwise(GameObject ceilingGObj,bool isWise)
	{
		// Rebuilds the mesh from its own current vertices, so position is kept; it assumes at
		// least four vertices because of the UV writes.
		ceilingGObj.GetComponent<Renderer>().material.color = new Color(0.8f, 0.8f, 0.8f, 1f);

		MeshFilter wmf = ceilingGObj.GetComponent<MeshFilter>();


		List<Vector3> vector3s = new List<Vector3>();
		Vector2[] boLine = new Vector2[wmf.mesh.vertices.Length];
		for (int i = 0; i < wmf.mesh.vertices.Length; i++)
		{
			vector3s.Add(wmf.mesh.vertices[i]);
			boLine[i] = new Vector2(vector3s[i].x, vector3s[i].z);
		}

		Vector2[] newUV = new Vector2[vector3s.Count];


		int[] originPm = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(boLine);
		int[] pm = new int[originPm.Length];
		// Reversing the whole index array reverses each triangle's winding: [0,1,2,0,2,3] becomes
		// [3,2,0,2,1,0], the same two triangles facing the other way. With isWise true the indices
		// are copied unchanged.
		if (!isWise)
		{

			for (int i = originPm.Length - 1; i >= 0; i--)
			{
				pm[originPm.Length - 1 - i] = originPm[i];
			}
		}
		else
		{
			for (int i = 0; i < originPm.Length; i++)
			{
				pm[i] = originPm[i];
			}
		}

		newUV[3] = new Vector2(0, 0);
		newUV[2] = new Vector2(1, 0);
		newUV[1] = new Vector2(1, 1);
		newUV[0] = new Vector2(0, 1);

		wmf.mesh = ShareMethods.DrawMesh(vector3s.ToArray(), newUV, pm);

		// The collider is rebuilt as in the floor case of setCeilingGObjMesh, 0.1 thick.
		BoxCollider[] boxs = ceilingGObj.GetComponents<BoxCollider>();
		foreach (var item in boxs)
		{
			Destroy(item);
		}

		BoxCollider meshCollider = ceilingGObj.AddComponent<BoxCollider>();

		float w1Distance = Vector2.Distance(boLine[0], boLine[1]);

		float w2Distance = Vector2.Distance(boLine[2], boLine[1]);

		//计算包围盒中心点
		Vector3 centerPoint = new Vector3();
		foreach (var item in vector3s)
		{
			centerPoint = centerPoint + item;
		}
		centerPoint = centerPoint / vector3s.Count;

		meshCollider.center = centerPoint;
		meshCollider.size = new Vector3(w1Distance, 0.1f, w2Distance);

	}

	/// <summary>
	/// 微调
	/// </summary>
	public GameObject currentChooseCeilingObj = null;


	//微调值 up down left right
	public void FineTuningCeiling(string value)
	{
		// Each call moves by 0.01, up and down along z and left and right along x; an unknown
		// value leaves a zero vector, which still runs the overlap test and refresh.
		Vector3 pNewVec = new Vector3(0.0f, 0.0f, 0.0f);
		float mNum = 0.01f;
		switch (value)
		{
			case "up":
				pNewVec = new Vector3(0.0f, 0.0f, mNum);
				break;
			case "down":
				pNewVec = new Vector3(0.0f, 0.0f, (0.0f - mNum));
				break;
			case "left":
				pNewVec = new Vector3((0.0f - mNum), 0.0f, 0.0f);
				break;
			case "right":
				pNewVec = new Vector3(mNum, 0.0f, 0.0f);
				break;
			default:
				break;
		}


        if (currentChooseCeilingObj != null)
        {
            // Floor objects (tag CeilingPartitionFloor) move the whole partition; any other
            // selected object is treated as an edge, and only that edge moves.
            if (currentChooseCeilingObj.tag.Contains("Floor"))
            {
                FineTuningCeilingFloor(currentChooseCeilingObj, pNewVec);
            }
            else
            {
                FineTuningCeilingBounds(currentChooseCeilingObj, pNewVec);
            }
        }
    }

	/// <summary>
	/// 微调天花板造型
	/// </summary>
	/// <param name="currentObj">Current object.</param>
	/// <param name="cNewVec">C new vec.</param>
	public void FineTuningCeilingBounds(GameObject currentObj, Vector3 cNewVec)
	{
		CHous3D_UndoAndRedo.isRecordHave3D = true;
		if (currentObj != null)
		{
			//用绑定点guid，查找选中的点属于哪个dto
			CeilingPartitionDto ceilingPartitionDto = null;

			CeilingPartitionPointDto edgeStartPoint = null;
			CeilingPartitionPointDto edgeEndPoint = null;

			// The selected edge object's name is its starting corner GUID; the matching corner and
			// the next one (corner 0 after corner 3) are the two points that will move.
			foreach (var currentCPD in currentRoom.CeilingPartitionList)
			{
				for (int i = 0; i < currentCPD.CeilingPartitionPointList.Count; i++)
				{
					CeilingPartitionPointDto cp = currentCPD.CeilingPartitionPointList[i];
					if (currentObj.name == cp.GUID)
					{
						ceilingPartitionDto = currentCPD;
						edgeStartPoint = cp;
						if (i == 3)
						{
							edgeEndPoint = currentCPD.CeilingPartitionPointList[0];
						}
						else
						{
							edgeEndPoint = currentCPD.CeilingPartitionPointList[i + 1];
						}
						break;
					}
				}
				if (ceilingPartitionDto != null)
				{
					break;
				}
			}

			if (ceilingPartitionDto == null || edgeStartPoint==null|| edgeEndPoint ==null)
			{
				return;
			}

			List<Vector2> list = new List<Vector2>();

			for (int i = 0; i < ceilingPartitionDto.CeilingPartitionPointList.Count; i++)
			{
				CeilingPartitionPointDto cp = ceilingPartitionDto.CeilingPartitionPointList[i];
				if (cp.GUID == edgeStartPoint.GUID || edgeEndPoint.GUID == cp.GUID)
				{
						Vector2 start = new Vector2((float)edgeStartPoint.x, (float)edgeStartPoint.y);
						Vector2 end = new Vector2((float)edgeEndPoint.x, (float)edgeEndPoint.y);
						float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);
						
						float x = (float)cp.x;
						float y = (float)cp.y;

						// Angles below 45, between 135 and 225, or above 315 mark a mostly
						// horizontal edge, which moves only along z; other edges move only along
						// x. Pressing left on a horizontal edge therefore changes nothing, since
						// cNewVec.z is 0.
						if (angle<45 || (angle<225 && angle>135) || angle > 315)
						{
							y = (float)cp.y + cNewVec.z;
						} else
						{
							x = (float)cp.x + cNewVec.x;
						}

						// The candidate outline holds every corner, with the two edge corners
						// shifted, all multiplied by exceptNum for the overlap test.
						list.Add(new Vector2(x, y)* ShareMethods.exceptNum);
				} else
				{
					list.Add(new Vector2((float)cp.x, (float)cp.y) * ShareMethods.exceptNum);
				}
			}

			bool isHave = ISContainsCeilingPartitions(ceilingPartitionDto, currentRoom, list);
			if (!isHave)
			{
				if (edgeStartPoint != null)
                {
					Vector2 start = new Vector2((float)edgeStartPoint.x, (float)edgeStartPoint.y);
					Vector2 end = new Vector2((float)edgeEndPoint.x, (float)edgeEndPoint.y);
					float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(start, end);

					// Moving both ends of the edge also stretches the two neighbouring edges,
					// because they share these corner DTOs; RefreshCeilingPartitionMesh redraws
					// all four edges.
					if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
					{
						edgeStartPoint.y = edgeStartPoint.y + cNewVec.z;
						edgeEndPoint.y = edgeEndPoint.y + cNewVec.z;
					} else
					{
                        edgeStartPoint.x = edgeStartPoint.x + cNewVec.x;
						edgeEndPoint.x = edgeEndPoint.x + cNewVec.x;
					}

					RefreshCeilingPartitionMesh(ceilingPartitionDto);
				}
			}
		}
	}

	//微调天花板 地面
	public void FineTuningCeilingFloor(GameObject currentObj, Vector3 cNewVec)
	{
		CHous3D_UndoAndRedo.isRecordHave3D = true;
		if (currentObj != null && currentRoom != null)
		{
			//用绑定点guid，查找选中的点属于哪个dto
			CeilingPartitionDto ceilingPartitionDto = null;
			// Partitions are matched by the floor object's name, which equals the partition GUID.
			foreach (var currentCPD in currentRoom.CeilingPartitionList)
			{
				if (currentCPD == null)
				{
					continue;
				}
				if (currentObj.name == currentCPD.GUID)
				{
					ceilingPartitionDto = currentCPD;
					break;
				}
			}

			if (ceilingPartitionDto != null)
			{
				List<Vector2> list = new List<Vector2>();
				for (int i = 0; i < ceilingPartitionDto.CeilingPartitionPointList.Count; i++)
				{
					CeilingPartitionPointDto cp = ceilingPartitionDto.CeilingPartitionPointList[i];
					if (cp == null)
					{
						continue;
					}
					// Every corner is shifted by the same x and z step, and the whole candidate is
					// tested before any corner is written, so a blocked move changes nothing.
					list.Add(new Vector2(((float)cp.x + cNewVec.x), (float)cp.y + cNewVec.z) * ShareMethods.exceptNum);
				}
				bool isHave = ISContainsCeilingPartitions(ceilingPartitionDto, currentRoom, list);
				if (!isHave)
				{
					for (int i = 0; i < ceilingPartitionDto.CeilingPartitionPointList.Count; i++)
					{
						CeilingPartitionPointDto cp = ceilingPartitionDto.CeilingPartitionPointList[i];
						if (cp == null)
						{
							continue;
						}
						cp.x = cp.x + cNewVec.x;
						cp.y = cp.y + cNewVec.z;
					}
					RefreshCeilingPartitionMesh(ceilingPartitionDto);
				}
			}
		}
	}
	//删除天花板造型
	public void DeleteCeilingPartition(GameObject currentObj)
	{
		CHous3D_UndoAndRedo.isRecordHave3D = true;
		if (currentObj != null)
		{
			//用绑定点guid，查找选中的点属于哪个dto
			CeilingPartitionDto ceilingPartitionDto = null;
			// Only a floor object matches here, because edge objects are named by corner GUIDs;
			// passing an edge object deletes nothing.
			foreach (var currentCPD in currentRoom.CeilingPartitionList)
			{
				if (currentCPD == null)
				{
					continue;
				}
				if (currentObj.name == currentCPD.GUID)
				{
					ceilingPartitionDto = currentCPD;
					break;
				}
			}
			
			if (ceilingPartitionDto != null)
			{
				GameObject gobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, ceilingPartitionDto.GUID);
                Destroy(gobj);

				// Removes every edge object after the floor object, then drops the DTO from the
				// room and from the session list.
				foreach (var item in ceilingPartitionDto.CeilingPartitionPointList)
				{
					if (item != null)
					{
						GameObject gObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, item.GUID);
						Destroy(gObj);
					}
				}

				currentRoom.CeilingPartitionList.Remove(ceilingPartitionDto);
				
				if (currentCeilingPartitions.Contains(ceilingPartitionDto))
				{
					currentCeilingPartitions.Remove(ceilingPartitionDto);
				}

			}
		}

	}


	/// <summary>
	/// 打开天花板设计
	/// </summary>
	public void setCeilingOpenDrawState(bool isDraw)
	{
		ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState isDraw = " + isDraw);

		// The session list is cleared on both entry and exit, so feedback and exit deletion cover
		// only partitions drawn since the last call.
		currentCeilingPartitions.Clear();

        isDrawCeilingState = isDraw;

		// Drawing uses an orthographic camera; the orbit's angles and the camera position are
		// saved on entry and written back on exit.
		GlobalObject.camera3D.GetComponent<Camera>().orthographic = isDraw;

		//调用常用视角时候，为orthographic赋值，arc赋值
		if (isDraw)
		{
			idealYaw = GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw;
			idealPitch = GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch;
			OldCameraVec = GlobalObject.camera3D.transform.position;

			//设置俯视角度
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 90f;
		}else
        {

			GlobalObject.camera3D.transform.position = OldCameraVec;
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = idealYaw;
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = idealPitch;
		}
		// Orbit control is off while drawing, so the fixed top-down view is not overridden.
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(!isDraw);

        //获取为空，是因为用户没有选择房间，系统处理到当前的房间
        currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
		// When the project has exactly one room, that room is used even if a different GUID was
		// clicked.
		if (ShareMethods.currentProgramData.RoomList.Count == 1)
		{
			currentRoom = ShareMethods.currentProgramData.RoomList[0];
		}


		ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState 111");

		if (isDraw && currentRoom != null)
		{
			// Room points are stored multiplied by exceptNum, so they are divided back before
			// averaging; the camera is centred over the mean corner, 0.5 above the room height.
			float x = 0;
			float y = 0;
			foreach (var item in currentRoom.PointGUIDList)
			{
				RoomPointDto  roomPointDto = ShareMethods.GetPointDataByGUID(item);
				if (roomPointDto != null)
				{
					x = x + (float)roomPointDto.x / ShareMethods.exceptNum;
					y = y + (float)roomPointDto.y / ShareMethods.exceptNum;
				}
			}

			x = x / currentRoom.PointGUIDList.Count;
			y = y / currentRoom.PointGUIDList.Count;
			GlobalObject.camera3D.transform.position = new Vector3(x, ShareMethods.returnRoomHeight(currentRoom) + 0.5f, y);
		}

		// The camera is pointed straight down in both modes.
		GlobalObject.camera3D.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

		ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState 222");

		if (isDrawCeilingState)
		{

			// Entering draw mode rebuilds every partition of the room, recreating its edge
			// objects.
			if (currentRoom != null && currentRoom.CeilingPartitionList != null)
			{
				foreach (var drawCeilingDto in currentRoom.CeilingPartitionList)
				{
					if (drawCeilingDto == null)
					{
						continue;
					}
					RefreshCeilingPartitionMesh(drawCeilingDto);
				}
			}

		}else
        {

			// Leaving draw mode keeps only the floor objects: setCeilingGObjClockwise reverses
			// their triangle order and recolours them, and every edge object is destroyed.
			if (currentRoom != null&&currentRoom.CeilingPartitionList != null)
			{
				foreach (var cpDto in currentRoom.CeilingPartitionList)
				{
					if (cpDto == null)
					{
						continue;
					}

					GameObject ceilingGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent,cpDto.GUID);
					if (ceilingGObj != null)
					{
						setCeilingGObjClockwise(ceilingGObj, false);
					}

					foreach (var item in cpDto.CeilingPartitionPointList)
					{
						if (item == null)
						{
							continue;
						}

						GameObject gobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, item.GUID);

						if (gobj != null)
						{
							Destroy(gobj);
						}
					}




				}
			}

			DrawWallSizeInfo.current.WeldeFenChooseEnd();


		}

		ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState 333");

		// Non-deleted type 0 products whose room GUID occurs within the clicked room GUID string
		// go to layer 15 while drawing. When leaving, they go back to 23 for mini-version products
		// and to 0 for the rest.
		foreach (var item in CHouse3D.FurnitureInfoList)
		{
			if (item == null)
			{
				continue;
			}

			if (item.myType == 0)
			{


				RoomProductDto rpDto = item.GetMyProductDto();
				if (rpDto != null && rpDto.DeleteStatus == 0)
				{
					//判断家居是否在当前的房间里面，不是就过滤
					if (rpDto.RoomDtoGuid!=null&&ShareMethods.currentClickRoomGUID.Contains(rpDto.RoomDtoGuid))
					{
						Transform[] transChildren = item.furniture.GetComponentsInChildren<Transform>();
						foreach (var tc in transChildren)
						{
							if (!isDraw)
							{

								if (rpDto.isMiniVersion)
								{
									tc.gameObject.layer = 23;
								}
								else
								{
									tc.gameObject.layer = 0;
								}

							}
							else
							{
								tc.gameObject.layer = 15;

							}
						}
					}

				}
			}
		}
		if (isDraw)
		{
			// Entering draw mode reactivates every child of the partition parent.
			for (var i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
			{
				GameObject itemObj = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
				if (itemObj != null)
				{
					itemObj.SetActive(true);
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState end");
	}

	//天花板造型，是否与其他物体碰撞重和
	public bool ISContainsCeilingPartitions(CeilingPartitionDto cpDto, RoomDto room, List<Vector2> newPoints)
	{
		// Returns true at the first conflict found. The new points are checked against every other
		// partition of the room (the one sharing cpDto's GUID is skipped) and against the room
		// walls; all coordinates must already be multiplied by exceptNum.
		bool isHave = false;
		for (int i = 0; i < newPoints.Count; i++)
		{
			if (isHave)
			{
				break;
			}
			Vector2 v2 = newPoints[i];
			//当前加的墙 第一个点所在的面积上 存在其他的墙困住的问题
			foreach (var cp in room.CeilingPartitionList)
			{
				if (isHave)
				{
					break;
				}
				//剔除自身
				if (cpDto.GUID != cp.GUID)
				{
					List<Vector2> worldPoints = new List<Vector2>();
					//点重合判断
					for (int j = 0; j < cp.CeilingPartitionPointList.Count; j++)
					{
						Vector2 cpx = new Vector2((float)cp.CeilingPartitionPointList[j].x, (float)cp.CeilingPartitionPointList[j].y) * ShareMethods.exceptNum;
						worldPoints.Add(cpx);

						// For the first new point only, each corner of the other partition is
						// tested with isInPolygonOuterByVecs against the new outline; a false
						// result counts as overlap.
						if (i == 0 && (!ShareMethods.isInPolygonOuterByVecs(newPoints, cpx)))
						{
							isHave = true;
						}
						if (isHave)
						{
							break;
						}
					}
					if (isHave)
					{
						break;
					}
					// Each new point is then tested against the other partition's outline, and a
					// false result there also counts as overlap.
					if ((!ShareMethods.isInPolygonOuterByVecs(worldPoints, v2)))
					{
						isHave = true;
					}
				}
			}
			// A true room-wall result for any new point is also a conflict; CreateCeilingBegin
			// uses the same test to reject a press.
			if (ShareMethods.TriangleInPolygonOuterOther(room.WallGUIDList, newPoints[i]))
			{
				isHave = true;
			}
		}
		return isHave;
	}
}
