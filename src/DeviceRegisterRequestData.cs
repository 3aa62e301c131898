/// <summary>
/// 个人用户AppID
/// </summary>
public class DeviceRegisterRequestData
{
    /// <summary>
    /// Comes first in the class and has no summary of its own; the class summary describes it.
    /// </summary>
    public int AppID { get; set; }

    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }

    /// <summary>
    /// 邀请码
    /// </summary>
    public string InventationCode { get; set; }

    /// <summary>
    /// 设备ID
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }
}
