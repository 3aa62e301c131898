using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top toolbar of the design scene: draw walls, undo and redo, group the selection, trace a
/// picture (fascimlie), start over, save, and switch between the 2D plan and the 3D view.
/// </summary>
public class TopOpratePanel : UIBase
{
    public Button drawWallBtn;
    public Button undoBtn;
    public Button redoBtn;
    public Button combineBtn;
    public Button facsimileBtn;
    public Button newBuildBtn;
    public Button saveBtn;
    public Button go3DBtn;
    /// <summary>
    /// Draw-wall button pictures: idle, and while walls are being drawn.
    /// </summary>
    public Sprite drawSprite;
    public Sprite drawingSprite;

    /// <summary>
    /// Set while the user is tracing a picture: clearing the design then opens the picture picker.
    /// </summary>
    public bool fascimlie;
    /// <summary>
    /// Whether the house has a wall, as the engine answers fnGoto3DIsHaveWall.
    /// </summary>
    public bool isCanGoTo3D;
    /// <summary>
    /// Set when the switch to 3D is asked for, cleared when going back to 2D or when the engine
    /// reports the switch cancelled.
    /// </summary>
    public bool GoandReturnState;

    bool combineState;

    public bool CanUnDo
    {
        get { return undoBtn.interactable; }
        set { undoBtn.interactable = value; }
    }

    public bool CanReDo
    {
        get { return redoBtn.interactable; }
        set { redoBtn.interactable = value; }
    }

    /// <summary>
    /// The group button shows only while several objects are selected.
    /// </summary>
    public bool CombineState
    {
        get { return combineState; }
        set
        {
            combineState = value;
            combineBtn.gameObject.SetActive(value);
        }
    }

    public override void Init()
    {
        drawWallBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCommonFromIOS(DrawRoomScript.drawRoomScript.isDrawRoom ? "EedDrawHouse" : "DrawHouse");
            DrawSpriteChange();
        });
        undoBtn.onClick.AddListener(() =>
        {
            if (ShareMethods.is3D) CUserInterface.userInterface.fnUndoOrRedoOperation_Undo3D();
            else CUserInterface.userInterface.fnUndoOrRedoOperation_Undo();
        });
        redoBtn.onClick.AddListener(() =>
        {
            if (ShareMethods.is3D) CUserInterface.userInterface.fnUndoOrRedoOperation_Redo3D();
            else CUserInterface.userInterface.fnUndoOrRedoOperation_Redo();
        });
        combineBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnAddGroupOK(string.Empty);
            CombineState = false;
        });
        // Both clear the design after the engine has asked about unsaved changes; tracing then
        // opens the picture picker.
        facsimileBtn.onClick.AddListener(() => StartOver(true));
        newBuildBtn.onClick.AddListener(() => StartOver(false));
        saveBtn.onClick.AddListener(saveBtnAction);
        go3DBtn.onClick.AddListener(() =>
        {
            if (ShareMethods.is3D)
            {
                GoandReturnState = false;
                CUserInterface.userInterface.fnCommonFromIOS("Return_3D");
            }
            else
            {
                CUserInterface.userInterface.fnGoto3DIsHaveWall();
                if (!isCanGoTo3D)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("请先绘制墙体", 2f);
                    return;
                }
                CUserInterface.userInterface.fnGo3D();
            }
        });
        CanUnDo = false;
        CanReDo = false;
        CombineState = false;
    }

    void StartOver(bool trace)
    {
        fascimlie = trace;
        PCController.backExitDesign = false;
        CUserInterface.userInterface.fnClickHomepageLeave3D();
    }

    /// <summary>
    /// Shows on the draw-wall button whether walls are being drawn.
    /// </summary>
    public void DrawSpriteChange()
    {
        drawWallBtn.image.sprite = DrawRoomScript.drawRoomScript.isDrawRoom ? drawingSprite : drawSprite;
    }

    /// <summary>
    /// The engine reports that it is switching to the 3D view (UnityToPC._ClickMapGoto3D); the go-3D
    /// button (with a wall drawn) asks for the switch.
    /// </summary>
    public void goto3DReloadView()
    {
        GoandReturnState = true;
    }

    /// <summary>
    /// Saves the design; the button stays off until PCController reports the save done.
    /// </summary>
    public void saveBtnAction()
    {
        setSaveBtnStatus(false);
        PCController.saveStatus = (int)SaveType.Noraml;
        CUserInterface.userInterface.fnModifySaveDataBase(new SaveDataBaseDto((int)SaveType.Noraml, 1).toJsonStr());
    }

    public void setSaveBtnStatus(bool state)
    {
        saveBtn.interactable = state;
    }

    /// <summary>
    /// Sets the zoom slider to the current 2D plan scale or 3D orbit distance.
    /// </summary>
    public void SetCameraScale()
    {
        SetCameraScalePanel panel = UIBaseManger.GetWindow<SetCameraScalePanel>();
        if (ShareMethods.is3D)
        {
            panel.SetInitValue(GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance, 1f, 20f);
        }
        else
        {
            DrawRoomScript drawRoom = DrawRoomScript.drawRoomScript;
            panel.SetInitValue(drawRoom.curScaleSize, drawRoom.minScaleSize, drawRoom.maxScaleSize);
        }
    }
}
