/// <summary>
/// 请求各种无限个性化包增值服务基本配置信息URL请求数据
/// </summary>
public class GetUpgradeFeeConfsRequestData
{
    /// <summary>
    /// OSType is nullable and separate from ClientOSType. 1 means Android, 2 iOS and 3 Windows.
    /// ReturnNotOnlyOneYear defaults to false.
    /// </summary>
    public GetUpgradeFeeConfsRequestData()
    {
        
    }
    /// <summary>
    /// 客户编号
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 客户端类型
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 返回的数据中是否包含：非正常年费，默认false
    /// </summary>
    public bool ReturnNotOnlyOneYear { get; set; }

    /// <summary>
    /// 操作系统类型
    /// 1:Android
    /// 2:iOS
    /// 3:Windows
    /// </summary>
    public int? OSType { get; set; }
}
