using System.Collections.Generic;

/// <summary>
/// 我的渲染币--查询渲染币历史记录
/// </summary>
public class GetCustomerCoinHistoryRequestData
{
    /// <summary>
    /// IsNeedSummaryAmounts and ChangeTypeFlag are nullable. Left null, they are still sent as JSON
    /// nulls by default unless the serializer settings skip nulls.
    /// </summary>
    public GetCustomerCoinHistoryRequestData()
    {

    }

    /// <summary>
    /// 个人客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 页码
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// 页面数量
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// 是否需要流水汇总信息(是否需要本次查询涉及的统计数据(总消费,总充值,总提成),-1: 由接口服务器判断, 0: 不需要, 1: 需要
    /// </summary>
    public int? IsNeedSummaryAmounts { get; set; }

    /// <summary>
    /// 变动类型 -1: 查全部, 0: 查消费, 1: 查充值, 2: 查提成
    /// </summary>
    public int? ChangeTypeFlag { get; set; }


    /// <summary>
    /// 客户端类型
    /// </summary>
    public int ClientOSType { get; set; }
}

/// <summary>
/// 我的渲染币--查询渲染币历史记录
/// </summary>
public class GetCoinCostHistoryReponseResultData : defaultData  
{
    public GetCoinCostHistoryReponseResultData()
    {

    }

    /// <summary>
    /// Result holds both the paged change items and the optional summary totals.
    /// </summary>
    public CoinCostHistoryReponseData   Result { get; set; }
}

/// <summary>
/// 我的渲染币--查询渲染币历史记录
/// </summary>
public class CoinCostHistoryReponseData
{
    public CoinCostHistoryReponseData()
    {

    }

    /// <summary>
    /// SummaryAmounts can be null when the request asked for no summary, that is, when
    /// IsNeedSummaryAmounts is 0.
    /// </summary>
    public CoinRecordItems   ChangeItems { get; set; }

    public CoinSumamary  SummaryAmounts { get; set; }
}

/// <summary>
/// 我的渲染币--查询渲染币历史记录
/// </summary>
public class CoinRecordItems
{
    public CoinRecordItems()
    {

    }

    /// <summary>
    /// RecordCount is the total number of matching records, while Items holds only the requested
    /// page.
    /// </summary>
    public int RecordCount { get; set; }
    public List<CoinRecordData> Items { get; set; }
}

/// <summary>
/// 我的渲染币--查询渲染币历史记录
/// </summary>
public class CoinRecordData
{
    /// <summary>
    /// Each record should satisfy AfterBalance = BeforeBalance + ChangeAmount, with ChangeAmount
    /// signed. For example, a balance of 500 with a change of -120 gives 380, and all three values
    /// use the same scaled units.
    /// </summary>
    public CoinRecordData()
    {

    }

    /// <summary>
    /// 记录时间
    /// </summary>
    public string CreatedOn { get; set; }

    /// <summary>
    /// 渲染币变动的类型，消费为3100099；充值为3000109
    /// </summary>
    public int ChangeType { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string Note { get; set; }

    /// <summary>
    /// 关联信息
    /// </summary>
    public string Reference { get; set; }

    /// <summary>
    /// 变动之前的渲染币余额
    /// </summary>
    public double BeforeBalance { get; set; }

    /// <summary>
    /// 含正负号的提成金额（消费和提成时为负数，充值时为正数）
    /// </summary>
    public double ChangeAmount { get; set; }

    /// <summary>
    /// 变动之后的渲染币余额
    /// </summary>
    public double AfterBalance { get; set; }
}

/// <summary>
/// The "Sumamary" spelling is used only as a type name and does not affect binding. These totals
/// are in the same units as the balances in CoinRecordData.
/// </summary>
public class CoinSumamary
{
    public CoinSumamary()
    {

    }

    /// <summary>
    /// 账户余额
    /// </summary>
    public double CurrentBalance { get; set; }

    /// <summary>
    /// 累计充值
    /// </summary>
    public double TotalBuyAmount { get; set; }

    /// <summary>
    /// 累计消费
    /// </summary>
    public double TotalUsedAmount { get; set; }

    /// <summary>
    /// 累计进账
    /// </summary>
    public double TotalMakingAmount { get; set; }
}
