/*
 * Edits the sun settings held in the JSON payload. Open loads the on/off state, intensity, floor
 * distance and outdoor option into the slider, two toggle sets and the input. Each toggle change
 * reads the numeric name of the switched-on toggle into lightIndex or outDoorIndex. Confirm copies
 * these and the distance into a clone of SType and sends it through fnChangeSun.
 */
using UnityEngine.UI;
using LitJson;
/// <summary>
/// 点击阳光的界面
/// </summary>
public class ClickSunPanel : UIBase {
    


    /// <summary>
    /// 确定按钮
    /// </summary>
    public Button sureBtn;

    /// <summary>
    /// 阳光开关的滑动组件
    /// </summary>
    public Slider sunStateSlider;

    /// <summary>
    /// 阳光开关的按钮
    /// </summary>
    public Button sunStateBtn;

    /// <summary>
    /// 光源强度
    /// </summary>
    public ToggleGroup lightGroup;

    /// <summary>
    /// 距离地面的距离
    /// </summary>
    public InputField disInput;

    /// <summary>
    /// 是否考虑户外因素的组件
    /// </summary>
    public ToggleGroup outDoorGroup;

    /// <summary>
    /// 阳光的亮度
    /// </summary>
    Toggle[] lightToggle;

    /// <summary>
    /// 是否考虑窗外环境的组件
    /// </summary>
    Toggle[] outDoorToggle;

    /// <summary>
    /// 光源强度按钮的下标
    /// </summary>
    int lightIndex;

    /// <summary>
    /// 户外屏蔽的下标
    /// </summary>
    int outDoorIndex;

    /// <summary>
    /// 阳光开关状态
    /// </summary>
    bool sunState;

    /// <summary>
    /// 状态设置
    /// </summary>
    public bool SunState {
        get {
            return sunState;
        }

        // Keeps the slider in step with the flag: true shows 1, false shows 0.
        set {
            sunState = value;
            sunStateSlider.value = value ? 1 : 0;
        }
    }

    public override void Init() {
        sureBtn.onClick.AddListener(() => {
            // The distance must lie between 10 and 1000000000 as checked by JudgeInput; otherwise
            // nothing is sent.
            if(!ZFTools.JudgeInput(disInput, 10, 1000000000)) {
                return;
            }
            SunDto sType = SType.Clone();
            sType.isOpen = SunState;
            sType.status = lightIndex;
            sType.marginFloor = double.Parse(disInput.text);
            sType.waiJing = outDoorIndex;
            CUserInterface.userInterface.fnChangeSun(JsonMapper.ToJson(sType));
            Close();
        });

        sunStateBtn.onClick.AddListener(() => {
            SunState = !SunState;
        });

        lightToggle = transform.Find("center/brightToggle").GetComponentsInChildren<Toggle>(true);
        // Every toggle shares one handler, which does not use the toggle that fired and scans the
        // group instead.
        foreach(var v in lightToggle) {
            v.onValueChanged.AddListener(LightToggleEvent);
        }

        outDoorToggle = transform.Find("center/OutDoorGroup").GetComponentsInChildren<Toggle>(true);
        foreach(var v in outDoorToggle) {
            v.onValueChanged.AddListener(OutDoorToggleEvent);
        }
    }

    /// <summary>
    /// 阳光强度
    /// </summary>
    /// <param name="state"></param>
    void LightToggleEvent(bool state) {
        foreach(var v in lightGroup.ActiveToggles()) {
            if(v.isOn) {
                // The toggle's GameObject name must be an integer, e.g. a toggle named "2" sets
                // lightIndex to 2.
                lightIndex = int.Parse(v.name);
            }
        }
    }

    /// <summary>
    /// 屏蔽户外
    /// </summary>
    /// <param name="state"></param>
    void OutDoorToggleEvent(bool state) {
        foreach(var v in outDoorGroup.ActiveToggles()) {
            if(v.isOn) {
                outDoorIndex = int.Parse(v.name);
            }
        }
    }


    public override void Open(string str) {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        SetState();
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    void SetState() {
        SunState = SType.isOpen;
        for(int i = 0; i < lightToggle.Length; i++) {
            // status counts from 1, so status 2 turns on the toggle at index 1; a status of 0 or
            // past the end turns all off and leaves lightIndex unchanged.
            if(SType.status - 1 == i) {
                lightToggle[i].isOn = true;
                lightIndex = SType.status;
            } else {
                lightToggle[i].isOn = false;
            }
        }
        disInput.text = string.Format("{0:F0}", SType.marginFloor);
        for(int i = 0; i < outDoorToggle.Length; i++) {
            // waiJing uses the same 1-based match, e.g. waiJing 1 selects the first outdoor
            // toggle.
            if(SType.waiJing - 1 == i) {
                outDoorToggle[i].isOn = true;
                outDoorIndex = SType.waiJing;
            } else {
                outDoorToggle[i].isOn = false;
            }
        }
    }

    /// <summary>
    /// Parsed again from JsonValue on every read; the confirm handler clones it before editing.
    /// </summary>
    public SunDto SType => LitJson.JsonMapper.ToObject<SunDto>(JsonValue);

}
