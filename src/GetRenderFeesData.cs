using System.Collections.Generic;

/// <summary>
/// 获取渲染价格列表请求数据
/// </summary>
public class GetRenderFeesRequestData
{
    /// <summary>
    /// Unset fields go out as 0.
    /// </summary>
    public GetRenderFeesRequestData()
    {

    }

    /// <summary>
    /// 客户编号
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 客户端类型
    /// </summary>
    public int ClientOSType { get; set; }
}

/// <summary>
/// 获取渲染价格列表返回数据
/// </summary>
public class GetRenderFeeReponseResultData : defaultData  
{
    /// <summary>
    /// Result lists one price per image type. It can be empty or null.
    /// </summary>
    public GetRenderFeeReponseResultData()
    {

    }

    public List<GetRenderFeeImageTypeData> Result { get; set; }
}

/// <summary>
/// 渲染价格
/// </summary>
public class GetRenderFeeImageTypeData
{
    /// <summary>
    /// Price is probably in the same units as the coin balance, and no scaling is applied here.
    /// </summary>
    public GetRenderFeeImageTypeData()
    {

    }

    /// <summary>
    /// 图片类型
    /// </summary>
    public int ImageType { get; set; }

    /// <summary>
    /// 渲染币数量
    /// </summary>
    public double Price { get; set; }
}
