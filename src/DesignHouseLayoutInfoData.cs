/// <summary>
/// 最新户型信息
/// </summary>
public class DesignHouseLayoutInfoData
{
    /// <summary>
    ///  当前版本
    /// </summary>
    public int ProvideVersion { get; set; }
    /// <summary>
    /// 当前户型地址
    /// </summary>
    public string Location { get; set; }
    /// <summary>
    /// 小区名称
    /// </summary>
    public string CommunityName { get; set; }
    /// <summary>
    /// 原始数据地址
    /// </summary>
    public string ScanningJsonUrl { get; set; }
    /// <summary>
    /// 户型图数据地址
    /// </summary>
    public string ScanningToHouseLayoutJsonUrl { get; set; }
    /// <summary>
    /// 扫描id
    /// </summary>
    public string ScanningID { get; set; }
    /// <summary>
    /// 手机扫描才有 1为俯视图 2为立体图
    /// </summary>
    public int mobileSelectDrawType { get; set; }
}

/// <summary>
/// A public field rather than a property, so serializers that only handle properties will skip it.
/// </summary>
public class DesingInfoData
{
    public int CompanyRangeType;
}
