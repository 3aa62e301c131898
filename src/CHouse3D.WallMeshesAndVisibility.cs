/*
 * Builds and refreshes the 3D pieces of each wall. These are the face meshes with UVs, colliders
 * and texture scaling, the skirting and top strips on the face that looks into the selected room,
 * and the shadow strips at each face's two ends. It also sorts walls into outer and inner lists,
 * shows or hides ceiling items by camera pitch, and hides walls and their furniture based on wall
 * direction and camera yaw. RefulshWallDragStart fills the refulshWall* caches that RefulshWall
 * reads. RefulshWall calls it first unless isDragUpdate is true, so drag frames reuse the cache.
 * Shared state lives in ShareMethods statics such as currentClickRoomGUID and currentProgramData,
 * and in this partial class's flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;

public partial class CHouse3D : MonoBehaviour {

	#region 单面墙数据生成3D

    /// <summary>
    /// 创建突脚线/顶线
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="wallParent"></param>
    public void CreateTiJiaoXianAndDingXianByData(RoomWallDto wall, GameObject wallParent)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData start  ");
        // A null wall returns before anything is looked up or destroyed.
        if (wall == null)
        {
            return;
        }
        // When no parent is passed, the wall's scene object is looked up from the wall data; if
        // that also fails the method stops.
        if (wallParent == null)
        {
            wallParent = ShareMethods.GetWallGObj(wall);
        }
        if (wallParent == null)
        {
            return;
        }
        // The two face objects are found by child name and become the parents of any new strips.
        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallParent, "WallMesh_A");
        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wallParent, "WallMesh_B");
        GameObject gaoObja_XiaoJiao = null;
        GameObject gaoObja_DeiXiao = null;
        GameObject gaoObjb_XiaoJiao = null;
        GameObject gaoObjb_DeiXiao = null;
        // Existing strips of both faces are fetched and destroyed so that a rebuild does not
        // duplicate them. Unity's Destroy takes effect at the end of the frame, so the old objects
        // still exist for the rest of this call. The same out variables later receive the new
        // objects.
        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out gaoObja_XiaoJiao, out gaoObja_DeiXiao);
        ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out gaoObjb_XiaoJiao, out gaoObjb_DeiXiao);
        if (gaoObja_XiaoJiao != null)
        {
            Destroy(gaoObja_XiaoJiao);
        }
        if (gaoObja_DeiXiao != null)
        {
            Destroy(gaoObja_DeiXiao);
        }
        if (gaoObjb_XiaoJiao != null)
        {
            Destroy(gaoObjb_XiaoJiao);
        }
        if (gaoObjb_DeiXiao != null)
        {
            Destroy(gaoObjb_DeiXiao);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData 1  ");

        // viewFlag is 0 when no room is selected or the wall does not border it, 1 when face A
        // looks into the selected room, and 2 for face B. With 0 nothing is rebuilt, so the call
        // only removes strips.
        int viewFlag = 0;
        if (ShareMethods.currentClickRoomGUID != string.Empty)
        {
            RoomDto roomA = null;
            RoomDto roomB = null;
            ShareMethods.Get2DWallMeshInRoom(wall, out roomA, out roomB);
            // If both neighbouring rooms match the selection, face A wins because it is tested
            // first.
            if (roomA != null && roomA.gUID == ShareMethods.currentClickRoomGUID)
            {
                viewFlag = 1;
            }
            else if (roomB != null && roomB.gUID == ShareMethods.currentClickRoomGUID)
            {
                viewFlag = 2;
            }
        }
        // The && chain short-circuits, so int.Parse only sees a non-null, non-empty ID. An ID of
        // "0" is skipped, while "12" builds a strip. Strips are made only for the face chosen by
        // viewFlag.
        if (wall.WallMeshATiJiaoXianID != null && wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(wall.WallMeshATiJiaoXianID) > 0 && viewFlag == 1)
        {
            // The product is resolved from the ID, and the strip is created under face A with the
            // suffix gUID_a and the stored height. Its texture is then loaded by a coroutine. That
            // coroutine runs on this MonoBehaviour, so it stops if this component is disabled or
            // destroyed.
            Products productTJXa = CSencesController.Instance.fnGetProducts(wall.WallMeshATiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_a", wallMeshA, productTJXa, wall.WallMeshATiJiaoXianHeight, out gaoObja_XiaoJiao, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(productTJXa, gaoObja_XiaoJiao));
        }
        if (wall.WallMeshADingXianID != null && wall.WallMeshADingXianID.Length > 0 && int.Parse(wall.WallMeshADingXianID) > 0 && viewFlag == 1)
        {
            Products productDXa = CSencesController.Instance.fnGetProducts(wall.WallMeshADingXianID);
            CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_a", wallMeshA, productDXa, wall.WallMeshADingXianHeight, out gaoObja_DeiXiao, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(productDXa, gaoObja_DeiXiao));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData 2  ");
        // Face B mirrors face A: same ID checks, the "_b" suffix, WallMesh_B as parent, and it
        // requires viewFlag 2.
        if (wall.WallMeshBTiJiaoXianID != null && wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(wall.WallMeshBTiJiaoXianID) > 0 && viewFlag == 2)
        {
            Products productTJXb = CSencesController.Instance.fnGetProducts(wall.WallMeshBTiJiaoXianID);
            CHouse3D_DragObject.current.CreateTiJiaoXianGObj(wall, wall.gUID + "_b", wallMeshB, productTJXb, wall.WallMeshBTiJiaoXianHeight, out gaoObjb_XiaoJiao, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(productTJXb, gaoObjb_XiaoJiao));
        }
        if (wall.WallMeshBDingXianID != null && wall.WallMeshBDingXianID.Length > 0 && int.Parse(wall.WallMeshBDingXianID) > 0 && viewFlag == 2)
        {
            Products productDXb = CSencesController.Instance.fnGetProducts(wall.WallMeshBDingXianID);
            CHouse3D_DragObject.current.CreateDingXianGObj(wall, wall.gUID + "_b", wallMeshB, productDXb, wall.WallMeshBDingXianHeight, out gaoObjb_DeiXiao, false);
            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.DownloadTiJiaoXianAndDingXianTex(productDXb, gaoObjb_DeiXiao));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianByData end  ");
    }

	/// <summary>
	/// 创建墙体Mesh
	/// </summary>
	/// <param name="wallParent"></param>
	/// <param name="meshName"></param>
	/// <param name="v2"></param>
	/// <param name="isTopbottom"></param>
	/// <param name="meshGObj"></param>
	/// <returns></returns>
	private GameObject Create3DWallMesh(GameObject wallParent, string meshName, List<Vector3> v2, bool isTopbottom, GameObject meshGObj = null)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh start  ");
		// Stays true only when no two points lie closer than 0.01 units. For example, (0,0,0) and
		// (0,0,0.005) are 0.005 apart and switch it off, and then the mesh gets no MeshCollider.
		bool hasBoxCollider = true;
        //重复点判断
        for (int i = v2.Count - 1; i >= 0; i--)
        {
            Vector3 rV1 = v2[i];
            if (i - 1 >= 0)
            {
                // Each point is compared with every earlier point. Both loops break at the first
                // close pair, so the full quadratic scan runs only when there are no duplicates.
                for (int j = i - 1; j >= 0; j--)
                {
                    Vector3 mV2 = v2[j];
                    if (Vector3.Distance(rV1, mV2) < 0.01f) {
						hasBoxCollider= false;
					}
					if (!hasBoxCollider) {
						break;
					}
                }
            }
			if (!hasBoxCollider) {
				break;
			}
        }

        GameObject wallMeshParent = null;
        // A passed object is reused with its existing components and material. Otherwise a fresh
        // GameObject gets a MeshFilter, a MeshRenderer and the default wall material.
        if (meshGObj != null)
        {
            wallMeshParent = meshGObj;
        }
        else
        {
            wallMeshParent = new GameObject();
        }
        wallMeshParent.name = meshName;
		// The "Wall" tag must exist in the project's tag list, because Unity throws when an
		// undefined tag is assigned.
		wallMeshParent.tag = "Wall";
		wallMeshParent.transform.parent = wallParent.transform;
		// The position is zeroed so the vertex coordinates act as offsets in the wall parent's
		// local space.
		wallMeshParent.transform.localPosition = Vector3.zero;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 1  ");

		MeshFilter wallMeshFilter = null;
        if (meshGObj != null)
		{
            // A reused object is expected to already carry a MeshFilter; nothing is added here.
            wallMeshFilter = wallMeshParent.GetComponent<MeshFilter>();
        }
		else
        {
            wallMeshFilter = wallMeshParent.AddComponent<MeshFilter>();
			wallMeshParent.AddComponent<MeshRenderer>();
			// Reading Renderer.material gives this renderer its own material copy, so the white
			// tint below does not change the shared defWallColorMat.
			wallMeshParent.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
			wallMeshParent.GetComponent<Renderer>().material.color = Color.white;
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 2  ");

        //将List转换成Vector3[]以供下面画网格
        Vector3[] V3Arry = new Vector3[v2.Count];
        // UVs stay (0,0) for every vertex unless the mesh is face A or B.
        Vector2[] V2Arry = new Vector2[v2.Count];
		Vector2[] v22 = new Vector2[v2.Count];
        // The default indices make two triangles, 0-1-2 and 0-2-3, covering a four-point quad in
        // order. Top and bottom meshes replace them with a triangulation.
        int[] indices = new[] { 0, 1, 2, 0, 2, 3};
		for (int i = 0; i < V3Arry.Length; i++)
        {
            V3Arry[i].x = v2[i].x;
            V3Arry[i].y = v2[i].y;
            V3Arry[i].z = v2[i].z;
            // Points are projected onto the XZ plane for the top and bottom triangulation.
            v22[i] = new Vector2(v2[i].x, v2[i].z);
        }
		//初始化UV
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallParent.name);
		RoomDto room = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);

        if (meshName == "WallMesh_A" || meshName == "WallMesh_B")
        {
            // The UVs map vertex 0 to the top-left of the texture, 1 to top-right, 2 to
            // bottom-right and 3 to bottom-left, so the whole texture covers the face once.
            // Refresh3DWallMesh rescales it later. This requires v2 to hold at least four points.
            V2Arry[3] = new Vector2(0, 0);
            V2Arry[2] = new Vector2(1, 0);
            V2Arry[1] = new Vector2(1, 1);
            V2Arry[0] = new Vector2(0, 1);
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 3  ");
        if (isTopbottom)
        {
			// Top and bottom outlines are triangulated from their XZ projection, which gives a
			// triangle list sized to the polygon.
			indices = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(v22);
        }
        // For the bottom mesh, the second and third index of each triangle are swapped to reverse
        // the winding, so the face turns the other way. For example, triangle (0,1,2) becomes
        // (0,2,1).
        if (meshName == "WallMesh_Bottom")
        {
            for (int i = 0; i < (indices.Length / 3); i++)
            {
                int tri = indices[i * 3 + 1];
                indices[i * 3 + 1] = indices[i * 3 + 2];
                indices[i * 3 + 2] = tri;
            }
        }
        wallMeshFilter.mesh = ShareMethods.DrawMesh(V3Arry, V2Arry, indices);
        // Old MeshColliders are destroyed before one is added, so a reused object does not pile up
        // colliders or keep one shaped from its previous mesh.
        if (wallMeshParent.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] mCollider = wallMeshParent.GetComponents<MeshCollider>();
            foreach (MeshCollider mI in mCollider)
            {
                Destroy(mI);
            }
        }
        if (hasBoxCollider)
        {
            wallMeshParent.AddComponent<MeshCollider>();
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh 4  ");
        // The check is on the lowercased name, and "wallmesh_bottom" also contains "_b", so the
        // bottom mesh gets a point record too.
        if (wallMeshParent.name.ToLower().Contains("_a") || wallMeshParent.name.ToLower().Contains("_b"))
        {
            WallMeshInfo meshInfo = wallMeshParent.GetComponent<WallMeshInfo>();
            if (meshInfo == null)
            {
                meshInfo = wallMeshParent.AddComponent<WallMeshInfo>();
            }
            else
            {
                // The list is cleared before AddRange so the record holds only the current
                // outline's points.
                meshInfo.points.Clear();
            }
            meshInfo.points.AddRange(v2);
        }

        if (meshName == "WallMesh_A" || meshName == "WallMesh_B")
        {
            // highNum starts at the room height and is lowered to the lowest active waistline on
            // this face. That height is what the texture is scaled against.
            float highNum = ShareMethods.returnRoomHeight(room);//房间高度
            //厨房、卫生间墙体妖线处理
            foreach (YaoXianDto yaoXian in wall.YaoXianList)
            {
                // Waistlines marked deleted are ignored.
                if (yaoXian.DeleteStatus == 1)
                {
                    continue;
                }
                // Split('_')[1] yields "A" or "B", which is compared case-insensitively with the
                // waistline's face. MarginFloor is converted into scene units by dividing by
                // exceptNum and furnitureScale. For example, a room 2.8 high with a waistline
                // converting to 1.2 gives highNum 1.2.
                if (meshName.Split('_')[1].ToLower() == yaoXian.WallMeshName.ToLower() && yaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale < highNum)
                {
                    highNum = (float)yaoXian.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                }
            }
                //处理贴图缩放
                if (wallMeshParent.GetComponent<Renderer>().material.mainTexture != null)
				{
					//根据大小缩放
                    ShareMethods.Refresh3DWallMesh(wallMeshParent, wallMeshParent.GetComponent<Renderer>().material.mainTexture, highNum, true, null);
                }
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWallMesh end  ");
        // The returned object is the reused meshGObj when one was passed, otherwise the new one.
        return wallMeshParent;
    }

    /// <summary>
    /// 给墙增加暗影条。
    /// </summary>
    /// <param name="meshName">Mesh name.</param>
    /// <param name="wallParent">Wall parent.</param>
    /// <param name="vers">Vers.</param>
    public void SetWallShadowSclie(string meshName, GameObject wallParent, Vector3[] vers)
    {
		// Strips go at the face's two end points, vers[0] and vers[1]. Their Y position is half
		// the selected room's height and their Y scale equals that height, so each strip is
		// centred vertically. Any meshName other than WallMesh_A or WallMesh_B does nothing.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie start  ");
		// The height comes from the currently selected room, not from the room the wall belongs
		// to.
		RoomDto currentClickRoom = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);
    	if (meshName == "WallMesh_A")
        {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie 1  ");
            //左侧暗影条
            if (!IsHaveShadowSclie("LeftShadow_WallMeshA", wallParent))
            {
                GameObject leftShadow = Instantiate(GlobalObject.shadowsclieItem);
                leftShadow.transform.parent = wallParent.transform;
				leftShadow.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[0].z);
                leftShadow.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                // The yaw comes from the face's direction in the XZ plane. Face A uses 360 -
                // angle, and its right strip adds a 180 degree roll. For example, angle 90 gives
                // yaw 270.
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                leftShadow.transform.localEulerAngles = new Vector3(0, 360 - angle, 0f);
                leftShadow.name = "LeftShadow_WallMeshA";
            }
            else
            {
                // This returns the same child that IsHaveShadowSclie just found.
                GameObject leftShadow2 = GetShadowSclie("LeftShadow_WallMeshA", wallParent);
                leftShadow2.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[0].z);
                leftShadow2.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                leftShadow2.transform.localEulerAngles = new Vector3(0, 360 - angle, 0f);
            }
            //右侧暗影条
            if (!IsHaveShadowSclie("RightShadow_WallMeshA", wallParent))
            {
                GameObject rightShadow = Instantiate(GlobalObject.shadowsclieItem);
                rightShadow.transform.parent = wallParent.transform;
                rightShadow.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[1].z);
                rightShadow.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                rightShadow.transform.localEulerAngles = new Vector3(0, 360 - angle, 180f);
                rightShadow.name = "RightShadow_WallMeshA";
            }
            else
            {
                GameObject rightShadow2 = GetShadowSclie("RightShadow_WallMeshA", wallParent);
                rightShadow2.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[1].z);
                rightShadow2.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                rightShadow2.transform.localEulerAngles = new Vector3(0, 360 - angle, 180f);
            }
        }
        else if (meshName == "WallMesh_B")
        {
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie 2  ");
            //左侧暗影条
            if (!IsHaveShadowSclie("LeftShadow_WallMeshB", wallParent))
            {
                // Face B uses -angle for its left strip. For angle 90 that is -90, the same
                // heading as face A's 270.
                GameObject leftShadow = Instantiate(GlobalObject.shadowsclieItem);
                leftShadow.transform.parent = wallParent.transform;
				leftShadow.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[0].z);
                leftShadow.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                leftShadow.transform.localEulerAngles = new Vector3(0, -angle, 0f);
                leftShadow.name = "LeftShadow_WallMeshB";
            }
            else
            {
                GameObject leftShadow2 = GetShadowSclie("LeftShadow_WallMeshB", wallParent);
				leftShadow2.transform.localPosition = new Vector3(vers[0].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[0].z);
                leftShadow2.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                leftShadow2.transform.localEulerAngles = new Vector3(0, -angle, 0f);
            }
            //右侧暗影条
            if (!IsHaveShadowSclie("RightShadow_WallMeshB", wallParent))
            {
                GameObject rightShadow = Instantiate(GlobalObject.shadowsclieItem);
                rightShadow.transform.parent = wallParent.transform;
				rightShadow.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[1].z);
                rightShadow.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                // Face B's right strip is flipped 180 degrees on X and uses yaw 180 - angle. For
                // angle 90 that gives (180, 90, 0).
                rightShadow.transform.localEulerAngles = new Vector3(180, 180 - angle, 0f);
                rightShadow.name = "RightShadow_WallMeshB";
            }
            else
            {
                GameObject rightShadow2 = GetShadowSclie("RightShadow_WallMeshB", wallParent);
				rightShadow2.transform.localPosition = new Vector3(vers[1].x, ShareMethods.returnRoomHeight(currentClickRoom) / 2f, vers[1].z);
                rightShadow2.transform.localScale = new Vector3(1f, ShareMethods.returnRoomHeight(currentClickRoom), 1f);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vers[0].x, vers[0].z), new Vector2(vers[1].x, vers[1].z));
                rightShadow2.transform.localEulerAngles = new Vector3(180, 180 - angle, 0f);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallShadowSclie end  ");
    }

    /// <summary>
    /// Scans only direct children and stops at the first child whose name matches exactly.
    /// </summary>
    private bool IsHaveShadowSclie(string shadowname, GameObject parentObj)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("IsHaveShadowSclie start  ");
        bool isHave = false;
        for (int j = 0; j < parentObj.transform.childCount; j++)
        {
            if (parentObj.transform.GetChild(j).name == shadowname)
            {
                isHave = true;
                break;
            }
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("IsHaveShadowSclie end  ");
        return isHave;
    }

    /// <summary>
    /// Same direct-child scan, returning the first match or null when none has that name.
    /// </summary>
    private GameObject GetShadowSclie(string shadowname, GameObject parentObj)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetShadowSclie start  ");
        GameObject gaoObj = null;
        for (int j = 0; j < parentObj.transform.childCount; j++)
        {
            if (parentObj.transform.GetChild(j).name == shadowname)
            {
                gaoObj = parentObj.transform.GetChild(j).gameObject;
                break;
            }
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetShadowSclie end  ");
        return gaoObj;
    }

    /// <summary>
    /// 刷新外墙和内墙
    /// </summary>
    public void refreshOuterWall()
    {
		// Both static lists are rebuilt from scratch each call and deleted walls are left out. A
		// wall bordering exactly one room counts as outer. Every other count, including zero or
		// two rooms, counts as inner.
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshOuterWall start  ");
        ShareMethods._outerWall.Clear();
        ShareMethods._interWall.Clear();
        foreach (RoomWallDto wallData in ShareMethods.currentProgramData.WallList)
        {
            if (wallData.DeleteStatus == 1)
            {
                continue;
            }
            if (ShareMethods.CheckWallInRoomNum(wallData) == 1)
            {
                ShareMethods._outerWall.Add(wallData);
            }
            else
            {
                ShareMethods._interWall.Add(wallData);
            }
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshOuterWall end  ");
    }

    /// <summary>
    /// 显示或关闭吊顶及吊顶相关物体
    /// </summary>
    /// <param name="bl"></param>
    private void showCeilingObject(bool bl)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject start  ");
        //吊灯顶面云造型处理
        if (isSetCloudLight)
        {
            foreach (RoomProductDto rp in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (rp == null || rp.DeleteStatus == 1)
                {
                    continue;
                }
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject 1  ");
                if (rp.RoomDtoGuid == ShareMethods.currentClickRoomGUID)
                {
                    // Products without a 3D object are skipped.
                    if (rp.categoryID == 7333 || rp.categoryID == 3305 || rp.categoryID == 10110 || rp.categoryID == 7396 || rp.categoryID == 22390)
                    {
                        GameObject productObj = ShareMethods.GetProduct3DGObj(rp.gUID);
                        if (productObj != null)
                        {
                            productObj.SetActive(bl);
                        }
                    }
                }
            }
        }
        else
        {
            //吊顶隔断处理
            if (!DrawCeilingPartition.current.isDrawCeilingState)
            {
                for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
                {
                    GameObject gaoObj = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
                    if (gaoObj != null)
                    {
                        gaoObj.SetActive(bl);
                    }
                }
            }
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject end  ");
    }


    #endregion
	#region Refulsh切换墙显示与隐藏
	public void ShowHideInterWall(string state)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideInterWall start  " + state);
		// "show" and "hide" set the flag and any other text leaves it unchanged. In every case
		// walls are refreshed with a full cache rebuild.
		if (state == "show")
		{
			isShowHideInterWall = true;
		}else if (state == "hide")
		{
			isShowHideInterWall = false;
		}
		RefulshWall(false);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideInterWall end  ");
	}
    public void RefulshWallDragStart()
    {
        // The face map and point list are cleared on every call. refulshWallRoomPointsDic is
        // cleared only in HomeMode, and outside HomeMode with no selected room
        // refulshWallCurrentAllWall keeps its previous value.
        refulshWallMeshInRoom.Clear();
        refulshWallAllRoomPoints.Clear();
        RoomDto currentClickRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // In HomeMode the cache covers the peripheral walls. Their end points are collected
            // once each, with duplicates dropped by point GUID.
            refulshWallCurrentAllWall = ShareMethods.shareMethods.getAllPeripheralWall();
            refulshWallRoomPointsDic.Clear();
            List<string> allPeripheralWallPointList = new List<string>();
            foreach (RoomWallDto wall in refulshWallCurrentAllWall)
            {
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                if (beginPoint != null && !allPeripheralWallPointList.Contains(beginPoint.gUID))
                {
                    allPeripheralWallPointList.Add(beginPoint.gUID);
                    refulshWallAllRoomPoints.Add(beginPoint.MyV2());
                }
                if (endPoint != null && !allPeripheralWallPointList.Contains(endPoint.gUID))
                {
                    allPeripheralWallPointList.Add(endPoint.gUID);
                    refulshWallAllRoomPoints.Add(endPoint.MyV2());
                }
            }
            //保存所有房间的坐标点列表
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room == null || room.DeleteStatus == 1 || room.PointGUIDList == null || room.PointGUIDList.Count <= 0)
                {
                    continue;
                }
                List<Vector2> roomPoints = new List<Vector2>();
                foreach (string pointGUID in room.PointGUIDList)
                {
                    RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGUID);
                    if (point == null || point.DeleteStatus == 1)
                    {
                        continue;
                    }
                    roomPoints.Add(point.MyV2());
                }
                refulshWallRoomPointsDic.Add(room.gUID, roomPoints);
            }
        }
        else
        {
            if (currentClickRoom != null)
            {
                // Outside HomeMode the cache covers the selected room's walls. Each wall with a
                // scene object is mapped to the face that looks into that room, with A tested
                // first. Walls touching the room on neither side are left out of the map.
                refulshWallCurrentAllWall = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentClickRoom);
                foreach (RoomWallDto wall in refulshWallCurrentAllWall)
                {
                    GameObject wallGObj = ShareMethods.getWallObjectByGUID(wall.gUID);
                    if (wallGObj == null)
                    {
                        continue;
                    }
                    RoomDto aRoomDto = null;
                    RoomDto bRoomDto = null;
                    ShareMethods.Get2DWallMeshInRoom(wall, out aRoomDto, out bRoomDto);
                    if (aRoomDto != null && aRoomDto.gUID == ShareMethods.currentClickRoomGUID)
                    {
                        refulshWallMeshInRoom.Add(wall.gUID, "a");
                    }
                    else if (bRoomDto != null && bRoomDto.gUID == ShareMethods.currentClickRoomGUID)
                    {
                        refulshWallMeshInRoom.Add(wall.gUID, "b");
                    }
                }
                // The selected room's live points are collected in list order.
                foreach (string pointGUID in currentClickRoom.PointGUIDList)
                {
                    RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGUID);
                    if (point == null || point.DeleteStatus == 1)
                    {
                        continue;
                    }
                    refulshWallAllRoomPoints.Add(point.MyV2());
                }
            }
        }
    }

    /// <summary>
    /// 刷新墙面内外显示
    /// </summary>
    public void RefulshWall(bool isDragUpdate)
    {
        // A full call rebuilds the cache first, while drag updates reuse what the last full call
        // stored.
        if (!isDragUpdate)
        {
            RefulshWallDragStart();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshWall start  ");

        //如果当前操作的是雕塑背景墙或者 木饰面吊顶则直接返回不需要处理墙体显示效果
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            return;
        }
        try
        {
            // An orbit pitch above 15 degrees hides the ceiling items, and 15 or below shows them.
            if (GlobalObject.camera3D.GetComponent<TBOrbit>().Pitch > 15f)
            {
                showCeilingObject(false);
            }
            else
            {
                showCeilingObject(true);
            }
            // localEulerAngles reports yaw in 0 to 360, which matches the degree bands tested
            // below.
            float cameraYangle = GlobalObject.camera3D.transform.localEulerAngles.y;
            //每次都遍历修改内外墙显示效果
            if (refulshWallCurrentAllWall != null && refulshWallCurrentAllWall.Count > 0)
            {
                foreach (RoomWallDto wall in refulshWallCurrentAllWall)
                {
                    GameObject wallObj = ShareMethods.getWallObjectByGUID(wall.gUID);
                    if (wallObj == null)
                    {
                        continue;
                    }
                    List<RoomDto> wallInRooms = ShareMethods.GetWallInRoom(wall.gUID);
                    // Walls in no room are skipped entirely, so their children and furniture are
                    // not reset either.
                    if (wallInRooms.Count <= 0)
                    {
                        continue;
                    }

                    RoomPointDto point1 = null;
                    RoomPointDto point2 = null;
                    ShareMethods.GetWallBeginAndEndPoint(wall, out point1, out point2);
                    if (point1 == null || point2 == null)
                    {
                        continue;
                    }
                    Vector2 p1 = new Vector2((float)point1.x, (float)point1.y);
                    Vector2 p2 = new Vector2((float)point2.x, (float)point2.y);

                    // Only when ProviderVersion is 1 are all children and grandchildren re-enabled
                    // with renderers on, and only then are children hidden below. For other
                    // versions just the furniture is toggled.
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        for (int i = 0; i < wallObj.transform.childCount; i++)
                        {
                            Transform child = wallObj.transform.GetChild(i);
                            //恢复默认确保之前有隐藏
                            if (child.GetComponent<Renderer>() != null)
                            {
                                child.GetComponent<Renderer>().enabled = true;
                            }
                            child.gameObject.SetActive(true);
                            for (int m = 0; m < child.childCount; m++)
                            {
                                child.GetChild(m).gameObject.SetActive(true);
                            }
                        }
                    }
                    //恢复家具显示
                    setFurnitureActive(wall.gUID, true);
                    //切换墙显示与隐藏
                    if (isShowHideWallSwitch)
                    {
                        // The wall direction is truncated to whole degrees before the band tests.
                        int wallAngle = (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p1, p2);
                        // The flag picks one of the two rule sets below. In HomeMode it comes from
                        // clockTwoPointsInRoom against the wall's first room. Otherwise it is true
                        // when the selected room lies on face A and false for face B. Walls
                        // missing from the map keep true.
                        bool isShowHideWallFlag = true;//是否根据内外墙隐藏，还是正常显示或隐藏
                        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                        {
                            if (refulshWallRoomPointsDic.ContainsKey(wallInRooms[0].gUID))
                            {
                                isShowHideWallFlag = ShareMethods.shareMethods.clockTwoPointsInRoom(p1, p2, refulshWallRoomPointsDic[wallInRooms[0].gUID]);
                            }
                        }
                        else
                        {
                            if (refulshWallMeshInRoom.ContainsKey(wall.gUID))
                            {
                                if (refulshWallMeshInRoom[wall.gUID] == "a")
                                {
                                    isShowHideWallFlag = true;
                                }
                                else {
                                    isShowHideWallFlag = false;
                                }
                            }
                        }
                        if (isShowHideWallFlag)
                        {
                            // The bands overlap and the first matching branch wins. For example,
                            // wall 180 with camera 170 hides through the first branch. Wall 220
                            // with camera 60 fails the first branch and hides through the second.
                            // All bounds are open, so exactly 120 is outside the first band.
                            if (wallAngle < 240 && wallAngle > 120 && cameraYangle < 240 && cameraYangle > 120)
                            {
                                for (int i = 0; i < wallObj.transform.childCount; i++)
                                {
                                    Transform child = wallObj.transform.GetChild(i);
                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                    {
                                        child.gameObject.SetActive(false);
                                    }
                                }
                                //隐藏家具
                                setFurnitureActive(wall.gUID, false);
                            }
                            else if (wallAngle < 328 && wallAngle > 211 && cameraYangle < 150 && cameraYangle > 30)
                            {
                                for (int i = 0; i < wallObj.transform.childCount; i++)
                                {
                                    Transform child = wallObj.transform.GetChild(i);
                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                    {
                                        child.gameObject.SetActive(false);
                                    }
                                }
                                //隐藏家具
                                setFurnitureActive(wall.gUID, false);
                            }
                            else if (wallAngle < 150 && wallAngle > 30 && cameraYangle < 328 && cameraYangle > 211)
                            {
                                for (int i = 0; i < wallObj.transform.childCount; i++)
                                {
                                    Transform child = wallObj.transform.GetChild(i);
                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                    {
                                        child.gameObject.SetActive(false);
                                    }
                                }
                                //隐藏家具
                                setFurnitureActive(wall.gUID, false);
                            }
                            else if (wallAngle < 63 || wallAngle > 297)
                            {
                                //左右隐藏
                                if (cameraYangle < 63 || cameraYangle > 297)
                                {
                                    for (int i = 0; i < wallObj.transform.childCount; i++)
                                    {
                                        Transform child = wallObj.transform.GetChild(i);
                                        if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                        {
                                            child.gameObject.SetActive(false);
                                        }
                                    }
                                    //隐藏家具
                                    setFurnitureActive(wall.gUID, false);
                                }
                            }
                        }
                        else
                        {
                            // With the flag false the pairings are reversed. A wall in the 120 to
                            // 240 band hides when the camera is near 0, and the continue then ends
                            // this wall's handling.
                            if (wallAngle < 240 && wallAngle > 120)
                            {
                                if (cameraYangle < 63 || cameraYangle > 297)
                                {
                                    for (int i = 0; i < wallObj.transform.childCount; i++)
                                    {
                                        Transform child = wallObj.transform.GetChild(i);
                                        if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                        {
                                            child.gameObject.SetActive(false);
                                        }
                                    }
                                    //隐藏家具
                                    setFurnitureActive(wall.gUID, false);
                                    continue;
                                }
                            }
                            // Here a wall hides when its angle and the camera yaw fall in the same
                            // band. For example, wall 270 with camera 250 hides, while wall 270
                            // with camera 90 stays visible.
                            if (wallAngle < 328 && wallAngle > 211 && cameraYangle < 328 && cameraYangle > 211)
                            {
                                for (int i = 0; i < wallObj.transform.childCount; i++)
                                {
                                    Transform child = wallObj.transform.GetChild(i);
                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                    {
                                        child.gameObject.SetActive(false);
                                    }
                                }
                                //隐藏家具
                                setFurnitureActive(wall.gUID, false);
                            }
                            else if (wallAngle < 150 && wallAngle > 30 && cameraYangle < 150 && cameraYangle > 30)
                            {
                                for (int i = 0; i < wallObj.transform.childCount; i++)
                                {
                                    Transform child = wallObj.transform.GetChild(i);
                                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                    {
                                        child.gameObject.SetActive(false);
                                    }
                                }
                                //隐藏家具
                                setFurnitureActive(wall.gUID, false);
                            }
                            else if (wallAngle < 63 || wallAngle > 297)
                            {
                                //左右隐藏
                                if (cameraYangle < 240 && cameraYangle > 120)
                                {
                                    for (int i = 0; i < wallObj.transform.childCount; i++)
                                    {
                                        Transform child = wallObj.transform.GetChild(i);
                                        if (ShareMethods.currentProgramData.ProviderVersion == 1)
                                        {
                                            child.gameObject.SetActive(false);
                                        }
                                    }
                                    //隐藏家具
                                    setFurnitureActive(wall.gUID, false);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (System.Exception ee)
        {
            // The try covers the whole loop, so an exception stops the remaining walls for this
            // call. The error is written to the Unity console and the app log and is not rethrown.
            UnityEngine.Debug.Log("RefulshWall catch error = " + ee.Message);
			ShareMethods.shareMethods.AddLogStrMessage("RefulshWall catch error = " + ee.Message);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshWall end  ");
    }
    #endregion
}
