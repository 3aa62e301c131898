/// <summary>
/// 获取用户渲染历史
/// </summary>
public class GetRenderImageRequestData
{
    /// <summary>
    /// PageIndex and PageSize are sent exactly as set. If they are left unset, both go out as 0.
    /// </summary>
    public GetRenderImageRequestData()
    {
        
    }

    /// <summary>
    /// 用户编号
    /// </summary>
    public int UserID { get; set; }
    /// <summary>
    /// 客户端编号
    /// </summary>
    public int ClientID { get; set; }
    /// <summary>
    /// 页码
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// 每页数量
    /// </summary>
    public int PageSize { get; set; }
}

/// <summary>
/// 获取用户渲染历史
/// </summary>
public class GetRenderImageResponseResultData : defaultData  
{
    /// <summary>
    /// Result holds one page of history, and its RecordCount is the total across all pages.
    /// </summary>
    public GetRenderImageResponseResultData()
    {

    }

    public  GetRenderResponseData   Result { get; set; }
}

/// <summary>
/// 获取用户渲染历史
/// </summary>
public class GetRenderResponseData
{
    /// <summary>
    /// RecordCount counts every matching record, not just those in Images. For example, 45 records
    /// with PageSize 20 makes 3 pages.
    /// </summary>
    public GetRenderResponseData()
    {

    }

    /// <summary>
    /// 符合条件的记录的数量
    /// </summary>
    public int RecordCount { get; set; }

    /// <summary>
    /// 获取用户渲染历史
    /// </summary>
    public System.Collections.Generic.List<RenderImageData> Images { get; set; }
}

/// <summary>
/// 获取用户渲染历史
/// </summary>
public class RenderImageData
{
    /// <summary>
    /// ClientGUID and ClientID both identify the client and are kept as separate keys.
    /// CloudRenderID is a non-nullable int here, unlike BuildingImages, so a missing value reads as
    /// 0.
    /// </summary>
    public RenderImageData()
    {

    }

    /// <summary>
    /// 渲染图的URL
    /// </summary>
    public string ImageUrl { get; set; }

    /// <summary>
    /// 渲染图缩略图的URL
    /// </summary>
    public string SmallImageUrl { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public int ImageType { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public string CreateDate { get; set; }

    /// <summary>
    /// 图片编号
    /// </summary>
    public string ImageGUID { get; set; }

    /// <summary>
    /// 客户端编号
    /// </summary>
    public string ClientGUID { get; set; }

    /// <summary>
    /// 客户端编号
    /// </summary>
    public int ClientID { get; set; }

    /// <summary>
    /// 渲染批次ID
    /// </summary>
    public int CloudRenderID { get; set; }
}
