using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 清单墙数据 点一下墙对应的发来的数据放墙里面  按类型排序面积累计
/// </summary>
public class DetailedListWallData
{
    /// <summary>
    /// Area is a single value per wall entry; the three lists below start empty, so readers can
    /// iterate them without a null check unless a deserializer assigns null.
    /// </summary>
    public double Area { get; set; }
    public List<DetailedListDoors> DoorsList = new List<DetailedListDoors>();
    public List<DetailedListHoles> HolesList = new List<DetailedListHoles>();
    public List<DetailedListWindows> WindowsList = new List<DetailedListWindows>();
    /// <summary>
    /// 名称
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// 清单排序ID
    /// </summary>
    public int ProductID { get; set; }
}
