/*
 * Holds a house plan read back from CAD: a named house with rooms, landmarks and exterior walls.
 * Rooms and exterior walls share one wall type, which is given by two interior endpoints. The
 * types are plain data with no behaviour.
 */
using System.Collections.Generic;

/// <summary>
/// CAD返回的数据类
/// </summary>
public class CADResult
{
    public string lispContext { get; set; }
    public string HouseName { get; set; }
    /// <summary>
    /// These lists have no initializer, so Rooms, LandMarks and ExteriorWalls stay null until
    /// assigned.
    /// </summary>
    public List<CADRoom> Rooms { get; set; }
    public List<CADLandMark> LandMarks { get; set; }
    public List<CADWall> ExteriorWalls { get; set; }

}
/// <summary>
/// 房间
/// </summary>
public class CADRoom
{
    public string RoomName { get; set; }
    public List<CADWall> Walls { get; set; }
}
/// <summary>
/// 墙
/// </summary>
public class CADWall
{
    public double interiorBeginX { get; set; }
    public double interiorBeginY { get; set; }
    public double interiorEndX { get; set; }
    public double interiorEndY { get; set; }
}
/// <summary>
/// 地标 现在指的是柱子
/// </summary>
public class CADLandMark
{
    public int CurrentType { get; set; }
    public double CentralX { get; set; }
    public double CentralY { get; set; }
    public int CurrentLen { get; set; }
    public int CurrentWidth { get; set; }
    public int RotationAngle { get; set; }
}
