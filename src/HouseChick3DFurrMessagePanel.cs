/*
 * Popup that edits one 3D item's sizes and floor margin, nudges, fills, rotates or deletes it, and
 * toggles its favourite flag. Each change is sent as JSON through
 * CUserInterface.userInterface.fnModifyProduce3D. Open copies the stored values from JsonValue
 * into the inputs, computes the length-to-width ratio used by the lock toggle and asks ZFTools for
 * the favourite flag. Each handler takes a fresh ChangeType parsed from JsonValue through CType,
 * edits it, sets its methodType and serializes it. The confirm button sets methodType itself,
 * while the other actions go through CombineMethod.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房屋点击面板
/// </summary>
public class HouseChick3DFurrMessagePanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Toggle lockPercentTog;
    public InputField lengthInput;
    public InputField widthInput;
    public InputField thickInput;
    /// <summary>
    /// Despite the name this is an input field, and it holds the floor margin written to
    /// paramsAry.margin.
    /// </summary>
    public InputField disLandBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button fullBtn;
    public Button favrioutBtn;
    public Button delBtn;
    public Button rotateBtn;
    public Toggle orderToggle;

    //—————————————分割线—————————————
    private GameObject orderPanel;
    private GameObject movePanel;
    //—————————————分割线—————————————
    private double percent;

    //—————————————分割线—————————————

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    
    Image favSprtie;
    private bool favrioutSate;
    /// <summary>
    /// Suffix that CombineMethod appends when the parsed item has no changeType.
    /// </summary>
    private const string exterion = "_3DZaoxingding";

    /// <summary>
    /// 收藏状态图片变更
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            // Returns null when no favourite button is assigned; otherwise it fetches the button's
            // Image once and reuses the cached reference.
            if (favrioutBtn == null)
                return null;
            if (favSprtie == null)
            {
                favSprtie = favrioutBtn.GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    /// <summary>
    /// 收藏状态
    /// </summary>
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Setting the same value again sends no request.
            if (value == favrioutSate)
                return;
            // The product id is parsed to int for the request. The sprite swaps only when the
            // callback reports success, but the field below is updated at once whatever the
            // outcome.
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, (n) =>
            {
                if (n)
                {
                    ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                }
                else
                    return;
            });
            favrioutSate = value;
        }
    }

    public override void Init()
    {
        IsPopup = true;

        //—————————————分割线—————————————
        orderPanel = transform.Find("center/orderPanel").gameObject;
        movePanel = transform.Find("center/movePanel").gameObject;
        //—————————————分割线—————————————
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            Debug.Log(CType.paramsAry.RoomHeight);
            // Each field is checked by ZFTools.JudgeInput against its own bounds. The first
            // failure returns before anything is parsed or sent, so the panel stays open.
            if (!ZFTools.JudgeInput(lengthInput, 10, 99999999))
                return;
            if (!ZFTools.JudgeInput(widthInput, 10, 9999999))
                return;
            if (!ZFTools.JudgeInput(thickInput, 10, 99999999))
                return;
            if (!ZFTools.JudgeInput(disLandBtn, 0, 999999))
                return;

            // CType parses JsonValue again, so this copy keeps the item's other parameters and
            // only the four edited sizes change.
            ChangeType type = CType;
            type.paramsAry.length = double.Parse(lengthInput.text);
            type.paramsAry.width = double.Parse(widthInput.text);
            type.paramsAry.height = double.Parse(thickInput.text);
            type.paramsAry.margin = double.Parse(disLandBtn.text);
            // This path sets methodType directly instead of going through CombineMethod.
            type.methodType = "sure_3DZaoxingding";

            string jsonStr = JsonMapper.ToJson(type);
            CUserInterface.userInterface.fnModifyProduce3D(jsonStr);
            Close();
        });

        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });

        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });

        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });

        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });

        lengthInput.onEndEdit.AddListener((a) =>
        {
            // With the lock on, width follows length. With percent 2, typing 3000 sets width to
            // 1500, rounded to a whole number by F0.
            if (ZFTools.JudgeInput(lengthInput, 10, 9999999) && lockPercentTog.isOn)
            {
                widthInput.text = (double.Parse(lengthInput.text) / percent).ToString("F0");
            }
        });

        widthInput.onEndEdit.AddListener((a) =>
        {
            if (ZFTools.JudgeInput(widthInput, 10, 9999999) && lockPercentTog.isOn)
            {
                // This is the reverse case: width 500 with percent 2 sets length to 1000.
                lengthInput.text = (long.Parse(widthInput.text) * percent).ToString("F0");
            }
        });

        fullBtn.onClick.AddListener(() =>
        {
            ChangeType type = CType;
            type.paramsAry.isBeFullOf = 1;
            CombineMethod("Full", type);
        });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });

        rotateBtn.onClick.AddListener(() =>
        {
            CombineMethod("Angle", CType);
        });

        favrioutBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

        //—————————————分割线—————————————
        orderPanel.SetActive(true);
        movePanel.SetActive(false);

        // Only a true value has an effect: it shows the order panel, hides the move panel and
        // forces the toggle back on. Open triggers this by invoking the event directly.
        orderToggle.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                orderPanel.SetActive(true);
                movePanel.SetActive(false);

                orderToggle.isOn = true;
            }
        });
        //—————————————分割线—————————————
    }

    public override void Open(string str)
    {
        base.Open(str);

        lockPercentTog.isOn = false;

        // Code 0 means favourite and 1 means not favourite. Code 2 leaves both the sprite and the
        // flag as they were, and any other code counts as not favourite.
        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, n =>
        {
            bool state = false;
            switch (n)
            {
                case 0://收藏
                    state = true;
                    break;
                case 1://没有收藏

                    state = false;
                    break;
                case 2://错误
                    return;
            }
            ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            favrioutSate = state;
        });

        lengthInput.text = this.CType.paramsAry.length.ToString("F0");
        widthInput.text = this.CType.paramsAry.width.ToString("F0");
        thickInput.text = this.CType.paramsAry.height.ToString("F0");
        disLandBtn.text = this.CType.paramsAry.margin.ToString("F0");

        // The ratio for the lock toggle comes from the stored sizes, not from the inputs. For
        // example, length 2000 and width 1000 give 2.
        percent = this.CType.paramsAry.length / this.CType.paramsAry.width;

        orderToggle.onValueChanged.Invoke(true);
    }

    void FineTurning(string dir)
    {
        ChangeType ctype = CType;
        // Writing the direction into changeType also makes CombineMethod pick the second suffix.
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        // The suffix depends on the parsed changeType. A nudge such as up yields
        // finetuning_3DZaoXingDing, while an item with an empty changeType sent as Full yields
        // Full_3DZaoxingding.
        if (string.IsNullOrEmpty(ctype.paramsAry.changeType))
        {
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        }
        else
        {
            ctype.methodType = string.Format("{0}{1}", method, "_3DZaoXingDing");
        }
        string jsonStr = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonStr);
    }

    ChangeType CType
    {
        get
        {
            // Each read deserializes JsonValue anew, so edits made to one returned object never
            // reach later reads.
            return JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }
}
