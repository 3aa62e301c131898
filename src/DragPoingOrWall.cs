/*
 * Drives the editing of a 2D floor plan: it drags a corner point or a wall to a new spot and
 * nudges either one by a fixed step. OnDragBeing, OnDragUpDate and OnDragEnd are the entry points,
 * and each sends the call to the point or wall path according to the dragged object's tag. At drag
 * begin the code stores the starting geometry, including each wall-mounted product's distance from
 * its wall's begin point. Each update moves the object to the cursor, checking neighbour distance
 * and angle limits for points. At drag end the code records an undo step, rebuilds rooms and
 * walls, and puts the products back on their walls. The drag state in the fields is shared by all
 * three calls, so begin must run before update and end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DragPoingOrWall : MonoBehaviour {
    /// <summary>
    /// The object being dragged or nudged. Its name is used as the GUID of its point or wall record
    /// in every lookup. OnDragEnd sets it back to null, and MoveFineTuningWall points it at the
    /// rebuilt wall.
    /// </summary>
    private GameObject currentObj;
    /// <summary>
    /// Maps the GUID of each live product hung on a wall to its straight-line distance from that
    /// wall's begin point. The begin methods fill it and the end methods read it to place the
    /// products again after the geometry changes.
    /// </summary>
    private Dictionary<string, float> allguashiDics;
    /// <summary>
    /// Record of the dragged point, set in OnDragBeing. DragUpDatePoint, MoveFineTuningPoint and
    /// LimitCurrentPointIntersection use it to find the points that share a wall with it.
    /// </summary>
    private RoomPointDto currentPoint;
    /// <summary>
    /// Set to true by DragUpDateWall and MoveFineTuningWall. DragEndWall reloads walls, doors,
    /// windows and the 3D view only while it is true, and then sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool isDrag = false;
    /// <summary>
    /// Both helpers are created in Awake and are used across the whole drag: the finger script for
    /// wall moves and the point edit for point highlighting and marking.
    /// </summary>
    [HideInInspector]
    public Athena2DFingerScript athena2DFingerScript;
    [HideInInspector]
    public Athena2DPointEdit athena2DPointEdit;
    /// <summary>
    /// Local position of the point when its drag began. DragEndPoint compares it with the final
    /// position to decide whether the move counts.
    /// </summary>
    private Vector3 oldPosition = new Vector3();

    /// <summary>
    /// Last accepted position of the target. For points it is the position before the latest
    /// update. For wall nudges it is the press point that the step is taken from.
    /// </summary>
    private Vector3 LastTargetPos = new Vector3();
    /// <summary>
    /// Position a wall nudge aims for, which is LastTargetPos plus one step. LimitCurrentPointAngle
    /// reads it when it is not reading the cursor.
    /// </summary>
    private Vector3 CurTargetPos = new Vector3();
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches through this field.
    /// </summary>
    public static DragPoingOrWall current = null;

    /// <summary>
    /// Point where the cursor ray hit at the start of a wall drag, in the local space of
    /// GlobalObject.lines. MoveFineTuningWall takes its steps from here.
    /// </summary>
    private Vector3 currentWallVs = new Vector3();

    /// <summary>
    /// Endpoint positions of the dragged wall at drag begin. They are the fixed ends of the helper
    /// lines drawn while the wall moves.
    /// </summary>
    private Vector2 dragWallOldStartV2 = Vector2.zero;
    private Vector2 dragWallOldEndV2 = Vector2.zero;
    /// <summary>
    /// Helper line objects, created on the first wall update and destroyed by dragEndClearTempWall
    /// when the drag ends.
    /// </summary>
    private GameObject dragWallTempStartLine;
    private GameObject dragWallTempEndLine;
    /// <summary>
    /// Sets the static handle before any drag can run, so other scripts can reach this instance and
    /// the two helpers exist before the first begin call.
    /// </summary>
    private void Awake() {
        current = this;
        athena2DFingerScript = new Athena2DFingerScript();
        athena2DPointEdit = new Athena2DPointEdit();
    }

    /// <summary>
    /// Starts a drag on a point or a wall. An object with neither tag leaves currentObj set but
    /// starts nothing, and the later update and end calls then match neither branch either.
    /// </summary>
    public void OnDragBeing(GameObject _currentObj, Vector2 fingerPos, bool isUI) {
        currentObj = _currentObj;
        if (_currentObj.CompareTag("Point")) {
            DrawRoomScript.drawRoomScript.WallWithJudgementRightAngle(currentObj);
            currentPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
            DragBeingPoint(isUI);
        } else if (_currentObj.CompareTag("Wall")) {
            // Stores where the press hit the wall in line-local space. If the ray misses,
            // currentWallVs keeps its value from the previous wall drag, or zero if there was
            // none.
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                currentWallVs = (GlobalObject.lines.transform.InverseTransformPoint(hit.point));
            }
            DragBeginWall(isUI);
        }
    }

    /// <summary>
    /// Runs on every move of the finger or mouse. Before any drag has begun, or after one has
    /// ended, currentObj is null and the call does nothing.
    /// </summary>
    public void OnDragUpDate(Vector2 fingerPos) {
        if (currentObj ==null) {
            return;
        }
        if (currentObj.CompareTag("Point")) {
            DragUpDatePoint();
        } else if (currentObj.CompareTag("Wall")) {
            DragUpDateWall();
        }
    }

    /// <summary>
    /// Ends the drag that OnDragBeing started. Clearing currentObj afterwards makes later update
    /// calls do nothing until the next begin.
    /// </summary>
    public void OnDragEnd(Vector2 fingerPos, bool isUI) {
        if (currentObj ==null) {
            return;
        }
        if (currentObj.CompareTag("Point")) {
            DragEndPoint();
        } else if (currentObj.CompareTag("Wall")) {
            DragEndWall(isUI);
        }
        // Cleared after the end handler runs, because DragEndWall and DragEndPoint still read
        // currentObj.
        currentObj = null;
    }

    /// <summary>
    /// Prepares a point drag. It clears any wall selection, enlarges the point's hit box, saves the
    /// start position, stores the product distances and shows the magnifier over the point.
    /// Products are measured only from the begin point here, so a wall whose end point is missing
    /// still counts.
    /// </summary>
    private void DragBeingPoint(bool isUI) {

        if (currentObj == null) {
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint isUI =" + isUI);
        //强制恢复
        //点到点说明不是移动墙壁，所以前完是移动点击的情况就取消
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {

            if (DrawRoomScript.drawRoomScript.facsimileState) {
                //设置为传祝模式时的墙壁颜色
                if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;

                } else {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
            } else {
                if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;

                } else {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }

            // Sets the wall's "BOX" child collider back to a height of 30 and moves the wall
            // selection marker away. Both steps are skipped if that child is missing.
            GameObject child = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
            if (child != null) {
                BoxCollider bc = child.GetComponent<BoxCollider>();
                if (bc != null) {
                    bc.size = new Vector3(bc.size.x, 30, 0);
                }

                GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 11");

        // Puts the point selection marker on the point at depth -10 and makes the point's collider
        // 50 by 50, so the drag keeps hitting the point while the cursor moves.
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10);
        BoxCollider pointBC = currentObj.GetComponent<BoxCollider>();
        pointBC.size = new Vector3(50, 50, -15);
        DrawRoomScript.drawRoomScript.currentChoosePoint = currentObj.gameObject;
        DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;
        // Copied before any update moves the point. DragEndPoint measures the move against this
        // value.
        oldPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        if (!isUI) {
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 22");
        // A new dictionary each drag, so no distances carry over from an earlier drag.
        allguashiDics = new Dictionary<string, float>();
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        foreach (RoomProductDto enty in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (enty ==null || enty.DeleteStatus==1) {
                continue;
            }
            if (enty.wallGUID != null)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(enty.wallGUID);
                if (wallDto != null) {
                    //这里可能得到是空
                    RoomPointDto beginPointDto = null;
                    RoomPointDto endPointDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPointDto, out endPointDto);
                    if (beginPointDto != null) {
                        Vector2 bpoint = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                        // coordinate is stored as "x_y". For a begin point at (0,0) and coordinate
                        // "30_40", the stored distance is 50. A coordinate without an underscore
                        // makes the index [1] throw, and Dictionary.Add throws if two products
                        // share a gUID.
                        string[] coordinateParts = enty.coordinate.Split('_');
                        Vector2 productPoint = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinateParts[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinateParts[1]));
                        allguashiDics.Add(enty.gUID, Vector2.Distance(bpoint, productPoint));

                    }

                }
            }


        }
        // Raised for the length of the drag and lowered again in DragEndPoint.
        ShareMethods.isDragWallandPoint = true;
        RoomPointDto currentPointDto = ShareMethods.GetPointDataByGUID(currentObj.name);
        //对点的高亮显示
        athena2DPointEdit.SetCurAthenaPoint(currentObj.name);
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 33");
        // The magnifier shares the point's parent so that its local coordinates match the point's.
        // It sits 40 units above the point at depth -200, in front of the plan.
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = currentObj.transform.parent;
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 40.0f, -200);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 55");
        SetMagnifyCamera();
        //设置每次移动点的位置并提示辅助线
        DrawRoomScript.drawRoomScript.MovePointBegin(currentObj.gameObject);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing begin begin");
    }

    //设置放大镜属性，范围 ，更新坐标
    public void SetMagnifyCamera() {
        // Reads localScale although the variable is named lossyScale. For an anchor scale of 0.5
        // the inverse is 2, so the magnifier doubles and keeps its size on screen while the plan
        // is zoomed out. At a scale of 1 or more it stays at 1.
        Vector3 lossyScale = GlobalObject.houseAnchor.transform.localScale;
        Vector3 inverseScale = new Vector3(1 / lossyScale.x, 1 / lossyScale.y, 1 / lossyScale.z);


        //标记2D点放到最大的倍数
        if (inverseScale.x > 1) {
            DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = inverseScale;
        } else {
            DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        // The child markers point1 and point2 give the magnifier's frame on screen. point1 becomes
        // the corner of the camera rect, and the offset to point2 becomes its size. For example,
        // point1 at (100,200) and point2 at (300,350) give a rect at (100,200) that is 200 wide
        // and 150 high.
        Vector3 pos1 = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("point1").transform.position);
        Vector3 pos2 = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("point2").transform.position);
        float x = pos1.x;
        float y = pos1.y;
        float width = pos2.x - pos1.x;
        float heigth = pos2.y - pos1.y;
        DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(x, y, width, heigth);
    }

    /// <summary>
    /// Ends a point drag. If the point moved, it records undo and rebuilds the plan. Then it puts
    /// the wall products back, hides the selection markers and refreshes the 3D walls.
    /// </summary>
    private void DragEndPoint() {
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        //添加点到撤销重做中
        if (Vector3.Distance(oldPosition, currentObj.transform.localPosition) >= 1f) {

            // A move shorter than 1 unit, such as a tap, makes no undo entry and no rebuild. The
            // snapshot is taken from AthenaJsonStr before the rebuild calls below run.
            var curEditWalls = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, curEditWalls, null);
            athena2DPointEdit.renderPoint(true);

            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
            DrawHouseV2SenseController.Instance.DeleteObj();
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            //重计算墙面图片（最新的逻辑是bai直接纯色的，不再是贴图）
            DrawRoomScript.drawRoomScript.ChangeWallCustomImageScale();
            ShareMethods.showOrHidden2DRoomPoint(false);
        }
        //移动点要设置花瓶与灯的位置
        if (allguashiDics != null && allguashiDics.Count > 0 && ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
            // Each product measured at drag begin is placed again at its stored distance from its
            // wall's begin point. The product must still resolve in the catalog and the new
            // position must not be NaN.
            foreach (RoomProductDto enty in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (enty ==null || enty.DeleteStatus==1) {
                    continue;
                }
                if (allguashiDics.ContainsKey(enty.gUID)) {
                    Vector2 newPosition = ShareMethods.GetDisStartPointLocation(enty.wallGUID, allguashiDics[enty.gUID]);
                    Products products = CSencesController.Instance.fnGetProducts(enty.productID);
                    if (products != null) {
                        if (!(float.IsNaN(newPosition.x) || float.IsNaN(newPosition.y))) {
                            //只考虑一堵墙的情况
                           
                            //获取到灯或amare所在房间两个面的位置（暂时只取料两个面）
                            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(enty.wallGUID);
                            RoomDto rightMeshDto = null;
                            RoomDto leftMeshDto = null;
                            // Finds which room lies on each side of the wall, so the product can
                            // be snapped to the face that looks into its own room.
                            ShareMethods.Get2DWallMeshInRoom(wallDto, out rightMeshDto, out leftMeshDto);
                            RoomPointDto beginPointDto = null;
                            RoomPointDto endPointDto = null;
                            ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPointDto, out endPointDto);
                            if (beginPointDto != null && endPointDto != null) {
                                // getp returns the wall's outline for its thickness. Points [2]
                                // and [3] make the right-room face and [0] and [1] the left-room
                                // face, and the product is projected at right angles onto the
                                // matching face.
                                Vector2[] wallOutline = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(beginPointDto.x, beginPointDto.y), new Vector2(endPointDto.x, endPointDto.y), wallDto.thickness);
                                if (rightMeshDto != null && rightMeshDto.gUID == enty.RoomDtoGuid
                                    && !(float.IsNaN(wallOutline[2].x) || float.IsNaN(wallOutline[2].y) || float.IsNaN(wallOutline[3].x) || float.IsNaN(wallOutline[3].y))) {
                                    newPosition = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(newPosition, wallOutline[2], wallOutline[3]);
                                    enty.coordinate = newPosition.x + "_" + newPosition.y;

                                } else if (leftMeshDto != null && leftMeshDto.gUID == enty.RoomDtoGuid
                                    && !(float.IsNaN(wallOutline[0].x) || float.IsNaN(wallOutline[0].y) || float.IsNaN(wallOutline[1].x) || float.IsNaN(wallOutline[1].y))) {
                                    newPosition = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(newPosition, wallOutline[0], wallOutline[1]);
                                    enty.coordinate = newPosition.x + "_" + newPosition.y;
                                }
                                // The angle follows the wall's direction even when neither room
                                // matches and the coordinate is left as it was.
                                enty.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(beginPointDto.x, beginPointDto.y), new Vector2(endPointDto.x, endPointDto.y));

                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end 33333");
        ShareMethods.isDragWallandPoint = false;
        // Sends the marker to a far-off position. pointChooseState is sent there as well only
        // while a room is being drawn.
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        // 选房间时不能显示点面积
        if (DrawRoomScript.drawRoomScript.isDrawRoom) {
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        // Refreshes the 3D walls and the suggested closing path from the changed 2D data.
        CHouse3D.cHouse3D.RefulshWall(false);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end end");
        DrawHouseImage.current.RefreshSuggestionClosingPath(DrawRoomScript.drawRoomScript._lastPoint);
    }

    /// <summary>
    /// Moves the dragged point to the cursor while a drag is going on. A spot within 25 units of
    /// any live neighbour is refused, and so is a spot that LimitCurrentPointAngleByV2 rejects. A
    /// refused update leaves the point where it was.
    /// </summary>
    private void DragUpDatePoint() {

        Vector3 worldPoint = new Vector3();
        // If the ray hits nothing, worldPoint stays at the local origin and the checks below
        // measure from there.
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
            worldPoint = (GlobalObject.points.transform.InverseTransformPoint(hit.point));
        }
        List<RoomPointDto> curPointObtainOtherPointList = null;
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out curPointObtainOtherPointList);

        //限制点只能在范围线上移动
        bool isEdge = false;
        // For example, a neighbour at (100,0) and the cursor at (110,10) are about 14.1 apart,
        // which is under 25, so the point does not move.
        foreach (RoomPointDto neighbour in curPointObtainOtherPointList) {
            if (neighbour ==null || neighbour.DeleteStatus==1) {
                continue;
            }
            float isEdgeF = Vector2.Distance(new Vector2(neighbour.x, neighbour.y), new Vector2(worldPoint.x, worldPoint.y));
            if (isEdgeF < 25) {
                isEdge = true;
                break;
            }
        }
        Vector3 curMouse = new Vector3(worldPoint.x, worldPoint.y, currentObj.transform.localPosition.z);
        if (LimitCurrentPointAngleByV2(new Vector2(worldPoint.x, worldPoint.y)) && (!isEdge)) {
            LastTargetPos = currentObj.transform.localPosition;
            Vector3 mouseOffset = curMouse - LastTargetPos;
            // A refused user-control flag stops the move after LastTargetPos has been updated but
            // before the point or the magnifier moves.
            if (!DrawRoomScript.drawRoomScript.IsUserCntrol) {
                return;
            }
            DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 40.0f, -200);
            // Keeps the magnifier on screen. Within 100 pixels of the right edge it moves 80 units
            // left, and within 100 pixels of the left edge it moves 80 units right. Within 100
            // pixels of the top it goes 40 below the point instead of above. For example, on a
            // 1080-wide screen a cursor x of 1000 gives 1100, which is over 1080, so the magnifier
            // shifts left.
            if ((Input.mousePosition.x + 100) > Screen.width) {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x - 80f, currentObj.transform.localPosition.y + 40.0f, -200);
            } else if ((Input.mousePosition.x - 100) < 0) {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x + 80f, currentObj.transform.localPosition.y + 40.0f, -200);
            } else {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 40.0f, -200);
            }
            if ((Input.mousePosition.y + 100) > Screen.height) {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x, currentObj.transform.localPosition.y - 40.0f, -200);
            }

            SetMagnifyCamera();
            // The point keeps its own z value and takes only x and y from the cursor. MovePoint
            // then redraws the walls attached to it, and MarkDragV3 sends the new spot to the
            // point editor.
            currentObj.transform.localPosition = new Vector3(
               worldPoint.x, worldPoint.y, currentObj.transform.localPosition.z);
            DrawRoomScript.drawRoomScript.MovePoint(currentObj, false, true);
            athena2DPointEdit.MarkDragV3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y);//添加点
            GlobalObject.point_choosestate.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -8);
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10);
            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
    }

    /// <summary>
    /// 微调点
    /// </summary>
    /// <param name="tuningType"></param>
    public void MoveFineTuningPoint(string tuningType) {
        // Moves the point by 1 unit for each call in the named direction. It relies on currentObj
        // and currentPoint still holding the point. MovePoint is called with flags that differ
        // from the drag path.
        Vector3 curMouse = new Vector3();
        if (tuningType == "left") {
            curMouse = new Vector3(currentObj.transform.localPosition.x - 1, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        }
        if (tuningType == "right") {
            curMouse = new Vector3(currentObj.transform.localPosition.x + 1, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        }
        if (tuningType == "up") {
            curMouse = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 1, currentObj.transform.localPosition.z);
        }
        if (tuningType == "down") {
            curMouse = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y - 1, currentObj.transform.localPosition.z);
        }

        // Here only the point itself is skipped, not deleted or null neighbours. If any neighbour
        // would lie within 25 units of the new spot, the step is dropped.
        List<RoomPointDto> curPointObtainOtherPointList = null;
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out curPointObtainOtherPointList);

        //限制点只能在范围线上移动
        foreach (RoomPointDto neighbour in curPointObtainOtherPointList) {
            if (neighbour.gUID == currentObj.name) {
                continue;
            }
            if (Vector2.Distance(new Vector2(neighbour.x, neighbour.y), curMouse) < 25) {
                return;
            }
        }

        // Applies the step at once. There is no angle check as in the drag path.
        currentObj.transform.localPosition = curMouse;
        LastTargetPos = currentObj.transform.localPosition;
        DrawRoomScript.drawRoomScript.MovePoint(currentObj, true, false);
    }

    //判断当前点的除去当前点外的前一个点和后一个点所组成线夹角是否小于指定要求
    bool LimitCurrentPointAngleByV2(Vector2 centerV2) {
        // Returns true, which allows the move, when there is no current object or record, when the
        // point has fewer than two neighbours, or when the first neighbour is null.
        bool anglesWideEnough = true;
        if (currentObj == null) {
            return anglesWideEnough;
        }
        RoomPointDto curPointDto = ShareMethods.GetPointDataByGUID(currentObj.name);
        if (curPointDto == null) {
            return anglesWideEnough;
        }
        List<RoomPointDto> curPointObtainOtherPointList = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(curPointDto, out curPointObtainOtherPointList);
        // The first neighbour is the fixed arm. Every later neighbour that is live and not the
        // point itself is paired with it, and one angle under twolineAngle in absolute value
        // refuses the spot.
        if (curPointObtainOtherPointList.Count >= 2) {
            RoomPointDto frontPointDto = curPointObtainOtherPointList[0];
            if (frontPointDto == null) {
                return anglesWideEnough;
            }
            Vector2 frontV2 = new Vector2(frontPointDto.x, frontPointDto.y);
            for (int t = 1; t < curPointObtainOtherPointList.Count; t++) {
                RoomPointDto behindPointDto = curPointObtainOtherPointList[t];
                if (behindPointDto == null || behindPointDto.gUID==currentObj.name) {
                    continue;
                }
                Vector2 behindV2 = new Vector2(behindPointDto.x, behindPointDto.y);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.Angle(centerV2, frontV2, behindV2);
                if (Mathf.Abs(angle) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle) {
                    anglesWideEnough = false;
                    break;
                }
            }
        }
        return anglesWideEnough;
    }

    //判断当前点的除去当前点外的前一个点和后一个点所组成线夹角是否小于指定要求
    bool LimitCurrentPointAngle(RoomPointDto currentPoint, bool isDrags) {
       
        // Takes the candidate spot from the cursor ray while dragging, and from CurTargetPos
        // otherwise. A missed ray leaves it at the origin.
        List<RoomPointDto> curPointObtainOtherPointList = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out curPointObtainOtherPointList);
        Vector3 curV3coordinate=new Vector3(); 
        if (isDrags) {
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                curV3coordinate = (GlobalObject.points.transform.InverseTransformPoint(hit.point));
            }
        } else {
            curV3coordinate = CurTargetPos;
        }
        foreach (RoomPointDto neighbour in curPointObtainOtherPointList) {
            if (neighbour ==null || neighbour.DeleteStatus==1) {
                continue;
            }
            // For each live neighbour, finds every live wall that starts or ends at it. The wall's
            // two end records are found by a full scan of PointList that leaves out the current
            // point. A wall joined to the current point therefore lacks one end and is skipped.
            foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                if (wallDto ==null || wallDto.DeleteStatus==1) {
                    continue;
                }
                if (neighbour.gUID == wallDto.BeginPointGUID) {
                    RoomPointDto front = null;
                    RoomPointDto behind = null;
                    foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList) {
                        if (pointDto ==null || pointDto.DeleteStatus==1) {
                            continue;
                        }
                        if (pointDto.gUID == wallDto.BeginPointGUID && (pointDto.gUID != currentPoint.gUID)) {
                            behind = pointDto;
                        }
                        if (pointDto.gUID == wallDto.EndPointGUID && (pointDto.gUID != currentPoint.gUID)) {
                            front = pointDto;
                        }
                    }
                    // In both branches the neighbour's own point is passed to Angle first, then
                    // the wall's other end, then the candidate. The result is compared without
                    // Mathf.Abs, unlike LimitCurrentPointAngleByV2.
                    if (front != null && behind != null) {
                        float angle = DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            new Vector2(behind.x, behind.y),
                            new Vector2(front.x, front.y),
                            new Vector2(curV3coordinate.x, curV3coordinate.y)
                            );
                        if (angle < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle) {
                            return false;
                        }
                    }
                }
                if (neighbour.gUID == wallDto.EndPointGUID) {
                    RoomPointDto front = null;
                    RoomPointDto behind = null;
                    foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList) {
                        if (pointDto ==null || pointDto.DeleteStatus==1) {
                            continue;
                        }
                        if (pointDto.gUID == wallDto.EndPointGUID && (pointDto.gUID != currentPoint.gUID)) {
                            front = pointDto;
                        }
                        if (pointDto.gUID == wallDto.BeginPointGUID && (pointDto.gUID != currentPoint.gUID)) {
                            behind = pointDto;
                        }
                    }
                    if (front != null && behind != null) {
                        // Mirror of the begin case: the neighbour is the wall's end point, so
                        // front comes first.
                        float angle = DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            new Vector2(front.x, front.y),
                            new Vector2(behind.x, behind.y),
                            new Vector2(curV3coordinate.x, curV3coordinate.y)
                            );
                        if (angle < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle) {
                            return false;
                        }
                    }
                }

            }
        }
        return true;

    }

    /// <summary>
    /// Returns false if the segment from any neighbour to the candidate spot would cross a wall
    /// that does not end at that neighbour. The candidate comes from the cursor ray while dragging,
    /// and from LastTargetPos otherwise.
    /// </summary>
    bool LimitCurrentPointIntersection(bool isDrags) {

        Vector3 curV3coordinate = new Vector3();
        if (isDrags) {
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                curV3coordinate = (GlobalObject.points.transform.InverseTransformPoint(hit.point));
            }
        } else {
            curV3coordinate = LastTargetPos;
        }
        List<RoomPointDto> curPointObtainOtherPointList = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out curPointObtainOtherPointList);

        // Only live walls with both end records found are tested.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList) {
            if (wall ==null || wall.DeleteStatus==1) {
                continue;
            }
            RoomPointDto wallBeginPointDto = null;
            RoomPointDto wallEndPointDto = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out wallBeginPointDto, out wallEndPointDto);

            if (wallBeginPointDto != null && wallEndPointDto != null) {

                bool curLimit = false;

                // Finds the foot of the perpendicular from the point's current position onto this
                // wall. The curLimit output is not read.
                Vector2 verticalV2 = (
                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                    new Vector2(wallBeginPointDto.x, wallBeginPointDto.y),
                    new Vector2(wallEndPointDto.x, wallEndPointDto.y),
                    new Vector2(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y),
                    out curLimit));

                foreach (RoomPointDto tP in curPointObtainOtherPointList) {
                    if (tP ==null || tP.DeleteStatus==1) {
                        continue;
                    }
                    if (wallBeginPointDto.gUID == tP.gUID || wallEndPointDto.gUID == tP.gUID) {
                        continue;
                    }

                    // When the point already lies on this wall, within 1 unit on each axis of the
                    // foot, the crossing test is skipped for it.
                    if (Mathf.Abs(verticalV2.x - currentObj.transform.localPosition.x) <= 1 && Mathf.Abs(verticalV2.y - currentObj.transform.localPosition.y) <= 1) {
                        continue;
                    }

                    // Tests whether the wall segment and the segment from the neighbour to the
                    // candidate spot cross each other.
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(
                       new Vector2(wallBeginPointDto.x, wallBeginPointDto.y),
                       new Vector2(wallEndPointDto.x, wallEndPointDto.y),
                       new Vector2(tP.x, tP.y),
                       new Vector2(curV3coordinate.x, curV3coordinate.y)
                       )) {
                        // A point with exactly one neighbour whose candidate is closer to the foot
                        // than twice twolineAngle snaps onto the wall before the refusal. The
                        // method returns false whether or not the snap happens.
                        if (curPointObtainOtherPointList.Count == 1
                            && DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(verticalV2, curV3coordinate) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle * 2) {
                            currentObj.transform.localPosition = new Vector3(verticalV2.x, verticalV2.y, currentObj.transform.localPosition.z);
                        }
                        return false;
                    }

                }
            }
        }
        return true;

    }

    /// <summary>
    /// Prepares a wall drag. It clears any chosen point, puts the earlier chosen wall back to its
    /// normal color and makes this wall green and selected. It stores the product distances and the
    /// wall's starting endpoints.
    /// </summary>
    private void DragBeginWall(bool isUI) {
        if (!isUI) {
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin");
        //强制恢复
        if (DrawRoomScript.drawRoomScript.currentChoosePoint != null) {
            DrawRoomScript.drawRoomScript.clearCurChosePoint();
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin aaaa");
        // The earlier wall is recolored before the new wall turns green. If the same wall is
        // pressed again, it therefore ends up green.
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {

            if (DrawRoomScript.drawRoomScript.facsimileState) {
                //设置为传祝模式时的墙壁颜色
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null) {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;

                } else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null) {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
            } else {
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null) {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;

                } else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null) {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }

            GameObject child = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
            if (child != null) {
                BoxCollider bc = child.GetComponent<BoxCollider>();
                if (bc != null) {
                    bc.size = new Vector3(bc.size.x, 30, -9);
                }
            }
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin bbbb");

        // Green marks the dragged wall. The ProviderVersion 2 branch calls UITexture without a
        // null check, unlike the branch above.
        if (ShareMethods.currentProgramData.ProviderVersion == 2 && currentObj != null) {
            currentObj.GetComponent<UITexture>().color = Color.green;
        } else if (currentObj != null) {
            currentObj.GetComponent<Renderer>().material.color = Color.green;
        }

        if (currentObj != null) {
            DrawRoomScript.drawRoomScript.ChooseWallSetState(currentObj.gameObject);
            DrawRoomScript.drawRoomScript.currentChooseWall = currentObj.gameObject;
        }
        allguashiDics = new Dictionary<string, float>();
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 111");
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        if (currentObj != null) {
            DrawRoomScript.drawRoomScript.MoveWallBegin(currentObj.gameObject);
        }

        // Unlike the point path, a wall missing either end record is skipped here, so only
        // products on complete walls are measured.
        foreach (RoomProductDto enty in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (enty == null || enty.DeleteStatus == 1) {
                continue;
            }
            if (enty.wallGUID != null)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(enty.wallGUID);
                if (wallDto != null) {
                    RoomPointDto beginPointDto = null;
                    RoomPointDto endPointDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPointDto, out endPointDto);
                    if (beginPointDto == null || endPointDto == null) {
                        continue;
                    }
                    Vector2 bpoint = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                    string[] coordinateParts = enty.coordinate.Split('_');
                    Vector2 productPoint = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinateParts[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinateParts[1]));
                    allguashiDics.Add(enty.gUID, Vector2.Distance(bpoint, productPoint));

                }
            }


        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 222");
        ShareMethods.isDragWallandPoint = true;
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 333");
        DrawRoomScript.drawRoomScript.UnselectedRoom();//取消选中的房间

        athena2DFingerScript.MarkCurrentWall(currentObj);

        // Reads the endpoints before any update moves them. dragWallUpdateCreateTempLine draws
        // from these fixed positions.
        RoomWallDto currentwalldto = ShareMethods.GetWallDataByGUID(currentObj.name);
        RoomPointDto currentwalldto_beginPoint = null;
        RoomPointDto currentwalldto_endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(currentwalldto, out currentwalldto_beginPoint, out currentwalldto_endPoint);
        if (currentwalldto_beginPoint != null && currentwalldto_endPoint != null) {
            dragWallOldStartV2 = currentwalldto_beginPoint.MyV2();
            dragWallOldEndV2 = currentwalldto_endPoint.MyV2();
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall  fnPressDoing begin begin");
    }

    /// <summary>
    /// Commits a wall move. It records undo and rebuilds rooms, recolors the wall, reloads the
    /// drawn walls and points if a move happened, and places the products again. At the end it
    /// refreshes related walls and removes the helper lines.
    /// </summary>
    public void DragEndWall(bool isUI) {
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
        //添加移动墙移动的记录
        var curEditWalls = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        // Unlike the point path, an undo entry is recorded on every call, even when the wall did
        // not move.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MoveWall, null, null, curEditWalls, null);

        // The finger script ends its drag before the rooms are rebuilt from the Athena data.
        athena2DFingerScript.EndDragWall();
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();

        // Both branches set green. The facsimile color below then replaces green while facsimile
        // mode is on.
        if (isUI) {
            if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                currentObj.GetComponent<UITexture>().color = Color.green;
            } else {
                currentObj.GetComponent<Renderer>().material.color = Color.green;
            }
        } else {
            if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                currentObj.GetComponent<UITexture>().color = Color.green;
            } else {
                currentObj.GetComponent<Renderer>().material.color = Color.green;
            }
        }
        //强制修改
        if (DrawRoomScript.drawRoomScript.facsimileState) {
            if (ShareMethods.currentProgramData.ProviderVersion == 2) {
                currentObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;

            } else {
                currentObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end");
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  000000");
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  111111");
        //现在移动墙和点都在拖拽过程中重绘屋子
        if (isDrag) {
            // Runs only after DragUpDateWall or MoveFineTuningWall has set isDrag. A press with no
            // move skips the reload of walls, doors, windows and point objects, and skips the 3D
            // refresh.
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            //重计算墙面图片（最新的逻辑是bai直接纯色的，不再是贴图）
            DrawRoomScript.drawRoomScript.ChangeWallCustomImageScale();
            foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                ShareMethods.RefreshDoorAndWinLocationTo2D(wallDto);//还原门和窗的尺寸
            }
            DrawHouseImage.current.ReloadAllPointGObj(true);
        }


        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end 333333333");
        //移动墙要设置花瓶与灯的位置
        if (allguashiDics != null && allguashiDics.Count > 0 && ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
            // Same repositioning as in DragEndPoint, without the product catalog check. Each
            // stored distance becomes a point on the wall, projected onto the face of the
            // product's room, and the angle follows the wall.
            foreach (RoomProductDto enty in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (enty ==null || enty.DeleteStatus==1) {
                    continue;
                }
                if (allguashiDics.ContainsKey(enty.gUID)) {
                    Vector2 newPosition = ShareMethods.GetDisStartPointLocation(enty.wallGUID, allguashiDics[enty.gUID]);
                    if (!(float.IsNaN(newPosition.x) || float.IsNaN(newPosition.y))) {
                        //只考虑一堵墙的情况
                        

                        //获取到灯或amare所在房间两个面的位置（暂时只取料两个面）
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(enty.wallGUID);
                        RoomDto rightMeshDto = null;
                        RoomDto leftMeshDto = null;
                        ShareMethods.Get2DWallMeshInRoom(wallDto, out rightMeshDto, out leftMeshDto);
                        RoomPointDto beginPointDto = null;
                        RoomPointDto endPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPointDto, out endPointDto);
                        if (beginPointDto != null && endPointDto != null) {
                            Vector2[] wallOutline = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2(beginPointDto.x, beginPointDto.y), new Vector2(endPointDto.x, endPointDto.y), wallDto.thickness);
                            if (rightMeshDto != null && rightMeshDto.gUID == enty.RoomDtoGuid
                                && !(float.IsNaN(wallOutline[2].x) || float.IsNaN(wallOutline[2].y) || float.IsNaN(wallOutline[3].x) || float.IsNaN(wallOutline[3].y))) {
                                newPosition = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(newPosition, wallOutline[2], wallOutline[3]);
                                enty.coordinate = newPosition.x + "_" + newPosition.y;

                            } else if (leftMeshDto != null && leftMeshDto.gUID == enty.RoomDtoGuid
                                && !(float.IsNaN(wallOutline[0].x) || float.IsNaN(wallOutline[0].y) || float.IsNaN(wallOutline[1].x) || float.IsNaN(wallOutline[1].y))) {
                                newPosition = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(newPosition, wallOutline[0], wallOutline[1]);
                                enty.coordinate = newPosition.x + "_" + newPosition.y;

                            }
                            enty.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2(beginPointDto.x, beginPointDto.y), new Vector2(endPointDto.x, endPointDto.y));

                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end 44444444");
        // Clears the flags from drag begin. isDrag is reset after the 3D refresh that depends on
        // it.
        ShareMethods.isDragWallandPoint = false;
        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        if (isDrag) {
            CHouse3D.cHouse3D.RefulshWall(false);
        }
        isDrag = false;
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end end");

        #region 刷新一下所有关联的墙
        // The coroutine is started on this component, so it stops if this object is destroyed or
        // turned off before it finishes.
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        StartCoroutine(WallCenterLineDrawScript.current.refreshRelationAthenaWalls(null, null, null));
        #endregion
        // Unity's null check counts destroyed objects as null, so the next wall drag creates the
        // helper lines again.
        dragEndClearTempWall();
    }

    /// <summary>
    /// Moves the dragged wall toward the cursor on each update. It gets the new endpoints from the
    /// finger script's Intersect, then redraws the wall and the helper lines. It does nothing while
    /// Unity is paused or while a room is being drawn.
    /// </summary>
    void DragUpDateWall() {
        if (ShareMethods.shareMethods.isPauseUnity) {
            return;
        }
        if (DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom) {
            return;
        }
        // Set before any later return, so DragEndWall rebuilds even if an update below is cut
        // short.
        this.isDrag = true;
        Vector3 curMouse = new Vector3();
        // The follow object takes the world hit point. A missed ray leaves curMouse at the origin
        // for Intersect.
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
            curMouse = (GlobalObject.lines.transform.InverseTransformPoint(hit.point));
            DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
        }

        Vector2 oldStartPoint = Vector2.zero;
        Vector2 oldEndPoint = Vector2.zero;
        // Intersect gives the new start and end points for the cursor spot, despite the old-
        // prefix on the output names.
        athena2DFingerScript.Intersect(curMouse.x, curMouse.y, out oldStartPoint, out oldEndPoint);

        RoomWallDto currentwalldto = ShareMethods.GetWallDataByGUID(currentObj.name);
        RoomPointDto currentwalldto_beginPoint = null;
        RoomPointDto currentwalldto_endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(currentwalldto, out currentwalldto_beginPoint, out currentwalldto_endPoint);
        if (currentwalldto_beginPoint != null && currentwalldto_endPoint != null) {
            if (!DrawRoomScript.drawRoomScript.IsUserCntrol) {
                return;
            }
            // Both centers are computed but not passed on. Only Intersect's results reach
            // MoveWall_Athena.
            Vector2 centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(oldStartPoint, oldEndPoint);
            Vector2 oldCenterV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(currentwalldto_beginPoint.MyV2(), currentwalldto_endPoint.MyV2());
            DrawRoomScript.drawRoomScript.MoveWall_Athena(currentObj.gameObject, oldStartPoint, oldEndPoint);
            // Resets the wall object's transform to the origin at depth -8 after MoveWall_Athena,
            // the same reset MoveFineTuningWall does.
            currentObj.transform.localPosition = new Vector3(0f, 0f, -8f);

            //添加临时辅助线绘制
            dragWallUpdateCreateTempLine(currentwalldto_beginPoint, currentwalldto_endPoint);
        }
    }

    /// <summary>
    /// Destroys whichever helper lines exist. Called at the end of DragEndWall.
    /// </summary>
    void dragEndClearTempWall() {
        if (dragWallTempStartLine != null) {
            UnityEngine.Object.DestroyObject(dragWallTempStartLine);
        }
        if (dragWallTempEndLine != null) {
            UnityEngine.Object.DestroyObject(dragWallTempEndLine);
        }
    }

    /// <summary>
    /// Creates the two helper lines as children of GlobalObject.lines the first time they are
    /// needed. Each line is then drawn from an endpoint's position at drag begin to the position
    /// its record reports now. An endpoint that belongs to this wall alone gets no line.
    /// </summary>
    void dragWallUpdateCreateTempLine(RoomPointDto _bPoint, RoomPointDto _ePoint) {
        if (dragWallTempStartLine == null) {
            dragWallTempStartLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
            dragWallTempStartLine.name = "dragWallTempStartLine";
        }

        if (dragWallTempEndLine == null) {
            dragWallTempEndLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
            dragWallTempEndLine.name = "dragWallTempStartLine";
        }
        if (ShareMethods.GetPointAllRelationWalls(_bPoint).Count > 1) {
            createTempLine(dragWallTempStartLine, dragWallOldStartV2, _bPoint.MyV2());
        }
        if (ShareMethods.GetPointAllRelationWalls(_ePoint).Count > 1) {
            createTempLine(dragWallTempEndLine, dragWallOldEndV2, _ePoint.MyV2());
        }
    }

    void createTempLine(GameObject lineObj, Vector2 startV2, Vector2 endV2) {
        Vector2[] lineOutline = DrawRoomScript.drawRoomScript.shareMathD.getp(startV2, endV2, 5f);
        double wallLong = (int)DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(startV2.x, startV2.y, endV2.x, endV2.y);
        DrawHouseImage.current.changeWallGobjMesh(lineObj, lineOutline, startV2, endV2, wallLong);
    }

    /// <summary>
    /// 微调墙面
    /// </summary>
    /// <param name="tuningType"></param>
    public void MoveFineTuningWall(string tuningType) {
        // Moves the selected wall by 10 units and commits the move at once through DragEndWall.
        // Afterwards currentObj and currentChooseWall point at the wall that now has the moved
        // endpoints.
        if (currentObj == null) {
            return;
        }
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol) {
            return;
        }
        // The object's name is the wall GUID used for both the angle and the record lookup.
        string curGUid = currentObj.name;
        // Walls whose absolute angle is within 45 to 135 or 225 to 315 degrees are treated as
        // upright and move only left or right. All others move only up or down. A direction that
        // does not fit the wall leaves curMouse at the press point, so the step is zero.
        int tangle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, curGUid));
        bool orntWall = false;
        if ((tangle >= 45 && tangle <= 135) || (tangle >= 225 && tangle <= 315)) {
            orntWall = true;
        } else {
            orntWall = false;
        }

        this.isDrag = true;
        // Every step is measured from the press point saved in OnDragBeing, so mouseOffset is
        // always 10 units or 0. The offset is added to the wall's current endpoints, which is why
        // repeated calls keep stepping.
        LastTargetPos = currentWallVs;
        Vector3 curMouse = LastTargetPos;
        int offset = 10;
        if (tuningType == "left" && orntWall) {
            curMouse = new Vector3(LastTargetPos.x - offset, LastTargetPos.y, LastTargetPos.z);
        }
        if (tuningType == "right" && orntWall) {
            curMouse = new Vector3(LastTargetPos.x + offset, LastTargetPos.y, LastTargetPos.z);
        }
        if (tuningType == "up" && !orntWall) {
            curMouse = new Vector3(LastTargetPos.x, LastTargetPos.y + offset, LastTargetPos.z);
        }
        if (tuningType == "down" && !orntWall) {
            curMouse = new Vector3(LastTargetPos.x, LastTargetPos.y - offset, LastTargetPos.z);
        }
        CurTargetPos = curMouse;
        // For example, "up" on a flat wall gives an offset of (0,10), which moves both endpoints
        // 10 units up. "up" on an upright wall gives (0,0), but the wall still goes through
        // DragEndWall, and an undo entry is recorded.
        Vector3 mouseOffset = CurTargetPos - LastTargetPos;


        RoomWallDto currentwalldto = ShareMethods.GetWallDataByGUID(curGUid);
         RoomPointDto currentwalldto_beginPoint = null;
        RoomPointDto currentwalldto_endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(currentwalldto, out currentwalldto_beginPoint, out currentwalldto_endPoint);
        if (currentwalldto_beginPoint == null || currentwalldto_endPoint == null) {
            return;
        }
        // Shifts both endpoint records by the offset. The follow object is then placed at the
        // center of the shifted wall.
        float currentx1 = (float)currentwalldto_beginPoint.x + mouseOffset.x;
        float currenty1 = (float)currentwalldto_beginPoint.y + mouseOffset.y;
        float currentx2 = (float)currentwalldto_endPoint.x + mouseOffset.x;
        float currenty2 = (float)currentwalldto_endPoint.y + mouseOffset.y;

        Vector2 centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(currentx1, currenty1), new Vector2(currentx2, currenty2));
        DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition = centerV2;

        this.isDrag = true;
        Vector2 oldStartPoint = Vector2.zero;
        Vector2 oldEndPoint = Vector2.zero;


        #region  考虑两个点都不被共享的情况下
        /*特判:如果两个点都不被共享，那么对墙的移动就不应该由求交点得到2个点的移动位置，而应该直接移动目标移动点*/
        if (ShareMethods.GetPointAllRelationWalls(currentwalldto_beginPoint).Count == 1
            || ShareMethods.GetPointAllRelationWalls(currentwalldto_endPoint).Count == 1) {
            // If either endpoint belongs to this wall alone, both shifted endpoints are written
            // straight into their Athena points and given to the finger script as the drag result.
            // Otherwise Intersect works out the endpoints from the shifted center, as the drag
            // path does.
            oldStartPoint = new Vector2(currentx1, currenty1);
            oldEndPoint = new Vector2(currentx2, currenty2);
            AthenaPoint beginAthenaPoint = AthenaPoint.getAthenaPointByGUID(currentwalldto_beginPoint.gUID);
            if (beginAthenaPoint != null) {
                beginAthenaPoint.SetPointByXY(oldStartPoint.x, oldStartPoint.y);
            }
            AthenaPoint endAthenaPoint = AthenaPoint.getAthenaPointByGUID(currentwalldto_endPoint.gUID);
            if (endAthenaPoint != null) {
                endAthenaPoint.SetPointByXY(oldEndPoint.x, oldEndPoint.y);
            }
            //更新点用于最终结果的计算
            athena2DFingerScript.setDragStartAndEndPoint(oldStartPoint, oldEndPoint);
        } else {//正常状态求交点
            athena2DFingerScript.Intersect(centerV2.x, centerV2.y, out oldStartPoint, out oldEndPoint);
        }
        #endregion

        // Applies the move, resets the transform as in DragUpDateWall and commits at once. Each
        // nudge therefore produces a full rebuild and an undo entry.
        DrawRoomScript.drawRoomScript.MoveWall_Athena(currentObj.gameObject, oldStartPoint, oldEndPoint);
        currentObj.transform.localPosition = new Vector3(0f, 0f, -8f);
        DragEndWall(false);

        // Finds the wall again by its new endpoints, in either order, within 0.01 units. This
        // makes currentObj the object that now has those endpoints after the rebuild. If no wall
        // matches, currentObj keeps its earlier value.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
            if (wallDto == null || wallDto.DeleteStatus == 1) {
                continue;
            }
            RoomPointDto beginPointDto = null;
            RoomPointDto endPointDto = null;
            ShareMethods.GetWallBeginAndEndPoint(wallDto, out beginPointDto, out endPointDto);
            if (beginPointDto == null || endPointDto == null) {
                continue;
            }
            if (Vector2.Distance(new Vector2(beginPointDto.x, beginPointDto.y), oldStartPoint) < 0.01f
                && Vector2.Distance(new Vector2(endPointDto.x, endPointDto.y), oldEndPoint) < 0.01f) {
                currentObj = ShareMethods.GetWallGObj(wallDto);
                break;
            } else if (Vector2.Distance(new Vector2(endPointDto.x, endPointDto.y), oldStartPoint) < 0.01f
             && Vector2.Distance(new Vector2(beginPointDto.x, beginPointDto.y), oldEndPoint) < 0.01f) {
                currentObj = ShareMethods.GetWallGObj(wallDto);
                break;
            }
        }
        // Keeps the chosen wall in step with currentObj, so the next nudge and the selection refer
        // to the same object.
        DrawRoomScript.drawRoomScript.currentChooseWall = currentObj;

    }





}
