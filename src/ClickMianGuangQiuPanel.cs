/*
 * Edits one clicked spherical area light, sized by a radius instead of length and width. Open
 * fills the radius, floor distance, brightness toggles, color swatch and title from DType. Confirm
 * checks the floor distance against the room height and that the radius parses as a number, then
 * ChangeSizeAndBright writes the values into cldto and sends them as "Save". Copy and delete send
 * cldto with only ChangeType changed. Position buttons clone wdto, add axis, direction, GUID and a
 * step from posInput, and send it through fnWeiTiaoLight.
 */
using UnityEngine.UI;
using UnityEngine;
using LitJson;

/// <summary>
/// 点击面光源球面砖的UI界面
/// </summary>
public class ClickMianGuangQiuPanel : UIBase {
    #region 组件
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
    /// 半径
    /// </summary>
    public InputField radiusInput;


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
    /// Registers the button handlers, caches the brightness toggles and creates the two objects the
    /// send methods use, so it has to run before Open or any click.
    /// </summary>
    public override void Init() {
        closeBtn.onClick.AddListener(() => {
            Close();
        });

        sureBtn.onClick.AddListener(() => {
            // The floor distance is range-checked and the radius text must be a number.
            if(!ZFTools.JudgeInput(disInput, 0, DType.roomHeight)) {
                return;
            }
            // The radius gets only a numeric check; text that does not parse shows an alert and
            // keeps the panel open.
            if(!double.TryParse(radiusInput.text, out _)) {
                PCController.pcController.showAlertMessage("请输入正确的数", 3.0f);
                return;
            }
            ChangeSizeAndBright("Save");
            Close();
        });
        #region 位置修改
        miusXPosBtn.onClick.AddListener(() => {
            // Every button in this panel passes type 1, so ChangePosAndRot reads its step from
            // posInput.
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



        copyBtn.onClick.AddListener(() => {
            // Copy keeps the panel open; delete closes it right after the request.
            DeletAndCopy("Copy");
        });

        delBtn.onClick.AddListener(() => {
            DeletAndCopy("Delete");
            Close();
        });

        // Inactive children are included, so the brightness toggles are found even while their
        // page is hidden.
        lightToggle = transform.Find("ShowPanel/lightEffect/brightGroup").GetComponentsInChildren<Toggle>(true);

        // When the order tab turns on, only the order page is left visible.
        orderToggle.onValueChanged.AddListener((n) => {
            if(n) {
                order.SetActive(true);
                effect.SetActive(false);
                move.SetActive(false);
            }
        });

        order.SetActive(true);
        effect.SetActive(false);
        move.SetActive(false);
        wdto = new WeiTiaoOrXuanZhuanLightDto();
        cldto = new ChangeLightDto();
    }

    public override void Open(string str) {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);

        string[] size = DType.clickLight.size.Split('_');
        // Only the first part of size is shown; ChangeSizeAndBright writes the radius into both
        // parts.
        radiusInput.text = $"{size[0]:F0}";
        disInput.text = $"{DType.clickLight.marginFloor:F0}";

        // Each toggle whose label matches the brightness name for this light's level and type is
        // turned on, all others off.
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
        // Channels are read as 0–255 values, e.g. "0_255_51" becomes (0.0, 1.0, 0.2) with full
        // alpha.
        image.color = new Color((float.Parse(tmp[0]) / 255.0f), (float.Parse(tmp[1]) / 255.0f), (float.Parse(tmp[2]) / 255.0f), 1.0f);
        // Invoking the listener shows the order page even when the toggle was already on and
        // setting isOn would raise no event.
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
    /// A new object is parsed from JsonValue on every read, so edits to one result do not reach the
    /// next.
    /// </summary>
    public DoubleTapLightDto DType => JsonMapper.ToObject<DoubleTapLightDto>(JsonValue);

    /// <summary>
    /// 删除或者复制
    /// </summary>
    /// <param name="type"></param>
    void DeletAndCopy(string type) {
        // Only ChangeType changes; size, color and brightness are whatever the last save left in
        // cldto.
        ChangeLightDto dto = cldto;
        dto.ChangeType = type;
        CUserInterface.userInterface.fnChangeLight(JsonMapper.ToJson(dto));
    }

    /// <summary>
    /// 修改尺寸和亮度
    /// </summary>
    void ChangeSizeAndBright(string type) {
        ChangeLightDto dto = cldto;
        // The radius fills both halves of the "length_width" shape, e.g. "500" becomes "500_500",
        // so the receiver gets a two-part size as for a flat light.
        dto.size = string.Format("{0:F0}_{1:F0}", radiusInput.text, radiusInput.text);
        // The confirm handler checked disInput with JudgeInput before calling here.
        dto.marginFloor = double.Parse(disInput.text);
        dto.ChangeType = type;

        Color c = image.color;
        // Converts back to whole 0–255 channels, e.g. 0.2 becomes 51.
        dto.color = string.Format("{0:F0}_{1:F0}_{2:F0}", c.r * 255, c.g * 255, c.b * 255);
        // The last switched-on toggle sets brightIndex; with none on, the previous value is sent.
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
        // Cloning keeps the shared wdto unchanged between clicks.
        WeiTiaoOrXuanZhuanLightDto wDto = wdto.Clone();
        wDto.action = action;
        wDto.zhouXiang = axis;
        wDto.GUID = DType.clickLight.GUID;
        wDto.type = type;
        // Only a position step is read; it must be a non-negative integer, e.g. "10" with plus Y
        // sends action "add", axis "y", num 10.
        if(type == 1) {
            // Non-integer text returns silently, while a negative value shows an alert; neither
            // sends anything.
            if(int.TryParse(posInput.text, out int num)) {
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
