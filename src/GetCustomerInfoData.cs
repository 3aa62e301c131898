using System.Collections.Generic;
using System;


/// <summary>
/// 获取用户个人信息
/// </summary>
public class GetCustomerInfoRequestData
{
    /// <summary>
    /// DeviceType travels with CustomerID and reads as 0 when unset.
    /// </summary>
    public GetCustomerInfoRequestData()
    {

    }

    /// <summary>
    /// 请求参数:用户ID
    /// </summary>
    public int CustomerID { get; set; }
    //平台类型
    public int DeviceType { get; set; }
}

/// <summary>
/// 获取用户个人信息
/// </summary>
public class GetCustomerInfoReponseData : defaultData
{
	/// <summary>
	/// Result is a list even though a single customer is requested, so callers must handle an empty
	/// or null list.
	/// </summary>
	public GetCustomerInfoReponseData()
	{
		
	}

    public List<GetCustomerInfoData> Result { get; set; }
}

/// <summary>
/// 获取用户个人信息
/// </summary>
public class GetCustomerInfoData
{
    /// <summary>
    /// Provience and ProvienceID keep their spelling for binding. The region IDs are nullable, so
    /// "not set" stays null rather than 0.
    /// </summary>
    public GetCustomerInfoData()
    {

    }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// These profile fields have no descriptions and are mapped by exact name. The lowercase
    /// "weixin" still binds, because Newtonsoft.Json matches names case-insensitively when reading.
    /// </summary>
    public string Firstname { get; set; }

    public string Surname { get; set; }

    /// <summary>
    /// 红人div登录的账户
    /// </summary>
    public string Username { get; set; }

    public string MobilePhoneNumber { get; set; }

    public string EmailAddress { get; set; }

    public bool IsVerified { get; set; }

    public int Gender { get; set; }

    public string Birth { get; set; }

    public bool AllowNewsEmail { get; set; }

    public bool AllowSMSOffer { get; set; }

    public bool IsEmailAddressVerified { get; set; }

    public bool IsMobilePhoneVerified { get; set; }

    public int Type { get; set; }

    public string ImageUrl { get; set; }

    /// <summary>
    /// 红人div用户 毕业院校
    /// </summary>
    public string GraduateSchool { get; set; }

    /// <summary>
    /// 红人div用户 学历
    /// </summary>
    public string AcademicDegree { get; set; }

    /// <summary>
    /// 红人div用户 单位名
    /// </summary>
    public string WorkUnit { get; set; }

    /// <summary>
    /// 红人div用户  职位
    /// </summary>
    public string WorkPosition { get; set; }

    /// <summary>
    /// 红人div用户  认证
    /// </summary>
    public string Qualifications { get; set; }

    /// <summary>
    /// 红人div用户  擅长项目
    /// </summary>
    public string GoodAtProject { get; set; }

    /// <summary>
    /// 红人div用户  个人介绍
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 红人div用户  设计专长
    /// </summary>
    public string DesignExpertise { get; set; }

    /// <summary>
    /// 红人div用户  设计价格
    /// </summary>
    public string DecorationPrices { get; set; }

    /// <summary>
    /// 省份名称
    /// </summary>
    public string Provience { get; set; }

    /// <summary>
    /// 省份ID
    /// </summary>
    public int? ProvienceID { get; set; }

    /// <summary>
    /// 城市名称
    /// </summary>
    public string City { get; set; }

    /// <summary>
    /// 城市ID
    /// </summary>
    public int? CityID { get; set; }

    /// <summary>
    /// 地区名称
    /// </summary>
    public string Area { get; set; }

    /// <summary>
    /// 地区ID
    /// </summary>
    public int? AreaID { get; set; }

    /// <summary>
    /// 街道名称
    /// </summary>
    public string Town { get; set; }

    /// <summary>
    /// 街道ID
    /// </summary>
    public int? TownID { get; set; }

    /// <summary>
    /// 详细地址
    /// </summary>
    public string AddressDetail { get; set; }

    public string NickName { get; set; }

    public string QQ { get; set; }

    public string PlatformType { get; set; }

    public string weixin { get; set; }

    public string Sign { get; set; }

    public int? CompanyID { get; set; }

    public string CompanyName { get; set; }

    /// <summary>
    /// 个人/企业用户公司类型--正常/家居卖场
    /// </summary>
    public int CompanyType { get; set; }

    /// <summary>
    /// 个人的公司LOGO
    /// </summary>
    public string PersonalCompanyLogoUrl { get; set; }

    /// <summary>
    /// 个人的公司名
    /// </summary>
    public string PersonalCompanyName { get; set; }

    /// <summary>
    /// 红人div用户 邀请码
    /// </summary>
    public string YZAppInvitationCode { get; set; }

    /// <summary>
    /// MemberShipExpiredOn and the other dates are kept as strings, so any date parsing and its
    /// format are left to the caller.
    /// </summary>
    public string LicenseCode { get; set; }

    /// <summary>
    /// 会员过期时间
    /// </summary>
    public string MemberShipExpiredOn { get; set; }

    /// <summary>
    /// 上一次购买会员时间
    /// </summary>
    public string LatestBuyingMemberLicenseTime { get; set; }

    /// <summary>
    /// 是否允许投稿
    /// </summary>
    public bool IsAllowPublishMiniMaterial { get; set; }

    /// <summary>
    /// 是否会员若已过期
    /// </summary>
    public bool IsMemberShipExpired { get; set; }

    /// <summary>
    /// 公司类型
    /// </summary>
    public int CompanyType2 { get; set; }

    /// <summary>
    /// 公司拥有的使用范围
    /// </summary>
    public int CompanyRangeType { get; set; }

    /// <summary>
    /// 经销商专属版小程序的主登录账户
    /// </summary>
    public string DistributorCompanyName { get; set; }

    /// <summary>
    /// PartnerCode
    /// </summary>
    public string PartnerCode { get; set; }

    /// <summary>
    /// 红人div用户 是否YZ会员过期
    /// </summary>
    public bool IsYZAppMemberShipExpired { get; set; }

    /// <summary>
    /// 红人div用户 YZ会员过期时间
    /// </summary>
    public string YZAppMemberShipExpiredOn { get; set; }

    /// <summary>
    /// 按位取支持的使用类型--GetCustomerInfo 中有该字段，未来只会往这个字段中添加
    /// </summary>
    public int[] CustomerSupportRangeTypes { get; set; }
}
