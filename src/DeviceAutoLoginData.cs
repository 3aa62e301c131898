/// <summary>
/// 设备自动登录
/// </summary>
public class DeviceAutoLoginResponseData  : defaultData 
{
    /// <summary>
    /// Result stays null when the login fails or the service sends no body.
    /// </summary>
    public DeviceAutoLoginResponseData()
    {

    }

    public DeviceAutoLoginResponseResultData   Result { get; set; }
}

/// <summary>
/// 设备自动登录
/// </summary>
public class DeviceAutoLoginResponseResultData
{
    /// <summary>
    /// LicenseStatus 0 means not activated, 1 means activated and 2 means expired. isCurrentLogin
    /// is an int rather than a bool, and it still binds because reading is case-insensitive.
    /// </summary>
    public DeviceAutoLoginResponseResultData()
    {

    }
    /// <summary>
    /// 激活状态（0未激活1已激活2已过期）
    /// </summary>
    public int LicenseStatus { get; set; }
    /// <summary>
    /// 是否能看所有款
    /// </summary>
    public bool IsProductModelQCTester { get; set; }

    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    public string Username { get; set; }

    /// <summary>
    /// 手机号码
    /// </summary>
    public string MobilePhoneNumber { get; set; }

    /// <summary>
    /// 邮箱
    /// </summary>
    public string EmailAddress { get; set; }

    /// <summary>
    /// 客户类型
    /// 1:个人玩家客户
    /// 2:普通企业客户
    /// 3:专属企业客户
    /// </summary>
    public int CustomerType { get; set; }

    /// <summary>
    /// 详细地址
    /// </summary>
    public string AddressDetail { get; set; }

    /// <summary>
    /// 头像URL
    /// </summary>
    public string ImageUrl { get; set; }

    /// <summary>
    /// 昵称
    /// </summary>
    public string NickName { get; set; }

    /// <summary>
    /// 企业ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    /// 企业名称
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    /// 公司类型
    /// 1.正常公司
    /// 2.家具卖场（家具卖场不能修改偏好信息）
    /// </summary>
    public int CompanyType { get; set; }

    /// <summary>
    /// 公司简介
    /// </summary>
    public string CompanyIntroduction { get; set; }

    /// <summary>
    /// 企业logo
    /// </summary>
    public string CompanyLogo { get; set; }

    /// <summary>
    /// 公司介绍中显示的企业LOGO 
    /// </summary>
    public string CompanyIpadLogoUrl { get; set; }
    /// <summary>
    /// 许可协议编号
    /// </summary>
    public string LicenseCode { get; set; }
    /// <summary>
    /// 过期时间
    /// </summary>
    public string ExpireDate { get; set; }

    /// <summary>
    /// 是否在方案征集中显示公司和介绍
    /// </summary>
    public bool IsCompanyIntroductionEnabled { get; set; }
    /// <summary>
    /// 公司介绍标题
    /// </summary>
    public string CompanyIntroductioinTitle { get; set; }

    /// <summary>
    /// 是否开启ipad用户统计功能
    /// </summary>
    public bool IsIPadStatisticsNeeded { get; set; }

    /// <summary>
    /// 角落广告
    /// </summary>
    public string UnReadingReminderUrls { get; set; }

    /// <summary>
    /// 个人版是否可以转换为ZXB专版
    /// </summary>
    public bool CanMigratingToCALVOVIK { get; set; }

    /// <summary>
    /// 未读提醒消息的个数(大于零则代表需要掉接口获取具体信息)
    /// </summary>
    public int ReminderUnReadCount { get; set; }

    /// <summary>
    /// 设置免费渲染的，如果出现渲染币不足提示提示消息需要提示设备的用户弹出免费时限
    /// </summary>
    public bool HasSetFreeRenderingFee { get; set; }
    /// <summary>
    /// 免费价格开始时间
    /// </summary>
    public string FreeRenderingFeeStartDate { get; set; }

    /// <summary>
    /// 免费价格结束时间
    /// </summary>
    public string FreeRenderingFeeEndDate { get; set; }

    /// <summary>
    /// 是否开启针对最低售价商品的折扣系数,开启的话,设置的显示价格 * {$MinSalePriceDiscount} 得到目标价格,显示这个
    /// </summary>
    public bool IsEnableMinSalePriceDiscount { get; set; }
    /// <summary>
    /// 最低价打折价
    /// </summary>
    public string MinSalePriceDiscount { get; set; }

    /// <summary>
    /// 客户端的PartnerCode
    /// </summary>
    public string PartnerCode { get; set; }

    /// <summary>
    /// 经销商专属版小程序的主登录账户
    /// </summary>
    public string DistributorCompanyName { get; set; }

    /// <summary>
    /// 个人/企业用户的可用范围--可以作为客户端展示样式依据
    /// </summary>
    public int CompanyRangeType { get; set; }

    /// <summary>
    /// 是否允许投稿
    /// </summary>
    public bool IsAllowPublishMiniMaterial { get; set; }

    /// <summary>
    /// 是否当前登陆客户
    /// </summary>
    public int isCurrentLogin { get; set; }
    /// <summary>
    /// 用户当前的使用类型
    /// </summary>
    public int CustomerCurrentRangeType { get; set; }

    /// <summary>
    /// 按位取支持的使用类型--GetCustomerInfo 中有该字段，未来只会往这个字段中添加
    /// </summary>
    public int[] CustomerSupportRangeTypes { get; set; }
}
