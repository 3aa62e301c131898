/// <summary>
/// 更新客户千幅或万幅请求数据
/// </summary>
public class RangeTypeRequestData
{
    /// <summary>
    /// Customer whose range type is changed.
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// Range type the customer is switched to.
    /// </summary>
    public int ToRangeType { get; set; }
}
