/*
 * Draws and removes the suggested closing paths of a 2D room outline and commits a chosen path as
 * walls. createSuggestionClisingPoints turns each ClosePathDto into one or two faint lines under
 * ClosingLine2DParent and a button under ClosingButton2DParent. It writes the GUID names of those
 * objects back into the DTO. clearSuggestionClosingPoints and repaintSuggestionClosingPath find
 * the objects again by those names and destroy them, so the DTO fields are the link between path
 * data and drawn objects. CreateClosingElectPath adds the path's walls to the Athena layout,
 * rebuilds rooms and walls, and can record an undo step.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CustomDrawCreateObj : MonoBehaviour
{
    [HideInInspector]
    public static CustomDrawCreateObj instance;

    public GameObject CustomDraw2DParent;

    [SerializeField]
    private GameObject LinePreab;

    [SerializeField]
    private GameObject ClosingButton;

    //记录所有建议闭合线的闭合按钮(因为闭合的是需要便利闭合线后删除 所以需要借助闭合按钮计算出两条线)
    private List<string> closingLineWithBtn;

    public GameObject ClosingButton2DParent;

    [SerializeField]
    private GameObject ClosingLine2DParent;


    private void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// A null list throws on Count. An empty list draws nothing and skips setBiHeBtnScale.
    /// </summary>
    public void createSuggestionClisingPoints(List<ClosePathDto> SuggestionClosingPoints)
    {
      
   
            if (SuggestionClosingPoints.Count > 0)
            {
                foreach (ClosePathDto _pathDto in SuggestionClosingPoints)
                {
                    if (_pathDto.haveSuggestion)
                    {
                        //①通俗：当前点和建议点建立一条建议线 加上建议线和目标闭合点 就已经形成闭合了 不需要添加额外的线条了
                        _pathDto.wall1GUID = createClosingLine(new Vector2((float)_pathDto.curPoint.x, (float)_pathDto.curPoint.y), _pathDto.suggestionPoint);
                        _pathDto.wall2GUID = createClosingLine(_pathDto.suggestionPoint, new Vector2((float)_pathDto.closePoint.x, (float)_pathDto.closePoint.y));

                        //创建闭合按钮（都是相对于闭合点计算出按钮的位置）
                        Vector2 _closePoint = new Vector2((float)_pathDto.closePoint.x, (float)_pathDto.closePoint.y);
                        Vector2 _btnPoint;
                        // The button sits on the segment from the close point toward the
                        // suggestion: 90 units away when both share a y, 60 otherwise. Close (0,0)
                        // and suggestion (200,0) give (90,0). MoveTowards stops at the target, so
                        // a 50-unit segment puts the button on the suggestion point.
                        if (_closePoint.y == _pathDto.suggestionPoint.y)
                        {
                            _btnPoint = Vector2.MoveTowards(_closePoint, _pathDto.suggestionPoint, 90f);
                        }
                        else
                        {
                            _btnPoint = Vector2.MoveTowards(_closePoint, _pathDto.suggestionPoint, 60f);
                        }
                        _pathDto.closeBtnGUID = CreateClosingBtn(_btnPoint);
                    }
                    else
                    {
                        //②通俗：点和点直接构成闭合 但是线体很长 虽然没有建议点 还是要建立闭合线
                        Vector2 _closePoint = new Vector2((float)_pathDto.closePoint.x, (float)_pathDto.closePoint.y);
                        Vector2 _curPoint = new Vector2((float)_pathDto.curPoint.x, (float)_pathDto.curPoint.y);
                        Vector2 _btnPoint;
                        // Without a suggestion the button is measured toward curPoint and a single
                        // line is drawn. Only wall1GUID is set, and wall2GUID keeps whatever it
                        // held.
                        if (_closePoint.y == _curPoint.y)
                        {
                            _btnPoint = Vector2.MoveTowards(_closePoint, _curPoint, 90f);
                        }
                        else
                        {
                            _btnPoint = Vector2.MoveTowards(_closePoint, _curPoint, 60f);
                        }
                        _pathDto.wall1GUID = createClosingLine(new Vector2((float)_pathDto.curPoint.x, (float)_pathDto.curPoint.y), new Vector2((float)_pathDto.closePoint.x, (float)_pathDto.closePoint.y));
                        _pathDto.closeBtnGUID = CreateClosingBtn(_btnPoint);
                    }
                }
                // Called once, after every path in the list has been drawn.
                DrawRoomScript.drawRoomScript.setBiHeBtnScale();
            }
    }


    /// <summary>
    /// Returns the new line's name, a fresh GUID, which callers store in the DTO to find and
    /// destroy the line later.
    /// </summary>
    private string createClosingLine(Vector2 sV2, Vector2 eV2)
    {
        GameObject closingLine = NGUITools.AddChild(ClosingLine2DParent, LinePreab);
        closingLine.transform.localPosition = new Vector3(sV2.x, sV2.y, 0);
        float _distance = Vector2.Distance(sV2, eV2);
        float rotation;
        //设置颜色
        closingLine.GetComponent<UITexture>().color = new Color(155/255f, 155 / 255f, 155 / 255f,0.2f);
        //设置长度
        closingLine.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)_distance;
        //设置角度
        rotation = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(sV2, eV2);
        // The line is turned about Z by the angle from anglefromLine plus 180°.
        closingLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation + 180));
        //设置标注
        GameObject lineSpeciaction = closingLine.transform.GetChild(0).gameObject;
        lineSpeciaction.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)_distance;
        UILabel specationTxT = lineSpeciaction.GetComponentInChildren<UILabel>();
        int length = (int)(_distance * ShareMethods.furnitureScale);
        // The label child is sized to the line's length but its text is set to null, so no
        // measurement is shown.
        specationTxT.text = null ;
        specationTxT.transform.localPosition = new Vector3(_distance / 2 , 25, 0f);
        closingLine.name = Guid.NewGuid().ToString();
        closingLine.tag = "ClosingLine";
        return closingLine.name;
    }

    /// <summary>
    /// Like createClosingLine, returns the button's GUID name. The collider is sized from
    /// PlatformDefaultValue, and its centre is raised by half its height so its bottom edge lines
    /// up with the button's origin.
    /// </summary>
    string CreateClosingBtn(Vector2 _btnPos)
    {
        GameObject closingBtn = NGUITools.AddChild(ClosingButton2DParent, ClosingButton);
        closingBtn.transform.localPosition = new Vector3(_btnPos.x, _btnPos.y, 0);
        closingBtn.name = Guid.NewGuid().ToString();
        closingBtn.transform.localScale = new Vector3(1, 1, 1);

        closingBtn.GetComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.closeBtnBoxWidth, PlatformDefaultValue.closeBtnBoxHeight, 30f);
        closingBtn.GetComponent<BoxCollider>().center = new Vector3(0.0f, PlatformDefaultValue.closeBtnBoxHeight/2, 0.0f);
        closingBtn.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.closeBtnWidth;
        closingBtn.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.closeBtnHeight;

        closingBtn.tag = "ClosingBtn";
        return closingBtn.name;
    }

    /// <summary>
    /// 闭合明细路径清除
    /// </summary>
    /// <param name="SuggestionClosingPoints">Suggestion closing points.</param>
    public void clearSuggestionClosingPoints(List<ClosePathDto> SuggestionClosingPoints)
    {
        // Destroys each DTO's lines and button by name, then nulls its points and empties the
        // list, so these DTOs cannot be redrawn afterwards.
        foreach(ClosePathDto p in SuggestionClosingPoints)
        {
            if (p.wall1GUID != null)
            {
                UnityEngine.Object.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingLine2DParent, p.wall1GUID));
            }
            if (p.wall2GUID != null)
            {
                UnityEngine.Object.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingLine2DParent, p.wall2GUID));
            }
            if (p.closeBtnGUID != null)
            {
                UnityEngine.Object.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, p.closeBtnGUID));
            }
            p.closePoint = null;
            p.curPoint = null;
        }
        SuggestionClosingPoints.Clear();//全部闭合点清除后 数据也要清除
    }

    /// <summary>
    /// 重绘闭合明细路径 可能也需要重算建议闭合线信息
    /// </summary>
    /// <param name="SuggestionClosingPoints">Suggestion closing points.</param>
    public void repaintSuggestionClosingPath(List<ClosePathDto> SuggestionClosingPoints)
    {
        //1、清除所有闭合图像
        foreach(ClosePathDto p in SuggestionClosingPoints)
        {
            // Same destruction as in clearSuggestionClosingPoints, but the points and list are
            // kept for redrawing. Object.Destroy takes effect at the end of the frame, so old and
            // new objects briefly coexist. The new ones get fresh GUID names, so name lookups do
            // not mix them up.
            if (p.wall1GUID != null)
            {
                UnityEngine.Object.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingLine2DParent, p.wall1GUID));
            }
            if (p.wall2GUID != null)
            {
                UnityEngine.Object.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingLine2DParent, p.wall2GUID));
            }
            if (p.closeBtnGUID != null)
            {
                UnityEngine.Object.Destroy(ShareMethods.GetSubGameObjectBySubName(ClosingButton2DParent, p.closeBtnGUID));
            }
        }
        //2、根据传来的SuggestionClosePointDto重绘图形
        createSuggestionClisingPoints(SuggestionClosingPoints);
    }
    
    /// <summary>
    /// 分割闭合路径
    /// </summary>
    /// <param name="_createPathDto">_createPathDto.</param>
    /// <param name="isInsertUndoAndRedo">isInsertUndoAndRedo.</param>
    public void CreateClosingElectPath(ClosePathDto _createPathDto,bool isInsertUndoAndRedo)
    {
        // Undo data is captured before any change: the GUID of the last point and the full layout
        // JSON. Both are later passed to drawHouseV2InsertUndoAndRedo as the state to go back to.
        string redoGuid = null;
        if (DORBERIX.DrawRoom.lastPoint != null)
        {
            redoGuid = DORBERIX.DrawRoom.lastPoint.GUID;
        }

        //历史数据
        String lastJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;

        List<RoomWallDto> electRoomDetailPath = new List<RoomWallDto>();

        //当前点、闭合点到建议闭合点创建两个电墙路径
        AthenaPoint curP = new AthenaPoint(_createPathDto.curPoint);
        AthenaPoint closeP = new AthenaPoint(_createPathDto.closePoint);
        AthenaPoint suggestP = null;

        if (_createPathDto.haveSuggestion)
        {
            suggestP = new AthenaPoint(_createPathDto.suggestionPoint);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(suggestP);
            AthenaWall curSuggestWall = AthenaWall.CreateWall(curP, suggestP, null, null);
            AthenaWall suggestCloseWall = AthenaWall.CreateWall(suggestP, closeP, null, null);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(curSuggestWall);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(suggestCloseWall);
        }
        else
        {
            // Without a suggestion, a single wall joins the current and closing points.
            AthenaWall curCloseWall = AthenaWall.CreateWall(curP, closeP, null, null);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(curCloseWall);
        }

        //1、生成所有明细路径
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);

        // CreateRoomDtoByAthenaRoom has already rebuilt the room data from the changed layout;
        // this redraws the 2D walls from ShareMethods.currentProgramData.WallList.
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);

        //3、生成【打回原上一个添加电墙的记录】
        if (isInsertUndoAndRedo)
        {
            // With isInsertUndoAndRedo false the walls are still added, but no undo entry is made.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.BiHeRoom, null, null, lastJson, redoGuid);
        }
        
        // Both last-point references are cleared, so no last point remains once the path is
        // closed.
        DrawRoomScript.drawRoomScript._lastPoint = null;
        DORBERIX.DrawRoom.ClearLastPoint();
    }


}
