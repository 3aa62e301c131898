/*
 * Tests that drive the application through Shell and then read back its live data and scene. Each
 * test first puts a room in 3D, or draws a new one, and sends interface commands as strings. It
 * also acts as a user would with touches, drags, clicks and catalogue drops. It then checks the
 * room's data (ceiling partitions, lights, sun, waist lines, textures), the objects under the
 * GlobalObject parents, and the answers that Shell.Answer finds in the output lines. xUnit makes a
 * new instance for each test and calls Dispose after it, and InRoom turns fractions of the room's
 * bounds into 3D points for the touches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Ceilings, skirting, waist and border lines, lights: in one room drawn in 2D and seen in 3D.</summary>
public class DecorationTests : IDisposable
{
    // The lights and the ceiling drawing that a test opened are closed after it.
    public void Dispose()
    {
        // Both commands are sent after every test, also after one that failed midway, so the next
        // test does not start with the light panel open or a partition drawing unfinished.
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Close", "CUserInterface fnCompleteDrawCeilingPartition");
    }

    // A point of the room's floor plan (0..1 across its bounds) at ceiling height, in the 3D view's units.
    static Vector3 InRoom(float u, float v)
    {
        // The bounds are read from the live room on each call, so they follow whichever room the
        // test built. Values of u or v outside 0..1 give points outside the room, and some tests
        // rely on that. For example, with x running from 0 to 4000 in the plan, u = 0.25 gives
        // 1000, which is then divided by exceptNum; the plan's y becomes the 3D z, and the height
        // is fixed at 2.8.
        var points = Shell.LiveRoom().PointGUIDList.Select(ShareMethods.GetPointDataByGUID).ToList();
        double x0 = points.Min(p => p.x), x1 = points.Max(p => p.x), y0 = points.Min(p => p.y), y1 = points.Max(p => p.y);
        return new Vector3((float)(x0 + (x1 - x0) * u) / ShareMethods.exceptNum, 2.8f, (float)(y0 + (y1 - y0) * v) / ShareMethods.exceptNum);
    }

    /// <summary>
    /// This test drags a partition from a quarter of the room to (0.75, 0.5), completes the
    /// drawing, and checks that the partition outlives the exit request and appears in the save
    /// output.
    /// </summary>
    [Fact]
    public void CeilingPartitionDrawnIsKept()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnDrawCeiling", "CUserInterface fnBeginOrEndDrawCeilingPartition true");
        var output = Shell.Touch("drag", InRoom(0.25f, 0.25f), InRoom(0.75f, 0.5f));
        Assert.DoesNotContain(output, l => l.StartsWith("Exception"));
        Assert.NotNull(Shell.Answer(output, "_UserDrawCeilingPartitionEnd"));
        CeilingPartitionDto drawn = Assert.Single(Shell.LiveRoom().CeilingPartitionList);
        // The partition's third corner (index 2) must sit at the drag's end, to two decimal
        // places.
        Assert.Equal(InRoom(0.75f, 0.5f).x, (float)drawn.CeilingPartitionPointList[2].x, 2);
        // With a partition drawn, the exit request answers "1"; when nothing was kept it answers
        // "0".
        Assert.Equal("1", Shell.Answer(Shell.Send("CUserInterface fnExitCeilingDrawRequest"), "_UserExitCeilingDrawFeedbackInformation"));
        Shell.Send("CUserInterface fnCompleteDrawCeilingPartition");
        Assert.Single(Shell.LiveRoom().CeilingPartitionList);
        Assert.Contains(drawn.GUID, Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
    }

    /// <summary>
    /// The light's type and colour are passed as strings in the JSON and must come back unchanged
    /// in the DTO.
    /// </summary>
    [Fact]
    public void LightAddedIsInTheSceneAndThePlan()
    {
        Shell.RoomIn3D();
        var output = Shell.Send("CUserInterface fnOpenOrCloseAddLight Open",
            "CUserInterface fnAddLight {\"LightType\":\"101\",\"pos\":\"400_300\",\"brightness\":80,\"color\":\"255_200_100\"}");
        Assert.DoesNotContain(output, l => l.StartsWith("Exception"));
        // The test takes the added light to be the last entry of the list.
        LightDto light = Shell.LiveRoom().addLightList.Last();
        Assert.Equal("101", light.lightType);
        Assert.Equal("255_200_100", light.color);
        // Each light is an object under lightsParent named by its GUID.
        Assert.NotNull(GlobalObject.lightsParent.transform.Find(light.GUID));
        Assert.Contains(light.GUID, Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
    }

    /// <summary>
    /// The panel opens with exactly one light here, and its model is the first child of the light's
    /// object.
    /// </summary>
    [Fact]
    public void LightTappedTwiceIsAnsweredAndItsChangesKept()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Open");
        LightDto light = Assert.Single(Shell.LiveRoom().addLightList);
        Transform model = GlobalObject.lightsParent.transform.Find(light.GUID).GetChild(0);
        Assert.Contains(light.GUID, Shell.Answer(Shell.Touch("doubletap", model.position), "_UserClickLight"));
        Shell.Send("CUserInterface fnChangeLight {\"ChangeType\":\"Save\",\"size\":\"600_400\",\"marginFloor\":2000,\"brightness\":30,\"color\":\"1_2_3\"}");
        // The expected values are boxed, so their types must match the fields': marginFloor a
        // double and brightness an int, or Equals fails although the numbers agree.
        Assert.Equal(new object[] { "600_400", 2000.0, 30, "1_2_3" }, new object[] { light.size, light.marginFloor, light.brightness, light.color });
        // The size's first number, 600, shows as local scale 0.6 on x.
        Assert.Equal(0.6f, model.localScale.x, 3);
        // A fine-tune of type 2 on the y axis with action "add" and num 15 leaves the light's
        // angle at 15.
        Shell.Send("CUserInterface fnWeiTiaoLight {\"GUID\":\"" + light.GUID + "\",\"type\":2,\"num\":15,\"zhouXiang\":\"y\",\"action\":\"add\"}");
        Assert.Equal(15.0, light.angle);
        // Copy makes a second light with the same size and angle as the chosen one.
        Shell.Send("CUserInterface fnChangeLight {\"ChangeType\":\"Copy\"}");
        Assert.Equal(2, Shell.LiveRoom().addLightList.Count(l => l.size == "600_400" && l.angle == 15.0));
        Shell.Send("CUserInterface fnChangeLight {\"ChangeType\":\"Delete\"}");
        Assert.DoesNotContain(light, Shell.LiveRoom().addLightList);
        Assert.Null(GlobalObject.lightsParent.transform.Find(light.GUID));
    }

    /// <summary>
    /// The defaults are the lights present when the panel opens. Quitting must restore exactly
    /// those GUIDs in the same order, because Assert.Equal compares sequences in order.
    /// </summary>
    [Fact]
    public void LightsQuitGoBackAndResetRebuildsTheDefaults()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Open");
        var defaults = Shell.LiveRoom().addLightList.Select(l => l.GUID).ToList();
        Shell.Send("CUserInterface fnAddLight {\"LightType\":\"103\",\"pos\":\"400_300\",\"brightness\":80,\"color\":\"1_1_1\"}");
        Assert.Equal(defaults.Count + 1, Shell.LiveRoom().addLightList.Count);
        Shell.Send("CUserInterface fnQuitAddLight");
        Assert.Equal(defaults, Shell.LiveRoom().addLightList.Select(l => l.GUID));
        // After quitting, no light object is left under lightsParent.
        Assert.Equal(0, GlobalObject.lightsParent.transform.childCount);
        // Reset gives the same number of lights, but every GUID must be new, so the defaults are
        // rebuilt rather than kept.
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Open", "CUserInterface fnResetAddLight");
        Assert.Equal(defaults.Count, Shell.LiveRoom().addLightList.Count);
        Assert.Empty(Shell.LiveRoom().addLightList.Select(l => l.GUID).Intersect(defaults));
    }

    [Fact]
    public void SunTappedTwiceIsAnsweredAndItsChangesKept()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Open");
        // The sun is tapped at the position of the first child of taiYang.
        var output = Shell.Touch("doubletap", GlobalObject.taiYang.transform.GetChild(0).position);
        Assert.NotNull(Shell.Answer(output, "_UserClickSun"));
        Shell.Send("CUserInterface fnChangeSun {\"isOpen\":false,\"status\":2,\"waiJing\":3,\"marginFloor\":1500}");
        Assert.Equal(new object[] { false, 2, 3, 1500.0 }, new object[] { Shell.LiveRoom().sunDto.isOpen, Shell.LiveRoom().sunDto.status, Shell.LiveRoom().sunDto.waiJing, Shell.LiveRoom().sunDto.marginFloor });
        // The sun's height is its marginFloor divided by exceptNum and then by furnitureScale,
        // checked to three decimal places.
        Assert.Equal(1500f / ShareMethods.exceptNum / ShareMethods.furnitureScale, GlobalObject.taiYang.transform.localPosition.y, 3);
    }

    // The room's panel light and the sun saved from their panels keep the light's brightness and take the sun's status
    // chosen there, its outdoor setting kept.
    [Fact]
    public void LightAndSunSavedFromTheirPanelsKeepTheirBrightnessAndStatus()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnOpenOrCloseAddLight Open");
        LightDto light = Assert.Single(Shell.LiveRoom().addLightList);
        Shell.Touch("doubletap", GlobalObject.lightsParent.transform.Find(light.GUID).GetChild(0).position);
        // The panel is confirmed with nothing changed, and the light's brightness must then read
        // 5.
        Shell.Send("click PCCanvas/ClickMianGuangPanel/sureBtn");
        Assert.Equal(5, light.brightness);
        Shell.Touch("doubletap", GlobalObject.taiYang.transform.GetChild(0).position);
        // The toggle named 2 sets status 2, while waiJing must stay 1.
        Shell.Send("click PCCanvas/ClickSunPanel/center/brightToggle/2", "click PCCanvas/ClickSunPanel/sureBtn");
        Assert.Equal(new[] { 2, 1 }, new[] { Shell.LiveRoom().sunDto.status, Shell.LiveRoom().sunDto.waiJing });
    }

    [Fact]
    public void CeilingPartitionOutsideTheRoomOrWithoutSizeIsNotKept()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnDrawCeiling", "CUserInterface fnBeginOrEndDrawCeilingPartition true");
        // A drag that starts half a room outside the wall never gets the end answer.
        var output = Shell.Touch("drag", InRoom(-0.5f, 0.5f), InRoom(0.5f, 0.5f));
        Assert.Null(Shell.Answer(output, "_UserDrawCeilingPartitionEnd"));
        // Drawing is begun again before the second attempt.
        Shell.Send("CUserInterface fnBeginOrEndDrawCeilingPartition true");
        // Both ends have the same v, so the shape has no depth. It is answered but not kept, and
        // no object is left under CeilingPartitionParent.
        output = Shell.Touch("drag", InRoom(0.5f, 0.5f), InRoom(0.6f, 0.5f));   // a line: no depth
        Assert.NotNull(Shell.Answer(output, "_UserDrawCeilingPartitionEnd"));
        Assert.Empty(Shell.LiveRoom().CeilingPartitionList);
        Assert.Equal(0, GlobalObject.CeilingPartitionParent.transform.childCount);
        Assert.Equal("0", Shell.Answer(Shell.Send("CUserInterface fnExitCeilingDrawRequest"), "_UserExitCeilingDrawFeedbackInformation"));
    }

    // A ceiling partition drawn in the room seen in 3D, dragged from a quarter of the room to the point (u, v) of it.
    static CeilingPartitionDto DrawPartition(float u, float v)
    {
        // The Assert.Single fails the calling test unless the drag left exactly one partition.
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnDrawCeiling", "CUserInterface fnBeginOrEndDrawCeilingPartition true");
        Shell.Touch("drag", InRoom(0.25f, 0.25f), InRoom(u, v));
        return Assert.Single(Shell.LiveRoom().CeilingPartitionList);
    }

    // A ceiling partition dragged on past the room's wall keeps the last shape inside the room.
    [Fact]
    public void CeilingPartitionDraggedPastTheWallStaysInTheRoom()
    {
        // The drag ends half a room past the wall, yet the third corner must lie between the
        // room's middle and its far wall.
        CeilingPartitionDto drawn = DrawPartition(1.5f, 0.5f);
        Assert.InRange((float)drawn.CeilingPartitionPointList[2].x, InRoom(0.5f, 0.5f).x, InRoom(1f, 0.5f).x);
    }

    [Fact]
    public void CeilingPartitionTappedTwiceIsMovedAndDeleted()
    {
        // The partition covers 0.25..0.5 of the room on both axes, so the double tap at (0.4, 0.4)
        // falls inside it.
        CeilingPartitionDto drawn = DrawPartition(0.5f, 0.5f);
        // The y values are copied first, because the fine-tune moves the same point objects the
        // test reads afterwards.
        double[] ys = drawn.CeilingPartitionPointList.Select(p => p.y).ToArray();
        var output = Shell.Touch("doubletap", InRoom(0.4f, 0.4f));
        Assert.Contains("floor", Shell.Answer(output, "_UserDoubleCeilingPartitionModify"));
        Shell.Send("CUserInterface fnFineTuningDrawCeilingPartition up");
        // Moving up adds 0.01 to every point's y, compared with the Near tolerance.
        Assert.Equal(ys.Select(y => y + 0.01), drawn.CeilingPartitionPointList.Select(p => p.y), new Near());
        Shell.Send("CUserInterface fnDeleteDrawCeilingPartition");
        Assert.Empty(Shell.LiveRoom().CeilingPartitionList);
        Assert.Null(GlobalObject.CeilingPartitionParent.transform.Find(drawn.GUID));
    }

    /// <summary>
    /// The first partition is completed before the second one is begun. Leaving then drops only the
    /// second and keeps the first, whose corner stays at 0.3.
    /// </summary>
    [Fact]
    public void CeilingPartitionsDrawnAreDroppedWhenTheDesignIsLeft()
    {
        Shell.RoomIn3D();
        Shell.Send("CUserInterface fnDrawCeiling", "CUserInterface fnBeginOrEndDrawCeilingPartition true");
        Shell.Touch("drag", InRoom(0.1f, 0.1f), InRoom(0.3f, 0.3f));
        Shell.Send("CUserInterface fnCompleteDrawCeilingPartition", "CUserInterface fnDrawCeiling", "CUserInterface fnBeginOrEndDrawCeilingPartition true");
        Shell.Touch("drag", InRoom(0.6f, 0.6f), InRoom(0.9f, 0.9f));
        Assert.Equal(2, Shell.LiveRoom().CeilingPartitionList.Count);
        Shell.Send("CUserInterface fnExitCeilingPartitionDelete");
        Assert.Equal(InRoom(0.3f, 0.3f).x, (float)Assert.Single(Shell.LiveRoom().CeilingPartitionList).CeilingPartitionPointList[2].x, 2);
    }

    class Near : IEqualityComparer<double>
    {
        /// <summary>
        /// Two values are equal when they differ by less than 1e-4.
        /// </summary>
        public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-4; }
        /// <summary>
        /// The constant hash puts every value in one bucket, so values within the tolerance are
        /// never split apart by their hash codes.
        /// </summary>
        public int GetHashCode(double d) { return 0; }
    }

    // A waist-line product of the catalogue (category 7392) with its model, stored in the local database as the
    // server's product data is; dragged from the menu and let go over the middle of side A of the room's far wall.
    static List<string> DropWaistLine(RoomWallDto wall)
    {
        // The product is written to the local database on each call, then dropped on side A of the
        // wall. The caller gets the output lines.
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData {
            ID = 900001, CategoryID = 7392, Name = "waist line", ImageURL = "none.png", SmallImageURL = "none.png", CanUseIn3D = true,
            Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData { ID = 900002, Length = 100, Width = 10, Height = 100 } } } }, false);
        return Shell.Drop(900001, Shell.FaceA(wall));
    }

    internal static RoomWallDto FarWall()
    {
        // Walls are ordered by the sum of their two endpoints' y, and the last one has the largest
        // mean y. For example, sums of 0 and 8000 choose the wall whose ends both lie at y = 4000.
        return Shell.LiveRoom().WallGUIDList.Select(ShareMethods.GetWallDataByGUID).OrderBy(w => ShareMethods.GetPointDataByGUID(w.BeginPointGUID).y + ShareMethods.GetPointDataByGUID(w.EndPointGUID).y).Last();
    }

    [Fact]
    public void WaistLineDroppedOnAWallIsKept()
    {
        Shell.RoomIn3D();
        RoomWallDto wall = FarWall();
        Assert.DoesNotContain(DropWaistLine(wall), l => l.StartsWith("Exception"));
        YaoXianDto line = Assert.Single(wall.YaoXianList);
        // The line is kept on mesh "a" at 1000 from the floor, with the product ID as a string.
        Assert.Equal(new object[] { Shell.LiveRoom().gUID, "a", 1000.0, "900001" }, new object[] { line.RoomGUID, line.WallMeshName, line.MarginFloor, line.YaoXianTex.ProductID });
        Assert.Contains(line.GUID, Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
    }

    [Fact]
    public void ThirdWaistLineOnOneWallIsRefused()
    {
        Shell.RoomIn3D();
        RoomWallDto wall = FarWall();
        DropWaistLine(wall);
        DropWaistLine(wall);
        Assert.Equal(2, wall.YaoXianList.Count);
        var output = DropWaistLine(wall);
        // The third drop is refused with the toast key "MoreYaoXian", and the alert panel shows
        // the message.
        Assert.Contains("MoreYaoXian", Shell.Answer(output, "_newAlertCommonToast"));
        Assert.Equal("一面墙不允许放置超过两条腰线", AlertGlobalTipPanel.Instance.text.text);
        Assert.Equal(2, wall.YaoXianList.Count);
    }

    // A custom image laid tiled (not centred) on side B of a wall drawn in the plan: its size is side B's texture size,
    // side A's is left as it was.
    [Fact]
    public void CustomImageTiledOnSideBSizesSideB()
    {
        Shell.NewPlan();
        // The drag from (760, 290) to (1160, 690) draws a square room 400 on each side in screen
        // points, before going to 3D.
        Shell.Send("CUserInterface fnCommonFromIOS DrawRoom", "drag 760 290 1160 690", "CUserInterface fnGo3D");
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(Shell.LiveRoom().WallGUIDList[0]);
        // The image is registered for mesh B of the first wall. The wall's GUID and mesh name tie
        // it to the side.
        var image = new HouseUsedCustomImage { gUID = Guid.NewGuid().ToString(), BelongCategory = "wall", WallGUID = wall.gUID, WallMeshName = "WallMesh_B", coordinate = "0_0_0" };
        ShareMethods.currentProgramData.HouseUsedCustomImage.Add(image);
        string sideA = wall.WallMeshATex.TexSize;
        GameObject chosen = new GameObject(image.gUID);   // the image as laid, its texture for the side
        chosen.AddComponent<MeshRenderer>();
        // isPingPu = 1 lays the image tiled, and width and height become the side's size as
        // "600_400".
        Shell.Do(() => CHouse3D.cHouse3D.ModificationCustomImageData(new Params { isPingPu = 1, width = 600, height = 400 }, chosen));
        Assert.Equal("600_400", wall.WallMeshBTex.TexSize);
        Assert.Equal(sideA, wall.WallMeshATex.TexSize);
    }

    // A floor product (its category marked 地板) let go on the room's floor in 3D: the room takes it, and once its
    // texture is in, nothing of it is left loading.
    [Fact]
    public void FloorDroppedInTheRoomIsTakenAndLeftLoadingNowhere()
    {
        Shell.RoomIn3D();
        // The texture file is one byte, written to the temp folder and given to the product as a
        // file URL.
        string png = Path.Combine(Path.GetTempPath(), "decoration-floor.png");
        File.WriteAllBytes(png, new byte[] { 0 });
        // The category is marked 地板, so the drop is taken as a floor.
        PCDatabase.pcDatabase.insertCategoryProperties(new List<CategoryConfigResponseDataCategoryConfig> { new CategoryConfigResponseDataCategoryConfig { ID = 900100, Mark = "地板", CategoryIDText = "900100" } });
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData {
            ID = 900101, CategoryID = 900100, Name = "floor", ImageURL = "none.png", SmallImageURL = "none.png", CanUseIn3D = true,
            Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData { ID = 900102, Length = 600, Width = 600, Height = 10,
                Textures = new List<ServiceResponseProductModelTextureData> { new ServiceResponseProductModelTextureData { ID = 900103, ImageU3DUrl = "file://" + png } } } } } }, false);
        // The floor's loading entries are keyed by the room's GUID followed by "_Floor".
        string key = Shell.LiveRoom().gUID + "_Floor";
        // The product is let go at floor level, 2.8 below the ceiling point of the room's middle.
        Shell.Drop(900101, InRoom(0.5f, 0.5f) - new Vector3(0, 2.8f, 0));
        var loads = DownloadAndCreateAssect.downloadAndCreateAssect;
        // The test waits until the key leaves waitingLoadDic. After that, no load dictionary may
        // still hold it, and the room's floor texture ID is the product's.
        Shell.WaitWhile(() => loads.waitingLoadDic.ContainsKey(key));
        Assert.Equal("900101", Shell.LiveRoom().floorTextureID);
        Assert.False(loads.waitingLoadDic.ContainsKey(key) || loads._2DLoadingBoxDic.ContainsKey(key) || loads.loadingBoxs.ContainsKey(key));
    }
}
