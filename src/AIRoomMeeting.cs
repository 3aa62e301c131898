/*
 * Places a meeting room's main furniture on a house layout, picking each product from the products
 * already assigned to the room. Builder first resolves the room's walls by role, such as longest
 * wall, window wall and the walls beside the door. It then picks one table, one chair and one
 * projection wall with GetMainPro and positions them with CreateMainPro. CreateMainPro uses
 * GetHuiYiZhuoPos to find the point on the facing wall, and centres the table between the chosen
 * wall and that point. Floor, ceiling, wall and curtain products are added after the main
 * furniture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using GaiaDrawingEnginee;

// 会议室
public class AIRoomMeeting : AIRoomBuilderBase
{
    /// <summary>
    /// Copies the inputs into base-class fields and looks up the room with GUID AIRoomGUID in the
    /// house layout.
    /// </summary>
    public AIRoomMeeting(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        this.mAIHouseDto = AIHouseDto;
        this.mAddRoomDto = addRoomDto;
        this.mAllProducts = allProducts;
        this.mCreateProductIDs = createProductIDs;
        this.mCreateDefProductGUID = new List<string>();
        this.mAIRoomGUID = AIRoomGUID;
        // Takes the first room whose GUID matches; if none matches, mAIRoomDto keeps whatever
        // value it held before.
        foreach (RoomDto r in this.mAIHouseDto.RoomList)
        {
            if (r != null && r.gUID == AIRoomGUID)
            {
                this.mAIRoomDto = r;
                break;
            }
        }
        this.curRoomPoints = new List<Vector2>();
        // Outline points that cannot be found or are marked deleted (DeleteStatus 1) are skipped,
        // so curRoomPoints can have fewer entries than PointGUIDList.
        foreach (string pointGUID in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(pointGUID);
            if (pointDto == null || pointDto.DeleteStatus == 1)
            {
                continue;
            }

            this.curRoomPoints.Add(new Vector2((float)pointDto.x, (float)pointDto.y));
        }
    }

    public override void Builder()
    {
        Dictionary<DefaultWallType, string> wallType = null;
        // Provider version 1 has its own wall-role lookup; any other version value uses the
        // version 2 lookup.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallType = GetDefWallTypeByHouseProviderVersion1(this.mAddRoomDto);
        }
        else
        {
            wallType = GetDefWallTypeByHouseProviderVersion2(this.mAddRoomDto);
        }

        // The main furniture is placed before the floor, ceiling, wall and curtain steps run.
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();
        CreateMainPro(mainPro, wallType);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }

    // 获取房间必备产品（会议桌、会议椅、投影墙）
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        // Only products of this room that are not deleted are counted. In each pass the first
        // matching product in list order wins, because ContainsKey blocks later ones. Example: if
        // the list holds a cz_chouzi chair before an hyy_huiyiyi chair, the hyy_huiyiyi one is
        // still chosen, because it is taken in the first pass.
        Dictionary<string, RoomProductDto> mainProduct = new Dictionary<string, RoomProductDto>();
        foreach (RoomProductDto productDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (productDto == null || productDto.DeleteStatus == 1)
                continue;
            if (productDto.RoomDtoGuid != this.mAIRoomGUID)
                continue;

            // 第一选择（会议桌）
            if (productDto.categoryID == (int)defCategoryID.hyz_huiyizhuo ||
                productDto.categoryID == (int)defCategoryID.bl_bolizhuo)
            {
                if (!mainProduct.ContainsKey("会议桌"))
                {
                    mainProduct.Add("会议桌", productDto);
                }
            }

            // 第一选择（会议椅）
            if (productDto.categoryID == (int)defCategoryID.hyy_huiyiyi)
            {
                if (!mainProduct.ContainsKey("会议椅"))
                {
                    mainProduct.Add("会议椅", productDto);
                }
            }

            // 第一选择（投影墙）
            if (productDto.categoryID == (int)defCategoryID.tyq_touyingqiang)
            {
                if (!mainProduct.ContainsKey("投影墙"))
                {
                    mainProduct.Add("投影墙", productDto);
                }
            }
        }

        // The remaining passes only fill "会议椅" if it is still empty, in fixed priority order:
        // hz_hongzhuo, then cz_chouzi, then bl_boliyi, then jz_jiazi.
        foreach (RoomProductDto productDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (productDto == null || productDto.DeleteStatus == 1)
                continue;
            if (productDto.RoomDtoGuid != this.mAIRoomGUID)
                continue;

            // 第二选择（会议椅）
            if (productDto.categoryID == (int)defCategoryID.hz_hongzhuo)
            {
                if (!mainProduct.ContainsKey("会议椅"))
                {
                    mainProduct.Add("会议椅", productDto);
                }
            }
        }

        foreach (RoomProductDto productDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (productDto == null || productDto.DeleteStatus == 1)
                continue;
            if (productDto.RoomDtoGuid != this.mAIRoomGUID)
                continue;

            // 第三选择（会议椅）
            if (productDto.categoryID == (int)defCategoryID.cz_chouzi)
            {
                if (!mainProduct.ContainsKey("会议椅"))
                {
                    mainProduct.Add("会议椅", productDto);
                }
            }
        }

        foreach (RoomProductDto productDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (productDto == null || productDto.DeleteStatus == 1)
                continue;
            if (productDto.RoomDtoGuid != this.mAIRoomGUID)
                continue;

            // 第四选择（会议椅）
            if (productDto.categoryID == (int)defCategoryID.bl_boliyi)
            {
                if (!mainProduct.ContainsKey("会议椅"))
                {
                    mainProduct.Add("会议椅", productDto);
                }
            }
        }

        foreach (RoomProductDto productDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (productDto == null || productDto.DeleteStatus == 1)
                continue;
            if (productDto.RoomDtoGuid != this.mAIRoomGUID)
                continue;

            // 第五选择（会议椅）
            if (productDto.categoryID == (int)defCategoryID.jz_jiazi)
            {
                if (!mainProduct.ContainsKey("会议椅"))
                {
                    mainProduct.Add("会议椅", productDto);
                }
            }
        }
        return mainProduct;
    }

    /// <summary>
    /// Puts the table against one of the walls beside the door, with the projection wall at that
    /// wall's midpoint and chairs around the table. Nothing is placed if there is no table, no
    /// usable wall, or the wall is too short.
    /// </summary>
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro begin");
        // 获取最长墙、墙端墙董墙类型
        string zuicQGUID = wallType[DefaultWallType.ZuiChangQiang];
        // 左边墙董（墙上有LiChuangJin或LiChuangYuan
        string lcqGUID = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        // Each DefaultWallType key read here must exist in wallType, because the dictionary
        // indexer throws if a key is missing.
        string lcqYuanGUID = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        // 左边墙董（墙上有LiMenJin或LiMenYuan
        string mqGUID = wallType[DefaultWallType.MenQiang];
        string chqGUID = wallType[DefaultWallType.ChuangQiang];
        string lmqGUID = wallType[DefaultWallType.LinMenQiang_LiMenJin];
        string lmqYuanGUID = wallType[DefaultWallType.LinMenQiang_LiMenYuan];
        GaiaWall zuicQWW = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuicQGUID);
        RoomWallDto ZuiChangQiangWalldto = ShareMethods.GetWallDataByGUID(mqGUID);
        RoomWallDto ChuangAndzuicQZuoBianQIangWalldto = ShareMethods.GetWallDataByGUID(chqGUID);
        RoomWallDto zuicQWalldto = ShareMethods.GetWallDataByGUID(zuicQGUID);
        RoomWallDto lcqWalldto = ShareMethods.GetWallDataByGUID(lcqGUID);
        RoomWallDto lcqYuanWalldto = ShareMethods.GetWallDataByGUID(lcqYuanGUID);
        RoomWallDto lmqWalldto = ShareMethods.GetWallDataByGUID(lmqGUID);
        RoomWallDto lmqYuanWalldto = ShareMethods.GetWallDataByGUID(lmqYuanGUID);
        RoomWallDto zuobianqiangwalldto = null;

        // If one of the two door-adjacent walls is the window wall, the other one is used.
        // Otherwise the longer of the two is used. A wall that does not resolve is skipped in
        // favour of the other one.
        if (lmqWalldto == null || lmqWalldto.gUID == chqGUID)
        {
            zuobianqiangwalldto = lmqYuanWalldto;
        }
        else if (lmqYuanWalldto == null || lmqYuanWalldto.gUID == chqGUID)
        {
            zuobianqiangwalldto = lmqWalldto;
        }
        else
        {
            if (lmqWalldto.WallLength() > lmqYuanWalldto.WallLength())
            {
                zuobianqiangwalldto = lmqWalldto;
            }
            else
            {
                zuobianqiangwalldto = lmqYuanWalldto;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 11");

        // 获取房间中心点
        float maxSize = 0;
        Vector2 centerV2 = ShareMethods.GetRoomCenter(this.mAddRoomDto, out maxSize);
        // 从必备产品中获取会议桌（长、宽）
        RoomProductDto huiYiZhuoProductDto = null;
        RoomProductDto huiYiYiProductDto = null;
        RoomProductDto touyingqiangDto = null;
        int huiYiZhuoWidth = 0;
        int huiYiZhuoDeph = 0;
        int huiYiYiWidth = 0;
        int huiYiYiDeph = 0;
        int touyingqiangWidth = 0;
        int touyingqiangDeph = 0;
        // realSize is read as "width_depth" split on '_'. A part that does not parse as an integer
        // leaves that size at 0.
        if (mainPro.ContainsKey("会议桌"))
        {
            huiYiZhuoProductDto = mainPro["会议桌"];
            int.TryParse(huiYiZhuoProductDto.realSize.Split('_')[0], out huiYiZhuoWidth);
            int.TryParse(huiYiZhuoProductDto.realSize.Split('_')[1], out huiYiZhuoDeph);
        }
        if (mainPro.ContainsKey("会议椅"))
        {
            huiYiYiProductDto = mainPro["会议椅"];
            int.TryParse(huiYiYiProductDto.realSize.Split('_')[0], out huiYiYiWidth);
            int.TryParse(huiYiYiProductDto.realSize.Split('_')[1], out huiYiYiDeph);
        }
        if (mainPro.ContainsKey("投影墙"))
        {
            touyingqiangDto = mainPro["投影墙"];
            int.TryParse(touyingqiangDto.realSize.Split('_')[0], out touyingqiangWidth);
            int.TryParse(touyingqiangDto.realSize.Split('_')[1], out touyingqiangDeph);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 222");

        // 根据板式或壁龛判断会议墙上是否有放置会议桌的位置
        bool hasJiangWeiZhi = false;
        Vector2 jingweiPosV2 = Vector2.zero;
        Vector2 huinyizhuoFloorPosV2 = Vector2.zero;
        // The winding is judged from the room points ordered starting at the longest wall. It
        // decides the 180-degree flip of the projection wall below.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuicQWalldto, this.mAddRoomDto));

        // 再判断会议桌放置位置
        // 可以放置会议桌
        if (zuobianqiangwalldto != null && huiYiZhuoProductDto != null)
        {
            // 墙长度是否够
            if (zuobianqiangwalldto.WallLength() > (huiYiZhuoDeph / 10 + (huiYiYiDeph / 10 * 2)))
            {
                // The wall must be longer than the table depth plus two chair depths, each divided
                // by 10 with integer division. Example: depths 1200 and 555 give 120 + 55 * 2 =
                // 230, so the wall must exceed 230. The start point is the wall midpoint, reached
                // by moving from the begin point toward the end point by half the wall length.
                huinyizhuoFloorPosV2 = Vector2.MoveTowards(zuobianqiangwalldto.MyBPV2(), zuobianqiangwalldto.MyEPV2(), (float)(zuobianqiangwalldto.WallLength() / 2));
                Vector2 huiyizhuoPosV2 = Vector2.zero;
                // Finds the foot of the perpendicular from the wall midpoint onto the first facing
                // wall with the same orientation. If no wall qualifies, the result stays
                // Vector2.zero.
                GetHuiYiZhuoPos(zuobianqiangwalldto, chqGUID, huinyizhuoFloorPosV2, out huiyizhuoPosV2);
                // The table centre is halfway between the wall midpoint and the facing-wall point.
                // Example: midpoint (300,0) and facing point (300,400) give (300,200). If the
                // facing point stayed zero, this gives the point halfway to the origin.
                jingweiPosV2 = Vector2.MoveTowards(huinyizhuoFloorPosV2, huiyizhuoPosV2, (Vector2.Distance(huinyizhuoFloorPosV2, huiyizhuoPosV2) / 2));

                hasJiangWeiZhi = true;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 33");
        }

        if (hasJiangWeiZhi && huiYiZhuoProductDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro 44");
            // The table is turned 90 degrees from the wall angle, so its length runs across the
            // room toward the facing wall.
            float huiYiZhuoAngle = ShareMethods.GetWallAngle(zuobianqiangwalldto, null);
            RoomProductDto huiYiZhuoGoProduct = createMainProDto(jingweiPosV2, huiYiZhuoProductDto, huiYiZhuoAngle + 90);
            // 放置投影墙
            if (touyingqiangDto != null)
            {
                // The projection wall sits at the wall midpoint, with an offset of 0 passed to
                // GetStartPointExtendPointInRoom.
                Vector2 touyingqiangPos = GetStartPointExtendPointInRoom(huinyizhuoFloorPosV2, zuobianqiangwalldto.MyEPV2(), 0);

                float touyingqiangAngle = huiYiZhuoAngle;
                // The projection wall keeps the wall angle and is turned by 180 when the room
                // points run clockwise.
                if (isclockwise)
                    touyingqiangAngle = huiYiZhuoAngle + 180;

                CreateZaoXingQiangOrChuangLianDto(touyingqiangPos, touyingqiangDto, zuobianqiangwalldto, touyingqiangAngle);
            }
            // Products and decorations are added relative to the table as it was actually placed
            // (huiYiZhuoGoProduct), with 500 passed through to the decoration step.
            createProductsOnTheMainProduct(huiYiZhuoProductDto, huiYiZhuoGoProduct);
            createMainProAroundShiPin(huiYiZhuoProductDto, huiYiZhuoGoProduct, 500);

            TableAroundChairsType atType = TableAroundChairsType.CreateLeftRight;
            // In C#, % keeps the sign of the dividend, so chaZhi is in [0,180). Example: 355 gives
            // 175, which is UpDown. -5 gives 5, which is UpDown. 270 gives 90, which stays
            // LeftRight.
            float chaZhi = Mathf.Abs(((float)huiYiZhuoGoProduct.angle % 180));
            // >=170°到180°及180°到190°及<10°，就判定为立式共用，如果没落在这个范围(即不是立式房) 则判定为卧式
            if ((chaZhi <= 10) || (chaZhi >= 170 && chaZhi <= 190))
            {
                atType = TableAroundChairsType.CreateUpDown;
            }
            // Chairs are arranged around the placed table along the sides chosen above, with 100
            // and 100 passed as the spacing arguments.
            createTableAroundChairs(huiYiZhuoGoProduct, huiYiYiProductDto, atType, 100, 100);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting CreateMainPro end");
    }

    /// <summary>
    /// Finds the foot of the perpendicular from touyingqiangzhomngxin onto the first other room
    /// wall in the same orientation class as zuobianqiang. That class is within 45 degrees of
    /// horizontal, or not.
    /// </summary>
    private void GetHuiYiZhuoPos(RoomWallDto zuobianqiang, string chuangqiangGUID, Vector2 touyingqiangzhomngxin, out Vector2 huiyiqiangV2)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting GetHuiYiZhuoPos begin");
        bool chuizhu = false;
        bool jieZhjiao = false;
        huiyiqiangV2 = Vector2.zero;
        RoomWallDto childwall = null;
        RoomWallDto parentwall = ShareMethods.GetWallDataByGUID(zuobianqiang.gUID);
        // The wall angle's absolute value, truncated to int, counts as horizontal when it is under
        // 45, between 135 and 225, or over 315. Example: 200 is horizontal; -90 becomes 90 and is
        // not.
        int parentwallangle = Mathf.Abs((int)ShareMethods.GetWallAngle(parentwall, null));
        if (parentwallangle < 45 || (parentwallangle < (180 + 45) && parentwallangle > (180 - 45)) || (parentwallangle > (360 - 45)))
        {
            jieZhjiao = true;
        }

        // Walls are checked in WallGUIDList order and the first match ends the search. Missing or
        // deleted walls, and walls whose end points cannot be found, are skipped.
        foreach (string s in this.mAddRoomDto.WallGUIDList)
        {
            if (s != zuobianqiang.gUID)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(s);
                if (wall == null || wall.DeleteStatus == 1)
                    continue;

                RoomPointDto begA = ShareMethods.GetPointDataByGUID(wall.BeginPointGUID);
                RoomPointDto endA = ShareMethods.GetPointDataByGUID(wall.EndPointGUID);
                if (begA == null || endA == null)
                    continue;

                Vector2 begAV2 = new Vector2((float)begA.x, (float)begA.y);
                Vector2 endAV2 = new Vector2((float)endA.x, (float)endA.y);

                bool chaBan = false;
                RoomWallDto chuangqiangdto = ShareMethods.GetWallDataByGUID(s);
                int wallangle = Mathf.Abs((int)ShareMethods.GetWallAngle(chuangqiangdto, null));
                if (wallangle < 45 || (wallangle < (180 + 45) && wallangle > (180 - 45)) || (wallangle > (360 - 45)))
                {
                    chaBan = true;
                }

                if (jieZhjiao && chaBan)
                {
                    // A wall counts only when GetVerticalIntersectionPoint reports chuizhu as true
                    // for the perpendicular from the given point.
                    Vector2 pV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begAV2, endAV2, touyingqiangzhomngxin, out chuizhu);
                    if (chuizhu == true)
                    {
                        childwall = ShareMethods.GetWallDataByGUID(s);
                        // The foot is computed again from the wall's MyBPV2 and MyEPV2, and that
                        // second result is the one returned.
                        Vector2 pointbyzhuang = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(childwall.MyBPV2(), childwall.MyEPV2()
                            , touyingqiangzhomngxin, out chuizhu);
                        huiyiqiangV2 = pointbyzhuang;
                        break;
                    }
                }
                else if (!jieZhjiao && !chaBan)
                {
                    // Same test for the case where both walls fall outside the horizontal class.
                    Vector2 pV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begAV2, endAV2, touyingqiangzhomngxin, out chuizhu);
                    if (chuizhu == true)
                    {
                        childwall = ShareMethods.GetWallDataByGUID(s);
                        Vector2 pointbyzhuang = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(childwall.MyBPV2(), childwall.MyEPV2()
                            , touyingqiangzhomngxin, out chuizhu);
                        huiyiqiangV2 = pointbyzhuang;
                        break;
                    }
                }
            }
        }
        // If no wall matched, huiyiqiangV2 keeps the Vector2.zero set at the start.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Meeting GetHuiYiZhuoPos end");
    }
}
