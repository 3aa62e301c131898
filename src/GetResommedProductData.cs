using System.Collections.Generic;
using System;

/// <summary>
/// 获取单品的相似商品
/// </summary>
public class GetRecommedProductRequestData
{
    /// <summary>
    /// PurposeType picks the kind of recommendation: 1 for similar, 2 for same brand, 3 for same
    /// style, 4 for matching items. Other values are sent unchecked.
    /// </summary>
    public GetRecommedProductRequestData()
    {
        
    }
    /// <summary>
    /// 个人客户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 请求参数:商品ID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 用途:1查看相似;2推荐同品牌;3推荐同款;4搭配商品
    /// </summary>
    public int PurposeType { get; set; }

    /// <summary>
    /// 客户端类型(资源下载需要的字段)
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 客户端类型
    /// </summary>
    public int DeviceType { get; set; }

    /// <summary>
    /// 页码
    /// </summary>
    public int PageIndex { get; set; }

    /// <summary>
    /// 每页记录数
    /// </summary>
    public int PageSize { get; set; }
}

/// <summary>
/// 获取自动匹配
/// </summary>
public class GetRecommedProductResulstData : defaultData  
{
    /// <summary>
    /// Result stays null if the service returns no body.
    /// </summary>
    public GetRecommedProductResulstData()
    {
        
    }

    public GetRecommedProductReposneData Result { get; set; }
}

/// <summary>
/// 获取自动匹配
/// </summary>
public class GetRecommedProductReposneData
{
    /// <summary>
    /// RecordCount is the total number of matches, and Products holds only the requested page.
    /// </summary>
    public GetRecommedProductReposneData()
    {
        
    }

    /// <summary>
    /// This count can exceed Products.Count whenever there is more than one page.
    /// </summary>
    public int RecordCount { get; set; }

    public List<GetRecommedProducts> Products { get; set; }
}

/// <summary>
/// 自动匹配返回值
/// </summary>
public class GetRecommedProducts
{
    /// <summary>
    /// Prices, PriceDetails, PriceOptions and ProductExtraFileds are flat lists whose meaning
    /// depends on position. Reading an index beyond Count throws, so check lengths first.
    /// DefaultCrossedPrice and ClientMenuID are nullable.
    /// </summary>
    public GetRecommedProducts()
    {

    }

    /// <summary>
    /// 商品草稿ID
    /// 此ID是之前的接口返回的
    /// </summary>
    public int DraftID { get; set; }

    /// <summary>
    /// 商品ID
    /// </summary>
    public int ID { get; set; }

    
    /// <summary>
    /// 商品所属的类别ID
    /// </summary>
    public int CategoryID { get; set; }

    /// <summary>
    /// 商品企业ID
    /// </summary>
    public int ProductCompanyID { get; set; }

    /// <summary>
    /// 是否可销售
    /// </summary>
    public bool CanSell { get; set; }

    /// <summary>
    /// 不能售卖的提示
    /// </summary>
    public string CanSellTootips { get; set; }

    /// <summary>
    /// 商品名 本身就是默认系列的名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 品牌名
    /// </summary>
    public string BrandName { get; set; }
    /// <summary>
    /// 商品品牌ID
    /// </summary>
    public int BrandID { get; set; }
    /// <summary>
    /// 显示时需要
    /// </summary>
    public string SeriesName { get; set; }
    /// <summary>
    /// IPAD版下载商品时需要
    /// </summary>
    public int SeriesID { get; set; }

    /// <summary>
    /// 大图URL
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 小图URL
    /// </summary>
    public string SmallImageURL { get; set; }

    /// <summary>
    /// 中图URL 用于列表页面显示
    /// </summary>
    public string MiddleImageURL { get; set; }

    /// <summary>
    /// 风格
    /// </summary>
    public string Style { get; set; }

    /// <summary>
    /// 材质族
    /// </summary>
    public string Meterial { get; set; }
    /// <summary>
    /// 界面显示icon「附属物」
    /// </summary>
    public bool IsMaterial { get; set; }

    /// <summary>
    /// 默认显示价格(取最低)
    /// </summary>
    public int DefaultFinallyPrice { get; set; }

    /// <summary>
    /// 商品价格特征
    /// </summary>
    public int DefaultPriceID { get; set; }

    /// <summary>
    /// 在贴图计数时候传到OpenGL中
    /// </summary>
    public string PinhuaModelType { get; set; }

    /// <summary>
    /// '商品分类1-8',
    /// </summary>
    public int MyCategoryID { get; set; }

    /// <summary>
    /// 使用html和模版渲染的商品信息，包含详细尺寸等参数
    /// </summary>
    public string ProductHtml { get; set; }
    /// <summary>
    /// 详细网页下的图片
    /// </summary>
    public string ButtonImageUrl { get; set; }
    /// <summary>
    /// 商品面积
    /// </summary>
    public int? AreaSizeSquareMeters { get; set; }
    /// <summary>
    /// 能在3D中用
    /// </summary>
    public bool CanUseIn3D { get; set; }

    /// <summary>
    /// 发布时间
    /// </summary>
    public string PublishDate { get; set; }
    /// <summary>
    /// 模型QC审核状态
    /// </summary>
    public int ModelQCStatus { get; set; }
    /// <summary>
    /// 用户标记收藏
    /// </summary>
    public bool IsCustomerFavorite { get; set; }
    /// <summary>
    /// 默认交叉价
    /// </summary>
    public int? DefaultCrossedPrice { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 商品在客户端的类型
    /// </summary>
    public int? ClientMenuID { get; set; }

    /// <summary>
    /// 数据还回所有的风格模型对象的的key文件---按照数据库的来一模一样的
    /// </summary>
    public List<GetRecommedProductModels> Models { get; set; }
    /// <summary>
    /// 还回的数组的使用说明----每个ModelID有且只有六个节点位
    /// 节点0:返回的模型个数
    /// 节点一:返回属性项个数
    /// 节点二:商品ID
    /// 节点三：ProductDraftID
    /// 节点四：CustomerID
    /// 节点五：ProductStatus
    /// </summary>
    public List<double> Prices { get; set; }
    /// <summary>
    /// 还回的数组的使用说明
    /// 价格ID个数
    /// 节点0:返回的价格个数
    /// 节点1：预留备用
    /// 每个价格ID进行索引 个数用节点0来表示
    /// 节点1：不确定价格
    /// 节点2：不确定备注价格
    /// 节点3：确定价格
    /// 节点4：确定备注价格
    /// 节点5：销售价格
    /// 节点6：忽略节点预留用
    /// 节点7：忽略节点预留用
    /// 节点8：预留备用
    /// </summary>
    public List<double> PriceDetails { get; set; }
    /// <summary>
    /// 还回的数组的使用说明----完成商品基本价格的详情，没有接口回显
    /// 节点0:fyTrue
    /// 节点1：fyFalse
    /// </summary>
    public List<double> PriceOptions { get; set; }
    /// <summary>
    /// 还回的数组的使用说明----使用三个数字表示一个图，分别代表数据的数据类型，ID，大小（Byte）
    /// 节点0：预留备用
    /// 节点1：预留备用
    /// 节点2:ImageID
    /// 节点3:图片大小
    /// </summary>
    public List<GetRecommedProductImages> ProductImages { get; set; }
    /// <summary>
    /// 还回的数组的使用说明----使用三个数字表示一个图，分别代表数据的数据类型，ID，大小（Byte）
    /// 节点0：是否实木typeid
    /// 节点1：面料类型typeid
    /// 节点2：面料等级typeid
    /// 节点3：实木款typeid
    /// 节点4：扩展参数1
    /// 节点5：主类目尺寸typeid
    /// 节点6：副类目尺寸typeid
    /// 节点7：床尺寸typeid
    /// </summary>
    public List<double> ProductExtraFileds { get; set; }
}

/// <summary>
/// 自动匹配的模型对象
/// </summary>
public class GetRecommedProductModels
{
    /// <summary>
    /// Width and Height are whole ints, so fractional dimensions cannot be carried.
    /// </summary>
    public GetRecommedProductModels()
    {
    }

    /// <summary>
    /// 模型ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 模型ObjectID，作为区分用
    /// </summary>
    public int ModelID { get; set; }
    /// <summary>
    /// 模型包围盒的长
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// 模型包围盒的高
    /// </summary>
    public int Height { get; set; }
    /// <summary>
    /// 模型平面图
    /// </summary>
    public string PlanformUrl { get; set; }
    /// <summary>
    /// 商品长度
    /// </summary>
    public int ProductLength { get; set; }
    /// <summary>
    /// 商品宽度
    /// </summary>
    public int ProductWidth { get; set; }
    /// <summary>
    /// 商品高度
    /// </summary>
    public int ProductHeight { get; set; }
    /// <summary>
    /// U3D文件URL
    /// </summary>
    public string U3DFileUrl { get; set; }
    /// <summary>
    /// U3D文件大小
    /// </summary>
    public int U3DFileSizeByte { get; set; }
}

/// <summary>
/// 自动匹配的模型对象的材质对象
/// </summary>
public class GetRecommedProductModelsTexures
{
    /// <summary>
    /// Each texture has both U3D and plain URLs, each with its own byte size. The sizes are int, so
    /// any file over int.MaxValue bytes would not fit.
    /// </summary>
    public GetRecommedProductModelsTexures()
    {

    }

    /// <summary>
    /// 模型ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 模型ObjectID，作为区分用
    /// </summary>
    public int ModelID { get; set; }

    /// <summary>
    /// 模型包围盒的长
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// 模型包围盒的高
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// 模型贴图URL
    /// </summary>
    public string ImageU3DUrl { get; set; }
    /// <summary>
    /// 模型贴图大小
    /// </summary>
    public int ImageU3DFileSizeByte { get; set; }

    /// <summary>
    /// 小尺寸模型贴图URL[ios用]
    /// </summary>
    public string SmallImageU3DUrl { get; set; }
    /// <summary>
    /// 小尺寸模型贴图文件大小
    /// </summary>
    public int SmallImageU3DFileSizeByte { get; set; }
    /// <summary>
    /// 高光贴图
    /// </summary>
    public string NormalU3DUrl { get; set; }
    /// <summary>
    /// 高光贴图文件大小
    /// </summary>
    public int NormalU3DFileSizeByte { get; set; }
    /// <summary>
    /// AO贴图URL
    /// </summary>
    public string AroundCornerU3DUrl { get; set; }
    /// <summary>
    /// AO贴图大小
    /// </summary>
    public int AroundCornerU3DSizeByte { get; set; }
    /// <summary>
    /// 模型贴图URL
    /// </summary>
    public string ImageUrl { get; set; }
    /// <summary>
    /// 模型贴图大小
    /// </summary>
    public int ImageFileSizeByte { get; set; }

    /// <summary>
    /// 小尺寸模型贴图URL[ios用]
    /// </summary>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 小尺寸模型贴图文件大小
    /// </summary>
    public int SmallImageFileSizeByte { get; set; }
    /// <summary>
    /// 自身的shader
    /// </summary>
    public string Wrapper { get; set; }
}

/// <summary>
/// 自动匹配的模型对象的材质对象
/// </summary>
public class GetRecommedProductModelsSubGroups
{
    /// <summary>
    /// ShaderFileSizeByte is an int count of bytes.
    /// </summary>
    public GetRecommedProductModelsSubGroups()
    {

    }

    /// <summary>
    /// IPad模型ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 模型ObjectID，作为区分用
    /// </summary>
    public int ModelID { get; set; }

    /// <summary>
    /// 代号
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 贴图URL
    /// </summary>
    public string ShaderUrl { get; set; }
    /// <summary>
    /// 文件大小
    /// </summary>
    public int ShaderFileSizeByte { get; set; }
}

/// <summary>
/// 商品缩略图
/// </summary>
public class GetRecommedProductImages
{
    /// <summary>
    /// isMainPhoto is lowercase here, unlike IsMainImage on BuildingImages, and it still binds
    /// case-insensitively on read.
    /// </summary>
    public GetRecommedProductImages()
    {

    }
    /// <summary>
    /// ProductImageID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 商品ID
    /// </summary>
    public int ProductDraftID { get; set; }
    /// <summary>
    /// 图片URL原图
    /// </summary>
    public string ImageUrl { get; set; }
    /// <summary>
    /// 图片URL小图
    /// </summary>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 是否主图
    /// </summary>
    public bool isMainPhoto { get; set; }
}
