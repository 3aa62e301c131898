/*
 * Runs the community search screen: a city is picked by device location or by a province/city
 * selector, a community name is typed with live suggestions, and the result panel is opened. Init
 * runs lazily on the first Open and wires the buttons and input events; later opens only
 * reactivate and reset the panel. While a city is set, each change to the search text asks
 * MobileController for matching names and fills the dropdown. The search button resolves the text
 * against the latest Result list and passes a location and community name to
 * MobileSearchReeultPanel. Two per-frame callbacks run through Updater: one lifts the panel while
 * the input has focus, the other ends location attempts after ten seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MobileSearchTypePanel : MonoBehaviour
{
    string path = "MobileSearchTypePanel";
    private GameObject panel;
    private Button closeBtn;

    private DropDownTemplate dropTemplate;
    private OptionSelector optionSelector;

    private Text localInput;
    private Button localBtn;
    private InputField searchInput;
    private Button searchBtn;

    string centerPath = "Top/Center/";
    private GameObject cityPanel;
    private Button sureCityBtn;
    private Button closeCityBtn;
    private Dropdown provinceDrop;
    private Dropdown cityDrop;
    private Dropdown countryDrop;

    string defaultStr = "请定位/选择小区所在城市";
    string defaultSearchStr = "请输入小区名称";

    /// <summary>
    /// City text saved when the selector opens, restored if the selector is cancelled.
    /// </summary>
    private string currentSelectLocal = string.Empty;
    private List<string> results = new List<string>();

    /// <summary>
    /// Resting position captured in Init; the panel is lifted while editing or selecting a city and
    /// moved back here afterwards.
    /// </summary>
    private Vector2 adaptPanelOriginPos;
    private RectTransform adaptPanelRt;

    private const float ResoulutionHeight = 720f;

    /// <summary>
    /// Seconds since locating started, used by UpdateLoacateState for its timeout.
    /// </summary>
    private float elpise;

    /// <summary>
    /// Reads the displayed text, which may still be the default prompt or a status message.
    /// </summary>
    public string LocationValue { get { return localInput.text; } }

    /// <summary>
    /// Suggestions from the latest successful query; GetValue matches the typed name against it.
    /// </summary>
    public List<CommunityReponseData> Result { get; private set; }

    private bool searchBtnState;
    public bool SearchBtnState
    {
        get { return searchBtnState; }
        private set
        {
            searchBtnState = value;
            searchBtn.interactable = value;
        }
    }

    public void Open()
    {
        // The first call builds and wires everything in Init; later calls only reactivate the
        // panel.
        if (panel == null)
        {
            Init();
        }
        else
        {
            panel.SetActive(true);
        }
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;

        // Shows the saved location if there is one, otherwise the grey prompt that the search
        // checks refuse.
        if (!string.IsNullOrEmpty(ZFTools.GetLocateInfo))
        {
            localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
            localInput.text = ZFTools.GetLocateInfo;
        }
        else
        {
            localInput.color = ZFTools.GrayColor;
            localInput.text = defaultStr;
        }
        optionSelector.BackPos();
        PanelManger.scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        searchInput.text = string.Empty;
        searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        // The search button stays disabled until a name is entered.
        SearchBtnState = false;
        dropTemplate.Close();

        // Added on every Open and removed in Close, so the lift runs only while the panel is open.
        Updater.Instance.AddFun(UpdateFouse);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        panel = PanelManger.LoadPanel(path);
        adaptPanelRt = panel.transform.Find("Top").GetComponent<RectTransform>();
        // Captured before any lifting, so it is the true resting position.
        adaptPanelOriginPos = adaptPanelRt.anchoredPosition;
        closeBtn = panel.transform.Find("Top/TopPanel/closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate ()
        {
            MobileDrawWay.Open();
            Close();
        });
        optionSelector = panel.GetComponentInChildren<OptionSelector>();
        optionSelector.Init();

        dropTemplate = panel.GetComponentInChildren<DropDownTemplate>();
        dropTemplate.gameObject.SetActive(false);

        localInput = panel.transform.Find(centerPath + "CityInput/Text").GetComponent<Text>();
        localBtn = panel.transform.Find(centerPath + "LocatBtn").GetComponent<Button>();
        searchInput = panel.transform.Find(centerPath + "CommunityInput").GetComponent<InputField>();
        searchBtn = panel.transform.Find(centerPath + "SearchBtn").GetComponent<Button>();

        cityPanel = panel.transform.Find("Location").gameObject;
        sureCityBtn = cityPanel.transform.Find("sureBtn").GetComponent<Button>();
        closeCityBtn = cityPanel.transform.Find("cancleBtn").GetComponent<Button>();
        cityPanel.SetActive(false);
        closeCityBtn.onClick.AddListener(delegate ()
        {
            // Restores the previous text, grey again if it was the default prompt.
            if (currentSelectLocal.Equals(defaultStr))
            {
                localInput.color = ZFTools.GrayColor;
            }
            else
            {
                localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
            }
            localInput.text = currentSelectLocal;
            cityPanel.SetActive(false);
            ResetPos();
        });

        sureCityBtn.onClick.AddListener(delegate ()
        {
            string localpos = optionSelector.LocalPos;
            // A disabled location button means a location attempt is running; choosing manually
            // stops it.
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
            }

            localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
            localInput.text = localpos;
            ZFTools.SetLocateInfo(localInput.text);
            // Re-fires the text-change handler so suggestions are fetched again for the new city.
            searchInput.onValueChanged.Invoke(searchInput.text);
            cityPanel.SetActive(false);
            ResetPos();
        });

        EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
        EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeselectBack;
        searchInput.onValueChanged.AddListener(SearchReslutBack);
        searchInput.onEndEdit.AddListener(OnEndEdit);

        localBtn.onClick.AddListener(delegate ()
        {
            if (ZFTools.IsConnectInternet())
            {
                CUserInterface.StartLocation("true");
                // The button's interactable flag also serves as the "locating" flag checked by the
                // sure button, GeteLocalPos and UpdateLoacateState.
                localBtn.interactable = false;
                // Starts the ten-second timeout that resets the button if no location arrives.
                Updater.Instance.AddFun(UpdateLoacateState);
                localInput.text = "正在定位所在城市...";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在定位所在城市...", 1);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            }
        });

        searchBtn.onClick.AddListener(delegate ()
        {
            SearchCallBack();
        });
    }

    private void OnEndEdit(string currentInputString)
    {
        // Enables search for any non-empty text, then moves the panel back after a short delay.
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        WaitClick();
    }

    private void WaitClick()
    {
        StartCoroutine(waitClick());
    }

    IEnumerator waitClick()
    {
        // The short wait lets the keyboard and layout settle before the panel is repositioned.
        yield return new WaitForSeconds(0.1f);
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }

    /// <summary>
    /// 选择城市
    /// </summary>
    /// <param name="go"></param>
    void LocalSelectCallBack(GameObject go)
    {
        // Saved so the cancel button can restore it; the field is cleared while the selector is
        // open.
        currentSelectLocal = localInput.text;
        
        optionSelector.SetSelectPos(currentSelectLocal);
        localInput.text = string.Empty;
        // Lifts the panel so the city selector has room.
        adaptPanelRt.anchoredPosition = new Vector2(0f, 200f);
        cityPanel.SetActive(true);
    }

    void SearchSelectBack(GameObject go)
    {
        
        // Focusing the search field closes the suggestion list and the city selector, and clears
        // the placeholder.
        dropTemplate.Close();
        cityPanel.SetActive(false);
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        searchInput.placeholder.GetComponent<Text>().text = string.Empty;
    }


    void DeselectBack(GameObject go)
    {
        // Restores the placeholder only when the field was left empty.
        if (string.IsNullOrEmpty(searchInput.text))
        {
            dropTemplate.Close();
            searchInput.placeholder.GetComponent<Text>().text = defaultSearchStr;
        }
    }

    /// <summary>
    /// Runs on every text change and is also invoked directly after a city is chosen. It stops when
    /// offline, on empty text (which disables search), or when no real city is set. Text equal to
    /// selectName came from picking a suggestion, so no new query is sent.
    /// </summary>
    void SearchReslutBack(string name)
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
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
        localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
        string pos = localInput.text;
        SearchBtnState = true;
        if (selectName.Equals(name))
        {
            return;
        }
        MobileController.Instance.personalCommunityNames(pos, name, CallBack);
    }

    /// <summary>
    /// 获取模糊查询返回信息
    /// </summary>
    /// <param name="state">回调状态</param>
    /// <param name="data">返回的数据</param>
    void CallBack(bool state,GetCommunityReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            List<string> names = new List<string>();

            // Replaced on each successful response; SearchCallBack resolves the typed name against
            // this list.
            Result = data.Result;
            foreach (var item in data.Result)
            {
                names.Add(item.CommunityName);
            }
            dropTemplate.AddOptions(names, selectCallBack);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }

    }

    /// <summary>
    /// Last suggestion picked from the dropdown.
    /// </summary>
    string selectName = string.Empty;
    void selectCallBack(string name)
    {
        selectName = name;
        // Setting the text fires SearchReslutBack, which returns early because the text now equals
        // selectName.
        searchInput.text = name;
        dropTemplate.Close();
    }

    void SearchCallBack()
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            return;
        }
        // Refuses to search until a real city is shown instead of the prompt.
        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        Close();
        // An exact match gives the record's province-city and canonical name; otherwise the
        // displayed city and typed text are used as they are.
        CommunityReponseData currentCommunityName = GetValue(searchInput.text);

        string localInfo = string.Empty;
        if(currentCommunityName==null)
        {
            localInfo = localInput.text;
        }
        else
        {
            localInfo =  string.Format("{0}-{1}", currentCommunityName.ProvienceName, currentCommunityName.CityName);

        }

        // Location and community are set before Open, because Open sends the first page request.
        MobileSearchReeultPanel.Instance.InitLoaclPos(localInfo                                                    , currentCommunityName == null ? searchInput.text : currentCommunityName.CommunityName);
        MobileSearchReeultPanel.Instance.Open();
    }

    void UpdateFouse(float delta)
    {
        if (searchInput.isFocused)
        {
            // Lifts the panel while the search field has focus, e.g. above an on-screen keyboard.
            adaptPanelRt.anchoredPosition = new Vector2(0f, 290f);
        }

    }

    void UpdateLoacateState(float delta)
    {
        elpise += delta;
        // After ten seconds an unfinished attempt is cancelled and the prompt restored; in either
        // case the timer resets and the callback unregisters itself.
        if (elpise > 10f)
        {
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位", 0);
                localInput.color = ZFTools.GrayColor;
                localInput.text = defaultStr;
            }
            elpise = 0;
            Updater.Instance.RemoveFun(UpdateLoacateState);
        }
    }
    void HouseDesign(int index)
    {
        PanelManger.CombineInfo(1, null, index, null);
        Close();
    }

    public void Close()
    {
        panel.SetActive(false);
        // Removes the focus callback added by Open.
        Updater.Instance.RemoveFun(UpdateFouse);

        cityPanel.SetActive(false);
    }

    void ResetPos()
    {
        WaitClick();
    }

    /// <summary>
    /// Exact, case-sensitive name match; returns null when Result is unset or nothing matches.
    /// </summary>
    private CommunityReponseData GetValue(string name)
    {
        CommunityReponseData tData = null;
        if (Result != null)
        {
            foreach (var item in Result)
            {
                if (item.CommunityName.Equals(name))
                {
                    tData = item;
                    break;
                }
            }
        }
        return tData;
    }


    /// <summary>
    /// Handles a location result as JSON. On success it shows "province-city", saves it and re-runs
    /// suggestions for the current text.
    /// </summary>
    public void GeteLocalPos(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            ReturnMobileLocationData locationData = LitJson.JsonMapper.ToObject<ReturnMobileLocationData>(json);
            if (locationData.IsOperationSuccess)
            {
                string localInfo = string.Format("{0}-{1}", locationData.MobileLocationData.ProvienceName, locationData.MobileLocationData.CityName);
                localInput.color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
                localInput.text = localInfo;
                ZFTools.SetLocateInfo(localInput.text);
                searchInput.onValueChanged.Invoke(searchInput.text);
            }
            else
            {
                localInput.text = "无法获取当前城市，请手动选择";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(locationData.ErrorMessage, 0);
            }
        }
        // Any result, even an empty string, ends an attempt that is running: it re-enables the
        // button, stops the timeout and resets the timer.
        if (!localBtn.interactable)
        {
            localBtn.interactable = true;
            Updater.Instance.RemoveFun(UpdateLoacateState);
            elpise = 0;
        }
    }
}
