/*
 * Builds and refreshes the plan and 3D display objects for one room at a time: 2D wall-mark
 * sprites, room-property edits, 3D floor and ceiling meshes, and the triangle markers shown on a
 * selected door or window. Wall marks become NGUI sprite children of accurateDraw2DParent, sized
 * and turned to match their wall. The floor and ceiling builders trace the room's walls into an
 * outline, reuse any matching object already held in CHouse3D's lists, and then rebuild its mesh
 * and collider. The triangle markers are a few shared prefabs that each call moves onto the
 * current attachment, so they only ever mark one attachment at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using LitJson;
using Attachment = GaiaDrawingEnginee.Attachment;
using WallMark = GaiaDrawingEnginee.Attachment.WallMark;
using WallMarkType = GaiaDrawingEnginee.Attachment.WallMarkType;
using DoubleFaceAttachment = GaiaDrawingEnginee.Attachment.DoubleFaceAttachment;
using ManagerRoomResult = GaiaDrawingEnginee.ActionResults.ManagerRoomResult;
public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// Static handle through which ModifyRoomProperties reaches drawingEnginee; it starts null, so
    /// it must be assigned before that method runs.
    /// </summary>
    [HideInInspector]
    public static AccurateDrawCreateGObj current=null;

    /// <summary>
    /// Creates the 2D sprite for one wall mark, using the wall's direction to turn it and the
    /// mark's specification to size it and place its corner points.
    /// </summary>
    public void CreateWallMarkGobjByWallMark(WallMark WallMark, GaiaWall wall)
    {

        // The render flag is set only on the first call for this GUID, and the check never returns
        // early, so a repeat call adds another child with the same name.
        if (!GetHasRender(WallMark.GUID))
        {
            SetHasRender(WallMark.GUID);
        }

        // The new child is made from WallMark_2DPrefab under accurateDraw2DParent, and its
        // WallMarkData carries the source mark back to later handlers.
        GameObject wallmarkSelfGO = NGUITools.AddChild ( accurateDraw2DParent, WallMark_2DPrefab );
        wallmarkSelfGO.GetComponent<WallMarkData> ().myWallMark = WallMark;
        wallmarkSelfGO.name = WallMark.GUID;
        // Default sprite name, kept for any WallMarkType that matches no case below.
        string csTypeStr = "柱子";
        //其中包括柱子，地漏，窗户，情高窗,横梁（房梁）,墙柱,主水暖,烟道
        switch (WallMark.WallMarkType)
        {
            // Hotpipe, Beam, WallLayer and Luomen each get their own sprite name; every other
            // listed type shares the same plan sprite.
            case WallMarkType.Column:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Floordrain:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Hightwindow:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Hotpipe:
                csTypeStr = "暖气片";
                break;
            case WallMarkType.Unknow:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Window:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.None:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.MainPipe:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Flue:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Meter:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.DVPipe:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.HXPMachine:
                csTypeStr = "2D墙标";
                break;
            case WallMarkType.Beam:
                csTypeStr = "房梁";
                break;
            case WallMarkType.WallLayer:
                csTypeStr = "墙柱";
                break;
            case WallMarkType.Luomen:
                csTypeStr = "烟道";
                break;

        }
        wallmarkSelfGO.GetComponent<UISprite>().spriteName = csTypeStr;
        // The mark's plan x and z become the sprite's local x and y, with a fixed local z of -5.
        wallmarkSelfGO.transform.localPosition = new Vector3(WallMark.Position.x,
                                                                   WallMark.Position.z, -5);

        // Only the wall's x and z are used, so the direction is taken in the floor plane.
        Vector2 sp = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
        Vector2 ep = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
        float wallRotation = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(sp, ep);
        // The sprite is turned by whatever angle anglefromLine gives for start to end, plus 180
        // degrees.
        wallmarkSelfGO.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, (wallRotation + 180)));
        // Both casts throw InvalidCastException if the specification is not a Specification2;
        // height is read but not used below.
        int length = ((Specification2)WallMark.Specification).Length;
        int width = ((Specification2)WallMark.Specification).Width;
        int height = WallMark.Specification.Height;
        // Length becomes widget width and Width becomes widget height; for example, 120 by 24
        // gives a 120×24 sprite and a 120×24×5 box collider.
        wallmarkSelfGO.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;
        wallmarkSelfGO.GetComponent<UISprite>().GetComponent<UIWidget>().height = width;
        wallmarkSelfGO.GetComponent<BoxCollider>().size = new Vector3(length, width, 5f);
        //创建门的左右三角形点

        GameObject rightpointGO = ShareMethods.GetSubGameObjectBySubName(wallmarkSelfGO, "rightpoint");
        // The placement below uses each lookup result directly, so the prefab is expected to hold
        // all five named children.
        GameObject leftpointGO = ShareMethods.GetSubGameObjectBySubName(wallmarkSelfGO, "leftpoint");
        GameObject closingfalngpointGO = ShareMethods.GetSubGameObjectBySubName(wallmarkSelfGO, "closingfalngpoint");
        GameObject rightpointSGO = ShareMethods.GetSubGameObjectBySubName(wallmarkSelfGO, "rightpointS");//创建小门的左右三角形点
        GameObject leftpointSGO = ShareMethods.GetSubGameObjectBySubName(wallmarkSelfGO, "leftpointS");
        // Integer division truncates toward zero, so a length of 121 puts the points at x = 60 and
        // x = -60.
        rightpointGO.transform.localPosition = new Vector3(length / 2, 0, 0);
        leftpointGO.transform.localPosition = new Vector3((-length) / 2, 0, 0);
        // The small points sit at the same x as the main points but 10 units lower in local y.
        rightpointSGO.transform.localPosition = new Vector3(length / 2, -10, 0);
        leftpointSGO.transform.localPosition = new Vector3((-length) / 2, -10, 0);
        // The closing point sits one full length below the centre, for example at (0, -120, 0) for
        // a length of 120.
        closingfalngpointGO.transform.localPosition = new Vector3(0, (-length), 0);

    }

    /// <summary>
    /// Applies a JSON room-property edit to the room that was last double-clicked, then refreshes
    /// its stored data and its floor name label.
    /// </summary>
    public void ModifyRoomProperties(string jsonvalue)
    {
        ChangeType returnData = new ChangeType();
        // JsonMapper fills ChangeType by matching field names, and paramsAry supplies the type
        // code, style id and height.
        returnData = JsonMapper.ToObject<ChangeType>(jsonvalue);
        //修改房间属性
        if (AccurateDrawShareMathods.current.doubleClickRoom != null && returnData != null)
        {
            // The engine call goes through the static current instance, and the edit is dropped
            // when no room is double-clicked or the JSON maps to null.
            ManagerRoomResult result = current.drawingEnginee.SetRoomTypeStryleHeight(AccurateDrawShareMathods.current.doubleClickRoom,
                      returnData.paramsAry.romeTypeCode, returnData.paramsAry.roomStyleID, (int)returnData.paramsAry.RoomHeight);
            // The stored RoomDto and the label change only when the engine reports success, so a
            // failed edit leaves both as they were.
            if (result.IsSuccess)
            {
                // Rebuilds the room's RoomDto from the updated engine room so later lookups by
                // GUID see the new values.
                ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(AccurateDrawShareMathods.current.doubleClickRoom);
                //2D创建地面文字框
                GameObject FloorGO = ShareMethods.GetFloorGObj(AccurateDrawShareMathods.current.doubleClickRoom.GUID);
                // NameLabel must be a direct child of the floor object, because Find with a plain
                // name searches only immediate children.
                UILabel floorNameLabel = FloorGO.transform.Find("NameLabel").GetComponent<UILabel>();
                string FloorName = null;
                // Turns the room type code into the display name written to the label.
                ShareMethods.shareMethods.Returnroomproperties(returnData.paramsAry.romeTypeCode, out FloorName);
                floorNameLabel.text = FloorName;
            }
        }

    }

    public void createLwin3DGobj()
    {
    }

    /// <summary>
    ///  双击创建地板的方法
    /// </summary>
    /// <param name="_gaiaRoom"></param>
    public void cereateOnDoubleTapWallMarkGO3DFloor(GaiaDrawingEnginee.GaiaRoom _gaiaRoom, bool isDiBan = false)
    {
        // The outline is made from each wall's start point plus the inner points of arc walls, in
        // wall order, so the walls must be ordered around the room.
        List<Vector2> floorOutline = new List<Vector2>();
        RoomDto roomdto = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);
        foreach (GaiaWall wall in _gaiaRoom.GetWalls())
        {
            // Engine coordinates are divided by exceptNum to give the units the mesh uses, with
            // engine Z as the outline's second axis.
            floorOutline.Add(new Vector2(wall.StartingPoint.X / ShareMethods.exceptNum, wall.StartingPoint.Z / ShareMethods.exceptNum));
            if (wall.isArcWall && wall.unityArcPoints != null && wall.unityArcPoints.Count > 0)
            {
                // The first and last arc points are skipped because they match this wall's start
                // and the next wall's start; with 5 arc points, indices 1 to 3 are added.
                for (int j = 1; j < wall.unityArcPoints.Count - 1; j++)
                {
                    Vector3 arcPoint = wall.unityArcPoints[j];
                    // Arc points give their second plan coordinate from y, whereas wall end points
                    // use Z.
                    floorOutline.Add(new Vector2(arcPoint.x / ShareMethods.exceptNum, arcPoint.y / ShareMethods.exceptNum));
                }

            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor");
        // Searches the shared floor list for an object named GUID_3DFloor, so calling this again
        // for the same room reuses one object instead of adding another.
        bool isold3dfloorAlive = false;
        GameObject oldfloor3dGO = null;
        foreach (GameObject floor3DGO in CHouse3D.all3DFloorParent)
        {
            if (floor3DGO != null)
            {
                if (floor3DGO.name == _gaiaRoom.GUID + "_3DFloor")
                {
                    isold3dfloorAlive = true;
                    oldfloor3dGO = floor3DGO;
                    break;
                }
            }
        }
        // Only a new object gets a mesh filter, renderer and starting material; a reused floor
        // keeps its current material and texture.
        if (isold3dfloorAlive == false)
        {
            oldfloor3dGO = new GameObject();
        }
        oldfloor3dGO.name = _gaiaRoom.GUID + "_3DFloor";
        oldfloor3dGO.tag = "Floor";
        if (isold3dfloorAlive == false)
        {
            oldfloor3dGO.AddComponent<MeshFilter>();
            oldfloor3dGO.AddComponent<MeshRenderer>();
            // An unset room under provider type 2 gets the plain floor colour, and every other
            // case starts with the default wall material.
            if (_gaiaRoom.roomIsSetted() == false && ShareMethods.currentProgramData.ProviderType == 2)
            {
                oldfloor3dGO.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
            }
            else
            {
                oldfloor3dGO.GetComponent<Renderer>().material = GlobalObject.defWallMat;
            }

        }

        // Rebuilds the mesh from the outline on both new and reused objects.
        ShareMethods.RefreshFloor(oldfloor3dGO, floorOutline, true);
        // A reused floor that already has a texture gets its tiling applied again, because the
        // rebuilt mesh has to be tiled again.
        if (isold3dfloorAlive == true)//重新规划，恢复元数据
        {
            if (oldfloor3dGO.GetComponent<Renderer>().material.mainTexture != null)
            {
                if (isDiBan == false)//如果不是地板贴图的时候
                {
                    // int.Parse throws if floorTextureID is not numeric; only ids above
                    // newDizhuanID are tiled again here.
                    if (int.Parse(roomdto.floorTextureID) > ShareMethods.newDizhuanID)//如果贴图是地转贴图
                    {
						// Tiling defaults to 600 by 600 unless TexSize splits on '_' into exactly
						// two parts; "600_300" gives 600 and 300, and float.Parse throws on
						// non-numeric parts.
						float tilingx = 600;
						float tilingy = 600;
						if(roomdto.FloorTex.TexSize != string.Empty && roomdto.FloorTex.TexSize != null && roomdto.FloorTex.TexSize.Split('_').Length==2 )
						{
							 tilingx = float.Parse (roomdto.FloorTex.TexSize.Split ('_') [0] );
							 tilingy = float.Parse (roomdto.FloorTex.TexSize.Split ('_') [1] );
						}
						ShareMethods.Refresh3DFloorMesh (oldfloor3dGO, tilingx, tilingy, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
                    }

                }

            }

        }
        // The isDiBan flag always applies the default UV scale, whether the floor is new or
        // reused.
        if (isDiBan == true)
        {
            ShareMethods.Refresh3DFloorMesh(oldfloor3dGO, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
        }
        // Removes existing colliders so that only the one added next, built from the new mesh,
        // remains.
        foreach (MeshCollider mm in oldfloor3dGO.GetComponents<MeshCollider>())
        {
            Destroy(mm);
        }
        // A MeshCollider added to an object with a MeshFilter takes that mesh, so adding it after
        // RefreshFloor makes it match the new outline.
        MeshCollider mycollider = oldfloor3dGO.AddComponent<MeshCollider>();
        // The floor sits at the origin with unit scale, unlike the ceiling, which is raised and
        // mirrored.
        oldfloor3dGO.transform.localPosition = new Vector3(0, 0, 0);
        oldfloor3dGO.transform.localScale = new Vector3(1, 1, 1);
        if (isold3dfloorAlive == false)
        {
            // Only new objects are added to the list, which keeps one entry per room.
            CHouse3D.all3DFloorParent.Add(oldfloor3dGO);
        }
    }
    /// <summary>
    /// 双击创建吊顶板的方法
    /// </summary>
    /// <param name="_gaiaRoom"></param>
    public void cereateOnDoubleTapWallMarkGO3DCeil(GaiaDrawingEnginee.GaiaRoom _gaiaRoom, bool isDiBan = false)
    {
        // The ceiling outline is built the same way as the floor outline, so the two meshes match
        // in plan.
        List<Vector2> ceilingOutline = new List<Vector2>();
        RoomDto roomdto = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);
        foreach (GaiaWall wall in _gaiaRoom.GetWalls())
        {
            ceilingOutline.Add(new Vector2(wall.StartingPoint.X / ShareMethods.exceptNum,
                                    wall.StartingPoint.Z / ShareMethods.exceptNum));
            if (wall.isArcWall && wall.unityArcPoints != null && wall.unityArcPoints.Count > 0)
            {
                for (int j = 1; j < wall.unityArcPoints.Count - 1; j++)
                {
                    Vector3 arcPoint = wall.unityArcPoints[j];
                    ceilingOutline.Add(new Vector2(arcPoint.x / ShareMethods.exceptNum, arcPoint.y / ShareMethods.exceptNum));
                }

            }
        }
        bool isfloorObjAlive = false;
        GameObject ceilingGo = null;
        // Reuses any existing ceiling named GUID_3DCeil; new ceilings always start with
        // defFloorColorMat.
        foreach (GameObject ceiling3DGO in CHouse3D.all3DCeilingParent)
        {
            if (ceiling3DGO != null)
            {
                if (ceiling3DGO.name == _gaiaRoom.GUID + "_3DCeil")
                {
                    isfloorObjAlive = true;
                    ceilingGo = ceiling3DGO;
                    break;
                }
            }
        }
        if (isfloorObjAlive == false)
        {
            ceilingGo = new GameObject();
        }
        ceilingGo.name = _gaiaRoom.GUID + "_3DCeil";
        ceilingGo.tag = "Celling";
        if (isfloorObjAlive == false)
        {
            ceilingGo.AddComponent<MeshFilter>();
            ceilingGo.AddComponent<MeshRenderer>();

            ceilingGo.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor RefreshFloor");
        ShareMethods.RefreshFloor(ceilingGo, ceilingOutline, true);

        // Old colliders are removed before a new one is added from the rebuilt mesh, so they do
        // not keep the previous shape.
        if (ceilingGo.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] allcollider = ceilingGo.GetComponents<MeshCollider>();
            foreach (MeshCollider mm in allcollider)
            {
                Destroy(mm);
            }
        }
        MeshCollider mycollider = ceilingGo.AddComponent<MeshCollider>();
        // The ceiling is lifted to the height that returnRoomHeight gives for this room's RoomDto.
        ceilingGo.transform.localPosition = new Vector3(0, ShareMethods.returnRoomHeight(roomdto), 0);
        // A y scale of -1 mirrors the floor-style mesh so it serves as the ceiling at that height.
        ceilingGo.transform.localScale = new Vector3(1, -1, 1);
        if (isfloorObjAlive == false)
        {
            CHouse3D.all3DCeilingParent.Add(ceilingGo);
        }

        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor");

    }
    /// <summary>
    /// 创建三角形
    /// </summary>
    /// <param name="attachment"></param>
    public void createSanJiaoPrefab(DoubleFaceAttachment attachment)
    {
        // A non-null attachment is marked by finding its 2D object; a null attachment falls back
        // to the entrance door, and nothing happens if both are missing.
        if (attachment != null)//只有非空的门
        {
            // The 2D object is found by the attachment's GUID under accurateDraw2DParent, and
            // nothing is moved if it is not found.
            GameObject Attachment2DGO = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, attachment.GUID);
            if (Attachment2DGO != null)
            {
                if (attachment.Type != Attachment.AttachmentType.WinLWinA)//普通门窗
                {
                    //创建左侧三角点
                    GameObject leftpointGO = ShareMethods.GetSubGameObjectBySubName(Attachment2DGO, "leftpoint");
                    GameObject LeftBeginPointGO = ShareMethods.GetSubGameObjectBySubName(leftpointGO, "BeginPoint");
                    //改变右侧三角点
                    if ((attachment.mirrorX == true && attachment.mirrorZ == true) || (attachment.mirrorX == true && attachment.mirrorZ == false))
                    {
                        // Each triangle is parented to the attachment only to place it in the
                        // attachment's local space; setting parent back to accurateDraw2DParent
                        // keeps its world placement.
                        RightSanJiaoPrefab.transform.parent = Attachment2DGO.transform;
                        RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
                        // When mirrorX is set, the right triangle goes to the negative side and
                        // the left one to the positive side; for length 100, right sits at x = -50
                        // and left at x = 50, both at y = -10.
                        RightSanJiaoPrefab.transform.localPosition = new Vector3((-((Specification2)(attachment.Specification)).Length) / 2, -10, 0);
                        RightSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        RightSanJiaoPrefab.SetActive(true);

                        LeftSanJiaoPrefab.transform.parent = Attachment2DGO.transform;
                        LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
                        LeftSanJiaoPrefab.transform.localPosition = new Vector3((((Specification2)(attachment.Specification)).Length) / 2, -10, 0);
                        LeftSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        LeftSanJiaoPrefab.SetActive(true);
                        LeftSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                        RightSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                    }
                    else
                    {
                        // When mirrorX is not set, the sides are not swapped: left goes to x =
                        // -Length/2 and right goes to x = +Length/2.
                        LeftSanJiaoPrefab.transform.parent = Attachment2DGO.transform;
                        LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
                        LeftSanJiaoPrefab.transform.localPosition = new Vector3((-((Specification2)(attachment.Specification)).Length) / 2, -10, 0);
                        LeftSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        LeftSanJiaoPrefab.SetActive(true);

                        RightSanJiaoPrefab.transform.parent = Attachment2DGO.transform;
                        RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
                        RightSanJiaoPrefab.transform.localPosition = new Vector3((((Specification2)(attachment.Specification)).Length) / 2, -10, 0);
                        RightSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        RightSanJiaoPrefab.SetActive(true);
                        LeftSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                        RightSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                    }


                }
                else if (attachment.Type == Attachment.AttachmentType.WinLWinA)//玻璃门则需要多创建一个点
                {
                    // childL1 holds the child named L1, and childL3 holds the child named L3.
                    GameObject childL1 = ShareMethods.GetSubGameObjectBySubName(Attachment2DGO, "L1");
                    // L-shaped windows anchor one pair of triangles to child L3 using the main
                    // specification and the other pair to child L1 using LWinBSpecification.
                    GameObject childL3 = ShareMethods.GetSubGameObjectBySubName(Attachment2DGO, "L3");
                    LeftSanJiaoPrefab.transform.parent = childL3.transform;
                    LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
                    // Placed one full length along -X and half the width up, in childL3's space.
                    LeftSanJiaoPrefab.transform.localPosition = new Vector3(-(((Specification2)(attachment.Specification)).Length), ((Specification2)attachment.Specification).Width / 2, 0);
                    LeftSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Attachment2DGO.transform.localRotation.y));
                    LeftSanJiaoPrefab.SetActive(true);

                    LeftLwinSanJiaoPrefab.transform.parent = childL3.transform;
                    LeftLwinSanJiaoPrefab.transform.localPosition = Vector3.zero;
                    // The extra L-window triangle on L3 sits at L3's local x = 0, half the main
                    // width up.
                    LeftLwinSanJiaoPrefab.transform.localPosition = new Vector3(0, ((Specification2)(attachment.Specification)).Width / 2, 0);


                    RightSanJiaoPrefab.transform.parent = childL1.transform;
                    RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
                    // On L1, the right triangle sits half the B-part width along x and one full
                    // B-part length down; for a B part 80 long and 20 wide, that is (10, -80, 0).
                    RightSanJiaoPrefab.transform.localPosition = new Vector3(((Specification2)(attachment.LWinBSpecification)).Width / 2, -(((Specification2)(attachment.LWinBSpecification)).Length), 0);
                    RightSanJiaoPrefab.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Attachment2DGO.transform.localRotation.y - 90));
                    RightSanJiaoPrefab.SetActive(true);

                    RighLwintSanJiaoPrefab.transform.parent = childL1.transform;
                    RighLwintSanJiaoPrefab.transform.localPosition = Vector3.zero;
                    RighLwintSanJiaoPrefab.transform.localPosition = new Vector3((((Specification2)(attachment.LWinBSpecification)).Width / 2), 0, 0);

                    // All four shared triangles return to the common parent, so the next call can
                    // move them to another attachment.
                    LeftSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                    RightSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                    LeftLwinSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                    RighLwintSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
                }
            }

        }
        else if (attachment == null && AccurateDrawRoom.current.entranceDoor != null)
        {
            //创建左侧三角点
            GameObject leftpointGO = ShareMethods.GetSubGameObjectBySubName(AccurateDrawRoom.current.entranceDoor, "leftpoint");
            GameObject LeftBeginPointGO = ShareMethods.GetSubGameObjectBySubName(leftpointGO, "BeginPoint");
            //改变右侧三角点
            LeftSanJiaoPrefab.transform.parent = AccurateDrawRoom.current.entranceDoor.transform;
            LeftSanJiaoPrefab.transform.localPosition = Vector3.zero;
            // A door length of 900 gives 900 / 10 / 2 = 45, so the triangles sit at x = -45 and x
            // = 45, 10 units below the door's centre line.
            LeftSanJiaoPrefab.transform.localPosition = new Vector3((-AccurateDrawRoom.current.entranceDoorData.length / 10) / 2, -10, 0);
            LeftSanJiaoPrefab.SetActive(true);

            RightSanJiaoPrefab.transform.parent = AccurateDrawRoom.current.entranceDoor.transform;
            RightSanJiaoPrefab.transform.localPosition = Vector3.zero;
            RightSanJiaoPrefab.transform.localPosition = new Vector3((AccurateDrawRoom.current.entranceDoorData.length / 10) / 2, -10, 0);
            RightSanJiaoPrefab.SetActive(true);
            LeftSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;
            RightSanJiaoPrefab.transform.parent = accurateDraw2DParent.transform;

        }
    }
}
