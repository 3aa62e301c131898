/*
 * Edits a placed light. Open fills the floor distance, the brightness toggles, the type name and
 * the colour swatch from the DoubleTapLightDto payload. Save sends the distance, size, colour and
 * chosen brightness through fnChangeLight, and Copy and Delete use the same call. The position and
 * rotation step buttons send a cloned WeiTiaoOrXuanZhuanLightDto through fnWeiTiaoLight. The three
 * pages (order, effect, move) share one area, and Open resets it to the order page.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClickLightPanel : UIBase
{
    public Button closeBtn;
    public Text nameText;
    public Button sureBtn;

    private Toggle[] lightToggle;
    public ToggleGroup lightBrightGroup;
    public Toggle orderToggle;
    public InputField disInput;
    public Image image;
    public DragSelectColor dragColor;

    public InputField posInput;
    public Button miusXPosBtn;
    public Button addXPosBtn;
    public Button miusYPosBtn;
    public Button addYPosBtn;
    public Button miusZPosBtn;
    public Button addZPosBtn;

    public InputField rotInput;
    public Button miusXRotBtn;
    public Button addXRotBtn;
    public Button miusYRotBtn;
    public Button addYRotBtn;
    public Button miusZRotBtn;
    public Button addZRotBtn;

    public Button copyBtn;
    public Button delBtn;

    public GameObject order;
    public GameObject effect;
    public GameObject move;

    private WeiTiaoOrXuanZhuanLightDto wdto;
    private ChangeLightDto cldto;
    /// <summary>
    /// Brightness number of the checked toggle. It keeps its last value if no toggle is on at save
    /// time.
    /// </summary>
    private int brightIndex;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            if (!ZFTools.JudgeInput(disInput, 0))
            {
                return;
            }

            ChangeSizeAndBright("Save");

            Close();
        });

        miusXPosBtn.onClick.AddListener(() =>
        {
            // In ChangePosAndRot, type 1 means position and reads posInput; type 2 means rotation
            // and reads rotInput.
            ChangePosAndRot("sub", "x", 1);
        });

        addXPosBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("add", "x", 1);
        });

        miusYPosBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("sub", "y", 1);
        });

        addYPosBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("add", "y", 1);
        });

        miusZPosBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("sub", "z", 1);
        });

        addZPosBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("add", "z", 1);
        });

        miusXRotBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("sub", "x", 2);
        });

        addXRotBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("add", "x", 2);
        });

        miusYRotBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("sub", "y", 2);
        });

        addYRotBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("add", "y", 2);
        });

        miusZRotBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("sub", "z", 2);
        });

        addZRotBtn.onClick.AddListener(() =>
        {
            ChangePosAndRot("add", "z", 2);
        });

        copyBtn.onClick.AddListener(() =>
        {
            DeletAndCopy("Copy");
        });

        delBtn.onClick.AddListener(() =>
        {
            DeletAndCopy("Delete");
            Close();
        });

        // Inactive children are included, so toggles on the hidden effect page are still found at
        // Init.
        lightToggle = transform.Find("ShowPanel/lightEffect/brightGroup").GetComponentsInChildren<Toggle>(true);

        orderToggle.onValueChanged.AddListener((bool n) =>
        {
            if (n)
            {
                order.SetActive(true);
                effect.SetActive(false);
                move.SetActive(false);
            }
        });

        order.SetActive(true);
        effect.SetActive(false);
        move.SetActive(false);

        // Both DTOs are created once here, and Init must run before any button is used.
        wdto = new WeiTiaoOrXuanZhuanLightDto();
        cldto = new ChangeLightDto();
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);

        disInput.text = string.Format("{0:F0}", DType.clickLight.marginFloor);

        foreach (Toggle toggle in lightToggle)
        {
            string toggleString = toggle.transform.Find("Label").GetComponent<Text>().text;

            // A toggle is turned on when its label text equals the brightness name for the light's
            // brightness and type; every other toggle is turned off.
            if (toggleString.Equals(RoomStyleAndType.Instance.GetLightTypeBrightName(DType.clickLight.brightness, DType.clickLight.lightType)))
            {
                toggle.isOn = true;
            }
            else
            {
                toggle.isOn = false;
            }
        }

        nameText.text = RoomStyleAndType.Instance[DType.clickLight.lightType].Name;

        // The colour arrives as "r_g_b" with 0–255 components. For example, "255_128_0" becomes
        // roughly (1, 0.502, 0).
        string[] colorChats = DType.clickLight.color.Split('_');

        image.color = new Color(float.Parse(colorChats[0]) / 255,
            float.Parse(colorChats[1]) / 255,
            float.Parse(colorChats[2]) / 255, 1);

        orderToggle.onValueChanged.Invoke(true);
        orderToggle.isOn = true;
    }

    private void BrightLightChange(bool state)
    {
        foreach (var item in lightBrightGroup.ActiveToggles())
        {
            if (item.isOn)
            {
                string name = item.transform.Find("Label").GetComponent<Text>().text;

                brightIndex = RoomStyleAndType.Instance.GetLightBrightNumberByName(name, DType.clickLight.lightType);
            }
        }
    }

    private void DeletAndCopy(string type)
    {
        // Only ChangeType is set here; the other fields are left as this DTO already holds them.
        ChangeLightDto cl = cldto;

        cl.ChangeType = type;

        CUserInterface.userInterface.fnChangeLight(JsonMapper.ToJson(cl));
    }

    /// <summary>
    /// 更改大小和亮度
    /// </summary>
    private void ChangeSizeAndBright(string type)
    {
        ChangeLightDto cl = cldto;

        cl.marginFloor = double.Parse(disInput.text);

        cl.size = DType.clickLight.size;

        cl.ChangeType = type;

        Color tempColor = image.color;

        // This is the inverse of Open's parsing: (1, 0.502, 0) is written as "255_128_0".
        cl.color = string.Format("{0:F0}_{1:F0}_{2:F0}", tempColor.r * 255, tempColor.g * 255, tempColor.b * 255);

        // If several toggles were on, the last one in the array decides the brightness.
        foreach (Toggle toggle in lightToggle)
        {
            if (toggle.isOn)
            {
                string labelText = toggle.transform.Find("Label").GetComponent<Text>().text;

                brightIndex = RoomStyleAndType.Instance.GetLightBrightNumberByName(labelText, DType.clickLight.lightType);
            }
        }

        cl.brightness = brightIndex;

        CUserInterface.userInterface.fnChangeLight(JsonMapper.ToJson(cl));
    }

    /// <summary>
    /// 改变位置和角度
    /// </summary>
    /// <param name="action"></param>
    /// <param name="axis"></param>
    /// <param name="type"></param>
    private void ChangePosAndRot(string action, string axis, int type)
    {
        // Each step works on a clone, so the shared template is never changed.
        WeiTiaoOrXuanZhuanLightDto wtoxzld = wdto.Clone();

        wtoxzld.action = action;

        wtoxzld.zhouXiang = axis;

        wtoxzld.GUID = DType.clickLight.GUID;

        wtoxzld.type = type;

        if (type == 1)
        {
            int num;

            // Text that is not an integer is ignored silently. A negative value shows an alert and
            // sends nothing, so the sign comes only from the "add" or "sub" action. For example,
            // "5" on the plus-X position button sends action "add", axis "x", type 1, num 5.
            if (int.TryParse(posInput.text, out num))
            {
                if (num < 0)
                {
                    PCController.pcController.showAlertMessage("请输入正确的数", 3);
                    return;
                }

                wtoxzld.num = num;
            }
            else
            {
                return;
            }
        }
        else
        {
            int num;

            if (int.TryParse(rotInput.text, out num))
            {
                if (num < 0)
                {
                    PCController.pcController.showAlertMessage("请输入正确的数", 3);
                    return;
                }

                wtoxzld.num = num;
            }
            else
            {
                return;
            }
        }

        CUserInterface.userInterface.fnWeiTiaoLight(JsonMapper.ToJson(wtoxzld));
    }

    public DoubleTapLightDto DType
    {
        get
        {
            // JsonValue is deserialized again on every access.
            return JsonMapper.ToObject<DoubleTapLightDto>(JsonValue);
        }
    }
}
