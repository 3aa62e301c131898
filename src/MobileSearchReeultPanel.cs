/*
 * Shows paged floor-plan search results in a scrolling grid. It fetches one page per request and
 * loads each row's thumbnail lazily. Open resets the layout and calls LoadSolutionJson. The
 * callback, ResultCallBack, updates the total and hands the records to InitData, which clones the
 * template row and queues image requests in waitLoading. LoadSolutionImage drains that queue one
 * entry at a time, reusing textures cached in downloadedTexture or a local file copy before it
 * downloads. Reaching the bottom while idle requests the next page, and when scrolling settles
 * offsetEnd requeues rows in range and frees the others.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MobileSearchReeultPanel : MonoBehaviour
{
    /// <summary>
    /// Gates paging: Offset only requests another page while this is None. A request sets it to
    /// BeginLoading or Waiting, image loading sets Loading and Finished, and it returns to None
    /// once the image queue empties or a request fails.
    /// </summary>
    private LoadStatus status;

    private const string Path = "MobileSearchResultPanel";

    private float scrollSensitivity = 4;

    /// <summary>
    /// 每页加载数量
    /// </summary>
    private int pageSize = 6;

    /// <summary>
    /// Pending image loads. Each entry holds "url" (string), "image" and "loadingImage" (Image),
    /// which LoadSolutionImage casts back, so every producer must fill all three keys.
    /// LoadSolutionImage always works on index 0, so an entry must be removed before the next one
    /// is reached.
    /// </summary>
    private List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();

    /// <summary>
    /// One record per cloned row, in creation order; offsetEnd scans it for visibility and
    /// GetSolutionData finds rows by GameObject name.
    /// </summary>
    private List<TempJsonData> items = new List<TempJsonData>();


    private static MobileSearchReeultPanel instance;

    public static MobileSearchReeultPanel Instance
    {
        get
        {
            // Lazy: the first access loads the panel through PanelManger and takes its component,
            // and later accesses reuse it.
            if (instance == null)
            {
                GameObject go = PanelManger.LoadPanel(Path);
                instance = go.GetComponent<MobileSearchReeultPanel>();
            }
            return instance;
        }
    }

    private string localPos;
    private string communityPos;


    private int Index;



    /// <summary>
    /// Set in Awake; Open, Init and Close all reach the panel through this static reference.
    /// </summary>
    private static GameObject panel;

    private ScrollRect rect;
    private GridLayoutGroup gridGroup;
    private Transform parent;
    private Button closeBtn;

    private GameObject noResult;
    private GameObject haveResult;
    private Text resultText;
    private Button noResultBtn;
    private Button ToDesignBtn;

    /// <summary>
    /// Template row, kept hidden; Close keeps it alive by destroying only children from index 1 up.
    /// </summary>
    public GameObject prefab;

    private bool searchResultState;
    public bool SearchResultState
    {
        get { return searchResultState; }
        private set
        {
            searchResultState = value;
            // Exactly one of the result grid and the "no result" view is active at a time.
            haveResult.SetActive(value);
            noResult.SetActive(!value);
        }
    }

    private int count;
    public int Count
    {
        get { return count; }
        private set
        {
            count = value;
            // The colour comes from SearchResultState as it stands when Count is assigned; the
            // number sits inside a rich-text colour tag.
            string color = SearchResultState ? "red" : "green";
            resultText.text = string.Format("为您找到<color={0}>{1}</color>张符合要求的户型图", color, value);
        }
    }

    private RectTransform gridRect;


    /// <summary>
    /// Textures keyed by URL. LoadSolutionImage fills it and reuses it when a row is requeued,
    /// offsetEnd drops entries for rows out of range, and Close clears it.
    /// </summary>
    private Dictionary<string, Texture2D> downloadedTexture = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Scroll-settle detection: Offset sets beginOffset and bumps fixNum on every scroll event.
    /// FixedUpdate compares fixNum with lastFixNum each physics step and treats scrolling as ended
    /// after a step with no new event.
    /// </summary>
    bool beginOffset;

    int fixNum;

    int lastFixNum;

    int fixUpdateNum;

    private void Awake()
    {
        // Must be set before Init, which finds every child through panel.
        panel=gameObject;


        Init();
    }

    public void Open()
    {
        Count = 0;
        panel.SetActive(true);
        // Hides the template so only clones are shown.
        prefab.SetActive(false);
        noResult.SetActive(false);
        resultText.text = string.Format("正在为您搜索数据,请耐心等待...");
        // A search always starts from page 1; Offset increments Index for later pages.
        Index = 1;
        string model = SystemInfo.deviceModel;
        PanelManger.scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        // Example: 2340x1080 gives about 2.17, so 10 per page in 5 columns; 1920x1080 (1.78) gives
        // 8 per page in 4 columns. Ratios from 2.0 up to but not including 2.1 also get 20 units
        // of left padding.
        float screenRatio = (float)Screen.width / Screen.height;
        if (screenRatio >= 2f)
        {
            if (screenRatio < 2.1)
            {
                gridGroup.padding.left = 20;
            }

            SetScrollViewShowCount(10);
        }
        else
        {
            SetScrollViewShowCount(8);
        }

        LoadSolutionJson();

    }

    public void FixedUpdate()
    {
        if (beginOffset)
        {
            // Another scroll event arrived since the last step, so keep waiting.
            if (fixNum != lastFixNum)
            {
                lastFixNum = fixNum;
            }
            else
            {
                // No event this step: reset the counters before refreshing so the next scroll
                // starts a fresh cycle.
                beginOffset = false;
                fixNum = 0;
                lastFixNum = 0;
                offsetEnd();
            }
        }
    }


    /// <summary>
    /// Rows whose absolute local y lies in [content y, content y + 1000) are queued for loading,
    /// with the spinner shown if they have no sprite. All other rows lose their sprite and cached
    /// texture. Example: with content at y = 1500, a row at y = -1800 is in range (1800 is from
    /// 1500 up to 2500) and one at y = -2600 is not.
    /// </summary>
    void offsetEnd()
    {
        float posy = rect.content.transform.localPosition.y;
        float posyLimit = rect.content.transform.localPosition.y + 1000f;
        foreach (var item in items)
        {
            if (Mathf.Abs(item.item.transform.localPosition.y) >= posy && Mathf.Abs(item.item.transform.localPosition.y) < posyLimit)
            {
                if (item.image.sprite == null)
                {
                    item.loadingImage.gameObject.SetActive(true);
                }
                Dictionary<string, object> loadEntry = new Dictionary<string, object>();
                loadEntry["url"] = item.imageUrl;
                loadEntry["image"] = item.image;
                loadEntry["loadingImage"] = item.loadingImage;
                waitLoading.Add(loadEntry);
            }
            else
            {
                item.image.sprite = null;
                if (downloadedTexture.ContainsKey(item.imageUrl))
                {
                    downloadedTexture[item.imageUrl] = null;
                    downloadedTexture.Remove(item.imageUrl);
                }
            }
        }
        // Passes true so that draining this queue does not call offsetEnd again.
        StartCoroutine(LoadSolutionImage(true));
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        closeBtn = panel.transform.Find("TopPanel/closeBtn").GetComponent<Button>();
        haveResult = panel.transform.Find("CenterPanel/showResult").gameObject;
        noResult = panel.transform.Find("CenterPanel/NoResult").gameObject;
        parent = panel.transform.Find("CenterPanel/showResult/Scroll View/Viewport/Content/Content");
        // Takes the first ScrollRect under the panel.
        rect = panel.transform.GetComponentInChildren<ScrollRect>();
        gridGroup = parent.GetComponent<GridLayoutGroup>();
        prefab = parent.transform.GetChild(0).gameObject;
        gridRect = parent.GetComponent<RectTransform>();
        // Every scroll change drives both paging and settle detection through Offset.
        rect.onValueChanged.AddListener(Offset);
        rect.scrollSensitivity = scrollSensitivity;
        rect.inertia = true;
        // A low deceleration rate makes inertial scrolling stop soon after release, so the settle
        // check in FixedUpdate fires quickly.
        rect.decelerationRate = 0.01f;
        resultText = panel.transform.Find("CenterPanel/topBg/Text").GetComponent<Text>();
        noResultBtn = noResult.transform.Find("RawImage").GetComponent<Button>();
        ToDesignBtn = panel.transform.Find("CenterPanel/showResult/Scroll View/Viewport/Content/ToDesign/RawImage").GetComponent<Button>();
        noResult.gameObject.SetActive(false);

        ToDesignBtn.onClick.AddListener(delegate() {
            MobileSelectHouseType.Open(true);
            Close();
        });

        noResultBtn.onClick.AddListener(delegate() {

            MobileSelectHouseType.Open(true);
            Close();
        });

        closeBtn.onClick.AddListener(delegate()
        {
            // Closing returns to the search type panel, found by its path under MobileCanvas.
            GameObject.Find("MobileCanvas").transform.Find("MobileSearchTypePanel").gameObject.GetComponent<MobileSearchTypePanel>().Open();
          
            Close();
        });
    }

    /// <summary>
    /// Page size and grid are tied: columns = count / 2, so a page fills two rows (10 gives 5
    /// columns).
    /// </summary>
    private void SetScrollViewShowCount(int count)
    {
        pageSize = count;
        gridGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        gridGroup.constraintCount = count / 2;
    }


    /// <summary>
    /// Must be called before Open, because LoadSolutionJson sends these values and ResultJson
    /// reuses communityPos.
    /// </summary>
    public void InitLoaclPos(string local, string commit)
    {
        localPos = local;
        communityPos = commit;
    }

    private void LoadSolutionJson()
    {
        status = LoadStatus.BeginLoading;
        // Requests page Index of size pageSize; the response arrives in ResultCallBack.
        MobileController.Instance.personalSolutionJson(localPos, communityPos, Index, pageSize, ResultCallBack);
    }

    private void ResultCallBack(bool state, SolutionJsonsReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            // RecordCount is the total across all pages, not this page's size.
            Count = data.Result.RecordCount;
            SearchResultState = Count > 0;
            // The design shortcut row shows only once Index reaches the last page and that page is
            // not the first. Example: Count 17 with pageSize 8 gives ceil(2.125) = 3 pages, so the
            // row appears on page 3.
            if (Index >= Mathf.CeilToInt((float)Count / pageSize) && Index != 1)
            {
                ToDesignBtn.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                ToDesignBtn.transform.parent.gameObject.SetActive(false);
            }
            if (Count <= 0) return;
            InitData(data.Result.SolutionJsons);
        }
        else
        {
            // Back to None so a later scroll to the bottom can retry; offsetEnd refreshes the rows
            // already shown.
            status = LoadStatus.None;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            offsetEnd();
        }
    }


    /// <summary>
    /// offset is the normalized scroll position, where y = 0 is the bottom. status leaves None
    /// before the request, so further scroll events cannot send duplicate page requests.
    /// </summary>
    private void Offset(Vector2 offset)
    {
        beginOffset = true;
        fixNum++;
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index++;
            status = LoadStatus.Waiting;
            LoadSolutionJson();
        }
    }



    private void InitData(List<SolutionJsonsData> jsonData)
    {
        // Drops a late response if the panel was destroyed or hidden meanwhile; Unity's overloaded
        // == makes the destroyed check work.
        if (this == null || gameObject == null || !gameObject.activeSelf) return;
        for (int i = 0; i < jsonData.Count; i++)
        {
            GameObject go = Instantiate(prefab, parent);
            // The name carries the record ID, which GetSolutionData matches when the row is
            // clicked.
            go.name = jsonData[i].ID.ToString();
            go.transform.SetParent(parent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            TempJsonData solutionJsonData = new TempJsonData();
            solutionJsonData.item = go;
            Text text = go.transform.Find("houseLocation").GetComponent<Text>();
            // An empty description is replaced with spaces so the area text still lines up.
            string info = string.IsNullOrEmpty(jsonData[i].HouseTypeDescription) ? "   " : jsonData[i].HouseTypeDescription;
            text.text = string.Format("{0}  建筑面积约为{1}㎡", info, jsonData[i].FloorAreaSquareMeter);
            solutionJsonData.imageUrl = jsonData[i].SolutionSmallImageUrl;
            solutionJsonData.image = go.transform.Find("contentImage").GetComponent<Image>();
            solutionJsonData.loadingImage = go.transform.Find("LoadingImage").GetComponent<Image>();
            solutionJsonData.loadingImage.gameObject.SetActive(true);
            solutionJsonData.scanJsonUrl = jsonData[i].ScanedJsonUrl;
            solutionJsonData.scanJsonId = jsonData[i].ID.ToString();
            solutionJsonData.solutionJsonUrl = jsonData[i].SolutionJsonUrl;


            Dictionary<string, object> loadEntry = new Dictionary<string, object>();
            loadEntry["url"] = solutionJsonData.imageUrl;

            loadEntry["image"] = solutionJsonData.image;
            loadEntry["loadingImage"] = solutionJsonData.loadingImage;
            waitLoading.Add(loadEntry);
            // Starts black; ClickBg turns it white as press feedback.
            go.transform.Find("Image").GetComponent<Image>().color = Color.black;
            go.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ClickBg(go);
                GlobalAlterPanel.Instance.gameObject.GetComponent<CanvasScaler>().scaleFactor = 1.5f;
            });



            items.Add(solutionJsonData);
        }
        // Passes false so that offsetEnd runs after this batch drains and frees rows out of range.
        StartCoroutine(LoadSolutionImage(false));
    }

    /// <summary>
    /// Works through waitLoading from the front. A cached URL is applied at once without yielding.
    /// Otherwise ShareMethods maps the URL to a local path: an existing file is read from disk, and
    /// if none exists the image is downloaded and then written there, so later loads of that URL
    /// skip the network.
    /// </summary>
    IEnumerator LoadSolutionImage(bool isDragEndCall)
    {
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;
            Dictionary<string, object> dic = waitLoading[0];
            string url = dic["url"].ToString();
            Image image = (Image)dic["image"];
            Image loadingImage = (Image)dic["loadingImage"];
            if (downloadedTexture.ContainsKey(url))
            {
                Texture2D tempTexture = downloadedTexture[url];
                Sprite newSprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f));
                image.sprite = newSprite;
                loadingImage.gameObject.SetActive(false);
                if (waitLoading.Count > 0)
                {
                    waitLoading.Remove(dic);
                }
            }
            else
            {

                string localURL = string.Empty;
                localURL = ShareMethods.ReturnAIRoomHouseJsonChoosePath(url);
                WWW www = null;
                FileInfo info = new FileInfo(localURL.Replace("file://", string.Empty));
                if (info.Exists)
                {
                    www = new WWW(localURL);
                }
                else
                {
                    www = new WWW(url);

                }
                yield return www;

                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    // Only fresh downloads are written to disk; a file that was read locally is
                    // already there.
                    if (!info.Exists)
                    {
                        ShareMethods.CreateAssetsFile(localURL.Replace("file://", string.Empty), www.bytes, www.bytes.Length);
                    }
                    // The row may have been destroyed while waiting, and Unity's null check
                    // catches that.
                    if (image != null)
                    {

                        Texture2D temTexture2D = www.texture;
                        // The same URL can be queued more than once, e.g. by InitData and then
                        // offsetEnd, so only the first texture is stored.
                        if (!downloadedTexture.ContainsKey(url))
                        {
                            downloadedTexture.Add(url, temTexture2D);
                        }
                        Sprite newSprite = Sprite.Create(temTexture2D, new Rect(0, 0, temTexture2D.width, temTexture2D.height), new Vector2(0.5f, 0.5f));
                        image.sprite = newSprite;
                        loadingImage.gameObject.SetActive(false);
                        if (waitLoading.Count > 0)
                        {
                            waitLoading.Remove(dic);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(www.error))
                {
                    loadingImage.gameObject.SetActive(false);
                    if (waitLoading.Count > 0)
                    {
                        waitLoading.Remove(dic);
                    }
                }
                www.Dispose();
                // Unloading after each image keeps memory down while many thumbnails stream in.
                Resources.UnloadUnusedAssets();
            }
            status = LoadStatus.Finished;

           
        }
        // Once the queue is empty, paging is allowed again; a drag-end refresh skips offsetEnd to
        // avoid a loop.
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
            if (!isDragEndCall)
            {
                offsetEnd();
            }
        }
    }

    private void ClickBg(GameObject go)
    {
        go.transform.Find("Image").GetComponent<Image>().color = Color.white;
        // The 0.5 s delay leaves the white feedback visible before the panel closes.
        StartCoroutine(DelayDo(go.name));
    }

    IEnumerator DelayDo(string name)
    {
        yield return new WaitForSeconds(0.5f);
        DoSh(name);
    }


    void DoSh(string name)
    {

        // Finds the clicked row by its name (the record ID) and sends its solution URL and ID on
        // as layout JSON before closing.
        TempJsonData jsonData = GetSolutionData(name);
        string json = ResultJson(jsonData.solutionJsonUrl
                                                          , jsonData.scanJsonId);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(json);
        Close();
    }

    /// <summary>
    /// 根据户型名称获取数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private TempJsonData GetSolutionData(string id)
    {
        TempJsonData found = null;
        if (items.Count > 0)
        {
            // Linear scan that returns the first row whose name matches, or null if there is none.
            foreach (var item in items)
            {
                if (item.item.name.Equals(id))
                {
                    found = item;
                    break;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Per-row record linking the cloned GameObject and its two Images to the URLs and ID from the
    /// response.
    /// </summary>
    public class TempJsonData
    {
        public GameObject item;
        public string imageUrl;
        public string scanJsonUrl;
        public string scanJsonId;
        public string solutionJsonUrl;
        public Image image;
        public Image loadingImage;
    }



    public void Close()
    {
        // Stops image loading first so no coroutine touches rows that are about to be destroyed.
        StopAllCoroutines();
        foreach (var item in downloadedTexture.Keys)
        {
            var tempT = downloadedTexture[item];
            tempT = null;
        }
        downloadedTexture.Clear();

        if (parent.childCount > 1)
        {
            // Walks backwards down to index 1, so the template at index 0 survives;
            // DestroyImmediate shrinks childCount at once.
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(parent.transform.GetChild(i).gameObject);
            }
        }
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        if (items.Count > 0)
        {
            items.Clear();
        }


        Resources.UnloadUnusedAssets();
        // Hides the design shortcut again so the next search starts without it.
        ToDesignBtn.transform.parent.gameObject.SetActive(false);
        panel.SetActive(false);
    }

    /// <summary>
    /// 生成户型图统一格式Json数据
    /// </summary>
    /// <param name="url"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    private string ResultJson(string url = "", string id = "")
    {
        DesignHouseLayoutInfoData info = new DesignHouseLayoutInfoData();
        // Location is the search type panel's displayed city text, so that panel must exist under
        // MobileCanvas.
        info.Location = GameObject.Find("MobileCanvas").transform.Find("MobileSearchTypePanel").gameObject.GetComponent<MobileSearchTypePanel>().LocationValue;
        info.CommunityName = communityPos;
        info.ProvideVersion = 1;
        info.mobileSelectDrawType = -1;
        // The scan fields carry the clicked row's solution JSON URL and record ID.
        info.ScanningJsonUrl = url;
        info.ScanningID = id;
        return LitJson.JsonMapper.ToJson(info);
    }
}
