using System.Collections.Generic;

/// <summary>
/// 获取产品信息请求结构类
/// </summary>
public class GetProductsRequestData
{
    /// <summary>
    /// Customer the product query is made for.
    /// </summary>
    public int CustomerID;
    /// <summary>
    /// 是否国际版 美国方寸版
    /// </summary>
    public bool IsProductPortal;

    /// <summary>
    /// 请求用途类型 是单品还是广场
    /// </summary>
    public int PurposeType;

    /// <summary>
    /// 起始价格 为负则不按价筛选
    /// </summary>
    public double FromPrice;

    /// <summary>
    /// 目标价格 为负则不按价筛选
    /// </summary>
    public double ToPrice;

    /// <summary>
    /// 搜索关键字
    /// </summary>
    public string SearchKey;

    /// <summary>
    /// 当前页码
    /// </summary>
    public int PageIndex;

    /// <summary>
    /// 每页大小
    /// </summary>
    public int PageSize;

    /// <summary>
    /// 产品分类ID集合
    /// </summary>
    public List<int> ProductCategoryCIDs;

    /// <summary>
    /// 排序类型 取值：OrderByTypeEnum
    /// </summary>
    public int OrderByType;

    /// <summary>
    /// 是否降序排序
    /// </summary>
    public bool IsDescending;

    /// <summary>
    /// 材质
    /// </summary>
    public string Meterial;

    /// <summary>
    /// 品牌名称
    /// </summary>
    public string BrandName;

    /// <summary>
    /// 样式
    /// </summary>
    public string Style;

    /// <summary>
    /// 颜色名称 如果ColorName为空则忽略ColorID
    /// </summary>
    public string ColorName;

    /// <summary>
    /// 是否显示3D产品
    /// </summary>
    public bool isShowIn3D;

    /// <summary>
    /// 自定义分类
    /// </summary>
    public string CustomCategory;

    /// <summary>
    /// 仅获取customer收藏的产品
    /// </summary>
    public bool IsOlnyCustomerFavorite;

    /// <summary>
    /// 产品额外属性
    /// </summary>
    public List<ExtraValue> ProdutExtraValues;

    /// <summary>
    /// 当Type==0时需要，客户端用的菜单ID
    /// </summary>
    public int? ClientMenuID;

    /// <summary>
    /// iPad版本，此为必填项
    /// </summary>
    public int ClientOSType;

    /// <summary>
    /// 品牌ID
    /// </summary>
    public int? BrandID;

    /// <summary>
    /// 系列名称
    /// </summary>
    public string SeriesName;

    /// <summary>
    /// 系列ID
    /// </summary>
    public string SeriesID;

    /// <summary>
    /// 客户设备类型
    /// </summary>
    public int DeviceType;
}
