using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The same house in 3D (walls, floor and ceiling built from the plan), going there and back, and the
// products placed in it in 2D and 3D (with the 2D undo steps). The product comes from the local database
// (a row written by the program's own writer, as the server's answer would be); its model download
// fails here (bundles are encrypted), so only its data is checked.
public class HouseTests
{
    internal const string Chair = "950001";
    static bool stored;

    internal static void StoreChair()
    {
        if (stored) return;
        var model = new ServiceResponseProductModelData { ID = 950101, Length = 1000, Width = 500, Height = 800, U3DFileUrl = "chair.assetbundle",
            Textures = new List<ServiceResponseProductModelTextureData> { new ServiceResponseProductModelTextureData { ID = 950201, ImageU3DUrl = "chair.png" } } };
        stored = PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData {
            ID = int.Parse(Chair), CategoryID = 1, Name = "Chair", ImageURL = "chair.png", Models = new List<ServiceResponseProductModelData> { model } } }, false);
        Assert.True(stored);
    }

    // Where the shell reports a finger over plan point (x, y) of the 2D view.
    static string At2D(float x, float y)
    {
        Vector3 s = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(x, y, 0)));
        return s.x + "_" + s.y;
    }

    static List<RoomProductDto> Products(int deleteStatus)
    {
        return ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus == deleteStatus).ToList();
    }

    [Fact]
    public void Go3DBuildsTheWallsFloorAndCeilingFromThePlan()
    {
        RoomDto room = Shell.NewRoom();
        var output = Shell.Send("CUserInterface fnGo3D");
        Assert.Contains("> UnityToPC _ClickMapGoto3D", output);
        Assert.Equal("0", Shell.Answer(output, "_UserSetLoadingView"));
        Assert.True(ShareMethods.is3D);
        Assert.Equal(4, room.WallGUIDList.Count);
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
            RoomPointDto a, b;
            ShareMethods.GetWallBeginAndEndPoint(wall, out a, out b);
            Bounds mesh = CHouse3D.all3DWallParent.Single(w => w.name == guid).transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.bounds;
            Assert.Equal(2.8f, mesh.size.y, 3);
            Assert.Equal(Math.Sqrt(Math.Pow(a.x - b.x, 2) + Math.Pow(a.y - b.y, 2)) / 100, Math.Sqrt(mesh.size.x * mesh.size.x + mesh.size.z * mesh.size.z), 3);
        }
        Assert.Equal(2.8f, GameObject.Find(room.gUID + "_3DCeil").transform.position.y, 3);
        Assert.NotNull(GameObject.Find(room.gUID + "_3DFloor"));
    }

    [Fact]
    public void ReturnFrom3DGoesBackTo2DAndComingBackReusesTheWalls()
    {
        Shell.NewRoom();
        Shell.Send("CUserInterface fnGo3D");
        var output = Shell.Send("CUserInterface fnCommonFromIOS Return_3D");
        Assert.False(ShareMethods.is3D);
        Assert.True(GlobalObject.camera2D.enabled);
        Assert.Equal("{\"canUndo\":false,\"canRedo\":false}", Shell.Answer(output, "_UserUndoRedoDisplayStatus"));
        Assert.NotNull(Shell.Answer(Shell.Send("CSencesController fnUserClickMapGoto2D"), "_ClickMapGoto2D"));

        Shell.Send("CUserInterface fnGo3D");
        Assert.True(ShareMethods.is3D);
        Assert.Equal(4, CHouse3D.all3DWallParent.Count(w => w != null && ShareMethods.GetWallDataByGUID(w.name) != null));
    }

    [Fact]
    public void EnterHomeShowsTheHouseAndReturnLeavesIt()
    {
        RoomDto room = Shell.NewRoom();
        Shell.Send("CUserInterface fnChangeFrom2DTo3DEnterHome");
        Assert.Equal(AppMode.HomeMode, DrawRoomScript.drawRoomScript.AppCurrentMode);
        Assert.True(ShareMethods.is3D);
        Assert.All(room.WallGUIDList, g => Assert.Contains(CHouse3D.all3DWallParent, w => w != null && w.name == g));
        Shell.Send("CUserInterface fnCommonFromIOS Return_3D");
        Assert.Equal(AppMode.NormalMode, DrawRoomScript.drawRoomScript.AppCurrentMode);
        Assert.False(ShareMethods.is3D);
    }

    [Fact]
    public void EnterDecorationNeedsARoomAndGivesTheHouseANewIdentity()
    {
        Shell.NewPlan();
        Assert.Equal("请先画房间", LitJson.JsonMapper.ToObject<PromptData>(Shell.Answer(Shell.Send("CUserInterface fnCanEnterDeco"), "_newAlertCommonToast")).message);
        Shell.NewRoom();
        Assert.Null(Shell.Answer(Shell.Send("CUserInterface fnCanEnterDeco"), "_newAlertCommonToast"));
        string guid = ShareMethods.currentProgramData.gUID;
        Shell.Send("CUserInterface fnEnterDeco 42");
        Assert.Equal(42, ShareMethods.currentProgramData.id);
        Assert.NotEqual(guid, ShareMethods.currentProgramData.gUID);
        Assert.Single(AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms);
    }

    // The product (the chair unless said) dragged from the menu and let go over plan point (x, y) of the 2D view.
    internal static List<string> Drop2D(float x, float y, string id = Chair)
    {
        string at = id + "_" + At2D(x, y);
        return Shell.Send("CUserInterface fnDragProduce2DStart " + id, "CUserInterface fnMoveingProduce2D " + at, "CUserInterface fnDragProduce2DEnd " + at);
    }

    [Fact]
    public void ProductDroppedIn2DIsRefusedOutsideEveryRoomAndLandsInTheRoomAndUndoes()
    {
        RoomDto room = Shell.NewRoom();
        StoreChair();
        Assert.Equal("true", Shell.Answer(Drop2D(400, 400), "_UserDragProDontAddLocal"));
        Assert.Empty(Products(0));
        Assert.Equal("false", Shell.Answer(Drop2D(100, 50), "_UserDragProDontAddLocal"));
        RoomProductDto chair = Products(0).Single();
        Assert.Equal(Chair, chair.productID);
        Assert.Equal(new[] { 100f, 50f }, chair.coordinate.Split('_').Select(v => (float)Math.Round(float.Parse(v))));
        Assert.Equal(room.gUID, chair.RoomDtoGuid);
        Assert.Contains(chair.gUID, room.RoomProductDtoGUIDList);

        Shell.Send("CUserInterface fnUndoOrRedoOperation_Undo");
        Assert.Equal(1, chair.DeleteStatus);
        Shell.Send("CUserInterface fnUndoOrRedoOperation_Redo");
        Assert.Equal(0, chair.DeleteStatus);
    }

    // A table 1000 x 500 whose model's plan image (its top view, opaque: a tap on it chooses it) is a file, let go over plan
    // point (100, 50) of a new room; its top view loaded; its GUID.
    internal static string TableDropped()
    {
        Shell.NewRoom();
        string png = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "house-tests-top.png");
        var top = new Texture2D(20, 10);
        top.SetPixels(Enumerable.Repeat(Color.white, 200).ToArray());
        System.IO.File.WriteAllBytes(png, top.EncodeToPNG());
        Assert.True(PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData { ID = 950002, CategoryID = 1,
            Name = "Table", ImageURL = "table.png", Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData { ID = 950102, Length = 1000,
            Width = 500, Height = 800, ProductLength = 1000, ProductWidth = 500, ProductHeight = 800, PlanformUrl = "file://" + png } } } }, false));
        Drop2D(100, 50, "950002");
        string guid = Products(0).Single().gUID;
        Shell.WaitWhile(() => DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(guid));
        return guid;
    }

    // Its top view replaces the loading box, and nothing is left loading.
    [Fact]
    public void ProductTopViewIn2DEndsItsLoading()
    {
        string guid = TableDropped();
        var loads = DownloadAndCreateAssect.downloadAndCreateAssect;
        Assert.Equal("Furniture", ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.houseParent, guid).tag);
        Assert.False(loads._2DLoadingBoxDic.ContainsKey(guid) || loads.loadingBoxs.ContainsKey(guid));
    }

    // An opening (a product of the 墙洞 category, its model here already loaded) on a wall of the room chosen is
    // counted once among the products to load in 3D, and once among those loaded.
    [Fact]
    public void OpeningOnAWallCountsOnceAsLoadedIn3D()
    {
        RoomDto room = Shell.NewRoom();
        var model = new GameObject("opening");
        model.transform.position = new Vector3(0, -10000, 0);
        var part = new GameObject("part");
        part.transform.parent = model.transform;
        part.AddComponent<FurnitureInfo3D>();
        new GameObject("Furniture_XNT").transform.parent = part.transform;
        ShareMethods.shareMethods.loaderObjectDic["opening.assetbundle"] = model;
        PCDatabase.pcDatabase.insertCategoryProperties(new List<CategoryConfigResponseDataCategoryConfig> { new CategoryConfigResponseDataCategoryConfig { ID = 950300, Mark = "墙洞", CategoryIDText = "950300" } });
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData { ID = 950003, CategoryID = 950300,
            Name = "Opening", ImageURL = "none.png", Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData { ID = 950103, Length = 900,
            Width = 240, Height = 2000, U3DFileUrl = "opening.assetbundle" } } } }, false);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(room.WallGUIDList[2]);
        var hole = new RoomWallHoleDto { gUID = Guid.NewGuid().ToString(), wallGUID = wall.gUID, doorProductID = "950003", realSize = "900_240_2000", originalSize = "900_240_2000", distanceFromStart = 100 };
        wall.WallHoleList.Add(hole);
        ShareMethods.currentClickRoomGUID = room.gUID;
        Shell.Send("CUserInterface fnGo3D");
        var loads = DownloadAndCreateAssect.downloadAndCreateAssect;
        Shell.WaitWhile(() => loads.waitingLoadDic.ContainsKey(hole.gUID + "_3D"));
        Assert.False(loads.waitingLoadDic.ContainsKey(hole.gUID + "_3D"));
        PlayerLoop.RunUntilIdle(10);
        Assert.Equal(new[] { 1, 1 }, new[] { ShareMethods.my3DProductAmount, ShareMethods.my3DProductTheCurrentLoad });
    }

    // Two chairs dropped in 3D: undone one by one, last first, and redone; each step tells the shell what can be undone.
    [Fact]
    public void ProductsDroppedIn3DJoinTheRoomAndAreUndoneAndRedoneOneByOne()
    {
        RoomDto room = Shell.NewRoom();
        StoreChair();
        Shell.Send("CUserInterface fnGo3D");
        ShareMethods.shareMethods.isWriteData = false;
        var output = Shell.Drop(int.Parse(Chair), new Vector3(1f, 0f, -1f));
        Assert.Equal("false", Shell.Answer(output, "_UserDragProDontAddLocal"));
        RoomProductDto chair = Products(0).Single();
        Assert.Equal(new[] { 100f, -100f }, chair.coordinate.Split('_').Select(v => (float)Math.Round(float.Parse(v))));
        Assert.Equal(room.gUID, chair.RoomDtoGuid);
        Assert.Contains(chair.gUID, room.RoomProductDtoGUIDList);
        Assert.True(ShareMethods.shareMethods.isWriteData);
        Assert.Equal("{\"canUndo\":true,\"canRedo\":false}", Shell.Answer(output, "_UserUndoRedoDisplayStatus"));
        Shell.Drop(int.Parse(Chair), new Vector3(-1f, 0f, 1f));
        RoomProductDto second = Products(0).Single(p => p != chair);

        string Step(string line) { return Shell.Answer(Shell.Send("CUserInterface fnUndoOrRedoOperation_" + line), "_UserUndoRedoDisplayStatus"); }
        Assert.Equal("{\"canUndo\":true,\"canRedo\":true}", Step("Undo3D"));
        Assert.Equal(new[] { 0, 1 }, new[] { chair.DeleteStatus, second.DeleteStatus });
        Assert.Equal("{\"canUndo\":false,\"canRedo\":true}", Step("Undo3D"));
        Assert.Equal(1, chair.DeleteStatus);
        Assert.Equal("{\"canUndo\":false,\"canRedo\":true}", Step("Undo3D"));
        Assert.Equal("{\"canUndo\":true,\"canRedo\":true}", Step("Redo3D"));
        Assert.Equal(new[] { 0, 1 }, new[] { chair.DeleteStatus, second.DeleteStatus });
        Assert.Equal("{\"canUndo\":true,\"canRedo\":false}", Step("Redo3D"));
        Assert.Equal(new[] { 0, 0 }, new[] { chair.DeleteStatus, second.DeleteStatus });
        // A drop after an undo leaves nothing to redo: the undone chair stays out.
        Step("Undo3D");
        Assert.Equal("{\"canUndo\":true,\"canRedo\":false}", Shell.Answer(Shell.Drop(int.Parse(Chair), new Vector3(1f, 0f, -1f)), "_UserUndoRedoDisplayStatus"));
        Assert.Equal("{\"canUndo\":true,\"canRedo\":false}", Step("Redo3D"));
        Assert.Equal(1, second.DeleteStatus);
    }

    // The traced picture under the plan shows only once one is set: a new plan has none.
    [Fact]
    public void AreaLabelsShowAndHideAndThereIsNoTracedPictureToShow()
    {
        Shell.NewRoom();
        Shell.Send("CUserInterface fnShowHideAreaLabel show");
        Assert.True(DrawRoomScript.drawRoomScript.IsAreaShow);
        Shell.Send("CUserInterface fnShowHideAreaLabel hide");
        Assert.False(DrawRoomScript.drawRoomScript.IsAreaShow);
        Shell.Send("CUserInterface fnShowHideFloor show");
        Assert.False(DrawRoomScript.drawRoomScript.facsimileState);
    }

    // The wall lengths hidden with the furniture sizes (the ruler button) and shown again with them: each wall's length
    // label hides, then shows its length again.
    [Fact]
    public void WallLengthsHideAndShowWithTheFurnitureSizes()
    {
        RoomDto room = Shell.NewRoom();
        var labels = room.WallGUIDList.Select(g => ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(g)).transform.Find("Sprite_B").gameObject).ToList();
        Shell.Send("CUserInterface fnCommonFromIOS HideFurnitureSize");
        Assert.All(labels, l => Assert.False(l.activeSelf));
        Shell.Send("CUserInterface fnCommonFromIOS ShowFurnitureSize");
        Assert.All(labels, l => Assert.True(l.activeSelf));
        Assert.Equal("5000", labels[0].GetComponentInChildren<UILabel>().text);
    }

    // Two floor marks (a toilet's and a drain's), a socket, a radiator and a column.
    static readonly string[] Marks = { "{\"Name\":\"马桶位\",\"Length\":400,\"Width\":400,\"Height\":100,\"MarkType\":1} 900_450",
        "{\"Name\":\"地漏位\",\"Length\":100,\"Width\":100,\"Height\":10,\"MarkType\":1} 1050_400",
        "{\"Name\":\"五孔\",\"Length\":90,\"Width\":10,\"Height\":90,\"Margin\":300,\"MarkType\":2} 735_400",
        "{\"Name\":\"暖气片\",\"Length\":800,\"Width\":100,\"Height\":600,\"Margin\":200,\"MarkType\":2} 1185_490",
        "{\"Name\":\"墙柱\",\"Length\":400,\"Width\":300,\"Height\":2800,\"MarkType\":2} 1035_715" };

    // The README's measured room with the marks dropped in it (each its JSON, a space, the pixel), saved and seen in 3D;
    // what the program answered going there.
    static List<string> MarkedRoomIn3D(params string[] marks)
    {
        PlanTests.MeasuredRoomWithMarks(marks);
        Shell.Send(Shell.Save);
        return Shell.Send("CUserInterface fnGo3D");
    }

    static GameObject[] FloorMarks3D() { return Shell.Engine.Result.DataContext.GetRoomFloorMarks().Select(m => GameObject.Find(m.GUID + "_3DFloorMark")).ToArray(); }

    // A wall mark's box in 3D (its click box, as big as its model) in cm: length, height, depth.
    static string Box(GaiaDrawingEnginee.Attachment.WallMark mark)
    {
        Vector3 s = GameObject.Find(mark.GUID + "_3DWallMark").transform.Find("3DWallMark").GetComponent<BoxCollider>().bounds.size * 100;
        return string.Join(" ", new[] { Mathf.Max(s.x, s.z), s.y, Mathf.Min(s.x, s.z) }.Select(v => Mathf.Round(v)));
    }

    // Floor and wall marks go to 3D with the room: each model scaled from the scene's model size to the size asked.
    [Fact]
    public void MeasuredRoomsFloorAndWallMarksStandIn3DAtTheirSizes()
    {
        var output = MarkedRoomIn3D(Marks);
        Assert.DoesNotContain(output, l => l.StartsWith("Exception"));
        Assert.Equal("0", Shell.Answer(output, "_UserSetLoadingView"));
        Assert.Equal(new[] { "(40.0, 10.0, 40.0)", "(10.0, 1.0, 10.0)" }, FloorMarks3D().Select(m => (m.transform.localScale * 100).ToString()));
        Assert.Equal(new[] { "9 9 1", "80 60 10", "40 280 30" }, Shell.Engine.Result.DataContext.GetWallMarks().Select(Box));
    }

    // A floor mark and a radiator chosen by a tap in 3D take the size that the editor then gives them.
    [Fact]
    public void MarksChosenIn3DTakeTheEditorsSize()
    {
        MarkedRoomIn3D(Marks);
        PlayerLoop.RunFrames(60);   // the orbit camera eased out to where the program put it
        GameObject toilet = FloorMarks3D()[0];
        Shell.Touch("tap", toilet.transform.position);
        Shell.Send("CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"马桶位\",\"length\":600,\"width\":600,\"height\":200}");
        Assert.Equal("(60.0, 20.0, 60.0)", (toilet.transform.localScale * 100).ToString());
        var radiator = Shell.Engine.Result.DataContext.GetWallMarks()[1];
        Shell.Touch("tap", GameObject.Find(radiator.GUID + "_3DWallMark").transform.position);
        Shell.Send("CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"暖气片\",\"length\":1000,\"width\":80,\"height\":500,\"margin\":150}");
        Assert.Equal("100 50 8", Box(radiator));
    }

    // The fixtures whose models have sizes of their own (a boiler, a switch, an air conditioner's hole, the power and data
    // boxes, a gas and a water meter) stand in 3D at the sizes asked, each scaled from its model's size, not a 1 m box.
    [Fact]
    public void FixturesWithModelsOfTheirOwnStandIn3DAtTheirSizes()
    {
        var output = MarkedRoomIn3D("{\"Name\":\"壁挂炉\",\"Length\":450,\"Width\":350,\"Height\":800,\"Margin\":1400,\"MarkType\":2} 735_350",
            "{\"Name\":\"开关\",\"Length\":120,\"Width\":20,\"Height\":120,\"Margin\":1200,\"MarkType\":2} 735_600",
            "{\"Name\":\"空调孔\",\"Length\":250,\"Width\":10,\"Height\":250,\"Margin\":2200,\"MarkType\":2} 1185_350",
            "{\"Name\":\"强电箱\",\"Length\":500,\"Width\":10,\"Height\":350,\"Margin\":1500,\"MarkType\":2} 1185_600",
            "{\"Name\":\"弱电箱\",\"Length\":400,\"Width\":10,\"Height\":300,\"Margin\":300,\"MarkType\":2} 850_715",
            "{\"Name\":\"燃气表\",\"Length\":200,\"Width\":150,\"Height\":260,\"Margin\":1400,\"MarkType\":2} 960_715",
            "{\"Name\":\"水表\",\"Length\":200,\"Width\":100,\"Height\":120,\"Margin\":400,\"MarkType\":2} 1070_715");
        Assert.DoesNotContain(output, l => l.StartsWith("Exception"));
        Assert.Equal("0", Shell.Answer(output, "_UserSetLoadingView"));
        Assert.Equal(new[] { "45 80 35", "12 12 2", "25 25 1", "50 35 1", "40 30 1", "20 26 15", "20 12 10" }, Shell.Engine.Result.DataContext.GetWallMarks().Select(Box));
    }
}
