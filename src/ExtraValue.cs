/// <summary>
/// 产品额外属性
/// </summary>
public class ExtraValue
{

    /// <summary>
    /// 值集合
    /// </summary>
    public string[] Values;

    /// <summary>
    /// 扩展配置ID
    /// </summary>
    public int ExtraConfID;
}
