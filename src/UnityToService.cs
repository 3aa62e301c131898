/*
 * A Unity component that acts as the client for a JSON HTTP API. Each public request method fills
 * a request object from its arguments. It adds the device and OS type codes kept on this component
 * and, in many methods, the customer ID from ZFTools, then serializes the object with LitJson and
 * starts a coroutine that posts it. Most requests go through postDataToService, which signs the
 * request, makes up to three attempts and answers through a success or a fail delegate. Requests
 * that carry files go through postImageAndDataToservice as multipart, and favorite deletion and
 * raw uploads use WWW form posts. Awake publishes the instance, and Start sets the type codes and
 * keeps the object alive across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine.UI;

/// <summary>
/// Unity to service.
/// 将请求发请转为调用服务器
/// </summary>
public class UnityToService : MonoBehaviour
{

    /// <summary>
    /// Static handle to the live instance, assigned in Awake. If several objects carry this
    /// component, the one whose Awake ran last is the one callers reach, and any code that uses it
    /// before Awake gets null.
    /// </summary>
    public static UnityToService unityToService;//单例
    /// <summary>
    /// Invoked with the raw response text when the server reports success. Callers parse it
    /// themselves, and it is called at most once per request.
    /// </summary>
    public delegate void RequestSuccessCallback(string callBackStr);//成功的回调方法
    /// <summary>
    /// Invoked with a string describing the failure. The format depends on the sending path:
    /// postDataToService passes the server body or a serialized defaultData, PostService passes the
    /// response body, and _UploadByPut passes the bare error text.
    /// </summary>
    public delegate void RequestFailCallback(string callBackStr);//失败的回调方法
    // The server's address: the setting API_HOST (environment) when given, else the one named here.
    static readonly string apiHost = Environment.GetEnvironmentVariable("API_HOST") ?? "https://api.example";
    /// <summary>
    /// Base for almost every endpoint; each method appends a service path. For example, with
    /// API_HOST set to H, GetRenderFees posts to H + "/api/AngellService/GetRenderFees".
    /// </summary>
    private string APIUrl = apiHost + "/api";//ApiService的服务器地址
    private string ZhiFuUrl = apiHost + "/license/notify";//ApiService的支付回调接口
    private string OrderUrl = apiHost + "/";//支付宝的支付接口(ip转发接口)
    private string XuanRanBiURL = apiHost + "/MobileAliPay/Notify";//支付宝渲染币的支付回调

    /// <summary>
    /// Sent as ClientOSType, OSType or ClientType. Start sets it to 2 for Windows and macOS players
    /// and editors; every other platform keeps the int default of 0.
    /// </summary>
    int myClientOSType;//客户端类型，android,ios,windows,..
    /// <summary>
    /// Sent as DeviceType. Start sets it to 2 on every platform, so requests issued before Start
    /// runs carry 0.
    /// </summary>
    int myDeviceType;//终端设备类型，终端app,手机app,pc....
    #region Init
    /// <summary>
    /// 设定这个脚本为单例.
    /// </summary>
    private void Awake()
    {
        // Runs before any Start in the same load, so other scripts can reach the singleton from
        // their own Start.
        unityToService = this;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        // The device code does not depend on the platform; only the OS code below does.
        myDeviceType = 2;
        // Windows and macOS both map to 2, so the two branches give the same result. Any other
        // platform, for example a mobile player, matches neither branch and keeps 0.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            myClientOSType = 2;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            myClientOSType = 2;
        }
        // Keeps this object, and with it every coroutine it started, alive through scene changes.
        // A request started just before a scene switch therefore still finishes and runs its
        // callback.
        DontDestroyOnLoad(gameObject);
    }
    #endregion
    #region  基础数据
    /// <summary>
    /// 获取1970年到现在的秒数
    /// </summary>
    /// <returns></returns>
    private uint GetLongTime()
    {
        // Epoch reference with an unspecified DateTime kind. The local-clock difference is
        // corrected by the UTC offset below to get UTC seconds.
        DateTime dtStar = new DateTime(1970, 1, 1);  //格林威治时间
        // Local wall-clock time; it becomes UTC only after the offset subtraction.
        DateTime dtNow = DateTime.Now;
        TimeSpan elapsed = dtNow - dtStar;  //格林威治时间与北京时间差8个小时
        TimeZone zone = TimeZone.CurrentTimeZone;
        TimeSpan utcOffset = zone.GetUtcOffset(dtNow);
        // Removes the zone offset so the result counts UTC seconds. Worked example: a local clock
        // reading 1970-01-01 08:00:10 in a UTC+8 zone gives elapsed 28810 s, the offset is 28800
        // s, and the result is 10.
        elapsed -= utcOffset;
        // The cast drops fractional seconds. The value is used only as part of the signature input
        // in postDataToService.
        return (uint)elapsed.TotalSeconds;
    }
    #endregion
    #region Login
    /// <summary>
    /// 用户登录
    /// </summary>
    /// <param name="phoneNum">手机号.</param>
    /// <param name="verifyCode">验证码.</param>
    /// <param name="successCallback">成功的回调.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personalLoginToService(string phoneNum, string verifyCode,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Login with phone number and verification code. The device ID comes from ZFTools and
        // AppID is fixed at 2, unlike the enum-driven login methods further down.
        string url = APIUrl + "/AngellService/Yz2cCustomerMigrationLogin";
        PersonalLoginRequestData loginRequestData = new PersonalLoginRequestData();
        loginRequestData.PhoneNumber = phoneNum;
        loginRequestData.VerifyCode = verifyCode;
        loginRequestData.DeviceID = ZFTools.GetDeviceID();
        loginRequestData.DeviceType = myDeviceType;
        loginRequestData.AppID = 2;
        string jsonStr = JsonMapper.ToJson(loginRequestData);
        // Returns at once; the outcome arrives later through exactly one of the two callbacks, on
        // Unity's main thread, from the coroutine.
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 预渲染版的注册
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personalregistToService(string phoneNum, string verifyCode, string inventationCodev,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Registration request that also carries an invitation code. CompanyID is fixed at 1210
        // and no AppID is assigned here.
        string url = APIUrl + "/AngellService/DeviceRegisterYZApp";
        PersonalRegisterRequestData registerRequestData = new PersonalRegisterRequestData();
        registerRequestData.PhoneNumber = phoneNum;
        registerRequestData.VerifyCode = verifyCode;
        registerRequestData.DeviceID = ZFTools.GetDeviceID();
        registerRequestData.InventationCode = inventationCodev;
        registerRequestData.CompanyID = 1210;
        registerRequestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(registerRequestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取注册验证码
    /// </summary>
    /// <param name="phoneNumber">Phone number.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
        public void personRegisterVerifyCodeToService(string phoneNumber,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Requests an SMS code for registration. The payload is only the phone number and AppID 2.
        string url = APIUrl + "/AngellService/DeviceSendPhoneVerifyCodeForRegister";
        PersonVerifyCodeRequestData requestData = new PersonVerifyCodeRequestData();
        requestData.MobilePhoneNumber = phoneNumber;
        requestData.AppID = 2;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取登录的验证码.
    /// </summary>
    /// <param name="phoneNumber">Phone number.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personLoginVerifyCodeToService(string phoneNumber,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Same payload as the registration code request; only the endpoint differs.
        string url = APIUrl + "/AngellService/DeviceSendPhoneVerifyCodeForLogin";
        PersonVerifyCodeRequestData requestData = new PersonVerifyCodeRequestData();
        requestData.MobilePhoneNumber = phoneNumber;
        requestData.AppID = 2;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 客户端退出服务.
    /// </summary>
    public void persontDeviceLogoffService(AppIDType idType,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Logoff sends the auto-login request shape: AppID from the enum's integer value, the
        // device ID and the device code.
        string url = APIUrl + "/AngellService/DeviceLogoff";
        DeviceAutoLoginRequestData requestData = new DeviceAutoLoginRequestData();
        requestData.AppID = (int)idType;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.DeviceType = myDeviceType;

        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));

    }

    /// <summary>
    /// 自动登录接口.
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void persontDeviceAutoLoginService(AppIDType idType,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Identical payload to persontDeviceLogoffService; only the endpoint decides whether the
        // server logs the device in or out.
        string url = APIUrl + "/AngellService/DeviceAutoLogin";
        DeviceAutoLoginRequestData requestData = new DeviceAutoLoginRequestData();
        requestData.AppID = (int)idType;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    ///  终端设备发送验证码接口
    /// </summary>
    /// <param name="phoneNumber"></param>
    /// <param name="busCode"></param>
    /// <param name="idType"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeviceSendVerifyCodeService(string phoneNumber, SendCodeType busCode, AppIDType idType,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // The business case is sent as the enum converted to a string. That is the member's name,
        // or its number when the value is not a named member.
        string url = APIUrl + "/AngellService/DeviceSendPhoneVerifyCode";
        DeviceSendPhoneVerifyCodeRequestData requestData = new DeviceSendPhoneVerifyCodeRequestData();
        requestData.AppID = (int)idType;
        requestData.PhoneNumber = phoneNumber;
        requestData.BusinessCaseCode = busCode.ToString();
        string jsonStr = JsonMapper.ToJson(requestData);

        // Overrides the 300 s default timeout with 10 s per attempt. With three attempts, an
        // unreachable server leads to failCallback after roughly 30 s instead of up to 15 minutes.
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback, 10));
    }

    /// <summary>
    /// 终端设备注册(客户端发注册请求)
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonDeviceRegisterService(AppIDType idType, string phoneNum, string verifyCode, string invetCode,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Device registration keyed by the AppIDType enum. It sends the invitation code and device
        // identity but no company ID, unlike personalregistToService.
        string url = APIUrl + "/AngellService/DeviceRegister";
        DeviceRegisterRequestData requestData = new DeviceRegisterRequestData();
        requestData.AppID = (int)idType;
        requestData.PhoneNumber = phoneNum;
        requestData.VerifyCode = verifyCode;
        requestData.InventationCode = invetCode;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonDeviceLogoffNewService(AppIDType idType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Second logoff endpoint, with its own request type but the same three values as
        // persontDeviceLogoffService.
        string url = APIUrl + "/AngellService/DeviceLogoff2";
        DeviceLogoffReqestData requestData = new DeviceLogoffReqestData();
        requestData.AppID = (int)idType;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }
    /// <summary>
    /// 登录服务
    /// </summary>
    /// <param name="loginType"></param>
    /// <param name="phoenNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="idType"></param>
    /// <param name="licecode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonMulitDeviceLoginService(int loginType, string phoenNum, string verifyCode, AppIDType idType, string licecode,
       RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Full login. loginType is passed through unchanged, and the OS code and both version
        // values from ZFTools are sent, so the server can check the client version at login.
        string url = APIUrl + "/AngellService/DeviceLogin";
        DeviceLoginPersonRequestData requestData = new DeviceLoginPersonRequestData();
        requestData.LoginType = loginType;
        requestData.PhoneNumber = phoenNum;
        requestData.VerifyCode = verifyCode;
        requestData.AppID = (int)idType;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.LicenseCode = licecode;
        requestData.DeviceType = myDeviceType;
        requestData.OsType = myClientOSType;
        requestData.Version = ZFTools.Verison;
        requestData.InternalVersion = ZFTools.InterVersion;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 登录后进行数据的组装
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PerosnNewDeviceAutoLogService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Auto-login variant that adds version and OS data. AppID is fixed at 2 instead of coming
        // from an AppIDType argument.
        string url = APIUrl + "/AngellService/DeviceAutoLogin2";

        DeviceAutoLoginNewRequest require = new DeviceAutoLoginNewRequest();
        require.AppID = 2;
        require.DeviceID = ZFTools.GetDeviceID();
        require.DeviceType = myDeviceType;
        require.Version = ZFTools.Verison;
        require.OsType = myClientOSType;
        require.InternalVersion = ZFTools.InterVersion;
        string jsonStr = JsonMapper.ToJson(require);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }
    #endregion
    #region  业务接口
    /// <summary>
    /// 获取当前客户的菜单数据
    /// </summary>
    /// <param name="customerID">客户ID.</param>
    /// <param name="successCallback">成功的回调.</param>
    /// <param name="failCallback">失败的回调.</param>
    public void personGetClientMenuMataDataToService(int customerID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Unlike most methods, this one sends PurposeType, ClientOSType and DeviceType as 0 rather
        // than this component's stored codes.
        string url = APIUrl + "/AngellService/GetClientMenuMateData";
        GetClientMenuMateRequestData requestData = new GetClientMenuMateRequestData();
        requestData.CustomerID = customerID;
        requestData.PurposeType = 0;
        requestData.ClientOSType = 0;
        requestData.DeviceType = 0;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 保存渲染的效果到服务器
    /// </summary>
    /// <param name="data">保存需要的数据.</param>
    /// <param name="imagePaths"> 图片的路径(可以传多张).</param>
    /// <param name="successCallback">成功的回调.</param>
    /// <param name="failCallback">失败的回调.</param>
    public void SaveHouseToServer(SaveHouseSolutionRequestData data, List<string> imagePaths,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/SaveHouseLayoutSolution";
        // The fresh instance is replaced by data at once. The two assignments that follow then
        // write this component's codes over whatever the caller put in OSType and DeviceType.
        SaveHouseSolutionRequestData requestData = new SaveHouseSolutionRequestData();
        requestData = data;
        requestData.OSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);
        // Goes through the multipart path. Each entry of imagePaths is read from disk and sent as
        // a file part next to the JSON "dto" part.
        StartCoroutine(postImageAndDataToservice(url, jsonStr, imagePaths, successCallback, failCallback));
    }

    /// <summary>
    /// 查询当前账号提交过的客户记录.
    /// </summary>
    /// <param name="customerID">客户ID.</param>
    /// <param name="pageSize">页数.</param>
    /// <param name="pageIndex">索引.</param>
    /// <param name="successCallback">成功的回调.</param>
    /// <param name="failCallback">失败的回调.</param>
    public void personGetCustomerClientsService(int customerID, string key, int pageSize, int pageIndex,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Paged client search. pageSize and pageIndex are forwarded as given, with no range check,
        // and key is the search text.
        string url = APIUrl + "/AngellService/GetCustomerClients";
        ClientsRequestData clientsRequestData = new ClientsRequestData();
        clientsRequestData.CustomerID = customerID;
        clientsRequestData.Key = key;
        clientsRequestData.PageSize = pageSize;
        clientsRequestData.PageIndex = pageIndex;
        clientsRequestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(clientsRequestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 保存客户
    /// </summary>
    /// <param name="customerID">客户ID.</param>
    /// <param name="data">数据.</param>
    /// <param name="successCallback">成功的回调.</param>
    /// <param name="failCallback">失败的回调.</param>
    public void personCreateCustomerService(int customerID, ClientData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // The caller's ClientData is nested inside the request object, so it is serialized as a
        // sub-object of the JSON body.
        string url = APIUrl + "/AngellService/SaveCustomerClient";
        CreateCustomRequestData saveClientdata = new CreateCustomRequestData();
        saveClientdata.CustomerID = customerID;
        saveClientdata.ClientData = data;
        saveClientdata.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(saveClientdata);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 请求渲染的图片
    /// </summary>
    /// <param name="data">设计方案的数据.</param>
    /// <param name="successCallback">成功的回调.</param>
    /// <param name="failCallback">失败的回调.</param>
    public void personGetHouseLayoutSolutionService(GetHouseLayoutSolutionsRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetHouseLayoutSolutions";
        GetHouseLayoutSolutionsRequestData solutionsRequestData = new GetHouseLayoutSolutionsRequestData();
        // The caller's object is sent as it is; no device or OS codes are added, unlike the detail
        // and delete requests that follow.
        solutionsRequestData = data;
        string jsonStr = JsonMapper.ToJson(solutionsRequestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取户型图详细信息
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetHouseLayoutSolutionDetailService(int customerID, string guiID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Looks up one solution by its GUID string for the given customer.
        string url = APIUrl + "/AngellService/GetHouseLayoutSolutionDetail";
        GetHouseLayoutSolutionDetailRequestData requestData = new GetHouseLayoutSolutionDetailRequestData();
        requestData.CustomerID = customerID;
        requestData.SolutionGUID = guiID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 删除户型图
    /// </summary>
    /// <param name="customerId">Customer identifier.</param>
    /// <param name="guiId">GUI identifier.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personDeleteHouseLayoutSolutionService(int customerId, string guiId,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes by GUID. Only the OS code is added here, not the device code.
        string url = APIUrl + "/AngellService/DeleteHouseLayoutSolution";
        DeleteHouseLayoutSolutionRequestData requestData = new DeleteHouseLayoutSolutionRequestData();
        requestData.CustomerID = customerId;
        requestData.GUID = guiId;
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取效果列表
    /// </summary>
    /// <param name="customerId">Customer identifier.</param>
    /// <param name="clientId">效果图ID.</param>
    /// <param name="pageIndex">Page index.</param>
    /// <param name="pageSize">Page size.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetRenderImageService(int customerId, int clientId, int pageIndex, int pageSize,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetRenderImage";
        GetRenderImageRequestData requestData = new GetRenderImageRequestData();
        // The customer ID argument is written into the field named UserID. clientId, pageIndex and
        // pageSize pass through unchanged.
        requestData.UserID = customerId;
        requestData.ClientID = clientId;
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pageSize;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取客户信息
    /// </summary>
    /// <param name="customerId">Customer identifier.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetCutomerInfoService(int customerId,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Only the customer ID and the device code are sent.
        string url = APIUrl + "/AngellService/GetCustomerInfo";
        GetCustomerInfoRequestData requestData = new GetCustomerInfoRequestData();
        requestData.CustomerID = customerId;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 更新客户信息
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void perosnUpdateCustomerInfoService(UpdateCustomerInfoRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Same endpoint as UpdateCustomerInfoService. This one sends plain JSON, while that one
        // wraps the JSON in a multipart "dto" part together with files.
        string url = APIUrl + "/AngellService/UpdateCustomerBasicInfo";
        UpdateCustomerInfoRequestData requestData = new UpdateCustomerInfoRequestData();
        requestData = data;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 更新客户头像接口
    /// </summary>
    /// <param name="data"></param>
    /// <param name="paths"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateCustomerInfoService(UpdateCustomerInfoRequestData data, List<string> paths,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Shares the basic-info endpoint with perosnUpdateCustomerInfoService but adds the files
        // listed in paths, for example a new avatar image.
        string url = APIUrl + "/AngellService/UpdateCustomerBasicInfo";

        UpdateCustomerInfoRequestData requestData = new UpdateCustomerInfoRequestData();
        requestData = data;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postImageAndDataToservice(url, jsonStr, paths, successCallback, failCallback));

    }

    /// <summary>
    /// 查询渲染币历史记录
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCoinHistroyService(GetCustomerCoinHistoryRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCustomerRenderCoinAccountBalanceChangeHistories";
        GetCustomerCoinHistoryRequestData requestData = new GetCustomerCoinHistoryRequestData();
        requestData = data;
        // Overwrites the caller's ClientOSType with this component's OS code before sending.
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取当前客户的足迹列表
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCustomerMiniProductsService(GetCustomerMiniProductsRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCustomerMiniProducts";
        GetCustomerMiniProductsRequestData requestData = new GetCustomerMiniProductsRequestData();
        requestData = data;
        // Both type codes set by the caller are replaced by this component's values.
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 根据产品类型获取厂商产品列表
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetProductsService(GetProductsRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetProducts";
        GetProductsRequestData requestData = new GetProductsRequestData();
        requestData = data;
        // Same overwrite as the mini-products request. GetProductSummaries further down posts the
        // same request type with only the customer ID filled in.
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 按产品ID  获取产品详情列表
    /// </summary>
    /// <param name="idStr"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetProductDetailsService(List<string> idStr, int customerId,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetProductDetails";
        GetProductDetailsRequestData requestData = new GetProductDetailsRequestData();
        requestData.CustomerID = customerId;
        // The string list is serialized as a JSON array of strings. An empty list is sent as an
        // empty array.
        requestData.ProductIDs = idStr;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取信息记录
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRemindersService(GetReminderRequestData data, int index,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetReminders";
        GetReminderRequestData requestData = new GetReminderRequestData();
        requestData = data;
        // The index argument takes precedence over any PageIndex already set in data.
        requestData.PageIndex = index;
        requestData.DeviceType = myDeviceType;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 查找类别ABC
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void persontProductCategoryABCsService(int id, int purpose, string isMaterial,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetProductCategoryABCs";
        ProductCategoryABCsRequestData requestData = new ProductCategoryABCsRequestData();
        requestData.CustomerID = id;
        requestData.PurposeType = purpose;
        // isMaterial is sent as a string, not a boolean, so the server receives the text as given.
        requestData.IsMaterial = isMaterial;
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取AI渲染推荐案例列表
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="styleID">Style I.</param>
    /// <param name="roomType">房间类型.</param>
    /// <param name="pageIndex">Page index.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetAIRoomsService(int customerID, int? styleID, int roomType, int pageIndex,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetAIRooms";

        GetAIRoomsRequestData requestData = new GetAIRoomsRequestData();
        requestData.CutomerID = customerID;
        // styleID is nullable, so the caller may leave the style filter unset.
        requestData.StyleID = styleID;
        requestData.RoomType = roomType;
        requestData.PageIndex = pageIndex;
        // The page size is fixed at 4, so pageIndex steps through the results in groups of four.
        requestData.PageSize = 4;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取查询材质页面的3个一级列表的接口
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCategoryConfigServie(
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/akservice/GetCategoryConfig";
        // An empty body string makes postDataToService skip the upload handler, so this request is
        // a POST with no body but still with the JSON content-type and signature headers.
        string jsonStr = "";
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取更多推荐产品
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="productID"></param>
    /// <param name="pageIndex"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRecommedingProductsServie(int customerID, int productID, int pageIndex,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetRecommedingProducts";
        GetRecommedProductRequestData requestData = new GetRecommedProductRequestData();
        requestData.CustomerID = customerID;
        requestData.ProductID = productID;
        requestData.PageIndex = pageIndex;
        // PurposeType is fixed at 0 and PageSize at 10; only customer, product and page index come
        // from the caller.
        requestData.PurposeType = 0;
        requestData.DeviceType = myDeviceType;
        requestData.PageSize = 10;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 添加收藏
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="type">Type.</param>
    /// <param name="objectID">Object I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personAddFavoriteSerivice(int customerID, int type, int objectID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Adds a favorite through the signed JSON path. The matching delete below uses a different
        // path and transport.
        string url = APIUrl + "/AngellService/AddCustomerFavorite";
        CustomerAddFavoriteRequestData requestData = new CustomerAddFavoriteRequestData();
        requestData.CustomerID = customerID;
        requestData.Type = type;
        requestData.ObjectID = objectID;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 删除收藏
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="type">Type.</param>
    /// <param name="objectID">Object I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personDelFavoriteSerivice(int customerID, int type, int objectID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Removal targets the akservice path and sends lowercase field names through PostService.
        // It therefore gets no signature header, no retry and no JSON body.
        string url = APIUrl + "/akservice/DoDelFavorite";
        DelFavoriteRequestData delFavorite = new DelFavoriteRequestData();
        delFavorite.customerID = customerID;
        delFavorite.objectType = type;
        delFavorite.objectID = objectID;
        string jsonStr = JsonMapper.ToJson(delFavorite);

        StartCoroutine(PostService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// Coroutine that rebuilds the request as form fields. It parses jsonStr back into
    /// DelFavoriteRequestData, so jsonStr must be JSON of that shape. Success means the WWW
    /// finished with an empty error string; the response's IsOperationSuccess is not inspected.
    /// </summary>
    public IEnumerator PostService(string url, string jsonStr, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        DelFavoriteRequestData pData = JsonMapper.ToObject<DelFavoriteRequestData>(jsonStr);
        WWWForm form = new WWWForm();
        form.AddField("objectID", pData.objectID);
        form.AddField("objectType", pData.objectType);
        form.AddField("customerID", pData.customerID);
        WWW www = new WWW(url, form);
        // Suspends until the WWW request completes; the check below then reads its error and text.
        yield return www;
        if (String.IsNullOrEmpty(www.error) && www.isDone)
        {
            // Success hands over the body text, and the log entry written afterwards records no
            // response text.
            successCallback(www.text);
            PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, "", "", true);
        }
        else
        {
            failCallback(www.text);
            PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, "", "", false);
        }
    }

    /// <summary>
    /// 查询渲染费项
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetRenderFeesService(int customerID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetRenderFees";
        GetRenderFeesRequestData requestData = new GetRenderFeesRequestData();
        // Only the customer ID is sent, with no device or OS codes.
        requestData.CustomerID = customerID;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 查询渲染币余额
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetCoinCountService(int customerID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCustomerRenderCoinBalance";
        GetRenderCoinRequestData requestData = new GetRenderCoinRequestData();
        requestData.CustomerID = customerID;
        // Carries the OS code but not the device code.
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 登录服务(授权码)
    /// </summary>
    /// <param name="phoneNum">Phone number.</param>
    /// <param name="code">Code.</param>
    /// <param name="verify">Verify.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personBindLoginService(string phoneNum, string code, string verify,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/DeviceLoginByLicenseCode";
        BindLicenseRequestData bindLicenseRequest = new BindLicenseRequestData();
        bindLicenseRequest.PhoneNumber = phoneNum;
        bindLicenseRequest.LicenseCode = code;
        bindLicenseRequest.VerifyCode = verify;
        bindLicenseRequest.DeviceType = myDeviceType;
        bindLicenseRequest.DeviceID = ZFTools.GetDeviceID();
        // AppID 0 here and in SendPhoneVerifyCodeForPadBind, while the other login paths use 2 or
        // the AppIDType argument.
        bindLicenseRequest.AppID = 0;
        string jsonStr = JsonMapper.ToJson(bindLicenseRequest);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 请求绑定的验证码
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void SendPhoneVerifyCodeForPadBind(string phoneNum,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/SendPhoneCode";
        SendPhoneRequestData requestData = new SendPhoneRequestData();
        requestData.PhoneNumber = phoneNum;
        // Requests the SMS code that accompanies a license-code login such as
        // personBindLoginService.
        requestData.AppID = 0;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }
    /// <summary>
    /// 获取升级收费配置
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void personGetFeeConfsService(int customerID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Posted under the YZApp path rather than AngellService.
        string url = APIUrl + "/YZApp/GetUpgradeFeeConfs"; //万能接口
        GetUpgradeFeeConfsRequestData requestData = new GetUpgradeFeeConfsRequestData(); ;
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        // Asks the server for more than the one-year option. OSType and ClientOSType both carry
        // the same stored OS code.
        requestData.ReturnNotOnlyOneYear = true;
        requestData.OSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 请求支付二维码
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="licenseCode"></param>
    /// <param name="periodType"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personMemberShipGetQCUrlService(int customerID, string licenseCode, int periodType,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Also under the YZApp path. periodType is forwarded unchanged, along with the license
        // code and both type codes.
        string url = APIUrl + "/YZApp/LicenseMemberShipGetQCUrl";//万能接口

        MemberShipGetQCUrlRequestData requestData = new MemberShipGetQCUrlRequestData();
        requestData.CustomerID = customerID;
        requestData.LicenseCode = licenseCode;
        requestData.PeriodType = periodType;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;

        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 提交渲染
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void SubmitRenderService(SubmitRenderRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/SubmitRenderRequest";
        SubmitRenderRequestData requestData = new SubmitRenderRequestData();
        requestData = data;
        // The caller's ClientOSType is replaced by this component's code before the render request
        // is sent.
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取渲染记录
    /// </summary>
    /// <param name="customerID">Customer I.</param>
    /// <param name="renderID">Render I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void RenderStatusService(int customerID, int renderID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetRenderProejctStatus";
        GetRenderProejctStatusRequestData requestData = new GetRenderProejctStatusRequestData();
        requestData.CustomerID = customerID;
        // renderID goes into the RenderProejctID field of the status query.
        requestData.RenderProejctID = renderID;
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取企业简介文档
    /// </summary>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void GetIntroducitonService(
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCompanyIntroductions";
        GetIntroductionRequestData requestData = new GetIntroductionRequestData();
        // From here on, most methods take the customer ID from ZFTools.GetCustomerID() instead of
        // a parameter, so they rely on that value being set when called.
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 阅读消息提醒
    /// </summary>
    /// <param name="remindID"> 消息ID</param>
    /// <param name="successCallback"> 成功处理</param>
    /// <param name="failCallback"> 失败处理</param>
    public void ReadReminderService(int remindID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/ReadReminder";
        ReadReminderRequestData requestData = new ReadReminderRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // Marks a single reminder read for the current customer.
        requestData.ReminderID = remindID;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取一级类别
    /// </summary>
    /// <param name="purpose">用途.</param>
    /// <param name="clientMenuID">Client menu I.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void CategoryMetaService(int purpose, int? clientMenuID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetProductCategoryMetaData";
        CategoryMetaRequestData metaData = new CategoryMetaRequestData();
        metaData.CustomerID = ZFTools.GetCustomerID();
        metaData.PurposeType = purpose;
        metaData.ClientOSType = myClientOSType;
        // clientMenuID is nullable, so callers can leave the menu filter unset.
        metaData.ClientMenuID = clientMenuID;
        string jsonStr = JsonMapper.ToJson(metaData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 检查软件的版本
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void checkVersionService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetLatestAppVersion";
        CheckVersionRequestData requestData = new CheckVersionRequestData();
        // The app identifier is a fixed string, and the internal version from ZFTools is what the
        // server compares against.
        requestData.AppId = "personal.cylelix.com";
        requestData.AppInternalVersion = ZFTools.InterVersion;
        requestData.ClientType = myClientOSType;
        // A customer ID of 0 is treated as no logged-in user and sent as null, so a version check
        // made before login omits the customer.
        if (ZFTools.GetCustomerID() == 0)
        {
            requestData.CustomerID = null;
        }
        else
        {
            requestData.CustomerID = ZFTools.GetCustomerID();
        }
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 更新客户千幅或万幅的接口
    /// </summary>
    /// <param name="rangeType"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateRangeTypeSerivece(int rangeType,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/DeviceUpdateRangeType";
        RangeTypeRequestData requestData = new RangeTypeRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // Sends the target range type; the current customer comes from ZFTools.
        requestData.ToRangeType = rangeType;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    ///  获取AI类型
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetAIRoomTypeService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetAIRoomTypes";
        AIRoomTypeRequestData requsetData = new AIRoomTypeRequestData();
        // The request field is spelled CutomerID, matching GetAIRoomsRequestData above.
        requsetData.CutomerID = ZFTools.GetCustomerID();
        string jsonStr = JsonMapper.ToJson(requsetData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 保存订单
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetSaveQuotation(SaveQuotationOrder2VReqeustData data, List<string> keys,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // The caller's request is serialized without change. keys are local file paths that become
        // multipart file parts.
        string url = APIUrl + "/AngellService/SaveQuotationOrder2";
        string jsonStr = JsonMapper.ToJson(data);
        StartCoroutine(postImageAndDataToservice(url, jsonStr, keys, successCallback, failCallback));
    }

    /// <summary>
    /// 获取订单
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="financeAuditingFlag"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageCount"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetQuotationOrder(string guid, string financeAuditingFlag, int pageIndex, int pageCount,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetQuotationOrdere2s";
        GetQuotationOrdere2sRequestData requestData = new GetQuotationOrdere2sRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientGUID = guid;
        // financeAuditingFlag is forwarded as a string, together with the caller's page index and
        // page size.
        requestData.HasSubmitToFinanceAuditingFlag = financeAuditingFlag;
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pageCount;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 导出excel表格
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="email"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void ExportOrder(string guid, string email,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/ExportQuotationOrderToExcel";
        ExportExcelRequestData requestData = new ExportExcelRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.GUID = guid;
        // The server is asked to mail the exported spreadsheet to this address, so the callback
        // reports only whether the export was accepted.
        requestData.ReceivingEmailAddress = email;
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 删除订单
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void DeleteOrder(string guid, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/DeleteQuotationOrder2";
        // Deletes by GUID for the current customer; no type codes are sent.
        DeleteQuotationOrdeRequest deleteQuotationRequest = new DeleteQuotationOrdeRequest();
        deleteQuotationRequest.CustomerID = ZFTools.GetCustomerID();
        deleteQuotationRequest.GUID = guid;
        string jsonStr = JsonMapper.ToJson(deleteQuotationRequest);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取小区名字列表
    /// </summary>
    /// <param name="proAndCity"></param>
    /// <param name="coutry"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetHLLCommunityNames(string proAndCity, string coutry,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetHLLCommunityNames";
        GetHLLCommunityNamesRequestData requestData = new GetHLLCommunityNamesRequestData();
        // proAndCity must contain at least one '-' in the form "province-city". Without one,
        // parts[1] throws IndexOutOfRangeException. Anything after a second '-' is ignored.
        string[] parts = proAndCity.Split('-');
        requestData.ProvienceName = parts[0];
        requestData.CityName = parts[1];
        requestData.QueryCommunityName = coutry;
        // The PC branch fills identity fields from this component and ZFTools. On any platform
        // that is neither PC nor iOS, these fields stay unset and the URL stays under APIUrl.
        if (ShareMethods.CheckPlatformIsPC())
        {
            requestData.CustomerID = ZFTools.GetCustomerID();
            requestData.DeviceType = myDeviceType;
            requestData.OSType = myClientOSType;
            requestData.Version = ZFTools.Verison;
            requestData.InternalVersion = ZFTools.InterVersion;
        }
        else if (ShareMethods.CheckPlatformIsiOS())
        {
            string memberInfo = string.Empty;
            // On iOS the identity comes from the native side as a string that is parsed below as
            // JSON of the ReturnMemerInfoData shape.
            memberInfo = CUserInterface.fnGetMobileClientInfo();
            string[] sArray = memberInfo.Split('_');
            if (String.IsNullOrEmpty(memberInfo))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有获取到信息", 0);
            }
            // Customer, device, OS and version values are taken from the native data instead of
            // this component's fields.
            ReturnMemerInfoData data = JsonMapper.ToObject<ReturnMemerInfoData>(memberInfo);
            requestData.CustomerID = data.CustomerID;
            requestData.DeviceType = data.DeviceType;
            requestData.OSType = data.OSType;
            requestData.Version = data.Version;
            requestData.InternalVersion = data.InternalVersion;
            // The endpoint base also comes from the native data. In this branch, backslashes are
            // stripped and no "/API" segment is added; for example, a value "a\/b" becomes "a/b"
            // before the path is appended.
            if (ShareMethods.isIOSandAndroid())
            {
                url = data.APIUrl.Replace("\\", string.Empty) + "/AngellService/GetHLLCommunityNames";
            }
            else
            {
                // Otherwise the native base is used as is, with "/API/AngellService/..." appended.
                url = data.APIUrl + "/API/AngellService/GetHLLCommunityNames";
            }
        }
        // Serialized only after the platform branches, because they decide both the identity
        // fields and the target URL.
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取跳转的jsonData
    /// </summary>
    /// <param name="names"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetHLLSolutionJsonData(string names, string commitePos, int index, int pageSize,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetHLLSolutionJsons";
        GetHLLSolutionJsonsRequestData requestData = new GetHLLSolutionJsonsRequestData();
        // names must contain at least one '-' in the form "province-city". Without one, parts[1]
        // throws IndexOutOfRangeException.
        string[] parts = names.Split('-');
        requestData.ProvienceName = parts[0];
        requestData.CityName = parts[1];
        // Follows the same platform rules as GetHLLCommunityNames, adding community name and
        // paging.
        requestData.CommunityName = commitePos;
        requestData.PageIndex = index;
        requestData.PageSize = pageSize;
        if (ShareMethods.CheckPlatformIsPC())
        {
            requestData.CustomerID = ZFTools.GetCustomerID();
            requestData.DeviceType = myDeviceType;
            requestData.OSType = myClientOSType;
            requestData.Version = ZFTools.Verison;
            requestData.InternalVersion = ZFTools.InterVersion;
        }
        else if (ShareMethods.CheckPlatformIsiOS())
        {
            string memberInfo = string.Empty;
            memberInfo = CUserInterface.fnGetMobileClientInfo();
            if (String.IsNullOrEmpty(memberInfo))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有获取到信息", 0);
            }
            ReturnMemerInfoData data = JsonMapper.ToObject<ReturnMemerInfoData>(memberInfo);
            requestData.CustomerID = data.CustomerID;
            requestData.DeviceType = data.DeviceType;
            requestData.OSType = data.OSType;
            requestData.Version = data.Version;
            requestData.InternalVersion = data.InternalVersion;
            // Same URL choice as in GetHLLCommunityNames: backslashes stripped without "/API", or
            // the raw base with "/API" inserted.
            if (ShareMethods.isIOSandAndroid())
            {
                url = data.APIUrl.Replace("\\", string.Empty) + "/AngellService/GetHLLSolutionJsons";
            }
            else
            {
                url = data.APIUrl + "/API/AngellService/GetHLLSolutionJsons";
            }
        }
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// App 调该接口，用于获取产品简略数据列表。
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetProductSummaries(GetProductsRequestData data,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetProductSummaries";
        // Writes the current customer ID into the caller's request object, overwriting any value
        // it held, and sends nothing else extra.
        data.CustomerID = ZFTools.GetCustomerID();
        string jsonStr = JsonMapper.ToJson(data);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 根据产品Id获取产品贴图材质的分类
    /// </summary>
    /// <param name="ProductID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetMaterialCategory(long? ProductID,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetMaterialCategories";
        RequestMaterailCategoryData requestData = new RequestMaterailCategoryData();
        // ProductID is set only inside the two platform branches. On any other platform the
        // request goes out without it, because the assignment is not made.
        if (ShareMethods.CheckPlatformIsPC())
        {
            requestData.ProductID = ProductID;
            requestData.CustomerID = ZFTools.GetCustomerID();
            requestData.DeviceType = myDeviceType;
            requestData.ClientOSType = myClientOSType;
        }
        else if (ShareMethods.CheckPlatformIsiOS())
        {
            string memberInfo = string.Empty;
            memberInfo = CUserInterface.fnGetMobileClientInfo();
            string[] sArray = memberInfo.Split('_');
            if (String.IsNullOrEmpty(memberInfo))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有获取到信息", 0);
            }
            ReturnMemerInfoData data = JsonMapper.ToObject<ReturnMemerInfoData>(memberInfo);
            requestData.ProductID = ProductID;
            requestData.CustomerID = data.CustomerID;
            requestData.DeviceType = data.DeviceType;
            requestData.ClientOSType = data.OSType;
            // Same native-URL choice as the other iOS branches.
            if (ShareMethods.isIOSandAndroid())
            {
                url = data.APIUrl.Replace("\\", string.Empty) + "/AngellService/GetMaterialCategories";
            }
            else
            {
                url = data.APIUrl + "/API/AngellService/GetMaterialCategories";
            }
        }
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 根据类别ID获取该类别下的贴图材质列表，每页支持显示50条数据
    /// </summary>
    /// <param name="categoryID"></param>
    /// <param name="pageIndex"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetMaterialByCategoryID(int categoryID, int pageIndex, int pagesize,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetMaterials";
        RequestMaterailsData requestData = new RequestMaterailsData();
        // Identity fields and the URL follow the platform pattern above.
        if (ShareMethods.CheckPlatformIsPC())
        {
            requestData.CustomerID = ZFTools.GetCustomerID();
            requestData.DeviceType = myDeviceType;
            requestData.ClientOSType = myClientOSType;
        }
        else if (ShareMethods.CheckPlatformIsiOS())
        {
            string memberInfo = string.Empty;
            memberInfo = CUserInterface.fnGetMobileClientInfo();;
            string[] sArray = memberInfo.Split('_');
            if (String.IsNullOrEmpty(memberInfo))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有获取到信息", 0);
            }
            ReturnMemerInfoData data = JsonMapper.ToObject<ReturnMemerInfoData>(memberInfo);
            requestData.CustomerID = data.CustomerID;
            requestData.DeviceType = data.DeviceType;
            requestData.ClientOSType = data.OSType;
            if (ShareMethods.isIOSandAndroid())
            {
                url = data.APIUrl.Replace("\\", string.Empty) + "/AngellService/GetMaterials";
            }
            else
            {
                url = data.APIUrl + "/API/AngellService/GetMaterials";
            }
        }
        // Paging and category are set after the branches, so they are sent on every platform. The
        // caller chooses the page size.
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pagesize;
        requestData.CategoryID = categoryID;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 添加收藏夹
    /// </summary>
    /// <param name="data"></param>
    /// <param name="keys"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetFavrioutGroups(RequestFavoriteGroupsData data, List<string> keys,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Despite the Get prefix, this creates a favorites group. It uses multipart, so files
        // listed in keys, such as a cover image, travel with the JSON.
        string url = APIUrl + "/AngellService/AddCustomerFavoriteGroup";
        string jsonStr = JsonMapper.ToJson(data);
        StartCoroutine(postImageAndDataToservice(url, jsonStr, keys, successCallback, failCallback));
    }

    /// <summary>
    /// 删除收藏夹
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void RemoveFavrioutGroups(string guid, RequestSuccessCallback successCallback,
        RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/RemoveCustomerFavoriteGroup";
        // Removes the group identified by guid for the current customer.
        RemoveFavoriteGroupRequestData data = new RemoveFavoriteGroupRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.GUID = guid;
        string jsonStr = JsonMapper.ToJson(data);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 方案的收藏和删除
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="favrioutState"></param>
    public void RoomSolutionFavriout(string guid, bool favrioutState,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = string.Empty;
        // true selects the add endpoint and false the remove endpoint; the payload is the same
        // either way.
        if (favrioutState)
        {
            url = APIUrl + "/AngellService/AddHouseLayoutSolutionToCustomerFavorite";
        }
        else
        {
            url = APIUrl + "/AngellService/RemoveHouseLayoutSolutionRomCustomerFavorite";
        }
        HouseLayoutSolutionRoomFavrioutRequestData data = new HouseLayoutSolutionRoomFavrioutRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.SolutionGUID = guid;
        string jsonStr = JsonMapper.ToJson(data);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 请求收藏夹列表
    /// </summary>
    /// <param name="index"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void FavrioutAllGroups(int index,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCustomerFavoriteGroups";
        GetFavoriteGroupsRequestData requestData = new GetFavoriteGroupsRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // Group listing pages are fixed at 10 entries.
        requestData.PageSize = 10;
        requestData.PageIndex = index;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取保存logo列表
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void CompanyLogosService(RequestSuccessCallback successCallback,
        RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCompanyMiniLogos";
        GetCompanyMiniLogosRequestData requestData = new GetCompanyMiniLogosRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // Returns the company logos for the current customer and OS code.
        requestData.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 获取收藏夹详情
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GroupDetailService(string guid,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/GetCustomerFavoriteGroupDetail";
        FavrioutGroupsDetailsRequestData requestData = new FavrioutGroupsDetailsRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        // guid is sent as RelationGUID to pick the group whose details are returned.
        requestData.RelationGUID = guid;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 上传文件
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="name"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UploadFiles(byte[] bytes, string name, RequestSuccessCallback successCallback,
        RequestFailCallback failCallback)
    {
        // Raw upload. The bytes are posted as a single form field through _UploadByPut, with no
        // signature, retry or log entry.
        string url = APIUrl + "/AngellService/CommonUploadFiles";
        StartCoroutine(_UploadByPut(url, name, bytes, successCallback, failCallback));
    }

    IEnumerator _UploadByPut(string url, string name, byte[] contentBytes, RequestSuccessCallback successCallback,
        RequestFailCallback failCallback)
    {
        WWWForm form = new WWWForm();
        // The whole byte array becomes one binary form field named "post".
        form.AddBinaryData("post", contentBytes);
        WWW www = new WWW(url, form);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            successCallback(www.text);
        }
        else
        {
            failCallback(www.error);
        }
    }

    /// <summary>
    /// 扫描户型图.
    /// </summary>
    /// <param name="path">Path.</param>
    /// <param name="type">1 表示只取外墙,0 表示内外墙都用.</param>
    /// <param name="successCallback">Success callback.</param>
    /// <param name="failCallback">Fail callback.</param>
    public void ScanHouseLayoutDiagramService(string path, int type,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/ScanCoreHouseLayoutDiagram";
        ScanCoreHouseLayoutDiagramReqeustData requestData = new ScanCoreHouseLayoutDiagramReqeustData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        // Only the local path string is sent, not the file contents, so the server must interpret
        // the path itself. The scan type documented above goes alongside it.
        requestData.TmpFileLocalPath = path;
        requestData.ScanType = type;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 更新客户自己类型
    /// </summary>
    /// <param name="type"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateCustomerIdentity(int type, RequestSuccessCallback successCallback,
        RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/UpdateCustomerBusinessIdentityType";
        UpdateCustomeIdentityTypeRequetData requestData = new UpdateCustomeIdentityTypeRequetData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // Sets the customer's business identity type to the given integer.
        requestData.IdentityType = type;
        string jsonStr = JsonMapper.ToJson(requestData);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 更新客户地址
    /// </summary>
    /// <param name="address"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateIndentityAddressDetail(string address,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/UpdateCustomerAddressDetail";
        UpdateIdentityAddress requestData = new UpdateIdentityAddress();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // The address text is sent as it is, together with the current customer ID.
        requestData.CustomerAddressDetail = address;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 更新客户名
    /// </summary>
    /// <param name="name"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateIndentityName(string name,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/UpdateCustomerBasicInfoName";
        UpdateIdentityName requestData = new UpdateIdentityName();
        requestData.CustomerID = ZFTools.GetCustomerID();
        // Sends the new display name for the current customer.
        requestData.CustomerBasicInfoName = name;
        string jsonStr = JsonMapper.ToJson(requestData);
        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }

    /// <summary>
    /// 设计方案全景渲染
    /// </summary>
    /// <param name="requestData"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void RenderHousePanoramaService(RenderHousePanoramaRequestData requestData,
        RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string url = APIUrl + "/AngellService/RenderHouseLayoutSolution2ImagePanorama";
        RenderHousePanoramaRequestData data = new RenderHousePanoramaRequestData();
        // The caller's object is used, and its CustomerID and ClientOSType are replaced with the
        // current customer and this component's OS code.
        data = requestData;
        data.CustomerID = ZFTools.GetCustomerID();
        data.ClientOSType = myClientOSType;
        string jsonStr = JsonMapper.ToJson(data);

        StartCoroutine(postDataToService(url, jsonStr, successCallback, failCallback));
    }
    #endregion
    #region Private method
    /// <summary>
    /// 创建数据
    /// </summary>
    /// <param name="url">服务器地址.</param>
    /// <param name="jsonStr">json字符串.</param>
    /// <param name="successCallback">成功的请求调用方法.</param>
    /// <param name="failCallback">失败的请求调用方法.</param>
    IEnumerator postDataToService(string url, string jsonStr, RequestSuccessCallback successCallback,
        RequestFailCallback failCallback, int timeout = 300)
    {
        // Logs the request before anything is sent, with an empty response and a success flag of
        // true. Each call therefore leaves a start entry and, later, a result entry.
        PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, "", "", true);
        // Signature input is the UTC seconds followed directly by a new GUID string. For example,
        // 1000 and GUID g give "1000g", so no two requests share an input.
        uint timtInt = GetLongTime();
        string guidStr = Guid.NewGuid().ToString();
        string signatureData = timtInt + guidStr;
        string keyStr = "YOUR_HMAC_KEY";
        // HMAC-SHA512 yields 64 bytes, which Base64 turns into an 88-character string sent as the
        // Authorization header.
        var hmac = new HMACSHA512(Encoding.UTF8.GetBytes(keyStr));
        var hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(signatureData));
        // Computed once before the loop, so all three attempts carry the same timestamp and
        // signature.
        var signature = Convert.ToBase64String(hash);
        // Shared by all attempts; each failed attempt overwrites its message, so only the last one
        // is reported.
        defaultData _error = new defaultData();
        // Up to three attempts. Each failure is retried at once, with no delay between attempts.
        int tryCount = 3;
        bool isError = false;
        for (int i = 0; i < tryCount; i++)
        {
            // A new request object is made per attempt and disposed at the end of the block,
            // because a sent UnityWebRequest cannot be sent again.
            using (var www = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
            {
                // UnityWebRequest's timeout is in seconds. The default of 300 applies unless the
                // caller passes a value, as personDeviceSendVerifyCodeService does with 10.
                www.timeout = timeout;
                // An empty or null body leaves no upload handler, so the POST goes out with no
                // content.
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    var jsonToSend = new UTF8Encoding().GetBytes(jsonStr);
                    www.uploadHandler = new UploadHandlerRaw(jsonToSend);
                }
                // Buffers the whole response so its text can be parsed and passed on after
                // completion.
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("Content-Type", "application/json");
                www.SetRequestHeader("Authorization", signature);
                //发送请求
                yield return www.Send();
                // For network and HTTP errors, the attempt's error is kept in _error and reported
                // after the loop, so a caller receives failCallback once for a single request.
                if (www.isNetworkError || www.isHttpError)
                {
                    isError = true;
                    _error.IsOperationSuccess = false;
                    if (www.isNetworkError)
                    {
                        _error.ErrorMessage = "当前网络链接不稳定，请稍后再试。";
                    }
                    else
                    {
                        _error.ErrorMessage = www.error;
                    }
                }
                else if (www.responseCode == 200)
                {
                    // Clearing the flag ends the loop after this attempt, so a business-level
                    // failure reported by the server is passed on once and never retried.
                    isError = false;
                    defaultData _data = JsonMapper.ToObject<defaultData>(www.downloadHandler.text);
                    if (_data.IsOperationSuccess)
                    {
                        successCallback(www.downloadHandler.text);
                    }
                    else
                    {
                        failCallback(www.downloadHandler.text);
                    }
                    // Records the server's body and outcome in the local log after the callback
                    // has run.
                    PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, www.downloadHandler.text, "", _data.IsOperationSuccess);
                }
                else
                {
                    isError = true;
                    _error.IsOperationSuccess = false;
                    _error.ErrorMessage = "responseCode:" + www.responseCode + " handler:" + www.downloadHandler.text;
                }
            }
            // Retry after any failed attempt. After a 200, break ends the loop whatever the
            // operation result.
            if (isError)
            {
                continue;
            }
            break;
        }
        // This runs only after all three attempts have failed. It reports the last attempt's error
        // once and writes the failure to the local log. It passes a JSON string shaped like
        // defaultData, so failure handlers can parse both this and server failure bodies with the
        // same type.
        if (isError)
        {
            failCallback(JsonMapper.ToJson(_error));
            PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, _error.ErrorMessage, "", false);
        }
    }

    /// <summary>
    /// 上传图片到服务器
    /// </summary>
    /// <param name="url">服务器地址.</param>
    /// <param name="jsonStr">json字符串.</param>
    /// <param name="imagePaths">图片的路径.</param>
    /// <param name="successCallback">成功的回调</param>
    /// <param name="failCallback">失败的回调.</param>
    IEnumerator postImageAndDataToservice(string url, string jsonStr, List<string> imagePaths, RequestSuccessCallback successCallback,
        RequestFailCallback failCallback)
    {
        // The path list is logged as a JSON array next to the request. This path writes only this
        // start entry, with no result entry.
        string imagePathsLogStr = JsonMapper.ToJson(imagePaths);
        PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, imagePathsLogStr, "", true);
        List<IMultipartFormSection> form = new List<IMultipartFormSection>();
        //设计方案服务器地址
        MultipartFormDataSection dtoSection = new MultipartFormDataSection("dto", jsonStr, "application/json");
        //请求图片
        foreach (string path in imagePaths)
        {
            byte[] imageBytes;
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                imageBytes = File.ReadAllBytes(path.Replace("file://", string.Empty));
            }
            else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
            {
                imageBytes = File.ReadAllBytes(path.Replace("file://", string.Empty));
            }
            else
            {
                imageBytes = File.ReadAllBytes(path);
            }
            string fileNameStr = Path.GetFileName(path);
            string fileNameWithOutStr = Path.GetFileNameWithoutExtension(path);
            string contentStr = "image/*";
            // The check is a case-insensitive substring test, so "notes.TXT" and "a.txt.png" are
            // both sent as text/plain.
            if (fileNameStr.ToLower().Contains(".txt"))
            {
                contentStr = "text/plain";
            }
            form.Add(new MultipartFormFileSection(fileNameWithOutStr, imageBytes, fileNameStr, contentStr));
        }
        form.Add(dtoSection);
        // The body is assembled by hand. The serialized sections are followed by a closing
        // "\r\n--boundary--", and the header uses the same boundary bytes, so both ends agree on
        // the delimiter.
        byte[] boundary = UnityWebRequest.GenerateBoundary();
        byte[] formSections = UnityWebRequest.SerializeFormSections(form, boundary);
        byte[] terminate = Encoding.UTF8.GetBytes(String.Concat("\r\n--", Encoding.UTF8.GetString(boundary), "--"));
        // The body array is sized to hold exactly the sections plus the terminator, and the two
        // block copies fill it end to end.
        byte[] body = new byte[formSections.Length + terminate.Length];
        Buffer.BlockCopy(formSections, 0, body, 0, formSections.Length);
        Buffer.BlockCopy(terminate, 0, body, formSections.Length, terminate.Length);
        string contentType = String.Concat("multipart/form-data; boundary=", Encoding.UTF8.GetString(boundary));
        using (UnityWebRequest www = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
        {
            // A single attempt with a fixed 300 s timeout. Unlike postDataToService there is no
            // retry and no Authorization header.
            www.timeout = 300;
            UploadHandlerRaw uploadHandlerFile = new UploadHandlerRaw(body);
            www.uploadHandler = uploadHandlerFile;
            // Setting the content type on the upload handler is what carries the multipart
            // boundary to the server as the request's Content-Type.
            www.uploadHandler.contentType = contentType;
            www.downloadHandler = new DownloadHandlerBuffer();
            yield return www.Send();
            // Network and HTTP errors are reported as serialized defaultData, the same shape
            // postDataToService uses, so one failure parser fits both paths.
            if (www.isNetworkError || www.isHttpError)
            {
                defaultData _error = new defaultData();
                _error.IsOperationSuccess = false;
                if (www.isNetworkError)
                {
                    _error.ErrorMessage = "当前网络链接不稳定，请稍后再试。";
                }
                else
                {
                    _error.ErrorMessage = www.error;
                }
                failCallback(LitJson.JsonMapper.ToJson(_error));
            }
            else if (www.responseCode == 200)
            {
                successCallback(www.downloadHandler.text);
            }
            else
            {
                // Any other status hands over the raw body, which may be empty or non-JSON.
                failCallback(www.downloadHandler.text);
            }
        }
    }
    #endregion
}
