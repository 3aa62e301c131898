/// <summary>
/// 产品类目REQ
/// </summary>
public class ProductCategoryABCsRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 用户选择场景 0:（家） 1：（方寸） 取值：PurposeType
    /// </summary>
    public int PurposeType { get; set; }

    /// <summary>
    /// 是否材质
    /// </summary>
    public string IsMaterial { get; set; }

    /// <summary>
    /// iPad版本，此为必填项 
    /// </summary>
    public int ClientOSType { get; set; }
}
