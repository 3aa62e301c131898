/// <summary>
/// 激活许可协议接口请求数据
/// </summary>
public class BindLicenseRequestData
{
    /// <summary>
    /// All the string fields go out as null when unset. DeviceType and AppID go out as 0.
    /// </summary>
    public BindLicenseRequestData()
    {
        
    }


    /// <summary>
    /// 手机号
    /// </summary>
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 许可码
    /// </summary>
    public string LicenseCode { get; set; }

    /// <summary>
    /// 设备ID
    /// </summary>
    public string DeviceID { get; set; }

    /// <summary>
    /// 验证码
    /// </summary>
    public string VerifyCode { get; set; }
    /// <summary>
    /// 客户端类型
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 使用平台
    /// </summary>
    public int AppID { get; set; }
}

/// <summary>
/// 激活许可协议接口返回数据Result
/// </summary>
public class BindLicenseReponseReultData : defaultData  
{
    /// <summary>
    /// 登陆返回数据结果集
    /// </summary>
	public DeviceAutoLoginResponseResultData Result { get; set; }
}
