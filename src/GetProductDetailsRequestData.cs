using System.Collections.Generic;

/// <summary>
/// 获取产品详情请求结构类
/// </summary>
public class GetProductDetailsRequestData : defaultRequestData
{
    /// <summary>
    /// Customer the detail query is made for. Product IDs are sent as strings here, although
    /// ServiceResponseProductData.ID is an int.
    /// </summary>
    public int CustomerID;
    /// <summary>
    /// 要获取的产品ID集合
    /// </summary>
    public List<string> ProductIDs;

    
}
