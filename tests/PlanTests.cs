using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;
using Xunit;

/// <summary>
/// The 2D plan. Taps, drags and drops reach the program through the engine's input (which the stand-in does
/// not simulate): the tests call the handlers' own callees with what the input would give them.
/// </summary>
public class PlanTests
{
    const string Undo = "CUserInterface fnUndoOrRedoOperation_Undo", Redo = "CUserInterface fnUndoOrRedoOperation_Redo";

    static GaiaRoom Room { get { return Shell.Engine.Result.CurrentRoom; } }

    static void Tap(float x, float y)
    {
        FreeDrawRoom.current.weldeFenPoint(new Vector3(x, y));
    }

    static List<string> SetWallLength(GaiaWall wall, int length)
    {
        DrawRoomScript.drawRoomScript.weldefenGObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, wall.GUID);
        return Shell.Send("CUserInterface fnModify2dWall {\"methodType\":\"sure_WallAndPoint\",\"paramsAry\":{\"length\":" + length + "}}");
    }

    [Fact]
    public void RoomByTypeIsDrawnAndSaved()
    {
        Shell.NewPlan();
        var output = Shell.Send("CUserInterface fnCreateOneRoomByType 1", Shell.Save);
        string saved = Shell.Answer(output, "_UserHouseSaveToDataBase");
        Assert.NotNull(saved);
        Assert.Equal(1, ShareMethods.currentProgramData.RoomList.Count(r => r != null && r.DeleteStatus == 0));
        Assert.Contains("IsClosed=\\\"True\\\"", saved);
    }

    [Fact]
    public void RoomByTypeClosesAtTheSquareCornerTheShellLeavesOut()
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateOneRoomByType 2");
        Assert.True(Room.IsClosed);
        Assert.Equal("250,-250 -250,-250 -250,250 0,250 0,0 250,0", Shell.Corners(Room));
    }

    [Fact]
    public void RoomByTypeIsUndoneStepByStepAndRedone()
    {
        Shell.NewRoom();
        string closed = Shell.Corners(Room);
        var output = Shell.Send(Undo);
        Assert.Equal("{\"canUndo\":true,\"canRedo\":true}", Shell.Answer(output, "_UserUndoRedoDisplayStatus"));
        Assert.False(Room.IsClosed);
        output = Shell.Send(Redo);
        Assert.Equal("{\"canUndo\":true,\"canRedo\":false}", Shell.Answer(output, "_UserUndoRedoDisplayStatus"));
        Assert.True(Room.IsClosed);
        Assert.Equal(closed, Shell.Corners(Room));
        Shell.Send(Undo);
        Tap(250, 0);
        Assert.Equal("250,-250 -250,-250 -250,250 250,0", Shell.Corners(Room));
        Shell.Send(Undo, Undo, Undo, Undo);
        Assert.Empty(Shell.Engine.Result.Rooms);
        Assert.Equal(0, ShareMethods.currentProgramData.RoomList.Count(r => r.DeleteStatus == 0));
    }

    [Fact]
    public void FreeDrawnRoomsFollowOneAnother()
    {
        Shell.NewPlan();
        foreach (int y in new[] { 0, 300 })
        {
            Shell.Send("CUserInterface fnCreateOneRoomByType 0");
            Tap(0, y);
            Tap(400, y);
            Tap(400, y + 300);
            AccurateDrawShareMathods.current.biHeRoom(AccurateDrawCreateGObj.current.biHeBtn, true);
        }
        Assert.Equal(2, Shell.Engine.Result.Rooms.Count(r => r.IsClosed));
        Assert.Equal("0,300 400,300 400,600 0,600", Shell.Corners(Shell.Engine.Result.Rooms[1]));
        Assert.Equal(2, ShareMethods.currentProgramData.RoomList.Count(r => r.DeleteStatus == 0));
    }

    [Fact]
    public void WallLengthMovesItsEndUpToTheNextParallelWall()
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateOneRoomByType 2");
        string before = Shell.Corners(Room);
        SetWallLength(Room.Walls[0], 6000);
        string after = "250,-250 -350,-250 -350,250 0,250 0,0 250,0";
        Assert.Equal(after, Shell.Corners(Room));
        Assert.True(Room.IsClosed);
        // 200 would turn the stretched wall back on itself: refused with a message, the plan stays.
        Assert.NotNull(Shell.Answer(SetWallLength(Room.Walls[0], 2000), "_newAlertCommonToast"));
        Assert.Equal(after, Shell.Corners(Room));
        Shell.Send(Undo);
        Assert.Equal(before, Shell.Corners(Room));
    }

    /// <summary>A rectangle dragged from (x0, x0) to (x, y) in the point-to-point plan; the live rooms after it.</summary>
    static List<RoomDto> Drag(float x, float y, float x0 = 0)
    {
        DrawHouseImage.current.CreateRectRoom(new Vector2(x0, x0));
        DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = GlobalObject.points.transform.TransformPoint(new Vector3(x, y));
        DrawHouseImage.current.UpDateRectRoom();
        DrawHouseImage.current.EndRectRoom();
        return ShareMethods.currentProgramData.RoomList.Where(r => r.DeleteStatus == 0).ToList();
    }

    [Fact]
    public void DraggedRectangleIsARoomAndTakesTheTypedSize()
    {
        Shell.NewPlan();
        Assert.Empty(Drag(5, 3));
        var room = Drag(300, 200).Single();
        Shell.Send("CUserInterface fnUserDrawRectRoomEndComfirm {\"paramsAry\":{\"width\":4000,\"height\":3000}}");
        Func<string> corners = () => string.Join(" ", room.PointGUIDList.Select(ShareMethods.GetPointDataByGUID).Select(p => p.x + "," + p.y).OrderBy(s => s, StringComparer.Ordinal));
        Assert.Equal("-50,-50 -50,250 350,-50 350,250", corners());
        // A second rectangle keeps the first's typed size, and the plan only the eight corners.
        Assert.Equal(2, Drag(700, 700, 500).Count);
        Assert.Equal("-50,-50 -50,250 350,-50 350,250", corners());
        Assert.Equal(8, ShareMethods.currentProgramData.PointList.Count(p => p.DeleteStatus == 0));
    }

    // Rectangles dragged on the screen (plan point = pixel - (960, 490)): one beside the first shares its side (7 walls),
    // one lined up apart keeps its own (8, no wall across the gap), a smaller one against part of a side shares that part (8).
    [Theory]
    [InlineData("drag 760 290 960 490", "drag 960 290 1160 490", 7)]
    [InlineData("drag 760 290 900 490", "drag 1000 290 1160 490", 8)]
    [InlineData("drag 760 290 960 490", "drag 960 290 1060 390", 8)]
    public void DraggedRectanglesShareOnlyTheWallsLyingAlongOneAnother(string first, string second, int walls)
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCommonFromIOS DrawRoom", first, "CUserInterface fnCommonFromIOS DrawRoom", second);
        Assert.Equal(walls, ShareMethods.currentProgramData.WallList.Count(w => w.DeleteStatus == 0));
        Assert.Equal(2, ShareMethods.currentProgramData.RoomList.Count(r => r.DeleteStatus == 0));
    }

    // A room by type is the drawing engine's: the rectangle drawing the new design opened in ends, a press adds no point.
    [Fact]
    public void PressOnARoomByTypeAddsNoPoint()
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCommonFromIOS DrawRoom", "CUserInterface fnCreateOneRoomByType 1", "tap 960 540");
        Assert.Equal(4, ShareMethods.currentProgramData.PointList.Count(p => p.DeleteStatus == 0));
    }

    [Fact]
    public void DraggedRoomIsChosenAndRenamed()
    {
        Shell.NewPlan();
        var room = Drag(300, 200).Single();
        var output = Shell.Send("CUserInterface fnModify2dWall {\"methodType\":\"sure_ChangeRoom\",\"paramsAry\":{\"RoomName\":\"Bedroom\",\"roomStyleID\":3,\"romeTypeCode\":200,\"height\":2800}}");
        Assert.Equal("{\"AIRoomID\":null,\"StyleID\":\"3\",\"RoomType\":\"200\"}", Shell.Answer(output, "_UserReturnRoomStyleAndTypeID"));
        Assert.Equal("Bedroom", room.name);
    }

    [Fact]
    public void DeletedWallOpensItsRoomUntilUndone()
    {
        Shell.NewPlan();
        Drag(300, 200);
        var walls = ShareMethods.currentProgramData.WallList;
        DrawRoomScript.drawRoomScript.currentChooseWall = ShareMethods.GetWallGObj(walls.First(w => w.DeleteStatus == 0));
        Shell.Send("CUserInterface fnModify2dWall {\"methodType\":\"delete_WallAndPoint\"}");
        Assert.Equal(3, walls.Count(w => w.DeleteStatus == 0));
        Assert.DoesNotContain(ShareMethods.currentProgramData.RoomList, r => r.DeleteStatus == 0);
        Shell.Send(Undo);
        Assert.Equal(4, ShareMethods.currentProgramData.WallList.Count(w => w.DeleteStatus == 0));
        Assert.Single(ShareMethods.currentProgramData.RoomList, r => r.DeleteStatus == 0);
    }

    [Fact]
    public void DeletedRoomIsUndoneAndRedoneWithItsPoints()
    {
        Shell.NewPlan();
        var room = Drag(300, 200).Single();
        var points = room.PointGUIDList.Select(ShareMethods.GetPointDataByGUID).ToList();
        DrawRoomScript.drawRoomScript.currentChooseRoom = ShareMethods.GetFloorGObj(room.gUID);
        Shell.Send("CUserInterface fnModify2dWall {\"methodType\":\"delete_Room\"}");
        Assert.Equal(new[] { 1, 1, 1, 1 }, points.Select(p => p.DeleteStatus));
        Shell.Send(Undo);
        Assert.Equal(new[] { 0, 0, 0, 0 }, points.Select(p => p.DeleteStatus));
        Shell.Send(Redo);
        Assert.Equal(new[] { 1, 1, 1, 1 }, points.Select(p => p.DeleteStatus));
    }

    [Fact]
    public void AccurateRoomStartsAtTheEntranceDoorWhichFitsItsWall()
    {
        LinesAndOpeningsTests.MeasuredRoom();
        Assert.True(Room.IsClosed);
        Assert.Equal("0,-250 0,-350 -300,-350 -300,-250", Shell.Corners(Room));
        var door = Shell.Engine.Result.DataContext.DoubleFaceAttachments.Single();
        Assert.Equal(Room.Walls[0].GUID, door.AttachedWallFaceGUID);
        Assert.Equal(100, door.Specification.Length);
        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = door;
        Shell.Send("CUserInterface fnChangeEntranceDoorSize {\"length\":800,\"width\":200,\"height\":2300}");
        Assert.Equal(80, door.Specification.Length);
        Shell.Send("CUserInterface fnChangeEntranceDoorSize {\"length\":1200,\"width\":200,\"height\":2300}");
        Assert.Equal(80, door.Specification.Length);
        Shell.Send(Undo);
        Assert.Equal(100, Shell.Engine.Result.DataContext.DoubleFaceAttachments.Single().Specification.Length);
    }

    [Fact]
    public void FloorMarkIsResizedAndDeleted()
    {
        Shell.NewRoom();
        var floor = ShareMethods.GetFloorGObj(Room.GUID);
        AccurateDrawShareMathods.current.addRoomFloorMark(new AddMarkData { Name = "地漏位", Length = 10, Width = 10, Height = 1, MarkType = 1 }, floor.transform.position, floor);
        var mark = Shell.Engine.Result.DataContext.GetRoomFloorMarks().Single();
        AccurateDrawShareMathods.current.clearRoomSelectedStatus();   // a tap on the mark: the selection cleared first
        AccurateDrawCreateGObj.current.curfloorMark = mark;
        AccurateDrawCreateGObj.current.curTapObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, mark.GUID);
        Shell.Send("CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"地漏位\",\"length\":200,\"width\":300,\"height\":10}");
        mark = Shell.Engine.Result.DataContext.GetRoomFloorMarks().Single();
        Assert.Equal(20, mark.Specification.Length);
        Assert.Equal(30, mark.Specification.Width);
        Shell.Send("CUserInterface fnDeleteFloorOrWallMark");
        Assert.Empty(Shell.Engine.Result.DataContext.GetRoomFloorMarks());
    }

    // The README's measured room (5 x 5 m at ±300, from the entrance door), the marks dropped in it (each its JSON, a
    // space, the pixel), the shell then giving the plan its input back.
    internal static void MeasuredRoomWithMarks(params string[] marks)
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess",
            "tap 928.5 265", "tap 735 265", "tap 735 715", "tap 1185 715", "tap 1185 265");
        foreach (string mark in marks)
        {
            string at = mark.Substring(mark.LastIndexOf(' ') + 1);
            Shell.Send("CUserInterface fnMarkDragBegin " + mark.Substring(0, mark.LastIndexOf(' ')), "CUserInterface fnMarkDragUpDate " + at, "CUserInterface fnMarkDragEnd " + at);
        }
        Shell.Send("CUserInterface fnOpenUnityFinger 1");
    }

    // A floor mark tapped is chosen: its measuring lines reach the walls, each with its length in mm; the editor's size
    // is taken, and a click on a line takes the distance typed, moving the mark. A socket on a wall tapped takes its size
    // too; the save keeps both.
    [Fact]
    public void MarksTappedInThePlanAreChosenAndTakeTheirSizeAndDistance()
    {
        MeasuredRoomWithMarks("{\"Name\":\"地漏位\",\"Length\":100,\"Width\":100,\"Height\":10,\"MarkType\":1} 1000_550");
        Assert.DoesNotContain(Shell.Send("tap 1000 550", "doubletap 1000 550"), l => l.StartsWith("Exception"));
        var lines = new[] { 1, 2, 3, 4 }.Select(i => AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.Find("MarkingLine" + i).GetComponentInChildren<UILabel>().text);
        Assert.Equal(new[] { "2150", "3750", "3480", "2410" }, lines);
        Shell.Send("CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"地漏位\",\"length\":200,\"width\":200,\"height\":10}",
            "tap 1000 636", "CUserInterface fnChangeMarginNum {\"MarginNum\":1000}");
        var drain = Shell.Engine.Result.DataContext.GetRoomFloorMarks().Single();
        Assert.Equal(new object[] { 20, 20, 190f }, new object[] { drain.Specification.Length, drain.Specification.Width, Mathf.Round(drain.Position.z) });
        Shell.Send("CUserInterface fnMarkDragBegin {\"Name\":\"五孔\",\"Length\":90,\"Width\":10,\"Height\":90,\"Margin\":300,\"MarkType\":2}",
            "CUserInterface fnMarkDragUpDate 1185_490", "CUserInterface fnMarkDragEnd 1185_490", "CUserInterface fnOpenUnityFinger 1", "tap 1185 490",
            "CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"五孔\",\"length\":120,\"width\":10,\"height\":90,\"margin\":300}");
        string saved = Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase");
        Assert.Contains("Specification=\\\"12,1,9\\\"", saved);
        Assert.Contains("Specification=\\\"20,20,1\\\"", saved);
    }

    // The lengths on the two lines from the tapped door, window or wall mark to its wall's ends.
    static string[] DoorLines()
    {
        return new[] { 1, 2 }.Select(i => AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.Find("DoorMarkingLine" + i).GetComponentInChildren<UILabel>().text).ToArray();
    }

    // A door and a window tapped show their lines to the wall's ends; a line clicked moves the door on its back wall and
    // the window on its face wall to the distance typed; one past the wall is refused, the door and its lines kept.
    [Fact]
    public void DoorAndWindowLinesInThePlanMoveThemAndRefuseADistancePastTheWall()
    {
        MeasuredRoomWithMarks("{\"Name\":\"门\",\"Length\":900,\"Width\":240,\"Height\":2100,\"MarkType\":4} 735_490",
            "{\"Name\":\"平开窗\",\"Length\":1500,\"Width\":240,\"Height\":1500,\"Margin\":900,\"MarkType\":5} 960_715");
        string move = "CUserInterface fnChangeMarginNum {\"MarginNum\":";
        Shell.Send("tap 735 490");
        Assert.Equal(new[] { "2550", "2551" }, DoorLines());
        Shell.Send("tap 735 360", move + "1000}", "tap 960 490", "tap 735 374");
        Assert.Equal(new[] { "1000", "4101" }, DoorLines());
        Shell.Send("tap 735 300", move + "9000}", "tap 960 490", "tap 735 374");
        Assert.Equal(new[] { "1000", "4101" }, DoorLines());
        Shell.Send("tap 960 715", "tap 800 715", move + "1000}");
        var all = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments();
        Assert.Equal(new[] { 145, 175 }, new[] { all.Single(a => a.Type == AttachmentType.Door && !a.IsEntrance).OffsetOfBackWallLineStartingPoint,
            all.Single(a => a.Type == AttachmentType.Window).OffsetOfFaceWallLineStartingPoint });
    }

    // The README's measured room, its far wall measured in two (a corner tapped at 885 715): a window on the right part,
    // dragged along the wall past the joint, goes on to the left part, in line with it, and lands under the pointer.
    [Fact]
    public void WindowDraggedPastTheJointOfAWallMeasuredInTwoGoesOnToItsOtherPart()
    {
        Shell.NewPlan();
        Shell.Send("CUserInterface fnCreateAccurateDrawRoom 0", Shell.Save, "CUserInterface fnSaveProgramDataSuccess",
            "tap 928.5 265", "tap 735 265", "tap 735 715", "tap 885 715", "tap 1185 715", "tap 1185 265",
            "CUserInterface fnMarkDragBegin {\"Name\":\"平开窗\",\"Length\":900,\"Width\":240,\"Height\":1500,\"Margin\":900,\"MarkType\":5}",
            "CUserInterface fnMarkDragUpDate 1035_715", "CUserInterface fnMarkDragEnd 1035_715", "CUserInterface fnOpenUnityFinger 1");
        Assert.DoesNotContain(Shell.Send("tap 1035 715", "drag 1035 715 800 715", "tap 960 490"), l => l.StartsWith("Exception"));
        var window = Shell.Engine.Result.DataContext.GetDoubleFaceAttachments().Single(a => a.Type == AttachmentType.Window);
        GaiaWall wall = Shell.Engine.Result.DataContext.GetWall(window.AttachedWallFaceGUID);
        Assert.Equal(new object[] { -300f, -100f, 86 }, new object[] { Mathf.Round(wall.StartingPoint.X), Mathf.Round(wall.EndingPoint.X), window.OffsetOfFaceWallLineStartingPoint });
    }

    // A wall mark moved by its line keeps its height; a distance past its wall is refused with a tip, the mark and the
    // lengths on its lines staying as they were.
    [Fact]
    public void WallMarkMovedByItsLineKeepsItsHeightAndRefusesADistancePastTheWall()
    {
        MeasuredRoomWithMarks("{\"Name\":\"壁挂炉\",\"Length\":400,\"Width\":100,\"Height\":400,\"Margin\":1000,\"MarkType\":2} 1185_490");
        Shell.Send("tap 1185 490", "tap 1185 650", "CUserInterface fnChangeMarginNum {\"MarginNum\":1000}");
        var at = Shell.Engine.Result.DataContext.GetWallMarks().Single().Position;
        Assert.Equal(new[] { 180f, 120f }, new[] { Mathf.Round(at.z), Mathf.Round(at.y) });
        Assert.Contains(Shell.Send("tap 1185 330", "CUserInterface fnChangeMarginNum {\"MarginNum\":9000}"), l => l.Contains("超出了墙体的范围"));
        Assert.Equal(at, Shell.Engine.Result.DataContext.GetWallMarks().Single().Position);
        Shell.Send("tap 960 490", "tap 1185 625");
        Assert.Equal(new[] { "1000", "4600" }, DoorLines());
    }

    // A column double-tapped opens its editor (the 3D edit view); a length that its wall cannot hold is refused.
    [Fact]
    public void ColumnDoubleTappedTakesNoLengthLongerThanItsWall()
    {
        MeasuredRoomWithMarks("{\"Name\":\"墙柱\",\"Length\":400,\"Width\":300,\"Height\":2800,\"MarkType\":2} 960_715");
        Shell.Send("doubletap 960 715");
        Assert.True(AccurateDrawShareMathods.current.showEditWallMark3D);
        string size = "CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"墙柱\",\"width\":300,\"height\":2800,\"length\":";
        Shell.Send(size + "6100}", "CUserInterface fnCloseDoorWinHoleEditView");
        Assert.Equal(40, Shell.Engine.Result.DataContext.GetWallMarks().Single().Specification.Length);
        Shell.TurnBack3D();
    }

    // A toilet's place (round: its width is its length) too large for its room is refused in 2D and in 3D; it keeps its size.
    [Fact]
    public void FloorMarkTooLargeForItsRoomIsRefused()
    {
        MeasuredRoomWithMarks("{\"Name\":\"马桶位\",\"Length\":400,\"Width\":400,\"Height\":100,\"MarkType\":1} 1000_550");
        string size = "CUserInterface fnChangeFloorOrWallMarkSize {\"name\":\"马桶位\",\"length\":9000,\"width\":400,\"height\":100}";
        Shell.Send("tap 1000 550", size, "CUserInterface fnGo3D", "wait 2");
        Shell.Touch("tap", GameObject.Find(Shell.Engine.Result.DataContext.GetRoomFloorMarks().Single().GUID + "_3DFloorMark").transform.position);
        Assert.DoesNotContain(Shell.Send(size), l => l.StartsWith("Exception"));
        Assert.Contains("Specification=\\\"40,40,10\\\"", Shell.Answer(Shell.Send(Shell.Save), "_UserHouseSaveToDataBase"));
    }
}
