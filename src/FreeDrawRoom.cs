using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Free drawing of a room by taps on the plan: the first tap leaves a point marker, the second
/// starts the room in the drawing engine with its first wall, every later tap adds a corner
/// (AccurateDrawShareMathods.addPoint) until a closing button closes the room. Points are in the
/// plan's x/y, as under the house anchor; every step goes to the 2D undo list.
/// </summary>
public class FreeDrawRoom : MonoBehaviour
{
    public static FreeDrawRoom current;

    /// <summary>
    /// Marker shown on the first point until the second one is tapped.
    /// </summary>
    public GameObject firstPointPrefab;

    [HideInInspector] public GameObject firstPointGObj;
    [HideInInspector] public bool haveFirstPoint;
    [HideInInspector] public bool haveSecondPoint;

    Vector3 firstPoint;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// A tap at point while drawing freely: a corner of the open room (one reopened by undo too),
    /// else the first or second point of a new room.
    /// </summary>
    public void weldeFenPoint(Vector3 point)
    {
        var room = AccurateDrawCreateGObj.current.getCurRoom();
        if (room != null && !room.IsClosed)
        {
            AccurateDrawShareMathods.current.addPoint(point, true);
            return;
        }
        if (AccurateDrawRoom.current.isFreeDrawHelp)
        {
            CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap + "");
            AccurateDrawRoom.current.helpCurTap += 1;
        }
        createFiretOrSecondPoint(point, !haveFirstPoint || haveSecondPoint, true);
    }

    /// <summary>
    /// isFirst puts the first point's marker at point; otherwise the room starts with the wall
    /// from the first point to point. isAddUndoRedo records the step for undo.
    /// </summary>
    public void createFiretOrSecondPoint(Vector3 point, bool isFirst, bool isAddUndoRedo)
    {
        DrawRoomScript.drawRoomScript.isDrawRoom = true;
        if (isFirst)
        {
            if (firstPointGObj != null) Destroy(firstPointGObj);
            firstPointGObj = Instantiate(firstPointPrefab, AccurateDrawCreateGObj.current.accurateDraw2DParent.transform);
            firstPointGObj.transform.localPosition = new Vector3(point.x, point.y, 0);
            firstPoint = point;
            haveFirstPoint = true;
            haveSecondPoint = false;
            if (isAddUndoRedo)
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddFirstPoint, point, Vector3.zero, null);
            return;
        }
        // Points closer than 10 units make no wall, as in addPoint. The engine's Start(a, b) begins a
        // room whose first wall runs from a to b, with no entrance door.
        if (Vector2.Distance(firstPoint, point) < 10f) return;
        var result = AccurateDrawCreateGObj.current.drawingEnginee.Start(new Vector3(firstPoint.x, 0, firstPoint.y), new Vector3(point.x, 0, point.y));
        if (!result.IsSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
            return;
        }
        haveSecondPoint = true;
        if (firstPointGObj != null) Destroy(firstPointGObj);
        AccurateDrawCreateGObj.current.RenderCurrentRoom();
        if (isAddUndoRedo)
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddSecondPoint, firstPoint, point, null);
    }

    /// <summary>
    /// Draws a whole room through points (at least two) and closes it at the engine's first
    /// suggested closing corner, so the last corner of a right-angled outline may be left out.
    /// Each step goes to the 2D undo list as a tap would: on these plans undo runs through that list only.
    /// </summary>
    public void CreateRoomByPoints(List<Vector2> points)
    {
        if (points == null || points.Count < 2) return;
        createFiretOrSecondPoint(points[0], true, true);
        createFiretOrSecondPoint(points[1], false, true);
        if (!haveSecondPoint) return;
        for (int i = 2; i < points.Count; i++)
        {
            AccurateDrawShareMathods.current.addPoint(points[i], true);
        }
        AccurateDrawCreateGObj.current.createSuggestionClisingPoints(
            AccurateDrawCreateGObj.current.drawingEnginee.GetSuggestionClosingPoints(AccurateDrawCreateGObj.current.getCurRoom()).SuggestionClosingPoints);
        AccurateDrawShareMathods.current.biHeRoom(AccurateDrawCreateGObj.current.biHeBtn, true);
        haveFirstPoint = false;
        haveSecondPoint = false;
    }
}
