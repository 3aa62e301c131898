/*
 * Plain data holders for a room-design scene: door, window and hole placement on walls, change
 * commands with their parameters, screenshot and cloud-render records, room images and print data,
 * purchase and price lists, and texture groups. They carry data only. ChangeType is the one class
 * with behaviour: a shallow Clone, so a clone shares its Params object with the original. List
 * fields start as empty lists. Number and string properties start as 0 or null until a caller sets
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Pairs a list of HouseProAround entries with the length and width of a main product. The list
/// starts empty, but it is a public field, so a caller can replace it or set it to null.
/// </summary>
public class AroundData
{
    public List<HouseProAround> proAroundList = new List<HouseProAround>();
    public double MainProLength { get; set; }//主物体的长度
    public double MainProWidth { get; set; }//主物体的宽度
}

/// <summary>
/// 收藏组合
/// </summary>
public class FavoritesGroup
{
    /// <summary>
    /// The two lists start empty and are separate. Nothing in this class links an entry in
    /// groupList to entries in groupProList.
    /// </summary>
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
}
#region 门窗在墙上
/// <summary>
/// One opening placed on a wall. It has separate slots for a window, a door, a hole and a
/// double-face attachment, and nothing here stops more than one of them being set at the same time.
/// </summary>
public class MyDoorWinInWall
{
    public RoomWallWindowDto _myWin { get; set; }
    public RoomWallDoorDto _myDoor { get; set; }
    public RoomWallHoleDto _myHole { get; set; }
    public GaiaDrawingEnginee.Attachment.DoubleFaceAttachment doubleFaceAttachment { get; set; }
    
    public double marginLeft { get; set; }//到墙面起点的距离
}
public class MyDoorWinInWallPoints
{
    /// <summary>
    /// Starts as an empty list. Each entry holds a point with two flags.
    /// </summary>
    public List<MyDoorWinInWallPointAndRelation> pointsAndRelation = new List<MyDoorWinInWallPointAndRelation>();
}
public class MyDoorWinInWallPointAndRelation
{
    public Vector3 point { get; set; }
    /// <summary>
    /// Kept under its own name, nexePointRelation. The meaning of this flag is not set by anything
    /// in this class.
    /// </summary>
    public bool nexePointRelation { get; set; }
    public bool isBegin { get; set; }//是否靠近墙面1.0为true
}
/// <summary>
/// Holds one opening for sorting along a wall. mLeft is a float, while MyDoorWinInWall.marginLeft
/// is a double, so copying one into the other needs an explicit cast and loses precision.
/// </summary>
public class MyDoorWinInWallSortData
{
    public Vector3 bottomPoint { get; set; }
    public MyDoorWinInWall doorWinData { get; set; }
    public bool isBegin { get; set; }
    public float mLeft { get; set; }
    public string guid { get; set; }
    public float marginFloor { get; set; }
    public float height { get; set; }
    public float marginTop { get; set; }
}
#endregion
#region 切换数据
public class ChangeType
{
    /// <summary>
    /// MemberwiseClone makes a shallow copy. methodType is copied as the same string reference,
    /// which is harmless because strings are immutable. paramsAry is the same Params object in both
    /// copies, so setting clone.paramsAry.angle also changes the original. Assign a new Params to
    /// the clone to keep them apart.
    /// </summary>
    public ChangeType Clone()
    {
        return (ChangeType)this.MemberwiseClone(); //this的含义：当前类的对象
    }
    public string methodType { get; set; }
    /// <summary>
    /// Starts as a fresh Params whose strings are null, numbers 0 and bools false, so readers see
    /// those defaults until a caller fills the fields in.
    /// </summary>
    public Params paramsAry = new Params();
}
#endregion

#region 保存数据
//保存数据
public class AddScreenshotRelationship
{
    /// <summary>
    /// The numeric codes for Type are listed in the comments below. CloudRenderID and the two
    /// local-only fields repeat the same three fields on RoomImage.
    /// </summary>
    public string gUID { get; set; }
    public string downLoadUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public int Type { get; set; }
    //     1：空图
    //2：渲染图
    //3：真实比例典
    //渲染中，该状态不可删除，否则无法返回导致无法继续查看进度
    //   4： 渲染失败
    //可以再次渲染，或删除
    //5：渲染完成
    //可以再次渲染，或删除
    //可查看云渲染进度
    public int CloudRenderID { get; set; }//云渲染ID
    public int CloudRenderProgress { get; set; }//本地使用，记录退出App前的云渲染进度
    public int CloudRenderImageSize { get; set; }//本地使用，记录选择的云渲染图像大小
}
#endregion
#region 切换装修方案参数
//切换装修方案参数
public class PanoRoomType
{
    /// <summary>
    /// Pairs a room GUID with a room type id.
    /// </summary>
    public string RoomGUID { get; set; }
    public int RoomTypeId { get; set; }
}
//更改装修方案和清空方案的标志
public class Params
{
    /// <summary>
    /// One argument bag shared by change commands. Any property a caller does not set keeps its
    /// default: 0, false or null.
    /// </summary>
    public string productID { get; set; }
    public string MirrorValue
    {
        get;
        set;
    }//镜面选择颜色
    public double angle { get; set; }
    public double RoomHeight { get; set; }
    public double length { get; set; }
    public double width { get; set; }//width设计成旋转后的尺寸与resize方法有不同区分
    public double height { get; set; }
    //resize方法中单一缩放需要实现乘法，可变更缩放值为0.5
    public double margin { get; set; }
    public double Thickness { get; set; } //地面厚度
    public string changeType { get; set; }
    public int isBeFullOf { get; set; }//空壳 1不是 
    public double LightValue { get; set; }//射灯色温
    public double rangeValue { get; set; }//射灯范围
    public double intensityValue { get; set; }//射灯强度
    public int MakeupID { get; set; }
    /// <summary>
    /// 弹性自适应使用的产品类型
    /// </summary>
    public int ModelID { get; set; }
    /// <summary>
    /// 是否是拼普地板
    /// </summary>
    public int isPingPu { get; set; }
    /// <summary>
    /// 是否是整铺
    /// </summary>
    public int isZhengPu { get; set; }

    public int isJuZhong { get; set; }
    /// <summary>
    /// 原始房间类型id
    /// </summary>
    public int roomStyleID { get; set; }
    /// <summary>
    /// 精装方案转成硬装时使用
    /// </summary>
    public int romeTypeCode { get; set; }
    public string RoomName { get; set; }
    /// <summary>
    /// 模型细分类型
    /// </summary>
    public int Customindex { get; set; }
    /// <summary>
    /// 通透类型
    /// </summary>
    public int PriceID { get; set; }
    /// <summary>
    /// 1：虚拟场景中房间测量选显示全部（目前仅跳转到虚拟场景会有触发，其余场景跳转虚拟示范安摆保持房间默认）
    /// 2：示范安摆保持房间默认
    /// </summary>
    public int isUseAllRoom { get; set; }
    /// <summary>
    /// 可以改变
    /// </summary>
    public bool CanChange { get; set; }
    public string color
    {
        get;
        set;
    }//color设计用为放置皮肤值
    public bool isCanEdit
    {
        get;
        set;
    }
    public string SolutionGUID
    {
        get;
        set;
    }//方案id

    public string RoomGUID
    {
        get;
        set;
    }//房间id

    public string TargetGUID { get; set; }//要被合并数据方的房间GUID
    public int canDelete { get; set; }
    /// <summary>
    /// 使用者所在的公司id串
    /// </summary>
    public string UserCompanyRange { get; set; }
    public string GuiZaoNiTuAnImageURL { get; set; }
}
#endregion
#region 摆件定制数据
//摆件定制
public class FurnitureData
{
    public string GUID { get; set; }
    /// <summary>
    /// Unlike the GUID property, furLocation and marginFloor are public fields.
    /// </summary>
    public Vector2 furLocation;
    public float marginFloor;
}
#endregion
#region 家选
public class RoomImageLibrary
{
    public string MainImageFullName { get; set; }//大图url地址
    /// <summary>
    /// ListType is a string, even though the codes in its comment are numbers.
    /// </summary>
    public string ListType { get; set; }//0全景图 1 平面图 2 渲染图 3户型图 
    public List<RoomImage> RoomImages = new List<RoomImage>();//其余小图集合
}
public class PrintData
{
    /// <summary>
    /// RoomImages and RoomList start as empty lists. Only the string properties begin as null.
    /// </summary>
    public string HouseGUID { get; set; }
    public string SelectedRoom { get; set; }//需要加载的房间
    public string HouseIntroduction { get; set; }//户型描述
    public string HouseName { get; set; }//方案名称
    public List<RoomImage> RoomImages = new List<RoomImage>();//方案内全部房间的图片
    public List<RoomData> RoomList = new List<RoomData>();//方案内全部房间的清单
}
public class RoomData
{
    public string Name { get; set; }//房间名称
    public string GUID { get; set; }//房间GUID
    public List<ProductDtos> ProductsList = new List<ProductDtos>();//产品集合
}
public class BuyProductsData
{
    /// <summary>
    /// Three separate purchase lists, each starting empty.
    /// </summary>
    public List<BuyProduct> onlineList = new List<BuyProduct>();
    public List<BuyProduct> lineList = new List<BuyProduct>();
    //企业清单
    public List<BuyProduct> CompanyList = new List<BuyProduct>();
}
public class BuyProduct
{
    public string productID { get; set; }
    public string imageurl { get; set; }
    public string title { get; set; }
    /// <summary>
    /// priceID is a string here. ProductPriceOptionDetails.priceID and ProductPriceDto.ID are ints,
    /// so moving a value between them needs a conversion.
    /// </summary>
    public string priceID { get; set; }
    //商品SKU参数
    public List<string> priceOption = new List<string>();
    public int count { get; set; }
    public double price { get; set; }
    //商家地址
    public List<ProductJingXiaoShang> storeAddress = new List<ProductJingXiaoShang>();
}

public class ProductPriceOptionDetails
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string PriceOptionID { get; set; }
    public string Title { get; set; }
    public string TitleImageURL { get; set; }
    public string ImageU3DUrl { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public string CloudRenderName { get; set; }//选中索引
    public string ProductDraftID { get; set; }//选中ID

    /// <summary>
    /// BintType is a double, while ProductPriceDetailDto.BindType is an int.
    /// </summary>
    public double BintType { get; set; }//前端选中索引显示使用
    public int productID { get; set; }
    public int textureID { get; set; }
    public int priceID { get; set; }
}
public class ProductPriceDto
{
    public int productID { get; set; }
    public int ID { get; set; }
    public double FinallyPrice { get; set; }
    public string detailsTitleStr { get; set; }
    /// <summary>
    /// Starts as an empty list of detail rows for this price.
    /// </summary>
    public List<ProductPriceDetailDto> details = new List<ProductPriceDetailDto>();
}
public class ProductPriceDetailDto
{
    public int ID { get; set; }
    public string title { get; set; }
    public int BindType { get; set; }
}
#endregion
#region 家选中方案
public class  RoomImage
{
    /// <summary>
    /// Carries the same three cloud-render fields as AddScreenshotRelationship, with the same
    /// local-only meaning for the progress and size fields.
    /// </summary>
    public string imagepath { get; set; }
    public string SmallImageUrl { get; set; }
    public string RoomGUID { get; set; }
    public string imageID { get; set; }
    public int Type { get; set; }
    public string HouseGUID { get; set; }
    public string CreatTime { get; set; }
    public int RoomTypeId { get; set; }//户型切换
    public int CloudRenderID { get; set; }//云渲染ID
    public int CloudRenderProgress { get; set; }//本地使用，记录退出App前的云渲染进度
    public int CloudRenderImageSize { get; set; }//本地使用，记录选择的云渲染图像大小
}
public class ProductDtos
{
    public string imagepath { get; set; }
    public int productID { get; set; }
    public double price { get; set; }
    public string productPriceID { get; set; }
    public int count { get; set; }
    public double amount { get; set; }
    public bool IfShowPrice { get; set; }
    public string name { get; set; }
    public double CrossedPrice { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public double area { get; set; }
    public string wallpaintRGB { get; set; }
    public int isWucai { get; set; } //是否是物料   1：物料   0：传统产品
    public string RoomGUID { get; set; }

    public double AreaSizeSquareMeters { get; set; }//已平方的面积

}
/// <summary>
/// Repeats a subset of the ProductDtos members with no shared base type, so converting between the
/// two means copying field by field.
/// </summary>
public class Wucai
{
    public string imagepath { get; set; }
    public int productID { get; set; }
    public double price { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public double area { get; set; }
    public double amount { get; set; }
    public string wallpaintRGB { get; set; }
    public bool IfShowPrice { get; set; }
    public string name { get; set; }
}
#endregion
public class RenderingAllArticle
{
    /// <summary>
    /// Starts as an empty list of furniture GUID strings.
    /// </summary>
    public List<string> AllFurnitureGUIDList = new List<string>();
}
#region 软装下载
//上下载
public class FacsimileRealScaleEndReturnData
{
    /// <summary>
    /// Holds an image URL together with its width and height.
    /// </summary>
    public string url { get; set; }
    public double width { get; set; }
    public double height { get; set; }
}
public class Textures
{
    public string title { get; set; }
    /// <summary>
    /// Unlike the list fields elsewhere in this file, productIDs has no initializer, so it is null
    /// until assigned.
    /// </summary>
    public List<string> productIDs { get; set; }
    public int productCount { get; set; }
    public int titleCount { get; set; }
}
#endregion
