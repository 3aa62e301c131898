/*
 * Keeps the state of one point being edited and applies it to the layout in renderPoint. That
 * state is the point's GUID, a target x/y and a snapshot of the related points' coordinates.
 * Callers set the GUID with SetCurAthenaPoint, may set related points, store the target with
 * MarkDragV3 and then call renderPoint; the wall-size editor follows this order. renderPoint moves
 * the point, puts the related points back at their stored coordinates, then either merges it with
 * a nearby point or repositions it, and finally calls DrawRect.ClearOnePoint.
 */
using System.Collections.Generic;
using DORBERIX;

public class Athena2DPointEdit
{
    /// <summary>
    /// GUID looked up by renderPoint; while it is null or empty, renderPoint does nothing at all.
    /// </summary>
    private string thisPointGUID;

    //拖拽的当前点，
    private UnityEngine.Vector3 tempEndV3 = UnityEngine.Vector3.zero;

    //拖拽点的关联点集合
    private List<RoomPointDto> dragRelationPoints;


    //构造函数
    #region constructor

    public Athena2DPointEdit()
    {
    }

    #endregion

    #region 编辑点出代码部分
    /// <summary>
    ///  Set the GUID of the point being edited
    /// </summary>
    /// <param name="GUID"></param>
    public void SetCurAthenaPoint(string GUID)
    {
        this.thisPointGUID = GUID;
    }
    /// <summary>
    /// remark all relation points to draw code part,keep the draw relation points
    /// </summary>
    /// <param name="points"></param>
    public void SetdragCurPointRelationPoints(List<RoomPointDto> points)
    {
        // Copies the list itself but not its elements, so later adds or removals in the caller's
        // list do not change which points renderPoint restores.
        dragRelationPoints = new List<RoomPointDto>(points);
    }
    /// <summary>
    /// remark the draging v3 by UI input x and y
    /// </summary>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    public void MarkDragV3(float X, float Y)
    {
        // Only x and y are written; z keeps its previous value, and renderPoint reads only x and y
        // anyway.
        tempEndV3.x = X;
        tempEndV3.y = Y;
    }
    /// <summary>
    /// Draw All About the dragingPoint and relation points
    /// </summary>
    public void renderPoint(bool isDragPoing)
    {
        // Vector3 is a struct, so this is a snapshot of the stored target taken at the start of
        // the call.
        UnityEngine.Vector3 dragEndPoint = tempEndV3;
        if (!string.IsNullOrEmpty(thisPointGUID))
        {
            AthenaPoint curentPoint = AthenaPoint.getAthenaPointByGUID(thisPointGUID);
            if (curentPoint != null)
            {
                //Set the Draging point's coordinates
                curentPoint.SetPointByXY(dragEndPoint.x, dragEndPoint.y);

                //Set the draging point's room points
                if (dragRelationPoints != null && dragRelationPoints.Count > 0)
                {
                    // Each related point found by GUID is set back to the coordinates captured in
                    // the snapshot; entries whose GUID no longer resolves are skipped.
                    foreach (RoomPointDto temppoint in dragRelationPoints)
                    {
                        if (temppoint != null)
                        {
                            AthenaPoint point = AthenaPoint.getAthenaPointByGUID(temppoint.gUID);
                            if (point != null)
                                point.SetPointByXY(temppoint.x, temppoint.y);
                        }
                    }
                }

                UnityEngine.Vector2 targetPoint = new UnityEngine.Vector2(dragEndPoint.x, dragEndPoint.y);

                AthenaPoint closePoint = null;
                // Merge radius is 20 while dragging and 9.8 otherwise. For example, a neighbour 15
                // units away is merged during a drag but not after a typed wall length, which
                // calls renderPoint(false).
                float threshhold = 20f;
                if (!isDragPoing)
                {
                    threshhold = 9.8f;
                }
                //Judge is not this point near point
                bool isContainPoint = DrawRoom.JudgePointToPoint(targetPoint, curentPoint.GUID, threshhold, out closePoint);

                if (isContainPoint)
                {
                    if (closePoint != null)
                    {
                        // Merging: the nearby point is removed from the layout, and each wall
                        // starting or ending at it is reattached to the current point, so the two
                        // points become one.
                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(closePoint);
                        foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                        {
                            if (wall == null)
                                continue;
                            if (wall.StartingPoint == closePoint.GUID)
                                wall.setStartAndEndPoint(curentPoint, wall.EndingPointData);
                            if (wall.EndingPoint == closePoint.GUID)
                                wall.setStartAndEndPoint(wall.StartingPointData, curentPoint);
                        }
                    }
                }
                else
                {
                    // No merge: a drag keeps the point exactly at the drag target, while a
                    // non-drag edit takes the position JudgePointToWall writes out.
                    UnityEngine.Vector2 wallClosePoint = UnityEngine.Vector2.zero;
                    if (isDragPoing)
                    {
                        wallClosePoint = dragEndPoint;
                    }
                    else
                    {
                        FromPointToDo.JudgePointToWall(targetPoint, curentPoint.GUID, out wallClosePoint);
                    }
                    curentPoint.SetPointByXY(wallClosePoint.x, wallClosePoint.y);
                    DrawRect.WallToWall();
                }
                // Runs after both branches, once the point has been placed or merged.
                DrawRect.ClearOnePoint();
            }
        }
    }
    #endregion
}
