using System.Collections.Generic;

/// <summary>
/// 获取小区名字列表请求数据
/// </summary>
public class GetHLLCommunityNamesRequestData
{
    public string ProvienceName { get; set; }

    public string CityName { get; set; }

    /// <summary>
    /// Part of a community name to look for.
    /// </summary>
    public string QueryCommunityName { get; set; }

    public int CustomerID { get; set; }

    public int DeviceType { get; set; }

    public int OSType { get; set; }

    public string Version { get; set; }

    public int InternalVersion { get; set; }
}

/// <summary>
/// 获取小区名字列表返回数据
/// </summary>
public class GetCommunityReponseResultData : defaultData
{
    public List<CommunityReponseData> Result { get; set; }
}

/// <summary>
/// 小区
/// </summary>
public class CommunityReponseData
{
    public string CommunityName { get; set; }

    public string ProvienceName { get; set; }

    public string CityName { get; set; }
}

/// <summary>
/// Location the host app reports for the phone.
/// </summary>
public class ReturnMobileLocationData : defaultData
{
    public MobileLocationData MobileLocationData { get; set; }
}

/// <summary>
/// 手机定位
/// </summary>
public class MobileLocationData
{
    public string ProvienceName { get; set; }

    public string CityName { get; set; }
}
