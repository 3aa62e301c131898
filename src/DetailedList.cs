using System.Collections.Generic;

/// <summary>
/// 详细清单
/// </summary>
public class DetailedList
{
    /// <summary>
    /// 区域集合
    /// </summary>
    public List<DetailedRoom> Rooms = new List<DetailedRoom>();

    /// <summary>
    /// 户型图图片的URL
    /// </summary>
    public string MainImage { get; set; }
    /// <summary>
    /// 户型图图片名称
    /// </summary>
    public string MainImageName { get; set; }

    /// <summary>
    /// 墙总面积
    /// </summary>
    public double AllWallArea { get; set; }
    /// <summary>
    /// 顶棚总面积
    /// </summary>
    public double AllCeilArea { get; set; }
    /// <summary>
    /// 地面总面积
    /// </summary>
    public double AllFloorArea { get; set; }
    /// <summary>
    /// 克隆
    /// </summary>
    public DetailedList Clone()
    {
        // MemberwiseClone is shallow: the copy shares the same Rooms list, so adding or removing a
        // room through either object changes both; copy the list before editing one independently.
        return (DetailedList)this.MemberwiseClone();
    }
}

/// <summary>
/// 清单区域 点击该区域发送的面积累计信息
/// </summary>
public class DetailedRoom
{
    /// <summary>
    /// 房间类型
    /// </summary>
    public string RoomTypeCode { get; set; }
    /// <summary>
    /// 墙的总面积
    /// </summary>
    public double WallArea { get; set; }
    /// <summary>
    /// 顶棚总面积
    /// </summary>
    public double CeilArea { get; set; }
    /// <summary>
    /// 地面总面积
    /// </summary>
    public double FloorArea { get; set; }
    /// <summary>
    /// 地面估算数据
    /// </summary>
    public DetailedListFloorData FloorData = new DetailedListFloorData();
    /// <summary>
    /// 顶部估算数据
    /// </summary>
    public DetailedListCeilData CeilData = new DetailedListCeilData();
    /// <summary>
    /// 墙估算数据
    /// </summary>
    public List<DetailedListWallData> WallDataList = new List<DetailedListWallData>();
}
