using System.Collections.Generic;
using System;
using Newtonsoft.Json;

/// <summary>
/// 户型库-获取方案详细（编辑使用）
/// </summary>
public class GetHouseLayoutMutiData
{
    /// <summary>
    /// Newtonsoft.Json builds this type through its public parameterless constructor. Every
    /// property is left at its default until the JSON sets it, so a missing int reads as 0 and a
    /// missing string as null.
    /// </summary>
    public GetHouseLayoutMutiData()
    {
    }

    /// <summary>
    /// 方案详状ID
    /// </summary>
    public int SolutionID { get; set; }

    /// <summary>
    /// 方案详情GUID
    /// </summary>
    public string SolutionGUID { get; set; }

    /// <summary>
    /// 方案所属客户ID
    /// </summary>
    public int SolutionCustomerID { get; set; }

    /// <summary>
    /// 方案所属公司ID
    /// </summary>
    public int CompanyID { get; set; }

    /// <summary>
    /// 方案所属公司名
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    /// 方案名
    /// </summary>
    public string SolutionName { get; set; }

    /// <summary>
    /// 创建日期
    /// </summary>
    public string CreatedOn { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public string CreatedTime { get; set; }

    /// <summary>
    /// 方案图片
    /// </summary>
    public string MainImageFullName { get; set; }

    /// <summary>
    /// 方案小图片
    /// </summary>
    public string SmallImageFullName { get; set; }

    /// <summary>
    /// 方案默认灯光ID
    /// </summary>
    public string DefaultLightID { get; set; }

    /// <summary>
    /// 方案创建人
    /// </summary>
    public string CreatedBy { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int UserID { get; set; }

    /// <summary>
    /// 户型类型
    /// </summary>
    public int SolutionLayoutType { get; set; }

    /// <summary>
    /// 户型类型名
    /// </summary>
    public string SolutionLayoutTypeName { get; set; }

    /// <summary>
    /// 装修风格
    /// </summary>
    public int DecorationStyle { get; set; }

    /// <summary>
    /// 装修风格名
    /// </summary>
    public string HouseLayoutDecorationStyleName { get; set; }

    /// <summary>
    /// 商品总价格
    /// </summary>
    public double? Amount { get; set; }

    /// <summary>
    /// 家具总价格
    /// </summary>
    public double? FurnitureAmount { get; set; }

    /// <summary>
    /// 移位后家具总价
    /// </summary>
    public double? CorssedFurnitureAmount { get; set; }

    /// <summary>
    /// 移位后商品总价格
    /// </summary>
    public double? CrossedAmount { get; set; }

    /// <summary>
    /// 审核状态
    /// </summary>
    public int Status { get; set; }

    /// <summary>
    /// 审核状态名称
    /// </summary>
    public string StatusName { get; set; }

    /// <summary>
    /// 户型信息描述
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 收藏数目
    /// </summary>
    public int FavoriteCount { get; set; }

    /// <summary>
    /// 方案权限：1个人方案，2共享方案
    /// </summary>
    public int Authority { get; set; }

    /// <summary>
    /// 是否被当前用户收藏
    /// </summary>
    public bool IsCustomerFavorite { get; set; }

    /// <summary>
    /// 户型对应的客户端编号
    /// </summary>
    public string SolutionCustomerGUID { get; set; }

    /// <summary>
    /// 方案简介
    /// </summary>
    public string Introduction { get; set; }

    /// <summary>
    /// 是否火爆推荐 默认为false
    /// </summary>
    public bool IsHotSale { get; set; }

    /// <summary>
    /// 火爆推荐图片URL
    /// </summary>
    public string HotSaleImageURL { get; set; }

    /// <summary>
    /// 使用类型 1:一整套 2:部分使用
    /// </summary>
    public int SolutionRangeType { get; set; }

    /// <summary>
    /// 云包云盘隔离  1 过期  0 不过期 以客户端的时间与服务器存储时间差距为准,订单许可ID为0时为试用，生成的AI方案为不过期方案
    /// </summary>
    public int? YZ2cSharingNotes { get; set; }

    /// <summary>
    /// These provider and package fields have no descriptions. Each property name must match the
    /// JSON key, so renaming one silently leaves it at its default.
    /// </summary>
    public int  ProviderType{ get; set; }
    public int ProviderVersion{ get; set; }
    public int PackageVersion{ get; set; }
    public int PackageStatus{ get; set; }
    public string PackageErrorMessage{ get; set; }
    /// <summary>
    /// This is nullable, so an absent size stays null rather than 0. Callers must tell "unknown"
    /// apart from an empty package.
    /// </summary>
    public int? PackageTotalSizeByte{ get; set; }
    public string CADJsonUrl{ get; set; }

    /// <summary>
    /// These client fields are mapped by name like the rest. A key missing from the response leaves
    /// ClientID at 0 and the strings at null.
    /// </summary>
    public string ClientName { get; set; }
    public string ClientPhoneNumber { get; set; }
    public string ClientGUID { get; set; }
    public int ClientID { get; set; }
}

/// <summary>
/// 户型库-获取方案详细（编辑使用）
/// </summary>
public class GetHouseLayoutSolutionDetailRequestData
{
    /// <summary>
    /// The request body is serialized from these property names, so the names form part of the wire
    /// contract with the service.
    /// </summary>
    public GetHouseLayoutSolutionDetailRequestData()
    {

    }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 方案编号
    /// </summary>
    public string SolutionGUID { get; set; }

    /// <summary>
    /// 客户端类型
    /// </summary>
    public int ClientOSType { get; set; }

    /// <summary>
    /// 设备类型
    /// </summary>
    public int DeviceType { get; set; }
}

/// <summary>
/// 户型库-获取方案详细（编辑使用）
/// </summary>
public class GetHouseLayoutSolutionDetailReponseResultData : defaultData  
{
    /// <summary>
    /// Only Result is declared here. Everything else in the response comes from defaultData.
    /// </summary>
    public GetHouseLayoutSolutionDetailReponseResultData()
    {

    }

    /// <summary>
    /// Result stays null if the response carries no Result object, so check it before reading the
    /// detail.
    /// </summary>
    public GetHouseLayoutSolutionDetailReponseData Result { get; set; }
}

/// <summary>
/// 户型库-获取方案详细（编辑使用）
/// </summary>
public class GetHouseLayoutSolutionDetailReponseData
{
    /// <summary>
    /// The spellings CutomerID, SolutionLayoutTypeCode and DecorationStyleCode are kept as they are
    /// because JSON binding goes by property name.
    /// </summary>
    public GetHouseLayoutSolutionDetailReponseData()
    {

    }

    /// <summary>
    /// 方案编号
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 用户编号
    /// </summary>
    public int CutomerID { get; set; }

    /// <summary>
    /// 方案编号
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 户型类型
    /// </summary>
    public int SolutionLayoutType { get; set; }

    /// <summary>
    /// 户型类型名称
    /// </summary>
    public string SolutionLayoutTypeCode { get; set; }

    /// <summary>
    /// 装修风格
    /// </summary>
    public int DecorationStyle { get; set; }

    /// <summary>
    /// 装修风格名称
    /// </summary>
    public string DecorationStyleCode { get; set; }

    /// <summary>
    ///房间风格ID
    /// </summary>
    public int RoomStyleID { get; set; }

    /// <summary>
    /// 用户编号
    /// </summary>
    public string SolutionUserGUID { get; set; }

    /// <summary>
    /// 焦点房间编号
    /// </summary>
    public string FocusRoomGuid { get; set; }

    /// <summary>
    /// 方案的灯光编号
    /// </summary>
    public string DefaultLightID { get; set; }

    /// <summary>
    /// 方案的Json文件路径
    /// </summary>
    public string JsonUrl { get; set; }

    /// <summary>
    /// 方案应用的房间范围类型
    /// </summary>
    public int SolutionRangeType { get; set; }

    /// <summary>
    /// 方案的CAD Json文件路径
    /// </summary>
    public string CADJsonUrl { get; set; }

    /// <summary>
    /// 分享至微信，企业户型是否可见
    /// </summary>
    public bool IsVisibleToWeiXin { get; set; }

    /// <summary>
    /// 全景地址
    /// </summary>
    public string KrPanoUrl { get; set; }

    /// <summary>
    /// 方案包含的房间
    /// </summary>
    public List<BuildingdRooms> Rooms { get; set; }

    /// <summary>
    /// 方案包含的商品
    /// </summary>
    public List<BuildingProducts> Products { get; set; }

    /// <summary>
    /// 方案包含的渲染图片
    /// </summary>
    public List<BuildingImages> Images { get; set; }

    /// <summary>
    /// 权限
    /// </summary>
    public int Authority { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// 简介
    /// </summary>
    public string Introduction { get; set; }

    /// <summary>
    /// 是否被当前用户收藏
    /// </summary>
    public bool IsCustomerFavourite { get; set; }

    /// <summary>
    /// 收藏数
    /// </summary>
    public int FavouriteCount { get; set; }

    /// <summary>
    /// 户型详细数据
    /// </summary>
    public GetHouseLayoutMutiData SummaryItem { get; set; }

    /// <summary>
    /// Like the provider fields on GetHouseLayoutMutiData, these are undocumented values that are
    /// carried through unchanged.
    /// </summary>
    public int ProviderType { get; set; }
    public int ProviderVersion { get; set; }

    /// <summary>
    /// 方案地址
    /// </summary>
    public BuildingAddress SolutionArea { get; set; }
}

/// <summary>
/// 户型房间
/// </summary>
public class BuildingdRooms
{
    /// <summary>
    /// RomeTypeCode is spelled as the JSON key. TextureColorReplacementResults is a public field
    /// rather than a property, and Newtonsoft.Json serializes it all the same.
    /// </summary>
    public BuildingdRooms()
    {

    }

    /// <summary>
    /// 房间ID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 用户设置的方案名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 房间类型
    /// </summary>
    public int RoomType { get; set; }

    /// <summary>
    /// 房间的Json文件路径
    /// </summary>
    public string RoomJson { get; set; }

    /// <summary>
    /// 房间类型名称
    /// </summary>
    public string RomeTypeCode { get; set; }

    /// <summary>
    /// 商品套餐
    /// </summary>
    public List<BuildingProductGroups> ProductGroups { get; set; }

    /// <summary>
    /// 房间的贴图替换结果
    /// </summary>
    public List<BuildingTextureColorReplacementResults> TextureColorReplacementResults;
}

/// <summary>
/// 户型商品套餐
/// </summary>
public class BuildingProductGroups
{
    /// <summary>
    /// This type uses public fields, not properties. GruopImageFileKey keeps its spelling so that
    /// it still binds to the payload.
    /// </summary>
    public BuildingProductGroups()
    {

    }

    /// <summary>
    /// 套餐编号
    /// </summary>
    public string GUID;

    /// <summary>
    /// 套餐的Json文件路径
    /// </summary>
    public string GroupJsonFileKey;

    /// <summary>
    /// 套餐图片路径
    /// </summary>
    public string GruopImageFileKey;
}

/// <summary>
/// 户型贴图替换结果
/// </summary>
public class BuildingTextureColorReplacementResults
{
    /// <summary>
    /// TargetGUIDs is one string even though its name is plural, so any splitting into several
    /// GUIDs has to happen elsewhere. ImageFileSizeByte is a long, which fits files beyond int
    /// range.
    /// </summary>
    public BuildingTextureColorReplacementResults()
    {

    }

    /// <summary>
    /// 自定义贴片ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 编号
    /// </summary>
    public string GUID;

    /// <summary>
    /// 原始贴图编号
    /// </summary>
    public int TextureID;

    /// <summary>
    /// 贴图对应的商品GUID
    /// </summary>
    public string TargetGUIDs;

    /// <summary>
    /// 贴图的URL
    /// </summary>
    public string ImageURL;

    /// <summary>
    /// 贴图的本地路径
    /// </summary>
    public string ImageLocalPath;

    /// <summary>
    /// 文件大小
    /// </summary>
    public long ImageFileSizeByte;
}

/// <summary>
/// 户型渲染图片
/// </summary>
public class BuildingImages
{
    /// <summary>
    /// CloudRenderID is nullable, so images without a render batch deserialize with null instead of
    /// 0.
    /// </summary>
    public BuildingImages()
    {

    }

    /// <summary>
    /// 图片编号
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 房间编号
    /// </summary>
    public string RoomGUID { get; set; }

    /// <summary>
    /// 图片类型
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 是否为主图
    /// </summary>
    public bool IsMainImage { get; set; }

    /// <summary>
    /// 原图URL地址
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 缩略图URL地址
    /// </summary>
    public string SmallImageURL { get; set; }

    /// <summary>
    /// 渲染批次ID,前端需要
    /// </summary>
    public int? CloudRenderID { get; set; }
}

/// <summary>
/// 户型包含的商品
/// </summary>
public class BuildingProducts
{
    /// <summary>
    /// PriceID is nullable while ProductID is not. A missing product ID therefore reads as 0, which
    /// cannot be told apart from a real 0.
    /// </summary>
    public BuildingProducts()
    {

    }

    /// <summary>
    /// 商品编号GUID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { get; set; }

    /// <summary>
    /// 价格ID
    /// </summary>
    public int? PriceID { get; set; }

    /// <summary>
    /// 商品ID
    /// </summary>
    public int ProductID { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// 户型包含的商品
    /// </summary>
    public ServiceResponseProductData Product { get; set; }
}

/// <summary>
/// 户型的地址
/// </summary>
public class BuildingAddress
{
    /// <summary>
    /// HouseType is nullable, so an address without a house type keeps null.
    /// </summary>
    public BuildingAddress()
    {

    }

    /// <summary>
    /// 户型编号
    /// </summary>
    public string SolutionGUID { get; set; }

    /// <summary>
    /// 省份名称
    /// </summary>
    public string Province { get; set; }

    /// <summary>
    /// 城市名称
    /// </summary>
    public string City { get; set; }

    /// <summary>
    /// 区县
    /// </summary>
    public string County { get; set; }

    /// <summary>
    /// 户型
    /// </summary>
    public int? HouseType { get; set; }

    /// <summary>
    /// 小区名称
    /// </summary>
    public string CommunityName { get; set; }
}
