/*
 * Shows a paged grid of product summaries fetched through PCController.personGetProductSummaries,
 * with every response handled by SummariesCallBack. Requests come from the SetRequestData
 * overloads with a page size of 24, and combine the shared category list, the search text and
 * optional filter values. A filter request is kept in RequestData so that paging can resend it.
 * SummariesCallBack sizes the pager through IsActiveBottom and then assigns ResultProducts, whose
 * setter fills pooled item views and starts image downloads. Open subscribes to the page manager's
 * index event and Close removes that subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowSingleProduct : UIView
{
    public UnityEngine.UI.Text goodsText;
    public Button closeGoodsBtn;
    public Button categoryBtn;
    public GameObject categoryGame;
    public GameObject goodsGame;
    public InputField mKeyInput;
    public Button searchBtn;
    public Button filtBtn;
    public GameObject filterTxtGame;
    public Text filterText;
    public Button closeFiltBtn;
    public Button selectCustomBtn;
    public Button addCustomBtn;
    public Text customNameTxt;
    public Button orderBtn;
    public Text orderNumberText;
    public Transform productSummariesParent;
    public GameObject productSummariesPrefab;
    public GameObject bottom;
    public Text countText;
    public Text showResult;

    /// <summary>
    /// Pool of item views. The clone at index i is named i, and that name maps a click back to
    /// ResultProducts[i].
    /// </summary>
    private List<ProductSummariesNode> summariesNode;
    /// <summary>
    /// A value below zero means no category is chosen, so the category chooser is shown instead of
    /// the goods list.
    /// </summary>
    private int clientMenuID;
    private string clientMenuTxt;
    /// <summary>
    /// Every request built by SetRequestData holds this same list instance, so clearing or adding
    /// to it also changes the categories of RequestData.
    /// </summary>
    private List<int> categoryIdSList = new List<int>();
    private const string defaultInputStr = "请输入搜索的商品的名称或者ID";
    /// <summary>
    /// Holds the last filter request, or null when no filter is applied. LoadData reuses and
    /// mutates this object when paging.
    /// </summary>
    private GetProductsRequestData RequestData;
    /// <summary>
    /// While false, the next response resets the pager's maximum page count. It is then set true,
    /// so later page loads for the same query keep the pager as it is.
    /// </summary>
    private bool isChangeCategory;
    private int readCount = -1;
    private bool isEnterFiltBtn;
    private List<ProductSummariesData> resultProducts;
    /// <summary>
    /// Assigning this property redraws the grid at once through UpdataSingleItem.
    /// </summary>
    private List<ProductSummariesData> ResultProducts
    {
        get { return resultProducts; }
        set
        {
            resultProducts = value;
            UpdataSingleItem(value);
        }
    }
    private bool filtState;

    /// <summary>
    /// Each set fetches the SingleItemFiltter panel from UIManger, even to hide it, and points the
    /// panel at the current category before opening or closing it.
    /// </summary>
    private bool FilterState
    {
        get { return filtState; }
        set
        {
            filtState = value;
            var selectSinglePanel = UIManger.Instance.OpenPanel<SingleItemFiltter>();
            selectSinglePanel.InitCategoryID(clientMenuID);//进入当前选中的菜单
            if (value) selectSinglePanel.Open(); else selectSinglePanel.Close();
        }
    }

    public override void Init()
    {
        base.Init();
        // Builds 24 hidden items in advance, one for each slot of a page.
        CreatePool(24);
        clientMenuID = -1;
        orderNumberText.text = string.Empty;
        filterTxtGame.SetActive(false);
        goodsGame.SetActive(false);
        isChangeCategory = false;

        closeGoodsBtn.onClick.AddListener(delegate
        {
            clientMenuID = -1;//重置选中的carotry 因为在categoryBtn中使用，所以从新赋值
            // Clearing the filter and categories and setting the id to -1 makes SetCategoryState
            // show the chooser and request page 1 with only the search text.
            RequestData = null;
            categoryIdSList.Clear();
            SetCategoryState();
        });

        categoryBtn.onClick.AddListener(delegate
        {
            // Closes this view and hides the filter panel before the classification panel takes
            // over.
            Close();
            FilterState = false;
            var category = UIManger.Instance.OpenPanel<ClassificationGoods>();
            category.Open();
        });

        filtBtn.onClick.AddListener(delegate
        {
            FilterState = !FilterState;
        });

        showResult.text = string.Empty;
        closeFiltBtn.onClick.AddListener(delegate
        {
            // With RequestData null and the filter label hidden, LoadData(1) falls through to a
            // search-text request or a plain request.
            filterText.text = string.Empty;
            RequestData = null;
            filterTxtGame.SetActive(false);
            isChangeCategory = false;
            LoadData(1);
            var fit = UIManger.Instance.OpenPanel<SingleItemFiltter>();
            fit.setIsFiltered();
        });

        selectCustomBtn.onClick.AddListener(delegate
        {
            SingleSelectCustomerPanel selct = UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>();
            selct.OpenPanel(SelecCallBack);
        });

        addCustomBtn.onClick.AddListener(delegate
        {
            var creatPanel = UIManger.Instance.OpenPanel<CreateCustomPanel>();
            creatPanel.Open(SelecCallBack, true);
        });

        orderBtn.onClick.AddListener(delegate
        {
            // An order needs a client chosen in the product detail panel. Without one, a tip is
            // shown for 5 seconds and the order panel stays closed.
            if (string.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr())) { AlertGlobalTipPanel.Instance.ShowTipsMessgae("请在产品详情中选择客户在打开", 5f); return; }
            QuotationOrderPanel.Instance.Open();
        });

        // Selecting the field clears the placeholder, and ending an edit with empty text puts it
        // back.
        EventTriggerListener.Get(mKeyInput.gameObject).onSelect = OnSelectKey;
        // Tracks whether the pointer is over filtBtn, so Update does not close the filter panel on
        // the same click that toggles it.
        EventTriggerListener.Get(filtBtn.gameObject).onEnter = EnterFiltBtn;
        EventTriggerListener.Get(filtBtn.gameObject).onExit = ExitFiltBtn;

        mKeyInput.onEndEdit.AddListener(delegate (string keyText)
        {
            if (string.IsNullOrEmpty(keyText)) mKeyInput.placeholder.GetComponent<Text>().text = defaultInputStr;

            isChangeCategory = false;
            // Runs even when the text is empty, which requests the list without a key. The request
            // is built fresh, so it does not include the saved filter.
            PCController.pcController.personGetProductSummaries(SetRequestData(null, keyText, 1), SummariesCallBack);
        });

        searchBtn.onClick.AddListener(delegate
        {
            // Unlike ending an edit, the button does nothing when the field is empty.
            if (string.IsNullOrEmpty(mKeyInput.text)) return;
            isChangeCategory = false;
            PCController.pcController.personGetProductSummaries(SetRequestData(null, mKeyInput.text, 1), this.SummariesCallBack);
        });
    }

    private void SelecCallBack(ClientsResponseData data)
    {
        // Passes the chosen client to the detail panel and shows the client's name here.
        var singlePanel = UIManger.Instance.OpenPanel<SingleDetailItem>();
        singlePanel.SelecCallBack(data);
        customNameTxt.text = data.Name;
    }


    private void EnterFiltBtn(GameObject go) { isEnterFiltBtn = true; }
    private void ExitFiltBtn(GameObject go) { isEnterFiltBtn = false; }

    private void OnSelectKey(GameObject go)
    {
        mKeyInput.placeholder.GetComponent<Text>().text = string.Empty;
    }

    private void UpdatePageIndex(int index)
    {
        // Page indices below 1 are ignored.
        if (index >= 1) LoadData(index);
    }

    /// <summary>
    /// The search text wins. It updates the saved filter request if one exists, or builds a new
    /// one. Next comes an active filter, and otherwise a plain request. Example: the filter label
    /// is shown, the text is empty and the page is 3, so RequestData.PageIndex becomes 3 and the
    /// same object is sent again.
    /// </summary>
    private void LoadData(int index)
    {
        //如果有搜索 
        if (!string.IsNullOrEmpty(mKeyInput.text))
        {
            if (RequestData != null)
            {
                var req = RequestData;
                req.SearchKey = mKeyInput.text;
                req.PageIndex = index;
                PCController.pcController.personGetProductSummaries(req, SummariesCallBack);
            }
            else
                PCController.pcController.personGetProductSummaries(SetRequestData(null, mKeyInput.text, index), SummariesCallBack);
        }
        //如果有条件搜索
        else if (filterTxtGame.activeSelf && RequestData != null)
        {
            var req = RequestData;
            req.PageIndex = index;
            PCController.pcController.personGetProductSummaries(req, SummariesCallBack);
        }
        else
            PCController.pcController.personGetProductSummaries(SetRequestData(null, null, index), SummariesCallBack);
    }

    private void SetCategoryState()
    {
        // A negative id shows the chooser. Any other id, including 0, shows the goods list under
        // clientMenuTxt.
        var isCategory = clientMenuID < 0 ? true : false;
        categoryGame.SetActive(isCategory);
        goodsGame.SetActive(!isCategory);

        //重置筛选标题显示直
        isChangeCategory = false;

        if (!isCategory)
        {
            goodsText.text = clientMenuTxt;
            // In goods mode the search text is left out, and the shared category list narrows the
            // results.
            PCController.pcController.personGetProductSummaries(SetRequestData(null, null, 1), SummariesCallBack);
        }
        else
        {
            string KeyStr = string.Empty;
            if (!string.IsNullOrEmpty(mKeyInput.text)) KeyStr = mKeyInput.text;
            PCController.pcController.personGetProductSummaries(SetRequestData(null, KeyStr, 1), SummariesCallBack);
        }
    }

    private void OnUpdateIndex(int number)
    {
        PCController.pcController.personGetProductSummaries(SetRequestData(null, null, number), SummariesCallBack);
    }

    private void UpdataSingleItem(List<ProductSummariesData> itemData)
    {
        // Stops downloads for the previous page, so late textures do not land on reused items.
        StopAllCoroutines();
        ResetContentImage();

        // CreatePool grows the pool to at least Count items and hides them all. The loop then
        // shows only the first Count.
        if (CreatePool(itemData.Count))
        {
            for (int i = 0; i < itemData.Count; i++)
            {
                summariesNode[i].item.SetActive(true);
                EventTriggerListener.Get(summariesNode[i].item).onClick = ClickItemData;
                summariesNode[i].idText.text = string.Format("[{0}]{1}", itemData[i].ID, itemData[i].Title);
                // The final price has no decimals and the crossed price has two. For example,
                // 129.4 gives "￥129" and "￥129.40".
                summariesNode[i].finnalPriceText.text = string.Format("￥{0:F0}", itemData[i].DefaultFinallyPrice);
                summariesNode[i].crossPriceText.text = string.Format("￥{0:F2}", itemData[i].DefaultCrossedPrice);
                // Downloads start only while this object is active, because Unity cannot start
                // coroutines on an inactive object.
                if (!string.IsNullOrEmpty(itemData[i].MiddleImageURL) && gameObject.activeSelf)
                {
                    StartCoroutine(LoadTexture(itemData[i].MiddleImageURL, summariesNode[i].contentImage));
                }
            }
        }
    }

    private void ResetContentImage()
    {
        for (int i = 0; i < summariesNode.Count; i++) summariesNode[i].contentImage.texture = null;
    }

    private void ClickItemData(GameObject go)
    {
        int nameFlag = 0;
        // The clone's name is its pool index set in CreatePool, and it is parsed to look up the
        // product.
        if (int.TryParse(go.name, out nameFlag))
        {
            var itemID = ResultProducts[nameFlag].ID.ToString();

            var singleItemDetail = UIManger.Instance.OpenPanel<SingleDetailItem>();
            singleItemDetail.InitItemData(itemID);
            singleItemDetail.Open();
        }
    }

    IEnumerator LoadTexture(string url, RawImage rawImage)
    {
        // Waits for the download. The texture is assigned only when there is no error, and unused
        // assets are unloaded afterwards to release textures nothing references any more.
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            rawImage.texture = tex;
        }
        Resources.UnloadUnusedAssets();
    }

    public void InitCategoryIDS(int Ids, string text)
    {
        // An id of 0 or below leaves the list empty, so no category narrows the request. A
        // negative id also switches the view back to the chooser.
        categoryIdSList.Clear();//重置状态，保证每次刷新时都能处于新的状态，清空上一次保存的数据

        if (Ids > 0) categoryIdSList.Add(Ids);

        //当筛选状态处于打开状态是，关闭且显示 filtBtn
        if (filterTxtGame.activeSelf) { filterTxtGame.SetActive(false); filtBtn.gameObject.SetActive(true); }

        clientMenuID = Ids;
        clientMenuTxt = text;

        SetCategoryState();
    }

    public override void Open()
    {
        base.Open();
        // Open and Close are expected to alternate, so that this handler is added only once.
        if (PageContentManger.Instance != null) PageContentManger.Instance.OnUpdateIndex += UpdatePageIndex;
        // The order button is disabled when ZFTools.ChangeInputTxt returns true for the order
        // number text.
        orderBtn.interactable = !ZFTools.ChangeInputTxt(orderNumberText.text);
        // Only the first opening fetches page 1. Later openings keep the results already shown.
        if (ResultProducts == null) PCController.pcController.personGetProductSummaries(SetRequestData(null, null, 1), SummariesCallBack);
    }

    void SummariesCallBack(bool state, ProductSummariesReponseData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            // On failure the server's message is shown for 5 seconds and nothing on screen
            // changes.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
            return;
        }

        // Results are discarded while ZFTools.IsCurrentScene(1) holds.
        if (ZFTools.IsCurrentScene(1))
        {
            return;
        }

        // The pager updates only while visible. Products are assigned only when the record count
        // is positive, and a zero count is handled by IsActiveBottom hiding every item.
        if (gameObject.activeSelf) IsActiveBottom(data.Result.RecordCount);

        if (data.Result.RecordCount > 0) ResultProducts = data.Result.Products;
    }

    private void IsActiveBottom(int count)
    {
        // Pages are found by rounding up records divided by 24. For example, 50 records give 3
        // pages, 24 give 1 page and 0 give 0 pages. The pager maximum is set only once per new
        // query, as isChangeCategory controls.
        int PageNumber = Mathf.CeilToInt((float)count / 24);

        countText.text = string.Format("共{0}页", PageNumber);
        readCount = PageNumber;

        //一组的数量必须为关系到Pages async 数量
        if (!isChangeCategory) { PageContentManger.Instance.InitMax(PageNumber); isChangeCategory = true; }

        //当为默认页第一页时 场景下不实例化多余对象，并关闭Pabnel 下的 bottom; 当大于1是时为默认值
        var isHide = PageNumber <= 1 ? true : false;
        // With one page or fewer the pager is hidden. CreatePool(0) creates nothing but hides
        // every item, and for a single page the ResultProducts assignment that follows shows them
        // again.
        if (isHide) CreatePool(0);
        bottom.SetActive(!isHide);

        showResult.text = PageNumber == 0 ? TipsMessage : string.Empty;
    }

    string TipsMessage
    {
        get
        {
            string tip = string.Empty;
            // ResultProducts stays null until a response with records arrives, which decides which
            // message is shown.
            if (ResultProducts == null) tip = "此账户无产品"; else tip = "当前类别没有产品";
            return tip;
        }
    }

    /// <summary>
    /// Returns false only when no prefab is set. The pool only grows and never shrinks. For
    /// example, a pool of 24 asked for 30 adds clones named 24 to 29.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (productSummariesPrefab == null) return false;

        if (summariesNode == null) summariesNode = new List<ProductSummariesNode>();

        for (int i = summariesNode.Count; i < count; i++)
        {
            var goClone = Instantiate(productSummariesPrefab);
            goClone.name = i.ToString();
            // Keeps the world position when parenting, then resets the local rotation and scale to
            // match the grid.
            goClone.transform.SetParent(productSummariesParent, true);
            goClone.transform.localEulerAngles = Vector3.zero;
            goClone.transform.localScale = Vector3.one;
            var summaryNode = new ProductSummariesNode();
            summaryNode.item = goClone;
            // The prefab must contain children at these exact paths, or Find returns null.
            summaryNode.idText = goClone.transform.Find("idText").GetComponent<Text>();
            summaryNode.finnalPriceText = goClone.transform.Find("Bottom/finnalPriceText").GetComponent<Text>();
            summaryNode.crossPriceText = goClone.transform.Find("Bottom/crossPriceText").GetComponent<Text>();
            summaryNode.contentImage = goClone.transform.Find("contentImage").GetComponent<RawImage>();
            summariesNode.Add(summaryNode);
        }

        //Hide pool Item
        if (summariesNode != null)
        {
            // Every item is hidden here, so callers must activate the ones they fill.
            for (int i = 0; i < summariesNode.Count; i++) summariesNode[i].item.SetActive(false);
        }

        return true;
    }


    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public void ShowFilterData(string style, string brand, string material, string series, double fromPrice, double toprice, int priceOrder, bool isDescending, List<ExtraValue> extraData, string titleName, string selectName)
    {
        // Builds a filter request for page 1, keeps any search text in it, sends it and shows the
        // filter label, which LoadData checks when paging.
        isChangeCategory = false;

        RequestData = SetRequestData(null,
            null,
            1,
            false,
            material,
            series,
            brand,
            style,
            fromPrice,
            toprice,
            priceOrder,
            isDescending,
            extraData);

        if (!string.IsNullOrEmpty(mKeyInput.text))
            RequestData.SearchKey = mKeyInput.text;

        PCController.pcController.personGetProductSummaries(RequestData, SummariesCallBack);
        filterTxtGame.SetActive(true);
    }

    GetProductsRequestData SetRequestData(int? searchId, string key, int pageIndex)
    {
        return SetRequestData(searchId, key, pageIndex, false);
    }

    GetProductsRequestData SetRequestData(int? serachId, string key, int pageIndex, bool isFavriout)
    {
        // Default request settings: price 0 to 9999999, order type 0, descending order, and no
        // material, series, brand, style or extra values.
        return SetRequestData(serachId, key, pageIndex, false, null, null, null, null, 0, 9999999, 0, true, null);
    }


    GetProductsRequestData SetRequestData(int? searchId,
        string key,
        int pageIndex,
        bool isFavriout,
        string material,
        string series,
        string brand,
        string style,
        double from,
        double to,
        int OrderByType,
        bool isDescending,
        List<ExtraValue> value)
    {
        // The customer id is read when the request is built. ProductCategoryCIDs refers to the
        // live category list, not a copy.
        var requestData = new GetProductsRequestData
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = true,
            PurposeType = 1,
            FromPrice = from,
            ToPrice = to,
            SearchKey = key,
            Meterial = material,
            SeriesName = series,
            BrandName = brand,
            Style = style,
            ProdutExtraValues = value,
            PageIndex = pageIndex,
            PageSize = 24,
            ProductCategoryCIDs = categoryIdSList,
            OrderByType = OrderByType,
            isShowIn3D = false,
            IsOlnyCustomerFavorite = isFavriout,
            ClientMenuID = searchId,
            IsDescending = isDescending,
        };

        return requestData;
    }

    public override void Close()
    {
        base.Close();
        // Stops pending image downloads and unsubscribes from page changes. This undoes what Open
        // set up.
        StopAllCoroutines();
        if (PageContentManger.Instance != null) PageContentManger.Instance.OnUpdateIndex -= UpdatePageIndex;

        readCount = -1;
    }

    /// <summary>
    /// A left click outside the filter panel closes it. Clicks on filtBtn are skipped so its own
    /// toggle is not undone, and nothing happens when no UI object was clicked.
    /// </summary>
    void Update()
    {
        //当鼠标按下时可点击其他地方关闭 筛选界面
        if (Input.GetMouseButtonDown(0) && !isEnterFiltBtn)
        {
            var go = ZFTools.CurrentClickUIName();
            if (go != null && ZFTools.FindInParents<SingleItemFiltter>(go) == null) { if (FilterState) FilterState = false; }
        }
    }

    /// <summary>
    /// Caches the child components of one pooled item, so a redraw avoids repeated Find calls.
    /// </summary>
    public class ProductSummariesNode
    {
        public GameObject item;
        public Text idText;
        public Text finnalPriceText;
        public Text crossPriceText;
        public RawImage contentImage;
    }

    static UnityEngine.Events.UnityAction tk;
}
