/*
 * Builds a drop-down filter for a product list from category metadata and sends the chosen
 * criteria to the ShowSingleProduct panel. Open either requests the metadata or rebuilds from the
 * cached copy. Assigning MetaDataItem fills the option lists and the table dictionary, then
 * creates one title button per table key under titleParent. Clicking a title moves the single
 * contentParent container directly after that title and fills it with option buttons. Clicking an
 * option updates the shared criteria fields and valueData, then reopens the product panel with
 * them. Init must run before any rebuild, because it creates table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleItemFiltter : UIView
{

    public Text titleTxt;
    public Transform titleParent;
    public GameObject titleGame;
    public Transform contentParent;
    public GameObject contentGame;

    /// <summary>
    /// A negative value makes UpdateMetaItem merge the options of every category; otherwise only
    /// entries whose CategoryID matches are used.
    /// </summary>
    int categoryID;
    object currentSelect;
    List<string> styleList = new List<string>();
    List<string> brandList = new List<string>();
    List<string> seriesList = new List<string>();
    List<string> materialList = new List<string>();
    List<string> categoryList = new List<string>();
    List<string> priceList = new List<string>();
    List<ClientMeunFilterPriceRangesData> priceData = new List<ClientMeunFilterPriceRangesData>();

    List<ProductExtraDatasData> extraData = new List<ProductExtraDatasData>();

    List<string> filtList = new List<string>();
    Dictionary<string, List<string>> filtDic = new Dictionary<string, List<string>>();

    /// <summary>
    /// Maps each title name to its options: a List&lt;string&gt; for the fixed titles, or an
    /// ExtraData for extra attributes.
    /// </summary>
    Dictionary<string, object> table;

    /// <summary>
    /// Sibling index under titleParent of the last clicked title, or -1 when no title has been
    /// clicked since the last rebuild.
    /// </summary>
    int clickTitleName = -1;
    string clickNmae;
    string selectName;

    /// <summary>
    /// Assigning this rebuilds the whole title list through UpdateMetaItem, so only a new metadata
    /// result should be assigned here.
    /// </summary>
    public CategoryMetaReponseResultData MetaDataItem {
        get { return metaDataItem; }
        private set {
            metaDataItem = value;
            UpdateMetaItem (value);
        }
    }

    CategoryMetaReponseResultData metaDataItem;
    string style;
    string brand;
    string material;
    string series;
    /// <summary>
    /// 0 means no price ordering; 1 means order by price, with isDescending giving the direction.
    /// </summary>
    int price;
    bool isDescending = true;
    /// <summary>
    /// Default bounds used when no price range is picked, or when a range has an open end.
    /// </summary>
    double from = 0.0f;
    double to = 9999999.0f;

    /// <summary>
    /// Clearing the flag makes the next Open rebuild the titles and lets the next Close reset the
    /// criteria.
    /// </summary>
    public void setIsFiltered ()
    {
        IsFiltered = false;
    }

    bool IsFiltered = false;

    #region c_内部函数
    /// <summary>
    /// Clears every option list and destroys the old titles, then refills the lists from data for
    /// the current categoryID and recreates one title for each table key.
    /// </summary>
    void UpdateMetaItem (CategoryMetaReponseResultData data)
    {
        styleList.Clear ();
        brandList.Clear ();
        seriesList.Clear ();
        materialList.Clear ();
        priceList.Clear ();
        priceData.Clear ();
        filtList.Clear ();
        clickTitleName = -1;

        // table is created in Init, so calling this before Init fails here.
        table.Clear ();
        DestroyParentChild ();

        // Merged mode: names from all categories are collected once each, empty names are dropped,
        // and "全部" is put first.
        if (categoryID < 0) {
            foreach (var item in data.Styles) {
                foreach (var styleName in item.Names) {
                    if (!styleList.Contains (styleName)) {
                        styleList.Add (styleName);
                    }
                }
            }
            if (styleList.Contains (string.Empty)) {
                styleList.Remove (string.Empty);
            }
            if (!styleList.Contains ("全部")) {
                styleList.Insert (0, "全部");
            }
            foreach (var item in data.BrandNames) {
                foreach (var brandName in item.Names) {
                    if (!brandList.Contains (brandName)) {
                        brandList.Add (brandName);
                    }
                }
            }
            if (brandList.Contains (string.Empty)) {
                brandList.Remove (string.Empty);
            }
            if (!brandList.Contains ("全部")) {
                brandList.Insert (0, "全部");
            }

            foreach (var item in data.Materials) {
                foreach (var materialName in item.Names) {
                    if (!materialList.Contains (materialName)) {
                        materialList.Add (materialName);
                    }
                }
            }
            if (!materialList.Contains ("全部")) {
                materialList.Insert (0, "全部");
            }
            if (materialList.Contains (string.Empty)) {
                materialList.Remove (string.Empty);
            }

            // Merged mode has no per-category ranges, so the price title offers these three fixed
            // entries instead.
            priceList.Add ("全部");
            priceList.Add ("价格从高到低");
            priceList.Add ("价格从低到高");

            table.Add ("风格", styleList);
            table.Add ("品牌", brandList);
            table.Add ("系列", seriesList);
            table.Add ("材质", materialList);
            table.Add ("价格区间", priceList);
        } else {
            // Only the first entry with a matching CategoryID is used; the loop breaks after
            // copying its names.
            foreach (var item in data.Styles) {
                if (item.CategoryID == categoryID) {
                    styleList.AddRange (item.Names);
                    if (!styleList.Contains ("全部")) {
                        styleList.Insert (0, "全部");
                    }
                    break;
                }
            }

            foreach (var item in data.BrandNames) {
                if (item.CategoryID == categoryID) {
                    brandList.AddRange (item.Names);
                    if (!brandList.Contains ("全部")) {
                        brandList.Insert (0, "全部");
                    }
                    break;
                }
            }
            foreach (var item in data.Materials) {
                if (item.CategoryID == categoryID) {
                    materialList.AddRange (item.Names);
                    if (!materialList.Contains ("全部")) {
                        materialList.Insert (0, "全部");
                    }
                    break;
                }
            }
            // In this branch a title appears only when its list has entries, so a category without
            // brands gets no brand title.
            if (styleList.Count > 0) {
                table.Add ("风格", styleList);
            }
            if (brandList.Count > 0) {
                table.Add ("品牌", brandList);
            }
            if (materialList.Count > 0) {
                table.Add ("材质", materialList);
            }
            if (seriesList.Count > 0) {
                table.Add ("系列", seriesList);
            }
            // Each description is added together with its range, so priceList entry i+1 lines up
            // with priceData entry i, after "全部" at index 0.
            foreach (var item in data.PriceRangs) {
                if (item.CategoryID == categoryID) {
                    foreach (var priceRange in item.PriceRanges) {
                        priceList.Add (priceRange.Description);
                        priceData.Add (priceRange);
                        if (!priceList.Contains ("全部")) {
                            priceList.Insert (0, "全部");
                        }
                    }
                }
            }
            if (priceList.Count > 0) {
                table.Add ("价格区间", priceList);
            }
            // Each extra attribute becomes a title keyed by its Description; Dictionary.Add throws
            // if that key is already in table.
            foreach (var item in data.ProductExtraData) {
                if (item.CategoryID == categoryID) {
                    foreach (var extra in item.ExtraDatas) {
                        ExtraData entry = new ExtraData ();
                        entry.ExtraConfID = extra.ConfID;
                        entry.Values = extra.Values;
                        // Inserts into extra.Values, the same list entry.Values refers to, so the
                        // entry list gets "全部" as well.
                        if (!extra.Values.Contains ("全部")) {
                            extra.Values.Insert (0, "全部");
                        }
                        if (extra.Values.Count > 0) {
                            table.Add (extra.Description, entry);
                        }
                    }
                }
            }
        }
        UpdateHashTable (table);
    }

    //更新系列数据
    void UpdateSeries (CategoryMetaReponseResultData data)
    {
        if (seriesList != null) {
            seriesList.Clear ();
        }
        foreach (var item in data.BrandSeries) {
            foreach (var brandItem in item.Brands) {
                if (brandItem.Name == brand) {
                    foreach (var series in brandItem.Series) {
                        if (!seriesList.Contains (series.Name)) {
                            seriesList.Add (series.Name);
                        }
                    }
                }
            }
        }
        if (seriesList.Contains (string.Empty)) {
            seriesList.Remove (string.Empty);
        }
        if (seriesList != null) {
            seriesList.Insert (0, "全部");
        }
    }


    /// <summary>
    /// Creates the title buttons, then keeps the hidden content container below them.
    /// </summary>
    void UpdateHashTable (Dictionary<string, object> has)
    {
        foreach (var item in has.Keys) {
            CreateTitle (item);
        }
        contentParent.SetAsLastSibling ();
    }

    /// <summary>
    /// 创建标题.
    /// </summary>
    void CreateTitle (string name)
    {
        // The title's GameObject name stays the table key even after its label shows a picked
        // value, and ClickTitle, CreateContent and GetClickTitleName rely on that name.
        GameObject title = Instantiate (titleGame);
        title.name = name;
        title.transform.SetParent (titleParent);
        title.transform.localScale = Vector3.one;
        title.GetComponentInChildren<Text> ().text = name;
        // The series title starts grey because it has no options until a brand is picked.
        if (name == "系列") {
            title.GetComponentInChildren<Text> ().color = Color.grey;
        }   
        title.GetComponent<Button> ().onClick.AddListener (() => { ClickTitle (title); });
    }

    /// <summary>
    /// 点击标题.
    /// </summary>
    void ClickTitle (GameObject go)
    {
        // Series options exist only after a brand has been picked, so a tip is shown and nothing
        // opens.
        if (go.name == "系列" && seriesList.Count == 0) {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae ("请选择品牌",5);
            return;
        }

        if (contentParent != null) {
            // Detaching the container first keeps it out of titleParent's children, so
            // GetChildLayout returns the title's index among titles only.
            contentParent.SetParent (null);
        }

        int index = GetChildLayout (go);

        //点击两次不同标题切换
        if (!IsClickSame (index)) {
            titleParent.GetChild (clickTitleName).transform.Find ("Image").transform.localEulerAngles = new Vector3 (0, 0, 180);
        }

        //方向改变
        bool isOpening = go.transform.Find ("Image").transform.localEulerAngles.z == 180 ? true : false;
        if (isOpening) {
            go.transform.Find ("Image").transform.localEulerAngles = new Vector3 (0, 0, 90);
        } else {
            go.transform.Find ("Image").transform.localEulerAngles = new Vector3 (0, 0, 180);
            contentParent.SetAsLastSibling ();
        }
        
        //销毁子物体
        if (contentParent.childCount > 0) {
            // DestroyImmediate removes children at once, so counting down from the end keeps each
            // remaining index valid.
            for (int i = contentParent.childCount - 1; i >= 0; i--) {
                DestroyImmediate (contentParent.GetChild (i).gameObject);               
            }
        }

        contentParent.SetParent (titleParent);
        // The container is rebuilt on every click but is shown only when opening.
        contentParent.gameObject.SetActive (isOpening);

        //创建子物体
        CreateContent (go.name);
        // Placing the container at index + 1 puts the options directly under the clicked title;
        // for example, for the title at index 2 the list becomes child 3.
        contentParent.SetSiblingIndex (index + 1);

        // Because the container always sits after this title, GetChild(clickTitleName) still
        // returns the title.
        clickTitleName = index;
    }

    /// <summary>
    /// 判断是否是相同点击.
    /// </summary>
    /// <returns><c>true</c>, if click same was ised, <c>false</c> otherwise.</returns>
    bool IsClickSame (int index)
    {
        bool isSame = false;
        if (clickTitleName == -1) {
            isSame = true;
        } else if (clickTitleName != index) {
            isSame = false;
        } else {
            isSame = true;
        }
        return isSame;
    }


    /// <summary>
    /// 创建内容
    /// </summary>
    void CreateContent (string name)
    {
        // The five fixed titles store a List<string>; any other key comes from an extra attribute
        // and stores an ExtraData.
        if (name.Equals ("材质") || name.Equals ("风格") || name.Equals ("品牌") || name.Equals ("系列") || name.Equals ("价格区间")) {
            List<string> values = table [name] as List<string>;
            for (int i = 0; i < values.Count; i++) {
                CreateContentGame (values [i]);
            }
        } else {
            ExtraData extra = table [name] as ExtraData;
            for (int i = 0; i < extra.Values.Count; i++) {
                CreateContentGame (extra.Values [i]);
            }

        }
    }


    /// <summary>
    /// 创建子物体
    /// </summary>
    void CreateContentGame (string name)
    {
        // Each option button's name is its value, and ClickContent reads that name back as the
        // selection.
        GameObject content = Instantiate (contentGame);
        content.name = name;
        content.transform.SetParent (contentParent);
        content.transform.localScale = Vector3.one;
        content.GetComponentInChildren<Text> ().text = name;
        content.GetComponent<Button> ().onClick.AddListener (() => { ClickContent (content); });
    }

    /// <summary>
    /// 点击子物体
    /// </summary>
    /// <param name="go">Go.</param>
    void ClickContent (GameObject go)
    {
        // Choosing an option closes the title's arrow and relabels the title with the value, or
        // with the title's own name when "全部" is picked.
        titleParent.GetChild (clickTitleName).transform.Find ("Image").transform.localEulerAngles = new Vector3 (0, 0, 180);

        if (go.name != "全部") {
            titleParent.GetChild (clickTitleName).transform.Find ("Text").GetComponent<Text> ().text = go.name;
        } else {
            titleParent.GetChild (clickTitleName).transform.Find ("Text").GetComponent<Text> ().text = GetClickTitleName;

        }     

        // Once set, Open keeps the current titles and Close keeps the criteria until setIsFiltered
        // clears this flag.
        IsFiltered = true;
        clickNmae = GetClickTitleName;
        selectName = go.name;
        // In each case "全部" clears that criterion (null, or the default bounds), and any other
        // value sets it.
        switch (GetClickTitleName) {
            case "风格":
                style = go.name.Equals ("全部") ? null : go.name;
                break;
            case "品牌":
                brand = go.name.Equals ("全部") ? null : go.name;
                // Picking a brand invalidates an earlier series choice, so the series label is
                // reset and its options are rebuilt for the new brand or cleared for "全部".
                if (titleParent.transform.Find ("系列") == null) break;
                titleParent.transform.Find ("系列").transform.Find ("Text").GetComponent<Text> ().color = Color.black;
                if (series != null) {
                    series = null;
                    titleParent.transform.Find ("系列").transform.Find ("Text").GetComponent<Text> ().text = "系列";
                }

                if (go.name.Equals ("全部")) {
                    titleParent.transform.Find ("系列").transform.Find ("Text").GetComponent<Text> ().color = Color.grey;
                    seriesList.Clear ();
                } else {
                    UpdateSeries (MetaDataItem);
                }

                break;
            case "材质":
                material = go.name.Equals ("全部") ? null : go.name;
                break;
            case "系列":
                series = go.name.Equals ("全部") ? null : go.name;
                break;
            case "价格区间":
                // The sort entries change only the ordering, so a price range chosen earlier stays
                // in from and to.
                if (go.name.Equals ("价格从低到高")) {
                    price = 1;
                    isDescending = false;
                }
                if (go.name.Equals ("价格从高到低")) {
                    price = 1;
                    isDescending = true;
                }
                if (go.name.Equals ("全部")) {
                    price = 0;
                    isDescending = true;
                    from = 0.0f;
                    to = 9999999.0f;
                }
                // A category's range sets the price bounds; an open end keeps the default bound.
                foreach (var range in priceData) {
                    if (go.name.Equals (range.Description)) {
                        // For example, a range with FromPrice 100 and no ToPrice gives from = 100
                        // and to = 9999999.
                        from = range.FromPrice ?? 0.0f;
                        to = range.ToPrice ?? 9999999.0f;
                    }
                }
                break;
            default:
                // An extra attribute pick replaces that attribute's previous pick; "全部" removes it.
                if (table.ContainsKey (GetClickTitleName)) {
                    ExtraData data = table [GetClickTitleName] as ExtraData;
                    // valueData holds at most one ExtraValue per ExtraConfID, because any earlier
                    // pick for this attribute is removed first.
                    valueData.RemoveAll (v => v.ExtraConfID == data.ExtraConfID);
                    if (!go.name.Equals ("全部")) {
                        ExtraValue ex = new ExtraValue ();
                        ex.ExtraConfID = data.ExtraConfID;
                        ex.Values = new string[]{ go.name };
                        valueData.Add (ex);
                    }
                }
                break;
        }

        // Every pick sends the full set of current criteria, not only the one just changed.
        SetFilterData (style, brand, material, series, from, to, price, isDescending, valueData);
    }

    /// <summary>
    /// Extra attribute picks sent with each filter request; Close clears them unless a filter is
    /// active.
    /// </summary>
    List<ExtraValue> valueData = new List<ExtraValue> ();

    void SetFilterData (string style, string brand, string material, string series, double fromPrice, double toprice, int priceOrder, bool isDescending, List<ExtraValue> extraData)
    {
        // Opens the product panel with the criteria and the last title and value, then hides the
        // option list.
        UIManger.Instance.OpenPanel<ShowSingleProduct> ().ShowFilterData (style, brand, material, series, fromPrice, toprice, priceOrder, isDescending, extraData, clickNmae, selectName);
        contentParent.gameObject.SetActive (false);
    }

    /// <summary>
    /// Gets the index of the child layout.
    /// </summary>
    /// <returns>The child layout.</returns>
    /// <param name="go">Go.</param>
    int GetChildLayout (GameObject go)
    {
        // Falls back to 0 when no child has the same name.
        int index = 0;     
        for (int i = 0; i < titleParent.childCount; i++) {
            if (titleParent.GetChild (i).name.Equals (go.name)) {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Name of the last clicked title, which is a table key; this is only valid while
    /// clickTitleName is not -1.
    /// </summary>
    string GetClickTitleName {
        get { return titleParent.GetChild (clickTitleName).name; }
    }

    #endregion

    #region  I_继承函数

    public override void Init ()
    {      
        base.Init ();  
        contentParent.gameObject.SetActive (false);

        // table must exist before MetaDataItem is assigned or Open rebuilds from cached data.
        table = new Dictionary<string, object> ();
    }

    /// <summary>
    /// Must be called before Open so that the rebuild uses the right category.
    /// </summary>
    public void InitCategoryID (int categoryID)
    {
        this.categoryID = categoryID;
    }


    public override void Open ()
    {
        base.Open ();

        // The first open requests the metadata and builds once it arrives; later opens rebuild
        // from the cached copy unless a filter is active.
        if (MetaDataItem == null) {     
            PCController.pcController.personCategoryMeta (ZFTools.GetCustomerID (), null, MetaCallBack);
        } else {
            if (!IsFiltered) {
                UpdateMetaItem (metaDataItem);
            }
        }
    }

    void MetaCallBack (bool state, CategoryMetaReponseData data)
    {
        // On failure a tip is shown and the panel is left as it is.
        if (!state || !data.IsOperationSuccess) {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae (data.ErrorMessage, 5);
            return;
        }
        // Assigning through the property triggers the rebuild.
        MetaDataItem = data.Result;  
    }

    public override void Close ()
    {
        base.Close ();
        contentParent.gameObject.SetActive (false);

        // Without an active filter, every criterion goes back to its default so the next open
        // starts unfiltered.
        if (!IsFiltered) {
            clickTitleName = -1;
            style = null;
            brand = null;
            material = null;
            series = null;
            price = 0;
            isDescending = true;
            from = 0.0f;
            to = 9999999.0f;
            valueData.Clear ();
        }
    }

    void OnDestroy ()
    {
        // A negative categoryID selects the merged branch in UpdateMetaItem.
        categoryID = -1;
    }

    /// <summary>
    /// 销毁不是初次创建的物体.
    /// </summary>
    void DestroyParentChild ()
    {
        // Removes every title except children named "temp", counting down because DestroyImmediate
        // removes each child at once.
        if (titleParent.childCount > 0) {
            for (int i = titleParent.childCount - 1; i >= 0; i--) {
                if (!titleParent.GetChild (i).name.Equals ("temp")) {
                    DestroyImmediate (titleParent.GetChild (i).gameObject);               
                }
            }
        }
    }

    #endregion

    #region  N_内嵌类

    /// <summary>
    /// Options for one extra attribute: its configuration ID and its values, with "全部" first.
    /// </summary>
    public class ExtraData
    {
        public int ExtraConfID;

        public List<string> Values;
    }

    #endregion

}
