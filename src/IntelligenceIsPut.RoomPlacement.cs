/*
 * Fills the room that was last clicked with the products of an AI room layout. loadProduct copies
 * the layout's room type, style and name onto that room and clears the room's products. It then
 * runs a bedroom, DrawingRoom or Restaurant pass, or both the DrawingRoom and Restaurant passes
 * for type code "110", chosen by the type code. Each pass first copies model sizes, divided by 10,
 * into shared fields, then picks one product per category through
 * getProductsByCategoryNameFromProList and places it, in a fixed order. createYiGuiByProducts must
 * run before createChuangByProducts because it sets the flags and wall offsets that the bed
 * placement reads. Requested IDs that never reach createProductIDs end up in NocreateProductIDs.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public partial class IntelligenceIsPut : MonoBehaviour {
    public void loadProduct(string AIRoomGUID)
    {
        // Snapshots the current program data as JSON before anything in the room changes, so
        // oldHouseJson holds the state from before this layout is applied.
        oldHouseJson = JsonMapper.ToJson(ShareMethods.currentProgramData);
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct AIRoomGUID : "+AIRoomGUID);
        CUserInterface.fnSetLoading("1");

        // The layout is looked up by the given GUID, but the room it is applied to is the one
        // named by ShareMethods.currentClickRoomGUID, not one taken from the layout.
        MyDBAIRoomData AIRoomData = CSencesController.Instance.fnGetAIRoomData(AIRoomGUID);
        weldeFenRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        // When either lookup fails, the room is left untouched; only the JSON snapshot, the log
        // entry and the loading state above have been set.
        if (weldeFenRoomDto==null|| AIRoomData==null) {
            return;
        }
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            // The field is set to "1" on every platform except iOS; on iOS it keeps its current
            // value.
            IsApplyNoopsuchePut = "1";
        }
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 11");
        // The numeric room type becomes the string that is compared against "100", "101", "102"
        // and "110" below. For example, RoomType 101 gives "101" and selects the aLivingRoom and
        // intelligencelsPutDrawingRoom branch.
        weldeFenRoomDto.romeTypeCode = "" + AIRoomData.RoomType;
        weldeFenRoomDto.roomStyleID = AIRoomData.StyleID;
        string roomname = null;
        // The display name arrives through the out parameter. It is written to the room data and,
        // when one exists, to the NameLabel UILabel of the selected room object.
        ShareMethods.shareMethods.Returnroomproperties(AIRoomData.RoomType, out roomname);
        weldeFenRoomDto.name = roomname;
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 11 aa");
        // The label update is skipped when no room is selected, when the room has no NameLabel
        // child, or when that child has no UILabel component.
        if (DrawRoomScript.drawRoomScript.currentChooseRoom != null && DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel") != null)
        {
            GameObject nameLable = DrawRoomScript.drawRoomScript.currentChooseRoom.transform.Find("NameLabel").gameObject;
            if (nameLable.GetComponent<UILabel>() != null)
                nameLable.GetComponent<UILabel>().text = roomname;
        }
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 11 bb");
        if (DrawRoomScript.drawRoomScript.IsAreaShow)
        {
            DrawRoomScript.drawRoomScript.ShowAreaRulers();
        }
        if (DrawRoomScript.drawRoomScript.IsAreaShow)
        {
            DrawRoomScript.drawRoomScript.ShowAreaRulers();
        }
        weldeFenRoomDto.AIRoomID = AIRoomData.GUID;
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct 22");
        // Split keeps empty entries and does not trim them, so "a,,b" yields three IDs, one of
        // them empty, and " b" keeps its space. Each entry is still checked against
        // createProductIDs at the end.
        string[] productIDs = AIRoomData.ProductIDs.Split(',');
        List<string> productIDList = new List<string>(productIDs);
        // Both ID lists are shared fields. They are emptied before any pass runs because the
        // create methods add to createProductIDs, and the loop at the end builds
        // NocreateProductIDs from it.
        NocreateProductIDs.Clear();
        createProductIDs.Clear();
        // The room's existing products are cleared before any new one is placed, so the layout
        // replaces the room contents rather than adding to them.
        FastLoadShowRoom.current.ClearChooseRoomAllProduct(weldeFenRoomDto);

        List<Products> _list = CSencesController.Instance.fnGetProductsByProductIDs(productIDList);
        // Each branch first makes a call that takes no arguments and then runs its pass; the
        // passes read shared wall GUID fields such as chuangtouqiang, dianshiqiang and
        // cantingbeijingqiang. Any type code other than these four runs no pass, so every
        // requested ID lands in NocreateProductIDs.
        if (weldeFenRoomDto.romeTypeCode == "100")
        {
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct weldeFenRoomDto.romeTypeCode == 100");
            rectangularBedroom();
            intelligencelsPutBedroom(productIDList, _list, weldeFenRoomDto);
        }
        else if (weldeFenRoomDto.romeTypeCode == "101")
        {
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct weldeFenRoomDto.romeTypeCode == 101");
            aLivingRoom();
            intelligencelsPutDrawingRoom(productIDList, _list, weldeFenRoomDto);
        }
        else if (weldeFenRoomDto.romeTypeCode == "102")
        {
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct weldeFenRoomDto.romeTypeCode == 102");
            setRestaurantWallName();
            intelligencelsPutRestaurant(productIDList, _list, weldeFenRoomDto);
        }
        else if (weldeFenRoomDto.romeTypeCode == "110")
        {
            ShareMethods.shareMethods.AddLogStrMessage("loadProduct weldeFenRoomDto.romeTypeCode == 110");
            // Type "110" runs both passes over the same product list. Both passes place floor,
            // wallpaper, skirting and wall tile categories. The DrawingRoom pass skips the curtain
            // for this type, so only the Restaurant pass places it.
            setGuestRestaurantName();
            intelligencelsPutDrawingRoom(productIDList, _list, weldeFenRoomDto);
            intelligencelsPutRestaurant(productIDList, _list, weldeFenRoomDto);
        }
        // An ID counts as created if any pass recorded it, whatever its category. An ID that is
        // listed twice and not created is added here twice.
        foreach (string pid in productIDList)
        {
            if (!createProductIDs.Contains(pid)) {
                NocreateProductIDs.Add(pid);
            }
        }

        List<ProductDtos> _productList = null;
        // Runs only after every placement has finished and NocreateProductIDs is complete.
        CHouse3D.cHouse3D.GetProductAndWuCaiList(weldeFenRoomDto, out _productList);
        ShareMethods.shareMethods.AddLogStrMessage("loadProduct end");
    }
    /// <summary>
    /// Dining pass. A first loop copies model sizes into shared fields, then the calls below place
    /// one product per category in the order written, chairs before the table. Each
    /// getProductsByCategoryNameFromProList call returns a single Products or null, so at most one
    /// product of each category is placed by this pass.
    /// </summary>
    private void intelligencelsPutRestaurant(List<string> productIDs, List<Products> _test, RoomDto cRoom)
    {
        // These size fields are written only when a matching product is present, and neither this
        // method nor loadProduct resets them, so a value from an earlier load stays when the list
        // has no such product.
        foreach (Products pro in _test)
        {
            // Only the first model is read; a product with an empty ModelList is skipped, as
            // getProductsByCategoryNameFromProList skips it for placement.
            if (pro.categoryName == "餐桌" && pro.ModelList.Count > 0)
            {
                ProductModels prom = pro.ModelList[0];
                // Example: a first model with Weight 1200 and Length 800 gives canzhuoW 120 and
                // canzhuoL 80. Every size field in this file uses the same division by 10.
                canzhuoW = ((float)prom.Weight) / 10;
                canzhuoL = ((float)prom.Length) / 10;
            }
            if (pro.categoryName == "餐边柜/餐车" && pro.ModelList.Count > 0)
            {
                ProductModels prom = pro.ModelList[0];
                canbianguiW = ((float)prom.Weight) / 10;
                canbianguiL = ((float)prom.Length) / 10;
            }
            // With several models, the last one wins.
            if (pro.categoryName == "餐厅背景墙") {
                if (pro.ModelList.Count > 0)
                {
                    foreach (ProductModels prom in pro.ModelList)
                    {
                        cantingzaoxingqiangW = ((float)prom.Weight) / 10;
                    }
                }
            }
        }

        Products pros = getProductsByCategoryNameFromProList("餐椅", _test);
        if (pros != null)
        {
            createCanYiByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("餐桌", _test);
        if (pros != null)
        {
            createCanZhuoByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("餐边柜/餐车", _test);
        if (pros != null)
        {
            createcanbianguiByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("餐厅背景墙", _test);
        if (pros != null)
        {
            // The dining feature wall product is put on the wall whose GUID is held in
            // cantingbeijingqiang.
            createZaoXingQiangByProducts(pros, cRoom, cantingbeijingqiang);
        }

        // Both floor categories go through createDiZahuanByProducts. When the list holds both,
        // both calls run and the "地砖" product is applied second.
        pros = getProductsByCategoryNameFromProList("地板", _test);
        if (pros != null)
        {
            createDiZahuanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地砖", _test);
        if (pros != null)
        {
            createDiZahuanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("墙纸", _test);
        if (pros != null)
        {
            createWallByProducts(pros, cRoom);
            // This add is not guarded by Contains, unlike the adds in createYiGuiByProducts and
            // createChuangByProducts, so the ID can appear more than once. The final loop in
            // loadProduct only tests membership, so repeats there change nothing.
            createProductIDs.Add(pros.ID);
        }

        pros = getProductsByCategoryNameFromProList("踢脚线", _test);
        if (pros != null)
        {
            createTiJiaoXianProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("墙砖", _test);
        if (pros != null)
        {
            createWallByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("窗帘", _test);
        if (pros != null)
        {
            createChuangLianByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("吊灯", _test);
        if (pros != null)
        {
            createDiaoDengByProducts(pros, cRoom);
        }
    }
    /// <summary>
    /// Bedroom pass. The size loop below takes the last model of each matching product, and so the
    /// values of the last matching product in the list. The wardrobe and the bed are then placed
    /// first because they decide the layout flags; walls, floors, lamps and the curtain follow, and
    /// the headboard feature wall comes last.
    /// </summary>
    private void intelligencelsPutBedroom(List<string> productIDs, List<Products> _test, RoomDto cRoom)
    {
        foreach (Products pro in _test)
        {
            if (pro.categoryName == "衣柜" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    // With several models or several wardrobe products, the last one processed
                    // wins. For example, models of Length 1000 and then 1200 leave yiguiL at 120.
                    yiguiW = ((float)prom.Weight) / 10;
                    yiguiL = ((float)prom.Length) / 10;
                }
            }
            if (pro.categoryName == "床" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    chuangL = ((float)prom.Length) / 10;
                }
            }
            // Both blocks for this category read the same models. Together they set chuangtouguiL,
            // chuangtouguiW and chuangtouguiH from the last model.
            if (pro.categoryName == "床头柜" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    chuangtouguiL = ((float)prom.Length) / 10;
                    chuangtouguiW = ((float)prom.Weight) / 10;
                }
            }
            if (pro.categoryName == "床头柜" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    chuangtouguiH = ((float)prom.Height) / 10;
                }
            }
            if (pro.categoryName == "窗帘" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    chuanglianW = ((float)prom.Weight) / 10;
                }
            }
            if (pro.categoryName == "卧室床头墙" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    // ischuangtouqiang is only ever set to true in this method. A bedroom without
                    // this category keeps whatever value the field already had.
                    ischuangtouqiang = true;
                    // createChuangByProducts later shifts the bed away from the headboard wall in
                    // 3D by this width plus 5.
                    chuangtouzaoxingqiangW = ((float)prom.Weight) / 10;
                }
            }
        }

        // The order matters here. createYiGuiByProducts sets NocreateYigui, NocreateChuang,
        // createChuangTouGui, createChuangTouGui2 and NocreateChuangTouGui, and
        // createChuangByProducts reads them right after. The wardrobe checks use the chuangL value
        // from the loop above.
        Products pros = getProductsByCategoryNameFromProList("衣柜", _test);
        if (pros != null)
        {
            createYiGuiByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("床", _test);
        if (pros != null)
        {
            createChuangByProducts(pros, cRoom);
        }

        // The bedside tables are placed after the bed, which has by then set createBianZhuo and
        // _createChuang.
        pros = getProductsByCategoryNameFromProList("床头柜", _test);
        if (pros != null)
        {
            createChuangTouGuiByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地板", _test);
        if (pros != null)
        {
            createDiZahuanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地砖", _test);
        if (pros != null)
        {
            createDiZahuanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地毯/地垫", _test);
        if (pros != null)
        {
            createDiTanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("台灯", _test);
        if (pros != null)
        {
            createTaiDengByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("床品/床垫", _test);
        if (pros != null)
        {
            createChangPinByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("墙砖", _test);
        if (pros != null)
        {
            createWallByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("墙纸", _test);
        if (pros != null)
        {
            createWallByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("踢脚线", _test);
        if (pros != null)
        {
            createTiJiaoXianProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("吊灯", _test);
        if (pros != null)
        {
            createDiaoDengByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("窗帘", _test);
        if (pros != null)
        {
            createChuangLianByProducts(pros, cRoom);
        }

        // The headboard feature wall is placed last, on chuangtouqiang. Its width was already read
        // in the loop above and used for the bed's 3D offset.
        pros = getProductsByCategoryNameFromProList("卧室床头墙", _test);
        if (pros != null)
        {
            createZaoXingQiangByProducts(pros, cRoom, chuangtouqiang);
        }


    }
    /// <summary>
    /// DrawingRoom pass, also run for type "110". It reads the sizes of the TV cabinet, TV wall and
    /// sofa wall, then places cabinets, rug, floors, wall coverings, skirting, the two feature
    /// walls and the pendant lamp. The curtain is placed only for type "101".
    /// </summary>
    private void intelligencelsPutDrawingRoom(List<string> productIDs, List<Products> _test, RoomDto cRoom)
    {
        foreach (Products pro in _test)
        {
            if (pro.categoryName == "电视柜" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    dianshiguiW = ((float)prom.Weight) / 10;
                    dianshiguiL = ((float)prom.Length) / 10;
                }
            }
            if (pro.categoryName == "电视背景墙" && pro.ModelList.Count > 0)
            {
                ProductModels prom = pro.ModelList[0];
                // dianshizaoxingqiangW is filled only while it is 0, so the first TV wall product
                // with a non-zero Weight sets it; Weights of 300 and then 500 give 30. Neither
                // loadProduct nor this method resets it, so a non-zero value from an earlier load
                // is kept.
                if (dianshizaoxingqiangW == 0)
                {
                    dianshizaoxingqiangW = ((float)prom.Weight) / 10;
                }
            }
            if (pro.categoryName == "沙发墙" && pro.ModelList.Count > 0)
            {
                foreach (ProductModels prom in pro.ModelList)
                {
                    shafazaoxingqiangW = ((float)prom.Weight) / 10;
                }
            }
        }

        // "地柜" and "电视柜" both go through createDianShiGuiByProducts, so a list that holds both
        // places both.
        Products pros = getProductsByCategoryNameFromProList("地柜", _test);
        if (pros != null)
        {
            createDianShiGuiByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("电视柜", _test);
        if (pros != null)
        {
            createDianShiGuiByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地毯/地垫", _test);
        if (pros != null)
        {
            createDiTanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地板", _test);
        if (pros != null)
        {
            createDiZahuanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("地砖", _test);
        if (pros != null)
        {
            createDiZahuanByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("墙纸", _test);
        if (pros != null)
        {
            createWallByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("踢脚线", _test);
        if (pros != null)
        {
            createTiJiaoXianProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("墙砖", _test);
        if (pros != null)
        {
            createWallByProducts(pros, cRoom);
        }

        pros = getProductsByCategoryNameFromProList("电视背景墙", _test);
        if (pros != null)
        {
            createZaoXingQiangByProducts(pros, cRoom, dianshiqiang);
        }

        pros = getProductsByCategoryNameFromProList("沙发墙", _test);
        if (pros != null)
        {
            // Falls back to shafaqiang2 when shafaqiang is null. If both are null, null is passed
            // to the create method.
            string _shafaqiang = null;
            if (shafaqiang != null)
            {
                _shafaqiang = shafaqiang;
            }
            else
            {
                _shafaqiang = shafaqiang2;
            }
            createZaoXingQiangByProducts(pros, cRoom, _shafaqiang);
        }

        pros = getProductsByCategoryNameFromProList("吊灯", _test);
        if (pros != null)
        {
            // This pass places the pendant lamp with createDiaoDengByProductskeTing, where the
            // other two passes use createDiaoDengByProducts.
            createDiaoDengByProductskeTing(pros, cRoom);
        }
        // Checks the shared weldeFenRoomDto rather than cRoom; loadProduct passes the same object
        // as cRoom. For type "110" the curtain is placed by the Restaurant pass that runs next.
        if (weldeFenRoomDto.romeTypeCode == "101")
        {
            pros = getProductsByCategoryNameFromProList("窗帘", _test);
            if (pros != null)
            {
                createChuangLianByProducts(pros, cRoom);
            }
        }
    }

    /// <summary>
    /// Places the wardrobe and sets the layout flags for the bed. It checks the wardrobe wall
    /// length against wardrobe and bed length, and the headboard wall length headboardWallLength
    /// against yiguiW + chuangL plus 60 or 120.
    /// </summary>
    private void createYiGuiByProducts(Products pros, RoomDto cRoom)
    {
        if (pros.ModelList.Count > 0)
        {
            // Each model repeats the whole check and placement, and every return below ends the
            // loop for all remaining models.
            foreach (ProductModels prom in pros.ModelList)
            {
                string wallGUID = null;
                // Rectangular rooms use menqiang as the wall the wardrobe stands on; other rooms
                // use yiguiqiang.
                if (!isRectangle)
                {
                    wallGUID = yiguiqiang;
                }
                else
                {
                    wallGUID = menqiang;
                }
                // With no wall, no wardrobe is placed. createChuangByProducts then runs its
                // createChuangTouGui2 block and its NocreateYigui block; for a 400 headboard wall
                // and yiguiW 60, the bed centre ends 170 from one end.
                if (wallGUID==null)
                {
                    NocreateYigui = true;
                    createChuangTouGui2 = true;
                    return;
                }
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                RoomPointDto p2 = null; RoomPointDto p1 = null;
                // The first out value lands in p2, the same slot the headboard call below names
                // Begin. So v1 is built from p2 and v2 from p1, and d is the distance between the
                // two points.
                ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out p2, out p1);

                if (p2 != null && p1 != null)
                {
                    Vector2 v1 = new Vector2((float)p2.x, (float)p2.y);
                    Vector2 v2 = new Vector2((float)p1.x, (float)p1.y);
                    float d = Vector2.Distance(v1, v2);
                    float fsetOfLineStartingPoint = 0;

                    // If the headboard wall's two points are not both found, no flag is set and no
                    // wardrobe is placed.
                    RoomWallDto headboardWallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                    RoomPointDto headboardWallBeginDto = null; RoomPointDto headboardWallEndDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(headboardWallDto, out headboardWallBeginDto, out headboardWallEndDto);
                    if (headboardWallBeginDto != null && headboardWallEndDto != null)
                    {
                        Vector2 headboardWallStart = new Vector2((float)headboardWallBeginDto.x, (float)headboardWallBeginDto.y);
                        Vector2 headboardWallEnd = new Vector2((float)headboardWallEndDto.x, (float)headboardWallEndDto.y);
                        float headboardWallLength = Vector2.Distance(headboardWallStart, headboardWallEnd);
                        // A wall shorter than the wardrobe's length sets NocreateYigui; the third
                        // headboard branch below can clear it again.
                        if (d<yiguiL) {
                            NocreateYigui = true;
                        }
                        // NocreateChuang compares this wall's length with chuangL, the value read
                        // by the bedroom pass loop, and makes createChuangByProducts skip the bed.
                        if (d < chuangL)
                        {
                            NocreateChuang = true;
                        }
                        // Example: yiguiW 60 and chuangL 200 give a threshold of 260. If
                        // headboardWallLength > 380, two bedside tables fit; between 320 and 380,
                        // one fits; between 260 and 320, none fit. A headboardWallLength exactly on
                        // a boundary matches no branch.
                        if (headboardWallLength> yiguiW + chuangL + 120)
                        {
                            createChuangTouGui2 = true;
                        }
                        else if (headboardWallLength > yiguiW + chuangL + 60 && headboardWallLength < yiguiW + chuangL + 120)
                        {
                            createChuangTouGui = true;
                        }
                        else if (headboardWallLength > yiguiW + chuangL && headboardWallLength < yiguiW + chuangL + 60)
                        {
                            NocreateChuangTouGui = true;
                            NocreateYigui = false;
                        }
                        else if (headboardWallLength > chuangL && headboardWallLength < yiguiW + chuangL) {
                            NocreateChuangTouGui = true;
                            return;
                        }
                        // The wardrobe is placed only when a bedside table flag is true; the third
                        // branch above sets neither of them in this call.
                        if (createChuangTouGui || createChuangTouGui2)
                        {
                            // The offset stays 0 unless a corner is shared as tested here, using
                            // Unity's approximate Vector2 equality. Example: d 400 and model
                            // Length 1200 give 400 − 60 = 340, so moving 340 from one end leaves
                            // the wardrobe centre 60 from the other end, half its length.
                            if (v1 == headboardWallEnd)
                            {
                                fsetOfLineStartingPoint = d - ((float)prom.Length) / 10 / 2;
                            }
                            if (v2 == headboardWallStart)
                            {
                                fsetOfLineStartingPoint = d - ((float)prom.Length) / 10 / 2;
                            }
                            RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto windowWallBeginDto = null; RoomPointDto windowWallEndDto = null;
                            ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out windowWallBeginDto, out windowWallEndDto);
                            if (windowWallBeginDto != null && windowWallEndDto != null)
                            {
                                Vector2 windowWallStart = new Vector2((float)windowWallBeginDto.x, (float)windowWallBeginDto.y);
                                Vector2 windowWallEnd = new Vector2((float)windowWallEndDto.x, (float)windowWallEndDto.y);
                                // isTersect is a shared field that this block can only set to
                                // true. It picks the end that the offset is measured from.
                                if (windowWallStart == headboardWallEnd || headboardWallStart == windowWallEnd)
                                {
                                    isTersect = true;
                                }
                            }
                            // With more than 4 walls, the wardrobe wall's corners decide which end
                            // to measure from. A match of wardrobeWallStart with headboardWallEnd is
                            // checked after the wardrobeWallEnd match, so it overrides it.
                            if (cRoom.WallGUIDList.Count > 4)
                            {
                                RoomWallDto wardrobeWallDto = ShareMethods.GetWallDataByGUID(yiguiqiang);
                                RoomPointDto wardrobeWallBeginDto = null; RoomPointDto wardrobeWallEndDto = null;
                                ShareMethods.GetWallBeginAndEndPoint(wardrobeWallDto, out wardrobeWallBeginDto, out wardrobeWallEndDto);
                                if (wardrobeWallBeginDto != null && wardrobeWallEndDto != null)
                                {
                                    Vector2 wardrobeWallStart = new Vector2((float)wardrobeWallBeginDto.x, (float)wardrobeWallBeginDto.y);
                                    Vector2 wardrobeWallEnd = new Vector2((float)wardrobeWallEndDto.x, (float)wardrobeWallEndDto.y);
                                    if (wardrobeWallEnd == headboardWallStart)
                                    {
                                        isTersect = true;
                                    }
                                    if (wardrobeWallStart == headboardWallEnd)
                                    {
                                        isTersect = false;
                                    }
                                }

                                // isTersect false measures from v2 toward v1; true measures from
                                // v1 toward v2.
                                if (!isTersect)
                                {
                                    Vector2 newCenter = Vector2.MoveTowards(v2, v1, fsetOfLineStartingPoint);
                                    newCenterV2 = newCenter;
                                }
                                else
                                {
                                    Vector2 newCenter = Vector2.MoveTowards(v1, v2, fsetOfLineStartingPoint);
                                    newCenterV2 = newCenter;
                                }
                                
                            }
                            else
                            {
                                // With four walls or fewer, rectangular rooms choose the starting
                                // end by isQuQidian. Other rooms choose it by isTersect, and when
                                // menqiang and yiguiqiang hold the same GUID, isQuQidian decides
                                // again.
                                if (isRectangle)
                                {
                                    if (!isQuQidian)
                                    {
                                        Vector2 newCenter = Vector2.MoveTowards(v1, v2, fsetOfLineStartingPoint);
                                        newCenterV2 = newCenter;
                                    }
                                    else
                                    {
                                        Vector2 newCenter = Vector2.MoveTowards(v2, v1, fsetOfLineStartingPoint);
                                        newCenterV2 = newCenter;
                                    }
                                }
                                else
                                {
                                    if (!isTersect)
                                    {
                                        Vector2 newCenter = Vector2.MoveTowards(v2, v1, fsetOfLineStartingPoint);
                                        newCenterV2 = newCenter;
                                    }
                                    else
                                    {
                                        if (menqiang== yiguiqiang)
                                        {
                                            if (!isQuQidian)
                                            {
                                                Vector2 newCenter = Vector2.MoveTowards(v1, v2, fsetOfLineStartingPoint);
                                                newCenterV2 = newCenter;
                                            }
                                            else
                                            {
                                                Vector2 newCenter = Vector2.MoveTowards(v2, v1, fsetOfLineStartingPoint);
                                                newCenterV2 = newCenter;
                                            }
                                        }
                                        else
                                        {
                                            Vector2 newCenter = Vector2.MoveTowards(v1, v2, fsetOfLineStartingPoint);
                                            newCenterV2 = newCenter;
                                        }
                                        
                                    }
                                }

                            }
                            // newCenterV2 is a plan point in houseParent's local space. The
                            // temporary GameObject turns it into a world position through
                            // houseParent's transform.
                            Vector3 _pos1 = new Vector3(newCenterV2.x, newCenterV2.y, 0);
                            GameObject build = new GameObject();
                            build.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                            build.transform.localPosition = _pos1;

                            Vector3 _newPosition = new Vector3(build.transform.position.x, build.transform.position.y, build.transform.position.z);
                            _createChuang = _newPosition;
                            // In 3D the floor is found by the name "<room gUID>_3DFloor". RetumPos
                            // receives yiguiW times 10, which restores the raw model value, and
                            // its result is divided by ShareMethods.exceptNum, with plan y mapped
                            // to 3D z and a height of 0.
                            if (ShareMethods.is3D)
                            {
                                GameObject _3DFloorObj = GameObject.Find("" + cRoom.gUID + "_3DFloor");
                                Vector3 offsetPoint = Vector3.zero;
                                RetumPos(_pos1, yiguiW * 10, yiguiqiang, out offsetPoint);
                                Vector3 _3DFloorPos = new Vector3(offsetPoint.x / ShareMethods.exceptNum, 0.0f, offsetPoint.y / ShareMethods.exceptNum);
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, _3DFloorPos);
                            }
                            else
                            {
                                // In 2D the product is created on "<room gUID>_myFloor" at the
                                // world position.
                                GameObject _2DFloorObj = GameObject.Find("" + cRoom.gUID + "_myFloor");
                                DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, _newPosition);
                            }
                           
                            // Guarded so the ID is recorded once even when several models run.
                            if (!createProductIDs.Contains(pros.ID))
                            {
                                createProductIDs.Add(pros.ID);
                            }
                            // The helper was needed only for the coordinate conversion. Unity
                            // destroys it at the end of the frame, after its position has been
                            // read.
                            Destroy(build);
                        }

                    }

                }

            }
        }
    }
    /// <summary>
    /// Places the bed centred along the headboard wall. The offset depends on which wardrobe flags
    /// were set; with none set (no wardrobe) the bed stays at the wall's middle. Later flag blocks
    /// overwrite earlier ones, so NocreateYigui takes precedence.
    /// </summary>
    private void createChuangByProducts(Products pros, RoomDto cRoom)
    {
        if (pros.ModelList.Count > 0)
        {
            foreach (ProductModels prom in pros.ModelList)
            {
                // Overwrites chuangL and chuangW with this bed's own model, so later reads see the
                // bed's size instead of the value from the bedroom pass loop.
                chuangL = ((float)prom.Length) / 10;
                chuangW = ((float)prom.Weight) / 10;
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                RoomPointDto p2 = null; RoomPointDto p1 = null;
                ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out p2, out p1);

                if (p2 != null && p1 != null)
                {
                    chuangfsetOfLineStartingPoint = 0;
                    Vector2 v1 = new Vector2((float)p2.x, (float)p2.y);
                    Vector2 v2 = new Vector2((float)p1.x, (float)p1.y);
                    float d = Vector2.Distance(v1, v2);
                    // The default is the middle of the headboard wall, and it is kept when no flag
                    // below is set.
                    Vector2 newCenter = Vector2.MoveTowards(v2, v1, d / 2);
                    if (createChuangTouGui2)
                    {
                        // d shrinks by yiguiW and stays reduced for every block that follows.
                        // Example: a 400 wall and yiguiW 60 give d 340 and an offset of 170.
                        d = d - yiguiW;
                        chuangfsetOfLineStartingPoint = d / 2;
                        if (isRectangle)
                        {
                            if (!isQuQidian)
                            {
                                newCenter = Vector2.MoveTowards(v2, v1, chuangfsetOfLineStartingPoint);
                            }
                            else
                            {
                                newCenter = Vector2.MoveTowards(v1, v2, chuangfsetOfLineStartingPoint);
                            }
                        }
                        else
                        {

                            RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
                            RoomPointDto windowWallBeginDto = null; RoomPointDto windowWallEndDto = null;
                            ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out windowWallBeginDto, out windowWallEndDto);
                            if (windowWallBeginDto != null && windowWallEndDto != null)
                            {
                                Vector2 windowWallStart = new Vector2((float)windowWallBeginDto.x, (float)windowWallBeginDto.y);
                                Vector2 windowWallEnd = new Vector2((float)windowWallEndDto.x, (float)windowWallEndDto.y);
                                float _d = Vector2.Distance(v1, v2);
                                _d = _d - yiguiW;
                                // Non-rectangular rooms add yiguiW back: 170 + 60 = 230, measured
                                // from v1 when the window wall begins at v2, and from v2
                                // otherwise.
                                if (windowWallStart == v2)
                                {
                                    newCenter = Vector2.MoveTowards(v1, v2, chuangfsetOfLineStartingPoint+ yiguiW);
                                }
                                else if (windowWallEnd == v1)
                                {
                                    newCenter = Vector2.MoveTowards(v2, v1, chuangfsetOfLineStartingPoint + yiguiW);
                                }
                                else
                                {
                                    newCenter = Vector2.MoveTowards(v2, v1, chuangfsetOfLineStartingPoint + yiguiW);
                                }
                            }
                        }
                    }
                    if (createChuangTouGui)
                    {
                        d = d - yiguiW;
                        // The bed's edge sits at the chosen end because the offset is half the bed
                        // length. chuangL 200 puts the centre 100 from that end.
                        chuangfsetOfLineStartingPoint = chuangL / 2;
                        if (!isQuQidian)
                        {
                            newCenter = Vector2.MoveTowards(v2, v1, chuangfsetOfLineStartingPoint);
                        }
                        else
                        {
                            newCenter = Vector2.MoveTowards(v1, v2, chuangfsetOfLineStartingPoint);
                        }
                    }
                    if (NocreateChuangTouGui)
                    {
                        // Uses d, which is already reduced when an earlier block ran (340 / 2 =
                        // 170) and the full wall length otherwise.
                        chuangfsetOfLineStartingPoint = d / 2;
                        if (!isQuQidian)
                        {
                            newCenter = Vector2.MoveTowards(v2, v1, chuangfsetOfLineStartingPoint);
                        }
                        else
                        {
                            newCenter = Vector2.MoveTowards(v1, v2, chuangfsetOfLineStartingPoint);
                        }
                    }
                    if (NocreateYigui)
                    {
                        chuangfsetOfLineStartingPoint = d / 2;
                        if (!isQuQidian)
                        {
                            newCenter = Vector2.MoveTowards(v2, v1, chuangfsetOfLineStartingPoint);
                        }
                        else
                        {
                            newCenter = Vector2.MoveTowards(v1, v2, chuangfsetOfLineStartingPoint);
                        }
                    }
                    // When NocreateChuang is set, the bed is not placed at all; only
                    // chuangfsetOfLineStartingPoint keeps the offset computed above.
                    if (!NocreateChuang)
                    {

                        Vector3 _pos1 = new Vector3(newCenter.x, newCenter.y, 0);
                        // _createChuangPoint keeps the unshifted plan point, which the other-side
                        // shift below starts from.
                        _createChuangPoint = _pos1;
                        GameObject build = new GameObject();
                        build.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                        build.transform.localPosition = _pos1;

                        createBianZhuo = true;
                        Vector3 _newPosition = new Vector3(build.transform.position.x , build.transform.position.y, build.transform.position.z);
                        _createChuang = _newPosition;
                        if (ShareMethods.is3D)
                        {
                            GameObject _3DFloorObj = GameObject.Find("" + cRoom.gUID + "_3DFloor");
                            Vector3 offsetPoint = Vector3.zero;

                            // The helper is reparented under the headboard wall's Sprite_B child,
                            // keeping its world position, so its local y axis is the wall's own.
                            // It is then moved by chuangtouzaoxingqiangW + 5 in −y; a width of 0
                            // gives a shift of 5.
                            GameObject helper = new GameObject();
                            RoomWallDto _roomWallData = ShareMethods.GetWallDataByGUID(chuangtouqiang);
                            GameObject headboardWallObj = ShareMethods.GetWallGObj(_roomWallData);
                            GameObject wallSpriteB = headboardWallObj.transform.Find("Sprite_B").gameObject;
                            helper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                            helper.transform.localPosition = _pos1;
                            helper.transform.parent = wallSpriteB.transform;
                            helper.transform.localPosition = new Vector2(helper.transform.localPosition.x, helper.transform.localPosition.y - chuangtouzaoxingqiangW-5);

                            // Converts the shifted point back to houseParent's local space, the
                            // same space _pos1 uses.
                            Vector3 _tt = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(helper.transform.position);
                            _pos1 = _tt;
                            Destroy(helper);
                            // The polygon test uses the point moved off the headboard wall; the
                            // other side is measured from the unmoved bed point.
                            if (ShareMethods.TriangleInPolygonOuter(weldeFenRoomDto.WallGUIDList,_tt))
                            {
                                GameObject otherSideHelper = new GameObject();
                                GameObject otherSideWallSpriteB = headboardWallObj.transform.Find("Sprite_B").gameObject;
                                otherSideHelper.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
                                otherSideHelper.transform.localPosition = _createChuangPoint;
                                otherSideHelper.transform.parent = otherSideWallSpriteB.transform;
                                // Same shift with the opposite sign, measured from the unshifted
                                // bed point.
                                otherSideHelper.transform.localPosition = new Vector2(otherSideHelper.transform.localPosition.x, otherSideHelper.transform.localPosition.y + chuangtouzaoxingqiangW+5);

                                Vector3 otherSidePos = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(otherSideHelper.transform.position);
                                _pos1 = otherSidePos;
                                Destroy(otherSideHelper);

                            }

                            // The bed width is scaled back by 10, and the result is divided by
                            // exceptNum to give the 3D floor's x and z.
                            RetumPos(_pos1, chuangW * 10, chuangtouqiang, out offsetPoint);
                            Vector3 _3DFloorPos = new Vector3(offsetPoint.x / ShareMethods.exceptNum, 0.0f, offsetPoint.y / ShareMethods.exceptNum);
                            // In 3D _createChuang ends as this houseParent-local point; in 2D it
                            // keeps the world position set above.
                            _createChuang = _pos1;
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, _3DFloorObj, _3DFloorPos);
                        }
                        else
                        {
                            GameObject _2DFloorObj = GameObject.Find("" + cRoom.gUID + "_myFloor");
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, _2DFloorObj, _newPosition);
                        }
                        
                        if (!createProductIDs.Contains(pros.ID))
                        {
                            createProductIDs.Add(pros.ID);
                        }
                        Destroy(build);
                    }
                    
                }

            }
        }
    }
}
