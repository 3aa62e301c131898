using System.Collections.Generic;

/// <summary>
/// 菜单响应重构类
/// </summary>
public class GetClientMeunMateResponseData : defaultData
{
    /// <summary>
    /// Top-level menus only. Children are nested through ClientMeunData.SubMenus, so code that
    /// walks the whole menu must recurse. This is a public field, not a property.
    /// </summary>
    public List<ClientMeunData> Result;
}

/// <summary>
/// 菜单实体
/// </summary>
public class ClientMeunData
{

    /// <summary>
    /// 菜单ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 菜单标题
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 标题呈现类型 0：文字 ，1：文字和图片
    /// </summary>
    public int TitleDisplayType { get; set; }

    /// <summary>
    /// 标题图片链接
    /// </summary>
    public string TitleImageUrl { get; set; }

    /// <summary>
    /// 标题选择图片链接
    /// </summary>
    public string TitleSelectedImageUrl { get; set; }

    /// <summary>
    /// 是否来自ZXQ
    /// </summary>
    public bool IsForZXQ { get; set; }

    /// <summary>
    /// 适用范围 取值：ClientMenuScope
    /// </summary>
    public int Scope { get; set; }

    /// <summary>
    /// 类型 取值：ClientMeunType
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 与Type取值相关
    /// 如果Type==常规  ProcessType 取值：ProcessTypeEnum
    /// 如果Type==自定义 ProcessType 取值：ClientMenuCustomType
    /// </summary>
    public int ProcessType { get; set; }

    /// <summary>
    /// 级别 取值：ClientMenuLevel
    /// </summary>
    public int Level { get; set; }

    /// <summary>
    /// 顺序
    /// </summary>
    public int Sequence { get; set; }

    /// <summary>
    /// 过滤
    /// </summary>
    public ClientMeunFilterData Filters { get; set; }

    /// <summary>
    /// 子菜单
    /// </summary>
    public List<ClientMeunData> SubMenus;
}

/// <summary>
/// 客户端菜单过滤
/// </summary>
public class ClientMeunFilterData
{
    /// <summary>
    /// 品牌名称
    /// </summary>
    public List<string> BrandNames;

    /// <summary>
    /// 材质
    /// </summary>
    public List<string> Materials;

    /// <summary>
    /// 产品标签
    /// </summary>
    public List<string> ProductTags;

    /// <summary>
    /// 样式
    /// </summary>
    public List<string> Styles;

    /// <summary>
    /// 品牌排序
    /// </summary>
    public List<ClientMeunFilterBrandSequencesData> BrandSequences;

    /// <summary>
    /// 价格区间
    /// </summary>
    public List<ClientMeunFilterPriceRangesData> PriceRanges;

    /// <summary>
    /// 产品额外数据
    /// </summary>
    public List<ClientMeunFilterProductExtraData> ProductExtraData;

    /// <summary>
    /// 按品牌和系列查询
    /// </summary>
    public List<ClientMeunFilterBrandAndSeriesData> BrandSeries;
}

/// <summary>
/// 过滤数据-品牌排序实体
/// </summary>
public class ClientMeunFilterBrandSequencesData
{

    /// <summary>
    /// 名字
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 顺序
    /// </summary>
    public int Sequence { get; set; }
}

/// <summary>
/// 过滤数据-价格区间实体
/// </summary>
public class ClientMeunFilterPriceRangesData
{

    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 开始价格
    /// </summary>
    public double? FromPrice { get; set; }

    /// <summary>
    /// 结束价格
    /// </summary>
    public double? ToPrice { get; set; }
}
/// <summary>
/// 产品额外数据
/// </summary>
public class ClientMeunFilterProductExtraData
{

    /// <summary>
    /// 配置ID
    /// </summary>
    public int ConfID { get; set; }

    /// <summary>
    /// 配置描述
    /// </summary>
    public string ConfDescription { get; set; }

    /// <summary>
    /// 对应值
    /// </summary>
    public string Value { get; set; }
}

/// <summary>
/// 按品牌和系列过滤
/// </summary>
public class ClientMeunFilterBrandAndSeriesData
{
    /// <summary>
    ///  品牌ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 品牌名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 顺序
    /// </summary>
    public int Sequence { get; set; }

    /// <summary>
    /// 系列
    /// </summary>
    public List<ClientMeunFilterSeriesData> Series { get; set; }
}

/// <summary>
/// 系列过滤
/// </summary>
public class ClientMeunFilterSeriesData
{
    /// <summary>
    /// 系列ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 系列名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 顺序
    /// </summary>
    public int Sequence { get; set; }
}
