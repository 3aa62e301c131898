/*
 * Shows one product's detail inside a UIView. On opening it fetches the product by ID, then either
 * loads the product's HTML page into an embedded browser or fills a native panel with images,
 * attribute texts and a list of price rows. A purchase popup lets the user pick one value per
 * option group. The picked values are mapped through the ItemData.PriceDetails link rows to a
 * single price entry, whose ID is kept in GetPriceID and whose stock and price fill the popup.
 * Confirming adds a DetailsInfo line to an order list saved as JSON in a file named after the GUID
 * of the customer stored by ZFTools, so a customer must be picked before items can be added.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

// 获取单品详细
public class SingleDetailItem : UIView
{
    public Button closeBtn;
    public Text productID;
    public Text productName;
    public Button orderBtn;
    public Text orderNumberText;
    public Transform contentImageParent;
    public GameObject contentImagePrefab;
    public Button leftBtn;
    public Button rightBtn;
    public Browser browser;
    public GameObject browserPanel;
    public GameObject detailsPanel;
    public Text countText;
    public Text priceText;

    /// <summary>
    /// Product ID set by InitItemData; Open sends it as the only entry of the detail request.
    /// </summary>
    private string productIDS;

    private List<ServiceResponseProductImageData> productImags;

    /// <summary>
    /// The setter first destroys every child of contentImageParent except the first, then builds
    /// one cell per image. A null or empty list only clears, which is how Close empties the
    /// gallery.
    /// </summary>
    private List<ServiceResponseProductImageData> ProductImages
    {
        get
        {
            return productImags;
        }
        set
        {
            for (int i = contentImageParent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(contentImageParent.GetChild(i).gameObject);
            }
            productImags = value;
            if (value == null) return;
            if (value.Count == 0) return;
            UpdateImags(value);
        }
    }

    private string desciption;

    private string isContailsHtml;
    /// <summary>
    /// A null or empty value shows the native details panel and rebuilds the images from ItemData.
    /// Any other value shows the browser panel and navigates to the value as a URL. The setter
    /// reads ItemData, so it must run after itemData is assigned, as UpdateItemData does.
    /// </summary>
    public string IsContailsHtml
    {
        get
        {
            return isContailsHtml;
        }

        private set
        {
            isContailsHtml = value;
            bool isOpen = string.IsNullOrEmpty(value);
            browserPanel.SetActive(!isOpen);
            detailsPanel.SetActive(isOpen);
            if (!isOpen)
            {
                // The loading panel that follows this navigation is driven by the onNavStateChange
                // handler registered in Init.
                browser.Url = value;
            }
            else
            {
                ProductImages = ItemData.ProductImages;
            }
        }
    }

    private ServiceResponseProductData itemData;
    /// <summary>
    /// A null value is ignored and the current product is kept. A non-null value also resets
    /// mchoosedPrice to the first price entry, when there is one, before the panels are filled, so
    /// the option buttons start from that combination.
    /// </summary>
    public ServiceResponseProductData ItemData
    {
        get
        {
            return itemData;
        }

        private set
        {
            if (value != null)
            {
                itemData = value;

                if (value.Prices.Count > 0)
                {
                    mchoosedPrice = value.Prices[0];
                }
                UpdateItemData(value);
            }
        }
    }

    public GameObject mask;
    public Button sureOrderBtn;
    public Button plusBtn;
    public Button minusBtn;

    public Text goodsNumberTxt;
    public Text priceIDTxt;
    public Text priceStockCountTxt;
    public Text priceFinallyPriceTxt;
    public Text priceCrossedPriceTxt;
    public Button sureGoodsBtn;
    public Button closeGoodsBtn;
    public GameObject showPriceGame;

    public GameObject titlePrefab;
    public GameObject contentPrefab;
    public GameObject contentTitlePrefab;
    public GameObject setContentPrefab;
    public Transform priceParent;

    /// <summary>
    /// Option buttons built by UpdatePriceOptions. After every click they are all refreshed
    /// together, so their selected and enabled states follow mchoosedPrice.
    /// </summary>
    private List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();

    /// <summary>
    /// Quantity read back from the number text. Unparsable text gives 0, the out value of TryParse,
    /// and negative values become 0.
    /// </summary>
    private int GoodsCount
    {
        get
        {
            int number = 0;
            if (int.TryParse(goodsNumberTxt.text, out number))
            {
                if (number <= 0)
                {
                    number = 0;
                }
            }
            return number;
        }
    }
    private int addNumber;
    /// <summary>
    /// The stored value is clamped to at least 1, but the text changes only when the value lies
    /// between 1 and the resolved price's stock, or is at least 1 when no price is resolved.
    /// Example: with stock 3 and text "3", pressing plus stores 4 but the text stays "3", so
    /// GoodsCount still adds 3.
    /// </summary>
    public int CanAddNumber
    {
        get
        {
            return addNumber;
        }
        private set
        {
            addNumber = value <= 1 ? 1 : value;
            if (ReturnProductPrice != null)
            {
                int maxValue = ReturnProductPrice.StockCount;
                if (value >= 1 && value <= maxValue)
                {
                    goodsNumberTxt.text = value.ToString();
                }
            }
            else
            {
                if (value >= 1)
                {
                    goodsNumberTxt.text = value.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Fills the popup only when GetPriceID resolves to a price. Prices are shown with two
    /// decimals, so 12.5 becomes 12.50.
    /// </summary>
    private void UpdateDetailInfoPanle()
    {
        ServiceResponseProductPriceData price = ReturnProductPrice;

        if (price != null)
        {
            priceIDTxt.text = string.Format("[{0}]", ItemData.ID);
            priceStockCountTxt.text = String.Format("库存:{0}", price.StockCount);
            priceFinallyPriceTxt.text = String.Format("价格：￥<color=red>{0:F2}</color>", price.FinallyPrice);
            priceCrossedPriceTxt.text = String.Format("￥{0:F2}", price.CrossedPrice);
        }
    }

    public GameObject priceCellPrefab;
    /// <summary>
    /// Pooled price rows under mBottomParent. CreatePool grows this list and never shrinks it.
    /// </summary>
    private List<PriceDetailNode> listNode;
    public Text mTitleTxt;
    public Text mSubTitleTxt;
    public Text mBrandTxt;
    public Text mCategoryTxt;
    public Text mSeriesTxt;
    public Text mStyleTxt;
    public Text mMatCategroyTxt;
    public Transform mBottomParent;
    /// <summary>
    /// Price entry whose linked option values decide which option buttons look selected and which
    /// are enabled. It is tracked apart from GetPriceID, so the two can name different entries.
    /// </summary>
    private ServiceResponseProductPriceData mchoosedPrice;


    private List<DetailsInfo> detailInfo;

    /// <summary>
    /// Wires every button and browser handler once and prebuilds the price-row pool. Open relies on
    /// that pool already existing.
    /// </summary>
    public override void Init()
    {
        showPriceGame.SetActive(false);
        DetailInfo = new List<DetailsInfo>();
        orderNumberText.text = string.Empty;
        minusBtn.onClick.AddListener(delegate
        {
            CanAddNumber--;
        });
        plusBtn.onClick.AddListener(delegate
        {
            CanAddNumber++;
        });
        closeGoodsBtn.onClick.AddListener(delegate
        {
            showPriceGame.SetActive(false);
        });
        sureGoodsBtn.onClick.AddListener(delegate
        {
            // 获取是否有客户信息，没有则调用选择客户信息
            string currentClinet = ZFTools.GetSingleItemClientJsonStr();
            // In this branch the item is not added. SelecCallBack only stores the customer and
            // reloads that customer's list, so the user has to confirm again.
            if (string.IsNullOrEmpty(currentClinet))
            {
                UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
            }
            else
            {
                showPriceGame.SetActive(false);
                AddClientSingleData();
            }
        });

        // 浏览器打开完毕之后的loading
        browser.onNavStateChange += () => {
            // The global loading panel mirrors the browser's raw loading state on each navigation
            // change.
            if (browser.IsLoadingRaw)
            {
                ZFTools.OpenLoadingPanel("正在加载，请稍后...");
            }
            else {
                ZFTools.CloseLoadingPanel();
            }
        }; 
        detailsPanel.SetActive(false);
        browserPanel.SetActive(false);
        sureOrderBtn.onClick.AddListener(delegate
        {
            // Quantity resets to 1 each time the popup opens.
            CanAddNumber = 1;
            showPriceGame.SetActive(true);
            // A price ID above 1 means option buttons from an earlier opening are still under
            // priceParent, so they are kept rather than built a second time. The close button sets
            // the ID to 0 and destroys them.
            if (GetPriceID > 1) return;
            if (ItemData == null) return;
            if (ItemData.Prices.Count > 0)
            {
                UpdatePriceOptions();
                // UpdatePriceRange sorted Prices ascending, so this is the cheapest entry.
                mchoosedPrice = ItemData.Prices[0];
                if (selectButtonList.Count > 0)
                {
                    // Simulating a click on the first button resolves GetPriceID and refreshes
                    // every button's state. With no option values, the price ID is taken straight
                    // from the entry.
                    OptionButtonCallBack(selectButtonList[0].gameObject);
                }
                else
                {
                    GetPriceID = mchoosedPrice.ID;
                }
            }
            UpdateDetailInfoPanle();
        });

        closeBtn.onClick.AddListener(delegate
        {
            // Resetting to 0 and destroying the option objects makes the next popup rebuild them
            // for whichever product is shown.
            GetPriceID = 0;
            DestroyPriceOptions();
            Close();
        });
        orderBtn.onClick.AddListener(delegate
        {
            // 方案传单品需要传客户信息
            string currentClinet = ZFTools.GetSingleItemClientJsonStr();
            if (string.IsNullOrEmpty(currentClinet))
            {
                UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
            }
            else
            {
                // The quotation panel opens only once a customer is stored; otherwise the customer
                // picker opens first.
                QuotationOrderPanel.Instance.Open();
                
            }
        });

        contentImagePrefab.SetActive(false);
        // Prebuilds ten hidden price rows. CreatePool adds more later if a product has more
        // prices.
        CreatePool(10);
    }

    /// <summary>
    /// Stores the picked customer as JSON. The order file is named after that customer's GUID, so
    /// SetDetailInfo here switches DetailInfo to that customer's saved list before the badge is
    /// refreshed.
    /// </summary>
    public void SelecCallBack(ClientsResponseData data)
    {
        string dataJson = LitJson.JsonMapper.ToJson(data);
        ZFTools.SetSingleItemClientJsonStr(dataJson);
        SetDetailInfo();
        SetOrderNumebrTxt();
    }
    private void DestroyPriceOptions()
    {
        // Walks backwards because DestroyImmediate removes each child at once, which would shift
        // the indexes still to visit.
        for (int i = priceParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(priceParent.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Builds one order line from the product and the resolved price, merges it into the current
    /// customer's saved list and rewrites the file. When no price resolves, both price fields
    /// become 0, the description is empty and PriceID is empty.
    /// </summary>
    private void AddClientSingleData()
    {
        DetailsInfo detail = new DetailsInfo();
        detail.ID = ItemData.ID.ToString();
        detail.Name = ItemData.Name;
        detail.GuiGe = ItemData.DefaultSpecification;
        detail.imageurl = ItemData.SmallImageURL;
        detail.unit = ItemData.Unit;
        detail.count = GoodsCount;
        detail.price = ReturnProductPrice != null ? ReturnProductPrice.FinallyPrice : 0;
        detail.modifyPrice = ReturnProductPrice != null ? ReturnProductPrice.FinallyPrice : 0;
        detail.Description = ReturnProductPrice != null ? ReturnProductPrice.MaterialDescription : string.Empty;
        detail.PriceID = ReturnProductPrice != null ? GetPriceID.ToString() : string.Empty;
        detail.RoomGUID = string.Empty;
        // When the resolved price's first linked option value is bound to the specification, its
        // title replaces the product's default specification.
        if (ReturnProductPriceOptionDetail != null && ReturnProductPriceOptionDetail.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
        {
            detail.GuiGe = ReturnProductPriceOptionDetail.Title;
        }
        // Reloads from disk first, so the merge works against the current customer's saved list
        // rather than whatever list was last in memory.
        SetDetailInfo();
        // isExit merges in place and reports a match; only new product and price pairs are
        // appended.
        if (!isExit(detail))
        {
            DetailInfo.Add(detail);
        }
        SaveToLocal();
        SetOrderNumebrTxt();
    }

    private void SetOrderNumebrTxt()
    {
        // The badge shows the summed quantity, or is empty at 0, and the order button is enabled
        // only when the list holds something.
        orderNumberText.text = DetailCount > 0 ? DetailCount.ToString() : string.Empty;
        orderBtn.interactable = DetailCount > 0;

        // 同时修改底部的
        if (UIManger.Instance.OpenPanel<ShowSingleProduct>() != null)
        {
            UIManger.Instance.OpenPanel<ShowSingleProduct>().orderNumberText.text = DetailCount > 0 ? DetailCount.ToString() : string.Empty;
            UIManger.Instance.OpenPanel<ShowSingleProduct>().orderBtn.interactable = DetailCount > 0;
        }
    }

    /// <summary>
    /// A line matches on both product ID and PriceID, so the same product at another price becomes
    /// a separate line. On a match the old entry is replaced by the new one with the quantities
    /// summed, e.g. 2 saved plus 3 added gives 5, and the newer price and description are kept.
    /// </summary>
    private bool isExit(DetailsInfo info)
    {
        bool isexit = false;
        if (DetailInfo.Count <= 0)
        {
            isexit = false;
        }
        else
        {
            for (int i = 0; i < DetailInfo.Count; i++)
            {
                if (DetailInfo[i].PriceID == info.PriceID && DetailInfo[i].ID == info.ID)
                {
                    int num = DetailInfo[i].count + info.count;
                    DetailInfo[i] = info;
                    DetailInfo[i].count = num;
                    isexit = true;
                    break;
                }
            }
        }
        return isexit;
    }

    /// <summary>
    /// Must be called before Open, because the ID is only requested while ItemData is null.
    /// </summary>
    public void InitItemData(string productIDs)
    {
        productIDS = productIDs;
    }

    public override void Open()
    {
        base.Open();
        // At -1, ReturnProductPrice stays null until an option or price is chosen in the popup.
        GetPriceID = -1;
        // listNode exists here because Init built the pool.
        for (int i = 0; i < listNode.Count; i++)
        {
            listNode[i].gameObject.SetActive(false);
        }

        orderBtn.interactable = !ZFTools.ChangeInputTxt(orderNumberText.text);

        // The detail is fetched only when no product is held. Close clears it, so each opening
        // after a close sends a new request.
        if (ItemData == null)
        {
            List<string> productIds = new List<string>();
            productIds.Add(productIDS);
            ZFTools.OpenLoadingPanel("正在加载");
            PCController.pcController.GetProductDetailController(productIds, DetailsCallBack);
        }
    }

    /// <summary>
    /// Takes the first product of a successful response that has records. A failure shows the
    /// response's error message for three seconds. The loading panel opened in Open is closed in
    /// both cases.
    /// </summary>
    private void DetailsCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.RecordCount > 0)
            {
                ItemData = data.Result.Products[0];
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// The HTML check comes first because IsContailsHtml switches panels. Attribute texts and price
    /// rows are filled only for the native panel, while the price range text is always set.
    /// </summary>
    private void UpdateItemData(ServiceResponseProductData data)
    {
        productID.text = data.ID.ToString();
        productName.text = data.Title;

        IsContailsHtml = data.ProductHtml;
        if (string.IsNullOrEmpty(IsContailsHtml))
        {
            ShowInfo = data;
            mBottomParent.parent.transform.localPosition = Vector3.one;
            // CreatePool returns false only when priceCellPrefab is missing, in which case no rows
            // are shown.
            if (CreatePool(data.Prices.Count))
            {
                for (int i = 0; i < data.Prices.Count; i++)
                {
                    listNode[i].gameObject.SetActive(true);
                    listNode[i].SetPriceDetail(data.Prices[i], data.Unit);
                }
            }
        }


        UpdatePriceRange(data.Prices);
    }

    /// <summary>
    /// Grows listNode to at least count rows, adding a PriceDetailNode when the prefab lacks one,
    /// then hides every row so callers show only the ones they fill. Returns false only when
    /// priceCellPrefab is unset.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (priceCellPrefab == null) return false;
        if (listNode == null)
        {
            listNode = new List<PriceDetailNode>();
        }
        for (int i = listNode.Count; i < count; i++)
        {
            GameObject priceCell = GameObject.Instantiate(priceCellPrefab);
            // The parent is set keeping the world position, so the scale is reset to one right
            // after.
            priceCell.transform.SetParent(mBottomParent, true);
            priceCell.transform.localScale = Vector3.one;
            PriceDetailNode node = priceCell.GetComponent<PriceDetailNode>();
            if (node == null)
            {
                node = priceCell.AddComponent<PriceDetailNode>();
            }
            listNode.Add(node);
        }

        for (int i = 0; i < listNode.Count; i++)
        {
            listNode[i].gameObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Write-only. It fills seven attribute texts and shows each only when its value is non-empty
    /// and PCController.CurrentRangeType allows it. Type 1 shows all seven; type 0 shows category,
    /// brand, series and material; any other type hides them all.
    /// </summary>
    private ServiceResponseProductData ShowInfo
    {
        set
        {
            int type = PCController.CurrentRangeType;
            mTitleTxt.text = string.Format("标题：{0}", value.Title);
            mTitleTxt.gameObject.SetActive(type == 1 && !string.IsNullOrEmpty(value.Title.Trim()));
            
            mSubTitleTxt.text = string.Format("副标题：{0}", value.Name);
            mSubTitleTxt.gameObject.SetActive(type == 1 && !string.IsNullOrEmpty(value.Name));
            string catetoryStr = string.Empty;
            // The category name comes from PCDatabase by CategoryID. An unknown category leaves
            // the string empty, which hides the line.
            if (PCDatabase.pcDatabase.GetProductCatogory(value.CategoryID) != null)
            {
                catetoryStr = PCDatabase.pcDatabase.GetProductCatogory(value.CategoryID).Value;
            }
            mCategoryTxt.text = string.Format("类别：{0}", catetoryStr);
            mCategoryTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(catetoryStr));
            
            
            mBrandTxt.text = string.Format("品牌：{0}", value.BrandName);
            mBrandTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(value.BrandName));
            
            mSeriesTxt.text = string.Format("系列：{0}", value.SeriesName);
            mSeriesTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(value.SeriesName));
            
            mStyleTxt.text = string.Format("风格：{0}", value.Style);
            mStyleTxt.gameObject.SetActive(type == 1 && !string.IsNullOrEmpty(value.Style));
            
            mMatCategroyTxt.text = string.Format("材质：{0}", value.Meterial);
            mMatCategroyTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(value.Meterial));
        }
    }


    /// <summary>
    /// Sorts the product's own price list in place by final price, so later reads of
    /// ItemData.Prices[0] get the cheapest entry. Example: 30, 10, 20 become 10, 20, 30 and the
    /// text reads ￥10～￥30. An empty list leaves the text unchanged.
    /// </summary>
    private void UpdatePriceRange(List<ServiceResponseProductPriceData> dataPrices)
    {
        if (dataPrices.Count <= 0) return;

        if (dataPrices.Count >= 2)
        {
            dataPrices.Sort(delegate (ServiceResponseProductPriceData a, ServiceResponseProductPriceData b) {
                return a.FinallyPrice.CompareTo(b.FinallyPrice);
            });
            priceText.text = string.Format("￥{0}～￥{1}", dataPrices[0].FinallyPrice, dataPrices[dataPrices.Count - 1].FinallyPrice);
        }
        else
        {
            priceText.text = string.Format("￥{0}", dataPrices[0].FinallyPrice);
        }
    }

    /// <summary>
    /// Adds one visible cell per image under contentImageParent. Cells whose URL is empty get no
    /// texture.
    /// </summary>
    private void UpdateImags(List<ServiceResponseProductImageData> images)
    {
        for (int i = 0; i < images.Count; i++)
        {
            GameObject imageCell = Instantiate(contentImagePrefab);
            imageCell.transform.SetParent(contentImageParent, true);
            imageCell.SetActive(true);
            imageCell.transform.localScale = Vector3.one;
            if (!string.IsNullOrEmpty(images[i].ImageUrl))
            {
                // Textures load in coroutines; Close stops any still pending.
                StartCoroutine(LoadTexture(images[i].ImageUrl, imageCell.transform.Find("RawImage").GetComponent<RawImage>()));
            }
        }
    }

    /// <summary>
    /// Assigns the downloaded texture only when the request finished without error. Otherwise the
    /// RawImage keeps whatever texture it had.
    /// </summary>
    IEnumerator LoadTexture(string url, RawImage image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D texture2D = www.texture;
            image.texture = texture2D;
        }
    }

    /// <summary>
    /// For each option group, builds a title and a grid container under priceParent, then one
    /// button for each option value whose PriceOptionID matches the group. Clearing
    /// selectButtonList does not destroy the older objects; DestroyPriceOptions does that on close.
    /// </summary>
    private void UpdatePriceOptions()
    {
        if (selectButtonList.Count > 0)
        {
            selectButtonList.Clear();
        }
        for (int i = 0; i < ItemData.PriceOptions.Count; i++)
        {
            ServiceResponseProductPriceOptionData itemOption = ItemData.PriceOptions[i];

            GameObject titlePrefabClone = Instantiate(titlePrefab);
            titlePrefabClone.name = itemOption.Title;
            titlePrefabClone.transform.localEulerAngles = Vector3.zero;
            titlePrefabClone.transform.localScale = Vector3.one;
            titlePrefabClone.GetComponent<Text>().text = itemOption.Title;
            titlePrefabClone.transform.SetParent(priceParent);

            GameObject setContentPrefabClone = Instantiate(setContentPrefab);

            // Display type 0 groups get small text cells with spacing; any other type gets larger
            // image cells.
            if (itemOption.DisplayType == 0)
            {
                setContentPrefabClone.GetComponent<GridLayoutGroup>().spacing = new Vector2(5, 8);
                setContentPrefabClone.GetComponent<GridLayoutGroup>().cellSize = new Vector2(120, 36);
            }
            else
            {
                setContentPrefabClone.GetComponent<GridLayoutGroup>().cellSize = new Vector2(90, 80);
            }

            setContentPrefabClone.name = itemOption.Title + "Panel";
            setContentPrefabClone.transform.localEulerAngles = Vector3.zero;
            setContentPrefabClone.transform.localScale = Vector3.one;
            setContentPrefabClone.transform.SetParent(priceParent);

            for (int j = 0; j < ItemData.PriceOptionDetails.Count; j++)
            {
                ServiceResponseProductPriceOptionDetailData itemOptionDetail = ItemData.PriceOptionDetails[j];

                if (itemOption.ID == itemOptionDetail.PriceOptionID)
                {
                    GameObject contentTitlePrefabClone = null;
                    if (itemOptionDetail.DisplayType == 0)
                    {
                        contentTitlePrefabClone = Instantiate(contentTitlePrefab);
                    }
                    else
                    {
                        contentTitlePrefabClone = Instantiate(contentPrefab);
                    }
                    if (itemOptionDetail.DisplayType == 0)
                    {
                        contentTitlePrefabClone.transform.GetComponentInChildren<Text>().fontSize = 17;
                    }
                    else
                    {
                        contentTitlePrefabClone.transform.GetComponentInChildren<Text>().fontSize = 12;
                    }
                    contentTitlePrefabClone.transform.GetComponentInChildren<Text>().color = Color.black;
                    contentTitlePrefabClone.name = itemOptionDetail.Title;
                    contentTitlePrefabClone.transform.localEulerAngles = Vector3.zero;
                    contentTitlePrefabClone.transform.localScale = Vector3.one;
                    contentTitlePrefabClone.transform.SetParent(setContentPrefabClone.transform);

                    PriceOptionButtonNode optionButton = contentTitlePrefabClone.GetComponent<PriceOptionButtonNode>();
                    if (optionButton == null)
                    {
                        optionButton = contentTitlePrefabClone.AddComponent<PriceOptionButtonNode>();
                    }


                    optionButton.priceOptionDetailData = itemOptionDetail;
                    // Enabled and selected states use mchoosedPrice as it stands. The first-button
                    // click that the order handler performs next refreshes them.
                    optionButton.GetComponent<Button>().interactable = CanChoosed(optionButton.priceOptionDetailData);
                    optionButton.SelectState = isChoosed(optionButton.priceOptionDetailData);

                    if (itemOptionDetail.DisplayType == 0)
                    {
                        optionButton.ContextTitle = itemOptionDetail.Title;
                    }
                    else
                    {
                        optionButton.ContextTitle = itemOptionDetail.Title;
                        // Image-type values also load their title image into the button as a
                        // sprite.
                        StartCoroutine(LoadSprite(itemOptionDetail.TitleImageURL, optionButton.ContentImage));
                    }

                    selectButtonList.Add(optionButton);

                    // Removing before adding keeps a single subscription if the same component is
                    // ever registered again.
                    optionButton.CallBack -= OptionButtonCallBack;
                    optionButton.CallBack += OptionButtonCallBack;
                }
            }
        }
    }

    /// <summary>
    /// Swaps the clicked value into the current combination to find the new mchoosedPrice, and sets
    /// GetPriceID from the first link row of the clicked value. Then it refreshes every button.
    /// When several prices share the clicked value, GetPriceID can name a different entry than
    /// mchoosedPrice. Exceptions are only logged, and the info panel is refreshed either way.
    /// </summary>
    private void OptionButtonCallBack(GameObject go)
    {
        PriceOptionButtonNode optionButton = go.GetComponent<PriceOptionButtonNode>();
        if (optionButton != null)
        {
            try
            {
                mchoosedPrice = changeChoosePrice(optionButton.priceOptionDetailData);
                GetPriceID = PriceID(optionButton.priceOptionDetailData);

                for (int i = 0; i < selectButtonList.Count; i++)
                {
                    selectButtonList[i].SelectState = isChoosed(selectButtonList[i].priceOptionDetailData);
                    selectButtonList[i].transform.GetComponent<Button>().interactable = CanChoosed(selectButtonList[i].priceOptionDetailData);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("singleItemErrorMessage:" + ex.Message);
            }
        }
        UpdateDetailInfoPanle();
    }

    /// <summary>
    /// Like LoadTexture, but wraps the texture in a sprite pivoted at its centre.
    /// </summary>
    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }

    /// <summary>
    /// ID of the price shown in the popup and saved with order lines: -1 after Open, 0 after the
    /// close button, otherwise a chosen price ID.
    /// </summary>
    private int GetPriceID { get; set; }

    /// <summary>
    /// Returns the PriceID of the first link row for the given option value, or 0 when no row links
    /// it.
    /// </summary>
    private int PriceID(ServiceResponseProductPriceOptionDetailData detaildata)
    {
        int result = 0;
        foreach (ServiceResponseProductPriceDetailData item in ItemData.PriceDetails)
        {
            if (item.PriceOptionDetailID == detaildata.ID)
            {
                result = item.PriceID;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Looked up anew on each read. Null when GetPriceID is negative or matches no entry.
    /// </summary>
    private ServiceResponseProductPriceData ReturnProductPrice
    {
        get
        {
            ServiceResponseProductPriceData data = null;
            if (GetPriceID < 0) return data;
            foreach (ServiceResponseProductPriceData item in ItemData.Prices)
            {
                if (item.ID == GetPriceID)
                {
                    data = item;
                    break;
                }
            }
            return data;
        }
    }

    /// <summary>
    /// Finds the first link row for GetPriceID and returns its option value. For a price linked to
    /// several values, only that first one is returned.
    /// </summary>
    private ServiceResponseProductPriceOptionDetailData ReturnProductPriceOptionDetail
    {
        get
        {
            ServiceResponseProductPriceOptionDetailData data = null;
            if (ItemData == null || GetPriceID < 0) return data;
            foreach (ServiceResponseProductPriceDetailData item in ItemData.PriceDetails)
            {
                if (item.PriceID == GetPriceID)
                {
                    foreach (ServiceResponseProductPriceOptionDetailData priceOptionDetail in ItemData.PriceOptionDetails)
                    {
                        if (priceOptionDetail.ID == item.PriceOptionDetailID)
                        {
                            data = priceOptionDetail;
                            break;
                        }
                    }
                    break;
                }
            }
            return data;
        }
    }

    /// <summary>
    /// 是否能选中当前BtnPriceOptionDetail
    /// </summary>
    /// <param name="BtnPriceOptionDetail"></param>
    /// <returns></returns>
    private bool CanChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        bool isCanChoose = false;
        List<int> priceOptiondetailIDList = PriceOptiondetailIDsByPrice(mchoosedPrice);
        List<ServiceResponseProductPriceOptionDetailData> priceOptionDetailList = PriceOptiondetailsByPriceOptiondetailIDs(priceOptiondetailIDList);
        for (int i = 0; i < priceOptionDetailList.Count; i++)
        {
            if (BtnPriceOptionDetail.PriceOptionID == priceOptionDetailList[i].PriceOptionID)
            {
                priceOptionDetailList[i] = BtnPriceOptionDetail;
            }
        }
        isCanChoose = PriceOptionDetailsIsInOnePriceGroup(priceOptionDetailList);
        return isCanChoose;
    }

    /// <summary>
    /// 当前BtnPriceOptionDetail是否被选中
    /// </summary>
    /// <param name="BtnPriceOptionDetail"></param>
    /// <returns></returns>
    private bool isChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        bool isSelect = false;
        List<int> priceOptiondetailIDList = PriceOptiondetailIDsByPrice(mchoosedPrice);
        for (int i = 0; i < priceOptiondetailIDList.Count; i++)
        {
            if (BtnPriceOptionDetail.ID == priceOptiondetailIDList[i])
            {
                isSelect = true;
                break;
            }
        }
        return isSelect;
    }

    /// <summary>
    /// 判断是否属于同一组价格
    /// </summary>
    /// <param name="tPriceOptionDetails">过滤掉同一属性</param>
    /// <returns></returns>
    private bool PriceOptionDetailsIsInOnePriceGroup(List<ServiceResponseProductPriceOptionDetailData> tPriceOptionDetails)
    {
        bool isInOneGroup = false;
        for (int i = 0; i < ItemData.Prices.Count; i++)
        {
            List<ServiceResponseProductPriceDetailData> priceDetailList = PriceDetailsByPrice(ItemData.Prices[i]);
            List<int> priceOptiondetailIDList = new List<int>();
            for (int j = 0; j < priceDetailList.Count; j++)
            {
                priceOptiondetailIDList.Add(priceDetailList[j].PriceOptionDetailID);
            }
            bool isContainer = true;
            for (int j = 0; j < tPriceOptionDetails.Count; j++)
            {
                if (!priceOptiondetailIDList.Contains(tPriceOptionDetails[j].ID))
                {
                    isContainer = false;
                    break;
                }
            }
            isInOneGroup = isContainer;
            if (isInOneGroup)
            {
                break;
            }
        }
        return isInOneGroup;
    }

    /// <summary>
    /// 根据Price获取详情组合
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    private List<ServiceResponseProductPriceDetailData> PriceDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<ServiceResponseProductPriceDetailData> priceDetails = new List<ServiceResponseProductPriceDetailData>();
        for (int i = 0; i < ItemData.PriceDetails.Count; i++)
        {
            if (tPrice.ID == ItemData.PriceDetails[i].PriceID)
            {
                priceDetails.Add(ItemData.PriceDetails[i]);
            }
        }
        return priceDetails;
    }

    /// <summary>
    /// 根据price获取详情ID组合
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    private List<int> PriceOptiondetailIDsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<int> priceOptiondetailIDs = new List<int>();
        for (int i = 0; i < ItemData.PriceDetails.Count; i++)
        {
            if (tPrice.ID == ItemData.PriceDetails[i].PriceID)
            {
                priceOptiondetailIDs.Add(ItemData.PriceDetails[i].PriceOptionDetailID);
            }
        }
        return priceOptiondetailIDs;
    }

    /// <summary>
    /// 根据price详情ID组合获取详情组合
    /// </summary>
    /// <param name="PriceOptiondetailIDs"></param>
    /// <returns></returns>
    private List<ServiceResponseProductPriceOptionDetailData> PriceOptiondetailsByPriceOptiondetailIDs(List<int> PriceOptiondetailIDs)
    {
        List<ServiceResponseProductPriceOptionDetailData> priceoptiondetailIDList = new List<ServiceResponseProductPriceOptionDetailData>();
        for (int i = 0; i < ItemData.PriceOptionDetails.Count; i++)
        {
            for (int j = 0; j < PriceOptiondetailIDs.Count; j++)
            {
                if (PriceOptiondetailIDs[j] == ItemData.PriceOptionDetails[i].ID)
                {
                    priceoptiondetailIDList.Add(ItemData.PriceOptionDetails[i]);
                }
            }
        }
        return priceoptiondetailIDList;
    }

    /// <summary>
    /// 通过 Price 获取 PriceOptionDetail
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    private List<ServiceResponseProductPriceOptionDetailData> ProductPriceOptionDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<ServiceResponseProductPriceDetailData> priceDetails = PriceDetailsByPrice(tPrice);
        List<int> optiondetailIDs = new List<int>();
        for (int i = 0; i < priceDetails.Count; i++)
        {
            optiondetailIDs.Add(priceDetails[i].PriceOptionDetailID);
        }
        return PriceOptiondetailsByPriceOptiondetailIDs(optiondetailIDs);
    }

    /// <summary>
    /// 根据PriceOptionDetails组合获取price
    /// </summary>
    /// <param name="PriceOptionDetails"></param>
    /// <param name="btnCanChoosedOptionDetail">保证 btnCanChoosedOptionDetail 存在于所有返回的数组集合当中</param>
    /// <returns></returns>
    private ServiceResponseProductPriceData PriceByProductPriceOptionDetails(List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, ServiceResponseProductPriceOptionDetailData btnCanChoosedOptionDetail)
    {

        ServiceResponseProductPriceData result = null;
        ServiceResponseProductPriceData tempPrice = null;

        bool isEqual = false;
        if (PriceOptionDetails.Count == ItemData.PriceOptions.Count)
        {
            ServiceResponseProductPriceData itemPrice = null;
            for (int i = 0; i < ItemData.Prices.Count; i++)
            {
                itemPrice = ItemData.Prices[i];
                List<ServiceResponseProductPriceDetailData> priceData = PriceDetailsByPrice(itemPrice);
                List<int> priceOptiondetailIDs = new List<int>();
                for (int j = 0; j < priceData.Count; j++)
                {
                    ServiceResponseProductPriceDetailData prDt = priceData[j];
                    priceOptiondetailIDs.Add(priceData[j].PriceOptionDetailID);
                    if (prDt.PriceOptionDetailID == btnCanChoosedOptionDetail.ID)
                    {
                        tempPrice = itemPrice;
                    }
                }

                bool isContainer = true;
                for (int j = 0; j < PriceOptionDetails.Count; j++)
                {
                    if (!priceOptiondetailIDs.Contains(PriceOptionDetails[j].ID))
                    {
                        isContainer = false;
                        break;
                    }
                }
                isEqual = isContainer;
                if (isEqual)
                {
                    result = itemPrice;
                    break;
                }
                result = tempPrice;
            }
        }
        return result;
    }

    /// <summary>
    /// 改变mchoosedPrice
    /// </summary>
    /// <param name="btnCanChoosedPriceOptionDetail"></param>
    /// <returns></returns>
    private ServiceResponseProductPriceData changeChoosePrice(ServiceResponseProductPriceOptionDetailData btnCanChoosedPriceOptionDetail)
    {
        List<ServiceResponseProductPriceOptionDetailData> priceOptionDetails = ProductPriceOptionDetailsByPrice(mchoosedPrice);
        for (int i = 0; i < priceOptionDetails.Count; i++)
        {
            if (btnCanChoosedPriceOptionDetail.PriceOptionID == priceOptionDetails[i].PriceOptionID)
            {
                priceOptionDetails[i] = btnCanChoosedPriceOptionDetail;
            }
        }
        return PriceByProductPriceOptionDetails(priceOptionDetails, btnCanChoosedPriceOptionDetail);
    }


    public List<DetailsInfo> DetailInfo
    {
        get
        {
            return detailInfo;
        }

        set
        {
            detailInfo = value;
        }
    }

    /// <summary>
    /// Sum of quantities, not the number of lines: entries with 2 and 3 give 5.
    /// </summary>
    public int DetailCount
    {
        get
        {
            int count = 0;
            if (DetailInfo != null)
            {
                foreach (DetailsInfo item in DetailInfo)
                {
                    count += item.count;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Public entry that loads the current customer's saved list and updates both badges. Does
    /// nothing when no file exists.
    /// </summary>
    public void ResetProductInfo()
    {
        //获取本地的项目
        if (!string.IsNullOrEmpty(ExitSingleItem))
        {
            WriteData json = LitJson.JsonMapper.ToObject<WriteData>(ExitSingleItem);
            DetailInfo = json.info;
            SetOrderNumebrTxt();
        }
    }

    /// <summary>
    /// Parses the stored customer JSON on every read and caches it in selectClientData. Its GUID
    /// names the order file.
    /// </summary>
    string GUID
    {
        get
        {
            selectClientData = LitJson.JsonMapper.ToObject<ClientsResponseData>(ZFTools.GetSingleItemClientJsonStr());
            return selectClientData.GUID;
        }
    }

    private ClientsResponseData selectClientData;

    /// <summary>
    /// With an existing file, its other fields are kept and only the line list is replaced. Without
    /// one, a new record takes its image from the first line and gets a fresh random GUID, separate
    /// from the customer GUID in the file name.
    /// </summary>
    public string AssembleData
    {
        get
        {
            WriteData json = null;
            if (!string.IsNullOrEmpty(ExitSingleItem))
            {
                json = LitJson.JsonMapper.ToObject<WriteData>(ExitSingleItem);
                json.info = DetailInfo;

            }
            else
            {
                json = new WriteData();
                json.info = DetailInfo;
                json.ImageUrl = DetailInfo[0].imageurl;
                json.GUID = System.Guid.NewGuid().ToString();
            }
            return LitJson.JsonMapper.ToJson(json);
        }
    }

    /// <summary>
    /// 保存到本地（JSON格式）
    /// </summary>
    private void SaveToLocal()
    {
        // One file per customer under ZFTools.GeneralPath. The directory is created when absent,
        // and the file is fully rewritten with UTF-8 JSON.
        string filePath = ZFTools.GeneralPath + "/" + GUID + ".txt";

        if (System.IO.Directory.Exists(ZFTools.GeneralPath) == false)
        {
            System.IO.Directory.CreateDirectory(ZFTools.GeneralPath);
        }
        if (System.IO.File.Exists(filePath))
        {
            byte[] contentBytes = Encoding.UTF8.GetBytes(AssembleData);
            System.IO.File.WriteAllBytes(filePath, contentBytes);
        }
        else
        {
            System.IO.FileInfo file = new System.IO.FileInfo(filePath);
            byte[] contentBytes = Encoding.UTF8.GetBytes(AssembleData);
            System.IO.File.WriteAllBytes(filePath, contentBytes);
        }
    }

    /// <summary>
    /// Path of the current customer's order file, or empty when that customer has no GUID.
    /// </summary>
    public string TxtPath
    {
        get
        {
            if (string.IsNullOrEmpty(GUID))
            {
                return "";
            }
            else
            {
                return ZFTools.GeneralPath + "/" + GUID + ".txt";
            }
        }
    }

    /// <summary>
    /// The file's text, read afresh on each access, or empty when there is no GUID or no file.
    /// </summary>
    public string ExitSingleItem
    {
        get
        {
            if (string.IsNullOrEmpty(GUID))
            {
                return "";
            }
            else
            {
                if (System.IO.File.Exists(TxtPath))
                {
                    return System.IO.File.ReadAllText(TxtPath, Encoding.UTF8);
                }
                else
                {
                    return "";
                }
            }
        }
    }

    /// <summary>
    /// Makes DetailInfo match the current customer's file, clearing the list when there is none.
    /// </summary>
    private void SetDetailInfo()
    {
        if (!string.IsNullOrEmpty(ExitSingleItem))
        {
            WriteData writeData = LitJson.JsonMapper.ToObject<WriteData>(ExitSingleItem);
            DetailInfo = writeData.info;
        }
        else
        {
            DetailInfo.Clear();
        }
    }

    /// <summary>
    /// Reads the file at TxtPath as UTF-8, or returns an empty string when it is absent.
    /// </summary>
    private string ReadSaveData()
    {
        if (System.IO.File.Exists(TxtPath))
        {
            return System.IO.File.ReadAllText(TxtPath, Encoding.UTF8);
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Stops pending image loads, drops the product so the next Open fetches again, and clears the
    /// image cells through the ProductImages setter. GetPriceID and the option objects are reset
    /// only by the close button.
    /// </summary>
    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        itemData = null;
        if (ProductImages != null && ProductImages.Count > 0)
        {
            ProductImages = null;
        }
    }
}
