using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取户型库户型方案种子
/// </summary>
public class GetAIRoomsRequestData
{
    /// <summary>
    /// StyleID is nullable, so it can be left null while RoomType is an int that is always sent.
    /// CutomerID keeps its spelling for the request key.
    /// </summary>
    public GetAIRoomsRequestData()
    {

    }

    /// <summary>
    /// 请求参数: 用户编号
    /// </summary>
    public int CutomerID { get; set; }

    /// <summary>
    /// 请求参数: 装修风格
    /// </summary>
    public int? StyleID { get; set; }

    /// <summary>
    /// 方案类型
    /// </summary>
    public int RoomType { get; set; }

    /// <summary>
    /// 请求参数: 每页数量
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// 请求参数: 页码
    /// </summary>
    public int PageIndex { get; set; }
}

/// <summary>
/// 获取户型库户型方案种子
/// </summary>
public class GetAIRoomsReponseResultData : defaultData  
{
    public GetAIRoomsReponseResultData()
    {

    }
    /// <summary>
    /// Result stays null if the service returns no body.
    /// </summary>
    public AIRoomsReponseData Result { get; set; }
}

/// <summary>
/// 获取户型库户型方案种子
/// </summary>
public class AIRoomsReponseData
{
    /// <summary>
    /// RecordCount covers every match, and Rooms holds only the current page.
    /// </summary>
    public AIRoomsReponseData()
    {

    }
    /// <summary>
    /// 符合条件的记录数量
    /// </summary>
    public int RecordCount { get; set; }

    /// <summary>
    /// 房间方案种子
    /// </summary>
    public List<AIRoomsData> Rooms { get; set; }
}

/// <summary>
/// 获取户型库户型方案种子
/// </summary>
public class AIRoomsData
{
    /// <summary>
    /// ProductIDs are strings, not ints, so compare them with BuildingProducts.ProductID only after
    /// converting.
    /// </summary>
    public AIRoomsData()
    {

    }

    /// <summary>
    /// 装修风格
    /// </summary>
    public int StyleID { get; set; }

    /// <summary>
    /// 房间类型
    /// </summary>
    public int RoomType { get; set; }

    /// <summary>
    /// 商品编号集合
    /// </summary>
    public List<string> ProductIDs { get; set; }

    /// <summary>
    /// 方案编号
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 文件路径
    /// </summary>
    public string JsonFilePath { get; set; }

    /// <summary>
    /// 图片路径
    /// </summary>
    public string ImageFilePath { get; set; }

    /// <summary>
    /// 小图路径
    /// </summary>
    public string SmallImageFilePath { get; set; }

    /// <summary>
    /// 方案Json路径
    /// </summary>
    public string SolutionJsonUrl { get; set; }
}
