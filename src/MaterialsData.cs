using System.Collections.Generic;

/// <summary>
/// 获取贴图材质分类请求数据
/// </summary>
public class RequestMaterailCategoryData : defaultRequestData
{
    /// <summary>
    /// Null for the categories of every product.
    /// </summary>
    public long? ProductID { get; set; }

    public int CustomerID { get; set; }
}

/// <summary>
/// 获取贴图材质分类返回数据
/// </summary>
public class MaterialCategoryReponseResultData : defaultData
{
    public List<MaterialCategoriesData> Result { get; set; }
}

/// <summary>
/// 获取贴图材质列表请求数据
/// </summary>
public class RequestMaterailsData : defaultRequestData
{
    public int CustomerID { get; set; }

    public int CategoryID { get; set; }

    public int PageIndex { get; set; }

    public int PageSize { get; set; }
}

/// <summary>
/// 获取贴图材质列表返回数据
/// </summary>
public class MaterialsReponseResultData : defaultData
{
    public MaterialsReponseData Result { get; set; }
}

/// <summary>
/// One page of materials.
/// </summary>
public class MaterialsReponseData
{
    public int RecordCount { get; set; }

    public List<MaterialLibraryData> Materials { get; set; }
}
