using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using UnityEngine;
using Xunit;

/// <summary>
/// AI room layouts (a layout dropped on a room is furnished by its room type's builder) and quotations (the bill
/// of a plan's products, its total, the PDF). The layouts and products the server would send are put in the
/// local database by the program's own writer (PCDatabase).
/// </summary>
public class LayoutAndQuoteTests
{
    static readonly string Dir = Path.Combine(Path.GetTempPath(), "layout-quote-tests");

    // A new plan with one 5 m square room (walls at ±250); with a door and an opening as the plan's data keeps them.
    internal static RoomDto SquareRoom(bool doorAndWindow)
    {
        RoomDto room = Shell.NewRoom();
        if (doorAndWindow)
        {
            RoomWallDto door = ShareMethods.GetWallDataByGUID(room.WallGUIDList[0]), hole = ShareMethods.GetWallDataByGUID(room.WallGUIDList[2]);
            door.WallDoorList.Add(new RoomWallDoorDto { gUID = Guid.NewGuid().ToString(), wallGUID = door.gUID, isGaiaDefault = true });
            hole.WallHoleList.Add(new RoomWallHoleDto { gUID = Guid.NewGuid().ToString(), wallGUID = hole.gUID });
        }
        return room;
    }

    internal static RoomProductDto Item(string room, string id, int category, string size)
    {
        return new RoomProductDto { gUID = Guid.NewGuid().ToString(), productID = id, categoryID = category, realSize = size, originalSize = size, coordinate = "0_0", RoomDtoGuid = room, MakeupID = "0", ModelID = "0" };
    }

    // A layout as the server sends it (its products, by default a bed and a wardrobe; its plan as a JSON file); its GUID.
    internal static string AiRoom(int roomType, string url = null, params (int id, int category, string size, string name)[] products)
    {
        if (products.Length == 0) products = new[] { (910001, 1010, "1800_2000_500", "Bed"), (910002, 1170, "1200_600_2200", "Wardrobe") };
        string guid = Guid.NewGuid().ToString(), json = Path.Combine(Dir, guid + ".json");
        var layout = new HouseLayoutSolutionDto();
        layout.RoomList.Add(new RoomDto { gUID = guid, romeTypeCode = roomType.ToString() });
        foreach (var p in products) layout.RoomProductDtoList.Add(Item(guid, p.id.ToString(), p.category, p.size));
        Directory.CreateDirectory(Dir);
        File.WriteAllText(json, LitJson.JsonMapper.ToJson(layout));
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(products.Select(p => new ServiceResponseProductData { ID = p.id, CategoryID = p.category, Name = p.name }).ToList(), false);
        PCDatabase.pcDatabase.insertAIRooms(new List<AIRoomsData> { new AIRoomsData { GUID = guid, RoomType = roomType, StyleID = 1,
            ProductIDs = products.Select(p => p.id.ToString()).ToList(), SolutionJsonUrl = url ?? "file://" + json } });
        return guid;
    }

    // The shell drags a layout over the plan to (x, y) and drops it there.
    internal static List<string> Drop(string aiRoom, float x, float y)
    {
        Vector3 s = Screen2D(x, y);
        return Shell.Send("CUserInterface fnAIRoomDragUpDate " + s.x.ToString(CultureInfo.InvariantCulture) + "_" + s.y.ToString(CultureInfo.InvariantCulture),
            "CUserInterface fnAIRoomDragEnd " + aiRoom);
    }

    // Where plan point (x, y) is on the screen of the 2D view.
    internal static Vector3 Screen2D(float x, float y)
    {
        return GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.flools.transform.TransformPoint(new Vector3(x, y, 0)));
    }

    internal static List<RoomProductDto> ProductsIn(RoomDto room)
    {
        return ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0 && p.RoomDtoGuid == room.gUID).ToList();
    }

    [Fact]
    public void AiRoomIsFurnishedInsideTheRoomAgainstItsWalls()
    {
        RoomDto room = SquareRoom(true);
        string aiRoom = AiRoom(100);
        Assert.Equal("2", Shell.Answer(Drop(aiRoom, 0, 0), "_UserReturniOSAiRoomHaveDataIsContinue"));
        var output = Shell.Send("CUserInterface fnAiRoomIsContinue 1");
        Assert.NotNull(Shell.Answer(output, "_UserReturnAiRoomComplete"));
        Assert.Contains("\"Load\":[\"910001\",\"910002\"]", Shell.Answer(output, "_UserReturnUnuserdProducts"));
        Assert.Equal("100", room.romeTypeCode);
        Assert.Equal(aiRoom, room.AIRoomID);
        var placed = ProductsIn(room);
        Assert.Equal(new[] { "910001", "910002" }, placed.Select(p => p.productID).OrderBy(i => i));
        foreach (RoomProductDto p in placed)
        {
            float x = float.Parse(p.coordinate.Split('_')[0], CultureInfo.InvariantCulture), y = float.Parse(p.coordinate.Split('_')[1], CultureInfo.InvariantCulture);
            float length = int.Parse(p.realSize.Split('_')[0]) / 20f, depth = int.Parse(p.realSize.Split('_')[1]) / 20f, a = (float)p.angle * Mathf.Deg2Rad;
            // Its footprint lies in the room, its back against the nearest wall.
            foreach (int i in new[] { -1, 1 })
                foreach (int j in new[] { -1, 1 })
                {
                    float cx = x + i * length * Mathf.Cos(a) - j * depth * Mathf.Sin(a), cy = y + i * length * Mathf.Sin(a) + j * depth * Mathf.Cos(a);
                    Assert.InRange(Math.Max(Math.Abs(cx), Math.Abs(cy)), 0f, 250.5f);
                }
            Assert.InRange(250 - Math.Max(Math.Abs(x), Math.Abs(y)), depth - 0.5f, depth + 0.5f);
        }
    }

    [Theory]
    [InlineData("off the room", "_UserReturnIsApplyNoopsuchePut", "2")]
    [InlineData("no plan file", "_UserReturnIsApplyNoopsuchePut", "3")]
    [InlineData("no door", "_UserReturnIsApplyNoopsuchePut", "0")]
    [InlineData("other type", "_UserReturniOSAiRoomHaveDataIsContinue", "2")]
    public void AiRoomDropIsAnswered(string drop, string handler, string answer)
    {
        RoomDto room = SquareRoom(drop != "no door");
        string aiRoom = AiRoom(100, drop == "no plan file" ? "x" : null);
        Assert.Equal(answer, Shell.Answer(Drop(aiRoom, drop == "off the room" ? 400 : 0, 0), handler));
        Assert.Empty(ProductsIn(room));
    }

    [Fact]
    public void UnknownRoomTypeIsNotFurnished()
    {
        RoomDto room = SquareRoom(true);
        Drop(AiRoom(999), 0, 0);
        var output = Shell.Send("CUserInterface fnAiRoomIsContinue 1");
        Assert.StartsWith("该类型的智能房间稍后开放", LitJson.JsonMapper.ToObject(Shell.Answer(output, "_newAlertCommonToast"))["message"].ToString());
        Assert.NotNull(Shell.Answer(output, "_UserReturnAiRoomComplete"));
        Assert.Empty(ProductsIn(room));
    }

    // The bill of the plan as the shell asks for it (PC: the quotation panel opens with it).
    static returnPrintData Bill()
    {
        return LitJson.JsonMapper.ToObject<returnPrintData>(Shell.Answer(Shell.Send("CUserInterface fnGetPrintData"), "_UserFnGetPrintData"));
    }

    // The products (a sofa, 920001 at 1200.5, and a table, 920002 at 300, in the catalogue with their prices and a
    // picture) placed in the room.
    internal static void Priced(string room, params string[] ids)
    {
        string picture = ScenePanelsTests.Picture("priced", Color.white);
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData>
        {
            new ServiceResponseProductData { ID = 920001, CategoryID = 1065, Name = "Sofa", CanSell = true, Unit = "pc", SmallImageURL = picture,
                Prices = new List<ServiceResponseProductPriceData> { new ServiceResponseProductPriceData { ID = 92001, ProductID = 920001, FinallyPrice = 1200.5 } } },
            new ServiceResponseProductData { ID = 920002, CategoryID = 1070, Name = "Table", CanSell = true, Unit = "pc", SmallImageURL = picture,
                Prices = new List<ServiceResponseProductPriceData> { new ServiceResponseProductPriceData { ID = 92002, ProductID = 920002, FinallyPrice = 300 } } }
        }, false);
        foreach (string id in ids)
        {
            RoomProductDto p = Item(room, id, 1065, "2000_900_800");
            p.productPriceID = id == "920001" ? "92001" : "92002";
            ShareMethods.currentProgramData.RoomProductDtoList.Add(p);
        }
    }

    // The program reads its font at a fixed Windows path, relative to the working folder here (see the README).
    internal static void Font()
    {
        string font = Path.GetFullPath("C:/Windows/Fonts/simhei.ttf");
        Directory.CreateDirectory(Path.GetDirectoryName(font));
        if (!File.Exists(font)) File.Copy(Directory.GetFiles("/usr/share/fonts", "*.ttf", SearchOption.AllDirectories).First(), font);
    }

    [Fact]
    public void BillListsEachProductOnceWithItsPriceAndCount()
    {
        RoomDto room = SquareRoom(false);
        Assert.Empty(Bill().ProductList);
        Priced(room.gUID, "920001", "920002", "920001");
        var bill = Bill().ProductList.OrderBy(p => p.ID).ToList();
        Assert.Equal(new[] { "920001:Sofa:2:1200.5", "920002:Table:1:300" }, bill.Select(p => p.ID + ":" + p.Name + ":" + p.count + ":" + p.price));
        Assert.All(bill, p => Assert.Equal(room.gUID, p.RoomGUID));
    }

    [Fact]
    public void PdfHasARowPerProduct()
    {
        Shell.NewPlan();
        string pdf = Path.Combine(Dir, Guid.NewGuid() + ".pdf");
        Font();
        Directory.CreateDirectory(Dir);
        var data = new ExportData { clientName = "Client", totalCount = "2701", remindCount = "1890.70", disCount = "810.30", dis = "" };
        data.dicProducts["Bedroom0"] = new List<TempNode>
        {
            new TempNode { ID = "1", Name = "Sofa", Size = "2000*900*800", Unit = "pc", Number = "2", Price = "1200.5", Count = "2401", Description = "", texture = new Texture2D(2, 2) },
            new TempNode { ID = "2", Name = "Table", Size = "600*600*450", Unit = "pc", Number = "1", Price = "300", Count = "300", Description = "", texture = new Texture2D(2, 2) }
        };
        // Exported twice in one second (the same file name): the second PDF is written whole over the first.
        GeneratingPdf.Instance.Open(data, pdf);
        GeneratingPdf.Instance.Open(data, pdf);
        Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));
        Assert.EndsWith("%%EOF\n", File.ReadAllText(pdf));
        var reader = new PdfReader(pdf);
        Assert.True(reader.NumberOfPages >= 1);
        // The pictures drawn, each once (one with transparency by its mask): the logo, then each product row's.
        int images = 0;
        for (int n = 1; n <= reader.NumberOfPages; n++)
        {
            var xobjects = (PdfDictionary)PdfReader.GetPdfObject(reader.GetPageN(n).GetAsDict(PdfName.Resources).Get(PdfName.Xobject));
            foreach (PdfName key in xobjects.Keys)
                images += ((PdfDictionary)PdfReader.GetPdfObject(xobjects.Get(key))).Get(PdfName.Smask) == null ? 1 : 0;
        }
        Assert.Equal(1 + data.dicProducts["Bedroom0"].Count, images);
    }
    // The AI layouts as the user reaches them: a room measured from the entrance door (taps; far: more corners on its far
    // wall), a window or an opening (mark) dropped on its far wall at x, decoration entered; the menu's AI entry lists the
    // server's layouts of a room type (row), one is dragged onto the room and, the change confirmed, its products furnish it.
    static List<string> FurnishMeasured(int row, string mark, string x, params string[] far)
    {
        Shell.NewPlan();
        Shell.Send(new[] { "CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess", "tap 928.5 265", "tap 735 265", "tap 735 715" }
            .Concat(far.Select(f => "tap " + f + " 715")).Concat(new[] { "tap 1185 715", "tap 1185 265",
            "CUserInterface fnMarkDragBegin " + mark,
            "CUserInterface fnMarkDragUpDate " + x + "_715", "CUserInterface fnMarkDragEnd " + x + "_715", "CUserInterface fnEnterDeco 1",
            "click PCCanvas/MenuListManger/previousParent/2", "click PCCanvas/MenuListManger/AIRoomPanel/childParent/" + row }).ToArray());
        Assert.Equal("2", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/AIRoomPanel/itemParent/0 960 490"), "_UserReturniOSAiRoomHaveDataIsContinue"));
        var output = Shell.Send("click PCCanvas/ContinueAIRoomPanel/continueBtn");
        output.AddRange(Shell.Capture(() => Shell.WaitWhile(() => AIRoomManager.current.beginLoadAIRoom)));
        return output;
    }

    // The bedroom's layout; the plan is saved and billed at its products' prices.
    [Fact]
    public void AiLayoutFromTheMenuFurnishesAMeasuredRoom()
    {
        Assert.NotNull(Shell.Answer(FurnishMeasured(0, "{\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6}", "1035"), "_UserReturnAiRoomComplete"));
        Assert.Equal(new[] { "1001", "1002" }, ProductsIn(Shell.LiveRoom()).Select(p => p.productID).OrderBy(i => i));
        Assert.Equal("100", Shell.LiveRoom().romeTypeCode);
        Assert.NotNull(Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
        Assert.Equal(new[] { "1001:Oak bed:3999:10013", "1002:Oak wardrobe:2999:10023" }, Bill().ProductList.Select(p => p.ID + ":" + p.Name + ":" + p.price + ":" + p.PriceID).OrderBy(p => p));
    }

    // The detailed list (the shell's quotation of the walls) of the measured 6 m room: the entrance door (850 x 2300) and
    // an opening (900 x 1500) each taken off its own wall only, in m².
    [Fact]
    public void DetailedListTakesEachOpeningOffItsOwnWall()
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess", "tap 928.5 265", "tap 735 265",
            "tap 735 715", "tap 1185 715", "tap 1185 265", "CUserInterface fnMarkDragBegin {\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6}",
            "CUserInterface fnMarkDragUpDate 1035_715", "CUserInterface fnMarkDragEnd 1035_715", "CUserInterface fnEnterDeco 1", "CUserInterface fnReturnHouselayoutGetDetailedList");
        DetailedList list = ShareMethods.currentProgramData.DetailedList;
        Assert.Equal(new[] { 0.4, 7.22, 16.8, 15.45, 16.8, 7.22 }, list.Rooms.Single().WallDataList.Select(w => w.Area));
        Assert.Equal(63.9, list.AllWallArea, 2);
    }

    // The living room's layout on a 6 m room whose far wall is measured in three, a window on the middle piece (the
    // builder takes the walls in line beside it): the sofa backed against the right wall, the tea table before it.
    [Fact]
    public void LivingRoomLayoutFromTheMenuFurnishesAMeasuredRoom()
    {
        Assert.NotNull(Shell.Answer(FurnishMeasured(1, "{\"Name\":\"窗\",\"Length\":1200,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}", "960", "885", "1035"), "_UserReturnAiRoomComplete"));
        var placed = ProductsIn(Shell.LiveRoom()).ToDictionary(p => p.productID, p => p.coordinate.Split('_').Select(c => Math.Round(float.Parse(c, CultureInfo.InvariantCulture))));
        Assert.Equal(new[] { "1005:255,0", "1006:150,0" }, placed.Select(p => p.Key + ":" + string.Join(",", p.Value)).OrderBy(p => p));
    }
}
