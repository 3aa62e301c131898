/// <summary>
/// Device auto-login request. Compared with DeviceAutoLoginRequestData, it also carries OsType,
/// Version and InternalVersion.
/// </summary>
public class DeviceAutoLoginNewRequest
{
    /// <summary>
    /// APPID
    /// </summary>
    public int AppID { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 设备ID
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// 操作系统类型
    /// </summary>
    public int OsType { get; set; }

    /// <summary>
    /// 版本号
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// 内置版本ID
    /// </summary>
    public int InternalVersion { get; set; }
}
