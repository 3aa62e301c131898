/*
 * Builds a furnishing layout for one target room from a reference house layout. The constructor
 * finds the reference room by GUID and caches the target room's live corner points, and Builder
 * then runs a fixed sequence of placement steps. GetMainPro keeps at most one reference product
 * per role key, chosen by category ID and, for two categories, by a size class parsed from
 * realSize. CreateMainPro picks three walls in turn through GetShaFaQiangGuid, GetDianShiQiangGuid
 * and GetCanZhuoQiangGuid, and each choice feeds the next. It then places products at offsets
 * measured from those walls. realSize values are ten times the plan coordinates, so they are
 * multiplied or divided by 10 wherever the two meet.
 */
using GaiaDrawingEnginee;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

/// <summary>
/// Fills the inherited fields (mAIHouseDto, mAddRoomDto, curRoomPoints and others) in its
/// constructor and calls the base class's placement helpers. Builder is the entry point once an
/// instance exists.
/// </summary>
public class AIRoomLivingroom : AIRoomBuilderBase
{
    /// <summary>
    /// AIHouseDto is the reference layout, and AIRoomGUID names a room in its RoomList whose
    /// products are copied. addRoomDto is the room being furnished; its points and walls are read
    /// through ShareMethods. mCreateDefProductGUID always starts empty here.
    /// </summary>
    public AIRoomLivingroom(HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        mAIHouseDto = AIHouseDto;
        mAddRoomDto = addRoomDto;
        mAllProducts = allProducts;
        mCreateProductIDs = createProductIDs;
        mCreateDefProductGUID = new List<string>();
        mAIRoomGUID = AIRoomGUID;
        // Takes the first non-null room whose gUID matches and stops there. If none matches, this
        // loop leaves mAIRoomDto unassigned.
        foreach (RoomDto _room in mAIHouseDto.RoomList)
        {
            if (_room != null)
            {
                if (_room.gUID == AIRoomGUID)
                {
                    mAIRoomDto = _room;
                    break;
                }
            }
        }

        curRoomPoints = new List<Vector2>();
        // Keeps only points that resolve and are not marked deleted (DeleteStatus 1), in
        // PointGUIDList order, with x and y cast to float.
        foreach (string _pointGUID in mAddRoomDto.PointGUIDList)
        {
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(_pointGUID);
            if (_point != null)
            {
                if (_point.DeleteStatus != 1)
                {
                    curRoomPoints.Add(new Vector2((float)_point.x, (float)_point.y));
                }
            }
        }

    }
    /// <summary>
    /// Runs the steps in a fixed order: wall roles first, then the role-keyed products, then the
    /// base-class steps for floor and ceiling, ceiling fixtures, wall items and curtains. A log
    /// line follows each step, so the last logged line shows how far a run got.
    /// </summary>
    public override void Builder()
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom ");
        Dictionary<DefaultWallType, string> wallTypeDic = null;
        // ProviderVersion 1 uses the first wall-classification helper, and every other value uses
        // the second. CreateMainPro indexes the result by five DefaultWallType keys, so any key
        // missing from it throws there.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
            wallTypeDic = GetDefWallTypeByHouseProviderVersion1(mAddRoomDto);
        else
            wallTypeDic = GetDefWallTypeByHouseProviderVersion2(mAddRoomDto);
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom wallTypeDic end");
        // The keys of this dictionary are the Chinese role strings that CreateMainPro looks up
        // later.
        Dictionary<string, RoomProductDto> mainPro = GetMainPro();

        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom mainPro end");

        // Runs before the later steps, so the role products are placed first.
        CreateMainPro(mainPro, wallTypeDic);
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro end");
        createFloorAndCeilTex();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createFloorAndCeilTex end");
        createDiaoDingAndDiaoDeng();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createDiaoDingAndDiaoDeng end");
        createWallPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createWallPro end");
        createChuangLianPro();
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom createChuangLianPro end");

    }
    /// <summary>
    /// Scans every product of the reference house and keeps, for each role key, the first matching
    /// product in list order; later matches for a filled key are ignored. The checks are separate
    /// ifs, not an else chain, so one product can fill more than one key.
    /// </summary>
    private Dictionary<string, RoomProductDto> GetMainPro()
    {
        Dictionary<string, RoomProductDto> dic = new Dictionary<string, RoomProductDto>();
        foreach (RoomProductDto _roomProduct in mAIHouseDto.RoomProductDtoList)
        {
            // Null entries, deleted entries (DeleteStatus 1) and products of any room other than
            // mAIRoomGUID are skipped.
            if (_roomProduct == null)
                continue;
            if (_roomProduct.DeleteStatus == 1)
                continue;
            if (_roomProduct.RoomDtoGuid != mAIRoomGUID)
                continue;
            // Categories 1075 and 10040 share the "电视柜" key, and whichever appears first in the
            // list wins.
            if (_roomProduct.categoryID == 1075 && !dic.ContainsKey("电视柜"))
            {
                dic.Add("电视柜", _roomProduct);
            }
            if (_roomProduct.categoryID == 10040 && !dic.ContainsKey("电视柜"))
            {
                dic.Add("电视柜", _roomProduct);
            }
            if (_roomProduct.categoryID == 7110 && !dic.ContainsKey("电视背景墙"))
            {
                dic.Add("电视背景墙", _roomProduct);
            }
            if (_roomProduct.categoryID == 7115 && !dic.ContainsKey("沙发背景墙"))
            {
                dic.Add("沙发背景墙", _roomProduct);
            }
            // This repeats the 7110 test used for "电视背景墙". The first 7110 product therefore fills
            // both keys in the same pass, and the two entries hold the same object.
            if (_roomProduct.categoryID == 7110 && !dic.ContainsKey("餐厅背景墙"))
            {
                dic.Add("餐厅背景墙", _roomProduct);
            }
            // Categories 1115 and 1095 both map to "餐椅", and the first in list order is kept.
            if (_roomProduct.categoryID == 1115 && !dic.ContainsKey("餐椅"))
            {
                dic.Add("餐椅", _roomProduct);
            }
            if (_roomProduct.categoryID == 1095 && !dic.ContainsKey("餐椅")) //餐椅凳
            {
                dic.Add("餐椅", _roomProduct);
            }
            if (_roomProduct.categoryID == 1110 && !dic.ContainsKey("餐桌"))
            {
                dic.Add("餐桌", _roomProduct);
            }
            if (_roomProduct.categoryID == 1120 && !dic.ContainsKey("餐边柜"))
            {
                dic.Add("餐边柜", _roomProduct);
            }
            // A 1065 product is filed by size class, and class 0 (no range matched) leaves it out
            // entirely. Example: realSize "2200_900" gives class 3, so it goes under "三人沙发".
            if (_roomProduct.categoryID == 1065)// 沙发
            {
                int shafaType = getshafaListProductModelsType(_roomProduct);
                if (shafaType == 1)
                {
                    if (!dic.ContainsKey("单人沙发"))
                    {
                        dic.Add("单人沙发", _roomProduct);
                    }
                }
                else if (shafaType == 2)
                {
                    if (!dic.ContainsKey("双人沙发"))
                    {
                        dic.Add("双人沙发", _roomProduct);
                    }
                }
                else if (shafaType == 3)
                {
                    if (!dic.ContainsKey("三人沙发"))
                    {
                        dic.Add("三人沙发", _roomProduct);
                    }
                }
                else if (shafaType == 4)
                {
                    if (!dic.ContainsKey("L型沙发"))
                    {
                        dic.Add("L型沙发", _roomProduct);
                    }
                }
            }
            // A 1070 product is kept only for class 5 ("边桌") or 6 ("茶几"). Any other size, such as
            // width 900, drops it.
            if (_roomProduct.categoryID == 1070) //茶几、边机
            {
                int chajibianjiType = getchajibianjiListProductModelsType(_roomProduct);
                if (chajibianjiType == 5)
                {
                    if (!dic.ContainsKey("边桌"))
                    {
                        dic.Add("边桌", _roomProduct);
                    }
                }
                if (chajibianjiType == 6)
                {
                    if (!dic.ContainsKey("茶几"))
                    {
                        dic.Add("茶几", _roomProduct);
                    }
                }
            }
            // A 1020 product goes straight to "边桌" with no size check. It competes with class-5
            // 1070 products for that key, and whichever comes first wins.
            if (_roomProduct.categoryID == 1020)// 边桌
            {
                if (!dic.ContainsKey("边桌"))
                {
                    dic.Add("边桌", _roomProduct);
                }
            }
        }
        return dic;
    }
    /// <summary>
    /// Parses realSize as "first_second" and returns 1 to 4 from the ranges below, or 0 when none
    /// holds. Neighbouring ranges share their edges and the first test wins, so "1200_600" returns
    /// 1, not 2. A realSize without '_' or with a non-numeric part throws, and that aborts
    /// GetMainPro.
    /// </summary>
    private int getshafaListProductModelsType(RoomProductDto _roomPro)// 沙发
    {
        int shafaType = 0;
        float realSize_width = float.Parse(_roomPro.realSize.Split('_')[0]);
        float realSize_length = float.Parse(_roomPro.realSize.Split('_')[1]);
        // Example: "3500_1800" fails the first three ranges on width and returns 4. "3500_1000"
        // fails all four ranges and returns 0.
        if (realSize_width >= 600f && realSize_width <= 1200f && realSize_length >= 400f && realSize_length <= 800f)
            shafaType = 1;
        else if (realSize_width >= 1200f && realSize_width <= 1500f && realSize_length >= 500f && realSize_length <= 950f)
            shafaType = 2;
        else if (realSize_width >= 1500f && realSize_width <= 3000f && realSize_length >= 600f && realSize_length <= 1100f)
            shafaType = 3;
        else if (realSize_width >= 3000f && realSize_width <= 4000f && realSize_length >= 1200f && realSize_length <= 2500f)
            shafaType = 4;
        return shafaType;
    }
    /// <summary>
    /// Uses the same parsing as the method above and returns 5 or 6, or 0 when neither range holds.
    /// Widths between 750 and 1100 never match, so "900_600" returns 0, while "1300_600" returns 6.
    /// </summary>
    private int getchajibianjiListProductModelsType(RoomProductDto _roomPro) //茶几、边机
    {
        int chajibianjiType = 0;
        float realSize_width = float.Parse(_roomPro.realSize.Split('_')[0]);
        float realSize_length = float.Parse(_roomPro.realSize.Split('_')[1]);
        if (realSize_width >= 400f && realSize_width <= 750f && realSize_length >= 400f && realSize_length <= 1100f)
            chajibianjiType = 5;
        else if (realSize_width >= 1100f && realSize_width <= 1500f && realSize_length >= 500f && realSize_length <= 800f)
            chajibianjiType = 6;
        return chajibianjiType;
    }
    /// <summary>
    /// Chooses the walls, derives from lengths and spacing which products fit, then creates them in
    /// the order below. Later steps read points computed by earlier ones (shafaDian, _zhuozimove0,
    /// _canzhuozhongxin). Everything after the size parsing runs only when the
    /// LinChuangQiang_LiChuangJin, LinChuangQiang_LiChuangYuan and MenQiang walls all resolve.
    /// </summary>
    private void CreateMainPro(Dictionary<string, RoomProductDto> mainPro, Dictionary<DefaultWallType, string> wallType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("bed room CreateMainPro begin");
        // Each dictionary indexer throws KeyNotFoundException if that role is absent. The
        // ZuiChangQiang wall's DTO (chuangquanDto) is used below only to order the room's points
        // for the winding test.
        string chuangqiangguid = wallType[DefaultWallType.ZuiChangQiang];
        string chaungliangquid_jin = wallType[DefaultWallType.LinChuangQiang_LiChuangJin];
        string chaungliangquid_yuan = wallType[DefaultWallType.LinChuangQiang_LiChuangYuan];
        string menqiangquid = wallType[DefaultWallType.MenQiang];
        string chuangqiangquid = wallType[DefaultWallType.ChuangQiang];
        string shafaquid = null;
        string dianshiquid = null;
        GaiaWall gaiachaungquid = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(chuangqiangguid);
        RoomWallDto menqiangDto = ShareMethods.GetWallDataByGUID(menqiangquid);
        RoomWallDto chuangqiangDto = ShareMethods.GetWallDataByGUID(chuangqiangquid);
        RoomWallDto chuangquanDto = ShareMethods.GetWallDataByGUID(chuangqiangguid);
        RoomWallDto lichuangjinDto = ShareMethods.GetWallDataByGUID(chaungliangquid_jin);
        RoomWallDto lichaungyuanDto = ShareMethods.GetWallDataByGUID(chaungliangquid_yuan);
        RoomWallDto shefaqiangDto = null;
        RoomWallDto dianshiqiangDto = null;
        RoomWallDto chanzhuoqiangDto = null;
        Vector2 dianShiQiangZhongxinV2 = Vector2.zero;
        RoomProductDto shafa = null;
        RoomProductDto dianshigui = null;
        RoomProductDto biaozhuo_shafa_L = null;
        RoomProductDto caji = null;
        RoomProductDto diaoshi_bg = null;
        RoomProductDto shafa_bg = null;
        RoomProductDto canzhuo = null;
        RoomProductDto canyi = null;
        RoomProductDto canyi_bg = null;
        RoomProductDto canyi_bg_chengshan = null;
        Vector2 shafaQiangBp = Vector2.zero;
        Vector2 shafaQiangEp = Vector2.zero;
        Vector2 shafazhonxin = Vector2.zero;
        int shafacangdu = 0;
        int shafakuandu = 0;
        int jicouwidth = 0;
        int jicoulenght = 0;
        int dianshiqiangwidth = 0;
        int chajilenght = 0;
        int chajiwidth = 0;
        int canzhuolenght = 0;
        int canzhuowidth = 0;
        int canyilenght = 0;
        int canyiwidth = 0;
        int canbianguilenght = 0;
        int canbianguiwidth = 0;
        int canyiqiangwidth = 0;
        int dianshiguiwidth = 0;
        int shafa_qiang_width = 0;
        #region 1 获取产品的通用尺寸

        // Sizes are read with int.TryParse, so a non-integer part such as "1800.5" leaves the
        // value 0 rather than throwing; a realSize without '_' still throws on the index. The sofa
        // keys are checked in this order and each overwrites the last, so "L型沙发" wins over "三人沙发",
        // which wins over the rest.
        if (mainPro.ContainsKey("单人沙发"))
        {
            shafa = mainPro["单人沙发"];
            int.TryParse(shafa.realSize.Split('_')[0], out shafacangdu);
            int.TryParse(shafa.realSize.Split('_')[1], out shafakuandu);
        }
        if (mainPro.ContainsKey("双人沙发"))
        {
            shafa = mainPro["双人沙发"];
            int.TryParse(shafa.realSize.Split('_')[0], out shafacangdu);
            int.TryParse(shafa.realSize.Split('_')[1], out shafakuandu);
        }
        if (mainPro.ContainsKey("三人沙发"))
        {
            shafa = mainPro["三人沙发"];
            int.TryParse(shafa.realSize.Split('_')[0], out shafacangdu);
            int.TryParse(shafa.realSize.Split('_')[1], out shafakuandu);
        }
        if (mainPro.ContainsKey("L型沙发"))
        {
            shafa = mainPro["L型沙发"];
            int.TryParse(shafa.realSize.Split('_')[0], out shafacangdu);
            int.TryParse(shafa.realSize.Split('_')[1], out shafakuandu);
        }


        if (mainPro.ContainsKey("边桌"))
        {
            caji = mainPro["边桌"];
            int.TryParse(caji.realSize.Split('_')[0], out jicouwidth);
            int.TryParse(caji.realSize.Split('_')[1], out jicoulenght);
        }
        // For the three background-wall keys and "电视柜", only the second realSize part is read, and
        // it feeds the offset distances below.
        if (mainPro.ContainsKey("电视背景墙"))
        {
            diaoshi_bg = mainPro["电视背景墙"];
            int.TryParse(diaoshi_bg.realSize.Split('_')[1], out dianshiqiangwidth);
        }
        if (mainPro.ContainsKey("沙发背景墙"))
        {
            shafa_bg = mainPro["沙发背景墙"];
            int.TryParse(shafa_bg.realSize.Split('_')[1], out shafa_qiang_width);
        }

        if (mainPro.ContainsKey("茶几"))
        {
            biaozhuo_shafa_L = mainPro["茶几"];
            int.TryParse(biaozhuo_shafa_L.realSize.Split('_')[0], out chajilenght);
            int.TryParse(biaozhuo_shafa_L.realSize.Split('_')[1], out chajiwidth);
        }

        if (mainPro.ContainsKey("餐桌"))
        {
            canzhuo = mainPro["餐桌"];
            int.TryParse(canzhuo.realSize.Split('_')[0], out canzhuolenght);
            int.TryParse(canzhuo.realSize.Split('_')[1], out canzhuowidth);
        }
        if (mainPro.ContainsKey("餐椅"))
        {
            canyi = mainPro["餐椅"];
            int.TryParse(canyi.realSize.Split('_')[0], out canyilenght);
            int.TryParse(canyi.realSize.Split('_')[1], out canyiwidth);

        }
        if (mainPro.ContainsKey("餐边柜"))
        {
            canyi_bg = mainPro["餐边柜"];
            int.TryParse(canyi_bg.realSize.Split('_')[0], out canbianguilenght);
            int.TryParse(canyi_bg.realSize.Split('_')[1], out canbianguiwidth);
        }
        if (mainPro.ContainsKey("餐厅背景墙"))
        {
            canyi_bg_chengshan = mainPro["餐厅背景墙"];
            int.TryParse(canyi_bg_chengshan.realSize.Split('_')[1], out canyiqiangwidth);
        }
        if (mainPro.ContainsKey("电视柜"))
        {
            dianshigui = mainPro["电视柜"];
            int.TryParse(dianshigui.realSize.Split('_')[1], out dianshiguiwidth);
        }
        #endregion
        // These flags come from the length tests below. create_canzhuo is set only when a dining
        // wall was found and a "餐桌" product exists.
        bool create_shafa = false;
        bool create_bianzhuo = false;
        bool create_bianzhuo2 = false;
        bool create_caji = false;
        bool create_canzhuo = false;
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 1");
        // If any of these three walls is missing, this method creates nothing.
        if (lichaungyuanDto != null && lichuangjinDto != null && menqiangDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 2");
            // If the provider type is neither 1 nor 2, or no usable segment is found, the outputs
            // stay null or zero. A zero segment then fails the length test, so no sofa or side
            // table is placed on it.
            GetShaFaQiangGuid(lichuangjinDto, lichaungyuanDto, menqiangDto, out shefaqiangDto, out shafaQiangBp, out shafaQiangEp, out shafazhonxin);
            if (shefaqiangDto != null && chuangqiangquid != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro 3");
                // The chosen wall and the ChuangQiang wall are excluded as candidates, and the
                // projection starts from the segment midpoint shafazhonxin.
                GetDianShiQiangGuid(shefaqiangDto.gUID, chuangqiangDto.gUID, shafaQiangBp, shafaQiangEp, shafazhonxin, out dianshiquid, out dianshiqiangDto, out dianShiQiangZhongxinV2);
            }
            if (shefaqiangDto != null && dianshiqiangDto != null && chuangqiangDto != null && menqiangDto != null)
            {
                // This runs only once an opposing wall exists, so a non-null chanzhuoqiangDto
                // always implies dianshiqiangDto is non-null; the sideboard step relies on that.
                GetCanZhuoQiangGuid(shafaQiangBp, shafaQiangEp, shefaqiangDto, dianshiqiangDto, chuangqiangDto, menqiangDto, out chanzhuoqiangDto);
                if (chanzhuoqiangDto != null && canzhuo != null)
                    create_canzhuo = true;
            }
            // 判断 沙发QP的长度能否放开两个边几或者一个边几
            float shafaqiangchang = Vector2.Distance(shafaQiangBp, shafaQiangEp) * 10;
            // The segment length is multiplied by 10 to bring it into realSize units. Example: a
            // 400-long segment gives 4000, and with sofa 2200 and side table 500, 4000 > 3200
            // allows two side tables. A 300-long segment (3000) allows one, and anything up to
            // 2200 allows no sofa.
            if (shafaqiangchang > shafacangdu + jicouwidth * 2)// 放开两个边机
            {
                create_shafa = true;
                create_bianzhuo = true;
                create_bianzhuo2 = true;
            }
            else if (shafaqiangchang > shafacangdu && shafaqiangchang <= shafacangdu + jicouwidth * 2)//放开一个边机
            {
                create_shafa = true;
                create_bianzhuo = true;
            }
            else if (shafaqiangchang > shafacangdu && shafaqiangchang < shafacangdu + 10)
            {
                create_shafa = true;
            }

            // 电视机能放开的条件
            if ((Vector2.Distance(shafazhonxin, dianShiQiangZhongxinV2) * 10) > shafakuandu + chajiwidth + dianshiguiwidth + 60)
            {
                // Set when the distance from the segment midpoint to the opposing wall point,
                // times 10, exceeds sofa depth + "茶几" width + cabinet depth + 60. Example: 400
                // gives 4000, against 900 + 600 + 450 + 60 = 2010, so the test passes. With no
                // opposing wall that point stays zero, and the distance is measured to the origin.
                create_caji = true;
            }
            // Sets isclockwise from the room's point order built with the ZuiChangQiang wall. When
            // it is true, wallangel and the dining table's angle are turned by 180 degrees.
            isclockwise = DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(chuangquanDto, mAddRoomDto));
            // 没有窗的墙面的方向，代表垂直墙面摆放的产品的旋转角度
            float wallangel = ShareMethods.GetWallAngle(shefaqiangDto);
            if (isclockwise)
                wallangel += 180f;
            // shafaDian starts at the segment midpoint and becomes the sofa's point on the wall
            // once a sofa is placed. The side tables, the "茶几" product and the cabinet are all
            // offset from it.
            Vector2 shafaDian = shafazhonxin;
            // 开始创建沙发
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro createShafa");
            if (create_shafa && shafa != null)
            {
                // By default the sofa's point on the wall is the segment midpoint (MoveTowards by
                // half the length).
                Vector2 shafaMovePositon = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, (Vector2.Distance(shafaQiangBp, shafaQiangEp) / 2));// 沙发的中心位置
                if (create_bianzhuo && create_bianzhuo2)//放开两个边机
                {
                    // With two side tables, the sofa moves toward the end that meets the
                    // ChuangQiang wall. Its centre ends up half the sofa length + one side-table
                    // width + 5 from that end. Example: 2200 and 500 give 110 + 50 + 5 = 165.
                    // Integer division truncates, so a length of 2150 gives 107.
                    if (shefaqiangDto.EndPointGUID == chuangqiangDto.BeginPointGUID)
                    {
                        shafaMovePositon = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, (Vector2.Distance(shafaQiangBp, shafaQiangEp)) - ((shafacangdu / 10 / 2) + (jicouwidth / 10) + 5));
                    }
                    // Mirror case, measured from the begin point. If both ends meet the
                    // ChuangQiang wall, this test runs second and wins.
                    if (shefaqiangDto.BeginPointGUID == chuangqiangDto.EndPointGUID)
                    {
                        shafaMovePositon = Vector2.MoveTowards(shafaQiangEp, shafaQiangBp, (Vector2.Distance(shafaQiangBp, shafaQiangEp)) - ((shafacangdu / 10 / 2) + (jicouwidth / 10) + 5));
                    }
                }
                shafaDian = new Vector2(shafaMovePositon.x, shafaMovePositon.y);
                // The offset from the wall is half the sofa depth (integer division, so 905 gives
                // 45), plus the full "沙发背景墙" thickness when that product exists.
                float width = shafakuandu / 10 / 2;

                if (shafa_qiang_width > 0)
                    width += (shafa_qiang_width) / 10;
                shafaMovePositon = GetStartPointExtendPointInRoom(shafaMovePositon, shafaQiangBp, width);

                RoomProductDto rpd_shafa = createMainProDto(shafaMovePositon, shafa, wallangel);
                createProductsOnTheMainProduct(shafa, rpd_shafa);
                // The background piece sits on the wall point at half its own thickness. It uses
                // the raw wall angle, without the clockwise turn applied to wallangel.
                if (shafa_bg != null)
                {
                    Vector2 _position1 = GetStartPointExtendPointInRoom(shafaDian, shafaQiangEp, shafa_qiang_width / 10 / 2);
                    float _wallAngle1 = ShareMethods.GetWallAngle(shefaqiangDto);
                    CreateZaoXingQiangOrChuangLianDto(_position1, shafa_bg, shefaqiangDto, _wallAngle1);
                }

                createMainProAroundShiPin(shafa, rpd_shafa, 150);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create bianzhuo");

            //开始创建边机
            if (create_bianzhuo && caji != null)  // 第一个边机
            {

                // Placed half the sofa length plus half a side-table length from shafaDian toward
                // the begin point, e.g. 110 + 25 = 135 for 2200 and 500. It is set back from the
                // wall by the same distance as the sofa.
                Vector2 _bianzhuomove = Vector2.MoveTowards(shafaDian, shafaQiangBp, (shafacangdu / 10 / 2) + (jicouwidth / 10 / 2));
                float width = shafakuandu / 10 / 2;

                if (shafa_qiang_width > 0)
                    width += (shafa_qiang_width) / 10;
                _bianzhuomove = GetStartPointExtendPointInRoom(_bianzhuomove, shafaQiangEp, width);
                RoomProductDto rpd_bianzhuo = createMainProDto(_bianzhuomove, caji, wallangel);
                createProductsOnTheMainProduct(caji, rpd_bianzhuo);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create bianzhuo2");
            //开始创建边机
            if (create_bianzhuo2 && caji != null)  // 第二个边机
            {
                // Mirror of the first side table toward the end point, placed only when the length
                // test allowed two.
                Vector2 _bianzhuo2move = Vector2.MoveTowards(shafaDian, shafaQiangEp, (shafacangdu / 10 / 2) + (jicouwidth / 10 / 2));
                float width = shafakuandu / 10 / 2;

                if (shafa_qiang_width > 0)
                    width += (shafa_qiang_width) / 10;

                _bianzhuo2move = GetStartPointExtendPointInRoom(_bianzhuo2move, shafaQiangEp, width);
                RoomProductDto rpd_bianzhuo = createMainProDto(_bianzhuo2move, caji, wallangel);
                createProductsOnTheMainProduct(caji, rpd_bianzhuo);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create caji");
            if (create_caji && biaozhuo_shafa_L != null)  // 沙发中间的茶几
            {

                Vector2 _zhuozimove = Vector2.zero;
                // The setback from the wall is full sofa depth + 30 + half the "茶几" width, plus
                // the background thickness. Example: 900 and 600 give 90 + 30 + 30 = 150.
                float center = shafakuandu / 10 + 30 + chajiwidth / 10 / 2;
                if (shafa_qiang_width > 0)
                    center += (shafa_qiang_width) / 10;

                _zhuozimove = GetStartPointExtendPointInRoom(shafaDian, shafaQiangEp, center);

                RoomProductDto rpd_caji = createMainProDto(_zhuozimove, biaozhuo_shafa_L, wallangel);
                createProductsOnTheMainProduct(biaozhuo_shafa_L, rpd_caji);
                createMainProAroundShiPin(biaozhuo_shafa_L, rpd_caji, 150);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create dianshigui");
            // Stays zero when no cabinet is placed. The dining-table and sideboard steps then
            // compare distances from the origin.
            Vector2 _zhuozimove0 = Vector2.zero;
            // 开始创建电视柜
            if (dianshigui != null && create_shafa && shafa != null && dianshiqiangDto != null)
            {
                // 先获取 电视柜的偏移距离
                float ao = UnityEngine.Vector2.Distance(shafazhonxin, dianShiQiangZhongxinV2) - dianshiqiangwidth / 10 - dianshiguiwidth / 10 / 2;
                // ao is the distance from the segment midpoint to the opposing wall point in plain
                // plan units (not ×10), less the TV background thickness and half the cabinet
                // depth. The sofa background thickness is added back, and ProviderVersion 1 takes
                // off 10 more. Example: 400, background 100, cabinet 450 give 400 − 10 − 22 = 368,
                // applied from shafaDian.
                if (shafa_qiang_width > 0)
                    ao += shafa_qiang_width / 10;
                if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    ao -= 10;
                _zhuozimove0 = GetStartPointExtendPointInRoom(shafaDian, shafaQiangBp, ao);
                // The cabinet is turned 180 degrees from wallangel.
                RoomProductDto rpd_dianshi = createMainProDto(_zhuozimove0, dianshigui, wallangel + 180);

                if (diaoshi_bg != null)
                {
                    // The TV background piece is offset half its thickness from the opposing
                    // wall's projected point and takes the cabinet's angle.
                    Vector2 _position1 = GetStartPointExtendPointInRoom(dianShiQiangZhongxinV2, dianshiqiangDto.MyEPV2(), dianshiqiangwidth / 10 / 2);
                    CreateZaoXingQiangOrChuangLianDto(_position1, diaoshi_bg, dianshiqiangDto, wallangel + 180);
                }

                createProductsOnTheMainProduct(dianshigui, rpd_dianshi);
                createMainProAroundShiPin(dianshigui, rpd_dianshi, 150);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create canzhuo");
            Vector2 _canzhuozhongxin = Vector2.zero;
            // 开始创建餐桌
            if (chanzhuoqiangDto != null && canzhuo != null && create_canzhuo && chanzhuoqiangDto != null)
            {
                Vector2 _canzhuomove = Vector2.zero;
                // zhongxin is the table's setback from the dining wall: half its length plus the
                // "餐厅背景墙" thickness.
                float zhongxin = canzhuolenght / 10 / 2;

                if (canyiqiangwidth > 0)
                    zhongxin += canyiqiangwidth / 10;

                // When the dining wall is the TV wall, the table starts from whichever end is
                // farther from the cabinet point. It then moves sideboard depth + half table width
                // + 80 along the wall. Example: sideboard 450 and table width 900 give 45 + 45 +
                // 80 = 170 from that end.
                if (dianshiqiangDto.gUID == chanzhuoqiangDto.gUID)
                {
                    // 计算餐桌的中心位置
                    if (Vector2.Distance(_zhuozimove0, dianshiqiangDto.MyBPV2()) > Vector2.Distance(_zhuozimove0, dianshiqiangDto.MyEPV2()))
                        _canzhuomove = Vector2.MoveTowards(chanzhuoqiangDto.MyBPV2(), chanzhuoqiangDto.MyEPV2(), (canbianguiwidth / 10) + (canzhuowidth / 10 / 2) + 80);
                    else
                        _canzhuomove = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), (canbianguiwidth / 10) + (canzhuowidth / 10 / 2) + 80);
                }
                else
                {
                    //计算餐桌的中心位置
                    _canzhuomove = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), Vector2.Distance(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2()) / 2 + 80);
                }

                // Otherwise the point is 80 past the wall's midpoint toward its begin point.
                // Vector2.MoveTowards does not overshoot, so on a wall shorter than 160 it stops
                // at the begin point. _canzhuozhongxin keeps this on-wall point for the background
                // piece.
                _canzhuozhongxin = new Vector2(_canzhuomove.x, _canzhuomove.y);

                _canzhuomove = new Vector2(_canzhuomove.x, _canzhuomove.y);

                _canzhuomove = GetStartPointExtendPointInRoom(_canzhuomove, chanzhuoqiangDto.MyEPV2(), zhongxin);

                // The table's angle is the dining wall's angle, turned by 180 when clockwise, plus
                // 90. The dining background below uses the unturned wall angle.
                float wallAngle = ShareMethods.GetWallAngle(chanzhuoqiangDto);
                if (isclockwise)
                    wallAngle += 180;

                RoomProductDto rpd_canzhuo = createMainProDto(_canzhuomove, canzhuo, wallAngle + 90);
                if (canyi_bg_chengshan != null)
                {
                    Vector2 _position2 = GetStartPointExtendPointInRoom(_canzhuozhongxin, chanzhuoqiangDto.MyEPV2(), canyiqiangwidth / 10 / 2);
                    float _wallAngle2 = ShareMethods.GetWallAngle(chanzhuoqiangDto);
                    CreateZaoXingQiangOrChuangLianDto(_position2, canyi_bg_chengshan, chanzhuoqiangDto, _wallAngle2);
                }
                createProductsOnTheMainProduct(canzhuo, rpd_canzhuo);
                createMainProAroundShiPin(canzhuo, rpd_canzhuo, 150);
                //开始布局餐椅,布局的条件是该墙体是否摆放了餐桌
                if (canyi != null && chanzhuoqiangDto != null)
                {
                    AIRoomBuilderBase.TableAroundChairsType _tableType = AIRoomBuilderBase.TableAroundChairsType.CreateLeftRight;
                    // The table angle is folded into 0..180. Within 10 degrees of 0 or 180 it
                    // gives CreateUpDown, otherwise CreateLeftRight. Example: 185 folds to 5
                    // (UpDown), 270 folds to 90 (LeftRight), and -175 folds to 175 (UpDown).
                    float Angles = Mathf.Abs((float)rpd_canzhuo.angle % 180f);
                    if (Angles <= 10 || Angles >= 170)
                        _tableType = AIRoomBuilderBase.TableAroundChairsType.CreateUpDown;
                    createTableAroundChairs(rpd_canzhuo, canyi, _tableType, 100, 100);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create biangui");
            //创建边柜
            Vector2 bian = Vector2.zero;
            // The sideboard needs only a dining wall, not a placed table. dianshiqiangDto is
            // non-null here because a dining wall is chosen only after the opposing wall was
            // found.
            if (canyi_bg != null && chanzhuoqiangDto != null)
            {

                float zhongxin = canbianguilenght / 10 / 2;

                if (canyiqiangwidth > 0)
                    zhongxin += canyiqiangwidth / 10;


                // The end is chosen by comparing the cabinet point with the TV wall's ends, even
                // when the dining wall is another wall. The sideboard then sits half its depth in
                // from the matching end of the dining wall.
                if (Vector2.Distance(_zhuozimove0, dianshiqiangDto.MyBPV2()) > Vector2.Distance(_zhuozimove0, dianshiqiangDto.MyEPV2()))
                    bian = Vector2.MoveTowards(chanzhuoqiangDto.MyBPV2(), chanzhuoqiangDto.MyEPV2(), (canbianguiwidth / 10 / 2));
                else
                    bian = Vector2.MoveTowards(chanzhuoqiangDto.MyEPV2(), chanzhuoqiangDto.MyBPV2(), (canbianguiwidth / 10 / 2));
                bian = new Vector2(bian.x, bian.y);
                // It is set back half its length plus the "餐厅背景墙" thickness, the same rule as the
                // table.
                bian = GetStartPointExtendPointInRoom(bian, chanzhuoqiangDto.MyEPV2(), zhongxin);  // 餐边柜的中心点

                // The rotation is wallangel + 90, so it is based on the wall chosen for the sofa,
                // not on the dining wall.
                RoomProductDto rpd_bian = createMainProDto(bian, canyi_bg, wallangel + 90);
                createProductsOnTheMainProduct(canyi_bg, rpd_bian);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create canzhuoqiang");
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create shafaqiang");
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom CreateMainPro create dianshiqiang");
        }
    }
    /// <summary>
    /// Picks the wall stored as shafaqiangDto and the usable segment on it, returning the segment's
    /// ends and midpoint. How it picks depends on basicsProviderType, and any other type leaves
    /// every output null or zero.
    /// </summary>
    private void GetShaFaQiangGuid(RoomWallDto linchuangqiangjinDto, RoomWallDto linchuangqiangyuanDto, RoomWallDto menQiang, out RoomWallDto shafaqiangDto, out Vector2 shafaQiangBp, out Vector2 shafaQiangEp, out Vector2 shafazhonxin)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid start");
        string shafaquigGUID = null;
        shafaqiangDto = null;
        shafaQiangBp = Vector2.zero;
        shafaQiangEp = Vector2.zero;
        shafazhonxin = Vector2.zero;
        if (ShareMethods.currentProgramData.basicsProviderType == 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 start");
            // Type 1: the MenQiang wall is used when it is one of the two LinChuangQiang walls.
            // Otherwise the longer of those two is used, and a tie goes to the LiChuangJin wall.
            if (menQiang.gUID == linchuangqiangjinDto.gUID || menQiang.gUID == linchuangqiangyuanDto.gUID)
            {
                shafaquigGUID = menQiang.gUID;
            }
            else
            {
                if (linchuangqiangjinDto.WallLength() < linchuangqiangyuanDto.WallLength())
                {
                    shafaquigGUID = linchuangqiangyuanDto.gUID;
                }
                else
                {
                    shafaquigGUID = linchuangqiangjinDto.gUID;
                }
            }
            shafaqiangDto = ShareMethods.GetWallDataByGUID(shafaquigGUID);
            // 判断 沙发墙是不是门墙
            if (shafaquigGUID == menQiang.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 a");
                double _doorDistanceFromStart = 0d;
                double _doorDistanceToEnd = 0d;
                Vector2 _beginPosition = Vector2.zero;
                Vector2 _endPosition = Vector2.zero;
                // On the MenQiang wall the segment is cut at a door, treating distanceFromStart as
                // the door centre and the first originalSize part /10 as its width; the longer
                // side is kept. Example: wall 500, door at 400, width 900: 400 > 100, so the
                // segment runs from the begin point to 355. A door at 100 instead gives 145 to the
                // end.
                if (menQiang.WallDoorList != null && menQiang.WallDoorList.Count > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 b");
                    foreach (RoomWallDoorDto _door in menQiang.WallDoorList)
                    {
                        if (_door != null && _door.DeleteStatus == 0)// 获得门的特别距离
                        {
                            RoomPointDto _roomPoint1 = null;
                            RoomPointDto _roomPoint2 = null;
                            _doorDistanceFromStart = _door.distanceFromStart;
                            string[] doorSizes = _door.originalSize.Split('_');
                            float doorWidth = (float.Parse(doorSizes[0])) / 10f;
                            ShareMethods.GetWallBeginAndEndPoint(menQiang, out _roomPoint1, out _roomPoint2);
                            if (_roomPoint1 != null && _roomPoint2 != null)
                            {
                                _beginPosition = new Vector2((float)_roomPoint1.x, (float)_roomPoint1.y);
                                _endPosition = new Vector2((float)_roomPoint2.x, (float)_roomPoint2.y);
                                float _length = Vector2.Distance(_beginPosition, _endPosition);
                                _doorDistanceToEnd = _length - _doorDistanceFromStart;
                                if (_doorDistanceFromStart > _doorDistanceToEnd)
                                {
                                    shafaQiangBp = _beginPosition;
                                    shafaQiangEp = Vector2.MoveTowards(_beginPosition, _endPosition, (float)_doorDistanceFromStart - doorWidth / 2);
                                }
                                else
                                {
                                    shafaQiangBp = Vector2.MoveTowards(_beginPosition, _endPosition, (float)_doorDistanceFromStart + doorWidth / 2);
                                    shafaQiangEp = _endPosition;
                                }
                                float _longOfShafaQiang = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                                shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, _longOfShafaQiang / 2);
                            }
                            // Only the first live door (DeleteStatus 0) is used. If the wall has
                            // no live door, or its endpoints do not resolve, the segment stays
                            // zero.
                            break;
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 c");
                // Any other chosen wall is used end to end.
                Vector2 _beginPosition = Vector2.zero;
                Vector2 _endPosition = Vector2.zero;
                RoomPointDto _roomPoint1 = null;
                RoomPointDto _roomPoint2 = null;
                ShareMethods.GetWallBeginAndEndPoint(shafaqiangDto, out _roomPoint1, out _roomPoint2);
                if (_roomPoint1 != null && _roomPoint2 != null)
                {
                    _beginPosition = new Vector2((float)_roomPoint1.x, (float)_roomPoint1.y);
                    _endPosition = new Vector2((float)_roomPoint2.x, (float)_roomPoint2.y);
                    shafaQiangBp = _beginPosition;
                    shafaQiangEp = _endPosition;
                    float _longOfShafaQiang = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                    shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, _longOfShafaQiang / 2);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 1 end");
        }
        else if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 start");
            // Type 2 works from the MenQiang wall's neighbours in the drawing engine. If the next
            // wall is a LinChuangQiang wall, the longer of next and previous is used (tie: next).
            // Else, if the previous wall is one, the shorter is used (tie: previous). Otherwise
            // the longer LinChuangQiang wall is used (tie: LiChuangYuan).
            GaiaWall menQian = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(menQiang.gUID);
            RoomWallDto lastWall = ShareMethods.GetWallDataByGUID(menQian.GetLastWall().GUID);
            RoomWallDto nextWall = ShareMethods.GetWallDataByGUID(menQian.GetNextWall().GUID);
            if (nextWall.gUID == linchuangqiangjinDto.gUID || nextWall.gUID == linchuangqiangyuanDto.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 a");
                if (nextWall.WallLength() < lastWall.WallLength())
                {
                    shafaquigGUID = lastWall.gUID;
                }
                else
                {
                    shafaquigGUID = nextWall.gUID;
                }
            }
            else if (lastWall.gUID == linchuangqiangyuanDto.gUID || lastWall.gUID == linchuangqiangjinDto.gUID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 b");
                if (nextWall.WallLength() < lastWall.WallLength())
                {
                    shafaquigGUID = nextWall.gUID;
                }
                else
                {
                    shafaquigGUID = lastWall.gUID;
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 c");
                if (linchuangqiangjinDto.WallLength() > linchuangqiangyuanDto.WallLength())
                {
                    shafaquigGUID = linchuangqiangjinDto.gUID;
                }
                else
                {
                    shafaquigGUID = linchuangqiangyuanDto.gUID;
                }
            }
            // Under type 2 the whole chosen wall is the segment, whether or not it holds a door.
            shafaqiangDto = ShareMethods.GetWallDataByGUID(shafaquigGUID);
            Vector2 _beginPosition = Vector2.zero;
            Vector2 _endPosition = Vector2.zero;
            RoomPointDto _roomPoint1 = null;
            RoomPointDto _roomPoint2 = null;
            ShareMethods.GetWallBeginAndEndPoint(shafaqiangDto, out _roomPoint1, out _roomPoint2);
            if (_roomPoint1 != null && _roomPoint2 != null)
            {
                _beginPosition = new Vector2((float)_roomPoint1.x, (float)_roomPoint1.y);
                _endPosition = new Vector2((float)_roomPoint2.x, (float)_roomPoint2.y);
                shafaQiangBp = _beginPosition;
                shafaQiangEp = _endPosition;
                float _longOfShafaQiang = Vector2.Distance(shafaQiangBp, shafaQiangEp);
                shafazhonxin = Vector2.MoveTowards(shafaQiangBp, shafaQiangEp, _longOfShafaQiang / 2);
            }
            ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetShaFaQiangGuid type 2 end");
        }
    }
    /// <summary>
    /// Finds the first wall in WallGUIDList that is in the same orientation class as the sofa wall
    /// and onto which the sofa midpoint projects (iscl_s true). It returns that wall and the
    /// projected point, or leaves the outputs null and zero when none qualifies.
    /// </summary>
    private void GetDianShiQiangGuid(string shafaqiangGuid, string chuangqiangGUID, Vector2 shafaQiangBp, Vector2 shafaQiangEp, Vector2 shafazhonxin, out string dianshiqiangGuid, out RoomWallDto dianshiqiangDto, out Vector2 dianShiQiangZhongxinV2)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid start");
        bool iscl_s = false;
        bool quedingdianshiqiang = false;
        dianshiqiangGuid = null;
        dianshiqiangDto = null;
        dianShiQiangZhongxinV2 = Vector2.zero;
        RoomWallDto shefaqiangDo = ShareMethods.GetWallDataByGUID(shafaqiangGuid);

        // The orientation class holds when the absolute angle, truncated to int, is below 45,
        // strictly between 135 and 225, or above 315. Exactly 45, 135, 225 and 315 fall outside.
        // For example, 180 is in the class and 90 is not.
        int shafa_qiang_angle = Mathf.Abs((int)ShareMethods.GetWallAngle(shefaqiangDo));
        if (shafa_qiang_angle < 45 || (shafa_qiang_angle < 225 && shafa_qiang_angle > 135) || shafa_qiang_angle > 315)
        {
            quedingdianshiqiang = true;
        }

        foreach (string _wallGUID in mAddRoomDto.WallGUIDList)
        {
            // Skips the sofa wall, the ChuangQiang wall, deleted walls and walls whose points do
            // not resolve.
            if (_wallGUID != shafaqiangGuid && _wallGUID != chuangqiangGUID)
            {
                RoomWallDto _wall = ShareMethods.GetWallDataByGUID(_wallGUID);
                if (_wall != null)
                {
                    if (_wall.DeleteStatus == 1)
                        continue;
                    RoomPointDto _roomPoint1 = ShareMethods.GetPointDataByGUID(_wall.BeginPointGUID);
                    RoomPointDto _roomPoint2 = ShareMethods.GetPointDataByGUID(_wall.EndPointGUID);
                    if (_roomPoint1 != null && _roomPoint2 != null)
                    {
                        Vector2 _beginPosition = new Vector2((float)_roomPoint1.x, (float)_roomPoint1.y);
                        Vector2 _endPosition = new Vector2((float)_roomPoint2.x, (float)_roomPoint2.y);
                        bool isTrue = false;
                        RoomWallDto _roomWall = ShareMethods.GetWallDataByGUID(_wallGUID);
                        int wall_angle = Mathf.Abs((int)ShareMethods.GetWallAngle(_roomWall));
                        if (wall_angle < 45 || (wall_angle < 225 && wall_angle > 135) || wall_angle > 315)
                        {
                            isTrue = true;
                        }
                        // A candidate qualifies only when it and the sofa wall are both in the
                        // class or both outside it.
                        if (quedingdianshiqiang && isTrue)
                        {
                            Vector2 current = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(_beginPosition, _endPosition, shafazhonxin, out iscl_s);
                            if (iscl_s)
                            {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                                dianshiqiangGuid = _wallGUID;
                                dianShiQiangZhongxinV2 = current;
                                // The projection is recomputed from the wall's own MyBPV2/MyEPV2
                                // points, and that result replaces the first.
                                Vector2 _fuzhicurrent = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out iscl_s);
                                dianShiQiangZhongxinV2 = _fuzhicurrent;
                                break;
                            }
                        }
                        else if (!quedingdianshiqiang && !isTrue)
                        {
                            Vector2 current = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(_beginPosition, _endPosition, shafazhonxin, out iscl_s);
                            if (iscl_s)
                            {
                                dianshiqiangDto = ShareMethods.GetWallDataByGUID(_wallGUID);
                                dianshiqiangGuid = shefaqiangDo.gUID;
                                dianShiQiangZhongxinV2 = current;
                                Vector2 _fuzhicurrent = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(dianshiqiangDto.MyBPV2(), dianshiqiangDto.MyEPV2(), shafazhonxin, out iscl_s);
                                dianShiQiangZhongxinV2 = _fuzhicurrent;
                                break;
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("Builder Livingroom GetDianShiQiangGuid end");
    }
    /// <summary>
    /// Chooses the dining wall or leaves the output null. Lengths here are plain plan distances (no
    /// ×10), compared with 500 and 300.
    /// </summary>
    private void GetCanZhuoQiangGuid(Vector2 shafaBP, Vector2 shafaEP, RoomWallDto shafaqiangDto, RoomWallDto dianshiqiangDto, RoomWallDto chuangqiangDto, RoomWallDto menqiangDto, out RoomWallDto chanzhuoqiangDto)
    {
        chanzhuoqiangDto = null;
        //判断，进入电视墙，要考虑沙发墙的空间
        // 沙发墙的长度与电视柜子的宽度
        float shafaqiangchang = Vector2.Distance(shafaBP, shafaEP);
        // 这种情况下电视墙也会布置一个柜子，所以也不能作为游离位置布置餐桌
        if (shafaqiangchang > 500f && dianshiqiangDto.WallLength() > 500)
        {
            // When both lengths exceed 500, the TV wall is used unless the segment is longer and
            // the sofa wall is the MenQiang wall. Example: segment 600 and TV wall 550 on a sofa
            // wall other than MenQiang give the TV wall.
            if (shafaqiangchang > dianshiqiangDto.WallLength())
            {
                if (shafaqiangDto.gUID != menqiangDto.gUID)
                    chanzhuoqiangDto = dianshiqiangDto;
            }
            else
            {
                chanzhuoqiangDto = dianshiqiangDto;
            }
        }
        else
        {
            // Otherwise the candidate is a wall joined end-to-begin or begin-to-end with the sofa
            // wall, longer than 300, and not the sofa, ChuangQiang or TV wall. The loop does not
            // stop early, so the last such wall in WallGUIDList wins.
            foreach (string wallGUID in mAddRoomDto.WallGUIDList)//墙体
            {
                if (wallGUID != shafaqiangDto.gUID && wallGUID != chuangqiangDto.gUID && wallGUID != dianshiqiangDto.gUID)
                {
                    RoomWallDto walldto = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (shafaqiangDto.EndPointGUID == walldto.BeginPointGUID || shafaqiangDto.BeginPointGUID == walldto.EndPointGUID)
                    {
                        if (walldto.WallLength() > 300)
                            chanzhuoqiangDto = walldto;
                    }
                }
            }
        }
    }
}
