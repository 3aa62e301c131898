using System.Collections.Generic;

/// <summary>
/// 云C端保存到服务器的请求重构类
/// </summary>
public class SaveHouseSolutionRequestData
{
    /// <summary>
    /// 提供者类型
    /// 0：个人创建
    /// 3：yz ios 云设计师
    /// 5：zx ipad 用户
    /// 6：云openapi
    /// 7:展厅 身份ID9
    /// 8:客间
    /// </summary>
    public int ProviderType;

    private string Description;

    /// <summary>
    /// 方案家装范围
    /// 0：大平层
    /// 1：家全部
    /// 2：公寓
    /// 3：别墅全覆盖
    /// 4：别墅局部
    /// 5：别墅顶层
    /// 6：合租
    /// </summary>
    public int SolutionRangeType;

    /// <summary>
    /// 方案名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 户型类型
    /// 0： 大house
    /// 1：别墅
    /// 2：公寓
    /// 3：复式 (2个房间）
    /// 4：写字楼
    /// 5: 酒店
    /// 6:会所
    /// 7:商铺
    /// 8:幼儿园
    /// 9:商场
    /// 10:学校
    /// 11:饭店/西餐厅
    /// </summary>
    public int SolutionLayoutType;

    /// <summary>
    /// 装潢风格
    /// 1：中式
    /// 2：欧式
    /// 3：美式
    /// 4：日式
    /// 5：北欧
    /// 6：简欧
    /// 7：新古典
    /// 8：新古典法式
    /// 9：古典欧式
    /// 10: 意式风格
    /// 11: 简约风格（自定义）
    /// 12: 简约现代
    /// 13: 现代轻奢
    /// 14: 轻中式
    /// </summary>
    public int DecorationStyle;

    /// <summary>
    /// 方案GUID
    /// 如果新建则上传为空
    /// </summary>
    public string GUID;

    /// <summary>
    /// Item数据文件Key
    /// </summary>
    public string CADJsonFileKey;

    /// <summary>
    /// 业主ID
    /// </summary>
    public int CutomerID;

    /// <summary>
    /// 浏览权限
    /// </summary>
    public int Authority;

    /// <summary>
    /// 客户端OS类型
    /// </summary>
    public int? OSType { get; set; }

    /// <summary>
    /// 客户端设备类型
    /// </summary>
    public int? DeviceType { get; set; }

    /// <summary>
    /// 方案详情
    /// </summary>
    public string Introduction;

    /// <summary>
    /// 房间列表
    /// </summary>
    public List<SaveRoomRequestRoomsData> Rooms;

    /// <summary>
    /// jsonFileKey
    /// </summary>
    public string JsonFileKey;

    /// <summary>
    /// 图片列表
    /// </summary>
    public List<SaveRoomRequesImagesData> Images;

    /// <summary>
    /// AI房间列表
    /// </summary>
    public List<SaveRoomRequestAIRoomsData> AIRooms;

    /// <summary>
    /// 设置方案对应的用户GUID
    /// </summary>
    public string SolutionUserGUID;

    /// <summary>
    /// 设置方案对于的用户
    /// </summary>
    public ClientsResponseData SolutionUser;

    /// <summary>
    /// 意图状态
    /// </summary>
    public int IntentStatus;

    /// <summary>
    /// 销售套案版本
    /// </summary>
    public int ProviderVersion;

    /// <summary>
    /// 线上线下屋型上传区别
    /// </summary>
    public int SolutionUploadType;
}

/// <summary>
/// One image in a solution or room. The same type is used both for the solution-level Images list
/// and for each room's Images list.
/// </summary>
public class SaveRoomRequesImagesData
{
    /// <summary>
    /// This is the only property in this class; every other member is a public field. A serializer
    /// that reads only properties would send this value and drop the rest.
    /// </summary>
    public int CloudRenderID { get; set; }

    /// <summary>
    /// Render progress as reported alongside CloudRenderID.
    /// </summary>
    public int CloudRenderProgress;

    /// <summary>
    /// Identifies this image within the saved solution.
    /// </summary>
    public string GUID;

    /// <summary>
    /// File key for the full image. SmallImageFileKey is the key for the thumbnail.
    /// </summary>
    public string ImageFileKey;

    /// <summary>
    /// Url counterpart of ImageFileKey.
    /// </summary>
    public string ImageUrl;

    /// <summary>
    /// Marks the image to use as the main picture.
    /// </summary>
    public bool IsMainImage;

    /// <summary>
    /// File key for the thumbnail image.
    /// </summary>
    public string SmallImageFileKey;

    /// <summary>
    /// Url counterpart of SmallImageFileKey.
    /// </summary>
    public string SmallImageUrl;

    /// <summary>
    /// Type is a plain int with no enum behind it. Keep new values in step with the codes listed on
    /// this line.
    /// </summary>
    public int Type; // 0:实例图 1：mini图 2:商品图 3:UE3d图 4AI概念 5:hybrid
}
/// <summary>
/// One room in a saved solution. It carries the room's products, grouped product sets, images and
/// texture replacements.
/// </summary>
public class SaveRoomRequestRoomsData
{

    /// <summary>
    /// AI 房间风格ID
    /// </summary>
    public int StyleID;

    /// <summary>
    /// 房间类型 标准取值：产品分类表中的从A003开始的CategoryCode值
    /// </summary>
    public int RoomType;

    /// <summary>
    /// 套放产品组
    /// </summary>
    public List<SaveRoomRequestProductGroupsData> ProductGroups;

    /// <summary>
    /// 图片列表
    /// </summary>
    public List<SaveRoomRequesImagesData> Images;

    /// <summary>
    /// 替换的纹理列表
    /// </summary>
    public List<SaveRoomRequesTextrueResultData> UploadTextureColorsReplacementResults;

    /// <summary>
    /// 房间产品
    /// </summary>
    public List<SaveRoomRequestProductsData> Products;

    /// <summary>
    /// Unlike the other members of this class, this is a property. It is a single string, separate
    /// from the Products list.
    /// </summary>
    public string ProductIDs { get; set; }

    /// <summary>
    /// 房间名字
    /// </summary>
    public string Name;

    /// <summary>
    /// GUID
    /// </summary>
    public string GUID;

    /// <summary>
    /// JsonFileKey
    /// </summary>
    public string JsonFileKey;
}
/// <summary>
/// A set of products placed together. The set is referenced by its image file key and its json file
/// key.
/// </summary>
public class SaveRoomRequestProductGroupsData
{
    /// <summary>
    /// GUID
    /// </summary>
    public string GUID;

    /// <summary>
    /// 组图片文件key
    /// </summary>
    public string GroupImageFileKey;

    /// <summary>
    /// 组json的文件key
    /// </summary>
    public string GroupJsonFileKey;
}
/// <summary>
/// One product placed in a room, with a count and an optional price option.
/// </summary>
public class SaveRoomRequestProductsData
{
    /// <summary>
    /// 产品数量
    /// </summary>
    public int Count;

    /// <summary>
    /// Identifies this placement within the room.
    /// </summary>
    public string GUID;

    /// <summary>
    /// 选项价格ID（非必填）
    /// </summary>
    public int? PriceID;

    /// <summary>
    /// 产品ID
    /// </summary>
    public int ProductID;
}
/// <summary>
/// One texture replacement. TargetGUIDs holds several GUIDs in a single string separated by ';', so
/// none of the GUIDs may contain ';'.
/// </summary>
public class SaveRoomRequesTextrueResultData
{

    /// <summary>
    /// GUID
    /// </summary>
    public string GUID;

    /// <summary>
    /// target guids by ;
    /// </summary>
    public string TargetGUIDs;

    /// <summary>
    /// 纹理ID
    /// </summary>
    public int TextureID;
}
/// <summary>
/// AI-generated room. Its Products field is a list of bare product IDs, unlike
/// SaveRoomRequestRoomsData.Products, which holds full entries.
/// </summary>
public class SaveRoomRequestAIRoomsData
{
    /// <summary>
    /// GUID
    /// </summary>
    public string GUID;

    /// <summary>
    /// 风格ID
    /// </summary>
    public int StyleID;

    /// <summary>
    /// 房间类型 标准取值：产品分类表中的从A003开始的CategoryCode值
    /// </summary>
    public int RoomType;

    /// <summary>
    /// 产品的ID
    /// </summary>
    public List<int> Products;

    /// <summary>
    /// 图片文件Key
    /// </summary>
    public string ImageFileKey;

    /// <summary>
    /// 小图文件key
    /// </summary>
    public string SmallImageFileKey;
}
