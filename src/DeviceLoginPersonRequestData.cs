/// <summary>
/// 设备登陆REQ
/// </summary>
public class DeviceLoginPersonRequestData
{

    /// <summary>
    /// 登陆类型  0:本机验证码登陆，1：云解锁密码验证码登陆（不推送验证码），2：云解锁密码密码登陆
    /// </summary>
    public int LoginType { get; set; }

    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }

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
    /// 授权码
    /// </summary>
    public string LicenseCode { get; set; }

    /// <summary>
    /// 版本号
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// 内置版本号
    /// </summary>
    public int InternalVersion { get; set; }
}
