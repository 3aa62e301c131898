/*
 * Places a restaurant room's main furniture, picking each product from the products already
 * assigned to the room. Builder resolves the wall roles, picks one table, chair, sideboard and
 * background wall with GetMainPro, and places them with CreateMainPro before the floor, ceiling,
 * wall and curtain steps run. CreateMainPro centres the table on the longest wall and puts the
 * background wall behind it. It picks whichever neighbour of the longest wall is long enough for
 * the sideboard, and shifts the table away from that side.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using GaiaDrawingEnginee;

// 餐厅
public class AIRoomRestaurant : AIRoomBuilderBase
{
    /// <summary>
    /// Copies the inputs into base-class fields, finds the matching room by GUID, and collects the
    /// outline points that can be found and are not deleted.
    /// </summary>
    public AIRoomRestaurant(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        this.mAIHouseDto = AIHouseDto;
        this.mAddRoomDto = addRoomDto;
        this.mAllProducts = allProducts;
        this.mCreateProductIDs = createProductIDs;
        this.mCreateDefProductGUID = new List<string>();
        this.mAIRoomGUID = AIRoomGUID;
        foreach (RoomDto r in this.mAIHouseDto.RoomList)
        {
            if (r != null && r.gUID == AIRoomGUID)
            {
                this.mAIRoomDto = r;
                break;
            }
        }
        this.curRoomPoints = new List<Vector2>();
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
        // Provider version 1 uses its own wall-role lookup; any other value uses version 2.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallType = GetDefWallTypeByHouseProviderVersion1(this.mAddRoomDto);
        }
        else
        {
            wallType = GetDefWallTypeByHouseProviderVersion2(this.mAddRoomDto);
        }

        // The main furniture is placed first, followed by the floor, ceiling, wall and curtain
        // products.
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();
        CreateMainPro(mainPro, wallType);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }


    // 获取房间必备产品（餐桌、餐椅、餐边柜、背景墙上的字画或者造型）
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        // A single pass over this room's non-deleted products keeps the first product of each of
        // the four categories, in list order. A category with no product leaves its key absent.
        Dictionary<string, RoomProductDto> mainProduct = new Dictionary<string, RoomProductDto>();
        foreach (RoomProductDto productDto in this.mAIHouseDto.RoomProductDtoList)
        {
            if (productDto == null || productDto.DeleteStatus == 1)
                continue;
            if (productDto.RoomDtoGuid != this.mAIRoomGUID)
                continue;

            // 第一选择（餐桌）
            if (productDto.categoryID == (int)defCategoryID.codc_ctbjzi)
            {
                if (!mainProduct.ContainsKey("餐桌"))
                {
                    mainProduct.Add("餐桌", productDto);
                }
            }


            // 第一选择（餐椅）
            if (productDto.categoryID == (int)defCategoryID.cy_canyi)
            {
                if (!mainProduct.ContainsKey("餐椅"))
                {
                    mainProduct.Add("餐椅", productDto);
                }
            }

            // 第一选择（餐边柜）
            if (productDto.categoryID == (int)defCategoryID.bbg_biango)
            {
                if (!mainProduct.ContainsKey("餐边柜"))
                {
                    mainProduct.Add("餐边柜", productDto);
                }
            }

            // 第一选择（背景墙）
            if (productDto.categoryID == (int)defCategoryID.ctbjq_ctbjq)
            {
                if (!mainProduct.ContainsKey("餐厅背景墙"))
                {
                    mainProduct.Add("餐厅背景墙", productDto);
                }
            }
        }
        return mainProduct;
    }

    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro begin");
        // 获取最长墙
        string zuicQGUID = wallType[DefaultWallType.ZuiChangQiang];
        // Only the longest wall is used here, so wallType must contain the ZuiChangQiang key.
        RoomWallDto walldto = ShareMethods.GetWallDataByGUID(zuicQGUID);
        RoomPointDto beginPoint;
        RoomPointDto endPoint;
        ShareMethods.GetWallBeginAndEndPoint(walldto, out beginPoint, out endPoint);
        Vector2 zuichangqiangStartWall = new Vector2((float)beginPoint.x, (float)beginPoint.y);
        Vector2 zuichangqiangEndWall = new Vector2((float)endPoint.x, (float)endPoint.y);
        GaiaWall longestGW = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(zuicQGUID);
        // The wall length is multiplied by 10 so it can be compared directly with the products'
        // realSize values.
        float bzQLength = Vector2.Distance(zuichangqiangStartWall, zuichangqiangEndWall) * 10;
        // 从必备产品中获取餐桌、餐椅、餐边柜、背景墙
        RoomProductDto ctProductDto = null;
        RoomProductDto cycjProductDto = null;
        RoomProductDto beBiProductDto = null;
        RoomProductDto cyBiProductDto = null;
        int ctWidth = 0;
        int ctDepth = 0;
        int cycjWidth = 0;
        int cycjDepth = 0;
        int cyWidth = 0;
        int cyDepth = 0;
        int bjqWidth = 0;
        if (mainPro.ContainsKey("餐桌"))
        {
            ctProductDto = mainPro["餐桌"];
            int.TryParse(ctProductDto.realSize.Split('_')[0], out ctWidth);
            int.TryParse(ctProductDto.realSize.Split('_')[1], out ctDepth);
        }
        if (mainPro.ContainsKey("餐椅"))
        {
            // The chair's size goes into cycjWidth and cycjDepth.
            beBiProductDto = mainPro["餐椅"];
            int.TryParse(beBiProductDto.realSize.Split('_')[0], out cycjWidth);
            int.TryParse(beBiProductDto.realSize.Split('_')[1], out cycjDepth);
        }
        if (mainPro.ContainsKey("餐边柜"))
        {
            // The sideboard is kept in cycjProductDto, and its size goes into cyWidth and cyDepth.
            cycjProductDto = mainPro["餐边柜"];
            int.TryParse(cycjProductDto.realSize.Split('_')[0], out cyWidth);
            int.TryParse(cycjProductDto.realSize.Split('_')[1], out cyDepth);
        }
        if (mainPro.ContainsKey("餐厅背景墙"))
        {
            cyBiProductDto = mainPro["餐厅背景墙"];
            // Only the second field of the background wall's realSize is read, and it is stored as
            // bjqWidth.
            int.TryParse(cyBiProductDto.realSize.Split('_')[1], out bjqWidth);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 111");

        RoomWallDto lastwall = null;
        GaiaWall lastwallgw = null;
        RoomWallDto nextwall = null;
        GaiaWall nextwallgw = null;
        // The neighbouring walls come from the drawing engine's wall when it exists, otherwise
        // from the room's wall order.
        if (longestGW != null)
        {
            lastwallgw = longestGW.GetLastWall();
            nextwallgw = longestGW.GetNextWall();
            lastwall = ShareMethods.GetWallDataByGUID(lastwallgw.GUID);
            nextwall = ShareMethods.GetWallDataByGUID(nextwallgw.GUID);
        }
        else
        {
            lastwall = ShareMethods.shareMethods.GetLastWall(this.mAddRoomDto, walldto);
            nextwall = ShareMethods.shareMethods.GetNextWall(this.mAddRoomDto, walldto);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 222");

        // 判断相邻墙是否够放餐边柜
        bool hasBianGuiWZ = false;
        bool isLeftBase = false;
        // The previous wall is tried first and the next wall second. With no sideboard, cyWidth is
        // 0, so the previous wall qualifies whenever its scaled length is at least 0.
        if (lastwall.WallLength() * 10 >= cyWidth)
        {
            hasBianGuiWZ = true;
            isLeftBase = true;
        }
        else if (nextwall.WallLength() * 10 >= cyWidth)
        {
            hasBianGuiWZ = true;
            isLeftBase = false;
        }
        bool hasCYCJWZ = false;

        // Example: a table width of 1600, sideboard depth 400 and chair depth 500 need 1600 + 400
        // + 500 * 2 + 60 = 3060, which a wall of length 306 meets.
        if (bzQLength >= (ctWidth + cyDepth + cycjDepth * 2 + 60))
        {
            hasCYCJWZ = true;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 333");
        Vector2 weiqiangV2 = Vector2.zero;
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(walldto, this.mAddRoomDto));
        float angle = ShareMethods.GetWallAngle(walldto, null);
        // The angle is flipped by 180 when the room points run clockwise. It is used for the
        // background wall, and plus 90 for the table.
        if (isclockwise)
            angle += 180;

        // 有餐椅餐桌位置
        if (hasCYCJWZ)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 444");
            // The table position starts at the midpoint of the longest wall.
            Vector2 chuanqiangPos = Vector2.MoveTowards(zuichangqiangStartWall, zuichangqiangEndWall, (Vector2.Distance(zuichangqiangStartWall, zuichangqiangEndWall) / 2));

            if (hasBianGuiWZ && !isLeftBase)
            {
                // The table is moved half the table depth (ctDepth / 10 / 2, integer division)
                // away from the sideboard's side. It moves toward the wall start when the
                // sideboard is on the next wall, and toward the wall end when it is on the
                // previous wall.
                chuanqiangPos = Vector2.MoveTowards(chuanqiangPos, zuichangqiangStartWall, (float)(ctDepth / 10 / 2));
            }
            else if (isLeftBase)
            {
                chuanqiangPos = Vector2.MoveTowards(chuanqiangPos, zuichangqiangEndWall, (float)(ctDepth / 10 / 2));
            }

            // Keeps the point on the wall before it is moved into the room, so the background wall
            // can be placed from it.
            weiqiangV2 = new Vector2(chuanqiangPos.x, chuanqiangPos.y);
            // Integer division happens before the float assignment. Example: ctWidth 1600 and
            // bjqWidth 50 give 80 + 5 = 85 as the offset passed to GetStartPointExtendPointInRoom.
            float lengthZhuo = ctWidth / 10 / 2;
            if (bjqWidth > 0)
            {
                lengthZhuo += bjqWidth / 10;
            }
            chuanqiangPos = GetStartPointExtendPointInRoom(chuanqiangPos, zuichangqiangStartWall, lengthZhuo);
            // The table is turned 90 degrees from the wall angle.
            RoomProductDto chuanzhuoDto = createMainProDto(chuanqiangPos, ctProductDto, angle + 90);
            // 放置餐厅背景墙
            if (cyBiProductDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 888");
                Vector2 BPV2 = Vector2.zero;
                // The background wall's offset is half of bjqWidth / 10, so with bjqWidth 50 it is
                // 5 / 2 = 2 after integer division.
                BPV2 = GetStartPointExtendPointInRoom(weiqiangV2, zuichangqiangStartWall, (bjqWidth / 10 / 2));
                CreateZaoXingQiangOrChuangLianDto(BPV2, cyBiProductDto, walldto, angle);
            }
            createProductsOnTheMainProduct(ctProductDto, chuanzhuoDto);
            createMainProAroundShiPin(ctProductDto, chuanzhuoDto, 150);

            if (beBiProductDto != null && walldto != null)
            {
                TableAroundChairsType atType = TableAroundChairsType.CreateLeftRight;
                float chaZhi = Mathf.Abs(((float)chuanzhuoDto.angle % 180));
                // >=170°到180°及180°到190°及<10°，就判定为立式共用，如果没落在这个范围(即不是立式房) 则判定为卧式
                if ((chaZhi <= 10) || (chaZhi >= 170))
                {
                    atType = TableAroundChairsType.CreateUpDown;
                }
                createTableAroundChairs(chuanzhuoDto, beBiProductDto, atType, 100, 100);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 555");
        }
        // 左边放置
        if (isLeftBase)
        {
            // The left branch runs whenever the previous wall qualified, whether or not the table
            // was placed.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 666");
            // The sideboard takes the previous wall's angle, flipped by 180 for clockwise rooms.
            float lastwallangle = ShareMethods.GetWallAngle(lastwall, null);

            if (isclockwise)
                lastwallangle += 180;

            // 画餐边柜
            Vector2 bianGuiPos = Vector2.MoveTowards(zuichangqiangStartWall, zuichangqiangEndWall, (float)(cyDepth / 10 / 2));
            // The sideboard starts at the longest wall's start point, moved along the wall by half
            // the sideboard depth. Half its width is then passed as the offset to
            // GetStartPointExtendPointInRoom.
            bianGuiPos = GetStartPointExtendPointInRoom(bianGuiPos, zuichangqiangEndWall, cyWidth / 10 / 2);
            RoomProductDto bianGuiDto = createMainProDto(bianGuiPos, cycjProductDto, lastwallangle);
            // 放置花瓶画筒等
            createMainProAroundShiPin(cycjProductDto, bianGuiDto, 150);
        }
        // 右边放置
        if (hasBianGuiWZ && !isLeftBase)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro 777");
            // The mirror of the left branch: it uses the next wall's angle and starts from the
            // longest wall's end point.
            float nextwallangle = ShareMethods.GetWallAngle(nextwall, null);
            if (isclockwise)
                nextwallangle += 180;
            Vector2 bianGuiPos = Vector2.MoveTowards(zuichangqiangEndWall, zuichangqiangStartWall, (float)(cyDepth / 10 / 2));
            bianGuiPos = GetStartPointExtendPointInRoom(bianGuiPos, zuichangqiangStartWall, cyWidth / 10 / 2);
            RoomProductDto bianGuiDto = createMainProDto(bianGuiPos, cycjProductDto, nextwallangle);
            // 放置花瓶画筒等
            createMainProAroundShiPin(cycjProductDto, bianGuiDto, 150);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage(" Restaurant CreateMainPro end");
    }

}
