/*
 * Drives a panel where the user sets a province-city location and types a community name, then
 * opens the search result panel. Typing queries PCController for matching community names and
 * fills a dropdown, and picking one writes it back into the input. The location can come from a
 * city picker, from an IP lookup made of two chained web requests, or from a JSON pushed in
 * through GeteLocalPos. Each of these sources stores the location with ZFTools.SetLocateInfo and
 * re-runs the name query. Initialize must run once before Open, because it caches the child
 * components that every other method uses.
 */
using System.Collections.Generic;
using LitJson;
using Newtonsoft.Json;
using System.Net;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class HouseTypeSearchPanel : MonoBehaviour, UIInterface
{
    private DropDownTemplate dropTemplate;
    public Button closeBtn;
    public Text localInput;
    public InputField searchInput;
    public Button localBtn;
    public Button searchBtn;
    public Button closeCityBtn;    //关闭选择城市按钮
    public Button sureCityBtn;     //确定选择城市按钮

    public GameObject cityPanel;    //城市选择面板
    //存储获取到的小区名称
    private List<string> results = new List<string>();
    /// <summary>
    /// Name last chosen from the dropdown. SearchReslutBack skips the server query when the input
    /// equals it, so writing the picked name into searchInput does not query again. Close restores
    /// this initial value.
    /// </summary>
    private string selectName = "aaaaaaa";

    private DataResult ipData;
    public string LocationValue
    {
        get { return localInput.text; }
    }
    /// <summary>
    /// Community records from the latest successful name query, in the same order their names were
    /// added to the dropdown.
    /// </summary>
    public List<CommunityReponseData> Result { get; private set; }
    //搜索按钮状态
    private bool searchBtnState = false;

    /// <summary>
    /// The setter keeps searchBtn.interactable in step with the flag. Update relies on that
    /// interactable state to let Enter start a search.
    /// </summary>
    public bool SearchBtnState //搜索按钮
    {
        get { return searchBtnState; }
        private set
        {
            searchBtnState = value;
            searchBtn.interactable = value;
        }
    }

    private OptionSelector optionSelector;

    public bool State { get { return gameObject.activeSelf; } }

    //原始位置
    private Vector2 adaptPanelOriginPos;
    private RectTransform adaptPanelRt;

    //分辨率相关
    const float ResoulutionHeight = 720f;

    //默认提示文字
    private const string defaultStr = "请定位/选择小区所在城市";
    private const string defaultSearchStr = "请输入所在小区名称";
    //打开城市选择前的定位文字
    private string currentLocalTxt;

    /// <summary>
    /// Caches the child OptionSelector, the DropDownTemplate and the BG RectTransform, records BG's
    /// resting position, then wires up the buttons and inputs. Calling it twice would register each
    /// AddListener handler twice.
    /// </summary>
    public void Initialize()
    {
        optionSelector = transform.GetComponentInChildren<OptionSelector>();
        optionSelector.Init();
        dropTemplate = transform.GetComponentInChildren<DropDownTemplate>();

        //跟随区域 搜索下列列表
        adaptPanelRt = transform.Find("BG").GetComponent<RectTransform>();
        // Several handlers lift BG while the city picker is open, and this saved position is what
        // they put back.
        adaptPanelOriginPos = adaptPanelRt.anchoredPosition;

        dropTemplate.gameObject.SetActive(false);
        SearchBtnState = false;

        //关闭按钮
        closeBtn.onClick.AddListener(() =>
        {
            //打开上一个面板
            DrawWayPanel panel = HouseUIManger.Instance.DrawWay;
            panel.JsonValue = DrawWayPanel.ShowState.ToString();
            panel.Open();
            this.Close();
        });
        //关闭城市选择框
        closeCityBtn.onClick.AddListener(() =>
        {

            // currentLocalTxt was saved by LocalSelectCallBack when the picker opened. Restoring
            // it undoes the clearing, and gray is kept when the saved text is only the prompt.
            if (currentLocalTxt.Equals(defaultStr))
            {
                localInput.color = ZFTools.GrayColor;
            }
            else
            {
                localInput.color = Color.black;
            }
            localInput.text = currentLocalTxt;
            cityPanel.SetActive(false);
            adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
        });
        //确定选择的城市
        sureCityBtn.onClick.AddListener(() =>
        {
            string txt = optionSelector.LocalPos;
            localInput.color = Color.black;
            localInput.text = txt;
            ZFTools.SetLocateInfo(txt);
            // Invoking onValueChanged runs SearchReslutBack again with the current community text,
            // so the dropdown is queried for the new city.
            searchInput.onValueChanged.Invoke(searchInput.text);
            cityPanel.SetActive(false);

            // A disabled locate button means an IP lookup is still pending. Choosing a city by
            // hand re-enables the button.
            if (!localBtn.interactable)
            {
                localBtn.interactable = true;
                StopCoroutine("StopLocate");
            }
            adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
        });
        //小区选择城市按钮
        EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
        //选择小区输入框
        EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        //失去焦点的事件
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeslectBack;

        //输入框的事件监听
        searchInput.onValueChanged.AddListener(SearchReslutBack);
        searchInput.onEndEdit.AddListener(OnEndEdit);

        //定位功能
        localBtn.onClick.AddListener(() =>
        {
            bool state = ZFTools.IsConnectInternet();
            if (state)
            {
                // GetLocalPos and StopLocate run side by side. StopLocate only shows its failure
                // toast while localBtn is still disabled, so a lookup that finishes first and
                // re-enables the button leaves it silent.
                StartCoroutine(GetLocalPos());
                //定位超时后提示定位失败
                StartCoroutine(StopLocate());
                localBtn.interactable = false;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("开始定位");
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络");
            }

        });
        //搜索按钮回调
        searchBtn.onClick.AddListener(SearchCallBack);
    }
    //编辑结束
    private void OnEndEdit(string currentInputString)
    {
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        WaitClick();
    }
    //在点击楼盘没有生效时候延时 仅限于安卓
    private void WaitClick()
    {
        StartCoroutine(waitClick());
    }
    private IEnumerator waitClick()
    {
        yield return new WaitForSeconds(0.1f);
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }
    //搜索结果回调
    private void SearchReslutBack(string name)
    {
        // The checks run in order. With no network a toast is shown. Empty text disables search
        // and hides the dropdown. A missing location, or one that is only the prompt, stops before
        // any query and leaves the button state unchanged.
        bool state = ZFTools.IsConnectInternet();
        if (!state)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络");
            return;
        }

        if (string.IsNullOrEmpty(name))
        {
            SearchBtnState = false;
            dropTemplate.Close();
            return;
        }

        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }

        localInput.color = Color.black;
        string placeName = localInput.text;

        //输入完成创建下拉列表
        SearchBtnState = true;
        // This point is reached only with a location and non-empty text. The button is enabled
        // before this check, so a name that was just picked keeps search available without a new
        // query.
        if (selectName.Equals(name)) return;
        PCController.pcController.personalCommunityNames(placeName, name, CallBack);
    }
    /// <summary>
    /// On success, replaces Result and fills the dropdown with each CommunityName in order, and
    /// selectCallBack handles a pick. On failure, shows the server's ErrorMessage as a toast.
    /// </summary>
    private void CallBack(bool state, GetCommunityReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            //显示下拉菜单
            //存储获取到的结果
            List<string> list = new List<string>();
            Result = data.Result;
            foreach (var item in data.Result)
            {
                list.Add(item.CommunityName);
            }
            dropTemplate.AddOptions(list, selectCallBack);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
        }
    }
    //选中结果的回调
    private void selectCallBack(string name)
    {
        // selectName must be set before searchInput.text. The text assignment fires
        // onValueChanged, and SearchReslutBack then sees the matching name and skips the query.
        selectName = name;
        searchInput.text = name;
        dropTemplate.Close();
    }
    //按下回车事件
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            if (searchBtn.interactable)
            {
                SearchCallBack();
            }
        }

    }
    //小区定位选择
    private void LocalSelectCallBack(GameObject go)
    {
        // Saves the current location text for the close button to restore, points the selector at
        // it, clears the field, and lifts BG by half its height.
        localInput.color = ZFTools.GrayColor;
        currentLocalTxt = localInput.text;
        cityPanel.SetActive(true);
        optionSelector.SetSelectPos(currentLocalTxt);

        localInput.text = string.Empty;
        // For a BG that is 600 units tall, this sets its anchored position to (0, 300).
        adaptPanelRt.anchoredPosition = new Vector2(0, adaptPanelRt.sizeDelta.y / 2);
    }
    //输入小区
    private void SearchSelectBack(GameObject go)
    {
        dropTemplate.Close();
        cityPanel.SetActive(false);
        // Hides the placeholder while the field has focus. DeslectBack puts defaultSearchStr back
        // if the field is left empty.
        searchInput.placeholder.GetComponent<Text>().text = string.Empty;
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
    }
    //失去焦点回调
    private void DeslectBack(GameObject go)
    {
        if (string.IsNullOrEmpty(searchInput.text))
        {
            searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        }
    }
    //搜索回调
    private void SearchCallBack()
    {
        bool state = ZFTools.IsConnectInternet();
        if (!state)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络");
            return;
        }

        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        // Close stops every coroutine on this panel, including a pending location lookup, before
        // the result panel opens.
        Close();
        CommunityReponseData data = null;
        string localPos = string.Empty;
        string searchName = string.Empty;
        // Keeps the first two dash-separated parts of the location. "Province-City" passes through
        // unchanged, while "A-B-C" becomes "A-B".
        string[] strArray = localInput.text.Split('-');
        localPos = string.Format("{0}-{1}", strArray[0], strArray[1]);
        searchName = searchInput.text;
        HouseSearchResultPanel resultPanel = HouseUIManger.Instance.HouseResult;
        resultPanel.Init(localPos, searchName);
        resultPanel.Open();
    }
    //获取定位
    private IEnumerator GetLocalPos()
    {
        //获取外网IP地址
        WWW ipWww = new WWW("http://pv.sohu.com/cityjson?ie=utf-8");
        yield return ipWww;
        // Takes the first dotted number run whose first part has 2–3 digits.
        string ip = string.IsNullOrEmpty(ipWww.error) ? Regex.Match(ipWww.text, @"\d{2,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Value : null;
        string url = "https://restapi.amap.com/v3/ip?key=YOUR_AMAP_KEY&ip=" + ip;

        // When no IP was found, through a request error or no regex match, the lookup ends at once
        // through FailLocate without making the second request.
        if (string.IsNullOrEmpty(ip))
        {
            FailLocate();
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // Only province and city are used from the reply. They are joined as "province-city",
            // the form that SearchCallBack later splits on '-'.
            DataResult d = JsonMapper.ToObject<DataResult>(www.text);
            //定位结束
            localInput.color = Color.black;
            localInput.text = string.Format("{0}-{1}", d.province, d.city);
            localBtn.interactable = true;
            ZFTools.SetLocateInfo(localInput.text);
            //调用一次搜索小区
            searchInput.onValueChanged.Invoke(searchInput.text);
            StopCoroutine("StopLocate");
        }
        else
        {
            FailLocate();
        }
    }

    //所有定位都失败提示
    void FailLocate()
    {
        // Shows the failure toast every time, and re-enables localBtn if a lookup had disabled it.
        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位或手动选择");
        if (!localBtn.interactable)
        {
            StopCoroutine("StopLocate");
            localBtn.interactable = true;
        }
    }
    /// <summary>
    /// 面板开关
    /// </summary>
    public void Open()
    {
        // Resets the panel for a new session. The location comes from ZFTools.GetLocateInfo when
        // one is stored, and otherwise from the gray prompt. The community field, city picker, BG
        // position, search button and dropdown all return to their starting state.
        optionSelector.BackPos();
        gameObject.SetActive(true);

        if (!string.IsNullOrEmpty(ZFTools.GetLocateInfo))
        {
            localInput.color = Color.black;
            localInput.text = ZFTools.GetLocateInfo;
        }
        else
        {
            localInput.color = ZFTools.GrayColor;
            localInput.text = defaultStr;
        }

        searchInput.text = string.Empty;

        //选择城市面板关闭
        cityPanel.SetActive(false);
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;

        //搜索按钮
        SearchBtnState = false;
        //下拉菜单关闭
        dropTemplate.Close();
        searchInput.keyboardType = TouchScreenKeyboardType.Search;
        searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;

    }
    public void Close()
    {
        // StopAllCoroutines cancels GetLocalPos and StopLocate, so localBtn is re-enabled by hand
        // here. selectName goes back to its initial value, so a typed name equal to the last pick
        // is queried again.
        results.Clear();
        gameObject.SetActive(false);
        cityPanel.SetActive(false);
        this.StopAllCoroutines();
        localBtn.interactable = true;
        selectName = "aaaaaaa";
    }

    //按名字获取数据
    private CommunityReponseData GetValue(string name)
    {
        // Scans Result linearly and returns the first community whose name equals the argument, or
        // null when Result is unset or nothing matches.
        CommunityReponseData data = null;
        if (Result != null)
        {
            foreach (var community in Result)
            {
                if (community.CommunityName.Equals(name))
                {
                    data = community;
                    break;
                }
            }
        }
        return data;
    }

    //获取到手机的定位回调
    public void GeteLocalPos(string json)
    {
        // An empty json skips parsing, but localBtn is still re-enabled below, just as it is after
        // a success or a failure reply.
        if (!string.IsNullOrEmpty(json))
        {
            ReturnMobileLocationData data = JsonMapper.ToObject<ReturnMobileLocationData>(json);
            if (data.IsOperationSuccess)
            {
                //正确的回调
                localInput.color = Color.black;
                // ProvienceName and CityName are joined with '-', the same "province-city" form
                // that the IP lookup produces.
                string txt = string.Format("{0}-{1}", data.MobileLocationData.ProvienceName, data.MobileLocationData.CityName);
                localInput.text = txt;
                ZFTools.SetLocateInfo(localInput.text);
                //调用一次搜索小区
                searchInput.onValueChanged.Invoke(searchInput.text);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
            }
        }

        if (!localBtn.interactable)
        {
            StopCoroutine("StopLocate");
            localBtn.interactable = true;
        }
    }
    /// <summary>
    /// 停止手机定位
    /// </summary>
    /// <returns></returns>
    private IEnumerator StopLocate()
    {
        // After 10 s, a still-disabled localBtn means no lookup path has finished, so the button
        // is re-enabled and a failure toast is shown.
        yield return new WaitForSeconds(10f);
        if (!localBtn.interactable)
        {
            StopCoroutine("GetLocalPos");
            localBtn.interactable = true;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位");
        }
    }
    //是否匹配
    private bool ISMath(string str)
    {
        // Matches only non-empty strings built from characters in the range 一 to 龥, underscores,
        // ASCII letters, digits and hyphens.
        Regex regex = new Regex("^[一-龥_a-zA-Z0-9-]+$");
        return regex.IsMatch(str);
    }
}
/// <summary>
/// Shape of the IP-location JSON reply that JsonMapper fills by field name. GetLocalPos reads only
/// province and city.
/// </summary>
public class DataResult
{
    public string status;
    public string info;
    public string infocode;
    public string province;
    public string city;
    public string adcode;
    public string rectangle;
}
