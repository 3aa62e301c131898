/*
 * Logs a user in by phone and verification code. Requesting a code validates the number, locks the
 * button for a 60-second countdown and sends the code. Logging in sends the phone, code and invite
 * code; on success it stores the session, starts the shared data requests and shows the home
 * panel, plus the identity chooser when no identity is set. Failure shows the error and resets the
 * form.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class UltimateLoginPanel : UIView
{
    /// <summary>
    /// Public fields are assigned in the Inspector; Init does not look them up.
    /// </summary>
    public InputField phoneInput;
    public InputField checkInput;
    public InputField inviteInput;
    public Button veriCodeBtn;
    public Button loginBtn;
    public Text veriCodeTxt;
    public Text versionText;
    bool coolState;
    /// <summary>
    /// Button label restored when the countdown ends or the form resets.
    /// </summary>
    string oldText = "获取验证码";
    public override void Init()
    {
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);
        veriCodeBtn.onClick.AddListener(() =>
        {
            if (!Validateion)
            {
                return;
            }
            // The countdown starts and the button is disabled before the send request, so no
            // further clicks register while the countdown runs.
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text,SendCodeType.CALVOVIK_SendPhoneCode, AppIDType.CALVOVIK, VerifyNewCallBack);
        });
        loginBtn.onClick.AddListener(() =>
       {
           // No client-side check happens here; the server's reply decides the outcome.
           PCController.pcController.personMultiDeviceAutoLogin(1, phoneInput.text, checkInput.text,AppIDType.CALVOVIK, inviteInput.text, LoginNewCallBack);
       });
        versionText.text = "喜云工厂版  " + ZFTools.Verison;
    }
    public override void Open()
    {
        base.Open();
    }

    void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        // Either a request failure or a failed operation shows the error and clears the form,
        // which also stops the countdown.
        if (!isSuccess || !resultData.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5f);
            ResetInfo();
            return;
        }
        ZFTools.SetCusotmerID(resultData.Result.ID);
        ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(resultData.Result));
        PCController.SetCurrentRangeType(resultData.Result);
        var falg = false;
        if (falg)
        {
            Close();
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("\r\n试用已经过期，请联系：\r\n\r\n 400-000-0000", string.Empty, string.Empty, null);
        }
        else
        {
            PCController.pcController.personProductCategoryABCs(resultData.Result.ID, 0, string.Empty, CategorySuccessCallBack);
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            PCController.pcController.GetClientMenuData();

            // Close also clears the inputs through ResetInfo.
            Close();
            // With no identity the chooser opens first and the home panel opens as well, so both
            // end up active.
            if (resultData.Result.IdentityType == null)
            {
                UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
            }
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            
        }
    }

    /// <summary>
    /// Older handler for the license-binding login response, marked obsolete.
    /// </summary>
    [System.Obsolete("废弃的旗舰版登录回调")]
    void LoginCallBack(bool isSuccess, BindLicenseReponseReultData resultData)
    {
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                PCController.pcController.personProductCategoryABCs(resultData.Result.ID, 0, string.Empty, CategorySuccessCallBack);
                PCController.pcController.personGetCategory(getCategoryConfigCallback);
                ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(resultData.Result));
                PCController.SetCurrentRangeType(resultData.Result);
                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// Saves category properties only when ActionResult reports exactly "Success".
    /// </summary>
    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data.ActionResult != null && data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    /// <summary>
    /// Empty category lists are skipped.
    /// </summary>
    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
        }
    }

    /// <summary>
    /// Only failures are reported; on success the countdown started at the click keeps running.
    /// </summary>
    void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            ZFTools.AlertTips(data.ErrorMessage, 1f);
            return;
        }
    }
    [System.Obsolete("废弃的旗舰版发送验证码回调")]
    void VerifyCallBack(bool state, SendPhoneReponseResultData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// Runs when editing ends; an empty or one-character field also counts as invalid and shows the
    /// tip.
    /// </summary>
    void OnCheckPhoneNumber(string value)
    {
        var state = Validateion;
        if (!state)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("手机号码格式不对，请重新输入", 5f);
        }
    }

    /// <summary>
    /// Rejects input shorter than 2 characters before calling ZFTools.ValidateionPhone.
    /// </summary>
    bool Validateion
    {
        get
        {
            if (phoneInput.text.Length < 2)
                return false;
            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }

    /// <summary>
    /// Counts down once per second: with 60 it shows "60S" through "1S", and after the last wait
    /// the timer reaches 0, so the label returns to oldText and the button is re-enabled about 60
    /// seconds after the click.
    /// </summary>
    IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = timer.ToString() + "S";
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
    public override void Close()
    {
        base.Close();
        ResetInfo();
    }

    /// <summary>
    /// StopAllCoroutines ends any countdown early, so the button and label are restored here by
    /// hand.
    /// </summary>
    void ResetInfo()
    {
        phoneInput.text = string.Empty;
        checkInput.text = string.Empty;
        inviteInput.text = string.Empty;
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
        veriCodeTxt.text = oldText;
    }
}
