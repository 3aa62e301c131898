using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a saved plan. Rooms, walls and products refer to each other by GUID strings, not by
/// object references, so every list must stay consistent by GUID.
/// </summary>
public class HouseLayoutSolutionDto
{
    /// <summary>
    /// 1保存成功后弹出保存成功弹窗2不弹出弹窗不处理3弹窗自动消失
    /// </summary>
    /// <value>The is show save suc message.</value>
    public int IsShowSaveSucMsg { get; set; }



    /// <summary>
    /// The copy gets lists of its own holding the element clones; the original keeps its lists and
    /// elements. A null list among those looped over throws.
    /// </summary>
    public HouseLayoutSolutionDto Clone()
    {
        HouseLayoutSolutionDto copy = (HouseLayoutSolutionDto)base.MemberwiseClone();
        copy.PointList = new List<RoomPointDto>(PointList);
        copy.WallList = new List<RoomWallDto>(WallList);
        copy.RoomProductDtoList = new List<RoomProductDto>(RoomProductDtoList);
        copy.RoomList = new List<RoomDto>(RoomList);
        copy.HouseUsedCustomImage = new List<HouseUsedCustomImage>(HouseUsedCustomImage);
        copy.groupProductList = new List<HouseGroupProduct>(groupProductList);
        copy.proAroundList = new List<HouseProAround>(proAroundList);
        for (int i = 0; i < PointList.Count; i++)
        {
            copy.PointList[i] = PointList[i].Clone();
        }
        for (int i = 0; i < WallList.Count; i++)
        {
            copy.WallList[i] = WallList[i].Clone();
        }
        for (int i = 0; i < RoomProductDtoList.Count; i++)
        {
            copy.RoomProductDtoList[i] = RoomProductDtoList[i].Clone();
        }
        for (int i = 0; i < RoomList.Count; i++)
        {
            copy.RoomList[i] = RoomList[i].Clone();
        }
        for (int i = 0; i < HouseUsedCustomImage.Count; i++)
        {
            copy.HouseUsedCustomImage[i] = HouseUsedCustomImage[i].Clone();
        }
        for (int i = 0; i < groupProductList.Count; i++)
        {
            copy.groupProductList[i] = groupProductList[i].Clone();
        }
        for (int i = 0; i < proAroundList.Count; i++)
        {
            copy.proAroundList[i] = proAroundList[i].Clone();
        }
        // solutionTextures, ProductsList, roomProSubTexs, BiaoChiDtoList, the dictionaries and the
        // nested DTO fields are copied by reference only.
        return copy;
    }

    /// <summary>
    /// Keyed by string. A duplicate key cannot be added through Dictionary.Add.
    /// </summary>
    public Dictionary<string, int> displayWallLengthDic { get; set; }
    public int CurUsePort { get; set; }
    public int RoomType { get; set; }
    /// <summary>
    /// (c端用户1和工长设计师0)
    /// </summary>
    /// <value>The room style.</value>
    public int RoomStyle { get; set; }

    /// <summary>
    /// json完整结构
    /// </summary>
    /// <value>The gaia house solution data string.</value>
    public string GaiaHouseSolutionDataString { get; set; }

    /// <summary>
    /// Stored as a plain int, so older and newer provider payloads share this one field.
    /// </summary>
    public int ProviderVersion { get; set; }
    /// <summary>
    /// 才工房0,酷家乐1
    /// </summary>
    /// <value>The type of the provider.</value>
    public int basicsProviderType { get; set; }
    /// <summary>
    /// 才工房0,酷家乐1
    /// </summary>
    /// <value>The type of the provider.</value>
	public int ProviderType { get; set; }
    /// <summary>
    /// Carried as an opaque GUID string with no link to the other lists here.
    /// </summary>
    public string CrashGUID { get; set; }
    /// <summary>
    /// A public field, not a property. Newtonsoft still serializes it because it is public.
    /// </summary>
    public int displayedWallSelectAlert;
    public int id { get; set; }

    public string Introduction { get; set; }

    /// <summary>
    /// Kept separate from gUID, so a copied plan can still name the plan it came from.
    /// </summary>
    public string originalGUID { get; set; }
    public string gUID { get; set; }
    /// <summary>
    /// The scale is stored but not applied by anything in this class.
    /// </summary>
    public double Scale { get; set; }

    public string name { get; set; }
    public int houseID { get; set; }
    public string HouseOwnerRequestID { get; set; }
    public int solutionLayoutTypeCode { get; set; }
    public int decorationStyleCode { get; set; }
    public double amount { get; set; }
    public int defaultLightID { get; set; }
    //方案状态
    public SourcesLoadStatus statusLoad { get; set; }

    /// <summary>
    /// Initialized to an empty list, so iterating it without data never throws.
    /// </summary>
    public List<string> houseLayoutProIDs = new List<string>();//这个数据是无用数据，官方好像还没实现
    public double HouseLayoutSolutionArea { get; set; }
    public string HouseLayoutSolutionAddress { get; set; }
    /// <summary>
    /// 首页截图
    /// </summary>
    /// <value>The main image full name.</value>
    public string MainImageFullName { get; set; }
    /// <summary>
    /// 首页截图小尺寸url
    /// </summary>
    /// <value>The main small image full name.</value>
    public string MainSmallImageFullName { get; set; }
    public int D3UserID { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether this instance is use WiFi 1是可以wifi上传
    /// </summary>
    /// <value><c>true</c> if this instance is use WiFi; otherwise, <c>false</c>.</value>
    public int wifiUpload { get; set; }
    /// <summary>
    /// A double, while the brightness values on lights are int. Mixing the two needs an explicit
    /// conversion.
    /// </summary>
    public double lightvalue { get; set; }
    public string CreateOn { get; set; }
    public string Description { get; set; }
    public int statusAuthority { get; set; }
    /// <summary>
    /// Kept separate from HouseLayoutSolutionArea, so the two areas can differ.
    /// </summary>
    public  double HouseAllArea { get; set; }
    /// <summary>
    /// 0到timelinemainmanger时会先保存一次方案0是保存过了。1是还没保存过。1才保存
    /// </summary>
    /// <value>The save status.</value>
    public int SaveStatus { get; set; }
    public double houseHeight { get; set; }
    /// <summary>
    /// The plan lists below start empty rather than null. Clone and the loops over them depend on
    /// that, but deserialized JSON with an explicit null still replaces them with null.
    /// </summary>
    public HouseLayoutSolutionDiagramDto houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();
    /// <summary>
    /// Walls and rooms refer to these points by gUID. Removal is marked by DeleteStatus 1, so
    /// readers skip such entries instead of expecting the point to be gone.
    /// </summary>
    public List<RoomPointDto> PointList = new List<RoomPointDto>();
    public List<RoomWallDto> WallList = new List<RoomWallDto>();
    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();
    public List<RoomDto> RoomList = new List<RoomDto>();
    /// <summary>
    /// May be null: unlike the lists, this has no initializer.
    /// </summary>
    public ReturnTextureChangeColorsData texturechangecolors { get; set; }
    /// <summary>
    /// May be null: unlike the lists, this has no initializer.
    /// </summary>
    public AIRoomData houseAIRoomData { get; set; }
    public List<D3ProductScreenshotRelationshipDto> solutionTextures = new List<D3ProductScreenshotRelationshipDto>();
    /// <summary>
    /// 自定义商品贴图
    /// </summary>
    public List<HouseUsedCustomImage> HouseUsedCustomImage = new List<HouseUsedCustomImage>();
    /// <summary>
    /// 模型商品调to3方法的json数据集合
    /// </summary>
    public List<ProductDtos> ProductsList = new List<ProductDtos>();
    /// <summary>
    /// 组合物
    /// </summary>
    public List<HouseGroupProduct> groupProductList = new List<HouseGroupProduct>();
    /// <summary>
    /// 围绕
    /// </summary>
    public List<HouseProAround> proAroundList = new List<HouseProAround>();
    /// <summary>
    /// A list of strings with no duplicate check. Adding the same GUID twice keeps both.
    /// </summary>
    public List<string> addedDefLightProGUID = new List<string>();
    public List<RoomProductSubTexture> roomProSubTexs = new List<RoomProductSubTexture>();

    /// <summary>
    /// Created empty, so a plan without rulers still serializes an empty array.
    /// </summary>
    public List<BiaoChi> BiaoChiDtoList = new List<BiaoChi>();
    public string ClientGUID { get; set; }

    /// <summary>
    /// 0新手教程1行业方案
    /// </summary>
    /// <value>The type of the display.</value>
    public int DisplayType;

    /// <summary>
    /// 户型数据相关数据
    /// </summary>
    public DetailedList DetailedList = new DetailedList();
    /// <summary>
    /// May be null: it has no initializer.
    /// </summary>
    public HouseSolutionArea houseSolutionArea { get; set; }
    /// <summary>
    /// 扫描方案的json
    /// </summary>
    /// <value>The scanning json URL.</value>
    public string ScanningJsonUrl { get; set; }
  /// <summary>
    /// 扫描方案的json
    /// </summary>
    /// <value>The scanning json URL.</value>
    public string ScanningToHouseLayoutJsonUrl { get; set; }
    /// <summary>
    /// 扫描方案的guid
    /// </summary>
    /// <value>The scanning ID.</value>
    public string ScanningID { get; set; }

    /// <summary>
    /// 我的-户型的选择绘图类型-1C端选择绘图0铺贴1打孔2空白
    /// </summary>
    /// <value>The mobile select draw type.</value>
    public int mobileSelectDrawType { get; set; }
}
/// <summary>
/// Location data for a plan, all free-form strings. HouseType holds several values in one string
/// separated by commas.
/// </summary>
public class HouseSolutionArea
{
    /// <summary>
    /// 方案的guid
    /// </summary>

    public string SolutionGUID { get; set; }
    /// <summary>
    /// 省
    /// </summary>

    public string Province { get; set; }
    /// <summary>
    /// 市
    /// </summary>

    public string City { get; set; }
    /// <summary>
    /// 区
    /// </summary>

    public string County { get; set; }
    /// <summary>
    /// 小区名
    /// </summary>

    public string CommunityName { get; set; }

    /// <summary>
    /// 户型类型(多个想用逗号间隔)
    /// </summary>

    public string HouseType { get; set; }
}
/// <summary>
/// Per-room texture colour changes, grouped by roomGUID and then by image.
/// </summary>
public class ReturnTextureChangeColorsData
{
    public string solutionGUID { get; set; }
    /// <summary>
    /// Created empty, so an instance with no rooms serializes an empty array rather than null.
    /// </summary>
    public List<ReturnTextureChangeColorsRoomData> rooms = new List<ReturnTextureChangeColorsRoomData>();

}
/// <summary>
/// Groups the image changes for one room, identified by roomGUID.
/// </summary>
public class ReturnTextureChangeColorsRoomData
{
    public string roomGUID { get; set; }
    public List<ReturnTextureChangeColorsImageData> images = new List<ReturnTextureChangeColorsImageData>();
}
/// <summary>
/// Describes one image change inside a room.
/// </summary>
public class ReturnTextureChangeColorsImageData
{
    /// <summary>
    /// textureID is an int, while imageguid and targetGUID are GUID strings. Matching is therefore
    /// by different keys.
    /// </summary>
    public string guid { get; set; }
    public int textureID { get; set; }
    public string imageguid { get; set; }
    /// <summary>
    /// 贴图类型，地面顶面上墙护壁(UNIT_TEXTURE_TYPE_WALLSURFBOARD,固定字符写入)
    /// </summary>
    public string targetGUID { get; set; }
    /// <summary>
    /// Stored alongside imageguid, so the image can be fetched without a lookup.
    /// </summary>
    public string imageurl { get; set; }
}
/// <summary>
/// Records a fine adjustment or rotation applied to a spotlight or track light, by count and
/// direction.
/// </summary>
public class WeiTiaoOrXuanZhuanLightDto
{
    public string GUID { get; set; }
    /// <summary>
    /// 类型0射灯1轨道灯
    /// </summary>
    /// <value>The type.</value>
    public int type { get; set; }
    /// <summary>
    /// 微调/旋转数量
    /// </summary>
    public int num { get; set; }

    /// <summary>
    /// 朝向
    /// </summary>
    public string zhouXiang { get; set; }
    /// <summary>
    /// 动作
    /// </summary>
    public string action { get; set; }

    /// <summary>
    /// Every member is a string or an int, so the shallow copy is fully independent.
    /// </summary>
    public WeiTiaoOrXuanZhuanLightDto Clone()
    {
        return (WeiTiaoOrXuanZhuanLightDto)base.MemberwiseClone();
    }
}

/// <summary>
/// Placed light. The position and size are strings, so their format is fixed by whatever writes and
/// parses them.
/// </summary>
public class LightDto
{
    /// <summary>
    /// 光源或灯带anim的guid
    /// </summary>
    /// <value>The GUID.</value>
    public string GUID { get; set; }
    /// <summary>
    /// 光源类型0射灯1轨道灯2点光灯3区域灯4块光源5弱光灯6聚光灯7路灯8灯带
    ///  9电器
    /// </summary>
    public string lightType { get; set; }
    /// <summary>
    /// 光源大小
    /// </summary>
    public string size { get; set; }
    /// <summary>
    ///光源3d坐标
    /// </summary>
    public string coordinate { get; set; }
    /// <summary>
    ///光源与地面距离
    /// </summary>
    public double marginFloor { get; set; }

    /// <summary>
    /// 光照亮度
    /// </summary>
    public int brightness { get; set; }
    /// <summary>
    /// 光源颜色
    /// </summary>
    public string color { get; set; }
    /// <summary>
    /// 光源角度（非微调角度，是X或者Z轴旋转角度）
    /// </summary>
    public double angle { get; set; }
    /// <summary>
    /// Kept apart from angle, which holds a single rotation axis.
    /// </summary>
    public double angleX { get; set; }
    public double angleZ { get; set; }
    /// <summary>
    /// Links the light to a product by GUID. An empty or stale value simply matches nothing.
    /// </summary>
    public string productGUID { get; set; }

    /// <summary>
    /// All members are values or strings, so this shallow copy does not share mutable state.
    /// </summary>
    public LightDto Clone()
    {
        return (LightDto)base.MemberwiseClone();
    }
}
/// <summary>
/// Per-room sun settings referenced from RoomDto.sunDto.
/// </summary>
public class SunDto
{
    /// <summary>
    /// 光源或灯带anim的guid
    /// </summary>
    /// <value>The GUID.</value>
    public string GUID { get; set; }
    /// <summary>
    /// isOpen and status are stored separately, so a sun can be switched off and still keep its
    /// status value.
    /// </summary>
    public bool isOpen { get; set; }
    public int status { get; set; }
    public double angle { get; set; }
    public string coordinate { get; set; }
    /// <summary>
    ///光源与地面距离
    /// </summary>
    public double marginFloor { get; set; }
    /// <summary>
    /// An int flag carried as is. Nothing here interprets it.
    /// </summary>
    public int waiJing { get; set; }

    /// <summary>
    /// All members are values or strings, so a memberwise copy is independent of the original.
    /// </summary>
    public SunDto Clone()
    {
        return (SunDto)base.MemberwiseClone();
    }
}
/// <summary>
/// Request to add a light. LightType is a numeric code passed as a string.
/// </summary>
public class AddLightDto
{
    /// <summary>
    /// 光源类型0射灯1轨道灯2点光灯3区域灯4块光源5弱光灯
    /// 6聚光灯7路灯8灯带
    /// </summary>
    /// <value>The type of the light.</value>
    public string  LightType { get; set; }
    /// <summary>
    /// 地面坐标位置
    /// </summary>
    /// <value>The position.</value>
    public string pos { get; set; }
    /// <summary>
    /// 亮度
    /// </summary>
    /// <value>The brightness.</value>
    public int brightness { get; set; }
    /// <summary>
    /// 光源颜色
    /// </summary>
    /// <value>The color.</value>
    public string color { get; set; }
    /// <summary>
    /// 角度（虽然传的是Vector3，其实只有x，z有值，y无实际意义）
    /// </summary>
    /// <value>The angle.</value>
    public double angle { get; set; }
}
/// <summary>
/// Context for the quick menu of the light that was double-tapped, plus the room size it sits in.
/// </summary>
public class DoubleTapLightDto
{
    //选中快捷菜单的灯光
    public LightDto clickLight;
    /// <summary>
    /// Room size in the same units as the plan, so limits can be applied to the light's placement.
    /// </summary>
    public double roomHeight { get; set; }
    public double roomLength { get; set; }
    public double roomWidth { get; set; }
}
/// <summary>
/// One edit to an existing light. ChangeType selects which of the other fields applies.
/// </summary>
public class ChangeLightDto
{
    /// <summary>
    /// 修改类型
    /// </summary>
    /// <value>The type of the change.</value>
    public string ChangeType { get; set; }
    /// <summary>
    /// 光圈大小(已失去作用)
    /// </summary>
    /// <value>The size of the quan.</value>
    public string size { get; set; }
    /// <summary>
    /// 离地距离
    /// </summary>
    /// <value>The margin floor.</value>
    public double marginFloor { get; set; }
    /// <summary>
    /// 亮度
    /// </summary>
    /// <value>The brightness.</value>
    public int brightness { get; set; }
    /// <summary>
    /// 颜色
    /// </summary>
    /// <value>The color.</value>
    public string color { get; set; }
    ///// <summary>
    ///// 角度
    ///// </summary>
    ///// <value>The angle.</value>
    public double angle { get; set; }
}
/// <summary>
/// A group of products. Level separates parents from children, and ParentGUID links a child to its
/// parent.
/// </summary>
public class HouseGroupProduct
{ /// <summary>
  /// GUID
  /// </summary>
  /// <value>The GUID.</value>
    public string GUID { get; set; }
    /// <summary>
    /// 户型方案GUID
    /// </summary>
    /// <value>The house layout GUID.</value>
    public string HouseLayoutGUID { get; set; }
    /// <summary>
    /// 组合包括的物体
    /// </summary>
    /// <value>The products.</value>
    public string Products { get; set; }
    /// <summary>
    /// 父级GUID
    /// </summary>
    /// <value>The parent GUID.</value>
    public string ParentGUID { get; set; }
    /// <summary>
    /// 级别（子级属于0，父级属于1）
    /// </summary>
    /// <value>The level.</value>
    public int Level { get; set; }
    /// <summary>
    /// 唯一值
    /// </summary>
    /// <value>The key.</value>
    public string key { get; set; }
    /// <summary>
    /// 商品的旋转角度
    /// </summary>
    /// <value>The angel.</value>
    public double angel { get; set; }

    /// <summary>
    /// 商品模型的x,y,z坐标
    /// </summary>
    /// <value>The coordinate.</value>
    public string coordinate { get; set; }

    /// <summary>
    /// A string, so the flip format is whatever the writer and the reader agree on.
    /// </summary>
    public string FlipStatus{ get; set; }

    /// <summary>
    /// 商品大小
    /// </summary>
    /// <value>The size of the real.</value>
    public string realSize { get; set; }

    /// <summary>
    /// 0表示未删除1表示已删除
    /// </summary>
    /// <value>The delete status.</value>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 房间GUID
    /// </summary>

    public string RoomDtoGUID { get; set; }
    /// <summary>
    /// 组合物收藏guid
    /// </summary>
    /// <value>The favorite group GUID.</value>
    public string FavoriteGroupGUID { get; set; }

    /// <summary>
    /// All members are strings or values, so the copy shares nothing mutable.
    /// </summary>
    public HouseGroupProduct Clone()
    {
        return (HouseGroupProduct)base.MemberwiseClone();
    }
}
/// <summary>
/// An arrangement of products around a main product. The created products are recorded in
/// SubProGUIDs as one string, so they can be restored when the room is saved.
/// </summary>
public class HouseProAround
{
    /// <summary>
    /// Identifies this arrangement. MainProductGUID and MainProductID identify the product it
    /// surrounds.
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 主产品GUID
    /// </summary>
    /// <value>The main product GUID.</value>
    public string MainProductGUID { get; set; }

    /// <summary>
    /// 主产品ID
    /// </summary>
    /// <value>The main product ID.</value>
    public string MainProductID { get; set; }
    /// <summary>
    /// 环绕Pattern type         0行 ,1 列,2 U形环绕,3L形环绕,4口形环绕,5四周环绕,6椭圆形环绕
    /// </summary>
    /// <value>The type of the around.</value>
    public string AroundType { get; set; }
    /// <summary>
    /// 环绕的数量
    /// </summary>
    /// <value>The around pro number.</value>
    public int AroundProNum { get; set; }
    /// <summary>
    /// 环绕的商品id一致
    /// </summary>
    /// <value>The around pro I.</value>
    public string AroundProID { get; set; }

    /// <summary>
    /// 环绕的产品之间的距离
    /// </summary>
    /// <value>The around pro space.</value>
    public double AroundProSpace { get; set; }


    /// <summary>
    /// 主产品离环绕的产品之间的距离
    /// </summary>
    /// <value>The around pro space.</value>
    public double MainProSpace { get; set; }

    /// <summary>
    /// 环绕弧度
    /// </summary>
    /// <value>The around radian.</value>
    public double AroundRadian { get; set; }

    /// <summary>
    /// 环绕返回的Productguid集合，保存房间用
    /// </summary>
    /// <value>The sub pro GUIDs.</value>
    public string SubProGUIDs { get; set; }

    /// <summary>
    /// 0表示未删除1表示已删除
    /// </summary>
    /// <value>The delete status.</value>
    public int DeleteStatus { get; set; }


    /// <summary>
    /// 主产品X位置
    /// </summary>
    /// <value>I am x.</value>
    public double MainProX { get; set; }
    /// <summary>
    /// 主产品Y位置
    /// </summary>
    /// <value>I am y.</value>
    public double MainProY { get; set; }


    /// <summary>
    /// 主产品Length
    /// </summary>
    /// <value>I am.</value>
    public int MainProLength { get; set; }
    /// <summary>
    /// 主产品Width
    /// </summary>
    /// <value>I am.</value>
    public int MainProWidth { get; set; }

    /// <summary>
    /// All members are strings or values, so the copy shares nothing mutable.
    /// </summary>
    public HouseProAround Clone()
    {
        return (HouseProAround)base.MemberwiseClone();
    }
}
/// <summary>
/// Payload for the double-click menu on a product. isGroup and canDelete are int codes, not bools.
/// </summary>
public class DoubleClickProduct
{
    /// <summary>
    /// 是否是组合（0是非组合1组合2打组合3把商品相关得其他组合里面退出）
    /// </summary>
    /// <value>The is group.</value>
    public int isGroup { get; set; }
    public string isFavoriteGroup { get; set; }//是否是收藏的组合物
    public string FavoriteGroupGUID { get; set; }//收藏的组合物glogal
    /// <summary>
    /// Roomproduct类型0或者3
    /// </summary>
    /// <value>The type.</value>
    public int Type { get; set; }
    /// <summary>
    /// 环绕弧度
    /// </summary>
    /// <value>The around radian.</value>
    public double AroundRadian { get; set; }

    /// <summary>
    /// roppsuddtoguid=progroupguid
    /// </summary>
    public RoomProductDto RoomProduct { get; set; }
    /// <summary>
    /// 反转状态，装饰画为反转，如果是镜子是180度
    /// </summary>
    /// <value>The status of the flip.</value>
    public string FlipStatus { get; set; }
    /// <summary>
    /// 是否可以删除产品（false不允许删除）
    /// </summary>
    /// <value><c>true</c> if this instance can delete; otherwise, <c>false</c>.</value>
    public int canDelete { get; set; }
    /// <summary>
    /// 01代表镜子也是装饰画相关
    /// </summary>
    public string  HouseLayoutSolutionGuid { get; set; }
}

/// <summary>
/// Pairs a room product's GUID with its product data.
/// </summary>
public class DoubleClickRoomProData
{
    /// <summary>
    /// The GUID string links back to a RoomProductDto.
    /// </summary>
    public string RoomProGUID { get; set; }
    /// <summary>
    /// Carried by reference. This class makes no copy of it.
    /// </summary>
    public Products proData { get; set; }
}
/// <summary>
/// 走势图信息
/// </summary>
public class HouseLayoutSolutionDiagramDto
{
    /// <summary>
    /// The empty constructor lets Newtonsoft and object initializers create it.
    /// </summary>
    public HouseLayoutSolutionDiagramDto()
    {
    }
    /// <summary>
    /// cs型方案，这个字段为主键id
    /// </summary>
    /// <value>The identifier.</value>
    public string id { get; set; }
    /// <summary>
    /// cs型方案，这个字段为主键id
    /// </summary>
    /// <value>The unique identifier.</value>
    public string gUID { get; set; }

    /// <summary>
    /// 走势图名称
    /// </summary>
    /// <value>The name of the facsimile image.</value>
    public string facsimileImagename { get; set; }

    /// <summary>
    /// 走势图放大缩小的比例
    /// </summary>
    /// <value>The scale.</value>
    public double scale { get; set; }

    /// <summary>
    /// 走势图角度
    /// </summary>
    /// <value>The angle.</value>
    public double angle { get; set; }

    /// <summary>
    /// 走势图下载地址
    /// </summary>
    /// <value>The down load URL.</value>
    public string downLoadUrl { get; set; }
}
/// <summary>
/// A room refers to its points, walls and products only through GUID lists, so deleting a point
/// elsewhere leaves its GUID here.
/// </summary>
public class RoomDto
{
    /// <summary>
    /// Parameterless, for deserialization.
    /// </summary>
    public RoomDto()
    {
    }
    /// <summary>
    /// The copy gets its own CeilingTex, FloorTex, product GUID list, and border line and light
    /// lists holding their clones; the original keeps its own. CeilingPartitionList, Groups and the
    /// point and wall GUID lists are shared. A null CeilingTex or FloorTex throws.
    /// </summary>
    public RoomDto Clone()
    {
        RoomDto copy = (RoomDto)base.MemberwiseClone();
        copy.CeilingTex = CeilingTex.Clone();
        copy.FloorTex = FloorTex.Clone();
        copy.RoomProductDtoGUIDList = new List<string>(RoomProductDtoGUIDList);
        copy.BoDaXianList = new List<BoDaXianDto>(BoDaXianList);
        copy.addLightList = new List<LightDto>(addLightList);
        for (int i = 0; i < BoDaXianList.Count; i++)
        {
            copy.BoDaXianList[i] = BoDaXianList[i].Clone();
        }
        for (int i = 0; i < addLightList.Count; i++)
        {
            copy.addLightList[i] = addLightList[i].Clone();
        }
        return copy;
    }

    /// <summary>
    /// 获取该房间的所有点
    /// </summary>
    /// <returns>The room point v2s.</returns>
    public List<Vector2> getRoomPointV2s()
    {
        // Order follows PointGUIDList, so the polygon's winding is the order the GUIDs were stored
        // in.
        List<Vector2> pointV2s = new List<Vector2>();
        foreach (string p in PointGUIDList)
        {
            // The lookup goes through the global plan, so the result depends on the currently
            // loaded data.
            RoomPointDto point = ShareMethods.GetPointDataByGUID(p);
            // Missing and deleted points are dropped without a placeholder. The result can be
            // shorter than PointGUIDList, or empty.
            if (point == null || point.DeleteStatus == 1)
            {
                continue;
            }
            // Narrowing to float loses precision for very large coordinates.
            Vector2 v = new Vector2((float)point.x, (float)point.y);
            pointV2s.Add(v);
        }
        return pointV2s;
    }
    /// <summary>
    /// Both id and gUID are kept. GUID lists elsewhere in the plan use gUID.
    /// </summary>
    public string id { get; set; }
    public string gUID { get; set; }
    /// <summary>
    /// 房间名称
    /// </summary>
    /// <value>The name.</value>
    public string name { get; set; }

    /// <summary>
    /// 房间类型编码0其他1客厅2餐厅3厨房4卫生间5书房6卧室7保姆房14儿童房8卫生间9阳台10储藏室11衣帽间12玄关13走廊)
    /// </summary>
    /// <value>The room type code.</value>
    public string romeTypeCode { get; set; }

    /// <summary>
    /// 房间高度 
    /// </summary>
    /// <value>The height of the room.</value>
    public int RoomHeight { get; set; }
    /// <summary>
    /// length(分10期时)房间英文
    /// </summary>
    /// <value>The size of the room.</value>
    public string roomSize { get; set; }
    /// <summary>
    /// 天花板纹理方案 id
    /// </summary>
    /// <value>The ceiling texture I.</value>
    public string ceilingTextureID { get; set; }
    /// <summary>
    ///   顶面纹理方案 download URL
    /// </summary>
    /// <value>The ceiling texture down load URL.</value>
    public string ceilingTextureDownloadURL { get; set; }
    /// <summary>
    ///  底面纹理方案 color
    /// </summary>
    /// <value>The color of the ceiling texture.</value>
    public string ceilingTextureColor { get; set; }
    /// <summary>
    /// 地面纹理方案 id
    /// </summary>
    /// <value>The floor texture I.</value>
    public string floorTextureID { get; set; }
    /// <summary>
    ///  地面纹理方案 download URL
    /// </summary>
    /// <value>The floor texture down load URL.</value>
    public string floorTextureDownloadURL { get; set; }
    /// <summary>
    ///地面纹理方案 color
    /// </summary>
    /// <value>The color of the floor texture.</value>
    public string floorTextureColor { get; set; }

    /// <summary>
    /// 地面瓷砖面积 
    /// </summary>
    /// <value>The floor material area.</value>
    public double floorMaterialArea { get; set; }

    /// <summary>
    ///天花瓷砖面积
    /// </summary>
    /// <value>The ceiling material area.</value>
    public double ceilingMaterialArea { get; set; }

    /// <summary>
    /// 地平面编号（用作木地板模板铺贴使用）
    /// </summary>
    /// <value>The floor category I.</value>
    public string floorCategoryID { get; set; }
    /// <summary>
    /// 0为接触式户型，1为传统式户型
    /// </summary>
    /// <value>The room style I.</value>
    public int roomStyleID { get; set; }
    /// <summary>
    /// 房间示意图转换坐标比例
    /// </summary>
    /// <value>The amount.</value>
    public double amount { get; set; }

    /// <summary>
    /// 删除标识 0表示未删除 1表示已删除
    /// </summary>
    /// <value>The status of the delete.</value>
    public int DeleteStatus { get; set; }



    /// <summary>
    /// 套线高度调整，替换原来顶，地，独立的套线
    /// </summary>
    public int tiJiaoXianHeight { get; set; }

    /// <summary>
    /// 顶线高度调整，替换原来顶线，踢脚线，独立的顶线
    /// </summary>
    public int dingXianheight { get; set; }

    /// <summary>
    /// 是否只开启过编辑灯光界面
    /// </summary>
    /// <value><c>true</c> if this instance is opened set light; otherwise, <c>false</c>.</value>
    public bool isOpenedSetLight { get; set; }

    /// <summary>
    ///太阳光数据
    /// </summary>
    /// <value>The sun dto.</value>
    public SunDto sunDto { get; set; }


    /// <summary>
    /// 添加组合的时候保存，表示是哪些组合
    /// </summary>
    /// <value>The room product group.</value>
    public string RoomGroupProductJson { get; set; }

    /// <summary>
    /// 有关联的详细物品
    /// </summary>
    /// <value>The products.</value>
    public string Products { get; set; }
    /// <summary>
    /// Created empty, so the loops in Clone and getRoomPointV2s never meet a null list unless JSON
    /// sets one.
    /// </summary>
    public List<string> PointGUIDList = new List<string>();
    public List<string> WallGUIDList = new List<string>();
    public List<string> RoomProductDtoGUIDList = new List<string>();
    /// <summary>
    /// Created non-null because Clone calls Clone on it without a check.
    /// </summary>
    public MyTextureDto CeilingTex = new MyTextureDto();
    public MyTextureDto FloorTex = new MyTextureDto();
    /// <summary>
    /// Cloned element by element in Clone, so every element must be non-null.
    /// </summary>
    public List<BoDaXianDto> BoDaXianList = new List<BoDaXianDto>();
    public List<CeilingPartitionDto> CeilingPartitionList = new List<CeilingPartitionDto>();
    public string AIRoomID { get; set; }
    /// <summary>
    /// Cloned element by element in Clone, so every element must be non-null.
    /// </summary>
    public List<LightDto> addLightList = new List<LightDto>();
    public List<GroupDto> Groups = new List<GroupDto>();
}
/// <summary>
/// Wraps the list of AI room entries for a plan.
/// </summary>
public class AIRoomData
{
    public AIRoomData()
    { 
    }
    /// <summary>
    /// Created empty, so a plan with no AI rooms serializes an empty array.
    /// </summary>
    public List<AIRoomS> AIRoomS = new List<AIRoomS>();
}
/// <summary>
/// One AI room entry, with its products and images.
/// </summary>
public class AIRoomS
{
    public AIRoomS()
    {
    }
    /// <summary>
    /// Relations are kept as raw JSON text and are not parsed here.
    /// </summary>
    public string ProRelationJson { get; set; }
    /// <summary>
    /// StyleID is an int here, but a string in WeldefenRoomJson. Converting between the two needs
    /// parsing.
    /// </summary>
    public int StyleID { get; set;}
    public string RoomType { get; set; }
    public string GUID { get; set; }
    /// <summary>
    /// Created empty, so an entry with no products serializes an empty array.
    /// </summary>
    public List<string> Products = new List<string>();
    /// <summary>
    /// 详细区域图片集合
    /// </summary>
    public List<Images> Images = new List<Images>();
}
/// <summary>
/// Local record for an AI room. ProductIDs is a single string, not a list.
/// </summary>
public class MyDBAIRoomData {
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public MyDBAIRoomData()
    {
    }
    public string GUID { get; set; }
    public int StyleID{ get; set; }
    public int RoomType { get; set; }
    public string JsonFilePath { get; set; }
    public string ImageFilePath { get; set; }
    public string SmallImageFilePath { get; set; }
    public string ProductIDs { get; set; }
    public string AIHouseJsonURL { get; set; }
}
/// <summary>
/// One image with a large and a small download path.
/// </summary>
public class Images
{
    /// <summary>
    /// 大尺寸下载路径
    /// </summary>
    /// <value>The down load URL.</value>
    public string downLoadUrl { get; set; }
    /// <summary>
    /// 小尺寸下载路径
    /// </summary>
    /// <value>The small image URL.</value>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 0默认1主图
    /// </summary>
    /// <value>The is main photo.</value>
    public string isMainPhoto { get; set; }
}
/// <summary>
/// Selection sent when a room is tapped. Every field is a string, including StyleID.
/// </summary>
public class WeldefenRoomJson
{
    /// <summary>
    /// AIRoomID
    /// </summary>
    /// <value>The AI room I.</value>
    public string AIRoomID{ get; set; }
    /// <summary>
    /// 风格ID
    /// </summary>
    /// <value>The style I.</value>
    public string StyleID { get; set; }
    /// <summary>
    /// 房间类型
    /// </summary>
    /// <value>The type of the room.</value>
    public string RoomType { get; set; }
}
/// <summary>
/// Splits a room's products into loaded and not yet loaded, so loading can continue later.
/// </summary>
public class returnUnuserdProducts
{
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public returnUnuserdProducts()
    {
    }
    /// <summary>
    /// 方案GUID
    /// </summary>
    /// <value>The house GUID.</value>
    public string HouseGUID { get; set; }
    /// <summary>
    /// AIRoomID
    /// </summary>
    /// <value>The AI room I.</value>
    public string AIRoomID { get; set; }
    /// <summary>
    /// AIStyleID
    /// </summary>
    /// <value>The style I.</value>
    public int StyleID { get; set; }
    /// <summary>
    /// AIRoomType
    /// </summary>
    /// <value>The type of the room.</value>
    public string RoomType { get; set; }

    /// <summary>
    /// 详细区域图片集合
    /// </summary>
    /// <value>The down load URL.</value>
    public string downLoadUrl { get; set; }
    /// <summary>
    /// 详细区域图片集合
    /// </summary>
    /// <value>The small image URL.</value>
    public string SmallImageUrl { get; set; }

    /// <summary>
    /// 未加载的商品
    /// </summary>
    public List<string> NoLoad = new List<string>();
    /// <summary>
    /// 已加载的商品
    /// </summary>
    public List<string> Load = new List<string>();
}
/// <summary>
/// Wallpaper sizes for a double-clicked wall, all in integer units.
/// </summary>
public class DoubleClickWallpaper
{
    /// <summary>
    /// SizeW and SizeH are whole numbers, so any fractional sizes are truncated.
    /// </summary>
    public int SizeW { get; set; }//wall.credit.Width

    public int SizeH { get; set; }//wall.credit.Height

    public string Pid { get; set; }//产品ID：49410639

    public int WallLength { get; set; }//原始长度4250

    public int HouseHeight { get; set; }//房间的高度2987

    /// <summary>
    /// Always sent as 0 according to the field's own comment. No code here reads it.
    /// </summary>
    public int Hide { get; set; }//不知道有什么用，目前统一传0

    /// <summary>
    /// The original size comes from SizeW divided by the wall length, and integer division
    /// truncates the result.
    /// </summary>
    public int OriginalSizeW { get; set; }//墙布原始宽度SizeW/WallDimXLength

    public int OriginalSizeH { get; set; }//墙布原始高度SizeH/WallDimYHigh
}
/// <summary>
/// State for switching the displayed room. The product and group sets are each carried as one
/// string.
/// </summary>
public class QuickCopyShowRoomDto {
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public QuickCopyShowRoomDto()
    {
    }
    /// <summary>
    /// 旧显示的房间GUID
    /// </summary>
    public string OldRoomGUID { get; set; }
    /// <summary>
    /// 显示的房间GUID
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 已加载的产品
    /// </summary>
    public string LoadedProduct { get; set; }
    /// <summary>
    /// 未加载的产品
    /// </summary>
    public string NoLoadedProduct { get; set; }
    /// <summary>
    /// 已加载的组合物
    /// </summary>
    public string LoadedGroup { get; set; }
    /// <summary>
    /// 未加载的组合物
    /// </summary>
    public string NoLoadedGroup { get; set; }
}
/// <summary>
/// 组合物模型
/// </summary>
public class GroupDto
{
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public GroupDto()
    { 
    }
    /// <summary>
    /// 组合物模型guid
    /// </summary>
    public string GroupGUID { get; set; }
    /// <summary>
    /// 组合物商品guid集合
    /// </summary>
    public string ProductIDs { get; set; }
    /// <summary>
    /// 组合物云缩略图
    /// </summary>
    public string GroupImageURL { get; set; }
    /// <summary>
    /// 组合物云Json
    /// </summary>
    public string GroupJsonURL { get; set; }
}
/// <summary>
/// 集成子级组合主题相关属性，户型类型//---floorTexture// floorTextureDownloadURL//hengbantuDownloadURL       //shubantuDownloadURL       // shubantuImageName      //hengbantuImageName   //guid
/// </summary>
public class RoomGroupDto
{
    /// <summary>
    /// Every list starts empty, so building a group from JSON that omits a field leaves it empty
    /// rather than null.
    /// </summary>
    public RoomGroupDto() {
    }
    /// <summary>
    /// groupList holds the groups, and groupProList holds the room products that belong to them.
    /// </summary>
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
    public List<RoomGroupBoDaXianDto> RoomGroupBoDaXianDtoList = new List<RoomGroupBoDaXianDto>();
    /// <summary>
    /// Created non-null so the textures can be filled in directly.
    /// </summary>
    public MyTextureDto CeilingTex = new MyTextureDto();
    public MyTextureDto FloorTex = new MyTextureDto();
    //Room
    public List<RoomGroupWallDto> RoomGroupWallDtoList = new List<RoomGroupWallDto>();
    /// <summary>
    /// One list per line type, kept apart so each can be restored on its own.
    /// </summary>
    public List<RoomGroupYaoXianDto> RoomGroupYaoXianDtoList = new List<RoomGroupYaoXianDto>();
    public List<RoomGroupTiJiaoXianDto> RoomGroupTiJiaoXianDtoList = new List<RoomGroupTiJiaoXianDto>();
    public List<RoomGroupDingXianDto> RoomGroupDingXianDtoList = new List<RoomGroupDingXianDto>();
    /// <summary>
    /// Each door, window and hole entry pairs a position with its full wall DTO.
    /// </summary>
    public List<RoomGroupWallDoorDto> RoomGroupWallDoorDtoList = new List<RoomGroupWallDoorDto>();
    public List<RoomGroupWallWindowDto> RoomGroupWallWindowDtoList = new List<RoomGroupWallWindowDto>();
    public List<RoomGroupWallHoleDto> RoomGroupWallHoleDtoList = new List<RoomGroupWallHoleDto>();
    /// <summary>
    /// Each entry stores a position and a GUID for one product.
    /// </summary>
    public List<RoomGroupProductDto> RoomGroupProductDtoList = new List<RoomGroupProductDto>();
}

/// <summary>
/// A line object together with its own point list, so the line can be rebuilt from it.
/// </summary>
public class RoomGroupBoDaXianDto
{
    /// <summary>
    /// Created non-null together with its point list.
    /// </summary>
    public BoDaXianDto boDaXian = new BoDaXianDto();
    public List<RoomGroupBoDaXianPointDto> RoomGroupBoDaXianPointDtoList = new List<RoomGroupBoDaXianPointDto>();
}
/// <summary>
/// One point of a line, with its GUID and coordinates.
/// </summary>
public class RoomGroupBoDaXianPointDto
{
    public double x { get; set; }

    public double y { get; set; }
    public string GUID { get; set; }
}
/// <summary>
/// Position and angle of a door, with the door's wall data.
/// </summary>
public class RoomGroupWallDoorDto
{
    public double x { get; set; }

    public double y { get; set; }
    public double angle { get; set; }

    /// <summary>
    /// Created non-null so it can be filled without a check.
    /// </summary>
    public RoomWallDoorDto roomWallDoorDto = new RoomWallDoorDto();
}
/// <summary>
/// Position and angle of a window, with the window's wall data.
/// </summary>
public class RoomGroupWallWindowDto
{
    public double x { get; set; }

    public double y { get; set; }
    public double angle { get; set; }

    /// <summary>
    /// Created non-null so it can be filled without a check.
    /// </summary>
    public RoomWallWindowDto roomWallWindowDto = new RoomWallWindowDto();
}
/// <summary>
/// Position and angle of a hole, with the hole's wall data.
/// </summary>
public class RoomGroupWallHoleDto
{
    public double x { get; set; }

    public double y { get; set; }
    public double angle { get; set; }

    /// <summary>
    /// Created non-null so it can be filled without a check.
    /// </summary>
    public RoomWallHoleDto roomWallHoleDto = new RoomWallHoleDto();
}
/// <summary>
/// Position of one product inside a group, by GUID.
/// </summary>
public class RoomGroupProductDto
{
    public double x { get; set; }

    public double y { get; set; }
    public string GUID { get; set; }
}

/// <summary>
/// 聚合墙的属性
/// </summary>
public class RoomGroupWallDto
{
    /// <summary>
    /// 聚合墙是否为缺省墙
    /// </summary>
    /// <value><c>true</c> if default wall; otherwise, <c>false</c>.</value>
    public int DefaultWall { get; set; }
    /// <summary>
    /// Created non-null so a wall entry always has a texture object to fill in.
    /// </summary>
    public MyTextureDto wallTex = new MyTextureDto();
}

/// <summary>
/// 聚合腰线的属性.
/// </summary>
public class RoomGroupYaoXianDto
{
    /// <summary>
    /// 腰线是否为默认腰线
    /// </summary>
    /// <value><c>true</c> if default yao xian; otherwise, <c>false</c>.</value>
    public int DefaultYaoXian { get; set; }

    /// <summary>
    /// Created non-null so it can be filled without a check.
    /// </summary>
    public YaoXianDto yaoXianDto = new YaoXianDto();
}

/// <summary>
/// 聚合踢脚线的属性
/// </summary>
public class RoomGroupTiJiaoXianDto
{
    /// <summary>
    /// 腰线是否为默认踢脚线
    /// </summary>
    /// <value><c>true</c> if default ti jiao xian; otherwise, <c>false</c>.</value>
    public int DefaultTiJiaoXian { get; set; }

    /// <summary>
    /// 踢脚线样式ID
    /// </summary>
    /// <value>The wall mesh ti jiao xian I.</value>
    public string WallMeshTiJiaoXianID { get; set; }

    /// <summary>
    /// 踢脚线厚度
    /// </summary>
    /// <value>The height of the wall mesh ti jiao xian.</value>
    public int WallMeshTiJiaoXianHeight { get; set; }
}

/// <summary>
/// 聚合顶线属性
/// </summary>
public class RoomGroupDingXianDto
{
    /// <summary>
    /// 顶线是否为默认顶线
    /// </summary>
    /// <value><c>true</c> if default ding xian; otherwise, <c>false</c>.</value>
    public int DefaultDingXian { get; set; }

    /// <summary>
    /// 顶线样式ID
    /// </summary>
    /// <value>The wall mesh ding xian I.</value>
    public string WallMeshDingXianID { get; set; }

    /// <summary>
    /// 顶线厚度
    /// </summary>
    /// <value>The height of the wall mesh ding xian.</value>
    public int WallMeshDingXianHeight { get; set; }
}
/// <summary>
/// 天花的伸缩线相关模型数据
/// </summary>
public class CeilingPartitionDto
{
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public CeilingPartitionDto()
    {
    }
    /// <summary>
    /// A line segment stored as a list. Its comment expects two points, but nothing here enforces
    /// the count.
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 产品guid
    /// </summary>
    /// <value>The product GUID.</value>
    public string productGUID { get; set; }
    /// <summary>
    /// 存储线段的两个点
    /// </summary>
    public List<CeilingPartitionPointDto> CeilingPartitionPointList = new List<CeilingPartitionPointDto>();

}
/// <summary>
/// One end of a ceiling partition line.
/// </summary>
public class CeilingPartitionPointDto
{
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public CeilingPartitionPointDto()
    {
    }
    public string GUID { get; set; }
    public double x { get; set; }

    public double y { get; set; }
}
/// <summary>
/// 程序里的全局点
/// </summary>
public class RoomPointDto
{
    /// <summary>
    /// DeleteStatus values.
    /// </summary>
    public static class DeleteStatusConst
    {
        public const int NonDelete = 0;
    }
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public RoomPointDto()
    {
    }
    /// <summary>
    /// Returns true when DeleteStatus is 1. Any other value counts as live.
    /// </summary>
    public bool IsNullOrDeleted()
    {
        if (this == null || DeleteStatus == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// All members are strings or values, so the copy is independent.
    /// </summary>
    public RoomPointDto Clone()
    {
        return (RoomPointDto)base.MemberwiseClone();
    }

    /// <summary>
    /// 获取和该点有连接线段的点
    /// </summary>
    /// <returns>The all relation point GU IDs.</returns>
    public List<string> GetAllRelationPointGUIDs()
    {
        // Works from the global plan's WallList, not from a room, so neighbours in every room are
        // returned.
        List<string> guidStrs = new List<string>();
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            // Deleted walls do not count as connections.
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            // The Contains checks keep each neighbour once, even when two walls join the same pair
            // of points.
            if (wall.BeginPointGUID == gUID && !guidStrs.Contains(wall.EndPointGUID))
            {
                guidStrs.Add(wall.EndPointGUID);
            }
            else if (wall.EndPointGUID == gUID && !guidStrs.Contains(wall.BeginPointGUID))
            {
                guidStrs.Add(wall.BeginPointGUID);
            }
        }
        return guidStrs;
    }

    /// <summary>
    /// 将扫描来的点转化为程序使用的点
    /// </summary>
    /// <returns>The point by scaning point.</returns>
    public static RoomPointDto CreatePointByScaningPoint(ScanningPointDtoV2 v2)
    {
        // The scan's deleteStatus is not carried over. The new point always starts with
        // DeleteStatus 0, and id and RoomDtoGuid stay null. A null argument throws.
        RoomPointDto point = new RoomPointDto()
        {
            x = v2.x,
            y = v2.y,
            gUID = v2.gUID,
            DeleteStatus = 0
        };
        return point;
    }

    /// <summary>
    /// 将点的V转化为Vector
    /// </summary>
    /// <returns>The vector2.</returns>
    public UnityEngine.Vector2 MyV2()
    {
        // Narrows double to float, as getRoomPointV2s does.
        return new UnityEngine.Vector2((float)x, (float)y);
    }

    public string id { get; set; }
    public string gUID { get; set; }
    public double x { get; set; }

    public double y { get; set; }
    /// <summary>
    /// 属于的房间的GUID
    /// </summary>
    /// <value>The room dto GUID.</value>
    public string RoomDtoGuid { get; set; }
    /// <summary>
    /// 1 marks the point as deleted. GetAllRelationPointGUIDs and getRoomPointV2s skip points or
    /// walls with that value.
    /// </summary>
    public int DeleteStatus { get; set; }
}


/// <summary>
/// Screen rectangle for a popup, with the name of the method that opened it.
/// </summary>
public class PopViewRectDto {
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public PopViewRectDto()
    {
    }
    public float Width { get; set; }
    public float Height { get; set; }
    public float Y { get; set; }
    public float X { get; set; }
    public string methodType { get; set; }
}

public class ClosePathDto
{
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public ClosePathDto()
    {
    }
    /// <summary>
    /// Both points are held by reference, so later changes to them show up here.
    /// </summary>
    public RoomPointDto closePoint;
    public RoomPointDto curPoint;
    /// <summary>
    /// 吸附提示点
    /// </summary>
    /// <value>The suggestion point.</value>
    public Vector2 suggestionPoint { get; set; }
    /// <summary>
    /// Marks whether suggestionPoint holds a snap hint. A Vector2 defaults to zero, so this flag is
    /// needed to tell a real hint at the origin from no hint.
    /// </summary>
    public bool haveSuggestion { get; set; }
    public string wall1GUID { get; set; }
    public string wall2GUID { get; set; }
    public string closeBtnGUID { get; set; }
    public int curNum { get; set; }
}
/// <summary>
/// 记录场景原始数据，为了恢复时可以正确吸附
/// </summary>
public class OldWallPointDto {
    /// <summary>
    /// Parameterless, so it can be created by deserialization.
    /// </summary>
    public OldWallPointDto()
    { 
    }
    public string wallGUID { get; set; }
    public string startGUID { get; set; }
    public string endGUID { get; set; }
    /// <summary>
    /// Created empty. It holds the wall's original positions as float vectors.
    /// </summary>
    public List<Vector2> v2 = new List<Vector2>();
}
