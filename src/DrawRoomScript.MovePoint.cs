/*
 * Handles dragging a room corner point in the 2D floor-plan editor, along with the display toggles
 * around it. MovePoint runs while a point's GameObject is dragged. It finds the matching
 * RoomPointDto by the object's name and snaps the object onto a nearby point or into horizontal or
 * vertical alignment with other points. It then drags right-angle neighbours along, writes the
 * position back into the point data and redraws the walls involved. The neighbours it moves come
 * from rightAnglePoints, which WallWithJudgementRightAngle clears and refills. MovePointEnd runs
 * on release and reads the overlapPoint and isOverlapPoint state that MovePoint left, either
 * merging the point into another one or splitting a wall the point landed on. The other methods
 * switch the tracing image, point sprites and the mouse-following marker with its guide lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// Expects a string like "name_address", split at every underscore. The first part becomes the
    /// layout name and the second becomes HouseLayoutSolutionAddress. For "A_B_C" the name is "A",
    /// the address is "B" and "C" is dropped. With no underscore, message[1] throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void ChangeNameAndAddress(string name_address) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeNameAndAddress ");
        string[] message = name_address.Split('_');
        ShareMethods.currentProgramData.name = message[0]; //户型名
        ShareMethods.currentProgramData.HouseLayoutSolutionAddress = message[1]; //方案地址
    }

    /// <summary>
    /// Only "show" and "hide" change facsimileState and the image's active state. Any other string
    /// keeps the current state but still reapplies the floor shaders and calls SetWallOrPointColor
    /// with that string.
    /// </summary>
    public void ShowHideFacsimileImage(string state) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideFacsimileImage start ");
        // If the tracing object lacks a MeshFilter or a MeshRenderer, the method returns before
        // touching any state, floors or point sprites.
        if (GlobalObject.facsimileTexture.GetComponent<MeshFilter>() == null) {
            return;
        }
        if (GlobalObject.facsimileTexture.GetComponent<MeshRenderer>() == null) {
            return;
        }
        if (state == "show") {
            facsimileState = true;
            GlobalObject.facsimileTexture.SetActive(true);
        } else if (state == "hide") {
            facsimileState = false;
            GlobalObject.facsimileTexture.SetActive(false);
        }
        // Every child of GlobalObject.flools gets its shader from facsimileState rather than from
        // the argument. A visible image switches floors to Transparent/Diffuse with alpha 0.5 so
        // the image shows through, and a hidden one switches them back to Diffuse.
        for (int i = 0; i < GlobalObject.flools.transform.childCount; i++) {
            GameObject child = GlobalObject.flools.transform.GetChild(i).gameObject;

            if (!facsimileState) {
                child.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            } else {
                child.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                child.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
        // Point colours follow the same state string, so the sprites update in the same call as
        // the image.
        SetWallOrPointColor(state);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideFacsimileImage end ");
    }

    /// <summary>
    /// Recolours every live point that has a GameObject. Points skipped are those that are null,
    /// those with DeleteStatus 1, and those whose object lookup returns null.
    /// </summary>
    public void SetWallOrPointColor(string state) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallOrPointColor start ");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallOrPointColor 1 ");

        foreach(RoomPointDto point in ShareMethods.currentProgramData.PointList) {
            if (point == null || point.DeleteStatus == 1)
                continue;
            GameObject pointObj = ShareMethods.GetPointGObj(point);
            if (pointObj != null) {
                // A point joined to more than one wall is always drawn as "Oval". Other points
                // turn "red" while the tracing image is shown and "Oval" when it is hidden, and
                // any other state string leaves their sprite unchanged.
                if (ShareMethods.CheckPointRelationWallIsGreaterOne(point)) {
                    pointObj.GetComponent<UISprite>().spriteName = "Oval";
                } else {
                    if (state == "show") {
                        pointObj.GetComponent<UISprite>().spriteName = "red";
                    } else if (state == "hide") {
                        pointObj.GetComponent<UISprite>().spriteName = "Oval";
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallOrPointColor end ");
    }

    /// <summary>
    /// Places the mouse-following marker. It first hides the marker and guides, then applies up to
    /// three snaps in order: the fuse point from DORBERIX.FromPointToDo, the first wall segment
    /// within overlapDifference, and in drag mode, alignment with existing points. Each later snap
    /// starts from the position the earlier one produced.
    /// </summary>
    void CheckPointOverlapAndHorizontalAndVertical() {

        // The marker becomes visible again (alpha 0.2) only if one of the snaps below fires, so a
        // position with no snap leaves it invisible.
        RemoveFollowMouseGObjAndLine();

        if (DORBERIX.FromPointToDo.TestFusePoint(followMouseGObj.transform.localPosition)) {
            followMouseGObj.transform.localPosition = DORBERIX.FromPointToDo.AdsorbPoint;
        }

        // Walls are tried in list order, and the loop stops at the first one that captures the
        // marker. Deleted, null and endpoint-less walls are skipped.
        foreach(RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPoint = null;
            RoomPointDto endPoint = null;
            ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPoint, out endPoint);
            if (beginPoint != null && endPoint != null) {
                Vector2 p1 = new Vector2(beginPoint.x, beginPoint.y);
                Vector2 p2 = new Vector2(endPoint.x, endPoint.y);
                Vector2 result = new Vector2(0, 0);
                bool status = false;
                // The marker's x and y are tested against the segment p1-p2 with overlapDifference
                // as the tolerance. When status comes back true, result holds the snapped
                // position.
                shareMathD.GetPointIsAdsorbsSegment(p1
                                    , p2
                                    , new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y)
                                    , overlapDifference
                                    , out result
                                    , out status);
                if (status) {
                    isAdsorbsWall = true;
                    // isAdsorbsWall stays true only when the wall also has a GameObject. The
                    // marker is still moved onto the segment even when the object lookup fails.
                    adsorbsWallObj = ShareMethods.GetWallGObj(wallDto);
                    if (adsorbsWallObj == null)
                        isAdsorbsWall = false;
                    // Only x and y are replaced, so the marker keeps its depth.
                    followMouseGObj.transform.localPosition = new Vector3(result.x, result.y, followMouseGObj.transform.localPosition.z);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                    break;
                }
            }
        }

        // Alignment runs only in drag mode. An aligned point copies its y (horizontal) or x
        // (vertical) into the marker. The guide positions are rewritten on every iteration, and
        // 10000 moves a guide out of view.
        if (ShareMethods.isDragWallandPoint) {
            foreach(RoomPointDto point in ShareMethods.currentProgramData.PointList) {
                if (point == null || point.DeleteStatus == 1)
                    continue;
                bool isHorizontal = false;
                bool isVertical = false;
                shareMathD.CheckPointHorizontalAndVertical(new Vector2(point.x, point.y)
                                    , new Vector2(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y)
                                    , out isHorizontal
                                    , out isVertical);
                if (isHorizontal) {
                    followMouseGObj.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, point.y, followMouseGObj.transform.localPosition.z);
                    // The horizontal guide sits at depth -9 and the vertical guide at -15. Their
                    // parked positions use -9 and -10.
                    horizontalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -9f);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                } else {
                    horizontalLine.transform.localPosition = new Vector3(10000, 10000, -9);
                }
                if (isVertical) {
                    followMouseGObj.transform.localPosition = new Vector3(point.x, followMouseGObj.transform.localPosition.y, followMouseGObj.transform.localPosition.z);
                    verticalLine.transform.localPosition = new Vector3(followMouseGObj.transform.localPosition.x, followMouseGObj.transform.localPosition.y, -15f);
                    followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0.2f);
                } else {
                    verticalLine.transform.localPosition = new Vector3(10000, 10000, -10);
                }
            }
        }
    }

    /// <summary>
    /// Resets the marker to fully transparent and parks both guide lines at 10000 on every axis,
    /// which puts them out of view. CheckPointOverlapAndHorizontalAndVertical calls it first so a
    /// snap from an earlier frame never lingers.
    /// </summary>
    public void RemoveFollowMouseGObjAndLine() {
        followMouseGObj.GetComponent<UISprite>().color = new Color(1, 1, 1, 0f);
        horizontalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        verticalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
    }

    /// <summary>
    /// Reports overlap only when the distance is strictly below overlapDifference, so a distance
    /// equal to the threshold counts as separate points.
    /// </summary>
    private void CheckPointIsOverlap(Vector2 p1,Vector2 p2,out bool isOverlap) {
        isOverlap = false;
        float value = shareMathD.DistanceLine(p1, p2);
        if ( value < overlapDifference) {
            isOverlap = true;
        }
    }

    /// <summary>
    /// 判断点的连接是否成直角
    /// </summary>
    /// <param name="curMovePointGObj">点.</param>
    public void WallWithJudgementRightAngle(GameObject curMovePointGObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle start ");
        // The list is cleared before any early exit. A null object or an unknown point therefore
        // leaves it empty, but those exits skip the hand-off to athena2DPointEdit at the end.
        rightAnglePoints.Clear();
        if (curMovePointGObj == null) {
            return;
        }
        RoomPointDto curMovePoint = null;
        // The point is found by matching its gUID to the GameObject's name, skipping deleted
        // points.
        foreach(RoomPointDto point in ShareMethods.currentProgramData.PointList) {
            if (point.DeleteStatus == 1)
                continue;
            if(point.gUID == curMovePointGObj.name) {
                curMovePoint = point;
                break;
            }
        }
        if (curMovePoint == null)
            return;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle 1 ");
        List<RoomWallDto> walls0 = null;
        List<RoomWallDto> walls1 = null;

        ShareMethods.GetWallsByPoint(curMovePoint, out walls0, out walls1);

        // GetOrderlyArrange returns the point's walls in an order used to pair neighbours. The
        // loop compares consecutive entries, so n walls give n-1 pairs; for example, three walls
        // give the pairs (0,1) and (1,2). One wall gives no pairs, and so does none.
        List<RoomWallDto> walls = ShareMethods.GetOrderlyArrange(curMovePoint, walls0, walls1);
        if (walls.Count != 1) {
            for (int i = 0; i < walls.Count - 1; i++) {
                RoomWallDto wall0 = walls[i];
                RoomWallDto wall1 = walls[i + 1];
                if (i + 1 == walls.Count) {
                    wall1 = walls[0];
                } else {
                    wall1 = walls[i + 1];
                }
                RoomPointDto point0 = null;
                RoomPointDto point1 = null;

                RoomPointDto p1 = curMovePoint;
                RoomPointDto p01 = ShareMethods.GetPointDataByGUID(wall0.BeginPointGUID);
                RoomPointDto p02 = ShareMethods.GetPointDataByGUID(wall0.EndPointGUID);
                // The far end of each wall is whichever endpoint is not the moved point, compared
                // by reference against curMovePoint.
                if (curMovePoint == p01) {
                    point0 = p02;
                } else {
                    point0 = p01;
                }
                RoomPointDto p11 = ShareMethods.GetPointDataByGUID(wall1.BeginPointGUID);
                RoomPointDto p12 = ShareMethods.GetPointDataByGUID(wall1.EndPointGUID);
                if (curMovePoint == p11) {
                    point1 = p12;
                } else {
                    point1 = p11;
                }
                // The angle is measured at the moved point between the two far ends. Only values
                // strictly between 89 and 91 count as a right angle, so 89 and 91 themselves are
                // rejected.
                float value = shareMathD.GetThreePointAngel(new Vector2(p1.x, p1.y), new Vector2(point0.x, point0.y), new Vector2(point1.x, point1.y));
                if (89 < value && value < 91) {    //判断是否是直角
                    // The Contains checks keep a far end shared by two right-angle pairs from
                    // being listed twice.
                    if (!rightAnglePoints.Contains(point0)) {
                        rightAnglePoints.Add(point0);
                    }
                    if (!rightAnglePoints.Contains(point1)) {
                        rightAnglePoints.Add(point1);
                    }
                }

            }
        }
        // The collected far ends are handed over for the drag even when the list is empty.
        DragPoingOrWall.current.athena2DPointEdit.SetdragCurPointRelationPoints(rightAnglePoints);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("WallWithJudgementRightAngle end ");
    }

    /// <summary>
    /// 点击拖拽
    /// </summary>
    /// <param name="curMovePointGObj"></param>
    /// <param name="isUndoOrReDo"></param>
    public void MovePoint(GameObject curMovePointGObj, bool isUndoOrReDo, bool isDragCall) {

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint begin");
        // curMovePointGObj must not be null because its name is read directly. An object whose
        // name matches no live point makes the method return without moving anything.
        RoomPointDto curMovePoint = null;
        foreach(RoomPointDto movePoint in ShareMethods.currentProgramData.PointList) {
            if (movePoint.DeleteStatus == 1)
                continue;
            if (movePoint.gUID == curMovePointGObj.name) {
                curMovePoint = movePoint;
                break;
            }
        }
        if (curMovePoint == null)
            return;

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint PointList");
        /// 检查点是否有重合的点, 和墙体垂直的两种情况
        foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList) {
            if (point == null || point.DeleteStatus == 1 || point.gUID == curMovePointGObj.name)
                continue;
            bool isOverlap = false;
            this.CheckPointIsOverlap(new Vector2(point.x, point.y),
                    new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isOverlap);  //判断拖拽的点和其他点是否重叠

            List<RoomWallDto> walls0 = new List<RoomWallDto>();
            List<RoomWallDto> walls1 = new List<RoomWallDto>();
            // A point joined to two or more walls never merges; only the free end of a single
            // wall, or a loose point, can snap onto another point.
            if (curMovePoint != null) {
                ShareMethods.GetWallsByPoint(curMovePoint, out walls0, out walls1);
                if (walls0.Count + walls1.Count > 1) {
                    isOverlap = false;
                } else {
                    // Before allowing a merge, the candidate's own walls are compared with the
                    // points that GetDragPointObtainOtherPoint links to the dragged point. A merge
                    // is refused when any such point falls under shareMathD.twolineAngle against a
                    // candidate wall.
                    List<RoomWallDto> walls0_1 = null;
                    List<RoomWallDto> walls1_1 = null;
                    ShareMethods.GetWallsByPoint(point, out walls0_1, out walls1_1);
                    List<RoomPointDto> dragPs = new List<RoomPointDto>();
                    ShareMethods.GetDragPointObtainOtherPoint(curMovePoint, out dragPs);
                    foreach (RoomWallDto wall_1 in walls0_1) {
                        if (wall_1 == null || wall_1.DeleteStatus == 1)
                            continue;
                        RoomPointDto curPoint0 = null;
                        RoomPointDto curPoint1 = null;
                        ShareMethods.GetWallBeginAndEndPoint(wall_1, out curPoint0, out curPoint1);
                        if (curPoint0 != null && curPoint1 != null) {
                            foreach (RoomPointDto dragP in dragPs) {
                                if (dragP == null || dragP.DeleteStatus == 1)
                                    continue;
                                // A NaN angle is replaced by 0, which is always below twolineAngle
                                // if that is positive, so degenerate geometry refuses the merge.
                                float angle = shareMathD.Angle(new Vector2(curPoint0.x, curPoint0.y), new Vector2(dragP.x, dragP.y), new Vector2(curPoint1.x, curPoint1.y));
                                if (float.IsNaN(angle))
                                    angle = 0;
                                if (angle < shareMathD.twolineAngle) { //当重合时
                                    isOverlap = false;
                                    break;
                                }
                            }
                            if (isOverlap == false)
                                break;
                        }
                    }
                    // Does the same check for walls that end at the candidate, passing the wall's
                    // ends to Angle in reverse order.
                    foreach (RoomWallDto wall_2 in walls1_1) {
                        if (wall_2 == null || wall_2.DeleteStatus == 1)
                            continue;
                        RoomPointDto curPoint0 = null;
                        RoomPointDto curPoint1 = null;
                        ShareMethods.GetWallBeginAndEndPoint(wall_2, out curPoint0, out curPoint1);
                        if (curPoint0 != null && curPoint1 != null) {
                            foreach (RoomPointDto dragP in dragPs) {
                                if (dragP.DeleteStatus == 1)
                                    continue;
                                float angle = shareMathD.Angle(new Vector2(curPoint1.x, curPoint1.y), new Vector2(dragP.x, dragP.y), new Vector2(curPoint0.x, curPoint0.y));
                                if (float.IsNaN(angle))
                                    angle = 0;
                                if (angle < shareMathD.twolineAngle) { //当重合时
                                    isOverlap = false;
                                    break;
                                }
                            }
                            if (isOverlap == false)
                                break;
                        }
                    }
                }
            }
            // On a merge, the object jumps exactly onto the candidate's coordinates and keeps its
            // depth. Because isOverlapPoint is reset on every non-matching candidate, it ends up
            // true only when the loop broke on a match. overlapPoint is not cleared otherwise,
            // which is why MovePointEnd checks both fields.
            if (isOverlap) {
                isOverlapPoint = true;
                overlapPoint = point;
                curMovePointGObj.transform.localPosition = new Vector3(point.x, point.y, curMovePointGObj.transform.localPosition.z);
                break;
            } else {
                isOverlapPoint = false;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("MovePoint !isUndoOrReDo");
        /// 监测拖拽时的垂直水平线
        if (!isUndoOrReDo) {
            /// 拖拽点时检查水平和垂直状态
            Vector3 normal = new Vector3();
            // The mouse ray's hit point is converted into the local space of GlobalObject.points,
            // the same space the point coordinates use. If the ray hits nothing, normal stays at
            // the origin and the alignment tests run against (0,0).
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit2D;
            if (Physics.Raycast(ray, out hit2D)) {
                normal = GlobalObject.points.transform.InverseTransformPoint(hit2D.point);
            }
            bool isNorm = false;
            Vector3 horline = Vector3.zero;
            bool isNormy = false;
            Vector3 verline = Vector3.zero;
            // curMoveP collects the snapped position, while curMovePold keeps the position from
            // before alignment so a snap can be undone below.
            Vector3 curMoveP = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, curMovePointGObj.transform.localPosition.z);
            Vector3 curMovePold = curMoveP;
            List<RoomPointDto> dragPs = null;
            ShareMethods.GetDragPointObtainOtherPoint(curMovePoint, out dragPs);
            bool isAlignedToNeighbour = false;
            // First pass, over neighbours from dragPs only. Alignment is tested against the mouse
            // position, but the snap is applied to curMoveP. Guide positions record the object's
            // location before snapping, at depth -15.
            foreach (RoomPointDto pointLine in dragPs) {
                if (pointLine.DeleteStatus == 1 || pointLine.gUID == curMovePointGObj.name)
                    continue;
                bool isHorizontal = false;
                bool isVertical = false;
                shareMathD.CheckPointHorizontalAndVertical(new Vector2(pointLine.x, pointLine.y), new Vector2(normal.x, normal.y), out isHorizontal, out isVertical);
                if (isHorizontal) {
                    isNorm = true;
                    curMoveP = new Vector3(curMoveP.x, pointLine.y, curMoveP.z);
                    horline = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15f);
                    isAlignedToNeighbour = true;
                }
                if (isVertical) {
                    isNormy = true;
                    curMoveP = new Vector3(pointLine.x, curMoveP.y, curMoveP.z);
                    verline = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15f);
                    isAlignedToNeighbour = true;
                }
            }
            // All other live points are consulted only when no neighbour aligned, so neighbours
            // take priority. In this pass a later aligned point overwrites an earlier one on the
            // same axis, so the last match in list order wins.
            if (!isAlignedToNeighbour) {
                foreach (RoomPointDto pointLine in ShareMethods.currentProgramData.PointList) {
                    if (pointLine.DeleteStatus == 1 || pointLine.gUID == curMovePointGObj.name || dragPs.Contains(pointLine))
                        continue;
                    bool isHorizontal = false;
                    bool isVertical = false;
                    shareMathD.CheckPointHorizontalAndVertical(new Vector2(pointLine.x, pointLine.y), new Vector2(normal.x, normal.y), out isHorizontal, out isVertical);
                    if (isHorizontal) {
                        isNorm = true;
                        curMoveP = new Vector3(curMoveP.x, pointLine.y, curMoveP.z);
                         horline = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15f);
                    }
                    if (isVertical) {
                        isNormy = true;
                        curMoveP = new Vector3(pointLine.x, curMoveP.y, curMoveP.z);
                        verline = new Vector3(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y, -15f);
                    }
                }
            }

            //遍历当前拖拽点 检查是否被墙体上的点吸附
            Vector2 curMovePNew = new Vector2(curMoveP.x, curMoveP.y);
            // If the snapped position lands within 25 units of any neighbour, both axes revert to
            // curMovePold. For example, a neighbour at (0,0) and a snap to (0,20) gives a distance
            // of 20, which reverts the snap.
            foreach (RoomPointDto point in dragPs) {
                if (Vector2.Distance(new Vector2(point.x, point.y), curMovePNew) < 25) {
                    curMoveP = curMovePold;
                }
            }

            //循环墙体 当前拖拽点是否吸到墙体上
            foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                if (wallDto.DeleteStatus == 1)
                    continue;
                if (curMovePoint.gUID == wallDto.BeginPointGUID || curMovePoint.gUID == wallDto.EndPointGUID)
                    continue;
                RoomPointDto beginwall = null;
                RoomPointDto endwall = null;
                ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginwall, out endwall);
                if (beginwall != null && endwall != null) {
                    Vector2 beginPoint = new Vector2(beginwall.x, beginwall.y);
                    Vector2 endPoint = new Vector2(endwall.x, endwall.y);
                    if (Mathf.Abs((Vector2.Distance(beginPoint, endPoint) - Vector2.Distance(beginPoint, curMovePNew) - Vector2.Distance(endPoint, curMovePNew))) < 3) {
                        curMoveP = curMovePold;
                    }
                }
            }
            // The object is placed at depth -15. Guides that found an alignment go to their
            // recorded spots, and the rest are parked at 10000.
            curMovePointGObj.transform.localPosition = new Vector3(curMoveP.x, curMoveP.y, -15f);
            if (isNorm) {
                horizontalLine.transform.localPosition = horline;
            } else {
                horizontalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
            }
            if (isNormy) {
                verticalLine.transform.localPosition = verline;
            } else {
                verticalLine.transform.localPosition = new Vector3(10000, 10000, 10000);
            }
        }


        List<RoomWallDto> relationWalls = new List<RoomWallDto>();
        // Right-angle neighbours move only during a real drag (isDragCall). A neighbour coordinate
        // within 1 unit of the moved point's stored coordinate follows the new position, which
        // keeps shared vertical or horizontal edges straight. For example, with the stored point
        // at (100,50), a neighbour at (100.4,300) and the object now at (120,60), the neighbour
        // becomes (120,300).
        if (0 < rightAnglePoints.Count && isDragCall) {
            foreach(RoomPointDto point in rightAnglePoints) {
                // This comparison needs curMovePoint to still hold the old coordinates, so the
                // data write-back must stay after this block.
                if (Mathf.Abs(point.x - curMovePoint.x) < 1f) {
                    point.x = curMovePointGObj.transform.localPosition.x;
                }
                if (Mathf.Abs(point.y - curMovePoint.y) < 1f) {
                    point.y = curMovePointGObj.transform.localPosition.y;
                }
                GameObject go = ShareMethods.GetPointGObj(point);
                if(go != null) {
                    go.transform.localPosition = new Vector3(point.x, point.y, -15f);
                }
                List<RoomWallDto> curwalls0 = null;
                List<RoomWallDto> curwalls1 = null;
                ShareMethods.GetWallsByPoint(point, out curwalls0, out curwalls1);
                relationWalls.AddRange(curwalls0);
                relationWalls.AddRange(curwalls1);
            }
        }



        // Only now does the point data take the object's final position, after every snap and
        // revert.
        curMovePoint.x = curMovePointGObj.transform.localPosition.x;
        curMovePoint.y = curMovePointGObj.transform.localPosition.y;

        List<RoomWallDto> walls0_2 = null;
        List<RoomWallDto> walls1_2 = null;

        ShareMethods.GetWallsByPoint(curMovePoint, out walls0_2, out walls1_2);
        relationWalls.AddRange(walls0_2);
        relationWalls.AddRange(walls1_2);

        //更新门窗的位置
        foreach (RoomWallDto wall in relationWalls) {
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall);
        }
        DrawHouseImage.current.ReloadAllWall(false, false, relationWalls);
        ShareMethods.shareMethods.AddLogStrMessage("MovePoint end");
    }

    /// <summary>
    /// Runs when a dragged point is released. It gathers walls for redraw, then either merges the
    /// point into the overlapPoint found during the drag or splits a wall the point was dropped on.
    /// Either change applies only when the point has exactly one wall, and the merge takes
    /// priority.
    /// </summary>
    public void MovePointEnd(GameObject curMovePointGObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd start ");
        if (curMovePointGObj == null) {
            return;
        }
        List<RoomWallDto> relationWalls = new List<RoomWallDto>();
        RoomPointDto curMovePoint = null;
        foreach(RoomPointDto point in ShareMethods.currentProgramData.PointList) {
            if (point == null || point.DeleteStatus == 1)
                continue;
            if(point.gUID == curMovePointGObj.name) {
                curMovePoint = point;
                break;
            }
        }
        if (curMovePoint == null)
            return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 1 ");
        List<RoomWallDto> curWalls0 = null;
        List<RoomWallDto> curWalls1 = null;
        // The code treats walls0 as walls whose BeginPointGUID is this point and walls1 as those
        // whose EndPointGUID is this point, matching the rewiring further down.
        ShareMethods.GetWallsByPoint(curMovePoint, out curWalls0, out curWalls1);

        bool isContain = true;
        // For each wall, every wall touching its far end is collected, which also brings in the
        // moved point's own walls. The redraw therefore covers the point's walls and the walls one
        // step beyond them.
        foreach(RoomWallDto curWallDto in curWalls0) {
            RoomPointDto otherPoint = null;
            if(curWallDto.BeginPointGUID == curMovePoint.gUID) {
                otherPoint = ShareMethods.GetPointDataByGUID(curWallDto.EndPointGUID);
            } else {
                otherPoint = ShareMethods.GetPointDataByGUID(curWallDto.BeginPointGUID);
            }
            if (otherPoint == null)
                continue;

            List<RoomWallDto> otherWalls0 = null;
            List<RoomWallDto> otherWalls1 = null;
            ShareMethods.GetWallsByPoint(otherPoint, out otherWalls0, out otherWalls1);
            relationWalls.AddRange(otherWalls0);
            relationWalls.AddRange(otherWalls1);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 2 ");
        foreach (RoomWallDto curWallDto in curWalls1) {
            RoomPointDto otherPoint = null;
            if (curWallDto.BeginPointGUID == curMovePoint.gUID) {
                otherPoint = ShareMethods.GetPointDataByGUID(curWallDto.EndPointGUID);
            } else {
                otherPoint = ShareMethods.GetPointDataByGUID(curWallDto.BeginPointGUID);
            }
            if (otherPoint == null)
                continue;

            List<RoomWallDto> otherWalls0 = null;
            List<RoomWallDto> otherWalls1 = null;
            ShareMethods.GetWallsByPoint(otherPoint, out otherWalls0, out otherWalls1);
            relationWalls.AddRange(otherWalls0);
            relationWalls.AddRange(otherWalls1);
        }
        
        // A merge needs all of the following: MovePoint flagged an overlap, the stored points are
        // closer than shareMathD.twoPointDis, they are different points, and the moved point has
        // exactly one wall.
        if (overlapPoint != null) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 3 ");
            float overlapGap = Vector2.Distance(new Vector2(overlapPoint.x, overlapPoint.y), new Vector2(curMovePoint.x, curMovePoint.y));
            if (isOverlapPoint && overlapGap < shareMathD.twoPointDis && overlapPoint.gUID != curMovePoint.gUID && curMovePoint != null && (curWalls0.Count + curWalls1.Count == 1)) {
                // The wall is rewired to overlapPoint on whichever end referred to the moved
                // point, matched by gUID against the live wall list.
                foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                    if (wallDto == null || wallDto.DeleteStatus == 1)
                        continue;
                    foreach (RoomWallDto wallDto2 in curWalls0) {
                        if (wallDto.gUID == wallDto2.gUID) {
                            wallDto.BeginPointGUID = overlapPoint.gUID;
                        }
                    }
                    foreach (RoomWallDto wallDto3 in curWalls1) {
                        if (wallDto.gUID == wallDto3.gUID) {
                            wallDto.EndPointGUID = overlapPoint.gUID;
                        }
                    }
                }
                // The moved point is then soft-deleted (DeleteStatus 1) and its object deactivated
                // rather than destroyed. isContain = false then skips the wall split below.
                foreach(RoomPointDto point in ShareMethods.currentProgramData.PointList) {
                    if (point == null || point.DeleteStatus == 1)
                        continue;
                    if(point.gUID == curMovePointGObj.name) {
                        point.DeleteStatus = 1;
                        curMovePointGObj.SetActive(false);
                        break;
                    }
                }
                isContain = false;
            }
        }
        
        // The split path runs only when no merge happened and the point is the free end of a
        // single wall.
        if (isContain && (curWalls0.Count + curWalls1.Count == 1)) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 4 ");
            // A ray is cast from the camera through the point's own screen position, and every
            // collider tagged "Wall" is considered. Colliders named with "Sprite_" or "BOX" are
            // child parts, so their parent is used as the wall object.
            Vector3 normal = UICamera.mainCamera.WorldToScreenPoint(curMovePointGObj.transform.position);
            GameObject curwall = null;
            Ray ray = UICamera.mainCamera.ScreenPointToRay(normal);
            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
            foreach (RaycastHit hit in hits) {
                if (hit.collider != null && hit.collider.CompareTag("Wall")) {
                    GameObject curwall1 = null;
                    if (hit.collider.name.Contains("Sprite_")||hit.collider.name.Contains("BOX")) {
                        curwall1 = hit.collider.transform.parent.gameObject;
                    } else {
                        curwall1 = hit.collider.gameObject;
                    }
                    // Because the point has exactly one wall, these loops accept a hit only when
                    // it is not that wall. A later qualifying hit overwrites an earlier one.
                    foreach(RoomWallDto wallDto in curWalls0) {
                        if (curwall1.name == wallDto.gUID)
                            continue;
                        curwall = curwall1;
                    }
                    foreach(RoomWallDto wallDto in curWalls1) {
                        if (curwall1.name == wallDto.gUID)
                            continue;
                        curwall = curwall1;
                    }
                }
            }
            // If the raycast finds nothing, the fallback uses the foot of the perpendicular within
            // 20 units of the point's local position, the same space as the wall ends. As above,
            // the point's own wall is skipped.
            if (curwall == null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 5 ");
                foreach(RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                    if (wallDto == null || wallDto.DeleteStatus == 1 || curWalls0.Contains(wallDto) || curWalls1.Contains(wallDto))
                        continue;
                    RoomPointDto curP0 = null;
                    RoomPointDto curP1 = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out curP0, out curP1);
                    if (curP0 != null) {
                        bool isOnSegment = false;
                        Vector2 newNormaljb = shareMathD.GetVerticalIntersectionPoint(new Vector2(curP0.x, curP0.y), new Vector2(curP1.x, curP1.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isOnSegment);
                        if (isOnSegment && Vector2.Distance(newNormaljb, new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y)) < 20) {
                            curwall = ShareMethods.GetWallGObj(wallDto);
                            break;
                        }
                    }
                }
            }
            // The split is skipped while isDrawRoom is set. Both last-point references are cleared
            // before the wall data changes.
            if (curwall != null && !isDrawRoom) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd 6 ");
                _lastPoint = null;
                DORBERIX.DrawRoom.ClearLastPoint();
                RoomPointDto beginwall = null;
                RoomPointDto endwall = null;
                // The target wall is found by matching its gUID to the hit object's name. It is
                // soft-deleted but kept in WallList, its GameObject is destroyed, and it goes into
                // relationWalls for the redraw.
                foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                    if (wallDto == null || wallDto.DeleteStatus == 1)
                        continue;
                    if(wallDto.gUID == curwall.name) {
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginwall, out endwall);
                        wallDto.DeleteStatus = 1;
                        Destroy(curwall);

                        relationWalls.Add(wallDto);
                        break;
                    }
                }
                // If no wall data matched, beginwall stays null and nothing is split. Otherwise
                // the point moves to the foot of the perpendicular on the old wall, and two new
                // walls with fresh GUIDs and ShareMethods.lineWidth thickness join the old ends
                // through it. For example, wall (0,0)-(100,0) and a point at (40,6) become walls
                // (0,0)-(40,0) and (40,0)-(100,0).
                for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++) {
                    if (ShareMethods.currentProgramData.PointList[i] == null || ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
                        continue;
                    if (beginwall == null)
                        continue;
                    if (ShareMethods.currentProgramData.PointList[i].gUID == curMovePointGObj.name) {
                        bool isnormal = false;
                        Vector2 newNormal = shareMathD.GetVerticalIntersectionPoint(new Vector2(beginwall.x, beginwall.y), new Vector2(endwall.x, endwall.y), new Vector2(curMovePointGObj.transform.localPosition.x, curMovePointGObj.transform.localPosition.y), out isnormal);
                        ShareMethods.currentProgramData.PointList[i].x = newNormal.x;
                        ShareMethods.currentProgramData.PointList[i].y = newNormal.y;
                        curMovePointGObj.transform.localPosition = new Vector3(newNormal.x, newNormal.y, curMovePointGObj.transform.localPosition.z);

                        RoomWallDto wallDto = new RoomWallDto();
                        wallDto.gUID = System.Guid.NewGuid().ToString();
                        wallDto.BeginPointGUID = beginwall.gUID;
                        wallDto.EndPointGUID = ShareMethods.currentProgramData.PointList[i].gUID;
                        wallDto.DeleteStatus = 0;
                        wallDto.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(wallDto);
                        relationWalls.Add(wallDto);

                        RoomWallDto wallDto2 = new RoomWallDto();
                        wallDto2.gUID = System.Guid.NewGuid().ToString();
                        wallDto2.BeginPointGUID = ShareMethods.currentProgramData.PointList[i].gUID;
                        wallDto2.EndPointGUID = endwall.gUID;
                        wallDto2.DeleteStatus = 0;
                        wallDto2.thickness = ShareMethods.lineWidth;
                        ShareMethods.currentProgramData.WallList.Add(wallDto2);
                        relationWalls.Add(wallDto2);

                        break;
                    }
                }
            }
        }

        // The redraw passes true for both flags, unlike the drag-time call. Custom wall image
        // scale is then reapplied, and closing-path suggestions are repainted only when ClosePaths
        // exists.
        DrawHouseImage.current.ReloadAllWall(true, true, relationWalls);
        ChangeWallCustomImageScale();
        if (DrawHouseImage.current.ClosePaths != null)
            CustomDrawCreateObj.instance.repaintSuggestionClosingPath(DrawHouseImage.current.ClosePaths);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MovePointEnd end ");
    }
}
