using System;

/// <summary>
/// 用户添加收藏
/// </summary>
public class CustomerAddFavoriteRequestData
{
    /// <summary>
    /// Type 1 means a product and 2 means a design. ObjectID is the ID of the item with that type.
    /// </summary>
    public CustomerAddFavoriteRequestData()
    { 
    }

    /// <summary>
    /// 请求参数：用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 请求参数：添加收藏类型：1商品(Product)2方案(Solution)
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 请求参数：收藏对象ID
    /// </summary>
    public int ObjectID { get; set; }
}
