/// <summary>
/// 设备登出请求参数
/// </summary>
public class DeviceLogoffReqestData
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 设备ID
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// AppiD
    /// </summary>
    public int AppID { get; set; }
}
