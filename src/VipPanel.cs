/*
 * A singleton membership-purchase panel: it shows the logged-in user's name, masked phone number
 * and expiry, and fills three fee plans from the server. The plan buttons set OnClick to a period
 * type, and BuyBtn sends it to request a payment QR code. While the code is shown, a per-frame
 * Updater callback polls the ProcessQueryUrl about once a second; status 1 there switches polling
 * to ProcessManualQueryUrl, and status 1 there finishes the payment. Open must run before buying,
 * because it loads the plans and sets a plan type; QcCloseBtn and CloseBtn stop polling and reset
 * the selection to -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class VipPanel : MonoBehaviour
{

    /// <summary>
    /// Caller-supplied action, stored by Open and invoked when CloseBtn is clicked.
    /// </summary>
    private System.Action CloseCallBack;
    private static VipPanel instance;
    /// <summary>
    /// The first access instantiates the VIPPanel prefab from Resources; later accesses return the
    /// cached component.
    /// </summary>
    public static VipPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject panelObject = Instantiate(Resources.Load<GameObject>("PC/3D/VIPPanel"));
                instance = panelObject.GetComponent<VipPanel>();
                // Marks the VipPanel component's object to survive scene loads, so the cached
                // instance stays valid.
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// The QR-code response from the latest successful request; UpdateStatus, UpdateSecondStatus
    /// and RefreshStatus read its two query URLs.
    /// </summary>
    private MemberShipGetQCUrlReponseData QCResult { get; set; }
    public GameObject VipUI;
    public GameObject QcBg;
    public GameObject QcGame;
    public Image QcImage;
    public RawImage HeadImage;
    public Text CustmerID;
    public Text PhoneNumber;
    public Text TipText;
    public Text BuyBtnText;

    public Button CloseBtn;
    public Button BuyBtn;
    public Button QcCloseBtn;
    public Button RefreshBtn;
    public Button DayBtn;
    public Button YearBtn;
    public Button MonthBtn;
    /// <summary>
    /// 会员时间
    /// </summary>
    public Text date1;
    /// <summary>
    /// 会员价格
    /// </summary>
    public Text money1;
    /// <summary>
    /// 赠送渲染币
    /// </summary>
    public Text render1;

    public Text date2;
    public Text money2;
    public Text render2;

    public Text date3;
    public Text money3;
    public Text render3;


    private string VipText
    {
        set
        {
            if (string.IsNullOrEmpty(value))
                return;

            // A member sees the first ten characters of the value followed by the renewal note; a
            // non-member sees the immediate-effect note. Null or empty values leave both texts
            // unchanged.
            TipText.text = ZFTools.IsVip ? value.Substring(0, 10) + "到期 购买后有效期自动顺延" : "购买成功后立即生效";
            BuyBtnText.text = ZFTools.IsVip ? "立即续费" : "立即开通";
        }
    }

    /// <summary>
    /// The selected plan's period type; -1 means nothing is selected, and BuyBtn then does nothing.
    /// </summary>
    private int OnClick = -1;
    /// <summary>
    /// The URL of the most recent poll, which RefreshStatus compares with ProcessQueryUrl to tell
    /// the two polling stages apart.
    /// </summary>
    private string tempUrl = string.Empty;
    private string ImageUrl = string.Empty;

    /// <summary>
    /// Each read parses the stored login JSON again and returns null if none is stored.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string jsonData = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(jsonData))
                return null;
            return JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(jsonData);
        }
    }

    private void UpdateInfo()
    {
        if (!string.IsNullOrEmpty(D3UserData.NickName))
        {
            CustmerID.text = D3UserData.NickName;
        }
        else
        {
            CustmerID.text = D3UserData.Username;
        }

        // Needs a phone number of at least 11 characters: an 11-digit number keeps indices 0–2 and
        // 8–10 and shows five asterisks between them.
        PhoneNumber.text = "(" + D3UserData.PhoneNumber.ToString().Substring(0, 3) + "*****" + D3UserData.PhoneNumber.ToString().Substring(8, 3) + "登录)";
        string fixDate = ZFTools.GetLicenseExpireDate();
        // Only an expiry string longer than three characters updates the tip and button texts.
        if (fixDate.Length > 3)
        {
            VipText = fixDate;
        }
        if (D3UserData.ImageUrl != null)
        {
            StartCoroutine(GetTexture(D3UserData.ImageUrl, HeadImage));
        }
    }



    public void Awake()
    {

        BuyBtn.onClick.AddListener(() =>
        {
            Debug.Log(OnClick);
            if (OnClick != -1)
            {
                QcBg.SetActive(true);
                QcGame.SetActive(true);
                // Requests a QR code for the selected period; QCCallBack gets the result.
                PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), D3UserData.LicenseCode, OnClick, QCCallBack);
            }
        });
        //点击刷新，继续检测是否支付状态
        RefreshBtn.onClick.AddListener(() =>
        {
            // Removes both polling callbacks before requesting a fresh code, so the new request
            // starts with no poller registered.
            StopAndRemoveFun();
            PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), D3UserData.LicenseCode, OnClick, QCCallBack);
        });

        CloseBtn.onClick.AddListener(() =>
        {
            if (CloseCallBack != null)
            {
                CloseCallBack();
            }
            StopAndRemoveFun();
            VipUI.SetActive(false);
            OnClick = -1;
        });

        QcCloseBtn.onClick.AddListener(() =>
        {
            StopAndRemoveFun();
            OnClick = -1;
            QcBg.SetActive(false);
            QcGame.SetActive(false);
        });

    }

    /// <summary>
    /// Unregisters both polling callbacks from Updater, so no further status queries are started.
    /// </summary>
    private void StopAndRemoveFun()
    {
        StopCoroutine("LoadUrl");
        Updater.Instance.RemoveFun(UpdateStatus);
        Updater.Instance.RemoveFun(UpdateSecondStatus);
    }

    /// <summary>
    /// The order of steps matters: OnClick becomes 0 at once, and GetFeeConfsCallBack later
    /// replaces it with the first plan's PeriodType if the plans load.
    /// </summary>
    public void Open(System.Action callback)
    {
        CloseCallBack = callback;
        VipUI.SetActive(true);
        UpdateInfo();
        PCController.pcController.personGetFeeConfs(ZFTools.GetCustomerID(), GetFeeConfsCallBack);
        DayBtn.Select();
        OnClick = 0;
    }

    private void GetFeeConfsCallBack(bool state, GetUpgradeFeeConfsReponseResultData data)
    {
        List<GetUpgradeFeeConfsReponseData> Result = data.Result;
        // The three plan slots are filled only if the server returns exactly three entries; any
        // other count shows an error tip with that count.
        if (data.IsOperationSuccess && Result.Count == 3)
        {
            date1.text = Result[0].Title;
            money1.text = Result[0].FeeAmount.ToString();
            render1.text = "赠送" + Result[0].FreeRenderAmount.ToString() + "个渲染币";
            // Selects the first plan by default, matching DayBtn.Select() in Open.
            OnClick = Result[0].PeriodType;
            // The listeners capture Result, so each button later sets the PeriodType of the plan
            // it shows.
            DayBtn.onClick.AddListener(() =>
            {
                OnClick = Result[0].PeriodType;
            });

            date2.text = Result[1].Title;
            money2.text = Result[1].FeeAmount.ToString();
            render2.text = "赠送" + Result[1].FreeRenderAmount.ToString() + "个渲染币";

            MonthBtn.onClick.AddListener(() =>
            {
                OnClick = Result[1].PeriodType;
            });

            date3.text = Result[2].Title;
            money3.text = Result[2].FeeAmount.ToString();
            render3.text = "赠送" + Result[2].FreeRenderAmount.ToString() + "个渲染币";
            YearBtn.onClick.AddListener(() =>
            {
                OnClick = Result[2].PeriodType;
            });

        }
        else
        {
            UIManger.Instance.OpenPanel<TipsPanel>().ShowTipsMessgae("会员价格获取失败，请重新尝试。count = " + Result.Count + " error = " + data.ErrorMessage);
        }
    }

    private void QCCallBack(bool state, MemberShipGetQCUrlReponseResultData data)
    {
        StopCoroutine("LoadUrl");
        if (data.IsOperationSuccess)
        {
            // Keeps the query URLs, shows the code image and begins first-stage polling.
            QCResult = data.Result;
            QcGame.SetActive(true);

            StartCoroutine(Load(data.Result.QCUrl, QcImage));
            Updater.Instance.AddFun(UpdateStatus);
        }
        else
        {
            UIManger.Instance.OpenPanel<TipsPanel>().ShowTipsMessgae(data.ErrorMessage);
        }
    }

    IEnumerator Load(string url, Image image)
    {
        // Waits for the sprite loader to finish placing the image from the URL.
        yield return StartCoroutine(RoomStyleAndType.Instance.LoasSprite(url, image));
    }

    IEnumerator GetTexture(string url, RawImage image)
    {
        // If the image has a child named loadingMask, it is shown during the download and hidden
        // only after a successful one; on failure it stays visible and the texture is unchanged.
        Transform loadingMask = image.transform.Find("loadingMask");
        if (loadingMask != null && !loadingMask.gameObject.activeSelf)
        {
            loadingMask.gameObject.SetActive(true);
        }
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Transform loadingMaskAfterDownload = image.transform.Find("loadingMask");
            if (loadingMaskAfterDownload != null && loadingMaskAfterDownload.gameObject.activeSelf)
            {
                loadingMaskAfterDownload.gameObject.SetActive(false);
            }
            image.texture = www.texture;
        }
    }

    /// <summary>
    /// Seconds accumulated since the last poll, shared by both polling stages.
    /// </summary>
    private float _elpise;

    private void UpdateStatus(float timer)
    {
        _elpise += timer;
        // With frame times of 0.016 s, the sum passes 1 after about 63 frames; a query then starts
        // and the sum goes back to 0.
        if (_elpise > 1f)
        {
            _elpise = 0;
            tempUrl = QCResult.ProcessQueryUrl;
            StartCoroutine(LoadUrl(QCResult.ProcessQueryUrl));
        }
    }

    /// <summary>
    /// Second-stage poller; it differs from UpdateStatus only in using the manual query URL.
    /// </summary>
    private void UpdateSecondStatus(float timer)
    {
        _elpise += timer;
        if (_elpise > 1f)
        {
            _elpise = 0;
            tempUrl = QCResult.ProcessManualQueryUrl;
            StartCoroutine(LoadUrl(QCResult.ProcessManualQueryUrl));
        }
    }

    IEnumerator LoadUrl(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            // Resets the timer again once a response arrives, so the next poll is a full second
            // after it.
            _elpise = 0;
            RefreshStatus(JsonMapper.ToObject<QCReponseResultData>(www.text));
        }
    }

    private QCReponseData qcReponseData;

    private void RefreshStatus(QCReponseResultData data)
    {
        if (data.IsSuccess)
        {
            // A success with no JsonResult is ignored, and polling continues.
            if (data.JsonResult == null)
            {
                return;
            }
            qcReponseData = data.JsonResult;
            // Status 0 and status 5 only show tips. Status 1 moves polling from the first stage to
            // the second, or finishes the payment if already in the second stage.
            switch (data.JsonResult.Status)
            {
                case 0:
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("扫码完成", 5);
                    break;
                case 1:
                    //修正查询到有值
                    if (tempUrl.Equals(QCResult.ProcessQueryUrl))
                    {
                        // The first stage reported a result: swap to the manual-query poller with
                        // a fresh timer.
                        Updater.Instance.RemoveFun(UpdateStatus);
                        _elpise = 0;
                        Updater.Instance.AddFun(UpdateSecondStatus);
                    }
                    else
                    {
                        _elpise = 0;
                        Updater.Instance.RemoveFun(UpdateSecondStatus);
                        // The second stage confirmed payment: stop polling, store the new expiry,
                        // refresh the texts and clear the selection.
                        string tip = string.Format("付款完成,会员到期时间:{0}", data.JsonResult.TransResult.MemberShipExpriedOn);
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(tip, 2);
                        qcReponseData = null;
                        tempUrl = string.Empty;
                        OnClick = -1;
                        ZFTools.SetYZAppMemberShipState(data.JsonResult.TransResult.MemberShipExpriedOn, false);
                        VipText = data.JsonResult.TransResult.MemberShipExpriedOn;
                        // Runs the close handler to hide the QR code and remove any pollers.
                        QcCloseBtn.onClick.Invoke();
                    }
                    break;
                case 5:
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("请求有错误", 5);
                    break;
                default:
                    break;
            }
        }
    }

}
