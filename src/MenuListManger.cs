/*
 * Drives the product menu. ReadSuccess reads the saved menu JSON into pooled first-level buttons
 * under previousParent, and a click either opens a left panel through OpenSinglePanel or calls
 * LoadProduct for that menu. LoadProduct builds a request with RequestData, adding material, style
 * and extra filters when any are set, and personGetProducts answers through LoadProductBack.
 * LoadProductBack stores the page in the local database, reuses or clones children of
 * productParent, and starts one LoadSprite coroutine per shown item to fetch its thumbnail. Init
 * builds five pooled buttons and fills them once; ReadSuccess can run again and grows the pool as
 * needed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using System.IO;

public class MenuListManger : UIBase {

    /// <summary>
    /// First-level menu entries from the last ReadSuccess; entry i belongs to child i under
    /// previousParent.
    /// </summary>
    private System.Collections.Generic.List<ClientMeunData> myClientMenuData
    {
        get;set;
    }
    public GameObject twoMenuPanel;//二级菜单
    public GameObject  threeMenuPanel;//三级菜单
    public GameObject displayPanel;//排序,样式菜单
    public Transform previousParent;//一二级菜单父级对象
    public Transform twoMenuParent;//二级菜单父级对象
    public Transform threeMenuParent;//三级菜单父级对象
    public Transform productParent;//产品列表父级对象
    LeftMenuCtor curLeftMenuLevel1;//当前一级菜单
    LeftMenuCtor curLeftMenuLevel2;//当前二级菜单
    LeftMenuCtor currentLeftMenu;//当前节点
    LeftMenuCtor tempMenuCtor;

    public GameObject filterPanel;
    public Button filterSureBtn;
    public Button filterResetBtn;
    public Text filterTitleText;
    /// <summary>
    /// Filter state read by LoadProduct: an empty string means unset, and "全部" is sent as empty.
    /// </summary>
    string filterMaterail = string.Empty;
    string filterStyle = string.Empty;
    /// <summary>
    /// Extra filters; LoadProduct only inspects Values[0] of the first entry when deciding whether
    /// to send them.
    /// </summary>
    List<ExtraValue> filterExtra = new List<ExtraValue>();
    public GameObject pageNumPanel;
    public GameObject jumpMenuPanel;
    public Button sureJumpBtn;
    public InputField sureJumpInput;
    public Button nextBtn;
    public Button previousBtn;
    public Text pageNumText;

    public GameObject searchPanel;
    public Button searchBtn;
    public InputField searchInput;

    const string previouseMenuMixPrefab = "";
    const string previousMenuTextPrefab = "";
    const string subMenuPrefab = "";
    const string threeMenuPrefab = "";
    const string filterContentPanelPrefab = "";
    const string filterContentPrefab = "";
    const string displayPrefab = "";

    public Button backBtn;
    public Text reocrText;
    #region 数据结构
    class FirstMenuNode
    {
        public GameObject item;
        public Image image;
        public Image maskImage;
        public Text text;
    }
    class MenuNode
    {
        public GameObject item;
        public Text text;
    }
    class MaterialButtonNode
    {
        public GameObject item;
        public string value;//显示名称　默认为＂全部＂
    }
    class StyleButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;//显示名称　默认为＂全部＂
    }
    public class ExtraButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;//显示名称　默认为＂全部＂
        public int id;
    }
    List<MaterialButtonNode> materialNodeList = new List<MaterialButtonNode>();
    List<StyleButtonNode> styleNodeList = new List<StyleButtonNode>();
    List<ExtraButtonNode> extraNodeList = new List<ExtraButtonNode>();

    /// <summary>
    /// Adds count buttons under previousParent with mask and Text hidden. Names restart at 0 on
    /// every call, so growing a pool of 5 by 3 adds buttons named 0, 1 and 2.
    /// </summary>
    void CrateButtonPool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(LoadPrefab(previouseMenuMixPrefab));
            go.transform.SetParent(previousParent);
            // Rotation and scale are reset after parenting so each button sits with identity local
            // rotation and unit scale under previousParent.
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            go.transform.Find("mask").gameObject.SetActive(false);
            go.transform.Find("Text").gameObject.SetActive(false);
            go.SetActive(true);

        }
    }
    #endregion
    public override void Open(string str)
    {
        base.Open(str);

    }

    /// <summary>
    /// Runs once from UIBaseManger.Start for every window. It creates five buttons, fills them from
    /// the menu file when it exists, and hooks the back button.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CrateButtonPool(5);
        ReadSuccess();
        backBtn.onClick.AddListener(backBtnAction);
        searchInput.onEndEdit.AddListener(delegate(string value) {

        });

    }

    /// <summary>
    /// Raises PCController.backExitDesign before leaving the 3D view through CUserInterface.
    /// </summary>
    void backBtnAction()
    {
        PCController.backExitDesign = true;
        CUserInterface.userInterface.fnClickHomepageLeave3D();
    }

    /// <summary>
    /// Removes the temporary file at pcTemporaryPath when one exists and closes the loading panel
    /// in either case.
    /// </summary>
    public void LoadScene()
    {
        string strPath = PCController.pcController.pcTemporaryPath;
        FileInfo file = new FileInfo(strPath);
        if (file.Exists)
        {
            file.Delete();
        }
        ZFTools.CloseLoadingPanel();
    }
    public override void Close()
    {
        base.Close();
    }
    /// <summary>
    /// The menu file (PCController.clientMenuPath) has been written, or the menu opens with it: its first-level entries go
    /// onto the pooled buttons under previousParent, and clicking one loads its products.
    /// </summary>
    public void ReadSuccess()
    {
        string path = PCController.clientMenuPath;
        // With no menu file, the buttons keep whatever state they had before.
        if (!File.Exists(path)) return;
        GetClientMeunMateResponseData data = LitJson.JsonMapper.ToObject<GetClientMeunMateResponseData>(File.ReadAllText(path));
        // A null Result is treated as an empty menu, which hides every pooled button below.
        myClientMenuData = data.Result ?? new List<ClientMeunData>();
        // The pool only grows; surplus buttons are hidden, not destroyed. For example, 7 entries
        // with 5 children creates 2 more buttons.
        if (previousParent.childCount < myClientMenuData.Count)
        {
            CrateButtonPool(myClientMenuData.Count - previousParent.childCount);
        }
        for (int i = 0; i < previousParent.childCount; i++)
        {
            GameObject go = previousParent.GetChild(i).gameObject;
            go.SetActive(i < myClientMenuData.Count);
            if (i >= myClientMenuData.Count) continue;
            LeftMenuCtor ctor = go.GetComponent<LeftMenuCtor>();
            // The component is added on the first fill and reused on later calls.
            if (ctor == null) ctor = go.AddComponent<LeftMenuCtor>();
            ctor.data = myClientMenuData[i];
            Transform text = go.transform.Find("Text");
            text.gameObject.SetActive(true);
            text.GetComponent<Text>().text = ctor.data.Title;
            // Assigning onClick replaces any handler from an earlier ReadSuccess, so repeated
            // calls do not stack handlers on a button.
            EventTriggerListener.Get(go).onClick = (g) =>
            {
                // The component is read from the clicked object rather than captured from the
                // loop, so the handler uses whatever data the button holds at click time.
                LeftMenuCtor clicked = g.GetComponent<LeftMenuCtor>();
                // A custom menu (Type 1) opens the menu's own left panel, the AI layouts; the others list their products.
                if (clicked.data.Type == 1)
                {
                    OpenSinglePanel<AIRoomPanel>();
                    return;
                }
                // Records the current first-level menu, then requests page 1 of its products.
                curLeftMenuLevel1 = clicked;
                LoadProduct(curLeftMenuLevel1.data.ID, 1);
            };
        }
        // Defaults the current first-level menu to the first button without loading any products.
        if (myClientMenuData.Count > 0)
        {
            curLeftMenuLevel1 = previousParent.GetChild(0).GetComponent<LeftMenuCtor>();
        }
    }

    /// <summary>
    /// Panels whose Init has already run. HashSet.Add returns false on a repeat, so Init runs once
    /// per panel.
    /// </summary>
    readonly HashSet<LeftSingleBase> initedPanels = new HashSet<LeftSingleBase>();

    /// <summary>
    /// Shows the left panel of type T under this menu (set up by its Init the first time), hides
    /// the other left panels, and returns it.
    /// </summary>
    public T OpenSinglePanel<T>() where T : LeftSingleBase
    {
        T found = null;
        // Passing true includes inactive children, so hidden panels are still found. If several
        // panels are a T, the last one found is kept and the earlier ones are neither opened nor
        // closed.
        foreach (LeftSingleBase panel in GetComponentsInChildren<LeftSingleBase>(true))
        {
            if (panel is T)
            {
                found = (T)panel;
            }
            else
            {
                // Every panel that is not a T is closed, including ones already hidden.
                panel.Close();
            }
        }
        if (found != null)
        {
            if (initedPanels.Add(found)) found.Init();
            found.Open();
        }
        // Returns null when no child panel is a T; nothing is opened then, but every other panel
        // has still been closed.
        return found;
    }

    /// <summary>
    /// Requests one page of products for client menu productID; the page size of 10 is set in
    /// RequestData. The loading panel shown here is closed by LoadProductBack.
    /// </summary>
    private void LoadProduct(int productID, int pageIndex)
    {
        // With no filter set, only productID and pageIndex are sent.
        if (filterMaterail.Equals(string.Empty) && filterStyle.Equals(string.Empty) && filterExtra.Count == 0)
        {
            PCController.pcController.personGetProducts(RequestData(productID, string.Empty, pageIndex), LoadProductBack);
        }
        else
        {
            // This overwrites the stored filters, so "全部" stays cleared for later calls too. For
            // example, filterStyle "全部" becomes empty, and a later call with no material and an
            // empty filterExtra takes the unfiltered branch.
            filterMaterail = filterMaterail.Equals("全部") ? string.Empty : filterMaterail;
            filterStyle = filterStyle.Equals("全部") ? string.Empty : filterStyle;
            List<ExtraValue> sendExtra = filterExtra;
            if (filterExtra.Count > 0)
            {
                // Only the first value of the first extra filter is checked; if it is "全部", no
                // extra filters are sent.
                sendExtra = filterExtra[0].Values[0].Equals("全部") ? null : filterExtra;
            }
            // The search key stays empty, and this overload sends favourites off.
            PCController.pcController.personGetProducts(RequestData(productID, string.Empty, pageIndex, false, filterMaterail, filterStyle, sendExtra), LoadProductBack);
        }
        ZFTools.OpenLoadingPanel("正在加载，请稍后...");
    }
    #region 回调方法
    /// <summary>
    /// A page of products came: they are stored locally (placing one reads it from there) and listed under productParent,
    /// its first child the item template, each item dragged into the house as its product; an empty page shows reocrText.
    /// </summary>
    void LoadProductBack(bool state, GetProductDetailsResponseData data)
    {
        ZFTools.CloseLoadingPanel();
        // Any failure yields an empty list, so the no-record text shows. That covers state false,
        // an unsuccessful operation, or a null Result or Products.
        List<ServiceResponseProductData> products = state && data.IsOperationSuccess && data.Result != null && data.Result.Products != null
            ? data.Result.Products : new List<ServiceResponseProductData>();
        // When storing the page in the database fails, the page is dropped and nothing is listed.
        if (products.Count > 0 && !PCDatabase.pcDatabase.insertProductByServiceResponseDatas(products, false))
        {
            products = new List<ServiceResponseProductData>();
        }
        reocrText.gameObject.SetActive(products.Count == 0);
        // productParent must already have a child 0, which serves as the template. It is cloned
        // until there is one child per product: 3 children and 10 products clones 7, named 3 to 9.
        // Children are never removed.
        for (int i = productParent.childCount; i < products.Count; i++)
        {
            GameObject.Instantiate(productParent.GetChild(0).gameObject, productParent).name = i.ToString();
        }
        for (int i = 0; i < productParent.childCount; i++)
        {
            GameObject item = productParent.GetChild(i).gameObject;
            item.SetActive(i < products.Count);
            if (i >= products.Count) continue;
            DragProductItem drag = item.GetComponent<DragProductItem>();
            if (drag == null)
            {
                drag = item.AddComponent<DragProductItem>();
            }
            // ID and canShow are set on every refill because items are reused across pages.
            drag.ID = products[i].ID;
            drag.canShow = true;
            item.GetComponentInChildren<Text>().text = products[i].Name;
            // The thumbnail loads asynchronously, so until it arrives a reused item keeps its
            // previous sprite.
            StartCoroutine(LoadSprite(products[i].SmallImageURL, item.transform.Find("Image").GetComponent<Image>()));
        }
    }

    /// <summary>
    /// Downloads the texture at url and sets it as a sprite covering the whole texture, pivoted at
    /// its centre. On a download error the image is left unchanged.
    /// </summary>
    System.Collections.IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            image.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
    #endregion
    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public void CloseActivityPanel()
    {
    }
    /// <summary>
    /// Stops any thumbnail downloads still running.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
    }

    #region 初始数据
    //获取列表数据
    GetProductsRequestData RequestData(int? searchId, string key, int pageIndex)
    {
        // Chains to the fuller overloads with favourites off and no material, style or extra
        // filters.
        return RequestData(searchId, key, pageIndex, false);
    }
    GetProductsRequestData RequestData(int? serachId, string key, int pageIndex, bool isFavriout)
    {
        return RequestData(serachId, key, pageIndex, isFavriout, string.Empty, string.Empty, null);
    }
    /// <summary>
    /// Fixed values: price 0 to 999999, page size 10, descending order, shown in 3D. searchId
    /// becomes ClientMenuID and key becomes SearchKey.
    /// </summary>
    GetProductsRequestData RequestData(int? searchId, string key, int pageIndex, bool isFavriout, string material, string style, List<ExtraValue> value)
    {
        return new GetProductsRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = false,
            PurposeType = 0,
            FromPrice = 0,
            ToPrice = 999999,
            SearchKey = key,
            Meterial = material,
            Style = style,
            ProdutExtraValues = value,
            PageIndex = pageIndex,
            PageSize = 10,
            OrderByType = 0,
            isShowIn3D = true,
            IsOlnyCustomerFavorite = isFavriout,
            ClientMenuID = searchId,
            IsDescending = true
        };
    }
    #endregion
    /// <summary>
    /// 从指定位置加载指定物体
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    GameObject LoadPrefab(string path)
    {
        GameObject obj = null;
        // Loads from a Resources folder; the as-cast gives null when no GameObject is found at
        // path.
        obj = Resources.Load(path, typeof(GameObject)) as GameObject;
        return obj;
    }

}
