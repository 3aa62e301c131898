/*
 * Popup for a placed 3D product that sends edit commands (size, rotation, nudge, mirror, copy,
 * delete) as JSON to CUserInterface.fnModifyProduce3D. Product data comes from DCPType, a fresh
 * parse of JsonValue on each read. Every command builds a ChangeType, and CombineMethod joins the
 * method name and a suffix into its methodType before serializing it. Open runs Initialized to
 * fill inputs and adjust buttons, queries the favorite state, then forces the rotation tab on. The
 * mirror button cycles EnumIndex, seeded from the product's FlipStatus.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Click3DPinHuaPanel : UIBase
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;
    /// <summary>
    /// 模型编号文本
    /// </summary>
    public Text text;
    /// <summary>
    /// 确认按钮
    /// </summary>
    public Button sureBtn;
    /// <summary>
    /// 拖拽旋转控制 
    /// </summary>
    public DragRotationProduct dragRotation;
    /// <summary>
    /// 复制按钮
    /// </summary>
    public Button copyBtn;
    /// <summary>
    /// 收藏按钮
    /// </summary>
    public Button favroiteBtn;
    /// <summary>
    /// 删除按钮
    /// </summary>
    public Button delBtn;
    /// <summary>
    /// 镜像按钮
    /// </summary>
    public Button mirrorBtn;
    /// <summary>
    /// 摆椅子按钮
    /// </summary>
    public Button putChiarBtn;
    /// <summary>
    /// 编辑材质按钮
    /// </summary>
    public Button editMatBtn;
    /// <summary>
    /// 微调按钮
    /// </summary>
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    /// <summary>
    /// 旋转按钮
    /// </summary>
    public Button minusNinetyBtn;
    public Button zeroBtn;
    public Button hEightdegressBtn;
    public Button nineDegressBtn;

    public Toggle rotationTog;
    public Toggle orderTog;
    public Toggle fineTog;

    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;

    /// <summary>
    /// 微调栏目
    /// </summary>
    public GameObject finePanel;
    public GameObject rotatePanel;
    public GameObject orderPanel;

    public GameObject titlePrefab;
    public GameObject contentPrefab;
    public GameObject contentTitlePrefab;
    public GameObject setContentPrefab;

    public Transform priceParent;

    PriceOptionButtonNode selectButtonNode;
    /// <summary>
    /// The edit-material button's original position and size are captured on the first Initialized
    /// only, so they can be restored after an earlier open moved the button into the chair button's
    /// slot.
    /// </summary>
    private bool editMatLayoutSaved;
    private Vector3 editMatLocalPos;
    private Vector2 editMatSizeDelta;
    List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();
    /// <summary>
    /// Mirror step counter: Initialized sets it from FlipStatus, and each mirror click increments
    /// it and uses it modulo 4.
    /// </summary>
    public int EnumIndex { get; private set; }
    #region 查询接口获取的数据
    public List<ServiceResponseProductModelData> mModels;
    public List<ServiceResponseProductPriceData> mPrices;
    public List<ServiceResponseProductPriceDetailData> mPriceDetails;
    public List<ServiceResponseProductPriceOptionData> mPriceOptions;
    public List<ServiceResponseProductPriceOptionDetailData> mPriceOptionDetails;
    public ServiceResponseProductPriceData mchoosedPrice;
    #endregion

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    private Image favSprtie;
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
                return null;
            if (favSprtie == null)
                favSprtie = favroiteBtn.GetComponent<Image>();
            return favSprtie;
        }
    }

    private bool favrioutSate;
    public bool FavrioutState
    {
        get { return favrioutSate; }
        // An unchanged value sends nothing. The field flips right after the request is issued; the
        // sprite follows only when the callback reports true. int.Parse throws on a non-integer
        // productID.
        private set
        {
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(int.Parse(DCPType.productID), value, n => { if (n) { ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite; } else { return; } });
            favrioutSate = value;
        }
    }

    void AddFaviroutCallBack(bool state, defaultData data)
    {
        if (data.IsOperationSuccess)
        {

        }
    }

    void DelFaviroutCallBack(bool state, DelFavoriteResponeData data)
    {
        if (data.ActionResult.Result.Equals("Success"))
        {

        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(
            () =>
            {
                Close();
            });

        sureBtn.onClick.AddListener(
            () =>
            {
                // Bounds as passed: length and width 0 to 1e8, height 0 to 9999999, floor distance
                // 0 to ZFTools.RoomHeight(); || stops at the first failing input.
                if (!ZFTools.JudgeInput(lengthInput,0,1e8) || !ZFTools.JudgeInput(heightIput,0,9999.999*1000) || !ZFTools.JudgeInput(widthInput, 0,1e8) || !ZFTools.JudgeInput(disLandInput,0,ZFTools.RoomHeight()))
                    return;
                // A new ChangeType, not DCPType, is filled: only the four sizes and the current
                // FlipStatus are sent, with methodType "sure_3DProductSucai".
                ChangeType ctype = new ChangeType();
                ctype.paramsAry.MirrorValue = DCPType.FlipStatus;
                ctype.paramsAry.length = double.Parse(lengthInput.text);
                ctype.paramsAry.height = double.Parse(heightIput.text);
                ctype.paramsAry.width = double.Parse(widthInput.text);
                ctype.paramsAry.margin = double.Parse(disLandInput.text);
                CombineMethod("sure", ctype, "_3DProductSucai");
                Close();
            });

        upBtn.onClick.AddListener(
            () =>
            {
                FineTurning("up");
            });

        downBtn.onClick.AddListener(
            () =>
            {
                FineTurning("down");
            });

        leftBtn.onClick.AddListener(
            () =>
            {
                FineTurning("left");
            });

        rightBtn.onClick.AddListener(
           () =>
           {
               FineTurning("right");
           });

        minusNinetyBtn.onClick.AddListener(
            () =>
            {
                RotationHandle(-90f);
            });
        zeroBtn.onClick.AddListener(
            () =>
            {
                RotationHandle(0);
            });
        hEightdegressBtn.onClick.AddListener(
            () =>
            {
                RotationHandle(180);
            });
        nineDegressBtn.onClick.AddListener(
            () =>
            {
                RotationHandle(90);
            });

        // Replaces the assigned field with the child component, if any; drag rotation then goes
        // through RotationHandle and sends the same "rotation_3DProduct" command as the angle
        // buttons.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        delBtn.onClick.AddListener(
            () =>
            {
                CombineMethod("delete", new ChangeType(), "_3DProduct");
                Close();
            });

        copyBtn.onClick.AddListener(
            () =>
            {
                CombineMethod("copy", new ChangeType(), "_3DProduct");
            });

        mirrorBtn.onClick.AddListener(
            () =>
            {
                // Increment before use, so the first click moves to the next member. Example:
                // FlipStatus seeding EnumIndex 3 makes the click give 4, and 4 % 4 = 0, wrapping
                // to member 0.
                ++EnumIndex;

                int index = EnumIndex % 4;

                string enumName = ((MirrorEnum)index).ToString();
                // Drops the first character, reversing the "a" prefix that Initialized adds before
                // Enum.Parse, so the bare flip value is sent.
                string mirrorStr = enumName.Substring(1, enumName.Length - 1);

                Mirror(mirrorStr);
            });

        putChiarBtn.onClick.AddListener(
            () =>
            {
                // The chair panel gets this product's data before this popup closes and before the
                // chair panel opens.
                UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType);
                Close();
                CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
                UIBaseManger.GetWindow<PutTheChairPanel>().Open(string.Empty);

            });

        favroiteBtn.onClick.AddListener(
            () =>
            {
                FavrioutState = !FavrioutState;
            });

        // Default layout: rotation panel shown, fine-tuning panel hidden.
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);

        editMatBtn.onClick.AddListener(
            () =>
            {
                CUserInterface.userInterface.fnEditMiniModelMaterial();
                UIBaseManger.CloseOpenPane();
                Close();
            });


        rotationTog.onValueChanged.AddListener(
            n =>
            {
                if (n)
                {
                    rotatePanel.SetActive(true);
                    finePanel.SetActive(false);
                    orderPanel.SetActive(false);
                    // Setting isOn matters when Open invokes this handler on a toggle that is off:
                    // the Toggle switches on and fires this handler again, which finds isOn
                    // already true and stops there.
                    rotationTog.isOn = true;
                }
            });

        fineTog.onValueChanged.AddListener(
            n =>
            {
                if (n)
                {
                    rotatePanel.SetActive(false);
                    finePanel.SetActive(true);
                }
            });

        orderTog.onValueChanged.AddListener(
         n =>
         {
             ChangeColor(n);
         });


    }

    void ChangeColor(bool state)
    {
        if (state)
        {
        }
    }

    #region private method
    void FineTurning(string dir)
    {
        // Only the direction is set, so the command is "finetuning_3DProduct" carrying a blank
        // ChangeType apart from changeType.
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }
    void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    #endregion

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        /*查询收藏*/
        ZFTools.GetProductFavrioutState(DCPType.productID, n =>
        {
            bool state = false;
            switch (n)
            {
                case 0: state = true; break;
                case 1: state = false; break;
                case 2:
                    return;
            }
            ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            favrioutSate = state;
            });
        // Invoking the event directly runs the rotation handler even if the toggle was not
        // clicked, resetting the tabs each open.
        rotationTog.onValueChanged.Invoke(true);
    }

    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = DCPType.productID;

        int index = DCPType.categoryID;

        ProductCategoryABCs types = PCDatabase.pcDatabase.GetProductCatogory(index);
        // When no category is found, the chair button keeps whatever visibility the previous open
        // left.
        if (types != null)
        {
            if (!string.IsNullOrEmpty(types.Value) && types.Value.Equals("会议桌"))
                putChiarBtn.gameObject.SetActive(true);
            else
                putChiarBtn.gameObject.SetActive(false);
        }

        if (!editMatLayoutSaved)
        {
            editMatLocalPos = editMatBtn.transform.localPosition;
            editMatSizeDelta = editMatBtn.transform.GetComponent<RectTransform>().sizeDelta;
            editMatLayoutSaved = true;
        }

        // With the chair button hidden, the edit button takes its place and size; otherwise it
        // returns to the layout saved on the first open.
        if (!putChiarBtn.gameObject.activeSelf)
        {
            editMatBtn.transform.localPosition = putChiarBtn.transform.localPosition;
            editMatBtn.transform.GetComponent<RectTransform>().sizeDelta = putChiarBtn.transform.GetComponent<RectTransform>().sizeDelta;
        }
        else
        {
            editMatBtn.transform.localPosition = editMatLocalPos;
            editMatBtn.transform.GetComponent<RectTransform>().sizeDelta = editMatSizeDelta;
        }

        editMatBtn.gameObject.SetActive(DCPType.isMiniVersion);


        // realSize is underscore-separated length, width, height, e.g. "1200_600_750" fills 1200,
        // 600 and 750; fewer than three parts throws IndexOutOfRangeException.
        string[] str = DCPType.realSize.Split('_');
        lengthInput.text = str[0];
        widthInput.text = str[1];
        heightIput.text = str[2];
        // marginFloor is multiplied by 10 and shown whole, e.g. 7.5 shows "75".
        disLandInput.text = string.Format("{0:F0}", DCPType.marginFloor * 10);


        // Throws ArgumentException if "a" plus FlipStatus is not a MirrorEnum member name.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.FlipStatus);
    }

    /// <summary>
    /// Parsed from JsonValue on each access, so each read yields a separate object.
    /// </summary>
    RoomProductDto DCPType { get { return JsonMapper.ToObject<RoomProductDto>(JsonValue); } }

    #region private method
    void RotationHandle(float angle)
    {
        ChangeType dCPType = new ChangeType();
        dCPType.paramsAry.angle = angle;
        CombineMethod("rotation", dCPType);
    }
    /// <summary>
    /// methodType is method plus suffix, e.g. "rotation" with the default gives
    /// "rotation_3DProduct".
    /// </summary>
    void CombineMethod(string method, ChangeType ctype, string exterions = "_3DProduct")
    {
        //预留接口
        ctype.methodType = string.Format("{0}{1}", method, exterions);
        string jsonString = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonString);
    }
    #endregion
}
