/*
 * Shows the logged-in customer's profile and lets them edit the nickname, company name, avatar and
 * company logo. Open clears any pending picture keys and requests the profile, and
 * CustomerInfoCallBack fills the texts, starts image downloads and copies some fields back into
 * the login JSON stored by ZFTools. Leaving edit mode, or picking an avatar, calls
 * UpdateCustomerInfo, which sends the input texts and the paths of any picked pictures. On success
 * UpdateCallBack copies the sent texts into the labels and fetches the profile again. The picture
 * keys and the nickName and companyName fields carry state from each request to its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using LitJson;
public class CustomerDataInfoPanel : UIView {

	/// <summary>
	/// 关闭按钮
	/// </summary>
	public Button closeBtn;

	/// <summary>
	/// 编辑按钮
	/// </summary>
	public Button editorBtn;

	/// <summary>
	/// 头像按钮
	/// </summary>
	public Button headBtn;

	public Button vipBtn;
	public Text vipText;

	public Text LogoText;

	/// <summary>
	/// 名字
	/// </summary>
	public Text userNameText;

	/// <summary>
	/// 邀请码
	/// </summary>
	public Text invitText;
	public Text invitLabel;

	/// <summary>
	/// 会员
	/// </summary>
	public Text shipOnText;

	/// <summary>
	/// id
	/// </summary>
	public Text idText;

	/// <summary>
	/// 昵称
	/// </summary>
	public Text nickText;

	/// <summary>
	/// 手机
	/// </summary>
	public Text teleText;

	/// <summary>
	/// 许可号
	/// </summary>
	public Text licenseText;

	/// <summary>
	/// 公司
	/// </summary>
	public Text cpyNameText;

	public Text cityLabel;
	/// <summary>
	/// 城市
	/// </summary>
	public Text cityText;

	/// <summary>
	/// 顶部头像
	/// </summary>
	public RawImage headImage;
	/// <summary>
	/// 昵称输入
	/// </summary>
	public InputField nickInput;

	/// <summary>
	/// 公司名称输入
	/// </summary>
	public InputField companyNameInput;

	public Button helpBtn;



	public GameObject helpPanel;
	/// <summary>
	/// 设置Logo
	/// </summary>
	public GameObject logoLabel;
	public GameObject cmpLabel;


	/// <summary>
	/// 设置logo按钮
	/// </summary>
	public Button logoBtn;

	public RawImage logoImage;
	public GameObject vipImage;

	public GameObject selectHeadPanel;
	public RawImage selectperosnRaw;
	public RawImage selectLogoRaw;
	public Button selectCloseBtn;
	public Button selcetBtn;
	public Button selectSureBtn;

	/// <summary>
	/// Paths of pictures picked since Open. A non-empty key adds that file to the next upload, and
	/// it also stops CustomerInfoCallBack from replacing the picked texture with the server image.
	/// </summary>
	string headImageKey = string.Empty;
	string companyImagKey = string.Empty;

	/// <summary>
	/// Captured in Init from the avatar image before any download replaces it, and put back when
	/// the profile has no image URL.
	/// </summary>
	Texture2D headDefaulteTex;

	/// <summary>
	/// Last profile record received; the close button hands it to PersonHomePanel.
	/// </summary>
	GetCustomerInfoData dataInfo;

	/// <summary>
	/// 编辑中按钮的状态
	/// </summary>
	bool editorState = false;

	/// <summary>
	/// 编辑中按钮的状态集
	/// </summary>
	public bool EditorState
	{
		get { return editorState; }
		// Setting the current value returns at once, so no second save is sent. Going from editing
		// to not editing saves through UpdateCustomerInfo, while entering edit mode only swaps the
		// labels for the inputs.
		set
		{
			if (editorState == value)
				return;

			EditorText.fontSize = 25;
			EditorText.text = !value ? "编辑" : "保存";
			EditorGameOrButtonState (value);
			editorState = value;
			if (!editorState)
				UpdateCustomerInfo ();
		}
	}
	/// <summary>
	/// Looked up from the edit button's children on each access rather than cached.
	/// </summary>
	Text EditorText
	{
		get { return editorBtn.GetComponentInChildren<Text>(); }
	}
	
	public override void Init()
	{
		// Closing returns to PersonHomePanel and passes it the last record received from the
		// server.
		closeBtn.onClick.AddListener (() => {
			Close();
			UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
			UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
		});
		editorBtn.onClick.AddListener(()=>{
			EditorState = !EditorState;
		});
		headBtn.onClick.AddListener(()=>{
			// The picture dialog calls HeadPictureBack with the texture, its path and whether a
			// picture was picked.
			SelectPicturePanel.Instance.OpenDiaogBack(HeadPictureBack);
		});

		vipBtn.onClick.AddListener (()=>{
			// The callback reopens this panel, which fetches the profile again, so VIP state shown
			// here is refreshed after the VIP panel.
			VipPanel.Instance.Open(()=>{
				Open();
			});
		});


		helpBtn.onClick.AddListener (()=>{
			helpPanel.SetActive(!helpPanel.activeSelf);
		});

		logoBtn.onClick.AddListener (()=>{
			SelectPicturePanel.Instance.OpenDiaogBack(CompanyPictureBack);
		});

		selectCloseBtn.onClick.AddListener (()=>{
			selectHeadPanel.SetActive(false);
		});

		selcetBtn.onClick.AddListener (()=>{


		});

		selectSureBtn.onClick.AddListener (()=>{
			
		});
		// Starts with the picker and help hidden and in display mode. EditorGameOrButtonState is
		// called directly because the EditorState setter returns early while the value is already
		// false.
		selectHeadPanel.SetActive(false);
		helpPanel.SetActive(false);
		EditorGameOrButtonState (false);
		headDefaulteTex = headImage.mainTexture as Texture2D;

	}

	/// <summary>
	/// Only records the logo; unlike the avatar, it is uploaded with the next save.
	/// </summary>
	void CompanyPictureBack (Texture2D texture,string companyImagePath,bool picked)
	{
		if (picked) {
			logoImage.texture = texture;
			companyImagKey = companyImagePath;
		}
	}

	/// <summary>
	/// Picking an avatar uploads at once, outside edit mode; when not editing, the input fields are
	/// first seeded from the displayed texts.
	/// </summary>
	void HeadPictureBack(Texture2D texture,string headImagePath,bool picked)
	{
		if(picked)
		{
			headImage.texture = texture;
			headImageKey = headImagePath;
			// In edit mode the inputs already hold the user's edits, so they are sent as they are.
			if (!editorState) {
				nickInput.text = nickText.text;
				companyNameInput.text = cpyNameText.text;
			}
			UpdateCustomerInfo();
		}
	}

	public override void Open()
	{
		// For the YeZhu identity the company name and logo rows are hidden.
		if(ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
		{
			cmpLabel.SetActive(false);
			cpyNameText.gameObject.SetActive(false);
			logoLabel.SetActive(false);
			logoImage.gameObject.SetActive(false);
		}
		vipImage.SetActive (ZFTools.IsVip);
		if (ZFTools.IsVip) {
			vipText.text = "立即续费";
		} else {
			vipText.text = "立即购买";
		}
		base.Open ();
		// Clearing the picked keys lets the coming profile response load both images from the
		// server again.
		headImageKey = string.Empty;
		companyImagKey = string.Empty;
		nickName = string.Empty;
		companyName = string.Empty;
		PCController.pcController.personGetCustomerInfo (ZFTools.GetCustomerID (), CustomerInfoCallBack);
	}

	/// <summary>
	/// Write-only. Merges the profile's image URL, nickname, logo URL, phone and expiry into the
	/// stored login JSON; a null record or an empty stored string leaves it unchanged.
	/// </summary>
	GetCustomerInfoData SetDeviceAutoLoginData {
		set{
			if (value == null) {
				return;
			}
			string js = ZFTools.GetLoginD3UserDataJsonStr();
			if(string.IsNullOrEmpty(js))
				return;
			MutilDeviceLoginReponseResultData loginReponseResultData = JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(js);
			loginReponseResultData.ImageUrl = value.ImageUrl;
			loginReponseResultData.NickName = value.NickName;
			loginReponseResultData.CompanyIpadLogoUrl = value.PersonalCompanyLogoUrl;
			loginReponseResultData.PhoneNumber = value.MobilePhoneNumber;
			loginReponseResultData.YZAppMemberShipExpiredOn = value.MemberShipExpiredOn;
			ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(loginReponseResultData));
		}
	}

	/// <summary>
	/// Fills the panel from the first record of a successful response; a failed operation shows the
	/// server message for 5 seconds.
	/// </summary>
	void CustomerInfoCallBack(bool state , GetCustomerInfoReponseData data)
	{
		if (data.IsOperationSuccess) {
			if (data.Result != null) {
				SetDeviceAutoLoginData = data.Result[0];
				// Shows the nickname when set, otherwise the user name.
				if(!string.IsNullOrEmpty(data.Result[0].NickName))
				{
					userNameText.text = data.Result[0].NickName.ToString();
				}else
				{
					userNameText.text = data.Result[0].Username.ToString();
				}
				invitText.text = data.Result[0].YZAppInvitationCode;//邀请码
				if(ZFTools.IsVip)
				{
					// For a VIP with no expiry value the text keeps whatever it showed before.
					if(data.Result[0].MemberShipExpiredOn != null)
					{
						string str = data.Result[0].MemberShipExpiredOn;
						// Drops the last eight characters of an expiry longer than eight; e.g. a
						// 19-character value keeps its first 11.
						if(str.Length > 8)
						{
							str = str.Substring(0,str.Length - 8);
						}
						shipOnText.text = "喜云会员 "+str +"到期";
					}
				}else
				{
					shipOnText.text = "喜云会员";
				}
				
				idText.text = data.Result[0].CustomerID.ToString();//客户ID

				nickText.text = data.Result[0].NickName;
				teleText.text = data.Result[0].MobilePhoneNumber;
				licenseText.text = data.Result[0].LicenseCode.ToString();
				cpyNameText.text = data.Result[0].CompanyName;

				cityText.text = data.Result[0].City;
				// The logo downloads only when a URL exists, the panel is active (StartCoroutine
				// cannot run on an inactive object) and no logo was picked. With no URL or an
				// inactive panel the placeholder text is set and the current texture stays.
				if(!string.IsNullOrEmpty(data.Result[0].PersonalCompanyLogoUrl) && gameObject.activeSelf)
				{
					if(string.IsNullOrEmpty(companyImagKey))
						StartCoroutine(GetTexture(data.Result[0].PersonalCompanyLogoUrl,logoImage));
				}else
				{
					LogoText.text = "暂未设置";
				}
				// Same rule for the avatar, except that the fallback puts back the default
				// texture.
				if(!string.IsNullOrEmpty(data.Result[0].ImageUrl) && gameObject.activeSelf)
				{
					if(string.IsNullOrEmpty(headImageKey))
						StartCoroutine(GetTexture(data.Result[0].ImageUrl,headImage));
				}else
				{
					headImage.texture = headDefaulteTex;
				}
				dataInfo = data.Result[0];
			}
		} else {
			AlertGlobalTipPanel.Instance.ShowTipsMessgae (data.ErrorMessage, 5);
		}
	}

	/// <summary>
	/// Shows an optional child named loadingMask during the WWW download, then hides it and assigns
	/// the texture. On error the mask stays shown and the texture is unchanged.
	/// </summary>
	IEnumerator GetTexture(string url,RawImage iamge)
	{
		Transform trans = iamge.transform.Find("loadingMask");
		if(trans != null && !trans.gameObject.activeSelf)
		{
			trans.gameObject.SetActive(true);
		}
		WWW www = new WWW(url);
		yield return www;
		if(string.IsNullOrEmpty(www.error) && www.isDone)
		{
			Transform loadingMask = iamge.transform.Find("loadingMask");
			if(loadingMask != null && loadingMask.gameObject.activeSelf)
			{
				loadingMask.gameObject.SetActive(false);
			}
			iamge.texture = www.texture;
		}
	}

	#region 选择照片
	/// <summary>
	/// Opens the picker showing the avatar preview when sate is true, or the logo preview when
	/// false.
	/// </summary>
	void ShowSelectPanel(bool sate)
	{
		selectHeadPanel.SetActive(true);
		selectperosnRaw.gameObject.SetActive(sate);
		selectLogoRaw.gameObject.SetActive(!sate);
	}

	#endregion


	

	/// <summary>
	/// Swaps each label for its input while editing. The company row is only swapped for identities
	/// other than YeZhu, so it stays hidden for them. The logo button is clickable only in edit
	/// mode. Entering edit mode seeds the inputs from the labels.
	/// </summary>
	void EditorGameOrButtonState(bool state)
	{
		nickInput.gameObject.SetActive (state);
		nickText.gameObject.SetActive (!state);
		if(ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
		{
			companyNameInput.gameObject.SetActive(state);
			cpyNameText.gameObject.SetActive(!state);
		}
		logoBtn.interactable = state;
		if (state) {
			nickInput.text = nickText.text;
			companyNameInput.text = cpyNameText.text;
		}
	}

	/// <summary>
	/// Copies of the texts sent in the last update; they are written to the labels only after the
	/// server confirms.
	/// </summary>
	string nickName = string.Empty;
	string companyName = string.Empty;

	/// <summary>
	/// The full picture paths go into the upload list, while the request carries only the file name
	/// without its extension; e.g. a key ending in a.png is sent as a.
	/// </summary>
	void UpdateCustomerInfo()
	{
		UpdateCustomerInfoRequestData requestData = new UpdateCustomerInfoRequestData ();
		requestData.CustomerID = ZFTools.GetCustomerID ();
		requestData.Nickname = nickInput.text;
		requestData.PersonalCompanyName = companyNameInput.text;
		nickName = nickInput.text;
		companyName = companyNameInput.text;
		List<string> keys = new List<string> ();
		if (!string.IsNullOrEmpty (headImageKey)) {
			keys.Add(headImageKey);
			requestData.PersonalHeadImageKey = System.IO.Path.GetFileNameWithoutExtension(headImageKey);
		}
		if (!string.IsNullOrEmpty (companyImagKey)) {
			keys.Add(companyImagKey);
			requestData.PersonalCompanyLogoKey = System.IO.Path.GetFileNameWithoutExtension (companyImagKey);
		}

		// Closed again in UpdateCallBack whatever the outcome.
		ZFTools.OpenLoadingPanel ("正在上传");
		
		PCController.pcController.personUpdateCustomerInfo (requestData, keys, UpdateCallBack);
	}

	/// <summary>
	/// On success the profile is fetched again, so the images and VIP data shown come from the
	/// server; on failure the labels keep their old texts.
	/// </summary>
	void UpdateCallBack(bool state, defaultData data)
	{
		ZFTools.CloseLoadingPanel ();
		if (data.IsOperationSuccess) {
			nickText.text = nickName;
			cpyNameText.text = companyName;
			AlertGlobalTipPanel.Instance.ShowTipsMessgae("更新成功",5);
			PCController.pcController.personGetCustomerInfo (ZFTools.GetCustomerID (), CustomerInfoCallBack);
		} else {
			AlertGlobalTipPanel.Instance.ShowTipsMessgae("更新失败:"+ data.ErrorMessage,5);
		}
	}
	/// <summary>
	/// Stops pending image downloads so they do not write into the panel after it is hidden.
	/// </summary>
	public override void Close()
	{
		base.Close ();
		StopAllCoroutines ();
	}
}
