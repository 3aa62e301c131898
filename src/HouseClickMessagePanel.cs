/*
 * Popup for a 2D product that edits length, width, height and floor margin, and rotates the item
 * by drag or by fixed angles. It also nudges, mirrors, copies and deletes the item, toggles its
 * favourite flag and can start the chair-placing flow, sending each action as JSON through
 * CUserInterface.userInterface.fnModifyProduce2D. Open fills the inputs from the
 * DoubleClickProduct parsed out of JsonValue, looks up the favourite flag, shows the chair button
 * only for one product category and switches to the rotation view. The rotation and move toggles
 * swap which sub-panel is visible, and a lock toggle keeps the length-to-width ratio while either
 * field is edited.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房屋点击面板
/// </summary>
public class HouseClickMessagePanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public DragRotationProduct dragRotation;
    public Button copyBtn;
    public Button favroiteBtn;
    public Button delBtn;
    public Button mirrorBtn;
    public Button putChiarBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button minusNinetyBtn;
    public Button zeroBtn;
    public Button hEightdegressBtn;
    public Button nineDegressBtn;
    public Button selectBtn;
    public Button lastBtn;
    public Button nextBtn;
    public Toggle rotaToggle;
    public Toggle moveToggle;
    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public GameObject orderPanel;
    public GameObject finePanel;
    public GameObject rotatePanel;
    public Transform parent;

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    public Toggle lockTogle;

    /// <summary>
    /// Length-to-width ratio, captured when the lock toggle is switched on.
    /// </summary>
    float percent;

    const string exterion = "_2DProduct";

    Image favSprtie;
    private bool favrioutSate;

    /// <summary>
    /// Mirror state counter, set in Open and advanced by the mirror button.
    /// </summary>
    public int EnumIndex
    {
        get;
        private set;
    }
    /// <summary>
    /// 收藏状态图片变更
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
                return null;
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.GetComponent<Image>();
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
            
         
            if (value == favrioutSate)
                return;
            // The product id comes from the nested RoomProduct. The sprite changes only when the
            // request succeeds, but the field is set at once.
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID), value, (n) =>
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

    int pageCount;
    int pageIndex = 1;

    public int PageIndex
    {
        get => pageIndex;
        private set
        {
            // The value is clamped to the range 1 to PageCount, and the arrow buttons follow it.
            // With PageCount 3, setting 5 stores 3 and leaves only the previous button enabled.
            // With PageCount 0 the clamp to 0 is lifted back to 1.
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 1)
            {
                value = 1;
            }
            ButtonState(value > 1, value < PageCount);
            pageIndex = value;
        }
    }

    public int PageCount
    {
        get => pageCount;
        private set
        {
            // One page or fewer disables both arrows. More pages enable only the next button,
            // matching a position on the first page.
            if (value <= 1)
            {
                ButtonState(false, false);
            }
            else
            {
                ButtonState(false, true);
            }
            pageCount = value;
        }
    }

    void ButtonState(bool left, bool right)
    {
        lastBtn.interactable = left;
        nextBtn.interactable = right;
    }

    public override void Init()
    {
        IsPopup = true;

        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            ChangeType type = new ChangeType();
            // Validation runs in the order length, height, width, margin, and the margin check
            // passes only a lower bound of 0. Any failure returns with the panel still open.
            if (!ZFTools.JudgeInput(lengthInput, 10, 99999999))
                return;
            if (!ZFTools.JudgeInput(heightIput, 10, 99999999))
                return;
            if (!ZFTools.JudgeInput(widthInput, 10, 99999999))
                return;
            if (!ZFTools.JudgeInput(disLandInput, 0))
                return;
            type.paramsAry.length = double.Parse(lengthInput.text);
            type.paramsAry.height = double.Parse(heightIput.text);
            type.paramsAry.width = double.Parse(widthInput.text);
            type.paramsAry.margin = double.Parse(disLandInput.text);
            type.paramsAry.MirrorValue = DCPType.FlipStatus;
            CombineMethod("sure", type);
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

        // Drag rotation reports angles through the same RotationHandle used by the fixed-angle
        // buttons.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", new ChangeType());
            Close();
        });

        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", new ChangeType());
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            EnumIndex++;
            // The counter modulo 4 selects a MirrorEnum value, and the name minus its first
            // character becomes the mirror direction.
            int index = EnumIndex % 4;
            string str = ((MirrorEnum)index).ToString();
            string dir = str.Substring(1, str.Length - 1);
            Mirror(dir);
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
        
        lockTogle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                // The ratio is read from the inputs at the moment the lock is switched on, so
                // length 1500 and width 500 give 3. Switching the lock off keeps the old value.
                percent = float.Parse(lengthInput.text)/
                          float.Parse(widthInput.text);
            }
          
        });

        lengthInput.onEndEdit.AddListener(a =>
        {
            if(ZFTools.JudgeInput(lengthInput, 10, 9999999)&&lockTogle.isOn)
            {
            	// With the lock on, width follows length: ratio 3 and length 1800 set width to
            	// 600.
            	widthInput.text = (double.Parse(lengthInput.text) / percent).ToString("F0");
            }
        });

        widthInput.onEndEdit.AddListener(a =>
        {
            if(ZFTools.JudgeInput(widthInput, 10, 9999999)&&lockTogle.isOn)
            {
            	// Length follows width: width 400 with ratio 3 gives 1200.
            	lengthInput.text = (long.Parse(widthInput.text) * percent).ToString("F0");
            }
        });

        putChiarBtn.onClick.AddListener(() =>
        {
            // The chair panel gets the product size before this panel closes. The host is then
            // told to start, and the chair panel is opened last.
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType.RoomProduct);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
            UIBaseManger.GetWindow<PutTheChairPanel>().Open(string.Empty);
        });

        rotaToggle.onValueChanged.AddListener(n =>
         {
             if (n)
             {
                 InitGameState();
                 // Reasserts the toggle after a true change; this also runs when Open invokes the
                 // event directly.
                 rotaToggle.isOn = true;
             }
         });

        moveToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                orderPanel.SetActive(false);
                rotatePanel.SetActive(false);
                finePanel.SetActive(true);
            }
        });

        minusNinetyBtn.onClick.AddListener(() =>
        {
            // The minus-ninety button sends 270.
            RotationHandle(270);
        });

        zeroBtn.onClick.AddListener(() =>
        {
            RotationHandle(0);
        });
        hEightdegressBtn.onClick.AddListener(() =>
        {
            RotationHandle(180);
        });
        nineDegressBtn.onClick.AddListener(() =>
        {
            RotationHandle(90);
        });

        InitGameState();

    }

    void InitGameState()
    {
        orderPanel.SetActive(false);
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
    }

    void RecommedCallBack(bool state, GetRecommedProductResulstData data)
    {
        if (data.IsOperationSuccess)
        {
            // Uses integer division plus one, so 25 records give 3 pages and 30 give 4.
            PageCount = (data.Result.RecordCount / 10) + 1;
        }
    }

    void FineTurning(string dir)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        // Nudges carry the nested RoomProduct's FlipStatus.
        ctype.paramsAry.MirrorValue = DCPType.RoomProduct.FlipStatus;
        CombineMethod("finetuning", ctype);
    }

    void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    public override void Open(string str)
    {
        base.Open(str);
        lockTogle.isOn = false;
        Initialized();

        // Code 0 sets favourite and 1 clears it. Code 2 leaves the sprite and flag unchanged, and
        // other codes count as not favourite.
        ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID, n =>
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

        int index = DCPType.RoomProduct.categoryID;
        ProductCategoryABCs category = PCDatabase.pcDatabase.GetProductCatogory(index);
        // If the category is not found, the button keeps its current state, which Close hides on
        // every close.
        if (category != null)
        {
            if (!string.IsNullOrEmpty(category.Value) && category.Value.Equals("会议桌"))
            {
                putChiarBtn.gameObject.SetActive(true);
            }
            else
            {
                putChiarBtn.gameObject.SetActive(false);
            }
        }

        // Invoking the event switches to the rotation view even when the toggle is already on.
        rotaToggle.onValueChanged.Invoke(true);
    }

    void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            // Only the first product's flag is used, and the sprite is left as it is.
            favrioutSate = data.Result.Products[0].IsCustomerFavorite;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有获取到当前家具的收藏状态", 0);
        }
    }

    public override void Close()
    {
        base.Close();
        putChiarBtn.gameObject.SetActive(false);
    }

    void Initialized()
    {
        UIBaseManger.AddPop(this);
        text.text = DCPType.RoomProduct.productID;
        // realSize splits on underscores into length, width and height, so 1200_600_750 fills the
        // three inputs in that order.
        string[] split = DCPType.RoomProduct.realSize.Split('_');
        lengthInput.text = split[0];
        widthInput.text = split[1];
        heightIput.text = split[2];
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), string.Format("a{0}", DCPType.RoomProduct.FlipStatus));
        // The F format shows the margin with its default two decimals.
        disLandInput.text = string.Format("{0:F}", DCPType.RoomProduct.marginFloor);
    }

    void RotationHandle(float angle)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.angle = angle;
        // Rotation resends the current four input values together with the angle.
        ctype.paramsAry.length = double.Parse(lengthInput.text);
        ctype.paramsAry.height = double.Parse(heightIput.text);
        ctype.paramsAry.width = double.Parse(widthInput.text);
        ctype.paramsAry.margin = double.Parse(disLandInput.text);
        ctype.paramsAry.MirrorValue = DCPType.FlipStatus;
        CombineMethod("rotation", ctype);
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        // Every action gets the same suffix, so rotation becomes rotation_2DProduct, and all of
        // them go to the 2D entry point.
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string jsonStr = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce2D(jsonStr);
    }

    DoubleClickProduct DCPType
    {
        get
        {
            return JsonMapper.ToObject<DoubleClickProduct>(JsonValue);
        }
    }
}
