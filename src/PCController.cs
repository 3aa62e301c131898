/*
 * Connects UI code, scene loading and the UnityToService network layer, and other code reaches it
 * through the static pcController set in Awake. Most of it follows one pattern. A public request
 * method stores the caller's delegate in a private field and asks UnityToService to call a private
 * success or failure handler with the raw reply. That handler parses the reply into a typed
 * response and calls the stored delegate with true or false. Opening a design leaves a PlayU3DData
 * payload in the static curHouseLayoutJson, first fetching any product details missing from
 * PCDatabase, and saving turns a HouseLayoutSolutionDto into a request plus an upload list. Start
 * and FixedUpdate tune anti-aliasing, quality level and texture resolution from video memory, CPU
 * speed and free physical memory.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using LitJson;

/// <summary>
/// Static fields hold session state that other classes read and write, such as the design payload,
/// range types, save mode and solution name. Instance fields hold one pending delegate per kind of
/// request, so behaviour depends on which instance pcController points to.
/// </summary>
public class PCController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently woken instance. OpenTemporary reads
    /// pcTemporaryPath through this reference rather than through its own instance.
    /// </summary>
    public static PCController pcController;

    /// <summary>
    /// 使用的json数据
    /// </summary>
    [HideInInspector]
    public static string curHouseLayoutJson = null;
    [HideInInspector]
    public static bool ActivityState = false;//活动状态
    /// <summary>
    /// CurrentRangeType stays -1, outside the documented 0 to 2, until a login result is passed to
    /// SetCurrentRangeType. GetSaveRoomSolutionData sends it as SolutionRangeType, so a save made
    /// before that sends -1.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 当前型 0 图片 1 视频 2都可以
    /// </summary>
    
    public static int CurrentRangeType = -1;

    /// <summary>
    /// Starts as an empty array, which keeps IsCanRange false until a login result supplies the
    /// supported types.
    /// </summary>
    public static int[] CurrentRangeTypes = new int[] { };

    /// <summary>
    /// True only when the supported list has exactly two entries. For example [0, 1] gives true,
    /// while [0], the initial empty array or a three-entry list give false.
    /// </summary>
    public static bool IsCanRange { get {

            return CurrentRangeTypes.Length == 2;
        }
    }

    /// <summary>
    /// Returns true in every case; it does not read the IsMember field declared below.
    /// </summary>
    public static bool MemberState
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// 保存的状态码 为4时 跳转到自定义分图保存
    /// </summary>
    [HideInInspector]
    public static int saveStatus = (int)SaveType.FastSave;
    [HideInInspector]
    public static bool IsMember = true;
    /// <summary>
    /// Set to true by BeginNewDesign and BeginDesignByDesignHouseLayoutInfoData before their
    /// payloads are built; nothing in this class resets it.
    /// </summary>
    [HideInInspector]
    public static bool isDesignBtnClick = false;
    [HideInInspector]
    public static bool isNewBuildBtnClick = false;
    [HideInInspector]
    public static bool backExitDesign = false;//返回到方案列表界面
    [HideInInspector]
    /// <summary>
    /// 绿色描绘颜色 39A451
    /// </summary>
    public static Color textGreenColor = new Color(0.36078432f,0.6392157f,0.30588236f);

    /// <summary>
    /// Stays empty until Awake builds the path, so anything reading it earlier gets an empty
    /// string.
    /// </summary>
    public static string clientMenuPath = string.Empty;//菜单缓存文件名
    /// <summary>
    /// Each field holds the caller's delegate between a request and its reply, and each request
    /// method overwrites its own field. If the same request is made twice before the first reply,
    /// both replies reach the second caller. A null field makes both handlers drop the reply
    /// without parsing it.
    /// </summary>
    private PCController.personalLoginCallback mypersonalLoginCallback;
    private PCController.personalRegisterCallback myPersonalRegisterCallback;
    private PCController.personVerifyCodeCallBack myPersonVeriCodeCalback;
    private PCController.personalGetClientMenuMateDataCallback mypersonalGetClientMenuMateDataCallback;
    private PCController.personGetCustomerClientsBack myPersonGetCustomerClientback;
    private PCController.perosnalCreateCustomerCallback myPersonCreateCustomerCallback;
    private PCController.personGetHouseLayoutSolutionsCallback myPersonGetHouseLayoutSolutionsCallback;
    private PCController.SaveRoomCallback mysaveRoomCallback;
    private PCController.personGetHouseLayoutSolutionDetailsCallback mypersonGetHouseLayoutSolutionDetailsCallback;
    private PCController.personDeleteHouseLayoutSolutionCallback mypersonDeleteHouseLayoutSolutionCallback;
    private PCController.personGetRenderImageCallback mypersonGetRenderImageCallback;
    private PCController.personGetCustomerInfoCallback mypersonGetCustomerInfoCallback;
    private PCController.personUpdateCustomerInfoCallback mypersonUpdateCustomerInfoCallback;
    private PCController.personGetCoinHistoryCallback mypersonGetCoinHistoryCallback;
    private PCController.personGetRemindersCallback mypersonGetRemindersCallback;
    private PCController.personGetProductsCallback mypersonGetProductsCallback;
    private PCController.personGetCustomerMiniProductsCallback mypersonGetCustomerMiniProductsCallback;
    private PCController.personProductCategoryABCsCallback mypersonProductCategoryABCsCallback;
    private PCController.personGetAIRoomsCallback mypersonGetAIRoomsCallback;
    private PCController.personGetCategoryConfigCallback mypersonGetCategoryConfigCallback;
    private PCController.deviceLogoffCallback mydeviceLogoffCallback;
    private PCController.deviceAutoLoginCallback mydeviceAutoLoginCallback;
    private PCController.persongetRecommedingCallback mypersongetRecommedingCallbackk;
    private PCController.personAddFavoriteCallback mypersonAddFavoriteCallback;
    private PCController.personDelFavoriteCallback mypersonDelFavoriteCallback;
    private PCController.personGetRenderFeesCallback mypersonGetRenderFeesCallback;
    private PCController.personGetProducctDetailsCallback mypersonGetProducctDetailsCallback;
    private PCController.personGetRenderCoinCallback mypersonGetRenderCoinCallback;
    private PCController.personBindLoginCallback mypersonBindLoginCallback;
    private PCController.personSendCodeCallback mypersonSendCodeCallback;
    private PCController.personGetFeeConfsCallback mypersonGetFeeConfsCallback;
    private PCController.personMemberShipQCUrlCallback mypersonMemberShipQCUrlCallback;
    private PCController.personSubmitRenderCallback mypersonSubmitRenderCallback;
    private PCController.personRenderStatusCallback mypersonRenderStatusCallback;
    private PCController.personGetIntroductionCallback mypersonGetIntroductionCallback;
    private PCController.personReadReminderCallback mypersonReadReminderCallback;
    private PCController.checkVersionCallback myCheckVersionCallback;
    private PCController.persontCategoryMetaCallback mypersontCategoryMetaCallback;
    private PCController.personUpdateRangeTypeCallback mypersonUpdateRangeTypeCallback;
    private PCController.personGetAIRoomTypesCallback mypersonGetAIRoomTypesCallback;
    private PCController.personSaveQuotationCallback mypersonSaveQuotationCallback;
    private PCController.personGetQuotationCallback mypersonGetQuotationCallback;
    private PCController.personExportOrderCallback mypersonExportOrderCallback;
    private PCController.personDeleteOrderCallback mypersonDeleteOrderCallback;

    /// <summary>
    /// These fields follow the same rule: one field per request kind, overwritten by each new
    /// request and read by that request's two handlers.
    /// </summary>
    private PCController.PersonGetHLLCommunityCallBack myPersonGetHLLCommunityCallBack;
    private PCController.PersonGetSolutionCallBack myPersonGetSolutionCallBack;
    private PCController.PersonGetProdcutSummaCallBack myPersonGetProdcutSummaCallBack;
    private PCController.PersonGetMaterialCategoriesCallBack myPersonGetMaterialCategoriesCallBack;
    private PCController.PersonMaterialCallBack myPersonMaterialCallBack;
    private PCController.PersonFavrioutGroupsCallBack myPersonFavrioutGroupsCallBack;
    private PCController.PersonRemoveFavrioutGroupsCallBack myPersonRemoveFavrioutGroupsCallBack;
    private PCController.PersonFavrioutRoomSolutionCallBack myPersonFavrioutRoomSolutionCallBack;
    private PCController.PersonFavrioutAllGroupsCallBack myPersonFavrioutAllGroupsCallBack;
    private PCController.PersonCompanyLogosCallBack myPersonCompanyLogosCallBack;
    private PCController.PersonFavrioutGroupDetailCallBack myPersonFavrioutGroupDetailCallBack;
    private PCController.PersonScanHouseLayoutDiagramCallBack myPersonScanHouseLayoutDiagramCallBack;
    private PCController.PersonUploadFilesCallBack myPersonUploadFilesCallBack;
    private PCController.PersonIdentityType myPersonIdentityType;
    private PCController.PersonIdentityTypeAddress myPersonIdentityTypeAddress;
    private PCController.PersonIdentityTypeName myPersonIdentityTypeName;
    private PCController.PersonRenderHousePanoramaCallBack myPersonRenderHousePanoramaCallBack;

    /// <summary>
    /// Delegates for the newer device login, registration and logoff requests. They are separate
    /// from the older DeviceLogoff and DeviceAutoLogin fields, so the two generations do not
    /// overwrite each other.
    /// </summary>
    private PCController.personDeviceSendVerifyCallback mypersonDeviceSendVerifyCallback;
    private PCController.personDeviceRegisterCallback mypersonDeviceRegisterCallback;
    private PCController.personDeviceLogoff2Callback mypersonDeviceLogoff2Callback;
    private PCController.personMultiDeviceAutoLoginCallback mypersonMultiDeviceAutoLoginCallback;
    private PCController.personDeviceAutoLogin2Callback mypersonDeviceAutoLogin2Callback;



    /// <summary>
    /// Set in Awake to the draft file under persistentDataPath; OpenTemporary reads the draft from
    /// here.
    /// </summary>
    [HideInInspector]
    public string pcTemporaryPath;

    /// <summary>
    /// Texture level chosen in Start from video memory. Each value is 0, 1 or 2, and each step
    /// halves texture resolution through masterTextureLimit. It is -1 only before Start runs.
    /// GetMemoryStatus treats it as a floor, so memory checks can lower texture quality below this
    /// level but never raise it above.
    /// </summary>
    public static int GraphyMemorize = -1;

    #region 电脑内存匹配 
    /// <summary>
    /// Solution name that BeginDesignByDesignHouseLayoutInfoData uses when its payload has none.
    /// GetSaveRoomSolutionData also sends it whenever the DTO being saved has a non-empty name.
    /// </summary>
    public static string effectName=string.Empty;
    /// <summary>
    /// Windows kernel32 entry point that fills MEMORY_INFO. Its only caller here is
    /// GetMemoryStatus, which FixedUpdate runs every ten seconds or so.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32")]
    public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);
    /// <summary>
    /// Set once in Start for machines with at most two cores below 2000 MHz; while it is true,
    /// FixedUpdate skips the memory checks entirely.
    /// </summary>
    private bool isSlowComputer = false;//是否是低性能电脑
    /// <summary>
    /// Value struct passed by ref to GlobalMemoryStatus. Of its fields, only dwAvailPhys (free
    /// physical memory in bytes) is read, by GetMemoryStatus.
    /// </summary>
    public struct MEMORY_INFO
    {
        public uint dwLength;
        public uint dwMemoryLoad;
        public ulong dwTotalPhys;
        public ulong dwAvailPhys;
        public ulong dwTotalPageFile;
        public ulong dwAvailPageFile;
        public ulong dwTotalVirtual;
        public ulong dwAvailVirtual;
    }
    /// <summary>
    /// 可用的内存，单位兆
    /// </summary>
    private ulong avaliableMb;
    /// <summary>
    /// 消耗的时间
    /// </summary>
    private float _elpise = 0f;
   #endregion

    public static bool isOpenSingleItem = true;//单点进入

    /// <summary>
    /// 单例使用
    /// </summary>
    void Awake()
    {
        // The last instance to wake takes the static reference. Awake runs before the Start
        // methods of objects loaded with it, so their Start code can already use pcController and
        // the two paths.
        pcController = this;
        // Draft and menu caches live under persistentDataPath, so they survive reinstalls of the
        // build folder; both in its APP folder (spelled alike, as a case-sensitive file system needs).
        pcTemporaryPath=Application.persistentDataPath + "/APP/Person/temporary.txt";
        clientMenuPath = Application.persistentDataPath + "/APP/Menu.txt";
    }

    void Start()
    {
        // Keeps this object alive across the LoadScene calls made by the open paths, so the
        // singleton, its static-linked state and any delegates still waiting for replies survive
        // the scene change.
        DontDestroyOnLoad(gameObject);
        #region 画质调整
        // graphicsMemorySize is in megabytes, and the first test reduces to more than 512. For
        // example 768 or 2048 gives level 0 with 8x anti-aliasing, 384 gives level 1 with 2x, and
        // 256 or less, including 0, gives level 2 with none. Every value falls into one branch, so
        // GraphyMemorize never leaves Start at -1.
        int graphyMeomery = SystemInfo.graphicsMemorySize;//获取系统显存
        if ((graphyMeomery <= 1024 && graphyMeomery > 512) || graphyMeomery > 1024)
        {
            GraphyMemorize = 0;//最高画质
            QualitySettings.antiAliasing = 8;
        }
        else if (graphyMeomery <= 512 && graphyMeomery > 256)
        {
            GraphyMemorize = 1;//二分之一画质
            QualitySettings.antiAliasing = 2;
        }
        else if (graphyMeomery <= 256)
        {
            GraphyMemorize = 2;//四分之一画质
            QualitySettings.antiAliasing = 0;
        }

        // A limit of 0 keeps full textures, 1 halves each side and 2 quarters them.
        // GetMemoryStatus later takes the larger of this level and its own tier.
        QualitySettings.masterTextureLimit = GraphyMemorize;

        #endregion

        #region 判断电脑是否是低性能电脑
        //性能比较低的电脑
        if (SystemInfo.processorCount <= 2 && SystemInfo.processorFrequency < 2000)
        {
            // Both conditions must hold: a dual-core at 2400 MHz or a quad-core at 1800 MHz stays
            // on the normal path.
            isSlowComputer = true;
            // Finds the quality level by name in the project's list. If no level is named Fastest,
            // the level is left as it is and only anti-aliasing is turned off.
            string[] nameList = QualitySettings.names;
            for (int i = 0, max = nameList.Length; i < max; i++)
            {
                if (nameList[i] == "Fastest")
                {
                    // The second argument asks Unity to apply expensive changes, such as
                    // anti-aliasing, immediately rather than deferring them.
                    QualitySettings.SetQualityLevel(i, true);
                    break;
                }
            }
            // Written after the level change because SetQualityLevel applies that level's own
            // anti-aliasing value, which would otherwise stand.
            QualitySettings.antiAliasing = 0;
        }
        #endregion
    }

    #region 切换设计界面和方案界面
    /// <summary>
    /// 跳转到空白户型图界面
    /// </summary>
    public void BeginNewDesign()
    {
        // Builds an empty payload: ID -1 (the same value downloadHouseJson uses for status 3 or
        // 6), provider version 1 and no solution or design data. Its LitJson text is stored in
        // curHouseLayoutJson before the scene load, so it is in place when Scene_HouseLayout
        // starts.
        isDesignBtnClick = true;
        curHouseLayoutJson = JsonMapper.ToJson(new PlayU3DData()
        {
            houseLayoutSolutionID = -1,
            houseLayoutSolutionData = null,
            ProviderVersion = 1,
            RoomGUID = null,
            DesignInfoDataJson=null
        });
        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_HouseLayout");
    }


    /// <summary>
    /// 跳转到户型图界面 解析json数据 提供方案数据到Providervirsion：1
    /// </summary>
    /// <param name="jsonStr"></param>
    public void BeginDesignByDesignHouseLayoutInfoData(string jsonStr)
    {
        // Newtonsoft is used here only to read ProvideVersion; the original string travels on
        // unchanged as DesignInfoDataJson. Text that is not valid JSON throws here, before
        // isDesignBtnClick or curHouseLayoutJson change.
        var dicM=Newtonsoft.Json.JsonConvert.DeserializeObject<DesignHouseLayoutInfoData>(jsonStr);

        isDesignBtnClick = true;
        PlayU3DData data = new PlayU3DData();
        data.houseLayoutSolutionID = -1;
        data.houseLayoutSolutionData = null;
        data.ProviderVersion = dicM.ProvideVersion;
        data.RoomGUID = null;
        data.DesignInfoDataJson = jsonStr;//json数据 DesignHouseLayoutInfoData
        // The object was just created and nothing above sets a name, so effectName fills it unless
        // PlayU3DData supplies a default of its own.
        if (string.IsNullOrEmpty(data.HouseLayoutSolutionName))
        {
            data.HouseLayoutSolutionName = effectName;
        }
        // ClientGUID comes from the client currently selected in ZFTools, not from the incoming
        // JSON.
        data.ClientGUID=ZFTools.GetCurrentSelectGUID;//传输客户端GUID
        curHouseLayoutJson = JsonMapper.ToJson(data);
        // Unlike BeginNewDesign, this does not load the scene itself. The payload is stored in
        // curHouseLayoutJson and also passed to CUserInterface.fnLoadProgectList, which takes over
        // from here.
        CUserInterface.userInterface.fnLoadProgectList(curHouseLayoutJson);
    }
    #endregion

    #region 打开方案信息(打开新版原有方案)
    /// <summary>
    /// 打开草稿方案 OpenTemporary
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator OpenTemporary()
    {
        // Shows the loading text only when the panel exists and is already active; otherwise the
        // coroutine runs without a loading display.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.openLoading("正在加载，请稍后");
        }
        string _path = pcController.pcTemporaryPath;
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            _path = "file://" + _path;
        }
        WWW www = new WWW(_path);
        yield return www;
        // After the yield, isDone is true, so success depends on an empty error. The file must
        // then hold LitJson text of a HouseLayoutSolutionDto.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            HouseLayoutSolutionDto houseLayoutSolutionData = JsonMapper.ToObject<HouseLayoutSolutionDto>(www.text);
            PlayU3DData data = new PlayU3DData();
            // A reopened draft always gets SaveStatus 0, unlike downloadHouseJson, which uses 1 or
            // the caller's stateID.
            houseLayoutSolutionData.SaveStatus=0;

                // Keeps the ID stored in the draft rather than -1, so the payload carries
                // whichever solution the draft was saved from.
                data.houseLayoutSolutionID = houseLayoutSolutionData.id;
                data.houseLayoutSolutionData = JsonMapper.ToJson(houseLayoutSolutionData);
                data.ProviderVersion = houseLayoutSolutionData.ProviderVersion;
                data.RoomGUID = null;
                data.ClientGUID = houseLayoutSolutionData.ClientGUID;
                data.HouseLayoutSolutionName = houseLayoutSolutionData.name;
                curHouseLayoutJson = JsonMapper.ToJson(data);
                if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
                {
                    LoadingPanel.loadingPanel.closeLoading();
                }
                UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_HouseLayout");
        }
        else
        {
            // On failure the panel is closed through ZFTools rather than LoadingPanel, the raw WWW
            // error is shown for 2 seconds, and the scene is not changed.
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("www.error:" + www.error, 2f);
        }
    }

    /// <summary>
    /// 打开存在的方案 不指定
    /// </summary>
    /// <param name="reponseData"></param>
    public void OpenExistingDesign(GetHouseLayoutSolutionDetailReponseData reponseData,int houseID,int stateID)
    {
        // Shows the loading panel whenever it exists, active or not, then hands off to
        // downloadHouseJson. Each path that coroutine can take closes the panel: directly on
        // download failure or a full product cache, otherwise in one of the product-detail
        // callbacks.
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.openLoading("正在加载，请稍后");
        }
        StartCoroutine(downloadHouseJson(reponseData, houseID, stateID));
    }

    private System.Collections.IEnumerator downloadHouseJson(GetHouseLayoutSolutionDetailReponseData reponseData, int houseID, int stateID)
    {
        // JsonUrl must point to the solution JSON. When it is empty, the request ends in the error
        // branch, which reports that case with its own message.
        WWW www = new WWW(reponseData.JsonUrl);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            HouseLayoutSolutionDto houseLayoutSolutionData = JsonMapper.ToObject<HouseLayoutSolutionDto>(www.text);

            // Copies the server's image URLs onto each texture with the same GUID, taking the
            // first match. The full URL goes into both downLoadAllUrl and downLoadUrl. A texture
            // with no matching server image keeps the URLs stored in the JSON. The nested loop
            // costs textures times images comparisons.
            foreach (var solutionTexture in houseLayoutSolutionData.solutionTextures)
            {
                foreach (var serverImage in reponseData.Images)
                {
                    if (solutionTexture.gUID == serverImage.GUID)
                    {
                        solutionTexture.downLoadAllUrl = serverImage.ImageURL;
                        solutionTexture.downLoadUrl = serverImage.ImageURL;
                        solutionTexture.SmallImageUrl = serverImage.SmallImageURL;
                        break;
                    }
                }
            }
            PlayU3DData data = new PlayU3DData();
            //区分状态
            if (reponseData.SummaryItem.Status == 3 || reponseData.SummaryItem.Status == 6)
            {
                houseLayoutSolutionData.SaveStatus = 1;
                data.houseLayoutSolutionID = -1;
            }
            else
            {
                houseLayoutSolutionData.SaveStatus = stateID;
                data.houseLayoutSolutionID = houseLayoutSolutionData.id;
            }
            data.houseLayoutSolutionData = JsonMapper.ToJson(houseLayoutSolutionData);
            data.ProviderVersion = houseLayoutSolutionData.ProviderVersion;
            data.RoomGUID = null;
            data.ClientGUID = houseLayoutSolutionData.ClientGUID;
            data.HouseLayoutSolutionName = houseLayoutSolutionData.name;
            // The payload is stored before the product check, so the later scene load in
            // GetProductDetailsSuccessCallback uses this same text.
            curHouseLayoutJson = JsonMapper.ToJson(data);
            // Gathers, as strings and without duplicates, the product IDs the solution refers to,
            // skipping 0 and empty entries. For example, Products 12, 12, 0 and houseLayoutProIDs
            // "12", "35", "" give ["12", "35"]. List.Contains keeps the first-seen order at a cost
            // quadratic in the count.
            List<string> ids = new List<string>();
            foreach (var product in reponseData.Products)
            {
                if (product.ProductID != 0)
                {
                    if (!ids.Contains(product.ProductID.ToString()))
                    {
                        ids.Add(product.ProductID.ToString());
                    }
                }
            }
            foreach (string pro in houseLayoutSolutionData.houseLayoutProIDs)
            {
                if (!String.IsNullOrEmpty(pro) && !ids.Contains(pro))
                {
                    ids.Add(pro);
                }
            }
            // If every ID is already in the local database, the scene loads at once. Otherwise
            // only the missing IDs are requested, and the scene load waits for
            // GetProductDetailsSuccessCallback.
            List<string> missingProductIds = checkNeedToDownLoadProductIDs(ids);
            if (missingProductIds.Count == 0)
            {

                if (LoadingPanel.loadingPanel != null)
                {
                    LoadingPanel.loadingPanel.closeLoading();
                }
                UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_HouseLayout");
            }
            else
            {
                // The loading panel stays open during this request; whichever product-detail
                // callback runs closes it.
                UnityToService.unityToService.GetProductDetailsService(missingProductIds, ZFTools.GetCustomerID(), GetProductDetailsSuccessCallback, GetProductDetailsFailCallback);
            }
        }
        else
        {
            if (LoadingPanel.loadingPanel != null)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            // The URL is checked only after the request has failed, so an empty JsonUrl gets its
            // own message instead of the WWW error text.
            if (string.IsNullOrEmpty(reponseData.JsonUrl))
            {
                showAlertMessage("方案json路径未找到");
            }
            else
            {
                showAlertMessage("进入方案失败 : " + www.error);
            }
        }
    }

    /// <summary>
    /// Closes the panel first, then parses the reply with LitJson and stores the products through
    /// PCDatabase, passing false as the second argument. The scene loads only when the reply
    /// reports success and the insert returns true. Otherwise the user stays on the current screen
    /// with no message.
    /// </summary>
    public void GetProductDetailsSuccessCallback(string str)
    {
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        GetProductDetailsResponseData data = JsonMapper.ToObject<GetProductDetailsResponseData>(str);
        if (data.IsOperationSuccess)
        {
            if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Scene_HouseLayout");
            }
        }
    }

    /// <summary>
    /// Only closes the loading panel; no message is shown, the scene is not loaded, and
    /// curHouseLayoutJson keeps the payload set before the request.
    /// </summary>
    public void GetProductDetailsFailCallback(string str)
    {
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }

    /// <summary>
    /// 检查产品是否需要下载 要下载的产品列表
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    private List<string> checkNeedToDownLoadProductIDs(List<string> proIDs)
    {
        // Returns, in input order, the IDs that getDownloadedProByProIDs did not report as stored.
        // For example, ["12", "35", "40"] with "35" stored returns ["12", "40"], and an empty
        // input gives an empty list.
        List<string> needIDs = new List<string>();
        List<string> haveDownLoadID = PCDatabase.pcDatabase.getDownloadedProByProIDs(proIDs);
        foreach (string proID in proIDs)
        {
            if (!haveDownLoadID.Contains(proID))
            {
                needIDs.Add(proID);
            }
        }
        return needIDs;
    }
    #endregion

    #region 统一登陆
    /// <summary>
    /// 统一登陆
    /// </summary>
    /// <param name="phoneNum">手机号码</param>
    /// <param name="verifyCode">验证码</param>
    /// <param name="callBack">返回值</param>
    public void personalLogin(string phoneNum, string verifyCode, PCController.personalLoginCallback callBack)
    {
        // Both reply routes parse the reply as PersonalLoginResponseData. A failure reply is
        // therefore expected to carry JSON of the same shape, and the delegate tells the routes
        // apart only by the bool.
        mypersonalLoginCallback = callBack;
        UnityToService.unityToService.personalLoginToService(phoneNum, verifyCode, PersonalLoginSuccessCallback, PersonalLoginFailCallback);
    }

    public void PersonalLoginSuccessCallback(string str)
    {
        if (mypersonalLoginCallback != null)
        {
            PersonalLoginResponseData resultData = JsonMapper.ToObject<PersonalLoginResponseData>(str);
            mypersonalLoginCallback(true, resultData);
        }
    }

    public void PersonalLoginFailCallback(string str)
    {
        if (mypersonalLoginCallback != null)
        {
            PersonalLoginResponseData resultData = JsonMapper.ToObject<PersonalLoginResponseData>(str);
            mypersonalLoginCallback(false, resultData);
        }
    }

    /// <summary>
    /// Copies the current and supported range types from a multi-device login result, which
    /// IsCanRange and saves then read, and passes the membership expiry and expired flag to
    /// ZFTools. The array is stored by reference, so later changes to the result's array show here
    /// too.
    /// </summary>
    public static void SetCurrentRangeType (MutilDeviceLoginReponseResultData data) {
       
        PCController.CurrentRangeType = data.CustomerCurrentRangeType;
        PCController.CurrentRangeTypes = data.CustomerSupportRangeTypes;
        ZFTools.SetYZAppMemberShipState(data.YZAppMemberShipExpiredOn, data.IsYZAppMemberShipExpired);
    }

    /// <summary>
    /// Overload for the auto-login result type. It updates only the two range fields and leaves the
    /// membership state in ZFTools as it is.
    /// </summary>
    [System.Obsolete("使用新的登录数据")]
    public static void SetCurrentRangeType(DeviceAutoLoginResponseResultData data) {
        PCController.CurrentRangeType = data.CustomerCurrentRangeType;
        PCController.CurrentRangeTypes = data.CustomerSupportRangeTypes;
    }

    #endregion

    #region 注册
    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="phoneNum">手机号码</param>
    /// <param name="verifyCode">验证码</param>
    /// <param name="callBack">返回值</param>
    public void personalRegister(string phoneNum, string verifyCode, string inventationCodev, PCController.personalRegisterCallback callBack)
    {
        // Sends the invitation code along with the phone number and verification code; both routes
        // parse the reply as PersonalRegisterResponseData.
        myPersonalRegisterCallback = callBack;
        UnityToService.unityToService.personalregistToService(phoneNum, verifyCode, inventationCodev, PersonalRegisterSuccessCallback, PersonalRegisterFailCallback);
    }

    public void PersonalRegisterSuccessCallback(string str)
    {
        if (myPersonalRegisterCallback != null)
        {
            PersonalRegisterResponseData resultData = JsonMapper.ToObject<PersonalRegisterResponseData>(str);
            myPersonalRegisterCallback(true, resultData);
        }
    }

    public void PersonalRegisterFailCallback(string str)
    {
        if (myPersonalRegisterCallback != null)
        {
            PersonalRegisterResponseData resultData = JsonMapper.ToObject<PersonalRegisterResponseData>(str);
            myPersonalRegisterCallback(false, resultData);
        }
    }
    #endregion

    #region 获取验证码信息
    /// <summary>
    /// 获取注册验证码信息
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="callback"></param>
    public void personRegisterVerifyCode(string phoneNum, personVerifyCodeCallBack callback)
    {
        // Register-code and login-code requests share one delegate field and one pair of handlers.
        // A login-code request made while a register-code request is pending therefore sends both
        // replies to the later delegate.
        myPersonVeriCodeCalback = callback;
        UnityToService.unityToService.personRegisterVerifyCodeToService(phoneNum, PersonalVerifyCodeSuccessCallback,
            PersonalVerifyCodeFailCallback);
    }
    /// <summary>
    /// 获取登陆验证码信息
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="callback"></param>
    public void personLoginVerifyCode(string phoneNum, personVerifyCodeCallBack callback)
    {
        myPersonVeriCodeCalback = callback;
        UnityToService.unityToService.personLoginVerifyCodeToService(phoneNum, PersonalVerifyCodeSuccessCallback,
            PersonalVerifyCodeFailCallback);
    }

    private void PersonalVerifyCodeSuccessCallback(string str)
    {
        if (myPersonVeriCodeCalback != null)
        {
            PersonVerifyCodeResponseData resultData = JsonMapper.ToObject<PersonVerifyCodeResponseData>(str);
            myPersonVeriCodeCalback(true, resultData);
        }
    }
     

    private void PersonalVerifyCodeFailCallback(string str)
    {
        if (myPersonVeriCodeCalback != null)
        {
            PersonVerifyCodeResponseData resultData = JsonMapper.ToObject<PersonVerifyCodeResponseData>(str);
            myPersonVeriCodeCalback(false, resultData);
        }
    }

    #endregion

    #region 设备统一登陆服务 

    /// <summary>
    /// 发送验证码给手机端 发送验证码失败返回空
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="callback"></param>
    public void personDeviceSendVerifyCode(string phoneNum, SendCodeType codeType, AppIDType idType,
     personDeviceSendVerifyCallback callback)
    {
        // The code type and app ID type pass through to the service unchanged. Both routes hand
        // the delegate a DeviceSendPhoneVerifyCodeReposneData.
        mypersonDeviceSendVerifyCallback = callback;//手机验证码或者设备验证码
        UnityToService.unityToService.personDeviceSendVerifyCodeService(phoneNum, codeType, idType, PersonalDeviceSendVerifySuccessCallback, PersonalDeviceSendVerifyFailCallback);
    }
    private void PersonalDeviceSendVerifySuccessCallback(string str)
    {
        if (mypersonDeviceSendVerifyCallback != null)
        {
            DeviceSendPhoneVerifyCodeReposneData resultData = LitJson.JsonMapper.ToObject<
                DeviceSendPhoneVerifyCodeReposneData>(str);

            mypersonDeviceSendVerifyCallback(true, resultData);
        }
    }

    private void PersonalDeviceSendVerifyFailCallback(string str)
    {
        if (mypersonDeviceSendVerifyCallback != null)
        {
            DeviceSendPhoneVerifyCodeReposneData resultData = LitJson.JsonMapper.ToObject<DeviceSendPhoneVerifyCodeReposneData>(str);
            mypersonDeviceSendVerifyCallback(false, resultData);
        }
    }
    /// <summary>
    /// 统一设备注册方法
    /// type  AppIDType 手机设备还是应用设备
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="invetCode"></param>
    /// <param name="callback"></param>
    public void personDeviceRegister(AppIDType idType, string phoneNum, string verifyCode, string invetCode,
        personDeviceRegisterCallback callback)
    {
        // The app ID type comes first in this method's parameters but is passed first to the
        // service as well. Both routes parse the reply as defaultAddData.
        mypersonDeviceRegisterCallback = callback;
        UnityToService.unityToService.PersonDeviceRegisterService(idType, phoneNum, verifyCode, invetCode, PersonalDeviceRegisterSuccessCallback, PersonalDeviceRegisterFailCallback);
    }

    private void PersonalDeviceRegisterSuccessCallback(string str)
    {
        if (mypersonDeviceRegisterCallback != null)
        {
            defaultAddData resultData = LitJson.JsonMapper.ToObject<defaultAddData>(str);
            mypersonDeviceRegisterCallback(true, resultData);
        }

    }

    private void PersonalDeviceRegisterFailCallback(string str)
    {
        if (mypersonDeviceRegisterCallback != null)
        {
            defaultAddData resultData = LitJson.JsonMapper.ToObject<defaultAddData>(str);
            mypersonDeviceRegisterCallback(false, resultData);
        }

    }

    /// <summary>
    /// 多设备登录接口
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="idType"></param>
    public void personMultiDeviceAutoLogin(int loginType,string phoneNum, string verifyCode, AppIDType idType,
        string licecode,personMultiDeviceAutoLoginCallback callback)
    {
        // loginType and licecode are passed through unchanged. The reply is a
        // MutilDeviceLoginReponseData, the response family whose result type SetCurrentRangeType
        // accepts.
        mypersonMultiDeviceAutoLoginCallback = callback;
        UnityToService.unityToService.PersonMulitDeviceLoginService(loginType, phoneNum, verifyCode, idType, licecode, PersonalMultiDeviceAutoLoginSuccessCallback, PersonalMultiDeviceAutoLoginFailCallback);
    }

    private void PersonalMultiDeviceAutoLoginSuccessCallback(string str)
    {
        if (mypersonMultiDeviceAutoLoginCallback != null)
        {
            MutilDeviceLoginReponseData resultData = LitJson.JsonMapper.ToObject<MutilDeviceLoginReponseData>(str);
            mypersonMultiDeviceAutoLoginCallback(true, resultData);
        }
    }

    private void PersonalMultiDeviceAutoLoginFailCallback(string str)
    {
        if (mypersonMultiDeviceAutoLoginCallback != null)
        {
            MutilDeviceLoginReponseData resultData = LitJson.JsonMapper.ToObject<MutilDeviceLoginReponseData>(str);
            mypersonMultiDeviceAutoLoginCallback(false, resultData);
        }
    }


    /// <summary>
    /// 新的设备自动登陆接口 判断设备自动登陆 有 设备/APPid/授权码  就可以自动登陆/
    /// </summary>
    /// <param name="callback"></param>
    public void personNewDeviceAutoLogin(personDeviceAutoLogin2Callback callback)
    {
        // Takes no identifying arguments here; what identifies the device is left to
        // UnityToService. Replies use the same MutilDeviceLoginReponseData type as the
        // multi-device login.
        mypersonDeviceAutoLogin2Callback = callback;
        UnityToService.unityToService.PerosnNewDeviceAutoLogService(PersonalDeviceAutoLogin2SuccessCallback, PersonalDeviceAutoLogin2FailCallback);
    }

    private void PersonalDeviceAutoLogin2SuccessCallback(string str)
    {
        if (mypersonDeviceAutoLogin2Callback != null)
        {
            MutilDeviceLoginReponseData reponseData
                  = LitJson.JsonMapper.ToObject<MutilDeviceLoginReponseData>(str);
            mypersonDeviceAutoLogin2Callback(true, reponseData);

        }
    }

    private void PersonalDeviceAutoLogin2FailCallback(string str)
    {
        if (mypersonDeviceAutoLogin2Callback != null)
        {
            MutilDeviceLoginReponseData reponseData
                  = LitJson.JsonMapper.ToObject<MutilDeviceLoginReponseData>(str);
            mypersonDeviceAutoLogin2Callback(false, reponseData);

        }
    }



    /// <summary>
    /// 新的设备注销接口
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="callback"></param>
    public void PersonNewDeviceLogoff(AppIDType idType, personDeviceLogoff2Callback callback)
    {
        // Unlike DeviceLogoff, the app ID type comes from the caller. It uses its own delegate
        // field and replies with defaultAddData.
        mypersonDeviceLogoff2Callback = callback;
        UnityToService.unityToService.PersonDeviceLogoffNewService(idType, PersonalDeviceLogoff2SuccessCallback, PersonalDeviceLogoff2FailCallback);
    }
    private void PersonalDeviceLogoff2SuccessCallback(string str)
    {
        if (mypersonDeviceLogoff2Callback != null)
        {
            defaultAddData resultData = LitJson.JsonMapper.ToObject<defaultAddData>(str);
            mypersonDeviceLogoff2Callback(true, resultData);
        }

    }

    private void PersonalDeviceLogoff2FailCallback(string str)
    {
        if (mypersonDeviceLogoff2Callback != null)
        {
            defaultAddData resultData = LitJson.JsonMapper.ToObject<defaultAddData>(str);
            mypersonDeviceLogoff2Callback(false, resultData);
        }
    }
    #endregion

    #region Left
    /// <summary>
    /// 获取菜单栏数据
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="callBack"></param>
    public void personGetClientMenuMataData(int customerID, personalGetClientMenuMateDataCallback callBack)
    {
        // Fetches left-menu data for the given customer. GetClientMenuData below calls this for
        // the current customer and saves the result to a file.
        mypersonalGetClientMenuMateDataCallback = callBack;
        UnityToService.unityToService.personGetClientMenuMataDataToService(customerID, PersonalGetClientMenuMataDataSuccessCallback, PersonalGetClientMenuMataDataFailCallback);
    }

    private void PersonalGetClientMenuMataDataSuccessCallback(string str)
    {
        if (mypersonalGetClientMenuMateDataCallback != null)
        {
            GetClientMeunMateResponseData resultData = JsonMapper.ToObject<GetClientMeunMateResponseData>(str);
            mypersonalGetClientMenuMateDataCallback(true, resultData);
        }
    }

    private void PersonalGetClientMenuMataDataFailCallback(string str)
    {
        if (mypersonalGetClientMenuMateDataCallback != null)
        {
            GetClientMeunMateResponseData resultData = JsonMapper.ToObject<GetClientMeunMateResponseData>(str);
            mypersonalGetClientMenuMateDataCallback(true, resultData);
        }
    }
    #endregion

    #region Left--CustomerSelect

    /// <summary>
    /// 请求客户端的客户信息分页
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="key"></param>
    /// <param name="callBack"></param>
    /// <param name="pageSize"></param>
    /// <param name="pageIndex"></param>
    public void personalGetCustomerClients(int customerID, string key, PCController.personGetCustomerClientsBack callBack, int pageSize = 10, int pageIndex = 1)
    {
        // pageSize defaults to 10 and pageIndex to 1. They are passed to the service as size then
        // index, the same order as the defaults here.
        myPersonGetCustomerClientback = callBack;
        UnityToService.unityToService.personGetCustomerClientsService(customerID, key, pageSize, pageIndex, PersonalGetClientSuccessCallback, PersonalGetClientFailCallback);

    }

    private void PersonalGetClientSuccessCallback(string str)
    {
        if (myPersonGetCustomerClientback != null)
        {
            GetCustomerClientsData resultData = JsonMapper.ToObject<GetCustomerClientsData>(str);
            myPersonGetCustomerClientback(true, resultData);
        }
    }

    private void PersonalGetClientFailCallback(string str)
    {
        if (myPersonGetCustomerClientback != null)
        {
            GetCustomerClientsData resultData = JsonMapper.ToObject<GetCustomerClientsData>(str);
            myPersonGetCustomerClientback(false, resultData);
        }
    }

    /// <summary>
    /// 创建客户信息
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="data"></param>
    /// <param name="callBack"></param>
    public void personCreateCustomer(int customerID, ClientData data, perosnalCreateCustomerCallback callBack)
    {
        // Both create handlers log the raw reply through ZFTools.DebugInfo before parsing it as
        // CreateCustomResponseData.
        myPersonCreateCustomerCallback = callBack;
        UnityToService.unityToService.personCreateCustomerService(customerID, data, PersonalCreateCustomerSuccessCallback, PersonalCreateCustomerFailCallback);
    }

    private void PersonalCreateCustomerSuccessCallback(string str)
    {
        ZFTools.DebugInfo("PersonalCreateCustomerSuccessCallback:" + str);
        if (myPersonCreateCustomerCallback != null)
        {
            CreateCustomResponseData resultData = JsonMapper.ToObject<CreateCustomResponseData>(str);
            myPersonCreateCustomerCallback(true, resultData);
        }
    }

    private void PersonalCreateCustomerFailCallback(string str)
    {
        ZFTools.DebugInfo("PersonalCreateCustomerFailCallback:" + str);
        if (myPersonCreateCustomerCallback != null)
        {
            CreateCustomResponseData resultData = JsonMapper.ToObject<CreateCustomResponseData>(str);
            myPersonCreateCustomerCallback(false, resultData);
        }
    }
    #endregion

    #region 方桉模块

    /// <summary>
    /// 获取客户所有的户型
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public void personGetHouseLayoutSolutions(GetHouseLayoutSolutionsRequestData data, personGetHouseLayoutSolutionsCallback callback)
    {
        // Both routes parse the reply as GetHouseLayoutSolutionResponseResultData; the request
        // data object is passed to the service as it is.
        myPersonGetHouseLayoutSolutionsCallback = callback;
        UnityToService.unityToService.personGetHouseLayoutSolutionService(data, PersonalGetHouSoutionSuccessCallback, PersonalGetHouSoutionFailCallback);
    }

    private void PersonalGetHouSoutionSuccessCallback(string str)
    {
        if (myPersonGetHouseLayoutSolutionsCallback != null)
        {
            GetHouseLayoutSolutionResponseResultData resultData = JsonMapper.ToObject<GetHouseLayoutSolutionResponseResultData>(str);
            myPersonGetHouseLayoutSolutionsCallback(true, resultData);
        }
    }
    private void PersonalGetHouSoutionFailCallback(string str)
    {
        if (myPersonGetHouseLayoutSolutionsCallback != null)
        {
            GetHouseLayoutSolutionResponseResultData resultData = JsonMapper.ToObject<GetHouseLayoutSolutionResponseResultData>(str);
            myPersonGetHouseLayoutSolutionsCallback(false, resultData);
        }
    }

    /// <summary>
    /// 保存方案
    /// </summary>
    /// <param name="data"></param>
    /// <param name="imagePaths"></param>
    /// <param name="callBack"></param>
    public void SaveHouse(SaveHouseSolutionRequestData data, List<string> imagePaths,
        SaveRoomCallback callBack)
    {
        // imagePaths are passed along with the request data. saveHouseLayoutSolution calls this
        // with SaveSolutionCallBack, which replaces any delegate another caller stored in
        // mysaveRoomCallback.
        mysaveRoomCallback = callBack;
        UnityToService.unityToService.SaveHouseToServer(data, imagePaths, SaveRoomSuccessCallback, SaveRoomFailCallback);
    }
    public void SaveRoomSuccessCallback(string str)
    {
        if (mysaveRoomCallback != null)
        {
            SaveRoomSolutionResponseData resultData = JsonMapper.ToObject<SaveRoomSolutionResponseData>(str);
            mysaveRoomCallback(true, resultData);
        }
    }
    public void SaveRoomFailCallback(string str)
    {
        if (mysaveRoomCallback != null)
        {
            SaveRoomSolutionResponseData resultData = JsonMapper.ToObject<SaveRoomSolutionResponseData>(str);
            mysaveRoomCallback(false, resultData);
        }
    }

    /// <summary>
    /// 获取客户所有已经后去mini产品列表
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public void personGetCustomerMiniProducts(GetCustomerMiniProductsRequestData data,
        personGetCustomerMiniProductsCallback callback)
    {
        // Mini products come back in the same GetProductDetailsResponseData shape that the full
        // product-detail requests use.
        mypersonGetCustomerMiniProductsCallback = callback;
        UnityToService.unityToService.personGetCustomerMiniProductsService(data, PersonalGetCustomerMiniProductsCallback, PersonalGetCustomerMiniProductsFailedCallback);
    }

    private void PersonalGetCustomerMiniProductsCallback(string str)
    {
        if (mypersonGetCustomerMiniProductsCallback != null)
        {
            GetProductDetailsResponseData reponseData
                = LitJson.JsonMapper.ToObject<GetProductDetailsResponseData>(str);
            mypersonGetCustomerMiniProductsCallback(true, reponseData);

        }
    }
    private void PersonalGetCustomerMiniProductsFailedCallback(string str)
    {
        if (mypersonGetCustomerMiniProductsCallback != null)
        {
            GetProductDetailsResponseData reponseData
                = LitJson.JsonMapper.ToObject<GetProductDetailsResponseData>(str);
            mypersonGetCustomerMiniProductsCallback(false, reponseData);

        }
    }

    /// <summary>
    /// 获取产品列表
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public void personGetProducts(GetProductsRequestData data, personGetProductsCallback callback)
    {
        // Replies use GetProductDetailsResponseData as well, so product lists and product details
        // share one parsed type.
        mypersonGetProductsCallback = callback;
        UnityToService.unityToService.personGetProductsService(data, PersonalGeProductsSuccessCallback, PersonalGeProductsFailedCallback);
    }
    private void PersonalGeProductsSuccessCallback(string str)
    {

        if (mypersonGetProductsCallback != null)
        {

            GetProductDetailsResponseData reponseData
                = LitJson.JsonMapper.ToObject<GetProductDetailsResponseData>(str);
            mypersonGetProductsCallback(true, reponseData);

        }
    }

    private void PersonalGeProductsFailedCallback(string str)
    {
        if (mypersonGetProductsCallback != null)
        {

            GetProductDetailsResponseData reponseData
                = LitJson.JsonMapper.ToObject<GetProductDetailsResponseData>(str);
            mypersonGetProductsCallback(false, reponseData);

        }
    }

    /// <summary>
    /// 	获取户型图方案详情信息
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="guiID"></param>
    /// <param name="callback"></param>
    public void personGetHouseLayoutSolutionDetails(int customerID, string guiID,
        personGetHouseLayoutSolutionDetailsCallback callback)
    {
        // The success route parses with Newtonsoft and the failure route with LitJson; both
        // produce GetHouseLayoutSolutionDetailReponseResultData.
        mypersonGetHouseLayoutSolutionDetailsCallback = callback;
        UnityToService.unityToService.personGetHouseLayoutSolutionDetailService(customerID, guiID, PersonalGetHouSoutionDetailSuccessCallback, PersonalGetHouSoutionDetailFailCallback);
    }
    private void PersonalGetHouSoutionDetailSuccessCallback(string str)
    {
        if (mypersonGetHouseLayoutSolutionDetailsCallback != null)
        {
            GetHouseLayoutSolutionDetailReponseResultData resultData = Newtonsoft.Json.JsonConvert.DeserializeObject< GetHouseLayoutSolutionDetailReponseResultData>(str);
            mypersonGetHouseLayoutSolutionDetailsCallback(true, resultData);
        }
    }
    private void PersonalGetHouSoutionDetailFailCallback(string str)
    {
        if (mypersonGetHouseLayoutSolutionDetailsCallback != null)
        {
            GetHouseLayoutSolutionDetailReponseResultData resultData = JsonMapper.ToObject<GetHouseLayoutSolutionDetailReponseResultData>(str);
            mypersonGetHouseLayoutSolutionDetailsCallback(false, resultData);
        }
    }

    /// <summary>
    /// 	方案删除
    /// </summary>
    /// <param name="customerId"></param>
    /// <param name="guiId"></param>
    /// <param name="callback"></param>
    public void personDeleteHouseLayoutSolution(int customerId, string guiId,
        personDeleteHouseLayoutSolutionCallback callback)
    {
        // Deletes by customer ID and solution GUID; both routes parse the reply as
        // DeleteHouseLayoutSolutionReponseResultData.
        mypersonDeleteHouseLayoutSolutionCallback = callback;
        UnityToService.unityToService.personDeleteHouseLayoutSolutionService(customerId, guiId, PersonalDeleteHouSoutionSuccessCallback, PersonalDeleteHouSoutionFailCallback);
    }
    private void PersonalDeleteHouSoutionSuccessCallback(string str)
    {
        if (mypersonDeleteHouseLayoutSolutionCallback != null)
        {
            DeleteHouseLayoutSolutionReponseResultData resultData = JsonMapper.ToObject<DeleteHouseLayoutSolutionReponseResultData>(str);
            mypersonDeleteHouseLayoutSolutionCallback(true, resultData);
        }

    }

    private void PersonalDeleteHouSoutionFailCallback(string str)
    {
        if (mypersonDeleteHouseLayoutSolutionCallback != null)
        {
            DeleteHouseLayoutSolutionReponseResultData resultData = JsonMapper.ToObject<DeleteHouseLayoutSolutionReponseResultData>(str);
            mypersonDeleteHouseLayoutSolutionCallback(false, resultData);
        }

    }





    /// <summary>
    /// 渲染方案的个数
    /// </summary>
    /// <param name="customId"></param>
    /// <param name="clientId"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <param name="callback"></param>
    public void personGetRenderImage(int customId, int clientId, int pageIndex, int pageSize,
        personGetRenderImageCallback callback)
    {
        // Pages through render images for one customer and client. The index and size go to the
        // service in that order.
        mypersonGetRenderImageCallback = callback;
        UnityToService.unityToService.personGetRenderImageService(customId, clientId, pageIndex, pageSize, PersonalGetRenderImageSuccessCallback, PersonalGetRenderImageFailCallback);

    }
    private void PersonalGetRenderImageSuccessCallback(string str)
    {
        if (mypersonGetRenderImageCallback != null)
        {
            GetRenderImageResponseResultData resultData = JsonMapper.ToObject<GetRenderImageResponseResultData>(str);
            mypersonGetRenderImageCallback(true, resultData);
        }
    }

    private void PersonalGetRenderImageFailCallback(string str)
    {
        if (mypersonGetRenderImageCallback != null)
        {
            GetRenderImageResponseResultData resultData = JsonMapper.ToObject<GetRenderImageResponseResultData>(str);
            mypersonGetRenderImageCallback(false, resultData);
        }
    }
    #endregion

    #region Mine--PersonalInformationPanel
    /// <summary>
    /// 获取客户信息
    /// </summary>
    /// <param name="customerId"></param>
    /// <param name="callback"></param>
    public void personGetCustomerInfo(int customerId, personGetCustomerInfoCallback callback)
    {
        // Both routes parse the reply as GetCustomerInfoReponseData.
        mypersonGetCustomerInfoCallback = callback;
        UnityToService.unityToService.personGetCutomerInfoService(customerId, PersonalGetCustomerInfoSuccessCallback, PersonalGetCustomerInfoFailCallback);
    }

    private void PersonalGetCustomerInfoSuccessCallback(string str)
    {
        if (mypersonGetCustomerInfoCallback != null)
        {
            GetCustomerInfoReponseData resultData = JsonMapper.ToObject<GetCustomerInfoReponseData>(str);
            mypersonGetCustomerInfoCallback(true, resultData);
        }
    }

    private void PersonalGetCustomerInfoFailCallback(string str)
    {
        if (mypersonGetCustomerInfoCallback != null)
        {
            GetCustomerInfoReponseData resultData = JsonMapper.ToObject<GetCustomerInfoReponseData>(str);
            mypersonGetCustomerInfoCallback(false, resultData);
        }
    }

    /// <summary>
    /// 更新客户信息
    /// </summary>
    /// <param name="data"></param>
    /// <param name="paths"></param>
    /// <param name="callback"></param>
    public void personUpdateCustomerInfo(UpdateCustomerInfoRequestData data, List<string> paths,
        personUpdateCustomerInfoCallback callback)
    {
        // paths lists the local files sent with the update, such as a new avatar image. Replies
        // parse as defaultData.
        mypersonUpdateCustomerInfoCallback = callback;
        UnityToService.unityToService.UpdateCustomerInfoService(data, paths, PersonalUpdateCustomerInfoSuccessCallback, PersonalUpdateCustomerInfoFailCallback);
    }

    private void PersonalUpdateCustomerInfoSuccessCallback(string str)
    {
        if (mypersonUpdateCustomerInfoCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonUpdateCustomerInfoCallback(true, resultData);
        }
    }

    private void PersonalUpdateCustomerInfoFailCallback(string str)
    {
        if (mypersonUpdateCustomerInfoCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonUpdateCustomerInfoCallback(false, resultData);
        }
    }
    #endregion

    #region Mine--coin
    /// <summary>
    /// 获取我的消费记录
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public void personGetCoinHistory(GetCustomerCoinHistoryRequestData data,
        personGetCoinHistoryCallback callback)
    {
        // Each reply goes to the callback of its own request, not to that of a later request.
        UnityToService.unityToService.personGetCoinHistroyService(data,
            (string str) => { mypersonGetCoinHistoryCallback = callback; PersonalGetCoinHistorySuccessCallback(str); },
            (string str) => { mypersonGetCoinHistoryCallback = callback; PersonalGetCoinHistoryFailCallback(str); });

    }

    /// <summary>
    /// The wrapping lambda in personGetCoinHistory assigns mypersonGetCoinHistoryCallback just
    /// before calling this, so the field holds the delegate of the request being answered.
    /// </summary>
    private void PersonalGetCoinHistorySuccessCallback(string str)
    {
        if (mypersonGetCoinHistoryCallback != null)
        {
            GetCoinCostHistoryReponseResultData resultData = JsonMapper.ToObject<GetCoinCostHistoryReponseResultData>(str);
            mypersonGetCoinHistoryCallback(true, resultData);
        }
    }

    private void PersonalGetCoinHistoryFailCallback(string str)
    {
        if (mypersonGetCoinHistoryCallback != null)
        {
            GetCoinCostHistoryReponseResultData resultData = JsonMapper.ToObject<GetCoinCostHistoryReponseResultData>(str);
            mypersonGetCoinHistoryCallback(false, resultData);
        }
    }
    #endregion

    #region Mine--put Message Center
    /// <summary>
    /// 获取提醒消息
    /// </summary>
    /// <param name="data"></param>
    /// <param name="pageindex"></param>
    /// <param name="callback"></param>
    public void personGetReminder(GetReminderRequestData data, int pageindex, personGetRemindersCallback callback)
    {
        // The page index is passed separately from the request data; both routes parse the reply
        // as GetReminderReponseResultData.
        mypersonGetRemindersCallback = callback;
        UnityToService.unityToService.personGetRemindersService(data, pageindex, PersonalGetRemindersSuccessCallback, PersonalGetRemindersFailCallback);
    }

    private void PersonalGetRemindersSuccessCallback(string str)
    {
        if (mypersonGetRemindersCallback != null)
        {
            GetReminderReponseResultData resultData = JsonMapper.ToObject<GetReminderReponseResultData>(str);
            mypersonGetRemindersCallback(true, resultData);
        }
    }

    private void PersonalGetRemindersFailCallback(string str)
    {
        if (mypersonGetRemindersCallback != null)
        {
            GetReminderReponseResultData resultData = JsonMapper.ToObject<GetReminderReponseResultData>(str);
            mypersonGetRemindersCallback(false, resultData);
        }
    }
    #endregion

    #region AI布局
    /// <summary>
    /// 获取AI布局室内列表
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="styleID"></param>
    /// <param name="roomType"></param>
    /// <param name="pageIndex"></param>
    /// <param name="callback"></param>
    public void personGetAIRooms(int customerID, int? styleID, int roomType, int pageIndex, personGetAIRoomsCallback callback)
    {
        // styleID is nullable and reaches the service as null when no style filter is wanted.
        mypersonGetAIRoomsCallback = callback;
        UnityToService.unityToService.personGetAIRoomsService(customerID, styleID, roomType, pageIndex, PersonalGetAIRoomsSuccessCallback, PersonalGetAIRoomsFailCallback);
    }

    private void PersonalGetAIRoomsSuccessCallback(string str)
    {
        if (mypersonGetAIRoomsCallback != null)
        {
            GetAIRoomsReponseResultData resultData = JsonMapper.ToObject<GetAIRoomsReponseResultData>(str);
            mypersonGetAIRoomsCallback(true, resultData);
        }
    }

    private void PersonalGetAIRoomsFailCallback(string str)
    {
        if (mypersonGetAIRoomsCallback != null)
        {
            GetAIRoomsReponseResultData resultData = JsonMapper.ToObject<GetAIRoomsReponseResultData>(str);
            mypersonGetAIRoomsCallback(false, resultData);
        }
    }
    #endregion

    #region 分类配置
    /// <summary>
    /// 获取分类配置
    /// </summary>
    /// <param name="callback"></param>
    public void personGetCategory(personGetCategoryConfigCallback callback)
    {
        // Takes no parameters; both routes parse the reply as CategoryConfigResponseData.
        mypersonGetCategoryConfigCallback = callback;
        UnityToService.unityToService.personGetCategoryConfigServie(PersonalGetCategoryConfigSuccessCallback, PersonalGetCategoryConfigFailCallback);
    }

    private void PersonalGetCategoryConfigSuccessCallback(string str)
    {
        if (mypersonGetCategoryConfigCallback != null)
        {
            CategoryConfigResponseData resultData = JsonMapper.ToObject<CategoryConfigResponseData>(str);
            mypersonGetCategoryConfigCallback(true, resultData);
        }
    }

    private void PersonalGetCategoryConfigFailCallback(string str)
    {
        if (mypersonGetCategoryConfigCallback != null)
        {
            CategoryConfigResponseData resultData = JsonMapper.ToObject<CategoryConfigResponseData>(str);
            mypersonGetCategoryConfigCallback(false, resultData);
        }
    }
    #endregion

    #region 设备注销/自动登陆
    /// <summary>
    /// 设备注销
    /// </summary>
    /// <param name="callback"></param>
    public void DeviceLogoff(deviceLogoffCallback callback)
    {
        // Always logs off with AppIDType.YZAapp. PersonNewDeviceLogoff takes the ID type from the
        // caller and uses a separate field and reply type.
        mydeviceLogoffCallback = callback;
        UnityToService.unityToService.persontDeviceLogoffService(AppIDType.YZAapp, deviceLogoffSuccessCallback, deviceLogoffFailCallback);
    }

    private void deviceLogoffSuccessCallback(string str)
    {
        if (mydeviceLogoffCallback != null)
        {
            DeviceLogoffResponseData resultData = JsonMapper.ToObject<DeviceLogoffResponseData>(str);
            mydeviceLogoffCallback(true, resultData);
        }
    }

    private void deviceLogoffFailCallback(string str)
    {
        if (mydeviceLogoffCallback != null)
        {
            DeviceLogoffResponseData resultData = JsonMapper.ToObject<DeviceLogoffResponseData>(str);
            mydeviceLogoffCallback(false, resultData);
        }
    }

    /// <summary>
    /// 设备自动登陆
    /// </summary>
    /// <param name="callback"></param>
    public void DeviceAutoLogin(deviceAutoLoginCallback callback)
    {
        // Fixed to AppIDType.YZAapp. personNewDeviceAutoLogin is the variant that replies with
        // MutilDeviceLoginReponseData.
        mydeviceAutoLoginCallback = callback;
        UnityToService.unityToService.persontDeviceAutoLoginService(AppIDType.YZAapp, deviceAutoLoginSuccessCallback, deviceAutoLoginFailCallback);
    }

    private void deviceAutoLoginSuccessCallback(string str)
    {
        if (mydeviceAutoLoginCallback != null)
        {
            DeviceAutoLoginResponseData resultData = JsonMapper.ToObject<DeviceAutoLoginResponseData>(str);
            mydeviceAutoLoginCallback(true, resultData);
        }
    }

    private void deviceAutoLoginFailCallback(string str)
    {
        if (mydeviceAutoLoginCallback != null)
        {
            DeviceAutoLoginResponseData resultData = JsonMapper.ToObject<DeviceAutoLoginResponseData>(str);
            mydeviceAutoLoginCallback(false, resultData);
        }
    }
    #endregion

    #region 推荐产品/收藏
    /// <summary>
    /// 获取推荐产品
    /// </summary>
    /// <param name="customerId"></param>
    /// <param name="prouductid"></param>
    /// <param name="pageIndex"></param>
    /// <param name="callback"></param>
    public void GetRecommedProducts(int customerId, int prouductid, int pageIndex, persongetRecommedingCallback callback)
    {
        // Takes the customer, the product to base recommendations on and a page index; replies
        // parse as GetRecommedProductResulstData.
        mypersongetRecommedingCallbackk = callback;
        UnityToService.unityToService.personGetRecommedingProductsServie(customerId, prouductid, pageIndex, getRecommedSuccessCallback, getRecommedFailCallback);
    }

    private void getRecommedSuccessCallback(string str)
    {
        if (mypersongetRecommedingCallbackk != null)
        {
            GetRecommedProductResulstData resultData = JsonMapper.ToObject<GetRecommedProductResulstData>(str);
            mypersongetRecommedingCallbackk(true, resultData);
        }
    }

    private void getRecommedFailCallback(string str)
    {
        if (mypersongetRecommedingCallbackk != null)
        {
            GetRecommedProductResulstData resultData = JsonMapper.ToObject<GetRecommedProductResulstData>(str);
            mypersongetRecommedingCallbackk(false, resultData);
        }
    }

    /// <summary>
    /// 添加收藏
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="type"></param>
    /// <param name="objectID"></param>
    /// <param name="callback"></param>
    public void personAddFavorite(int customerID, int type, int objectID, personAddFavoriteCallback callback)
    {
        // type and objectID together name what is being favourited. Adding replies with
        // defaultData, while deleting replies with DelFavoriteResponeData.
        mypersonAddFavoriteCallback = callback;
        UnityToService.unityToService.personAddFavoriteSerivice(customerID, type, objectID, AddFavoriteSuccessCallback, AddFavoriteFailCallback);
    }

    private void AddFavoriteSuccessCallback(string str)
    {
        if (mypersonAddFavoriteCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonAddFavoriteCallback(true, resultData);
        }
    }

    private void AddFavoriteFailCallback(string str)
    {
        if (mypersonAddFavoriteCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonAddFavoriteCallback(false, resultData);
        }
    }

    /// <summary>
    /// 删除收藏
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="type"></param>
    /// <param name="objectID"></param>
    /// <param name="callback"></param>
    public void personDelFavorite(int customerID, int type, int objectID, personDelFavoriteCallback callback)
    {
        mypersonDelFavoriteCallback = callback;
        UnityToService.unityToService.personDelFavoriteSerivice(customerID, type, objectID, DelFavoriteSuccessCallback, DelFavoriteFailCallback);
    }

    private void DelFavoriteSuccessCallback(string str)
    {
        if (mypersonDelFavoriteCallback != null)
        {
            DelFavoriteResponeData resultData = JsonMapper.ToObject<DelFavoriteResponeData>(str);
            mypersonDelFavoriteCallback(true, resultData);
        }
    }

    private void DelFavoriteFailCallback(string str)
    {
        if (mypersonDelFavoriteCallback != null)
        {
            DelFavoriteResponeData resultData = JsonMapper.ToObject<DelFavoriteResponeData>(str);
            mypersonDelFavoriteCallback(false, resultData);
        }
    }
    #endregion

    #region Mall
    /// <summary>
    /// 获取渲染方案价格接口
    /// </summary>
    /// <param name="callback"></param>
    public void personnGetRenderType(int customerID, personGetRenderFeesCallback callback)
    {
        // Fetches render prices for the customer; both routes parse the reply as
        // GetRenderFeeReponseResultData.
        mypersonGetRenderFeesCallback = callback;
        UnityToService.unityToService.personGetRenderFeesService(customerID, GetRenderFeesSuccessCallback,
            GetRenderFeesFailCallback);
    }
    private void GetRenderFeesSuccessCallback(string str)
    {
        if (mypersonGetRenderFeesCallback != null)
        {
            GetRenderFeeReponseResultData resultData = JsonMapper.ToObject<GetRenderFeeReponseResultData>(str);
            mypersonGetRenderFeesCallback(true, resultData);
        }
    }
    private void GetRenderFeesFailCallback(string str)
    {
        if (mypersonGetRenderFeesCallback != null)
        {
            GetRenderFeeReponseResultData resultData = JsonMapper.ToObject<GetRenderFeeReponseResultData>(str);
            mypersonGetRenderFeesCallback(false, resultData);
        }
    }
    #endregion
    #region 获取产品详情 
    /// <summary>
    ///   获取产品详情
    /// </summary>
    /// <param name="callback"></param>
    public void GetProductDetailController(List<string> ids, personGetProducctDetailsCallback callback)
    {
        // Makes the same service call that downloadHouseJson uses for missing products, also with
        // ZFTools.GetCustomerID. Here, though, the reply goes to the caller's delegate instead of
        // being stored in PCDatabase.
        mypersonGetProducctDetailsCallback = callback;
        UnityToService.unityToService.GetProductDetailsService(ids, ZFTools.GetCustomerID(), ProductDetailsSuccessCallback, ProductDetailsFailCallback);
    }

    private void ProductDetailsSuccessCallback(string str)
    {
        if (mypersonGetProducctDetailsCallback != null)
        {
            GetProductDetailsResponseData resultData = JsonMapper.ToObject<GetProductDetailsResponseData>(str);
            mypersonGetProducctDetailsCallback(true, resultData);
        }
    }

    private void ProductDetailsFailCallback(string str)
    {
        if (mypersonGetProducctDetailsCallback != null)
        {
            GetProductDetailsResponseData resultData = JsonMapper.ToObject<GetProductDetailsResponseData>(str);
            mypersonGetProducctDetailsCallback(false, resultData);
        }
    }
    #endregion

    #region 捆绑模式
    /// <summary>
    /// 获取渲染图数量
    /// </summary>
    /// 
    /// <param name="callback"></param>
    public void personGetRenderCoin(int customerID, personGetRenderCoinCallback callback)
    {
        // Both routes parse the reply as GetRenderCoinReponseData.
        mypersonGetRenderCoinCallback = callback;
        UnityToService.unityToService.personGetCoinCountService(customerID, PersonalGetCoinCountSuccessCallback,
            PersonalGetCoinCountFailCallback);
    }
    private void PersonalGetCoinCountSuccessCallback(string str)
    {
        if (mypersonGetRenderCoinCallback != null)
        {
            GetRenderCoinReponseData resultData = JsonMapper.ToObject<GetRenderCoinReponseData>(str);
            mypersonGetRenderCoinCallback(true, resultData);
        }
    }
    private void PersonalGetCoinCountFailCallback(string str)
    {
        if (mypersonGetRenderCoinCallback != null)
        {
            GetRenderCoinReponseData resultData = JsonMapper.ToObject<GetRenderCoinReponseData>(str);
            mypersonGetRenderCoinCallback(false, resultData);
        }
    }

    /// <summary>
    /// 绑定登陆接口
    /// </summary>
    /// <param name="callback"></param>
    public void personBindLogin(string phoneNum, string code, string verify, personBindLoginCallback callback)
    {
        // Phone number, code and verification code pass through unchanged; replies parse as
        // BindLicenseReponseReultData.
        mypersonBindLoginCallback = callback;
        UnityToService.unityToService.personBindLoginService(phoneNum, code, verify, PersonalBindLoginSuccessCallback,
           PersonalBindLoginFailCallback);
    }
    private void PersonalBindLoginSuccessCallback(string str)
    {
        if (mypersonBindLoginCallback != null)
        {
            BindLicenseReponseReultData resultData = JsonMapper.ToObject<BindLicenseReponseReultData>(str);
            mypersonBindLoginCallback(true, resultData);
        }
    }
    private void PersonalBindLoginFailCallback(string str)
    {
        if (mypersonBindLoginCallback != null)
        {
            BindLicenseReponseReultData resultData = JsonMapper.ToObject<BindLicenseReponseReultData>(str);
            mypersonBindLoginCallback(false, resultData);
        }
    }

    /// <summary>
    /// 修改手机号码前发送手机验证码
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="callback"></param>
    public void personSendCode(string phoneNum, personSendCodeCallback callback)
    {
        // Uses the pad-binding verification service, which is separate from the login and register
        // code requests and has its own delegate field.
        mypersonSendCodeCallback = callback;
        UnityToService.unityToService.SendPhoneVerifyCodeForPadBind(phoneNum, PersonalSendCodeSuccessCallback,
         PersonalSendCodeFailCallback);
    }
    private void PersonalSendCodeSuccessCallback(string str)
    {
        if (mypersonSendCodeCallback != null)
        {
            SendPhoneReponseResultData resultData = JsonMapper.ToObject<SendPhoneReponseResultData>(str);
            mypersonSendCodeCallback(true, resultData);
        }
    }

    private void PersonalSendCodeFailCallback(string str)
    {
        if (mypersonSendCodeCallback != null)
        {
            SendPhoneReponseResultData resultData = JsonMapper.ToObject<SendPhoneReponseResultData>(str);
            mypersonSendCodeCallback(false, resultData);
        }
    }
    #endregion

    #region 升级服务费列表
    /// <summary>
    /// Both routes parse the reply as GetUpgradeFeeConfsReponseResultData.
    /// </summary>
    public void personGetFeeConfs(int customerID, personGetFeeConfsCallback callback)
    {
        mypersonGetFeeConfsCallback = callback;
        UnityToService.unityToService.personGetFeeConfsService(customerID, PersonalGetFeeConfsSuccessCallback,
            PersonalGetFeeConfsFailCallback);
    }
    private void PersonalGetFeeConfsSuccessCallback(string str)
    {
        if (mypersonGetFeeConfsCallback != null)
        {
            GetUpgradeFeeConfsReponseResultData resultData = JsonMapper.ToObject<GetUpgradeFeeConfsReponseResultData>(str);
            mypersonGetFeeConfsCallback(true, resultData);
        }
    }

    private void PersonalGetFeeConfsFailCallback(string str)
    {
        if (mypersonGetFeeConfsCallback != null)
        {
            GetUpgradeFeeConfsReponseResultData resultData = JsonMapper.ToObject<GetUpgradeFeeConfsReponseResultData>(str);
            mypersonGetFeeConfsCallback(false, resultData);
        }
    }
    #endregion

    #region 获取微信的二维码赏
    /// <summary>
    /// 获取微信二维码赏
    /// </summary>
    /// <param name="callback"></param>
    public void personMemberShipQCUrl(int customerID, string licenseCode,int periodType,personMemberShipQCUrlCallback callback)
    {
        // The license code and period type pass through to the service; replies parse as
        // MemberShipGetQCUrlReponseResultData.
        mypersonMemberShipQCUrlCallback = callback;
        UnityToService.unityToService.personMemberShipGetQCUrlService(customerID, licenseCode,periodType, PersonalMemberShipQCUrlSuccessCallback,
         PersonalMemberShipQCUrlFailCallback);
    }
    private void PersonalMemberShipQCUrlSuccessCallback(string str)
    {
        if (mypersonMemberShipQCUrlCallback != null)
        {
            MemberShipGetQCUrlReponseResultData resultData = JsonMapper.ToObject<MemberShipGetQCUrlReponseResultData>(str);
            mypersonMemberShipQCUrlCallback(true, resultData);
        }
    }

    private void PersonalMemberShipQCUrlFailCallback(string str)
    {
        if (mypersonMemberShipQCUrlCallback != null)
        {
            MemberShipGetQCUrlReponseResultData resultData = JsonMapper.ToObject<MemberShipGetQCUrlReponseResultData>(str);
            mypersonMemberShipQCUrlCallback(false, resultData);
        }
    }
    #endregion

    #region 渲染费PC接口
    /// <summary>
    /// 提交渲染图
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callback"></param>
    public void personSubmitRender(SubmitRenderRequestData data, personSubmitRenderCallback callback)
    {
        // The submit request is passed as it is; both routes parse the reply as
        // SubmitRenderReponseResultData.
        mypersonSubmitRenderCallback = callback;
        UnityToService.unityToService.SubmitRenderService(data, PersonalSubmitRenderSuccessCallback,
           PersonalSubmitRenderFailCallback);
    }
    private void PersonalSubmitRenderSuccessCallback(string str)
    {
        if (mypersonSubmitRenderCallback != null)
        {
            SubmitRenderReponseResultData resultData =
                JsonMapper.ToObject<SubmitRenderReponseResultData>(str);
            mypersonSubmitRenderCallback(true, resultData);
        }
    }

    private void PersonalSubmitRenderFailCallback(string str)
    {
        if (mypersonSubmitRenderCallback != null)
        {
            SubmitRenderReponseResultData resultData =
                JsonMapper.ToObject<SubmitRenderReponseResultData>(str);
            mypersonSubmitRenderCallback(false, resultData);
        }
    }

    /// <summary>
    /// 查看渲染状态
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="renderID"></param>
    /// <param name="callback"></param>
    public void personRenderStatus(int customerID, int renderID, personRenderStatusCallback callback)
    {
        // Checks one render by customer and render ID. Each call replaces the delegate, so polling
        // several renders at once reports them all to the latest caller.
        mypersonRenderStatusCallback = callback;
        UnityToService.unityToService.RenderStatusService(customerID, renderID, PersonalRenderStatusSuccessCallback,
            PersonalRenderStatusFailCallback);
    }

    private void PersonalRenderStatusSuccessCallback(string str)
    {
        if (mypersonRenderStatusCallback != null)
        {
            GetRenderProejctStatusReponseResultData resultData =
                JsonMapper.ToObject<GetRenderProejctStatusReponseResultData>(str);
            mypersonRenderStatusCallback(true, resultData);
        }
    }
    private void PersonalRenderStatusFailCallback(string str)
    {
        if (mypersonRenderStatusCallback != null)
        {
            GetRenderProejctStatusReponseResultData resultData = JsonMapper.ToObject<GetRenderProejctStatusReponseResultData>(str);
            mypersonRenderStatusCallback(false, resultData);
        }
    }
    #endregion


    #region 保存方案封装操作

    /// <summary>
    /// 保存方案数据 封装好的自动保存数据
    /// </summary>
    public void saveHouseLayoutSolution(HouseLayoutSolutionDto dto, ClientsResponseData clientData)
    {
        // The order matters. The request is built first; then uploadSolutionFilesBySolution writes
        // the solution JSON to disk and lists the files; only then is the save sent.
        // SaveSolutionCallBack is the delegate, so the result is handled inside this class rather
        // than by a caller.
        SaveHouseSolutionRequestData data = GetSaveRoomSolutionData(dto, clientData);
        List<string> filePahts = uploadSolutionFilesBySolution(dto);
        SaveHouse(data, filePahts, SaveSolutionCallBack);
    }
    /// <summary>
    /// 户型图保存数据
    /// </summary>
    /// <param name="data"></param>
    private void SaveSolutionCallBack(bool state, SaveRoomSolutionResponseData data)
    {

        // A save counts as successful only when the reply came through the success route and
        // IsOperationSuccess is true. Otherwise the server's ErrorMessage is shown.
        if (state && data.IsOperationSuccess)
        {
            //方案类型
            #region  区分方案状态选择
            if (saveStatus == (int)SaveType.Noraml && ZFTools.IsCurrentScene(SceneType.HouseLayout))
            {
                // The client-save window closes only in normal save mode while the house-layout
                // scene is current. Other modes, including the fast save that saveStatus starts
                // with, leave windows open.
                var win = UIBaseManger.GetWindow<SaveClientSolutionPanel>();
                if (win != null)
                {
                    win.Close();
                }
            }
            #endregion

            // Each uploaded file returns with the key it was sent under. A key equal to a
            // texture's gUID is its full image, and gUID plus "_s" is its small image, matching
            // the keys GetSaveRoomSolutionData assigned. The search runs over
            // ShareMethods.currentProgramData rather than the DTO passed in, and stops at the
            // first matching texture.
            for (int i = 0; i < data.Result.UploadedFileUrls.Count; i++)
            {
                SaveRoomSolutionFileUrlsData uploadedFile = data.Result.UploadedFileUrls[i];

                //修改方案效果图
                for (var j = 0; j < ShareMethods.currentProgramData.solutionTextures.Count; j++)
                {
                    D3ProductScreenshotRelationshipDto solutionTexture = ShareMethods.currentProgramData.solutionTextures[j];
                    if (solutionTexture == null)
                    {
                        continue;
                    }
                    if (uploadedFile.Key == solutionTexture.gUID && !String.IsNullOrEmpty(uploadedFile.Url))
                    {
                        //本地保存、请求
                        string _filePath=ShareMethods.ReturnPanoramaChoosePath(solutionTexture.downLoadAllUrl, ShareMethods.currentProgramData.id + string.Empty);
                       // The cached copy, found from the old URL and the program ID, is renamed to
                       // the file name of the new URL, so a later lookup by the new URL finds it.
                       // For example, a cached file ending in local.png with a returned URL ending
                       // in a1b2.png leaves a1b2.png in the same folder. If no cached file exists,
                       // only the URLs change.
                       System.IO.FileInfo file=new System.IO.FileInfo(_filePath.Replace("file://", string.Empty));
                        if (file.Exists) {
                            //修改，并且刷新资源
                            string newFileName = System.IO.Path.GetFileName(uploadedFile.Url);
                            string oldFileName=System.IO.Path.GetFileName(_filePath);
                            string oldPath = _filePath;
                            string newPath = _filePath.Replace(oldFileName, newFileName);
                            System.IO.File.Move(oldPath, newPath);
                        }
                        // After this, the texture's URLs start with http, so the next save's
                        // prefix test treats them as already on the server and does not upload
                        // them again.
                        solutionTexture.downLoadAllUrl =uploadedFile.Url;
                        solutionTexture.downLoadUrl = uploadedFile.Url;
                       
                        break;
                    }
                    else if (uploadedFile.Key == solutionTexture.gUID + "_s" && !String.IsNullOrEmpty(uploadedFile.Url))
                    {
                        // Same renaming for the small image, starting from SmallImageUrl; only
                        // SmallImageUrl is updated, and the full-image URLs stay as they are.
                        string _filePath=ShareMethods.ReturnPanoramaChoosePath(solutionTexture.SmallImageUrl, ShareMethods.currentProgramData.id + string.Empty);
                        System.IO.FileInfo file=new System.IO.FileInfo(_filePath.Replace("file://", string.Empty));
                        if (file.Exists) {
                            //修改，并且刷新资源
                            string newFileName = System.IO.Path.GetFileName(uploadedFile.Url);
                            string oldFileName=System.IO.Path.GetFileName(_filePath);
                            string oldPath = _filePath;
                            string newPath = _filePath.Replace(oldFileName, newFileName);
                            System.IO.File.Move(oldPath, newPath);
                        }
                        solutionTexture.SmallImageUrl =uploadedFile.Url;
                        break;
                    }
                }

            }
            // Runs after every returned URL has been applied, so fnSaveProgramDataSuccess sees the
            // updated textures.
            CUserInterface.userInterface.fnSaveProgramDataSuccess();

            showAlertMessage("保存成功");
            if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
            {
                LoadingPanel.loadingPanel.closeLoading();

            }
        }
        else
        {
            showAlertMessage(data.ErrorMessage);
            if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
        }
        // Runs after success and failure alike, so the save button is re-enabled once any reply
        // arrives.
        if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
        {
            UIBaseManger.GetWindow<TopOpratePanel>().setSaveBtnStatus(true);
        }
    }

    /// <summary>
    /// 方案保存数据的封装
    /// </summary>
    /// <param name="dto"></param>
    /// <param name="clientData"></param>
    /// <returns></returns>
    private SaveHouseSolutionRequestData GetSaveRoomSolutionData(HouseLayoutSolutionDto dto, ClientsResponseData clientData)
    {
        // clientData must not be null, because its GUID is read immediately. Authority 0,
        // IntentStatus 1 and SolutionUploadType 1 are fixed values sent with every save.
        SaveHouseSolutionRequestData data = new SaveHouseSolutionRequestData();
        data.SolutionUser = clientData;
        data.SolutionUserGUID = data.SolutionUser.GUID;
        data.CutomerID = ZFTools.GetCustomerID();
        data.Authority = 0;
        data.DecorationStyle = dto.decorationStyleCode;
        data.GUID = dto.gUID;
        // JsonFileKey is the solution GUID, the same GUID uploadSolutionFilesBySolution uses to
        // name the JSON file it writes.
        data.JsonFileKey = dto.gUID;
        data.Images = new List<SaveRoomRequesImagesData>();
        bool haveMainPhoto = false;
        //返回户型图中不删除的rooms集合
        List<string> holdRooms = new List<string>();
        // Rooms that are null or have DeleteStatus 1 are left out. This set decides whether a
        // texture goes into its room's image list or into the solution-level list.
        foreach (RoomDto room in dto.RoomList)
        {
            if (room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            holdRooms.Add(room.gUID);
        }

        // A texture whose RoomGUID names a kept room is only checked for the main flag here; the
        // room loop below adds it to that room. Textures with no room, or whose room was deleted,
        // become solution-level images. For example, a whole-house panorama with an empty RoomGUID
        // is added here, while a shot of a kept bedroom is added under that room.
        for (int i = 0; i < dto.solutionTextures.Count; i++)
        {
            if (!String.IsNullOrEmpty(dto.solutionTextures[i].RoomGUID) && holdRooms.Contains(dto.solutionTextures[i].RoomGUID))
            {
                if (dto.solutionTextures[i].isMainPhoto)
                {
                    haveMainPhoto = true;
                }
            }
            else
            {
                SaveRoomRequesImagesData img = new SaveRoomRequesImagesData();
                img.CloudRenderProgress = dto.solutionTextures[i].CloudRenderProgress;
                img.GUID = dto.solutionTextures[i].gUID;
                img.IsMainImage = dto.solutionTextures[i].isMainPhoto;
                if (img.IsMainImage)
                {
                    haveMainPhoto = true;
                }
                img.Type = dto.solutionTextures[i].Type;
                img.CloudRenderID = dto.solutionTextures[i].CloudRenderID;
                // This test decides between local file and server URL. IndexOf returns 0 only when
                // the lowered URL starts with http. A local path like C:/x/a.png gives -1 and is
                // sent as file key gUID with no URL. An http or https address gives 0 and is sent
                // as ImageUrl. An empty string gives -1 but fails the empty check, so it goes out
                // as an empty URL with no key. The URL must be non-null, because ToLower runs
                // before the empty check.
                int indexpng = dto.solutionTextures[i].downLoadUrl.ToLower().IndexOf("http");//不含http 
                if (indexpng != 0 && !string.IsNullOrEmpty(dto.solutionTextures[i].downLoadUrl))
                {
                    img.ImageFileKey = dto.solutionTextures[i].gUID;
                    img.ImageUrl = string.Empty;
                }
                else
                {
                    img.ImageFileKey = string.Empty;
                    img.ImageUrl = dto.solutionTextures[i].downLoadUrl;
                }

                //小图
                int indexsmallpng = dto.solutionTextures[i].SmallImageUrl.ToLower().IndexOf("http");//不含http 
                if (indexsmallpng != 0 && !string.IsNullOrEmpty(dto.solutionTextures[i].SmallImageUrl))
                {
                    // Small images use the key gUID plus "_s", the suffix SaveSolutionCallBack
                    // looks for when matching returned URLs.
                    img.SmallImageFileKey = dto.solutionTextures[i].gUID + "_s";
                    img.SmallImageUrl = string.Empty;
                }
                else
                {
                    img.SmallImageFileKey = string.Empty;
                    img.SmallImageUrl = dto.solutionTextures[i].SmallImageUrl;
                }
                data.Images.Add(img);
            }
        }
        // If nothing seen so far is flagged as main, the first solution-level image is promoted.
        // haveMainPhoto then stays true, so no room image is promoted later.
        if (!haveMainPhoto && data.Images.Count > 0)
        {
            haveMainPhoto = true;
            data.Images[0].IsMainImage = true;
        }

        data.Introduction = "方案简介";
        data.CADJsonFileKey = string.Empty;
        if (string.IsNullOrEmpty(dto.name))
        {
            // An unnamed DTO gets a fixed prefix followed by local time in yyMMddHHmm form, ten
            // digits in all.
            data.Name = "效果图" + DateTime.Now.ToString("yyMMddHHmm");
        }
        else
        {
            // A DTO that has a name is saved under PCController.effectName, not under dto.name.
            data.Name = PCController.effectName;
        }

        data.ProviderType = dto.ProviderType;
        data.ProviderVersion = dto.ProviderVersion;
        data.IntentStatus = 1;
        data.SolutionRangeType = PCController.CurrentRangeType;
        data.Rooms = new List<SaveRoomRequestRoomsData>();
        // Every entry of RoomList is written here, including rooms with DeleteStatus 1 that
        // holdRooms left out.
        foreach (RoomDto room in dto.RoomList)
        {
            SaveRoomRequestRoomsData roomData = new SaveRoomRequestRoomsData();
            roomData.GUID = room.gUID;
            roomData.StyleID = room.roomStyleID;
            roomData.ProductIDs = room.Products;
            roomData.ProductGroups = new List<SaveRoomRequestProductGroupsData>();
            roomData.Images = new List<SaveRoomRequesImagesData>();
            // Collects this room's images using the same local-or-URL rule and the same "_s"
            // small-image key as the solution-level list.
            foreach (D3ProductScreenshotRelationshipDto relationship in dto.solutionTextures)
            {
                if (relationship.RoomGUID == roomData.GUID)
                {
                    SaveRoomRequesImagesData imageData = new SaveRoomRequesImagesData();
                    imageData.CloudRenderProgress = relationship.CloudRenderProgress;
                    imageData.GUID = relationship.gUID;
                    imageData.IsMainImage = relationship.isMainPhoto;
                    if (imageData.IsMainImage)
                    {
                        haveMainPhoto = true;
                    }
                    imageData.Type = relationship.Type;
                    imageData.CloudRenderID = relationship.CloudRenderID;
                    int indexpng = relationship.downLoadUrl.ToLower().IndexOf("http");//不含http 
                    if (indexpng != 0 && !string.IsNullOrEmpty(relationship.downLoadUrl))
                    {
                        imageData.ImageFileKey = relationship.gUID;
                        imageData.ImageUrl = string.Empty;
                    }
                    else
                    {
                        imageData.ImageFileKey = string.Empty;
                        imageData.ImageUrl = relationship.downLoadUrl;
                    }
                    //小图
                    int indexsmallpng = relationship.SmallImageUrl.ToLower().IndexOf("http");//不含http 
                    if (indexsmallpng != 0 && !string.IsNullOrEmpty(relationship.SmallImageUrl))
                    {
                        imageData.SmallImageFileKey = relationship.gUID + "_s";
                        imageData.SmallImageUrl = string.Empty;
                    }
                    else
                    {
                        imageData.SmallImageFileKey = string.Empty;
                        imageData.SmallImageUrl = relationship.SmallImageUrl;
                    }

                    roomData.Images.Add(imageData);
                }
            }
            // haveMainPhoto carries across rooms, so at most one room image is promoted. It is the
            // first image of the first room, in RoomList order, that has images, and only when no
            // image anywhere was flagged and the solution-level list was empty.
            if (!haveMainPhoto && roomData.Images.Count > 0)
            {
                haveMainPhoto = true;
                roomData.Images[0].IsMainImage = true;
            }
            // Every room receives the full roomProSubTexs list, not just entries for that room. A
            // MakeupID that does not parse leaves TextureID at 0, since TryParse writes 0 on
            // failure: "17" gives 17 and "abc" gives 0.
            roomData.UploadTextureColorsReplacementResults = new List<SaveRoomRequesTextrueResultData>();
            foreach (RoomProductSubTexture rpst in dto.roomProSubTexs)
            {
                SaveRoomRequesTextrueResultData result = new SaveRoomRequesTextrueResultData();
                result.GUID = rpst.gUID;
                result.TargetGUIDs = rpst.roomProductGUID;
                int.TryParse(rpst.MakeupID, out result.TextureID);
                roomData.UploadTextureColorsReplacementResults.Add(result);
            }
            // Takes products whose RoomGUID matches this room. GUID is always sent empty. PriceID
            // is sent only for a positive integer: "25" gives 25, while "0", "-3" or "" give null.
            roomData.Products = new List<SaveRoomRequestProductsData>();
            foreach (ProductDtos pd in dto.ProductsList)
            {
                if (pd.RoomGUID == roomData.GUID)
                {
                    SaveRoomRequestProductsData spd = new SaveRoomRequestProductsData();
                    spd.Count = pd.count;
                    spd.GUID = string.Empty;
                    int priceID = 0;
                    if (int.TryParse(pd.productPriceID, out priceID) && priceID > 0)
                    {
                        spd.PriceID = priceID;
                    }
                    else
                    {
                        spd.PriceID = null;
                    }
                    spd.ProductID = pd.productID;
                    roomData.Products.Add(spd);

                }
            }
            roomData.Name = room.name;
            if (String.IsNullOrEmpty(roomData.Name))
            {
                roomData.Name = "未命名";
            }
            roomData.GUID = room.gUID;
            roomData.JsonFileKey = string.Empty;
            data.Rooms.Add(roomData);
        }
        // The AIRooms list is always present, and empty when there is no AI room data. Each entry
        // carries only GUID and style, with an empty product list.
        data.AIRooms = new List<SaveRoomRequestAIRoomsData>();
        if (dto.houseAIRoomData != null && dto.houseAIRoomData.AIRoomS != null && dto.houseAIRoomData.AIRoomS.Count > 0)
        {
            foreach (AIRoomS aiRoomS in dto.houseAIRoomData.AIRoomS)
            {

                SaveRoomRequestAIRoomsData aiRoomData = new SaveRoomRequestAIRoomsData();
                aiRoomData.GUID = aiRoomS.GUID;
                aiRoomData.StyleID = aiRoomS.StyleID;
                aiRoomData.Products = new List<int>();
                data.AIRooms.Add(aiRoomData);

            }
        }
        data.SolutionLayoutType = dto.solutionLayoutTypeCode;
        data.SolutionUploadType = 1;

        return data;
    }

    /// <summary>
    /// 户型图保存时 上传的文件
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    private List<string> uploadSolutionFilesBySolution(HouseLayoutSolutionDto dto)
    {
        // Returns the files to upload in this order: local full and small texture images, the
        // solution JSON, then remote sub-texture image URLs. It applies the same http-prefix test
        // as GetSaveRoomSolutionData, so the textures listed here are those that received file
        // keys there.
        List<string> files = new List<string>();
        foreach (D3ProductScreenshotRelationshipDto sTexture in dto.solutionTextures)
        {
            int indexpng = sTexture.downLoadUrl.ToLower().IndexOf("http");//不含http 
            if (indexpng != 0 && !string.IsNullOrEmpty(sTexture.downLoadUrl))
            {
                files.Add(sTexture.downLoadUrl);
            }

            //小图
            int indexsmallpng = sTexture.SmallImageUrl.ToLower().IndexOf("http");//不含http 
            if (indexsmallpng != 0 && !string.IsNullOrEmpty(sTexture.SmallImageUrl))
            {
                files.Add(sTexture.SmallImageUrl);
            }
        }
        // The DTO is serialized now, before the save reply, so any URLs that SaveSolutionCallBack
        // later rewrites still hold their earlier values in this file.
        string historyJson = JsonMapper.ToJson(dto);
        // On macOS the path comes from ReturnPanoramaChoosePath instead of ReturnChoosePath. Both
        // take the file name gUID.txt and the current program's ID.
        string jsStr = ShareMethods.ReturnChoosePath(dto.gUID + ".txt", ShareMethods.currentProgramData.id.ToString());
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            jsStr = ShareMethods.ReturnPanoramaChoosePath(dto.gUID + ".txt", ShareMethods.currentProgramData.id.ToString());
        }
        // The file is written before its path joins the list, so it exists on disk by the time
        // SaveHouse hands the list on.
        ShareMethods.CreateU3dLogFile(jsStr, historyJson, 0);
        files.Add(jsStr);
        // Sub-textures follow the opposite rule: only entries that are not deleted and whose image
        // URL starts with http are added, and local paths are skipped.
        foreach (RoomProductSubTexture subTeX in dto.roomProSubTexs)
        {
            if (subTeX == null || subTeX.DeleteStatus == 1)
            {
                continue;
            }
            if (!string.IsNullOrEmpty(subTeX.GuiZaoNiTuAnImageURL))
            {
                int indexpng = subTeX.GuiZaoNiTuAnImageURL.ToLower().IndexOf("http");//不含http 
                if (indexpng == 0)
                {
                    files.Add(subTeX.GuiZaoNiTuAnImageURL);
                }

            }

        }
        return files;
    }

    #endregion

    #region 获取介绍
    public void personGetIntroduction(personGetIntroductionCallback callback)
    {
        mypersonGetIntroductionCallback = callback;
        UnityToService.unityToService.GetIntroducitonService(PersonalGetIntroductionSuccessCallback,
            PersonalGetIntroductionFailCallback);
    }
    private void PersonalGetIntroductionSuccessCallback(string str)
    {
        if (mypersonGetIntroductionCallback != null)
        {
            GetIntroductionReponseData resultData = JsonMapper.ToObject<GetIntroductionReponseData>(str);
            mypersonGetIntroductionCallback(true, resultData);
        }
    }

    private void PersonalGetIntroductionFailCallback(string str)
    {
        if (mypersonGetIntroductionCallback != null)
        {
            GetIntroductionReponseData resultData = JsonMapper.ToObject<GetIntroductionReponseData>(str);
            mypersonGetIntroductionCallback(false, resultData);
        }
    }
    #endregion

    #region 全局提示信息
    /// <summary>
    /// Shows the message for 3 seconds unless a duration is given; GetClientMenuData's handler and
    /// OpenTemporary call the tip panel directly with their own durations instead.
    /// </summary>
    public void showAlertMessage(string alert, float showTimer = 3f)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(alert, showTimer);
    }
    #endregion
    #region 阅读提醒消息
    /// <summary>
    /// Marks one reminder as read by its ID; both routes parse the reply as defaultData.
    /// </summary>
    public void personReadReminder(int remindID, personReadReminderCallback callback)
    {
        mypersonReadReminderCallback = callback;
        UnityToService.unityToService.ReadReminderService(remindID, PersonalReadReminderSuccessCallback, PersonalReadReminderFailCallback);
    }

    private void PersonalReadReminderSuccessCallback(string str)
    {
        if (mypersonReadReminderCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonReadReminderCallback(true, resultData);
        }
    }
    private void PersonalReadReminderFailCallback(string str)
    {
        if (mypersonReadReminderCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonReadReminderCallback(false, resultData);
        }
    }

    #endregion

    /// <summary>
    /// 检测最新版本
    /// </summary>
    /// <param name="callback"></param>
    public void checkVersion(checkVersionCallback callback)
    {
        // Takes no parameters; both routes parse the reply as CheckVersionReposneData.
        myCheckVersionCallback = callback;
        UnityToService.unityToService.checkVersionService(checkVersionrSuccessCallback, checkVersionFailCallback);
    }

    private void checkVersionrSuccessCallback(string str)
    {
        if (myCheckVersionCallback != null)
        {
            CheckVersionReposneData resultData = JsonMapper.ToObject<CheckVersionReposneData>(str);
            myCheckVersionCallback(true, resultData);
        }
    }
    private void checkVersionFailCallback(string str)
    {
        if (myCheckVersionCallback != null)
        {
            CheckVersionReposneData resultData = JsonMapper.ToObject<CheckVersionReposneData>(str);
            myCheckVersionCallback(false, resultData);
        }
    }

    #region 产品分类
    /// <summary>
    /// 获取产品分类线索
    /// </summary>
    /// <param name="callback"></param>
    public void personCategoryMeta(int purpose, int? clientMenuData, persontCategoryMetaCallback callback)
    {
        // clientMenuData is nullable and reaches the service as null when no menu entry applies.
        mypersontCategoryMetaCallback = callback;
        UnityToService.unityToService.CategoryMetaService(purpose, clientMenuData, PersonalCategoryMetaSuccessCallback, PersonalCategoryMetaFailCallback);
    }

    private void PersonalCategoryMetaSuccessCallback(string str)
    {
        if (mypersontCategoryMetaCallback != null)
        {
            CategoryMetaReponseData resultData = JsonMapper.ToObject<CategoryMetaReponseData>(str);
            mypersontCategoryMetaCallback(true, resultData);
        }
    }
    private void PersonalCategoryMetaFailCallback(string str)
    {
        if (mypersontCategoryMetaCallback != null)
        {
            CategoryMetaReponseData resultData = JsonMapper.ToObject<CategoryMetaReponseData>(str);
            mypersontCategoryMetaCallback(false, resultData);
        }
    }

    #endregion

    #region 修改范围类型

    /// <summary>
    /// 修改范围类型
    /// </summary>
    /// <param name="rangeType"></param>
    /// <param name="callback"></param>
    public void personUpdateRangeType(int rangeType, personUpdateRangeTypeCallback callback)
    {
        // Only sends the new range type. CurrentRangeType and CurrentRangeTypes are not changed
        // here, whatever the reply says.
        mypersonUpdateRangeTypeCallback = callback;
        UnityToService.unityToService.UpdateRangeTypeSerivece(rangeType, PersonaUpdateRangeTypeSuccessCallback,
PersonalUpdateRangeTypeFailCallback);
    }
    private void PersonaUpdateRangeTypeSuccessCallback(string str)
    {
        if (mypersonUpdateRangeTypeCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonUpdateRangeTypeCallback(true, resultData);

        }
    }
    private void PersonalUpdateRangeTypeFailCallback(string str)
    {
        if (mypersonUpdateRangeTypeCallback != null)
        {
            defaultData resultData = JsonMapper.ToObject<defaultData>(str);
            mypersonUpdateRangeTypeCallback(false, resultData);
        }
    }

    #endregion
    #region 获取AI描绘室内布局的类型
    /// <summary>
    /// 获取AI描绘室内布局的类型
    /// </summary>
    /// <param name="callback"></param>
    public void personGetAIRoomTypes(personGetAIRoomTypesCallback callback)
    {
        // Takes no parameters; both routes parse the reply as AIRoomTypeReponseResultData.
        mypersonGetAIRoomTypesCallback = callback;
        UnityToService.unityToService.GetAIRoomTypeService(PersonalGetAIRoomTypesSuccessCallback, PersonalGetAIRoomTypesFailCallback);
    }
    private void PersonalGetAIRoomTypesSuccessCallback(string str)
    {
        if (mypersonGetAIRoomTypesCallback != null)
        {
            AIRoomTypeReponseResultData resultData = JsonMapper.ToObject<AIRoomTypeReponseResultData>(str);
            mypersonGetAIRoomTypesCallback(true, resultData);
        }
    }
    private void PersonalGetAIRoomTypesFailCallback(string str)
    {
        if (mypersonGetAIRoomTypesCallback != null)
        {
            AIRoomTypeReponseResultData resultData = JsonMapper.ToObject<AIRoomTypeReponseResultData>(str);
            mypersonGetAIRoomTypesCallback(false, resultData);
        }
    }
    #endregion

    #region 报价单
    /// <summary>
    /// 报价单保存
    /// </summary>
    /// <param name="keys"></param>
    /// <param name="callback"></param>
    public void personSaveQuotationOrder2V(SaveQuotationOrder2VReqeustData data, List<string> keys, personSaveQuotationCallback callback)
    {
        // keys go to the service together with the quotation data; both routes parse the reply as
        // defaultAddData.
        mypersonSaveQuotationCallback = callback;
        UnityToService.unityToService.GetSaveQuotation(data, keys, PersonaSaveQuotationSuccessCallback,
         PersonalSaveQuotationFailCallback);
    }

    private void PersonaSaveQuotationSuccessCallback(string str)
    {
        if (mypersonSaveQuotationCallback != null)
        {
            defaultAddData resultData = JsonMapper.ToObject<defaultAddData>(str);
            mypersonSaveQuotationCallback(true, resultData);
        }
    }
    private void PersonalSaveQuotationFailCallback(string str)
    {
        if (mypersonSaveQuotationCallback != null)
        {
            defaultAddData resultData = JsonMapper.ToObject<defaultAddData>(str);
            mypersonSaveQuotationCallback(false, resultData);
        }
    }

    #endregion

    #region 获取报价单列表
    public void personGetQuotationOrder(string guid, string financeAuditingFlag, int pageindex, int pageCount,
       personGetQuotationCallback callback)
    {
        // The GUID, audit flag, page index and page count pass through in that order; replies
        // parse as GetQuotationOrderReponseData.
        mypersonGetQuotationCallback = callback;
        UnityToService.unityToService.GetQuotationOrder(guid, financeAuditingFlag, pageindex, pageCount, PersonaGetQuotationSuccessCallback,
         PersonalGetQuotationFailCallback);
    }
    private void PersonaGetQuotationSuccessCallback(string str)
    {
        if (mypersonGetQuotationCallback != null)
        {
            GetQuotationOrderReponseData resultData = JsonMapper.ToObject<GetQuotationOrderReponseData>(str);
            mypersonGetQuotationCallback(true, resultData);
        }
    }
    private void PersonalGetQuotationFailCallback(string str)
    {
        if (mypersonGetQuotationCallback != null)
        {
            GetQuotationOrderReponseData resultData = JsonMapper.ToObject<GetQuotationOrderReponseData>(str);
            mypersonGetQuotationCallback(false, resultData);
        }
    }
    #endregion

    #region 报价单文件下载
    /// <summary>
    /// 报价单文件下载 
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="email"></param>
    /// <param name="callback"></param>
    public void personExportOrder(string guid, string email, personExportOrderCallback callback)
    {
        // Sends the quotation GUID and an email address to the export service; both routes parse
        // the reply as defaultAddData.
        mypersonExportOrderCallback = callback;
        UnityToService.unityToService.ExportOrder(guid, email, PersonaExportOrderSuccessCallback,
         PersonalExportOrderFailCallback);
    }
    private void PersonaExportOrderSuccessCallback(string str)
    {
        if (mypersonExportOrderCallback != null)
        {
            defaultAddData resultData = JsonMapper.ToObject<defaultAddData>(str);
            mypersonExportOrderCallback(true, resultData);
        }
    }
    private void PersonalExportOrderFailCallback(string str)
    {
        if (mypersonExportOrderCallback != null)
        {
            defaultAddData resultData = JsonMapper.ToObject<defaultAddData>(str);
            mypersonExportOrderCallback(false, resultData);
        }
    }

    #endregion

    #region 报价单删除
    public void personDeleteOrder(string guid, personDeleteOrderCallback callback)
    {
        // Deletes by GUID alone; both routes parse the reply as defaultAddData.
        mypersonDeleteOrderCallback = callback;
        UnityToService.unityToService.DeleteOrder(guid, PersonaDeleteOrderSuccessCallback,
         PersonalDeleteOrderFailCallback);
    }
    private void PersonaDeleteOrderSuccessCallback(string str)
    {
        if (mypersonDeleteOrderCallback != null)
        {
            defaultAddData resultData = JsonMapper.ToObject<defaultAddData>(str);
            mypersonDeleteOrderCallback(true, resultData);
        }
    }
    private void PersonalDeleteOrderFailCallback(string str)
    {
        if (mypersonDeleteOrderCallback != null)
        {
            defaultAddData resultData = JsonMapper.ToObject<defaultAddData>(str);
            mypersonDeleteOrderCallback(false, resultData);
        }
    }


    /// <summary>
    /// 保存左侧菜单栏操作
    /// </summary>
    public void GetClientMenuData()
    {
        // Requests the menu for the current customer with Callback as the delegate, replacing any
        // delegate that a direct caller of personGetClientMenuMataData had stored.
        personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
    }
    private void Callback(bool state, GetClientMeunMateResponseData data)
    {
        // Branches on data.IsOperationSuccess and ignores the bool. On success the whole reply is
        // written as LitJson text through ZFTools.SaveLeftMenuTxt; on failure the server's message
        // is shown for 5 seconds.
        if (data.IsOperationSuccess)
        {
            ZFTools.SaveLeftMenuTxt(LitJson.JsonMapper.ToJson(data));
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
    }
    #endregion

    #region 绿洲服务
    /// <summary>
    /// 获取出绿洲
    /// </summary>
    /// <param name="names"></param>
    /// <param name="country"></param>
    /// <param name="callBack"></param>
    public void personalCommunityNames(string names, string country, PCController.PersonGetHLLCommunityCallBack callBack)
    {
        // The names and country strings pass through unchanged; both routes parse the reply as
        // GetCommunityReponseResultData.
        myPersonGetHLLCommunityCallBack = callBack;
        UnityToService.unityToService.GetHLLCommunityNames(names, country, PersonalGetHLLCommunitySuccessCallback, PersonalGetHLLCommunityFailCallback);
    }
    public void PersonalGetHLLCommunitySuccessCallback(string str)
    {
        if (myPersonGetHLLCommunityCallBack != null)
        {
            GetCommunityReponseResultData reponseData = JsonMapper.ToObject<GetCommunityReponseResultData>(str);
            myPersonGetHLLCommunityCallBack(true, reponseData);
        }
    }
    public void PersonalGetHLLCommunityFailCallback(string str)
    {
        if (myPersonGetHLLCommunityCallBack != null)
        {
            GetCommunityReponseResultData reponseData = JsonMapper.ToObject<GetCommunityReponseResultData>(str);
            myPersonGetHLLCommunityCallBack(false, reponseData);
        }
    }


    /// <summary>
    /// 获取方案
    /// </summary>
    /// <param name="names"></param>
    /// <param name="commitePos"></param>
    /// <param name="index"></param>
    /// <param name="pagesize"></param>
    /// <param name="callBack"></param>
    public void personalSolutionJson(string names, string commitePos, int index, int pagesize, PCController.PersonGetSolutionCallBack callBack)
    {
        // Pages by index and page size; both routes parse the reply as
        // SolutionJsonsReponseResultData.
        myPersonGetSolutionCallBack = callBack;

        UnityToService.unityToService.GetHLLSolutionJsonData(names, commitePos, index, pagesize, PersonalSolutionJsonSuccessCallback, PersonalSolutionJsonFailCallback);
    }
    public void PersonalSolutionJsonSuccessCallback(string str)
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData reponseData = JsonMapper.ToObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(true, reponseData);
        }
    }
    public void PersonalSolutionJsonFailCallback(string str)
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData reponseData = JsonMapper.ToObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(false, reponseData);
        }
    }
    #endregion

    #region 产品详情缓存
    public void personGetProductSummaries(GetProductsRequestData data, PCController.PersonGetProdcutSummaCallBack callBack)
    {
        // Takes the same request type as personGetProducts but calls the summaries service and
        // replies with ProductSummariesReponseData.
        myPersonGetProdcutSummaCallBack = callBack;
        UnityToService.unityToService.GetProductSummaries(data, PersonalProuctSummaSuccessCallback, PersonalProductSummaFailCallback);
    }
    public void PersonalProuctSummaSuccessCallback(string str)
    {
        if (myPersonGetProdcutSummaCallBack != null)
        {
            ProductSummariesReponseData reponseResul = JsonMapper.ToObject<ProductSummariesReponseData>(str);
            myPersonGetProdcutSummaCallBack(true, reponseResul);
        }
    }
    public void PersonalProductSummaFailCallback(string str)
    {
        if (myPersonGetProdcutSummaCallBack != null)
        {
            ProductSummariesReponseData reponseResul = JsonMapper.ToObject<ProductSummariesReponseData>(str);
            myPersonGetProdcutSummaCallBack(false, reponseResul);
        }
    }
    #endregion

    #region 获取材质分类
    public void personGetMaterialCategories(long? ProductID, PCController.PersonGetMaterialCategoriesCallBack callBack)
    {
        // ProductID is nullable and reaches the service as null when categories are not tied to
        // one product.
        myPersonGetMaterialCategoriesCallBack = callBack;
        UnityToService.unityToService.GetMaterialCategory(ProductID, PersonalGetMaterialCategorySuccessCallback, PersonalGetMaterialCategoryFailCallback);
    }
    private void PersonalGetMaterialCategorySuccessCallback(string str)
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData reponseData = JsonMapper.ToObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(true, reponseData);
        }
    }
    private void PersonalGetMaterialCategoryFailCallback(string str)
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData reponseData = JsonMapper.ToObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(false, reponseData);
        }
    }
    #endregion

    #region 材质属性
    /// <summary>
    /// 获取材质属性
    /// </summary>
    /// <param name="categoryID"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <param name="callBack"></param>
    public void personGetMaterials(int categoryID, int pageIndex, int pageSize, PCController.PersonMaterialCallBack callBack)
    {
        // Pages materials within one category; replies parse as MaterialsReponseResultData.
        myPersonMaterialCallBack = callBack;
        UnityToService.unityToService.GetMaterialByCategoryID(categoryID, pageIndex, pageSize, PersonalMaterialsSuccessCallback, PersonalMaterialsFailCallback);
    }
    private void PersonalMaterialsSuccessCallback(string str)
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData reponseData = JsonMapper.ToObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(true, reponseData);
        }
    }
    private void PersonalMaterialsFailCallback(string str)
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData reponseData = JsonMapper.ToObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(false, reponseData);
        }
    }
    #endregion

    #region 我的收藏分组
    public void personFavrioutGroups(RequestFavoriteGroupsData data, List<string> keys, PCController.PersonFavrioutGroupsCallBack callBack)
    {
        // keys go to the service along with the group data; both routes parse the reply as
        // FavoriteGroupsReponseResultData.
        myPersonFavrioutGroupsCallBack = callBack;
        UnityToService.unityToService.GetFavrioutGroups(data, keys, PersonalFavrioutGroupsSuccessCallback, PersonalFavrioutGroupsFailCallback);
    }

    private void PersonalFavrioutGroupsSuccessCallback(string str)
    {
        if (myPersonFavrioutGroupsCallBack != null)
        {
            FavoriteGroupsReponseResultData reponseData = JsonMapper.ToObject<FavoriteGroupsReponseResultData>(str);
            myPersonFavrioutGroupsCallBack(true, reponseData);
        }
    }
    private void PersonalFavrioutGroupsFailCallback(string str)
    {
        if (myPersonFavrioutGroupsCallBack != null)
        {
            FavoriteGroupsReponseResultData reponseData = JsonMapper.ToObject<FavoriteGroupsReponseResultData>(str);
            myPersonFavrioutGroupsCallBack(false, reponseData);
        }
    }
    #endregion

    #region 删除收藏分组
    /// <summary>
    /// 删除收藏分组
    /// </summary>
    public void personRemoveFavrioutGroups(string guid, PCController.PersonRemoveFavrioutGroupsCallBack callBack)
    {
        // Removes one group by GUID; both routes parse the reply as
        // RemoveFavoriteReponseResulteData.
        myPersonRemoveFavrioutGroupsCallBack = callBack;
        UnityToService.unityToService.RemoveFavrioutGroups(guid, PersonalRemoveFavrioutGroupsSuccessCallback, PersonalRemoveFavrioutGroupsFailCallback);
    }
    private void PersonalRemoveFavrioutGroupsSuccessCallback(string str)
    {
        if (myPersonRemoveFavrioutGroupsCallBack != null)
        {
            RemoveFavoriteReponseResulteData reponseData = JsonMapper.ToObject<RemoveFavoriteReponseResulteData>(str);
            myPersonRemoveFavrioutGroupsCallBack(true, reponseData);
        }
    }
    private void PersonalRemoveFavrioutGroupsFailCallback(string str)
    {
        if (myPersonRemoveFavrioutGroupsCallBack != null)
        {
            RemoveFavoriteReponseResulteData reponseData = JsonMapper.ToObject<RemoveFavoriteReponseResulteData>(str);
            myPersonRemoveFavrioutGroupsCallBack(false, reponseData);
        }
    }
    #endregion

    #region 获取全部收藏的分组
    public void personFavriouAllGroups(int index, PCController.PersonFavrioutAllGroupsCallBack callBack)
    {
        // Fetches one page of all groups; both routes parse the reply as
        // GetFavoriteGroupsReponseResultData.
        myPersonFavrioutAllGroupsCallBack = callBack;
        UnityToService.unityToService.FavrioutAllGroups(index, PersonalFavrioutAllGroupsSuccessCallback, PersonalFavrioutAllGroupsFailCallback);
    }
    private void PersonalFavrioutAllGroupsSuccessCallback(string str)
    {
        if (myPersonFavrioutAllGroupsCallBack != null)
        {
            GetFavoriteGroupsReponseResultData reponseData = JsonMapper.ToObject<GetFavoriteGroupsReponseResultData>(str);
            myPersonFavrioutAllGroupsCallBack(true, reponseData);
        }
    }
    private void PersonalFavrioutAllGroupsFailCallback(string str)
    {
        if (myPersonFavrioutAllGroupsCallBack != null)
        {
            GetFavoriteGroupsReponseResultData reponseData = JsonMapper.ToObject<GetFavoriteGroupsReponseResultData>(str);
            myPersonFavrioutAllGroupsCallBack(false, reponseData);
        }
    }

    /// <summary>
    /// 收藏取消
    /// </summary>
    public void personFavrioutRoomSolution(string guid, bool favrioutState, PCController.PersonFavrioutRoomSolutionCallBack callBack)
    {
        // favrioutState is passed as it is, so the same call both adds and removes a favourite
        // room solution.
        myPersonFavrioutRoomSolutionCallBack = callBack;
        UnityToService.unityToService.RoomSolutionFavriout(guid, favrioutState, PersonalFavrioutRoomSolutionSuccessCallback, PersonalFavrioutRoomSolutionFailCallback);
    }
    private void PersonalFavrioutRoomSolutionSuccessCallback(string str)
    {
        if (myPersonFavrioutRoomSolutionCallBack != null)
        {
            defaultAddData reponseData = JsonMapper.ToObject<defaultAddData>(str);
            myPersonFavrioutRoomSolutionCallBack(true, reponseData);
        }
    }

    private void PersonalFavrioutRoomSolutionFailCallback(string str)
    {
        if (myPersonFavrioutRoomSolutionCallBack != null)
        {
            defaultAddData reponseData = JsonMapper.ToObject<defaultAddData>(str);
            myPersonFavrioutRoomSolutionCallBack(false, reponseData);
        }
    }
    #endregion
    #region 产品类型
    /// <summary>
    /// 获取产品类型库
    /// </summary>
    /// <param name="callback"></param>
    public void personProductCategoryABCs(int customerID, int purpose, string ismaterial,
        PCController.personProductCategoryABCsCallback callback)
    {
        // ismaterial is a string, not a bool, and passes through unchanged with the customer and
        // purpose.
        mypersonProductCategoryABCsCallback = callback;
        UnityToService.unityToService.persontProductCategoryABCsService(customerID, purpose, ismaterial,
         PersonalProductCategoryABCsSuccessCallback, PersonalProductCategoryABCsFailCallback);
    }

    private void PersonalProductCategoryABCsSuccessCallback(string str)
    {
        if (mypersonProductCategoryABCsCallback != null)
        {
            ProductCategoryABCsReposneData responseData = JsonMapper.ToObject<ProductCategoryABCsReposneData>(str);
            mypersonProductCategoryABCsCallback(true, responseData);
        }
    }

    private void PersonalProductCategoryABCsFailCallback(string str)
    {
        if (mypersonProductCategoryABCsCallback != null)
        {
            ProductCategoryABCsReposneData responseData = JsonMapper.ToObject<ProductCategoryABCsReposneData>(str);
            mypersonProductCategoryABCsCallback(false, responseData);
        }
    }

    #endregion
    #region 功能键
    /// <summary>
    /// 获取公司标识
    /// </summary>
    /// <param name="callBack"></param>
    public void personCompanyLogos(PCController.PersonCompanyLogosCallBack callBack)
    {
        // Takes no parameters; both routes parse the reply as CompanyMiniLogosReponseResultData.
        myPersonCompanyLogosCallBack = callBack;
        UnityToService.unityToService.CompanyLogosService(PersonalCompanyLogosSuccessCallback, PersonalCompanyLogosFailCallback);
    }
    private void PersonalCompanyLogosSuccessCallback(string str)
    {
        if (myPersonCompanyLogosCallBack != null)
        {
            CompanyMiniLogosReponseResultData reponseResul = JsonMapper.ToObject<CompanyMiniLogosReponseResultData>(str);
            myPersonCompanyLogosCallBack(true, reponseResul);
        }
    }
    private void PersonalCompanyLogosFailCallback(string str)
    {
        if (myPersonCompanyLogosCallBack != null)
        {
            CompanyMiniLogosReponseResultData reponseResul = JsonMapper.ToObject<CompanyMiniLogosReponseResultData>(str);
            myPersonCompanyLogosCallBack(false, reponseResul);
        }
    }
    #endregion
    #region 详情制作
    public void personGroupsDetail(string guid, PCController.PersonFavrioutGroupDetailCallBack callBack)
    {
        // Fetches one group's detail by GUID; both routes parse the reply as
        // FavrioutGroupsDetailReponseData.
        myPersonFavrioutGroupDetailCallBack = callBack;
        UnityToService.unityToService.GroupDetailService(guid, PersonalGroupsDetailSuccessCallback,
PersonalGroupsDetailFailCallback);
    }

    private void PersonalGroupsDetailSuccessCallback(string str)
    {
        if (myPersonFavrioutGroupDetailCallBack != null)
        {
            FavrioutGroupsDetailReponseData reponseData
                = JsonMapper.ToObject<FavrioutGroupsDetailReponseData>(str);
            myPersonFavrioutGroupDetailCallBack(true, reponseData);
        }
    }

    private void PersonalGroupsDetailFailCallback(string str)
    {
        if (myPersonFavrioutGroupDetailCallBack != null)
        {
            FavrioutGroupsDetailReponseData reponseData
                = JsonMapper.ToObject<FavrioutGroupsDetailReponseData>(str);
            myPersonFavrioutGroupDetailCallBack(false, reponseData);
        }
    }
    #endregion
    #region 户型图扫描
    /// <summary>
    /// 户型图扫描
    /// </summary>
    public void personScanHouseLayoutDiagram(string path, int scanType, PCController.PersonScanHouseLayoutDiagramCallBack callBack)
    {
        // Sends a local file path and scan type; both routes parse the reply as
        // ScanCoreHouseLayoutDiagramReponseData.
        myPersonScanHouseLayoutDiagramCallBack = callBack;
        UnityToService.unityToService.ScanHouseLayoutDiagramService(path, scanType, PersonalScanHouseLayoutDiagramSuccessCallback, PersonalScanHouseLayoutDiagramFailCallback);
    }
    private void PersonalScanHouseLayoutDiagramSuccessCallback(string str)
    {
        if (myPersonScanHouseLayoutDiagramCallBack != null)
        {
            ScanCoreHouseLayoutDiagramReponseData reponseData
                = JsonMapper.ToObject<ScanCoreHouseLayoutDiagramReponseData>(str);
            myPersonScanHouseLayoutDiagramCallBack(true, reponseData);
        }
    }

    private void PersonalScanHouseLayoutDiagramFailCallback(string str)
    {
        if (myPersonScanHouseLayoutDiagramCallBack != null)
        {
            ScanCoreHouseLayoutDiagramReponseData reponseData
                = JsonMapper.ToObject<ScanCoreHouseLayoutDiagramReponseData>(str);
            myPersonScanHouseLayoutDiagramCallBack(false, reponseData);
        }
    }
    #endregion
    #region 详情图上传
    public void personUploadFiles(byte[] bytes, string name, PCController.PersonUploadFilesCallBack callBack)
    {
        // Uploads the given bytes under the given name; both routes parse the reply as
        // UploadFilesReponseData.
        myPersonUploadFilesCallBack = callBack;
        UnityToService.unityToService.UploadFiles(bytes, name, PersonalUploadFilesSuccessCallback, PersonalUploadFilesFailCallback);
    }
    private void PersonalUploadFilesSuccessCallback(string str)
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData reponseData
                = JsonMapper.ToObject<UploadFilesReponseData>(str);
            myPersonUploadFilesCallBack(true, reponseData);
        }
    }
    private void PersonalUploadFilesFailCallback(string str)
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData reponseData
                = JsonMapper.ToObject<UploadFilesReponseData>(str);
            myPersonUploadFilesCallBack(false, reponseData);
        }
    }
    #endregion
    #region 性质类型
    public void personIdentityType(int type, PCController.PersonIdentityType callBack)
    {
        // Sends the identity type as an int; both routes parse the reply as defaultAddData.
        myPersonIdentityType = callBack;
        UnityToService.unityToService.UpdateCustomerIdentity(type, PersonalIdentityTypeSuccessCallback, PersonalIdentityTypeFailCallback);
    }
    private void PersonalIdentityTypeSuccessCallback(string str)
    {
        if (myPersonIdentityType != null)
        {
            defaultAddData reponseData
                = JsonMapper.ToObject<defaultAddData>(str);
            myPersonIdentityType(true, reponseData);
        }
    }

    private void PersonalIdentityTypeFailCallback(string str)
    {
        if (myPersonIdentityType != null)
        {
            defaultAddData reponseData
                = JsonMapper.ToObject<defaultAddData>(str);
            myPersonIdentityType(false, reponseData);
        }
    }
    #endregion
    #region 写入地址
    public void personIdentityAddress(string address, PCController.PersonIdentityTypeAddress callBack)
    {
        // Sends the address string; both routes parse the reply as defaultAddData.
        myPersonIdentityTypeAddress = callBack;
        UnityToService.unityToService.UpdateIndentityAddressDetail(address, PersonalIdentityAddressSuccessCallback, PersonalIdentityAddressFailCallback);
    }
    private void PersonalIdentityAddressSuccessCallback(string str)
    {
        if (myPersonIdentityTypeAddress != null)
        {
            defaultAddData reponseData
                = JsonMapper.ToObject<defaultAddData>(str);
            myPersonIdentityTypeAddress(true, reponseData);
        }
    }
    private void PersonalIdentityAddressFailCallback(string str)
    {
        if (myPersonIdentityTypeAddress != null)
        {
            defaultAddData reponseData
                = JsonMapper.ToObject<defaultAddData>(str);
            myPersonIdentityTypeAddress(false, reponseData);
        }
    }
    #endregion
    #region 写入昵称
    public void personIdentityName(string name, PCController.PersonIdentityTypeName callBack)
    {
        // Sends the new name; both routes parse the reply as defaultAddData.
        myPersonIdentityTypeName = callBack;
        UnityToService.unityToService.UpdateIndentityName(name, PersonalIdentityNameSuccessCallback, PersonalIdentityNameFailCallback);
    }
    private void PersonalIdentityNameSuccessCallback(string str)
    {
        if (myPersonIdentityTypeName != null)
        {
            defaultAddData reponseData
                = JsonMapper.ToObject<defaultAddData>(str);
            myPersonIdentityTypeName(true, reponseData);
        }
    }
    private void PersonalIdentityNameFailCallback(string str)
    {
        if (myPersonIdentityTypeName != null)
        {
            defaultAddData reponseData
                = JsonMapper.ToObject<defaultAddData>(str);
            myPersonIdentityTypeName(false, reponseData);
        }
    }

    #endregion

    #region 渲染户型图
    /// <summary>
    /// 渲染户型图
    /// </summary>
    /// <param name="data"></param>
    /// <param name="callBack"></param>
    public void personRenderHousePanorama(RenderHousePanoramaRequestData data, PCController.PersonRenderHousePanoramaCallBack callBack)
    {
        // The request data passes through unchanged; both routes parse the reply as
        // RenderHousePanoramaReponseData.
        myPersonRenderHousePanoramaCallBack = callBack;
        UnityToService.unityToService.RenderHousePanoramaService(data, PersonalRenderHousePanoramaSuccessCallback,
      PersonalRenderHousePanoramaFailCallback);
    }
    private void PersonalRenderHousePanoramaSuccessCallback(string str)
    {
        if (myPersonRenderHousePanoramaCallBack != null)
        {
            RenderHousePanoramaReponseData reponseResul = JsonMapper.ToObject<RenderHousePanoramaReponseData>(str);
            myPersonRenderHousePanoramaCallBack(true, reponseResul);
        }
    }
    private void PersonalRenderHousePanoramaFailCallback(string str)
    {
        if (myPersonRenderHousePanoramaCallBack != null)
        {
            RenderHousePanoramaReponseData reponseResul = JsonMapper.ToObject<RenderHousePanoramaReponseData>(str);
            myPersonRenderHousePanoramaCallBack(false, reponseResul);

        }
    }

    #endregion

    #region 创建存放到StreamAssets下的文件路径
    /// <summary>
    /// 创建存放到StreamAssets下的文件路径
    /// </summary>
    public string ReturnStreamingAssetsPath(string path)
    {
        string name = Path.GetFileName(path);

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.streamingAssetsPath + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the Windows editor every forward slash becomes a backslash; the Windows player
            // keeps forward slashes.
            path = Application.streamingAssetsPath + "\\";
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.streamingAssetsPath + "/";
        }
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = path + name;
        }
        else
        {
            path = "file://" + path + name;
        }
        return path;
    }
    #endregion

    #region  入口处理 下载远程安装/桌面App启动/整包远程升级关键代理
    /// <summary>
    /// 执行命令 
    /// </summary>
    /// <param name="localURL"></param>
    public void runCMD(string localURL)
    {
        // The helper executable is expected next to the data folder. For example, a dataPath of
        // C:/Game/Game_Data gives C:/Game/RawDownload.exe, because everything after the last slash
        // is replaced.
        string curPath = Application.dataPath;
        int index = curPath.LastIndexOf("/");
        curPath = curPath.Remove(index + 1) + "RawDownload.exe";
        string extens = Path.GetExtension(localURL);//获取扩展名（rar/exe）解/自启动
        string currentPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        // For a .rar package, the running executable's file name is appended as an extra argument
        // after the package path, separated by a space.
        if (extens.Contains("rar"))
        {
            localURL = localURL + " " + Path.GetFileName(currentPath);
        }
        TestDownload.Shell32Data.RunDownLoadExe(curPath, localURL);
        // Quits right after starting the helper, so nothing after this call can rely on the
        // application still running.
        Application.Quit();
    }
    #endregion
    #region  PC端清晰度调整策略
    /// <summary>
    /// 获取系统内存
    /// </summary>
    private void GetMemoryStatus()
    {
        // Reads free physical memory and raises the texture limit to a tier, never going below
        // GraphyMemorize.
        MEMORY_INFO mi; mi = new MEMORY_INFO();

        GlobalMemoryStatus(ref mi);
        try
        {
            // Bytes become megabytes through two divisions by 1024. The tiers are checked in
            // order, so the second branch covers 800 to 2000 MB. For example, 4096 MB gives at
            // least 0, 1000 MB gives at least 1, 500 MB at least 2 and 100 MB at least 3. With
            // GraphyMemorize at 2, 1000 MB still sets 2.
            avaliableMb = mi.dwAvailPhys / 1024 / 1024;
            if (avaliableMb > 2000)
            {
                QualitySettings.masterTextureLimit = GraphyMemorize <= 0 ? 0 : GraphyMemorize;
            }
            else if ((avaliableMb <= 1500 && avaliableMb >= 800) || avaliableMb > 1500)
            {
                QualitySettings.masterTextureLimit = GraphyMemorize <= 1 ? 1 : GraphyMemorize;
            }
            else if (avaliableMb < 800 && avaliableMb >= 300)
            {
                QualitySettings.masterTextureLimit = GraphyMemorize <= 2 ? 2 : GraphyMemorize;
            }
            else if (avaliableMb < 300)
            {
                QualitySettings.masterTextureLimit = GraphyMemorize <= 3 ? 3 : GraphyMemorize;
            }
        }
        catch (Exception err)
        {
            // Logs the message and rethrows, so the exception still leaves FixedUpdate.
            Debug.Log("this is a question:" + err.Message);
            throw;
        }

    }
    /// <summary>
    /// 延时检查系统内存
    /// </summary>
    private void FixedUpdate()
    {

        //低配置电脑 不做处理
        if (!isSlowComputer)
        {
            // Time.deltaTime inside FixedUpdate equals the fixed step, so this counts scaled game
            // time. The memory check runs roughly every 10 seconds, and the counter restarts from
            // 0 each time.
            _elpise += Time.deltaTime;
            if (_elpise > 10f)
            {
                _elpise = 0f;
                GetMemoryStatus();
            }
        }
    }
    #endregion

    #region 回调委托
    /// <summary>
    /// Every reply delegate takes the parsed response plus a bool that is true when the success
    /// handler called it and false when the failure handler did.
    /// </summary>
    public delegate void PersonCompanyLogosCallBack(bool isSuccess, CompanyMiniLogosReponseResultData resultData);
    public delegate void PersonFavrioutAllGroupsCallBack(bool isSuccess, GetFavoriteGroupsReponseResultData resultData);
    public delegate void PersonFavrioutGroupDetailCallBack(bool isSuccess, FavrioutGroupsDetailReponseData resultData);
    public delegate void PersonFavrioutGroupsCallBack(bool isSuccess, FavoriteGroupsReponseResultData resultData);
    public delegate void PersonFavrioutRoomSolutionCallBack(bool isSuccess, defaultAddData resultData);
    public delegate void PersonGetHLLCommunityCallBack(bool isSuccess, GetCommunityReponseResultData resultData);
    public delegate void PersonGetMaterialCategoriesCallBack(bool isSuccess, MaterialCategoryReponseResultData resultData);
    public delegate void PersonGetProdcutSummaCallBack(bool isSuccess, ProductSummariesReponseData resultData);
    public delegate void PersonGetSolutionCallBack(bool isSuccess, SolutionJsonsReponseResultData resultData);
    public delegate void PersonIdentityType(bool isSuccess, defaultAddData resultData);
    public delegate void PersonIdentityTypeAddress(bool isSuccess, defaultAddData resultData);
    public delegate void PersonIdentityTypeName(bool isSuccess, defaultAddData resultData);
    public delegate void PersonMaterialCallBack(bool isSuccess, MaterialsReponseResultData resultData);
    public delegate void PersonRemoveFavrioutGroupsCallBack(bool isSuccess, RemoveFavoriteReponseResulteData resultData);
    public delegate void PersonRenderHousePanoramaCallBack(bool isSuccess, RenderHousePanoramaReponseData resultData);
    public delegate void PersonScanHouseLayoutDiagramCallBack(bool isSuccess, ScanCoreHouseLayoutDiagramReponseData resultData);
    public delegate void PersonUploadFilesCallBack(bool isSuccess, UploadFilesReponseData resultData);
    public delegate void SaveRoomCallback(bool isSuccess, SaveRoomSolutionResponseData resultData);
    public delegate void checkVersionCallback(bool isSuceess, CheckVersionReposneData data);
    public delegate void deviceAutoLoginCallback(bool isSuceess, DeviceAutoLoginResponseData data);
    public delegate void deviceLogoffCallback(bool isSuceess, DeviceLogoffResponseData data);
    public delegate void perosnalCreateCustomerCallback(bool isSuccess, CreateCustomResponseData resultData);
    public delegate void personAddFavoriteCallback(bool isSuceess, defaultData data);
    public delegate void personBindLoginCallback(bool isSuceess, BindLicenseReponseReultData data);
    public delegate void personDelFavoriteCallback(bool isSuceess, DelFavoriteResponeData data);
    public delegate void personDeleteHouseLayoutSolutionCallback(bool isSuccess, DeleteHouseLayoutSolutionReponseResultData data);
    public delegate void personDeleteOrderCallback(bool isSuceess, defaultAddData data);
    public delegate void personDeviceAutoLogin2Callback(bool isSuceess, MutilDeviceLoginReponseData data);
    public delegate void personDeviceLogoff2Callback(bool isSuceess, defaultAddData data);
    public delegate void personDeviceRegisterCallback(bool isSuceess, defaultAddData data);
    public delegate void personDeviceSendVerifyCallback(bool isSuceess, DeviceSendPhoneVerifyCodeReposneData data);
    public delegate void personExportOrderCallback(bool isSuceess, defaultAddData data);
    public delegate void personGetAIRoomTypesCallback(bool isSuceess, AIRoomTypeReponseResultData data);
    public delegate void personGetAIRoomsCallback(bool isSuceess, GetAIRoomsReponseResultData data);
    public delegate void personGetCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data);
    public delegate void personGetCoinHistoryCallback(bool isSuceess, GetCoinCostHistoryReponseResultData data);
    public delegate void personGetCustomerClientsBack(bool isSuccess, GetCustomerClientsData resultData);
    public delegate void personGetCustomerInfoCallback(bool isSuccess, GetCustomerInfoReponseData data);
    public delegate void personGetCustomerMiniProductsCallback(bool isSuceess, GetProductDetailsResponseData data);
    public delegate void personGetFeeConfsCallback(bool isSuceess, GetUpgradeFeeConfsReponseResultData data);
    public delegate void personGetHouseLayoutSolutionDetailsCallback(bool isSuccess, GetHouseLayoutSolutionDetailReponseResultData data);
    public delegate void personGetHouseLayoutSolutionsCallback(bool isSuccess, GetHouseLayoutSolutionResponseResultData reslutData);
    public delegate void personGetIntroductionCallback(bool isSuceess, GetIntroductionReponseData data);
    public delegate void personGetProducctDetailsCallback(bool isSuceess, GetProductDetailsResponseData data);
    public delegate void personGetProductsCallback(bool isSuceess, GetProductDetailsResponseData data);
    public delegate void personGetQuotationCallback(bool isSuceess, GetQuotationOrderReponseData data);
    public delegate void personGetRemindersCallback(bool isSuceess, GetReminderReponseResultData data);
    public delegate void personGetRenderCoinCallback(bool isSuceess, GetRenderCoinReponseData data);
    public delegate void personGetRenderFeesCallback(bool isSuceess, GetRenderFeeReponseResultData data);
    public delegate void personGetRenderImageCallback(bool isSuccess, GetRenderImageResponseResultData data);
    public delegate void personMemberShipQCUrlCallback(bool isSuceess, MemberShipGetQCUrlReponseResultData data);
    public delegate void personMultiDeviceAutoLoginCallback(bool isSuceess, MutilDeviceLoginReponseData data);
    public delegate void personProductCategoryABCsCallback(bool isSuceess, ProductCategoryABCsReposneData data);
    public delegate void personReadReminderCallback(bool isSuceess, defaultData data);
    public delegate void personRenderStatusCallback(bool isSuceess, GetRenderProejctStatusReponseResultData data);
    public delegate void personSaveQuotationCallback(bool isSuceess, defaultAddData data);
    public delegate void personSendCodeCallback(bool isSuceess, SendPhoneReponseResultData data);
    public delegate void personSubmitRenderCallback(bool isSuceess, SubmitRenderReponseResultData data);
    public delegate void personUpdateCustomerInfoCallback(bool isSuccess, defaultData data);
    public delegate void personUpdateRangeTypeCallback(bool isSuceess, defaultData data);
    public delegate void personVerifyCodeCallBack(bool isSuccess, PersonVerifyCodeResponseData reslutData);
    public delegate void personalGetClientMenuMateDataCallback(bool isSucess, GetClientMeunMateResponseData resultData);
    public delegate void personalLoginCallback(bool isSuccess, PersonalLoginResponseData resultData);
    public delegate void personalRegisterCallback(bool isSuccess, PersonalRegisterResponseData resultData);
    public delegate void persongetRecommedingCallback(bool isSuceess, GetRecommedProductResulstData data);
    public delegate void persontCategoryMetaCallback(bool isSuceess, CategoryMetaReponseData data);
    #endregion
}
