/*
 * Edits one clicked area light described by a JSON payload. Open reads size, floor distance,
 * brightness and color from DType and fills the inputs, toggles and color swatch. The confirm
 * button checks the three size fields against room limits, then ChangeSizeAndBright writes the
 * edited values into cldto and sends them with ChangeType "Save". Copy and delete send cldto with
 * only ChangeType set. The six move and six rotate buttons go through ChangePosAndRot, which
 * clones wdto, adds direction, axis, the light's GUID and a step from posInput or rotInput, and
 * sends it through fnWeiTiaoLight.
 */
using UnityEngine.UI;
using UnityEngine;
using LitJson;
using UnityEngine.Events;

/// <summary>
/// 点击面光源的界面
/// </summary>
public class ClickMianGuangPanel : UIBase {
    #region 组件信息
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// 标题
    /// </summary>
    public Text nameText;

    /// <summary>
    /// 确定按钮
    /// </summary>
    public Button sureBtn;
    /// <summary>
    /// 光源亮度
    /// </summary>
    Toggle[] lightToggle;

    /// <summary>
    /// 光源的组件
    /// </summary>
    public ToggleGroup lightBrightGroup;

    /// <summary>
    /// 普通顺序下面的灯光
    /// </summary>
    public Toggle orderToggle;

    /// <summary>
    /// 长度的输入框
    /// </summary>
    public InputField lengthInput;

    /// <summary>
    /// 宽度
    /// </summary>
    public InputField widthInput;

    /// <summary>
    /// 距离地面的距离
    /// </summary>
    public InputField disInput;

    /// <summary>
    /// 颜色修改板
    /// </summary>
    public Image image;

    /// <summary>
    /// 颜色修改板
    /// </summary>
    public DragSelectColor dragColor;
    #region 移动 
    /// <summary>
    /// 位置修改
    /// </summary>
    public InputField posInput;

    /// <summary>
    /// x轴负向移动按钮
    /// </summary>
    public Button miusXPosBtn;
    /// <summary>
    /// x轴正向移动按钮
    /// </summary>
    public Button addXPosBtn;

    /// <summary>
    /// y轴负向移动按钮
    /// </summary>
    public Button miusYPosBtn;
    /// <summary>
    ///  y轴正向移动按钮
    /// </summary>
    public Button addYPosBtn;

    /// <summary>
    /// z轴负向移动按钮
    /// </summary>
    public Button miusZPosBtn;
    /// <summary>
    /// Z轴正向移动按钮
    /// </summary>
    public Button addZPosBtn;


    #endregion
    #region 旋转

    /// <summary>
    /// 旋转数据输入
    /// </summary>
    public InputField rotInput;

    /// <summary>
    /// x轴负向旋转
    /// </summary>
    public Button miusXRotBtn;
    /// <summary>
    /// X轴正向旋转按钮
    /// </summary>
    public Button addXRotBtn;

    /// <summary>
    /// y周负向旋转
    /// </summary>
    public Button miusYRotBtn;
    /// <summary>
    /// Y周正向旋转
    /// </summary>
    public Button addYRotBtn;

    /// <summary>
    /// z轴负向旋转
    /// </summary>
    public Button miusZRotBtn;
    /// <summary>
    /// z轴正向旋转
    /// </summary>
    public Button addZRotBtn;


    #endregion

    /// <summary>
    /// 复制
    /// </summary>
    public Button copyBtn;
    /// <summary>
    /// 删除
    /// </summary>
    public Button delBtn;
    /// <summary>
    /// 顺序面板木板
    /// </summary>
    public GameObject order;

    /// <summary>
    /// 效果面板
    /// </summary>
    public GameObject effect;
    /// <summary>
    /// 右侧微调面板
    /// </summary>
    public GameObject move;
    #endregion
    #region 数据
    //微调的结构体
    WeiTiaoOrXuanZhuanLightDto wdto;
    //修改尺寸的数据
    ChangeLightDto cldto;
    //亮度的下标
    int brightIndex;
    #endregion

    /// <summary>
    /// Wires every button and caches the brightness toggles, and creates the wdto and cldto objects
    /// that the send methods read, so it has to run before Open or any click.
    /// </summary>
    public override void Init() {
        closeBtn.onClick.AddListener(() => {
            Close();
        });

        sureBtn.onClick.AddListener(() => {
            // Each field must pass ZFTools.JudgeInput with a lower bound of 0 and the matching
            // room dimension as upper bound; if any fails, nothing is sent and the panel stays
            // open.
            if(!ZFTools.JudgeInput(lengthInput, 0, DType.roomLength) || !ZFTools.JudgeInput(widthInput, 0, DType.roomWidth) || !ZFTools.JudgeInput(disInput, 0, DType.roomHeight)) {
                return;
            }
            ChangeSizeAndBright("Save");
            Close();
        });
        #region 位置修改
        miusXPosBtn.onClick.AddListener(() => {
            // Type 1 selects a position step read from posInput; "sub" and "add" give the
            // direction along the named axis.
            ChangePosAndRot("sub", "x", 1);
        });

        addXPosBtn.onClick.AddListener(() => {
            ChangePosAndRot("add", "x", 1);
        });

        miusYPosBtn.onClick.AddListener(() => {
            ChangePosAndRot("sub", "y", 1);
        });

        addYPosBtn.onClick.AddListener(() => {
            ChangePosAndRot("add", "y", 1);
        });

        miusZPosBtn.onClick.AddListener(() => {
            ChangePosAndRot("sub", "z", 1);
        });

        addZPosBtn.onClick.AddListener(() => {
            ChangePosAndRot("add", "z", 1);
        });
        #endregion

        #region 旋转

        miusXRotBtn.onClick.AddListener(() => {
            // Type 2 selects a rotation step, so the amount comes from rotInput instead of
            // posInput.
            ChangePosAndRot("sub", "x", 2);
        });

        addXRotBtn.onClick.AddListener(() => {
            ChangePosAndRot("add", "x", 2);
        });

        miusYRotBtn.onClick.AddListener(() => {
            ChangePosAndRot("sub", "y", 2);
        });

        addYRotBtn.onClick.AddListener(() => {
            ChangePosAndRot("add", "y", 2);
        });

        miusZRotBtn.onClick.AddListener(() => {
            ChangePosAndRot("sub", "z", 2);
        });

        addZRotBtn.onClick.AddListener(() => {
            ChangePosAndRot("add", "z", 2);
        });
        #endregion

        copyBtn.onClick.AddListener(() => {
            // Copy leaves the panel open, while delete below closes it after sending.
            DeletAndCopy("Copy");
        });

        delBtn.onClick.AddListener(() => {
            DeletAndCopy("Delete");
            Close();
        });

        // The search includes inactive children, so toggles on a hidden page are still collected;
        // Open and ChangeSizeAndBright read their labels.
        lightToggle = transform.Find("ShowPanel/lightEffect/brightGroup").GetComponentsInChildren<Toggle>(true);

        // Turning the order tab on shows the order page and hides the effect and move pages;
        // turning it off does nothing here.
        orderToggle.onValueChanged.AddListener((n) => {
            if(n) {
                order.SetActive(true);
                effect.SetActive(false);
                move.SetActive(false);
                orderToggle.isOn = true;
            }
        });

        // Start with the order page shown so the pages match the tab before the first Open.
        order.SetActive(true);
        effect.SetActive(false);
        move.SetActive(false);
        wdto = new WeiTiaoOrXuanZhuanLightDto();
        cldto = new ChangeLightDto();
    }

    /// <summary>
    /// Every value shown comes from DType, which parses JsonValue again on each access.
    /// </summary>
    public override void Open(string str) {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);

        // size holds length and width joined by an underscore, e.g. "3000_2000" gives 3000 and
        // 2000; the parts are strings, so the F0 format leaves them as stored.
        string[] size = DType.clickLight.size.Split('_');
        lengthInput.text = $"{size[0]:F0}";
        widthInput.text = $"{size[1]:F0}";
        disInput.text = $"{DType.clickLight.marginFloor:F0}";

        // Each toggle whose label equals the brightness name for this light's level and type is
        // switched on and every other one off; if no label matches, all stay off.
        foreach(var v in lightToggle) {
            string labelText = v.transform.Find("Label").GetComponent<Text>().text;
            if(labelText.Equals(RoomStyleAndType.Instance.GetLightTypeBrightName(DType.clickLight.brightness, DType.clickLight.lightType))) {
                v.isOn = true;
            } else {
                v.isOn = false;
            }
        }
        nameText.text = RoomStyleAndType.Instance[DType.clickLight.lightType].Name;
        string[] tmp = DType.clickLight.color.Split('_');
        // color is stored as 0–255 channels joined by underscores, e.g. "255_128_0" becomes (1.0,
        // about 0.502, 0.0) with full alpha.
        image.color = new Color((float.Parse(tmp[0]) / 255.0f), (float.Parse(tmp[1]) / 255.0f), (float.Parse(tmp[2]) / 255.0f), 1.0f);
        // Invoke runs the tab listener even when the toggle is already on, where setting isOn to
        // the same value raises no event, so the order page is shown on every open.
        orderToggle.onValueChanged.Invoke(true);
        orderToggle.isOn = true;
    }
    /// <summary>
    /// 改变光的亮度
    /// </summary>
    /// <param name="state"></param>
    void BrightLightChange(bool state) {
        foreach(Toggle toggle in lightBrightGroup.ActiveToggles()) {
            if(toggle.isOn) {
                string labelText = toggle.transform.Find("Label").GetComponent<Text>().text;
                brightIndex = RoomStyleAndType.Instance.GetLightBrightNumberByName(labelText, DType.clickLight.lightType);
            }
        }
    }

    /// <summary>
    /// Parses JsonValue each time it is read, so changes made to a returned object are not kept for
    /// the next read.
    /// </summary>
    public DoubleTapLightDto DType => JsonMapper.ToObject<DoubleTapLightDto>(JsonValue);

    /// <summary>
    /// 删除或者复制
    /// </summary>
    /// <param name="type"></param>
    void DeletAndCopy(string type) {
        // Only ChangeType is set here; the rest of cldto carries what the last save wrote into it,
        // or its initial values before any save.
        ChangeLightDto dto = cldto;
        dto.ChangeType = type;
        CUserInterface.userInterface.fnChangeLight(JsonMapper.ToJson(dto));     
    }

    /// <summary>
    /// 修改尺寸和亮度
    /// </summary>
    void ChangeSizeAndBright(string type) {
        ChangeLightDto dto = cldto;
        // Length and width text are joined as "length_width", the same shape Open splits; being
        // strings, they pass the F0 format unchanged.
        dto.size = string.Format("{0:F0}_{1:F0}", lengthInput.text, widthInput.text);
        // The only caller runs JudgeInput on disInput first, so the text is expected to be numeric
        // here.
        dto.marginFloor = double.Parse(disInput.text);
        dto.ChangeType = type;

        Color c = image.color;
        // Channels go back to the 0–255 form Open reads, rounded to whole numbers: a channel of
        // 1.0 gives 255 and 0.2 gives 51.
        dto.color = string.Format("{0:F0}_{1:F0}_{2:F0}", c.r * 255, c.g * 255, c.b * 255);
        // If several toggles are on the last one wins; if none is on, brightIndex keeps its
        // previous value, 0 before the first save.
        foreach(var v in lightToggle) {
            if(v.isOn) {
                string labelText = v.transform.Find("Label").GetComponent<Text>().text;
                brightIndex = RoomStyleAndType.Instance.GetLightBrightNumberByName(labelText, DType.clickLight.lightType);
            }
        }
        dto.brightness = brightIndex;
        CUserInterface.userInterface.fnChangeLight(JsonMapper.ToJson(dto));
    }

    /// <summary>
    /// 修改位置和旋转
    /// </summary>
    /// <param name="action"></param>
    /// <param name="axis"></param>
    /// <param name="type">1:代表位置，2代表旋转</param>
    void ChangePosAndRot(string action, string axis, int type) {
        // Works on a clone so the template wdto stays unchanged between clicks.
        WeiTiaoOrXuanZhuanLightDto wDto = wdto.Clone();
        wDto.action = action;
        wDto.zhouXiang = axis;
        wDto.GUID = DType.clickLight.GUID;
        wDto.type = type;
        if(type == 1) {
            // Text that is not an integer sends nothing and shows no message; a negative number
            // shows an alert and also sends nothing. Example: "5" with minus X sends action "sub",
            // axis "x", type 1, num 5.
            if(int.TryParse(posInput.text, out int num)) {
                if(num < 0) {
                    PCController.pcController.showAlertMessage("请输入正确的数", 3.0f);
                    return;
                }
                wDto.num = num;
            } else {
                return;
            }
        } else {
            // The rotation step gets the same checks from rotInput: non-integer text returns
            // silently, a negative value shows the alert.
            if(int.TryParse(rotInput.text, out int num)) {
                if(num < 0) {
                    PCController.pcController.showAlertMessage("请输入正确的数", 3.0f);
                    return;
                }
                wDto.num = num;
            } else {
                return;
            }
        }
        CUserInterface.userInterface.fnWeiTiaoLight(JsonMapper.ToJson(wDto));
    }
}
