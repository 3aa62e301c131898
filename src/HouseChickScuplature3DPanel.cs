/*
 * Popup for a 3D wall-shaped item that edits its height and width, fills the wall, deletes the
 * item and toggles its favourite flag. Each change is sent as JSON through
 * CUserInterface.userInterface.fnModifyProduce3D. Open registers the panel with UIBaseManger,
 * looks up the favourite flag and copies the stored sizes into the inputs. Handlers then read a
 * fresh ChangeType from JsonValue through CType and pass it to CombineMethod, which names the
 * action.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房屋点击面板
/// </summary>
public class HouseChickScuplature3DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField widthInput;
    public InputField heightIput;
    public Button fullWallBtn;
    public Button delBtn;
    public Button favrioutBtn;

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    Image favSprtie;
    private bool favrioutSate;
    private const string exterion = "_3DZaoxingQiang";

    /// <summary>
    /// 收藏状态图片变更
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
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
            if (value == favrioutSate)
                return;
            // The sprite changes only when the request succeeds, but the field below is set
            // immediately either way.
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

        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // Height is checked first, then width. A failure returns with nothing sent and leaves
            // the panel open.
            if (!ZFTools.JudgeInput(heightIput, 10, 999999999))
                return;
            if (!ZFTools.JudgeInput(widthInput, 10, 9999999))
                return;

            // This is a fresh copy parsed from JsonValue, and only its height and width are
            // replaced.
            ChangeType type = CType;
            type.paramsAry.height = double.Parse(heightIput.text);
            type.paramsAry.width = double.Parse(widthInput.text);

            CombineMethod("sure", type);
            Close();
        });

        fullWallBtn.onClick.AddListener(() =>
        {
            CombineMethod("full", CType);
        });

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });

        favrioutBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
    }

    public override void Open(string str)
    {
        base.Open(str);

        Initialized();
    }

    void Initialized()
    {
        // This runs on every Open, so the panel is added to the popup list each time it is shown.
        UIBaseManger.AddPop(this);

        // Code 0 sets favourite and 1 clears it. Code 2 changes nothing, and other codes count as
        // not favourite.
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
        
        heightIput.text = this.CType.paramsAry.height.ToString("F0");
        widthInput.text = this.CType.paramsAry.width.ToString("F0");
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        // Confirm uses a fixed name. Other actions get the suffix, so full becomes
        // full_3DZaoxingQiang.
        if (method.Equals("sure"))
        {
            ctype.methodType = "sure_3DZaoxingqiang";
        }
        else
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        string jsonStr = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonStr);
    }

    ChangeType CType
    {
        get
        {
            // Parses JsonValue on every read, so each caller gets its own object.
            return JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }
}
