public class GetRenderCoinRequestData
{
    /// <summary>
    /// CustomerID and ClientOSType are sent as set. Unset values go out as 0.
    /// </summary>
    public GetRenderCoinRequestData()
    {
        
    }
    /// <summary>
    /// 个人客户ID
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 客户端类型
    /// </summary>
    public int ClientOSType { get; set; }
}

/// <summary>
/// The balance comes in scaled by 100, so divide by 100 before showing it. For example, Result 1250
/// means 12.50 coins.
/// </summary>
public class GetRenderCoinReponseData : defaultData  
{
	public GetRenderCoinReponseData()
	{
		
	}

    /// <summary>
    /// 返回结果,接口中所有的渲染币均为 真实价值数 * 100
    /// </summary>
    public double Result { get; set; }
}
