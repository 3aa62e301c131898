/*
 * Phone-and-code login. The code button checks the phone number, starts a 60-second countdown on
 * its label and asks the server for a code. The login button sends the phone and code;
 * LoginNewCallBack stores the customer ID and login JSON, starts category and menu loading, then
 * opens CustomerIdentityPanel when no identity is set, or PersonHomePanel otherwise. Controls are
 * found by path in Init, and ResetInfo, run on Close and after a failed login request, clears the
 * inputs and stops the countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class LoginPanel : UIView
{
	private Button closeBtn;
	public InputField phoneInput;
	private InputField checkInput;
	private Button veriCodeBtn;
	private Button loginBtn;
	private Text veriCodeTxt;
	
	private bool coolState = false;

	/// <summary>
	/// Label restored when the countdown ends and on reset.
	/// </summary>
	string oldText = "获取验证码";

	public Text versionText;
	
	public override void Init()
	{
		versionText.text = "喜云  " + ZFTools.Verison;
		closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
		
		closeBtn.onClick.AddListener(() =>
		                             {
			Close();
			UIManger.Instance.OpenPanel<HomePanel>().Open();
		});
		
		phoneInput = transform.Find("Center/PhoneInput").GetComponent<InputField>();
		
		phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);
		
		checkInput = transform.Find("Center/Check/CheckInput").GetComponent<InputField>();
		
		veriCodeBtn = transform.Find("Center/Check/VeriCodeBtn").GetComponent<Button>();
		veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
		veriCodeBtn.onClick.AddListener(() =>
		                                {
			// An invalid phone does nothing, and the button stays enabled.
			if (!Validateion) return;
			StartCoroutine(CoolDown(60, veriCodeTxt));
			veriCodeBtn.interactable = false;
			PCController.pcController.personDeviceSendVerifyCode (phoneInput.text, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp,VerifyNewCallBack);
		});
		
		loginBtn = transform.Find("Center/LoginBtn").GetComponent<Button>();
		
		loginBtn.onClick.AddListener(() =>
		                             {
			PCController.pcController.personMultiDeviceAutoLogin(0,phoneInput.text,checkInput.text,AppIDType.YZAapp,null,LoginNewCallBack);
		});
		
	}

	void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
	{
		if (!state || !data.IsOperationSuccess) {
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage,5);
		}
	}

	[Obsolete("废弃的个人版发送验证码回调")]
	void VerifyCallBack(bool state, PersonVerifyCodeResponseData data)
	{
		if (!state || !data.IsOperationSuccess) 
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage,5);
	}

	void LoginNewCallBack(bool isSuccess,MutilDeviceLoginReponseData resultData)
	{
		if (isSuccess) {
			if (resultData.IsOperationSuccess) {
				// The ID is stored before the category request, which is made with the same ID.
				ZFTools.SetCusotmerID(resultData.Result.ID);
				UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
				ZFTools.SetLoginD3UserDataJsonStr(LitJson.JsonMapper.ToJson(resultData.Result));
				PCController.pcController.personProductCategoryABCs(resultData.Result.ID, 0, string.Empty, CategorySuccessCallBack);
				PCController.pcController.GetClientMenuData();
				PCController.pcController.personGetCategory(getCategoryConfigCallback);
				PCController.SetCurrentRangeType(resultData.Result);
				Close();
				// A null IdentityType sends the user to pick one, with login state 1; otherwise
				// the identity is stored and the home panel opens.
				if(resultData.Result.IdentityType == null)
				{
					UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
					UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
				}else
				{
					ZFTools.SetCutomerIdentity(resultData.Result.IdentityType.Value);
					UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
				}
			} else
				AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5);
		} else {
			// When the request itself fails the inputs are cleared; a server refusal in the branch
			// above keeps them.
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5);
			ResetInfo();
		}
	}

	[Obsolete("废弃的个人版登录回调")]
	void LoginCallBack(bool isSuccess, PersonalLoginResponseData resultData)
	{
		if (isSuccess) {
			if (resultData.IsOperationSuccess) {
				ZFTools.SetCusotmerID(resultData.Result.ID);
				UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
				ZFTools.SetLoginD3UserDataJsonStr(LitJson.JsonMapper.ToJson(resultData.Result));
				PCController.pcController.personProductCategoryABCs(resultData.Result.ID, 0, string.Empty, CategorySuccessCallBack);
				PCController.pcController.personGetCategory(getCategoryConfigCallback);
				PCController.SetCurrentRangeType(resultData.Result);
				Close();
				UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
			} else
				PCController.pcController.showAlertMessage(resultData.ErrorMessage, 3);
		} else {
			PCController.pcController.showAlertMessage(resultData.ErrorMessage, 3);
		}
	}

	void getCategoryConfigCallback(bool isSuceess ,CategoryConfigResponseData data)
	{
		// Category config is saved only when the result string equals Success.
		if(data.ActionResult.Result == "Success")
		{
			PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
		}
	}

	void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
	{
		if (data.IsOperationSuccess) {

			// An empty result list skips the database insert.
			if (data.Result.Count > 0) {
				PCDatabase.pcDatabase.insertProductCategoryByResponseDatas (data.Result);
			}
		} else
			PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
	}


	/// <summary>
	/// Counts down once per second, showing 60S, 59S and so on down to 1S. When timer reaches 0 it
	/// restores the label and re-enables the button; a start value of 0 or less does nothing.
	/// </summary>
	IEnumerator CoolDown(int timer, Text text)
	{
		while (timer > 0)
		{
			text.text = string.Format("{0}S", timer.ToString());
			yield return new WaitForSeconds(1);
			timer--;
			if (timer <= 0)
			{
				text.text = oldText;
				veriCodeBtn.interactable = true;
			}
		}
	}

	bool Validateion
	{
		get 
		{
			// Inputs shorter than two characters fail before the ZFTools check.
			if(phoneInput.text.Length  < 2)
				return false;
			return ZFTools.ValidateionPhone(phoneInput.text);
		}
	}
	
	/// <summary>
	/// Runs when editing ends and only shows a 1.5-second tip for an invalid number; it blocks
	/// nothing.
	/// </summary>
	void OnCheckPhoneNumber(string value)
	{
		bool state = Validateion;
		if (!state)
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae("亲输入正确的手机号", 1.5f);
		}
	}
	
	public override void Close()
	{
		base.Close();
		ResetInfo();
	}
	
	/// <summary>
	/// StopAllCoroutines halts CoolDown, so re-enabling the code button here ends any running
	/// countdown early.
	/// </summary>
	private void ResetInfo()
	{
		phoneInput.text = string.Empty;
		checkInput.text = string.Empty;
		veriCodeTxt.text = oldText;
		StopAllCoroutines();
		veriCodeBtn.interactable = true;
	}
	
	public void OnPionterDownEvent()
	{
		
	}
}
