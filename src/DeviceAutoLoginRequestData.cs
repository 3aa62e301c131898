/// <summary>
/// 设备自动登陆 REQ
/// </summary>
public class DeviceAutoLoginRequestData
{

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 设别ID
    /// </summary>
    public string DeviceID { get; set; }
    /// <summary>
    /// APPID
    /// </summary>
    public int AppID { get; set; }
}
