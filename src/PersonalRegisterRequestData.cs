/// <summary>
/// 注册用户REQ
/// </summary>
public class PersonalRegisterRequestData
{

    /// <summary>
    /// 手机验证码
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
    /// <summary>
    /// 公司ID
    /// </summary>
    public int CompanyID { get; set; }
}
