/// <summary>
/// 注册用户RESP
/// </summary>
public class PersonalRegisterResponseData : defaultData
{
    /// <summary>
    /// 登陆结果
    /// </summary>
    public DeviceAutoLoginResponseResultData Result { get; set; }


}
