/*
 * Holds the data model for a room layout: walls with doors, windows, holes, custom images, bands
 * and textures, plus floor bands, placed products, panorama listings and small payload records for
 * marks, undo state and quantity lists. RoomWallDto is the central type: it stores only the GUIDs
 * of its two end points and resolves them through ShareMethods whenever it needs coordinates, and
 * it reads the shared room list to find which rooms hold it. Soft deletion runs through an int
 * DeleteStatus, where 1 means deleted and lookups skip such records. The Clone methods build on
 * each other: a wall clone calls Clone on each door, window, hole, custom image and band, and
 * those call MyTextureDto.Clone for their textures.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// A wall is a link between two point records named by BeginPointGUID and EndPointGUID, not a pair
/// of coordinates. If either point record cannot be found, WallLength gives 0 and MyBPV2/MyEPV2
/// give the zero vector. Sides A and B each keep their own texture, color, areas and trim settings.
/// </summary>
public class RoomWallDto {//房间墙体数据
    /// <summary>
    /// DeleteStatus values.
    /// </summary>
    public static class DeleteStatusConst {
        public const int NonDelete = 0;
        public const int Deleted = 1;
    }
    public string id { get; set; }
    public string gUID { get; set; }
    public double thickness { get; set; }
    public string WallmeshATextureID { get; set; }
    public string WallmeshAcolor { get; set; }
    public string WallmeshBTextureID { get; set; }
    public string WallmeshBcolor { get; set; }
    public double WallmeshAArea { get; set; }//用于算墙A的实际面积值
    public double WallmeshBArea { get; set; }//用于算墙B的实际面积值
    public double WallMeshATiJiaoXianArea { get; set; }//墙A踢脚线面积
    public double WallMeshBTiJiaoXianArea { get; set; }//墙B踢脚线面积
    public double WallMeshADingXianArea { get; set; }//墙A顶线面积
    public double WallMeshBDingXianArea { get; set; }//墙B顶线面积
    public string WallMeshATiJiaoXianID { get; set; }//墙A踢脚线材质ID
    public int WallMeshATiJiaoXianHeight { get; set; }//墙A踢脚线高度
    public string WallMeshADingXianID { get; set; }//墙A顶线材质ID
    public int WallMeshADingXianHeight { get; set; }//墙A顶线高度
    public string WallMeshBTiJiaoXianID { get; set; }//墙B踢脚线材质ID
    public int WallMeshBTiJiaoXianHeight { get; set; }//墙B踢脚线高度
    public string WallMeshBDingXianID { get; set; }//墙B顶线材质ID
    public int WallMeshBDingXianHeight { get; set; }//墙B顶线高度

    /// <summary>
    /// The lists and textures are created when the field is declared, so a new wall never has a
    /// null list or texture. Entries inside a list can still be null.
    /// </summary>
    public List<RoomWallDoorDto> WallDoorList = new List<RoomWallDoorDto>();
    public List<RoomWallWindowDto> WallWindowList = new List<RoomWallWindowDto>();
    public List<RoomWallHoleDto> WallHoleList = new List<RoomWallHoleDto>();
    public List<RoomWallUserCustomImage> WallCustomImageList = new List<RoomWallUserCustomImage>();
    /// <summary>
    /// Both side textures start with the MyTextureDto defaults, for example TexSize "699_699" and
    /// TexOffset "0_0".
    /// </summary>
    public MyTextureDto WallMeshATex = new MyTextureDto();//墙纸A的贴图信息
    public MyTextureDto WallMeshBTex = new MyTextureDto();//墙纸B的贴图信息
    public List<YaoXianDto> YaoXianList = new List<YaoXianDto>();
    /// <summary>
    /// 墙类构造函数
    /// </summary>
    public RoomWallDto() {
        // BeginPointGUID, EndPointGUID, RoomDtoGuid and CurvePos are not set here and stay null,
        // and thickness is 0. CreateWallByStartAndEndPointGUID is the path that gives a wall its
        // points and a thickness.
        id = string.Empty;
        gUID = string.Empty;
        thickness = 0;
        WallmeshATextureID = string.Empty;
        WallmeshAcolor = string.Empty;
        WallmeshBTextureID = string.Empty;
        WallmeshBcolor = string.Empty;
        WallMeshATiJiaoXianID = string.Empty;
        WallMeshADingXianID = string.Empty;
        WallMeshBTiJiaoXianID = string.Empty;
        WallMeshBDingXianID = string.Empty;
        WallMeshATiJiaoXianHeight = 0;
        WallMeshADingXianHeight = 0;
        WallMeshBTiJiaoXianHeight = 0;
        WallMeshBDingXianHeight = 0;
        isTextureA = 0;
        isTextureB = 0;
    }
    /// <summary>
    /// 用两个点的GUID创建一个墙，并初始化一个墙的基本信息，不做修改的话，就可以直接在场景中生成墙体
    /// </summary>
    /// <param name="startGUID"></param>
    /// <param name="endGUID"></param>
    /// <returns></returns>
    public static RoomWallDto CreateWallByStartAndEndPointGUID(string startGUID, string endGUID) {
        // The object initializer runs after the constructor, so id stays empty while gUID gets a
        // new random value. Two walls on the same pair of points therefore remain separate
        // records. Thickness is read from ShareMethods.lineWidth at call time, so a later change
        // to that value leaves walls already created unchanged.
        RoomWallDto data = new RoomWallDto {
            gUID = Guid.NewGuid().ToString(),
            BeginPointGUID = startGUID,
            EndPointGUID = endGUID,
            DeleteStatus = 0,
            thickness = ShareMethods.lineWidth
        };
        return data;
    }
    /// <summary>
    /// 判断该墙是在房间中还是悬浮再空气中（没有划的线墙）
    /// </summary>
    /// <returns></returns>
    public int CheckWallInRoom() {
        // The result is a count of rooms, not a flag. A wall shared by two live rooms returns 2, a
        // wall in one room returns 1, and a free-standing line wall returns 0.
        int result = 0;
        List<RoomDto> roomList = ShareMethods.currentProgramData.RoomList;
        foreach (RoomDto room in roomList) {
            // Null entries and rooms with DeleteStatus 1 are skipped, so a removed room no longer
            // counts as holding the wall.
            if (room == null || room.DeleteStatus == 1) { continue; }
            // The match is made on gUID alone. A wall built with the plain constructor, whose gUID
            // is empty, matches only a room whose list contains an empty string.
            if (room.WallGUIDList.Contains(gUID)) {
                result++;
            }
        }
        return result;
    }
    /// <summary>
    /// 判断墙是否存在
    /// </summary>
    /// <returns></returns>
    public bool IsNullOrDeleted() {
        // Only the value 1 counts as deleted. Any other DeleteStatus, such as 2, is treated as a
        // live wall.
        if (this == null || DeleteStatus == 1) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 深拷贝墙实例
    /// </summary>
    public RoomWallDto Clone() {
        // The copy gets lists of its own, so adding or removing an item on either side does not
        // show on the other.
        RoomWallDto copy = (RoomWallDto)MemberwiseClone();
        // The list constructor copies references, so at this point the copy's lists still hold the
        // same door, window, hole, image and band objects as the original. The loops below replace
        // each entry with its own clone.
        copy.WallDoorList = new List<RoomWallDoorDto>(WallDoorList);
        copy.WallWindowList = new List<RoomWallWindowDto>(WallWindowList);
        copy.WallHoleList = new List<RoomWallHoleDto>(WallHoleList);
        copy.WallCustomImageList = new List<RoomWallUserCustomImage>(WallCustomImageList);
        copy.YaoXianList = new List<YaoXianDto>(YaoXianList);
        //以下遍历构件集合逐个Clone复制，而不是以集合为单位
        for (int i = 0; i < WallDoorList.Count; i++) {
            // A null entry has already been copied as null by the list constructor, so skipping it
            // keeps the copy's positions matching the original's.
            if (WallDoorList[i] == null) {
                continue;
            }
            copy.WallDoorList[i] = WallDoorList[i].Clone();
        }
        for (int i = 0; i < WallWindowList.Count; i++) {
            if (WallWindowList[i] == null) {
                continue;
            }
            copy.WallWindowList[i] = WallWindowList[i].Clone();
        }
        for (int i = 0; i < WallHoleList.Count; i++) {
            if (WallHoleList[i] == null) {
                continue;
            }
            copy.WallHoleList[i] = WallHoleList[i].Clone();
        }
        for (int i = 0; i < WallCustomImageList.Count; i++) {
            // Unlike the door, window and hole loops, this loop and the YaoXian loop below have no
            // null check, so a null entry throws a NullReferenceException partway through.
            copy.WallCustomImageList[i] = WallCustomImageList[i].Clone();
        }
        for (int i = 0; i < YaoXianList.Count; i++) {
            copy.YaoXianList[i] = YaoXianList[i].Clone();
        }
        // These calls need both side textures to be non-null. That holds unless a caller has
        // assigned null to WallMeshATex or WallMeshBTex.
        copy.WallMeshATex = WallMeshATex.Clone();//墙纸A的贴图信息
        copy.WallMeshBTex = WallMeshBTex.Clone();//墙纸B的贴图信息
        return copy;
    }
    /// <summary>
    /// 这个墙的长度值
    /// </summary>
    /// <returns></returns>
    public int WallLength() {
        // l stays 0 when either end point cannot be resolved, so callers get 0 rather than an
        // exception for a wall with dangling point GUIDs.
        int l = 0;
        if (this != null) {
            RoomPointDto bp = null;
            RoomPointDto ep = null;
            ShareMethods.GetWallBeginAndEndPoint(this,out bp,out ep);
            if (bp != null && ep != null) {
                UnityEngine.Vector2 v2_1 = new UnityEngine.Vector2(((float)bp.x), ((float)bp.y));
                UnityEngine.Vector2 v2_2 = new UnityEngine.Vector2(((float)ep.x), ((float)ep.y));
                // The distance from the shared math helper is truncated toward zero by the int
                // cast. For example, 349.8 becomes 349, so a wall never reports a length longer
                // than the helper's value.
                l = (int)(DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(bp.x, bp.y, ep.x, ep.y));
            }
        }
        return l;
    }
    /// <summary>
    /// The double coordinates are narrowed to float. A missing begin point returns Vector2.zero,
    /// which looks the same as a real point at the origin.
    /// </summary>
    public UnityEngine.Vector2 MyBPV2() {
        RoomPointDto p = ShareMethods.GetPointDataByGUID(BeginPointGUID);
        if (p != null) {
            return new UnityEngine.Vector2(((float)p.x), ((float)p.y));
        }
        return UnityEngine.Vector2.zero;
    }
    /// <summary>
    /// This mirrors MyBPV2 for the end point and has the same zero-vector result when the point is
    /// missing.
    /// </summary>
    public UnityEngine.Vector2 MyEPV2() {
        RoomPointDto p = ShareMethods.GetPointDataByGUID(EndPointGUID);
        if (p != null) {
            return new UnityEngine.Vector2(((float)p.x), ((float)p.y));
        }
        return UnityEngine.Vector2.zero;
    }
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
    /// <summary>
    /// A value of 0 means live and 1 means deleted, as DeleteStatusConst sets out, and
    /// IsNullOrDeleted and CheckWallInRoom rely on this.
    /// </summary>
    public int DeleteStatus { get; set; }
    public string RoomDtoGuid { get; set; }
    public int CreateStatus { get; set; }
    public int isTextureA { get; set; }
    public int isTextureB { get; set; }
    public int isCurve { get; set; }
    public string CurvePos { get; set; }
}

/// <summary>
/// A band on one mesh of a wall, tied by GUID to its room, its wall and, through MyGroupGUID, to a
/// group. Both textures are created when the field is declared, which lets Clone call Clone on them
/// without a null check.
/// </summary>
public class YaoXianDto {//墙面腰线数据
    public string GUID { get; set; }
    public string RoomGUID { get; set; }
    public string WallGUID { get; set; }
    public string WallMeshName { get; set; }
    public double Width { get; set; }
    public double MarginFloor { get; set; }
    public int DeleteStatus { get; set; }
    public string MyGroupGUID { get; set; }
    public MyTextureDto YaoXianTex = new MyTextureDto();
    public MyTextureDto WallTex = new MyTextureDto();
    public YaoXianDto() { }
    /// <summary>
    /// The clone gets its own copies of YaoXianTex and WallTex; the original keeps its own.
    /// </summary>
    public YaoXianDto Clone() {
        // The remaining members are strings, doubles and an int. After MemberwiseClone only the
        // two texture references are shared, and the next lines replace those.
        YaoXianDto copy = (YaoXianDto)MemberwiseClone();
        copy.YaoXianTex = YaoXianTex.Clone();
        copy.WallTex = WallTex.Clone();
        return copy;
    }
}

/// <summary>
/// Every member is a string, int or double. That is why a MemberwiseClone in Clone already gives a
/// fully independent copy. TexSize and TexOffset hold two numbers joined by an underscore.
/// </summary>
public class MyTextureDto {//构件墙，地面的贴图数据
    public string GUID { get; set; }
    public string TexColor { get; set; }
    public string ParentGUID { get; set; }
    public string ProductID { get; set; }
    public string ProductTexURL { get; set; }
    public string AroundCornerURL { get; set; }
    public int AroundCornerResourceSize { get; set; }
    public string TexSize { get; set; }
    public string TexOffset { get; set; }
    public double TexAngle { get; set; }
    /// <summary>
    /// 构造函数，创建了贴图的属性默认值数据
    /// </summary>
    public MyTextureDto() {
        GUID = string.Empty;
        TexColor = string.Empty;
        ParentGUID = string.Empty;
        ProductID = string.Empty;
        ProductTexURL = string.Empty;
        // AroundCornerURL is not set here and stays null, and AroundCornerResourceSize stays 0.
        TexSize = "699_699";
        TexOffset = "0_0";
        TexAngle = 0;
    }
    /// <summary>
    /// 深拷贝贴图实例
    /// </summary>
    public MyTextureDto Clone() {
        // Strings are immutable and the other fields are value types, so this shallow copy shares
        // nothing that can be changed through the copy.
        return (MyTextureDto)MemberwiseClone();
    }
}

/// <summary>
/// The textures and both lists have no initializer, so a new instance starts with BoDaXianTex,
/// FloorTex, BoDaXianWalls and BoDaXianPoints all null. Clone guards only the two textures.
/// </summary>
public class BoDaXianDto {
    /// <summary>
    /// DeleteStatus values.
    /// </summary>
    public static class DeleteStatusConst {
        public const int NonDelete = 0;
    }
    /// <summary>
    /// MyType values: what the band belongs to.
    /// </summary>
    public static class ParentType {
        /// <summary>
        /// This is the value stored in MyType. A new instance already has MyType 0, which equals
        /// BoDaXian.
        /// </summary>
        public const int BoDaXian = 0;
    }
    public string GUID { get; set; }
    public string RoomGUID { get; set; }
    public double Width { get; set; }
    public int DeleteStatus { get; set; }
    public MyTextureDto BoDaXianTex { get; set; }
    public MyTextureDto FloorTex { get; set; }
    public int MyType { get; set; }
    public double DistanceWall { get; set; }
    public double Area { get; set; }
    public List<BoDaXianWallDto> BoDaXianWalls;
    public List<BoDaXianPointDto> BoDaXianPoints;
    public BoDaXianDto() { }
    /// <summary>
    /// 深拷贝波打线实例
    /// </summary>
    public BoDaXianDto Clone() {
        // BoDaXianWalls and BoDaXianPoints are copied by reference. Adding or editing a point
        // through the copy's list also changes the original's list, because the points are not
        // cloned here even though BoDaXianPointDto has a Clone.
        BoDaXianDto copy = (BoDaXianDto)MemberwiseClone();
        if (BoDaXianTex != null) {
            copy.BoDaXianTex = BoDaXianTex.Clone();
        }
        if (FloorTex != null) {
            copy.FloorTex = FloorTex.Clone();
        }
        return copy;
    }
}
/// <summary>
/// A wall segment joined to its owner through ParentGUID. It has no Clone, so any copy of an owner
/// that holds these records shares them.
/// </summary>
public class BoDaXianWallDto {
    /// <summary>
    /// DeleteStatus values.
    /// </summary>
    public static class DeleteStatusConst {
        public const int NonDelete = 0;
    }
    public string GUID { get; set; }
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
    public string ParentGUID { get; set; }
    public int DeleteStatus { get; set; }
}
public class BoDaXianPointDto {
    public string GUID { get; set; }
    public string temporaryGUID { get; set; }
    public string ParentGUID { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public BoDaXianPointDto() { }
    /// <summary>
    /// 深拷贝波打线节点实例
    /// </summary>
    public BoDaXianPointDto Clone() {
        // All fields are strings or doubles, so this shallow copy is independent of the original.
        return (BoDaXianPointDto)MemberwiseClone();
    }
}
/// <summary>
/// The door sits on the wall named by wallGUID at distanceFromStart. The backWall fields hold a
/// second wall and offset for the same opening.
/// </summary>
public class RoomWallDoorDto {//墙面门洞数据
    public string id { get; set; }
    public string gUID { get; set; }
    public string wallGUID { get; set; }
    public string name { get; set; }
    public double distanceFromStart { get; set; }
    public bool isGaiaDefault { get; set; }
    public string backWallGUID { get; set; }
    public double backWallDistanceFromStart { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string FlipStatus { get; set; }
    public double marginFloor { get; set; }
    public string doorProductID { get; set; }
    public int isMaterial { get; set; }
    public int DeleteStatus { get; set; }
    public bool isMiniVersion { get; set; }
    /// <summary>
    /// 根据扫描的门宽度创建门的实例
    /// </summary>
    public static RoomWallDoorDto CreateDoorByScaningData(string wallGUID, string name, double distanceFromStartPoint, string size) {
        // originalSize is built from the current door dimensions on
        // AccurateDrawCreateGObj.current, each multiplied by 10 and joined with underscores. For
        // example, 90, 24 and 210 give "900_240_2100". realSize is stored exactly as passed.
        // AccurateDrawCreateGObj.current must be set before this is called.
        var doorData = new RoomWallDoorDto {
            gUID = Guid.NewGuid().ToString(),
            wallGUID = wallGUID,
            name = name,
            distanceFromStart = distanceFromStartPoint,
            isGaiaDefault = true,
            originalSize = (AccurateDrawCreateGObj.current.my3DDoorLength * 10) + "_" + (AccurateDrawCreateGObj.current.my3DDoorWidth * 10) + "_" + (AccurateDrawCreateGObj.current.my3DDoorHeight * 10),
            realSize = size,
            FlipStatus = "00",
            marginFloor = 0,
            doorProductID = string.Empty,
            isMaterial = 0,
            DeleteStatus = 0,
            isMiniVersion = false
        };
        return doorData;
    }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public RoomWallDoorDto Clone() {
        // Every member is a string, number or bool, so the copy can be edited without affecting
        // the original.
        return (RoomWallDoorDto)MemberwiseClone();
    }
}

/// <summary>
/// This has the same fields as RoomWallDoorDto, plus CurWinType.
/// </summary>
public class RoomWallWindowDto {//墙面窗洞数据
    public string id { get; set; }
    public string gUID { get; set; }
    public string wallGUID { get; set; }
    public string name { get; set; }
    public double distanceFromStart { get; set; }
    public bool isGaiaDefault { get; set; }
    public string backWallGUID { get; set; }
    public double backWallDistanceFromStart { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string FlipStatus { get; set; }
    public double marginFloor { get; set; }
    public string doorProductID { get; set; }
    public int isMaterial { get; set; }
    public int DeleteStatus { get; set; }
    public AttachmentType CurWinType { get; set; }
    public bool isMiniVersion { get; set; }
    /// <summary>
    /// 根据扫描的窗宽度创建窗的实例
    /// </summary>
    public static RoomWallWindowDto CreateWinByScaningData(string wallGUID, string name, double distanceFromStartPoint, string size, double marginFloor) {
        // This follows the door factory, but originalSize comes from the my3DwinPingkaiChuang
        // dimensions and marginFloor comes from the caller instead of being fixed at 0.
        var winData = new RoomWallWindowDto {
            gUID = Guid.NewGuid().ToString(),
            wallGUID = wallGUID,
            name = name,
            distanceFromStart = distanceFromStartPoint,
            isGaiaDefault = true,
            originalSize = (AccurateDrawCreateGObj.current.my3DwinPingkaiChuangLength * 10) + "_" + (AccurateDrawCreateGObj.current.my3DwinPingkaiChuangWidth * 10) + "_" + (AccurateDrawCreateGObj.current.my3DwinPingkaiChuangHeight * 10),
            realSize = size,
            FlipStatus = "00",
            marginFloor = marginFloor,
            doorProductID = string.Empty,
            isMaterial = 0,
            DeleteStatus = 0,
            isMiniVersion = false
        };
        // Both the name "窗" and the name "飘窗" set 平开窗. Any other name leaves CurWinType at the
        // enum's default value.
        if (name == "窗") {
            winData.CurWinType = AttachmentType.平开窗;
        }
        else if (name == "飘窗") {
            winData.CurWinType = AttachmentType.平开窗;
        }
        return winData;
    }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public RoomWallWindowDto Clone() {
        return (RoomWallWindowDto)MemberwiseClone();
    }
}

/// <summary>
/// This has the same fields as RoomWallDoorDto. There is no factory method, so holes get their GUID
/// and defaults from whatever code creates them.
/// </summary>
public class RoomWallHoleDto {//墙面洞口数据
    public string id { get; set; }
    public string gUID { get; set; }
    public string wallGUID { get; set; }
    public string name { get; set; }
    public double distanceFromStart { get; set; }
    public bool isGaiaDefault { get; set; }
    public string backWallGUID { get; set; }
    public double backWallDistanceFromStart { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string FlipStatus { get; set; }
    public double marginFloor { get; set; }
    public string doorProductID { get; set; }
    public int isMaterial { get; set; }
    public int DeleteStatus { get; set; }
    public bool isMiniVersion { get; set; }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public RoomWallHoleDto Clone() {
        // As with doors, every field is immutable or a value type, so this copy is independent.
        return (RoomWallHoleDto)MemberwiseClone();
    }
}

/// <summary>
/// An image placed on one mesh of a wall. MyTex has no initializer and can be null.
/// </summary>
public class RoomWallUserCustomImage { //墙面自定义图数据类
    public string id { get; set; }
    public string gUID { get; set; }
    public string ImageGUID { get; set; }
    public string WallGUID { get; set; }
    public string WallMeshName { get; set; }
    public string BelongCategory { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public CustomImageType ShowType { get; set; }
    public int State { get; set; }
    public string coordinate { get; set; }
    public MyTextureDto MyTex { get; set; }
    public RoomWallUserCustomImage() { }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public RoomWallUserCustomImage Clone() {
        // A null MyTex stays null in the copy. Otherwise the copy gets its own texture.
        RoomWallUserCustomImage copy = (RoomWallUserCustomImage)MemberwiseClone();
        if (MyTex != null) {
            copy.MyTex = MyTex.Clone();
        }
        return copy;
    }
}

/// <summary>
/// This has the same fields as RoomWallUserCustomImage, plus HouseLayoutGUID and UVRotate. Removal
/// is recorded in State, using StateConst.Deleted, rather than in a DeleteStatus field.
/// </summary>
public class HouseUsedCustomImage { //墙面自定义图数据类
    /// <summary>
    /// State values.
    /// </summary>
    public static class StateConst {
        public const int Deleted = 1;
    }
    public string HouseLayoutGUID { get; set; }
    public string id { get; set; }
    public string gUID { get; set; }
    public string ImageGUID { get; set; }
    public string WallGUID { get; set; }
    public string WallMeshName { get; set; }
    public string BelongCategory { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public CustomImageType ShowType { get; set; }
    public int State { get; set; }
    public string coordinate { get; set; }
    public double UVRotate { get; set; }
    public MyTextureDto MyTex { get; set; }
    public HouseUsedCustomImage() { }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public HouseUsedCustomImage Clone() {
        HouseUsedCustomImage copy = (HouseUsedCustomImage)MemberwiseClone();
        if (MyTex != null) {
            copy.MyTex = MyTex.Clone();
        }
        return copy;
    }
}

/// <summary>
/// A product placed in a room. It may hang on a wall through wallGUID, sit on other products
/// through UpProductGUID and OnProductsGUID, or stand on a column through onZhuZiGUID.
/// </summary>
public class RoomProductDto {//房间单品数据
    public string id { get; set; }
    public string gUID { get; set; }
    public string RoomDtoGuid { get; set; }
    public string productID { get; set; }
    public int categoryID { get; set; }
    public string productCompanyID { get; set; }
    public string productPriceID { get; set; }
    public double price { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string coordinate { get; set; }
    public string FlipStatus { get; set; }
    public int isPendant { get; set; }
    public string wallGUID { get; set; }
    public double lightRange { get; set; }
    public double lightness { get; set; }
    public int isMaterial { get; set; }
    public int isInSaling { get; set; }
    public double angle { get; set; }
    public double marginFloor { get; set; }
    public double marginLeft { get; set; }
    public string productTimeStamp { get; set; }
    public int productOverdue { get; set; }
    public string productRootID { get; set; }
    public string ProductDtoTextureURL { get; set; }
    public int DeleteStatus { get; set; }
    public string ModelID { get; set; }
    public string MakeupID { get; set; }
    public string UpProductGUID { get; set; }
    public string OnProductsGUID { get; set; }
    public string BeddingGUID { get; set; }
    public string PriceOptionalDetailGUID { get; set; }
    public string PriceOptionDetailID { get; set; }
    public string GroupGUID { get; set; }
    public int isUserCreate { get; set; }
    public int RelationProductID { get; set; }
    /// <summary>
    /// ProductFloor and the two lists are created when the field is declared, so a new product
    /// never has them null. Clone shares them between the original and the copy.
    /// </summary>
    public ProductFloorDto ProductFloor = new ProductFloorDto();
    public List<YaoXianDto> zhuZiYaoXianList = new List<YaoXianDto>();
    public string liangZhuTexProID { get; set; }
    public string liangZhuTexProImgDownloadURL { get; set; }
    public int liangZhuTexProTexWidth { get; set; }
    public int liangZhuTexProTexHeight { get; set; }
    public int canDelete { get; set; }
    public string onZhuZiGUID { get; set; }
    public string onZhuZiMeshName { get; set; }
    public string zhuZiTiJiaoXianID { get; set; }
    public int zhuZiTiJiaoXianHeight { get; set; }
    public string zhuZiDingXianID { get; set; }
    public int zhuZiDingXianHeight { get; set; }

    public List<RoomProductMiniModelChangeMat> miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
    public string guiZaoNiSuCaiColor { get; set; }
    public int GuiZaoNiLayer { get; set; }
    public double GuiZaoNiAngel { get; set; }
    public bool isMiniVersion { get; set; }
    /// <summary>
    /// Only the identifying strings are set to empty here. id, RoomDtoGuid, the liangZhu and
    /// onZhuZi strings, the zhuZi trim IDs and guiZaoNiSuCaiColor stay null, and the numbers stay
    /// 0.
    /// </summary>
    public RoomProductDto() {
        gUID = string.Empty;
        productID = string.Empty;
        categoryID = 0;
        productCompanyID = string.Empty;
        productPriceID = string.Empty;
        originalSize = string.Empty;
        realSize = string.Empty;
        coordinate = string.Empty;
        FlipStatus = string.Empty;
        wallGUID = string.Empty;
        productRootID = string.Empty;
        ProductDtoTextureURL = string.Empty;
        MakeupID = string.Empty;
        ModelID = string.Empty;
        UpProductGUID = string.Empty;
        OnProductsGUID = string.Empty;
        BeddingGUID = string.Empty;
        PriceOptionalDetailGUID = string.Empty;
        PriceOptionDetailID = string.Empty;
        GroupGUID = string.Empty;
    }
    /// <summary>
    /// 判断该家具是不是空值或者被删除了
    /// </summary>
    /// <returns></returns>
    public bool IsNullOrDeleted() {
        // As with walls, only DeleteStatus 1 counts as deleted.
        if (this == null || DeleteStatus == 1) {
            return true;
        }
        return false;
    }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public RoomProductDto Clone() {
        // ProductFloor, zhuZiYaoXianList and miniModelChangeMat are shared with the original. To
        // change the copy's floor or lists on their own, give the copy new objects first.
        return (RoomProductDto)MemberwiseClone();
    }
}

/// <summary>
/// A material override for one named sub-model. It holds a texture URL and a color string that
/// still have to be loaded and parsed.
/// </summary>
public class RoomProductMiniModelChangeMat {
    public string subModelMatName { get; set; }
    public int matLibraryID { get; set; }
    public int matCategoryID { get; set; }
    public string DiffuseUrl { get; set; }
    public string RGBColor { get; set; }
    public int deffaultSizeWidth { get; set; }//素材默认init尺寸宽度
    public int deffaultSizeHeight { get; set; }//素材默认init尺寸高度
    public int sizeWidth { get; set; }//放大比例的宽度
    public int sizeHeight { get; set; }//放大比例的高度
    public double texOffsetX { get; set; }//左右间距，单位为公分
    public double texOffsetY { get; set; }//上下间距，单位为公分
    public double TexAngle { get; set; }//旋转角度
    public RoomProductMiniModelChangeMat() { }
}

/// <summary>
/// This holds a loaded Unity texture and Color, where RoomProductMiniModelChangeMat holds only a
/// URL and a color string.
/// </summary>
public class MiniModelMaterialData {
    public string materialName { get; set; }
    public UnityEngine.Texture DiffuseTexture { get; set; }
    public UnityEngine.Color RGBColor { get; set; }
    public MiniModelMaterialData() { }
}

/// <summary>
/// This uses the same TexSize, TexOffset and TexAngle trio as MyTextureDto but sets no defaults, so
/// a new instance has null strings.
/// </summary>
public class ProductFloorDto {
    public string id { get; set; }
    public string ProductID { get; set; }
    public string ProductTexURL { get; set; }
    public string TexSize { get; set; }
    public string TexOffset { get; set; }
    public double TexAngle { get; set; }
    public ProductFloorDto() { }
}

public class RelationProduct {
    public int ProductID { get; set; }
    public int RelationProductID { get; set; }
    public int ModelID { get; set; }
    public int TextureMakeUpID { get; set; }
    public int PriceID { get; set; }
    /// <summary>
    /// Every field is an int that starts at 0. Because of that, Clone gives a fully independent
    /// copy.
    /// </summary>
    public RelationProduct() {
        ProductID = 0;
        RelationProductID = 0;
        ModelID = 0;
        TextureMakeUpID = 0;
        PriceID = 0;
    }
    /// <summary>
    ///复制对象 
    /// </summary>
    /// <returns></returns>
    public RelationProduct Clone() {
        return (RelationProduct)MemberwiseClone();
    }
}

/// <summary>
/// A progress report for one render, carrying both the full image URL and the small image URL.
/// </summary>
public class SetRenderProgressData {
    public int RenderID { get; set; }
    public int RenderProgress { get; set; }
    public string ImageURL { get; set; }
    public string SmallImageURL { get; set; }
}

/// <summary>
/// A screenshot record tied to a house and a room, with upload status and cloud render fields kept
/// alongside the URLs.
/// </summary>
public class D3ProductScreenshotRelationshipDto {
    public string gUID { get; set; }
    public string id { get; set; }
    public string downLoadUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public string downLoadAllUrl { get; set; }
    public int statusUpload { get; set; }
    public string houseGUID { get; set; }
    public string RoomGUID { get; set; }
    public bool isMainPhoto { get; set; }
    public int Type { get; set; }
    public int CloudRenderID { get; set; }
    public int CloudRenderProgress { get; set; }
    public int CloudRenderImageSize { get; set; }
    public string CreatTime { get; set; }
    public D3ProductScreenshotRelationshipDto() { }
}

/// <summary>
/// This is the top of a tree: a Panorama holds Solutions, each Solution holds Rooms, and each Room
/// holds Images. Every list is created when the field is declared, so a new tree can be walked
/// without null checks.
/// </summary>
public class Panorama {
    public int CustomerID { get; set; }
    public List<Solution> Solutions = new List<Solution>();
    public Panorama() { }
}
public class Solution
{
    public string GUID { get; set; }
    public int DecorationStyle { get; set; }
    public string Name { get; set; }
    public string MainImageUrl { get; set; }
    public string MainSmallImageUrl { get; set; }
    public string Description { get; set; }
    public List<Room> Rooms = new List<Room>();
    public Solution()
    {
        // The text fields start empty rather than null, and DecorationStyle starts at 0.
        GUID = string.Empty;
        Name = string.Empty;
        MainImageUrl = string.Empty;
        MainSmallImageUrl = string.Empty;
        Description = string.Empty;
    }
}
public class Room
{
    public string GUID { get; set; }
    public int RoomType { get; set; }
    public int RoomTypeDescription { get; set; }
    public string Name { get; set; }
    public List<PanoramaImage> Images = new List<PanoramaImage>();
    public Room()
    {
        // RoomType and RoomTypeDescription are ints and start at 0. Name and GUID start empty.
        GUID = string.Empty;
        Name = string.Empty;
    }
}
public class PanoramaImage
{
    public string GUID { get; set; }
    public string SmallImageUrl { get; set; }
    public string ImageUrl { get; set; }
    public PanoramaImage()
    {
        // Both URLs start empty, so a listing can show an image entry before its URLs are filled
        // in.
        GUID = string.Empty;
        SmallImageUrl = string.Empty;
        ImageUrl = string.Empty;
    }
}

/// <summary>
/// fileURLs is created when the field is declared, so usedNum and the URL list can be filled
/// without a null check.
/// </summary>
public class UsedProDto {
    public string productID { get; set; }
    public int usedNum { get; set; }
    public List<string> fileURLs = new List<string>();
}

public class OriginalRoomLight {
    public string originalRoomLightJson { get; set; }
    public string originalRoomSunJson { get; set; }
    public string roomGUID { get; set; }
}

/// <summary>
/// This links two objects and a wall by GUID, and holds two further GUIDs of its own.
/// </summary>
public class BiaoChi {
    public string OBJ1GUID { get; set; }
    public string OBJ2GUID { get; set; }
    public string WallGUID { get; set; }
    public string BiaoChiGUID1 { get; set; }
    public string BiaoChiGUID2 { get; set; }
}

/// <summary>
/// This holds only the size, offset and mirror values. ChangeFloorMarkOrWallMarkData repeats the
/// same dimension fields and adds a name, limits and wall length.
/// </summary>
public class ChangeGaiaDefaultDoorData {
    public int angle { get; set; }
    public int length { get; set; }
    public int width { get; set; }
    public int length2 { get; set; }
    public int width2 { get; set; }
    public int height { get; set; }
    public int margin { get; set; }
    public int Leftdistance { get; set; }
    public int Rightdistance { get; set; }
    public int changedLength { get; set; }
    public bool MirrorX { get; set; }
    public bool MirrorZ { get; set; }
}

public class ChangeFloorMarkOrWallMarkData {
    public string name { get; set; }
    public int angle { get; set; }
    public int length { get; set; }
    public int width { get; set; }
    public int length2 { get; set; }
    public int width2 { get; set; }
    public int height { get; set; }
    public int margin { get; set; }
    public int bianju1 { get; set; }
    public int bianju2 { get; set; }
    /// <summary>
    /// MarginNum, MaxNum and MinNum also appear in TapMarkLineToiOSData, so the two types can carry
    /// the same limit values.
    /// </summary>
    public int MarginNum { get; set; }
    public int MaxNum { get; set; }
    public int MinNum { get; set; }
    public int WallLength { get; set; }
    public bool MirrorX { get; set; }
    public bool MirrorZ { get; set; }
    public bool isSure { get; set; }
    public int shendu { get; set; }
    public int quxiang { get; set; }
}

/// <summary>
/// Two flags that say whether undo and redo are available.
/// </summary>
public class UndoRedoDisplayStatusData {
    public bool canUndo { get; set; }
    public bool canRedo { get; set; }
}

public class AddMarkData {
    public int ID { get; set; }
    public string Name { get; set; }
    public int Length { get; set; }
    public int Width { get; set; }
    public int Length2 { get; set; }
    public int Width2 { get; set; }
    public int Height { get; set; }
    public int Margin { get; set; }
    public int MarkType { get; set; }
}

/// <summary>
/// Pairs a mark's current length with the changed length, and identifies the mark through markGUID.
/// </summary>
public class TapMarkLineData {
    public int curLength { get; set; }
    public int changedLength { get; set; }
    public int type { get; set; }
    public string markGUID { get; set; }
    public int curTapType { get; set; }
}

public class TapMarkLineToiOSData {
    public int MarginNum { get; set; }
    public int MaxNum { get; set; }
    public int MinNum { get; set; }
}

/// <summary>
/// Pairs a layout's original GUID with the new GUID assigned to it.
/// </summary>
public class TransformationHouseLayoutData {
    public string originalGUID { get; set; }
    public string gaiaNewGUID { get; set; }
}
/// <summary>
/// DetailedListDoors, DetailedListHoles and DetailedListWindows have the same shape, with ProductID
/// as a string. The floor and ceiling lists below use an int ProductID and add Area.
/// </summary>
public class DetailedListDoors {
    public string CategoryName { get; set; }
    public string ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Up { get; set; }
    public double Down { get; set; }
    public double Left { get; set; }
    public double Right { get; set; }
}

public class DetailedListHoles {
    public string CategoryName { get; set; }
    public string ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Up { get; set; }
    public double Down { get; set; }
    public double Left { get; set; }
    public double Right { get; set; }
}
public class DetailedListWindows {
    public string CategoryName { get; set; }
    public string ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
    public double Up { get; set; }
    public double Down { get; set; }
    public double Left { get; set; }
    public double Right { get; set; }
}
/// <summary>
/// DetailedListFloorData and DetailedListCeilData have the same fields, so code that fills one can
/// fill the other with only a type change.
/// </summary>
public class DetailedListFloorData {
    public double Area { get; set; }
    public string CategoryName { get; set; }
    public int ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
}
public class DetailedListCeilData {
    public double Area { get; set; }
    public string CategoryName { get; set; }
    public int ProductID { get; set; }
    public string Specification { get; set; }
    public int Count { get; set; }
}
