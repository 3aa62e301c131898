/*
 * Runs a panel for changing the materials of a small model. The panel has a list of part rows, one
 * pooled row per MiniModelMaterialData. It also has a paged grid of library materials, fetched by
 * category, and controls for the material's angle, offset and size. Open reads the current
 * product, fills the part rows through CreateMat, which selects part 0, and then loads a category:
 * either the one remembered in tempCategoryID or the first one the server or cache returns.
 * LoadMaterails fetches page Index; CreateMaterials builds tiles and queues any thumbnail missing
 * from the disk cache for LoadSolutionImage. Clicking a tile applies that material to the selected
 * part through miniModelChangMaterial, and every size or angle command passes through FineTurning.
 * Initialize must run once before Open, because it wires all listeners and builds the first pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MiniModelMaterialPanel : MonoBehaviour
{
    /// <summary>
    /// One row of the part list, tying a pooled GameObject to its widgets and to the part data it
    /// currently shows.
    /// </summary>
    private class MiniNode
    {
        public GameObject item;
        public Text nameTitle;
        public RawImage image;
        public MiniModelMaterialData MiniData;
        public Image bgImage;

        public Color BgColor
        {
            set { this.bgImage.color = value; }
        }

        public Color Imagecolor
        {
            set { this.image.color = value; }
        }

        public Color titleColor
        {
            set { this.nameTitle.color = value; }
        }

        private bool state = false;

        /// <summary>
        /// Write-only: a selected row gets the green background and a white title, any other row a
        /// white background and a black title. The selected index itself is kept in leftMatIndex.
        /// </summary>
        public bool State
        {
            set
            {
                if (value)
                {
                    this.BgColor = textGreenColor;
                    this.titleColor = Color.white;
                }
                else
                {
                    this.BgColor = Color.white;
                    this.titleColor = Color.black;
                }
            }
        }
    }

    public Button closeBtn;
    public Button sureBtn;
    public DragRotationProduct dragRotation;
    public Button categroyBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    [Tooltip("-90")]
    public Button minusNinetyBtn;
    [Tooltip("0")]
    public Button zeroBtn;
    [Tooltip("180")]
    public Button hEightdegressBtn;
    [Tooltip("90")]
    public Button nineDegressBtn;

    public InputField lengthInput;
    public InputField widthInput;
    public Slider lengthSlider;
    public Slider widthSllider;
    public Toggle lockToggle;


    /// <summary>
    /// Full-scale sizes filled by CaculateTextureWidthAndHeight; slider values are fractions of
    /// them, so slider 0.5 with defaultLength 2000 stands for 1000.
    /// </summary>
    private int defaultLength;
    private int defaultWidth;
    /// <summary>
    /// Mirrors lockToggle; while true, width and length move together by the ratio in percent.
    /// </summary>
    private bool isLock;

    /// <summary>
    /// Current material size read by CaculateTextureWidthAndHeight; height is what the length input
    /// shows.
    /// </summary>
    private int width;
    private int height;

    public Button resetBtn;
    public Transform matTransParent;
    public GameObject matPrefab;
    /// <summary>
    /// Part-row pool; it only grows, and rows beyond the current data count stay inactive.
    /// </summary>
    List<MiniNode> miniNode;

    public GameObject categoryBtnPrefab;
    public Transform categoryParent;
    /// <summary>
    /// Category-button pool; each button's GameObject name is its index here, which
    /// ClcikCategroyBtn parses back.
    /// </summary>
    List<CategoryBtnNode> categoryNode;

    class CategoryBtnNode
    {
        public GameObject item;
        public int categoryId;
        public Text titleText;
    }

    /// <summary>
    /// One library tile; its GameObject name is the library material ID, which GetSolutionData and
    /// ClickMaterialBg match on.
    /// </summary>
    class MaterialsNode
    {
        public GameObject item;
        public Image imageCover;
        public MaterialLibraryData libraryData;
        public Image image;
    }

    public GameObject mMaterailsLibrary;
    public GameObject mCategoryLibrary;

    public GameObject materialPrefab;
    public Transform materialParent;
    public ScrollRect rect;
    public Button completeBtn;

    /// <summary>
    /// Width-to-length ratio taken when the lock is switched on, e.g. width 500 and length 1000
    /// give 0.5.
    /// </summary>
    float percent = 0;
    /// <summary>
    /// One-based page number sent to personGetMaterials; reset to 1 by Open and by a category
    /// click, raised by Offset.
    /// </summary>
    int Index = 1;

    /// <summary>
    /// Filled by ProductData from the currently chosen product; LoadProductOrMaterails compares
    /// CompanyID and CanSell with the logged-in user.
    /// </summary>
    public long? productID = null;
    public int CompanyID = 0;
    private bool CanSell = false;
    /// <summary>
    /// Category last picked in the list; a value above 0 makes Open reload it instead of asking for
    /// the first category.
    /// </summary>
    public int tempCategoryID = -1;
    public Text TopText;
    Image categoryImage;
    /// <summary>
    /// Lazily cached Image of categroyBtn, fetched on first access.
    /// </summary>
    public Image CategroyImage {
        get {
            if (categoryImage == null) {
                categoryImage = categroyBtn.GetComponent<Image>();
            }
            return categoryImage;
        }
    }
    Text categoryTxt;
    /// <summary>
    /// Lazily cached label of categroyBtn; FirstOpenMiniPanel, CategroysCallBack and
    /// ClcikCategroyBtn write the category name into it.
    /// </summary>
    public Text CategroyTxt
    {
        get
        {
            if (categoryTxt == null) {
                categoryTxt = categroyBtn.GetComponentInChildren<Text>();
            }
            return categoryTxt;
        }
    }

    Image categroySelectImage;
    public Image CategorySelectImage
    {
        get
        {
            if (categroySelectImage == null)
            {
                // Looks up a child named "Image" under categroyBtn and caches its Image.
                categroySelectImage = categroyBtn.transform.Find("Image").GetComponent<Image>();
            }
            return categroySelectImage;
        }
    }
    bool categoryBtnState=false;
    /// <summary>
    /// True shows the category list and refreshes it through GetCategory while hiding the material
    /// grid; false does the reverse.
    /// </summary>
    public bool CategroyBtnState
    {
        get
        {
            return categoryBtnState;
        }
        set
        {
            if (value) {
                GetCategory();
            }
            mMaterailsLibrary.SetActive(!value);
            mCategoryLibrary.SetActive(value);
            categoryBtnState = value;
        }
    }

    /// <summary>
    /// Finds the room product record by the name of currentChooseProduct, then looks up product
    /// info keyed by that product's numeric ID. When no record is found the previous productID,
    /// CompanyID and CanSell stay as they were.
    /// </summary>
    public void ProductData() {
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
        if (dto != null) {
            Dictionary<int, Products> productInfo;
            CSencesController.Instance.GetProductInfoByProducts(dto.productID, out productInfo);
            if (productInfo.Count > 0) {
                Products Product = productInfo[int.Parse(dto.productID)];
                productID = long.Parse(Product.ID);
                CompanyID = Product.ProductCompanyID;
                CanSell = Product.CanSell;
            }
        }
    }

    /// <summary>
    /// Parses the stored login JSON on every read and returns null when none is stored;
    /// LoadProductOrMaterails reads it up to twice.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData {
        get {
        string jsonData = ZFTools.GetLoginD3UserDataJsonStr();
        if (string.IsNullOrEmpty(jsonData)) return null;
        return JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(jsonData);}
    }

    /// <summary>
    /// 是否为 工厂人员调用工厂材质
    /// </summary>
    public bool LoadProductOrMaterails
    {
        // True only when the logged-in user's CompanyID equals the product's company and the
        // product can be sold; Open uses it to pick the header text.
        get {
            bool orNot = false;
            if (D3UserData == null) return orNot;
            if (D3UserData.CompanyID == CompanyID && CanSell) {
                orNot = true;
            }
            return orNot; 
        }
    }
    /// <summary>
    /// Wires every listener, so each extra call would add them again. CreatePool(10) builds ten
    /// part rows ahead of time, and the three prefabs are hidden because they only serve as
    /// templates.
    /// </summary>
    public void Initialize()
    {
        enterLengthSlider = false;
        enterLengthSlider = false;
        CreatePool(10);
        matPrefab.SetActive(false);
        categoryBtnPrefab.SetActive(false);
        materialPrefab.SetActive(false);
        CategorySelectImage.gameObject.SetActive(true);
        // Angles from dragging the knob go through RotationHandle, so a drag sends the same angle
        // command as the preset buttons.
        if (this.dragRotation != null)
            this.dragRotation.RotationAngleHandle += this.RotationHandle;
        // Each preset button both applies the angle to the material and turns the knob to match,
        // so the two stay in step.
        this.minusNinetyBtn.onClick.AddListener(() =>
        {
            RotationHandle(-90f);
            SetDragRotationEluer(-90f);
        });
        this.zeroBtn.onClick.AddListener(() => {
            SetDragRotationEluer(0f);
            RotationHandle(0f);
        });
        this.hEightdegressBtn.onClick.AddListener(() =>
        {
            RotationHandle(180f);
            SetDragRotationEluer(180f);
        });
        this.nineDegressBtn.onClick.AddListener(() =>
        {
            RotationHandle(90f);
            SetDragRotationEluer(90f);
        });
        // The nudge buttons send "1_" commands whose second or third field is plus or minus 0.5.
        this.upBtn.onClick.AddListener(() =>
         {
             FineTurning("1_0.5_0");
         });
        this.downBtn.onClick.AddListener(() =>
        {
            FineTurning("1_-0.5_0");
        });
        this.leftBtn.onClick.AddListener(() =>
        {
            FineTurning("1_0_0.5");
        });
        this.rightBtn.onClick.AddListener(() =>
        {
            FineTurning("1_0_-0.5");
        });

        // Scrolling the material grid drives paging through Offset.
        this.rect.onValueChanged.AddListener(Offset);
        // The ratio is read from the input texts at the moment of locking, e.g. width "600" and
        // length "1200" give percent 0.5; double.Parse throws when either text is not a number.
        this.lockToggle.onValueChanged.AddListener((bool n) => {
            isLock = n;
            if (n) {
                percent =(float)(double.Parse(this.widthInput.text) / double.Parse(this.lengthInput.text));
            }
        });

        // When locked, the width slider follows the length slider. With value 1, defaultLength
        // 1000 and percent 0.5, lengthValue is 1000 and the width slider becomes 500 /
        // defaultWidth.
        this.lengthSlider.onValueChanged.AddListener((float a) => {
            float lengthValue = 0;
            if (isLock)
            {
                lengthValue = this.lengthSlider.value * defaultLength;
                this.widthSllider.value = lengthValue * percent / defaultWidth;
            }
            else
            {
                lengthValue = this.lengthSlider.value * defaultLength;
            }
            // A size command is sent only once the pointer has entered this slider.
            // CaculateTextureWidthAndHeight clears the flag, so its own slider writes send
            // nothing. Values are rounded by F0, e.g. width fraction 0.25 of 2000 and length 1000
            // give "0_500_1000".
            if (enterLengthSlider) {
                string str = string.Format("0_{0:F0}_{1:F0}", this.widthSllider.value * defaultWidth, lengthValue);
                FineTurning(str);
            }
        });

        this.widthSllider.onValueChanged.AddListener((float a) => {
            float widthValue = 0;
            // Mirror of the length handler: when locked, length = width / percent, e.g. width
            // fraction 0.5 of 1000 with percent 0.5 gives a length of 1000, then divided by
            // defaultLength.
            if (isLock)
            {
                widthValue = this.widthSllider.value * defaultWidth;
                this.lengthSlider.value = widthValue / percent / defaultLength;
            }
            else {
                widthValue= this.widthSllider.value * defaultWidth;
            }

            // Writing the other slider above fires that slider's own handler as well, which also
            // sends a command if its enter flag is set.
            if (enterWidthSlider) {
                string str = string.Format("0_{0:F0}_{1:F0}", widthValue, this.lengthSlider.value * defaultLength);
                FineTurning(str);
            }
        });


        // When the lock is on and ZFTools.JudgeInput accepts the width text, length text = width /
        // percent, e.g. 300 / 0.5 gives "600". Writing lengthInput fires its listener in turn. The
        // inputs only keep each other in step and send no command.
        this.widthInput.onValueChanged.AddListener((string n) =>
        {
            if (ZFTools.JudgeInput(widthInput, 0) && isLock)
            {
                lengthInput.text = string.Format("{0}", (double.Parse(this.widthInput.text)/percent));
            }
        });

        this.lengthInput.onValueChanged.AddListener((string n) =>
        {
            if (ZFTools.JudgeInput(lengthInput, 0) && isLock)
            {
                widthInput.text = string.Format("{0}", (double.Parse(this.lengthInput.text) * percent));
            }
        });

        // Pointer enter on each slider arms its command flag; the exit handlers do nothing.
        EventTriggerListener.Get(widthSllider.gameObject).onEnter +=
          new EventTriggerListener.VoidDelegate(EnterWidthSlider);
        EventTriggerListener.Get(widthSllider.gameObject).onExit +=
           new EventTriggerListener.VoidDelegate(ExitWidthSlider);

        EventTriggerListener.Get(lengthSlider.gameObject).onEnter +=
          new EventTriggerListener.VoidDelegate(EnterlengthSlider);
        EventTriggerListener.Get(lengthSlider.gameObject).onExit +=
           new EventTriggerListener.VoidDelegate(ExitlengthSlider);
        sureBtn.onClick.AddListener(() => {

        });

        // Open and unSelect call Invoke(true) directly, which goes through this listener to set
        // isOn on the material toggle.
        this.materialToggle.onValueChanged.AddListener((bool n) => {
            materialToggle.isOn = n;
        });
        // Switching to this tab reloads the size inputs and sliders from the selected part's
        // material.
        this.orderToggle.onValueChanged.AddListener((bool n) => {
            if (n) {
                CaculateTextureWidthAndHeight();
            }
        });
        // Turns the knob to the stored angle only when the selected part's material has been
        // replaced; textureAngle stays -1 until CaculateTextureWidthAndHeight has run.
        this.rotationToggle.onValueChanged.AddListener((bool n) => {
            if (n)
            {
                if (ShareMethods.shareMethods.miniModelChangMaterial.IsChanged(MiniModeMatData.materialName))
                {
                    SetDragRotationEluer((float)textureAngle);
                }
            }
        });

        this.completeBtn.onClick.AddListener(() =>
         {
             EndMiniMaterialsChange();
         });
        // The category button flips between the material grid and the category list.
        categroyBtn.onClick.AddListener(()=> {
            CategroyBtnState = !CategroyBtnState;
        });

        // Restores the defaults, then reopens the part list from the chosen product and rebuilds
        // the rows; CreateMat selects part 0 again.
        resetBtn.onClick.AddListener(()=> {
            ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
          List<MiniModelMaterialData> data =  ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
            CreateMat(data);
        });

        // With unsaved changes the user is asked first and the answer goes to CallBack; otherwise
        // the panel finishes the same way as the complete button.
        closeBtn.onClick.AddListener(()=> {
            if (ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified())
            {                
                GlobalAlterPanel.Instance.Open("是否保存修改", "取消", "确定", CallBack);
            }
            else {
                this.completeBtn.onClick.Invoke();
            }
        });
    }

    bool enterWidthSlider = false;
    bool enterLengthSlider = false;

    void EnterWidthSlider(GameObject go)
    {
        enterWidthSlider = true;
    }

    void ExitWidthSlider(GameObject go)
    {
      
    }

    void EnterlengthSlider(GameObject go)
    {
        enterLengthSlider = true;
    }

    void ExitlengthSlider(GameObject go)
    {
      
    }

    /// <summary>
    /// Passes the user's answer to closeMiniModelChangeMat, then finishes the same way as the
    /// complete button.
    /// </summary>
    void CallBack(bool state)
    {
        ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(state);
        this.completeBtn.onClick.Invoke();
    }

    bool isClear;

    /// <summary>
    /// 上下拉动
    /// </summary>
    /// <param name="offset"></param>
    void Offset(Vector2 offset) {
        // Fires when the normalized scroll position reaches the bottom (y <= 0) and no load is
        // running. It appends the next page without clearing the cache, and the status check stops
        // repeated scroll events from sending duplicate requests.
        if (offset.y <= 0 && status==LoadStatus.None) {
           Index = Index + 1;
           status = LoadStatus.Waiting;
            isClear = false;
            LoadMaterails();
        }
    }

    /// <summary>
    /// Offline, only an iPad can fall back to categories cached earlier; other devices show a
    /// toast. Online, the request goes out with productID.
    /// </summary>
    private void GetCategory()
    {
        if (!ZFTools.IsConnectInternet())
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                List<MaterialCategoriesData> data = CSencesController.Instance.getMaterialCategoriesData();
                if (data != null && data.Count > 0)
                {
                    CreateCaterogyBtnList(data);
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据不存在", 0);
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请检查网络", 0);
            }
            return;
        }
        
        PCController.pcController.personGetMaterialCategories(productID, MaterialCategorysCallBack);

    }
    private void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data)
    {
        // On success the returned categories become buttons; otherwise the server's error message
        // is shown.
        if (state &&data.IsOperationSuccess)
        {
            CreateCaterogyBtnList(data.Result);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }
    /// <summary>
    /// Same offline rules as GetCategory, but instead of building buttons it takes the first
    /// category, shows its name and loads its first page.
    /// </summary>
    private void FirstOpenMiniPanel()
    {
        if (!ZFTools.IsConnectInternet())
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                List<MaterialCategoriesData> data = CSencesController.Instance.getMaterialCategoriesData();
                if (data != null && data.Count > 0)
                {
                    categoryID = data[0].ID;
                    CategroyTxt.text = data[0].Name;
                    LoadMaterails();
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("数据不存在", 0);
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请检查网络", 0);
            }
            return;
        }
        PCController.pcController.personGetMaterialCategories(productID, CategroysCallBack);
    }

    private void CategroysCallBack(bool state , MaterialCategoryReponseResultData data)
    {
        // A successful reply with an empty list loads nothing.
        if (state && data.IsOperationSuccess) {
            if (data.Result.Count > 0) {
                categoryID = data.Result[0].ID;
                CategroyTxt.text = data.Result[0].Name;
                LoadMaterails();
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    /// <summary>
    /// Online results are written to the local cache so an offline iPad can use them later; each
    /// button's name is set to its index for ClcikCategroyBtn.
    /// </summary>
    void CreateCaterogyBtnList(List<MaterialCategoriesData> data)
    {
        if (ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.insertMaterialCategoriesData(data);
        }
        if (CreateCategroyBtnPool(data.Count))
        {
            for (int i = 0; i < data.Count; i++)
            {
                categoryNode[i].item.SetActive(true);
                categoryNode[i].item.name = i.ToString();
                categoryNode[i].categoryId = data[i].ID;
                categoryNode[i].titleText.text = data[i].Name;
            }
        }
    }
    /// <summary>
    /// Thumbnails waiting to be downloaded; each entry holds "url", the target "image" and "name",
    /// the material ID that names its cache folder.
    /// </summary>
    List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();

    private void MaterialsCallBack(bool state, MaterialsReponseResultData data)
    {
        // Unity's overloaded equality makes a destroyed panel compare equal to null, so a reply
        // arriving after destruction is dropped.
        if (this != null)
        {
            if (state && data.IsOperationSuccess)
            {
                if (data.Result.RecordCount > 0)
                {
                    CreateMaterials(data.Result.Materials);

                }
            }
            else
            {
                status = LoadStatus.None;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
    }
    /// <summary>
    /// Pages hold 16 materials; categoryID and Index must be set before this call.
    /// </summary>
    private void LoadMaterails()
    {
        status = LoadStatus.BeginLoading;
        PCController.pcController.personGetMaterials(categoryID, Index, 16, MaterialsCallBack);
    }
    List<MaterialsNode> items = new List<MaterialsNode>();
    /// <summary>
    /// Online, the page is cached together with isClear, which is true after a category click and
    /// false after scroll paging. Each tile takes its thumbnail from the disk cache at
    /// materialsPath(ID, URL file name) when that file exists; otherwise the tile is queued for
    /// download.
    /// </summary>
    void CreateMaterials(List<MaterialLibraryData> jsonData)
    {
        if (jsonData.Count <= 0)
        {
            return;
        }
        if (ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.insertMaterialLibraryData(jsonData, categoryID, isClear);
        }
        for (int j = 0; j < jsonData.Count; j++)
        {
            GameObject item = GameObject.Instantiate(materialPrefab, materialParent);
            item.name = jsonData[j].ID.ToString();
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            MaterialsNode node = new MaterialsNode();
            node.item = item;
            node.libraryData = jsonData[j];
            node.image = item.transform.Find("contentImage").GetComponent<Image>();
            node.imageCover = item.transform.Find("CoverImage").GetComponent<Image>();
            node.imageCover.gameObject.SetActive(false);

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["url"] = node.libraryData.DisplayImageUrl;
            dic["image"] = node.image;
            dic["name"] = node.item.name;

            bool compared = false;
            string fileName = System.IO.Path.GetFileName(jsonData[j].DisplayImageUrl);
            string filePaths = materialsPath(item.name, fileName);

            if ((DisplaySprite(filePaths)) != null)
            {
                item.transform.Find("contentImage").GetComponent<Image>().sprite = DisplaySprite(filePaths);
                compared = true;
            }

            if (!compared)
            {
                waitLoading.Add(dic);
            }

            // The lambda captures this tile's own GameObject, so each click reports its own tile.
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickMaterialBg(item);
            });

            items.Add(node);

        }
        // Downloads start only when online; offline tiles with no cached file keep the prefab's
        // image.
        if (ZFTools.IsConnectInternet())
        {
            StartCoroutine(LoadSolutionImage());
        }
        
    }

    /// <summary>
    /// Downloads queued thumbnails one at a time, taking from the head of the queue. An entry is
    /// removed once its download attempt has ended.
    /// </summary>
    IEnumerator LoadSolutionImage()
    {
        // Stops before any work when the panel is destroyed or disabled.
        if (this == null || gameObject == null || !enabled)
            yield break;
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;
            Dictionary<string, object> dic = waitLoading[0];

            string url = dic["url"].ToString();
            Image image = dic["image"] as Image;
            string name = dic["name"].ToString();

            WWW www = new WWW(url);
            yield return www;

            // A successful download is written to the cache path, so the next CreateMaterials for
            // this material finds it through DisplaySprite, and the image is shown at once.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                if (image != null)
                {

                    string fileName = System.IO.Path.GetFileName(url);
                    string filePaths = materialsPath(name, fileName);
                    ShareMethods.CreateAssetsFile(filePaths, www.bytes, www.bytes.Length);

                    Texture2D texture2d = www.texture;
                    Sprite tempSprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));
                    image.sprite = tempSprite;

                }
            }
            // The head entry is removed whether or not the download worked, so a failed thumbnail
            // is not retried; the count check keeps RemoveAt off an empty list.
            if (waitLoading.Count > 0)
            {
                waitLoading.RemoveAt(0);
            }
            Resources.UnloadUnusedAssets();
            status = LoadStatus.Finished;
        }
        // Setting status back to None once the queue is empty lets Offset request pages again.
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
        }

    }


    /// <summary>
    /// 获取材质图片存放路径
    /// </summary>
    /// <param name="idStr"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private string materialsPath(string idStr, string fileName)
    {
        string filePaths = null;
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            filePaths = Application.dataPath.Replace("Assets", "AssetBundles") + "/Materials/" + idStr + "/" + fileName;

        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // string.Replace removes every "Assets" in dataPath, and all separators are turned
            // into backslashes.
            filePaths = Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles\\Materials\\" + idStr + "\\" + fileName;
            filePaths = filePaths.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            filePaths = Application.persistentDataPath + "/APP/Others/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filePaths = CSencesController.strAndroidPath + "Others/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            filePaths = Application.persistentDataPath + "/App/Others/Materials/" + idStr + "/" + fileName;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("materialsPath 22 path=" + filePaths);
        return filePaths;
    }

    /// <summary>
    /// Shows the cover only on the clicked tile and applies its material to the selected part
    /// (leftMatIndex). It then tints that part's row with the library colour "r,g,b" on a 0–255
    /// scale, e.g. "255,128,0" becomes (1, 0.502, 0, 1).
    /// </summary>
    void ClickMaterialBg(GameObject go)
    {
        MaterialsNode node = GetSolutionData(go.name);
        foreach (MaterialsNode item in items)
        {
            if(item.item.name.Equals(go.name))
            {
                item.imageCover.gameObject.SetActive(true);
            }
            else
            {
                item.imageCover.gameObject.SetActive(false);
            }
        }
        miniMaterialLibrayData = node.libraryData;
        ShareMethods.shareMethods.miniModelChangMaterial.changeMiniModelMaterial(miniMaterialLibrayData, MiniModeMatData, miniNode[leftMatIndex].item);
        string rgb = node.libraryData.RGBColor;
        string[] rgbs = rgb.Split(',');
        Color rgbColor = new Color(float.Parse(rgbs[0]) / 255f, float.Parse(rgbs[1]) / 255f, float.Parse(rgbs[2]) / 255f, 1f);
        miniNode[leftMatIndex].Imagecolor = rgbColor;
    }


    /// <summary>
    /// Linear search by GameObject name; returns null when nothing matches, and the first match
    /// wins if names repeat.
    /// </summary>
    MaterialsNode GetSolutionData(string id)
    {
        MaterialsNode found = null;
        if (items.Count > 0)
        {
            foreach (MaterialsNode item in items)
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
    /// The button's name is its pool index. The category is remembered for the next Open, the list
    /// is closed, downloads are stopped, and tiles and queue are cleared before page 1 is loaded
    /// with isClear set.
    /// </summary>
    void ClcikCategroyBtn(GameObject go)
    {
        int index = int.Parse(go.name);
        isClear = true;
        Index = 1;
        categoryID = categoryNode[index].categoryId;
        tempCategoryID = categoryID;
        CategroyTxt.text = categoryNode[index].titleText.text;
        CategroyBtnState = !CategroyBtnState;

        StopAllCoroutines();
        if (items.Count > 0)
        {
            items.Clear();
        }
        DestroyExistPrefab();
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        LoadMaterails();
    }

    /// <summary>
    /// Rotates only the knob's RectTransform around z; the material itself is changed by
    /// RotationHandle.
    /// </summary>
    void SetDragRotationEluer(float angle)
    {
        this.dragRotation.gameObject.transform.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Wraps the angle as a "2_" command, e.g. -90 becomes "2_-90".
    /// </summary>
    private void RotationHandle(float angle)
    {
        string format = string.Format("2_{0}", angle);
        FineTurning(format);
    }

    /// <summary>
    /// Every size, offset and angle command is refused with a toast until the selected part's
    /// material has been replaced, because the command is applied by material name together with
    /// the chosen library material.
    /// </summary>
    private void FineTurning(string dir)
    {
        if (!ShareMethods.shareMethods.miniModelChangMaterial.IsChanged(MiniModeMatData.materialName))
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作",0);
            return;
        }
        ShareMethods.shareMethods.miniModelChangMaterial.SetMatSizeAndAngleByMatName(MiniModeMatData.materialName, dir, miniMaterialLibrayData);
    }

    /// <summary>
    /// 初始化材质面板
    /// </summary>
    /// <param name="data"></param>
    public void Open(List<MiniModelMaterialData> data)
    {
        // Product data is loaded first because LoadProductOrMaterails depends on it.
        ProductData();
        if (LoadProductOrMaterails)
        {
            TopText.text = "工厂材质";
        }
        else {
            TopText.text = "材质列表";
        }
        Debug.Log("CompanyID:" + CompanyID);
        gameObject.SetActive(true);
        materialToggle.onValueChanged.Invoke(true);
        // Resets the position of the part-list container.
        matTransParent.localPosition = Vector3.one;
        // Part rows are rebuilt before the old tiles and queue are cleared; the grid then reloads
        // from page 1.
        CreateMat(data);
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        if (items.Count > 0)
        {
            items.Clear();
        }
        DestroyExistPrefab();
        Index = 1;
        if (tempCategoryID > 0)
        {
            categoryID = tempCategoryID;
            this.LoadMaterails();
        } else
        {
            FirstOpenMiniPanel();
        }
      
    }

    /// <summary>
    /// Null or empty data leaves the rows as they were. Rows are named by index for MatClick and
    /// titled with a one-based part number, e.g. row 0 shows part 1.
    /// </summary>
    void CreateMat(List<MiniModelMaterialData> data)
    {
        if (data != null && data.Count > 0)
        {
            if (CreatePool(data.Count))
            {
                for (int i = 0; i < data.Count; i++)
                {
                    miniNode[i].item.SetActive(true);
                    miniNode[i].item.name = i.ToString();
                    string partNumber = (i + 1).ToString();
                    miniNode[i].image.texture = data[i].DiffuseTexture;

                    miniNode[i].Imagecolor = data[i].RGBColor;
                    miniNode[i].MiniData = data[i];
                    miniNode[i].nameTitle.text = string.Format("部位{0}", partNumber);
                }
            }
            MatClick(miniNode[0].item);
        }
    }



    /// <summary>
    /// The row's name gives the index of the selected part. The right panel is shown, only that row
    /// is highlighted, and its data becomes the target of later material clicks and size commands.
    /// </summary>
    void MatClick(GameObject go)
    {
        if (!rightPanel.activeSelf)
        {
            rightPanel.SetActive(true);
        }
        leftMatIndex = int.Parse(go.name);

        for(int i = 0; i < miniNode.Count; i++)
        {
            if(i == leftMatIndex)
            {
                miniNode[i].State = true;
            }
            else
            {
                miniNode[i].State = false;
            }
        }

        MiniModeMatData = miniNode[leftMatIndex].MiniData;
        ShareMethods.shareMethods.miniModelChangMaterial.selectMiniModelSubMaterial(miniNode[leftMatIndex].MiniData);
    }

    private int categoryID;
    private LoadStatus status;
    private int leftMatIndex;
    private MiniModelMaterialData MiniModeMatData;
    private MaterialLibraryData miniMaterialLibrayData;
    /// <summary>
    /// -1 until CaculateTextureWidthAndHeight reads the real angle.
    /// </summary>
    private double textureAngle = -1d;
    /// <summary>
    /// Reads size, angle and full-scale sizes for the selected part's material. Both enter flags
    /// are cleared so the slider writes below send no commands. A zero value falls back to 0.3, and
    /// width 500 with defaultWidth 2000 gives 0.25.
    /// </summary>
    private void CaculateTextureWidthAndHeight()
    {
        ShareMethods.shareMethods.miniModelChangMaterial.RetrunMaterialWidthAndHeight(MiniModeMatData.materialName, out this.width, out this.height, out this.textureAngle, out this.defaultWidth, out this.defaultLength);
        this.widthInput.text = this.width.ToString();
        this.lengthInput.text = this.height.ToString();
        enterLengthSlider = false;
        enterWidthSlider = false;
        if (this.width == 0 || this.defaultWidth == 0)
        {
            this.widthSllider.value = 0.3f;
        }
        else {
            this.widthSllider.value = (float)this.width / this.defaultWidth;
        }
        if (this.height == 0 || this.defaultLength == 0)
        {
            this.lengthSlider.value = 0.3f;
        }
        else {
            this.lengthSlider.value = (float)this.height / this.defaultLength;
        }
    }

    /// <summary>
    /// 初始化池
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    bool CreatePool(int count)
    {
        if (matPrefab == null)
            return false;
        if (miniNode == null)
        {
            miniNode = new List<MiniNode>();
        }
        for (int i = miniNode.Count; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(matPrefab);
            item.transform.SetParent(matTransParent, true);
            item.transform.localScale = Vector3.one;
            
            MiniNode node = new MiniNode();
            node.item = item;
            node.bgImage = item.GetComponent<Image>();
            node.nameTitle = item.GetComponentInChildren<Text>();
            node.image = item.transform.Find("ContentImagebG").GetComponentInChildren<RawImage>();
       

            item.GetComponent<Button>().onClick.AddListener(() => {
                MatClick(item);
            });
   

            miniNode.Add(node);
        }

        for (int i = 0; i < miniNode.Count; i++)
        {
            miniNode[i].item.SetActive(false);
            miniNode[i].State = false;
        }
        return true;
    }

    /// <summary>
    /// Same grow-only pool for category buttons; the label is the Text on the button's root object.
    /// </summary>
    bool CreateCategroyBtnPool(int count)
    {
        if (categoryBtnPrefab == null)
            return false;
        if (categoryNode == null)
        {
            categoryNode = new List<CategoryBtnNode>();
        }
        for (int i = categoryNode.Count; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(categoryBtnPrefab);
            item.transform.SetParent(categoryParent, true);
            item.transform.localScale = Vector3.one;
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClcikCategroyBtn(item);
            });
            CategoryBtnNode node = new CategoryBtnNode();
            node.item = item;
            node.titleText = item.GetComponent<Text>();
            categoryNode.Add(node);
        }

        for (int i = 0; i < categoryNode.Count; i++)
        {
            categoryNode[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Hides the panel, stops downloads and removes all tiles; tempCategoryID is kept, so the next
    /// Open returns to the same category.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        StopAllCoroutines();
        if (items.Count > 0)
        {
            items.Clear();
        }
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        DestroyExistPrefab();
    }

    /// <summary>
    /// Keeps child 0 of materialParent and destroys the rest from the end backwards, so indices
    /// stay valid while children go away at once.
    /// </summary>
    void DestroyExistPrefab()
    {
        if (materialParent.childCount > 1)
        {
            for (int i = materialParent.childCount - 1; i >= 1; i--)
            {
                GameObject.DestroyImmediate(materialParent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Saves the current edit, resets the light state and notifies the interface before closing.
    /// </summary>
    void EndMiniMaterialsChange()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        CUserInterface.fnMiniModelMaterialComplete();
        Close();
    }


    public Toggle orderToggle;
    public Toggle rotationToggle;
    public Toggle materialToggle;
    public GameObject rightPanel;
    /// <summary>
    /// Returns to the material tab, hides the right panel and clears every highlight; leftMatIndex
    /// and MiniModeMatData keep their values.
    /// </summary>
    public void unSelect() {
        materialToggle.onValueChanged.Invoke(true);
        rightPanel.SetActive(false);
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        foreach (MiniNode node in miniNode)
        {
            node.State = false;
        }
    }
    /// <summary>
    /// 读取本地图片文件
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private Sprite DisplaySprite(string url)
    {
        Sprite tempSprite = null;
        Texture2D tt = ReadTexture(url);
        if (tt != null)
        {
            tempSprite = Sprite.Create(tt, new Rect(0, 0, tt.width, tt.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return tempSprite;
    }

    /// <summary>
    /// Reads the whole file into memory; LoadImage resizes the 2x2 placeholder to the image's real
    /// size.
    /// </summary>
    private Texture2D ReadTexture(string url)
    {
        if (!File.Exists(url))
        {
            return null;
        }
        FileStream fs = new FileStream(url, FileMode.Open);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();
        fs.Dispose();
        fs = null;

        Texture2D tex2d = new Texture2D(2, 2);
        bool iss = tex2d.LoadImage(bytes);
        tex2d.Apply();
        return tex2d;
    }
    /// <summary>
    /// Background colour of a selected part row; it is static so the nested MiniNode can reach it.
    /// </summary>
    private static Color textGreenColor = new Color(0.36078432f, 0.6392157f, 0.30588236f);

    private static UnityEngine.Events.UnityAction we;
}
