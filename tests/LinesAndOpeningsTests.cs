using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using Xunit;

/// <summary>
/// Skirting, waist and border lines on a room seen in 3D (their products are rows of the local database, as
/// the server's answer and the sign-in's category list leave them); windows and wall marks (columns) dragged
/// onto the walls of a measured plan.
/// </summary>
public class LinesAndOpeningsTests : IDisposable
{
    // A hand-drawn border line left unfinished is dropped (as the panel's close button does), its panels closed.
    public void Dispose()
    {
        Shell.Send("CSencesController fnCancelHandBoDaXian");
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Close();
        UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Close();
        UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Close();
    }

    static RoomWallDto Wall(int i) { return ShareMethods.GetWallDataByGUID(Shell.LiveRoom().WallGUIDList[i]); }

    // A product of the catalogue with its model; category names the kind of line (踢脚线, 波打线 ...).
    static void Store(int id, int category, string kind)
    {
        PCDatabase.pcDatabase.insertCategoryProperties(new List<CategoryConfigResponseDataCategoryConfig> {
            new CategoryConfigResponseDataCategoryConfig { ID = category, Mark = kind, CategoryIDText = category.ToString() } });
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData {
            ID = id, CategoryID = category, Name = kind, ImageURL = "none.png", SmallImageURL = "none.png", CanUseIn3D = true,
            Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData { ID = id + 1, Length = 100, Width = 10, Height = 100 } } } }, false);
    }

    [Fact]
    public void SkirtingOnAWallIsAnsweredWhenTappedAndItsHeightChangedAndDeleted()
    {
        Shell.RoomIn3D();
        Store(930001, 7339, "踢脚线");
        RoomWallDto wall = Wall(2);
        Assert.Equal("false", Shell.Answer(Shell.Drop(930001, Shell.FaceA(wall)), "_UserDragProDontAddLocal"));
        Assert.Equal(new object[] { "930001", 10, 10 }, new object[] { wall.WallMeshATiJiaoXianID, wall.WallMeshATiJiaoXianHeight, Shell.LiveRoom().tiJiaoXianHeight });
        Transform line = GlobalObject.tijiaoxianParent.transform.Find(wall.gUID + "_a_TiJiaoXian");
        Assert.Equal("930001_100_tijiaoxian", Shell.Answer(Shell.Touch("doubletap", line.position), "_UserHouseChickTiJiaoXianAndDingXian"));
        Shell.Send("CUserInterface fnChangeTiJiaoXianAndDingXian 125");
        Assert.Equal(new[] { 12, 12 }, new[] { wall.WallMeshATiJiaoXianHeight, Shell.LiveRoom().tiJiaoXianHeight });
        Assert.Equal(0.12f, line.localScale.y, 3);
        Shell.Touch("doubletap", line.position);
        Shell.Send("CUserInterface fnChangeTiJiaoXianAndDingXian Delete");
        Assert.True(string.IsNullOrEmpty(wall.WallMeshATiJiaoXianID));
    }

    // The catalogue's lines listed under the menu's "Lines", dragged onto a wall in 3D: its skirting (the line showing
    // its picture) and its waist line.
    [Fact]
    public void CatalogueLinesFromTheMenuGoOnTheWall()
    {
        Shell.RoomIn3D();
        RoomWallDto wall = Wall(2);
        Vector3 at = GlobalObject.camera3D.WorldToScreenPoint(Shell.FaceA(wall));
        Shell.Send("click PCCanvas/MenuListManger/previousParent/3", "drag PCCanvas/MenuListManger/productParent/0 " + at.x + " " + at.y,
            "drag PCCanvas/MenuListManger/productParent/2 " + at.x + " " + at.y);
        Assert.Equal(new[] { "1007", "1009" }, new[] { wall.WallMeshATiJiaoXianID, Assert.Single(wall.YaoXianList).YaoXianTex.ProductID });
        Renderer line = GlobalObject.tijiaoxianParent.transform.Find(wall.gUID + "_a_TiJiaoXian").GetComponent<Renderer>();
        Shell.WaitWhile(() => line.material.mainTexture == null);
        Assert.Equal(32, line.material.mainTexture.width);
    }

    // The waist line product dropped on the third wall of the room seen in 3D: the line it made there.
    static YaoXianDto DropWaistLine()
    {
        Shell.RoomIn3D();
        Store(930021, 7392, "腰线");
        Shell.Drop(930021, Shell.FaceA(Wall(2)));
        return Assert.Single(Wall(2).YaoXianList);
    }

    [Fact]
    public void WaistLinePlacedTakesTheWidthAndHeightSet()
    {
        YaoXianDto line = DropWaistLine();
        CHouse3D.cHouse3D.currentChooseProduct = GameObject.Find(line.GUID);
        Assert.DoesNotContain(Shell.Send("CUserInterface fnSetYaoXianType 200_1500_0"), l => l.StartsWith("Exception"));
        Assert.Equal(new[] { 200.0, 1500.0 }, new[] { (double)line.Width, (double)line.MarginFloor });
    }

    // The wall part above a waist line, its texture moved and then sized: the offset kept is the one moved.
    [Fact]
    public void WaistLinePartSizedKeepsTheOffsetMoved()
    {
        YaoXianDto line = DropWaistLine();
        CHouse3D.cHouse3D.currentChooseProduct = GameObject.Find(line.WallTex.GUID);
        Shell.Send("CUserInterface CiZhuanGuiGe 0_0.25_0.5", "CUserInterface CiZhuanGuiGe 1_600_300");
        Assert.Equal("0.25_0.5", line.WallTex.TexOffset);
    }

    // A waist line's panel (a double tap on it) shows whether that line runs round the room: the toggle switched on and
    // the panel closed unsaved does not carry over, and the width saved changes only that wall's line.
    [Fact]
    public void WaistLinePanelShowsTheLinesOwnRoomSettingAndSavesOnlyItsWall()
    {
        YaoXianDto line = DropWaistLine();
        Vector3 at = GameObject.Find(line.GUID).GetComponent<Renderer>().bounds.center;
        HouseClickYaoXian3DPanel panel = UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>();
        Shell.Touch("doubletap", at);
        Assert.True(panel.gameObject.activeSelf);
        Shell.Do(() => { panel.toggle.isOn = true; panel.closeBtn.onClick.Invoke(); });
        Shell.Touch("doubletap", at);
        Assert.False(panel.toggle.isOn);
        Shell.Do(() => { panel.widthInput.text = "80"; panel.sureBtn.onClick.Invoke(); });
        Assert.Equal(80.0, (double)line.Width);
        Assert.All(new[] { 0, 1, 3 }, i => Assert.Empty(Wall(i).YaoXianList));
    }

    // The skirting of a waist line's wall set higher (the wall kept for its undo): the width and height set on the
    // waist line afterwards are the plan's.
    [Fact]
    public void WaistLineSetAfterItsWallsSkirtingChangedIsThePlans()
    {
        Shell.RoomIn3D();
        Store(930001, 7339, "踢脚线");
        Store(930021, 7392, "腰线");
        Shell.Drop(930001, Shell.FaceA(Wall(2)));
        Shell.Drop(930021, Shell.FaceA(Wall(2)));
        YaoXianDto line = Assert.Single(Wall(2).YaoXianList);
        Shell.Touch("doubletap", GlobalObject.tijiaoxianParent.transform.Find(Wall(2).gUID + "_a_TiJiaoXian").position);
        Shell.Send("CUserInterface fnChangeTiJiaoXianAndDingXian 125");
        CHouse3D.cHouse3D.currentChooseProduct = GameObject.Find(line.GUID);
        Shell.Send("CUserInterface fnSetYaoXianType 200_1500_0");
        Assert.Equal(new[] { 200.0, 1500.0 }, Wall(2).YaoXianList.Select(y => new[] { (double)y.Width, (double)y.MarginFloor }).Single());
    }

    // The plan saved: the width and height set on the waist line afterwards are the plan's.
    [Fact]
    public void WaistLineSetAfterASaveIsThePlans()
    {
        YaoXianDto line = DropWaistLine();
        Shell.Send(Shell.Save);
        CHouse3D.cHouse3D.currentChooseProduct = GameObject.Find(line.GUID);
        Shell.Send("CUserInterface fnSetYaoXianType 200_1500_0");
        Assert.Equal(new[] { 200.0, 1500.0 }, Wall(2).YaoXianList.Select(y => new[] { (double)y.Width, (double)y.MarginFloor }).Single());
    }

    // The border line product let go on the floor: the shell is asked how to lay it, and its panel opens.
    static ClickCreateBoDaXianPanel DropBorderLine(float x = 0.5f, float z = 0.5f)
    {
        Store(930011, 7391, "波打线");
        Assert.NotNull(Shell.Answer(Shell.Drop(930011, new Vector3(x, 0, z)), "_UserCreateBoDaXianMessageToiOS"));
        return UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>();
    }

    // Laid automatically (the panel gives the width 100 and the distance typed): the line runs round the room,
    // further in the further it is set; a distance past the middle of the room is refused.
    [Fact]
    public void BorderLineFollowsTheRoomInsetByTheDistanceSet()
    {
        Shell.RoomIn3D();
        foreach (string distance in new[] { "0", "300" })
        {
            ClickCreateBoDaXianPanel panel = DropBorderLine();
            panel.autoBtn.onClick.Invoke();
            panel.disInput.text = distance;
            panel.enterSureBtn.onClick.Invoke();
        }
        var insets = Shell.LiveRoom().BoDaXianList.Select(b =>
        {
            Assert.Equal(100, b.Width);
            Assert.Equal(b.BoDaXianPoints.Count, b.BoDaXianWalls.Count);
            double inset = 250 - Math.Abs(b.BoDaXianPoints[0].X);
            Assert.All(b.BoDaXianPoints, p => Assert.Equal(new[] { 250 - inset, 250 - inset }, new[] { Math.Abs(p.X), Math.Abs(p.Y) }));
            return inset;
        }).ToList();
        Assert.Equal(2, insets.Count);
        Assert.InRange(insets[0], 1, 20);
        Assert.True(insets[1] > insets[0]);
        Assert.Contains("MaxWall_2500", Shell.Answer(Shell.Send("CUserInterface AutoCreateBoDaXian 100_3000"), "_newAlertCommonToast"));
        Assert.Equal(2, Shell.LiveRoom().BoDaXianList.Count);
    }

    // Two border lines drawn by hand side by side, the floor inside each tiled with the menu's floor tile: the plan saved
    // and opened again loads the tile once for both, and both show it.
    [Fact]
    public void FloorsInsideBorderLinesTiledAlikeBothShowTheTileWhenOpened()
    {
        Shell.RoomIn3D();
        foreach (float x in new[] { -2f, 0.5f })
        {
            DropBorderLine().handBtn.onClick.Invoke();
            foreach (var corner in new[] { new Vector3(x, 0, -1), new Vector3(x + 1.5f, 0, -1), new Vector3(x + 1.5f, 0, 1), new Vector3(x, 0, 1), new Vector3(x + 0.2f, 0, -0.8f) })
            {
                Shell.Touch("tap", corner);
                UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().closeBtn.onClick.Invoke();
            }
            Vector3 at = GlobalObject.camera3D.WorldToScreenPoint(new Vector3(x + 0.75f, 0, 0));
            Shell.Send("click PCCanvas/MenuListManger/previousParent/1", "drag PCCanvas/MenuListManger/productParent/1 " + at.x + " " + at.y);
        }
        Assert.Equal(new[] { "1004", "1004" }, Shell.LiveRoom().BoDaXianList.Select(b => b.FloorTex.ProductID));
        var saved = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
        Shell.NewPlan();
        Shell.Send("CUserInterface fnLoadProgectList " + LitJson.JsonMapper.ToJson(new PlayU3DData { houseLayoutSolutionID = 7, houseLayoutSolutionData = LitJson.JsonMapper.ToJson(saved), ProviderVersion = 1 }));
        Shell.WaitWhile(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count > 0);
        var floors = GlobalObject.BoDaXianParent_2D.GetComponentsInChildren<FurnitureInfo3D>().Where(f => f.CompareTag("boDaXianFenQu")).ToList();
        Assert.Equal(2, floors.Count);
        Assert.All(floors, f => Assert.NotNull(f.GetComponent<Renderer>().material.mainTexture));
    }

    // The floor inside a border line, tiled with the menu's floor tile and chosen, turned 90°: its tile is turned
    // (the shader's angle, in radians) and the angle kept.
    [Fact]
    public void FloorInsideABorderLineTurnedTurnsItsTile()
    {
        Shell.RoomIn3D();
        DropBorderLine();
        Shell.Send("CUserInterface AutoCreateBoDaXian 100_0");
        Vector3 at = GlobalObject.camera3D.WorldToScreenPoint(Vector3.zero);
        Shell.Send("click PCCanvas/MenuListManger/previousParent/1", "drag PCCanvas/MenuListManger/productParent/1 " + at.x + " " + at.y);
        Shell.WaitWhile(() => DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Count > 0);
        GameObject floor = GlobalObject.boDaXianParent.GetComponentsInChildren<FurnitureInfo3D>().First(f => f.CompareTag("boDaXianFenQu")).gameObject;
        CHouse3D.cHouse3D.currentChooseProduct = floor;
        Shell.Send("CUserInterface CiZhuanGuiGe 2_90");
        Assert.Equal(Mathf.PI / 2, floor.GetComponent<Renderer>().material.GetFloat("_RotationSpeed"), 4);
        Assert.Equal(90, Assert.Single(Shell.LiveRoom().BoDaXianList).FloorTex.TexAngle);
    }

    // A border line's strip, its box fitted to its mesh, is chosen by a tap on it.
    [Fact]
    public void BorderLineStripIsChosenByATapOnIt()
    {
        Shell.RoomIn3D();
        DropBorderLine();
        Shell.Send("CUserInterface AutoCreateBoDaXian 100_0");
        GameObject strip = GlobalObject.boDaXianParent.GetComponentsInChildren<FurnitureInfo3D>().First(f => f.CompareTag("boDaXian")).gameObject;
        Shell.Touch("tap", strip.GetComponent<Renderer>().bounds.center);
        Assert.Equal(strip, DrawWallSizeInfo.current.currentObj);
    }

    // The plan saved, a border line deleted afterwards (its strip double-tapped) is left out of the next save.
    [Fact]
    public void BorderLineDeletedAfterASaveIsLeftOutOfTheNextSave()
    {
        Shell.RoomIn3D();
        DropBorderLine();
        Shell.Send("CUserInterface AutoCreateBoDaXian 100_0");
        BoDaXianDto border = Assert.Single(Shell.LiveRoom().BoDaXianList);
        Assert.Contains(border.GUID, Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
        GameObject strip = GlobalObject.boDaXianParent.GetComponentsInChildren<FurnitureInfo3D>().First(f => f.CompareTag("boDaXian")).gameObject;
        Shell.Touch("doubletap", strip.GetComponent<Renderer>().bounds.center);
        Shell.Send("CUserInterface fnModifyProduce3D {\"methodType\":\"deleteBoDaXian\",\"paramsAry\":{}}");
        Assert.DoesNotContain(border.GUID, Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
    }

    // A plan whose floor in 3D holds a picture laid over it: a border line laid there gives the area inside it one copy
    // of the picture (its 3D area and its 2D area built one after the other).
    [Fact]
    public void BorderLineAreaTakesOneCopyOfTheFloorsPicture()
    {
        Shell.RoomIn3D();
        string floor = Shell.LiveRoom().gUID + "_3DFloor";
        var saved = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
        saved.HouseUsedCustomImage.Add(new HouseUsedCustomImage { gUID = "picture", ImageGUID = "1", WallGUID = floor, WallMeshName = floor, BelongCategory = "Floor", Width = 1000, Height = 1000, ShowType = CustomImageType.PingPu, coordinate = "0_0_0" });
        Shell.NewPlan();
        Shell.Send("CUserInterface fnLoadProgectList " + LitJson.JsonMapper.ToJson(new PlayU3DData { houseLayoutSolutionID = 7, houseLayoutSolutionData = LitJson.JsonMapper.ToJson(saved), ProviderVersion = 2 }), "CUserInterface fnGo3D");
        DropBorderLine();
        Shell.Send("CUserInterface AutoCreateBoDaXian 100_0");
        BoDaXianDto border = Assert.Single(Shell.LiveRoom().BoDaXianList);
        Assert.Single(ShareMethods.currentProgramData.HouseUsedCustomImage, c => c.WallGUID == border.GUID);
    }

    // Round a measured room whose outline closes in the middle of its east side, the line laid automatically
    // leaves that point out: four corners.
    [Fact]
    public void BorderLineLeavesOutAPointInTheMiddleOfASide()
    {
        MeasuredRoom(-150);
        Shell.Send("CUserInterface fnGo3D");
        DropBorderLine(-1.5f, -2.5f);
        Assert.DoesNotContain(Shell.Send("CUserInterface AutoCreateBoDaXian 100_0"), l => l.StartsWith("Exception"));
        Assert.Equal(4, Assert.Single(Shell.LiveRoom().BoDaXianList).BoDaXianPoints.Count);
    }

    // Drawn by hand: each tap on the floor adds a corner, and the shell is told the last side's length, which it
    // may set; a tap back at the first corner closes the line.
    [Fact]
    public void BorderLineDrawnByHandTakesTheSideLengthSetAndClosesAtItsStart()
    {
        Shell.RoomIn3D();
        DropBorderLine().handBtn.onClick.Invoke();
        Assert.Equal("0", Shell.Answer(Shell.Touch("tap", new Vector3(-1.5f, 0, -1.5f)), "_UserHandBoDaXianComplete"));
        Assert.Equal("2500", Shell.Answer(Shell.Touch("tap", new Vector3(1f, 0, -1.5f)), "_UserBoDaXianMessageToiOS"));
        ClickBoDaXianPointPanel side = UIBaseManger.GetWindow<ClickBoDaXianPointPanel>();
        Assert.Equal("2500", side.lengthInput.text);
        side.lengthInput.text = "2000";
        side.saveBtn.onClick.Invoke();
        foreach (var corner in new[] { new Vector3(0.5f, 0, 1.5f), new Vector3(-1.5f, 0, 1.5f) })
        {
            Shell.Touch("tap", corner);
            side.closeBtn.onClick.Invoke();
        }
        Assert.Equal("1", Shell.Answer(Shell.Touch("tap", new Vector3(-1.3f, 0, -1.3f)), "_UserHandBoDaXianComplete"));
        BoDaXianDto border = Assert.Single(Shell.LiveRoom().BoDaXianList);
        Assert.Equal("-150,-150 50,-150 50,150 -150,150", string.Join(" ", border.BoDaXianPoints.Select(p => Math.Round(p.X) + "," + Math.Round(p.Y))));
    }

    // A measured room: the entrance door on its east wall (x 0), 300 by 100 plan units
    // (by 200 with north -150: its outline then closes in the middle of the east side).
    internal static GaiaRoom MeasuredRoom(float north = -250)
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateAccurateDrawRoom 0");
        AccurateDrawRoom.current.createEntranceDoor();
        Shell.Send("CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"门\",\"length\":1000,\"width\":200,\"height\":2300}",
            "CUserInterface fnChangeEntranceDoorAngle 90");
        AccurateDrawRoom.current.beginDrawRoomByEntranceDoor();
        AccurateDrawShareMathods.current.addPoint(new Vector3(-300, -350), false);
        AccurateDrawShareMathods.current.addPoint(new Vector3(-300, north), false);
        if (north != -250) AccurateDrawShareMathods.current.addPoint(new Vector3(0, north), false);
        AccurateDrawShareMathods.current.biHeRoom(AccurateDrawCreateGObj.current.biHeBtn, false);
        return Shell.Engine.Result.CurrentRoom;
    }

    // The shell drags a mark (column, window ...) from its menu and lets it go over plan point (x, y).
    internal static List<string> DropMark(string mark, float x, float y)
    {
        Vector3 s = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.TransformPoint(new Vector3(x, y, 0)));
        string at = s.x + "_" + s.y;
        return Shell.Send("CUserInterface fnMarkDragBegin " + mark, "CUserInterface fnMarkDragUpDate " + at, "CUserInterface fnMarkDragEnd " + at);
    }

    const string Column = "{\"Name\":\"墙柱\",\"Length\":400,\"Width\":300,\"Height\":2800,\"MarkType\":2}";

    // A column stands on the wall it is let go on, the room's height; dropped off the walls or on the wall that
    // holds the door, or longer than its wall, it is refused, the plan still showing the walls. Entering decoration, the
    // room's outline steps in round it.
    [Fact]
    public void ColumnOnAWallIsKeptAndTheRoomStepsRoundItInDecoration()
    {
        GaiaRoom room = MeasuredRoom();
        Assert.DoesNotContain(DropMark(Column, -150, -350), l => l.StartsWith("Exception"));
        var column = Assert.Single(Shell.Engine.Result.DataContext.GetWallMarks());
        Assert.Equal(new Vector3(-150, 140, -350), column.Position);
        Assert.Equal(room.Walls[1], column.Wall);
        DropMark(Column, -150, -300);
        DropMark(Column, 0, -300);
        DropMark(Column.Replace("\"Length\":400", "\"Length\":9000"), -150, -350);
        Assert.Single(Shell.Engine.Result.DataContext.GetWallMarks());
        Assert.All(room.Walls, w => Assert.NotNull(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, w.GUID)));
        Shell.Send("CUserInterface fnEnterDeco 42");
        Assert.Equal("0,-250 0,-350 -130,-350 -130,-320 -170,-320 -170,-350 -300,-350 -300,-250", Shell.Corners(Shell.Engine.Result.CurrentRoom));
    }

    // A window let go over a column on the wall takes its place: the column goes.
    [Fact]
    public void WindowDroppedOverAColumnRemovesTheColumn()
    {
        MeasuredRoom();
        DropMark(Column, -150, -350);
        Assert.Single(Shell.Engine.Result.DataContext.GetWallMarks());
        DropMark("{\"Name\":\"窗\",\"Length\":1200,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}", -150, -350);
        Assert.Single(Shell.Engine.Result.DataContext.GetDoubleFaceAttachments(), a => a.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window);
        Assert.Empty(Shell.Engine.Result.DataContext.GetWallMarks());
    }

    // A window, an opening and a column take the places of the walls they are let go on: the plan keeps the room's walls only.
    [Fact]
    public void DropsLeaveOnlyTheRoomsWallsInThePlan()
    {
        GaiaRoom room = MeasuredRoom();
        DropMark("{\"Name\":\"窗\",\"Length\":1200,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}", -150, -250);
        DropMark("{\"Name\":\"洞\",\"Length\":900,\"Width\":240,\"Height\":1500,\"MarkType\":6}", -150, -350);
        DropMark(Column, -300, -300);
        Assert.Equal(4, Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Count + Shell.Engine.Result.DataContext.GetWallMarks().Count);
        Assert.Equal(room.Walls.Select(w => w.GUID).OrderBy(g => g), ShareMethods.currentProgramData.WallList.Select(w => w.gUID).OrderBy(g => g));
    }

    // A window let go on a wall of the measured room opens where it was let go (in whole centimetres from the wall's start,
    // cut down), at its sill height.
    [Fact]
    public void WindowDroppedOnAWallOpensWhereLetGo()
    {
        MeasuredRoom();
        Assert.DoesNotContain(DropMark("{\"Name\":\"窗\",\"Length\":1200,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}", -149.5f, -250), l => l.StartsWith("Exception"));
        var window = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window);
        GaiaWall wall = Shell.Engine.Result.DataContext.GetWall(window.AttachedWallFaceGUID);
        Assert.Equal(new object[] { 150.0, 120, 150, 90.0 }, new object[] { (double)window.OffsetOfFaceWallLineStartingPoint, window.Specification.Length, window.Specification.Height, (double)window.HeightFromGround });
        Assert.Equal(new Vector3(-300, 0, -250), wall.StartingPoint.ToVector3());
    }

    // A window shorter than a short wall (the measured room's west wall, 100 long) keeps its length and opens where it
    // was let go, not stretched over the wall and centred.
    [Fact]
    public void WindowShorterThanAShortWallKeepsItsLengthWhereLetGo()
    {
        MeasuredRoom();
        DropMark("{\"Name\":\"窗\",\"Length\":600,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}", -300, -280);
        var window = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type == AttachmentType.Window);
        Assert.Equal(new object[] { 60, 70.0 }, new object[] { window.Specification.Length, (double)window.OffsetOfFaceWallLineStartingPoint });
    }

    // A pillar dropped on the measured room's bare floor, double tapped: its 3D view shows that floor with its texture laid flat.
    [Fact]
    public void PillarDoubleTappedShowsTheBareFloorTiled()
    {
        GaiaRoom room = MeasuredRoom();
        DropMark("{\"Name\":\"柱子\",\"Length\":400,\"Width\":400,\"Height\":2800,\"MarkType\":1}", -150, -300);
        Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(GameObject.Find(Assert.Single(Shell.Engine.Result.DataContext.GetRoomFloorMarks()).GUID).transform.position);
        Shell.Send("CUserInterface fnOpenUnityFinger 1", "tap " + at.x + " " + at.y, "doubletap " + at.x + " " + at.y);
        Assert.All(GameObject.Find(room.GUID + "_3DFloor").GetComponent<MeshFilter>().mesh.uv, u => Assert.False(float.IsNaN(u.y)));
        Shell.Send("CUserInterface fnCloseDoorWinHoleEditView", "CUserInterface fnGo3D");
    }

    const string French = "{\"Name\":\"落地窗\",\"Length\":1500,\"Width\":240,\"Height\":2300,\"MarkType\":7}";
    const string Bay = "{\"Name\":\"飘窗\",\"Length\":1500,\"Width\":600,\"Height\":1500,\"Margin\":500,\"MarkType\":8}";

    // A French window and a bay window dropped on the measured room's walls (one longer than its wall refused): each is
    // drawn, chosen by a tap, opens its editor on a double tap and takes a size (one too large refused); the plan saved
    // loads back with them and goes to 3D, each window's model scaled to its size.
    [Fact]
    public void FrenchAndBayWindowsAreChosenResizedSavedLoadedAndSeenIn3D()
    {
        MeasuredRoom(-150);
        DropMark(French, -150, -150);
        DropMark(Bay, -300, -250);
        Assert.Contains("> tip 门窗超出了墙体的范围", DropMark(French.Replace("1500", "4000"), -150, -350));
        var windows = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Where(a => !a.IsEntrance).ToList();
        Assert.Equal(new[] { AttachmentType.LuoDiWin, AttachmentType.PiaoChuangWin }, windows.Select(w => w.Type).ToArray());
        var output = Shell.Send("CUserInterface fnOpenUnityFinger 1");
        foreach (var w in windows)
        {
            Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(GameObject.Find(w.GUID).transform.position);
            output.AddRange(Shell.Send("tap " + at.x + " " + at.y));
            Assert.Same(w, AccurateDrawCreateGObj.current.curDoubleFaceAttachment);
            output.AddRange(Shell.Send("doubletap " + at.x + " " + at.y));
            Assert.True(AccurateDrawShareMathods.current.showEditDoorWinHole3D);
            string size = "CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"" + (w.Type == AttachmentType.PiaoChuangWin ? "飘窗" : "落地窗")
                + "\",\"width\":" + w.Specification.Width * 10 + ",\"height\":" + w.Specification.Height * 10 + ",\"margin\":" + w.HeightFromGround * 10 + ",\"length\":";
            output.AddRange(Shell.Send(size + "1800}", size + "9000}", "CUserInterface fnCloseDoorWinHoleEditView"));
            Assert.Equal(180, w.Specification.Length);
            Assert.Equal(180, GameObject.Find(w.GUID).GetComponent<UIWidget>().width);
        }
        Shell.TurnBack3D();
        var saved = LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
        Shell.NewPlan();
        output.AddRange(Shell.Send("CUserInterface fnLoadProgectList " + LitJson.JsonMapper.ToJson(new PlayU3DData { houseLayoutSolutionID = 7, houseLayoutSolutionData = LitJson.JsonMapper.ToJson(saved), ProviderVersion = 2 })));
        output.AddRange(Shell.Send("CUserInterface fnGo3D"));
        Assert.DoesNotContain(output, l => l.StartsWith("Exception"));
        Assert.Equal("0", Shell.Answer(output, "_UserSetLoadingView"));
        Assert.Equal(new[] { "(1.5, 1.0, 1.2)", "(1.5, 1.0, 1.0)" }, windows.Select(w => GameObject.Find(w.GUID + "_3D").transform.localScale.ToString()));
    }

    // The French, bay and L bay windows (this one by a corner) are the room's windows in decoration: an AI layout dropped
    // on a room with the door and one of them is offered (not refused for want of a window).
    [Fact]
    public void FrenchBayOrLWindowLetsTheRoomTakeAnAiLayout()
    {
        foreach (var window in new Dictionary<string, Vector3> { { French, new Vector3(-150, -250) }, { Bay, new Vector3(-150, -250) }, { ScreenPlanTests.LWindow, new Vector3(-280, -350) } })
        {
            MeasuredRoom();
            DropMark(window.Key, window.Value.x, window.Value.y);
            Shell.Send("CUserInterface fnEnterDeco 1", "click PCCanvas/MenuListManger/previousParent/2", "click PCCanvas/MenuListManger/AIRoomPanel/childParent/0");
            Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.TransformPoint(new Vector3(-150, -300, 0)));
            Assert.Equal("2", Shell.Answer(Shell.Send("drag PCCanvas/MenuListManger/AIRoomPanel/itemParent/0 " + at.x + " " + at.y), "_UserReturniOSAiRoomHaveDataIsContinue"));
            Shell.Send("click PCCanvas/ContinueAIRoomPanel/closeBtn");
        }
    }
}
