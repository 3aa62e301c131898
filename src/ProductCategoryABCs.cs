using System.Collections.Generic;

/// <summary>
/// 分类
/// </summary>
public class ProductCategoryABCs
{

    /// <summary>
    ///ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 名称 条码? 分类名称? 描述
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string Type { get; set; }


    /// <summary>
    /// Null for a top-level category. Other entries point to their parent's ID, which builds the
    /// tree.
    /// </summary>
    public int? ParentID { get; set; }

    /// <summary>
    /// Sort key. As a double, it allows values to be placed between existing ones.
    /// </summary>
    public double Sort { get; set; }

    /// <summary>
    /// Category code that room types take their values from, as described on
    /// SaveRoomRequestRoomsData.RoomType.
    /// </summary>
    public string Code { get; set; }
}

/// <summary>
/// 获取产品分类数据 响应数据
/// </summary>
public class ProductCategoryABCsReposneData : defaultData
{
    /// <summary>
    /// Flat list of categories. The tree is rebuilt from ParentID.
    /// </summary>
    public List<ProductCategoryABCs> Result
    {
        // Read after checking IsOperationSuccess.
        get;
        // Set when the response is deserialized.
        set;
    }
}
