/*
 * Lets the user pick a chair from a paged, filterable product list and lay chairs around the
 * selected table, sending the layout as JSON to CUserInterface.fnCreateAround. SetSize must run
 * before Open, which parses the stored size, and Dto must be set before any count or spacing is
 * computed. Queries request 15 products per page and return to GetChairBack, which keeps them in
 * Items and fills pooled ChairNode tiles; clicking a tile sets selectID. The count and spacing
 * inputs each derive the other through CaculateSpaceAndCount, and recordToggle remembers which was
 * focused last so the orientation toggles recompute from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 摆椅子界面
/// </summary>
public class PutTheChairPanel : UIBase
{
    #region 脚本调用
    [SerializeField]
    private Dropdown categoryList;//商品类型下拉列表
    [SerializeField]
    private Dropdown styleList;//商品样式下拉列表
    [SerializeField]
    private Dropdown materialList;//商品材质下拉列表
    [SerializeField]
    private Dropdown seriesList;//商品系列下拉列表
    [SerializeField]
    private Button cancleBtn;//打开商品列表界面按钮
    [SerializeField]
    private Button createBtn;//创建家具按钮
    [SerializeField]
    private Toggle verticalToggle;//纵向
    [SerializeField]
    private Toggle horizonToggle;//横向
    [SerializeField]
    private InputField chairNumInput;//椅子数输入框
    [SerializeField]
    private InputField chairSpaceInput;//椅子间距输入框
    [SerializeField]
    private InputField deskSpaceInput;//桌椅间间距输入框
    [SerializeField]
    private Button nextBtn;//下一页按钮
    [SerializeField]
    private Button lastBtn;//上一页按钮
    #endregion

    /// <summary>
    /// Set by SetSize from realSize in the form "length_width", e.g. "120_80"; Open splits it on
    /// '_'.
    /// </summary>
    private string m_size;//桌子尺寸
    /// <summary>
    /// Grows in CreatePool and never shrinks; each node's GameObject name is its index, which
    /// ClickBack parses back.
    /// </summary>
    private List<ChairNode> _chairNodePool;//家具节点池

    public GameObject chairPrefab;//家具预制件
    public Transform chairParent;//家具预制件父级

    private string material = string.Empty;//材质关键字
    private string style = string.Empty;//样式关键字
    private string series = string.Empty;//品牌关键字
    /// <summary>
    /// Category IDs for "环绕椅", loaded in Open and sent as ProductCategoryCIDs with every product
    /// query.
    /// </summary>
    private List<int> productExtra;//环绕商品额外属性
    /// <summary>
    /// Product count of the current page; bounds the selection loop in ClickBack.
    /// </summary>
    private int count;//商品数量
    /// <summary>
    /// 0 means nothing is selected; Close and the cancel button reset it to 0.
    /// </summary>
    private int selectID;//选择到商品的ID
    private double length;//长
    private double width;//宽

    private int m_chairCount;//椅子数
    private double m_chairSpace;//椅子间距

    /// <summary>
    /// 1 after the count field was focused, 2 after the spacing field, 0 after Close; the
    /// orientation toggles recompute from whichever field it names.
    /// </summary>
    private int recordToggle;//记录上一次用户点击的输入框

    private int pageIndex = 1;//当前页数
    private int pageCount = 1;//总页数
    public Text recordText;//是否有数据提示

    /// <summary>
    /// Defaults used by Init and restored when the category-meta query fails; index 0 "全部" maps to
    /// an empty filter.
    /// </summary>
    private List<string> styleContent = new List<string>() { "全部", "现代" };
    private List<string> materialContent = new List<string>() { "全部", "实木", "皮艺" };
    private List<string> seriesContent = new List<string>() { "全部" };
    private List<string> categoryContent = new List<string>() { "全部" };

    /// <summary>
    /// 选择的椅子数量
    /// </summary>
    public int m_ChairCount
    {
        get
        {
            return m_chairCount;
        }
        // Values above 30 are clamped to 30 and written back to the field; zero or negative only
        // raises an alert, and CaculateSpaceAndCount then skips both of its branches. The spacing
        // is derived from the incoming value before it is stored.
        set
        {
            if (value <= 0)
            {
                PCController.pcController.showAlertMessage("当前椅子数为0", 3f);
            }
            else if (value > 30)
            {
                value = 30;
                chairNumInput.text = value.ToString();
                PCController.pcController.showAlertMessage("家具数量超过限制个数", 3f);
            }
            CaculateSpaceAndCount(value, -1);
            this.m_chairCount = value;
        }
    }

    /// <summary>
    /// 环绕前数据
    /// </summary>
    public AroundData Dto { get; set; }

    /// <summary>
    /// 选择的椅子间距
    /// </summary>
    double m_ChairSpace
    {
        get
        {
            return m_chairSpace;
        }
        // Recomputes the chair count from the new spacing before storing it.
        set
        {
            CaculateSpaceAndCount(-1, value);
            this.m_chairSpace = value;
        }
    }

    /// <summary>
    /// 当前页码
    /// </summary>
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        // Clamps to 1..max(PageCount,1), shows the previous button only past page 1 and the next
        // button only before the last page; e.g. with 3 pages, setting 5 stores 3 and shows only
        // the previous button.
        set
        {
            if (value <= 1)
            {
                value = 1;
            }
            if (value >= PageCount)
            {
                value = Mathf.Max(PageCount, 1);
            }
            lastBtn.gameObject.SetActive(value > 1);
            nextBtn.gameObject.SetActive(value < PageCount);
            pageIndex = value;
        }
    }

    /// <summary>
    /// 总页码
    /// </summary>
    public int PageCount
    {
        get
        {
            return pageCount;
        }
        // Assignments are dropped while PageIndex is above 1, so the total is only refreshed from
        // page 1; there the previous button is hidden and the next button shown only when more
        // than one page exists.
        set
        {
            if (PageIndex > 1)
            {
                return;
            }
            if (value <= 1)
            {
                nextBtn.gameObject.SetActive(false);
                lastBtn.gameObject.SetActive(false);
            }
            if (value > 1)
            {
                nextBtn.gameObject.SetActive(true);
                lastBtn.gameObject.SetActive(false);
            }
            pageCount = value;
        }
    }

    /// <summary>
    /// 材质下拉内容
    /// </summary>
    public string MaterialContent
    {
        get
        {
            // Caption "全部" becomes an empty string before it is passed to GetData.
            return materialList.captionText.text.Equals("全部") ? string.Empty : materialList.captionText.text;
        }
    }

    /// <summary>
    /// 样式下拉内容
    /// </summary>
    public string StyleContent
    {
        get
        {
            return styleList.captionText.text.Equals("全部") ? string.Empty : styleList.captionText.text;
        }
    }
    /// <summary>
    /// 牌子下拉内容
    /// </summary>
    public string SeriesContent
    {
        get
        {
            return seriesList.captionText.text.Equals("全部") ? string.Empty : seriesList.captionText.text;
        }
    }

    /// <summary>
    /// 类型下拉内容
    /// </summary>
    public string CategoryContent
    {
        get
        {
            // Compared with "所有分类" rather than "全部" because the category listener and Open
            // overwrite the caption of option 0 with that text.
            return categoryList.captionText.text.Equals("所有分类") ? string.Empty : categoryList.captionText.text;
        }
    }

    /// <summary>
    /// 环绕的商品
    /// </summary>
    RoomProductDto RProduct { get; set; }

    /// <summary>
    /// 环绕的商品列表
    /// </summary>
    List<ServiceResponseProductData> Items { get; set; }


    /// <summary>
    /// Wires every listener once and pre-creates one page of 15 tile nodes; any dropdown change
    /// restarts the query at page 1.
    /// </summary>
    public override void Init()
    {
        styleList.ClearOptions();
        styleList.AddOptions(styleContent);
        materialList.ClearOptions();
        materialList.AddOptions(materialContent);
        seriesList.ClearOptions();
        seriesList.AddOptions(seriesContent);
        styleList.onValueChanged.AddListener(n =>
        {
            LoadProducts();
        });
        materialList.onValueChanged.AddListener(n =>
        {
            LoadProducts();
        });
        seriesList.onValueChanged.AddListener(n =>
        {
            LoadProducts();
        });
        categoryList.onValueChanged.AddListener(n =>
        {
            // Option 0 is "全部" in the list, but its caption is replaced so CategoryContent reads
            // it as empty.
            if (n == 0)
            {
                categoryList.captionText.text = "所有分类";
            }
            LoadProducts();
        });
        cancleBtn.onClick.AddListener(() =>
        {
            selectID = 0;
            Close();
        });
        // Focusing an input records which one drives recomputation, or clears it if no chair is
        // selected yet.
        EventTriggerListener.Get(chairNumInput.gameObject).onSelect = OnSelectNum;
        EventTriggerListener.Get(chairSpaceInput.gameObject).onSelect = OnSelectSpace;
        chairNumInput.onEndEdit.AddListener(n =>
        {
            int chairCount;
            if (int.TryParse(n, out chairCount))
            {
                // Negative counts are rejected here; zero reaches the setter, which only alerts.
                if (chairCount < 0)
                {
                    chairNumInput.text = string.Empty;
                    PCController.pcController.showAlertMessage("请输入一个大于0的数", 3f);
                    return;
                }
                m_ChairCount = chairCount;
            }
            else
            {
                chairNumInput.text = string.Empty;
            }
        });
        chairSpaceInput.onEndEdit.AddListener(n =>
        {
            double chairSpace;
            if (double.TryParse(n, out chairSpace))
            {
                // Negative spacing is rejected; zero is stored but yields no count because
                // CaculateSpaceAndCount only acts on spacing above 0.
                if (chairSpace < 0)
                {
                    chairSpaceInput.text = string.Empty;
                    PCController.pcController.showAlertMessage("请输入一个大于0的数", 3f);
                    return;
                }
                m_ChairSpace = chairSpace;
                chairSpaceInput.interactable = true;
            }
            else
            {
                chairSpaceInput.text = string.Empty;
            }
        });
        // Clamps desk-to-chair spacing to 0..1000 on every change; e.g. "1500" becomes "1000" with
        // an alert, "-5" becomes "0", and unparsable text is cleared.
        deskSpaceInput.onValueChanged.AddListener(n =>
        {
            double deskSpace;
            if (double.TryParse(n, out deskSpace))
            {
                if (deskSpace > 1000)
                {
                    deskSpace = 1000;
                    PCController.pcController.showAlertMessage("桌椅间距超过1000", 3f);
                }
                if (deskSpace <= 0)
                {
                    deskSpace = 0;
                }
                deskSpaceInput.text = string.Format("{0}", deskSpace);
            }
            else
            {
                deskSpaceInput.text = string.Empty;
            }
        });
        createBtn.onClick.AddListener(() =>
        {
            if (selectID == 0)
            {
                PCController.pcController.showAlertMessage("请选择需要环绕的商品", 3f);
                return;
            }
            // A blank desk spacing defaults to 0, so the parse below always has a number.
            if(deskSpaceInput.text.Equals(string.Empty))
            {
                deskSpaceInput.text = 0.ToString();
            }
            if (string.IsNullOrEmpty(chairNumInput.text))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有输入椅子数量", 1.5f);

                return;
            }
            if (string.IsNullOrEmpty(chairSpaceInput.text))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有输入椅子间距", 1.5f);

                return;
            }

            // Vertical layout sends AroundType "1,2", otherwise "3,4"; the selected product ID is
            // sent as a string.
            string data = JsonMapper.ToJson(new HouseProAround()
            {
                MainProSpace = double.Parse(string.IsNullOrEmpty(deskSpaceInput.text) ? 0.ToString() : deskSpaceInput.text),
                AroundProNum = int.Parse(chairNumInput.text),
                AroundProSpace = double.Parse(chairSpaceInput.text),
                AroundProID =selectID.ToString(),
                AroundType = verticalToggle.isOn? string.Format("{0},{1}",1,2): string.Format("{0},{1}", 3, 4),
            });

            CUserInterface.userInterface.fnCreateAround(data);
            CUserInterface.userInterface.fnOpenCloseSingleClickIosUI("1");
            Close();
        });
        lastBtn.onClick.AddListener(() =>
        {
            // The setter clamps first, so the query uses the clamped page.
            PageIndex--;
            LoadProducts(PageIndex);
        });
        nextBtn.onClick.AddListener(() =>
        {
            PageIndex++;
            LoadProducts(PageIndex);
        });
        verticalToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                // Switching orientation changes which table side the arc uses, so the other input
                // is recomputed from the one last focused.
                switch (recordToggle)
                {
                    case 1:
                        CaculateSpaceAndCount(m_ChairCount, -1);
                        break;
                    case 2:
                        CaculateSpaceAndCount(-1, m_ChairSpace);
                        break;
                    default:
                        break;
                }
            }
        });
        horizonToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                switch (recordToggle)
                {
                    case 1:
                        CaculateSpaceAndCount(m_ChairCount, -1);
                        break;
                    case 2:
                        CaculateSpaceAndCount(-1, m_ChairSpace);
                        break;
                    default:
                        break;
                }
            }
        });
        // Pool size matches the page size of 15 used in GetData.
        CreatePool(15);
    }

    /// <summary>
    /// 刷新桌子数据
    /// </summary>
    /// <param name="pageIndex"></param>
    private void LoadProducts(int pageIndex)
    {
        // The category caption goes in as the search key (GetData's sixth argument), while
        // productExtra supplies the category IDs.
        PCController.pcController.personGetProducts(GetData(pageIndex, MaterialContent, StyleContent, SeriesContent, productExtra, CategoryContent), GetChairBack);
    }

    private void LoadProducts()
    {
        // Filter changes reset to page 1 before querying.
        PageIndex = 1;
        LoadProducts(PageIndex);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Rebuilt on every open: categoryContent keeps only its first entry "全部" and appends the
        // categories for productExtra, so repeated opens do not duplicate options.
        productExtra = PCDatabase.pcDatabase.GetPutChairData("环绕椅");
        categoryList.ClearOptions();
        if (categoryContent.Count > 1)
        {
            categoryContent.RemoveRange(1, categoryContent.Count - 1);
        }
        categoryContent.AddRange(PCDatabase.pcDatabase.GetChairCategory(productExtra));
        categoryList.AddOptions(categoryContent);
        categoryList.captionText.text = "所有分类";

        recordText.gameObject.SetActive(false);
        PageIndex = 1;
        // The first load uses no filters and no search key.
        PCController.pcController.personGetProducts(GetData(1, string.Empty, string.Empty, string.Empty, productExtra), GetChairBack);

        // Needs SetSize beforehand; e.g. "120_80" gives length 120 and width 80, and a size
        // without '_' throws on res[1].
        string[] res = m_size.Split('_');
        length = double.Parse(res[0]);
        width = double.Parse(res[1]);
        chairNumInput.text = deskSpaceInput.text = chairSpaceInput.text = string.Empty;

        // Loads style, material and brand options; the callback keeps only those for the selected
        // table's category.
        PCController.pcController.personCategoryMeta(0, null, StyleBrandCallBack);
    }

    /// <summary>
    /// 样式、材质、品牌查询返回结果
    /// </summary>    
    private void StyleBrandCallBack(bool isSuceess, CategoryMetaReponseData data)
    {
        // Only the success flag inside data is checked. For each list the first entry whose
        // CategoryID matches RProduct replaces the dropdown options, after removing the first
        // empty name and putting "全部" in front; if no entry matches, that dropdown keeps its
        // current options. The response lists themselves are modified.
        if (data.IsOperationSuccess)
        {
            for (int i = 0; i < data.Result.Styles.Count; i++)
            {
                if (data.Result.Styles[i].CategoryID == RProduct.categoryID)
                {
                    styleList.ClearOptions();
                    if (data.Result.Styles[i].Names.Contains(string.Empty))
                    {
                        int index = data.Result.Styles[i].Names.FindIndex(n => n.Equals(string.Empty));
                        data.Result.Styles[i].Names.RemoveAt(index);
                    }
                    data.Result.Styles[i].Names.Insert(0, "全部");
                    styleList.AddOptions(data.Result.Styles[i].Names);
                    break;

                }
            }
            for (int i = 0; i < data.Result.Materials.Count; i++)
            {
                if (data.Result.Materials[i].CategoryID == RProduct.categoryID)
                {
                    materialList.ClearOptions();
                    if (data.Result.Materials[i].Names.Contains(string.Empty))
                    {
                        int index = data.Result.Materials[i].Names.FindIndex(n => n.Equals(string.Empty));
                        data.Result.Materials[i].Names.RemoveAt(index);
                    }
                    data.Result.Materials[i].Names.Insert(0, "全部");

                    materialList.AddOptions(data.Result.Materials[i].Names);
                    break;
                }
            }
            for (int i = 0; i < data.Result.BrandNames.Count; i++)
            {
                if (data.Result.BrandNames[i].CategoryID == RProduct.categoryID)
                {
                    seriesList.ClearOptions();
                    if (data.Result.BrandNames[i].Names.Contains(string.Empty))
                    {
                        int index = data.Result.BrandNames[i].Names.FindIndex(n => n.Equals(string.Empty));
                        data.Result.BrandNames[i].Names.RemoveAt(index);
                    }
                    data.Result.BrandNames[i].Names.Insert(0, "全部");
                    seriesList.AddOptions(data.Result.BrandNames[i].Names);
                    break;
                }
            }
        }
        else
        {
            // On failure all three dropdowns fall back to the built-in defaults.
            materialList.ClearOptions();
            materialList.AddOptions(materialContent);
            styleList.ClearOptions();
            styleList.AddOptions(styleContent);
            seriesList.ClearOptions();
            seriesList.AddOptions(seriesContent);
        }
    }

    public List<string> GetBrands<T>(int categoryID, List<BrandNamesData> data, Dropdown downList)
    {
        // Single throws InvalidOperationException when no entry, or more than one entry, has the
        // category ID.
        return data.Single(t => t.CategoryID == categoryID).Names;
    }

    /// <summary>
    /// Must be called before Open: it supplies the size parsed there and the category that
    /// StyleBrandCallBack matches against.
    /// </summary>
    public void SetSize(RoomProductDto dct)
    {
        RProduct = dct;
        m_size = dct.realSize;
    }

    /// <summary>
    /// Stops pending image downloads and resets selection, the remembered input and every pooled
    /// tile, so the next Open starts with nothing selected.
    /// </summary>
    public override void Close()
    {
        base.Close();
        selectID = 0;
        StopAllCoroutines();
        recordText.gameObject.SetActive(false);
        recordToggle = 0;

        foreach (var item in _chairNodePool)
        {
            item.item.SetActive(false);
            item.button.onClick.RemoveAllListeners();
            item.maskGame.SetActive(false);
        }
    }

    /// <summary>
    /// 查询返回结果
    /// </summary>
    private void GetChairBack(bool state, GetProductDetailsResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            // 15 matches PageSize in GetData; e.g. 31 records give ceil(2.07) = 3 pages.
            PageCount = Mathf.CeilToInt(data.Result.RecordCount / 15f);
            // The page is shown only if the products are first stored locally; otherwise Items and
            // count keep the previous page.
            if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
            {
                count = data.Result.Products.Count;
                Items = data.Result.Products;
                Refreash(data.Result.Products);
            }
            // The no-data text appears for an empty page or a failed query.
            recordText.gameObject.SetActive(data.Result.Products.Count <= 0);
        }
        else
        {
            recordText.gameObject.SetActive(true);
        }
    }

    #region 刷新商品

    /// <summary>
    /// CreatePool grows the pool to the page size and hides every node, then the first N are shown
    /// with a loading placeholder and name, and each image is fetched by its own coroutine keyed by
    /// pool index.
    /// </summary>
    private void Refreash(List<ServiceResponseProductData> Products)
    {
        if (CreatePool(Products.Count))
        {
            for (int i = 0; i < Products.Count; i++)
            {
                _chairNodePool[i].item.SetActive(true);
                _chairNodePool[i].image.sprite = null;
                _chairNodePool[i].wait.SetActive(true);
                _chairNodePool[i].text.text = Products[i].Name;
                _chairNodePool[i].ID = Products[i].ID;
                StartCoroutine(LoadSprite(Products[i].SmallImageURL, i));
                // Clicks go through EventTriggerListener on the Mask button object, whose parent's
                // name is the pool index.
                EventTriggerListener.Get(_chairNodePool[i].button.gameObject).onClick = ClickBack;
            }
        }
    }

    /// <summary>
    /// Climbs from the clicked Mask object to its tile, parses the tile name as its pool index,
    /// then shows only that tile's mask and takes its product ID as selectID; a non-numeric name
    /// changes nothing.
    /// </summary>
    private void ClickBack(GameObject go)
    {
        if (go != null)
        {
            go = go.transform.parent.gameObject;
        }
        else
        {
            return;
        }
        int index;
        if (int.TryParse(go.name, out index))
        {
            for (int i = 0; i < count; i++)
            {
                if (index == i)
                {
                    selectID = _chairNodePool[i].ID;
                    _chairNodePool[i].maskGame.SetActive(true);
                }
                else
                {
                    _chairNodePool[i].maskGame.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Focus-driven editing is refused until a chair is selected.
    /// </summary>
    private void OnSelectNum(GameObject go)
    {
        if (selectID == 0)
        {
            PCController.pcController.showAlertMessage("请选择需要环绕的商品", 3f);
            chairNumInput.text = string.Empty;
            return;
        }
        recordToggle = 1;
    }

    private void OnSelectSpace(GameObject go)
    {
        if (selectID == 0)
        {
            PCController.pcController.showAlertMessage("请选择需要环绕的商品", 3f);
            chairSpaceInput.text = string.Empty;
            return;
        }
        recordToggle = 2;
    }

    /// <summary>
    /// 计算间距或椅子数量
    /// </summary>
    /// <param name="nums"></param>
    /// <param name="space"></param>
    private void CaculateSpaceAndCount(int nums, double space)
    {
        // Pass -1 for the unknown argument: nums above 0 derives the spacing, space above 0
        // derives the count. The selection must be on the current page because FindProduct
        // searches Items, and the chair size comes from the scene product's first model.
        ServiceResponseProductData pro = FindProduct(selectID);
        Products zc_Pro = CSencesController.Instance.fnGetProducts(selectID.ToString());
        ChariBounds bounds = new ChariBounds();
        if (pro != null)
        {
            //选中的椅子长宽
            bounds.lenth = zc_Pro.ModelList[0].ProductLength;
            // Width is read from ProductWeight.
            bounds.width = zc_Pro.ModelList[0].ProductWeight;
        }
        else
        {
            PCController.pcController.showAlertMessage("请选择椅子", 3f);
            chairNumInput.text = string.Empty;
            chairSpaceInput.text = string.Empty;
            return;
        }
        double avg = 0;
        double desk_chair = double.Parse(string.IsNullOrEmpty(deskSpaceInput.text)?0.ToString(): deskSpaceInput.text);

        double tbale_l = Dto.MainProLength;
        double tbale_w = Dto.MainProWidth;
        double chair_l = bounds.lenth;
        double chair_w = bounds.width;
        double circle_r;
        double circle_c;
        double c = 0;
        if (verticalToggle.isOn)
        {
            // Chairs sit on an arc whose chord is the table length and whose sagitta is half the
            // width, r = (L²+W²)/(4W); it is pushed out by the desk spacing minus half a chair
            // width, and c is its length minus one chair. Since 2LW ≤ L²+W², the Asin argument
            // stays within 1. E.g. L=200, W=100, desk 0, chair 50×50: r=125, offset radius 100,
            // 2·asin(0.8)·100 ≈ 185.5, c ≈ 135.5.
            circle_r = (tbale_l * tbale_l + tbale_w * tbale_w) / (tbale_w * 4d);
            circle_c = circle_r + desk_chair - chair_w / 2d;
            c = 2d * Math.Asin(0.5 * tbale_l / circle_r) * circle_c;
            c -= chair_l;
        }
        else
        {
            // Horizontal swaps the roles: the chord is the width and the sagitta half the length.
            circle_r = (tbale_l * tbale_l + tbale_w * tbale_w) / (tbale_l * 4d);
            circle_c = circle_r + desk_chair - chair_w / 2d;
            c = 2d * Math.Asin(0.5 * tbale_w / circle_r) * circle_c;
            c -= chair_l;
        }

        if (nums > 0)
        {
            if (nums > 0)
            {
                if (nums == 1)
                {
                    avg = 0;
                }
                else
                {
                    // Gap between chairs: with c ≈ 135.5, chair length 50 and 3 chairs, 135.5/2 −
                    // 50 ≈ 18; a single chair gives 0.
                    avg = c / (double)(nums - 1) - chair_l;
                }

                chairSpaceInput.text = string.Format("{0:F0}", avg);
            }
            // A negative gap means the chairs do not fit, so both fields are cleared.
            if (avg < 0d)
            {
                PCController.pcController.showAlertMessage("输入的椅子数量大于桌子的" + (verticalToggle.isOn ? "长度" : "宽度"), 3f);
                chairNumInput.text = string.Empty;
                chairSpaceInput.text = string.Empty;
                return;
            }
        }

        if (space > 0)
        {

            // Inverse of the gap formula: spacing 18 with c ≈ 135.5 and length 50 gives
            // round(135.5/68) + 1 = 3.
            int number = (int)Mathf.Round((float)(c / (space + chair_l))) + 1;
            chairNumInput.text = string.Format("{0:F0}", number);
        }
    }

    private ServiceResponseProductData FindProduct(int id)
    {
        // Null until a page has loaded, or when the ID is not on the current page.
        if (Items != null)
        {
            return Items.Find(item => item.ID == id);
        }
        return null;
    }
    #endregion

    #region 反复循环
    /// <summary>
    /// 图片加载实现
    /// </summary>
    /// <param name="url"></param>
    /// <param name="i"></param>
    /// <returns></returns>
    private IEnumerator LoadSprite(string url, int i)
    {
        WWW www = new WWW(url);
        yield return www;
        // On error the placeholder stays visible and the sprite stays null; on success the whole
        // texture becomes a centre-pivoted sprite on pool node i.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprites = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            _chairNodePool[i].image.sprite = sprites;
            _chairNodePool[i].wait.SetActive(false);
        }
    }

    /// <summary>
    /// 产生节点
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreatePool(int count)
    {
        // Without a prefab nothing is created and callers skip filling tiles.
        if (chairPrefab == null)
        {
            return false;
        }
        if (_chairNodePool == null)
        {
            _chairNodePool = new List<ChairNode>();
        }

        for (int i = _chairNodePool.Count; i < count; i++)
        {
            GameObject go = Instantiate(chairPrefab);
            // ClickBack parses this name back into the pool index.
            go.name = i.ToString();
            go.transform.SetParent(chairParent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            ChairNode node = new ChairNode();
            node.item = go;
            // The prefab needs bottom/Text, Mask with a Button, Mask/MaskGame and Image children;
            // if Find returns null, GetComponent on it throws.
            node.text = go.transform.Find("bottom/Text").GetComponent<Text>();
            node.button = go.transform.Find("Mask").GetComponent<Button>();
            node.image = go.GetComponent<Image>();
            node.maskGame = go.transform.Find("Mask/MaskGame").gameObject;
            node.wait = go.transform.Find("Image").gameObject;
            _chairNodePool.Add(node);
        }

        // Every node is hidden; the caller activates only as many as it fills.
        for (int i = 0; i < _chairNodePool.Count; i++)
        {
            _chairNodePool[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Fixed query settings: price 0..999999, 15 per page to match the 15 in GetChairBack and Init,
    /// descending order, isShowIn3D set.
    /// </summary>
    private GetProductsRequestData GetData(int pageIndex, string material, string style, string seriname, List<int> categoryIds, string key = "")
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
            BrandName = seriname,
            Style = style,
            PageIndex = pageIndex,
            ProductCategoryCIDs = categoryIds,
            PageSize = 15,
            OrderByType = 0,
            isShowIn3D = true,
            IsDescending = true,
            IsOlnyCustomerFavorite = false
        };
    }
    #endregion

    #region  节点类

    /// <summary>
    /// 带存储的节点
    /// </summary>
    public class ChairNode
    {
        public GameObject item;//自身节点
        public Image image;//图片组件
        public Text text;//显示图片名称组件
        public Button button;//点击事件按钮
        public int ID;//ID
        /// <summary>
        /// Selection highlight toggled by ClickBack.
        /// </summary>
        public GameObject maskGame;
        /// <summary>
        /// Loading placeholder hidden once LoadSprite succeeds.
        /// </summary>
        public GameObject wait;
    }

    /// <summary>
    /// Chair footprint filled from the selected scene product.
    /// </summary>
    private class ChariBounds
    {
        public double width { get; set; }
        public double lenth { get; set; }
    }

    #endregion
}
