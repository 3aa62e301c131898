/// <summary>
/// 检查软件版本请求数据
/// </summary>
public class CheckVersionRequestData
{
    public string AppId { get; set; }

    /// <summary>
    /// ZFTools.InterVersion of the running program.
    /// </summary>
    public int AppInternalVersion { get; set; }

    public int ClientType { get; set; }

    /// <summary>
    /// Null before anyone has logged in.
    /// </summary>
    public int? CustomerID { get; set; }
}

/// <summary>
/// 检查软件版本返回数据
/// </summary>
public class CheckVersionReposneData : defaultData
{
    public CheckVersionReposneResultData Result { get; set; }
}

/// <summary>
/// 版本检查结果
/// </summary>
public class CheckVersionReposneResultData
{
    /// <summary>
    /// True when a newer version than AppInternalVersion exists.
    /// </summary>
    public bool HasFound { get; set; }

    public AppVersionInfoData LatestAppVersionInfo { get; set; }
}

/// <summary>
/// 最新版本信息
/// </summary>
public class AppVersionInfoData
{
    public string Version { get; set; }

    public string DownloadUrl { get; set; }

    /// <summary>
    /// 是否强制更新
    /// </summary>
    public bool IsFocedUpgrade { get; set; }
}
