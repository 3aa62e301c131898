/// <summary>
/// 设备登陆RESP
/// </summary>
public class MutilDeviceLoginReponseData : defaultAddData
{
    /// <summary>
    /// 设备登陆结果
    /// </summary>
    public MutilDeviceLoginReponseResultData Result { get; set; }
}
/// <summary>
/// Login result. The same shape holds user, license, company, membership and permission-range data.
/// </summary>
public class MutilDeviceLoginReponseResultData
{
    /// <summary>
    /// 设计师ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    public string Username { get; set; }

    /// <summary>
    /// 收货地址详情
    /// </summary>
    public string AddressDetail { get; set; }

    /// <summary>
    /// 图片Url
    /// </summary>
    public string ImageUrl { get; set; }

    /// <summary>
    /// 身份类型
    /// </summary>
    public int? IdentityType { get; set; }

    /// <summary>
    /// 用户昵昵
    /// </summary>
    public string NickName { get; set; }

    /// <summary>
    /// 手机号码
    /// </summary>
    public string PhoneNumber { get; set; }

    /// <summary>
    /// 授权码
    /// </summary>
    public string LicenseCode { get; set; }

    /// <summary>
    /// 过期曰期
    /// </summary>
    public string LicenseExpireDate { get; set; }

    /// <summary>
    /// 公司ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    ///公司名字
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    ///公司种类
    /// </summary>
    public int CompanyType { get; set; }

    /// <summary>
    ///公司介绍
    /// </summary>
    public string CompanyIntroduction { get; set; }

    /// <summary>
    ///公司logo
    /// </summary>
    public string CompanyLogo { get; set; }

    /// <summary>
    ///ipad公司logo
    /// </summary>
    public string CompanyIpadLogoUrl { get; set; }

    /// <summary>
    ///是否启用公司介绍
    /// </summary>
    public bool IsCompanyIntroductionEnabled { get; set; }

    /// <summary>
    ///公司介绍标题
    /// </summary>
    public string CompanyIntroductioinTitle { get; set; }

    /// <summary>
    ///是否启用销售后最低折扣
    /// </summary>
    public bool IsEnableMinSalePriceDiscount { get; set; }

    /// <summary>
    ///销售后最低折扣
    /// </summary>
    public double? MinSalePriceDiscount { get; set; }

    /// <summary>
    ///合作伙伴码
    /// </summary>
    public string PartnerCode { get; set; }

    /// <summary>
    ///经销商公司名称
    /// </summary>
    public string DistributorCompanyName { get; set; }

    /// <summary>
    ///模型qc状态
    /// </summary>
    public bool IsProductModelQCTester { get; set; }

    /// <summary>
    /// 会员到期时间
    /// </summary>
    public string YZAppMemberShipExpiredOn { get; set; }

    /// <summary>
    /// 会员是否过期
    /// </summary>
    public bool IsYZAppMemberShipExpired { get; set; }

    /// <summary>
    ///客户现有的权限范围
    /// </summary>
    public int CustomerCurrentRangeType { get; set; }

    /// <summary>
    ///客户现有的所有权限范围
    /// </summary>
    public int[] CustomerSupportRangeTypes { get; set; }
}
