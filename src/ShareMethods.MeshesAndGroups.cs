/*
 * Computes texture UVs for wall, skirting-line ("yaoxian") and floor meshes so a tiled texture
 * repeats according to its real size. It also switches the 3D orbit camera, finds data objects by
 * GUID in the room, wall and product lists of currentProgramData, shows or hides other rooms in
 * 2D, finds polygon centres, and builds product groups. Each UV method writes the chosen size into
 * the matching data object as "width_height". It then measures the mesh, shifts the UVs so they
 * start at zero, scales them to 0..1, multiplies by the repeat count and rebuilds the mesh with
 * DrawMesh. addGroup must create the 2D parent node before setGroupRealSize runs, because that
 * method looks the node up and does nothing without it.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

/// <summary>
/// 共享的方法
/// </summary>
public partial class ShareMethods : MonoBehaviour
{
	#region 3D刷新
	/// <summary>
	/// 刷新壁纸面片贴图
	/// </summary>
	/// <param name="meshGObj">选中的壁纸物体</param>
	/// <param name="width">壁纸的真实宽度</param>
	/// <param name="height">壁纸的真实高度</param>
	/// <param name="houseHeight">房屋高度</param>
	public static void AccordingLengWidthRefreshMesh(GameObject meshGObj, double width, double height, double houseHeight) { AccordingLengWidthRefreshMesh(meshGObj, (float)width, (float)height, (float)houseHeight); }
	/// <summary>
	/// Horizontal repeats are texLeng / intWidth and vertical repeats are texHei / intHeight, and
	/// they become the largest U and V. Example: if the scale product turns the mesh extent into
	/// 3000 and intWidth is 600, paperWidth is 5 and U runs from 0 to 5, so the texture repeats
	/// five times.
	/// </summary>
	public static void AccordingLengWidthRefreshMesh(GameObject meshGObj, float width, float height, float houseHeight)
	{
		shareMethods.AddDiagnosisLogStrMessage("AccordingLengWidthRefreshMesh");

		// These truncated sizes drive the tiling; they may be replaced below by the tile default
		// or the 256x1024 case.
		int intWidth = (int)width;
		int intHeight = (int)height;
		RoomWallDto curWall = null;
		// Skirting-line pieces keep their data on the FurnitureInfo3D component, and the size is
		// stored on that data's WallTex.
		if (meshGObj.CompareTag("yaoxianfenqu"))
		{
			YaoXianDto yaoxian = meshGObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
			curWall = GetWallDataByGUID(yaoxian.WallGUID);
			{
				//铺砖
				if (yaoxian.WallTex.TexSize == "699_699")
				{
					// A stored size of exactly "699_699" triggers a product lookup; for the
					// default wall-tile sort the stored size and the tiling both become 600x300,
					// and the passed width and height are ignored.
					Products c_Products = CSencesController.Instance.fnGetProducts(yaoxian.WallTex.ProductID);
					if (c_Products.proSort == ProduceSortList.defaultQiangZhuanID)
					{ 
						yaoxian.WallTex.TexSize = "600_300";
						intWidth = 600;
						intHeight = 300;
					}
					else
					{
						// For other product sorts the passed size is stored and used for tiling
						// unchanged.
						yaoxian.WallTex.TexSize = (int)width + "_" + (int)height;
					}
				}
				else
				{
					yaoxian.WallTex.TexSize = (int)width + "_" + (int)height;
				}
			}
		}
		else if (meshGObj.CompareTag("Wall"))
		{
			// A wall mesh's parent object is named with the wall GUID, and a mesh name containing
			// "A" picks side A's texture before "B" is checked, so a name holding both letters
			// updates side A.
			curWall = GetWallDataByGUID(meshGObj.transform.parent.name);
			if (meshGObj.name.Contains("A"))
			{
				curWall.WallMeshATex.TexSize = (int)width + "_" + (int)height;
			}
			else if (meshGObj.name.Contains("B"))
			{
				curWall.WallMeshBTex.TexSize = (int)width + "_" + (int)height;
			}
		}

		// A 256x1024 texture is stretched instead of tiled: the width becomes 700 and intHeight
		// becomes texHei truncated to an int, so paperHeight comes out at about 1 and V spans the
		// wall height once.
		if (intWidth == 256 && intHeight == 1024)
		{
			intWidth = 700;
			intHeight = (int)(houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale);
		}
		MeshFilter mf = meshGObj.GetComponent<MeshFilter>();
		Vector3[] vers = mf.mesh.vertices;
		Vector2[] uvs = new Vector2[mf.mesh.vertices.Length];


		// Y is zeroed so the distance below is the diagonal of the bounding box in the XZ plane,
		// which counts the box's depth as well as its length.
		Vector3 minVec = mf.mesh.bounds.min;
		Vector3 maxVec = mf.mesh.bounds.max;
		minVec = new Vector3(minVec.x, 0, minVec.z);
		maxVec = new Vector3(maxVec.x, 0, maxVec.z);
		// The vertical extent uses houseHeight, not the mesh's own height, so every wall piece
		// tiles against the full room height.
		float texLeng = Vector3.Distance(minVec, maxVec) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
		float texHei = houseHeight * ShareMethods.exceptNum * ShareMethods.furnitureScale;
		float paperWidth = texLeng / intWidth;
		float paperHeight = texHei / intHeight;

		for (int i = 0; i < vers.Length; i++)
		{
			// U is each vertex's horizontal distance from the flattened min corner and V is its
			// raw height.
			uvs[i] = new Vector2(Vector3.Distance(minVec, new Vector3(vers[i].x, 0, vers[i].z)), vers[i].y);
		}
		//找到XY最小坐标
		float xmin = uvs[0].x;
		float ymin = uvs[0].y;
		float xmax = uvs[0].x;
		float ymax = uvs[0].y;
		// Finds the smallest U and V so the next loop can shift every UV to start at 0.
		for (int i = 0; i < uvs.Length; i++)
		{
			if (uvs[i].x < xmin)
			{
				xmin = uvs[i].x;
			}
			if (uvs[i].y < ymin)
			{
				ymin = uvs[i].y;
			}
		}
		for (int i = 0; i < uvs.Length; i++)
		{
			uvs[i] = new Vector2((uvs[i].x - xmin), (uvs[i].y - ymin));
		}
		//找到XY最大坐标
		xmax = uvs[0].x;
		ymax = uvs[0].y;
		// After the shift the largest U and V are the spans used to scale every UV into 0..1.
		for (int i = 0; i < uvs.Length; i++)
		{
			if (uvs[i].x > xmax)
			{
				xmax = uvs[i].x;
			}
			if (uvs[i].y > ymax)
			{
				ymax = uvs[i].y;
			}
		}
		for (int i = 0; i < uvs.Length; i++)
		{
			// Each UV is normalised by the mesh's own span and multiplied by the repeat count, so
			// the mesh's top edge gets the full vertical count even when the mesh is shorter than
			// houseHeight.
			uvs[i] = new Vector2((uvs[i].x / xmax) * paperWidth, (uvs[i].y / ymax) * paperHeight);
		}
		// The mesh is rebuilt from its own vertices and triangles with the new UVs and assigned
		// back to the filter.
		mf.mesh = DrawMesh(mf.mesh.vertices, uvs, mf.mesh.triangles);

		shareMethods.AddDiagnosisLogStrMessage("AccordingLengWidthRefreshMesh end");
	}

	/// <summary>
	/// 刷新地板面片贴图
	/// </summary>
	/// <param name="meshGObj">选中的地板物体</param>
	/// <param name="width">地板的真实宽度</param>
	/// <param name="height">地板的真实高度</param>
	/// <param name="isOld">是否使用旧的尺寸，用于恢复默认</param>
	public static void Refresh3DFloorMesh(GameObject meshGObj, double width, double height, bool isOld) { Refresh3DFloorMesh(meshGObj, (float)width, (float)height, isOld); }
	/// <summary>
	/// Floors lie in the XZ plane, so Z serves as the V axis here. With isOld true the stored
	/// TexSize is left alone and only the UVs are recomputed from the given size.
	/// </summary>
	public static void Refresh3DFloorMesh(GameObject meshGObj, float width, float height, bool isOld)
	{
		shareMethods.AddDiagnosisLogStrMessage("Refresh3DFloorMesh start");
		if (meshGObj.CompareTag("Floor"))
		{
			// Floor objects are named with their room GUID.
			RoomDto tempRoomDto = GetRoomDtoDataByGUID(meshGObj.name);
			if (!isOld)
			{
				tempRoomDto.FloorTex.TexSize = (int)width + "_" + (int)height;
			}
		}
		else if (meshGObj.CompareTag("boDaXianFenQu"))
		{
			FurnitureInfo3D furnitureInfo3D = meshGObj.GetComponent<FurnitureInfo3D>();
			if (!isOld)
			{
				furnitureInfo3D.boDaXianDto.FloorTex.TexSize = (int)width + "_" + (int)height;
			}
		}

		MeshFilter mf = meshGObj.GetComponent<MeshFilter>();
		Vector3[] vers = mf.mesh.vertices;
		Vector2[] uvs = new Vector2[mf.mesh.vertices.Length];
		// An empty mesh returns here, after TexSize has already been written above.
		if (vers.Length == 0 || uvs.Length == 0)
		{
			return;
		}

		//找到最小最大的XY坐标
		float xminOfVer = vers[0].x;
		float yminOfVer = vers[0].z;
		float xmaxOfVer = vers[0].x;
		float ymaxOfVer = vers[0].z;
		for (int i = 0; i < vers.Length; i++)
		{
			if (vers[i].x < xminOfVer)
			{
				xminOfVer = vers[i].x;
			}
			if (vers[i].z < yminOfVer)
			{
				yminOfVer = vers[i].z;
			}
			if (vers[i].x > xmaxOfVer)
			{
				xmaxOfVer = vers[i].x;
			}
			if (vers[i].z > ymaxOfVer)
			{
				ymaxOfVer = vers[i].z;
			}
		}

		//原始贴图像素换算的物体大小
		float meshWidth = (xmaxOfVer - xminOfVer) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
		float meshTall = (ymaxOfVer - yminOfVer) * ShareMethods.exceptNum * ShareMethods.furnitureScale;

		int intWidth = (int)width;
		int intHeight = (int)height;

		float paperWidth = meshWidth / intWidth;
		float paperHeight = meshTall / intHeight;

		for (int i = 0; i < vers.Length; i++)
		{
			// Logs every vertex, so the diagnosis log grows with the mesh's vertex count.
			shareMethods.AddDiagnosisLogStrMessage("Refresh3DFloorMesh vers[i] = " + vers[i]);
			uvs[i] = new Vector2(vers[i].x, vers[i].z);
		}

		//找到XY最小坐标
		xminOfVer = uvs[0].x;
		yminOfVer = uvs[0].y;
		xmaxOfVer = uvs[0].x;
		ymaxOfVer = uvs[0].y;
		// Same shift-to-zero step as the wall version, applied here to X and Z.
		for (int i = 0; i < uvs.Length; i++)
		{
			if (uvs[i].x < xminOfVer)
			{
				xminOfVer = uvs[i].x;
			}
			if (uvs[i].y < yminOfVer)
			{
				yminOfVer = uvs[i].y;
			}
		}
		for (int i = 0; i < uvs.Length; i++)
		{
			uvs[i] = new Vector2((uvs[i].x - xminOfVer), (uvs[i].y - yminOfVer));
		}
		//找到XY最大坐标
		xmaxOfVer = uvs[0].x;
		ymaxOfVer = uvs[0].y;
		for (int i = 0; i < uvs.Length; i++)
		{
			if (uvs[i].x > xmaxOfVer)
			{
				xmaxOfVer = uvs[i].x;
			}
			if (uvs[i].y > ymaxOfVer)
			{
				ymaxOfVer = uvs[i].y;
			}
		}
		//原始vers的数据基本都是小数，将其换算到0和UVS原始0-1之间
		for (int i = 0; i < uvs.Length; i++)
		{
			// Scales each UV into 0..1 and multiplies by the repeat count, so U ends at paperWidth
			// and V ends at paperHeight.
			uvs[i] = new Vector2((uvs[i].x / xmaxOfVer) * paperWidth, (uvs[i].y / ymaxOfVer) * paperHeight);
		}
		mf.mesh = DrawMesh(mf.mesh.vertices, uvs, mf.mesh.triangles);

		shareMethods.AddDiagnosisLogStrMessage("Refresh3DFloorMesh end");
	}
	#endregion
	#region 2D刷新
	/// <summary>
	/// 2D模式下刷新地板面片贴图
	/// </summary>
	/// <param name="meshGObj">选中的地板物体</param>
	/// <param name="width">地板的真实宽度</param>
	/// <param name="height">地板的真实高度</param>
	public static void Refresh2DFloorMesh(GameObject meshGObj, double width, double height) { Refresh2DFloorMesh(meshGObj, (float)width, (float)height); }
	/// <summary>
	/// 2D floors lie in the XY plane. No TexSize is stored here, and a null object only writes the
	/// start and end log lines.
	/// </summary>
	public static void Refresh2DFloorMesh(GameObject meshGObj, float width, float height)
	{
		shareMethods.AddDiagnosisLogStrMessage("Refresh2DFloorMesh start");
		MeshFilter mf = null;
		if (meshGObj != null)
		{
			mf = meshGObj.GetComponent<MeshFilter>();
			Vector3[] vers = mf.mesh.vertices;
			// A mesh with no vertices leaves its UVs unchanged.
			if (vers.Length <= 0)
			{
				return;
			}
			Vector2[] uvs = new Vector2[mf.mesh.vertices.Length];
			//找到最小最大的XY坐标
			float xminOfVer = vers[0].x;
			float yminOfVer = vers[0].y;
			float xmaxOfVer = vers[0].x;
			float ymaxOfVer = vers[0].y;
			for (int i = 0; i < vers.Length; i++)
			{
				if (vers[i].x < xminOfVer)
				{
					xminOfVer = vers[i].x;
				}
				if (vers[i].y < yminOfVer)
				{
					yminOfVer = vers[i].y;
				}
				if (vers[i].x > xmaxOfVer)
				{
					xmaxOfVer = vers[i].x;
				}
				if (vers[i].y > ymaxOfVer)
				{
					ymaxOfVer = vers[i].y;
				}
			}
			float vertLenx = xmaxOfVer - xminOfVer;
			float verLeny = ymaxOfVer - yminOfVer;

			//计算物体的真实大小
			int intWidth = (int)width;
			int intHeight = (int)height;
			// The repeat count is the vertex span divided by the tile size in scene units (size /
			// furnitureScale), and exceptNum is not used here. Example: if furnitureScale were
			// 0.01, an 800 width would be 80000 units, and a span of 4 would give 0.00005 repeats;
			// the result depends entirely on that factor.
			float meshWidth = vertLenx / ((float)intWidth / ShareMethods.furnitureScale);
			float meshHeight = verLeny / ((float)intHeight / ShareMethods.furnitureScale);
			for (int i = 0; i < vers.Length; i++)
			{
				shareMethods.AddDiagnosisLogStrMessage("Refresh2DFloorMesh vers[i] = " + vers[i]);
				uvs[i] = new Vector2(vers[i].x, vers[i].y);
			}

			//找到XY最小坐标
			xminOfVer = uvs[0].x;
			yminOfVer = uvs[0].y;
			xmaxOfVer = uvs[0].x;
			ymaxOfVer = uvs[0].y;
			for (int i = 0; i < uvs.Length; i++)
			{
				if (uvs[i].x < xminOfVer)
				{
					xminOfVer = uvs[i].x;
				}
				if (uvs[i].y < yminOfVer)
				{
					yminOfVer = uvs[i].y;
				}
			}
			for (int i = 0; i < uvs.Length; i++)
			{
				uvs[i] = new Vector2((uvs[i].x - xminOfVer), (uvs[i].y - yminOfVer));
			}
			//找到XY最大坐标
			xmaxOfVer = uvs[0].x;
			ymaxOfVer = uvs[0].y;
			for (int i = 0; i < uvs.Length; i++)
			{
				if (uvs[i].x > xmaxOfVer)
				{
					xmaxOfVer = uvs[i].x;
				}
				if (uvs[i].y > ymaxOfVer)
				{
					ymaxOfVer = uvs[i].y;
				}
			}
			//原始vers的数据基本都是小数，将其换算到0和UVS原始0-1之间
			for (int i = 0; i < uvs.Length; i++)
			{
				// Same normalisation as the 3D floor, scaled by the repeat counts computed from
				// the vertex span.
				uvs[i] = new Vector2((uvs[i].x / xmaxOfVer) * meshWidth, (uvs[i].y / ymaxOfVer) * meshHeight);
			}
			mf.mesh = DrawMesh(mf.mesh.vertices, uvs, mf.mesh.triangles);
		}

		shareMethods.AddDiagnosisLogStrMessage("Refresh2DFloorMesh end");
	}
	#endregion
	#region  开始和关闭3D中摄像机控制器
	/// <summary>
	/// 开始和关闭3D中摄像机控制器
	/// </summary>
	/// <param name="isTrue">是否执行</param>
	public void set3DCameraTBOrbitEnabled(bool isTrue)
	{
		shareMethods.AddDiagnosisLogStrMessage("set3DCameraTBOrbitEnabled start");
		// While the 3D door/window hole editor is shown, the camera controller is left exactly as
		// it is.
		if (AccurateDrawShareMathods.current.showEditDoorWinHole3D)
		{
			return;
		}
		// While a border-line or ceiling partition is being drawn, orbiting is forced off whatever
		// isTrue says, so camera drags do not fight the drawing input.
		if (CHouse3D.cHouse3D.isBeginDrawBoDaXian || DrawCeilingPartition.current.isDrawCeilingState)
		{
			if (GlobalObject.camera3D.GetComponent<TBOrbit>().enabled)
			{
				GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
			}
			return;
		}
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = isTrue;
		// When orbiting is turned back on, a selected object tagged Furniture that has a
		// BoxCollider loses its collider, and WeldeFenChooseEnd closes the selection.
		if (isTrue && DrawWallSizeInfo.current != null && DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
		{
			shareMethods.AddLogStrMessage("set3DCameraTBOrbitEnabled false 2016-03-09 dev01 关闭选中物体");
			DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
			DrawWallSizeInfo.current.WeldeFenChooseEnd();
		}
		shareMethods.AddDiagnosisLogStrMessage("set3DCameraTBOrbitEnabled end");
	}
	#endregion
	#region 获取要线片数据

	/// <summary>
	/// 功能：根据要限贴图得到要限数据
	/// 时间：2016-03-07
	/// </summary>
	/// <returns></returns>
	public YaoXianDto getYaoXianDtoByGUID(String guid)
	{
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByGUID start");
		YaoXianDto yaoxianDto = null;
		// Rooms flagged DeleteStatus 1 and walls not at DeleteStatus 0 are skipped. The match is a
		// substring test on guid, so the passed string may carry extra text around either GUID.
		for (int i = 0; i < currentProgramData.RoomList.Count; i++)
		{
			RoomDto tempRoom = currentProgramData.RoomList[i];

			if (tempRoom.DeleteStatus == 1)
			{
				continue;
			}

			for (int k = 0; k < tempRoom.WallGUIDList.Count; k++)
			{
				RoomWallDto tempWall = GetWallDataByGUID(tempRoom.WallGUIDList[k]);

				if (tempWall != null && tempWall.DeleteStatus == 0 &&
						tempWall.YaoXianList != null && tempWall.YaoXianList.Count > 0)
				{
					for (int m = 0; m < tempWall.YaoXianList.Count; m++)
					{
						YaoXianDto tempYaoXian = tempWall.YaoXianList[m];
						// Matching either the skirting line's own GUID or its texture GUID lets
						// the lookup succeed when only one of the two appears in the passed name.
						if (guid.Contains(tempYaoXian.GUID))
						{
							yaoxianDto = tempYaoXian;
							break;
						}
						//2024-11-01 增加影响方式，防止GUID更换
						if (tempYaoXian.WallTex != null && !string.IsNullOrEmpty(tempYaoXian.WallTex.GUID) && guid.Contains(tempYaoXian.WallTex.GUID))
						{
							yaoxianDto = tempYaoXian;
							break;
						}
					}
				}

				// A match ends the scan of the current room's walls, but the room loop has no
				// break, so later rooms are still visited and can replace the result.
				if (yaoxianDto != null)
				{
					break;
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByGUID 111");
		if (yaoxianDto == null)
		{
			// Only when no wall holds a match are the skirting lists on non-deleted products
			// searched, with the same two substring tests; the first match stops this search.
			foreach (RoomProductDto tempPro in currentProgramData.RoomProductDtoList)
			{
				if (tempPro != null && tempPro.DeleteStatus == 0 &&
						tempPro.zhuZiYaoXianList.Count > 0)
				{
					foreach (YaoXianDto tempYaoXian in tempPro.zhuZiYaoXianList)
					{
						if (guid.Contains(tempYaoXian.GUID))
						{
							yaoxianDto = tempYaoXian;
							break;
						}
						//2024-11-01 增加影响方式，防止GUID更换
						if (tempYaoXian.WallTex != null && !string.IsNullOrEmpty(tempYaoXian.WallTex.GUID) && guid.Contains(tempYaoXian.WallTex.GUID))
						{
							yaoxianDto = tempYaoXian;
							break;
						}
					}
				}
				if (yaoxianDto != null)
				{
					break;
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByGUID end");
		return yaoxianDto;
	}

	/// <summary>
	/// 根据要线片的GUID得到非墙面的主子集要线数据
	/// </summary>
	/// <param name="guid"></param>
	/// <param name="_ZhuZiDto"></param>
	/// <returns></returns>
	public YaoXianDto getYaoXianOnZhuZiDtoByGUID(String guid, RoomProductDto _ZhuZiDto)
	{
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianOnZhuZiDtoByGUID start");
		YaoXianDto yaoxianDto1 = null;
		// Searches only the given product, matching only the skirting line's own GUID. A hit
		// returns at once, so the end log line is written only on a miss or when the product fails
		// the checks.
		if (_ZhuZiDto != null && _ZhuZiDto.DeleteStatus == 0 &&
		_ZhuZiDto.zhuZiYaoXianList != null && _ZhuZiDto.zhuZiYaoXianList.Count > 0)
		{
			foreach (YaoXianDto tempYaoXian in _ZhuZiDto.zhuZiYaoXianList)
			{
				if (guid.Contains(tempYaoXian.GUID))
				{
					yaoxianDto1 = tempYaoXian;
					return yaoxianDto1;
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianOnZhuZiDtoByGUID end");
		return yaoxianDto1;
	}
	/// <summary>
	/// 功能：根据要限贴图得到要限数据
	/// 时间：2016-03-07
	/// </summary>
	/// <returns></returns>
	public YaoXianDto getYaoXianDtoByFenquGUID(String guid)
	{
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByFenquGUID start");
		YaoXianDto yaoxianDto = null;
		// Matches only by texture GUID, and the loops never break, so the last matching skirting
		// line across all rooms and walls is returned.
		for (int i = 0; i < currentProgramData.RoomList.Count; i++)
		{
			RoomDto tempRoom = currentProgramData.RoomList[i];

			if (tempRoom.DeleteStatus == 1)
			{
				continue;
			}

			for (int k = 0; k < tempRoom.WallGUIDList.Count; k++)
			{
				RoomWallDto tempWall = GetWallDataByGUID(tempRoom.WallGUIDList[k]);

				if (tempWall != null && tempWall.DeleteStatus == 0 &&
						tempWall.YaoXianList != null && tempWall.YaoXianList.Count > 0)
				{
					for (int m = 0; m < tempWall.YaoXianList.Count; m++)
					{
						YaoXianDto tempYaoXian = tempWall.YaoXianList[m];
						if (guid.Contains(tempYaoXian.WallTex.GUID))
						{
							yaoxianDto = tempYaoXian;
						}
					}
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("getYaoXianDtoByFenquGUID end");
		return yaoxianDto;
	}
	#endregion

	#region 波打线相关
	/// <summary>
	/// 根据波打线的分区获取波打线信息
	/// </summary>
	/// <param name="guid">分区GUID</param>
	/// <returns></returns>
	public BoDaXianDto getBoDaXianDtoByFenquGUID(String guid)
	{
		shareMethods.AddDiagnosisLogStrMessage("getBoDaXianDtoByFenquGUID");
		// Returns the first non-deleted border line in a non-deleted room whose floor texture GUID
		// occurs inside guid, or null.
		for (int i = 0; i < currentProgramData.RoomList.Count; i++)
		{
			RoomDto tempRoom = currentProgramData.RoomList[i];

			if (tempRoom.DeleteStatus == 1)
			{
				continue;
			}

			foreach (BoDaXianDto tempBoDaXian in tempRoom.BoDaXianList)
			{
				if (tempBoDaXian.DeleteStatus == 1)
				{
					continue;
				}

				if (guid.Contains(tempBoDaXian.FloorTex.GUID))
				{
					return tempBoDaXian;
				}
			}
		}

		return null;
	}
	/// <summary>
	/// 通过波打线中GUID拿到波打线所在房间的GUID
	/// </summary>
	/// <param name="guid"></param>
	/// <returns></returns>
	public string getBoDaXianInRoomByBoDaXianGUID(string guid)
	{
		shareMethods.AddDiagnosisLogStrMessage("getBoDaXianInRoomByBoDaXianGUID");
		RoomDto tempRoom = null;
		// Uses exact equality on the border line's own GUID, and the loop does not stop on a
		// match, so the last matching room wins; returns its GUID, or null.
		for (int i = 0; i < currentProgramData.RoomList.Count; i++)
		{
			RoomDto tempRoom1 = currentProgramData.RoomList[i];

			if (tempRoom1.DeleteStatus == 1)
			{
				continue;
			}

			foreach (BoDaXianDto tempBoDaXian in tempRoom1.BoDaXianList)
			{
				if (tempBoDaXian.DeleteStatus == 1)
				{
					continue;
				}
				if (guid == tempBoDaXian.GUID)
				{
					tempRoom = tempRoom1;
				}
			}
		}
		if (tempRoom != null)
		{
			return tempRoom.gUID;
		}

		return null;
	}
	#endregion

	#region 2D模式下其他房间显示或隐藏
	/// <summary>
	/// 2D模式下其他房间显示或隐藏
	/// </summary>
	/// <param name="curRoomDto">当前房间</param>
	/// <param name="isRendered">是否显示</param>
	public void setRender2DRoom(RoomDto curRoomDto, bool isRendered)
	{
		shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom start");
		int curDit = 20;
		if (isRendered)
		{
			curDit = 20;
		}
		else
		{
			curDit = 15;
		}

		for (int i = 0; i < currentProgramData.RoomList.Count; i++)
		{
			// Every room except the current one is affected; its floor object is found under the
			// floors root by the name "<roomGUID>_myFloor".
			if (curRoomDto.gUID != currentProgramData.RoomList[i].gUID)
			{
				RoomDto tempRoom = GetRoomDtoDataByGUID(currentProgramData.RoomList[i].gUID);
				if (tempRoom != null
									&& tempRoom.DeleteStatus == 0)
				{
					GameObject floorObj = GetSubGameObjectBySubName(GlobalObject.flools, currentProgramData.RoomList[i].gUID + "_myFloor");

					if (floorObj != null)
					{
						floorObj.SetActive(isRendered);
					}
				}

				//房间中波打线的显示和隐藏
				foreach (BoDaXianDto tempBoDaXian in tempRoom.BoDaXianList)
				{
					if (tempBoDaXian.DeleteStatus == 1)
					{
						continue;
					}

					foreach (BoDaXianWallDto tempBoDaXianWall in tempBoDaXian.BoDaXianWalls)
					{
						// Border-line wall pieces and the border-line area object are found under
						// the 2D border-line parent by their GUID names.
						GameObject tempBoDaXianWallObj = GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempBoDaXianWall.GUID);
						if (tempBoDaXianWallObj != null)
						{
							tempBoDaXianWallObj.SetActive(isRendered);
						}
					}


					GameObject boDaXianFenQuObj = GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, tempBoDaXian.GUID);
					if (boDaXianFenQuObj != null)
					{
						boDaXianFenQuObj.SetActive(isRendered);
					}
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom 111");

		for (int i = 0; i < currentProgramData.WallList.Count; i++)
		{
			// Walls and points outside the current room's GUID lists are toggled, so ones shared
			// with the current room stay visible.
			if (!curRoomDto.WallGUIDList.Contains(currentProgramData.WallList[i].gUID))
			{
				RoomWallDto tempWall = GetWallDataByGUID(currentProgramData.WallList[i].gUID);
				if (tempWall != null
										&& tempWall.DeleteStatus == 0)
				{
					GameObject furObj = GetWallGObj(tempWall);
					if (furObj != null)
					{
						furObj.SetActive(isRendered);
					}
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom 22");
		for (int i = 0; i < currentProgramData.PointList.Count; i++)
		{
			if (!curRoomDto.PointGUIDList.Contains(currentProgramData.PointList[i].gUID))
			{
				RoomPointDto tempPoint = GetPointDataByGUID(currentProgramData.PointList[i].gUID);
				if (tempPoint != null
										&& tempPoint.DeleteStatus == 0)
				{
					GameObject pointObj = GetPointGObj(tempPoint);
					if (pointObj != null)
					{
						pointObj.SetActive(isRendered);
					}
				}
			}
		}

		shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom 33");
		for (int i = 0; i < currentProgramData.RoomProductDtoList.Count; i++)
		{
			// Products are toggled when their RoomDtoGuid differs from the current room's GUID.
			RoomProductDto tempProduct = GetProductDataByGUID(currentProgramData.RoomProductDtoList[i].gUID);
			if (tempProduct != null && curRoomDto.gUID != tempProduct.RoomDtoGuid
								&& tempProduct != null && tempProduct.DeleteStatus == 0)
			{
				GameObject proObj = GetProductGObj(currentProgramData.RoomProductDtoList[i].gUID);
				if (proObj != null)
				{
					proObj.SetActive(isRendered);
				}
			}
		}

		shareMethods.AddDiagnosisLogStrMessage("setRender2DRoom end");
	}
	#endregion

	//判断两点是否在同一个房间顺时针路径上
	public bool clockTwoPointsInRoom(Vector2 begPoint, Vector2 endPoint, List<Vector2> points)
	{
		shareMethods.AddDiagnosisLogStrMessage("clockTwoPointsInRoom start");
		bool isInTheRoom = false;
		Vector2 tempRoomPoint;

		// The polygon's orientation decides which neighbour counts as "next": the following index
		// when clockwise, otherwise the preceding one, wrapping at both ends.
		bool isClockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(points);

		for (int i = 0; i < points.Count; i++)
		{
			// Coordinates are compared with exact float equality, so begPoint and endPoint must be
			// copies of polygon vertices. Example: with a clockwise list, begPoint equal to the
			// last vertex needs endPoint equal to points[0].
			if (points[i].x == begPoint.x)
			{
				if (points[i].y == begPoint.y)
				{
					if (isClockwise)
					{
						if (i == points.Count - 1)
						{
							tempRoomPoint = points[0];
						}
						else
						{
							tempRoomPoint = points[i + 1];
						}
					}
					else
					{
						if (i == 0)
						{
							tempRoomPoint = points[points.Count - 1];
						}
						else
						{
							tempRoomPoint = points[i - 1];
						}
					}

					if (endPoint.x == tempRoomPoint.x && endPoint.y == tempRoomPoint.y)
					{
						isInTheRoom = true;
						break;
					}
				}
			}
		}

		return isInTheRoom;
	}

	#region 功能区平面上如何求质心
	/// <summary>
	/// 功能区平面上如何求质心
	/// </summary>
	/// <param name="p"></param>
	/// <returns></returns>
	public static Vector2 polyCentriod(List<Vector2> p)
	{
		shareMethods.AddDiagnosisLogStrMessage("polyCentriod");
		Vector2 centroid;
		centroid = new Vector2();
		int i, j;
		double pAddr, ar = 0, x = 0, y = 0;
		double leng = 0;
		// Shoelace centroid: j trails i and starts at the last vertex, so the closing edge is
		// included. ar adds up twice the signed area, and dividing by 3*ar equals the usual
		// division by 6A. Example: the square (0,0),(2,0),(2,2),(0,2) gives x = y = 24 and ar = 8,
		// so the centroid is (1,1).
		j = p.Count - 1;
		for (i = 0; i < p.Count; j = i++)
		{
			pAddr = p[j].x * p[i].y - p[i].x * p[j].y;
			ar += pAddr;
			x += (p[i].x + p[j].x) * pAddr;
			y += (p[i].y + p[j].y) * pAddr;

			leng += Mathf.Sqrt((p[i].x - p[j].x) * (p[i].x - p[j].x) + (p[i].y - p[j].y) * (p[i].y - p[j].y));
		}
		// A degenerate polygon with zero area, including an empty list, returns (0,0).
		if (ar != 0)
		{
			centroid = new Vector2((float)(x / (3 * ar)), (float)(y / (3 * ar)));

		}
		return centroid;
	}
	#endregion
	/// <summary>
	/// 计算多边形质心
	/// </summary>
	/// <param name="list"></param>
	/// <returns></returns>
	public static Vector2 CalPolygonCenterPoint(List<Vector2> list)
	{
		shareMethods.AddDiagnosisLogStrMessage("CalPolygonCenterPoint");
		// Fans triangles out from list[0], takes each triangle's vertex average, then recurses on
		// those averages without area weights until one or two remain. Example: the square
		// (0,0),(2,0),(2,2),(0,2) gives (4/3,2/3) and (2/3,4/3), whose midpoint is (1,1). An empty
		// list returns (0,0).
		if (list.Count == 1)
		{
			return list[0];
		}
		if (list.Count == 2)
		{
			return new Vector2((list[0].x + list[1].x) / 2, (list[0].y + list[1].y) / 2);
		}
		if (list.Count >= 3)
		{
			List<Vector2> centers = new List<Vector2>();
			for (int i = 1; i < list.Count - 1; i++)
			{
				centers.Add(CalTriCenterPoint(list[0], list[i], list[i + 1]));
			}
			return CalPolygonCenterPoint(centers);
		}
		return new Vector2(0, 0);
	}
	private static Vector2 CalTriCenterPoint(Vector2 pt1, Vector2 pt2, Vector2 pt3)
	{
		shareMethods.AddDiagnosisLogStrMessage("CalTriCenterPoint");
		float x = pt1.x + pt2.x + pt3.x;
		x = x / 3;
		float y = pt1.y + pt2.y + pt3.y;
		y = y / 3;
		return new Vector2(x, y);
	}

	/// <summary>
	/// 删除与前一个点距离过近的重复点。
	/// </summary>
	/// <param name="allPoints"></param>
	/// <returns></returns>
	public List<Vector2> deleteSameAxieInThreePoints(List<Vector2> allPoints)
	{
		shareMethods.AddDiagnosisLogStrMessage("deleteSameAxieInThreePoints");
		// points is the caller's list, not a copy, so removals change the caller's list too. Lists
		// of three or fewer points are returned untouched.
		List<Vector2> points = allPoints;
		if (allPoints.Count <= 3)
		{
			return points;
		}

		// Walking backwards keeps the remaining indices valid after RemoveAt. Each point is
		// compared with the one before it, and index 0 is compared with the current last point,
		// which closes the ring.
		for (int i = points.Count - 1; i >= 0; i--)
		{
			Vector2 startPoint = points[i];
			Vector2 endPoint = Vector2.zero;
			if (i == 0)
			{
				endPoint = points[points.Count - 1];
			}
			else
			{
				endPoint = points[i - 1];
			}
			if (Vector2.Distance(startPoint, endPoint) < 0.01f)
			{
				points.RemoveAt(i);
			}
		}

		return points;

	}

	public bool CheckRoomProductIsPinHua(RoomProductDto proDto)
	{
		shareMethods.AddDiagnosisLogStrMessage("CheckRoomProductIsPinHua");
		bool isPinHua = false;
		// A PriceOptionalDetailGUID longer than five characters is enough. Otherwise
		// PriceOptionDetailID must parse to a non-zero int, and int.Parse throws FormatException
		// for text that is not an integer.
		if (proDto != null && proDto.PriceOptionalDetailGUID != null && proDto.PriceOptionalDetailGUID != string.Empty
						&& proDto.PriceOptionalDetailGUID.Length > 5)
		{
			isPinHua = true;
		}
		else if (proDto != null && proDto.PriceOptionDetailID != null && proDto.PriceOptionDetailID != string.Empty && int.Parse(proDto.PriceOptionDetailID) != 0)
		{
			isPinHua = true;
		}


		return isPinHua;
	}

	#region 组合相关
	/// <summary>
	/// 增加组合
	/// </summary>
	/// <param name="selectedProGUID">所有被选中物体的GUID集合</param>
	/// <param name="coordinate">组合的坐标</param>
	public HouseGroupProduct addGroup(List<string> selectedProGUID, List<HouseGroupProduct> selectedGroup, string coordinate)
	{
		shareMethods.AddDiagnosisLogStrMessage("addGroup start");

		// The group gets a fresh GUID and joins the current layout. Its Products field is the
		// comma-joined GUID list, and each listed product that is found takes the new GUID as its
		// GroupGUID.
		HouseGroupProduct newGroup = new HouseGroupProduct();
		newGroup.GUID = Guid.NewGuid().ToString();
		newGroup.HouseLayoutGUID = currentProgramData.gUID;
		if (selectedProGUID != null && selectedProGUID.Count > 0)
		{
			newGroup.Products = string.Join(",", selectedProGUID.ToArray());

			//修改所有选中的物体的GroupGUID
			for (int i = 0; i < selectedProGUID.Count; i++)
			{
				RoomProductDto tempProduct = GetProductDataByGUID(selectedProGUID[i]);
				if (tempProduct != null)
				{
					tempProduct.GroupGUID = newGroup.GUID;
				}
			}
		}
		newGroup.ParentGUID = null;
		newGroup.Level = 1;
		newGroup.key = "_";
		newGroup.angel = 0;
		newGroup.coordinate = coordinate;
		newGroup.FlipStatus = "00";
		if (selectedGroup != null && selectedGroup.Count > 0)
		{
			foreach (HouseGroupProduct g in selectedGroup)
			{
				// Each selected existing group is handed to ChangeGroupAllSubKeyAndLevel with the
				// new group's GUID, which nests it under the new group.
				ChangeGroupAllSubKeyAndLevel(g, newGroup.GUID);
			}
		}

		shareMethods.AddDiagnosisLogStrMessage("addGroup 111");
		//增加2D界面中的组合Object
		GameObject parentObj = addGroupParentNodeIn2D(newGroup, selectedGroup, coordinate);

		//增加产品数据
		currentProgramData.groupProductList.Add(newGroup);

		//增加3D界面中的组合Object
		GameObject parentObjIn3D = addGroupParentNodeIn3D(newGroup);
		// The 3D parent may be null, and in that case the 3D products stay where they are.
		// Otherwise each product returned by GetGroupSubProduct is reparented under it.
		if (parentObjIn3D != null)
		{
			List<string> allGroupProGUID = GetGroupSubProduct(newGroup);
			for (int i = 0; i < allGroupProGUID.Count; i++)
			{
				GameObject proGObj = GetProduct3DGObj(allGroupProGUID[i]);
				if (proGObj != null)
				{
					proGObj.transform.parent = parentObjIn3D.transform;
				}
			}
		}

		// Runs after the 2D node exists, because setGroupRealSize finds that node by GUID and does
		// nothing without it.
		setGroupRealSize(newGroup, false);

		string roomDtoGUID = string.Empty;
		// A comma appears only when two or more GUIDs were joined. With one product or none, the
		// room comes from the first sub-group, and stays empty when there are no sub-groups.
		if (newGroup.Products != null && newGroup.Products != string.Empty && newGroup.Products.Contains(","))
		{
			string[] productGUIDList = newGroup.Products.Split(',');
			RoomProductDto tempProduct = GetProductDataByGUID(productGUIDList[0]);
			roomDtoGUID = tempProduct.RoomDtoGuid;
		}
		else
		{
			List<HouseGroupProduct> subGroups = shareMethods.GetGroupSubGroups(newGroup);
			if (subGroups != null && subGroups.Count > 0)
			{
				roomDtoGUID = subGroups[0].RoomDtoGUID;
			}
		}
		newGroup.RoomDtoGUID = roomDtoGUID;

		shareMethods.AddDiagnosisLogStrMessage("addGroup end");
		return newGroup;
	}

	/// <summary>
	/// World-space bounding box of a group's 2D objects, given as objects or as product GUIDs: its
	/// lowest corner, its highest corner and its centre. An object with a collider counts with the
	/// collider's bounds, one without with its position.
	/// </summary>
	public void getMinAndMaxPointInGroup(List<GameObject> objs, List<string> proGUIDs, out Vector2 minPoint, out Vector2 maxPoint, out Vector2 centerPoint)
	{
		// Objects given directly and objects looked up from product GUIDs are merged into one
		// list, and GUIDs with no object add null entries that the loop skips.
		List<GameObject> all = new List<GameObject>();
		if (objs != null)
			all.AddRange(objs);
		if (proGUIDs != null)
			foreach (string guid in proGUIDs)
				all.Add(GetProductGObj(guid));
		// isFirst lets the first non-null object seed both corners. If every entry is null, min,
		// max and centre all stay at zero.
		bool isFirst = true;
		minPoint = Vector2.zero;
		maxPoint = Vector2.zero;
		foreach (GameObject obj in all)
		{
			if (obj == null)
				continue;
			Collider box = obj.GetComponent<Collider>();
			Vector3 min = box != null ? box.bounds.min : obj.transform.position;
			Vector3 max = box != null ? box.bounds.max : obj.transform.position;
			// The Vector2 casts drop Z. Example: collider bounds (0,0)-(2,1) plus an object at
			// (3,-1) give min (0,-1), max (3,1) and centre (1.5,0).
			minPoint = isFirst ? (Vector2)min : new Vector2(Mathf.Min(minPoint.x, min.x), Mathf.Min(minPoint.y, min.y));
			maxPoint = isFirst ? (Vector2)max : new Vector2(Mathf.Max(maxPoint.x, max.x), Mathf.Max(maxPoint.y, max.y));
			isFirst = false;
		}
		centerPoint = (minPoint + maxPoint) / 2f;
	}

	/// <summary>
	/// 计算Group实际大小
	/// </summary>
	/// <param name="cGroup">当前组合数据</param>
	public void setGroupRealSize(HouseGroupProduct cGroup, bool isRotate)
	{
		shareMethods.AddDiagnosisLogStrMessage("setGroupRealSize");
		if (cGroup != null)
		{
			// Returns without change when the group has no 2D node. Product objects are
			// de-duplicated before measuring.
			GameObject undoObj = getGroupNodeObjIn2D(cGroup.GUID);

			if (undoObj != null)
			{
				List<string> allProGUIDList = GetGroupAllSubProduct(cGroup);
				List<GameObject> temPortObjList = new List<GameObject>();
				for (int i = 0; i < allProGUIDList.Count; i++)
				{
					GameObject proObj = GetProductGObj(allProGUIDList[i]);
					if (proObj != null && !temPortObjList.Contains(proObj))
					{
						temPortObjList.Add(proObj);
					}
				}

				Vector2 minPos = new Vector2();
				Vector2 posPos = new Vector2();
				Vector2 othPos = new Vector2();
				shareMethods.getMinAndMaxPointInGroup(temPortObjList, null, out minPos, out posPos, out othPos);
				// The world-space corners are converted into the house anchor's local space, so
				// realSize is stored as "x_y_0" in anchor units.
				Vector3 tempMinPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(minPos);
				Vector3 tempMaxPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(posPos);
				Vector3 tempOthPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(othPos);

				float x = Mathf.Abs(tempMinPos.x - tempMaxPos.x);
				float y = Mathf.Abs(tempMinPos.y - tempMaxPos.y);
				cGroup.realSize = x + "_" + y + "_" + 0;

			}
		}
	}

	/// <summary>
	/// 新增加组的2DObject
	/// </summary>
	/// <param name="newGroup">新增加的组合数据</param>
	/// <param name="selectGroup">选中的组合数据,为null时候表示只是创建普通组合，不为null则是在组合组合</param>
	/// <param name="coordinate">坐标</param>
	/// <returns></returns>
	public GameObject addGroupParentNodeIn2D(HouseGroupProduct newGroup, List<HouseGroupProduct> selectGroup, string coordinate)
	{
		shareMethods.AddDiagnosisLogStrMessage("addGroupParentNodeIn2D start");
		// The new node is parented to the house anchor. coordinate must hold at least two
		// "_"-separated float parts, or the Split index or float.Parse throws.
		GameObject groupParentGameObject = new GameObject();
		groupParentGameObject.transform.parent = GlobalObject.houseAnchor.transform;
		float tempX = float.Parse(coordinate.Split('_')[0]);
		float tempY = float.Parse(coordinate.Split('_')[1]);
		// The world position is set from coordinate, then the local Z is forced to -6, and the
		// stored coordinate is rewritten as the resulting local x_y_z.
		groupParentGameObject.transform.position = new Vector3(tempX, tempY, 0.0f);
		groupParentGameObject.transform.localPosition = new Vector3(groupParentGameObject.transform.localPosition.x, groupParentGameObject.transform.localPosition.y, -6f);
		groupParentGameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
		groupParentGameObject.transform.localScale = new Vector3(1, 1, 1);
		groupParentGameObject.name = newGroup.GUID;
		newGroup.coordinate = groupParentGameObject.transform.localPosition.x + "_" + groupParentGameObject.transform.localPosition.y + "_" + groupParentGameObject.transform.localPosition.z;

		//先将本身的组合Porudct作为新建的这个组合的子组合Prodcut
		List<string> allGroupProGUIDList = GetGroupSubProduct(newGroup);
		// Each product object is moved under the new node, and its stored coordinate is rewritten
		// as its local position relative to that node.
		if (allGroupProGUIDList != null && allGroupProGUIDList.Count > 0)
		{
			for (int i = 0; i < allGroupProGUIDList.Count; i++)
			{
				GameObject proGObj = GetProductGObj(allGroupProGUIDList[i]);
				RoomProductDto proDto = GetProductDataByGUID(allGroupProGUIDList[i]);
				if (proGObj != null)
				{
					proGObj.transform.parent = groupParentGameObject.transform;
					proDto.coordinate = proGObj.transform.localPosition.x + "_" + proGObj.transform.localPosition.y + "_" + proGObj.transform.localPosition.z;
				}
			}
		}
		shareMethods.AddDiagnosisLogStrMessage("addGroupParentNodeIn2D 111");
		//将已有的物体物体按照新的坐标进行偏移
		if (selectGroup != null && selectGroup.Count > 0)
		{
			// The 2D nodes of the selected groups are also reparented, and their stored
			// coordinates become local to the new node.
			for (int i = 0; i < selectGroup.Count; i++)
			{
				GameObject proGObj = getGroupNodeObjIn2D(selectGroup[i].GUID);
				HouseGroupProduct group = GetHouseGroupProductByGUID(selectGroup[i].GUID);
				proGObj.transform.parent = groupParentGameObject.transform;
				group.coordinate = proGObj.transform.localPosition.x + "_" + proGObj.transform.localPosition.y + "_" + proGObj.transform.localPosition.z;
			}
		}

		// The node is recorded in allGroupParentNodesIn2D, which is where the node list for
		// existing group parents is kept.
		allGroupParentNodesIn2D.Add(groupParentGameObject);
		shareMethods.AddDiagnosisLogStrMessage("addGroupParentNodeIn2D end");
		return groupParentGameObject;
	}
	#endregion
}
