using System.Collections.Generic;

/// <summary>
/// 保存报价单请求数据 (version 2). The service answers defaultAddData.
/// </summary>
public class SaveQuotationOrder2VReqeustData
{
    public int Version { get; set; }

    public string GUID { get; set; }

    public int CustomerID { get; set; }

    /// <summary>
    /// File name, without extension, of the uploaded cover image; empty for a single item.
    /// </summary>
    public string CoverImageKey { get; set; }

    /// <summary>
    /// 是否提交财务审核
    /// </summary>
    public bool IsSendingFinanceAuditing { get; set; }

    public Client Client { get; set; }

    public List<DetailsData> Details { get; set; }

    public Payment Payment { get; set; }

    public Delivery Delivery { get; set; }

    public double FormulaTotalAmount { get; set; }

    public double TotalOriginalAmount { get; set; }

    /// <summary>
    /// 折扣系数; 1 when unchanged. Orders read back may carry none.
    /// </summary>
    public double? PriceDiscount { get; set; }

    public double FinalTotalAmount { get; set; }

    public int ProductTotalCount { get; set; }

    /// <summary>
    /// Kept as a string, as the other dates.
    /// </summary>
    public string CreatedTime { get; set; }

    public string Note { get; set; }
}

/// <summary>
/// 报价单客户
/// </summary>
public class Client
{
    public string GUID { get; set; }

    public string Name { get; set; }

    public string ContactName { get; set; }

    public string ContactPhoneNumber { get; set; }

    public string Category { get; set; }
}

/// <summary>
/// 报价单明细, one line per product and price.
/// </summary>
public class DetailsData
{
    public string SolutionGUID { get; set; }

    public string RoomGUID { get; set; }

    public string RoomName { get; set; }

    public bool IsCustomizedImage { get; set; }

    public int ProductID { get; set; }

    /// <summary>
    /// 0 when the product has no price ID.
    /// </summary>
    public int PriceID { get; set; }

    public string ProductName { get; set; }

    /// <summary>
    /// 规格
    /// </summary>
    public string ProductSpecification { get; set; }

    public string ProductMaterialDescription { get; set; }

    public string ProductUnit { get; set; }

    public string ProductImageUrl { get; set; }

    public int ProductCount { get; set; }

    /// <summary>
    /// 原价
    /// </summary>
    public double Price { get; set; }

    /// <summary>
    /// 修改后的单价
    /// </summary>
    public double ModifiedPrice { get; set; }

    /// <summary>
    /// ModifiedPrice / Price, 0 when Price is 0.
    /// </summary>
    public double PriceDiscount { get; set; }

    public double FormulaModifiledAmount { get; set; }
}

/// <summary>
/// 付款方式
/// </summary>
public class Payment
{
    public string MethodDescription { get; set; }

    public string PayerTypeDescription { get; set; }

    public string PaymentTermsCode { get; set; }

    public string PaymentTermsDescription { get; set; }
}

/// <summary>
/// 交货信息
/// </summary>
public class Delivery
{
    public string CountryName { get; set; }

    public string CountryCode { get; set; }

    public int ProvienceID { get; set; }

    public int CityID { get; set; }

    public string Address { get; set; }

    public int DeliveryTimeDay { get; set; }

    public string PackageTypeDescription { get; set; }
}

/// <summary>
/// 获取报价单列表请求数据
/// </summary>
public class GetQuotationOrdere2sRequestData
{
    public int CustomerID { get; set; }

    public string ClientGUID { get; set; }

    /// <summary>
    /// Finance auditing filter, sent as text ("2" from the client details panel).
    /// </summary>
    public string HasSubmitToFinanceAuditingFlag { get; set; }

    public int PageIndex { get; set; }

    public int PageSize { get; set; }
}

/// <summary>
/// 获取报价单列表返回数据; also the answer of the Excel export, which callers read as defaultAddData.
/// </summary>
public class GetQuotationOrderReponseData : defaultAddData
{
    public GetQuotationOrderReponseResultData Result { get; set; }
}

/// <summary>
/// One page of orders.
/// </summary>
public class GetQuotationOrderReponseResultData
{
    public int RecordCount { get; set; }

    public List<OrdersData> Orders { get; set; }
}

/// <summary>
/// An order as saved, together with its seller.
/// </summary>
public class OrdersData : SaveQuotationOrder2VReqeustData
{
    public Seller Seller { get; set; }
}

/// <summary>
/// 报价单销售方
/// </summary>
public class Seller
{
    public string CompanyName { get; set; }

    public string Nickname { get; set; }

    public string SellerPhoneNumber { get; set; }
}

/// <summary>
/// 导出报价单Excel请求数据
/// </summary>
public class ExportExcelRequestData
{
    public int CustomerID { get; set; }

    /// <summary>
    /// GUID of the order.
    /// </summary>
    public string GUID { get; set; }

    public string ReceivingEmailAddress { get; set; }

    public int ClientOSType { get; set; }
}

/// <summary>
/// 删除报价单请求数据
/// </summary>
public class DeleteQuotationOrdeRequest
{
    public int CustomerID { get; set; }

    public string GUID { get; set; }
}
