/*
 * Runs a membership payment panel. Open requests fee configurations and shows the first entry's
 * title image; the open button appears once that image loads. Pressing it requests a QR code for
 * the entry's period type and registers UpdateStatus with Updater. Each poll fetches a status URL
 * through WWW and passes the JSON to RefreshStatus. A first status 1 moves polling from
 * ProcessQueryUrl to ProcessManualQueryUrl, and a second records the new expiry and closes. The
 * handlers share _tempIndex, tempUrl, qcReponseData and _elpise. The give-up handler stops polling
 * and coroutines, runs the close callback, then calls Close.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PayOrderPanel : MonoBehaviour
{
	/// <summary>
	/// Holds the UI references for one pooled entry, which CreatePool builds and the list-layout
	/// callbacks fill in.
	/// </summary>
	public class MemberNode
	{
		public GameObject item;

		public Button button;

		public Image image;

		public Image qcImage;

		public Image mask;
	}

	/// <summary>
	/// Set by Open, run by the give-up handler, and cleared by Close.
	/// </summary>
	private System.Action CloseCallBack;

	private static PayOrderPanel instance;

	public Button closeBtn;

	public GameObject memberPrefab;

	public Transform memberParent;

	public GameObject QcGame;

	public Image QCImage;

	public GameObject closePanel;

	public Image ShowImage;

	public Button openBtn;

	public Button closeTipBtn;

	public Button giveUpBtn;

	public Button compleBtn;

	public Text contentText;

	private QCReponseData qcReponseData;

	/// <summary>
	/// Seconds collected since the last poll. It is reset when a poll fires, when a response
	/// arrives and when polling changes phase.
	/// </summary>
	private float _elpise;

	private List<MemberNode> _listNode = new List<MemberNode>();

	/// <summary>
	/// -1 means no QR code has been requested; the open button sets it to 0.
	/// </summary>
	private int _tempIndex = -1;

	private string _url = string.Empty;

	/// <summary>
	/// Holds the URL polled last, so RefreshStatus can tell which phase a status 1 answer belongs
	/// to.
	/// </summary>
	private string tempUrl = string.Empty;

	private List<GetUpgradeFeeConfsReponseData> Result
	{
		get;
		set;
	}

	private MemberShipGetQCUrlReponseData QCResult
	{
		get;
		set;
	}

	public static PayOrderPanel Instance
	{
		get
		{
			if (PayOrderPanel.instance == null)
			{
				// Created lazily from the Resources prefab and kept across scene loads.
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("PC/3D/PayOrderPanel"));
				PayOrderPanel.instance = gameObject.GetComponent<PayOrderPanel>();
				UnityEngine.Object.DontDestroyOnLoad(PayOrderPanel.instance);
			}
			return PayOrderPanel.instance;
		}
	}

	private void Awake()
	{
		this.closeBtn.onClick.AddListener(delegate
		{
			// Once a QR code is active and a poll has run, closing shows the status panel instead
			// of leaving.
			if (this._tempIndex > -1 && !string.IsNullOrEmpty(this.tempUrl))
			{
				this.ShowText();
				this.closePanel.SetActive(true);
			}
			else
			{
				// Otherwise the close button behaves like give-up and clears the status text.
				this.giveUpBtn.onClick.Invoke();
				this.contentText.text = string.Empty;
			}
		});
		this.closePanel.SetActive(false);
		this.giveUpBtn.onClick.AddListener(delegate
		{
			Updater.Instance.RemoveFun(new Action<float>(this.UpdateStatus));
			Updater.Instance.RemoveFun(new Action<float>(this.UpdateSecondStatus));
			// Stopping the coroutines keeps a pending status request from calling RefreshStatus
			// after the panel has closed.
			base.StopAllCoroutines();
			if (this.CloseCallBack != null)
			{
				this.CloseCallBack();
			}
			this.Close();
		});
		this.compleBtn.onClick.AddListener(delegate
		{
			if (this._tempIndex != -1)
			{
				AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有完成付款，已退出", 1.5f);
			}
			base.StartCoroutine(this.LoadUrl(this.QCResult.ProcessManualQueryUrl));
			if (this.qcReponseData == null)
			{
				// The give-up handler's StopAllCoroutines also stops the manual query that was
				// just started above.
				this.giveUpBtn.onClick.Invoke();
			}
			else
			{
				AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有完成付款，已退出", 1.5f);
				this.CallBack(false);
			}
		});
		this.openBtn.onClick.AddListener(delegate
		{
			// Only the first fee entry is offered in this layout.
			this._tempIndex = 0;
			string loginD3UserDataJsonStr = ZFTools.GetLoginD3UserDataJsonStr();
			// The license code sent with the QR request is read from the stored login JSON.
			MutilDeviceLoginReponseResultData mutilDeviceLoginReponseResultData = JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(loginD3UserDataJsonStr);
			PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), mutilDeviceLoginReponseResultData.LicenseCode, this.Result[this._tempIndex].PeriodType, new PCController.personMemberShipQCUrlCallback(this.QCCallBackNew));
		});
		this.closeTipBtn.onClick.AddListener(delegate
		{
			this.closePanel.SetActive(false);
		});
	}

	private void CallBack(bool state)
	{
		if (!state)
		{
			this.giveUpBtn.onClick.Invoke();
		}
	}

	private void ShowText()
	{
		if (this.qcReponseData != null)
		{
			this.contentText.text = this.qcReponseData.StatusDescription;
		}
	}

	public void Open(System.Action callback)
	{
		this.CloseCallBack = callback;
		this.closePanel.SetActive(false);
		this.QcGame.SetActive(false);
		base.gameObject.SetActive(true);
		this.ShowImage.gameObject.SetActive(true);
		this.openBtn.gameObject.SetActive(false);
		this.contentText.text = string.Empty;
		// The reply is handled by GetFeeConfsCallBackNew; the open button stays hidden until the
		// title image loads.
		PCController.pcController.personGetFeeConfs(ZFTools.GetCustomerID(), new PCController.personGetFeeConfsCallback(this.GetFeeConfsCallBackNew));
	}

	private void GetFeeConfsCallBackNew(bool state, GetUpgradeFeeConfsReponseResultData data)
	{
		// The bool parameter is not consulted; only IsOperationSuccess decides between storing the
		// configs and showing the error.
		if (data.IsOperationSuccess)
		{
			this.Result = data.Result;
			if (data.Result.Count >= 1)
			{
				base.StartCoroutine(this.LoadTitleImage(data.Result[0].TitleImageUrl, this.ShowImage));
			}
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
		}
	}

	[Obsolete("多个的")]
	private void GetFeeConfsCallBack(bool state, GetUpgradeFeeConfsReponseResultData data)
	{
		if (data.IsOperationSuccess)
		{
			this.Result = data.Result;
			// CreatePool returns false when no prefab is assigned, and then no entry is shown.
			if (this.CreatePool(data.Result.Count))
			{
				for (int i = 0; i < data.Result.Count; i++)
				{
					this._listNode[i].item.SetActive(true);
					this._listNode[i].image.gameObject.SetActive(true);
					this._listNode[i].button.gameObject.SetActive(true);
					this._listNode[i].qcImage.gameObject.SetActive(false);
					base.StartCoroutine(this.LoadTitleImage(data.Result[i].TitleImageUrl, this._listNode[i].image));
					EventTriggerListener.Get(this._listNode[i].button.gameObject).onClick = new EventTriggerListener.VoidDelegate(this.OpenButtonClick);
				}
			}
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
		}
	}

	private IEnumerator Load(string url, Image image)
	{
		yield return base.StartCoroutine(RoomStyleAndType.Instance.LoasSprite(url, image));
		yield break;
	}

	private void OpenButtonClick(GameObject go)
	{
		int tempIndex;
		// The button's parent is the pooled item, which CreatePool names after its index; "2"
		// selects Result[2].
		if (int.TryParse(go.transform.parent.name, out tempIndex))
		{
			this._tempIndex = tempIndex;
			string loginD3UserDataJsonStr = ZFTools.GetLoginD3UserDataJsonStr();
			MutilDeviceLoginReponseResultData mutilDeviceLoginReponseResultData = JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(loginD3UserDataJsonStr);
			PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), mutilDeviceLoginReponseResultData.LicenseCode, this.Result[tempIndex].PeriodType, new PCController.personMemberShipQCUrlCallback(this.QCCallBack));
		}
	}

	private void QCCallBackNew(bool state, MemberShipGetQCUrlReponseResultData data)
	{
		base.StopCoroutine("LoadUrl");
		// Clears any poll left from an earlier QR request before the new one is registered below.
		Updater.Instance.RemoveFun(new Action<float>(this.UpdateStatus));
		if (data.IsOperationSuccess)
		{
			this.QCResult = data.Result;
			this.QcGame.SetActive(true);
			this.QcGame.transform.GetComponentInChildren<Text>().text = "请使用支付宝或微信进行扫码够买";
			this.ShowImage.gameObject.SetActive(false);
			this.openBtn.gameObject.SetActive(false);
			base.StartCoroutine(this.Load(data.Result.QCUrl, this.QCImage));
			// Polling starts only after the QR code is requested successfully.
			Updater.Instance.AddFun(new Action<float>(this.UpdateStatus));
		}
		else
		{
			ZFTools.AlertTips(data.ErrorMessage, 1f);
		}
	}

	[Obsolete("多个显示的")]
	private void QCCallBack(bool state, MemberShipGetQCUrlReponseResultData data)
	{
		base.StopCoroutine("LoadUrl");
		Updater.Instance.RemoveFun(new Action<float>(this.UpdateStatus));
		if (data.IsOperationSuccess)
		{
			this.QCResult = data.Result;
			for (int i = 0; i < this._listNode.Count; i++)
			{
				if (i == this._tempIndex)
				{
					this._url = data.Result.ProcessQueryUrl;
					this._listNode[i].button.gameObject.SetActive(false);
					this._listNode[i].image.gameObject.SetActive(false);
					this._listNode[i].qcImage.gameObject.SetActive(true);
					base.StartCoroutine(this.Load(data.Result.QCUrl, this._listNode[i].qcImage));
				}
				else
				{
					this._listNode[i].image.gameObject.SetActive(true);
					this._listNode[i].qcImage.gameObject.SetActive(false);
					this._listNode[i].button.gameObject.SetActive(true);
				}
			}
			Updater.Instance.AddFun(new Action<float>(this.UpdateStatus));
		}
		else
		{
			ZFTools.AlertTips(data.ErrorMessage, 1f);
		}
	}

	private void UpdateStatus(float timer)
	{
		// The timer value is added on each call; at 0.25 per call the fifth call reaches 1.25 and
		// fires a poll.
		this._elpise += timer;
		if (this._elpise > 1f)
		{
			this._elpise = 0f;
			// Recording the URL lets RefreshStatus know which phase produced the answer.
			this.tempUrl = this.QCResult.ProcessQueryUrl;
			base.StartCoroutine(this.LoadUrl(this.QCResult.ProcessQueryUrl));
		}
	}

	private void UpdateSecondStatus(float timer)
	{
		this._elpise += timer;
		if (this._elpise > 1f)
		{
			this._elpise = 0f;
			this.tempUrl = this.QCResult.ProcessManualQueryUrl;
			base.StartCoroutine(this.LoadUrl(this.QCResult.ProcessManualQueryUrl));
		}
	}

	private IEnumerator LoadUrl(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// A failed request changes nothing, so _elpise keeps counting and the next poll retries on
		// schedule.
		if (string.IsNullOrEmpty(www.error) && www.isDone)
		{
			this._elpise = 0f;
			this.RefreshStatus(JsonMapper.ToObject<QCReponseResultData>(www.text));
		}
		yield break;
	}

	private void RefreshStatus(QCReponseResultData data)
	{
		if (data.IsSuccess)
		{
			// A null JsonResult leaves the previous qcReponseData in place.
			if (data.JsonResult == null)
			{
				return;
			}
			this.qcReponseData = data.JsonResult;
			switch (data.JsonResult.Status)
			{
			// Status 0 only shows a toast; polling continues.
			case 0:
				AlertGlobalTipPanel.Instance.ShowTipsMessgae("扫码完成", 5f);
				break;
			case 1:
				// A status 1 from the process query starts the second phase, which polls the
				// manual query URL.
				if (this.tempUrl.Equals(this.QCResult.ProcessQueryUrl))
				{
					Updater.Instance.RemoveFun(new Action<float>(this.UpdateStatus));
					this._elpise = 0f;
					Updater.Instance.AddFun(new Action<float>(this.UpdateSecondStatus));
				}
				else
				{
					// A status 1 from the manual query means payment is complete. _tempIndex and
					// tempUrl are cleared before closeBtn is invoked, so the close handler takes
					// its give-up branch and does not show the status panel.
					this._elpise = 0f;
					Updater.Instance.RemoveFun(new Action<float>(this.UpdateSecondStatus));
					string text = string.Format("付款完成,会员到期时间:{0}", data.JsonResult.TransResult.MemberShipExpriedOn);
					AlertGlobalTipPanel.Instance.ShowTipsMessgae(text, 2f);
					this.qcReponseData = null;
					this.tempUrl = string.Empty;
					this._tempIndex = -1;
					ZFTools.SetYZAppMemberShipState(data.JsonResult.TransResult.MemberShipExpriedOn, false);
					this.closeBtn.onClick.Invoke();
				}
				break;
			// Any other status is ignored and polling goes on.
			case 5:
				AlertGlobalTipPanel.Instance.ShowTipsMessgae("请求有错误", 5f);
				break;
			}
		}
	}

	private bool CreatePool(int count)
	{
		if (this.memberPrefab == null)
		{
			return false;
		}
		if (this._listNode == null)
		{
			this._listNode = new List<MemberNode>();
		}
		// The pool only grows; with 2 nodes and a count of 4, nodes named "2" and "3" are added.
		for (int i = this._listNode.Count; i < count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.memberPrefab);
			gameObject.name = i.ToString();
			gameObject.transform.SetParent(this.memberParent);
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			MemberNode memberNode = new MemberNode();
			memberNode.item = gameObject;
			memberNode.button = gameObject.transform.Find("Button").GetComponent<Button>();
			memberNode.image = gameObject.transform.Find("Image").GetComponent<Image>();
			memberNode.qcImage = gameObject.transform.Find("QC").GetComponent<Image>();
			memberNode.mask = memberNode.image.transform.Find("Mask").GetComponent<Image>();
			this._listNode.Add(memberNode);
		}
		// All nodes are hidden here; the caller re-activates the first count entries.
		for (int j = 0; j < this._listNode.Count; j++)
		{
			this._listNode[j].item.SetActive(false);
		}
		return true;
	}

	public void Close()
	{
		this.ResetInfo();
		this.CloseCallBack = null;
		this.QcGame.SetActive(false);
		// The title sprite is cleared so the next Open does not show the previous image while the
		// new one loads.
		this.ShowImage.sprite = null;
		base.gameObject.SetActive(false);
	}

	private void ResetInfo()
	{
		this.tempUrl = string.Empty;
		this._tempIndex = -1;
		if (this.qcReponseData != null)
		{
			this.qcReponseData = null;
		}
		if (this.qcReponseData != null)
		{
			this.qcReponseData = null;
		}
	}

	private IEnumerator LoadTitleImage(string url, Image image)
	{
		// A child named "Mask" acts as a loading placeholder while the download runs.
		Transform tr = image.transform.Find("Mask");
		if (tr != null)
		{
			tr.gameObject.SetActive(true);
		}
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.isDone)
		{
			tr = image.transform.Find("Mask");
			if (tr != null)
			{
				tr.gameObject.SetActive(false);
			}
			Texture2D texture = www.texture;
			// The whole texture is used, with the pivot at its centre.
			Sprite tempSprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
			if (image != null)
			{
				image.sprite = tempSprite;
				// The open button appears after any successful title image load, pooled entries
				// included.
				this.openBtn.gameObject.SetActive(true);
			}
		}
		else
		{
			// On failure the error is shown and the mask stays visible.
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(www.error, 5f);
		}
		yield break;
	}
}
