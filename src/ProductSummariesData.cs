using System.Collections.Generic;

/// <summary>
/// 获取产品简略数据返回数据 (request: GetProductsRequestData)
/// </summary>
public class ProductSummariesReponseData : defaultData
{
    public ProductSummariesReponseResultData Result { get; set; }
}

/// <summary>
/// One page of product summaries.
/// </summary>
public class ProductSummariesReponseResultData
{
    public int RecordCount { get; set; }

    public List<ProductSummariesData> Products { get; set; }
}

/// <summary>
/// 产品简略数据
/// </summary>
public class ProductSummariesData
{
    public int ID { get; set; }

    public string Title { get; set; }

    public double DefaultFinallyPrice { get; set; }

    /// <summary>
    /// 划线价
    /// </summary>
    public double DefaultCrossedPrice { get; set; }

    public string MiddleImageURL { get; set; }
}
