/// <summary>
/// 获取菜单请求实体
/// </summary>
public class GetClientMenuMateRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 用途类型  
    /// </summary>
    public int PurposeType { get; set; }

    /// <summary>
    /// 客户操作系统
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 客户设备类型
    /// </summary>
    public int DeviceType { get; set; }
}
