/*
 * A seven-digit numeric keypad kept across scenes, opened with one callback for the confirmed
 * value and another that sees every edit. The lazy Instance getter finds the scene object by name,
 * places and scales it for the device type, registers the button handlers once through Initialize,
 * and keeps it alive across scene loads. The digit, delete and confirm buttons all edit the Temp
 * property, whose setter updates the text and notifies onValueChanged. Update maps keyboard keys
 * onto the same buttons and colors out-of-range values red. Close plays the slide-out animation
 * and, half a second later, hides the panel and drops both callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
/// <summary> 
/// 数字输入面板
/// </summary>
public class InputNumberPanel : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazy singleton. It stays null until Instance is first read.
    /// </summary>
    private static InputNumberPanel instance;

    public static InputNumberPanel Instance
    {
        get
        {
            // The first read does the one-time setup. Initialize is called only from here, so
            // later reads do not add the listeners again.
            if (instance == null)
            {
                GameObject go = GameObject.Find("InputNumberPanel");
                instance = go.GetComponent<InputNumberPanel>();

                if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                {
                    int width = (int)go.GetComponent<RectTransform>().sizeDelta.x;
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector3(-250, 0, 0);
                    go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    int width = (int)go.GetComponent<RectTransform>().sizeDelta.x;
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector3(-127f, -130f, 0);
                    go.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else
                {
                    // Devices other than Windows and iPad have the panel moved under the
                    // MobileCanvas object before it is placed.
                    Transform canvas = GameObject.Find("MobileCanvas").transform;
                    go.transform.parent = canvas;
                    int width = (int)go.GetComponent<RectTransform>().sizeDelta.x;
                    go.GetComponent<RectTransform>().anchoredPosition = new Vector3(-127f, -40f, 0);
                    go.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }


                instance.Initialize();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    //0-9按钮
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

    public Button delBtn;       //删除按钮
    public Button confirmBtn;   //确认按钮
    //输入框
    public Text input;
    //输入框的值
    private string inputValue;
    private Color mycolor = new Color(0.41f, 0.78f, 0.09f);

    /// <summary>
    /// The getter reads the displayed text. The setter writes both inputValue and the Text, then
    /// passes the value to onValueChanged with empty replaced by "0", so clearing the field reports
    /// "0".
    /// </summary>
    public string Temp
    {
        get { return input.text; }
        private set
        {
            inputValue = value;
            input.text = value;
            value = string.IsNullOrEmpty(value) ? "0" : value;
            if (onValueChanged != null)
            {
                onValueChanged(value);
            }
        }
    }
    //是否是首次打开
    private bool IsFirstOpen = false;
    //外部回调
    private Action<string> callback;
    //方向键导致值的变化
    private Action<string> onValueChanged;
    //动画
    public Animator IsSlider;

    /// <summary>
    /// Registers ten digit handlers that share one body and differ only in the character they
    /// append, plus the delete and confirm handlers.
    /// </summary>
    private void Initialize()
    {
        oneBtn.onClick.AddListener(() =>
        {
            // IsFirstOpen is true right after Open or a confirm, so the first digit replaces the
            // shown value instead of appending to it.
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            // The limit is seven characters. From "123456", a press gives "1234567", and any
            // further press only shows the toast.
            if (Temp.Length < 7)
            {
                Temp += "1";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }


        });
        twoBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "2";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        threeBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "3";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        fourBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "4";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        fiveBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "5";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        sixBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "6";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        sevenBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "7";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        eightBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "8";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        nineBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "9";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        zeroBtn.onClick.AddListener(() =>
        {
            if (IsFirstOpen)
            {
                Temp = string.Empty;
                IsFirstOpen = false;
            }
            if (Temp.Length < 7)
            {
                Temp += "0";
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入数字不能超过7位");
            }

        });
        delBtn.onClick.AddListener(() =>
        {
            // Delete only clears the first-open flag, so later digits append to the remaining
            // value.
            if (IsFirstOpen) { IsFirstOpen = false; }
            // Removes the last character, so "1234" becomes "123". Nothing happens while
            // inputValue is empty.
            if (!string.IsNullOrEmpty(inputValue) && Temp.Length > 0)
            {
                Temp = Temp.Remove(Temp.Length - 1, 1);
            }

        });
        confirmBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(Temp))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请输入完整的尺寸");
                return;
            }

            int parseNum = 0;
            if (int.TryParse(Temp, out parseNum))
            {
                // The accepted range is 100 to 1000000 inclusive. "99" and "1000001" are rejected
                // with a toast, while "100" and "1000000" pass.
                if (int.Parse(Temp) < 100 || int.Parse(Temp) > 1000000)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("输入有误，请重新输入");
                    return;
                }
            }
            // Arming IsFirstOpen before the callback makes the next digit start a fresh number if
            // the panel stays open.
            IsFirstOpen = true;
            callback(Temp);
        });
    }

    //打开

    public void Open(Action<string> callback, string value, Action<string> onValue)
    {
        // Shows the panel above its siblings and stores both callbacks. onValue is stored before
        // Temp is set, so it is called once with the initial value, or "0" if that value is empty.
        // The Animator flag used depends on whether the device is Windows.
        this.gameObject.SetActive(true);
        this.transform.SetAsLastSibling();
        this.callback = callback;
        this.onValueChanged = onValue;
        Temp = value;
        IsFirstOpen = true;
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            IsSlider.SetBool("IsSliderPC",true);
        }
        else
        {
            IsSlider.SetBool("IsSliderMobile", true);
        }
    }
    /// <summary>
    /// Number-row and keypad digits, Enter and Backspace all go through the buttons' onClick, so
    /// keyboard input follows the same rules as taps.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1))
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
            confirmBtn.onClick.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            delBtn.onClick.Invoke();
        }
        int intvalue = 0;
        // The text turns red only for a number that parses and lies outside 100 to 1000000, so
        // "50" is red and "2400" uses mycolor. An empty field fails TryParse and keeps mycolor.
        if (int.TryParse(Temp, out intvalue) && (string.IsNullOrEmpty(Temp) || int.Parse(Temp) < 100 || int.Parse(Temp) > 1000000))
        {
            input.color = Color.red;
        }
        else
        {
            input.color = mycolor;
        }
    }

    public void Corutine_CloseAfterAnimi()
    {
    }

    //关闭
    public void Close()
    {
        // Closing is asynchronous. The panel stays active and keeps its callbacks until
        // CloseAnimator finishes.
        StartCoroutine(CloseAnimator());
    }

    //关闭动画协程
    private IEnumerator CloseAnimator()
    {
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            IsSlider.SetBool("IsSliderPC", false);
        }
        else
        {
            IsSlider.SetBool("IsSliderMobile", false);
        }
        // The 0.5 s wait lets the slide-out animation play before the object is deactivated. The
        // callbacks and inputValue are then cleared, so the next Open starts with only what it
        // supplies.
        yield return new WaitForSeconds(0.5f);
        this.gameObject.SetActive(false);
        callback = null;
        onValueChanged = null;
        inputValue = string.Empty;
    }
}
