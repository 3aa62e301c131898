/*
 * Defines the data for cloud rendering a room. CloudRenderResult is the root: it holds floor,
 * ceiling, camera, sun and line settings, plus lists of walls, products, floor tilings, custom
 * images, lights and beam or column faces. Each wall holds its windows, doors and holes as
 * CloudRenderProductDto entries. Most geometry uses the shared X/Y/Z point, rotation and scale
 * types. The types carry no logic beyond LampDto's pass-through properties and the field
 * initializers, so list fields that have an initializer start empty and single object references
 * start null.
 */
using System;
using System.Collections.Generic;

public class CloudRenderResult
{
    /// <summary>
    /// GUID, RoomGUID and SendMessage are reference fields with no initializer, so they are null
    /// unless set.
    /// </summary>
    public string GUID;
    public string RoomGUID;
    public int ID;
    public int ExportImageType { get; set; }
    public string SendMessage;

    public long FloorTextureID;
    public long FloorTextureCustomizedImageID;
    public int FloorCustomImageDisplayType;
    public int FloorTextureWidth;
    public int FloorTextureHeight;
    public double FloorTextureRotate;
    public double FloorTextureXOffset;
    public double FloorTextureYOffset;
    public double FloorLength;
    public double FloorHeight;
    public long CeilingTextureID;
    public long CeilingTextureCustomizedImageID;
    public int CeilingCustomizedImageDisplayType;
    public double CeilingTextureWidth;
    public double CeilingTextureHeight;
    public double RoomHeight;
    public double CenterX;
    public double CenterY;
    public double Radius;
    /// <summary>
    /// CameraCoordinate, CameraAngleRotate and Sun are single object references without
    /// initializers, so they start null, unlike the list fields below.
    /// </summary>
    public CloudRenderPointDto CameraCoordinate;
    public CloudRenderRotateAngle CameraAngleRotate;
    public double CameraClippingPlanes;
    public double CameraFieldOfView;
    public long TiJiaoXianTextureID;
    public double TiJiaoXianHeight;
    public long DingXianTextureID;
    public double DingXianHeight;
    public CloudRenderSunDto Sun;
    /// <summary>
    /// Each list below is created at construction, so a fresh instance has empty, non-null
    /// collections that can be added to directly.
    /// </summary>
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();
    public List<CloudRenderPointDto> Points = new List<CloudRenderPointDto>();
    public List<CloudRenderWallDto> Walls = new List<CloudRenderWallDto>();
    public List<CloudRenderProductDto> Products = new List<CloudRenderProductDto>();
    public List<CloudRenderBoDaXianDto> BoDaXians = new List<CloudRenderBoDaXianDto>();
    public List<CloudRenderCustomImageDto> CustomizedImages = new List<CloudRenderCustomImageDto>();
    public List<CloudRenderLightDto> CustomizedLights = new List<CloudRenderLightDto>();
    public List<CloudRenderLiangOrZhuMianDto> liangOrZhuMians = new List<CloudRenderLiangOrZhuMianDto>();
    //梁携带的梯甲线
    public List<CloudRenderTiJiaoXianAndDingXianDto> zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();
    //柱子携带的腰线
    public List<CloudRenderYaoXianDto> YaoXiansOnColumn = new List<CloudRenderYaoXianDto>();
    //父对象包括子对象的子模型列表
    public List<CloudRenderSubTexDto> subTexDtos = new List<CloudRenderSubTexDto>();
    //户型关系的房间集合
    public List<CloudRenderResult> holeRelationRoom = null;
    /// <summary>
    /// This is explicitly null, as is holeRelationRoom, which holds further CloudRenderResult
    /// entries and so lets a result nest other rooms; read both with a null check.
    /// </summary>
    public ReturnTextureChangeColorsData texturechangecolors = null;
}
/// <summary>
/// 梁或者柱子携带的梯甲线和顶角线
/// </summary>
[Serializable]
public class CloudRenderTiJiaoXianAndDingXianDto
{
    /// <summary>
    /// Repeats the TiJiaoXian and DingXian group of CloudRenderResult: one texture ID and height
    /// per line kind, each with its own point list, so several such groups can sit in one result.
    /// </summary>
    public long TiJiaoXianTextureID;
    public double TiJiaoXianHeight;
    public long DingXianTextureID;
    public double DingXianHeight;
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();
}
[Serializable]
public class CloudRenderLiangOrZhuMianDto
{
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
    public double Width;
    public double Height;
    public double mianWidth;
    public double mianHigh;
    public long textureID;
}

/// <summary>
/// 云渲染灯光
/// </summary>
[Serializable]
public class CloudRenderLightDto
{
    /// <summary>
    /// 位置
    /// </summary>
    public CloudRenderPointDto Pointion = new CloudRenderPointDto();
    /// <summary>
    /// 灯光类型
    /// </summary>
    public int LightType;
    /// <summary>
    /// 长
    /// </summary>
    public double Length;
    /// <summary>
    /// 宽
    /// </summary>
    public double Width;
    /// <summary>
    /// 亮度
    /// </summary>
    public int Brightness;
    /// <summary>
    /// //RGB? #ffffff
    /// </summary>
    public string Color;
    /// <summary>
    /// u3d坐标systemKits.
    /// </summary>
    public CloudRenderRotateAngle RotateAngle = new CloudRenderRotateAngle();
    /// <summary>
    /// 目标坐标
    /// </summary>
    public CloudRenderPointDto targetPointion = new CloudRenderPointDto();
}

/// <summary>
/// Unlike CloudRenderLightDto, whose position is created up front, Position here has no initializer
/// and is null until assigned.
/// </summary>
[Serializable]
public class CloudRenderSunDto
{
    /// <summary>
    /// 阳光
    /// </summary>
    public bool IsOpen;

    /// <summary>
    /// 是否是上午时间
    /// </summary>
    public bool IsAM;
    /// <summary>
    /// 位置
    /// </summary>
    public CloudRenderPointDto Position;
    /// <summary>
    /// 外景层次
    /// </summary>
    public int waiJing;
}

/// <summary>
/// CloudRenderRotateAngle, CloudRenderScale and CloudRenderPointDto share the same X/Y/Z double
/// layout but stay separate types, so a rotation, a scale and a position cannot be passed in place
/// of one another.
/// </summary>
[Serializable]
public class CloudRenderRotateAngle
{
    public double X;
    public double Y;
    public double Z;
}

/// <summary>
/// 缩放
/// </summary>
[Serializable]
public class CloudRenderScale
{
    public double X;
    public double Y;
    public double Z;
}

[Serializable]
public class CloudRenderPointDto
{
    public double X;
    public double Y;
    public double Z;
}

[Serializable]
public class CloudRenderWallDto
{
    /// <summary>
    /// wallGUID names the wall; the texture fields follow the floor group of CloudRenderResult,
    /// with a texture ID, a customized image ID, a tile size, and a UV rotation and offsets.
    /// </summary>
    public string wallGUID;
    public long WallTextureID;
    public long WallCustomizedImageID;
    public double Width;
    public double Height;
    public double TextureUVRotate;
    public double TextureUVXOffset;
    public double TextureUVYOffset;
    /// <summary>
    /// The wall is given in plan as a segment from (BeginX, BeginY) to (EndX, EndY); WallLength and
    /// WallHigh are stored separately rather than computed from these.
    /// </summary>
    public double BeginX;
    public double BeginY;
    public double EndX;
    public double EndY;
    public double WallLength;
    public double WallHigh;
    public bool isArcWall;
    /// <summary>
    /// Unlike the lists after it, arcPointList has no initializer, so it is null unless assigned,
    /// whatever isArcWall holds.
    /// </summary>
    public List<CloudRenderPointDto> arcPointList;
    public List<CloudRenderYaoXianDto> YaoXians = new List<CloudRenderYaoXianDto>();
    /// <summary>
    /// Windows, doors and holes all reuse CloudRenderProductDto, so the same product fields
    /// describe each opening on the wall.
    /// </summary>
    public List<CloudRenderProductDto> Windows = new List<CloudRenderProductDto>();
    public List<CloudRenderProductDto> Doors = new List<CloudRenderProductDto>();
    public List<CloudRenderProductDto> Holes = new List<CloudRenderProductDto>();
    public int WallCustomType;
}

[Serializable]
public class CloudRenderYaoXianDto
{
    /// <summary>
    /// Two geometry sets, points and InnerPoints, each have their own texture ID; the Inner fields
    /// then give the inner part's size, texture tile size, and UV rotation and offsets.
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
    public List<CloudRenderPointDto> InnerPoints = new List<CloudRenderPointDto>();
    public long SelfTextureID;
    public long InnerTextureID;
    public long WallCustomizedImageID;
    public double YaoXianLength;
    public double YaoXianWidth;
    public double InnerLength;
    public double InnerWidth;
    public double InnerHeight;
    public double InnerWallTextureLength;
    public double InnerWallTextureWidth;
    public double InnerWallTextureUVRotate;
    public double InnerWallTextureUVX;
    public double InnerWallTextureUVY;
    public int WallCustomType;
}

[Serializable]
public class CloudRenderBoDaXianDto
{
    public long TextureID;
    public long InnerProductTextureID;
    public long InnerCustomizedImageID;
    public double FloorLength;
    public double FloorWidth;
    public double FloorTextureLength;
    public double FloorTextureWidth;
    public double FloorUVRotate;
    public double FloorUVX;
    public double FloorUVY;
    public int ImageType;
    /// <summary>
    /// Lines, ZhuanJiaos and FloorPoints start empty; the Floor and Inner fields above give the
    /// inner texture's size, tile size, and UV rotation and offsets.
    /// </summary>
    public List<CloudRenderBoDaXianLineDto> Lines = new List<CloudRenderBoDaXianLineDto>();
    public List<CloudRenderBoDaXianZhuanJiaoDto> ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();
    public List<CloudRenderPointDto> FloorPoints = new List<CloudRenderPointDto>();
}

[Serializable]
public class CloudRenderBoDaXianLineDto
{
    /// <summary>
    /// Points has no initializer, so a line entry holds null here until a list is assigned.
    /// </summary>
    public List<CloudRenderPointDto> Points;
    public double Length;
    public double Width;
}

[Serializable]
public class CloudRenderBoDaXianZhuanJiaoDto
{
    public CloudRenderPointDto CenterPoint;
    public double ScaleX;
    public double ScaleY;
    public double Angle;
}

/// <summary>
/// 欧式灯坐标
/// </summary>
public class LampDto
{
    /// <summary>
    /// Each coordinate is a private field exposed by a property with a plain getter and setter, so
    /// reads and writes pass straight through without checks.
    /// </summary>
    private double coordinateXField;

    private double coordinateYField;

    private double coordinateZField;

    /// <remarks/>
    public double CoordinateX
    {
        get { return this.coordinateXField; }
        set { this.coordinateXField = value; }
    }

    /// <remarks/>
    public double CoordinateY
    {
        get { return this.coordinateYField; }
        set { this.coordinateYField = value; }
    }

    /// <remarks/>
    public double CoordinateZ
    {
        get { return this.coordinateZField; }
        set { this.coordinateZField = value; }
    }
}

[Serializable]
public class CloudRenderCustomImageDto
{
    /// <summary>
    /// Only points is created up front; Point, Scale and RotateAngle are null until assigned.
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
    public double UVRotate;
    public long CustomizedImageID;
    public double Length;
    public double Height;
    public int ShowType;
    public CloudRenderPointDto Point;
    public CloudRenderScale Scale;
    public CloudRenderRotateAngle RotateAngle;
}

[Serializable]
/// <summary>
/// 点模型翻译ToU3dProduct
/// </summary>
public class CloudRenderProductDto
{
    public bool isMiniVersion;
    public long ProductID;
    public double Length;
    public double Width;
    public double Height;
    /// <summary>
    /// RotateAngle, Scale, standardModelScale and the coordinate points have no initializers and
    /// are null unless assigned; the three point lists below start empty.
    /// </summary>
    public CloudRenderRotateAngle RotateAngle;
    public CloudRenderScale Scale;
    /// <summary>
    /// 标准模型缩放
    /// </summary>
    public CloudRenderScale standardModelScale;
    public bool u3dIsStandardModel;
    /// <summary>
    /// 点模型中心化
    /// </summary>
    public CloudRenderPointDto GuiZaoNiCenterPos;
    public CloudRenderPointDto Coordinate;
    public CloudRenderPointDto WaiJingCoordinate;
    public long TextureID;
    public int isDefModel;
    public int defModelType;
    public bool relationHole;
    public long TiJiaoXianTextureID;
    public double TiJiaoXianHeight;
    public long DingXianTextureID;
    public double DingXianHeight;
    public List<CloudRenderPointDto> pinHuaPoints = new List<CloudRenderPointDto>();
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();
    //增加梁和柱子拼花模型需要的Length Width Height属性
    public string allSubNames;
    /// <summary>
    /// Starts as an empty list; each entry pairs a sub-model material name with a material library
    /// ID and its own size and UV settings.
    /// </summary>
    public List<CloudRenderMiniModelChangeMat> miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();
    public string gUID;
    public string GuiZaoNiSuCaiColor;
    public int GuiZaoNiSuCaiType;
    public int GuiZaoNiSuCaiUVType;
    public double GuiZaoNiDefLength;
    public double GuiZaoNiDefWidth;
    public double GuiZaoNiDefHeight;
    /// <summary>
    /// 点模型延伸拉伸到哪个柜子
    /// </summary>
    public CloudRenderProductFloorDto ShiGaoXianRegion;
    public bool isBooleanDoorWin;
    public string GuiZaoNiInWallName;
    /// <summary>
    /// 点模型素材中心正切和范围
    /// </summary>
    public CloudRenderPointDto GuiZaoNiSuCaiMovePos;
    /// <summary>
    /// 得到指定烤窗将长,宽,Z轴角度
    /// </summary>
    public CloudRenderScale LWinIncludedAngleScale;
    /// <summary>
    /// 得到指定烤窗将x,y坐标
    /// </summary>
    public CloudRenderPointDto AddLWinCoordinate;
    public double LWinOtherWidth;
    /// <summary>
    /// 0一面的烤窗,1有两面的烤窗
    /// </summary>
    public int LwinType;
}
public class CloudRenderMiniModelChangeMat
{
    /// <summary>
    /// subModelMatName and matLibraryID are auto-properties while the remaining members are public
    /// fields, so code that picks members by kind treats the two groups differently.
    /// </summary>
    public string subModelMatName { get; set; }
    public int matLibraryID { get; set; }
    public double defWidth;
    public double defHeight;
    public double Width;
    public double Height;
    public double TextureUVRotate;
    public double TextureUVXOffset;
    public double TextureUVYOffset;
}

[Serializable]
public class CloudRenderProductFloorDto
{
    public long InnerProductTextureID;
    public double Length;
    public double Width;
    public double UVRotate;
    public double TextureUVX;
    public double TextureUVY;
}
