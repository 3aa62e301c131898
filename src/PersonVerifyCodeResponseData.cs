/// <summary>
/// 获取验证码的响应结果
/// </summary>
public class PersonVerifyCodeResponseResultData
{
    /// <summary>
    /// 标记是否是虚假
    /// </summary>
    public bool IsFake { get; set; }
    /// <summary>
    /// 验证码
    /// </summary>
    public string VerificationCode { get; set; }
}

/// <summary>
/// 获取验证码的响应数据结构
/// </summary>
public class PersonVerifyCodeResponseData : defaultData
{
    /// <summary>
    /// 验证码响应结果
    /// </summary>
    public PersonVerifyCodeResponseResultData Result { get; set; }
    
}
