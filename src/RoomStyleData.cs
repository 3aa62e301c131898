using System.Collections.Generic;

/// <summary>
/// 装修风格
/// </summary>
public class RoomStyle
{
    /// <summary>
    /// RoomStyle and RoomType share the entry type RoomStyleAndTypeData.
    /// </summary>
    public RoomStyle()
    {

    }

    /// <summary>
    /// 装修风格列表
    /// </summary>
    public List<RoomStyleAndTypeData> RoomStyles { get; set; }
}

/// <summary>
/// 装修风格
/// </summary>
public class RoomStyleAndTypeData
{
    /// <summary>
    /// Sort gives the display order, so sort by it rather than relying on list order.
    /// </summary>
    public RoomStyleAndTypeData()
    {

    }
    public int ID { get; set; }
    public int Code { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// SolutionRangeType lets entries be filtered to the range type the user is currently using.
    /// </summary>
    public int SolutionRangeType { get; set; }
    public int Sort { get; set; }
}

/// <summary>
/// 房间类型
/// </summary>
public class RoomType
{
    /// <summary>
    /// Uses the same entry type as RoomStyle, so the same fields apply to room types.
    /// </summary>
    public RoomType()
    {

    }

    /// <summary>
    /// 房间类型列表
    /// </summary>
    public List<RoomStyleAndTypeData> RoomTypes { get; set; }
}
