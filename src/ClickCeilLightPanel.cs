/*
 * Popup that resizes, nudges, rotates or deletes a ceiling light by sending ChangeType JSON to
 * CUserInterface.fnModifyProduce3D. Open fills the inputs from CType (a fresh parse of JsonValue
 * on each read) and records the length-to-width ratio. With the lock toggle on, editing length or
 * width rewrites the other size inputs through that ratio. Confirm sends all four values as
 * "sure_ChangeLightScale". Nudge and rotation send "finetuning" and "rotation" commands with the
 * "_3DProduct" suffix.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ClickCeilLightPanel : UIBase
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
    /// 删除按钮
    /// </summary>
    public Button delBtn;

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

    public Toggle lockToggle;
    /// <summary>
    /// Length divided by width, set in Initialized; used by the lock handlers to keep proportions.
    /// </summary>
    double percentAge;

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
    public int EnumIndex { get; private set; }

    const string exterion = "_3DProduct";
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
                // Starting from CType keeps every field from JsonValue; only the four values below
                // are overwritten.
                ChangeType ctype = CType;
                // Bounds as passed: length and height 10 to 9999999, width 10 to 999999, floor
                // distance with only a minimum of 0.
                if (!ZFTools.JudgeInput(lengthInput, 10, 9999.999 * 1000) || !ZFTools.JudgeInput(heightIput, 10, 9999.999 * 1000) || !ZFTools.JudgeInput(widthInput,10, 999.999 * 1000) || !ZFTools.JudgeInput(disLandInput,0))
                    return;
                ctype.paramsAry.length = double.Parse(lengthInput.text);
                ctype.paramsAry.height = double.Parse(heightIput.text);
                ctype.paramsAry.width = double.Parse(widthInput.text);
                ctype.paramsAry.margin = double.Parse(disLandInput.text);
                CombineMethod("sure", ctype, "_ChangeLightScale");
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
                RotationHandle(-90);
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

        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        delBtn.onClick.AddListener(
            () =>
            {
                CombineMethod("delete", new ChangeType(), exterion);
                Close();
            });

        lengthInput.onEndEdit.AddListener((a) =>
        {
            if (ZFTools.JudgeInput(lengthInput, 10, 9999.999 * 1000) && lockToggle.isOn)
            {
                // Example: length 1200 and width 600 give percentAge 2; with the lock on, entering
                // length 1000 sets width and height both to "500". A width of 0 at open makes the
                // ratio infinite or NaN, since double division does not throw.
                float value = (float)(double.Parse(lengthInput.text) / percentAge);
                widthInput.text = string.Format("{0:F0}", Mathf.Round(value));
                heightIput.text = string.Format("{0:F0}", Mathf.Round(value));
            }
        });

        widthInput.onEndEdit.AddListener((a) =>
        {
            if (ZFTools.JudgeInput(widthInput, 10, 9999.999 * 1000) && lockToggle.isOn)
            {
                // Inverse of the length handler: with percentAge 2, entering width 300 sets length
                // and height to "600".
                float value = (float)(double.Parse(widthInput.text) * percentAge);
                lengthInput.text = string.Format("{0:F0}", Mathf.Round(value));
                heightIput.text = string.Format("{0:F0}", Mathf.Round(value));
            }
        });
        rotatePanel.SetActive(false);
        finePanel.SetActive(false);
        orderPanel.SetActive(true);
        lockToggle.onValueChanged.AddListener(
            n =>
            {
                if (n)
                {
                    // Turning the lock on only recomputes length from the current width; height is
                    // left as it is. double.Parse throws a FormatException on non-numeric width
                    // text.
                    float value = (float)(double.Parse(widthInput.text) * percentAge);
                    lengthInput.text = string.Format("{0:F0}", Mathf.Round(value));
                }
            });

        orderTog.onValueChanged.AddListener(
            n =>
            {
                if (n)
                {
                    rotatePanel.SetActive(false);
                    finePanel.SetActive(false);
                    orderPanel.SetActive(true);
                    // As in the other tabs, setting isOn turns the toggle on when Open invokes
                    // this handler directly; the repeat event finds it already on and stops.
                    orderTog.isOn = true;
                }
            });

        rotationTog.onValueChanged.AddListener(
            n =>
            {
                if (n)
                {
                    rotatePanel.SetActive(true);
                    finePanel.SetActive(false);
                    orderPanel.SetActive(false);
                }
            });

        fineTog.onValueChanged.AddListener(
            n =>
            {
                if (n)
                {
                    orderPanel.SetActive(false);
                    rotatePanel.SetActive(false);
                    finePanel.SetActive(true);
                }
            });

    }

    #region private method
    void FineTurning(string dir)
    {
        // Unlike RotationHandle, the nudge carries the full parsed CType with only changeType
        // replaced.
        ChangeType ctype = CType;
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype, exterion);
    }
    void Mirror(string value)
    {
        ChangeType ctype = CType;
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype, exterion);
    }
    #endregion

    public override void Open(string str)
    {
        base.Open(str);
        // Turning the lock off first means the ratio handlers stay inactive until the user enables
        // them; the resulting false event changes nothing.
        lockToggle.isOn = false;
        Initialized();
        // Forces the size tab (order panel) to show on every open.
        orderTog.onValueChanged.Invoke(true);
    }

    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        heightIput.text = CType.paramsAry.height.ToString("F0");
        disLandInput.text = string.Format("{0:F0}", CType.paramsAry.margin);

        // Recomputed each open from the incoming JSON, so the lock uses the light's current
        // proportions.
        percentAge = CType.paramsAry.length / CType.paramsAry.width;
    }

    #region private method
    void RotationHandle(float angle)
    {
        ChangeType dCPType = new ChangeType();
        dCPType.paramsAry.angle = angle;
        CombineMethod("rotation", dCPType, exterion);
    }
    void CombineMethod(string method, ChangeType ctype, string exterion = "_3DProduct")
    {
        //预留接口
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string jsonString = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonString);
    }
    #endregion
    public ChangeType CType { get { return JsonMapper.ToObject<ChangeType>(JsonValue); } }
}
