/*
 * Models a plan corner with 3D coordinates, where the plan position is X and Z and Y is normally
 * 0. Most methods read or edit the Points and Walls lists of
 * DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution, which the wall and helper classes
 * share. Walls refer to points by GUID string, so relations are found by comparing GUIDs.
 * setStartPointWall and setEndPointWall fill the JSON-ignored wall caches from a list the caller
 * passes in, and clearPointWall empties them. deleteCenterPoint removes a point that sits on a
 * straight run between two walls and joins those walls into one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class AthenaPoint : AthenaBasicData<AthenaPoint>
{
    /// <summary>
    /// Starts at 0 in the dto constructor and in CreatePoint. setStartPointWall and setEndPointWall
    /// each add one for every wall they match, and only clearPointWall sets it back to 0.
    /// </summary>
    [JsonIgnore]
    public int wallCount;
    public AthenaPoint()
    {

    }

    /// <summary>
    /// Copies all three coordinates but assigns no GUID and leaves startPointWall and endPointWall
    /// null.
    /// </summary>
    public AthenaPoint(Vector3 v)
    {
        X = v.x;
        Y = v.y;
        Z = v.z;
    }
    /// <summary>
    /// Maps a plan position onto the ground: v.x goes to X, v.y goes to Z, Y is 0, and a new GUID
    /// is assigned. The wall lists stay null.
    /// </summary>
    public AthenaPoint(Vector2 v)
    {
        X = v.x;
        Y = 0;
        Z = v.y;
        GUID = Guid.NewGuid().ToString();
    }
    /// <summary>
    /// Uses the same ground mapping as the Vector2 constructor, but keeps the dto's GUID and starts
    /// with empty wall lists.
    /// </summary>
    public AthenaPoint(RoomPointDto PointDto)
    {
        X = (float)PointDto.x;
        Y = (float)0;
        Z = (float)PointDto.y;
        GUID = PointDto.gUID;

        wallCount = 0;
        startPointWall = new List<AthenaWall>();
        endPointWall = new List<AthenaWall>();

    }
    public float X { get; set; }

    public float Y { get; set; }

    public float Z { get; set; }

    /// <summary>
    /// 以本点为起点的所有墙的列表
    /// </summary>
    [JsonIgnore]
    public List<AthenaWall> startPointWall { get; private set; }

    /// <summary>
    /// 以本点为终点的所有墙列表
    /// </summary>
    [JsonIgnore]
    public List<AthenaWall> endPointWall { get; private set; }

    /// <summary>
    /// Plan y is stored in Z and Y is forced to 0, as in the Vector2 constructor. The double
    /// overload only narrows its arguments to float.
    /// </summary>
    public void SetPointByXY(double x, double y) { SetPointByXY((float)x, (float)y); }
    public void SetPointByXY(float x, float y) { X = x; Y = 0; Z = y; }

    /// <summary>
    /// Unlike the Vector3 constructor, this keeps Y, assigns a new GUID and creates empty wall
    /// lists.
    /// </summary>
    internal static AthenaPoint CreatePoint(Vector3 pointV3)
    {
        var point = new AthenaPoint { X = pointV3.x, Y = pointV3.y, Z = pointV3.z, GUID = Guid.NewGuid().ToString(), startPointWall = new List<AthenaWall>(), endPointWall = new List<AthenaWall>() ,wallCount =0};
        return point;
    }

    public Vector3 toVector3()
    {
        Vector3 vector = new Vector3(X, Y, Z);

        return vector;
    }
    public Vector2 toVector2()
    {
        // new Vector3(X, Z) puts Z into y, and the cast keeps x and y, so a point at (3, 0, 7)
        // becomes (3, 7) and Y is dropped.
        Vector2 vector =(Vector2) new Vector3(X, Z);
        return vector;
    }

    /// <summary>
    /// 设定点的起点墙  不在ao对象中设置  ao中暂时增加临时的墙体
    /// </summary>
    /// <param name="list_wall"></param>
    public void setStartPointWall(List<AthenaWall> list_wall)
    {
        if (this.startPointWall == null)
            this.startPointWall = new List<AthenaWall>();

        // Clearing first makes each call rebuild the list from list_wall alone. Walls are matched
        // on StartingPoint against this GUID, and null entries are skipped.
        this.startPointWall.Clear();
        for (int i = 0; i < list_wall.Count; i++)
        {
            if (list_wall[i] != null && list_wall[i].StartingPoint.Equals(this.GUID))
            {
                this.startPointWall.Add(list_wall[i]);

                wallCount++;
            }
        }
    }

    public void sortStartPointWallBywall(AthenaWall wall)
    {
    }

    /// <summary>
    /// 设定点的终点墙  不在ao对象中设置  ao中暂时增加临时的墙体
    /// </summary>
    /// <param name="list_wall"></param>
    public void setEndPointWall(List<AthenaWall> list_wall)
    {
        if (endPointWall == null)
            endPointWall = new List<AthenaWall>();

        // Matched on EndingPoint. A wall whose two ends are both this point lands in both lists
        // once both setters have run.
        endPointWall.Clear();
        for (int i = 0; i < list_wall.Count; i++)
        {
            if (list_wall[i] != null && list_wall[i].EndingPoint.Equals(this.GUID))
            {
                this.endPointWall.Add(list_wall[i]);

                wallCount++;
            }
        }
    }

    public void sortEndPointWallBywall(AthenaWall wall)
    {

    }

    /// <summary>
    /// 根据GUID查找当前使用的点数据  ps: athenacontroller.points中的数据
    /// </summary>
    /// <param name="guid"></param>
    public static AthenaPoint getAthenaPointByGUID(string guid)
    {
        AthenaPoint p = null;

        // Linear search of the shared Points list: the first non-null point with an equal GUID
        // wins, and null is returned when none matches.
        foreach (var point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (point != null)
                if (point.GUID == guid)
                {
                    p = point;
                    break;
                }
        }
        return p;
    }

    /// <summary>
    ///  获取和这个点相关的墙
    /// </summary>
    public List<AthenaWall> getRelationWalls()
    {
        List<AthenaWall> list_wall = new List<AthenaWall>();
        // A wall is included if either end is this point. Results follow Walls order, and a wall
        // is added once even when both ends match.
        foreach (var wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (wall != null)
            {
                if (wall.StartingPoint == this.GUID || wall.EndingPoint == this.GUID)
                {
                    list_wall.Add(wall);
                }
            }
        }
        return list_wall;
    }

    public AthenaWall getOtherRelationWall(AthenaWall _curWall)
    {
        AthenaWall _wall = null;
        List<AthenaWall> list_wall = this.getRelationWalls();
        // Returns the first related wall whose GUID differs from _curWall's, or null if there is
        // none. With three or more walls, which one comes back depends on Walls order.
        for (int i = 0; i < list_wall.Count; i++)
        {
            if (list_wall[i].GUID != _curWall.GUID)
            {
                _wall = list_wall[i];
                break;
            }
        }
        return _wall;
    }

    /// <summary>
    /// 根据GUID删除当前使用的点数据  ps: athenacontroller.points中的数据
    /// </summary>
    /// <param name="guid"></param>
    public static void deleteAthenaPointByGUID(string guid)
    {
        // Removes only the first point with that GUID; walls that reference the GUID stay in
        // Walls.
        AthenaPoint p = AthenaPoint.getAthenaPointByGUID(guid);
        if (p != null)
        {
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(p);
        }
    }

    /// <summary>
    /// 把所有同该点相关联的墙制空
    /// </summary>
    public void clearPointWall()
    {
        // Both lists are null for points built by the Vector3 or Vector2 constructor, so they are
        // checked before clearing.
        if (this.startPointWall != null)
        {
            this.startPointWall.Clear();
        }
        if (this.endPointWall != null)
        {
            this.endPointWall.Clear();
        }
        this.wallCount = 0;
    }
    public bool deleteCenterPoint(out List<string> changeWallGUID)
    {
        bool delCenterPoint = false;
        changeWallGUID = new List<string>();

        var relationWallList = getRelationWalls();
        // Only a point that joins exactly two walls can be removed. With any other count nothing
        // changes and false is returned.
        if (relationWallList.Count == 2)
        {
            var wall1 = relationWallList[0];
            var wall2 = relationWallList[1];
            AthenaPoint point1 = null;
            AthenaPoint point2 = null;
            // point1 and point2 are the far ends of the two walls, whichever direction each wall
            // runs.
            if (wall1.StartingPoint == GUID)
            {
                point1 = wall1.EndingPointData;
            }
            else
            {
                point1 = wall1.StartingPointData;
            }
            if (wall2.StartingPoint == GUID)
            {
                point2 = wall2.EndingPointData;
            }
            else
            {
                point2 = wall2.StartingPointData;
            }
            // Besides the segment test, the two legs must add up to the straight span within 1
            // unit. Example: ends (0, 0) and (10, 0) with this at (5, 0) give 10 − 5 − 5 = 0, so
            // it merges. With this at (5, 3) the legs total about 11.66, a gap of 1.66, so it does
            // not.
            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(point1.toVector2(), point2.toVector2(), this.toVector2()) &&
                Mathf.Abs(Vector2.Distance(point1.toVector2(), point2.toVector2()) - Vector2.Distance(point1.toVector2(), this.toVector2()) - Vector2.Distance(point2.toVector2(), this.toVector2())) < 1)
            {
                // changeWallGUID lists the two removed walls first and the new wall last.
                changeWallGUID.Add(wall1.GUID);
                changeWallGUID.Add(wall2.GUID);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(this);

                // CreateWall is called directly, so there is no minimum length as in
                // addAthenaWalls. The new wall runs from wall1's far end to wall2's far end and
                // reuses those points, which stay in Points.
                var newWall = AthenaWall.CreateWall(point1, point2, null, null);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall);

                changeWallGUID.Add(newWall.GUID);
                delCenterPoint = true;
            }
        }
        return delCenterPoint;
    }
}
