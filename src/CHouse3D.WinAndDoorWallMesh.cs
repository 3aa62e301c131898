/*
 * Builds and updates the 3D pieces of wall faces and the door and window models placed on them. It
 * also sets the scene's ambient light and loads textures onto furniture models.
 * CreateWinAndDoorWallMesh is the main entry. It finds a wall's WallMesh_A and WallMesh_B children
 * in all3DWallParent and rebuilds each face. For the 公版系统版 provider type it uses
 * ModificationSingleMesh_AccurateDraw, which cuts openings for the wall's doors and windows, fills
 * in UVs and a new collider, then applies the face's colour, texture size and custom images. After
 * each face is rebuilt, the skirting and top lines for that face are created on it. The lookups
 * depend on shared state: all3DWallParent, ShareMethods.currentProgramData and the accurate-draw
 * wall data keyed by GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using GaiaDrawingEnginee;
using System.Linq;

/*
 * 家装系统房间生成3D类 
 */

public partial class CHouse3D : MonoBehaviour
{
    //根据墙体的ID查找墙体对象
    public GameObject getWallByGUID(string cGUID)
    {
        // Returns the first entry in all3DWallParent whose name contains cGUID as a substring, or
        // null if none matches. CreateWinAndDoorWallMesh instead compares names for exact
        // equality, so the two lookups can pick different objects when one GUID is part of another
        // name.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallByGUID start  guid =" + cGUID);
        GameObject GetWallObj = null;
        foreach (var wallObj in all3DWallParent)
        {
            if (wallObj != null && wallObj.name.Contains(cGUID))
            {
                GetWallObj = wallObj;
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getWallByGUID end  ");
        return GetWallObj;
    }

    /// <summary>
    /// 翻转模型
    /// </summary>
    /// <param name="MirrorValue"></param>
    /// <param name="_3dObj"></param>
    public void MirrorOverturnDoorAndWindow(string MirrorValue, GameObject _3dObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturnDoorAndWindow start  ");
        int FlipL = 1;
        int FlipW = 1;

        // FlipL and FlipW are out parameters, so GetFlipStatus must assign them and their starting
        // values of 1 are always overwritten.
        ShareMethods.GetFlipStatus(MirrorValue, out FlipL, out FlipW);

        // Each axis is made positive before it is multiplied by its flip factor, so the result
        // depends only on MirrorValue and repeated calls do not toggle the mirror. For example,
        // with FlipL of -1, an x scale of either 2 or -2 becomes -2. The y axis is never flipped.
        _3dObj.transform.localScale = new Vector3(Mathf.Abs(_3dObj.transform.localScale.x) * FlipL, Mathf.Abs(_3dObj.transform.localScale.y), Mathf.Abs(_3dObj.transform.localScale.z) * FlipW);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturnDoorAndWindow end  ");
    }

    /// <summary>
    /// 改变3D物件贴图的光感
    /// </summary>
    /// <param name="nvironment"></param>
    public void ChangeNvironmentLight(float nvironment)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeNvironmentLight begin");
        float value = 0;//设置默认3D物件环境光反射为1.灯光为0  那么3D物件就是灰色 全部不反射只展示自己偏黑
        // Both branches reduce to 1 - |nvironment| * 1.3, so the grey level falls as the input
        // moves away from zero in either direction. Example: 0 gives 1 (full white ambient), 0.5
        // and -0.5 both give 0.35.
        if (nvironment <= 0)
        {
            value = 1 - Mathf.Abs(nvironment * 1.3f);
        }
        else
        {
            value = 1 - (nvironment * 1.3f);
        }
          
        RenderSettings.ambientLight = new Color(value, value, value);
        // The raw input is stored, not the derived grey value, so anything reading lightvalue must
        // apply the same formula to get the ambient colour.
        ShareMethods.currentProgramData.lightvalue = nvironment;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeNvironmentLight end");
    }

    /// <summary>
    /// Coroutine that walks the children of the furniture's first child and dresses every rendered
    /// child with the first model and first make-up entry of productParms. Children whose name
    /// contains "xnt" in any letter case are hidden instead of textured.
    /// </summary>
    public IEnumerator DownLoadTexture(GameObject furniture, Products productParms)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture start " );
        if (furniture != null && furniture.transform.childCount > 0 && furniture.transform.GetChild(0) != null)
        {
            for (int i = 0; i < furniture.transform.GetChild(0).childCount; i++)
            {
                GameObject childobj = furniture.transform.GetChild(0).GetChild(i).gameObject;
                if (!childobj.name.ToLower().Contains("xnt") && childobj.GetComponent<Renderer>() != null)
                {
                    // The shader setup is awaited before the texture download is started for the
                    // same child. The download itself is not awaited; it reports back through
                    // DownLoadMainTextureCallBacks with the child and product passed along.
                    yield return StartCoroutine(ShareMethods.shareMethods.SetChildGObjShader(childobj, productParms.ModelList[0].ModelMakeUPList[0].TextureList, productParms));
                    // The download only starts when a main U3D image URL is present. The small
                    // image and normal map URLs and their sizes travel with it in the same call.
                    if (productParms.ModelList[0].ModelMakeUPList[0].ImageU3DUrl != null && productParms.ModelList[0].ModelMakeUPList[0].ImageU3DUrl.Length > 0)
                    {
                        ProductModelTextures mu = productParms.ModelList[0].ModelMakeUPList[0];
                        //贴图下载
                        DownloadManage.downloadManage.downloadTestureAsset2(mu.ImageU3DUrl, mu.ImageU3DFileResourceSize, mu.smallImageU3DUrl, mu.smallImageU3DUrlResourceSize, mu.NormalU3DUrl, mu.NormalU3DFileSizeByte, DownLoadMainTextureCallBacks, childobj, productParms);
                    }
                }
                else if (childobj.name.ToLower().Contains("xnt"))
                {
                    childobj.GetComponent<Renderer>().enabled = false;
                }

                // Runs for every child with a Renderer, including hidden "xnt" ones, after that
                // child's shader step. Fully opaque materials (alpha of at least 1) are reset to
                // white, while semi-transparent ones keep their tint.
                if (childobj != null && childobj.GetComponent<Renderer>() != null)
                {
                    if (childobj.GetComponent<Renderer>().material.color.a >= 1)
                    {
                        childobj.GetComponent<Renderer>().material.color = Color.white;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DownLoadTexture end  ");
    }

    /// <summary>
    /// 门窗 WallMesh
    /// </summary>
    /// <param name="_wall"></param>
    public void CreateWinAndDoorWallMesh(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh start  ");
       
        // A null wall leaves the scene untouched, and nothing below, including the skirting lines,
        // is created.
        if (_wall == null) //如果为没有模型
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh begin");
        //添加门窗
        if (ShareMethods.is3D)
        {
            // The RefulshYaoXian refresh is only made in 3D mode; 2D mode goes straight on to the
            // face lookup.
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(_wall, false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 1  ");

        GameObject WallMesh_A = null;
        GameObject WallMesh_B = null;

        // The wall parent is matched by exact name against gUID. The loop does not stop at the
        // first match, so if several parents match, the last one's WallMesh_A and WallMesh_B
        // children are used.
        foreach (var wallObj in all3DWallParent)
        {
            if (wallObj != null && _wall.gUID == wallObj.name)
            {
                for (int i = 0; i < wallObj.transform.childCount; i++)
                {
                    GameObject childobj = wallObj.transform.GetChild(i).gameObject;
                    if (childobj.name == "WallMesh_A")
                    {
                        WallMesh_A = childobj;
                    }
                    else if (childobj.name == "WallMesh_B")
                    {
                        WallMesh_B = childobj;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 2  ");
        GameObject TiJiaoXian = null;
        GameObject DingXian = null;
        float ChongTiSectionsize = 0;
        float GaoTiSectionsize = 0;
        // Each face is rebuilt independently and only if it exists. The other face is passed as
        // the third argument so the builder can see it.
        if (WallMesh_A != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 3  ");
            if (ShareMethods.currentProgramData.ProviderType == ((int)ProgramProviderType.公版系统版))
            {         //如果是公版系统 打开这 传入精确墙体
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 4  ");
                ModificationSingleMesh_AccurateDraw(WallMesh_A, _wall, WallMesh_B);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 5  ");
                ModificationSingleMesh(WallMesh_A, _wall, WallMesh_B);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 6  ");
            //创建踢脚线
            ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out TiJiaoXian, out DingXian);
            if (TiJiaoXian != null)
            {
                // The stored height is divided by ShareMethods.exceptNum, the same divisor this
                // file applies to every stored length before using it as a scene size. The true
                // flag marks a skirting line and false a top line.
                ChongTiSectionsize = _wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(TiJiaoXian, _wall, ChongTiSectionsize, true, WallMesh_A);
            }
            if (DingXian != null)
            {
                GaoTiSectionsize = _wall.WallMeshADingXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(DingXian, _wall, GaoTiSectionsize, false, WallMesh_A);
            }
        }

        // Face B repeats face A's steps with the roles of the two faces swapped and with the
        // B-side line heights.
        if (WallMesh_B != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 7  ");
            if (ShareMethods.currentProgramData.ProviderType == ((int)ProgramProviderType.公版系统版))//如果是公版系统
            {       //打开这 传入精确墙体
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 8  ");
                ModificationSingleMesh_AccurateDraw(WallMesh_B, _wall, WallMesh_A);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 9  ");
                ModificationSingleMesh(WallMesh_B, _wall, WallMesh_A);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh 10  ");
            //创建踢脚线
            ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out TiJiaoXian, out DingXian);
            if (TiJiaoXian != null)
            {
                ChongTiSectionsize = _wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(TiJiaoXian, _wall, ChongTiSectionsize, true, WallMesh_B);
            }
            if (DingXian != null)
            {
                GaoTiSectionsize = _wall.WallMeshBDingXianHeight / ShareMethods.exceptNum;
                CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianMesh(DingXian, _wall, GaoTiSectionsize, false, WallMesh_B);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinAndDoorWallMesh end");
    }

    /// <summary>
    /// 精准画模式打开门窗  修改单个WallMesh
    /// </summary>
    /// <param name="meshObj"></param>
    /// <param name="_roomWallDto"></param>
    /// <param name="meshObjOther"></param>
    public void ModificationSingleMesh_AccurateDraw(GameObject meshObj, RoomWallDto _roomWallDto, GameObject meshObjOther)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw start  ");
        // Walls that cannot be found, or whose real length is at most 1, return before any mesh,
        // colour, texture size or custom-image work is done for this face.
        var RoomWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWallDto.gUID);
        if (RoomWall == null || RoomWall.GetWallRealDistance() <= 1)
        {
            return;
        }

        RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(RoomWall.Room.GUID);

        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;
        // Only the first four vertices of the current mesh are used as the face's corners.
        // Vertices 0→1 act as the upper edge and 3→2 as the lower edge: gap heights are measured
        // down from vertex 0's y, and sill heights are written onto points taken on the 3→2 edge.
        if (mesh.vertices.Count() < 4)   //要求墙体顶点数至少是4个
        {
            return;
        }
        List<Vector3> myVecs = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            myVecs.Add(mesh.vertices[i]);
        }
        float roomHeight = ShareMethods.returnRoomHeight(_roomDto);

        bool havedDoorOrWindow = false;//是否有门窗属性
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 1  ");
        // Openings are cut only when the wall has double-face attachments or an L-shaped window B
        // attachment. Otherwise myVecs keeps just the four corners and the plain face is rebuilt
        // below.
        if (RoomWall.GetDoubleFaceAttachments().Count > 0 || RoomWall.GetLWinBDoubleFaceAttachments() != null)
        {
            #region 为L型窗创建的双面附件，生成一个窗模型
            List<MyDoorWinInWall> doorWinListByGaiaWall = null;
            GetDoorWinListByGaiaWall(RoomWall, out doorWinListByGaiaWall);

            if (doorWinListByGaiaWall.Count > 0)
            {
                havedDoorOrWindow = true;
            }

            // The face is built as a strip from left to right. indexOne and indexTow hold the
            // upper and lower vertices of the current left edge, starting at corners 0 and 3. Each
            // opening adds a wall panel before it, a band above it and a band below it, then moves
            // the left edge to the opening's far side.
            List<int> dmIndices = new List<int>();//三角面顶点顺序集合

            int indexOne = 0;
            int indexTow = 3;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 2  ");
            for (int i = 0; i < doorWinListByGaiaWall.Count; i++)
            {
                MyDoorWinInWall item = doorWinListByGaiaWall[i];//门窗

                float width = 0;
                float height = 0;
                float heightFromGround = 0;

                if (item.doubleFaceAttachment != null)
                {
                    // When the wall has L-shaped window B attachments, every opening on it takes
                    // its size from LWinBSpecification instead of Specification.
                    if (RoomWall.GetLWinBDoubleFaceAttachments() != null)
                    {
                        width = item.doubleFaceAttachment.LWinBSpecification.Length / ShareMethods.exceptNum;
                        height = item.doubleFaceAttachment.LWinBSpecification.Height / ShareMethods.exceptNum;
                    }
                    else
                    {
                        width = item.doubleFaceAttachment.Specification.Length / ShareMethods.exceptNum;
                        height = item.doubleFaceAttachment.Specification.Height / ShareMethods.exceptNum;
                    }

                    // A missing HeightFromGround leaves the opening on the floor (0), as a door.
                    if (item.doubleFaceAttachment.HeightFromGround != null)
                    {
                        heightFromGround = item.doubleFaceAttachment.HeightFromGround.Value / ShareMethods.exceptNum;
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 3  ");
                float startMarginDistance = 0;
                float endMarginDistance = 0;
                float CornerOffset = 0;

                //求墙体偏移后的起始点
                Vector2 OffsetStartPoint = new Vector2(RoomWall.StartingPoint.ToVector3().x / ShareMethods.exceptNum, RoomWall.StartingPoint.ToVector3().z / ShareMethods.exceptNum);
                //求墙体偏移后的结束点
                Vector2 OffsetEndPoint = new Vector2(RoomWall.EndingPoint.ToVector3().x / ShareMethods.exceptNum, RoomWall.EndingPoint.ToVector3().z / ShareMethods.exceptNum);

                bool isVertical = false;//是否垂直相交
                                        //找墙体偏移后的两个顶点延长线和基础房间的那个垂直交点
                Vector2 OffsetPosition = new Vector2(myVecs[0].x, myVecs[0].z);//墙体偏移后的某个顶点

                // VerticalPoint is where the perpendicular from mesh vertex 0 meets the extended
                // line through the wall's start and end points.
                Vector2 VerticalPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(OffsetStartPoint, OffsetEndPoint, OffsetPosition, out isVertical);

                // When isVertical comes back false, the offset is twice the distance from
                // VerticalPoint to the wall's end point for a _B face, or to its start point
                // otherwise.
                if (!isVertical)
                {
                    if (meshObj.name.Contains("_B"))
                    {  //获取顶点到垂直点的距离乘以2就是墙体偏移值
                        CornerOffset = Vector2.Distance(VerticalPoint, OffsetEndPoint) * 2;
                    }
                    else
                    {
                        CornerOffset = Vector2.Distance(VerticalPoint, OffsetStartPoint) * 2;
                    }
                }
                // In the 极简版 provider version, openings are placed with no corner offset.
                if (ShareMethods.currentProgramData.ProviderVersion == (int)ProgramProviderVersion.极简版)
                {
                    CornerOffset = 0;
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 4  ");
                // Margins are measured from the face's vertex 0 along the upper edge, with
                // marginLeft taken as the opening's centre. Example: marginLeft scaled to 1.5,
                // width 0.9 and no offset give a start of 1.05 and an end of 1.95. L-shaped window
                // B openings then drop the offset. Only the start is clamped at 0.
                startMarginDistance = ((float)item.marginLeft / ShareMethods.exceptNum) - (width / 2) + CornerOffset;
                endMarginDistance = ((float)item.marginLeft / ShareMethods.exceptNum) + (width / 2) + CornerOffset;
                if (item.doubleFaceAttachment != null && RoomWall.GetLWinBDoubleFaceAttachments() != null)
                {
                    startMarginDistance = (float)item.marginLeft / ShareMethods.exceptNum - width / 2;
                    endMarginDistance = (float)item.marginLeft / ShareMethods.exceptNum + width / 2;
                }
                if (startMarginDistance < 0)
                {
                    startMarginDistance = 0;
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 5  ");
                // The start points on the upper and lower edges are added first, so they sit at
                // myVecs.Count - 2 and myVecs.Count - 1 for the triangles below.
                Vector3 marginPointOne = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[0], myVecs[1], startMarginDistance);
                Vector3 marginPointFour = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[3], myVecs[2], startMarginDistance);
                myVecs.Add(marginPointOne);
                myVecs.Add(marginPointFour);
                // A door or window that starts at the floor and reaches the ceiling leaves no wall
                // strip above or below it, so its edge points are added but no triangles are
                // emitted for it and the strip carries on from the previous indices. The last
                // opening always goes through the normal path so the face is closed.
                if (roomHeight - (height + heightFromGround) < 0.01 && heightFromGround <= 0.01f && i + 1 < doorWinListByGaiaWall.Count)//有未超过墙高或低于窗高的都按无视为底边墙处理
                {
                    continue;
                }

                // The two triangles (indexOne, upper start, lower start) and (indexOne, lower
                // start, indexTow) fill the wall panel between the current left edge and the
                // opening.
                dmIndices.Add(indexOne);
                dmIndices.Add(myVecs.Count - 2);
                dmIndices.Add(myVecs.Count - 1);
                dmIndices.Add(indexOne);
                dmIndices.Add(myVecs.Count - 1);
                dmIndices.Add(indexTow);

                int endIndexOne = myVecs.Count - 2;
                int endIndexTwo = myVecs.Count - 1;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 6  ");
                // A gap above the opening of more than 0.01 gets a band over the opening. Example:
                // room height 2.8 with a window 1.5 high at 0.9 leaves 0.4, so height1 is vertex
                // 0's y minus 0.4. The band runs from the upper edge down to that height, and its
                // far upper point becomes the next indexOne.
                if (roomHeight - (height + heightFromGround) > 0.01)
                {
                    float height1 = myVecs[0].y - (roomHeight - (height + heightFromGround));
                    Vector3 marginPointTwo = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[0], myVecs[1], endMarginDistance);
                    Vector3 marginPointThree = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[3], myVecs[2], endMarginDistance);

                    marginPointThree.y = height1;
                    Vector3 marginPointFour1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[0], myVecs[1], startMarginDistance);
                    marginPointFour1.y = height1;
                    myVecs.Add(marginPointTwo);
                    myVecs.Add(marginPointThree);
                    myVecs.Add(marginPointFour1);

                    dmIndices.Add(endIndexOne);
                    dmIndices.Add(myVecs.Count - 3);
                    dmIndices.Add(myVecs.Count - 2);
                    dmIndices.Add(endIndexOne);
                    dmIndices.Add(myVecs.Count - 2);
                    dmIndices.Add(myVecs.Count - 1);
                    indexOne = myVecs.Count - 3;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 7  ");
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 8  ");
                    Vector3 heightPointOne = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[0], myVecs[1], endMarginDistance);
                    myVecs.Add(heightPointOne);

                    indexOne = myVecs.Count - 1;
                }
                // A sill above 0.01 gets a band below the opening, from the floor up to the sill
                // height capped at the room height. For the 0.9 sill in the example, the band is
                // 0.9 high, and the far lower point becomes the next indexTow.
                if (heightFromGround > 0.01)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 9  ");
                    float bandHeight = heightFromGround;
                    if (heightFromGround > roomHeight)
                    {
                        bandHeight = roomHeight;
                    }

                    Vector3 heightPointThree = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[3], myVecs[2], startMarginDistance);
                    heightPointThree.y = bandHeight;
                    Vector3 heightPointFour = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[3], myVecs[2], endMarginDistance);
                    heightPointFour.y = bandHeight;
                    Vector3 heightPointTwo = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[3], myVecs[2], endMarginDistance);

                    myVecs.Add(heightPointThree);
                    myVecs.Add(heightPointFour);
                    myVecs.Add(heightPointTwo);

                    dmIndices.Add(myVecs.Count - 3);
                    dmIndices.Add(myVecs.Count - 2);
                    dmIndices.Add(myVecs.Count - 1);

                    dmIndices.Add(myVecs.Count - 3);
                    dmIndices.Add(myVecs.Count - 1);
                    dmIndices.Add(endIndexTwo);
                    indexTow = myVecs.Count - 1;
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 10  ");
                    Vector3 heightPointThree = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPoint(myVecs[3], myVecs[2], endMarginDistance);
                    myVecs.Add(heightPointThree);
                    indexTow = myVecs.Count - 1;
                }

                // After the last opening, the remaining panel from the current left edge to
                // corners 1 and 2 closes the face. When indexOne lies within 0.1 of corner 1, the
                // two triangles use the opposite vertex order.
                if (i + 1 == doorWinListByGaiaWall.Count)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 11  ");
                    var lengthSegment = Vector3.Distance(myVecs[1], myVecs[indexOne]);
                    if (lengthSegment < 0.1f)
                    {
                        dmIndices.Add(indexOne);
                        dmIndices.Add(2);
                        dmIndices.Add(1);

                        dmIndices.Add(indexOne);
                        dmIndices.Add(indexTow);
                        dmIndices.Add(2);
                    }
                    else
                    {
                        dmIndices.Add(indexOne);
                        dmIndices.Add(1);
                        dmIndices.Add(2);

                        dmIndices.Add(indexOne);
                        dmIndices.Add(2);
                        dmIndices.Add(indexTow);
                    }

                }
            }

            Vector3[] vecs = new Vector3[myVecs.Count];//WallMesh反创建
            Vector2[] dmUVs = new Vector2[myVecs.Count];
            int[] dmTris = new int[dmIndices.Count];

            Vector2 yuanBeginPointOne = new Vector2(RoomWall.StartingPoint.ToVector3().x / ShareMethods.exceptNum, RoomWall.StartingPoint.ToVector3().z / ShareMethods.exceptNum);
            Vector2 yuanBeginPointTwo = new Vector2(RoomWall.EndingPoint.ToVector3().x / ShareMethods.exceptNum, RoomWall.EndingPoint.ToVector3().z / ShareMethods.exceptNum);
            float allLength = Vector2.Distance(yuanBeginPointOne, yuanBeginPointTwo);
            bool isVer = false;

            // Each vertex gets u as its distance along the wall line from the start point divided
            // by the wall length, and v as y divided by the room height. Example: a point 2 along
            // a 4-long wall at height 1.4 in a 2.8 room maps to (0.5, 0.5).
            for (int i = 0; i < vecs.Length; i++)
            {
                vecs[i].x = myVecs[i].x;
                vecs[i].y = myVecs[i].y;
                vecs[i].z = myVecs[i].z;
                Vector2 footPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(yuanBeginPointOne, yuanBeginPointTwo, new Vector2(myVecs[i].x, myVecs[i].z), out isVer);
                float wallDu = Vector2.Distance(yuanBeginPointOne, footPoint);
                dmUVs[i] = new Vector2(wallDu / allLength, myVecs[i].y / roomHeight);
            }

            for (int j = 0; j < dmIndices.Count; j++)
            {
                dmTris[j] = dmIndices[j];
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 12  ");
            MeshFilter meshFilter = null;
            meshFilter = meshObj.GetComponent<MeshFilter>();
            meshFilter.mesh = ShareMethods.DrawMesh(vecs, dmUVs, dmTris);

            // Every existing MeshCollider is removed and a single new one is added, so collisions
            // follow the rebuilt shape with its openings.
            if (meshObj.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] meshColliders = meshObj.GetComponents<MeshCollider>();
                foreach (MeshCollider meshCollider in meshColliders)
                {
                    Destroy(meshCollider);
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 13  ");
            meshObj.AddComponent<MeshCollider>();


            // The direction of the upper edge 0→1 sets the texture's horizontal scale. Angles
            // above 135 and up to 315 keep 1; any other angle mirrors the texture with -1.
            float toAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(vecs[0].x, vecs[0].z), new Vector2(vecs[1].x, vecs[1].z));

            if (toAngle > 135 && toAngle <= 315)
            {
                meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1, 1);
            }
            else
            {
                meshObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-1, 1);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 14  ");
            #endregion
        }

        // With no openings, the face is rebuilt from the four corners alone by Create3DWallMesh.
        if (havedDoorOrWindow == false)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 15  ");
            Create3DWallMesh(meshObj.transform.parent.gameObject, meshObj.name, myVecs, false, meshObj);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 16  ");
            // With openings, the four corners are saved in the face's WallMeshInfo. Existing
            // points are cleared first so repeated rebuilds do not pile up.
            if (meshObj != null && myVecs.Count >= 4)
            {
                if (meshObj.name.ToLower().Contains("_a") || meshObj.name.ToLower().Contains("_b"))
                {
                    var meth = meshObj.GetComponent<WallMeshInfo>();
                    if (meth == null)
                    {
                        meth = meshObj.AddComponent<WallMeshInfo>();
                    }
                    else
                    {
                        meth.points.Clear();
                    }

                    List<Vector3> cornerVecs = new List<Vector3>();
                    cornerVecs.Add(myVecs[0]);
                    cornerVecs.Add(myVecs[1]);
                    cornerVecs.Add(myVecs[2]);
                    cornerVecs.Add(myVecs[3]);

                    meth.points.AddRange(cornerVecs);
                }
            }
        }

        if (meshObj.name.Contains("WallMesh_A"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 17  ");
            // A non-zero texture ID leaves the material as it is. A text ID that is not a number
            // makes int.Parse throw here.
            if (_roomWallDto.WallmeshATextureID != null && _roomWallDto.WallmeshATextureID != string.Empty && _roomWallDto.WallmeshATextureID.ToLower() != "null" && _roomWallDto.WallmeshATextureID.Length > 0 && int.Parse(_roomWallDto.WallmeshATextureID) != 0)
            {
            }
            else if (_roomWallDto.WallmeshAcolor != null && _roomWallDto.WallmeshAcolor != string.Empty && _roomWallDto.WallmeshAcolor.ToLower() != "null" && _roomWallDto.WallmeshAcolor.Length > 0)
            {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] rgbValue = _roomWallDto.WallmeshAcolor.Split('_');
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbValue[0]), float.Parse(rgbValue[1]), float.Parse(rgbValue[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }

            // TexSize holds length_width. Both values, together with the room height, are passed
            // to AccordingLengWidthRefreshMesh whichever colour or texture branch ran.
            string[] WallSizeArray = _roomWallDto.WallMeshATex.TexSize.Split('_');
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(WallSizeArray[0]),
                (float)Convert.ToDouble(WallSizeArray[1]), roomHeight);
        }
        else if (meshObj.name.Contains("WallMesh_B"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 18  ");
            if (_roomWallDto.WallmeshBTextureID != null && _roomWallDto.WallmeshBTextureID != string.Empty && _roomWallDto.WallmeshBTextureID.ToLower() != "null" && _roomWallDto.WallmeshBTextureID.Length > 0 && int.Parse(_roomWallDto.WallmeshBTextureID) != 0)
            {
            }
            else if (_roomWallDto.WallmeshBcolor != null && _roomWallDto.WallmeshBcolor != string.Empty && _roomWallDto.WallmeshBcolor.ToLower() != "null" && _roomWallDto.WallmeshBcolor.Length > 0)
            {
                meshObj.GetComponent<Renderer>().material = GlobalObject.defWallColorMat;
                string[] rgbValue = _roomWallDto.WallmeshBcolor.Split('_');
                meshObj.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbValue[0]), float.Parse(rgbValue[1]), float.Parse(rgbValue[2]));
                meshObj.GetComponent<Renderer>().material.mainTexture = null;
            }

            string[] WallSizeArray = _roomWallDto.WallMeshBTex.TexSize.Split('_');
            ShareMethods.AccordingLengWidthRefreshMesh(meshObj, (float)Convert.ToDouble(WallSizeArray[0]),
                (float)Convert.ToDouble(WallSizeArray[1]), roomHeight);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw 19  ");
        }

        // Custom images with State 1 are skipped. Any other image whose wall GUID is contained in
        // the parent's name and whose mesh name is contained in this face's name is recreated on
        // it by a started coroutine, which is not awaited.
        foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item.State == 1)
            {
                continue;
            }
            if (meshObj.transform.parent.name.Contains(item.WallGUID) && meshObj.name.Contains(item.WallMeshName))
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(item, true));
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh_AccurateDraw end  ");
    }

    
}
