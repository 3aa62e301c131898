using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Furnishes a bedroom (room types 100 and 106) from a smart-room template: the bed in the middle
/// of the longest wall with its bedding and the products on and around it, the headboard feature
/// wall behind it, the wardrobe at the far end of a neighbouring wall, then the finishes, ceiling
/// and lights, wall items and curtains.
/// </summary>
public class AIRoomBedroom : AIRoomBuilderBase
{
    enum MainProType
    {
        Chuang,
        ChuangTouQiang,
        YiGui,
        ChuangPin
    }

    public AIRoomBedroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        foreach (var tempRoom in mAIHouseDto.RoomList)
        {
            if (tempRoom != null && tempRoom.gUID == AIRoomGUID)
            {
                mAIRoomDto = tempRoom;
                break;
            }
        }
        curRoomPoints = new List<Vector2>();
        foreach (var pointGUID in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto p = ShareMethods.GetPointDataByGUID(pointGUID);
            if (p == null || p.DeleteStatus == 1) continue;
            curRoomPoints.Add(new Vector2((float)p.x, (float)p.y));
        }
    }

    public override void Builder()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Bedroom");
        Dictionary<DefaultWallType, string> wallTypeDic = ShareMethods.currentProgramData.ProviderVersion == 1
            ? GetDefWallTypeByHouseProviderVersion1(mAddRoomDto)
            : GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        CreateMainPro(GetMainPro(), wallTypeDic);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }

    /// <summary>
    /// The first live product of the template room in each role, by category: bed 1010 or 22400,
    /// headboard wall 7130, 7125 or 7115, wardrobe 1170 or 1025, bedding 3175.
    /// </summary>
    Dictionary<MainProType, RoomProductDto> GetMainPro()
    {
        var found = new Dictionary<MainProType, RoomProductDto>();
        foreach (var p in mAIHouseDto.RoomProductDtoList)
        {
            if (p == null || p.DeleteStatus == 1 || p.RoomDtoGuid != mAIRoomGUID) continue;
            MainProType type;
            if (p.categoryID == 1010 || p.categoryID == 22400) type = MainProType.Chuang;
            else if (p.categoryID == 7130 || p.categoryID == 7125 || p.categoryID == 7115) type = MainProType.ChuangTouQiang;
            else if (p.categoryID == 1170 || p.categoryID == 1025) type = MainProType.YiGui;
            else if (p.categoryID == 3175) type = MainProType.ChuangPin;
            else continue;
            if (!found.ContainsKey(type)) found.Add(type, p);
        }
        return found;
    }

    static int SizePart(RoomProductDto p, int index)
    {
        int v = 0;
        if (p != null && !string.IsNullOrEmpty(p.realSize) && p.realSize.Split('_').Length > index)
            int.TryParse(p.realSize.Split('_')[index], out v);
        return v;
    }

    void CreateMainPro(Dictionary<MainProType, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        RoomWallDto touQiang = ShareMethods.GetWallDataByGUID(wallType[DefaultWallType.ZuiChangQiang]);
        if (touQiang == null) return;
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(touQiang, mAddRoomDto));
        Vector2 bp = touQiang.MyBPV2(), ep = touQiang.MyEPV2();
        float touQiangLength = touQiang.WallLength() * 10;
        // Products face into the room: the wall angle turns by 180 degrees on a clockwise outline.
        float touQiangAngel = ShareMethods.GetWallAngle(touQiang, null) + (isclockwise ? 180f : 0f);

        RoomProductDto defZaoXing = mainPro.ContainsKey(MainProType.ChuangTouQiang) ? mainPro[MainProType.ChuangTouQiang] : null;
        int zaoXingWidth = SizePart(defZaoXing, 1);
        Vector2 middle = Vector2.MoveTowards(bp, ep, touQiangLength / 10 / 2);
        if (defZaoXing != null)
        {
            Vector2 at = GetStartPointExtendPointInRoom(middle, bp, zaoXingWidth / 10 / 2);
            CreateZaoXingQiangOrChuangLianDto(at, defZaoXing, touQiang, touQiangAngel);
        }

        RoomProductDto defChuang = mainPro.ContainsKey(MainProType.Chuang) ? mainPro[MainProType.Chuang] : null;
        int chuangLength = SizePart(defChuang, 0), chuangWidth = SizePart(defChuang, 1);
        if (defChuang != null && touQiangLength >= chuangLength)
        {
            // The bed stands off the wall by half its depth, and in front of the feature wall.
            Vector2 at = GetStartPointExtendPointInRoom(middle, bp, chuangWidth / 10 / 2 + zaoXingWidth / 10 / 2);
            RoomProductDto bed = createMainProDto(at, defChuang, touQiangAngel);
            if (mainPro.ContainsKey(MainProType.ChuangPin)) createChuangPin(bed, mainPro[MainProType.ChuangPin]);
            createProductsOnTheMainProduct(defChuang, bed);
            createMainProAroundShiPin(defChuang, bed, 150);
        }

        if (mainPro.ContainsKey(MainProType.YiGui))
        {
            CreateYiGui(mainPro[MainProType.YiGui], touQiang, chuangWidth);
        }
    }

    /// <summary>
    /// The wardrobe goes against the longer neighbour of the headboard wall, at its end away from
    /// the headboard wall, when that wall has room for it beside the bed.
    /// </summary>
    void CreateYiGui(RoomProductDto defYiGui, RoomWallDto touQiang, int chuangWidth)
    {
        RoomWallDto last = ShareMethods.shareMethods.GetLastWall(mAddRoomDto, touQiang);
        RoomWallDto next = ShareMethods.shareMethods.GetNextWall(mAddRoomDto, touQiang);
        RoomWallDto side = last == null ? next : next == null ? last : (last.WallLength() >= next.WallLength() ? last : next);
        if (side == null) return;
        int yiGuiLength = SizePart(defYiGui, 0), yiGuiWidth = SizePart(defYiGui, 1);
        if (side.WallLength() * 10 < yiGuiLength + chuangWidth) return;
        bool startsAtHead = side.BeginPointGUID == touQiang.BeginPointGUID || side.BeginPointGUID == touQiang.EndPointGUID;
        Vector2 from = startsAtHead ? side.MyEPV2() : side.MyBPV2();
        Vector2 to = startsAtHead ? side.MyBPV2() : side.MyEPV2();
        Vector2 at = Vector2.MoveTowards(from, to, yiGuiLength / 10 / 2);
        at = GetStartPointExtendPointInRoom(at, side.MyBPV2(), yiGuiWidth / 10 / 2);
        // The neighbour wall turns as the headboard wall does, as in AIRoomChildren.
        float angel = ShareMethods.GetWallAngle(side, null) + (isclockwise ? 180f : 0f);
        RoomProductDto yiGui = createMainProDto(at, defYiGui, angel);
        createProductsOnTheMainProduct(defYiGui, yiGui);
    }
}
