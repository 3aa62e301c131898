/// <summary>
/// 个人登录REP
/// </summary>
public class PersonalLoginResponseData : defaultData
{
    /// <summary>
    /// 结果
    /// </summary>
    public DeviceAutoLoginResponseResultData Result { get; set; } 
}
