using System.Collections.Generic;
using System;

/// <summary>
/// 删除用户收藏--请求数据
/// </summary>
public class DelFavoriteRequestData
{
    /// <summary>
    /// 收藏的类型id
    /// </summary>
    public int objectID { get; set; }
    /// <summary>
    /// 收藏的类型 1商品 2方案
    /// </summary>
    public int objectType { get; set; }
    /// <summary>
    /// （可选）用户编号,如果是经销商用户可以删除其他指定用户
    /// </summary>
    public int customerID { get; set; }
}

/// <summary>
/// 删除用户收藏--回复数据
/// </summary>
public class DelFavoriteResponeData
{
    /// <summary>
    /// 执行成功的列表
    /// </summary>
    public List<DelResutInfoData> resultInfo { get; set; }

    /// <summary>
    /// 操作结果
    /// </summary>
    public DelFavoriteActionResultData ActionResult { get; set; }
}

/// <summary>
/// 执行成功的数据对象
/// </summary>
public class DelResutInfoData
{
    /// <summary>
    /// 收藏ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 删除是否成功标识,1执行成功,0执行失败
    /// </summary>
    public int count { get; set; }

    /// <summary>
    /// 收藏的类型
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 收藏的类型名称
    /// </summary>
    public string TypeName { get; set; }
}

/// <summary>
/// 接口数据响应结果描述
/// </summary>
public class DelFavoriteActionResultData
{
    /// <summary>
    /// 响应编码
    /// 1:成功
    /// 0:失败
    /// </summary>
    public string Result { get; set; }

    /// <summary>
    /// 失败的原因或成功时候的其他提示信息、日志
    /// </summary>
    public string Message { get; set; }
}
