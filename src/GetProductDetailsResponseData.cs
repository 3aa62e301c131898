using System.Collections.Generic;

/// <summary>
/// 获取产品详情响应结构类
/// </summary>
public class GetProductDetailsResponseData : defaultData
{
    /// <summary>
    /// 结果集合
    /// </summary>
    public GetProductDetailsResponseResultData Result { get; set; }
}

/// <summary>
/// 获取产品详情响应结果结构类
/// </summary>
public class GetProductDetailsResponseResultData
{
    /// <summary>
    /// Only the returned page of products. RecordCount may be larger.
    /// </summary>
    public List<ServiceResponseProductData> Products;

    /// <summary>
    /// 产品数量
    /// </summary>
    public int RecordCount { get; set; }
}

/// <summary>
/// Product as returned by the service. Some members are filled only on the client side, as the ipad
/// notes on isfinished, ischeck, downloadStatus and count say. Prices nest three levels deep:
/// price, option and option detail.
/// </summary>
public class ServiceResponseProductData
{
    /// <summary>
    /// 产品ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 分类ID
    /// </summary>
    public int CategoryID { get; set; }

    /// <summary>
    /// 供货公司的ID
    /// </summary>
    public int ProductCompanyID { get; set; }

    /// <summary>
    /// 默认价格
    /// </summary>
    public double DefaultFinallyPrice { get; set; }

    /// <summary>
    /// 默认价格ID
    /// </summary>
    public int DefaultPriceID { get; set; }

    /// <summary>
    /// 是否材质
    /// </summary>
    public bool IsMaterial { get; set; }

    /// <summary>
    /// 能否销售
    /// </summary>
    public bool CanSell { get; set; }

    /// <summary>
    /// 长度
    /// </summary>
    public int Length { get; set; }

    /// <summary>
    /// 宽度
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// 高度
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 图片URL
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 图片
    /// </summary>
    public List<ServiceResponseProductImageData> ProductImages;

    /// <summary>
    /// 中图片URL
    /// </summary>
    public string MiddleImageURL { get; set; }

    /// <summary>
    /// 小图片URL
    /// </summary>
    public string SmallImageURL { get; set; }

    /// <summary>
    /// 发布时间
    /// </summary>
    public string PublishDate { get; set; }

    /// <summary>
    /// 品牌名称
    /// </summary>
    public string BrandName { get; set; }

    /// <summary>
    /// html地址
    /// </summary>
    public string ProductHtml { get; set; }

    /// <summary>
    /// 规格
    /// </summary>
    public string priceDesction { get; set; }

    /// <summary>
    /// 是否客户收藏
    /// </summary>
    public bool IsCustomerFavorite { get; set; }

    /// <summary>
    /// 是否完成下载数据 ipad
    /// </summary>
    public bool isfinished { get; set; }

    /// <summary>
    /// 是否选中 ipad
    /// </summary>
    public bool ischeck { get; set; }

    /// <summary>
    /// download状态 ipad
    /// </summary>
    public int downloadStatus { get; set; }

    /// <summary>
    /// ipad
    /// </summary>
    public int count { get; set; }

    /// <summary>
    /// 总价
    /// </summary>
    public double allPrice { get; set; }

    /// <summary>
    /// ZX
    /// </summary>
    public int ProductFilterID { get; set; }

    /// <summary>
    /// 划线价格
    /// </summary>
    public double DefaultCrossedPrice { get; set; }

    /// <summary>
    /// 分类
    /// </summary>
    public int MyCategoryID { get; set; }

    /// <summary>
    /// 方案标识
    /// </summary>
    public string fanganGUID { get; set; }

    /// <summary>
    /// 产品model类型 具体为pinhua||Other
    /// </summary>
    public string PinhuaModelType { get; set; }

    /// <summary>
    /// 材质
    /// </summary>
    public string Meterial { get; set; }

    /// <summary>
    /// 样式
    /// </summary>
    public string Style { get; set; }

    /// <summary>
    /// 描述性标题
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 购买图片下载地址
    /// </summary>
    public string ButtonImageUrl { get; set; }

    /// <summary>
    /// 长宽高的单位
    /// </summary>
    public string Unit { get; set; }

    /// <summary>
    /// 扩展ID
    /// </summary>
    public string extraIDs { get; set; }

    /// <summary>
    /// 长宽高组合展示，方便直接显示
    /// </summary>
    public string productSizeInfo { get; set; }

    /// <summary>
    /// 产品Code
    /// </summary>
    public string productCode { get; set; }

    /// <summary>
    /// 详情页面HTML
    /// </summary>
    public string htmlFilename { get; set; }

    /// <summary>
    /// zx和ipad通过该标记判断是否缓存此数据
    /// </summary>
    public bool HtmlFinishedCach { get; set; }

    /// <summary>
    /// 材质描述
    /// </summary>
    public string MeterialDescription { get; set; }

    /// <summary>
    /// 默认规格
    /// </summary>
    public string DefaultSpecification { get; set; }

    /// <summary>
    /// 是否为VIP专享产品
    /// </summary>
    public int isShowVipFag { get; set; }

    /// <summary>
    /// 毛坯面积
    /// </summary>
    public double? AreaSizeSquareMeters { get; set; }

    /// <summary>
    /// 是否可以布置在3D场景中
    /// </summary>
    public bool CanUseIn3D { get; set; }

    /// <summary>
    /// 销售提示
    /// </summary>
    public string CanSellTootips { get; set; }

    /// <summary>
    /// 模型
    /// </summary>
    public List<ServiceResponseProductModelData> Models;

    /// <summary>
    /// 产品价格
    /// </summary>
    public List<ServiceResponseProductPriceData> Prices;

    /// <summary>
    /// 价格详细数据
    /// </summary>
    public List<ServiceResponseProductPriceDetailData> PriceDetails;

    /// <summary>
    /// 产品价选项
    /// </summary>
    public List<ServiceResponseProductPriceOptionData> PriceOptions;

    /// <summary>
    /// 产品价格项详细
    /// </summary>
    public List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails;

    /// <summary>
    /// 品牌ID
    /// </summary>
    public int BrandID { get; set; }

    /// <summary>
    /// 系列ID
    /// </summary>
    public int SeriesID { get; set; }

    /// <summary>
    /// 系列名称
    /// </summary>
    public string SeriesName { get; set; }

    /// <summary>
    /// 菜单ID
    /// </summary>
    public int productMenuID { get; set; }

    /// <summary>
    /// 房间Guid
    /// </summary>
    public string RoomGUID { get; set; }

    /// <summary>
    /// 房间名称
    /// </summary>
    public string RoomName { get; set; }

    /// <summary>
    /// 1 为开关多材质；0 为非多材质
    /// </summary>
    public int IsMoreMaterial { get; set; }

    /// <summary>
    /// Category name delivered with the product.
    /// </summary>
    public string CategoryCName { get; set; }

    ///ipad说创建项时的bool用这个吧。。
    public bool CanShow { get; set; }

    /// <summary>
    /// 1审核未通过 2产品缺陷 3 上传模型文件
    /// </summary>
    public int modelQctstatus { get; set; }

    /// <summary>
    /// 是否提供精简版渲染数据
    /// </summary>
    public bool IsMiniVersion { get; set; }
}

/// <summary>
/// One 3D model of a product. Length, Width and Height sit beside ProductLength, ProductWidth and
/// ProductHeight as separate values. Materials, Textures and SubGroups are public fields, not
/// properties.
/// </summary>
public class ServiceResponseProductModelData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 长
    /// </summary>
    public int Length { get; set; }

    /// <summary>
    /// 宽
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// 高
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Model长度
    /// </summary>
    public int ProductLength { get; set; }

    /// <summary>
    /// Model宽度
    /// </summary>
    public int ProductWidth { get; set; }

    /// <summary>
    /// Model高度
    /// </summary>
    public int ProductHeight { get; set; }

    /// <summary>
    /// 模型u3dsize
    /// </summary>
    public int U3DFileSizeByte { get; set; }

    /// <summary>
    /// 模型文件
    /// </summary>
    public string U3DFileUrl { get; set; }

    /// <summary>
    /// 材质数据
    /// </summary>
    public List<ServiceResponseProductModelMaterialData> Materials;

    /// <summary>
    /// 纹理数据
    /// </summary>
    public List<ServiceResponseProductModelTextureData> Textures;

    /// <summary>
    /// 子group数据
    /// </summary>
    public List<ServiceResponseProductModelSubGroupData> SubGroups;

    /// <summary>
    /// 平台图url
    /// </summary>
    public string PlanformUrl { get; set; }
}

/// <summary>
/// One material on a model. ModelTextureID is null when the material has no texture.
/// </summary>
public class ServiceResponseProductModelMaterialData
{
    /// <summary>
    /// 材质ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 材质名
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 纹理ID
    /// </summary>
    public int? ModelTextureID { get; set; }

    /// <summary>
    /// RGBA颜色值，无此键或空字符串代表自定义颜色值
    /// </summary>
    public string RGBAColor { get; set; }
}

/// <summary>
/// Texture images at several variants: main, u3d, small, small u3d, normal and around-corner. Each
/// Url has a matching byte size.
/// </summary>
public class ServiceResponseProductModelTextureData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// ModelID
    /// </summary>
    public int ModelID { get; set; }

    /// <summary>
    /// ProductID
    /// </summary>
    public int ProductID { get; set; }

    /// <summary>
    /// ProductWidth
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// ProductHeight
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// 主图
    /// </summary>
    public string ImageUrl { get; set; }

    /// <summary>
    /// 主图size
    /// </summary>
    public int ImageFileSizeByte { get; set; }

    /// <summary>
    /// u3d 图
    /// </summary>
    public string ImageU3DUrl { get; set; }

    /// <summary>
    /// image u3dsize
    /// </summary>
    public int ImageU3DFileSizeByte { get; set; }

    /// <summary>
    /// aroundyaojiao url
    /// </summary>
    public string AroundCornerU3DUrl { get; set; }

    /// <summary>
    /// 小图
    /// </summary>
    public string SmallImageUrl { get; set; }

    /// <summary>
    /// 小图size
    /// </summary>
    public int SmallImageFileSizeByte { get; set; }

    /// <summary>
    /// small u3d 图
    /// </summary>
    public string SmallImageU3DUrl { get; set; }

    /// <summary>
    /// small u3dsize
    /// </summary>
    public int SmallImageU3DFileSizeByte { get; set; }

    /// <summary>
    /// normal u3d 图
    /// </summary>
    public string NormalU3DUrl { get; set; }

    /// <summary>
    /// normal u3dsize
    /// </summary>
    public int NormalU3DFileSizeByte { get; set; }

    /// <summary>
    /// aroundyaojiao size
    /// </summary>
    public int AroundCornerU3DSizeByte { get; set; }

    /// <summary>
    /// Optional wrapper image data for this texture.
    /// </summary>
    public ServiceResponseWrapperData Wrapper { get; set; }
}

/// <summary>
/// Wrapper image with its size and its main and small Urls. Every member is a public field.
/// </summary>
public class ServiceResponseWrapperData
{
    /// <summary>
    /// WrapperID
    /// </summary>
    public int ID;

    /// <summary>
    /// TextureID
    /// </summary>
    public int TextureID;

    /// <summary>
    /// WrapperWidth
    /// </summary>
    public int Width;

    /// <summary>
    /// WrapperHeight
    /// </summary>
    public int Height;

    /// <summary>
    /// Url
    /// </summary>
    public string ImageUrl;

    /// <summary>
    /// FileSize
    /// </summary>
    public int ImageFileSizeByte;

    /// <summary>
    /// 小图Url
    /// </summary>
    public string SmallImageUrl;

    /// <summary>
    /// 小图FileSize
    /// </summary>
    public int SmallImageFileSizeByte;
}

/// <summary>
/// Sub-group of a model, identified by Code, with an optional shader file.
/// </summary>
public class ServiceResponseProductModelSubGroupData
{
    /// <summary>
    /// Group数据
    /// </summary>
    public int ID
    {
        // Group identifier.
        get;
        set;
    }

    /// <summary>
    /// ModelID
    /// </summary>
    public int ModelID
    {
        // Model that this group belongs to.
        get;
        set;
    }

    /// <summary>
    /// 组件编码
    /// </summary>
    public string Code
    {
        // Component code that names the group.
        get;
        set;
    }

    /// <summary>
    /// ShaderUrl
    /// </summary>
    public string ShaderUrl
    {
        // Url of the shader file.
        get;
        set;
    }

    /// <summary>
    /// ShaderFileSize
    /// </summary>
    public int ShaderFileSizeByte
    {
        // Size of the shader file in bytes.
        get;
        set;
    }
}

/// <summary>
/// One price entry. Its ID is what SaveRoomRequestProductsData.PriceID can refer to.
/// </summary>
public class ServiceResponseProductPriceData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// ProductID
    /// </summary>
    public int ProductID { get; set; }

    /// <summary>
    /// 终端价格
    /// </summary>
    public double FinallyPrice { get; set; }

    /// <summary>
    /// 划线价
    /// </summary>
    public double CrossedPrice { get; set; }

    /// <summary>
    /// 库存
    /// </summary>
    public int StockCount { get; set; }

    /// <summary>
    /// 产品Code
    /// </summary>
    public string ProductCode { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 体积
    /// </summary>
    public double? VolumeCubicMeter { get; set; }

    /// <summary>
    /// 重量
    /// </summary>
    public double? WeightKG { get; set; }

    /// <summary>
    /// 每个包装里面的个数
    /// </summary>
    public int? PackageCount { get; set; }

    /// <summary>
    /// 材质说明
    /// </summary>
    public string MaterialDescription { get; set; }
}

/// <summary>
/// Links a price to one option-detail choice. A price with several options has one row per option.
/// </summary>
public class ServiceResponseProductPriceDetailData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 价格ID
    /// </summary>
    public int PriceID { get; set; }

    /// <summary>
    /// 选项ID
    /// </summary>
    public int PriceOptionID { get; set; }

    /// <summary>
    /// 选项详情ID
    /// </summary>
    public int PriceOptionDetailID { get; set; }

    /// <summary>
    /// 选项详情Title
    /// </summary>
    public string PriceOptoinDetailTitle { get; set; }
}

/// <summary>
/// One selectable value within a price option, linked to its option through PriceOptionID.
/// </summary>
public class ServiceResponseProductPriceOptionDetailData
{
    /// <summary>
    /// OD的ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// PriceOptionID
    /// </summary>
    public int PriceOptionID { get; set; }

    /// <summary>
    /// ProductID
    /// </summary>
    public int ProductID { get; set; }

    /// <summary>
    /// DisplayType
    /// </summary>
    public int DisplayType { get; set; }

    /// <summary>
    /// BindType
    /// </summary>
    public ProductPriceOptionDetailDtoBindType BindType { get; set; }

    /// <summary>
    /// TextureID
    /// </summary>
    public int? TextureID { get; set; }

    /// <summary>
    /// Title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// TitleImageURL
    /// </summary>
    public string TitleImageURL { get; set; }
}

/// <summary>
/// Price option group, such as a selectable attribute. Its details link back to it through
/// PriceOptionID.
/// </summary>
public class ServiceResponseProductPriceOptionData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// ProductID
    /// </summary>
    public int ProductID { get; set; }

    /// <summary>
    /// 展示类型
    /// </summary>
    public int DisplayType { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    public string Title { get; set; }
}

/// <summary>
/// One product image. Member names are used as they stand; each one matches its summary.
/// </summary>
public class ServiceResponseProductImageData
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }


    /// <summary>
    /// ProductDraftID
    /// </summary>
    public int ProductDraftID { get; set; }


    /// <summary>
    /// ImageURL
    /// </summary>
    public string ImageUrl { get; set; }


    /// <summary>
    /// SmallImageURL
    /// </summary>
    public string SmallImageUrl { get; set; }


    /// <summary>
    /// 是否属性主图
    /// </summary>
    public bool isMainPhoto { get; set; }
}
