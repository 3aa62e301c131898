/// <summary>
/// 创建客户端业主请求实体
/// </summary>
public class CreateCustomRequestData
{
    /// <summary>
    /// 创建客户端业主端 请求的数据
    /// </summary>
    public ClientData ClientData { get; set; }

    /// <summary>
    /// 客户端OS类型
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }
}
