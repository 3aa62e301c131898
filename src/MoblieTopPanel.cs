/*
 * Builds a toolbar whose buttons change with the editing context. Awake clones one button per
 * action from a template, wires the draw-wall and 2D/3D listeners, and shows the default set. Each
 * Enter method calls ClearAllView, which hides and detaches every created button, and then
 * VisibleView, which reattaches the chosen ones under parent. The order of the VisibleView calls
 * is therefore the order the buttons take among siblings. Buttons are created once and reused; no
 * mode destroys them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Newtonsoft.Json;
using ZenFulcrum.EmbeddedBrowser;
using ZXing;

public class MoblieTopPanel : MonoBehaviour
{
    public Transform parent;
    /// <summary>
    /// Template for every toolbar button; only its clones are shown.
    /// </summary>
    public GameObject prefab;
    Button backBtn;
    Button btnRetreat;
    Button btnAdvance;
    Button btnDrawWall;
    Button btnEffectPicture;
    Button btnSave;
    Button btnUtils;
    Button btn2DOr3D;
    Button btnRender;
    Button btnCopy;
    Button btnSize;
    Button btnRotate;
    Button btnMirroring;
    Button btnFine;
    Button btnDelete;
    Button btnCollect;
    Button btnStoodChair;
    Button btnChangeColor;
    Button btnUngroup;
    Button btnAround;
    Button btnFullTop;
    Button btnStoreyHeight;
    Button btnFunction;
    Button btnStyle;

    List<GameObject> tempGame;
    /// <summary>
    /// Starts false, so the first Enter2DOr3D shows the 2D set; only Switch2DOr3D changes it.
    /// </summary>
    private bool is3D;
    /// <summary>
    /// Every button made by GetButtonView, in creation order; ClearAllView walks this list.
    /// </summary>
    List<Button> list = new List<Button>();

    void Awake()
    {
        // A clone of an inactive object starts inactive, which is why GetButtonView activates each
        // clone itself.
        prefab.gameObject.SetActive(false);
        // The order matters: the buttons must exist before listeners are added to them and before
        // Enter2DOr3D shows any of them.
        InitButtonView();
        setClickListener();
        Enter2DOr3D();

        CUserInterface cUser = new CUserInterface();
        cUser.HideSplash();
    }

    public void Update()
    {
    }


    private void InitButtonView()
    {
        // Every call here passes an empty or null image name, so all buttons start with the same
        // fallback sprite.
        btnRetreat = GetButtonView("", "后退");
        btnAdvance = GetButtonView("", "前进");
        btnDrawWall = GetButtonView("", "画墙");
        btnEffectPicture = GetButtonView("", "效果图");
        btnSave = GetButtonView("", "保存");
        btnUtils = GetButtonView("", "工具");
        btn2DOr3D = GetButtonView("", "3D");
        btnRender = GetButtonView("", "云渲染");
        btnCopy = GetButtonView("", "复制");
        btnSize = GetButtonView("", "尺寸");
        btnRotate = GetButtonView("", "旋转");
        btnMirroring = GetButtonView("", "镜像");
        btnFine = GetButtonView("", "微调");
        btnDelete = GetButtonView("", "删除");
        btnCollect = GetButtonView("", "收藏");
        btnStoodChair = GetButtonView("", "摆椅子");
        btnChangeColor = GetButtonView("", "换色");
        btnUngroup = GetButtonView("", "解组");
        btnAround = GetButtonView("", "环绕");
        btnFullTop = GetButtonView("", "充满顶");
        // Null acts like the empty strings above, since GetButtonView checks with IsNullOrEmpty.
        btnStoreyHeight = GetButtonView(null, "层高");
        btnFunction = GetButtonView("", "功能");
        btnStyle = GetButtonView("", "风格");
    }

    //正常2D/3D
    public void Enter2DOr3D()
    {
        General();
        ClearAllView();
        // The 2D set leads with btnRetreat, btnAdvance and btnDrawWall; the 3D set drops those
        // three and puts btnRender first. Both then end with effect picture, save, utils and the
        // 2D/3D switch.
        if (is3D == false)
        {
            VisibleView(btnRetreat);
            VisibleView(btnAdvance);
            VisibleView(btnDrawWall);
            VisibleView(btnEffectPicture);
            VisibleView(btnSave);
            VisibleView(btnUtils);
            VisibleView(btn2DOr3D);
        }
        else
        {
            VisibleView(btnRender);
            VisibleView(btnEffectPicture);
            VisibleView(btnSave);
            VisibleView(btnUtils);
            VisibleView(btn2DOr3D);
        }
    }

    //家具/摆椅
    public void EnterFurnitureSettings(bool isCanChangeColor, bool isFavorite, bool isTable)
    {
        General();
        ClearAllView();
        // A table adds btnStoodChair at the front, and isCanChangeColor adds btnChangeColor right
        // after btnCollect; the other buttons always show in the same order.
        if (isTable)
        {
            VisibleView(btnStoodChair);
        }
        VisibleView(btnCopy);
        VisibleView(btnSize);
        VisibleView(btnCollect);
        if (isCanChangeColor)
        {
            VisibleView(btnChangeColor);
        }
        VisibleView(btnRotate);
        VisibleView(btnMirroring);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    public void EnterGroupMenuSettings(bool isFavorite)
    {
        General();
        ClearAllView();
        // Reads the static ShareMethods.is3D, not this class's own is3D field, so ungrouping is
        // offered only while that shared flag is false.
        if (!ShareMethods.is3D)
        {
            VisibleView(btnUngroup);
        }
        
        VisibleView(btnRotate);
        VisibleView(btnFine);
        VisibleView(btnCopy);
        VisibleView(btnMirroring);
        VisibleView(btnCollect);
        VisibleView(btnDelete);
    }

    public void EnterAroundGroupMenuSettings()
    {
        General();
        ClearAllView();
        if (!ShareMethods.is3D)
        {
            VisibleView(btnUngroup);
        }
        // Same list as the group menu, except that btnAround takes the place of btnRotate.
        VisibleView(btnAround);
        VisibleView(btnFine);
        VisibleView(btnCopy);
        VisibleView(btnMirroring);
        VisibleView(btnCollect);
        VisibleView(btnDelete);
    }

    /// <summary>
    /// The furniture set without the chair, copy and mirroring buttons.
    /// </summary>
    public void EnterCeilingLightSettings(bool isCanChangeColor, bool isFavorite)
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        if (isCanChangeColor)
        {
            VisibleView(btnChangeColor);
        }
        VisibleView(btnRotate);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    public void EnterBoxSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnDelete);
    }

    //素材
    public void EnterSuCaiSettings(bool isCanChangeColor, bool isFavorite, bool isTable)
    {
        General();
        ClearAllView();
        // For the same arguments, shows the same buttons in the same order as
        // EnterFurnitureSettings.
        if (isTable)
        {
            VisibleView(btnStoodChair);
        }
        VisibleView(btnCopy);
        VisibleView(btnSize);
        VisibleView(btnCollect);
        if (isCanChangeColor)
        {
            VisibleView(btnChangeColor);
        }
        VisibleView(btnRotate);
        VisibleView(btnMirroring);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    //窗户&门
    public void EnterWindowAndDoorSettings(bool isFavorite)
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        VisibleView(btnMirroring);
        VisibleView(btnDelete);
    }

    //提交线(落地线)&定角线(吊墙线)&
    public void enterTiJiaoXianAndDingJiaoXianSettings(bool isFavorite)
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        VisibleView(btnDelete);
    }

    //波打线
    public void EnterBoDaXianSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnDelete);
    }

    public void EnterBoDaXianStartSettings()
    {

    }

    public void EnterHandBoDaXian()
    {

    }

    public void EnterHandBoDaXianComplete()
    {

    }

    //雕塑
    public void EnterSculptureSettings()
    {
        General();
        ClearAllView();
        // One params call with two buttons shows them in argument order, the same as two separate
        // calls.
        VisibleView(btnSize, btnDelete);
    }

    //腰线
    private void EnterYaoXianSettings(bool isUseAllRoom, bool isFavorite)
    {
    }

    //瓷砖
    private void EnterCiZhuanViewSettings(bool isFavorite)
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnCollect);
        VisibleView(btnRotate);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    //墙壁装饰
    public void EnterWallDecorSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnSize);
        VisibleView(btnMirroring);
        VisibleView(btnFine);
        VisibleView(btnDelete);
    }

    //天花板
    public void EnterCeilingSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnFullTop);
        VisibleView(btnSize);
        VisibleView(btnFine);
        VisibleView(btnRotate);
        VisibleView(btnDelete);
    }

    //尺寸编辑
    public void EnterEditSizeSettings()
    {

    }
    //房间
    public void EnterRoomSettings()
    {
        General();
        ClearAllView();
        VisibleView(btnStoreyHeight);
        VisibleView(btnFunction);
        VisibleView(btnStyle);
        VisibleView(btnDelete);
        // The room set keeps btn2DOr3D, so the view can still be switched while a room is
        // selected.
        VisibleView(btn2DOr3D);
    }

    //灯光
    public void EnterLightOrWorldSettings(string title)
    {
    }

    public void EnterCloseLight()
    {
    }

    public void EnterLightSettings()
    {
    }

    public void EnterSunSettings()
    {
    }

    //地板天花板
    public void EnterPaintingCeilingSettings()
    {
    }
    //组合菜单
    public void EnterGroupSettings()
    {
    }

    public void EnterFunctionSettings()
    {
    }

    public void EnterStyleSettings()
    {
    }

    public void EnterOverlapSettings()
    {
    }

    /// <summary>
    /// Deactivates and detaches every button in list, including ones already hidden, and does
    /// nothing if the list is empty. The buttons stay in list so they can be shown again.
    /// </summary>
    public void ClearAllView()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(false);
            list[i].gameObject.transform.SetParent(null);
        }
    }

    /// <summary>
    /// SetParent appends each button as the last child, so the argument order becomes the sibling
    /// order.
    /// </summary>
    public void VisibleView(params Button[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.SetActive(true);
            buttons[i].gameObject.transform.SetParent(parent);
            // SetParent keeps world scale by default, so local scale is reset to one after moving
            // a button from the scene root under parent.
            buttons[i].gameObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Hides and detaches only the given buttons and leaves them in list, so a later VisibleView
    /// can bring them back.
    /// </summary>
    public void GoneView(params Button[] buttons)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].gameObject.SetActive(false);
            buttons[i].gameObject.transform.SetParent(null);
        }
    }

    private void General()
    {
    }

    private Button GetButtonView(string buttonImg, string buttonText)
    {
        // The template must carry a Button component; the first Text found among its children
        // becomes the label.
        Button button = Instantiate(prefab).GetComponent<Button>();
        // An empty or null image name falls back to one fixed sprite name, which is loaded through
        // the setImg extension.
        button.setImg(string.IsNullOrEmpty(buttonImg) ? "sheji-3D@2x" : buttonImg);
        var text = button.GetComponentInChildren<Text>();
        text.text = buttonText;
        button.gameObject.transform.SetParent(parent);
        button.gameObject.SetActive(true);
        list.Add(button);
        return button;
    }

    private void setClickListener()
    {
        // Draw wall forwards straight to MobileToUnity.DrawHouse.
        btnDrawWall.onClick.AddListener(MobileToUnity.DrawHouse);
        btn2DOr3D.onClick.AddListener(Switch2DOr3D);

        btnCopy.onClick.AddListener(() =>
        {
        });
    }

    /// <summary>
    /// Flips is3D and rebuilds the toolbar from it: a click in 2D shows the btnRender set, and a
    /// click in 3D shows the btnRetreat set.
    /// </summary>
    void Switch2DOr3D()
    {
        if (is3D == true)
        {
            is3D = false;
            Enter2DOr3D();
        }
        else
        {
            is3D = true;
            Enter2DOr3D();
        }
    }

}
