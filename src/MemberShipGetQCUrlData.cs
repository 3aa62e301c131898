/// <summary>
/// 请求支付二维码请求数据
/// </summary>
public class MemberShipGetQCUrlRequestData : defaultRequestData
{
    public int CustomerID { get; set; }

    public string LicenseCode { get; set; }

    /// <summary>
    /// PeriodType of the chosen fee configuration.
    /// </summary>
    public int PeriodType { get; set; }
}

/// <summary>
/// 请求支付二维码返回数据
/// </summary>
public class MemberShipGetQCUrlReponseResultData : defaultData
{
    public MemberShipGetQCUrlReponseData Result { get; set; }
}

/// <summary>
/// 支付二维码和支付状态查询地址
/// </summary>
public class MemberShipGetQCUrlReponseData
{
    /// <summary>
    /// Image of the QR code to scan.
    /// </summary>
    public string QCUrl { get; set; }

    /// <summary>
    /// Polled first; answers QCReponseResultData.
    /// </summary>
    public string ProcessQueryUrl { get; set; }

    /// <summary>
    /// Polled after ProcessQueryUrl reports status 1; answers QCReponseResultData.
    /// </summary>
    public string ProcessManualQueryUrl { get; set; }
}

/// <summary>
/// Answer of the payment status query addresses. It has its own envelope (IsSuccess, JsonResult),
/// not the one of defaultData.
/// </summary>
public class QCReponseResultData
{
    public bool IsSuccess { get; set; }

    public QCReponseData JsonResult { get; set; }
}

/// <summary>
/// 支付状态
/// </summary>
public class QCReponseData
{
    /// <summary>
    /// 0 scanned, 1 paid, 5 request error.
    /// </summary>
    public int Status { get; set; }

    public string StatusDescription { get; set; }

    /// <summary>
    /// Set once the payment went through.
    /// </summary>
    public QCTransResultData TransResult { get; set; }
}

/// <summary>
/// 支付结果
/// </summary>
public class QCTransResultData
{
    /// <summary>
    /// New membership end, kept as a string like the other dates.
    /// </summary>
    public string MemberShipExpriedOn { get; set; }
}
