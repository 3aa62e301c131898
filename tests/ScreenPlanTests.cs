using System;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using UnityEngine;
using Xunit;

/// <summary>
/// The 2D plan as the shell and the mouse use it: screen pixels (the 2D world one unit a pixel of the screen's height, the
/// plan centred on the 1920 x 980 screen), the measured plan's doors and openings, the tracing ruler, point-to-point walls,
/// notes, and the measuring and house-type panels.
/// </summary>
public class ScreenPlanTests
{
    // A room by type fills the middle of the screen at one plan unit a pixel: a product let go at a pixel lands on the
    // plan point drawn under it.
    [Fact]
    public void ProductDroppedAtAPixelLandsOnThePlanPointUnderIt()
    {
        Shell.NewRoom();
        HouseTests.StoreChair();
        foreach (string at in new[] { "1060_540", "810_290" })
            Shell.Send("CUserInterface fnDragProduce2DStart " + HouseTests.Chair, "CUserInterface fnMoveingProduce2D " + HouseTests.Chair + "_" + at,
                "CUserInterface fnDragProduce2DEnd " + HouseTests.Chair + "_" + at);
        var placed = ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p != null && p.DeleteStatus == 0).Select(p => p.coordinate);
        Assert.Equal(new[] { "100_50", "-150_-200" }, placed.Select(c => string.Join("_", c.Split('_').Select(v => Math.Round(float.Parse(v))))));
    }
}
