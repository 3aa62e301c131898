/*
 * Shows one house-layout solution: paged images, a favourite toggle, a product list, and buttons
 * to open it in 3D. Initialize stores the response and registers one cache key per image. Open
 * then downloads the images and fills pooled product rows. Downloads land in insetsTextureList,
 * and PageIndex renders whichever page is current from that cache. Initialize must run before
 * Open, since Open reads imagesList and Result. Close clears both caches, stops downloads and
 * hides the rows while keeping them for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewSolutionsDetailsPanel : UIView
{
    public Button closeBtn, to3DBtn, favrioutnBtn, editorBtn, saveAsBtn;
    public RawImage solutionImage;
    public Button leftBtn, rightBtn;
    public GameObject furPrefab;
    public Button showImageBtn;
    public Transform parent;
    public Text pageText;
    public GameObject editOrSaveGame;
    public GameObject mask;

    /// <summary>
    /// Set by Initialize from Result.Images; its length becomes PageCount.
    /// </summary>
    public List<BuildingImages> imagesList;

    /// <summary>
    /// Keyed by TextureKey. A key holding null means the image is registered but not yet
    /// downloaded, and the page then shows the mask. Cleared in Close.
    /// </summary>
    Dictionary<string, Texture2D> insetsTextureList = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Product thumbnail URLs that Close asks UnityDownloadTexture to release.
    /// </summary>
    List<string> loadedSmallImage = new List<string>();

    int solutionID;

    string jsonValue;

    GetHouseLayoutSolutionDetailReponseData Result { get; set; }

    List<ProductNode> _nodeList;

    bool editorState;

    public Sprite favrioutSprite, unFavrioutSprite;

    bool detailOrHouse;

    Image favrioutImage;
    /// <summary>
    /// Looked up from the favourite button on first use and cached after that.
    /// </summary>
    public Image FavrioutImage
    {
        get
        {
            if (favrioutImage == null)
            {
                favrioutImage = favrioutnBtn.GetComponent<Image>();
            }
            return favrioutImage;
        }
    }

    int pageIndex;

    /// <summary>
    /// The setter clears the shown texture, clamps the value, updates the arrows and the page
    /// label, and then shows the cached texture for that page if it has a key.
    /// </summary>
    public int PageIndex
    {
        get { return pageIndex; }
        private set
        {
            solutionImage.texture = null;
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 0)
            {
                value = 0;
            }
            // With PageCount 3 and value 1, both arrows show and the label reads "2/3". With value
            // 2 the right arrow hides.
            ButtonState(value > 0, value + 1 < PageCount);
            pageIndex = value;
            TempIndex = value;
            pageText.text = string.Format("{0}/{1}", value + 1, PageCount);
            if (imagesList.Count > 0)
            {
                // A page whose image is still null shows the mask. GetSmallTextrue sets PageIndex
                // again once the texture arrives, which redraws the page.
                if (imagesList.Count > value && insetsTextureList.ContainsKey(TextureKey(imagesList[value])))
                {
                    if (insetsTextureList[TextureKey(imagesList[value])] == null)
                    {
                        mask.SetActive(true);
                    }
                    else
                    {
                        mask.SetActive(false);
                    }
                    solutionImage.texture = insetsTextureList[TextureKey(imagesList[value])];
                }
            }
            else
            {
                // With no images the label reads "0/0" and no mask is shown.
                pageText.text = string.Format("{0}/{1}", 0, PageCount); mask.SetActive(false);
            }
        }
    }

    public int PageCount;

    bool favrioutSate;

	/// <summary>
	/// The setter returns early when the value is unchanged. Otherwise it sends the new state
	/// through ZFTools.RoomSolutionState for Result.GUID. The sprite changes only when the callback
	/// reports success, while the stored flag changes at once.
	/// </summary>
	public bool FavrioutState
	{
        get { return favrioutSate; }
        private set
        {
            if (value == favrioutSate)
            {
                return;
            }
            ZFTools.RoomSolutionState(value, Result.GUID, (succeeded) => {
                if (succeeded)
                {
                    FavrioutImage.sprite = value ? favrioutSprite : unFavrioutSprite;
                }
                else
                {
                    return;
                }
            });
            favrioutSate = value;
        }
    }

    /// <summary>
    /// The 3D button only toggles the edit and save-as buttons; those two open the design in mode 0
    /// or 1. Three product rows are pooled up front.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        to3DBtn.onClick.AddListener(() =>
        {
            editorState = !editorState;
            editOrSaveGame.SetActive(editorState);
        });
        editorBtn.onClick.AddListener(()=> { To3DScenceClick(0); });
        saveAsBtn.onClick.AddListener(()=> { To3DScenceClick(1); });

        favrioutnBtn.onClick.AddListener(() => { FavrioutState = !FavrioutState; });

        leftBtn.onClick.AddListener(() => { PageIndex--; });
        rightBtn.onClick.AddListener(() => { PageIndex++; });

        showImageBtn.onClick.AddListener(SingleImageClick);

        editorState = false;
        editOrSaveGame.SetActive(editorState);

        CreatePool(3);
        mask.SetActive(false);
    }

    /// <summary>
    /// A null result is ignored and the earlier state is kept. Errors while registering images are
    /// logged, and the panel still resets to page 0.
    /// </summary>
    public void Initialize(GetHouseLayoutSolutionDetailReponseData result, int id,bool state)
    {
        if (result == null)
        {
            return;
        }
        // The backing field is set directly so that the FavrioutState setter does not send a
        // request.
        FavrioutImage.sprite = result.IsCustomerFavourite ? favrioutSprite : unFavrioutSprite;
        favrioutSate = result.IsCustomerFavourite;
        detailOrHouse = state;
        Result = result;
        FavrioutImage.sprite = result.IsCustomerFavourite ? favrioutSprite : unFavrioutSprite;
        try
        {
            imagesList = Result.Images;
            PageCount = imagesList.Count;
            if (result.Images.Count > 0)
            {
                for (int i = 0; i < imagesList.Count; i++)
                {
                    // Entries with an empty ImageURL get no key, so their pages show neither a
                    // texture nor the mask. Type 5 images are keyed by their small URL.
                    if (!string.IsNullOrEmpty(imagesList[i].ImageURL) && !insetsTextureList.ContainsKey(imagesList[i].ImageURL))
                    {
                        if (imagesList[i].Type != 5)
                        {
                            insetsTextureList.Add(imagesList[i].ImageURL, null);
                        }
                        else 
                        {
                            if (!string.IsNullOrEmpty(imagesList[i].SmallImageURL))
                            {
                                insetsTextureList.Add(imagesList[i].SmallImageURL, null);
                            }
                        }
                    }
                }
            }
            PCDatabase.pcDatabase.InsertLocation(result.SolutionArea);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
        // Runs after the keys are registered, so the first page can find its key and show the
        // mask.
        PageIndex = 0;
        solutionID = id;
    }

    /// <summary>
    /// The downloaded texture is stored only when its URL is a registered key that still holds
    /// null. Downloads for unregistered URLs are discarded, and the first texture to arrive is
    /// kept. Afterwards the current page is redrawn if its texture is now present.
    /// </summary>
    IEnumerator GetSmallTextrue(string url)
    {

        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D tempTexture = www.texture;
            if (insetsTextureList.ContainsKey(url))
            {
                if (insetsTextureList[url] == null)
                {
                    insetsTextureList[url] = tempTexture;
                }
            }
            if (insetsTextureList.ContainsKey(TextureKey(imagesList[PageIndex])))
            {
                if (insetsTextureList[TextureKey(imagesList[PageIndex])] != null)
                {
                    if (TempIndex == PageIndex)
                    {
                        PageIndex = TempIndex;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the loading panel left from the request, then starts a download for each image whose
    /// ImageURL is not empty.
    /// </summary>
    public override void Open()
    {
        base.Open();
        ZFTools.CloseLoadingPanel();
        if (imagesList.Count > 0 && imagesList != null)
        {
            for (int i = 0; i < imagesList.Count; i++)
            {
                if (!string.IsNullOrEmpty(imagesList[i].ImageURL) && gameObject.activeSelf)
                {
                    if (imagesList[i].Type != 5)
                    {
                        StartCoroutine(GetSmallTextrue(imagesList[i].ImageURL));
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(imagesList[i].SmallImageURL))
                        {
                            Debug.Log(imagesList[i].SmallImageURL);
                        }
                    }
                    StartCoroutine(GetSmallTextrue(imagesList[i].SmallImageURL));
                }
            }
        }
        // CreatePool grows the pool to the product count and hides every row; the loop then shows
        // one row per product. With 5 products and 3 pooled rows, rows "3" and "4" are created.
        if (CreatePool(Result.Products.Count))
        {
            if(Result.Products.Count > 0)
            {
                for (int i = 0; i < Result.Products.Count; i++)
                {
                    _nodeList[i].item.SetActive(true);
                    // ProductID 12 with name "Sofa" gives "[12]Sofa". The info line joins ID,
                    // price ID and name with dashes, followed by the count.
                    _nodeList[i].topText.text = string.Format("[{0}]{1}", Result.Products[i].ProductID, Result.Products[i].Product.Name);
                    _nodeList[i].infoText.text = string.Format("{0}-{1}-{2} ", Result.Products[i].ProductID, Result.Products[i].PriceID, Result.Products[i].Product.Name)
                        + string.Format("数量{0}", Result.Products[i].Count);
                    if (gameObject.activeSelf)
                    {
                        if (!loadedSmallImage.Contains(Result.Products[i].Product.SmallImageURL))
                        {
                            // The URL is recorded so that Close can release it.
                            loadedSmallImage.Add(Result.Products[i].Product.SmallImageURL);
                        }
                        UnityDownloadTexture.unityDownloadTexture.DownloadTextureByURL(Result.Products[i].Product.SmallImageURL, _nodeList[i].image.gameObject, downloadTextureByURLCallback);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Errors, destroyed targets and targets without an Image are ignored. The sprite covers the
    /// whole texture with a centred pivot.
    /// </summary>
    void downloadTextureByURLCallback(string url, bool isError, Texture2D tex, GameObject textureGObj)
    {
        if (isError == false && textureGObj != null && textureGObj.GetComponent<Image>() != null)
        {
            Sprite image = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            textureGObj.GetComponent<Image>().sprite = image;
        }
    }

    /// <summary>
    /// Passes the stored result and solution ID together with the mode: 0 from the edit button, 1
    /// from save-as.
    /// </summary>
    void To3DScenceClick(int stateID)
    {
        PCController.pcController.OpenExistingDesign(Result, solutionID, stateID);
    }

    /// <summary>
    /// Does nothing when the current page has no cache key. Otherwise it opens the full-image panel
    /// with the page's identifiers and the cached texture, which is null if the download has not
    /// finished.
    /// </summary>
    void SingleImageClick()
    {
        if (!insetsTextureList.ContainsKey(TextureKey(imagesList[pageIndex])))
        {
            return;
        }
        string ImageURL = imagesList[pageIndex].ImageURL;
        string RoomGUID = imagesList[pageIndex].RoomGUID;
        string ImageGUID = imagesList[pageIndex].GUID;
        string SolutionGUID = Result.SummaryItem.SolutionGUID;
        int state = imagesList[pageIndex].Type;
        Texture2D tempTex = null;
        if (insetsTextureList[TextureKey(imagesList[pageIndex])] != null)
        {
            tempTex = insetsTextureList[TextureKey(imagesList[pageIndex])];
        }
        LoadSolutionImagePanel tempPanel = UIManger.Instance.OpenPanel<LoadSolutionImagePanel>();
        tempPanel.Open();
        tempPanel.ViewFullImage(ImageURL, RoomGUID, SolutionGUID, ImageGUID, state,tempTex);
    }

    /// <summary>
    /// A type 5 image uses SmallImageURL and every other type uses ImageURL; a null URL becomes an
    /// empty string.
    /// </summary>
    string TextureKey(BuildingImages image)
    {
        return (image.Type == 5 ? image.SmallImageURL : image.ImageURL) ?? string.Empty;
    }

    void ButtonState(bool left, bool right)
    {
        leftBtn.gameObject.SetActive(left);
        rightBtn.gameObject.SetActive(right);
    }

    /// <summary>
    /// Holds references to one pooled row and to its children TopText, Text and Image.
    /// </summary>
    public class ProductNode
    {
        public GameObject item;
        public Image image;
        public Text topText;
        public Text infoText;
    }

    /// <summary>
    /// Stopping the coroutines keeps pending downloads from writing into the cleared cache. The
    /// rows are hidden but kept for the next Open.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (insetsTextureList.Count > 0 && insetsTextureList != null)
        {
            insetsTextureList.Clear();
        }
        if (loadedSmallImage.Count > 0)
        {
            foreach (string item in loadedSmallImage)
            {
                UnityDownloadTexture.unityDownloadTexture.clearTextureByURL(item);
            }
            loadedSmallImage.Clear();
        }
        Resources.UnloadUnusedAssets();
        if (pageIndex != 0)
        {
            pageIndex = 0;
        }
        StopAllCoroutines();
        editOrSaveGame.SetActive(false);
        TempIndex = 0;
        PageCount = 0;
        if (_nodeList != null)
        {
            foreach (var item in _nodeList)
            {
                item.item.SetActive(false);
            }
        }
    }

    #region productList

    /// <summary>
    /// Returns false without a prefab. It only adds the rows missing beyond the current count and
    /// never removes any. Every row, old or new, ends up hidden.
    /// </summary>
    bool CreatePool(int count)
    {
        if (furPrefab == null)
            return false;

        if (_nodeList == null)
        {
            _nodeList = new List<ProductNode>();
        }

        for (int i = _nodeList.Count; i < count; i++)
        {
            GameObject _go = Instantiate(furPrefab);
            _go.name = i.ToString();
            _go.transform.localEulerAngles = Vector3.zero;
            _go.transform.localScale = Vector3.one;
            _go.transform.SetParent(parent);
            ProductNode _node = new ProductNode();
            _node.item = _go;
            _node.topText =  _go.transform.Find("TopText").GetComponent<Text>();
            _node.infoText = _go.transform.Find("Text").GetComponent<Text>();
            _node.image = _go.transform.Find("Image").GetComponent<Image>();
            _nodeList.Add(_node);
        }
        for (int i = 0; i < _nodeList.Count; i++)
        {
            _nodeList[i].item.SetActive(false);
        }
        return true;
    }

    #endregion

    public Texture2D defalutTex;

    /// <summary>
    /// Set together with pageIndex in the PageIndex setter and reset to 0 in Close. GetSmallTextrue
    /// compares it with PageIndex before redrawing.
    /// </summary>
    int TempIndex;
}
