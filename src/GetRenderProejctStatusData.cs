/// <summary>
/// 获取渲染状态请求数据
/// </summary>
public class GetRenderProejctStatusRequestData
{
    public int CustomerID { get; set; }

    /// <summary>
    /// RenderTaskID returned when the render was submitted.
    /// </summary>
    public int RenderProejctID { get; set; }

    public int ClientOSType { get; set; }
}

/// <summary>
/// 获取渲染状态返回数据
/// </summary>
public class GetRenderProejctStatusReponseResultData : defaultData
{
    public GetRenderProejctStatusReponseData Result { get; set; }
}

/// <summary>
/// 渲染状态
/// </summary>
public class GetRenderProejctStatusReponseData
{
    /// <summary>
    /// 0 queued, 1 rendering, 2 queue aborted, 3 finished, 4 failed.
    /// </summary>
    public int Status { get; set; }

    /// <summary>
    /// Percentage, 0 to 100.
    /// </summary>
    public int Progress { get; set; }

    public string ExportImageUrl { get; set; }

    public string ExportSmallImageUrl { get; set; }
}
