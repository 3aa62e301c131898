/// <summary>
/// 修改用户个人信息
/// </summary>
public class UpdateCustomerInfoRequestData
{
    /// <summary>
    /// Nickname is cased differently from NickName in GetCustomerInfoData. This matters only for
    /// the serialized request, which uses the name exactly as written.
    /// </summary>
    public UpdateCustomerInfoRequestData()
    {

    }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 用户昵称
    /// </summary>
    public string Nickname { get; set; }

    /// <summary>
    /// 公司名称 
    /// </summary>
    public string PersonalCompanyName { get; set; }
    /// <summary>
    /// 个人公司Logo存储OSS的Key
    /// </summary>
    public string PersonalCompanyLogoKey { get; set; }

    /// <summary>
    /// 客户头像存储OSS的Key
    /// </summary>
    public string PersonalHeadImageKey { get; set; }
}

/// <summary>
/// 修改用户个人信息
/// </summary>
public class UpdateCustomerInfoReponseResultData : defaultData  
{
    /// <summary>
    /// The update returns nothing beyond the fields in defaultData.
    /// </summary>
    public UpdateCustomerInfoReponseResultData()
    {

    }
}
