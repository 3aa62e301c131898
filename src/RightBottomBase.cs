/*
 * Runs the bottom-right menu panel. Start wires each button to a CUserInterface call or to a
 * toggle. The ruler, area and tracing-image toggles go through private setters: each calls the
 * interface, relabels its button, shows an alert and then stores the flag. The panel hides itself
 * when the left mouse button is pressed anywhere not over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 右下菜单功能
/// </summary>
public class RightBottomBase : MonoBehaviour
{
    public Button newBuildBtn;
    public Button facsiBtn;
    public Button rulerBtn;
    public Button areaBtn;
    public Button captureBtn;       //生成效果图
    public Button libraryBtn;       //效果图库
    public Button saveBtn;          //保存方案
    public Button quotationBtn;     //导出报价
    public Button birdeyeviveBtn;
    public Image rulerImage;        //尺寸图片
    public Sprite defaultRulerSprite, showRulerSprite;//尺寸按钮默认图片，切换后图片
    #region 原有功能
    /// <summary>
    /// 尺寸状态
    /// </summary>
    private bool rulerState;
    private bool areaState;
    /// <summary>
    /// Inverted meaning: true means furniture sizes are hidden. The label and sprite therefore show
    /// the action the next click will take.
    /// </summary>
    public bool RulerState
    {
        get { return rulerState; }
        private set
        {
            CUserInterface.userInterface.fnCommonFromIOS(value ? "HideFurnitureSize" : "ShowFurnitureSize");
            RulerText.text = value ? "显示家具尺寸" : "隐藏家具尺寸";//如果尺寸为false就显示  显示家具尺寸
            rulerImage.sprite = value ? defaultRulerSprite : showRulerSprite;
            string content = value ? "已隐藏家具尺寸" : "已显示家具尺寸";//如果尺寸为ture 就隐藏 隐藏家具尺寸
            PCController.pcController.showAlertMessage(content);
            rulerState = value;
        }
    }
    /// <summary>
    /// Here true means area labels are shown, the opposite sense to RulerState.
    /// </summary>
    public bool AreaState
    {
        get { return areaState; }
        private set
        {
            CUserInterface.userInterface.fnShowHideAreaLabel(value ? "show" : "hide");
            AreaText.text = value ? "隐藏面积" : "显示面积";
            string content = value ? "已显示面积" : "已隐藏面积";
            PCController.pcController.showAlertMessage(content);
            areaState = value;
        }
    }
    private Text rulerText;
    private Text RulerText
    {
        // Lazily takes the first Text under the button and caches it; the same pattern backs
        // AreaText and FacsiTxt.
        get
        {
            if (rulerText == null)
            {
                rulerText = rulerBtn.GetComponentInChildren<Text>();
            }
            return rulerText;
        }
    }
    private Text areaText;
    public Text AreaText
    {
        get
        {
            if (areaText == null)
            {
                areaText = areaBtn.GetComponentInChildren<Text>();
            }
            return areaText;
        }
    }
    #endregion

    #region 增加需求
    bool facsiState;
    /// <summary>
    /// 临摹图状态
    /// </summary>
    public bool FacsiState
    {
        get { return facsiState; }
        private set
        {
            CUserInterface.userInterface.fnShowHideFloor(value ? "show" : "hide");
            FacsiTxt.text = value ? "隐藏临摹图" : "显示临摹图";
            string content = value ? "已显示临摹图" : "已隐藏临摹图";
            PCController.pcController.showAlertMessage(content);
            facsiState = value;
        }
    }
    Text facsiTxt;
    Text FacsiTxt
    {
        get
        {
            if (facsiTxt == null)
            {
                facsiTxt = facsiBtn.GetComponentInChildren<Text>();
            }
            return facsiTxt;
        }
    }

    #endregion

    private void Start()
    {
        newBuildBtn.onClick.AddListener(() =>
        {
            PCController.isNewBuildBtnClick = true;
            CUserInterface.userInterface.fnClickHomepageLeave3D();
        });
        facsiBtn.onClick.AddListener(() =>
        {
            // Each click flips the state through the setter, so the interface call, label and
            // alert happen in one step.
            FacsiState = !FacsiState;
        });
        rulerBtn.onClick.AddListener(() =>
        {
            RulerState = !RulerState;
        });

        areaBtn.onClick.AddListener(() =>
        {
            AreaState = !AreaState;
        });
        quotationBtn.onClick.AddListener(() =>
        {
            ZFTools.HideMarkLine();
            CUserInterface.userInterface.fnGetPrintData();
        });

        captureBtn.onClick.AddListener(() =>
        {
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture(string.Empty);
        });

        libraryBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
            // The panel closes itself after opening the picture library.
            this.gameObject.SetActive(false);
        });
        saveBtn.onClick.AddListener(() =>
        {
            // The save status is stored on PCController before the save request is sent as JSON.
            PCController.saveStatus = (int)SaveType.Noraml;
            var saveData = new SaveDataBaseDto((int)SaveType.Noraml, 1);
            CUserInterface.userInterface.fnModifySaveDataBase(saveData.toJsonStr());
        });


        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            newBuildBtn.gameObject.SetActive(false);
        }

        birdeyeviveBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnFreeDrawBirdEyeView();
        });
    }

    public void Init()
    {
        // Copies the tracing-image state from DrawRoomScript into the field without the setter, so
        // the button matches the scene with no interface call or alert.
        bool isShowfloor = DrawRoomScript.drawRoomScript.facsimileState;
        facsiState = isShowfloor;
        FacsiTxt.text = isShowfloor ? "隐藏临摹图" : "显示临摹图";
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && this.gameObject.activeSelf)
        {
            // Clicks on any UI element, this panel's buttons included, leave the panel open; a
            // click into the scene closes it.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                gameObject.SetActive(false);
            }
        }
    }
}
