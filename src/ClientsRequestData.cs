/// <summary>
/// 获取客户
/// </summary>
public class ClientsRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 关键词
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// 分页大小
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// 分页者标
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// OS类型
    /// </summary>
    public int ClientOSType { get; set; }
}
