/// <summary>
/// Global enums for app identity, modes, room shapes, user roles, load states, device types,
/// product category ids and undo/redo actions. Every member has an explicit value, so reordering
/// members does not change their numbers. CustomerIdentity uses spaced codes, and ProduceSortList
/// uses fixed product ids instead of a running count.
/// </summary>
public enum AppIDType
{
    CALVOVIK = 0,
    YZ2C = 1,
    YZAapp = 2,
}

public enum AppMode
{
    NormalMode = 0,
    HomeMode = 1,
}

public enum CloudRenderProType
{
    Furniture = 0,
    Liang = 1,
    ZhuZi = 2,
}

/// <summary>
/// RoomTypeDraw is 0, so a field of this type that is never assigned reads as RoomTypeDraw.
/// </summary>
public enum CreateRoomType
{
    RoomTypeDraw = 0,
    RoomTypeRect = 1,
    RoomTypeL = 2,
    RoomTypeConvex = 3,
    RoomTypeLMirror = 4,
    RoomTypeConvexMirror = 5,
    RoomTypeConcave = 6,
    RoomTypeCross = 7,
}

/// <summary>
/// PingPu is 0 and is therefore the value of an unassigned field.
/// </summary>
public enum CustomImageType
{
    PingPu = 0,
    ZhengPu = 1,
    JuZhong = 2,
}

/// <summary>
/// After GongZhagn 1 the codes step by tens up to Dealer 60, with Other at 100. A value in between,
/// such as 15, is a valid int cast but matches no member, and None 0 is the default.
/// </summary>
public enum CustomerIdentity
{
    None = 0,
    GongZhagn = 1,
    YeZhu = 10,
    Office = 20,
    Home = 30,
    Designer = 40,
    Factory = 50,
    Dealer = 60,
    Other = 100,
}

/// <summary>
/// Values rise with progress from None 0 to Finished 4, so a comparison such as status &gt;=
/// LoadStatus.Loading is true for Loading and Finished only.
/// </summary>
public enum LoadStatus
{
    None = 0,
    Waiting = 1,
    BeginLoading = 2,
    Loading = 3,
    Finished = 4,
}

public enum MirrorEnum
{
    a00 = 0,
    a01 = 1,
    a10 = 2,
    a11 = 3,
}

/// <summary>
/// My2DOneTap is 0, so an unassigned field reads as a single tap rather than as no gesture.
/// </summary>
public enum My2DFingerGestureType
{
    My2DOneTap = 0,
    My2DDoubleTap = 1,
    My2DDrag = 2,
    My2DLongPress = 3,
    My2DFingerDown = 4,
}

/// <summary>
/// iPhone is 0, so an unassigned field reads as iPhone; there is no unknown device member.
/// </summary>
public enum MyDeviceType
{
    iPhone = 0,
    Android = 1,
    iPad = 2,
    Windows = 3,
    MacOS = 4,
}

/// <summary>
/// Values are fixed product ids, not positions, and no member is 0, so default(ProduceSortList)
/// matches none of them. Casting an int id gives a named member only when that exact id is listed,
/// for example 1010 gives defaultBedID.
/// </summary>
public enum ProduceSortList
{
    defaultTianHuaBanID = 2375,
    defaultQiangZhiID = 2340,
    defaultQiangZhuanID = 7393,
    defaultDiBanID = 2330,
    defaultDiZhuanID = 2380,
    defaultXiDingDengID = 10110,
    defaultDiaoDengID = 3305,
    defaultTaiDengID = 3306,
    defaultLuoDiDengID = 3307,
    defaultDiDengID = 3308,
    defaultWallDengID = 3315,
    defaultChuangLianID = 7050,
    defaultShiPinID = 3000,
    defaultMenID = 2335,
    defaultChuangID = 6020,
    default3DWallParentID = 7000,
    defaultGuaHuaID = 7010,
    defaultDiTanID = 3180,
    defaultPinHua = 7390,
    defaultLuoDiChuangID = 7320,
    defaultBedID = 1010,
    defaultBeddingID = 3200,
    defaultWallHole = 7375,
    defaultDiaoDing = 7333,
    defaultZhengQiang = 7225,
    defaultZaoXinQiang = 7110,
    defaultJiaYing = 7336,
    defaultTiJiaoXian = 7339,
    defaultDingXian = 7344,
    defultYangTai = 7342,
    defaultCommon = 9999,
    defaultChaJi = 1070,
    defaultBoDaXian = 10000,
    defaultYaoXian = 11000,
    defaultHuanRaoZhuo = 9014,
    defaultHuanRaoYi = 9026,
    defaultLiang = 7396,
    defaultDingQi = 10010,
    defaultShiGaoXian = 10130,
    defaultZhuZi = 22360,
    defaultKouBan = 22390,
    defaultGuiZaoNiChanPin = 22260,
    defaultGuiZaoNiSuCai = 22270,
    defaultGuiZaoNiCaiZhi = 22800,
}

/// <summary>
/// ProductPriceOptionDetailDtoNONE is 0, so it is the value of an unassigned field.
/// </summary>
public enum ProductPriceOptionDetailDtoBindType
{
    ProductPriceOptionDetailDtoNONE = 0,
    ProductPriceOptionDetailDtoTexture = 1,
    ProductPriceOptionDetailDtoSpecification = 2,
    ProductPriceOptionDetailDtoDirection = 3,
}

public enum SendCodeType
{
    CALVOVIK_SendPhoneCode = 0,
    YZ2C_PlayerRegister = 1,
    YZ2C_GouJin_PlayerRegister = 2,
    YZ2C_CALVOVIKPhone_PlayerRegister = 3,
    YZAPP_PlayerRegister = 4,
    YZAPP_DesignerLogin = 5,
    YZ2C_HouseLayoutSolutionRequest = 6,
}

/// <summary>
/// DownloadFailed 3 comes after DownloadComplete 2, so unlike LoadStatus a higher value does not
/// mean further progress.
/// </summary>
public enum SourcesLoadStatus
{
    DidNotDownload = 0,
    IsDownloading = 1,
    DownloadComplete = 2,
    DownloadFailed = 3,
}

/// <summary>
/// UndoStatus is 0 and is the default value.
/// </summary>
public enum UndoOrRedoStatus
{
    UndoStatus = 0,
    RedoStatus = 1,
}

/// <summary>
/// Values run from Default 0 to BiHeRoom 78 with no gaps, so the next free value is 79. The Mesh A
/// and Mesh B forms of each line operation sit on adjacent values, for example AddMeshATiJiaoXian
/// 28 and AddMeshBTiJiaoXian 29.
/// </summary>
public enum UndoOrRedoType
{
    Default = 0,
    DrawRoomPoint = 1,
    DrawRectRoom = 2,
    DeleteRoom = 3,
    AddFloor = 4,
    AddTianHuaBan = 5,
    AddWallTexture = 6,
    AddFurniture = 7,
    AddDoorOrWin = 8,
    ReplaceDoorWin = 9,
    DeleteDoorOrWin = 10,
    MoveDoorOrWin = 11,
    ChangeDoorOrWin = 12,
    MirrorDoorOrWin = 13,
    MoveFurniture = 14,
    RotationFurniture = 15,
    MirrorFurniture = 16,
    DeleteFurniture = 17,
    CopyFurniture = 18,
    ChangeZaoXingQiang = 19,
    ChangeSuCai = 20,
    ChangeDiaoDing = 21,
    ChangeThickness = 22,
    SplitWall = 23,
    DeleteWall = 24,
    MoveWall = 25,
    MovePoint = 26,
    DeletePoint = 27,
    AddMeshATiJiaoXian = 28,
    AddMeshBTiJiaoXian = 29,
    AddMeshADingXian = 30,
    AddMeshBDingXian = 31,
    ChangeMeshATiJiaoXianTexture = 32,
    ChangeMeshBTiJiaoXianTexture = 33,
    ChangeMeshADingXianTexture = 34,
    ChangeMeshBDingXianTexture = 35,
    ChangeMeshATiJiaoXianHeight = 36,
    ChangeMeshBTiJiaoXianHeight = 37,
    ChangeMeshADingXianHeight = 38,
    ChangeMeshBDingXianHeight = 39,
    DeleteMeshATiJiaoXian = 40,
    DeleteMeshBTiJiaoXian = 41,
    DeleteMeshADingXian = 42,
    DeleteMeshBDingXian = 43,
    AddMeshAYaoXian = 44,
    AddMeshBYaoXian = 45,
    ChangeMeshAYaoXianTexture = 46,
    ChangeMeshBYaoXianTexture = 47,
    ChangeMeshAYaoXianHeight = 48,
    ChangeMeshBYaoXianHeight = 49,
    DeleteMeshAYaoXianTexture = 50,
    DeleteMeshBYaoXianTexture = 51,
    AddYaoXianAllRoom = 52,
    ChangeYaoXianHeightAllRoom = 53,
    DeleteYaoXianAllRoom = 54,
    AddBoDaXian = 55,
    DeleteBoDaXian = 56,
    ChangeBoDaXianFenQuTexture = 57,
    ChangeBoDaXianWallPosition = 58,
    ChangeBoDaXianGroupPosition = 59,
    AddCustomeImage = 60,
    AddGroup = 61,
    MoveGroup = 62,
    RotationGroup = 63,
    MirrorGroup = 64,
    DeleteGroup = 65,
    CopyGroup = 66,
    SplitGroup = 67,
    CreateAround = 68,
    ModifyAround = 69,
    ModifyAroundAngle = 70,
    FreeDrawChangeWallLength = 71,
    FreeDrawAddPoint = 72,
    FreeDrawBiHe = 73,
    FreeDrawAddFirstPoint = 74,
    FreeDrawAddSecondPoint = 75,
    EntranceDoorMove = 76,
    EntranceDoorChange = 77,
    BiHeRoom = 78,
}
