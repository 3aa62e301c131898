/*
 * Builds the scene objects for a BoDaXianDto, which holds a ring of points, walls that join them,
 * a width and a texture or colour. CreateBoDaXianObj is the entry point. For every wall it creates
 * a 2D object under BoDaXianParent_2D and, when is3D is set, a 3D object under boDaXianParent.
 * Each object is named by its wall GUID, so a repeat call skips walls that already have one.
 * RefulshBoDaXianLineMesh2D and RefulshBoDaXianLineMesh build each object's quad by offsetting the
 * wall by half the width and trimming its ends against the previous and next segments of the ring.
 * createBoDaXianPointObj2D then places corner pieces where consecutive walls meet at about ninety
 * degrees, and the boDaXianProductDto field carries the cached product between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// Creates the missing wall objects for boDto, then its area and corner objects. Nothing is
    /// built when the room GUID resolves to no RoomDto; otherwise the room is used only for the
    /// layer refresh in 3D mode.
    /// </summary>
    public void CreateBoDaXianObj(BoDaXianDto boDto, bool is3D)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianObj start");
        ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianObj");
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(boDto.RoomGUID);
        if (cRoomDto == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("create 2d bo da xian");
        // Each wall is handled on its own. Because of the lookup by wall GUID, an existing object
        // keeps its mesh and material untouched and only missing ones are built.
        for (int i = 0; i < boDto.BoDaXianWalls.Count; i++)
        {
            if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.BoDaXianWalls[i].GUID) == null)
            {
                // NGUITools.AddChild already parents the clone; the lines below reassert the
                // parent and set unit scale and a local z of -6.
                GameObject tijiaoxianObj = NGUITools.AddChild(GlobalObject.BoDaXianParent_2D, GlobalObject.tijiaoxian); ;
                tijiaoxianObj.transform.parent = GlobalObject.BoDaXianParent_2D.transform;
                tijiaoxianObj.transform.localScale = new Vector3(1, 1, 1);
                // The wall GUID as name is what the GUID lookups here and in
                // createBoDaXianPointObj2D search for.
                tijiaoxianObj.name = boDto.BoDaXianWalls[i].GUID;
                tijiaoxianObj.transform.localPosition = new Vector3(0, 0, -6);
                tijiaoxianObj.tag = "boDaXian";
                // FurnitureInfo3D gets the whole DTO, not just this wall, so all wall objects of
                // one DTO share it; only the 2D object also gets DragBodaxian.
                FurnitureInfo3D cFurniture = tijiaoxianObj.AddComponent<FurnitureInfo3D>();
                cFurniture.boDaXianDto = boDto;
                tijiaoxianObj.AddComponent<DragBodaxian>();
                RefulshBoDaXianLineMesh2D(tijiaoxianObj, boDto.BoDaXianWalls[i], boDto);
                // The product is fetched only when the cached boDaXianProductDto is empty or has a
                // different ID, so walls sharing one product need one lookup. Its floor texture
                // and corner URLs then overwrite the DTO's. When this 2D object was new, the 3D
                // branch below and createBoDaXianPointObj2D therefore see the product's URLs.
                if (boDto.BoDaXianTex != null && !string.IsNullOrEmpty(boDto.BoDaXianTex.ProductTexURL))
                {
                    if (boDaXianProductDto == null || boDaXianProductDto.ID != boDto.BoDaXianTex.ProductID)
                    {
                        boDaXianProductDto = CSencesController.Instance.fnGetProducts(boDto.BoDaXianTex.ProductID);
                    }
                    boDto.BoDaXianTex.ProductTexURL = boDaXianProductDto.FloorTexturedownloadURL;
                    boDto.BoDaXianTex.AroundCornerURL = boDaXianProductDto.AroundCornerURL;
                    // The same URL and object are registered with addDownloadWallTextureGobj and
                    // then handed to the download, whose completion goes to
                    // DownLoadWallTextureCallBacks.
                    addDownloadWallTextureGobj(boDto.BoDaXianTex.ProductTexURL, tijiaoxianObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(boDto.BoDaXianTex.ProductTexURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, tijiaoxianObj, boDaXianProductDto);
                }
                else if (boDto.BoDaXianTex.TexColor != null && boDto.BoDaXianTex.TexColor != string.Empty)
                {
                    // Without a texture URL, the colour string is split on underscores into three
                    // floats. For example, "1_0.5_0" gives Color(1, 0.5, 0). float.Parse follows
                    // the current culture and throws on a malformed part, and fewer than three
                    // parts fail on indexing.
                    string[] colorDg = boDto.BoDaXianTex.TexColor.Split('_');
                    tijiaoxianObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorDg[0]), float.Parse(colorDg[1]), float.Parse(colorDg[2]));
                }
            }
            // The 3D object is checked separately from the 2D one, so a wall whose 2D object
            // already exists can still gain its 3D object.
            if (is3D)
            {
                if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDto.BoDaXianWalls[i].GUID) == null)
                {
                    // Unlike the 2D branch, this uses plain Instantiate, sets the parent
                    // afterwards and keeps the prefab's scale.
                    GameObject tijiaoxianObj = Instantiate(GlobalObject.tijiaoxian); ;
                    tijiaoxianObj.transform.parent = GlobalObject.boDaXianParent.transform;
                    tijiaoxianObj.name = boDto.BoDaXianWalls[i].GUID;
                    tijiaoxianObj.transform.localPosition = new Vector3(0, 0.0013f, 0);
                    tijiaoxianObj.tag = "boDaXian";
                    FurnitureInfo3D cFurniture = tijiaoxianObj.AddComponent<FurnitureInfo3D>();
                    cFurniture.boDaXianDto = boDto;
                    RefulshBoDaXianLineMesh(tijiaoxianObj, boDto.BoDaXianWalls[i], boDto);
                    // No product lookup happens here. The URL is used as stored, and the download
                    // receives whatever product boDaXianProductDto currently holds.
                    if (boDto.BoDaXianTex != null && boDto.BoDaXianTex.ProductTexURL != null
                        && boDto.BoDaXianTex.ProductTexURL != string.Empty && boDto.BoDaXianTex.ProductTexURL.Length > 0)
                    {

                        addDownloadWallTextureGobj(boDto.BoDaXianTex.ProductTexURL, tijiaoxianObj);
                        DownloadManage.downloadManage.downloadTestureAsset2(boDto.BoDaXianTex.ProductTexURL, 0, null, 0, null, 0, DownLoadWallTextureCallBacks, tijiaoxianObj, boDaXianProductDto);
                    }
                    else if (boDto.BoDaXianTex.TexColor != null && boDto.BoDaXianTex.TexColor != string.Empty)
                    {
                        string[] colorDg = boDto.BoDaXianTex.TexColor.Split('_');
                        tijiaoxianObj.GetComponent<Renderer>().material.color = new Color(float.Parse(colorDg[0]), float.Parse(colorDg[1]), float.Parse(colorDg[2]));
                    }
                }
            }
        }

        // These steps run once per call, after every wall has been processed, and only in 3D mode.
        if (is3D)
        {
            // Records a single AddBoDaXian undo entry for the whole call, with no transform data.
            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.AddBoDaXian, null, null, null, null, null, null, null, null);
            StartCoroutine(createBoDaXianFenQuObj(boDto));
            createBoDaXianPointObj(boDto);
            RefulshBoDaXianLayer(cRoomDto);
        }
        // The 2D area and corner objects are refreshed in both modes. The area runs as a coroutine
        // and may continue after this method returns, while the corner pass completes
        // synchronously.
        StartCoroutine(createBoDaXianFenQuObj2D(boDto));
        createBoDaXianPointObj2D(boDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianObj end");
    }

    /// <summary>
    /// Rebuilds the 2D quad of one wall at z = 0, at a full width of boDto.Width / furnitureScale,
    /// with its four corners trimmed against the offset outlines of the neighbouring ring segments.
    /// It returns without touching the mesh when the object is null, the ring has fewer than three
    /// points, or the begin point is not in the ring.
    /// </summary>
    public void RefulshBoDaXianLineMesh2D(GameObject boLineObj,BoDaXianWallDto cBoWallDto,BoDaXianDto boDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D start");
        if (boLineObj == null)
        {
            return;
        }
        // Both endpoints are resolved by GUID within boDto's points through getBoDaXianPointDto.
        BoDaXianPointDto beginBoPoint = getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDto);
        BoDaXianPointDto endBoPoint = getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDto);

        Vector2 beginVector = new Vector2(beginBoPoint.X, beginBoPoint.Y);
        Vector2 endVecror = new Vector2(endBoPoint.X, endBoPoint.Y);
        // The length is truncated to a whole number, so 123.7 becomes 123; it only drives the
        // texture tiling further down.
        float cLineLength = (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2(beginVector.x, beginVector.y), new Vector2(endVecror.x, endVecror.y));
        BoDaXianPointDto _startPoint = null;
        BoDaXianPointDto _endPoint = null;
        BoDaXianPointDto _startAnglePoint = null;
        BoDaXianPointDto _endAnglePoint = null;
        // getp returns four points at half the width on either side of the wall; below, [0]-[1]
        // and [3]-[2] are treated as its two long edges.
        Vector2 [] boLinePoints= DrawRoomScript.drawRoomScript.shareMathD.getp(beginVector, endVecror, (float)boDto.Width / ShareMethods.furnitureScale / 2);
        // Fewer than three points leaves no distinct neighbours for the index selection below.
        if (boDto.BoDaXianPoints.Count < 3)
        {
            return;
        }
        // Finds the begin point at index i and picks the previous segment (i-1 to i) and the
        // following one (i+1 to i+2), wrapping around the ring. With five points, i=0 gives 4-0
        // and 1-2, i=3 gives 2-3 and 4-0, and i=4 gives 3-4 and 0-1. Duplicate GUIDs leave the
        // last match.
        for (int i = 0; i < boDto.BoDaXianPoints.Count; i++)
        {
            if (beginBoPoint.GUID == boDto.BoDaXianPoints[i].GUID)
            {
                if (i == 0)
                {
                    _startPoint = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    _endPoint = boDto.BoDaXianPoints[0];
                    _startAnglePoint = boDto.BoDaXianPoints[1];
                    _endAnglePoint = boDto.BoDaXianPoints[2];
                }
                else if (i == boDto.BoDaXianPoints.Count - 1)
                {
                    _startPoint = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 2];
                    _endPoint = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    _startAnglePoint = boDto.BoDaXianPoints[0];
                    _endAnglePoint = boDto.BoDaXianPoints[1];
                }
                else if (i == boDto.BoDaXianPoints.Count - 2)
                {
                    _startPoint = boDto.BoDaXianPoints[i - 1];
                    _endPoint = boDto.BoDaXianPoints[i];
                    _startAnglePoint = boDto.BoDaXianPoints[i + 1];
                    _endAnglePoint = boDto.BoDaXianPoints[0];
                }
                else
                {
                    _startPoint = boDto.BoDaXianPoints[i - 1];
                    _endPoint = boDto.BoDaXianPoints[i];
                    _startAnglePoint = boDto.BoDaXianPoints[i + 1];
                    _endAnglePoint = boDto.BoDaXianPoints[i + 2];
                }
            }
        }
        // Stays null only when the begin point's GUID matched no ring point.
        if (_startPoint == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D 1");
        Vector2 _firstPoint = new Vector2(_startPoint.X, _startPoint.Y);
        Vector2 _secondPoint = new Vector2(_endPoint.X, _endPoint.Y);
        Vector2 _thirdPoint = new Vector2(_startAnglePoint.X, _startAnglePoint.Y);
        Vector2 _fourthPoint = new Vector2(_endAnglePoint.X, _endAnglePoint.Y);
        // The neighbour segments are offset by the same half width, so their edges are parallel to
        // the edges this wall's strip would have there.
        Vector2[] _secondLinePoints = DrawRoomScript.drawRoomScript.shareMathD.getp(_firstPoint, _secondPoint, (float)boDto.Width / ShareMethods.furnitureScale / 2);
        Vector2[] _fourthLinePoints = DrawRoomScript.drawRoomScript.shareMathD.getp(_thirdPoint, _fourthPoint, (float)boDto.Width / ShareMethods.furnitureScale / 2);
        // Moves the start of both long edges to where they cross the matching edges of the
        // previous segment: [0] along [0]-[1] and [3] along [3]-[2]. Both strips then end at the
        // same joint points.
        boLinePoints[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[0], boLinePoints[1], _secondLinePoints[0], _secondLinePoints[1]);
        boLinePoints[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[3], boLinePoints[2], _secondLinePoints[3], _secondLinePoints[2]);
        // When an intersection comes back NaN, such as when no crossing is found, the corner falls
        // back to the neighbour's own offset end.
        if (float.IsNaN(boLinePoints[0].x) || float.IsNaN(boLinePoints[0].y))
        {
            boLinePoints[0] = _secondLinePoints[1];
        }
        if (float.IsNaN(boLinePoints[3].x) || float.IsNaN(boLinePoints[3].y))
        {
            boLinePoints[3] = _secondLinePoints[2];
        }
        // The far ends are trimmed the same way against the following segment. These segments now
        // start at the corners just computed.
        boLinePoints[1] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[0], boLinePoints[1], _fourthLinePoints[0], _fourthLinePoints[1]);
        boLinePoints[2] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[3], boLinePoints[2], _fourthLinePoints[3], _fourthLinePoints[2]);
        if (float.IsNaN(boLinePoints[1].x)||float.IsNaN(boLinePoints[1].y))
        {
            boLinePoints[1] = _fourthLinePoints[0];
        }
        if (float.IsNaN(boLinePoints[2].x) || float.IsNaN(boLinePoints[2].y))
        {
            boLinePoints[2] = _fourthLinePoints[3];
        }
        List<Vector3> verts = new List<Vector3>(4); // 初始化数组大小为4
        verts.Add(new Vector3(boLinePoints[0].x, boLinePoints[0].y, 0));
        verts.Add(new Vector3(boLinePoints[1].x, boLinePoints[1].y, 0));
        verts.Add(new Vector3(boLinePoints[2].x, boLinePoints[2].y, 0));
        verts.Add(new Vector3(boLinePoints[3].x, boLinePoints[3].y, 0));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D 2");
        // When the four quad corners are not clockwise according to JudgeClockwise, the object is
        // mirrored with a Y scale of -1.
        if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(boLinePoints)))
        {
            boLineObj.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            boLineObj.transform.localScale = new Vector3(1, -1, 1);
        }
        Vector2[] uvs3dDefault = new Vector2[verts.Count];
        // Triangles 0-1-2 and 0-2-3 cover the quad. The UVs put v=1 on edge [0]-[1] and v=0 on
        // [3]-[2], with u running from 0 at [0] and [3] to 1 at [1] and [2].
        int[] triangles3dDefault = new int[] { 0, 1, 2, 0, 2, 3 };// 顶点ID列表 
        uvs3dDefault[3] = new Vector2(0, 0);
        uvs3dDefault[2] = new Vector2(1, 0);
        uvs3dDefault[1] = new Vector2(1, 1);
        uvs3dDefault[0] = new Vector2(0, 1);
        MeshFilter mf = null;
        mf = boLineObj.GetComponent<MeshFilter>();
        mf.mesh = ShareMethods.DrawMesh(verts.ToArray(), uvs3dDefault, triangles3dDefault);
        // An existing BoxCollider is replaced rather than resized, so the new one fits the new
        // mesh bounds when added; objects without a collider stay without one.
        if (boLineObj.GetComponent<BoxCollider>() != null)
        {
            Destroy(boLineObj.GetComponent<BoxCollider>());
            boLineObj.AddComponent<BoxCollider>();
        }
        // UVW counts how many boDaXianDefUVW lengths fit along the scaled wall length, and
        // dividing by citiao gives the repeat count along u. A wall four default lengths long
        // repeats the texture twice, while v always spans the texture once.
        float UVW = ((float)cLineLength * ShareMethods.furnitureScale) / ShareMethods.boDaXianDefUVW;
        float UVH = 1;
        float citiao = 2;
        boLineObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(UVW / citiao, UVH);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh2D end");
    }

    /// <summary>
    /// Builds the same trimmed quad as RefulshBoDaXianLineMesh2D for the 3D object, with plan X and
    /// Y divided by ShareMethods.exceptNum and laid on X and Z. Instead of rejecting small rings,
    /// it bounds-checks each neighbour index and rebuilds only when all four neighbour points were
    /// found. In a two-point ring, a wall beginning at index 0 gets no angle points and keeps its
    /// current mesh.
    /// </summary>
    public void RefulshBoDaXianLineMesh(GameObject boLineObj,BoDaXianWallDto cBoWallDto, BoDaXianDto boDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh start");
        BoDaXianPointDto beginBoPoint = getBoDaXianPointDto(cBoWallDto.BeginPointGUID, boDto);
        BoDaXianPointDto endBoPoint = getBoDaXianPointDto(cBoWallDto.EndPointGUID, boDto);
        Vector2 beginVector = new Vector2(beginBoPoint.X, beginBoPoint.Y);
        Vector2 endVecror = new Vector2(endBoPoint.X, endBoPoint.Y);
        // Truncated to an int as in the 2D version, and used only for tiling.
        float cLineLength = (int)DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(new Vector2(beginVector.x, beginVector.y), new Vector2(endVecror.x, endVecror.y));
        BoDaXianPointDto _startPoint = null;
        BoDaXianPointDto _endPoint = null;
        BoDaXianPointDto _startAnglePoint = null;
        BoDaXianPointDto _endAnglePoint = null;
        Vector2[] boLinePoints = DrawRoomScript.drawRoomScript.shareMathD.getp(beginVector, endVecror, (float)boDto.Width / ShareMethods.furnitureScale / 2);
        // Uses the same neighbour choice as the 2D version, with guarded indices. With three or
        // more points every branch fills all four points, so the guards only change the outcome
        // for one- or two-point rings.
        for (int i = 0; i < boDto.BoDaXianPoints.Count; i++)
        {
            if (beginBoPoint.GUID == boDto.BoDaXianPoints[i].GUID)
            {
                if (i == 0)
                {
                    _startPoint = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    _endPoint = boDto.BoDaXianPoints[0];
                    if (boDto.BoDaXianPoints.Count >= 3)
                    {
                        _startAnglePoint = boDto.BoDaXianPoints[1];
                        _endAnglePoint = boDto.BoDaXianPoints[2];
                    }
                }
                else if (i == boDto.BoDaXianPoints.Count - 1)
                {
                    if (boDto.BoDaXianPoints.Count - 2 >= 0)
                    {
                        _startPoint = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 2];
                        _endPoint = boDto.BoDaXianPoints[boDto.BoDaXianPoints.Count - 1];
                    }
                    _startAnglePoint = boDto.BoDaXianPoints[0];
                    if (boDto.BoDaXianPoints.Count >= 2)
                    {
                        _endAnglePoint = boDto.BoDaXianPoints[1];
                    }
                }
                else if (i == boDto.BoDaXianPoints.Count - 2)
                {
                    if (i - 1 >= 0)
                    {
                        _startPoint = boDto.BoDaXianPoints[i - 1];
                    }
                    _endPoint = boDto.BoDaXianPoints[i];
                    if (boDto.BoDaXianPoints.Count > i + 1)
                    {
                        _startAnglePoint = boDto.BoDaXianPoints[i + 1];
                    }
                    _endAnglePoint = boDto.BoDaXianPoints[0];
                }
                else
                {
                    if (i - 1 >= 0)
                    {
                        _startPoint = boDto.BoDaXianPoints[i - 1];
                    }
                    _endPoint = boDto.BoDaXianPoints[i];
                    if (boDto.BoDaXianPoints.Count > i + 1)
                    {
                        _startAnglePoint = boDto.BoDaXianPoints[i + 1];
                    }
                    if (boDto.BoDaXianPoints.Count > i + 2)
                    {
                        _endAnglePoint = boDto.BoDaXianPoints[i + 2];
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh 1");
        // A missing neighbour skips the rebuild, and the mesh and scale stay as they were.
        if (_startPoint != null && _endPoint != null && _startAnglePoint != null && _endAnglePoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh 2");
            Vector2 _firstPoint = new Vector2(_startPoint.X, _startPoint.Y);
            Vector2 _secondPoint = new Vector2(_endPoint.X, _endPoint.Y);
            Vector2 _thirdPoint = new Vector2(_startAnglePoint.X, _startAnglePoint.Y);
            Vector2 _fourthPoint = new Vector2(_endAnglePoint.X, _endAnglePoint.Y);
            Vector2[] _secondLinePoints= DrawRoomScript.drawRoomScript.shareMathD.getp(_firstPoint, _secondPoint, (float)boDto.Width / ShareMethods.furnitureScale/2);
            Vector2[] _fourthLinePoints = DrawRoomScript.drawRoomScript.shareMathD.getp(_thirdPoint, _fourthPoint, (float)boDto.Width / ShareMethods.furnitureScale / 2);
            boLinePoints[0] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[0], boLinePoints[1], _secondLinePoints[0], _secondLinePoints[1]);
            boLinePoints[3] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[3], boLinePoints[2], _secondLinePoints[3], _secondLinePoints[2]);
            if (float.IsNaN(boLinePoints[0].x) || float.IsNaN(boLinePoints[0].y))
            {
                boLinePoints[0] = _secondLinePoints[1];
            }
            if (float.IsNaN(boLinePoints[3].x) || float.IsNaN(boLinePoints[3].y))
            {
                boLinePoints[3] = _secondLinePoints[2];
            }
            boLinePoints[1] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[0], boLinePoints[1], _fourthLinePoints[0], _fourthLinePoints[1]);
            boLinePoints[2] = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(boLinePoints[3], boLinePoints[2], _fourthLinePoints[3], _fourthLinePoints[2]);
            if (float.IsNaN(boLinePoints[1].x) || float.IsNaN(boLinePoints[1].y))
            {
                boLinePoints[1] = _fourthLinePoints[0];
            }
            if (float.IsNaN(boLinePoints[2].x) || float.IsNaN(boLinePoints[2].y))
            {
                boLinePoints[2] = _fourthLinePoints[3];
            }
            List<Vector3> verts = new List<Vector3>();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh 3");
            // Plan Y becomes local Z and every vertex sits at y = 0, so the quad lies flat; both
            // coordinates are scaled down by exceptNum.
            verts.Add(new Vector3(boLinePoints[0].x / ShareMethods.exceptNum, 0, boLinePoints[0].y / ShareMethods.exceptNum));
            verts.Add(new Vector3(boLinePoints[1].x / ShareMethods.exceptNum, 0, boLinePoints[1].y / ShareMethods.exceptNum)); 
            verts.Add(new Vector3(boLinePoints[2].x / ShareMethods.exceptNum, 0, boLinePoints[2].y / ShareMethods.exceptNum)); 
            verts.Add(new Vector3(boLinePoints[3].x / ShareMethods.exceptNum, 0, boLinePoints[3].y / ShareMethods.exceptNum)); 
            // The winding test runs on the unscaled plan coordinates, and the mirroring works as
            // in the 2D version.
            if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(new List<Vector2>(boLinePoints)))
            {
                boLineObj.transform.localScale = new Vector3(1,1,1);

            }
            else
            {
                boLineObj.transform.localScale = new Vector3(1,-1,1);
            }
            Vector2[] uvs3dDefault = new Vector2[verts.Count];
            int[] triangles3dDefault = new int[] { 0, 1, 2 ,0,2,3};// 顶点ID列表 
            uvs3dDefault[3] = new Vector2(0, 0);
            uvs3dDefault[2] = new Vector2(1, 0);
            uvs3dDefault[1] = new Vector2(1, 1);
            uvs3dDefault[0] = new Vector2(0, 1);
            MeshFilter mf = null;
            mf = boLineObj.GetComponent<MeshFilter>();
            mf.mesh = ShareMethods.DrawMesh(verts.ToArray(), uvs3dDefault, triangles3dDefault);
            if (boLineObj.GetComponent<BoxCollider>()!=null)
            {
                Destroy(boLineObj.GetComponent<BoxCollider>());
                boLineObj.AddComponent<BoxCollider>();
            }
            float UVW = ((float)cLineLength * ShareMethods.furnitureScale) / ShareMethods.boDaXianDefUVW;
            float UVH = 1;
            float citiao = 2;
            boLineObj.GetComponent<Renderer>().material.mainTextureScale = new Vector2(UVW/citiao, UVH);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXianLineMesh end");
        }
    }

    /// <summary>
    /// Creates, shows or hides the 2D corner piece at each wall's begin point, depending on the
    /// angle to the previous wall. It does nothing for a null DTO, a DeleteStatus other than 0, or
    /// an AroundCornerURL that is empty or at most five characters long.
    /// </summary>
    public void createBoDaXianPointObj2D(BoDaXianDto boDaXianDto)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianPointObj2D start");
        if (boDaXianDto != null && boDaXianDto.DeleteStatus == 0)
        {
            if (boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
            {
                BoDaXianWallDto curBoWall = null;
                BoDaXianWallDto curBoWall2 = null;
                // Wall i is paired with wall i-1 and wall 0 with the last wall, so each wall's
                // begin point is examined once.
                for (int i = 0; i < boDaXianDto.BoDaXianWalls.Count; i++)
                {
                    curBoWall = boDaXianDto.BoDaXianWalls[i];
                    if (i == 0)
                    {
                        curBoWall2 = boDaXianDto.BoDaXianWalls[boDaXianDto.BoDaXianWalls.Count - 1];
                    }
                    else
                    {
                        curBoWall2 = boDaXianDto.BoDaXianWalls[i - 1];
                    }
                    BoDaXianPointDto curBoPoint = downloadAndCreateAssect.getBoDaXianPointDto(curBoWall.BeginPointGUID, boDaXianDto);
                    // A wall whose begin point is not found in the DTO is skipped entirely.
                    if (curBoPoint != null)
                    {
                        BoDaXianPointDto curBo2Point = downloadAndCreateAssect.getBoDaXianPointDto(curBoWall.EndPointGUID, boDaXianDto);
                        float firstAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(curBoPoint.X, curBoPoint.Y), new Vector2(curBo2Point.X, curBo2Point.Y));
                        BoDaXianPointDto nextBoPoint = downloadAndCreateAssect.getBoDaXianPointDto(curBoWall2.BeginPointGUID, boDaXianDto);
                        BoDaXianPointDto nextBoPoint2 = downloadAndCreateAssect.getBoDaXianPointDto(curBoWall2.EndPointGUID, boDaXianDto);
                        float secondAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(nextBoPoint.X, nextBoPoint.Y), new Vector2(nextBoPoint2.X, nextBoPoint2.Y));
                        // Subtracts the magnitudes of the two wall directions from anglefromLine.
                        // A difference of 89 to 91 or 269 to 271, of either sign, counts as a
                        // corner. Angles of 90 and 0 give 90, -90 and 180 give -90, and 45 and 45
                        // give 0, which hides the piece.
                        float citaz = Mathf.Abs(firstAngle) - Mathf.Abs(secondAngle);
                        if (betweenTwoNumbers(citaz,89,91)
                            || betweenTwoNumbers(citaz, -91, -89)
                            || betweenTwoNumbers(citaz, 269, 271)
                            || betweenTwoNumbers(citaz, -271, -269)
                            )
                        {
                            // Each point gets at most one corner piece, found by the point GUID;
                            // an existing piece is only reactivated.
                            if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoPoint.GUID) == null)
                            {
                               GameObject curBodaxian= ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoWall.GUID);
                                GameObject boDaxianZhuanjiao = NGUITools.AddChild(GlobalObject.BoDaXianParent_2D, GlobalObject.boDaXianZhuanJiao); ;
                                boDaxianZhuanjiao.transform.parent = GlobalObject.BoDaXianParent_2D.transform;
                                boDaxianZhuanjiao.name = curBoPoint.GUID;
                                // The piece sits at the point with local z -16, and its uniform
                                // scale equals the strip's full width, Width / furnitureScale.
                                boDaxianZhuanjiao.transform.localPosition = new Vector3(curBoPoint.X, curBoPoint.Y, -16);
                                float danqianzhuanjaoX = ((float)boDaXianDto.Width / ShareMethods.furnitureScale);
                                boDaxianZhuanjiao.transform.localScale = new Vector3(danqianzhuanjaoX, danqianzhuanjaoX, danqianzhuanjaoX);
                                // getCurrentCornerAngle turns the two wall directions into the
                                // piece's Z rotation, and the Y and Z rotations each get an extra
                                // 180 degrees.
                                float jiaodu = getCurrentCornerAngle(firstAngle, secondAngle);
                                boDaxianZhuanjiao.transform.localEulerAngles = new Vector3(boDaxianZhuanjiao.transform.localEulerAngles.x, 180, jiaodu + 180);
                                // Assigning a new Diffuse material gives this piece its own
                                // material, so tiling and texture changes to it leave other
                                // corners alone.
                                boDaxianZhuanjiao.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
                                FurnitureInfo3D cFurni = boDaxianZhuanjiao.AddComponent<FurnitureInfo3D>();
                                cFurni.boDaXianDto = boDaXianDto;
                                boDaxianZhuanjiao.GetComponent<Renderer>().material.mainTextureScale = new Vector2(1f, 1f);
                                List<Vector2> LeftTopPoint = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((float)boDaXianDto.Width / 10, (float)boDaXianDto.Width / 10, new Vector2(curBoPoint.X, curBoPoint.Y), 0);
                                List<Vector2> danqian = new List<Vector2>();
                                for (int zd = 0; zd < LeftTopPoint.Count; zd++)
                                {
                                    Vector2 addVec = new Vector2(LeftTopPoint[zd].x, LeftTopPoint[zd].y);
                                    danqian.Add(addVec);
                                }
                                if (boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty)//转角纹理
                                {
                                    if (boDaXianDto.BoDaXianTex.AroundCornerURL != null && boDaXianDto.BoDaXianTex.AroundCornerURL != string.Empty && boDaXianDto.BoDaXianTex.AroundCornerURL.Length > 5)
                                    {
                                        // The corner texture is downloaded with
                                        // AroundCornerResourceSize as its size, and the cached
                                        // boDaXianProductDto is passed along like the wall
                                        // textures.
                                        addDownloadWallTextureGobj(boDaXianDto.BoDaXianTex.AroundCornerURL, boDaxianZhuanjiao);
                                        DownloadManage.downloadManage.downloadTestureAsset2(boDaXianDto.BoDaXianTex.AroundCornerURL, boDaXianDto.BoDaXianTex.AroundCornerResourceSize, null, 0, null, 0, DownLoadWallTextureCallBacks, boDaxianZhuanjiao, boDaXianProductDto);
                                    }
                                }
                            }
                            else
                            {
                               GameObject curBodaxodainObj= ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoPoint.GUID);
                                // A piece hidden by an earlier call becomes visible again once its
                                // joint qualifies.
                                if (!curBodaxodainObj.activeSelf)
                                {
                                    curBodaxodainObj.SetActive(true);
                                }
                            }

                        }
                        else
                        {
                            // Joints outside the angle ranges never get a new piece, and an
                            // existing one is only deactivated, not destroyed, so a later call can
                            // show it again.
                            if (ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoPoint.GUID) != null)
                            {
                                GameObject curBodaxodainObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, curBoPoint.GUID);
                                if (curBodaxodainObj.activeSelf)
                                {
                                    curBodaxodainObj.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createBoDaXianPointObj2D end");
    }
}
