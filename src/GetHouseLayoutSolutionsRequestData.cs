using System.Collections.Generic;

/// <summary>
/// 获取方案
/// </summary>
public class GetHouseLayoutSolutionsRequestData
{
    /// <summary>
    /// 方案名字
    /// </summary>
    public string SolutionName { get; set; }

    /// <summary>
    /// 登录客户ID
    /// </summary>
    public int LoginCustomerID { get; set; }

    /// <summary>
    /// 方案客户ID 可选 为null主找方案的拥有者都是谁
    /// </summary>
    public int? SolutionCustomerID { get; set; }

    /// <summary>
    /// 权限类型集合  0:个人方案，1：公共方案，2：公司内部方案
    /// </summary>
    public int[] SolutionAuthorityTypes { get; set; }

    /// <summary>
    /// 方案状态
    /// </summary>
    public int[] Status { get; set; }

    /// <summary>
    /// 排序 取值：OrderTypeEnum
    /// </summary>
    public int OrderBy { get; set; }

    /// <summary>
    /// 降序
    /// </summary>
    public bool IsOrderByDescending { get; set; }

    /// <summary>
    /// 只显示客户收藏的
    /// </summary>
    public bool IsOlnyCustomerFavorite { get; set; }

    /// <summary>
    /// 获取客户下的所有方案如果true则为客户下的所有方案 
    /// </summary>
    public bool IsListCustomerAllSolutions { get; set; }

    /// <summary>
    /// 页大小
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// 页码
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// 提供者的类型 01 表示个人方案        ,3表示 yz ios 云设计师方案    ,5表示 zx ipad 用户方案        ,6云openapi方案 7展厅--9
    /// </summary>
    public int? ProviderType { get; set; }
}

/// <summary>
/// 获取方案数据响应重构类
/// </summary>
public class GetHouseLayoutSolutionResponseData
{
    /// <summary>
    /// 方案总数
    /// </summary>
    public int RecordCount { get; set; }

    /// <summary>
    /// 方案List
    /// </summary>
    public List<GetHouseLayoutMutiData> Solutions { get; set; }
}


/// <summary>
/// Envelope for the solution list. Solutions holds one page, and RecordCount is the total across
/// pages.
/// </summary>
public class GetHouseLayoutSolutionResponseResultData : defaultData
{
    /// <summary>
    /// 响应结果
    /// </summary>
    public GetHouseLayoutSolutionResponseData Result { get; set; }
}
