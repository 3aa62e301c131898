/// <summary>
/// 创建客户端业主响应实体
/// </summary>
public class CreateCustomResponseData : defaultData
{
    /// <summary>
    /// 业主ID 唯一
    /// </summary>
    public int Result { get; set; }
}
