/// <summary>
/// 发送激活码请求数据
/// </summary>
public class SendPhoneRequestData
{
    /// <summary>
    /// AppID is sent as 0 if it is not set.
    /// </summary>
    public SendPhoneRequestData()
    { 
    
    }
    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }
    /// <summary>
    /// 应用平台
    /// </summary>
    public int AppID { get; set; }
}

/// <summary>
/// 发送激活码数据返回
/// </summary>
public class SendPhoneReponseResultData : defaultData  
{
    /// <summary>
    /// Result stays null if the service returns no body.
    /// </summary>
    public SendPhoneReponseResultData()
    {
        
    }
    public SendPhoneCodeReponseData Result { get; set; }
}

/// <summary>
/// 发送激活码数据返回
/// </summary>
public class SendPhoneCodeReponseData
{
    /// <summary>
    /// When IsFake is true, VerificationCode carries the code so that the prompt can show it.
    /// </summary>
    public SendPhoneCodeReponseData()
    {

    }
    /// <summary>
    /// 是否为假验证码
    /// </summary>
    public bool IsFake { get; set; }
    /// <summary>
    /// 接口对应的验证码，方便弹出提示时获取验证码
    /// </summary>
    public string VerificationCode { get; set; }
}
