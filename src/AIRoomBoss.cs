/*
 * Furnishes one room of a house layout with its main furniture group. The constructor finds the
 * source room in the layout by GUID and collects the live corner points of the room being
 * furnished. Builder then classifies that room's walls by role and picks one product per role from
 * the source room's products. It places a chair, desk, visitor chair, background wall and cabinet
 * against the longest wall, and a tea table with sofas on a wall found by GetShaFaQiangGuid. The
 * rest of the fit-out is done by inherited steps. Products are read from the layout room
 * mAIRoomGUID but positioned against the walls of mAddRoomDto, so the two rooms can differ.
 */
using GaiaDrawingEnginee;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 生成老板房业务
/// </summary>
public class AIRoomBoss : AIRoomBuilderBase
{
    /// <summary>
    /// Stores the inputs as fields and starts mCreateDefProductGUID empty, then resolves the source
    /// room and builds curRoomPoints from the target room.
    /// </summary>
    public AIRoomBoss(HouseLayoutSolutionDto AIHouseDto, String AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        this.mAIHouseDto = AIHouseDto;
        this.mAddRoomDto = addRoomDto;
        this.mAllProducts = allProducts;
        this.mCreateProductIDs = createProductIDs;
        this.mCreateDefProductGUID = new List<string>();

        mAIRoomGUID = AIRoomGUID;
        // Takes the first non-null room whose gUID equals AIRoomGUID. If nothing matches,
        // mAIRoomDto keeps whatever value it already had.
        foreach (RoomDto dto in mAIHouseDto.RoomList)
        {
            if (dto == null)
            {
                continue;
            }
            if (dto.gUID == AIRoomGUID)
            {
                mAIRoomDto = dto;
                break;
            }
        }

        curRoomPoints = new List<Vector2>();
        // Points come from mAddRoomDto in PointGUIDList order. Missing or deleted points are
        // dropped, so curRoomPoints holds only live corners and can be shorter than PointGUIDList.
        foreach (var roomPointGUID in mAddRoomDto.PointGUIDList)
        {
            var pDto = ShareMethods.GetPointDataByGUID(roomPointGUID);
            if (pDto == null || pDto.DeleteStatus == Convert.ToInt32(ShareMethods.StatusEnum.HadDelete))
            {
                continue;
            }
            curRoomPoints.Add(new Vector2((float)pDto.x, (float)pDto.y));
        }
    }



    /// <summary>
    /// The order matters. Wall roles must exist before CreateMainPro reads them, and the main
    /// pieces are placed before the floor, ceiling, wall and curtain steps that follow.
    /// </summary>
    public override void Builder()
    {
        Dictionary<AIRoomBuilderBase.DefaultWallType, String> defWallType = null;

        // Provider version 1 uses the first wall classifier and any other version uses the second.
        // CreateMainPro reads seven roles from the result with the indexer, so either classifier
        // must supply all seven.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            defWallType = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        }
        else
        {
            defWallType = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }

        // Roles missing from this dictionary are skipped later, because CreateMainPro checks
        // ContainsKey for each one.
        Dictionary<string, RoomProductDto> mainProdut = GetMainPro();
        CreateMainPro(mainProdut, defWallType);
        createFloorAndCeilTex();
        createDiaoDingAndDiaoDeng();
        createWallPro();
        createChuangLianPro();
    }


    /// <summary>
    /// 获取定制好的主要产品（班台，背景墙，会客椅，老板椅，沙发，茶几，文件柜）
    /// </summary>
    /// <returns></returns>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        // Works in two passes over the same list. The first pass uses the preferred category IDs,
        // and the second only fills roles still empty, so any first-pass match beats any
        // second-pass match whatever the list order. For example, with a 9024 product listed
        // before a 9025 product, 班台 gets the 9025 one. Within a pass, the earliest matching
        // product wins because ContainsKey blocks later ones.
        Dictionary<string, RoomProductDto> mainPro = new Dictionary<string, RoomProductDto>();
        foreach (var rdto in mAIHouseDto.RoomProductDtoList)
        {
            // Null entries and entries with DeleteStatus 1 are ignored, and only products whose
            // RoomDtoGuid is the layout room count.
            if (rdto == null || rdto.DeleteStatus == 1)
            {
                continue;
            }
            if (rdto.RoomDtoGuid != mAIRoomGUID)
            {
                continue;
            }
            // The conditions are independent ifs. A product with category 9038 can fill 会客椅 here
            // and later also 沙发 or 老板椅 in the second pass, so one entry may end up in more than
            // one role.
            if (rdto.categoryID == 1156)
            {
                //根据外部系统给定的类型获取里面的老板椅
                if (!mainPro.ContainsKey("老板椅"))
                {
                    mainPro.Add("老板椅", rdto);
                }
            }
            if (rdto.categoryID == 9038)
            {
                if (!mainPro.ContainsKey("会客椅"))
                {
                    mainPro.Add("会客椅", rdto);
                }
            }
            if (rdto.categoryID == 9025)
            {
                if (!mainPro.ContainsKey("班台"))
                {
                    mainPro.Add("班台", rdto);
                }
            }
            if (rdto.categoryID == 9032)
            {
                if (!mainPro.ContainsKey("沙发"))
                {
                    mainPro.Add("沙发", rdto);
                }
            }
            if (rdto.categoryID == 1153)
            {
                if (!mainPro.ContainsKey("茶几"))
                {
                    mainPro.Add("茶几", rdto);
                }
            }
            if (rdto.categoryID == 9027)
            {
                if (!mainPro.ContainsKey("文件柜"))
                {
                    mainPro.Add("文件柜", rdto);
                }
            }
            if (rdto.categoryID == 7395)
            {
                if (!mainPro.ContainsKey("背景墙"))
                {
                    mainPro.Add("背景墙", rdto);
                }
            }
        }
        // The fallback pass repeats the same null, delete and room filters, then offers
        // alternative category IDs for roles the first pass left empty.
        foreach (var rdto in mAIHouseDto.RoomProductDtoList)
        {
            if (rdto == null || rdto.DeleteStatus == 1)
            {
                continue;
            }
            if (rdto.RoomDtoGuid != mAIRoomGUID)
            {
                continue;
            }
            // 9038 is a fallback for 沙发 and only applies when no 9032 product was found in the
            // first pass.
            if (rdto.categoryID == 9038)
            {
                if (!mainPro.ContainsKey("沙发"))
                {
                    mainPro.Add("沙发", rdto);
                }
            }
            // A product has one categoryID, so at most one branch of this else-if chain runs. The
            // chain just lists the accepted alternatives for 老板椅.
            if (rdto.categoryID == 1145)
            {
                //根据外部系统给定的类型获取里面的老板椅
                if (!mainPro.ContainsKey("老板椅"))
                {
                    mainPro.Add("老板椅", rdto);
                }
            }
            else if (rdto.categoryID == 9037)
            {
                if (!mainPro.ContainsKey("老板椅"))
                {
                    mainPro.Add("老板椅", rdto);
                }
            }
            else if (rdto.categoryID == 9038)
            {
                if (!mainPro.ContainsKey("老板椅"))
                {
                    mainPro.Add("老板椅", rdto);
                }
            }
            else if (rdto.categoryID == 1158)
            {
                if (!mainPro.ContainsKey("老板椅"))
                {
                    mainPro.Add("老板椅", rdto);
                }
            }

            // Same pattern for 班台: three alternative IDs, used only if the first pass found no
            // 9025 product.
            if (rdto.categoryID == 1151)
            {
                if (!mainPro.ContainsKey("班台"))
                {
                    mainPro.Add("班台", rdto);
                }
            }
            else if (rdto.categoryID == 9041)
            {
                if (!mainPro.ContainsKey("班台"))
                {
                    mainPro.Add("班台", rdto);
                }
            }
            else if (rdto.categoryID == 9024)
            {
                if (!mainPro.ContainsKey("班台"))
                {
                    mainPro.Add("班台", rdto);
                }
            }

            if (rdto.categoryID == 1152)
            {
                if (!mainPro.ContainsKey("文件柜"))
                {
                    mainPro.Add("文件柜", rdto);
                }
            }
            if (rdto.categoryID == 22290)
            {
                if (!mainPro.ContainsKey("背景墙"))
                {
                    mainPro.Add("背景墙", rdto);
                }
            }
        }
        // May be empty. Callers treat each missing key as "do not place that piece".
        return mainPro;
    }



    /// <summary>
    /// Lays out two groups. The office group sits on the longest wall (theWallDto), and the sofa
    /// group sits on a wall chosen by GetShaFaQiangGuid. Product sizes are stored in tenths of wall
    /// units and are divided by 10 with integer division before use, so 1855 becomes 185.
    /// </summary>
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<AIRoomBuilderBase.DefaultWallType, String> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro begin");

        // The Dictionary indexer throws KeyNotFoundException if the classifier did not supply a
        // role, so all seven roles must be present.
        String keyWallGuid = wallType[AIRoomBuilderBase.DefaultWallType.ZuiChangQiang];
        String linchuangQiangLiChuangJin = wallType[AIRoomBuilderBase.DefaultWallType.LinChuangQiang_LiChuangJin];
        String linchuangQiangLiChuangYuan = wallType[AIRoomBuilderBase.DefaultWallType.LinChuangQiang_LiChuangYuan];
        String linMenQiang = wallType[AIRoomBuilderBase.DefaultWallType.MenQiang];
        String chuangQiang = wallType[AIRoomBuilderBase.DefaultWallType.ChuangQiang];
        String linmenQiang_limenJin = wallType[AIRoomBuilderBase.DefaultWallType.LinMenQiang_LiMenJin];
        String linmenQiang_limenyuan = wallType[AIRoomBuilderBase.DefaultWallType.LinMenQiang_LiMenYuan];


        // May return null. In that case the neighbouring walls are found from the room data
        // instead, in the else branch below.
        GaiaWall keyGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(keyWallGuid);
        RoomWallDto limenWallDto = ShareMethods.GetWallDataByGUID(linMenQiang);
        RoomWallDto chuangWallDto = ShareMethods.GetWallDataByGUID(chuangQiang);
        RoomWallDto zuichangqiangKeyWallDto = ShareMethods.GetWallDataByGUID(keyWallGuid);
        RoomWallDto linchuangqiangLchuangJin = ShareMethods.GetWallDataByGUID(linchuangQiangLiChuangJin);
        RoomWallDto linchuangqiangLchuangYuan = ShareMethods.GetWallDataByGUID(linchuangQiangLiChuangYuan);
        RoomWallDto limenQiang_LiMenJinDto = ShareMethods.GetWallDataByGUID(linmenQiang_limenJin);
        RoomWallDto limenQiang_LiMenYuanDto = ShareMethods.GetWallDataByGUID(linmenQiang_limenyuan);

        RoomWallDto theWallDto = zuichangqiangKeyWallDto; //确定整个布局参考的墙

        RoomProductDto zhuoPDto = null;
        RoomProductDto laobanyiDto = null;
        RoomProductDto huikeyiDto = null;
        RoomProductDto wenjianguiDto = null;
        RoomProductDto shafaDto = null;
        RoomProductDto chajiDto = null;
        RoomProductDto bgwallDto = null;

        // Sizes stay 0 when a role is absent or a realSize part fails to parse, so that piece adds
        // nothing to the offsets below.
        int zhuoHouDuDto = 0;
        int zhuoShenDuDto = 0;

        int laobanyiHouDu = 0;
        int laobanyiShenDu = 0;

        int huikeyiHouDu = 0;
        int huikeyiShenDu = 0;

        int shafaHouDu = 0;
        int shafaShenDu = 0;

        int chajiHouDu = 0;
        int chajiShenDu = 0;

        int wenjianguiDto_ChangDu = 0;
        int wenjianguiDto_KuanDu = 0;

        int bgwallHouDu = 0;
        int bgwallShenDu = 0;

        if (mainPro.ContainsKey("老板椅"))
        {
            laobanyiDto = mainPro["老板椅"];
            // realSize must look like "A_B" with at least one underscore, or [1] throws. The first
            // number is used along the wall (HouDu, compared with wall length) and the second as
            // depth into the room (ShenDu, added to the offsets from the wall).
            int.TryParse(laobanyiDto.realSize.Split('_')[0], out laobanyiHouDu);
            int.TryParse(laobanyiDto.realSize.Split('_')[1], out laobanyiShenDu);
        }
        if (mainPro.ContainsKey("班台"))
        {
            zhuoPDto = mainPro["班台"];
            int.TryParse(zhuoPDto.realSize.Split('_')[0], out zhuoHouDuDto);
            int.TryParse(zhuoPDto.realSize.Split('_')[1], out zhuoShenDuDto);
        }
        if (mainPro.ContainsKey("会客椅"))
        {
            huikeyiDto = mainPro["会客椅"];
            int.TryParse(huikeyiDto.realSize.Split('_')[0], out huikeyiHouDu);
            int.TryParse(huikeyiDto.realSize.Split('_')[1], out huikeyiShenDu);
        }
        if (mainPro.ContainsKey("沙发"))
        {
            shafaDto = mainPro["沙发"];
            int.TryParse(shafaDto.realSize.Split('_')[0], out shafaHouDu);
            int.TryParse(shafaDto.realSize.Split('_')[1], out shafaShenDu);
        }
        if (mainPro.ContainsKey("茶几"))
        {
            chajiDto = mainPro["茶几"];
            int.TryParse(chajiDto.realSize.Split('_')[0], out chajiHouDu);
            int.TryParse(chajiDto.realSize.Split('_')[1], out chajiShenDu);
        }
        if (mainPro.ContainsKey("文件柜"))
        {
            wenjianguiDto = mainPro["文件柜"];
            int.TryParse(wenjianguiDto.realSize.Split('_')[0], out wenjianguiDto_ChangDu);
            int.TryParse(wenjianguiDto.realSize.Split('_')[1], out wenjianguiDto_KuanDu);
        }
        if (mainPro.ContainsKey("背景墙"))
        {
            bgwallDto = mainPro["背景墙"];
            int.TryParse(bgwallDto.realSize.Split('_')[0], out bgwallHouDu);
            int.TryParse(bgwallDto.realSize.Split('_')[1], out bgwallShenDu);
        }

        RoomWallDto lastWall = null; //最长的墙沿着墙绘制集合方向的上一面墙
        GaiaWall lastGaiaWall = null;
        RoomWallDto nextWall = null;  //最长的墙沿着墙绘制集合方向的下一面墙
        GaiaWall nextGaiaWall = null;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 11");
        if (keyGaiaWall != null)
        {
            // Neighbours are taken in the wall drawing order of the Gaia wall chain. Their GUIDs
            // are then mapped back to RoomWallDto records.
            lastGaiaWall = keyGaiaWall.GetLastWall();
            nextGaiaWall = keyGaiaWall.GetNextWall();
            lastWall = ShareMethods.GetWallDataByGUID(lastGaiaWall.GUID);
            nextWall = ShareMethods.GetWallDataByGUID(nextGaiaWall.GUID);
        }
        else
        {
            lastWall = ShareMethods.shareMethods.GetLastWall(mAddRoomDto, zuichangqiangKeyWallDto);
            nextWall = ShareMethods.shareMethods.GetNextWall(mAddRoomDto, zuichangqiangKeyWallDto);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 222");
        bool isneedYiGuiZhuoYouPin = false;//是否“一”字办公桌  1是办公桌， 2是电视柜，沙发
        // Decides whether a cabinet fits beside the desk. Example: a desk of 1800 and a cabinet of
        // 600 need more than 180 + 60 = 240, so a wall of 400 qualifies. This check is made only
        // when a 文件柜 product exists.
        if (wenjianguiDto != null && theWallDto.WallLength() > (zhuoHouDuDto / 10 + wenjianguiDto_KuanDu / 10))
        {
            isneedYiGuiZhuoYouPin = true;
        }

        // If the longest wall is shorter than the desk's along-wall size, the method returns
        // before anything is placed, including the sofa group. Example: a desk of 2000 needs at
        // least 200.
        if (theWallDto.WallLength() < (zhuoHouDuDto / 10))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 333");
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro check create yigui 44");
        // At most one of these two flags is set. The previous wall is preferred: it must be at
        // least the cabinet length (compared in stored units via *10) and must not be the window
        // wall. Otherwise the next wall is tried, and that result is what isOnLastWall records.
        bool zuibianSheng = false;
        Boolean isOnLastWall = false;

        if (lastWall.WallLength() * 10 >= wenjianguiDto_ChangDu && lastWall.gUID != chuangQiang)
        {
            zuibianSheng = true;
        }
        else if (nextWall.WallLength() * 10 >= wenjianguiDto_ChangDu && nextWall.gUID != chuangQiang)
        {
            isOnLastWall = true;
        }

        // The winding of the room outline, starting at the key wall, decides the orientation. For
        // clockwise outlines every angle derived from a wall is turned by 180, so placed items get
        // the same orientation either way.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(zuichangqiangKeyWallDto, mAddRoomDto));

        float keyWallAngle = ShareMethods.GetWallAngle(theWallDto);
        if (isclockwise)
        {
            keyWallAngle = keyWallAngle + 180;
        }

        //创建老板椅和班台

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 555");

        // Shared anchor on the longest wall. It is set in the chair block and reused as the base
        // point for the desk, background wall and visitor chair.
        Vector2 _zhouYushafeZhongxinV2 = Vector2.zero;

        if (laobanyiDto != null && theWallDto != null)//创建老板椅
        {
            // Moving half the wall length from the begin point toward the end point gives the wall
            // midpoint.
            Vector2 zuichangqiangKeyzhongxinV2 = Vector2.MoveTowards(theWallDto.MyBPV2(), theWallDto.MyEPV2(), (Vector2.Distance(theWallDto.MyBPV2(), theWallDto.MyEPV2()) / 2));

            // When a cabinet will be placed, the anchor shifts half the cabinet width away from
            // the cabinet's end. For the next-wall case it moves toward the begin point, and for
            // the previous-wall case toward the end point. Example: a width of 600 gives a shift
            // of 30.
            if (isneedYiGuiZhuoYouPin)
            {
                if (isOnLastWall)
                {
                    zuichangqiangKeyzhongxinV2 = Vector2.MoveTowards(zuichangqiangKeyzhongxinV2, theWallDto.MyBPV2(), (wenjianguiDto_KuanDu / 10) / 2);
                }
                else if (zuibianSheng)
                {
                    zuichangqiangKeyzhongxinV2 = Vector2.MoveTowards(zuichangqiangKeyzhongxinV2, theWallDto.MyEPV2(), (wenjianguiDto_KuanDu / 10) / 2);
                }
            }

            _zhouYushafeZhongxinV2 = zuichangqiangKeyzhongxinV2;

            // Integer division truncates at each step. Example: a depth of 650 gives 65 / 2 = 32,
            // not 32.5. A background wall adds its full depth so the chair sits in front of it.
            float houdu = laobanyiShenDu / 10 / 2;

            if (bgwallShenDu > 0)
            {
                houdu += bgwallShenDu / 10;
            }

            // The chair centre is the anchor offset by houdu, with the wall's begin point passed
            // as the reference.
            zuichangqiangKeyzhongxinV2 = GetStartPointExtendPointInRoom(zuichangqiangKeyzhongxinV2, theWallDto.MyBPV2(), houdu);


            RoomProductDto lbyDto = createMainProDto(zuichangqiangKeyzhongxinV2, laobanyiDto, keyWallAngle);
        }

        if (zhuoPDto != null && theWallDto != null)//创建班台
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 66");
            Vector2 zuichangqiangZhongxinV2 = _zhouYushafeZhongxinV2;

            // The desk stacks in front of the chair: half the desk depth plus the full chair depth
            // plus the background wall depth. Example: 800 and 650 with no background wall give 40
            // + 65 = 105.
            float houdu = zhuoShenDuDto / 10 / 2 + laobanyiShenDu / 10;
            if (bgwallShenDu > 0)
            {
                houdu += bgwallShenDu / 10;
            }

            zuichangqiangZhongxinV2 = GetStartPointExtendPointInRoom(zuichangqiangZhongxinV2, theWallDto.MyBPV2(), houdu);


            RoomProductDto zhuoPangDto = createMainProDto(zuichangqiangZhongxinV2, zhuoPDto, keyWallAngle);


            // Items on and around the desk are created after the desk itself, because they are
            // built from the placed copy zhuoPangDto as well as the source product.
            createProductsOnTheMainProduct(zhuoPDto, zhuoPangDto);

            if (bgwallDto != null)
            {
                // The background wall sits at the anchor with zero offset, turned 180 from the
                // key-wall angle. It is only created inside the desk block, so it needs a 班台 as
                // well.
                Vector2 bgZhongXin = GetStartPointExtendPointInRoom(_zhouYushafeZhongxinV2, theWallDto.MyEPV2(), 0);
                CreateZaoXingQiangOrChuangLianDto(bgZhongXin, bgwallDto, theWallDto, keyWallAngle + 180);
            }

            createMainProAroundShiPin(zhuoPDto, zhuoPangDto, 150);
        }

        if (huikeyiDto != null && theWallDto != null)//创建会客椅
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 77");

            Vector2 zuichangqiangZhongxinV2 = _zhouYushafeZhongxinV2;

            // The visitor chair goes past the desk: full desk depth, full chair depth and half its
            // own depth. It is rotated 180 so it faces back toward the desk.
            float houdu = zhuoShenDuDto / 10 + laobanyiShenDu / 10 + huikeyiShenDu / 10 / 2;
            if (bgwallShenDu > 0)
            {
                houdu += bgwallShenDu / 10;
            }

            zuichangqiangZhongxinV2 = GetStartPointExtendPointInRoom(zuichangqiangZhongxinV2, theWallDto.MyBPV2(), houdu);


            RoomProductDto huikeyiProDto = createMainProDto(zuichangqiangZhongxinV2, huikeyiDto, keyWallAngle + 180);
        }

        // The cabinet goes at the end of the longest wall next to the chosen neighbour, and takes
        // that neighbour's angle so it lines up with the neighbouring wall.
        if (isneedYiGuiZhuoYouPin)
        {
            float gWallAngle = 0;
            if (zuibianSheng)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 888");
                gWallAngle = ShareMethods.GetWallAngle(lastWall);

                if (isclockwise)
                {
                    gWallAngle = gWallAngle + 180;
                }

                // Along the wall the cabinet centre is half its width plus 5 from the begin point.
                // It is then offset by half its length plus the background wall depth. Example:
                // 600 by 400 gives 35 along and 20 out.
                Vector2 zuichanqiangKeyzhongxinV22 = Vector2.MoveTowards(theWallDto.MyBPV2(), theWallDto.MyEPV2(), (wenjianguiDto_KuanDu / 10) / 2 + 5);

                zuichanqiangKeyzhongxinV22 = GetStartPointExtendPointInRoom(zuichanqiangKeyzhongxinV22, theWallDto.MyEPV2(),
                    (wenjianguiDto_ChangDu / 10) / 2 + bgwallShenDu / 10);

                RoomProductDto wjgDto = createMainProDto(zuichanqiangKeyzhongxinV22, wenjianguiDto, gWallAngle);
            }
            if (isOnLastWall)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 999");
                gWallAngle = ShareMethods.GetWallAngle(nextWall);
                if (isclockwise)
                {
                    gWallAngle = gWallAngle + 180;
                }

                // Mirror of the previous case, measured from the end point of the longest wall
                // toward the begin point.
                Vector2 zuichanqiangKeyzhongxinV22 = Vector2.MoveTowards(theWallDto.MyEPV2(), theWallDto.MyBPV2(), (wenjianguiDto_KuanDu / 10) / 2 + 5);

                zuichanqiangKeyzhongxinV22 = GetStartPointExtendPointInRoom(zuichanqiangKeyzhongxinV22, theWallDto.MyBPV2(),
                    (wenjianguiDto_ChangDu / 10) / 2 + bgwallShenDu / 10);


                RoomProductDto wjgDto = createMainProDto(zuichanqiangKeyzhongxinV22, wenjianguiDto, gWallAngle);
            }
        }

        RoomWallDto dianshiqiangDto = null;
        // The midpoint of the longest wall is the point from which GetShaFaQiangGuid looks for a
        // wall to hold the sofa group.
        Vector2 dianShiQiangZhongxinV2 = Vector2.MoveTowards(theWallDto.MyBPV2(), theWallDto.MyEPV2(), (float)(theWallDto.WallLength() / 2));

        Vector2 dianShiQiangZhongxinV23 = Vector2.zero;
        GetShaFaQiangGuid(theWallDto.gUID, dianShiQiangZhongxinV2, out dianshiqiangDto, out dianShiQiangZhongxinV23);

        // If no wall was found, the sofa group is skipped and the method ends.
        if (dianshiqiangDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 10");

            Vector2 bHeart = Vector2.zero;
            Vector2 eHeart = Vector2.zero;
            Boolean neesSwitchKaiShi = false;
            // On the door wall, the usable segment is the longer side of the first live door.
            // distanceFromStart is treated as the door centre. Example: wall 500, door at 100 with
            // width 900 (so 90): 100 is less than 400, so the segment runs from 145 to the wall
            // end.
            if (dianshiqiangDto.gUID == linMenQiang)
            {
                if (limenWallDto.WallDoorList != null && limenWallDto.WallDoorList.Count > 0)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 11");

                    double distanceFromStart = 0;
                    double line_length = 0;
                    Vector2 _startWallPoint = Vector2.zero;
                    Vector2 _endWallPoint = Vector2.zero;

                    foreach (var doordto in limenWallDto.WallDoorList)
                    {
                        if (doordto != null && doordto.DeleteStatus == ShareMethods.StatusEnum.NormalData.GetHashCode())
                        {
                            RoomPointDto bPoint = null;
                            RoomPointDto ePoint = null;


                            distanceFromStart = doordto.distanceFromStart;

                            // originalSize must start with a number before '_'. float.Parse throws
                            // otherwise.
                            string[] str = doordto.originalSize.Split('_');
                            float width = float.Parse(str[0]) / 10;


                            ShareMethods.GetWallBeginAndEndPoint(limenWallDto, out bPoint, out ePoint);

                            if (bPoint != null && ePoint != null)
                            {
                                _startWallPoint = new Vector2((float)bPoint.x, (float)bPoint.y);
                                _endWallPoint = new Vector2((float)ePoint.x, (float)ePoint.y);

                                float wallLen = Vector2.Distance(_startWallPoint, _endWallPoint);

                                line_length = wallLen - distanceFromStart;

                                // When the door is past the middle of the wall, the segment runs
                                // from the wall start up to the door's near edge, and the
                                // placements below are measured from bHeart.
                                if (distanceFromStart > line_length)
                                {
                                    neesSwitchKaiShi = true;
                                    bHeart = _startWallPoint;
                                    eHeart = Vector2.MoveTowards(_startWallPoint, _endWallPoint, (float)distanceFromStart - width / 2);
                                }
                                else
                                {
                                    bHeart = Vector2.MoveTowards(_startWallPoint, _endWallPoint, (float)distanceFromStart + width / 2);
                                    eHeart = _endWallPoint;
                                }
                            }
                            // The break sits inside the live-door check, so only the first live
                            // door decides the segment and any later doors are not considered.
                            break;
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 12");

                bHeart = dianshiqiangDto.MyBPV2();
                eHeart = dianshiqiangDto.MyEPV2();
            }

            Vector2 dist = Vector2.zero;

            // Multiplied by 10 to bring the segment length into the same stored units as realSize.
            float sofaWallLength = Vector2.Distance(bHeart, eHeart);
            sofaWallLength = sofaWallLength * 10;
            Boolean twoChaJi = false;
            // sofaWallLength is in stored units. If it fits the tea table and
            // one sofa but not two sofas, only one sofa is placed and the tea table is pushed
            // toward the start. For example, with a table of 1000 and a sofa of 2000, any length
            // between 3000 and 5000 gives one sofa.
            if (sofaWallLength < (chajiHouDu + shafaHouDu * 2) && sofaWallLength > (chajiHouDu + shafaHouDu))
            {
                twoChaJi = true;
            }

            // Too short for one sofa plus the table, so the method ends here without a sofa group.
            if (sofaWallLength < (chajiHouDu + shafaHouDu))
            {
                return;
            }

            if (dianshiqiangDto.gUID == linMenQiang)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 13");

                if (neesSwitchKaiShi)
                {
                    // The table centre is placed one sofa width plus half the table width plus 50
                    // from the open end. Example: a sofa of 2000 and a table of 1000 give 200 + 50
                    // + 50 = 300. With room for only one sofa, the table instead sits half its
                    // width from eHeart.
                    dist = Vector2.MoveTowards(bHeart, eHeart, (float)(shafaHouDu / 10 + chajiHouDu / 10 / 2 + 50));

                    if (twoChaJi)
                    {
                        dist = Vector2.MoveTowards(eHeart, bHeart, (float)(chajiHouDu / 10 / 2));
                    }
                }
                else
                {
                    // Same rule measured from eHeart when the usable segment runs from after the
                    // door to the wall end.
                    dist = Vector2.MoveTowards(eHeart, bHeart, (float)(shafaHouDu / 10 + chajiHouDu / 10 / 2 + 50));

                    if (twoChaJi)
                    {
                        dist = Vector2.MoveTowards(eHeart, bHeart, (float)(chajiHouDu / 10 / 2));
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 14");

                // On a wall without a door split, the table centre starts at the wall midpoint. It
                // is then shifted half the cabinet width, toward the end point for the next-wall
                // cabinet case or toward the begin point for the previous-wall case.
                dist = Vector2.MoveTowards(eHeart, bHeart, (float)(dianshiqiangDto.WallLength() / 2));

                if (isneedYiGuiZhuoYouPin)
                {
                    if (isOnLastWall)
                    {
                        dist = Vector2.MoveTowards(dist, dianshiqiangDto.MyEPV2(),
                            (wenjianguiDto_KuanDu / 10) / 2);
                    }
                    else if (zuibianSheng)
                    {
                        dist = Vector2.MoveTowards(dist, dianshiqiangDto.MyBPV2(),
                            (wenjianguiDto_KuanDu / 10) / 2);
                    }
                }

                // With room for one sofa only, this replaces any midpoint and cabinet shift: the
                // table sits half its width from eHeart.
                if (twoChaJi)
                {
                    dist = Vector2.MoveTowards(eHeart, bHeart, (float)(chajiHouDu / 10 / 2));
                }
            }

            // From here on, angles come from the sofa wall, with the same 180 flip for clockwise
            // outlines.
            keyWallAngle = ShareMethods.GetWallAngle(dianshiqiangDto);

            if (isclockwise)
            {
                keyWallAngle = keyWallAngle + 180;
            }

            if (chajiDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 15");
                Vector2 tvspv = dist;

                // The table is offset by half its depth, with the sofa wall's begin point as the
                // reference.
                float houdu = chajiShenDu / 10 / 2;
                tvspv = GetStartPointExtendPointInRoom(tvspv, dianshiqiangDto.MyBPV2(), houdu);

                RoomProductDto tvspDto = createMainProDto(tvspv, chajiDto, keyWallAngle);
                createProductsOnTheMainProduct(chajiDto, tvspDto);
                createMainProAroundShiPin(chajiDto, tvspDto, 300);
            }


            if (shafaDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 16");
                Vector2 sfzxyV2 = Vector2.zero;

                float houdu = shafaShenDu / 10 / 2;
                // The first sofa sits beside the table toward bHeart, half the table width plus
                // half the sofa width away. Example: 50 + 100 = 150.
                sfzxyV2 = Vector2.MoveTowards(dist, bHeart, (float)(chajiHouDu / 10 / 2 + shafaHouDu / 10 / 2));

                sfzxyV2 = GetStartPointExtendPointInRoom(sfzxyV2, dianshiqiangDto.MyBPV2(), houdu);
                RoomProductDto sfDto = createMainProDto(sfzxyV2, shafaDto, keyWallAngle);
                createProductsOnTheMainProduct(shafaDto, sfDto);
            }
            // The second sofa mirrors the first toward eHeart, and only when the segment holds two
            // sofas.
            if (!twoChaJi && shafaDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Boss room CreateMainPro 17");

                Vector2 sfzxyV2 = Vector2.zero;
                float houdu = shafaShenDu / 10 / 2;
                sfzxyV2 = Vector2.MoveTowards(dist, eHeart, (float)(chajiHouDu / 10 / 2 + shafaHouDu / 10 / 2));

                sfzxyV2 = GetStartPointExtendPointInRoom(sfzxyV2, dianshiqiangDto.MyBPV2(), houdu);

                RoomProductDto sfDto = createMainProDto(sfzxyV2, shafaDto, keyWallAngle);
                createProductsOnTheMainProduct(shafaDto, sfDto);
            }
        }
    }


    /// <summary>
    /// Looks for a wall of the target room for the sofa group. It takes the first live wall, other
    /// than the desk wall, that has the same orientation class as the desk wall and onto which a
    /// perpendicular from shafazhonxin lands. The out values stay null and zero when none
    /// qualifies.
    /// </summary>
    private void GetShaFaQiangGuid(String bantaiqiangGUID, Vector2 shafazhonxin, out RoomWallDto dianshiqiangDto, out Vector2 dianShiQiangZhongxinV2)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid start");

        Boolean dianShiQiangDistanceBanTai = false;

        Boolean ban_tai_is_24_direction = false;

        dianshiqiangDto = null;
        dianShiQiangZhongxinV2 = Vector2.zero;

        RoomWallDto bantaiqiangdto = ShareMethods.GetWallDataByGUID(bantaiqiangGUID);
        // The orientation class uses the absolute angle truncated to int. It is true below 45,
        // strictly between 135 and 225, or above 315. Example: -170 becomes 170, which is true; 90
        // is false; exactly 45 or 135 is false.
        int banTaiAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(bantaiqiangdto));
        if (banTaiAngle < 45 || (banTaiAngle < 225 && banTaiAngle > 135 || banTaiAngle > 135 * 2 + 45))
        {
            ban_tai_is_24_direction = true;
        }

        // Walls are checked in WallGUIDList order, so with several qualifying walls the earliest
        // listed one wins.
        foreach (string item in mAddRoomDto.WallGUIDList)
        {
            if (item != bantaiqiangGUID)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(item);
                if (wallDto == null || wallDto.DeleteStatus == ShareMethods.StatusEnum.HadDelete.GetHashCode())
                {
                    continue;
                }
                var bPDto = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
                var ePDto = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);
                // Walls with a missing endpoint are skipped, because the perpendicular test needs
                // both ends.
                if (bPDto == null || ePDto == null)
                {
                    continue;
                }
                Vector2 wallBegin = new Vector2((float)bPDto.x, (float)bPDto.y);
                Vector2 wallEnd = new Vector2((float)ePDto.x, (float)ePDto.y);

                Boolean another_is_24_direction = false;

                RoomWallDto another_is_24_directionWallDto = ShareMethods.GetWallDataByGUID(item);
                int anotherAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(another_is_24_directionWallDto));
                if (anotherAngle < 45 || (anotherAngle < 225 && anotherAngle > 135 || anotherAngle > 135 * 2 + 45))
                {
                    another_is_24_direction = true;
                }

                // Only walls in the same orientation class as the desk wall are tested, in either
                // the both-true or the both-false case.
                if (ban_tai_is_24_direction && another_is_24_direction)
                {
                    Vector2 gzqHeart = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                        wallBegin, wallEnd, shafazhonxin, out dianShiQiangDistanceBanTai);
                    if (dianShiQiangDistanceBanTai)
                    {
                        dianshiqiangDto = ShareMethods.GetWallDataByGUID(item);
                        dianShiQiangZhongxinV2 = gzqHeart;

                        // The foot point and the flag are computed again from the chosen wall's
                        // MyBPV2 and MyEPV2, and this second result is what the caller receives.
                        dianShiQiangZhongxinV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                        dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out dianShiQiangDistanceBanTai);

                        break;
                    }

                }
                else if (!ban_tai_is_24_direction && !another_is_24_direction)
                {
                    Vector2 gzqHeart = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                        wallBegin, wallEnd, shafazhonxin, out dianShiQiangDistanceBanTai);
                    if (dianShiQiangDistanceBanTai)
                    {
                        dianshiqiangDto = ShareMethods.GetWallDataByGUID(item);
                        dianShiQiangZhongxinV2 = gzqHeart;

                        dianShiQiangZhongxinV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
    dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out dianShiQiangDistanceBanTai);

                        break;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid end");
    }

}
