using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GaiaDrawingEnginee;
using UnityEngine;
using Xunit;

/// <summary>
/// The AI room builders other than the bedroom's, each on its own path: a 6 x 4 m room measured in the plan
/// (walls split in line: the door in the bottom wall at x -95..-5, an opening in the top wall at x 5..95),
/// decoration entered, then a layout of the room type dropped on it. Positions are plan units (cm).
/// Also products dragged from the menu onto one spot of the README's measured room.
/// </summary>
public class FurnishingTests
{
    // The 6 x 4 m room's outline measured in a new plan, its walls split in line, and closed.
    static void Outline()
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateOneRoomByType 0");
        foreach (var p in new[] { new Vector3(-300, -200), new Vector3(-100, -200), new Vector3(0, -200), new Vector3(300, -200),
            new Vector3(300, 200), new Vector3(100, 200), new Vector3(0, 200), new Vector3(-300, 200) })
            FreeDrawRoom.current.weldeFenPoint(p);
        AccurateDrawShareMathods.current.biHeRoom(AccurateDrawCreateGObj.current.biHeBtn, true);
    }

    // The room with the door and the opening in the middle of its walls numbered door and opening (in drawing order from the bottom left
    // corner: by default the pieces of the bottom and top walls, x -100 to 0 and 100 to 0).
    static RoomDto Room(int door = 1, int opening = 5)
    {
        Outline();
        // The door and the opening as the mark dragged from the menu is dropped on its wall.
        var walls = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0].GetWalls();
        Transform plan = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
        Func<int, Vector3> middle = i => plan.TransformPoint((walls[i].StartingPoint.ToVector2() + walls[i].EndingPoint.ToVector2()) / 2);
        AccurateDrawShareMathods.current.addMarkByData(new AddMarkData { MarkType = 4, Name = "门", Length = 90, Width = 24, Height = 210 },
            middle(door), AccurateDrawShareMathods.current.get2DWallGObjByName(walls[door].GUID));
        AccurateDrawShareMathods.current.addMarkByData(new AddMarkData { MarkType = 6, Name = "洞", Length = 90, Width = 24, Height = 150 },
            middle(opening), AccurateDrawShareMathods.current.get2DWallGObjByName(walls[opening].GUID));
        Shell.Send("CUserInterface fnEnterDeco 1");
        return ShareMethods.currentProgramData.RoomList.Single(r => r.DeleteStatus == 0);
    }

    // A layout of the type (products given as id, category, size) dropped on the room: what each product became (x, y, angle).
    static Dictionary<int, List<Vector3>> Furnish(int type, params object[] items)
    {
        RoomDto room = Room();
        var products = Enumerable.Range(0, items.Length / 3).Select(i => ((int)items[3 * i], (int)items[3 * i + 1], (string)items[3 * i + 2], "P" + items[3 * i])).ToArray();
        string guid = LayoutAndQuoteTests.AiRoom(type, null, products);
        Assert.Equal("2", Shell.Answer(LayoutAndQuoteTests.Drop(guid, 0, 0), "_UserReturniOSAiRoomHaveDataIsContinue"));
        Assert.NotNull(Shell.Answer(Shell.Send("CUserInterface fnAiRoomIsContinue 1"), "_UserReturnAiRoomComplete"));
        return ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0 && p.RoomDtoGuid == room.gUID).GroupBy(p => int.Parse(p.productID))
            .ToDictionary(g => g.Key, g => g.Select(p => new Vector3(float.Parse(p.coordinate.Split('_')[0], CultureInfo.InvariantCulture),
                float.Parse(p.coordinate.Split('_')[1], CultureInfo.InvariantCulture), Mathf.Repeat((float)p.angle, 360))).OrderBy(v => v.x).ThenBy(v => v.y).ToList());
    }

    static void At(Vector3 placed, float x, float y) { Assert.Equal(x, placed.x, 0); Assert.Equal(y, placed.y, 0); }

    static float Turn(Vector3 a, Vector3 b) { return Mathf.Repeat(b.z - a.z, 360); }

    [Fact]
    public void LivingRoomSofaAndTvCabinetFaceEachOtherAcrossTheRoom()
    {
        var p = Furnish(101, 940001, 1065, "2100_900_800", 940002, 1075, "1800_400_500", 940003, 1070, "1200_600_450", 940004, 1070, "500_500_550");
        Vector3 sofa = p[940001].Single(), tv = p[940002].Single(), table = p[940003].Single();
        // The sofa on the longer wall beside the window's (right), backed against it; the cabinet on the wall across.
        At(sofa, 255, 0);
        At(tv, -280, 0);
        Assert.Equal(180, Turn(sofa, tv), 1);
        // The coffee table 30 in front of the sofa, the side tables at its two ends.
        At(table, 150, 0);
        Assert.Equal(0, Turn(sofa, table), 1);
        Assert.Equal(new[] { -130f, 130f }, p[940004].Select(v => v.y));
        Assert.All(p[940004], v => Assert.Equal(255, v.x, 0));
    }

    // A 3 m sofa on the 4 m wall leaves room for one 60 cm side table beside it, not for two: both are placed.
    [Fact]
    public void LivingRoomSofaWallWithRoomForOneSideTableGetsTheSofaAndOneTable()
    {
        var p = Furnish(101, 940001, 1065, "3000_900_800", 940004, 1070, "600_500_550");
        At(p[940001].Single(), 255, 0);
        At(p[940004].Single(), 255, -180);
    }

    // A layout without a sofa: its coffee table still stands 30 in front of the sofa wall's middle.
    [Fact]
    public void LivingRoomCoffeeTableWithoutASofaStandsInFrontOfTheSofaWall()
    {
        var p = Furnish(101, 940003, 1070, "1200_600_450");
        At(p[940003].Single(), 240, 0);
    }

    // The TV feature wall (10 thick) goes on the TV wall across from the sofa, behind the cabinet, not on the sofa's wall.
    [Fact]
    public void LivingRoomTvFeatureWallStandsOnTheTvWallBehindTheCabinet()
    {
        var p = Furnish(101, 940001, 1065, "2100_900_800", 940002, 1075, "1800_400_500", 940005, 7110, "2400_100_2600");
        At(p[940005].Single(), -295, 0);
        At(p[940002].Single(), -270, 0);
    }

    [Fact]
    public void RestaurantTableStandsOutFromTheLongestWallWithChairsOnBothSides()
    {
        var p = Furnish(102, 940011, 1110, "1400_800_750", 940012, 1115, "450_500_900", 940013, 1120, "1200_450_900");
        Vector3 table = p[940011].Single();
        // Its end against the right wall, its length across the room; the sideboard in the corner, on the neighbour wall.
        At(table, 230, 40);
        Assert.Equal(0, table.z % 180, 1);
        At(p[940013].Single(), 240, -178);
        // Three chairs along each long side, centred on the table, the rows turned to each other.
        var rows = p[940012].GroupBy(c => Mathf.Round(c.y)).OrderBy(g => g.Key).ToList();
        Assert.Equal(new[] { -35f, 115f }, rows.Select(r => r.Key));
        Assert.All(rows, r => { Assert.Equal(3, r.Count()); Assert.Equal(table.x, r.Average(c => c.x), 1); });
        Assert.Equal(180, Turn(rows[0].ElementAt(1), rows[1].ElementAt(1)), 1);
    }

    [Fact]
    public void ChildrensBedDeskAndWardrobeStandAgainstWallsAwayFromTheDoor()
    {
        var p = Furnish(115, 940021, 1160, "1000_2000_450", 940022, 1175, "1200_600_750", 940023, 1180, "450_450_900", 940024, 1170, "1200_600_2200");
        Vector3 bed = p[940021].Single(), desk = p[940022].Single(), chair = p[940023].Single(), wardrobe = p[940024].Single();
        // The bed's head against the top wall (not the door's), its side along the right wall.
        At(bed, 250, 100);
        // The desk along the right wall just past the foot of the bed, its chair in front of it, turned to it.
        At(desk, 270, -60);
        At(chair, 195, -60);
        Assert.Equal(180, Turn(desk, chair), 1);
        // The wardrobe on the door's wall, at its far end from the door.
        At(wardrobe, 240, -170);
        // Each stands the same way round to the wall it is against (top wall 180°, right 90°, bottom 0°).
        Assert.Equal(new[] { 0f, 0f }, new[] { Mathf.Repeat(desk.z - 90 - bed.z + 180, 360), Mathf.Repeat(wardrobe.z - bed.z + 180, 360) });
    }

    [Fact]
    public void BossDeskStandsBetweenHisChairAndTheVisitorsChair()
    {
        var p = Furnish(700, 940031, 1156, "700_700_1200", 940032, 9025, "2000_900_760", 940033, 9038, "600_600_900", 940034, 9027, "1000_400_2000");
        Vector3 boss = p[940031].Single(), desk = p[940032].Single(), visitor = p[940033].Last(), cabinet = p[940034].Single();
        // Off the longest wall (right) in a row: chair, desk, visitor's chair turned back to them; moved aside for the cabinet.
        At(boss, 265, 20);
        At(desk, 185, 20);
        At(visitor, 110, 20);
        Assert.Equal(0, Turn(boss, desk), 1);
        Assert.Equal(180, Turn(boss, visitor), 1);
        // The filing cabinet in the corner, 5 off the neighbour wall it stands along.
        At(cabinet, 250, -175);
    }

    [Fact]
    public void MeetingTableIsCentredWithItsChairsSpreadEvenly()
    {
        var p = Furnish(704, 940041, -101, "3000_1200_750", 940042, -103, "500_500_900", 940043, -104, "2000_100_1500");
        Vector3 table = p[940041].Single();
        // Midway between the two end walls, its length towards the projection wall on the right one.
        At(table, 0, 0);
        Assert.Equal(0, table.z % 180, 1);
        At(p[940043].Single(), 300, 0);
        // A row on each long side, 10 off it, each as long as the other and centred on the table.
        Assert.All(p[940042], c => Assert.InRange(Math.Abs(c.y), 93, 95.5));
        var rows = p[940042].GroupBy(c => Math.Sign(c.y)).ToList();
        Assert.Equal(2, rows.Count);
        Assert.All(rows, r => { Assert.Equal(r.Count(), rows[0].Count()); Assert.Equal(table.x, r.Average(c => c.x), 1); });
    }

    // A bedroom's layout dropped on the 6 x 4 m room whose wall from x 0 to 300 of the bottom carries two doors (an arc cut
    // into its middle, a door on each piece beside it, then the arc deleted, which joins the pieces): the bed is placed, its
    // head against the left wall (the wardrobe has no room beside it there).
    [Fact]
    public void RoomWithTwoDoorsOnOneWallIsFurnished()
    {
        Outline();
        GaiaRoom gaiaRoom = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0];
        Transform plan = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform;
        Func<float, float, GameObject> wallAt = (x, y) => AccurateDrawShareMathods.current.get2DWallGObjByName(gaiaRoom.GetWalls().First(w =>
            Math.Abs(w.StartingPoint.ToVector2().y - y) < 1 && Math.Abs(w.EndingPoint.ToVector2().y - y) < 1 &&
            Math.Min(w.StartingPoint.ToVector2().x, w.EndingPoint.ToVector2().x) < x && x < Math.Max(w.StartingPoint.ToVector2().x, w.EndingPoint.ToVector2().x)).GUID);
        AccurateDrawShareMathods.current.addMarkByData(new AddMarkData { MarkType = 10, Name = "弧形墙", Length = 100, Width = 24, Height = 280 }, plan.TransformPoint(new Vector3(150, -200)), wallAt(150, -200));
        foreach (float x in new[] { 50f, 250f })
            AccurateDrawShareMathods.current.addMarkByData(new AddMarkData { MarkType = 4, Name = "门", Length = 90, Width = 24, Height = 210 }, plan.TransformPoint(new Vector3(x, -200)), wallAt(x, -200));
        AccurateDrawShareMathods.current.addMarkByData(new AddMarkData { MarkType = 6, Name = "洞", Length = 90, Width = 24, Height = 150 }, plan.TransformPoint(new Vector3(50, 200)), wallAt(50, 200));
        Shell.Do(() => AccurateDrawShareMathods.current.DeleteArcWall(gaiaRoom.GetWalls().Single(w => w.isArcWall)));
        Assert.Equal(2, gaiaRoom.GetWalls().Single(w => w.GetDoubleFaceAttachments().Count > 1).GetDoubleFaceAttachments().Count(a => a.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Door));
        Shell.Send("CUserInterface fnEnterDeco 1");
        string guid = LayoutAndQuoteTests.AiRoom(100);
        Assert.Equal("2", Shell.Answer(LayoutAndQuoteTests.Drop(guid, 0, 0), "_UserReturniOSAiRoomHaveDataIsContinue"));
        Assert.NotNull(Shell.Answer(Shell.Send("CUserInterface fnAiRoomIsContinue 1"), "_UserReturnAiRoomComplete"));
        Assert.Equal(new[] { "910001@-200_0" }, LayoutAndQuoteTests.ProductsIn(Shell.LiveRoom()).Select(p => p.productID + "@" + p.coordinate));
    }

    // A boss's room layout dropped on the 6 x 4 m room with the door in the middle of the left wall and the opening in the
    // middle of the right one, walls that meet their neighbours at corners: its four products are placed.
    [Fact]
    public void BossRoomWhoseDoorAndOpeningWallsMeetTheirNeighboursAtCornersIsFurnished()
    {
        Room(7, 3);
        string guid = LayoutAndQuoteTests.AiRoom(700, null, (940031, 1156, "700_700_1200", "P940031"), (940032, 9025, "2000_900_760", "P940032"),
            (940033, 9038, "600_600_900", "P940033"), (940034, 9027, "1000_400_2000", "P940034"));
        Assert.Equal("2", Shell.Answer(LayoutAndQuoteTests.Drop(guid, 0, 0), "_UserReturniOSAiRoomHaveDataIsContinue"));
        Assert.Contains("\"NoLoad\":[]", Shell.Answer(Shell.Send("CUserInterface fnAiRoomIsContinue 1"), "_UserReturnUnuserdProducts"));
    }

    // The README's measured room whose far wall carries two windows: an arc wall let go in its middle, a window on each piece
    // beside it, then the arc chosen (after a tap on a window) and deleted, which joins the pieces again. The bedroom's layout
    // from the menu places its bed and wardrobe.
    [Fact]
    public void MeasuredRoomWithTwoWindowsOnOneWallIsFurnished()
    {
        string window = "{\"Name\":\"窗\",\"Length\":900,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}";
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess", "tap 928.5 265", "tap 735 265",
            "tap 735 715", "tap 1185 715", "tap 1185 265", "CUserInterface fnMarkDragBegin {\"Name\":\"弧形墙\",\"Length\":2000,\"Width\":240,\"Height\":2800,\"MarkType\":10}",
            "CUserInterface fnMarkDragUpDate 960_715", "CUserInterface fnMarkDragEnd 960_715", "CUserInterface fnOpenUnityFinger 1",
            "CUserInterface fnMarkDragBegin " + window, "CUserInterface fnMarkDragUpDate 810_715", "CUserInterface fnMarkDragEnd 810_715", "CUserInterface fnOpenUnityFinger 1",
            "CUserInterface fnMarkDragBegin " + window, "CUserInterface fnMarkDragUpDate 1110_715", "CUserInterface fnMarkDragEnd 1110_715", "CUserInterface fnOpenUnityFinger 1",
            "tap 810 715", "tap 960 773", "CUserInterface fnDeleteFloorOrWallMark");
        Assert.Equal(2, Shell.Engine.Result.CurrentRoom.GetWalls().Max(w => w.GetDoubleFaceAttachments().Count));
        Shell.Send("CUserInterface fnEnterDeco 1", "click PCCanvas/MenuListManger/previousParent/2", "click PCCanvas/MenuListManger/AIRoomPanel/childParent/0");
        Assert.Equal("2", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/AIRoomPanel/itemParent/0 960 490"), "_UserReturniOSAiRoomHaveDataIsContinue"));
        Shell.Send("click PCCanvas/ContinueAIRoomPanel/continueBtn");
        Shell.WaitWhile(() => AIRoomManager.current.beginLoadAIRoom);
        Assert.Equal(new[] { "1001", "1002" }, LayoutAndQuoteTests.ProductsIn(Shell.LiveRoom()).Select(p => p.productID).OrderBy(i => i));
    }

    // The 6 x 4 m room and a plain 4 x 4 m room drawn beside it, seen together in 3D (the last one built chosen): the
    // bedroom's layout from the menu dropped on the first room's floor furnishes that room; the overview is left as the user
    // leaves it (its mode would stay on in the next plan, where taps in 3D are ignored).
    [Fact]
    public void LayoutDroppedOnAFloorIn3DFurnishesThatRoom()
    {
        RoomDto room = Room();
        Shell.Send("CUserInterface fnCreateOneRoomByType 0");
        foreach (var p in new[] { new Vector3(300, -200), new Vector3(700, -200), new Vector3(700, 200), new Vector3(300, 200) })
            FreeDrawRoom.current.weldeFenPoint(p);
        AccurateDrawShareMathods.current.biHeRoom(AccurateDrawCreateGObj.current.biHeBtn, true);
        Shell.Send("CUserInterface fnChangeFrom2DTo3DEnterHome", "click PCCanvas/MenuListManger/previousParent/2", "click PCCanvas/MenuListManger/AIRoomPanel/childParent/0");
        Vector3 at = GlobalObject.camera3D.WorldToScreenPoint(new Vector3(2, 0, 0));
        Assert.Equal("2", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/AIRoomPanel/itemParent/0 " + Mathf.Round(at.x) + " " + Mathf.Round(at.y)), "_UserReturniOSAiRoomHaveDataIsContinue"));
        Shell.Send("click PCCanvas/ContinueAIRoomPanel/continueBtn");
        Shell.WaitWhile(() => AIRoomManager.current.beginLoadAIRoom);
        Assert.Contains("1001", LayoutAndQuoteTests.ProductsIn(room).Select(p => p.productID));
        Shell.Send("CUserInterface fnCommonFromIOS Return_3D");
    }

    // A room measured from the entrance door's left end (corner taps), a 1.2 m window let go at x_y on its top wall, the living
    // room's layout from the menu dropped at the pixel at: where its sofa stands (x, y).
    static Vector3 SofaOfMeasuredLivingRoom(string[] corners, string window, string at)
    {
        Shell.NewPlan();
        Shell.Send(new[] { "CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess", "tap 928.5 265" }
            .Concat(corners.Select(c => "tap " + c)).Concat(new[] { "CUserInterface fnMarkDragBegin {\"Name\":\"窗\",\"Length\":1200,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}",
            "CUserInterface fnMarkDragUpDate " + window, "CUserInterface fnMarkDragEnd " + window, "CUserInterface fnEnterDeco 1",
            "click PCCanvas/MenuListManger/previousParent/2", "click PCCanvas/MenuListManger/AIRoomPanel/childParent/1" }).ToArray());
        Assert.Equal("2", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/AIRoomPanel/itemParent/0 " + at), "_UserReturniOSAiRoomHaveDataIsContinue"));
        Shell.Send("click PCCanvas/ContinueAIRoomPanel/continueBtn");
        Shell.WaitWhile(() => AIRoomManager.current.beginLoadAIRoom);
        string[] c = LayoutAndQuoteTests.ProductsIn(Shell.LiveRoom()).Single(p => p.productID == "1005").coordinate.Split('_');
        return new Vector3(float.Parse(c[0], CultureInfo.InvariantCulture), float.Parse(c[1], CultureInfo.InvariantCulture));
    }

    // The room x -42 to 587, y -300 to -33 (the entrance door at its bottom left corner, x -42 to 42; the wall after the door's
    // is the left one, the window wall's far neighbour, the top wall measured in three, the window on its middle piece): the
    // sofa goes on the longer of the two walls beside the door, the bottom one, backed against it.
    [Fact]
    public void LivingRoomSofaTakesTheLongerWallBesideTheDoorWhenTheNextIsTheFarWindowNeighbour()
    {
        Vector3 sofa = SofaOfMeasuredLivingRoom(new[] { "928.5 465", "1100 465", "1250 465", "1400 465", "1400 265" }, "1175_465", "1100 365");
        At(sofa, 314, -255);
    }

    // The room x -480 to 42, y -300 to -33 (the entrance door at its bottom right corner; the wall before the door's is the
    // right one, the window wall's near neighbour): the sofa goes on the shorter of the two walls beside the door, the right
    // one, backed against it.
    [Fact]
    public void LivingRoomSofaTakesTheShorterWallBesideTheDoorWhenTheLastIsTheNearWindowNeighbour()
    {
        Vector3 sofa = SofaOfMeasuredLivingRoom(new[] { "600 265", "600 465", "750 465", "870 465", "991.5 465" }, "810_465", "800 365");
        At(sofa, -3, -167);
    }

    // The room x -42 to 587, y -300 to -33 (the entrance door at its bottom left corner; the left wall measured in two, the
    // window on its upper piece, so the walls at the ends of the window's run are the door's and the top one, neither beside
    // the door's wall): the sofa goes on the longer of the two, the top one, backed against it next to the window's corner.
    [Fact]
    public void LivingRoomSofaTakesTheLongerWindowNeighbourWhenNeitherIsBesideTheDoorWall()
    {
        Vector3 sofa = SofaOfMeasuredLivingRoom(new[] { "928.5 330", "928.5 465", "1400 465", "1400 265" }, "928.5_400", "1100 365");
        At(sofa, 68, -78);
    }

    // A layout of the room type of products given as (id, category name, size; none: a product without a model), each in
    // the catalogue under a category of that name (id - 100): its guid, for the automatic layout that the shell asks of the
    // house (House3D loadProduct).
    static string AutomaticLayout(int type, params (int id, string category, string size)[] products)
    {
        string guid = LayoutAndQuoteTests.AiRoom(type, null, products.Select(p => (p.id, p.id - 100, p.size ?? "0_0_0", "P" + p.id)).ToArray());
        PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(products.Select(p => new ProductCategoryABCs { ID = p.id - 100, Value = p.category }).ToList());
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(products.Select(p => (p.id, (p.size ?? "0_0_0").Split('_').Select(int.Parse).ToArray(), p.size == null ? 0 : 1)).Select(p => new ServiceResponseProductData
        {
            ID = p.Item1, CategoryID = p.Item1 - 100, Name = "P" + p.Item1, ImageURL = "", SmallImageURL = "", Length = p.Item2[0], Width = p.Item2[1], Height = p.Item2[2],
            Models = new[] { new ServiceResponseProductModelData { ID = p.Item1 + 100, Length = p.Item2[0], Width = p.Item2[1], Height = p.Item2[2],
                ProductLength = p.Item2[0], ProductWidth = p.Item2[1], ProductHeight = p.Item2[2] } }.Take(p.Item3).ToList()
        }).ToList(), false);
        return guid;
    }

    // The automatic layout that the shell asks of the 3D house (House3D loadProduct) for a bedroom of a bed (category 床) and a
    // wardrobe (衣柜), in the README's measured room seen in 3D: the bed stands with its head against the left wall (x -300),
    // 5 off it for the headboard, its centre half its depth, 100, further in.
    [Fact]
    public void AutomaticBedroomLayoutIn3DKeepsTheBedOffTheHeadboardWall()
    {
        PlanTests.MeasuredRoomWithMarks("{\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6} 1035_715");
        Shell.Send("CUserInterface fnEnterDeco 1");
        Shell.Send("CUserInterface fnGo3D", "House3D loadProduct " + AutomaticLayout(100, (99101, "床", "1800_2000_500"), (99102, "衣柜", "1200_600_2200")));
        string[] bed = LayoutAndQuoteTests.ProductsIn(Shell.LiveRoom()).Single(p => p.productID == "99101").coordinate.Split('_');
        At(new Vector3(float.Parse(bed[0], CultureInfo.InvariantCulture), float.Parse(bed[1], CultureInfo.InvariantCulture)), -195, -30);
    }

    // The same with a bed and no wardrobe: the bed stands in the middle of the headboard wall (y 0), off it as above.
    [Fact]
    public void AutomaticBedroomLayoutIn3DWithoutAWardrobeCentresTheBedOnTheHeadboardWall()
    {
        PlanTests.MeasuredRoomWithMarks("{\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6} 1035_715");
        Shell.Send("CUserInterface fnEnterDeco 1");
        Shell.Send("CUserInterface fnGo3D", "House3D loadProduct " + AutomaticLayout(100, (99101, "床", "1800_2000_500")));
        string[] bed = LayoutAndQuoteTests.ProductsIn(Shell.LiveRoom()).Single(p => p.productID == "99101").coordinate.Split('_');
        At(new Vector3(float.Parse(bed[0], CultureInfo.InvariantCulture), float.Parse(bed[1], CultureInfo.InvariantCulture)), -195, 0);
    }

    // A dining room's automatic layout in 3D whose table (餐桌) has no model: the four chairs (餐椅) and the sideboard
    // (餐边柜/餐车) are placed all the same.
    [Fact]
    public void AutomaticDiningLayoutWithATableWithoutAModelPlacesTheChairsAndSideboard()
    {
        PlanTests.MeasuredRoomWithMarks("{\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6} 1035_715");
        Shell.Send("CUserInterface fnEnterDeco 1");
        var output = Shell.Send("CUserInterface fnGo3D", "House3D loadProduct " + AutomaticLayout(102, (99111, "餐桌", null), (99112, "餐椅", "450_500_900"), (99113, "餐边柜/餐车", "1200_450_900")));
        Assert.DoesNotContain(output, l => l.StartsWith("Exception"));
        Assert.Equal(new[] { "99112", "99112", "99112", "99112", "99113" }, LayoutAndQuoteTests.ProductsIn(Shell.LiveRoom()).Select(p => p.productID).OrderBy(i => i));
    }

    // A bedroom's automatic layout of a skirting (踢脚线) in the plan, for the 6 x 4 m room chosen by a double tap: each of its
    // walls takes the skirting on face B, the face that looks into the room, and none on face A.
    [Fact]
    public void AutomaticLayoutInThePlanPutsTheSkirtingOnTheWallFacesIntoTheRoom()
    {
        RoomDto room = Room();
        Vector3 middle = LayoutAndQuoteTests.Screen2D(0, 0);
        Shell.Send(FormattableString.Invariant($"doubletap {middle.x} {middle.y}"), "House3D loadProduct " + AutomaticLayout(100, (99103, "踢脚线", "1000_10_100")));
        Assert.All(room.WallGUIDList.Select(ShareMethods.GetWallDataByGUID), w => Assert.Equal(new[] { "", "99103" }, new[] { w.WallMeshATiJiaoXianID ?? "", w.WallMeshBTiJiaoXianID }));
    }

    // Two products let go on one spot of the README's measured room, double-tapped there: the overlapping products' list
    // shows each one's id and name, and a click on the second chooses it for the shell and closes the list.
    [Fact]
    public void OverlappingProductsDoubleTappedAreListedAndTheOneClickedIsChosen()
    {
        PlanTests.MeasuredRoomWithMarks("{\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6} 1035_715");
        var shown = Shell.Send("CUserInterface fnEnterDeco 1", "click PCCanvas/MenuListManger/previousParent/0", "drag PCCanvas/MenuListManger/productParent/0 960 490",
            "drag PCCanvas/MenuListManger/productParent/1 960 490", "doubletap 960 490", "show PCCanvas/MultipleFurniturePanel");
        Assert.Equal(new[] { "0/BottomBg/idTxt: 1001", "0/BottomBg/nameTxt: Oak bed", "1/BottomBg/idTxt: 1002", "1/BottomBg/nameTxt: Oak wardrobe" },
            shown.Where(l => l.StartsWith("PCCanvas/MultipleFurniturePanel/List/") && l.Contains(": ")).Select(l => l.Substring(37)));
        Assert.Contains("\"productID\":\"1002\"", Shell.Answer(Shell.Send("click PCCanvas/MultipleFurniturePanel/List/1"), "_UserHouseChickMessage2D"));
        Assert.False(UIBaseManger.GetWindow<MultipleFurniturePanel>().gameObject.activeSelf);
    }
}
