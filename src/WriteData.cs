/*
 * Plain data holders with no logic: priced product lines grouped under a solution, plus a header
 * record for export whose numeric values are kept as strings.
 */
using System.Collections.Generic;
using UnityEngine;


public class WriteData
{
    public string soulutionGUID { get; set; }
    public string GUID { get; set; }
    public string ImageUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public List<DetailsInfo> info { get; set; }
    /// <summary>
    /// Discount kept as text, not as a number.
    /// </summary>
    public string disCount { get; set; }
}

/// <summary>
/// One priced product line; count and the two prices are numeric here.
/// </summary>
public class DetailsInfo
{
    public string ID { get; set; }
    public string Name { get; set; }
    public string GuiGe { get; set; }
    public string imageurl { get; set; }
    public int count { get; set; }
    public string unit { get; set; }
    public double price { get; set; }
    public double modifyPrice { get; set; }
    public string Description { get; set; }
    public string RoomGUID { get; set; }
    public string PriceID { get; set; }
}
public class ExportData
{
    public string companyName; //公司名称
    public string userName; //设计师姓名
    public string userPhone; //设计师电话
    public string clientName; //客户名称
    public string clientContanctName; //客户联系人名称
    public string clientPhone; //客户联系号码
    public string totalCount; // 总价格
    public string remindCount; // 原价
    public string disCount; // 优惠价格
    public string dis; // 折扣
    /// <summary>
    /// Maps a string key to its product rows; initialized empty so callers can add without a null
    /// check.
    /// </summary>
    public Dictionary<string, List<TempNode>> dicProducts = new Dictionary<string, List<TempNode>>();
}
/// <summary>
/// Export row whose quantities and prices are strings, with an optional loaded Texture2D image.
/// </summary>
public class TempNode
{
    public string ID;
    public string Name;
    public string Size;
    public Texture2D texture;
    public string Unit;
    public string Number;
    public string Price;
    public string modifyPrice;        // 用户购买价          
    public string Count;
    public string Description;
}
