/*
 * Edits a ChangeType record from a popup. CType reads the record from JsonValue and Open shows it
 * as width, margin and a fill toggle. On Sure the edited values go into a fresh copy, which
 * CombineMethod tags with a method name, serializes and hands to fnModifyProduce3D. Delete sends
 * an unmodified copy tagged "deleteYaoXian". The favourite button toggles FavrioutState for
 * paramsAry.productID, and Open reads the current state for that same id.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseClickYaoXian3DPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public InputField widthInput;
    public InputField disLandInput;
    public Toggle toggle;
    public Button delBtn;
    public Button favroiteBtn;
    //isFull 1：铺满  0：不满
    private int isFull;
    public Sprite unFavrioutSprite, favrioutSprite;
    private Image favSprtie = null;
    private bool favrioutSate = false;

    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            else if (favSprtie == null)
            {
                favSprtie = favroiteBtn.GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }

        private set
        {
            if (value == favrioutSate)
            {
                return;
            }

            // The product id is parsed to int here, while Open queries the state with the raw
            // string.
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, (n) =>
            {
                if (n == true)
                {
                    ChangeFavrioutSprite.sprite = value == true ? favrioutSprite : unFavrioutSprite;
                }
                else
                {
                    return;
                }
            });
            favrioutSate = value;
        }
    }


    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("deleteYaoXian", CType);
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            ///值域判断
            if (ZFTools.JudgeInput(widthInput, 20, 100) == false || ZFTools.JudgeInput(disLandInput, 0, CType.paramsAry.RoomHeight) == false)
            {
                return;
            }
            // CType parses JsonValue again on each read, so ctype is a separate object and edits
            // to it never reach JsonValue.
            ChangeType ctype = CType;
            ctype.paramsAry.width = double.Parse(widthInput.text);
            ctype.paramsAry.margin = double.Parse(disLandInput.text);
            // A ticked toggle is stored as 1 and an unticked one as 0, matching how Initialized
            // reads isUseAllRoom.
            ctype.paramsAry.isUseAllRoom = toggle.isOn == true ? 1 : 0;
            CombineMethod("modifyYaoXian", ctype);
            Close();
        });
        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
    }
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, (n) =>
        {
            bool isFavorite = false;
            switch (n)
            {
                case ZFTools.FavroutType.isFavorite:
                    isFavorite = true;
                    break;
                case ZFTools.FavroutType.isNotFavorite:
                    isFavorite = false;
                    break;
                case ZFTools.FavroutType.Error:
                    return;
                default:
                    break;
            }
            ChangeFavrioutSprite.sprite = isFavorite == true ? favrioutSprite : unFavrioutSprite;
            favrioutSate = isFavorite;
        });
    }

    /// <summary>
    /// 初始化赋值
    /// </summary>
    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;
        // F0 rounds to whole numbers, so a width of 45.6 shows as "46" and is sent back as 46
        // unless it is edited.
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        toggle.isOn = CType.paramsAry.isUseAllRoom == 1;
    }

    private void CombineMethod(string method, ChangeType ctype)
    {
        // The method name travels inside the JSON rather than as a separate argument, so it must
        // be set before serializing.
        ctype.methodType = method;
        string json = LitJson.JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(json);
    }

    private ChangeType CType
    {
        get
        {
            return LitJson.JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }
}
