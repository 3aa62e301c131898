/// <summary>
/// 设备发送验信码RESP
/// </summary>
public class DeviceSendPhoneVerifyCodeReposneData : defaultAddData
{
    /// <summary>
    /// 结果
    /// </summary>
    public PersonVerifyCodeResponseResultData Result { get; set; }
}
