using System.Collections.Generic;

/// <summary>
/// 商品分类配置-返回数据
/// </summary>
public class CategoryConfigResponseData
{
    /// <summary>
    /// This response carries its own ActionResult instead of deriving from defaultData.
    /// </summary>
    public CategoryConfigResponseData()
    {

    }

    /// <summary>
    /// 商品分类配置
    /// </summary>
    public List<CategoryConfigResponseDataCategoryConfig> CategoryConfig { get; set; }

    /// <summary>
    /// 操作结果实体信息
    /// </summary>
    public CategoryConfigResponseDataActionResult ActionResult { get; set; }
}

/// <summary>
/// 操作结果实体信息
/// </summary>
public class CategoryConfigResponseDataActionResult
{
    /// <summary>
    /// Result is a string code rather than an int, so compare it as text, for example "1" and not
    /// 1.
    /// </summary>
    public CategoryConfigResponseDataActionResult()
    {

    }

    /// <summary>
    /// 操作结果Id
    /// 1: 成功
    /// 0: 失败
    /// 2: 消息无需处理
    /// </summary>
    public string Result { get; set; }

    /// <summary>
    /// 消息详细内容
    /// </summary>
    public string Message { get; set; }
}

/// <summary>
/// 商品分类配置
/// </summary>
public class CategoryConfigResponseDataCategoryConfig
{
    /// <summary>
    /// CategoryIDText holds a path of IDs separated by "/", with the root left out and top-level
    /// categories first. It must be split to get the individual IDs.
    /// </summary>
    public CategoryConfigResponseDataCategoryConfig()
    {
    }

    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 休闲款配置
    /// </summary>
    public string Mark { get; set; }

    /// <summary>
    ///  /所属类别的ID（用分隔符/分割，一级类别从左到右，丢弃根节点）
    /// </summary>
    public string CategoryIDText { get; set; }
}
