/// <summary>
/// 发送验证码REQ
/// </summary>
public class PersonVerifyCodeRequestData
{

    /// <summary>
    /// 手机号
    /// </summary>
    public string MobilePhoneNumber { get; set; }

    /// <summary>
    /// App ID
    /// </summary>
    public int AppID { get; set; }
}
