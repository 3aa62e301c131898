/*
 * Models a wall as two point GUIDs plus lookups that turn those GUIDs into AthenaPoint objects
 * through the shared Points list. A wall therefore has geometry only while both of its points are
 * in that list. Length, angle and direction are computed from the looked-up points on each call.
 * Static finders search the shared Walls list. SplitWall and SplitWallByPoint replace a wall with
 * two new walls in that list and report which walls changed.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AthenaWall : AthenaBasicData<AthenaWall>
{
    public AthenaWall()
    {
    }
    /// <summary>
    /// Copies the dto's GUID and endpoint GUIDs. Endpoint data is resolved by lookup in Points, so
    /// points should be loaded before walls are used.
    /// </summary>
    public AthenaWall(RoomWallDto WallDto)
    {
        GUID = WallDto.gUID;
        StartingPoint = WallDto.BeginPointGUID;
        EndingPoint = WallDto.EndPointGUID;
        foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (item.GUID.Equals(StartingPoint))
            {
                StartingPointData = item;
            }else if (item.GUID.Equals(EndingPoint))
            {
                EndingPointData = item;
            }
        }
        
    }

    /// <summary>
    /// MemberwiseClone copies the GUID strings and Distance. The clone keeps the original's GUID,
    /// so GUID lookups cannot tell the two apart.
    /// </summary>
    public AthenaWall Clone() { return (AthenaWall)this.MemberwiseClone(); }

    /// <summary>
    /// GUID of the start point; lookups and comparisons use this string rather than a stored
    /// object.
    /// </summary>
    public string StartingPoint { get; set; }

    public string EndingPoint { get; set; }

    [JsonIgnoreAttribute]
    public float otherWallAngle { get; set; }

    [JsonIgnoreAttribute]
    public AthenaPoint StartingPointData
    {
        // Searched on every read: returns the first non-null point in Points whose GUID equals
        // StartingPoint, or null if that point is not in the list. Each access costs one pass over
        // Points.
        get
        {
            AthenaPoint p = null;
            foreach (var point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (point != null)
                    if (point.GUID == this.StartingPoint)
                    {
                        p = point;
                        break;
                    }
            }
            return p;
        }
        private set
        {
        }
    }

    [JsonIgnoreAttribute]
    public AthenaPoint EndingPointData
    {
        // Same lookup as StartingPointData, keyed by EndingPoint.
        get
        {
            AthenaPoint p = null;
            foreach (var point in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (point != null)
                    if (point.GUID == this.EndingPoint)
                    {
                        p = point;
                        break;
                    }
            }
            return p;
        }
        private set
        {
        }
    }

    /// <summary>
    /// 创建一个墙
    /// </summary>
    /// <returns></returns>
    internal static AthenaWall CreateWall(AthenaPoint sp, AthenaPoint ep, string meshAInRoom = null, string meshBInRoom = null)
    {


        // Only the GUIDs carry the connection, so the data getters find sp and ep only while they
        // are in Points.
        var worldWall = new AthenaWall
        {
            StartingPoint = sp.GUID,
            EndingPoint = ep.GUID,

            StartingPointData = sp,
            EndingPointData = ep,

            GUID = Guid.NewGuid().ToString(),
        };

        return worldWall;
    }

    /// <summary>
    /// Later lookups use only the GUIDs, so sP and eP must be in Points for the data getters to
    /// return them.
    /// </summary>
    public void setStartAndEndPoint(AthenaPoint sP, AthenaPoint eP)
    {
        this.StartingPoint = sP.GUID;
        this.StartingPointData = sP;
        this.EndingPoint = eP.GUID;
        this.EndingPointData = eP;
    }
    public void setStartAndEndPoint(string sGUID, string eGUID)
    {

        this.StartingPoint = sGUID;
        this.EndingPoint = eGUID;

    }

    /// <summary>
    /// 计算墙长度
    /// </summary>
    /// <returns></returns>
    public double Distance;
    /// <summary>
    /// Measured in 3D, so any difference in Y adds to the length. The result is cached in Distance,
    /// which keeps its old value until this method runs again.
    /// </summary>
    public double GetWallDis()
    {
        Distance = Vector3.Distance(StartingPointData.toVector3(), EndingPointData.toVector3());
        return Distance;
    }

    /// <summary>
    /// 计算墙的二维角度
    /// </summary>
    /// <returns></returns>
    public float GetWall2DAngle()
    {
        // The angle comes from shareMathD.anglefromLine applied to the plan (X, Z) positions,
        // start then end.
        float Wall2DAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(this.StartingPointData.toVector2(), this.EndingPointData.toVector2());
        return Wall2DAngle;
    }

    /// <summary>
    /// 判断两条墙是否共线方法内的转换器
    /// </summary>
    public Vector2 ToVector2()
    {
        // Points from end to start: start (0, 0) and end (3, 4) give (-3, -4). Each toVector2 call
        // repeats a lookup in Points.
        Vector2 vector =new Vector2(this.StartingPointData.toVector2().x- this.EndingPointData.toVector2().x, this.StartingPointData.toVector2().y - this.EndingPointData.toVector2().y);
        return vector;
    }

    /// <summary>
    /// 根据GUID最终使用数据  ps: athenacontroller.walls中的数据
    /// </summary>
    /// <param name="guid"></param>
    public static AthenaWall GetAthenaWallByGUID(string guid)
    {
        AthenaWall w = null;

        // First non-null wall with an equal GUID, or null.
        foreach (var wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (wall!=null)
                if (wall.GUID == guid)
                {
                    w = wall;
                    break;
                }
        }
        return w;
    }

    /// <summary>
    /// 根据GUID删除当前使用的墙数据  ps: athenacontroller.walls中的数据
    /// </summary>
    /// <param name="guid"></param>
    public static void deleteAthenaWallByGUID(string guid)
    {
        // Removes only the first wall with that GUID; its points stay in Points.
        AthenaWall w = AthenaWall.GetAthenaWallByGUID(guid);

        if (w != null)
        {
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(w);
        }

    }
    public bool pointInWall(Vector2 v2)
    {
        bool isAds = false;
        // The test is shareMathD.CheckPointInSegment on the plan positions of the two ends.
        if(DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(StartingPointData.toVector2(), EndingPointData.toVector2(), v2))
        {
            isAds = true;
        }
        return isAds;
    }
    /// <summary>
    /// 通过两个点找墙
    /// </summary>
    /// <param name="p1GUID"></param>
    /// <param name="p2GUID"></param>
    /// <returns></returns>
    public static AthenaWall GetWallByPoints(string p1GUID,string p2GUID)
    {
        AthenaWall w = null;

        // Direction does not matter, so a wall from p2 to p1 matches as well as one from p1 to p2.
        // The first match in Walls order wins.
        foreach (var wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
        {
            if (wall!=null)
            {
                if (wall.StartingPoint == p1GUID && wall.EndingPoint == p2GUID)
                {
                    w = wall;
                    break;
                }
                if (wall.StartingPoint == p2GUID && wall.EndingPoint == p1GUID)
                {
                    w = wall;
                    break;
                }
            }  
        }
        return w;
    }

    /// <summary>
    /// 把这个墙体从中点分割为两个墙
    /// </summary>
    /// <returns></returns>
    public bool SplitWall(out List<string> changeWallGUID)
    {
        bool isSplitWall = false;
        changeWallGUID = new List<string>();

        // The length is read before the null checks below; a missing end point gives a length of
        // zero, so the test fails.
        var disV2 = (this.StartingPointData != null && this.EndingPointData != null) ? Vector2.Distance(this.StartingPointData.toVector2(), this.EndingPointData.toVector2()) : 0f;

        // Walls 5 units or shorter are not split, and false is returned.
        if (this.StartingPointData != null && this.EndingPointData != null && disV2 > 5f)
        {
            isSplitWall = true;
            // Moving half the length from the start lands on the midpoint. Ends (0, 0) and (10, 0)
            // give (5, 0), stored as X = 5, Y = 0, Z = 0.
            var middleV2 = Vector2.MoveTowards(this.StartingPointData.toVector2(), this.EndingPointData.toVector2(), disV2 / 2);
            var middlePoint = AthenaPoint.CreatePoint(new Vector3(middleV2.x, 0, middleV2.y));
            // The midpoint is added to Points before the walls are built, so the new walls' data
            // getters can resolve it.
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(middlePoint);
            AthenaWall newWall1 = AthenaWall.CreateWall(this.StartingPointData, middlePoint, null, null);
            AthenaWall newWall2 = AthenaWall.CreateWall(middlePoint, this.EndingPointData, null, null);

            changeWallGUID.Add(newWall1.GUID);
            changeWallGUID.Add(newWall2.GUID);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall1);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall2);
            // changeWallGUID ends up as the two new walls followed by this one, which is then
            // removed.
            changeWallGUID.Add(GUID);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(this);
        }
        return isSplitWall;
    }

    /// <summary>
    /// 把这个墙体在指定的点的位置分割为两个墙
    /// </summary>
    /// <param name="athenaPoint"></param>
    /// <returns></returns>
    public List<AthenaWall> SplitWallByPoint(AthenaPoint athenaPoint)
    {
        List<AthenaWall> _list = new List<AthenaWall>();

        // This method neither checks length nor adds to Points. athenaPoint must already be in
        // Points for the new walls to resolve it, and a point at either end yields a zero-length
        // wall.
        AthenaWall newWall1 = AthenaWall.CreateWall(this.StartingPointData, athenaPoint, null, null);
        AthenaWall newWall2 = AthenaWall.CreateWall(athenaPoint, this.EndingPointData, null, null);

        _list.Add(newWall1);
        _list.Add(newWall2);

        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall1);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall2);
        // The returned list holds the two new walls followed by this wall, which has just been
        // taken out of Walls.
        _list.Add(this);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(this);

        return _list;
    }
}
