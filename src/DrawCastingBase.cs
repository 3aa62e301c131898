/*
 * Builds meshes for arc-shaped walls and for the floor patches that fill them, and rewrites floor
 * UVs so a texture tiles by real size. GetCastingPointList samples a Bezier curve defined by a
 * start point, a depth point used twice, and an end point, which gives the arc outline. The 2D
 * variants also sample a second curve pushed out by _2DWallWidth and interleave the two as
 * outer/inner pairs, which DrawWallMeshWith2D stitches into quads. CreateArcFloorMesh3D and
 * CreateArcFloorMesh2D fan-triangulate an arc on a throwaway object and keep its vertices and
 * triangles in fields. ArcAndFloorRefresh3DMesh and ArcAndFloorRefresh2DMesh later append those to
 * an existing floor mesh, so each Create call must come before its Refresh. ArcWallDataToIos sends
 * a wall's size as JSON to CSencesController.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

using LitJson;
using GaiaDrawingEnginee;

/// <summary>
/// 异形墙工具类，辅助生成异形墙
/// </summary>
public class DrawCastingBase : MonoBehaviour
{
    /// <summary>
    /// Set to the instance in Init, so it stays null until some instance has run Awake; if several
    /// instances exist, the last one to wake is kept.
    /// </summary>
    public static DrawCastingBase drawCastingBase;
    /// <summary>
    /// Replaced by a new Bezier on every GetCastingPointList call, so only the most recent curve is
    /// held here.
    /// </summary>
    private Bezier CastingBase;//贝塞尔曲线，用于生成弧线墙

    //创建墙的参数
    [SerializeField]
    private List<int> floorTriangles2D;
    /// <summary>
    /// Filled together with floorVer3D by CreateArcFloorMesh3D; ArcAndFloorRefresh3DMesh appends
    /// these triangles to a floor mesh after offsetting each index by that floor's vertex count.
    /// </summary>
    private List<int> floorTriangles3D;
    private List<Vector3> floorVer3D;
    /// <summary>
    /// Filled together with floorTriangles2D by CreateArcFloorMesh2D and appended by
    /// ArcAndFloorRefresh2DMesh to a 2D floor mesh.
    /// </summary>
    private List<Vector3> floorVer2D;

    /// <summary>
    /// arck3Dfloor的MeshPoint
    /// </summary>
    private List<Vector3> meshResultList;

    //弧线本身的平滑度参数
    public int m_density = 100;

    /// <summary>
    /// Offset used for the outer curve of a 2D arc wall: its start moves 8 to the left, its end 8
    /// to the right, and its control point 8 down for orientation 1 or 8 up otherwise.
    /// </summary>
    private int _2DWallWidth = 8;

    #region 公有函数--核心方法

    void Awake()
    {
        // Running Init in Awake creates the lists and sets the static instance before any other
        // script's Start can call into this component.
        Init();
    }

    void Init()
    {
        floorVer3D = new List<Vector3>();
        floorTriangles3D = new List<int>();
        floorVer2D = new List<Vector3>();
        floorTriangles2D = new List<int>();
        meshResultList = new List<Vector3>();
        drawCastingBase = this;
    }

    /// <summary>
    /// 获得以_wall为中心的，外扩_depth大小的弧形墙mesh点集合
    /// </summary>
    /// <param name="_wall"></param>
    /// <param name="_depth">弧形墙的外扩部分大小</param>
    /// <param name="_originalPoints">弧形墙有的_meshPointList</param>
    public void CreateArcFloorMesh3D(GaiaWall _wall, float _depth, List<Vector3> _originalPoints)
    {
        // Only a null wall is rejected; _originalPoints is copied unchecked, so it must not be
        // null.
        if (_wall==null)
        {
            return;
        }
        List<Vector3> meshPointList = new List<Vector3>(_originalPoints);

        Vector3 originalWallStrPoint = _wall.StartingPoint.ToVector3();
        Vector3 originalWallEndPoint = _wall.EndingPoint.ToVector3();

        // A fresh object has no MeshFilter, which DrawFloorMeshWith3D needs because it adds one
        // with AddComponent; the object only carries the mesh long enough to read it back.
        GameObject arcFloor = new GameObject();
        Vector3 _endPos = arcFloor.transform.InverseTransformPoint(_wall.EndingPoint.ToVector3());
        float wallLength = Vector3.Distance(originalWallStrPoint, originalWallEndPoint);
        //因只有弧线的_meshPointList，_density=meshPointList.count
        //_meshPointList[0]--start,_meshPointList[_density]--end
        //创建新的弧线外接墙floor（放置弧形墙时创建的Floor限制地面贴图目标区域）

        if (meshPointList.Count < 0)
        {
            return;
        }

        //floor顶点
        arcFloor = DrawFloorMeshWith3D(arcFloor, meshPointList);

        MeshFilter mf = arcFloor.GetComponent<MeshFilter>();

        if (floorVer3D!=null)
        {
            floorVer3D.Clear();
        }
        if (floorTriangles3D!=null)
        {
            floorTriangles3D.Clear();
        }
        // The mesh data goes into new lists; the Clear calls above only empty the lists that were
        // held before.
        floorVer3D = mf.mesh.vertices.ToList();
        floorTriangles3D = mf.mesh.triangles.ToList();

        //cube销毁
        GameObject.Destroy(arcFloor);

    }

    /// <summary>
    /// 画封闭的2维Mesh
    /// </summary>
    /// <param name="_ArdWall3D">承载mesh的物体</param>
    /// <param name="_originalPoints">所有要画mesh的点</param>
    /// <returns></returns>
    public GameObject DrawFloorMeshWith3D(GameObject _ArdWall3D, List<Vector3> _originalPoints)
    {
        // Working on a copy keeps the appended centre point out of the caller's list.
        List<Vector3> _meshPointList = new List<Vector3>(_originalPoints);

        //绘制发射面
        MeshFilter mf0 = _ArdWall3D.AddComponent<MeshFilter>();
        Mesh _mWall0 = mf0.mesh;

        //两个端点的线框长度
        int _a = _meshPointList.Count;

        // Appends the midpoint of the first and last points as the fan centre. At least one point
        // is needed, since an empty list makes _a - 1 equal -1. For example, 101 arc points become
        // 102, with the centre at index 101.
        _meshPointList.Add(
            new Vector3(
                (_meshPointList[0].x + _meshPointList[_a - 1].x) * 0.5f,
                (_meshPointList[0].y + _meshPointList[_a - 1].y) * 0.5f,
                (_meshPointList[0].z + _meshPointList[_a - 1].z) * 0.5f
                )
            ); //添加z轴偏移的点

        MeshRenderer mr0 = _ArdWall3D.AddComponent<MeshRenderer>();


        // Maps each plan point (x, y) onto the ground as (x, 0, y) divided by
        // ShareMethods.exceptNum, so plan y becomes world z; the centre point is mapped too.
        for (int i = 0; i < _meshPointList.Count; i++)
        {
            _meshPointList[i] =
                new Vector3(
                    _meshPointList[i].x / ShareMethods.exceptNum,
                    0,
                    _meshPointList[i].y / ShareMethods.exceptNum
                );
        }
        //顶点
        _mWall0.vertices = _meshPointList.ToArray();

        //uv--xz轴 ，// ignore our height. 鸟瞰图 忽略高度--uv--z
        Vector2 uv0 = new Vector2();
        List<Vector2> _uvs0 = new List<Vector2>();
        // UVs take the scaled x and z, so the texture is laid out in the same units as the
        // ground-plane vertices.
        foreach (Vector3 vc0 in _meshPointList)
        {
            uv0 = new Vector2(vc0.x, vc0.z);  //鸟瞰视角，忽略高度
            _uvs0.Add(uv0);
        }
        Vector2[] uvs0 = _uvs0.ToArray();
        _mWall0.uv = uvs0;

        //triangles
        List<int> _mWallT0 = new List<int>();
        // Fans triangles (i, i+1, centre) over consecutive arc points. With 102 vertices, i runs 0
        // to 99 and gives 100 triangles; a single arc point gives none.
        for (int i = 0; i < _meshPointList.Count - 2; i++)
        {
            _mWallT0.Add(i);
            _mWallT0.Add(i + 1);
            _mWallT0.Add(_meshPointList.Count - 1); //圆心点
        }

        _mWall0.triangles = _mWallT0.ToArray();

        _mWall0.RecalculateNormals();
        _mWall0.RecalculateBounds();  //重新计算边界

        return _ArdWall3D;
    }

    /// <summary>
    /// 画封闭的2维Mesh
    /// </summary>
    /// <param name="wall">墙信息</param>
    /// <param name="floor">地面</param>
    /// <param name="_originalPoints">所有要画mesh的点</param>
    public void CreateArcFloorMesh2D(GaiaWall wall, GameObject floor, List<Vector3> _originalPoints)
    {
        List<Vector3> meshPointList = new List<Vector3>(_originalPoints);

        // NGUITools.AddChild instantiates floorPrefab under DrawRoomScript's floors object; the
        // instance serves only as a mesh carrier and is destroyed below.
        GameObject arcFloor = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);

        // With an empty list DrawFloorMeshWith2D is skipped, and the lists below take whatever
        // mesh the prefab instance already has.
        if (meshPointList.Count>0)
        {
            arcFloor = DrawFloorMeshWith2D(arcFloor, meshPointList);
        }

        //floor顶点
        MeshFilter mf = arcFloor.GetComponent<MeshFilter>();

        floorVer2D = mf.mesh.vertices.ToList();
        floorTriangles2D = mf.mesh.triangles.ToList();

        //cube销毁
        GameObject.Destroy(arcFloor);

    }

    /// <summary>
    /// 画封闭的2维Mesh
    /// </summary>
    /// <param name="_ArdWall2D">承载mesh的物体</param>
    /// <param name="_meshPointList">所有要画mesh的点</param>
    /// <returns></returns>
    public GameObject DrawFloorMeshWith2D(GameObject _ArdWall2D, List<Vector3> _meshPointList)
    {
        // These Clear calls empty the field lists before CreateArcFloorMesh2D replaces them with
        // the mesh data; the mesh itself is not affected.
        if (floorVer2D!=null)
        {
            floorVer2D.Clear();
        }
        if (floorTriangles2D!=null)
        {
            floorTriangles2D.Clear();
        }

        //两个端点的线框长度
        int _a = _meshPointList.Count;

        // Unlike DrawFloorMeshWith3D, this appends the centre to the list passed in
        // (CreateArcFloorMesh2D passes a copy). The same minimum of one point applies.
        _meshPointList.Add(
            new Vector3(
                (_meshPointList[0].x + _meshPointList[_a - 1].x) * 0.5f,
                (_meshPointList[0].y + _meshPointList[_a - 1].y) * 0.5f,
                (_meshPointList[0].z + _meshPointList[_a - 1].z) * 0.5f
                )
            ); //添加z轴偏移的点

        // An existing MeshFilter and MeshRenderer are required, as the floor prefab supplies.
        // Clearing the mesh first lets a vertex array of any size be assigned without clashing
        // with the old triangle indices.
        MeshFilter mf0 = _ArdWall2D.GetComponent<MeshFilter>();
        Mesh _mWall0 = mf0.mesh;
        _mWall0.Clear();
        MeshRenderer mr0 = _ArdWall2D.GetComponent<MeshRenderer>();

        mr0.sharedMaterial = GlobalObject.defWallMat;

        //顶点
        _mWall0.vertices = _meshPointList.ToArray();

        //uv--xz轴 ，// ignore our height. 鸟瞰图 忽略高度--uv--z
        Vector2 uv0 = new Vector2();
        List<Vector2> _uvs0 = new List<Vector2>();
        foreach (Vector3 vc0 in _meshPointList)
        {
            uv0 = new Vector2(vc0.x, vc0.y);  //鸟瞰视角，忽略高度
            _uvs0.Add(uv0);
        }
        Vector2[] uvs0 = _uvs0.ToArray();
        _mWall0.uv = uvs0;

        //triangles
        List<int> _mWallT0 = new List<int>();

        // Same fan as the 3D version, written as (centre, i, i+1), which is the same cyclic
        // winding as (i, i+1, centre).
        int _origin = _meshPointList.Count - 1;
        for (int i = 0; i < _meshPointList.Count - 2; i++)
        {
            _mWallT0.Add(_origin);
            _mWallT0.Add(i);
            _mWallT0.Add(i + 1);
        }

        _mWall0.triangles = _mWallT0.ToArray();

        _mWall0.RecalculateNormals();
        _mWall0.RecalculateBounds();  //重新计算边界

        return _ArdWall2D;
    }

    /// <summary>
    /// 画/改弧形墙 -- 2D平面
    /// </summary>
    /// <param name="_wall">墙信息，后续方便处理数据  </param>
    /// <param name="_ArdWall2D">弧形墙物体</param>
    /// <param name="_meshPointList">弧形墙mesh点集合</param>
    /// <returns></returns>
    public GameObject DrawWallMeshWith2D(GaiaWall _wall, GameObject _ArdWall2D, List<Vector3> _meshPointList)
    {
        // When the object carries an NGUI UITexture, that texture and its BoxCollider are switched
        // off so only the generated mesh shows. A BoxCollider must then be present too, since it
        // is not checked.
        if (null != _ArdWall2D.GetComponent<UITexture>())
        {
            _ArdWall2D.GetComponent<UITexture>().enabled = false;
            _ArdWall2D.GetComponent<BoxCollider>().enabled = false;
        }

        // An existing MeshFilter or MeshRenderer is reused; AddComponent runs only when one is
        // missing.
        MeshFilter mf = _ArdWall2D.GetComponent<MeshFilter>();
        if (mf == null) mf = _ArdWall2D.AddComponent<MeshFilter>();
        Mesh _mWall = mf.mesh;
        // Clearing before assigning vertices lets the point count change between calls without
        // conflicting with the previous triangle indices.
        _mWall.Clear();
        MeshRenderer mr = _ArdWall2D.GetComponent<MeshRenderer>();
        if (mr == null) mr = _ArdWall2D.AddComponent<MeshRenderer>();

        mr.sharedMaterial = AccurateDrawCreateGObj.current.ArcWall2DMat;


        //顶点
        _mWall.vertices = _meshPointList.ToArray();

        //uv--xz轴 ，// ignore our height. 鸟瞰图 忽略高度--uv--z
        Vector2 uv = new Vector2();
        List<Vector2> _uvs = new List<Vector2>();
        foreach (Vector3 vc in _meshPointList)
        {
            uv = new Vector2(vc.x, vc.y);  //鸟瞰视角，忽略高度
            _uvs.Add(uv);
        }
        Vector2[] uvs = _uvs.ToArray();
        _mWall.uv = uvs;

        //triangles
        List<int> _mWallT = new List<int>();
        // _origin advances by 2, so quad k uses pair k (vertices 2k, 2k+1) and pair k+1 (2k+2,
        // 2k+3). For example, 202 points give 100 quads and 200 triangles; an odd trailing point
        // is ignored.
        int _origin = 0;

        //竖着看四个顶点，从上到下，编号说2,3,1,4

        if (_wall.arcOrientation == 1) //顺时针
        {
            for (int i = 0; i < _meshPointList.Count / 2 - 1; i++)
            {
                _mWallT.Add(_origin);  //a
                _mWallT.Add(_origin + 1);  //b
                _mWallT.Add(_origin + 3);  //c
                _mWallT.Add(_origin);  //a
                _mWallT.Add(_origin + 3);  //c
                _mWallT.Add(_origin + 2);  //d

                _origin += 2;
            }
        }
        else
        {
            for (int i = 0; i < _meshPointList.Count / 2 - 1; i++)
            {
                _mWallT.Add(_origin);  //a
                _mWallT.Add(_origin + 3);  //c
                _mWallT.Add(_origin + 1);  //b
                _mWallT.Add(_origin);  //a
                _mWallT.Add(_origin + 2);  //d
                _mWallT.Add(_origin + 3);  //c

                _origin += 2;
            }
        }


        _mWall.triangles = _mWallT.ToArray();

        _mWall.RecalculateNormals();
        _mWall.RecalculateBounds();  //重新计算边界

        // A MeshCollider is added only when missing; an existing one is kept as is.
        if (_ArdWall2D.GetComponent<MeshCollider>() == null)
        {
            _ArdWall2D.AddComponent<MeshCollider>();
        }

        return _ArdWall2D;
    }

    /// <summary>
    /// 画/改弧形墙 -- 3D真实高度3方体--AB建模方式
    /// </summary>
    /// <param name="_wall">墙信息，后续方便处理数据  </param>
    /// <param name="_ArdWall3D">弧形墙3D物体</param>
    /// <param name="_meshPointList">弧形墙mesh点集合</param>
    /// <returns></returns>
    public GameObject DrawCastingMeshWithAB(GaiaWall _wall, GameObject _ArdWall3D, List<Vector3> _meshPointList)
    {
        // Any null argument returns null before the object or its children are touched.
        if (_wall==null)
        {
            return null;
        }

        if (_ArdWall3D==null)
        {
            return null;
        }

        if (_meshPointList==null)
        {
            return null;
        }


        // The wall height comes from the room's RoomDto, looked up by the room GUID.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_wall.Room.GUID);

        List<Vector3> wallVertices = new List<Vector3>();
        // Each plan point yields two vertices: a top one at room height and a bottom one at zero.
        // Both have x and y divided by exceptNum, with plan y mapped to z, while the height is
        // used undivided. Vertex 2k is therefore top and 2k+1 bottom.
        foreach (var vc in _meshPointList)
        {
            Vector3 curwallPos = _wall.StartingPoint.ToVector3() / ShareMethods.exceptNum;
            Vector3 cleanDown = new Vector3(vc.x / ShareMethods.exceptNum, 0, vc.y / ShareMethods.exceptNum);

            Vector3 boDaCleanDown = new Vector3(vc.x / ShareMethods.exceptNum,
                ShareMethods.returnRoomHeight(roomDto), vc.y / ShareMethods.exceptNum);
            wallVertices.Add(boDaCleanDown);
            wallVertices.Add(cleanDown);

        }

        // From here on the method works on, and returns, the child object found under the name
        // WallMesh_A rather than the object passed in.
        _ArdWall3D = ShareMethods.GetSubGameObjectBySubName(_ArdWall3D, "WallMesh_A");

        // The old collider is destroyed and a new one is added only after the new mesh is
        // assigned. Unity's Destroy takes effect at the end of the frame.
        if (_ArdWall3D.GetComponent<MeshCollider>() != null)
        {
            GameObject.Destroy(_ArdWall3D.GetComponent<MeshCollider>());
        }

        //uv--xz轴 ，// ignore our height. 鸟瞰图 忽略高度--uv--z
        Vector2 uv0;
        List<Vector2> _uvs0 = new List<Vector2>();

        // Two UVs per entry: u = i × 0.05, with v = 0 for the top vertex and 1 for the bottom, so
        // point 20 gets u = 1.0. The count follows _wall.unityArcPoints, so it matches the vertex
        // count only when that list is as long as _meshPointList.
        for (int i = 0; i < _wall.unityArcPoints.Count; i++)
        {
            uv0 = new Vector2(i * 0.05f, 0);  //(x,y,z) --> （x,z）
            _uvs0.Add(uv0);

            uv0 = new Vector2(i * 0.05f, 1);  //(x,y,z) --> （x,z）
            _uvs0.Add(uv0);
        }

        //triangles
        List<int> _mWallT0 = new List<int>();
        int _origin = 0;
        int _originNum = 4;
        // Quad k uses a = top k, b = bottom k, d = top k+1 and c = bottom k+1, emitted as (a, c,
        // b) and (a, d, c). N points give N - 1 quads.
        for (int i = 0; i < wallVertices.Count / 2 - 1; i++)
        {
            _mWallT0.Add(_origin);  //a
            _mWallT0.Add(_origin + 3);  //c
            _mWallT0.Add(_origin + 1);  //b
            _mWallT0.Add(_origin);  //a
            _mWallT0.Add(_origin + 2);  //d
            _mWallT0.Add(_origin + 3);  //c

            _origin += _originNum / 2;
        }

        MeshFilter mf0 = _ArdWall3D.GetComponent<MeshFilter>();
        // ShareMethods.DrawMesh builds a mesh from the vertex, UV and triangle arrays, and it
        // replaces the MeshFilter's current mesh.
        mf0.mesh = ShareMethods.DrawMesh(wallVertices.ToArray(), _uvs0.ToArray(), _mWallT0.ToArray());

        _ArdWall3D.AddComponent<MeshCollider>();

        return _ArdWall3D;
    }


    public void GetRadWallWithPointList(Vector3 _startPos, Vector3 _endPos, Vector3 _depthPos, out List<Vector3> _arcWallPoists)
    {
        // Uses the component's m_density, so the output holds m_density + 1 points.
        _arcWallPoists = GetCastingPointList(_startPos, _endPos, _depthPos, m_density);
    }

    public List<Vector3> GetCastingPointList(Vector3 _startPos, Vector3 _endPos, Vector3 _depthPos, int _density)
    {
        List<Vector3> _castingPointList = new List<Vector3>();
        //（x21,y21）与半径倍数弧线控制角度--推导出钝角→锐角的正常弧线--从0~90度--末端点与constrol点xy值相等即可
        //轴点要做z轴偏移--后续测试准确度
        CastingBase = new Bezier(_startPos, _depthPos, _depthPos, _endPos); //在这个例子里等于(0,0,0), (0,1,0), (0,1,0), (1,2,0), bezier 曲线方程

        // Samples density + 1 parameters i / density from 0 to 1, so density 100 gives 101 points
        // spaced 0.01 apart. Density must be positive, because 0 makes the only parameter 0f / 0f,
        // which is NaN.
        for (int i = 0; i <= _density; i++)
        {
            Vector3 pt = CastingBase.GetPointAtTime((float)i / (float)_density);  //通过点信息推导出public Vector3 point;
            _castingPointList.Add(pt);
        }
        return _castingPointList;
    }

    /// <summary>
    /// 2d直径  2d深度  
    /// 则以直径为长度，深度为宽度，画一个2d矩形，根据2d矩形里的坐标点信息推导出弧墙坐标，如何需要平滑，可以修改_density
    /// 调用 Bezier类实例GetPointAtTime方法 反算弧线上的mesh点集合
    /// </summary>
    /// <param name="_dia">2d直径</param>
    /// <param name="_depth">2d深度</param>
    /// <param name="arcPoints">加厚后的弧形墙点集合</param>
    /// <param name="_arcOrientation">顺时针为1,逆时针为2</param>
    public List<Vector3> GetRadWallWithPointList2D(float _dia, float _depth, out List<Vector3> arcPoints, int _arcOrientation)
    {
        // Works in a local frame: the chord runs from (0,0,0) to (_dia,0,0), and the control point
        // sits at (0,_depth,0), above the start rather than the middle.
        Vector3 _startPos = new Vector3(0, 0, 0);
        Vector3 _endPos = new Vector3(_dia, 0, 0);
        Vector3 _depthPos = new Vector3(0, _depth, 0);

        Vector3 _zOffsetPos = new Vector3();

        List<Vector3> _castingPointList = new List<Vector3>();

        List<Vector3> _arcWallPoists;

        _arcWallPoists = GetCastingPointList(_startPos, _endPos, _depthPos, m_density);

        List<Vector3> _wallWidthPoists = null; // 弧形墙加厚操作

        // Example with _dia 100 and _depth 30: the inner curve runs from (0,0) to (100,0) with
        // control (0,30). The outer curve runs from (-8,0) to (108,0) with control (0,22) for
        // orientation 1, or (0,38) otherwise.
        if (_arcOrientation == 1)
        {
            _wallWidthPoists = GetCastingPointList(
                new Vector3(_startPos.x - _2DWallWidth, _startPos.y, _startPos.z),
                new Vector3(_endPos.x + _2DWallWidth, _endPos.y, _endPos.z),
                new Vector3(_depthPos.x, _depthPos.y - _2DWallWidth, _depthPos.z), m_density);
        }
        else
        {
            _wallWidthPoists = GetCastingPointList(
                new Vector3(_startPos.x - _2DWallWidth, _startPos.y, _startPos.z),
                new Vector3(_endPos.x + _2DWallWidth, _endPos.y, _endPos.z),
                new Vector3(_depthPos.x, _depthPos.y + _2DWallWidth, _depthPos.z), m_density);
        }

        // Interleaves the outer and inner samples of the same index; both curves use m_density, so
        // their indices line up. 101 samples give 202 points, the layout DrawWallMeshWith2D
        // stitches.
        for (int i = 0; i < _wallWidthPoists.Count; i++)
        {
            _castingPointList.Add(_wallWidthPoists[i]);
            _castingPointList.Add(_arcWallPoists[i]);
        }

        arcPoints = _castingPointList;

        // Only the inner curve is returned; the thickened, interleaved outline goes out through
        // arcPoints.
        return _arcWallPoists;
    }

    /// <summary>
    /// 2d直径  2d深度  
    /// 则以直径为长度，深度为宽度，画一个2d矩形，根据2d矩形里的坐标点信息推导出弧墙坐标，如何需要平滑，可以修改_density
    /// 调用 Bezier类实例GetPointAtTime方法 反算弧线上的mesh点集合
    /// 提交险定险弧形墙新方法 为指定险墙编辑
    /// </summary>
    /// <param name="_dia">2d直径</param>
    /// <param name="_depth">2d深度</param>
    /// <param name="arcPoints">加厚后的弧形墙点集合</param>
    /// <param name="_arcOrientation">顺时针为1,逆时针为2</param>
    public List<Vector3> GetTiJiaoXianDingXianWallWithPointList2D(float _dia, float _depth, out List<Vector3> arcPoints, int _arcOrientation)
    {
        // Same as GetRadWallWithPointList2D except the inner curve is pulled in by one unit. For
        // _dia 100 and _depth 30, the inner curve runs from (1,0) to (99,0) with control (0,29).
        // The outer curve runs from (-7,0) to (107,0) with control (0,21) for orientation 1.
        Vector3 _startPos = new Vector3(0 + 1, 0, 0);
        Vector3 _endPos = new Vector3(_dia - 1, 0, 0);
        Vector3 _depthPos = new Vector3(0, _depth - 1, 0);

        Vector3 _zOffsetPos = new Vector3();

        List<Vector3> _castingPointList = new List<Vector3>();

        List<Vector3> _arcWallPoists;

        _arcWallPoists = GetCastingPointList(_startPos, _endPos, _depthPos, m_density);

        List<Vector3> _wallWidthPoists = null; // 弧形墙加厚操作

        if (_arcOrientation == 1)
        {
            _wallWidthPoists = GetCastingPointList(
                new Vector3(_startPos.x - _2DWallWidth, _startPos.y, _startPos.z),
                new Vector3(_endPos.x + _2DWallWidth, _endPos.y, _endPos.z),
                new Vector3(_depthPos.x, _depthPos.y - _2DWallWidth, _depthPos.z), m_density);
        }
        else
        {
            _wallWidthPoists = GetCastingPointList(
                new Vector3(_startPos.x - _2DWallWidth, _startPos.y, _startPos.z),
                new Vector3(_endPos.x + _2DWallWidth, _endPos.y, _endPos.z),
                new Vector3(_depthPos.x, _depthPos.y + _2DWallWidth, _depthPos.z), m_density);
        }

        // Interleaves outer then inner samples, as in GetRadWallWithPointList2D.
        for (int i = 0; i < _wallWidthPoists.Count; i++)
        {
            _castingPointList.Add(_wallWidthPoists[i]);
            _castingPointList.Add(_arcWallPoists[i]);
        }

        arcPoints = _castingPointList;

        return _arcWallPoists;
    }

    /// <summary>
    /// 获取三角的角度值
    /// </summary>
    /// <param name="_angleOP"></param>
    /// <param name="_angleBP"></param>
    /// <param name="_angleEP"></param>
    /// <returns></returns>
    public float GetThreePointAngel(Vector2 _angleOP, Vector2 _angleBP, Vector2 _angleEP)
    {
        float _pointAngel;
        // The angle is measured at _angleOP between the directions to _angleBP and _angleEP,
        // unsigned, in degrees from 0 to 180. For example, OP (0,0), BP (1,0) and EP (0,1) give
        // 90.
        _pointAngel = Vector2.Angle(_angleOP - _angleBP, _angleOP - _angleEP);
        return _pointAngel;
    }

    #endregion

    #region WebGL --Json格式到Ios数据

    /// <summary>
    /// 弧形墙数据--只涉及弧形墙3D--前提3D弧形墙已经画完
    /// </summary>
    /// <param name="_meshGObj"></param>
    /// <param name="_width"></param>
    /// <param name="_height"></param>
    /// <param name="_isOld"></param>
    public void ArcAndFloorRefresh3DMesh(GameObject _meshGObj, float _width, float _height, bool _isOld)
    {
        //原始地面材质
        float _oldFloorMatSize = 100;
        //精度显示调整
        float _exceptNum2D = 10;

        //添加bodaxian的判断 
        if (_meshGObj.CompareTag("Floor"))
        {
            // For a Floor object, the name is used as the room GUID. When _isOld is false, the
            // truncated size is stored as width_height, so 250.7 and 300 give "250_300". This
            // happens before the empty-mesh check below, so the DTO changes even when the mesh is
            // left alone.
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_meshGObj.name);
            if (!_isOld)
            {
                roomDto.FloorTex.TexSize = ((int)_width) + "_" + ((int)_height);
            }
        }
        else if (_meshGObj.CompareTag("boDaXianFenQu"))
        {
            // For the boDaXianFenQu tag, the same size string goes into the FurnitureInfo3D
            // component's boDaXianDto.
            FurnitureInfo3D furnitureInfo3D = _meshGObj.GetComponent<FurnitureInfo3D>();
            if (!_isOld)
            {
                furnitureInfo3D.boDaXianDto.FloorTex.TexSize = ((int)_width) + "_" + ((int)_height);
            }
        }

        //创建新的弧线外接墙floor（放置弧形墙时创建的Floor限制地面贴图目标区域）
        MeshFilter mf = _meshGObj.GetComponent<MeshFilter>();

        List<Vector3> _floorVer = mf.mesh.vertices.ToList();

        // This holds the floor's vertex count before the arc vertices are appended, and it becomes
        // the index offset for the arc triangles.
        int _currentFloorTriCount = _floorVer.Count;

        //新增的preview地面--添加新的地面顶点
        if (floorVer3D.Count > 0)
        {
            // Appends the arc floor vertices left by the last CreateArcFloorMesh3D call; the
            // fields are read here, not cleared.
            foreach (var vc in floorVer3D)
            {
                _floorVer.Add(vc);
            }
        }


        //dto属性的新增，导致弧形墙/房间Mesh生成时会重新改变Mesh顶点--mesh地面贴图会乱--
        //uv为0,1之间的，材质自动平铺/或者有时候地面会带墙
        //[鸟瞰策略]--uv选取为x,z/y,z，由于height部分信息丢失，但精度一致。uv采取Mesh顶点--x,z偏差/真实大小
        //[优化策略]--uv预处理--由于simple内创建会走2次，所以2次，会发生数据混入--bodaxian同理
        var _verArr = _floorVer.ToArray();
        Vector2[] _verArr2D = new Vector2[_verArr.Length];

        if (_verArr.Length == 0 || _verArr2D.Length == 0)
        {
            return;
        }
        //优化--求出Mesh的最小XZ坐标/最大XZ坐标--求出xy偏差值
        float minX = _verArr[0].x;
        float minZ = _verArr[0].z;
        float maxX = _verArr[0].x;
        float maxZ = _verArr[0].z;

        for (int i = 0; i < _verArr.Length; i++)
        {
            if (_verArr[i].x < minX)
            {
                minX = _verArr[i].x;
            }
            if (_verArr[i].z < minZ)
            {
                minZ = _verArr[i].z;
            }
            if (_verArr[i].x > maxX)
            {
                maxX = _verArr[i].x;
            }
            if (_verArr[i].z > maxZ)
            {
                maxZ = _verArr[i].z;
            }
        }

        //求出Mesh面板真实Width/Height
        //按比例换算。
        float realGObjWidth = (maxX - minX) * _oldFloorMatSize * _exceptNum2D;
        float realGObjHeight = (maxZ - minZ) * _oldFloorMatSize * _exceptNum2D;

        int _targetTexWidth = (int)_width;
        int _targetTexHeight = (int)_height;

        // These are the tile counts across the mesh: 500 / 250 = 2. Width and height are truncated
        // to int first; below 1 they become 0, and the float division gives infinity or NaN.
        float _newUVOffsetW = realGObjWidth / _targetTexWidth;
        float _newUVOffsetH = realGObjHeight / _targetTexHeight;

        for (int i = 0; i < _verArr.Length; i++)
        {
            _verArr2D[i] = new Vector2(_verArr[i].x, _verArr[i].z);
        }

        minX = _verArr2D[0].x;
        float minY = _verArr2D[0].y;
        maxX = _verArr2D[0].x;
        float maxY = _verArr2D[0].y;

        for (int i = 0; i < _verArr2D.Length; i++)
        {
            if (_verArr2D[i].x < minX)
            {
                minX = _verArr2D[i].x;
            }
            if (_verArr2D[i].y < minY)
            {
                minY = _verArr2D[i].y;
            }
        }

        //都减去xy偏差值
        for (int i = 0; i < _verArr2D.Length; i++)
        {
            // Shifting every point so the minimum is 0 makes the UVs start at the mesh's
            // lower-left corner.
            _verArr2D[i] = new Vector2(_verArr2D[i].x - minX, _verArr2D[i].y - minY);
        }

        maxX = _verArr2D[0].x;
        maxY = _verArr2D[0].y;
        for (int i = 0; i < _verArr2D.Length; i++)
        {
            if (_verArr2D[i].x > maxX)
            {
                maxX = _verArr2D[i].x;
            }
            if (_verArr2D[i].y > maxY)
            {
                maxY = _verArr2D[i].y;
            }
        }

        //求出百分比
        for (int i = 0; i < _verArr2D.Length; i++)
        {
            // The net effect is u = (x - minX) × 1000 / width, the same scale per unit for any
            // mesh size; a vertex 0.25 from the left edge with width 250 gets u = 1. A zero extent
            // on either axis divides by zero here.
            _verArr2D[i] = new Vector2(_verArr2D[i].x / maxX * _newUVOffsetW, _verArr2D[i].y / maxY * _newUVOffsetH);
        }

        //triangle创建
        List<int> _newfloorTriangles2D = mf.mesh.triangles.ToList();

        // Arc triangles are shifted past the floor's own vertices; with a 4-vertex floor, arc
        // triangle (0, 1, 101) becomes (4, 5, 105).
        if (floorTriangles3D.Count > 0)
        {
            foreach (var tr in floorTriangles3D)
            {
                _newfloorTriangles2D.Add(tr + _currentFloorTriCount);
            }
        }

        // The rebuilt mesh keeps every vertex position and the floor's original triangles, and
        // only the UVs are recomputed.
        mf.mesh = ShareMethods.DrawMesh(_verArr, _verArr2D, _newfloorTriangles2D.ToArray());
    }

    /// <summary>
    /// 动静线
    /// </summary>
    /// <param name="meshGObj"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void ArcAndFloorRefresh2DMesh(GameObject meshGObj, float width, float height)
    {
        //缩放倍数
        float _exceptNum2D = 10;

        MeshFilter mf = null;
        // A null object leaves everything untouched.
        if (meshGObj != null)
        {
            mf = meshGObj.GetComponent<MeshFilter>();

            List<Vector3> _floorVer = mf.mesh.vertices.ToList();
            int _currentFloorTriCount = _floorVer.Count;

            //新增的preview地面--添加新的地面顶点
            foreach (var fer in floorVer2D)
            {
                // Appends the arc floor vertices left by the last CreateArcFloorMesh2D call,
                // without clearing them.
                _floorVer.Add(fer);
            }

            //dto属性的新增，导致弧形墙/房间Mesh生成时会重新改变Mesh顶点--mesh地面贴图会乱--
            //uv为0,1之间的，材质自动平铺/或者有时候地面会带墙
            //[鸟瞰策略]--uv选取为x,z/y,z，由于height部分信息丢失，但精度一致。uv采取Mesh顶点--x,z偏差/真实大小
            //[优化策略]--uv预处理--由于simple内创建会走2次，所以2次，会发生数据混入--bodaxian同理
            var _verArr = _floorVer.ToArray();
            Vector2[] _verArr2D = new Vector2[_verArr.Length];

            //优化--求出Mesh的最小XZ坐标/最大XZ坐标--求出xy偏差值
            float minX = _verArr[0].x;
            // The 2D floor lies in the plan's x/y plane, so bounds are taken on x and y instead of
            // x and z.
            float minY = _verArr[0].y;
            float maxX = _verArr[0].x;
            float maxY = _verArr[0].y;

            for (int i = 0; i < _verArr.Length; i++)
            {
                if (_verArr[i].x < minX)
                {
                    minX = _verArr[i].x;
                }
                if (_verArr[i].y < minY)
                {
                    minY = _verArr[i].y;
                }
                if (_verArr[i].x > maxX)
                {
                    maxX = _verArr[i].x;
                }
                if (_verArr[i].y > maxY)
                {
                    maxY = _verArr[i].y;
                }
            }

            //求出Mesh面板真实Width/Height
            //按比例换算。
            float realGObjWidth = maxX - minX;
            float realGObjHeight = maxY - minY;

            int _targetTexWidth = (int)width;
            int _targetTexHeight = (int)height;

            // The texture size is divided by 10, and int divided by float gives a float result. An
            // extent of 50 with width 250 gives 50 / 25 = 2 tiles.
            float _newUVOffsetW = realGObjWidth / (_targetTexWidth / _exceptNum2D);
            float _newUVOffsetH = realGObjHeight / (_targetTexHeight / _exceptNum2D);

            for (int i = 0; i < _verArr.Length; i++)
            {
                _verArr2D[i] = new Vector2(_verArr[i].x, _verArr[i].y);
            }

            minX = _verArr2D[0].x;
            float minZ = _verArr2D[0].y;
            maxX = _verArr2D[0].x;
            float maxZ = _verArr2D[0].y;

            for (int i = 0; i < _verArr2D.Length; i++)
            {
                if (_verArr2D[i].x < minX)
                {
                    minX = _verArr2D[i].x;
                }
                if (_verArr2D[i].y < minZ)
                {
                    minZ = _verArr2D[i].y;
                }
            }

            //都减去xy偏差值
            for (int i = 0; i < _verArr2D.Length; i++)
            {
                _verArr2D[i] = new Vector2(_verArr2D[i].x - minX, _verArr2D[i].y - minZ);
            }

            maxX = _verArr2D[0].x;
            maxZ = _verArr2D[0].y;
            for (int i = 0; i < _verArr2D.Length; i++)
            {
                if (_verArr2D[i].x > maxX)
                {
                    maxX = _verArr2D[i].x;
                }
                if (_verArr2D[i].y > maxZ)
                {
                    maxZ = _verArr2D[i].y;
                }
            }

            //求出百分比
            for (int i = 0; i < _verArr2D.Length; i++)
            {
                // The net effect is u = (x - minX) × 10 / width, a fixed scale per unit regardless
                // of mesh size.
                _verArr2D[i] = new Vector2(_verArr2D[i].x / maxX * _newUVOffsetW, _verArr2D[i].y / maxZ * _newUVOffsetH);
            }

            //triangle创建
            List<int> _newfloorTriangles2D = mf.mesh.triangles.ToList();

            // Every arc triangle index is offset by the floor's original vertex count so it points
            // at the appended arc vertices.
            foreach (var tr in floorTriangles2D)
            {
                _newfloorTriangles2D.Add(tr + _currentFloorTriCount);
            }

            mf.mesh = ShareMethods.DrawMesh(_verArr, _verArr2D, _newfloorTriangles2D.ToArray());
        }
    }

    /// <summary>
    /// 弧形墙数据--TournChart
    /// </summary>
    /// <param name="_wall"></param>
    public void ArcWallDataToIos(GaiaWall _wall)
    {
        // A null wall sends nothing and changes no state.
        if (_wall==null)
        {
            return;
        }

        // The 2D wall object is found by GUID and tinted through Renderer.material, which gives
        // that object its own material copy, so the shared material keeps its color.
        GameObject overlapWall = AccurateDrawShareMathods.current.get2DWallGObjByName(_wall.GUID);
        if (overlapWall!=null)
        {
            if (overlapWall.transform.GetComponent<Renderer>()!=null)
            {
                overlapWall.transform.GetComponent<Renderer>().material.color = Color.green;
            }
        }
        // The wall is recorded as current on AccurateDrawCreateGObj before its data is sent.
        AccurateDrawCreateGObj.current.curGaiaWall = _wall;
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_wall.Room.GUID);
        //----------准备切换房间Json---------

        ChangeFloorMarkOrWallMarkData changeWallData = new ChangeFloorMarkOrWallMarkData
        {
            name = "huxingqiang",
            length = (int)Vector3.Distance(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3()) * 10,
            height = (int)ShareMethods.returnRoomHeight(roomDto),
            shendu = _wall.arcDepth * 10,
            quxiang = _wall.arcOrientation,    //顺时针为1,逆时针为2
        };

        // In the serialized data, length truncates the chord before the multiplication by 10, so a
        // chord of 12.7 gives 120, and shendu is arcDepth × 10. LitJson serializes the object, and
        // the string is handed to CSencesController.
        String _jsonStr = JsonMapper.ToJson(changeWallData);
        CSencesController.Instance.fnChangeFloorMarkOrWallMarkSize(_jsonStr);
    }

    #endregion
}
