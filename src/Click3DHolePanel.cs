/*
 * Popup that edits a 3D wall hole's height, width and thickness and toggles the product's favorite
 * mark. Open fills the inputs from the JSON in JsonValue and asks ZFTools for the favorite state.
 * The confirm button checks the inputs, writes them into a fresh parse of that JSON and sends it
 * to CSencesController. The favorite button flips FavrioutState, whose setter sends the new state
 * through ZFTools.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Click3DHolePanel : UIBase
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// 确认按钮
    /// </summary>
    public Button sureBtn;

    public InputField widthInput;
    public InputField heightIput;
    public InputField thickInput;

    public Button favrioutBtn;

    public Text text;

    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;

    private Image favSprtie;
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favrioutBtn == null)
                return null;
            if (favSprtie == null)
                favSprtie = favrioutBtn.GetComponent<Image>();
            return favSprtie;
        }
    }

    private bool favrioutSate;
    public bool FavrioutState
    {
        get { return favrioutSate; }
        // Assigning the current value sends no request. The backing field changes as soon as the
        // request is issued, while the sprite changes only when the callback reports true;
        // int.Parse throws a FormatException if productID is not an integer string.
        private set
        {
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, n => { if (n) { ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite; } else { return; } });
            favrioutSate = value;
        }
    }

    /// <summary>
    /// JsonValue is parsed again on every read, so each access returns a new object and edits to
    /// one never reach JsonValue or a later read.
    /// </summary>
    ChangeType CType { get { return JsonMapper.ToObject<ChangeType>(JsonValue); } }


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
                // Bounds as passed: height 10 to 1e9, width 10 to 9999999 (9999.999 * 1000),
                // thickness 20 to 20000; || stops at the first input that fails.
                if (!ZFTools.JudgeInput(heightIput, 10, 1e9) || !ZFTools.JudgeInput(widthInput, 10, 9999.999 * 1000) || !ZFTools.JudgeInput(thickInput, 20, 20 * 1000))
                    return;
                ChangeType cType = CType;
                cType.paramsAry.height = double.Parse(heightIput.text);
                cType.paramsAry.width = double.Parse(widthInput.text);
                // The thickness input goes into length, the same field Initialized fills it from.
                cType.paramsAry.length = double.Parse(thickInput.text);
                CombineMethod("sure", cType);
                Close();
            });

        favrioutBtn.onClick.AddListener(
            () =>
            {
                FavrioutState = !FavrioutState;
            });

    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        /*查询收藏*/
        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, n =>
        {
            bool state = false;
            // Code 0 means favorited and 1 not; 2 leaves sprite and state unchanged, and any other
            // code keeps state false. Writing favrioutSate directly skips the setter, so this does
            // not send the state back.
            switch (n)
            {
                case 0: state = true; break;
                case 1: state = false; break;
                case 2: return;
            }
            ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            favrioutSate = state;
            });

    }

    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");
    }

    #region private method
    void CombineMethod(string method, ChangeType ctype)
    {
        // The method argument is not used; methodType is always "sure_3DWallHole".
        ctype.methodType = "sure_3DWallHole";
        string jsonstring = JsonMapper.ToJson(ctype);
        CSencesController.Instance.fnUserModifyWinAndDoor3D(jsonstring);
    }
    #endregion
}
