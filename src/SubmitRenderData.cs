/// <summary>
/// 提交渲染请求数据
/// </summary>
public class SubmitRenderRequestData
{
    public int CustomerID { get; set; }

    /// <summary>
    /// 客户端类型, set by UnityToService on sending.
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 出图类型
    /// </summary>
    public int ExportImageType { get; set; }

    /// <summary>
    /// Scene description built for the cloud renderer.
    /// </summary>
    public string InputJson { get; set; }

    public string RoomGUID { get; set; }

    public string SolutionGUID { get; set; }
}

/// <summary>
/// 提交渲染返回数据
/// </summary>
public class SubmitRenderReponseResultData : defaultData
{
    public SubmitRenderReponseData Result { get; set; }
}

/// <summary>
/// 渲染任务
/// </summary>
public class SubmitRenderReponseData
{
    /// <summary>
    /// 渲染任务ID, used to poll GetRenderProejctStatus.
    /// </summary>
    public int RenderTaskID { get; set; }
}
