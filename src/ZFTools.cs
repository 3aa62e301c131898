/*
 * Static helpers shared across the app's screens. They store session values (customer ID, login
 * GUID, device ID, client JSON, membership expiry) in PlayerPrefs, validate input fields and show
 * alerts, and wrap the loading and tip panels so calls do nothing when a panel is missing or
 * inactive. They also run favorite requests through PCController callbacks and read and write
 * local images and files. Shared state is two static fields plus PlayerPrefs keys, so a getter
 * returns 0 or an empty string until its setter has run. Each favorite request opens the loading
 * panel before the call, and its callback closes the panel before anything else.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Net;
using System.Net.NetworkInformation;

public class ZFTools
{
    /// <summary>
    /// Static, so one value is shared by every caller for the whole run; in this class it is
    /// written only by SetCutomerIdentity.
    /// </summary>
    public static CustomerIdentity PersonIdentity;

    /// <summary>
    /// Starts true; SetYZAppMemberShipState replaces it, and IsVip returns its negation, so IsVip
    /// is false until a caller passes false.
    /// </summary>
    public static bool IsMemberShipOn = true;

    public static bool ValidateionPhone(string str_telephone)
    {
        // Whole-string match of exactly 11 characters: the first is 1–9 and the next ten are
        // digits. "13800000000" matches; a leading 0 or a 10- or 12-character string fails.
        // Regex.IsMatch throws ArgumentNullException on null.
        System.Text.RegularExpressions.Regex regex = new Regex(@"^[123456789]\d{10}$"); //首位为1-9，后面为10位数字（0-9）
        return regex.IsMatch(str_telephone); //str_telephone来和正则进行匹配 对就可以 返回true
    }

    /// <summary>
    /// 设置客户角色
    /// </summary>
    /// <param name="value"></param>
    public static void SetCutomerIdentity(int? value)
    {
        // A null value becomes (CustomerIdentity)0. Any other int is cast as it is, even one no
        // enum member has.
        PersonIdentity = (CustomerIdentity)(value ?? 0);
    }

    /// <summary>
    /// 是否打开墙壁uI提示
    /// </summary>
    /// <param name="status"></param>
    public static void setShowWallSelectAlertStringStatus(int status)
    {
        // Three cases. If the key exists and status is 0, it is set to 0. If the key is missing,
        // it is set to 1 whatever status is. If the key exists and status is nonzero, nothing
        // changes, so once 0 is stored this method can't set it back to 1.
        if (PlayerPrefs.HasKey("WallSelectAlertString") && status == 0)
        {
            PlayerPrefs.SetInt("WallSelectAlertString", status);
        }
        else if (!PlayerPrefs.HasKey("WallSelectAlertString"))
        {
            PlayerPrefs.SetInt("WallSelectAlertString", 1);
        }
    }

    public static int getShowWallSelectAlertStringStatus()
    {
        // PlayerPrefs.GetInt returns 0 when the key was never written, so before the first set
        // call this reads as 0.
        return PlayerPrefs.GetInt("WallSelectAlertString");
    }
    #region UserFunctions

    /// <summary>
    /// 设置用户ID
    /// </summary>
    /// <param name="value"></param>
    public static void SetCusotmerID(int value)
    {
        // Log info is cleared on every call, even when the same ID is stored again, and before the
        // new ID is written.
        PCDatabase.pcDatabase.ClearLogInfo();
        PlayerPrefs.SetInt("CustomerID", value);
    }

    public static int GetCustomerID()
    {
        // Returns 0 if SetCusotmerID has never run; the favorite requests below send this value as
        // the customer.
        return PlayerPrefs.GetInt("CustomerID");
    }

    public static string GetNowTime()
    {
        // Date and time are joined with two spaces, in the pattern yyyy-MM-dd  HH:mm:ss, using the
        // local clock.
        return DateTime.Now.ToString("yyyy-MM-dd") + "  " + DateTime.Now.ToString("HH:mm:ss");
    }

    /// <summary>
    /// 设置登录GUID
    /// </summary>
    /// <param name="value"></param>
    public static void SetLoginGUID(string value)
    {
        PlayerPrefs.SetString("LoginGUID", value);
    }

    public static string GetLoginGUID()
    {
        // Returns an empty string when no GUID has been stored.
        return PlayerPrefs.GetString("LoginGUID");
    }

    #endregion

    /// <summary>
    /// 判断网络
    /// </summary>
    /// <returns></returns>
    public static bool IsConnectInternet()
    {
        // Only LAN reachability (Wi-Fi or cable) counts; carrier data and NotReachable both return
        // false.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置客户资料
    /// </summary>
    /// <param name="value"></param>
    public static void SetCurSelectClientDataJsonStr(string value)
    {
        PlayerPrefs.SetString("CurSelectClientDataJsonStr", value);
    }

    public static string GetCurSelectClientDataJsonStr()
    {
        // Returns an empty string when nothing is stored; GetCurrentSelectGUID parses this value
        // as JSON.
        return PlayerPrefs.GetString("CurSelectClientDataJsonStr");
    }

    /// <summary>
    /// 添加单个客户
    /// </summary>
    public static void SetSingleItemClientJsonStr(string value)
    {
        PlayerPrefs.SetString("SingleItemClientJsonStr", value);
    }

    public static string GetSingleItemClientJsonStr()
    {
        return PlayerPrefs.GetString("SingleItemClientJsonStr");
    }

    public static void DeleteCurSelectClientData()
    {
        // Only the current-selection key is removed; the single-item client JSON stays stored.
        PlayerPrefs.DeleteKey("CurSelectClientDataJsonStr");
    }

    #region 设备唯一标识

    /// <summary>
    /// 生成设备唯一标识（缺点：获取电脑的信息会改变）
    /// </summary>
    public static string GetMyDeviceUniqueIdentifier()
    {
        // The result changes if either part changes; with no network adapter, GetMyPCMACAddress
        // returns an empty string and only the SystemInfo identifier remains.
        string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        string macAddress = GetMyPCMACAddress();
        return deviceUniqueIdentifier + macAddress;
    }

    /// <summary>
    /// 保存设备唯一标识
    /// </summary>
    public static void SetDeviceID()
    {
        // Recomputed on every call and written over any earlier value, so GetDeviceID returns the
        // identifier from the last time this ran.
        string key = GetMyDeviceUniqueIdentifier();
        PlayerPrefs.SetString("DeviceIDStr", key);
    }

    /// <summary>
    /// 获取本地Mac地址
    /// </summary>
    /// <returns></returns>
    private static string GetMyPCMACAddress()
    {
        // Adapters are scanned in the order GetAllNetworkInterfaces returns them.
        NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
        string result = string.Empty;
        foreach (NetworkInterface adapter in adapters)
        {
            // Keeps the first adapter whose PhysicalAddress.ToString() is not empty (hex digits
            // with no separators); later adapters are then ignored.
            if (result == string.Empty)
            {
                result = adapter.GetPhysicalAddress().ToString();
            }
        }
        return result;
    }

    /// <summary>
    /// 获取设备唯一标识
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceID()
    {
        // Returns an empty string until SetDeviceID has run.
        return PlayerPrefs.GetString("DeviceIDStr");
    }

    #endregion 设备唯一标识

    /// <summary>
    /// 登录D3返回的数据
    /// </summary>
    /// <param name="value"></param>
    public static void SetLoginD3UserDataJsonStr(string value)
    {
        PlayerPrefs.SetString("LoginD3UserDataJsonStr", value);
    }

    public static string GetLoginD3UserDataJsonStr()
    {
        return PlayerPrefs.GetString("LoginD3UserDataJsonStr");
    }

    public static bool JudgeInput(InputField input, long minValue, long maxValue)
    {
        long _inputValue;
        // Bounds are inclusive. With min 1 and max 100, "50" returns true. "0", "101" or "abc"
        // each show the alert for 3f and clear the field before returning false.
        if (long.TryParse(input.text, out _inputValue))
        {
            if (_inputValue < minValue || _inputValue > maxValue)
            {
                string message = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
                PCController.pcController.showAlertMessage(message, 3f);
                input.text = string.Empty;
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            string message = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
            PCController.pcController.showAlertMessage(message, 3f);
            input.text = string.Empty;
            return false;
        }
    }

    public static bool JudgeInput(InputField input, double minValue, double maxValue)
    {
        double _inputValue;
        // Same range check as the long overload. When the text does not parse, though, the alert
        // is shown and the field keeps its text; it is cleared only when the value is out of
        // range.
        if (double.TryParse(input.text, out _inputValue))
        {
            if (_inputValue < minValue || _inputValue > maxValue)
            {
                string message = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
                PCController.pcController.showAlertMessage(message, 3f);
                input.text = string.Empty;
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            string message = string.Format("请输入{0}-{1}之间的数", minValue, maxValue);
            PCController.pcController.showAlertMessage(message, 3f);
            return false;
        }
    }

    //输入是否正确
    public static bool JudgeInput(InputField input, double minValue)
    {
        double _inputValue;
        // Only a lower bound is checked, and it is inclusive: an input equal to minValue returns
        // true.
        if (double.TryParse(input.text, out _inputValue))
        {
            if (_inputValue < minValue)
            {
                string message = string.Format("请输入大于{0}的数", minValue);
                PCController.pcController.showAlertMessage(message, 3f);
                input.text = string.Empty;
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            string message = string.Format("请输入大于{0}的数", minValue);
            PCController.pcController.showAlertMessage(message, 3f);
            return false;
        }
    }

    public static double RoomHeight(string roomGuid)
    {
        // Returns the stored RoomHeight as it is, with no null check and no scaling, unlike the
        // parameterless overload.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomGuid);
        return roomDto.RoomHeight;
    }

    public static double RoomHeight()
    {
        // Works on the room in ShareMethods.currentClickRoomGUID.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (roomDto == null)
        {
            // With no room found, a fixed large value is returned in place of a height.
            return 100000000.0d;
        }
        double roomHeight = ShareMethods.returnRoomHeight(roomDto);
        if (roomHeight <= 0)
        {
            // A height of zero or less gives a different fixed value.
            return 9999999.0f;
        }
        // The height from returnRoomHeight is multiplied by 1000, so 2.8 becomes 2800.0.
        return roomHeight * 1000.0f;
    }

    /// <summary>
    ///  返回命中的物体
    /// </summary>
    /// <returns></returns>
    public static List<RaycastResult> GetRaycastHitCout(PointerEventData eventData)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        // EventSystem.RaycastAll fills the list with every UI hit under the pointer, sorted with
        // the frontmost first.
        EventSystem.current.RaycastAll(eventData, results);
        return results;
    }

    /// <summary>
    /// 方案主图
    /// </summary>
    /// <returns></returns>
    public static string SolutionMainPhoto()
    {
        string gUID = string.Empty;
        // Returns an empty string when the solution has no textures or none is marked as the main
        // photo; otherwise it returns the GUID of the first one marked.
        if (ShareMethods.currentProgramData.solutionTextures.Count <= 0)
        {
            return gUID;
        }
        foreach (var item in ShareMethods.currentProgramData.solutionTextures)
        {
            if (item.isMainPhoto)
            {
                gUID = item.gUID;
                break;
            }
        }
        return gUID;
    }

    /// <summary>
    /// 加载Sprite
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Sprite LoadSprite(string name, string type = "2D")
    {
        // The path is built as "PC/<type>/<name>", so LoadSprite("icon") loads "PC/2D/icon" from
        // Resources; Resources.Load returns null when nothing is there.
        return Resources.Load<Sprite>("PC/" + type + "/" + name);
    }

    /// <summary>
    /// 弹出一个AlertTips
    /// </summary>
    /// <param name="text"></param>
    public static void AlertTips(string text, float timer = 1.0f)
    {
        // The tip is shown only when the panel instance exists and its GameObject is active;
        // otherwise the call does nothing.
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(text, timer);
        }
    }

    /// <summary>
    /// 隐藏alerTip
    /// </summary>
    public static void HideAlert()
    {
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }
    }

    /// <summary>
    /// 获得当前点击的物体的UI
    /// </summary>
    /// <returns></returns>
    public static GameObject CurrentClickUIName()
    {
        // Builds a pointer event at the current mouse position and returns the first, frontmost
        // hit, or null when nothing is under the cursor.
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> list = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, list);
        if (list.Count > 0)
        {
            return list[0].gameObject;
        }
        return null;
    }

    /// <summary>
    /// 是否当前场景
    /// </summary>
    /// <param name="levele"></param>
    /// <returns></returns>
    public static bool IsCurrentScene(int levele)
    {
        // Compares build indexes, so the value depends on the scene order in the build settings.
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == levele;
    }

    /// <summary>
    /// 返回图片类型
    /// </summary>
    /// <param name="type">1表示预览图，2表示高清图，3表示全景图，4表示4k图，5表示全屋漫游</param>
    /// <returns></returns>
    public static string ReturnImageType(int type)
    {
        // Values 1 to 5 map to the labels listed on the parameter; any other value returns an
        // empty string.
        string imageType = string.Empty;
        switch (type)
        {
            case 1:
                imageType = "预览图";
                break;

            case 2:
                imageType = "高清图";
                break;

            case 3:
                imageType = "全景图";
                break;

            case 4:
                imageType = "4k图";
                break;

            case 5:
                imageType = "全屋漫游";
                break;

            default:
                break;
        }
        return imageType;
    }

    /// <summary>
    /// 打开Loading加载
    /// </summary>
    public static void OpenLoadingPanel(string message = "")
    {
        // Does nothing if the panel is missing or inactive. An empty or null message uses
        // openLoading's default text.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            if (string.IsNullOrEmpty(message))
            {
                LoadingPanel.loadingPanel.openLoading();
            }
            else
            {
                LoadingPanel.loadingPanel.openLoading(message);
            }
        }
    }

    /// <summary>
    /// 关闭Loading加载
    /// </summary>
    public static void CloseLoadingPanel()
    {
        // Like OpenLoadingPanel, this closes nothing when the panel is absent or its GameObject is
        // inactive.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }

    /// <summary>
    /// 新增左侧列表保存点击文件
    /// </summary>
    /// <param name="content"></param>
    public static void SaveLeftMenuTxt(string content)
    {
        // The file is overwritten with the UTF-8 bytes of content either way.
        // MenuListManger.ReadSuccess is called only when the file already existed and the active
        // scene has build index 1.
        string path = PCController.clientMenuPath;
        StreamWriter sw = null;

        if (File.Exists(path))
        {
            //将文件信息读入Byte数组中
            Byte[] buffer = System.Text.Encoding.UTF8.GetBytes(content);

            // 写内容
            File.WriteAllBytes(path, buffer);

            //是否场景1
            if (IsCurrentScene(1))
            {
                UIBaseManger.GetWindow<MenuListManger>().ReadSuccess();
            }
        }
        else
        {
            FileInfo file = new FileInfo(path);
            //将文件信息读入Byte数组中
            Byte[] buffer = System.Text.Encoding.UTF8.GetBytes(content);

            // 写内容
            File.WriteAllBytes(path, buffer);
        }
    }

    /// <summary>
    /// 获取当前客户端版本
    /// </summary>
    /// <returns></returns>
    public static void GetVersion(out string version, out int interVerison)
    {
        // Both outputs come from Application.version; interVerison is InterVersion, so the same
        // parse rules apply.
        version = Application.version;
        interVerison = InterVersion;
    }

    /// <summary>
    /// 版本号
    /// </summary>
    public static string Verison
    {
        get
        {
            return Application.version;
        }
    }

    /// <summary>
    /// 内部版本好(int类型方便判断大小)
    /// </summary>
    public static int InterVersion
    {
        get
        {
            // Drops every dot and parses the rest: "1.2.3" gives 123 and "1.10.0" gives 1100. A
            // version with any other non-digit character throws FormatException.
            return int.Parse(Verison.Replace(".", string.Empty));
        }
    }

    /// <summary>
    /// 设置云账号会员状态
    /// </summary>
    /// <param name="isOn"></param>
    public static void SetYZAppMemberShipState(string timer, bool isShipOn)
    {
        // Stores the flag first, then saves the expiry text through SetMemberShipExpireDate.
        IsMemberShipOn = isShipOn;
        SetMemberShipExpireDate(timer);
    }

    /// <summary>
    /// 设置会员到期时间
    /// </summary>
    /// <param name="value"></param>
    public static void SetMemberShipExpireDate(string value)
    {
        PlayerPrefs.SetString("MemberShipExpireDate", value);
    }

    /// <summary>
    /// 获取会员到期时间
    /// </summary>
    public static string GetLicenseExpireDate()
    {
        // Reads the value stored by SetMemberShipExpireDate; it is empty if none was stored.
        return PlayerPrefs.GetString("MemberShipExpireDate");
    }

    /// <summary>
    /// 判断云账号会员是否过期
    /// </summary>
    /// <returns></returns>
    public static bool IsVip { get { return !IsMemberShipOn; } }

    /// <summary>
    /// 切换门窗等视角的时候隐藏标线标签的显示
    /// </summary>
    public static void HideMarkLine()
    {
        // Both references are set to null; the method makes no other changes.
        DrawLineTo2D.current.currentDrawLine2DProductObj = null;
        DrawRoomScript.drawRoomScript.weldefenGObj = null;
    }


    /// <summary>
    /// 初始化地址
    /// </summary>
    public static void GetAddressFromJson(Dropdown proviceList, Dropdown cityList, Dropdown countryList)
    {
        // Fills three dropdowns in cascade from a province → city → district dictionary. The city
        // and district lookups key on each dropdown's caption text, which AddOptions refreshes to
        // the selected option, so they use the first province and its first city. A caption that
        // isn't a key throws KeyNotFoundException.
        Dictionary<string, Dictionary<string, List<string>>> addressDic = RoomStyleAndType.Instance.proviceDic;

        //省份
        proviceList.ClearOptions();
        List<string> provinceNames = new List<string>();
        foreach (var pNames in addressDic.Keys)
        {
            provinceNames.Add(pNames);
        }
        // The province options follow the dictionary's key order.
        proviceList.AddOptions(provinceNames);

        //市
        cityList.ClearOptions();
        List<string> cityNames = new List<string>();
        foreach (var pNames in addressDic[proviceList.captionText.text])
        {
            cityNames.Add(pNames.Key);
        }
        cityList.AddOptions(cityNames);

        //区
        List<string> districtNames = addressDic[proviceList.captionText.text][cityList.captionText.text];
        // The district list comes straight from the dictionary, and AddOptions copies its strings
        // into the dropdown.
        countryList.ClearOptions();
        countryList.AddOptions(districtNames);
    }

    /// <summary>
    /// 获取当前客户资料的
    /// </summary>
    public static string GetCurrentSelectGUID
    {
        get
        {
            // Deserializes the stored client JSON on every read and returns its GUID; nothing is
            // cached.
            ClientsResponseData value = LitJson.JsonMapper.ToObject<ClientsResponseData>(ZFTools.GetCurSelectClientDataJsonStr());
            return value.GUID;
        }
    }

    public static string GeneralPath
    {
        get
        {
            String path = null;
            // Every call builds the path under persistentDataPath; PathWay stores logos below it.
            path =Application.persistentDataPath + "/APP/Person";
            return path;
        }
    }

    public static string GetExtenalIpAddress_0()
    {
        // This fallback message is returned whenever the download or the parsing throws.
        string result = "未获取到外网ip";
        try
        {
            System.Net.WebClient MyWebClient = new System.Net.WebClient();
            MyWebClient.Encoding = System.Text.Encoding.Default;
            string pageHtml = MyWebClient.DownloadString("http://1111.ip138.com/ic.asp");
            MyWebClient.Dispose();
            // Takes the text between the first '[' and the first ']' of the downloaded page. If
            // either bracket is missing, or they are out of order, Substring throws and the
            // fallback message is kept.
            int BeginIndex = pageHtml.IndexOf("[");
            int LastIndex = pageHtml.IndexOf("]");
            result = pageHtml.Substring(BeginIndex + 1, LastIndex - 1 - BeginIndex);
        }
        catch (Exception)
        {

        }
        return result;
    }

    public static string GetExtenalIpAddress()
    {
        using (WebClient webClient = new WebClient())
        {
            try
            {
                webClient.Credentials = CredentialCache.DefaultCredentials;//获取或设置身份验证信息。 
                // The response is decoded as UTF-8 and searched for the first dotted four-part
                // number whose first group has 2 or 3 digits. With no match, Match.Value is an
                // empty string; any exception returns null.
                byte[] buffer = webClient.DownloadData("http://pv.sohu.com/cityjson?ie=utf-8");
                string msg = System.Text.Encoding.UTF8.GetString(buffer);
                webClient.Dispose();
                Match match = Regex.Match(msg, @"\d{2,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
                return match.Value;
            }
            catch (Exception)
            {

                return null;
            }
        }
    }

    public static Vector2 GetPreferredSize(GameObject obj)
    {
        // Rebuilds the layout first so that the min and preferred sizes read below are current.
        // The GameObject must have a RectTransform and a ContentSizeFitter.
        LayoutRebuilder.ForceRebuildLayoutImmediate(obj.GetComponent<RectTransform>());
        return new Vector2(HandleSelfFittingAlongAxis(0, obj), HandleSelfFittingAlongAxis(1, obj));
    }

    private static float HandleSelfFittingAlongAxis(int axis, GameObject obj)
    {
        // Axis 0 is horizontal and 1 is vertical. MinSize reports the layout's minimum size; every
        // other fit mode, including Unconstrained, reports the preferred size.
        ContentSizeFitter.FitMode fitting = (axis == 0 ? obj.GetComponent<ContentSizeFitter>().horizontalFit : obj.GetComponent<ContentSizeFitter>().verticalFit);
        if (fitting == ContentSizeFitter.FitMode.MinSize)
            return LayoutUtility.GetMinSize(obj.GetComponent<RectTransform>(), axis);
        else
            return LayoutUtility.GetPreferredSize(obj.GetComponent<RectTransform>(), axis);
    }

    /// <summary>
    /// 返回灰色
    /// </summary>
    public static Color GrayColor { get { return new Color(163f / 255f, 163f / 255f, 163f / 255f, 1); } }

    /// <summary>
    /// 判断是不是数字
    /// </summary>
    public static bool ChangeInputTxt(string value)
    {
        // Returns true for a null or empty string and for any text that isn't an integer. Any
        // integer, including 0 or a negative one, returns false, because isInvalid only stays or
        // is set false on that path.
        bool isInvalid = false;
        if (string.IsNullOrEmpty(value))
        {
            isInvalid = true;
            return isInvalid;
        }
        int result;
        if (int.TryParse(value, out result))
        {
            if (result > 0)
            {
                isInvalid = false;
            }
        }
        else
        {
            isInvalid = true;
        }
        return isInvalid;
    }

    /// <summary>
    /// 设置定位
    /// </summary>
    public static void SetLocateInfo(string location = "")
    {
        // Calling with no argument stores an empty string.
        PlayerPrefs.SetString("Locate", location);
    }

    public static string GetLocateInfo
    {
        get
        {
            // Returns an empty string if nothing was stored.
            return PlayerPrefs.GetString("Locate");
        }
    }

    public static string URL = "https://restapi.amap.com/v3/ip?key=YOUR_AMAP_KEY&ip=";

    #region 消字

    /// <summary>
    /// 在自身及父物体中查找组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        // Checks the GameObject itself first, then walks up its parents and returns the first
        // component of type T it finds; it returns null for a null GameObject or when no ancestor
        // has one.
        if (go == null)
        {
            return null;
        }
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform ancestor = go.transform.parent;
        while (ancestor != null && comp == null)
        {
            comp = ancestor.gameObject.GetComponent<T>();
            ancestor = ancestor.parent;
        }

        return comp;
    }

    /// <summary>
    /// 数字转换成中文
    /// </summary>
    /// <param name="inputNum"></param>
    /// <returns></returns>
    public static void GetChineseByNumber(string inputNum, out string value)
    {
        // Writes each digit and then a place unit chosen by how many digits follow it. Tracing
        // "305": 三 + 百, then 零 + 十, then 五 + "", giving 三百零十五. Zeros are written out one by one
        // together with their units.
        string[] c_num = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        string[] c_num_convert = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        string[] c_unit = { "", "十", "百", "千", "万", "十", "百", "千", "亿" };

        char[] chs = inputNum.ToString().ToCharArray();
        string chineseNum = "";
        for (int i = 0; i < chs.Length; i++)
        {
            // Subtracting 48 turns '0'–'9' into indexes 0–9. Any other character gives an index
            // outside the array, as does an input longer than nine characters in c_unit, and
            // either throws IndexOutOfRangeException.
            chineseNum += c_num_convert[chs[i] - 48];
            chineseNum += c_unit[chs.Length - i - 1];
        }
        value = chineseNum;
    }

    /// <summary>
    /// 判断是否是正确的邮箱格式
    /// </summary>
    /// <param name="email"></param>
    /// <returns></returns>
    public static bool IsCorrectEmialAddress(string email)
    {
        Regex reg = new Regex(@"^[a-zA-Z0-9_.-]+@[a-zA-Z0-9-]+(\.[a-zA-Z0-9-]+)*\.[a-zA-Z0-9]{2,6}$");
        return reg.IsMatch(email);
    }
    #endregion


    #region 收藏

    /// <summary>
    /// The states that GetProductFavrioutState hands its callback.
    /// </summary>
    public static class FavroutType
    {
        public const int isFavorite = 0;
        public const int isNotFavorite = 1;
        public const int Error = 2;
    }

    public static void GetProductFavrioutState(string idsValue, Action<int> callback)
    {
        // Wraps the one ID in a list for the product-detail request. The callback always receives
        // one of the FavroutType values: 0 or 1 from the first product's IsCustomerFavorite, or 2
        // when the request fails or returns no products. The 2 case also shows the response's
        // ErrorMessage as a toast.
        List<string> products = new List<string>();
        products.Add(idsValue);
        int state = 0;
        PCController.pcController.GetProductDetailController(products, (succeeded, data) => {

            if (succeeded && data.IsOperationSuccess && data.Result.Products.Count > 0)
            {
                state = data.Result.Products[0].IsCustomerFavorite ? 0 : 1;
            }
            else
            {
                state = 2;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
            }
            callback(state);
        });

    }

    public static void SetFavrioutState(int id, bool state, Action<bool> callback)
    {
        string tips = string.Empty;
        // The loading panel opens before either request, and each callback closes it first.
        ZFTools.OpenLoadingPanel();
        if (state)
        {
            // true adds and false removes a favorite for the stored customer ID, with 1 as the
            // second argument in both calls. Adding counts as success on IsOperationSuccess, while
            // removing checks ActionResult.Result equal to "Success". In both branches the
            // caller's callback runs before the toast appears.
            PCController.pcController.personAddFavorite(ZFTools.GetCustomerID(), 1, id, (succeeded, data) => {
                ZFTools.CloseLoadingPanel();
                if (succeeded && data.IsOperationSuccess)
                {
                    tips = "收藏成功";
                    callback(true);
                }
                else
                {
                    callback(false);
                    tips = data.ErrorMessage;
                }
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tips);
            });
        }
        else
        {
            PCController.pcController.personDelFavorite(ZFTools.GetCustomerID(), 1, id, (succeeded, data) => {
                ZFTools.CloseLoadingPanel();
                if (succeeded && data.ActionResult.Result.Equals("Success"))
                {
                    tips = "取消收藏成功";
                    callback(true);
                }
                else
                {
                    tips = "出现错误";
                    callback(false);
                }
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tips);
            });
        }
    }


    public static void FavrioutGroups(string jsonValue, Action<bool, FavoriteGroupsResultData> callback)
    {
        // Returns silently, with no callback and no loading panel, when the JSON is empty or
        // either parsed list is empty.
        if (string.IsNullOrEmpty(jsonValue))
        {
            return;
        }
        FavoritesGroup groupData = LitJson.JsonMapper.ToObject<FavoritesGroup>(jsonValue);
        if (groupData.groupList.Count == 0 || groupData.groupProList.Count == 0)
        {
            return;
        }
        RequestFavoriteGroupsData data = new RequestFavoriteGroupsData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.Groups = new List<RequestGroupsData>();
        data.Products = new List<RequestGroupsProductsData>();
        List<string> urls = new List<string>();
        List<int> productsIDList = new List<int>();
        // Copies each group into the request with ImageKey empty for now; the Level 1 groups get
        // theirs after the image is built.
        foreach (var item in groupData.groupList)
        {
            RequestGroupsData sub = new RequestGroupsData();
            sub.angel = item.angel;
            sub.coordinate = item.coordinate;
            sub.FlipStatus = item.FlipStatus;
            sub.key = item.key;
            sub.ImageKey = string.Empty;
            sub.Level = item.Level;
            sub.ParentGUID = item.ParentGUID;
            sub.realSize = item.realSize;
            sub.GUID = item.GUID;
            sub.GroupRelaionGUID = item.FavoriteGroupGUID;

            data.Groups.Add(sub);
        }
        foreach (var item in groupData.groupProList)
        {
            // Converts each product. String IDs become ints, with empty meaning 0. isMaterial and
            // isPendant are true only for 1, and productOverdue is true for any nonzero value. A
            // non-numeric ID throws FormatException here, before any request is sent.
            RequestGroupsProductsData sub = new RequestGroupsProductsData();
            sub.angle = item.angle;
            sub.categoryID = item.categoryID;
            sub.coordinate = item.coordinate;
            sub.FlipStatus = item.FlipStatus;

            sub.GroupGUID = item.GroupGUID;
            sub.GUID = item.gUID;
            sub.isMaterial = item.isMaterial == 1 ? true : false;
            sub.isPendant = item.isPendant == 1 ? true : false;
            sub.isUserCreate = item.isUserCreate;

            sub.lightness = item.lightness;
            sub.lightRange = item.lightRange;
            sub.MakeupID = string.IsNullOrEmpty(item.MakeupID) ? 0 : int.Parse(item.MakeupID);

            sub.marginFloor = item.marginFloor;
            sub.ModelID = string.IsNullOrEmpty(item.ModelID) ? 0 : int.Parse(item.ModelID);
            sub.originalSize = item.originalSize;
            sub.price = item.price;
            sub.PriceOptionalDetailGUID = item.PriceOptionalDetailGUID;

            sub.PriceOptionDetailID = string.IsNullOrEmpty(item.PriceOptionDetailID) ? 0 : int.Parse(item.PriceOptionDetailID);
            sub.productCompanyID = string.IsNullOrEmpty(item.productCompanyID) ? 0 : int.Parse(item.productCompanyID);
            sub.productID = string.IsNullOrEmpty(item.productID) ? 0 : int.Parse(item.productID);
            sub.productOverdue = item.productOverdue == 0 ? false : true;
            sub.productPriceID = string.IsNullOrEmpty(item.productPriceID) ? 0 : int.Parse(item.productPriceID);

            sub.productRootID = string.IsNullOrEmpty(item.productRootID) ? 0 : int.Parse(item.productRootID);
            sub.realSize = item.realSize;
            sub.ProductDtoTextureURL = string.IsNullOrEmpty(item.ProductDtoTextureURL) ? string.Empty : item.ProductDtoTextureURL;
            sub.RelationProductID = item.RelationProductID;

            // An empty productID is skipped here; a non-numeric productID throws here and no
            // request is sent.
            if (!string.IsNullOrEmpty(item.productID))
            {
                productsIDList.Add(int.Parse(item.productID));
            }
            data.Products.Add(sub);
        }
        List<ServiceResponseProductData> products = PCDatabase.pcDatabase.GetProduct(productsIDList);
        List<Texture2D> texList = new List<Texture2D>();
        string url = string.Empty;
        foreach (var item in products)
        {
            string urlPath = ShareMethods.ReturnChoosePath(item.ButtonImageUrl, item.ID.ToString());
            urlPath = urlPath.Replace("file://", string.Empty);
            Texture2D tex = ReadTexture(urlPath);
            url = urlPath;
            texList.Add(tex);
        }
        // An empty texture list gives an empty string. Otherwise the result is the path of the
        // written file, e.g. ".../APP/Furnitures/zuhe11.png".
        string imageValue = Imagekeys(texList.ToArray(), string.Empty);
        foreach (var item in (data.Groups))
        {
            if (item.Level == 1)
            {
                // Only Level 1 groups get an image key: the file name without its extension, so
                // the example path gives "zuhe11".
                item.ImageKey = System.IO.Path.GetFileNameWithoutExtension(imageValue);
            }
            else
            {
                item.ImageKey = string.Empty;
            }
        }

        // The request carries one image path, which is an empty string when no textures were
        // packed.
        urls.Add(imageValue);
        ZFTools.OpenLoadingPanel();

        PCController.pcController.personFavrioutGroups(data, urls, (succeeded, cdata) => {
            ZFTools.CloseLoadingPanel();
            // On success the callback runs once for each result with a non-empty RelationImageUrl,
            // which may be zero or several times. Each of these writes its GroupGUID into the
            // first group, so the last one wins. The first group is then serialized and passed to
            // fnFavoriteGroupEnd.
            if (succeeded && cdata.IsOperationSuccess && cdata.Result.Count > 0)
            {
                //刷新左侧的栏目
                foreach (var item in cdata.Result)
                {
                    if (!string.IsNullOrEmpty(item.RelationImageUrl))
                    {
                        callback(true, item);
                        groupData.groupList[0].FavoriteGroupGUID = item.GroupGUID;
                    }
                }
                string firstGroupJson = LitJson.JsonMapper.ToJson(groupData.groupList[0]);
                CUserInterface.userInterface.fnFavoriteGroupEnd(firstGroupJson);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("收藏组合成功");
            }
            else
            {
                // On failure the toast shows the error and the callback gets false and null.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(cdata.ErrorMessage);
                callback(false, null);
            }
        });
        // This delete runs as soon as personFavrioutGroups returns, whenever its callback later
        // runs.
        if (File.Exists(imageValue))
        {
            File.Delete(imageValue);
        }
    }

    static string Imagekeys(Texture2D[] tex, string path)
    {
        // Sums the widths and heights of the entries before the last one, stopping after index 2.
        // For five 100×100 textures that is indexes 0–2, so the texture starts at 300×300.
        // PackTextures then resizes it, with no padding and at most 1024 on a side.
        if (tex.Length <= 0)
        {
            return string.Empty;
        }
        int width = 0;
        int height = 0;

        for (int i = 0; i < tex.Length - 1; i++)
        {
            if (i > 2)
            {
                break;
            }
            width += tex[i].width;
            height += tex[i].height;
        }
        Texture2D t2d = new Texture2D(width, height);
        Rect[] rect = t2d.PackTextures(tex, 0, 1024);
        t2d.Apply();
        var bytes = t2d.EncodeToJPG();
        // The image is always written to the same fixed path, so each call replaces the previous
        // composite.
        path = Application.persistentDataPath + "/APP/Furnitures/zuhe";
        if (!File.Exists(path))
        {
            File.Create(path);
        }
        File.WriteAllBytes(path + "11.png", bytes);
        UnityEngine.Object.DestroyImmediate(t2d);

        return path + "11.png";
    }

    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static bool isExit(string path)
    {
        // Gives the same result as File.Exists(path).
        bool exists = false;
        if (File.Exists(path))
        {
            exists = true;
        }
        else
        {
            exists = false;
        }
        return exists;
    }

    /// <summary>
    /// 取消收藏
    /// </summary>
    /// <param name="guid"></param>
    public static void CancleFavrioutGroup(string guid, Action<bool> callback)
    {
        // An empty or null GUID shows a toast and returns without calling the callback or opening
        // the loading panel.
        if (string.IsNullOrEmpty(guid))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据不存在");
            return;
        }
        ZFTools.OpenLoadingPanel();
        PCController.pcController.personRemoveFavrioutGroups(guid, (succeeded, data) => {
            ZFTools.CloseLoadingPanel();
            // Success also needs a non-null Result. fnFavoriteGroupEnd then gets an empty string
            // in place of group JSON.
            if (succeeded && data.IsOperationSuccess && data.Result != null)
            {
                CUserInterface.userInterface.fnFavoriteGroupEnd(string.Empty);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("取消收藏组合成功");
                callback(true);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
                callback(false);
            }
        });
    }

    /// <summary>
    /// 收藏样板间和取消收藏的前端接口
    /// </summary>
    /// <param name="state">true表示收藏，false表示取消收藏</param>
    /// <param name="callback"></param>
    public static void RoomSolutionState(bool state, string guid, Action<bool> callback)
    {
        ZFTools.OpenLoadingPanel();
        PCController.pcController.personFavrioutRoomSolution(guid, state, (succeeded, data) => {
            ZFTools.CloseLoadingPanel();
            if (succeeded && data.IsOperationSuccess)
            {
                // The tip text follows state: add when true, remove when false. AlertTips applies
                // its panel checks and its default duration of 1.
                string tips = state ? "收藏样板间成功" : "取消收藏样板间成功";
                ZFTools.AlertTips(tips);
                callback(true);
            }
            else
            {
                // Failure calls the panel instance directly for 5 seconds, without the null and
                // active checks that AlertTips makes.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
                callback(false);
            }
        });
    }

    #endregion

    /// <summary>
    /// 获取贴图
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private static Texture2D ReadTexture(string url)
    {
        // Returns null when the file doesn't exist; otherwise it reads the whole file into memory.
        if (!File.Exists(url))
        {
            return null;
        }
        FileStream imageFile = new FileStream(url, FileMode.Open);
        imageFile.Seek(0, SeekOrigin.Begin);
        byte[] imageData = new byte[imageFile.Length];
        imageFile.Read(imageData, 0, (int)imageFile.Length);
        imageFile.Close();
        imageFile.Dispose();
        imageFile = null;
        Texture2D texture;
        texture = new Texture2D(2, 2);
        // LoadImage resizes the 2×2 placeholder to the decoded image's size. Its return value is
        // stored but not checked.
        bool loaded = texture.LoadImage(imageData);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// 把Textrue转换成Sprite
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static Sprite DisplaySprite(string url)
    {
        Sprite sprite = null;
        // The sprite covers the whole texture and pivots on its center (0.5, 0.5); a missing file
        // gives null.
        Texture2D tex = ReadTexture(url);
        if (tex != null)
        {
            //需要把2D图片讲成sprite
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return sprite;
    }

    /// <summary>
    /// 指定存储本地logo路径
    /// </summary>
    /// <param name="path"></param>
    public static void PathWay(int id, byte[] bytes)
    {
        // Creates the per-ID folder when needed; for id 42 the file goes to GeneralPath +
        // "/Logos/42/42.png".
        if (!Directory.Exists(GeneralPath + "/Logos/" + id.ToString()))
        {
            Directory.CreateDirectory(GeneralPath + "/Logos/" + id.ToString());
        }
        string path = GeneralPath + "/Logos/" + id.ToString() + "/" + id.ToString() + ".png";

        // Both branches write the bytes, replacing any existing logo for that ID.
        if (File.Exists(path))
        {
            File.WriteAllBytes(path, bytes);
        }
        else
        {
            FileInfo file = new FileInfo(path);
            File.WriteAllBytes(path, bytes);
        }
    }
    #region 底层调用功能

    /// <summary>
    /// The body is empty, so the argument is ignored.
    /// </summary>
    public static void DebugInfo(string value)
    {
    }

    /// <summary>
    /// 设置墙体大小
    /// </summary>
    /// <param name="value"></param>
    public static void _UserSetWallSize(string value)
    {
        // value is passed to Open along with two delegates. The first forwards its string to
        // fnSetWallSize; the second writes its string into the wall-size label.
        InputNumberPanel.Instance.Open((wallSize) =>
        {
            CUserInterface.userInterface.fnSetWallSize(wallSize);
        }, value, (wallSize) =>
        {
            WallSizeController.Instance.myLabel.text = wallSize;
        });
    }

    /// <summary>
    /// 设置标线 和数组香瓜的数据
    /// </summary>
    /// <param name="value"></param>
    public static void _UserSetMargineLineDistance(string value)
    {
        // The panel opens at the mouse position, with a note that the unit is mm. A call with only
        // a string binds to this overload, since C# prefers the candidate that needs no default
        // arguments.
        CaculatePanel.Instance.Open((distance) =>
        {
            DrawLineTo2D.current.fnSetMargineLineDistance(distance);
        }, Input.mousePosition, "请注意，这是mm为单位", "请输入距离", value, (distance) =>
        {
            FurnitureMarginLine.Instance.MargineLineLabel.text = distance;
        });
    }

    /// <summary>
    /// 底层设计所的标线调用
    /// </summary>
    /// <param name="value"></param>
    public static void _UserSetMargineLineDistance(string value, UILabel label = null)
    {

        // The first delegate sets the furniture-to-wall distance. label is used only in a null
        // check; the text goes to FurnitureMarginLine's label.
        CaculatePanel.Instance.Open((distance) =>
        {
            DrawLineTo2D.current.fnSetFurniturAndWallDistance(distance);
        }, Input.mousePosition, "请注意，这是mm为单位", "请输入距离", value, (distance) =>
        {
            if (label != null)
            {
                FurnitureMarginLine.Instance.MargineLineLabel.text = distance;
            }
        });
    }

    public static Vector2 ConventStringToVector2(string value)
    {
        // Expects "x_y", e.g. "12.5_3" gives (12.5, 3); null or empty gives Vector2.zero.
        Vector2 vector2 = Vector2.zero;
        if (string.IsNullOrEmpty(value))
        {
            return vector2;
        }
        // A string without '_' throws IndexOutOfRangeException. float.Parse follows the current
        // culture's decimal separator.
        string[] parts = value.Split('_');
        float x = float.Parse(parts[0]);
        float y = float.Parse(parts[1]);
        vector2 = new Vector2(x, y);
        return vector2;
    }

    /// <summary>
    /// 计算物体的2D长宽
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public static void ReCaculateFurnitureSize(GameObject target, out float width, out float height)
    {
        // A null target leaves both outputs at 0.
        width = 0;
        height = 0;
        if (target != null)
        {
            // Width is the distance from corner 0 to corner 2, and height from corner 0 to corner
            // 1. The Vector2 corners are widened to Vector3 with z = 0 for the distance.
            List<Vector2> list = ShareMethods.get2DGObjBoxColliderFourCorners(target);

            width = Vector3.Distance(list[2], list[0]);
            height = Vector3.Distance(list[1], list[0]);
        }
    }
    #endregion
}
