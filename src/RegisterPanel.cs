/*
 * Drives a phone-number registration screen: Init looks up its child controls and wires their
 * listeners, which send verification-code and registration requests through PCController. A
 * successful registration chains into an automatic login. A successful login then stores the
 * customer data, requests category data and swaps this panel for the personal home panel. A
 * 60-second coroutine locks the verification-code button between requests. ResetInfo clears
 * inputs, countdown and button state, and runs on Close and on a failed registration.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RegisterPanel : UIView
{
    /// <summary>
    /// Hierarchy path prefixes used with transform.Find; checkPoint resolves to
    /// "CenterPoint/CheckImage/".
    /// </summary>
    static string centerPoint = "CenterPoint/";
    static string checkPoint = centerPoint + "CheckImage/";

    InputField phoneInput;
    InputField checkInput;
    Button veriCodeBtn;
    InputField inviteInput;
    Button registerBtn;
    Button closeBtn;
    Text veriCodeTxt;

    float timer = 0;
    /// <summary>
    /// Default label of the verification-code button, restored when the countdown ends or the panel
    /// resets.
    /// </summary>
    string oldText = "获取验证码";
    float allTimer = 60;
    bool coolState = false;
    Text versionText;

    //个人登录
    public override void Init()
    {
        //设置版本
        versionText = transform.Find("VersionText").GetComponent<Text>();
        versionText.text = "喜云  " + ZFTools.Verison;
        // Leaving the phone field only checks the format and changes the placeholder text; it does
        // not block the other buttons.
        phoneInput = transform.Find(centerPoint + "PhoneInput").GetComponent<InputField>();
        phoneInput.onEndEdit.AddListener((string phoneNumber) =>
        {
            CheckNumber(phoneNumber);
        });
        checkInput = transform.Find(checkPoint + "CheckInput").GetComponent<InputField>();
        veriCodeBtn = transform.Find(checkPoint + "VeriCodeBtn").GetComponent<Button>();
        veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
        veriCodeBtn.onClick.AddListener(() =>
        {
            // Requires at least two characters that also pass ZFTools.ValidateionPhone before any
            // code request is sent.
            if (!Validateion)
            {
                ShowMeesgage("请输入正确的手机号");
                return;
            }

            // The countdown starts and the button is disabled before the request result is known,
            // so a failed send still locks the button for 60 seconds.
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.YZAPP_PlayerRegister, AppIDType.YZAapp, new PCController.personDeviceSendVerifyCallback(CallBackNewVeriCode));
        });
        inviteInput = transform.Find(centerPoint + "InviteInput").GetComponent<InputField>();
        registerBtn = transform.Find("Bottom/RegisterBtn").GetComponent<Button>();
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        });

        registerBtn.onClick.AddListener(() =>
        {
            // Sends the phone, verification code and invite text as typed, with no local
            // validation; the loading panel stays up until LoginNewCallBack closes it or hands
            // over to the login step.
            PCController.pcController.personDeviceRegister(AppIDType.YZAapp, phoneInput.text, checkInput.text, inviteInput.text, new PCController.personDeviceRegisterCallback(LoginNewCallBack));
            ZFTools.OpenLoadingPanel("注册中");
        });

    }
    /// <summary>
    /// 新接口注册登录回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void LoginNewCallBack(bool state, defaultAddData data)
    {
        // Either a transport failure (state false) or a server-side rejection counts as failure;
        // both reset the form.
        if (!data.IsOperationSuccess || !state)
        {
            ShowMeesgage(data.ErrorMessage + "注册失败", 3);
            ZFTools.CloseLoadingPanel();
            ResetInfo();
        }
        else
        {
            // On success the loading panel is not closed here; myNewDeviceAutoLoginCallback closes
            // it after the automatic login answers.
            PCController.pcController.personNewDeviceAutoLogin(new PCController.personDeviceAutoLogin2Callback(myNewDeviceAutoLoginCallback));
            ShowMeesgage("注册成功", 1.5f);
            ZFTools.OpenLoadingPanel("登录中");
        }
    }
    /// <summary>
    /// Branches only on data.IsOperationSuccess. On success it saves the customer ID before the
    /// category requests that use it, stores the result as JSON, and opens the personal home panel.
    /// If the result has no IdentityType, it also opens the identity panel in login state 1. On
    /// failure it returns to the login panel. The loading panel is closed in both cases.
    /// </summary>
    void myNewDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            ZFTools.SetCusotmerID(data.Result.ID);
            PCController.pcController.personGetCategory(new PCController.personGetCategoryConfigCallback(getCategoryConfigCallback));
            PCController.pcController.personProductCategoryABCs(data.Result.ID, 0, string.Empty, new PCController.personProductCategoryABCsCallback(CategorySuccessCallBack));
            ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(data.Result));
            PCController.SetCurrentRangeType(data.Result);
            PCController.pcController.GetClientMenuData();
            Close();
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
            if (!data.Result.IdentityType.HasValue)
            {
                UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
                UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
            }

        }
        else
        {
            ShowMeesgage(data.ErrorMessage + "登录失败", 3);
            Close();
            UIManger.Instance.OpenPanel<LoginPanel>().Open();

        }
        ZFTools.CloseLoadingPanel();
    }
    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Category properties are written to the local database only when the result string is
        // exactly "Success"; otherwise the response is dropped silently.
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }

    }
    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // An empty successful result leaves the local product category data untouched.
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }
    /// <summary>
    /// Older registration callback: on success it stores the customer ID and user JSON and opens
    /// the personal home panel without the category requests of the newer path.
    /// </summary>
    [System.Obsolete("废弃的个人版注册登录回调")]
    void LoginCallBack(bool state, PersonalRegisterResponseData data)
    {
        if (state)
        {

            if (!data.IsOperationSuccess)
            {
                ShowMeesgage(data.ErrorMessage);
            }
            else
            {
                ZFTools.SetCusotmerID(data.Result.ID);
                ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(data.Result));
                PCController.SetCurrentRangeType(data.Result);
                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }

        }
        else
        {
            ShowMeesgage(data.ErrorMessage);
        }
    }
    /// <summary>
    /// 新验证码注册登录回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void CallBackNewVeriCode(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        // Only reports errors; a successful send produces no message because the countdown is
        // already running.
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }
    [System.Obsolete("废弃的个人版发送验证码回调")]
    void CallBackVeriCode(bool state, PersonVerifyCodeResponseData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            ShowMeesgage(data.ErrorMessage);
        }
    }
    /// <summary>
    /// Closing always clears the form, so reopening shows empty fields and an enabled code button.
    /// </summary>
    public override void Close()
    {
        base.Close();
        ResetInfo();
    }
    void ResetInfo()
    {
        phoneInput.text = string.Empty;
        checkInput.text = string.Empty;
        inviteInput.text = string.Empty;
        // Stopping all coroutines ends a running CoolDown, which would otherwise keep rewriting
        // the button label and re-enable the button later.
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
        allTimer = 60;
        timer = 0;
        veriCodeTxt.text = oldText;
    }
    /// <summary>
    /// Default display time is 3 seconds when no duration is given.
    /// </summary>
    void ShowMeesgage(string msg, float timer = 3)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(msg, timer);
    }
    /// <summary>
    /// Shows the remaining seconds as "{n}S", waits one second per step and counts down. For timer
    /// 60 the label runs from 60S to 1S, and after the 60th second it restores oldText and
    /// re-enables the button.
    /// </summary>
    IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1);
            timer--;
            coolState = true;
            if (timer <= 0)
            {
                coolState = false;
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }

        }
    }
    /// <summary>
    /// Same rule CheckNumber applies, read from the current phone field text.
    /// </summary>
    bool Validateion
    {
        get
        {
            if (phoneInput.text.Length < 2)
            {
                return false;
            }
            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }
    void CheckNumber(string msg)
    {
        // The IsNullOrEmpty test comes after msg.Length, so it only guards the ValidateionPhone
        // call.
        if (msg.Length < 2 || string.IsNullOrEmpty(msg) || !ZFTools.ValidateionPhone(msg))
        {
            Text textC = phoneInput.placeholder.GetComponent<Text>();
            textC.text = "手机号码格式不对";

        }
    }

}
