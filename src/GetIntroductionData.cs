/// <summary>
/// 获取企业简介请求数据
/// </summary>
public class GetIntroductionRequestData
{
    public int CustomerID { get; set; }

    public int ClientOSType { get; set; }
}

/// <summary>
/// 获取企业简介返回数据. Callers read only the envelope.
/// </summary>
public class GetIntroductionReponseData : defaultData
{
}
