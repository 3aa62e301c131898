/// <summary>
/// 客户端业主响应结果
/// </summary>
public class ClientData
{
  
    /// <summary>
    /// 客户端生成的Guid 保证离线生成不会重复
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 分类
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// 房间名称
    /// </summary>
    public string HouseName { get; set; }

    /// <summary>
    /// 房间地址
    /// </summary>
    public string HouseAddress { get; set; }

    /// <summary>
    /// 房间面积
    /// </summary>
    public int HouseAreaSquareMeter { get; set; }

    /// <summary>
    /// 房间类型
    /// </summary>
    public string HouseType { get; set; }

    /// <summary>
    /// 微信
    /// </summary>
    public string WeiXin { get; set; }


    /// <summary>
    /// 手机号码
    /// </summary>
    public string PhoneNumber { get; set; }


    /// <summary>
    /// 提醒时间
    /// </summary>
    public string ReminderTime { get; set; }


    /// <summary>
    /// 提醒内容
    /// </summary>
    public string ReminderContent { get; set; }


    /// <summary>
    /// Creation time kept as a string.
    /// </summary>
    public string CreatedOn { get; set; }


    /// <summary>
    ///国家
    /// </summary>
    public string Country { get; set; }


    /// <summary>
    /// 省份
    /// </summary>
    public string Provience { get; set; }


    /// <summary>
    /// 城市
    /// </summary>
    public string City { get; set; }

    /// <summary>
    ///联系人/住户姓名
    /// </summary>
    public string ContactName { get; set; }
}
