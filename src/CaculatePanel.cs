/*
 * A numeric keypad popup collects up to seven digits and hands them to a callback supplied by the
 * caller. Instance loads the prefab from Resources, stretches it over HouseUIManger's object and
 * runs Initialize to wire each digit, delete and confirm button. Open sets the title, hint and
 * callbacks, then places the keypad either beside a screen point or at a fixed bottom-right
 * anchor. Every edit goes through the Temp setter, which refreshes selectTxt and reports the value
 * to onValueChanged. Update routes number keys, Enter and Backspace to the same button handlers,
 * and confirming passes the text to callback before Close clears both callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaculatePanel : MonoBehaviour
{
    /// <summary>
    /// Cached singleton; OnDestroy clears it so the next Instance access loads a fresh prefab.
    /// </summary>
    private static CaculatePanel instance;
    public Button oneBtn;
    public Button twoBtn;
    public Button threeBtn;
    public Button fourBtn;
    public Button fiveBtn;
    public Button sixBtn;
    public Button sevenBtn;
    public Button eightBtn;
    public Button nineBtn;
    public Button zeroBtn;
    public Button delBtn;
    public Button sureBtn;
    public InputField input;
    /// <summary>
    /// Half of the keypad root's sizeDelta, set in Initialize and used by TransPos and AABBPos for
    /// placement.
    /// </summary>
    private float width, height;
    /// <summary>
    /// Confirm handler set by both Open overloads and nulled by Close; onValueChanged below is set
    /// only by the six-argument Open.
    /// </summary>
    private System.Action<string> callback;
    private System.Action<string> onValueChanged;
    public Text titleTxt;
    private Transform rootTrans;
    private Transform rightBottomPoint;
    public Text selectTxt;
    private Button selectBtn;

    public static CaculatePanel Instance
    {
        get
        {
            // If HouseUIManger.Instance or its object is missing, the prefab is still instantiated
            // but instance stays null and this getter returns null; the next access instantiates
            // again.
            if (instance==null)
            {
                var panelObj = Instantiate(Resources.Load<GameObject>("PC/3D/CaculatePanel"));
                if (panelObj != null && HouseUIManger.Instance!=null&&HouseUIManger.Instance.gameObject!=null)
                {
                    panelObj.transform.SetParent(HouseUIManger.Instance.gameObject.transform);
                    panelObj.transform.SetAsLastSibling();
                    var myrect = panelObj.GetComponent<RectTransform>();
                    // Zero insets and sizes on left and right, followed by anchors 0..1, stretch
                    // the panel across its whole parent.
                    myrect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                    myrect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
                    myrect.anchorMin = Vector2.zero;
                    myrect.anchorMax = Vector2.one;
                    panelObj.transform.localEulerAngles = Vector3.zero;
                    panelObj.transform.localScale = Vector3.one;
                    instance = panelObj.GetComponent <CaculatePanel>();
                    // Initialize must run before any Open, because both overloads use rootTrans
                    // and selectBtn, which it looks up.
                    instance.Initialize();
                    DontDestroyOnLoad(instance);
                }
            }
            return instance;
        }
    }

    string temp;
    /// <summary>
    /// The setter stores the raw text and shows it in selectTxt, but reports "0" to onValueChanged
    /// when it is empty; deleting the only digit of "5" shows "" and reports "0". The getter reads
    /// selectTxt.text, so the buttons always append to whatever selectTxt currently shows.
    /// </summary>
    public string Temp
    {
        private set
        {
            temp = value;
            selectTxt.text = value;
            value = string.IsNullOrEmpty(value) ? "0" : value;
            if (onValueChanged!=null)
            {
                onValueChanged(value);
            }
        }
        get
        {
            return selectTxt.text;
        }
    }

    /// <summary>
    /// Moves the keypad root to the given local position shifted right by width+40 and down by
    /// height+40; with width 150, height 200 and value (10,20) the root goes to (200,-220).
    /// </summary>
    Vector3 TransPos
    {
        set
        {
            rootTrans.localPosition = new Vector3(value.x + width + 40, value.y - height - 40, value.z);
        }
    }

    /// <summary>
    /// Keeps the keypad on screen: x is replaced when less than 2*width remains to the right of
    /// pos, y when pos.y (distance from the bottom in screen space) is below 2*height. Example:
    /// Screen.width 1920, width 150, pos.x 1800 leaves 120 &lt; 300, so x becomes 1920-300-60 =
    /// 1560; the vertical case uses Screen.height - 2*height - 30.
    /// </summary>
    Vector2 AABBPos(Vector2 pos)
    {
        var targetPos = Vector3.zero;
        float x = pos.x;
        float y = pos.y;
        float rigthWidth = Screen.width - pos.x;
        float bottomHeight = pos.y;
        //判断右边是否合适
        if (rigthWidth < width * 2)
        {
            x = Screen.width - width * 2-60;
        }
        //判断底下是否合适
        if (bottomHeight < height * 2)
        {
            y = Screen.height - height*2-30;
        }
        return new Vector3(x,y,0);
    }

    /// <summary>
    /// Each key press invokes the matching button's onClick, so keyboard input gets the same
    /// seven-digit limit and toasts; Update only runs while the panel is active.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1)||Input.GetKeyDown(KeyCode.Alpha1))
        {
            oneBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2))
        {
            twoBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3))
        {
            threeBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Alpha4))
        {
            fourBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Alpha5))
        {
            fiveBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Alpha6))
        {
            sixBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Alpha7))
        {
            sevenBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Alpha8))
        {
            eightBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad9) || Input.GetKeyDown(KeyCode.Alpha9))
        {
            nineBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Alpha0))
        {
            zeroBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            sureBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            delBtn.onClick.Invoke();
        }
    }

    void Initialize()
    {
        // Both children are found by name; rootTrans is the movable keypad body and
        // rightBottomPoint the anchor used by the six-argument Open, so renaming them in the
        // prefab breaks every later method.
        rootTrans = transform.Find("CaculatePanel");
        rightBottomPoint = transform.Find("rigthBottomPoint");
        selectBtn = selectTxt.GetComponent<Button>();
        // The InputField stays hidden; the digits are shown in selectTxt instead.
        input.gameObject.SetActive(false);
        var sizeDelta = rootTrans.GetComponent<RectTransform>().sizeDelta;
        width = sizeDelta.x / 2;
        height = sizeDelta.y / 2;
        // Each digit handler appends one character while fewer than seven are present: "123456"
        // plus 7 gives "1234567", and a further press shows a toast and leaves Temp unchanged.
        oneBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "1";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        twoBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "2";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        threeBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "3";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        fourBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "4";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        fiveBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "5";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        sixBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "6";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        sevenBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "7";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        eightBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "8";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        nineBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "9";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        zeroBtn.onClick.AddListener(() =>
        {
            if (Temp.Length < 7)
            {
                Temp = Temp + "0";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位",0);
            }
        });
        delBtn.onClick.AddListener(() =>
        {
            // Removes only the last character; an empty value is left as is.
            if (Temp.Length > 0)
            {
                Temp = Temp.Remove(Temp.Length - 1, 1);
            }
        });
        sureBtn.onClick.AddListener(() =>
        {
            // With no digits a toast is shown and the panel stays open; otherwise callback
            // receives the digit string and Close runs after it.
            if (string.IsNullOrEmpty(Temp))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请输入完整的尺寸",0);
                return;
            }
            callback(Temp);
            Close();
        });
    }

    /// <summary>
    /// clickPos is in screen pixels with a bottom-left origin; it is clamped by AABBPos, shifted by
    /// pos to a screen-centred origin, then offset by TransPos. The text starts empty and
    /// onValueChanged is not assigned here.
    /// </summary>
    public void Open(System.Action<string> callback,Vector2 clickPos,string title,string tips)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        // Brings the root back under the panel in case the other Open moved it under
        // rightBottomPoint.
        rootTrans.parent = transform;
        titleTxt.text = title;
        selectTxt.text = tips;
        this.callback = callback;
        Temp = string.Empty;
        TransPos = pos(AABBPos(clickPos));
    }



    /// <summary>
    /// Docks the keypad under rightBottomPoint, raised by 100 units except on iPad, and starts with
    /// value; assigning Temp already reports value (or "0" if empty) to onValue before any key is
    /// pressed.
    /// </summary>
    public void Open(System.Action<string> callback,Vector2 clickPos, string title, string tips, string value, System.Action<string> onValue)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        rootTrans.SetParent(rightBottomPoint);
        if (ShareMethods.curDeviceType != MyDeviceType.iPad)
        {
            rootTrans.localPosition = new Vector3(0, 100, 0);
        }
        else
        {
            rootTrans.localPosition = Vector3.zero;
        }
        rootTrans.localScale = Vector3.one;
        titleTxt.text = title;
        selectTxt.text = tips;
        this.callback = callback;
        onValueChanged = onValue;
        Temp = value;
        // Makes the Button on selectTxt the EventSystem's selected object.
        selectBtn.Select();
    }

    /// <summary>
    /// Shifts a bottom-left-origin screen point to a centre origin; on a 1920x1080 screen (960,540)
    /// becomes (0,0).
    /// </summary>
    private Vector3 pos(Vector2 point)
    {
        return new Vector3(point.x-Screen.width/2f, point.y-Screen.height/2f,0);
     }

    /// <summary>
    /// Hides the panel and drops both callbacks and the backing field; selectTxt keeps its text
    /// until the next Open overwrites it.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        callback = null;
        onValueChanged = null;
        temp = string.Empty;
    }

    /// <summary>
    /// Clearing the static reference lets Instance rebuild the panel after this object is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
    }
}
