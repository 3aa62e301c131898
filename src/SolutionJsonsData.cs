/*
 * Request and answer data for paging through the house layout solutions of a community. The
 * request names the province, city and community, the page wanted and the client's device, OS and
 * version. The answer wraps one page in defaultData's envelope; that page holds the record count
 * and the layouts.
 */
using System.Collections.Generic;

/// <summary>
/// 获取小区户型方案请求数据
/// </summary>
public class GetHLLSolutionJsonsRequestData
{
    public string ProvienceName { get; set; }

    public string CityName { get; set; }

    public string CommunityName { get; set; }

    public int PageIndex { get; set; }

    public int PageSize { get; set; }

    public int CustomerID { get; set; }

    /// <summary>
    /// This field and the three after it describe the calling client rather than the search.
    /// </summary>
    public int DeviceType { get; set; }

    public int OSType { get; set; }

    public string Version { get; set; }

    public int InternalVersion { get; set; }
}

/// <summary>
/// 获取小区户型方案返回数据
/// </summary>
public class SolutionJsonsReponseResultData : defaultData
{
    public SolutionJsonsReponseData Result { get; set; }
}

/// <summary>
/// One page of house layouts.
/// </summary>
public class SolutionJsonsReponseData
{
    /// <summary>
    /// Record count the service reports, given beside the single page in SolutionJsons.
    /// </summary>
    public int RecordCount { get; set; }

    public List<SolutionJsonsData> SolutionJsons { get; set; }
}

/// <summary>
/// 户型方案
/// </summary>
public class SolutionJsonsData
{
    public int ID { get; set; }

    public string HouseTypeDescription { get; set; }

    /// <summary>
    /// 建筑面积
    /// </summary>
    public double FloorAreaSquareMeter { get; set; }

    public string SolutionSmallImageUrl { get; set; }

    /// <summary>
    /// Layout as scanned.
    /// </summary>
    public string ScanedJsonUrl { get; set; }

    public string SolutionJsonUrl { get; set; }
}
