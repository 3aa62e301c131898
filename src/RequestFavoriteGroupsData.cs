using System.Collections.Generic;

/// <summary>
/// 添加收藏夹请求数据: the groups of a favorite and the products in them. The service answers
/// FavoriteGroupsReponseResultData.
/// </summary>
public class RequestFavoriteGroupsData
{
    public int CustomerID { get; set; }

    public List<RequestGroupsData> Groups { get; set; }

    public List<RequestGroupsProductsData> Products { get; set; }
}

/// <summary>
/// A furniture group, as HouseGroupProduct holds it.
/// </summary>
public class RequestGroupsData
{
    public string GUID { get; set; }

    public string ParentGUID { get; set; }

    /// <summary>
    /// 1 for a top group; only those carry ImageKey.
    /// </summary>
    public int Level { get; set; }

    public string key { get; set; }

    /// <summary>
    /// File name, without extension, of the uploaded group image.
    /// </summary>
    public string ImageKey { get; set; }

    public double angel { get; set; }

    public string coordinate { get; set; }

    public string FlipStatus { get; set; }

    public string realSize { get; set; }

    /// <summary>
    /// HouseGroupProduct.FavoriteGroupGUID.
    /// </summary>
    public string GroupRelaionGUID { get; set; }
}

/// <summary>
/// A product of a group, as RoomProductDto holds it, with the text IDs turned into numbers.
/// </summary>
public class RequestGroupsProductsData
{
    public string GUID { get; set; }

    public string GroupGUID { get; set; }

    public int productID { get; set; }

    public int productRootID { get; set; }

    public int productCompanyID { get; set; }

    public int productPriceID { get; set; }

    public int PriceOptionDetailID { get; set; }

    public string PriceOptionalDetailGUID { get; set; }

    public int categoryID { get; set; }

    public int ModelID { get; set; }

    public int MakeupID { get; set; }

    public int RelationProductID { get; set; }

    public double price { get; set; }

    public double angle { get; set; }

    public string coordinate { get; set; }

    public string FlipStatus { get; set; }

    public double marginFloor { get; set; }

    public string originalSize { get; set; }

    public string realSize { get; set; }

    public double lightness { get; set; }

    public double lightRange { get; set; }

    public bool isMaterial { get; set; }

    public bool isPendant { get; set; }

    public int isUserCreate { get; set; }

    public bool productOverdue { get; set; }

    public string ProductDtoTextureURL { get; set; }
}
