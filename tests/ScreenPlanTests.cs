using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The 2D plan as the shell and the mouse use it: screen pixels (the 2D world one unit a pixel of the screen's height, the
/// plan centred on the 1920 x 980 screen), the measured plan's doors and openings, the tracing ruler, point-to-point walls,
/// notes, and the measuring and house-type panels.
/// </summary>
public class ScreenPlanTests
{
    // A room by type with two chairs let go at two pixels; the chairs placed.
    static List<RoomProductDto> TwoChairs()
    {
        Shell.NewRoom();
        HouseTests.StoreChair();
        foreach (string at in new[] { "1060_540", "810_290" })
            Shell.Send("CUserInterface fnDragProduce2DStart " + HouseTests.Chair, "CUserInterface fnMoveingProduce2D " + HouseTests.Chair + "_" + at,
                "CUserInterface fnDragProduce2DEnd " + HouseTests.Chair + "_" + at);
        return ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus == 0).ToList();
    }

    // A room by type fills the middle of the screen at one plan unit a pixel: a product let go at a pixel lands on the
    // plan point drawn under it.
    [Fact]
    public void ProductDroppedAtAPixelLandsOnThePlanPointUnderIt()
    {
        var placed = TwoChairs().Select(p => p.coordinate);
        Assert.Equal(new[] { "100_50", "-150_-200" }, placed.Select(c => string.Join("_", c.Split('_').Select(v => Math.Round(float.Parse(v))))));
    }

    // An arc wall let go on a measured room's wall, tapped on its curve's middle (three quarters of its depth, 100, out from
    // the wall, in its thickness): chosen, it takes the size that the shell then sets (its data go to the shell on iOS only).
    // One longer than its wall (3 m) is refused at the drop.
    [Fact]
    public void ArcWallTappedOnItsCurvesMiddleTakesTheSizeTheShellSets()
    {
        LinesAndOpeningsTests.MeasuredRoom(-150);
        LinesAndOpeningsTests.DropMark("{\"Name\":\"弧形墙\",\"Length\":9000,\"Width\":240,\"Height\":2800,\"MarkType\":10}", -150, -350);
        Assert.DoesNotContain(Shell.Engine.Result.CurrentRoom.GetWalls(), w => w.isArcWall);
        LinesAndOpeningsTests.DropMark("{\"Name\":\"弧形墙\",\"Length\":2000,\"Width\":240,\"Height\":2800,\"MarkType\":10}", -150, -350);
        Shell.Send("CUserInterface fnOpenUnityFinger 1");
        Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.TransformPoint(new Vector3(-150, -428, 0)));
        Assert.DoesNotContain(Tap(at.x, at.y), l => l.StartsWith("Exception"));
        Shell.Send("CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"huxingqiang\",\"length\":1500,\"shendu\":600,\"quxiang\":1}");
        GaiaWall arc = Shell.Engine.Result.CurrentRoom.GetWalls().Single(w => w.isArcWall);
        Assert.Equal(new[] { 150, 60, 1 }, new[] { (int)Math.Round(arc.GetWallRealDistance()), arc.arcDepth, arc.arcOrientation });
    }

    // The distance between two products: the panel opens with it and the product that moves chosen; the distance typed
    // there moves that product to that gap from the other, which stays.
    [Fact]
    public void TwoProductsDistancePanelOpensAndMovesTheOneChosen()
    {
        var chairs = TwoChairs();
        string line = string.Join(",", chairs.Select(c => "{\"GUID\":\"" + c.gUID + "\",\"ID\":\"" + HouseTests.Chair + "\",\"SamllImageUrl\":\"\"}"));
        Shell.Send("CSencesController fnSendMeasureMentData {\"Direction\":1,\"Distance\":1500,\"SelectGUID\":\"" + chairs[1].gUID + "\",\"LineData\":[" + line + "]}");
        ClickMeasurPanel panel = HouseUIManger.Instance.MeaasurePanel;
        Assert.Equal(new object[] { true, "1500", false, true }, new object[] { panel.gameObject.activeSelf, panel.disInput.text, panel.toggles[0].isOn, panel.toggles[1].isOn });
        Vector3[] before = chairs.Select(c => ShareMethods.GetProductGObj(c.gUID).transform.localPosition).ToArray();
        Shell.Do(() => { panel.disInput.text = "500"; panel.sureBtn.onClick.Invoke(); });
        Assert.Equal(before[0], ShareMethods.GetProductGObj(chairs[0].gUID).transform.localPosition);
        // Still loading boxes (no size), the chair chosen stands 50 cm (the 500 mm typed) below the other's middle.
        Assert.Equal("(-150.0, 0.0, -6.0)", ShareMethods.GetProductGObj(chairs[1].gUID).transform.localPosition.ToString());
    }

    // A new plan in the 2D view (the shell's return from 3D first, if the last job left the 3D view shown; its fingers
    // opened again, if the last job's drag of a mark left them paused).
    static void NewPlan2D()
    {
        if (ShareMethods.is3D) Shell.Send("CUserInterface fnCommonFromIOS Return_3D");
        if (ShareMethods.shareMethods.isPauseUnity) Shell.Send("CUserInterface fnOpenUnityFinger 1");
        Shell.NewPlan();
    }

    // A tap of the mouse at a pixel of the 2D view (the start's line).
    static List<string> Tap(float x, float y)
    {
        return Shell.Send("tap " + x + " " + y);
    }

    // A product on the plan clicked: its distances to the walls show; double-clicked: its panel opens for the shell (while a
    // panel is open the distances are hidden, as UIBase.Open does).
    [Fact]
    public void ProductOnThePlanTappedShowsItsDistancesAndDoubleTappedOpensItsPanel()
    {
        NewPlan2D();
        string table = HouseTests.TableDropped();
        Tap(1060, 540);
        var shown = GlobalObject.houseAnchor.GetComponentsInChildren<UILabel>().Where(l => l.text.EndsWith(" mm"));
        Assert.Equal(new[] { "down", "left", "right", "up" }, shown.Select(l => l.transform.parent.name).OrderBy(n => n));
        Assert.Contains(table, Shell.Answer(Shell.Send("doubletap 1060 540"), "_UserHouseChickMessage2D"));
    }

    // A product chosen on the plan, its top margin line clicked: the number pad opens with the line's length (mm); the
    // distance typed there moves the product, the line then that long; the product let go (a tap on the floor).
    [Fact]
    public void MarginLineClickedOpensTheNumberPadAndTheDistanceTypedMovesTheProduct()
    {
        NewPlan2D();
        Transform table = ShareMethods.GetProductGObj(HouseTests.TableDropped()).transform;
        Shell.Send("CUserInterface fnCommonFromIOS EndDrawRoom", "tap 1060 540", "tap 1059 650");
        CaculatePanel pad = CaculatePanel.Instance;
        Assert.Equal("1700", pad.selectTxt.text);
        Shell.Do(() => { foreach (Button b in new[] { pad.delBtn, pad.delBtn, pad.delBtn, pad.delBtn, pad.fiveBtn, pad.zeroBtn, pad.zeroBtn, pad.sureBtn }) b.onClick.Invoke(); });
        Assert.Equal(170, table.localPosition.y, 3);
        Assert.Contains(GlobalObject.houseAnchor.GetComponentsInChildren<UILabel>(), l => l.transform.parent.name == "up" && l.text == "500 mm");
        Assert.DoesNotContain(Shell.Send("tap 900 400"), l => l.StartsWith("Exception"));
    }

    // Two tables grouped (group mode on, both in its rectangle, the group made), one chosen and the group's top margin line
    // clicked: the distance typed moves the group in 2D, and its node in the 3D house follows it there.
    [Fact]
    public void MarginLineOfAGroupedProductMovesTheGroupIn2DAnd3D()
    {
        NewPlan2D();
        HouseTests.TableDropped();
        HouseTests.Drop2D(-150, -200, "950002");
        Shell.WaitWhile(() => DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Count > 0);
        // The stand-in has no second finger: the rectangle that the two fingers of group mode span is given directly.
        Shell.Send("CUserInterface fnCommonFromIOS EndDrawRoom", "CSencesController fnOpenOrCloseAddGroup 0");
        Shell.Do(() => DrawRoomScript.drawRoomScript.getAddGroupRectProducts(GlobalObject.camera2D.ScreenToWorldPoint(new Vector3(700, 250)), GlobalObject.camera2D.ScreenToWorldPoint(new Vector3(1200, 700))));
        Shell.Send("CSencesController fnAddGroupOK x", "tap 900 400", "tap 1060 540", "tap 935 650");
        HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus == 0);
        CaculatePanel pad = CaculatePanel.Instance;
        Assert.Equal("1700", pad.selectTxt.text);
        Shell.Do(() => { foreach (Button b in new[] { pad.delBtn, pad.delBtn, pad.delBtn, pad.delBtn, pad.fiveBtn, pad.zeroBtn, pad.zeroBtn, pad.sureBtn }) b.onClick.Invoke(); });
        Transform node2D = ShareMethods.shareMethods.getGroupNodeObjIn2D(group.GUID).transform, node3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(group.GUID).transform;
        Assert.Equal(new Vector2(node2D.localPosition.x, node2D.localPosition.y) / ShareMethods.exceptNum, new Vector2(node3D.localPosition.x, node3D.localPosition.z));
    }

    // Two products measured with the rulers (a tap on each): the rulers go between their nearest corners; a click on one
    // opens the distance panel with its length.
    [Fact]
    public void RulerBetweenTwoProductsClickedOpensTheDistancePanel()
    {
        NewPlan2D();
        HouseTests.TableDropped();
        HouseTests.Drop2D(-100, -100, "950002");
        Shell.WaitWhile(() => DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Count > 0);
        Shell.Send("CUserInterface fnCommonFromIOS EndDrawRoom", "CUserInterface fnStartProductDistance", "tap 1060 540", "tap 860 390");
        Transform ruler = DrawRoomScript.drawRoomScript.biaoChi.transform.GetChild(0);
        Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(ruler.TransformPoint(ruler.GetComponent<BoxCollider>().center));
        Assert.NotNull(Shell.Answer(Tap(at.x, at.y), "_UserFnMeasureMentData"));
        Assert.Equal(ruler.GetComponentInChildren<UILabel>().text, HouseUIManger.Instance.MeaasurePanel.disInput.text);
        Shell.Send("CUserInterface fnEndProductDistance");
    }

    // A product measured to a wall of a drawn rectangle (a tap on each): the ruler runs from the product to the wall; the
    // product let go (the chosen wall's box and its margin lines lie over the ruler), a click on the ruler opens the number
    // pad with its length, and the distance typed moves the product.
    [Fact]
    public void RulerFromAProductToAWallClickedOpensTheNumberPadAndTheDistanceTypedMovesTheProduct()
    {
        NewPlan2D();
        HouseTests.TableDropped();
        Shell.Send("CUserInterface fnClearCurrentProgramData", "CUserInterface fnCommonFromIOS DrawRoom", "drag 760 290 1160 690");
        HouseTests.Drop2D(0, 0, "950002");
        Shell.WaitWhile(() => DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Count > 0);
        Transform table = ShareMethods.GetProductGObj(ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.DeleteStatus == 0).gUID).transform;
        Shell.Send("CUserInterface fnStartProductDistance", "tap 960 490", "tap 1160 400", "tap 800 330", "tap 1085 490");
        CaculatePanel pad = CaculatePanel.Instance;
        Assert.Equal("1500", pad.selectTxt.text);
        Shell.Do(() => { foreach (Button b in new[] { pad.delBtn, pad.delBtn, pad.delBtn, pad.delBtn, pad.fiveBtn, pad.zeroBtn, pad.zeroBtn, pad.sureBtn }) b.onClick.Invoke(); });
        Assert.Equal(100, table.localPosition.x, 3);
        Shell.Send("CUserInterface fnEndProductDistance");
    }

    // A corner of walls drawn point to point, tapped: it is chosen, the marker on it.
    [Fact]
    public void CornerTappedIsChosenWithTheMarkerOnIt()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCommonFromIOS DrawHouse");
        foreach (var p in new[] { new Vector2(760, 290), new Vector2(1160, 290), new Vector2(1160, 690), new Vector2(760, 690), new Vector2(760, 290) }) Tap(p.x, p.y);
        Assert.DoesNotContain(Tap(1160, 690), l => l.StartsWith("Exception"));
        Assert.Equal("Point", DrawRoomScript.drawRoomScript.currentChoosePoint.tag);
        Vector3 marker = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.pointChooseState.transform.position);
        Assert.Equal(new[] { 1160f, 690f }, new[] { marker.x, marker.y });
    }

    // The first save of a new measured plan puts the entrance door on it; a tap on the door's corner starts the room with
    // the door's width as its first wall.
    [Fact]
    public void MeasuredPlanStartsAtTheEntranceDoorsCornerTapped()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess");
        Vector3 corner = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawRoom.current.entranceDoor.transform.Find("leftpoint/BeginPoint").position);
        Tap(corner.x, corner.y);
        Assert.Equal("42,-300 -42,-300", Shell.Corners(Shell.Engine.Result.CurrentRoom));
        Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);
    }

    // A measured room's door, a window, a socket and a column on its walls go to 3D: each model stands on its wall, the door's
    // and the window's scaled from the scene's model sizes to the sizes asked.
    [Fact]
    public void MeasuredRoomsDoorWindowAndWallMarkStandInTheHouse()
    {
        LinesAndOpeningsTests.MeasuredRoom();
        LinesAndOpeningsTests.DropMark("{\"Name\":\"窗\",\"Length\":1200,\"Width\":200,\"Height\":1500,\"Margin\":900,\"MarkType\":5}", -149.5f, -250);
        LinesAndOpeningsTests.DropMark("{\"Name\":\"五孔\",\"Length\":90,\"Width\":10,\"Height\":90,\"Margin\":300,\"MarkType\":2}", -300, -300);
        LinesAndOpeningsTests.DropMark("{\"Name\":\"墙柱\",\"Length\":400,\"Width\":300,\"Height\":2800,\"MarkType\":2}", -150, -350);
        Assert.DoesNotContain(Shell.Send("CUserInterface fnGo3D"), l => l.StartsWith("Exception"));
        var models = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Select(a => GameObject.Find(a.GUID + "_3D")).ToList();
        Assert.All(models, m => Assert.Equal("WallParent", m.transform.parent.tag));
        Assert.Equal("(100.0, 230.0, 20.0)", Vector3.Scale(models[0].transform.localScale, new Vector3(85, 230, 20)).ToString());
        Assert.Equal(new Vector3(1, 1, 1), models[1].transform.localScale);
        Assert.Equal(0.9f, models[1].transform.position.y, 3);
        var marks = Shell.Engine.Result.DataContext.GetWallMarks().Select(m => GameObject.Find(m.GUID + "_3DWallMark").transform.position.ToString());
        Assert.Equal(new[] { "(-3.0, 0.3, -3.0)", "(-1.5, 1.4, -3.5)" }, marks);
    }

    // A measured room (the shell giving the plan its input back: a mark dropped before leaves it paused for the shell).
    static void MeasuredRoom()
    {
        LinesAndOpeningsTests.MeasuredRoom(-150);
        Shell.Send("CUserInterface fnOpenUnityFinger 1");
    }

    // A measured room's wall tapped, then the shell's popup over it: the plan pans the wall to the screen's centre, where a
    // tap chooses it again (the plan still in front of its background).
    [Fact]
    public void WallTappedIsPannedToTheScreensCentreFromUnderThePopup()
    {
        MeasuredRoom();
        Vector3 wall = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.TransformPoint(new Vector3(-300, -300, 0)));
        Tap(wall.x, wall.y);
        Shell.Send("CUserInterface fnSendPopViewRect {\"X\":0,\"Y\":0,\"Width\":1024,\"Height\":768}");
        Assert.Contains("ClickWall", Shell.Answer(Tap(Screen.width / 2, Screen.height / 2), "_UserWindowAndDoorChickMessage2D"));
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
    }

    // A measured room double-tapped is the room that the shell's properties then go to: its type, and its name on the plan.
    [Fact]
    public void MeasuredRoomDoubleTappedTakesTheTypeTheShellSets()
    {
        MeasuredRoom();
        GameObject floor = ShareMethods.GetFloorGObj(Shell.Engine.Result.CurrentRoom.GUID);
        Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(floor.GetComponent<Renderer>().bounds.center);
        Shell.Send("doubletap " + at.x + " " + at.y, "CUserInterface fnModifyRoomProperties {\"paramsAry\":{\"romeTypeCode\":101,\"RoomHeight\":2800}}");
        Assert.Equal("101", Shell.LiveRoom().romeTypeCode);
        Assert.Equal("客厅", floor.transform.Find("NameLabel").GetComponent<UILabel>().text);
    }

    // A window and a door of a measured room, double-tapped, open their editor (the 3D edit view; the plan's marking lines
    // read): the size the shell sets then is taken, one too long for the wall refused; a wall then tapped is still chosen.
    [Fact]
    public void WindowAndDoorDoubleTappedOpenTheirSizeEditor()
    {
        LinesAndOpeningsTests.MeasuredRoom(-150);
        LinesAndOpeningsTests.DropMark("{\"Name\":\"窗\",\"Length\":1200,\"Width\":240,\"Height\":1500,\"MarkType\":5}", -150, -150);
        LinesAndOpeningsTests.DropMark("{\"Name\":\"门\",\"Length\":900,\"Width\":240,\"Height\":2100,\"MarkType\":4}", -300, -250);
        Shell.Send("CUserInterface fnOpenUnityFinger 1");
        foreach (var opening in Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Where(a => !a.IsEntrance).ToList())
        {
            Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(GameObject.Find(opening.GUID).transform.position);
            Assert.DoesNotContain(Shell.Send("doubletap " + at.x + " " + at.y), l => l.StartsWith("Exception"));
            Assert.True(AccurateDrawShareMathods.current.showEditDoorWinHole3D);
            string size = "CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"" + (opening.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Door ? "门" : "平开窗") + "\",\"width\":240,\"height\":1500,\"length\":";
            Shell.Send(size + "1000}");
            Assert.Equal(100, Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.GUID == opening.GUID).Specification.Length);
            Shell.Send(size + "9000}", "CUserInterface fnCloseDoorWinHoleEditView");
            Assert.Equal(100, Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.GUID == opening.GUID).Specification.Length);
        }
        Vector3 wall = GlobalObject.camera2D.WorldToScreenPoint(AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.TransformPoint(new Vector3(-150, -350, 0)));
        Assert.Contains("ClickWall", Shell.Answer(Tap(wall.x, wall.y), "_UserWindowAndDoorChickMessage2D"));   // the walls redrawn over their floor
        Shell.TurnBack3D();
    }

    // Walls drawn point to point by taps: the length typed for the last wall moves its end, and the room closes on it.
    [Fact]
    public void WallsTappedPointToPointCloseARoomWithTheLengthTyped()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCommonFromIOS DrawHouse");
        Tap(760, 290);
        Tap(1160, 290);
        Shell.Send("CUserInterface fnModifyDrawWallEdit {\"paramsAry\":{\"length\":3000,\"angle\":0,\"Thickness\":240}}");
        foreach (var p in new[] { new Vector2(1060, 690), new Vector2(760, 690), new Vector2(760, 290) }) Tap(p.x, p.y);
        RoomDto room = Shell.LiveRoom();
        var corners = room.WallGUIDList.Select(g => ShareMethods.GetWallDataByGUID(g).BeginPointGUID).Select(ShareMethods.GetPointDataByGUID);
        Assert.Equal(new[] { "-200,-200", "-200,200", "100,-200", "100,200" }, corners.Select(p => Math.Round(p.x) + "," + Math.Round(p.y)).OrderBy(c => c, StringComparer.Ordinal));
    }

    // A wall of a plan drawn point to point, tapped, is chosen (its box, sized to the wall, is hit); dragged, its room follows.
    [Fact]
    public void WallTappedIsChosenAndDraggedWithItsRoom()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCommonFromIOS DrawHouse", "tap 760 290", "tap 1160 290", "tap 1160 690", "tap 760 690", "tap 760 290");
        Assert.Contains("\"ClickWall\"", Shell.Answer(Shell.Send("tap 1060 290"), "_UserWindowAndDoorChickMessage2D"));
        Assert.DoesNotContain(Shell.Send("drag 1060 290 1060 250"), l => l.StartsWith("Exception"));
        var corners = Shell.LiveRoom().WallGUIDList.Select(g => ShareMethods.GetPointDataByGUID(ShareMethods.GetWallDataByGUID(g).BeginPointGUID));
        Assert.Equal(new[] { "-200,-240", "-200,200", "200,-240", "200,200" }, corners.Select(p => Math.Round(p.x) + "," + Math.Round(p.y)).OrderBy(c => c, StringComparer.Ordinal));
    }

    // A wall of a plan drawn point to point set to 3000 on its panel keeps that length when another wall is dragged; undone,
    // the drag goes back, then the length alone (the room still closed).
    [Fact]
    public void WallLengthTypedIsKeptByTheNextDragAndUndoneAlone()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCommonFromIOS DrawHouse", "tap 760 290", "tap 1160 290", "tap 1160 690", "tap 760 690", "tap 760 290", "tap 1060 290",
            "type PCCanvas/ClickWindowAndDoor/lengthInput = 3000", "click PCCanvas/ClickWindowAndDoor/saveBtn", "tap 910 690", "drag 910 690 910 730");
        Func<string> corners = () => string.Join(" ", Shell.LiveRoom().WallGUIDList.Select(g => ShareMethods.GetPointDataByGUID(ShareMethods.GetWallDataByGUID(g).BeginPointGUID))
            .Select(p => Math.Round(p.x) + "," + Math.Round(p.y)).OrderBy(c => c, StringComparer.Ordinal));
        Assert.Equal("-200,-200 -200,240 100,-200 100,240", corners());
        Shell.Send("CUserInterface fnUndoOrRedoOperation_Undo");
        Assert.Equal("-200,-200 -200,200 100,-200 100,200", corners());
        Shell.Send("CUserInterface fnUndoOrRedoOperation_Undo");
        Assert.Equal("-200,-200 -200,200 200,-200 200,200", corners());
    }

    // Drawing walls point to point, a right click drops the wall hanging from the last point: the next tap starts anew.
    [Fact]
    public void RightClickDropsTheWallHangingFromTheLastPoint()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCommonFromIOS DrawHouse", "tap 760 290", "tap 1160 290");
        Assert.NotNull(DrawRoomScript.drawRoomScript._lastPoint);
        Shell.Send("rightclick 1160 490");
        Assert.Null(DrawRoomScript.drawRoomScript._lastPoint);
        Shell.Send("CUserInterface fnCommonFromIOS EedDrawHouse");
    }

    // A room drawn by taps and double-clicked: its panel lists the account's room types and the styles; the type and the
    // style picked there are the room's.
    [Fact]
    public void RoomsTypeAndStyleArePickedFromItsPanel()
    {
        NewPlan2D();
        Shell.Send("CUserInterface fnCommonFromIOS DrawHouse");
        foreach (var p in new[] { new Vector2(760, 290), new Vector2(1160, 290), new Vector2(1160, 690), new Vector2(760, 690), new Vector2(760, 290) }) Tap(p.x, p.y);
        const string panel = "PCCanvas/RoomChickMessage2DPanel/";
        Shell.Send("doubletap 960 490", "type " + panel + "functionDrop = 主卧", "type " + panel + "styleDrop = 北欧");
        Assert.Equal("{\"AIRoomID\":null,\"StyleID\":\"5\",\"RoomType\":\"100\"}", Shell.Answer(Shell.Send("click " + panel + "sureBtn"), "_UserReturnRoomStyleAndTypeID"));
        // A style code that the list lacks (4) opens the panel with no style shown.
        Shell.Send("CUserInterface fnModify2dWall {\"methodType\":\"sure_ChangeRoom\",\"paramsAry\":{\"RoomName\":\"主卧\",\"roomStyleID\":4,\"romeTypeCode\":100,\"height\":2800}}", "doubletap 960 490");
        Assert.Equal("", UIBaseManger.GetWindow<RoomChickMessage2DPanel>().styleDrop.captionText.text);
        Shell.Send("click " + panel + "closeBtn");
    }

    // A plan picture to trace: its ruler's right end dragged 50 pixels out (the ruler from 342 to 392 plan units long), then
    // the length it stands for typed on the number pad that opens (1 m): the picture takes the scale that gives, 100 cm to
    // 392 units.
    [Fact]
    public void PlanPictureTakesTheScaleOfItsRulersEnds()
    {
        NewPlan2D();
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "plan.png");
        System.IO.File.WriteAllBytes(file, new Texture2D(784, 392).EncodeToPNG());
        Shell.Send("CUserInterface facsimileImageFilePath " + file);
        Shell.WaitWhile(() => GlobalObject.facsimileTexture.GetComponent<Renderer>() == null);   // the picture read
        Vector3 at = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.rightDragPointObj.transform.position);
        Assert.NotNull(Shell.Answer(Shell.Send("drag " + at.x + " " + at.y + " " + (at.x + 50) + " " + at.y), "_UserDrawFacsimileComplete"));
        CaculatePanel pad = CaculatePanel.Instance;
        var typed = Shell.Do(() => { foreach (Button b in new[] { pad.oneBtn, pad.zeroBtn, pad.zeroBtn, pad.zeroBtn, pad.sureBtn }) b.onClick.Invoke(); });
        var size = LitJson.JsonMapper.ToObject<FacsimileRealScaleEndReturnData>(Shell.Answer(typed, "_UserFacsimileRealScaleEnd"));
        Assert.Equal(new[] { 200.0, 100.0 }, new[] { Math.Round(size.width, 3), Math.Round(size.height, 3) });
        Shell.Do(() => { UIBaseManger.Instance.CloseAll(); UIBaseManger.Instance.Open(); });   // the design's panels back, as the tracing panel's buttons leave them
    }

    // A note dragged onto a measured room: its anchor where it was let go, its text shown 100 units up and right of it.
    [Fact]
    public void NoteLetGoOnAMeasuredRoomIsShownWhereItWasLetGo()
    {
        LinesAndOpeningsTests.MeasuredRoom();
        LinesAndOpeningsTests.DropMark("{\"Name\":\"备注\",\"MarkType\":3}", -150, -300);
        var note = Shell.Engine.Result.DataContext.GetComments().Single();
        Transform label = GameObject.Find(note.GUID + "_2DInput").transform, anchor = GameObject.Find(note.GUID + "_2DAnchor").transform;
        Assert.Equal(note.Content, label.GetComponent<UILabel>().text);
        Assert.Equal(new[] { "(-50.0, -200.0, 0.0)", "(-150.0, -300.0, 0.0)" }, new[] { label.localPosition.ToString(), anchor.localPosition.ToString() });
    }

    // A community's house types: the draw-way panel's house-type button opens the search; with no city nothing is asked;
    // in the city the user located before, the community typed is picked from the suggestions and searched, and the house
    // type chosen from the list opens as the plan (for the customer chosen in the personal centre).
    [Fact]
    public void CommunitysHouseTypesAreSearchedAndOneOpens()
    {
        Shell.NewPlan();
        ZFTools.SetCurSelectClientDataJsonStr(LitJson.JsonMapper.ToJson(new ClientsResponseData { GUID = Guid.NewGuid().ToString() }));
        try
        {
            ZFTools.SetLocateInfo("");
            Shell.Do(() => HouseUIManger.Instance.DrawWay.houseTypeBtn.onClick.Invoke());
            HouseTypeSearchPanel search = HouseUIManger.Instance.HouseTypeSearch;
            DropDownTemplate suggestions = search.transform.Find("BG/Suggestions").GetComponent<DropDownTemplate>();
            Shell.Do(() => search.searchInput.text = "Stand");
            Assert.False(suggestions.gameObject.activeSelf);
            ZFTools.SetLocateInfo("北京市-北京市");
            Shell.Do(() => { search.Open(); search.searchInput.text = "Stand"; });
            Shell.WaitWhile(() => !suggestions.gameObject.activeSelf);
            Shell.Do(() => suggestions.content.GetChild(1).GetComponent<Button>().onClick.Invoke());
            Assert.Equal("Stand-in Gardens", search.searchInput.text);
            Shell.Do(() => search.searchBtn.onClick.Invoke());
            HouseSearchResultPanel found = HouseUIManger.Instance.HouseResult;
            Shell.WaitWhile(() => found.content.childCount < 2);
            Transform plan = found.content.GetChild(1);
            Assert.Equal("One bedroom  建筑面积约为20㎡", plan.Find("houseLocation").GetComponent<Text>().text);
            Shell.Do(() => plan.GetComponent<Button>().onClick.Invoke());
            Shell.WaitWhile(() => ShareMethods.currentProgramData.RoomList.All(r => r.DeleteStatus != 0));
            Assert.Equal(new[] { "-200,-250", "200,-250", "200,250", "-200,250" }, ShareMethods.currentProgramData.PointList.Where(p => p.DeleteStatus == 0).Select(p => p.x + "," + p.y));
        }
        finally { ZFTools.SetCurSelectClientDataJsonStr(string.Empty); }
    }

    internal const string LWindow = "{\"Name\":\"L型飘窗\",\"Length\":1200,\"Width\":600,\"Length2\":900,\"Width2\":600,\"Height\":1500,\"Margin\":500,\"MarkType\":9}";

    // An L bay window let go by a corner of a measured room stands round it: a tap on a leg chooses it, a double tap
    // opens its editor, where the size the shell sets is taken (a second leg too long for its wall refused); saved, it
    // loads back and goes to 3D, each of its three parts (the legs and the corner) scaled from its model to its size.
    [Fact]
    public void LBayWindowAtACornerIsChosenResizedSavedAndGoesTo3D()
    {
        LinesAndOpeningsTests.MeasuredRoom();
        Assert.DoesNotContain(LinesAndOpeningsTests.DropMark(LWindow, -280, -350), l => l.StartsWith("Exception"));
        var win = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LWin);
        Shell.Send("CUserInterface fnOpenUnityFinger 1");
        Transform leg = GameObject.Find(win.GUID).transform.Find("L3");
        Vector3 at = GlobalObject.camera2D.WorldToScreenPoint((leg.position + leg.Find("pos1").position) / 2);   // its middle
        Tap(at.x, at.y);
        Assert.Same(win, AccurateDrawCreateGObj.current.curDoubleFaceAttachment);
        string size = "CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"L型飘窗\",\"length\":1500,\"width\":600,\"width2\":450,\"height\":1500,\"margin\":500,\"length2\":";
        Assert.DoesNotContain(Shell.Send("doubletap " + at.x + " " + at.y, size + "800}", size + "1500}"), l => l.StartsWith("Exception"));
        Assert.True(AccurateDrawShareMathods.current.showEditDoorWinHole3D);
        string saved = Shell.Answer(Shell.Send("CUserInterface fnCloseDoorWinHoleEditView", Shell.Save), "_UserHouseSaveToDataBase");
        Shell.TurnBack3D();
        SaveAndAccountTests.Load(LitJson.JsonMapper.ToObject<HouseLayoutSolutionDto>(saved));
        Assert.Equal("0", Shell.Answer(Shell.Send("CUserInterface fnGo3D"), "_UserSetLoadingView"));
        string guid = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LWin).GUID;
        var models = new[] { new Vector3(60, 150, 120), new Vector3(60, 150, 60), new Vector3(120, 150, 60) };
        Assert.Equal("(45.0, 150.0, 80.0) (45.0, 150.0, 60.0) (150.0, 150.0, 60.0)",
            string.Join(" ", models.Select((m, i) => Vector3.Scale(GameObject.Find(guid + "_3D" + (i + 1)).transform.localScale, m).ToString())));
    }

    // An L bay window let go by a corner whose wall round it is shorter than its second leg is refused, with the tip.
    [Fact]
    public void LBayWindowLongerThanTheWallRoundTheCornerIsRefused()
    {
        LinesAndOpeningsTests.MeasuredRoom();
        Assert.Contains("> tip 当前墙壁长度不能添加飘窗", LinesAndOpeningsTests.DropMark(LWindow.Replace("900", "1500"), -280, -350));
        Assert.DoesNotContain(Shell.Engine.Result.DataContext.GetDoubleFaceAttachments(), a => !a.IsEntrance);
    }
}
