/*
 * Lets the user drag an existing wall in the 2D floor plan. It finds the wall under the pointer,
 * slides the wall's line parallel to itself so that it passes through the pointer, and clips that
 * moved line against neighbouring walls to find the wall's new ends. MarkCurrentWall must run
 * first. It fills the shared drag state that Intersect reads on every pointer move: _thisWall, its
 * two points, the unit normal VectorN, the line constant d and beginDragUIPoint. Intersect writes
 * the proposed ends into DragStartPoint and DragEndPoint. EndDragWall then calls renderWall, which
 * moves, splits or adds points and walls in the layout lists by how many walls meet at each end,
 * runs the layout refresh calls and removes stubs left with one wall, before the drag state is
 * cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Athena2DFingerScript : MonoBehaviour
{
    /// <summary>
    /// Shared instance assigned in Start. Code that reaches this component through it before Start
    /// has run gets null.
    /// </summary>
    public static Athena2DFingerScript athena2DFingerScript;
    /// <summary>
    /// 起点
    /// </summary>
    AthenaPoint startPoint;
    /// <summary>
    /// 终点
    /// </summary>
    AthenaPoint endPoint;

    /// <summary>
    /// 拖拽等当前墙
    /// </summary>
    AthenaWall _thisWall = null;
    /// <summary>
    /// 与拖拽等墙相连的墙
    /// </summary>
    List<AthenaWall> _thisLinkWallGUID = null;
    /// <summary>
    /// 拖拽墙起点
    /// </summary>
    AthenaPoint _thisStartPoint = null;
    /// <summary>
    /// 拖拽墙终点
    /// </summary>
    AthenaPoint _thisEndPoint = null;

    /// <summary>
    /// Unit normal of the dragged wall, built in MarkCurrentWall from start S and end E as (S.y -
    /// E.y, E.x - S.x). For S=(0,0) and E=(10,0) it is (0,10), normalised to (0,1). Intersect uses
    /// it as the direction of the wall line shifted to the pointer.
    /// </summary>
    Vector2 VectorN = Vector2.zero;
    /// <summary>
    /// Proposed new start of the dragged wall. Intersect and setDragStartAndEndPoint write it, and
    /// dragTestingPointAndWall reads it when the drag ends to move or create the start point.
    /// </summary>
    Vector2 DragStartPoint = Vector2.zero;
    /// <summary>
    /// Proposed new end of the dragged wall, written and read the same way as DragStartPoint and
    /// applied to the end point when the drag ends.
    /// </summary>
    Vector2 DragEndPoint = Vector2.zero;
    /// <summary>
    /// Constant of the dragged wall's line in the form N·p + d = 0, taken from its start point.
    /// With N=(0,1) and a start at (0,4), d is -4, so the line is y = 4.
    /// </summary>
    float d = 0f;
    /// <summary>
    /// x and y hold the latest intersection Intersect computed for the shared end on a neighbour's
    /// line; the result block copies them into DragStartPoint.
    /// </summary>
    float x = 0f;
    float y = 0f;
    /// <summary>
    /// End-side result of Intersect. MarkCurrentWall seeds it with the end point's X and Z.
    /// Intersect then overwrites it with the cut against a second wall, with a translation, or with
    /// getNewEndPoint.
    /// </summary>
    float otherX = 0f;
    float otherY = 0f;
    /// <summary>
    /// Copy of the most recent x, y that came from intersecting with a neighbour wall's line.
    /// </summary>
    float CrossX = 0f;
    float CrossY = 0f;

    /// <summary>
    /// 拖拽墙与被拖拽墙之间的夹角
    /// </summary>
    private float minAngle = 5f;
    /// <summary>
    /// 与开始点相连接的墙有几个
    /// </summary>
    List<AthenaWall> _thisStartPointStartWall = null;
    /// <summary>
    /// 与结束点相连接的墙有几个
    /// </summary>
    List<AthenaWall> _thisStartPointEndWall = null;
    /// <summary>
    /// 与结束点相连接的墙有几个
    /// </summary>
    List<AthenaWall> _thisEndPointStartWall = null;
    /// <summary>
    /// 与结束点相连接的墙有几个
    /// </summary>
    List<AthenaWall> _thisEndPointEndWall = null;
    /// <summary>
    /// 与起点相连接的墙的另一个点拿出来
    /// </summary>
    List<AthenaPoint> _StartPointWallOtherPoint = null;
    /// <summary>
    /// 与结束点相连接的墙的另一个点拿出来
    /// </summary>
    List<AthenaPoint> _EndPointWallOtherPoint = null;
    /// <summary>
    /// 被拖拽墙拖动后，相交的墙
    /// </summary>
    private AthenaWall tempFuseWall = null;
    /// <summary>
    /// 墙与墙的距离，判断吸附需要
    /// </summary>
    private float wallAndOtherWallDis = 0f;
    /// <summary>
    /// 是否点接到别人点上
    /// </summary>
    private bool pointTOPoint0 = false;
    /// <summary>
    /// 记录拖拽墙开始的坐标，主要为切割房间
    /// </summary>
    public Vector2 beginDragUIPoint = Vector2.zero;

    // Use this for initialization
    void Start()
    {
        // Registers this component as the shared instance; every call through athena2DFingerScript
        // reaches whichever component ran Start last.
        athena2DFingerScript = this;
    }
    /// <summary>
    /// 设置开始和结束拖拽点
    /// </summary>
    /// <param name="sp"></param>
    /// <param name="ep"></param>
    public void setDragStartAndEndPoint(Vector2 sp, Vector2 ep)
    {
        // Sets the proposed ends directly. A later Intersect call that finds a result overwrites
        // both values again.
        DragStartPoint = sp;
        DragEndPoint = ep;
    }
    /// <summary>
    /// 拖拽时，标记当前被拖拽波的墙上的点
    /// </summary>
    /// <param name="currentObj"></param>
    public void MarkCurrentWall(GameObject currentObj)
    {
        // Reset first so that a name matching no wall leaves _thisWall null; Intersect,
        // EndDragWall and renderWall then return without doing anything.
        _thisWall = null;
        _thisLinkWallGUID = new List<AthenaWall>();
        if (this._thisLinkWallGUID != null)
        {
            this._thisLinkWallGUID.Clear();
        }

        // Selection is a substring test: the first wall in layout order whose GUID appears
        // anywhere in the GameObject's name is taken.
        for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++)
        {
            if (currentObj.name.Contains(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i].GUID))
            {
                _thisWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
                break;
            }
        }
        // No matching wall: the rest of the drag state keeps its previous values, but every later
        // step checks _thisWall first.
        if (_thisWall == null)
        {
            return;
        }
        // The two end points are kept so Intersect and dragTestingPointAndWall can read and move
        // them without going through the wall again.
        _thisStartPoint = _thisWall.StartingPointData;
        _thisEndPoint = _thisWall.EndingPointData;

        // Linked walls are taken from the start point's endPointWall list plus the end point's
        // startPointWall list; either list may be null and is then skipped.
        if (_thisStartPoint.endPointWall != null)
        {
            _thisLinkWallGUID.AddRange(_thisStartPoint.endPointWall);
        }
        if (_thisEndPoint.startPointWall != null)
        {
            _thisLinkWallGUID.AddRange(_thisEndPoint.startPointWall);
        }

        // The six neighbour lists from any earlier drag are emptied before GetWallsByPoint and
        // GetWallsOtherPoints refill them.
        ClearRelatedWallsAndPoint();
        // Both end points rebuild their start and end wall lists from the whole layout, so the
        // neighbour search in Intersect works on current walls rather than lists from an earlier
        // edit.
        _thisStartPoint.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
        _thisStartPoint.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
        _thisEndPoint.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
        _thisEndPoint.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
        // Each end's other walls are sorted into start and end groups, excluding the dragged wall;
        // then the far points of those walls are gathered into the two point lists.
        DORBERIX.FromPointToDo.GetWallsByPoint(_thisStartPoint, _thisWall, out _thisStartPointStartWall, out _thisStartPointEndWall);
        DORBERIX.FromPointToDo.GetWallsByPoint(_thisEndPoint, _thisWall, out _thisEndPointStartWall, out _thisEndPointEndWall);
        DORBERIX.FromWallAndRoomToDo.GetWallsOtherPoints(_thisStartPointStartWall, _thisStartPointEndWall, ref _StartPointWallOtherPoint);
        DORBERIX.FromWallAndRoomToDo.GetWallsOtherPoints(_thisEndPointStartWall, _thisEndPointEndWall, ref _EndPointWallOtherPoint);
        // N is E - S turned a quarter turn. Swapping S and E flips both N and d, which describes
        // the same line, so wall direction does not change the line used.
        VectorN = new Vector2(_thisStartPoint.toVector2().y - _thisEndPoint.toVector2().y,
            _thisEndPoint.toVector2().x - _thisStartPoint.toVector2().x);
        VectorN.Normalize();
        d = -(_thisStartPoint.toVector2().x * VectorN.x + _thisStartPoint.toVector2().y * VectorN.y);//法线N与过Point的截距

        // The end-side result starts as the current end point, using its X and Z as the 2D pair.
        // Intersect therefore has a value even when no neighbour line produces one.
        otherX = _thisEndPoint.X;
        otherY = _thisEndPoint.Z;

        // Clears the snap flag left by an earlier drag. While it is true, Intersect's candidate
        // loops stop at their first intersection.
        pointTOPoint0 = false;

        Vector3 mp = new Vector3();//拖拽起始点坐标
                                   //将2D坐标转化为世界坐标
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // The hit is converted into GlobalObject.lines local space. Its x and y are the
            // reference from which the translation branch of Intersect measures pointer movement.
            mp = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
        }
        // Only x and y of the local hit are kept; the local z is dropped.
        beginDragUIPoint = new Vector2(mp.x, mp.y);
    }
    /// <summary>
    /// 计算交点
    /// </summary>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    /// <param name="_returnStartV2"></param>
    /// <param name="_returnEndV2"></param>
    public void Intersect(float X, float Y, out Vector2 _returnStartV2, out Vector2 _returnEndV2)
    {
        // Both outputs stay (0,0) unless a result is produced, which includes the case where no
        // wall was marked. Callers receive (0,0) as "no result".
        _returnStartV2 = Vector2.zero;
        _returnEndV2 = Vector2.zero;
        if (_thisWall == null)
        {
            return;
        }

        // V2 is the pointer position handed in, in the same 2D space as the wall points.
        Vector2 V2 = new Vector2(X, Y);
        bool flag = true;
        //计算法线N与当前点的截距
        VectorN.Normalize();
        // Because N has unit length, c1 is the signed distance of the pointer from the dragged
        // wall's line. For the line y = 0 with N=(0,1), a pointer at (3,7) gives c1 = 7.
        float c1 = V2.x * VectorN.x + V2.y * VectorN.y + d;//计算目标点与法线N的交点,其实可以带入直线方程计算出来,这回为了方便,使用直线的相交公式:c1*N1 = c2*N2 - N1N2Cosθ
        // _c1 = d - c1 = -(N·V2), so N·p + _c1 = 0 is the wall line slid parallel until it passes
        // through the pointer. In the example _c1 = -7, which is the line y = 7; every neighbour
        // is intersected with this line.
        float _c1 = d - c1;
        Vector2 cp = Vector2.zero;//交点

        // If either end has only its own wall, that end is free. The whole wall is then translated
        // by the pointer's movement instead of being clipped to neighbours.
        if (_thisStartPoint.getRelationWalls().Count == 1 || _thisEndPoint.getRelationWalls().Count == 1)
        {
            // The offset is the start reference minus the pointer, and it is subtracted from both
            // ends. With beginDragUIPoint (100,50) and pointer (130,40), the offset is (-30,10),
            // so a start at (0,0) moves to (30,-10) and the wall keeps its length and direction.
            float _detaX = beginDragUIPoint.x - X;
            float _detaY = beginDragUIPoint.y - Y;//求出某一个坐标点与开始点的差值
            x = _thisStartPoint.toVector2().x - _detaX;
            y = _thisStartPoint.toVector2().y - _detaY;
            otherX = _thisEndPoint.toVector2().x - _detaX;
            otherY = _thisEndPoint.toVector2().y - _detaY;
            // Any non-zero cp lets the result block at the end publish x, y and otherX, otherY;
            // here (1,1) is only that marker.
            cp = new Vector2(1f, 1f);
        }
        else
        {
            // Snap radius for the landing checks below that set pointTOPoint0.
            float minMoveScope = 0f;
            // Candidate walls at the dragged wall's start point: first those in its startPointWall
            // list. The dragged wall itself is removed from the list so it is not intersected with
            // itself.
            List<AthenaWall> tempStartWall = _thisStartPoint.startPointWall;
            // The loop leaves right after Remove. Changing a List while a foreach enumerates it
            // makes the next step throw.
            foreach (var p in tempStartWall)
            {
                if (p.GUID.Equals(_thisWall.GUID))
                {
                    tempStartWall.Remove(p);
                    break;
                }
            }

            // The second candidate list is also taken from _thisStartPoint, its endPointWall list,
            // and the dragged wall is removed from it the same way.
            List<AthenaWall> tempEndWall = _thisStartPoint.endPointWall;
            foreach (var p in tempEndWall)
            {
                if (p.GUID.Equals(_thisWall.GUID))
                {
                    tempEndWall.Remove(p);
                    break;
                }
            }

            List<AthenaWall> allConnectWall = new List<AthenaWall>();
            foreach (var p in tempStartWall)
            {
                // otherWallAngle is GetThreePointAngel of the candidate's two ends and the dragged
                // wall's end point. For startPointWall entries the candidate's start comes first;
                // for endPointWall entries its end comes first.
                p.otherWallAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(p.StartingPointData.toVector2(), p.EndingPointData.toVector2(), _thisEndPoint.toVector2());
                allConnectWall.Add(p);
            }

            foreach (var p in tempEndWall)
            {
                // The argument order is swapped compared with the start-side list, so both lists
                // are measured the same way from the wall's other end.
                p.otherWallAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(p.EndingPointData.toVector2(), p.StartingPointData.toVector2(), _thisEndPoint.toVector2());
                allConnectWall.Add(p);
            }
            List<AthenaWall> tempAllWall = null;
            if (allConnectWall.Count > 1)
            {
                // Candidates are tried in ascending otherWallAngle order. With one or no candidate
                // the list is used as is. The loop below stops at the first candidate whose result
                // is accepted.
                tempAllWall = allConnectWall.OrderBy(p => p.otherWallAngle).ToList();
            }
            else
            {
                tempAllWall = allConnectWall;
            }

            // For each candidate p, the moved wall line is cut with p's line to place the end
            // shared with p. A second wall is then found for the other end, the far end is cut
            // there, and the pair is kept unless it collapses onto another wall at the start
            // point.
            foreach (var p in tempAllWall)
            {
                bool checkIsExistFuse = true;
                AthenaPoint checkExistFuseThisWallPoint = null;
                AthenaPoint checkExistFuseOtherPoint = null;
                // checkIsExistFuse is true when p touches the dragged wall's start. Then the start
                // is the shared point and the end is the far point that still needs a wall.
                // Otherwise the roles swap.
                if ((p.StartingPoint == _thisStartPoint.GUID || p.EndingPoint == _thisStartPoint.GUID))
                {
                    checkExistFuseThisWallPoint = _thisEndPoint; checkExistFuseOtherPoint = _thisStartPoint; checkIsExistFuse = true;
                }
                else
                {
                    checkExistFuseThisWallPoint = _thisStartPoint; checkExistFuseOtherPoint = _thisEndPoint; checkIsExistFuse = false;
                }
                // A candidate within minAngle of parallel to the dragged wall is skipped when its
                // side's list holds more than one wall. A lone candidate is still used even though
                // its intersection is poorly conditioned.
                if (p.otherWallAngle % 180f <= minAngle || (180f - p.otherWallAngle % 180f) <= minAngle)
                {
                    if (checkIsExistFuse && tempStartWall.Count > 1)
                    {
                        continue;
                    }
                    else if (!checkIsExistFuse && tempEndWall.Count > 1)
                    {
                        continue;
                    }
                }
                Vector2 _N2;
                float _c;
                // Builds p's line in the same N·p + c = 0 form as the dragged wall so the two can
                // be intersected.
                GetLineABC(p.StartingPointData.toVector2(), p.EndingPointData.toVector2(), out _N2, out _c);
                // Line one is the moved wall (VectorN with _c1), d is passed as the original
                // wall's constant for the near-coincidence tests, and line two is p. The cut (x,
                // y) lies on p's line and becomes the new position of the shared end.
                if (GetCrossPoint(VectorN, _N2, _c1, d, _c, out x, out y, checkExistFuseOtherPoint))
                {
                    // Keeps a copy of this neighbour-line intersection before later steps can
                    // change x and y.
                    CrossX = x; CrossY = y;
                    // Once a snap has been recorded, the first intersection is taken as it is and
                    // the candidate search ends.
                    if (pointTOPoint0)
                    {
                        break;
                    }
                    else
                    {
                        // If the new shared end lands within minMoveScope of the far point, the
                        // snap flag is set and the search stops with this intersection.
                        if (Vector2.Distance(new Vector2(x, y), checkExistFuseThisWallPoint.toVector2()) < minMoveScope)
                        {
                            if (!pointTOPoint0)
                            {
                                pointTOPoint0 = true;
                            }
                            else
                            {
                                pointTOPoint0 = false;
                            }
                            break;
                        }
                    }
                    // Marks that a position was found, which enables the result block; cp also
                    // serves as the new start when measuring wallAndOtherWallDis.
                    cp = new Vector2(x, y);
                    // This fills DORBERIX.FromWallAndRoomToDo.roomDto, which the next lookup reads.
                    // It must run before roomDto is tested below.
                    DORBERIX.FromWallAndRoomToDo.GetTheRoomFromWall(_thisWall, p);
                    // Looks for the wall to clip the far end against. When the far point has
                    // exactly two walls, the other one touching _thisWall.EndingPoint is taken
                    // directly.
                    AthenaWall otherWall = null;
                    if (checkExistFuseThisWallPoint.getRelationWalls().Count == 2)
                    {
                        foreach (var q in checkExistFuseThisWallPoint.getRelationWalls())
                        {
                            if (q == null)
                            {
                                continue;
                            }
                            if (q.GUID == _thisWall.GUID)
                            {
                                continue;
                            }
                            if ((_thisWall.EndingPoint == q.StartingPoint) || (_thisWall.EndingPoint == q.EndingPoint))
                            {
                                otherWall = q;
                                break;
                            }
                        }
                    }
                    // Otherwise, the walls of the room just found are searched, skipping the
                    // dragged wall and p.
                    if (DORBERIX.FromWallAndRoomToDo.roomDto != null && otherWall == null)
                    {
                        foreach (var q in DORBERIX.FromWallAndRoomToDo.roomDto.WallGUIDList)
                        {
                            if (_thisWall.GUID == q)
                            {
                                continue;
                            }
                            else if (p.GUID == q)
                            {
                                continue;
                            }
                            // Room walls are held as GUIDs and resolved to wall objects here.
                            AthenaWall tmp_wall = AthenaWall.GetAthenaWallByGUID(q);
                            // A room wall qualifies only if it meets the far point. The angle
                            // there between its other end and the shared point must be outside
                            // minAngle of 0/180, and the three points must not be collinear, so a
                            // wall that continues straight on is not chosen.
                            if (checkExistFuseThisWallPoint.GUID == tmp_wall.StartingPoint)
                            {
                                float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(checkExistFuseThisWallPoint.toVector2(), tmp_wall.EndingPointData.toVector2(), checkExistFuseOtherPoint.toVector2());
                                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                                {
                                    continue;
                                }
                                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(checkExistFuseThisWallPoint.toVector2(), tmp_wall.EndingPointData.toVector2(), checkExistFuseOtherPoint.toVector2()))
                                {
                                    otherWall = tmp_wall;
                                    break;
                                }
                            }
                            else if (checkExistFuseThisWallPoint.GUID == tmp_wall.EndingPoint)
                            {
                                float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(checkExistFuseThisWallPoint.toVector2(), tmp_wall.StartingPointData.toVector2(), checkExistFuseOtherPoint.toVector2());
                                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                                {
                                    continue;
                                }
                                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(checkExistFuseThisWallPoint.toVector2(), tmp_wall.StartingPointData.toVector2(), checkExistFuseOtherPoint.toVector2()))
                                {
                                    otherWall = tmp_wall;
                                    break;
                                }
                            }
                        }
                    }
                    // Last resort: every wall in the layout is scanned with the same
                    // meet-the-far-point, angle and collinearity tests.
                    if (otherWall == null)
                    {
                        foreach (var q in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                        {
                            if (_thisWall.GUID == q.GUID)
                            {
                                continue;
                            }
                            else if (p.GUID == q.GUID)
                            {
                                continue;
                            }
                            if (checkExistFuseThisWallPoint.GUID == q.StartingPoint)
                            {
                                float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(checkExistFuseThisWallPoint.toVector2(), q.EndingPointData.toVector2(), checkExistFuseOtherPoint.toVector2());
                                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                                {
                                    continue;
                                }
                                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(checkExistFuseThisWallPoint.toVector2(), q.EndingPointData.toVector2(), checkExistFuseOtherPoint.toVector2()))
                                {
                                    otherWall = q;
                                    break;
                                }
                            }
                            else if (checkExistFuseThisWallPoint.GUID == q.EndingPoint)
                            {
                                float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(checkExistFuseThisWallPoint.toVector2(), q.StartingPointData.toVector2(), checkExistFuseOtherPoint.toVector2());
                                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                                {
                                    continue;
                                }
                                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(checkExistFuseThisWallPoint.toVector2(), q.StartingPointData.toVector2(), checkExistFuseOtherPoint.toVector2()))
                                {
                                    otherWall = q;
                                    break;
                                }
                            }
                        }
                    }
                    // With a second wall found, the far end is placed where the moved line crosses
                    // that wall's line.
                    if (otherWall != null)
                    {
                        Vector2 _N22;
                        float _c2;
                        GetLineABC(otherWall.StartingPointData.toVector2(), otherWall.EndingPointData.toVector2(), out _N22, out _c2);
                        // The far end is the cut of the moved line with otherWall's line.
                        // otherWall's start gives the fallback coordinate when the dragged wall is
                        // nearly vertical or the lines nearly coincide.
                        if (GetCrossPoint(VectorN, _N22, _c1, d, _c2, out otherX, out otherY, otherWall.StartingPointData))
                        {
                            // Same snap handling as for the shared end: an existing snap ends the
                            // search, and a new landing on otherWall's far point sets the flag and
                            // stops.
                            if (pointTOPoint0)
                            {
                                break;
                            }
                            else
                            {
                                if (checkExistFuseThisWallPoint == otherWall.StartingPointData)
                                {
                                    if (Vector2.Distance(new Vector2(otherX, otherY), otherWall.EndingPointData.toVector2()) < minMoveScope)
                                    {
                                        if (!pointTOPoint0)
                                        {
                                            pointTOPoint0 = true;
                                        }
                                        else
                                        {
                                            pointTOPoint0 = false;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    if (Vector2.Distance(new Vector2(otherX, otherY), otherWall.StartingPointData.toVector2()) < minMoveScope)
                                    {
                                        if (!pointTOPoint0)
                                        {
                                            pointTOPoint0 = true;
                                        }
                                        else
                                        {
                                            pointTOPoint0 = false;
                                        }
                                        break;
                                    }
                                }
                            }
                            // Length the dragged wall would have between its new shared end cp and
                            // its new far end.
                            wallAndOtherWallDis = Vector2.Distance(cp, new Vector2(otherX, otherY));
                        }
                        // If otherWall is close to straight with the wall at the far point, its
                        // crossing is unreliable. The far end is then replaced by getNewEndPoint,
                        // using the dragged wall and the new shared end (x, y).
                        if ((checkExistFuseThisWallPoint.GUID == otherWall.StartingPoint))
                        {
                            float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(checkExistFuseThisWallPoint.toVector2(), otherWall.EndingPointData.toVector2(), checkExistFuseOtherPoint.toVector2());
                            if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                            {
                                Vector2 tempOffsetEndPoint = new Vector2();
                                DORBERIX.FromPointToDo.getNewEndPoint(out tempOffsetEndPoint, _thisWall, new Vector2(x, y));
                                otherX = tempOffsetEndPoint.x;
                                otherY = tempOffsetEndPoint.y;
                            }
                        }
                        else if ((checkExistFuseThisWallPoint.GUID == otherWall.EndingPoint))
                        {
                            float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(checkExistFuseThisWallPoint.toVector2(), otherWall.StartingPointData.toVector2(), checkExistFuseOtherPoint.toVector2());
                            if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                            {
                                Vector2 tempOffsetEndPoint = new Vector2();
                                DORBERIX.FromPointToDo.getNewEndPoint(out tempOffsetEndPoint, _thisWall, new Vector2(x, y));
                                otherX = tempOffsetEndPoint.x;
                                otherY = tempOffsetEndPoint.y;
                            }
                        }
                        // The pair is rejected only if the new segment and another wall at the
                        // start point have all four ends within 0.01 of their intersection, i.e.
                        // everything collapses onto one point. Otherwise the loop stops and this
                        // result is kept.
                        bool acceptNeighbour = true;
                        if (checkIsExistFuse)
                        {
                            // The collapse test only runs when the start point's startPointWall
                            // list holds more than one wall. With one wall, the result is accepted
                            // at once.
                            if (tempStartWall.Count > 1)
                            {
                                List<AthenaWall> tempChangeWall = _thisStartPoint.getRelationWalls();
                                foreach (var q in tempChangeWall)
                                {
                                    if (q == null)
                                    {
                                        continue;
                                    }
                                    else if (q.GUID == _thisWall.GUID)
                                    {
                                        continue;
                                    }
                                    else if (q.GUID == otherWall.GUID)
                                    {
                                        continue;
                                    }
                                    // Segment one is the proposed new wall (x, y) to (otherX,
                                    // otherY). Segment two is another wall at the start point,
                                    // excluding the dragged wall and otherWall.
                                    Vector2 point1_ = new Vector2(x, y);
                                    Vector2 point2_ = new Vector2(otherX, otherY);
                                    Vector2 point3_ = q.StartingPointData.toVector2();
                                    Vector2 point4_ = q.EndingPointData.toVector2();

                                    Vector2 insPoint_ = Vector2.zero;
                                    if (DrawRoomScript.drawRoomScript.shareMathD.GetTwoLineIntersectionPoint(point1_, point2_, point3_, point4_, out insPoint_) &&
                                    Vector2.Distance(point1_, insPoint_) < 0.01f && Vector2.Distance(point2_, insPoint_) < 0.01f && Vector2.Distance(point3_, insPoint_) < 0.01f && Vector2.Distance(point4_, insPoint_) < 0.01f)
                                    {
                                        acceptNeighbour = false;
                                        break;
                                    }
                                }
                            }
                            if (acceptNeighbour)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // On this side the wall count comes from the start point's
                            // endPointWall list, the same list the end-side candidates were taken
                            // from.
                            if (_thisStartPoint.endPointWall.Count > 1)
                            {
                                List<AthenaWall> tempChangeWall = _thisStartPoint.getRelationWalls();
                                foreach (var q in tempChangeWall)
                                {
                                    if (q == null)
                                    {
                                        continue;
                                    }
                                    else if (q.GUID == _thisWall.GUID)
                                    {
                                        continue;
                                    }
                                    else if (q.GUID == otherWall.GUID)
                                    {
                                        continue;
                                    }
                                    Vector2 point1_ = new Vector2(x, y);
                                    Vector2 point2_ = new Vector2(otherX, otherY);
                                    Vector2 point3_ = q.StartingPointData.toVector2();
                                    Vector2 point4_ = q.EndingPointData.toVector2();

                                    Vector2 insPoint_ = Vector2.zero;
                                    if (DrawRoomScript.drawRoomScript.shareMathD.GetTwoLineIntersectionPoint(point1_, point2_, point3_, point4_, out insPoint_) &&
                                    Vector2.Distance(point1_, insPoint_) < 0.01f && Vector2.Distance(point2_, insPoint_) < 0.01f && Vector2.Distance(point3_, insPoint_) < 0.01f && Vector2.Distance(point4_, insPoint_) < 0.01f)
                                    {
                                        acceptNeighbour = false;
                                        break;
                                    }
                                }
                            }
                            if (acceptNeighbour)
                            {
                                break;
                            }
                        }
                    }
                    else if (_thisWall.EndingPointData.getRelationWalls().Count == 1)
                    {
                        otherX = _thisWall.EndingPointData.toVector2().x - (_thisWall.StartingPointData.toVector2().x - x);
                        otherY = _thisWall.EndingPointData.toVector2().y - (_thisWall.StartingPointData.toVector2().y - y);
                    }
                }
            }
        }
        // Results are published only when cp was set, meaning a shared-end position was found or
        // the whole wall was translated.
        if (flag && cp != Vector2.zero)
        {
            DragStartPoint = new Vector2(x, y);
            Vector2 tempOffsetEndPoint = new Vector2();
            // getNewEndPoint derives an end from the dragged wall and the new start. It is kept as
            // the fallback end.
            DORBERIX.FromPointToDo.getNewEndPoint(out tempOffsetEndPoint, _thisWall, DragStartPoint);
            DragEndPoint = new Vector2(otherX, otherY);
            // If otherX or otherY is exactly 0 (GetCrossPoint reports parallel lines as 0,0), the
            // fallback end is used instead of (otherX, otherY).
            if (otherX == 0 || otherY == 0)
            {
                DragEndPoint = tempOffsetEndPoint;
            }
            _returnStartV2 = DragStartPoint;
            _returnEndV2 = DragEndPoint;
        }
    }
    /// <summary>
    /// 与上面的函数一样，只是为了方便回退，所以先不删除
    /// </summary>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    /// <param name="_returnStartV2"></param>
    /// <param name="_returnEndV2"></param>
    public void Intersect_backup(float X, float Y, out Vector2 _returnStartV2, out Vector2 _returnEndV2)
    {
        // Runs the same steps as Intersect with three differences. Start-side walls are tried
        // before end-side walls, and no angle sort is done. The far end is always searched at the
        // dragged wall's EndingPoint, and the collinearity tests are measured from the wall's
        // start.
        _returnStartV2 = Vector2.zero;
        _returnEndV2 = Vector2.zero;
        if (_thisWall == null)
        {
            return;
        }

        Vector2 V2 = new Vector2(X, Y);
        bool flag = true;
        //计算法线N与当前点的截距
        VectorN.Normalize();
        float c1 = V2.x * VectorN.x + V2.y * VectorN.y + d;//计算目标点与法线N的交点,其实可以带入直线方程计算出来,这回为了方便,使用直线的相交公式:c1*N1 = c2*N2 - N1N2Cosθ
        float _c1 = d - c1;
        Vector2 cp = Vector2.zero;//交点

        // Free-end translation, identical to Intersect.
        if (_thisStartPoint.getRelationWalls().Count == 1 || _thisEndPoint.getRelationWalls().Count == 1)
        {
            float _detaX = beginDragUIPoint.x - X;
            float _detaY = beginDragUIPoint.y - Y;//求出某一个坐标点与开始点的差值
            x = _thisStartPoint.toVector2().x - _detaX;
            y = _thisStartPoint.toVector2().y - _detaY;
            otherX = _thisEndPoint.toVector2().x - _detaX;
            otherY = _thisEndPoint.toVector2().y - _detaY;
            cp = new Vector2(1f, 1f);
        }
        else
        {
            float minMoveScope = 0f;
            // Set when a start-side candidate is accepted, so the end-side pass is skipped
            // entirely.
            bool skipEndWall = false;
            List<AthenaWall> tempStartWall = _thisStartPoint.startPointWall;
            foreach (var p in tempStartWall)
            {
                if (p.GUID.Equals(_thisWall.GUID))
                {
                    tempStartWall.Remove(p);
                    break;
                }
            }
            foreach (var p in tempStartWall)
            {
                if (p.GUID.Equals(_thisWall.GUID))
                {
                    continue;
                }
                // Near-parallel test of the candidate against the dragged wall's end point. Such a
                // candidate is skipped while its list has more than one wall.
                float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(p.StartingPointData.toVector2(), p.EndingPointData.toVector2(), _thisEndPoint.toVector2());
                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                {
                    if (tempStartWall.Count > 1)
                    {
                        continue;
                    }
                }
                Vector2 _N2;
                float _c;
                GetLineABC(p.StartingPointData.toVector2(), p.EndingPointData.toVector2(), out _N2, out _c);
                // Here the fallback coordinate comes from p's start.
                if (GetCrossPoint(VectorN, _N2, _c1, d, _c, out x, out y, p.StartingPointData))
                {
                    CrossX = x; CrossY = y;
                    if (pointTOPoint0)
                    {
                        break;
                    }
                    else
                    {
                        if (Vector2.Distance(new Vector2(x, y), p.EndingPointData.toVector2()) < minMoveScope)
                        {
                            if (!pointTOPoint0)
                            {
                                pointTOPoint0 = true;
                            }
                            else
                            {
                                pointTOPoint0 = false;
                            }
                            break;
                        }
                    }
                    cp = new Vector2(x, y);
                    DORBERIX.FromWallAndRoomToDo.GetTheRoomFromWall(_thisWall, p);
                    AthenaWall otherWall = null;
                    // The far end is always looked for at _thisWall.EndingPoint, whichever side p
                    // is on.
                    if (_thisWall.EndingPointData.getRelationWalls().Count == 2)
                    {
                        foreach (var q in _thisWall.EndingPointData.getRelationWalls())
                        {
                            if (q == null)
                            {
                                continue;
                            }
                            if (q.GUID == _thisWall.GUID)
                            {
                                continue;
                            }
                            if ((_thisWall.EndingPoint == q.StartingPoint) || (_thisWall.EndingPoint == q.EndingPoint))
                            {
                                otherWall = q;
                                break;
                            }
                        }
                    }
                    if (DORBERIX.FromWallAndRoomToDo.roomDto != null && otherWall == null)
                    {
                        foreach (var q in DORBERIX.FromWallAndRoomToDo.roomDto.WallGUIDList)
                        {
                            if (_thisWall.GUID == q)
                            {
                                continue;
                            }
                            else if (p.GUID == q)
                            {
                                continue;
                            }
                            AthenaWall tmp_wall = AthenaWall.GetAthenaWallByGUID(q);
                            if ((_thisWall.EndingPoint == tmp_wall.StartingPoint) || (_thisWall.EndingPoint == tmp_wall.EndingPoint))
                            {
                                // The angle here is taken between the dragged wall's start and
                                // both ends of the room wall. This differs from Intersect, which
                                // measures at the far point.
                                _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), tmp_wall.StartingPointData.toVector2(), tmp_wall.EndingPointData.toVector2());
                                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                                {
                                    continue;
                                }
                                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_thisWall.StartingPointData.toVector2(), tmp_wall.StartingPointData.toVector2(), tmp_wall.EndingPointData.toVector2()))
                                {
                                    otherWall = tmp_wall;
                                    break;
                                }
                            }
                        }
                    }
                    if (otherWall == null)
                    {
                        foreach (var q in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                        {
                            if (_thisWall.GUID == q.GUID)
                            {
                                continue;
                            }
                            else if (p.GUID == q.GUID)
                            {
                                continue;
                            }
                            // Same layout-wide fallback scan, using the same start-based angle and
                            // collinearity tests.
                            if ((_thisWall.EndingPoint == q.StartingPoint) || (_thisWall.EndingPoint == q.EndingPoint))
                            {
                                _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), q.StartingPointData.toVector2(), q.EndingPointData.toVector2());
                                if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                                {
                                    continue;
                                }
                                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_thisWall.StartingPointData.toVector2(), q.StartingPointData.toVector2(), q.EndingPointData.toVector2()))
                                {
                                    otherWall = q;
                                    break;
                                }
                            }
                        }
                    }
                    if (otherWall != null)
                    {
                        Vector2 _N22;
                        float _c2;
                        GetLineABC(otherWall.StartingPointData.toVector2(), otherWall.EndingPointData.toVector2(), out _N22, out _c2);
                        if (GetCrossPoint(VectorN, _N22, _c1, d, _c2, out otherX, out otherY, otherWall.StartingPointData))
                        {
                            if (pointTOPoint0)
                            {
                                break;
                            }
                            else
                            {
                                if (_thisWall.EndingPointData == otherWall.StartingPointData)
                                {
                                    if (Vector2.Distance(new Vector2(otherX, otherY), otherWall.EndingPointData.toVector2()) < minMoveScope)
                                    {
                                        if (!pointTOPoint0)
                                        {
                                            pointTOPoint0 = true;
                                        }
                                        else
                                        {
                                            pointTOPoint0 = false;
                                        }
                                        break;
                                    }
                                }
                                else
                                {
                                    if (Vector2.Distance(new Vector2(otherX, otherY), otherWall.StartingPointData.toVector2()) < minMoveScope)
                                    {
                                        if (!pointTOPoint0)
                                        {
                                            pointTOPoint0 = true;
                                        }
                                        else
                                        {
                                            pointTOPoint0 = false;
                                        }
                                        break;
                                    }
                                }
                            }
                            wallAndOtherWallDis = Vector2.Distance(cp, new Vector2(otherX, otherY));
                        }
                        // If otherWall is nearly parallel to the dragged wall, the far end falls
                        // back to getNewEndPoint from the new start, as in Intersect.
                        float _pAngel222 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), otherWall.StartingPointData.toVector2(), otherWall.EndingPointData.toVector2());
                        if ((_pAngel222 % 180f) <= minAngle || (180f - (_pAngel222 % 180f)) <= minAngle)
                        {
                            Vector2 tempOffsetEndPoint = new Vector2();
                            DORBERIX.FromPointToDo.getNewEndPoint(out tempOffsetEndPoint, _thisWall, new Vector2(x, y));
                            otherX = tempOffsetEndPoint.x;
                            otherY = tempOffsetEndPoint.y;
                        }
                        bool acceptNeighbour = true;
                        // Collapse test against the start point's other walls; the pair is
                        // accepted unless every end lies within 0.01 of the intersection.
                        if (tempStartWall.Count > 1)
                        {
                            List<AthenaWall> tempChangeWall = _thisStartPoint.getRelationWalls();
                            foreach (var q in tempChangeWall)
                            {
                                if (q == null)
                                {
                                    continue;
                                }
                                else if (q.GUID == _thisWall.GUID)
                                {
                                    continue;
                                }
                                else if (q.GUID == otherWall.GUID)
                                {
                                    continue;
                                }
                                Vector2 point1 = new Vector2(x, y);
                                Vector2 point2 = new Vector2(otherX, otherY);
                                Vector2 point3 = q.StartingPointData.toVector2();
                                Vector2 point4 = q.EndingPointData.toVector2();

                                Vector2 insertPoint = Vector2.zero;
                                if (DrawRoomScript.drawRoomScript.shareMathD.GetTwoLineIntersectionPoint(point1, point2, point3, point4, out insertPoint) &&
                                Vector2.Distance(point1, insertPoint) < 0.01f && Vector2.Distance(point2, insertPoint) < 0.01f && Vector2.Distance(point3, insertPoint) < 0.01f && Vector2.Distance(point4, insertPoint) < 0.01f)
                                {
                                    acceptNeighbour = false;
                                    break;
                                }
                            }
                        }
                        if (acceptNeighbour)
                        {
                            // Accepting here skips the end-side pass below.
                            skipEndWall = true;
                            break;
                        }
                    }
                    else if (_thisWall.EndingPointData.getRelationWalls().Count == 1)
                    {
                        otherX = _thisWall.EndingPointData.toVector2().x - (_thisWall.StartingPointData.toVector2().x - x);
                        otherY = _thisWall.EndingPointData.toVector2().y - (_thisWall.StartingPointData.toVector2().y - y);
                    }
                }
            }
            // End-side pass over the start point's endPointWall list. It runs only if no
            // start-side candidate was accepted.
            if (!skipEndWall)
            {
                List<AthenaWall> tempEndWall = _thisStartPoint.endPointWall;
                foreach (var p in tempEndWall)
                {
                    if (p.GUID.Equals(_thisWall.GUID))
                    {
                        tempEndWall.Remove(p);
                        break;
                    }
                }
                foreach (var p in tempEndWall)
                {
                    if (p.GUID.Equals(_thisWall.GUID))
                    {
                        continue;
                    }
                    float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(p.StartingPointData.toVector2(), p.EndingPointData.toVector2(), _thisEndPoint.toVector2());
                    if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
                    {
                        if (tempEndWall.Count > 1)
                        {
                            continue;
                        }
                    }
                    Vector2 _N2;
                    float _c;
                    GetLineABC(p.StartingPointData.toVector2(), p.EndingPointData.toVector2(), out _N2, out _c);
                    // For these candidates the fallback coordinate comes from p's end.
                    if (GetCrossPoint(VectorN, _N2, _c1, d, _c, out x, out y, p.EndingPointData))
                    {
                        CrossX = x; CrossY = y;
                        if (pointTOPoint0)
                        {
                            break;
                        }
                        else
                        {
                            if (Vector2.Distance(new Vector2(x, y), p.StartingPointData.toVector2()) < minMoveScope)
                            {
                                if (!pointTOPoint0)
                                {
                                    pointTOPoint0 = true;
                                }
                                else
                                {
                                    pointTOPoint0 = false;
                                }
                                break;
                            }
                        }
                        cp = new Vector2(x, y);
                        DORBERIX.FromWallAndRoomToDo.GetTheRoomFromWall(_thisWall, p);
                        AthenaWall otherWall = null;
                        if (_thisWall.EndingPointData.getRelationWalls().Count == 2)
                        {
                            foreach (var q in _thisWall.EndingPointData.getRelationWalls())
                            {
                                if (q == null)
                                {
                                    continue;
                                }
                                if (q.GUID == _thisWall.GUID)
                                {
                                    continue;
                                }
                                if ((_thisWall.EndingPoint == q.StartingPoint) || (_thisWall.EndingPoint == q.EndingPoint))
                                {
                                    otherWall = q;
                                    break;
                                }
                            }
                        }
                        if (DORBERIX.FromWallAndRoomToDo.roomDto != null && otherWall == null)
                        {
                            foreach (var q in DORBERIX.FromWallAndRoomToDo.roomDto.WallGUIDList)
                            {
                                if (_thisWall.GUID == q)
                                {
                                    continue;
                                }
                                else if (p.GUID == q)
                                {
                                    continue;
                                }
                                AthenaWall tmp_wall = AthenaWall.GetAthenaWallByGUID(q);
                                if ((_thisWall.EndingPoint == tmp_wall.StartingPoint) || (_thisWall.EndingPoint == tmp_wall.EndingPoint))
                                {
                                    float _pAngel2 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), tmp_wall.StartingPointData.toVector2(), tmp_wall.EndingPointData.toVector2());
                                    if ((_pAngel2 % 180f) <= minAngle || (180f - _pAngel2 % 180f) <= minAngle)
                                    {
                                        continue;
                                    }
                                    if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_thisWall.StartingPointData.toVector2(), tmp_wall.StartingPointData.toVector2(), tmp_wall.EndingPointData.toVector2()))
                                    {
                                        otherWall = tmp_wall;
                                        break;
                                    }
                                }
                            }
                        }
                        if (otherWall == null)
                        {
                            foreach (var q in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                            {
                                if (_thisWall.GUID == q.GUID)
                                {
                                    continue;
                                }
                                else if (p.GUID == q.GUID)
                                {
                                    continue;
                                }
                                if ((_thisWall.EndingPoint == q.StartingPoint) || (_thisWall.EndingPoint == q.EndingPoint))
                                {
                                    float _pAngel2 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), q.StartingPointData.toVector2(), q.EndingPointData.toVector2());
                                    if ((_pAngel2 % 180f) <= minAngle || (180f - _pAngel2 % 180f) <= minAngle)
                                    {
                                        continue;
                                    }
                                    if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(_thisWall.StartingPointData.toVector2(), q.StartingPointData.toVector2(), q.EndingPointData.toVector2()))
                                    {
                                        otherWall = q;
                                        break;
                                    }
                                }
                            }
                        }
                        if (otherWall != null)
                        {
                            Vector2 _N22;
                            float _c2;
                            GetLineABC(otherWall.StartingPointData.toVector2(), otherWall.EndingPointData.toVector2(), out _N22, out _c2);
                            if (GetCrossPoint(VectorN, _N22, _c1, d, _c2, out otherX, out otherY, otherWall.StartingPointData))
                            {
                                if (pointTOPoint0)
                                {
                                    break;
                                }
                                else
                                {
                                    if (_thisWall.EndingPointData == otherWall.StartingPointData)
                                    {
                                        if (Vector2.Distance(new Vector2(otherX, otherY), otherWall.EndingPointData.toVector2()) < minMoveScope)
                                        {
                                            if (!pointTOPoint0)
                                            {
                                                pointTOPoint0 = true;
                                            }
                                            else
                                            {
                                                pointTOPoint0 = false;
                                            }
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        if (Vector2.Distance(new Vector2(otherX, otherY), otherWall.StartingPointData.toVector2()) < minMoveScope)
                                        {
                                            if (!pointTOPoint0)
                                            {
                                                pointTOPoint0 = true;
                                            }
                                            else
                                            {
                                                pointTOPoint0 = false;
                                            }
                                            break;
                                        }
                                    }
                                }
                                wallAndOtherWallDis = Vector2.Distance(cp, new Vector2(otherX, otherY));
                            }
                            float _pAngel222 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_thisWall.StartingPointData.toVector2(), otherWall.StartingPointData.toVector2(), otherWall.EndingPointData.toVector2());
                            if ((_pAngel222 % 180f) <= minAngle || (180f - (_pAngel222 % 180f)) <= minAngle)
                            {
                                Vector2 tempOffsetEndPoint = new Vector2();
                                DORBERIX.FromPointToDo.getNewEndPoint(out tempOffsetEndPoint, _thisWall, new Vector2(x, y));
                                otherX = tempOffsetEndPoint.x;
                                otherY = tempOffsetEndPoint.y;
                            }
                            bool acceptNeighbour = true;
                            // Collapse test, gated on the end-side list holding more than one
                            // wall.
                            if (tempEndWall.Count > 1)
                            {
                                List<AthenaWall> tempChangeWall = _thisStartPoint.getRelationWalls();
                                foreach (var q in tempChangeWall)
                                {
                                    if (q == null)
                                    {
                                        continue;
                                    }
                                    else if (q.GUID == _thisWall.GUID)
                                    {
                                        continue;
                                    }
                                    else if (q.GUID == otherWall.GUID)
                                    {
                                        continue;
                                    }
                                    Vector2 point1 = new Vector2(x, y);
                                    Vector2 point2 = new Vector2(otherX, otherY);
                                    Vector2 point3 = q.StartingPointData.toVector2();
                                    Vector2 point4 = q.EndingPointData.toVector2();

                                    Vector2 insertPoint = Vector2.zero;
                                    if (DrawRoomScript.drawRoomScript.shareMathD.GetTwoLineIntersectionPoint(point1, point2, point3, point4, out insertPoint) &&
                                    Vector2.Distance(point1, insertPoint) < 0.01f && Vector2.Distance(point2, insertPoint) < 0.01f && Vector2.Distance(point3, insertPoint) < 0.01f && Vector2.Distance(point4, insertPoint) < 0.01f)
                                    {
                                        acceptNeighbour = false;
                                        break;
                                    }
                                }
                            }
                            if (acceptNeighbour)
                            {
                                break;
                            }
                        }
                        else if (_thisWall.EndingPointData.getRelationWalls().Count == 1)
                        {
                            otherX = _thisWall.EndingPointData.toVector2().x - (_thisWall.StartingPointData.toVector2().x - x);
                            otherY = _thisWall.EndingPointData.toVector2().y - (_thisWall.StartingPointData.toVector2().y - y);
                        }
                    }
                }
            }
        }
        // Same publish step as Intersect: results only when cp was set, with the getNewEndPoint
        // fallback when a coordinate is exactly 0.
        if (flag && cp != Vector2.zero)
        {
            DragStartPoint = new Vector2(x, y);
            Vector2 tempOffsetEndPoint = new Vector2();
            DORBERIX.FromPointToDo.getNewEndPoint(out tempOffsetEndPoint, _thisWall, DragStartPoint);
            DragEndPoint = new Vector2(otherX, otherY);
            if (otherX == 0 || otherY == 0)
            {
                DragEndPoint = tempOffsetEndPoint;
            }
            _returnStartV2 = DragStartPoint;
            _returnEndV2 = DragEndPoint;
        }
    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    public void EndDragWall()
    {
        // renderWall reads _thisWall and the drag ends, so it must run before the references are
        // cleared. Afterwards Intersect returns early until MarkCurrentWall marks a wall again.
        renderWall();
        _thisWall = null;
        _thisStartPoint = null;
        _thisEndPoint = null;
    }
    /// <summary>
    /// 获取与点相连的其它墙的另一端点
    /// </summary>
    /// <param name="p"></param>
    /// <param name="otherPointA"></param>
    /// <param name="otherPointB"></param>
    private void getRelationPointV2(AthenaPoint p, out AthenaPoint otherPointA, out AthenaPoint otherPointB)
    {
        // Collects the far ends of the walls at p other than the dragged wall. The first wall
        // found gives otherPointA and each later one overwrites otherPointB. Both stay null when
        // there is no such wall.
        otherPointA = null;
        otherPointB = null;
        bool first = true;
        foreach (AthenaWall q in p.getRelationWalls())
        {
            // Null entries and the dragged wall itself are skipped, so only neighbours contribute.
            if (q == null || q.GUID == _thisWall.GUID)
            {
                continue;
            }
            if (first)
            {
                first = false;
                // Whichever end of q is not p is taken as the far end.
                if (q.StartingPoint == p.GUID)
                {
                    otherPointA = q.EndingPointData;
                }
                else
                {
                    otherPointA = q.StartingPointData;
                }
            }
            else
            {
                if (q.StartingPoint == p.GUID)
                {
                    otherPointB = q.EndingPointData;
                }
                else
                {
                    otherPointB = q.StartingPointData;
                }
            }

        }
    }
    /// <summary>
    /// 拖拽添加房间
    /// </summary>
    /// <param name="position"></param>
    /// <param name="otherPoint"></param>
    /// <param name="createIsWallStartPoint"></param>
    private AthenaPoint dragCreatePointAndWall(Vector2 position, AthenaPoint otherPoint, bool createIsWallStartPoint, bool checkPointInWall, List<AthenaWall> checkWalls)
    {
        //先创建个点
        AthenaPoint thisPoinit = AthenaPoint.CreatePoint(new Vector3(position.x, 0, position.y));
        // The point is created at (position.x, 0, position.y), so the 2D y becomes world Z. It is
        // then registered in the layout's Points list.
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(thisPoinit);
        // A point DTO is built from the new point and added to the current program data, so that
        // list stays in step with the layout.
        RoomPointDto p1Dto = DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(thisPoinit);
        ShareMethods.currentProgramData.PointList.Add(p1Dto);
        // The drawn object takes the point's X and Z as its 2D position at depth -15.
        DrawHouseImage.current.CreatePointGObj(p1Dto, new Vector3(thisPoinit.X, thisPoinit.Z, -15f), true);
        //先做添加点判断，如果点在某个墙上就不继续添加墙到上面
        bool checkAddWall = true;
        // When checking is on, the new point may land on one of the given walls. That wall is then
        // split through the point and no connector wall is added.
        if (checkPointInWall && checkWalls != null)
        {
            for (int i = 0; i < checkWalls.Count; i++)
            {
                AthenaWall aw = checkWalls[i];
                if (aw == null || aw.GUID == _thisWall.GUID)
                {
                    continue;
                }
                // Only the first wall containing position is split. The dragged wall is skipped so that
                // it is never split by its own new end.
                if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(aw.StartingPointData.toVector2(), aw.EndingPointData.toVector2(), position))
                {
                    checkAddWall = false;
                    AthenaPoint splitStartPoint = aw.StartingPointData;
                    AthenaPoint splitEndPoint = aw.EndingPointData;
                    // The old wall is removed and replaced by start→new and new→end, keeping the
                    // original direction across the two halves.
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(aw);
                    AthenaWall Athenawall_ = AthenaWall.CreateWall(splitStartPoint, thisPoinit);
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall_);
                    AthenaWall Athenawall__ = AthenaWall.CreateWall(thisPoinit, splitEndPoint);
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall__);
                    break;
                }
            }
        }
        // Connector direction follows createIsWallStartPoint: true builds new→otherPoint, false
        // builds otherPoint→new. The start side of a drag passes false and the end side passes
        // true.
        if (checkAddWall)
        {
            //根据常见点的位置不同，创建中间的墙
            if (createIsWallStartPoint)
            {
                AthenaWall Athenawall = AthenaWall.CreateWall(thisPoinit, otherPoint);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall);
            }
            else
            {
                AthenaWall Athenawall = AthenaWall.CreateWall(otherPoint, thisPoinit);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall);
            }
        }
        // The new point is returned so dragTestingPointAndWall can reattach the dragged wall to
        // it.
        return thisPoinit;
    }
    /// <summary>
    /// 拖拽判断某个点是否在墙上或添加上去
    /// </summary>
    private void dragTestingPointAndWall(out AthenaPoint startPointRealtionPoint, out AthenaPoint endPointRealtionPoint)
    {
        // The out points are far ends of the single other wall at an end whose far point has two
        // walls. renderWall later checks whether those points are left with only one wall. Both
        // stay null when nothing was marked.
        startPointRealtionPoint = null;
        endPointRealtionPoint = null;
        if (_thisWall == null)
        {
            return;
        }

        AthenaPoint _startPoint = _thisWall.StartingPointData;
        AthenaPoint _endPoint = _thisWall.EndingPointData;

        AthenaPoint newStartPoint = null;//新起点，为了处理点结吸附问题，如果要创建新点，就会创建新墙
        AthenaPoint newEndPoint = null;//新终点，为了处理点结吸附问题，如果要创建新点，就会创建新墙
        // The number of walls at each end decides the handling: four or more, exactly three, or
        // two or fewer.
        List<AthenaWall> _startPointWalls = _startPoint.getRelationWalls();//起点上相关的墙
        List<AthenaWall> _endPointWalls = _endPoint.getRelationWalls();//终点上相关的墙

        // With exactly two walls at a point, this records whether they form a straight run.
        bool _otherStartPointSingleLine = false;
        if (_startPointWalls.Count == 2)
        {
            _otherStartPointSingleLine = checkTwoWallIsInLine(_startPointWalls[0], _startPointWalls[1]);
        }
        bool _otherEndPointSingleLine = false;
        if (_endPointWalls.Count == 2)
        {
            _otherEndPointSingleLine = checkTwoWallIsInLine(_endPointWalls[0], _endPointWalls[1]);
        }

        // Busy junction of four or more walls: the old point stays, and a new point at
        // DragStartPoint is joined back to it by a new wall.
        if (_startPointWalls.Count > 3)
        {
            newStartPoint = dragCreatePointAndWall(DragStartPoint, _startPoint, false, true, _startPointWalls);
        }
        else if (_startPointWalls.Count > 2)
        {
            // Exactly three walls: the point's wall lists are refreshed, then the far ends A and B
            // of the two walls other than the dragged one are found.
            _startPoint.clearPointWall();
            AthenaPoint otherPointA, otherPointB;
            getRelationPointV2(_startPoint, out otherPointA, out otherPointB);
            //然后判断点是否挨到otherPointA,otherPointB之间的墙，如果是要做删除操作
            float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(otherPointA.toVector2(), otherPointB.toVector2(), _startPoint.toVector2());
            // If A, B and the point are nearly in line, the point sits on a straight run A–B that
            // the dragged wall branches off from.
            if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
            {
                // Checks whether the point lay between A and B before the move and again after
                // moving it to DragStartPoint.
                bool oldStartInOther = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(otherPointA.toVector2(), otherPointB.toVector2(), _startPoint.toVector2());
                _startPoint.SetPointByXY(DragStartPoint.x, DragStartPoint.y);
                _startPoint.clearPointWall();
                bool newStartInOther = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(otherPointA.toVector2(), otherPointB.toVector2(), _startPoint.toVector2());
                // The point has left the run. The walls A–point and B–point are deleted, A–B is
                // rejoined as one wall, and the moved point is reattached.
                if (oldStartInOther && !newStartInOther)
                {
                    AthenaWall delWall = AthenaWall.GetWallByPoints(otherPointA.GUID, _startPoint.GUID);
                    if (delWall != null)
                    {
                        AthenaWall.deleteAthenaWallByGUID(delWall.GUID);
                    }
                    AthenaWall delWall_ = AthenaWall.GetWallByPoints(otherPointB.GUID, _startPoint.GUID);
                    if (delWall_ != null)
                    {
                        AthenaWall.deleteAthenaWallByGUID(delWall_.GUID);
                    }
                    AthenaWall Athenawall = AthenaWall.CreateWall(otherPointA, otherPointB);   //根据常见点的位置不同，创建中间的墙
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall);
                    bool wallSplit = false;
                    // Splits the first wall, other than the dragged one, whose segment now
                    // contains the moved point.
                    foreach (var p in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                    {
                        if (p != null && p.GUID != _thisWall.GUID)
                        {
                            if (p.pointInWall(_startPoint.toVector2()))
                            {
                                p.SplitWallByPoint(_startPoint);
                                wallSplit = true;
                                break;
                            }
                        }
                    }
                    // No wall contains the point, so it is connected to the nearer of A and B; a
                    // tie goes to A. Distances 4 to A and 6 to B give point→A.
                    if (!wallSplit)
                    {
                        if (Vector2.Distance(_startPoint.toVector2(), otherPointA.toVector2()) > Vector2.Distance(_startPoint.toVector2(), otherPointB.toVector2()))
                        {
                            AthenaWall Athenawall__ = AthenaWall.CreateWall(_startPoint, otherPointB);   //根据常见点的位置不同，创建中间的墙
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall__);
                        }
                        else
                        {
                            AthenaWall Athenawall_ = AthenaWall.CreateWall(_startPoint, otherPointA);   //根据常见点的位置不同，创建中间的墙
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall_);
                        }
                    }
                }
            }
            else if (Vector2.Distance(DragStartPoint, _startPoint.toVector2()) < 5f)
            {

            }
            else
            {
                // The run is not straight and the drag moved at least 5 units, so the junction is
                // kept and a new point with a connector is added. Under 5 units the point stays
                // where it was.
                newStartPoint = dragCreatePointAndWall(DragStartPoint, _startPoint, false, true, _startPointWalls);
            }
        }
        else
        {
            // Two or fewer walls at the start point.
            bool _newStartPoint = false;
            if (_startPointWalls.Count == 2 && _otherStartPointSingleLine)
            {
                _newStartPoint = true;
            }

            if (_newStartPoint)
            {
                // Two walls in line mean the point is mid-run. The dragged wall gets a new point
                // instead of bending the run.
                newStartPoint = dragCreatePointAndWall(DragStartPoint, _startPoint, false, true, _startPointWalls);
            }
            else
            {
                if (_startPointWalls.Count == 2)
                {
                    // Records the far end of the one other wall when that far point has exactly
                    // two walls, so renderWall can find it if it ends up with a single wall.
                    AthenaWall restWall = _startPoint.getOtherRelationWall(_thisWall);
                    if (restWall != null)
                    {
                        if (restWall.StartingPoint == _startPoint.GUID && restWall.EndingPointData.getRelationWalls().Count == 2)
                        {
                            startPointRealtionPoint = restWall.EndingPointData;
                        }
                        else if (restWall.EndingPoint == _startPoint.GUID && restWall.StartingPointData.getRelationWalls().Count == 2)
                        {
                            startPointRealtionPoint = restWall.StartingPointData;
                        }
                    }
                }
                // Moves the shared point itself, so every wall using it follows. A neighbour wall
                // stretches or turns with the drag.
                _startPoint.SetPointByXY(DragStartPoint.x, DragStartPoint.y);
                _startPoint.clearPointWall();
            }
        }

        if (_endPointWalls.Count > 3)
        {
            // End side, same rules as the start side, using DragEndPoint and the connector order
            // new→old.
            newEndPoint = dragCreatePointAndWall(DragEndPoint, _endPoint, true, true, _endPointWalls);
        }
        else if (_endPointWalls.Count > 2)
        {
            // Three walls at the end point: same straight-run test against the far ends of its two
            // other walls.
            _endPoint.clearPointWall();
            AthenaPoint otherPointA, otherPointB;
            getRelationPointV2(_endPoint, out otherPointA, out otherPointB);
            //然后判断点是否挨到otherPointA,otherPointB之间的墙，如果是要做删除操作
            float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(otherPointA.toVector2(), otherPointB.toVector2(), _endPoint.toVector2());
            if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
            {
                bool oldEndInOther = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(otherPointA.toVector2(), otherPointB.toVector2(), _endPoint.toVector2());
                _endPoint.SetPointByXY(DragEndPoint.x, DragEndPoint.y);
                _endPoint.clearPointWall();
                bool newEndInOther = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(otherPointA.toVector2(), otherPointB.toVector2(), _endPoint.toVector2());
                if (oldEndInOther && !newEndInOther)
                {
                    AthenaWall delWall = AthenaWall.GetWallByPoints(otherPointA.GUID, _endPoint.GUID);
                    if (delWall != null)
                    {
                        AthenaWall.deleteAthenaWallByGUID(delWall.GUID);
                    }
                    AthenaWall delWall_ = AthenaWall.GetWallByPoints(otherPointB.GUID, _endPoint.GUID);
                    if (delWall_ != null)
                    {
                        AthenaWall.deleteAthenaWallByGUID(delWall_.GUID);
                    }
                    AthenaWall Athenawall = AthenaWall.CreateWall(otherPointA, otherPointB);   //根据常见点的位置不同，创建中间的墙
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall);
                    bool wallSplit = false;
                    foreach (var p in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                    {
                        if (p != null && p.GUID != _thisWall.GUID)
                        {
                            if (p.pointInWall(_endPoint.toVector2()))
                            {
                                p.SplitWallByPoint(_endPoint);
                                wallSplit = true;
                                break;
                            }
                        }
                    }
                    if (!wallSplit)
                    {
                        if (Vector2.Distance(_endPoint.toVector2(), otherPointA.toVector2()) > Vector2.Distance(_endPoint.toVector2(), otherPointB.toVector2()))
                        {
                            AthenaWall Athenawall__ = AthenaWall.CreateWall(_endPoint, otherPointB);   //根据常见点的位置不同，创建中间的墙
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall__);
                        }
                        else
                        {
                            AthenaWall Athenawall_ = AthenaWall.CreateWall(_endPoint, otherPointA);   //根据常见点的位置不同，创建中间的墙
                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(Athenawall_);
                        }
                    }
                }
            }
            else if (Vector2.Distance(DragEndPoint, _endPoint.toVector2()) < 5f)
            {

            }
            else
            {
                // The end-side junction is kept, and a new end point plus connector is added when
                // the drag moved at least 5 units.
                newEndPoint = dragCreatePointAndWall(DragEndPoint, _endPoint, true, true, _endPointWalls);
            }
        }
        else
        {
            bool _newEndPoint = false;
            if (_endPointWalls.Count == 2 && _otherEndPointSingleLine)
            {
                _newEndPoint = true;
            }

            if (_newEndPoint)
            {
                // The end point is mid-run on a straight pair of walls, so the wall gets a new end
                // point instead of bending the run.
                newEndPoint = dragCreatePointAndWall(DragEndPoint, _endPoint, true, true, _endPointWalls);
            }
            else
            {
                if (_endPointWalls.Count == 2)
                {
                    AthenaWall restWall = _endPoint.getOtherRelationWall(_thisWall);
                    if (restWall != null)
                    {
                        if (restWall.StartingPoint == _endPoint.GUID && restWall.EndingPointData.getRelationWalls().Count == 2)
                        {
                            endPointRealtionPoint = restWall.EndingPointData;
                        }
                        else if (restWall.EndingPoint == _endPoint.GUID && restWall.StartingPointData.getRelationWalls().Count == 2)
                        {
                            endPointRealtionPoint = restWall.StartingPointData;
                        }
                    }
                }
                // Moves the shared end point so all its walls follow.
                _endPoint.SetPointByXY(DragEndPoint.x, DragEndPoint.y);
                _endPoint.clearPointWall();
            }
        }
        //最后判断如果拖拽的墙或被拖拽的墙的起点或终点上有精度数据对墙有影响，则创建新墙
        if (newStartPoint != null && newEndPoint != null)
        {
            //构建新墙
            AthenaWall ThisWall = AthenaWall.CreateWall(newStartPoint, newEndPoint);
            //把新墙添加到集合中
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(ThisWall);
            //删除旧墙
            AthenaWall.deleteAthenaWallByGUID(_thisWall.GUID);
        }
        else if (newStartPoint != null)
        {
            // Only the start got a new point. The existing wall, looked up by GUID, is reattached
            // between the new start and the original end point.
            AthenaWall ThisWall = AthenaWall.GetAthenaWallByGUID(_thisWall.GUID);
            ThisWall.setStartAndEndPoint(newStartPoint, _endPoint);
        }
        else if (newEndPoint != null)
        {
            // Only the end got a new point. The wall is reattached between the original start
            // point and the new end.
            AthenaWall ThisWall = AthenaWall.GetAthenaWallByGUID(_thisWall.GUID);
            ThisWall.setStartAndEndPoint(_startPoint, newEndPoint);
        }
    }
    /// <summary>
    /// 判断两条墙是否是在一条直线上还是夹角构成的直线上，是则端点至该墙添加点
    /// </summary>
    /// <param name="_w1"></param>
    /// <param name="_w2"></param>
    /// <returns></returns>
    private bool checkTwoWallIsInLine(AthenaWall _w1, AthenaWall _w2)
    {
        // Returns false when either wall is null.
        bool rev = false;
        if (_w1 == null || _w2 == null)
        {
            return rev;
        }
        // Uses both ends of _w1 and the end of _w2 not shared with _w1. If _w2's start matches
        // neither end of _w1, its start is taken as that far end.
        Vector2 w1_one = _w1.StartingPointData.toVector2();
        Vector2 w1_two = _w1.EndingPointData.toVector2();
        Vector2 w2_two = Vector2.zero;
        if (_w2.StartingPoint == _w1.StartingPoint || _w2.StartingPoint == _w1.EndingPoint)
        {
            w2_two = _w2.EndingPointData.toVector2();
        }
        else
        {
            w2_two = _w2.StartingPointData.toVector2();
        }
        // The walls count as in line if ThreePointInLine says so or, failing that, if the angle is
        // within minAngle of straight. 176 degrees passes because 180 - 176 = 4.
        if (DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(w1_one, w1_two, w2_two))
        {
            rev = true;
        }
        if (!rev)
        {
            float _pAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(w1_one, w1_two, w2_two);
            if ((_pAngel % 180f) <= minAngle || (180f - _pAngel % 180f) <= minAngle)
            {
                rev = true;
            }
        }
        return rev;
    }
    /// <summary>
    /// 重绘墙
    /// </summary>
    private void renderWall()
    {
        // Nothing to apply when no wall was marked.
        if (_thisWall == null)
        {
            return;
        }
        int startBeforeCount = 0;
        int endBeforeCount = 0;
        AthenaPoint delStartPointCount = null;
        AthenaPoint delEndPointCount = null;
        // Applies the drag to the layout first; this also reports far points that may be left
        // hanging.
        dragTestingPointAndWall(out delStartPointCount, out delEndPointCount);
        if (delStartPointCount != null)
        {
            // Wall counts at those points are taken after the drag is applied but before the fuse
            // and rebuild steps below.
            startBeforeCount = delStartPointCount.getRelationWalls().Count;
        }
        if (delEndPointCount != null)
        {
            endBeforeCount = delEndPointCount.getRelationWalls().Count;
        }
        //检查是否插入墙
        DORBERIX.FromWallAndRoomToDo.TestFuseWalls(AthenaWall.GetAthenaWallByGUID(_thisWall.GUID));
        // After the fuse test on the dragged wall, these wall and room refresh calls run in this
        // order.
        DORBERIX.DrawRect.WallToWall();
        DORBERIX.DrawRoom.PointToPoint();

        //最后判断如果拖拽的墙改变了起点，原起点的点及墙是否删除
        if (delStartPointCount != null && delStartPointCount.getRelationWalls().Count == 1 && startBeforeCount > 1)
        {
            //删除点及墙
            AthenaPoint delPoint_ = AthenaPoint.getAthenaPointByGUID(delStartPointCount.GUID);
            // A far point that had more than one wall and now has exactly one is a dangling stub,
            // and it is removed with its last wall. A count of 2 before and 1 after removes it; a
            // count of 1 before keeps it.
            if (delPoint_ != null)
            {
                List<AthenaWall> walls_ = delPoint_.getRelationWalls();
                if (walls_.Count == 1)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(delPoint_);
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(walls_[0]);
                }
            }
        }
        // Same stub cleanup for the far point recorded on the end side.
        if (delEndPointCount != null && delEndPointCount.getRelationWalls().Count == 1 && endBeforeCount > 1)
        {
            //删除点及墙
            AthenaPoint delPoint_ = AthenaPoint.getAthenaPointByGUID(delEndPointCount.GUID);
            if (delPoint_ != null)
            {
                List<AthenaWall> walls_ = delPoint_.getRelationWalls();
                if (walls_.Count == 1)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(delPoint_);
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(walls_[0]);
                }
            }
        }
    }
    /// <summary>
    /// 创建下一个墙节点
    /// </summary>
    /// <param name="endPoint">某一个点的终点</param>
    /// <param name="newEndPoint">新创建的点</param>
    private void createNextWall(AthenaPoint endPoint, AthenaPoint newEndPoint)
    {
        // For each wall in endPoint's startPointWall list, a wall is added from newEndPoint to
        // that wall's end, and the old wall is removed from the layout's Walls list.
        for (int i = 0; i < endPoint.startPointWall.Count; i++)
        {
            AthenaPoint wallEndPoint = endPoint.startPointWall[i].EndingPointData;
            DORBERIX.FromPointToDo.addAthenaWalls(newEndPoint, wallEndPoint);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(endPoint.startPointWall[i]);
        }
    }
    /// <summary>
    /// 创建下一个墙节点
    /// </summary>
    /// <param name="startPoint">某一个点的起点</param>
    /// <param name="newStartPoint">新创建的点</param>
    private void createNextWall2(AthenaPoint startPoint, AthenaPoint newStartPoint)
    {
        // Mirror of createNextWall. For each wall in startPoint's endPointWall list, a wall is
        // added from that wall's start to newStartPoint, and the old wall is removed from the
        // layout.
        for (int i = 0; i < startPoint.endPointWall.Count; i++)
        {
            AthenaPoint wallStartPoint = startPoint.endPointWall[i].StartingPointData;
            DORBERIX.FromPointToDo.addAthenaWalls(wallStartPoint, newStartPoint);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(startPoint.endPointWall[i]);
        }
    }
    /// <summary>
    /// The line through a and b as N·p + c = 0, N its unit normal (a and b as for VectorN and d).
    /// </summary>
    private void GetLineABC(Vector2 a, Vector2 b, out Vector2 N, out float c)
    {
        // Same construction as VectorN and d. For a=(0,2) and b=(5,2), N=(0,5) normalised to (0,1)
        // and c = -2, which is the line y = 2.
        N = new Vector2(a.y - b.y, b.x - a.x);
        N.Normalize();
        c = -(a.x * N.x + a.y * N.y);
    }
    /// <summary>
    /// 计算直线的交点
    /// </summary>
    /// <param name="N1"></param>
    /// <param name="N2"></param>
    /// <param name="c1"></param>
    /// <param name="c2"></param>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    /// <returns></returns>
    private bool GetCrossPoint(Vector2 N1, Vector2 N2, float c1, float c2, out float _x, out float _y, AthenaPoint fromPoint)
    {
        // Exact parallel test on the normals (their cross product is zero). Parallel lines have no
        // single crossing, so (0,0) and false are returned.
        if (N1.x * N2.y == N2.x * N1.y)
        {
            _x = 0;
            _y = 0;
            return false;
        }
        N1.Normalize();
        N2.Normalize();
        float a, b;
        // Cramer's rule for N1·p + c1 = 0 and N2·p + c2 = 0. For y = 5 (N1=(0,1), c1=-5) and x = 3
        // (N2=(1,0), c2=-3), the denominator is -1 and the numerator is 3, giving a = 3 and then b
        // = 5.
        float Denominator = N1.x * N2.y - N2.x * N1.y;
        float Numerator = c1 * N2.y - c2 * N1.y;
        a = -(Numerator / Denominator);
        // y is solved from line one when its normal has a usable y part. Otherwise fromPoint's y
        // is used.
        if (Math.Abs(N1.y) > 1e-05)
        {
            b = (-c1 - N1.x * a) / N1.y;
        }
        else
        {
            b = fromPoint.toVector2().y;
        }
        _x = a;
        _y = b;
        return true;
    }
    /// <summary>
    /// 如果_thisWall本身和某墙或某直线夹角为0或180
    /// ，就会报错，因为公式的算出结果与自身重合，所以成了故障
    /// </summary>
    /// <param name="N1"></param>
    /// <param name="N2"></param>
    /// <param name="c1"></param>
    /// <param name="_c1"></param>
    /// <param name="c2"></param>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    /// <returns></returns>
    private bool GetCrossPoint(Vector2 N1, Vector2 N2, float c1, float _c1, float c2, out float _x, out float _y, AthenaPoint fromPoint)
    {
        // Parallel normals give false only when _c1 differs from c2. Intersect passes the original
        // wall constant d as _c1, so equal constants mean the lines coincide and a point is still
        // chosen.
        if ((N1.x * N2.y == N2.x * N1.y) && (_c1 != c2))
        {
            _x = 0;
            _y = 0;
            return false;
        }
        N1.Normalize();
        N2.Normalize();
        float a, b;
        float Denominator = N1.x * N2.y - N2.x * N1.y;
        float Numerator;
        // When |_c1| and |c2| differ by less than 1, the lines are treated as near coincident and
        // the denominator is forced to 1, so the zero cross product of parallel normals is never
        // divided by.
        if (Mathf.Abs(Mathf.Abs(_c1) - Mathf.Abs(c2)) < 1f)
        {
            Denominator = 1;
        }
        Numerator = c1 * N2.y - c2 * N1.y;
        a = -(Numerator / Denominator);
        // b comes from line one when |N1.y| > 0.1, else from fromPoint's y. With Intersect's
        // normal, a small N1.y means the dragged wall is close to vertical.
        if (Math.Abs(N1.y) > 0.1f)
        {
            b = (-c1 - N1.x * a) / N1.y;
        }
        else
        {
            b = fromPoint.toVector2().y;
        }
        // a is recomputed from line one using that b, so (a, b) lies on line one whenever |N1.x| >
        // 0.1. With N1=(0.6,0.8), c1=-10 and b=5, a = (10 - 4)/0.6 = 10.
        if (Math.Abs(N1.x) > 0.1f)
        {
            a = (-c1 - N1.y * b) / N1.x;
        }
        else if (Mathf.Abs(Mathf.Abs(_c1) - Mathf.Abs(c2)) < 1f)
        {
            a = fromPoint.toVector2().x;
        }

        _x = a;
        _y = b;
        return true;
    }

    /// <summary>
    /// 清楚存放相关墙和点的变量
    /// </summary>
    private void ClearRelatedWallsAndPoint()
    {
        // Empties the six lists filled for the previous drag. Lists still null because no drag has
        // filled them yet are skipped.
        if (this._thisStartPointStartWall != null) { this._thisStartPointStartWall.Clear(); }
        if (this._thisStartPointEndWall != null) { this._thisStartPointEndWall.Clear(); }
        if (this._thisEndPointStartWall != null) { this._thisEndPointStartWall.Clear(); }
        if (this._thisEndPointEndWall != null) { this._thisEndPointEndWall.Clear(); }
        if (this._StartPointWallOtherPoint != null) { this._StartPointWallOtherPoint.Clear(); }
        if (this._EndPointWallOtherPoint != null) { this._EndPointWallOtherPoint.Clear(); }
    }
}
