/// <summary>
/// 设备发送验证码REQ
/// </summary>
public class DeviceSendPhoneVerifyCodeRequestData
{

    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 业务编码
    /// </summary>
    public string BusinessCaseCode { get; set; }

    /// <summary>
    /// APPID
    /// </summary>
    public int AppID { get; set; }
}
