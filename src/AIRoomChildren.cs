/*
 * Builds a furnished children's room layout. The constructor binds one room's data and collects
 * its live corner points. Builder then takes a wall classification (ZuiChangQiang, MenQiang,
 * LinMenQiang_*), picks at most one product per MainProType slot, and places them. The bed sits in
 * a corner of ZuiChangQiang and a neighbouring wall, with the desk, chair, feature wall and
 * bedding attached; the wardrobe sits along walls near the door. CreateMainPro sets the shared
 * isclockwise flag, which later placement code reads to turn product angles by 180 degrees.
 * Product realSize lengths are divided by 10 to convert them to wall coordinates, and wall lengths
 * are multiplied by 10 to compare them with sizes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee;

public class AIRoomChildren : AIRoomBuilderBase
{
    /// <summary>
    /// Keys for the product slots that GetMainPro fills and the placement methods read; each slot
    /// holds at most one product.
    /// </summary>
    enum MainProType
    {
        ErTongChuang=0,
        ErTongShuZhuo=1,
        ErTongShuYi=2,
        ErTongYiGui=3,
        ErTongChuangTouGui=4,
        ErTongChuangTouQiang=5,
        ErTongChuangPin=6
    }

    /// <summary>
    /// Stores the inputs in the base-class fields. It finds this room's DTO by matching AIRoomGUID
    /// in the house room list; if no room matches, mAIRoomDto is left unassigned.
    /// </summary>
    public AIRoomChildren(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        
        // Null rooms are skipped, and the first room whose gUID matches wins.
        foreach (var tempRoom in mAIHouseDto.RoomList)
        {
            if (tempRoom == null)
                continue;
            if (tempRoom.gUID == AIRoomGUID)
            {
                mAIRoomDto = tempRoom; break;
            }
        }

        // The room outline takes the add-room's point GUIDs in order and drops points that cannot
        // be resolved or are marked deleted (DeleteStatus 1).
        curRoomPoints = new List<Vector2>();
        foreach (var pointGUID in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto p = ShareMethods.GetPointDataByGUID(pointGUID);
            if (p == null || p.DeleteStatus == 1)
            {
                continue;
            }
            curRoomPoints.Add(new Vector2((float)p.x, (float)p.y));
        }
    }

    /// <summary>
    /// Runs the room steps in a fixed order, logging after each one. CreateMainPro comes first
    /// because it sets isclockwise, which the bed and wardrobe angle code reads.
    /// </summary>
    public override void Builder()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn");
        // Provider version 1 uses its own wall classifier; every other version value falls through
        // to the version-2 classifier.
        Dictionary<DefaultWallType, string> wallTypeDic = null;
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            wallTypeDic = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        }
        else
        {
            wallTypeDic = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn wallTypeDic end");

        // The chosen products are resolved once and passed down. Any slot with no matching product
        // is simply absent from the dictionary.
        Dictionary<MainProType, RoomProductDto> mainPro = GetMainPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn mainPro end");

        CreateMainPro(mainPro, wallTypeDic);
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn CreateMainPro end");

        createFloorAndCeilTex();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn createFloorAndCeilTex end");

        createDiaoDingAndDiaoDeng();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn createDiaoDingAndDiaoDeng end");

        createWallPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn createWallPro end");

        createChuangLianPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Childrenn createChuangLianPro end");
    }

    /// <summary>
    /// Scans the house products that belong to this room and are not deleted. It keeps the first
    /// product seen for each slot, so list order decides which product wins when there are
    /// duplicates.
    /// </summary>
    Dictionary<MainProType, RoomProductDto> GetMainPro()
    {
        Dictionary<MainProType, RoomProductDto> tempMainPro = new Dictionary<MainProType, RoomProductDto> ();
        foreach (var tempProduct in mAIHouseDto.RoomProductDtoList)
        {
            if (tempProduct == null || tempProduct.DeleteStatus == 1)
            {
                continue;
            }
            
            // A product must carry this room's GUID; products from other rooms are ignored.
            if (!string.Equals(tempProduct.RoomDtoGuid, mAIRoomGUID))
                continue;

            // The checks are independent ifs, so one product can fill several slots. Category 1145
            // appears in both the ErTongShuZhuo and ErTongShuYi lists, so a single 1145 product
            // can become both the desk and the chair.
            if (tempProduct.categoryID == 1160 || tempProduct.categoryID == 1010)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongChuang))
                {
                    tempMainPro.Add(MainProType.ErTongChuang, tempProduct);
                }
            }
            if (tempProduct.categoryID == 1175 || tempProduct.categoryID == 1145)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongShuZhuo))
                {
                    tempMainPro.Add(MainProType.ErTongShuZhuo, tempProduct);
                }
            }
            // Any of these four categories can fill ErTongShuYi, and the first one found in list
            // order is kept.
            if (tempProduct.categoryID == 1180 || 
                tempProduct.categoryID == 1115 || 
                tempProduct.categoryID == 1145 || 
                tempProduct.categoryID == 1095)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongShuYi))
                {
                    tempMainPro.Add(MainProType.ErTongShuYi, tempProduct);
                }
            }
            if (tempProduct.categoryID == 1170 || tempProduct.categoryID == 1025)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongYiGui))
                {
                    tempMainPro.Add(MainProType.ErTongYiGui, tempProduct);
                }
            }
            if (tempProduct.categoryID == 1165)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongChuangTouGui))
                {
                    tempMainPro.Add(MainProType.ErTongChuangTouGui, tempProduct);
                }
            }
            if (tempProduct.categoryID == 3175)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongChuangPin))
                {
                    tempMainPro.Add(MainProType.ErTongChuangPin, tempProduct);
                }
            }

            // Three categories can fill the ErTongChuangTouQiang slot, which is used for the
            // feature wall behind the bed.
            if (tempProduct.categoryID == 7130 || tempProduct.categoryID == 7125 || tempProduct.categoryID == 7115)
            {
                if (!tempMainPro.ContainsKey(MainProType.ErTongChuangTouQiang))
                {
                    tempMainPro.Add(MainProType.ErTongChuangTouQiang, tempProduct);
                }
            }
        }
        return tempMainPro;
    }

    /// <summary>
    /// Decides which corner the bed goes in and which wall carries its head, then hands off to
    /// createChuangAndShuZhuoAndShuYi. If the MenQiang wall has no live door, neither flag is set
    /// and no main products are placed.
    /// </summary>
    private void CreateMainPro(Dictionary<MainProType, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro begin");
        // The ZuiChangQiang entry must exist in wallType; a missing key throws
        // KeyNotFoundException before anything is placed.
        string chuangTouQiangGuid = wallType[DefaultWallType.ZuiChangQiang];
        RoomWallDto chuangTouQiang = ShareMethods.GetWallDataByGUID(chuangTouQiangGuid);

        // Sets the shared isclockwise field from the room's point order starting at this wall.
        // Later angle calculations in this class depend on it.
        isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(chuangTouQiang, mAddRoomDto));

        RoomPointDto cPBP = null, cPEP = null;
        ShareMethods.GetWallBeginAndEndPoint(chuangTouQiang, out cPBP, out cPEP);
        Vector2 cPBPV2 = new Vector2((float)cPBP.x, (float)cPBP.y);
        Vector2 cPEPV2 = new Vector2((float)cPEP.x, (float)cPEP.y);
        GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(chuangTouQiangGuid);
        // Wall coordinates are multiplied by 10 so they match realSize units. For example, a wall
        // 350 units long gives 3500, which is compared with a bed size of 2000.
        float chuangTouQiangWallLength = Vector2.Distance(cPBPV2, cPEPV2) * 10;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro get mainpro size");
        RoomProductDto defErTongChuang = null;
        int chuangLength = 0;
        int chuangWidth = 0;
        // realSize is read as "length_width". With "2000_1200", chuangLength is 2000 and
        // chuangWidth is 1200. A non-numeric part leaves the value at 0.
        if (mainPro.ContainsKey(MainProType.ErTongChuang))
        {
            defErTongChuang = mainPro[MainProType.ErTongChuang];
            int.TryParse(defErTongChuang.realSize.Split('_')[0], out chuangLength);
            int.TryParse(defErTongChuang.realSize.Split('_')[1], out chuangWidth);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro get last and next wall");
        RoomWallDto chuangWall = null, shenTiQiangWall = null;
        GaiaWall lastWall = null, nextWall = null;
        // When a GaiaWall exists for the wall, its previous and next walls give the neighbours.
        // Otherwise the neighbours come from the room DTO's wall order.
        if (wall != null)
        {
            lastWall = wall.GetLastWall();
            nextWall = wall.GetNextWall();
            chuangWall = ShareMethods.GetWallDataByGUID(lastWall.GUID);
            shenTiQiangWall = ShareMethods.GetWallDataByGUID(nextWall.GUID);
        }
        else
        {
            chuangWall = ShareMethods.shareMethods.GetLastWall(mAddRoomDto, chuangTouQiang);
            shenTiQiangWall = ShareMethods.shareMethods.GetNextWall(mAddRoomDto, chuangTouQiang);
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro check LastWallFarTheDoor or NextWallFarTheDoor");
        // Only the first live door on MenQiang is used (note the break). Its centre is compared
        // against the two ends of the bed-head wall to choose which neighbouring wall is farther
        // from the door.
        bool LastWallFarTheDoor = false, NextWallFarTheDoor = false;
        RoomWallDto menQiangWall = ShareMethods.GetWallDataByGUID(wallType[DefaultWallType.MenQiang]);
        RoomPointDto menQiangwBP = null, menQiangwEP = null;
        ShareMethods.GetWallBeginAndEndPoint(menQiangWall, out menQiangwBP, out menQiangwEP);
        Vector2 menQiangwBPV2 = new Vector2((float)menQiangwBP.x, (float)menQiangwBP.y);
        Vector2 menQiangwEPV2 = new Vector2((float)menQiangwEP.x, (float)menQiangwEP.y);
        foreach (var tempWallDoor in menQiangWall.WallDoorList)
        {
            if (tempWallDoor == null || tempWallDoor.DeleteStatus == 1)
            {
                continue;
            }

            // A door stores its offset from the start of its own wall. When the door's back side
            // lies on this wall, the offset measured from that side is used instead.
            float wallDistance = (float)tempWallDoor.distanceFromStart;
            if (!string.IsNullOrEmpty(tempWallDoor.backWallGUID) && tempWallDoor.backWallGUID == menQiangWall.gUID)
            {
                wallDistance = (float)tempWallDoor.backWallDistanceFromStart;
            }

            // The door centre is placed wallDistance units from the MenQiang begin point toward
            // its end point. MoveTowards clamps the move at the end point.
            Vector2 doorCenterPoint = Vector2.MoveTowards(menQiangwBPV2, menQiangwEPV2, wallDistance);

            // If the door is farther from the begin point than from the end point, the previous
            // wall (the one at the begin side) is treated as far from the door. A tie selects the
            // next wall.
            if (Vector2.Distance(cPBPV2, doorCenterPoint) > Vector2.Distance(cPEPV2, doorCenterPoint))
            {
                LastWallFarTheDoor = true;
            }
            else
            {
                NextWallFarTheDoor = true;
            }
            break;
        }


        // Two layouts are tried. First, the bed width must fit along the neighbour and its length
        // along the head wall. If that fails, the walls are swapped, so the neighbour becomes the
        // head wall. If neither layout fits, nothing is placed.
        if (LastWallFarTheDoor)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro LastWallFarTheDoor");
            float changQiangWallLength = chuangWall.WallLength() * 10;
            // Example: a neighbour of 3000 against width 1200, and a head wall of 3500 against
            // length 2000, passes the first test, so chuangTouQiang stays the head wall.
            if (changQiangWallLength > chuangWidth && chuangTouQiangWallLength > chuangLength)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro LastWallFarTheDoor 1");
                createChuangAndShuZhuoAndShuYi(chuangTouQiang, chuangWall, mainPro, wallType);
            }
            else if (chuangTouQiangWallLength > chuangWidth && changQiangWallLength > chuangLength)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro LastWallFarTheDoor 2");
                createChuangAndShuZhuoAndShuYi(chuangWall, chuangTouQiang, mainPro, wallType);
            }
        }
        else if (NextWallFarTheDoor)
        {
            // This mirrors the previous-wall branch, using the next wall as the side wall.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro NextWallFarTheDoor");
            float longMianImageLength = shenTiQiangWall.WallLength() * 10;
            if (longMianImageLength > chuangWidth && chuangTouQiangWallLength > chuangLength)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro NextWallFarTheDoor 1");
                createChuangAndShuZhuoAndShuYi(chuangTouQiang, shenTiQiangWall, mainPro, wallType);
            }
            else if (chuangTouQiangWallLength > chuangWidth && longMianImageLength > chuangLength)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro NextWallFarTheDoor 2");
                createChuangAndShuZhuoAndShuYi(shenTiQiangWall, chuangTouQiang, mainPro, wallType);
            }
        }
    }

    // chuangTouQiang 长的做为床头墙
    // chuangShenQiang 短的做为床头墙
    void createChuangAndShuZhuoAndShuYi(RoomWallDto chuangTouQiang, RoomWallDto chuangShenQiang, Dictionary<MainProType, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        // Works out the bed and desk centres from the corner the two walls share. It pushes each
        // centre into the room and then creates the bed, desk, chair, feature wall and wardrobe.
        // It returns early if either wall is null, and it places nothing when there is no bed
        // product.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi begin");
        if (chuangTouQiang == null || chuangShenQiang == null)
        {
            return;
        }
        // 床头墙、床身墙起点-终点坐标
        Vector2 chuangTouQiangBPV2 = chuangTouQiang.MyBPV2();
        Vector2 chuangTouQiangEPV2 = chuangTouQiang.MyEPV2();
        Vector2 chuangShenQiangBPV2 = chuangShenQiang.MyBPV2();
        Vector2 chuangShenQiangEPV2 = chuangShenQiang.MyEPV2();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi get V2 end");
        // 床头墙、床身墙长度
        float chuangTouQiangWallLength = chuangTouQiang.WallLength() * 10; // 长墙
        // The side wall's length, in size units, decides whether the desk can move there when the
        // head wall is too short.
        float chuangShenQiangWallLength = chuangShenQiang.WallLength() * 10; // 长墙

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi get length end");
        //创建床
        RoomProductDto defErTongChuang = null;
        // Sizes are parsed as "length_width" for each slot that is present. Missing slots keep 0,
        // so they add nothing to the space checks below.
        int chuangLength = 0; // 床和床头柜组合后的长度
        int chuangWidth = 0; // 床组合后的宽度
        // 创建书桌
        RoomProductDto defErTongShuZhuo = null;
        int shuZhuoLength = 0; // 书桌+书椅的长度
        int shuZhuoWidth = 0; // 书桌宽度

        RoomProductDto defErTongShuYi = null;
        int shuYiLength = 0; // 书桌+书椅的长度
        int shuYiWidth = 0; // 书椅宽度

        RoomProductDto defErTongChuangTouQiang = null; // 床头墙造型墙
        int chuangTouQiangLength = 0; // 床头墙造型墙长度
        int chuangTouQiangWidth = 0; // 床头墙造型墙宽度

        RoomProductDto defErTongYiGui = null;

        RoomProductDto defChuangPinPro = null;
        // 得到需要创建的产品的类型
        if (mainPro.ContainsKey(MainProType.ErTongChuang))
        {
            // The bed's realSize must hold an underscore; the second part gives its width.
            defErTongChuang = mainPro[MainProType.ErTongChuang];
            int.TryParse(defErTongChuang.realSize.Split('_')[0], out chuangLength);
            int.TryParse(defErTongChuang.realSize.Split('_')[1], out chuangWidth);
        }
        if (mainPro.ContainsKey(MainProType.ErTongShuZhuo))
        {
            defErTongShuZhuo = mainPro[MainProType.ErTongShuZhuo];
            int.TryParse(defErTongShuZhuo.realSize.Split('_')[0], out shuZhuoLength);
            int.TryParse(defErTongShuZhuo.realSize.Split('_')[1], out shuZhuoWidth);
        }
        if (mainPro.ContainsKey(MainProType.ErTongShuYi))
        {
            defErTongShuYi = mainPro[MainProType.ErTongShuYi];
            int.TryParse(defErTongShuYi.realSize.Split('_')[0], out shuYiLength);
            int.TryParse(defErTongShuYi.realSize.Split('_')[1], out shuYiWidth);
        }
        if (mainPro.ContainsKey(MainProType.ErTongChuangTouQiang))
        {
            defErTongChuangTouQiang = mainPro[MainProType.ErTongChuangTouQiang];
            int.TryParse(defErTongChuangTouQiang.realSize.Split('_')[0], out chuangTouQiangLength);
            int.TryParse(defErTongChuangTouQiang.realSize.Split('_')[1], out chuangTouQiangWidth);
        }
        if (mainPro.ContainsKey(MainProType.ErTongYiGui))
        {
            defErTongYiGui = mainPro[MainProType.ErTongYiGui];
        }
        if (mainPro.ContainsKey(MainProType.ErTongChuangPin))
        {
            defChuangPinPro = mainPro[MainProType.ErTongChuangPin];
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi get def end");
        // The wardrobe is also created inside this check, so a room without a bed gets no wardrobe
        // from this path.
        if (defErTongChuang != null)
        {
            // chuangShenQiangIsOnTheChuangTouQiang starts true (desk on the head wall). hadChuang
            // records whether either desk position fitted. If neither fitted, the bed is still
            // created but the desk and chair are skipped.
            bool chuangShenQiangIsOnTheChuangTouQiang = true;
            Vector2 chuangAddPoint = Vector2.zero;
            Vector2 shuZhuoAddPoint = Vector2.zero;
            bool hadChuang = false;
            // 床放置位置确定和床头柜放置位置确定
            if (chuangTouQiang.BeginPointGUID == chuangShenQiang.BeginPointGUID || chuangTouQiang.BeginPointGUID == chuangShenQiang.EndPointGUID)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi create BeginPointGUID");
                    // The bed centre sits half its length from the shared begin corner. The
                    // divisions are integer, so 1995 gives 1995/10/2 = 99.
                    chuangAddPoint = Vector2.MoveTowards(chuangTouQiangBPV2, chuangTouQiangEPV2, chuangLength / 10 / 2);
                    // 如果加入床头柜后，长墙长度长于结合的长度
                    if (chuangTouQiangWallLength >= (chuangLength + shuZhuoLength))
                    {
                        // The desk follows the bed along the same wall. Example: bed 2000 and desk
                        // 1200 give a centre 200 + 60 = 260 units from the corner.
                        shuZhuoAddPoint = Vector2.MoveTowards(chuangTouQiangBPV2, chuangTouQiangEPV2, chuangLength / 10 + shuZhuoLength / 10 / 2);
                        hadChuang = true;
                    }
                    else if (chuangShenQiangWallLength >= chuangWidth + chuangLength)
                    {
                        // The desk moves to the side wall and starts past the bed's width. The
                        // direction comes from which end of the side wall is the shared corner, so
                        // the offset is always measured from that corner.
                        chuangShenQiangIsOnTheChuangTouQiang = false;
                        hadChuang = true;
                        if (chuangTouQiang.BeginPointGUID == chuangShenQiang.BeginPointGUID)
                        {
                            shuZhuoAddPoint = Vector2.MoveTowards(chuangShenQiangBPV2, chuangShenQiangEPV2, chuangWidth / 10 + shuZhuoLength / 10 / 2);
                        }
                        else if (chuangTouQiang.BeginPointGUID == chuangShenQiang.EndPointGUID)
                        {
                            shuZhuoAddPoint = Vector2.MoveTowards(chuangShenQiangEPV2, chuangShenQiangBPV2, chuangWidth / 10 + shuZhuoLength / 10 / 2);
                        }
                    }
            }
            else if (chuangTouQiang.EndPointGUID == chuangShenQiang.BeginPointGUID || chuangTouQiang.EndPointGUID == chuangShenQiang.EndPointGUID)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi create EndPointGUID");
                    // This is the same layout measured from the head wall's end point, for when
                    // the walls meet there.
                    chuangAddPoint = Vector2.MoveTowards(chuangTouQiangEPV2, chuangTouQiangBPV2, chuangLength / 10 / 2);
                    // 如果加入床头柜后，长墙长度长于结合的长度
                    if (chuangTouQiangWallLength >= (chuangLength + shuZhuoLength))
                    {
                        shuZhuoAddPoint = Vector2.MoveTowards(chuangTouQiangEPV2, chuangTouQiangBPV2, chuangLength / 10 + shuZhuoLength / 10 / 2);
                        hadChuang = true;
                    }
                    // 判断短墙长度是否长于床长度
                    else if (chuangShenQiangWallLength >= (chuangWidth + chuangLength))
                    {
                        chuangShenQiangIsOnTheChuangTouQiang = false;
                        hadChuang = true;
                        if (chuangTouQiang.EndPointGUID == chuangShenQiang.BeginPointGUID)
                        {
                            shuZhuoAddPoint = Vector2.MoveTowards(chuangShenQiangBPV2, chuangShenQiangEPV2, chuangWidth / 10 + shuZhuoLength / 10 / 2);
                        }
                        else if (chuangTouQiang.EndPointGUID == chuangShenQiang.EndPointGUID)
                        {
                            shuZhuoAddPoint = Vector2.MoveTowards(chuangShenQiangEPV2, chuangShenQiangBPV2, chuangWidth / 10 + shuZhuoLength / 10 / 2);
                        }
                    }
            }
            // The chair copies the desk's position along the wall. It differs only by how far it
            // is pushed into the room.
            Vector2 shuYiAddPoint = new Vector2(shuZhuoAddPoint.x, shuZhuoAddPoint.y); 
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi chuangAddPoint = " + chuangAddPoint + " shuZhuoAddPoint = " + shuZhuoAddPoint);

            // These are the depths into the room: half the bed width and half the desk width. For
            // example, widths 1200 and 600 give 60 and 30.
            float chuangMoveNum = chuangWidth / 10 / 2; // 书桌向另一侧推动的距离
            float shuZhuoMoveNum = shuZhuoWidth / 10 / 2;
            // With a feature wall, both products move out by half its width so they sit in front
            // of it. For example, a width of 100 adds 5.
            if (defErTongChuangTouQiang != null)
            {
                chuangMoveNum += chuangTouQiangWidth / 10 / 2;
                shuZhuoMoveNum += chuangTouQiangWidth / 10 / 2;
            }

            // These are the raw angles of the two walls. The clockwise adjustment below turns both
            // together.
            float chuangTouQiangAngel = ShareMethods.GetWallAngle(chuangTouQiang, null);
            float chuangShenQiangAngel = ShareMethods.GetWallAngle(chuangShenQiang, null);
            
            // The winding of the room decides whether both walls' angles are flipped by 180
            // degrees, so that the products face into the room.
            if (isclockwise)
            {
                chuangTouQiangAngel += 180f;
                chuangShenQiangAngel += 180f;
            }
            
            // The bed is created even when hadChuang is false. In that case the bed only lacks the
            // desk.
            createChuangData(defErTongChuang, chuangTouQiangAngel, chuangAddPoint, chuangTouQiangBPV2, chuangMoveNum, defChuangPinPro);
            // The desk and chair need both a desk product and a position that fitted.
            if (defErTongShuZhuo != null && hadChuang)
            {
                createShuZhuoData(defErTongShuZhuo, chuangShenQiangIsOnTheChuangTouQiang, shuZhuoAddPoint, chuangTouQiangBPV2, chuangShenQiangBPV2, shuZhuoMoveNum, chuangTouQiangAngel, chuangShenQiangAngel);

                if (defErTongShuYi != null)
                {
                    // The chair is pushed past the desk's far edge and then by its own full width.
                    // Example: desk width 600 and chair width 450, with no feature wall, give 30 +
                    // 30 + 45 = 105.
                    float shuYiMoveNum = shuZhuoMoveNum + shuZhuoWidth / 10 / 2 + shuYiWidth / 10;
                    createShuyiData(defErTongShuYi, chuangShenQiangIsOnTheChuangTouQiang, shuYiAddPoint, chuangTouQiangBPV2, chuangShenQiangBPV2, shuYiMoveNum, chuangTouQiangAngel, chuangShenQiangAngel);
                }
            }
            
            // The feature wall is centred at half its scaled length along the headboard wall from
            // the begin point. It is then pushed into the room by half its
            // depth.
            if (defErTongChuangTouQiang != null)
            {
                Vector2 chuangTouQiangAddPoint = Vector2.MoveTowards(chuangTouQiangBPV2, chuangTouQiangEPV2, chuangTouQiangLength / 10 / 2);
                chuangTouQiangAddPoint = GetStartPointExtendPointInRoom(chuangTouQiangAddPoint, chuangTouQiangBPV2, chuangTouQiangWidth / 10 / 2);
                CreateZaoXingQiangOrChuangLianDto(chuangTouQiangAddPoint, defErTongChuangTouQiang, chuangTouQiang, chuangTouQiangAngel);
            }

            // The wardrobe placement is independent of the walls used for the bed. It uses the
            // door walls from wallType.
            if (defErTongYiGui != null)
            {
                createYiGuiData(defErTongYiGui, wallType);
            }
        }
    }

    /// <summary>
    /// Pushes the bed centre into the room from the head wall and creates the bed DTO at the head
    /// wall's angle. The bedding product (ChuangPin) is attached to that DTO when present, then
    /// products on and around the bed are added.
    /// </summary>
    void createChuangData(RoomProductDto defErTongChuang, float chuangTouQiangAngel, Vector2 chuangAddPoint, Vector2 chuangTouQiangBPV2, float chuangMoveNum, RoomProductDto defChuangPinPro)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children chuang angel = " + chuangTouQiangAngel + " addP = " + chuangAddPoint + " bpv2 = " + chuangTouQiangBPV2 + " moveNum = " + chuangMoveNum);
        // The begin point of the head wall is the reference for the push, and the product angle is
        // not involved in it.
        chuangAddPoint = GetStartPointExtendPointInRoom(chuangAddPoint, chuangTouQiangBPV2, chuangMoveNum);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children chuang chuangAddPoint = " + chuangAddPoint);
        // The returned DTO is needed by the bedding and accessory steps that follow, so it must be
        // created first.
        RoomProductDto bedDto = createMainProDto(chuangAddPoint, defErTongChuang, chuangTouQiangAngel);
        if (defChuangPinPro != null)
        {
            createChuangPin(bedDto, defChuangPinPro);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro create bed createProductsOnTheMainProduct");
        createProductsOnTheMainProduct(defErTongChuang, bedDto);
        ShareMethods.shareMethods.AddLogStrMessage("children bed createProductsOnTheMainProduct end");
        // Passes 150 through to the base-class accessory placement for the bed.
        createMainProAroundShiPin(defErTongChuang, bedDto, 150);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createChuangAndShuZhuoAndShuYi create chuang end");
    }
    /// <summary>
    /// Places the desk on whichever wall createChuangAndShuZhuoAndShuYi chose. The flag picks both
    /// the reference point for the push and the angle, then accessories are added on and around the
    /// desk.
    /// </summary>
    void createShuZhuoData(RoomProductDto defErTongShuZhuo, bool shuZhuoIsOnChuangTouQiang, Vector2 shuZhuoAddPoint, Vector2 chuangTouQiangBPV2, Vector2 chuangShenQiangBPV2, float shuZhuoMoveNum, float chuangTouQiangAngel, float chuangShenQiangAngel)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room createShuZhuoData begin shuZhuoIsOnChuangTouQiang = " + shuZhuoIsOnChuangTouQiang);
        // The push is measured from the begin point of the wall the desk actually stands on. Using
        // the other wall would push it in the wrong direction.
        if(shuZhuoIsOnChuangTouQiang)
        {
            shuZhuoAddPoint = GetStartPointExtendPointInRoom(shuZhuoAddPoint, chuangTouQiangBPV2, shuZhuoMoveNum);
        }
        else
        {
            shuZhuoAddPoint = GetStartPointExtendPointInRoom(shuZhuoAddPoint, chuangShenQiangBPV2, shuZhuoMoveNum);
        }

        RoomProductDto shuzhuoDto = null;
        if (shuZhuoIsOnChuangTouQiang)
        {
            shuzhuoDto = createMainProDto(shuZhuoAddPoint, defErTongShuZhuo, chuangTouQiangAngel);
        }
        else
        {
            shuzhuoDto = createMainProDto(shuZhuoAddPoint, defErTongShuZhuo, chuangShenQiangAngel);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro create shuZhuo createProductsOnTheMainProduct");
        createProductsOnTheMainProduct(defErTongShuZhuo, shuzhuoDto);
        ShareMethods.shareMethods.AddLogStrMessage("children shuZhuo createProductsOnTheMainProduct end");
        createMainProAroundShiPin(defErTongShuZhuo, shuzhuoDto, 150);
    }

    /// <summary>
    /// Places the chair with the same wall choice as the desk, turned 180 degrees from that wall's
    /// angle so it faces back toward the desk. Unlike the desk, no accessory products are added for
    /// the chair.
    /// </summary>
    void createShuyiData(RoomProductDto defErTongShuYi, bool shuZhuoIsOnChuangTouQiang, Vector2 shuYiAddPoint, Vector2 chuangTouQiangBPV2, Vector2 chuangShenQiangBPV2, float shuYiMoveNum, float chuangTouQiangAngel, float chuangShenQiangAngel)
    {
        ShareMethods.shareMethods.AddLogStrMessage("children shuZhuo createShuyiData begin");
        if (shuZhuoIsOnChuangTouQiang)
        {
            shuYiAddPoint = GetStartPointExtendPointInRoom(shuYiAddPoint, chuangTouQiangBPV2, shuYiMoveNum);
        }
        else
        {
            shuYiAddPoint = GetStartPointExtendPointInRoom(shuYiAddPoint, chuangShenQiangBPV2, shuYiMoveNum);
        }
        if (shuZhuoIsOnChuangTouQiang)
        {
            ShareMethods.shareMethods.AddLogStrMessage("children shuZhuo createShuyiData shuZhuoIsOnChuangTouQiang");
            // The extra 180 is added to an angle that may already include the clockwise 180. The
            // result can therefore reach 360 or more.
            this.createMainProDto(shuYiAddPoint, defErTongShuYi, chuangTouQiangAngel + 180);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("children shuZhuo createShuyiData shuZhuoIsOnChuangTouQiang !!");
            this.createMainProDto(shuYiAddPoint, defErTongShuYi, chuangShenQiangAngel + 180);
        }
    }

    /// <summary>
    /// Chooses a wall for the wardrobe near the door and tries to place it there. If that fails, it
    /// tries LinMenQiang_LiMenYuan and then LinMenQiang_LiMenJin. The first wall that passes
    /// checkWallIsCanCreateYiGui wins.
    /// </summary>
    void createYiGuiData(RoomProductDto defYiGui, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createYiGuiData  begin");
        Vector2 yiGuiAddPoint = Vector2.zero;
        float yiGuiAngel=0;
        RoomWallDto menQiangWall = ShareMethods.GetWallDataByGUID(wallType[DefaultWallType.MenQiang]);
        Vector2 menQiangBPV2 = menQiangWall.MyBPV2();
        Vector2 menQiangEPV2 = menQiangWall.MyEPV2();

        int yiGuiLength = 0;
        int yiGuiWidth = 0;
        // The wardrobe realSize is "length_width". The length also decides whether it fits beside
        // the door in version 1.
        int.TryParse(defYiGui.realSize.Split('_')[0], out yiGuiLength);
        int.TryParse(defYiGui.realSize.Split('_')[1], out yiGuiWidth);

        bool isCreateYiGui = false;
        // Version 1 tries the door wall itself. Version 2 tries the longer neighbour of the door
        // wall. Any other version goes straight to the fallback walls.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createYiGuiData  ProviderVersion 1");

            // Only the first live door is considered, because of the break at the end of the loop.
            foreach (var tempWallDoor in menQiangWall.WallDoorList)
            {
                if (tempWallDoor == null || tempWallDoor.DeleteStatus == 1)
                {
                    continue;
                }
                
                float wallDistance = (float)tempWallDoor.distanceFromStart;
                int menLength = 0;
                // The door length is converted to wall units (for example, 900 becomes 90). It
                // stays 0 if realSize does not parse.
                int.TryParse(tempWallDoor.realSize.Split('_')[0], out menLength);

                if (menLength > 0)
                {
                    menLength = menLength / 10;
                }

                if (!string.IsNullOrEmpty(tempWallDoor.backWallGUID) 
                    && tempWallDoor.backWallGUID == menQiangWall.gUID)
                {
                    // As with the bed logic, the back-side offset is used when the door's back
                    // wall is this wall.
                    wallDistance = (float)tempWallDoor.backWallDistanceFromStart;
                }
            
                // If more wall lies past the door than before it, the wardrobe goes at the
                // end-point side. Otherwise it goes at the begin-point side.
                if (Vector2.Distance(menQiangBPV2, menQiangEPV2) - wallDistance > wallDistance)
                {
                    // Free space runs from the door's far edge to the end point. Example: wall
                    // 400, door at 100 with length 90 gives 400 - 100 - 45 = 255, which beats a
                    // wardrobe of 2000/10 = 200.
                    if (Vector2.Distance(menQiangBPV2, menQiangEPV2) - wallDistance - menLength / 2 > yiGuiLength / 10)
                    {
                        isCreateYiGui = checkWallIsCanCreateYiGui(menQiangWall, yiGuiLength, yiGuiWidth, false, out yiGuiAngel, out yiGuiAddPoint);
                    }
                }
                else
                {
                    // When the door is nearer the end, the space between the begin point and the
                    // door's near edge must exceed the wardrobe length.
                    if (wallDistance - menLength / 2 > yiGuiLength / 10)
                    {
                        isCreateYiGui = checkWallIsCanCreateYiGui(menQiangWall, yiGuiLength, yiGuiWidth, true, out yiGuiAngel, out yiGuiAddPoint);
                    }
                }
                // Only the first live door on the wall is used.
                break;
            }
        }
        else if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createYiGuiData  ProviderVersion 2");
            // The door wall's previous and next walls come from its GaiaWall. The longer of the
            // two by real distance is tried.
            GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(menQiangWall.gUID);
            GaiaWall lastWall = wall.GetLastWall();
            GaiaWall nextWall = wall.GetNextWall();
            RoomWallDto lastRoomWall = ShareMethods.GetWallDataByGUID(lastWall.GUID);
            RoomWallDto nextRoomWall = ShareMethods.GetWallDataByGUID(nextWall.GUID);

            // The previous wall is filled from its begin point and the next wall from its end
            // point. On a tie, the next wall is used.
            if (lastWall.GetWallRealDistance() > nextWall.GetWallRealDistance())
            {
                isCreateYiGui = checkWallIsCanCreateYiGui(lastRoomWall, yiGuiLength, yiGuiWidth, true, out yiGuiAngel, out yiGuiAddPoint);
            }
            else
            {
                isCreateYiGui = checkWallIsCanCreateYiGui(nextRoomWall, yiGuiLength, yiGuiWidth, false, out yiGuiAngel, out yiGuiAddPoint);
            }
        }

        // 入户门墙-里门沿
        if (!isCreateYiGui)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createYiGuiData  _linMenQiangLiMenYuan");
            // If this wall's end point touches the door wall, filling starts from its begin point.
            // That keeps the wardrobe at the corner away from the door wall.
            RoomWallDto _linMenQiangLiMenYuan = ShareMethods.GetWallDataByGUID(wallType[DefaultWallType.LinMenQiang_LiMenYuan]);
            if (_linMenQiangLiMenYuan.EndPointGUID == menQiangWall.BeginPointGUID || 
                _linMenQiangLiMenYuan.EndPointGUID == menQiangWall.EndPointGUID)
            {
                isCreateYiGui = checkWallIsCanCreateYiGui(_linMenQiangLiMenYuan, yiGuiLength, yiGuiWidth, true, out yiGuiAngel, out yiGuiAddPoint);
            }
            else
            {
                isCreateYiGui = checkWallIsCanCreateYiGui(_linMenQiangLiMenYuan, yiGuiLength, yiGuiWidth, false, out yiGuiAngel, out yiGuiAddPoint);
            }
        }
        // 入户门墙-里门近
        if (!isCreateYiGui)
        {
            // This is the second fallback, using the same corner rule with the
            // LinMenQiang_LiMenJin wall.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createYiGuiData  _linMenQiangLiMenJin");
            RoomWallDto _linMenQiangLiMenYuan = ShareMethods.GetWallDataByGUID(wallType[DefaultWallType.LinMenQiang_LiMenJin]);
            if (_linMenQiangLiMenYuan.EndPointGUID == menQiangWall.BeginPointGUID 
                || _linMenQiangLiMenYuan.EndPointGUID == menQiangWall.EndPointGUID)
            {
                isCreateYiGui = checkWallIsCanCreateYiGui(_linMenQiangLiMenYuan, yiGuiLength, yiGuiWidth, true, out yiGuiAngel, out yiGuiAddPoint);
            }
            else
            {
                isCreateYiGui = checkWallIsCanCreateYiGui(_linMenQiangLiMenYuan, yiGuiLength, yiGuiWidth, false, out yiGuiAngel, out yiGuiAddPoint);
            }
        }
        // When every candidate fails, no wardrobe is created.
        if (isCreateYiGui)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createYiGuiData  isCreateYiGui = " + isCreateYiGui);
            // checkWallIsCanCreateYiGui returns the raw wall angle. The clockwise 180 degree turn
            // is applied only here, as it is for the bed.
            float tempAngel = yiGuiAngel;
            if (isclockwise)
            {
                tempAngel += 180;
            }
            RoomProductDto yiGuiDto = createMainProDto(yiGuiAddPoint, defYiGui, tempAngel);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children room CreateMainPro create yigui createProductsOnTheMainProduct");
            createProductsOnTheMainProduct(defYiGui, yiGuiDto);
            ShareMethods.shareMethods.AddLogStrMessage("children yigui createProductsOnTheMainProduct end");
            createMainProAroundShiPin(defYiGui, yiGuiDto, 150);
        }
    }

    /// <summary>
    /// Tests one wall for the wardrobe. It centres the wardrobe half its length from the chosen
    /// end, rejects a window overlap, pushes it into the room by half its depth, and then checks
    /// for collisions. The angle and point it returns are only meaningful when it returns true.
    /// </summary>
    bool checkWallIsCanCreateYiGui(RoomWallDto wall, int defYiGuiLength, int defYiGuiWidth, bool isBPMoveToEP, out float angel, out Vector2 addPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children checkWallIsCanCreateYiGui ");
        // The out values default to 0 and zero so that early returns still assign them.
        angel = 0; addPoint = Vector2.zero;
        if (wall == null)
        {
            return false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children checkWallIsCanCreateYiGui wall = " + wall.gUID + " isBPMoveToEP = " + isBPMoveToEP);
        Vector2 wBPV2 = wall.MyBPV2();
        Vector2 wEPV2 = wall.MyEPV2();
        bool isCanCreate = false;
        // The angle is read before any checks, so it is filled in even when the wall is rejected.
        angel = ShareMethods.GetWallAngle(wall, null);

        // check BP 还是 EP
        if (isBPMoveToEP)
        {
            // isBPMoveToEP picks which end to fill from. Example: wardrobe 2000 gives a centre 100
            // units from that end, after integer division.
            addPoint = Vector2.MoveTowards(wBPV2, wEPV2, defYiGuiLength / 10 / 2);
        }
        else
        {
            addPoint = Vector2.MoveTowards(wEPV2, wBPV2, defYiGuiLength / 10 / 2);
        }

        // 初步确定衣柜位放置位置，判断衣柜是否和窗户重合，重合取消
        bool isTheYiGuiOverlapWindow = checkYiGuiKeepOutTheWindow(wall, addPoint, defYiGuiLength);
        // The window test runs while the point is still on the wall line. Its distance from the
        // begin point is the position along the wall.
        if (!isTheYiGuiOverlapWindow)
        {
            // 添加偏移并检查是否重合
            addPoint = GetStartPointExtendPointInRoom(addPoint, wBPV2, defYiGuiWidth / 10 / 2);
            // 最后检查产品和墙，产品和其他产品是否重合
            if (!CheckNewProductIsOverlap(addPoint, angel, defYiGuiLength, defYiGuiWidth))
            {
                // The overlap check uses the pushed point, the raw wall angle and the full
                // realSize dimensions.
                isCanCreate = true;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children checkWallIsCanCreateYiGui canCreate = " + isCanCreate);
        return isCanCreate;
    }

    /// <summary>
    /// Reports whether the wardrobe's span along the wall intersects any live window on that wall.
    /// All windows are checked without stopping early, and a wall with no windows gives false.
    /// </summary>
    bool checkYiGuiKeepOutTheWindow(RoomWallDto wall, Vector2 addPoint, float yiGuiLength)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children checkWallIsCanCreateYiGui addPoint = " + addPoint);
        // This stays false unless some window interval touches or crosses the wardrobe interval.
        bool theYiGuiOverlapWindow = false;
        // 如果该墙上有窗户
        if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
        {
            // 窗户的范围
            foreach (var tempWallWindow in wall.WallWindowList)
            {
                // Null or deleted windows do not block placement.
                if (tempWallWindow == null || tempWallWindow.DeleteStatus == 1)
                {
                    continue;
                }
                // The window centre offset uses the back-side distance when the window's back wall
                // is this wall, the same rule used for doors.
                float windowDistance = (float)tempWallWindow.distanceFromStart;
                if (!string.IsNullOrEmpty(tempWallWindow.backWallGUID) 
                    && tempWallWindow.backWallGUID == wall.gUID)
                {
                    windowDistance = (float)tempWallWindow.backWallDistanceFromStart;
                }
                // This assumes addPoint lies on the wall segment. The caller runs this check
                // before pushing the point into the room.
                float distance = Vector2.Distance(addPoint, wall.MyBPV2());
                int windowWidth = 0;
                // The window width is the first realSize part, and it stays 0 if that part does
                // not parse.
                int.TryParse(tempWallWindow.realSize.Split('_')[0], out windowWidth);
                //窗户加衣柜周围
                if(distance + yiGuiLength / 10.0f / 2.0f < windowDistance - windowWidth / 10 / 2 ||
                    distance - yiGuiLength / 10.0f / 2.0f > windowDistance + windowWidth / 10 / 2)
                {
                    // The spans are disjoint only with strict inequalities. Example: wardrobe
                    // centre 100 and length 2000 give 0..200; a window at 250 with width 1200
                    // gives 190..310; these overlap, so placement is blocked.
                    continue;
                }
                else
                {
                    // Edges that exactly touch also count as overlap, because neither strict
                    // inequality holds.
                    theYiGuiOverlapWindow = true;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("children checkWallIsCanCreateYiGui keepOutTheWindow = " + theYiGuiOverlapWindow);
        return theYiGuiOverlapWindow;
    }

}
