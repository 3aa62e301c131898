using System.Collections.Generic;

/// <summary>
/// 获取升级收费配置返回数据
/// </summary>
public class GetUpgradeFeeConfsReponseResultData : defaultData
{
    /// <summary>
    /// One entry per membership period offered.
    /// </summary>
    public List<GetUpgradeFeeConfsReponseData> Result { get; set; }
}

/// <summary>
/// 升级收费配置
/// </summary>
public class GetUpgradeFeeConfsReponseData
{
    /// <summary>
    /// Period code sent back when asking for the payment QR code.
    /// </summary>
    public int PeriodType { get; set; }

    public string Title { get; set; }

    public string TitleImageUrl { get; set; }

    /// <summary>
    /// 费用
    /// </summary>
    public double FeeAmount { get; set; }

    /// <summary>
    /// 赠送渲染币数量
    /// </summary>
    public int FreeRenderAmount { get; set; }
}
