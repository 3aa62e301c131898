/*
 * Acts as the scene's singleton panel registry and drives startup. Awake registers every child
 * UIView by type and calls its Init, and OpenPanel<T> returns that instance for callers to
 * configure or open. On first open, Start runs a version check and a device auto-login side by
 * side; the login callback stores the session, starts the shared data requests and picks the
 * identity panel or the home panel. After login or after declining an update, checkTemporary
 * offers to restore an unsaved design. logoffDisplayPanel clears the session and shows HomePanel.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIManger : MonoBehaviour
{

    /// <summary>
    /// Filled in Awake from all child UIViews, inactive ones included; CloseAll walks this array in
    /// that order.
    /// </summary>
    private UIView[] uIViews;

    /// <summary>
    /// Keyed by each view's exact runtime type, so OpenPanel&lt;T&gt; only finds a view whose
    /// concrete class is T, and two children of the same class would make Add in Awake throw.
    /// </summary>
    private Dictionary<Type, UIView> dict = new Dictionary<Type, UIView>();
    /// <summary>
    /// Callback for the version check started in Start. A prompt appears only when the request, the
    /// operation and the lookup all succeed; a failed request shows the error tip for 5 seconds,
    /// while a failed operation or no newer version does nothing.
    /// </summary>
    public void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result.HasFound)
                {
                    // Kept for checkVersionAlertMessageCallback, which both prompts share.
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    // A forced upgrade passes an empty cancel label; the optional prompt passes
                    // both a cancel and a confirm label.
                    if (data.Result.LatestAppVersionInfo.IsFocedUpgrade)
                    {
                        UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("有新版本(" + data.Result.LatestAppVersionInfo.Version + ")", string.Empty, "确定更新", checkVersionAlertMessageCallback);
                    }
                    else
                    {
                        UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("有新版本(" + data.Result.LatestAppVersionInfo.Version + ") 是否更新?", "取消", "确定", checkVersionAlertMessageCallback);
                    }
                }
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }
    /// <summary>
    /// Confirming launches the saved download link through PCController.runCMD only if it passes
    /// TryGetDownloadUri; declining goes on to the unsaved-design check that was skipped while this
    /// prompt was showing.
    /// </summary>
    private void checkVersionAlertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            Uri downloadUri;
            if (TryGetDownloadUri(newVersionDownloadURL, out downloadUri))
            {
                PCController.pcController.runCMD(downloadUri.AbsoluteUri);
            }
        }
        else
        {
            // checkTemporary skips its prompt while PersonAlertPanel is active, and this callback
            // is invoked from that panel, so the check is pushed back by two end-of-frame waits.
            StartCoroutine(Wait()); 
        }
    }

    private static bool TryGetDownloadUri(string url, out Uri uri)
    {
        return Uri.TryCreate(url, UriKind.Absolute, out uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        checkTemporary();
    }
    /// <summary>
    /// Runs the login sequence only when the machine is online and isFirstOpen is still true; when
    /// offline it shows an alert and stops without changing panels.
    /// </summary>
    void Start()
    {
        if (!ZFTools.IsConnectInternet())
        {
            PCController.pcController.showAlertMessage("当前没有连接网络，请联网后重新打开程序",3);
            return;
        }
        
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }

        if (isFirstOpen)
        {
            CloseAll();
            ZFTools.SetSingleItemClientJsonStr(string.Empty);
            // The version check and the auto-login run side by side; whichever callback shows
            // PersonAlertPanel first keeps it, and checkTemporary respects that.
            PCController.pcController.checkVersion(myCheckVersionCallback);
            ZFTools.OpenLoadingPanel("正在登录，请稍后....");
            PCController.pcController.personNewDeviceAutoLogin(myNewDeviceAutoLoginCallback);
        }
    }

    /// <summary>
    /// Handles the auto-login started in Start and closes the loading panel opened there. Only
    /// data.IsOperationSuccess is tested, not isSuccess. On failure, a stored non-zero customer ID
    /// means a session existed, so the error is shown while logging off; with ID 0 the log-off is
    /// silent.
    /// </summary>
    private void myNewDeviceAutoLoginCallback(bool isSuccess,MutilDeviceLoginReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            ZFTools.SetCusotmerID(data.Result.ID);
            ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(data.Result));
            PCController.SetCurrentRangeType(data.Result);
            var falg = false;
            if (falg)
            {
                OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
                OpenPanel<PersonHomePanel>().Open();
                OpenPanel<PersonAlertPanel>().alertMessage("\r\n试用已经过期，请联系：\r\n\r\n 400-000-0000", string.Empty, string.Empty, checkVersionAlertMessageCallback);
            }
            else
            {
                // Starts the four shared data requests; LoginSucessGetCommonData issues the same
                // set using the stored customer ID.
                PCController.pcController.personGetCategory(getCategoryConfigCallback);
                PCController.pcController.personProductCategoryABCs(data.Result.ID, 0, string.Empty, CategorySuccessCallBack);

                PCController.pcController.GetClientMenuData();
                PCController.pcController.personCompanyLogos(GetLogosCallBack);

                ZFTools.SetCutomerIdentity(data.Result.IdentityType);
                OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
                
                // A user with no identity yet gets CustomerIdentityPanel in state 4 instead of the
                // home panel; PersonHomePanel still receives the person info but is not opened.
                if (data.Result.IdentityType == null)
                {
                    OpenPanel<CustomerIdentityPanel>().SetLogingState(4);
                    OpenPanel<CustomerIdentityPanel>().Open();
                }
                else
                {
                    OpenPanel<PersonHomePanel>().Open();
                }
                // Offers design recovery, which is skipped if the version prompt is already
                // showing.
                checkTemporary();
            }
        }
        else
        {
            if (ZFTools.GetCustomerID() != 0)
            {
                logoffDisplayPanel(data.ErrorMessage);
            }
            else
            {
                logoffDisplayPanel(null);
            }
        }
    }

    /// <summary>
    /// Saves a successful client-menu response as JSON through ZFTools.SaveLeftMenuTxt, or shows
    /// the error for 5 seconds.
    /// </summary>
    private void Callback(bool state, GetClientMeunMateResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            var strJson = JsonMapper.ToJson(data);
            ZFTools.SaveLeftMenuTxt(strJson);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }
    /// <summary>
    /// Older auto-login handler marked obsolete; it does the same session setup as
    /// myNewDeviceAutoLoginCallback without identity handling, menu data or logos, and always opens
    /// the home panel on success.
    /// </summary>
    [Obsolete("废弃的自动登录")]
    public void myDeviceAutoLoginCallback(bool isSuceess, DeviceAutoLoginResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            ZFTools.SetCusotmerID(data.Result.ID);
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            PCController.pcController.personProductCategoryABCs(data.Result.ID, 0, string.Empty, CategorySuccessCallBack);
            ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(data.Result));
            PCController.SetCurrentRangeType(data.Result);
            OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
            OpenPanel<PersonHomePanel>().Open();
            checkTemporary();
        }
        else
        {
            if (ZFTools.GetCustomerID() != 0)
            {
                logoffDisplayPanel(data.ErrorMessage);
            }
            else
            {
                logoffDisplayPanel(null);
            }
        }
    }
    /// <summary>
    /// Re-issues the shared data requests after a login elsewhere; the customer ID must already be
    /// stored, since the product-category request reads it from ZFTools.
    /// </summary>
    public void LoginSucessGetCommonData()
    {
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, string.Empty, CategorySuccessCallBack);

        PCController.pcController.GetClientMenuData();
        PCController.pcController.personCompanyLogos(GetLogosCallBack);
    }

    /// <summary>
    /// Writes categories to the local database only when the call succeeded and returned at least
    /// one entry; an empty list leaves the database untouched.
    /// </summary>
    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
        }
    }

    /// <summary>
    /// Null-checks the response and its ActionResult, then requires the exact, case-sensitive
    /// string "Success" before saving category properties.
    /// </summary>
    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if(data != null&&data.ActionResult != null)
        {
            if (data.ActionResult.Result == "Success")
            {
                PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
            }
        }
    }

    /// <summary>
    /// Logos are fetched only when the request and the operation succeeded and scene 0 is current;
    /// each logo gets its own coroutine, so downloads run concurrently and finish in any order.
    /// Every other case shows the error message.
    /// </summary>
    void GetLogosCallBack(bool state, CompanyMiniLogosReponseResultData data)
    {
        if (state&&data.IsOperationSuccess&&ZFTools.IsCurrentScene(0))
        {
            for (var i = 0; i < data.Result.Count; i++)
            {
                StartCoroutine(LogosData(data.Result[i].CompanyID, data.Result[i].LogoUrl));
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// Downloads one logo and passes its bytes with the company ID to ZFTools.PathWay; a download
    /// error is dropped with no retry or message.
    /// </summary>
    IEnumerator LogosData(int id, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            ZFTools.PathWay(id, www.bytes);
        }
    }

    /// <summary>
    /// Setting the customer ID to 0 marks the user as logged out, the same test Awake uses to
    /// decide whether to show HomePanel. The alert appears only for a non-empty message.
    /// </summary>
    public void logoffDisplayPanel(string message)
    {
        ZFTools.SetCusotmerID(0);
        ZFTools.SetCurSelectClientDataJsonStr(string.Empty);
        ZFTools.SetLoginD3UserDataJsonStr(string.Empty);
        ZFTools.SetLoginGUID(string.Empty);
        OpenPanel<HomePanel>().Open();
        if (!string.IsNullOrEmpty(message))
        {
            PCController.pcController.showAlertMessage(message,3);
        }

    }

    /// <summary>
    /// Returning to scene 0 resets design flags and save mode, clears isFirstOpen so Start's login
    /// sequence is not repeated, and closes every view before showing PersonHomePanel.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if(level == 0)
        {
            ZFTools.CloseLoadingPanel();
            ZFTools.HideAlert();
            PCController.backExitDesign = false;
            isFirstOpen = false;
            PCController.isDesignBtnClick = false;
            PCController.saveStatus = (int)SaveType.FastSave;
            CloseAll();
            OpenPanel<PersonHomePanel>().Open();
            
        }
    }

    /// <summary>
    /// A temporary save file at pcTemporaryPath marks an unrecovered design. The prompt appears
    /// only if PersonAlertPanel is not already in use, so an open alert keeps its message and
    /// callback.
    /// </summary>
    private void checkTemporary()
    {
        
        var path = PCController.pcController.pcTemporaryPath;
        var temporarySave = new FileInfo(path);
        if(temporarySave.Exists&&!Instance.OpenPanel<PersonAlertPanel>().gameObject.activeSelf)
        {
            Instance.OpenPanel<PersonAlertPanel>().alertMessage("是否恢复到您刚才的设计?", "取消", "确定", alertMessageCallback);
        }
    }

    /// <summary>
    /// Restoring starts PCController.OpenTemporary as a coroutine on this object; declining deletes
    /// the file so later checks stay quiet.
    /// </summary>
    private void alertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            StartCoroutine(PCController.pcController.OpenTemporary());
        }
        else
        {
            var path = PCController.pcController.pcTemporaryPath;
            var temporarySave = new FileInfo(path);
            if (temporarySave.Exists)
            {
                temporarySave.Delete();
            }
        }
    }

    /// <summary>
    /// Empty until a newer version is found; an empty value fails TryGetDownloadUri, so nothing is
    /// launched.
    /// </summary>
    private string newVersionDownloadURL = string.Empty;

    /// <summary>
    /// Set by the first Awake and null until then.
    /// </summary>
    static UIManger _instance;

    public static UIManger Instance
    {
        get
        {
            return _instance;
        }
    }
    
    /// <summary>
    /// Public flag read by Start; OnLevelWasLoaded sets it to false when scene 0 loads.
    /// </summary>
    public bool isFirstOpen = true;
    private void Awake()
    {
        Debug.Log("版本号：" + ZFTools.Verison); 
        
        // A second UIManger destroys its own GameObject at once and skips registration, so the
        // first instance stays in place.
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;

        uIViews = transform.GetComponentsInChildren<UIView>(true);
        for (int i = 0; i < uIViews.Length; i++)
        {
            
            dict.Add(uIViews[i].GetType(), uIViews[i]);
            // Init runs once per view here, before any caller can reach the view through
            // OpenPanel.
            uIViews[i].Init();
        }

        // Refreshes the stored device ID when it is missing or no longer matches this machine's
        // identifier.
        if (string.IsNullOrEmpty(ZFTools.GetDeviceID()) || ZFTools.GetDeviceID() != ZFTools.GetMyDeviceUniqueIdentifier())
        {
            ZFTools.SetDeviceID();
        }

        // Customer ID 0 means there is no stored login, so the start panel is shown.
        if (ZFTools.GetCustomerID() == 0)
        {
            OpenPanel<HomePanel>().Open();
        }
    }

    /// <summary>
    /// Returns the registered view without opening it; callers call Open themselves. An
    /// unregistered T throws KeyNotFoundException.
    /// </summary>
    public T OpenPanel<T>() where T : UIView
    {
        return dict[typeof(T)] as T;
    }

    public void CloseAll()
    {
        for (int i = 0; i < uIViews.Length; i++)
        {
            uIViews[i].Close();
        }
    }

    /// <summary>
    /// Drops the view references when this manager is destroyed.
    /// </summary>
    void OnDestroy()
    {
        dict.Clear();
    }

}
