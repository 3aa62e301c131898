using System.Collections.Generic;

/// <summary>
/// 获取产品分类线索请求数据
/// </summary>
public class CategoryMetaRequestData
{
    public int CustomerID { get; set; }

    /// <summary>
    /// 用途
    /// </summary>
    public int PurposeType { get; set; }

    public int ClientOSType { get; set; }

    /// <summary>
    /// Null for all menus.
    /// </summary>
    public int? ClientMenuID { get; set; }
}

/// <summary>
/// 获取产品分类线索返回数据
/// </summary>
public class CategoryMetaReponseData : defaultData
{
    public CategoryMetaReponseResultData Result { get; set; }
}

/// <summary>
/// Filter values of every category: each list holds one entry per category.
/// </summary>
public class CategoryMetaReponseResultData
{
    /// <summary>
    /// Style names per category, in the same shape as the brand names.
    /// </summary>
    public List<BrandNamesData> Styles { get; set; }

    public List<BrandNamesData> BrandNames { get; set; }

    /// <summary>
    /// Material names per category, in the same shape as the brand names.
    /// </summary>
    public List<BrandNamesData> Materials { get; set; }

    /// <summary>
    /// Spelled as the service names it.
    /// </summary>
    public List<CategoryPriceRangesData> PriceRangs { get; set; }

    public List<CategoryProductExtraData> ProductExtraData { get; set; }

    public List<CategoryBrandSeriesData> BrandSeries { get; set; }
}

/// <summary>
/// Names of one category.
/// </summary>
public class BrandNamesData
{
    public int CategoryID { get; set; }

    public List<string> Names { get; set; }
}

/// <summary>
/// Price ranges of one category; each range is shaped as the client menu's.
/// </summary>
public class CategoryPriceRangesData
{
    public int CategoryID { get; set; }

    public List<ClientMeunFilterPriceRangesData> PriceRanges { get; set; }
}

/// <summary>
/// Extra attributes of one category.
/// </summary>
public class CategoryProductExtraData
{
    public int CategoryID { get; set; }

    public List<ProductExtraDatasData> ExtraDatas { get; set; }
}

/// <summary>
/// One extra attribute and the values it can take.
/// </summary>
public class ProductExtraDatasData
{
    /// <summary>
    /// Sent back as ExtraValue.ExtraConfID.
    /// </summary>
    public int ConfID { get; set; }

    public string Description { get; set; }

    public List<string> Values { get; set; }
}

/// <summary>
/// Brands of one category with their series.
/// </summary>
public class CategoryBrandSeriesData
{
    public List<ClientMeunFilterBrandAndSeriesData> Brands { get; set; }
}
