/// <summary>
/// 获取mini产品
/// </summary>
public class GetCustomerMiniProductsRequestData : defaultRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID;
    /// <summary>
    /// Page number to fetch; paired with PageSize.
    /// </summary>
    public int PageIndex;
    /// <summary>
    /// Number of items per page.
    /// </summary>
    public int PageSize;
}
