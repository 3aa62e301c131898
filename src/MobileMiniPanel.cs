/*
 * Runs a mobile panel for swapping the materials of a selected decorative model: a left list shows
 * the model's sub-materials, and a right list shows material categories and paged material lists
 * fetched through MobileController. Instance loads the panel once through PanelManger and runs
 * Initalize to wire every listener, and Open must then be called with the model's material data.
 * Picking a left slot (MatClick) sets leftMatIndex and MiniModeMatData. Every later library pick,
 * nudge, rotation or size change acts on that slot through
 * ShareMethods.shareMethods.miniModelChangMaterial. Thumbnails missing from disk are queued in
 * waitLoading and downloaded one at a time by a coroutine. Scrolling to the bottom requests the
 * next page, and status gates these requests.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;
/// <summary>
/// mobile mini material 手机版 替换 摆件材质
/// </summary>
public class MobileMiniPanel : MonoBehaviour
{
    /// <summary>
    /// Resource name handed to PanelManger.LoadPanel when Instance is first read.
    /// </summary>
    private const string Path = "MobileMiniPanel";
    /// <summary>
    /// Copy of categoryID, written each time a category button is clicked.
    /// </summary>
    public int tempCategoryID = -1;
    /// <summary>
    /// Filled by ProductData and compared with the logged-in user's company in
    /// LoadProductOrMaterails.
    /// </summary>
    public int CompanyID = 0;
    /// <summary>
    /// Stays null until ProductData finds the product, and is passed as-is to the category request.
    /// </summary>
    public long? productID = null;
    /// <summary>
    /// Page number for material requests, starting at 1. Offset adds one per page, and a category
    /// click resets it to 1.
    /// </summary>
    int Index = 1;
    /// <summary>
    /// Queue of thumbnails not found on disk. Each entry is a dictionary with "url", "image" and
    /// "name" keys that LoadSolutionImage reads.
    /// </summary>
    List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();
    /// <summary>
    /// One node per instantiated library entry. GetSolutionData looks entries up by GameObject
    /// name, which is the material ID.
    /// </summary>
    List<MaterialsNode> items = new List<MaterialsNode>();
    public Text listTitleText;
    /// <summary>
    /// The first read loads the panel, caches its component and runs Initalize. Unity's overloaded
    /// null check also treats a destroyed instance as null, so the panel is then loaded and
    /// initialized again.
    /// </summary>
    public static MobileMiniPanel Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = PanelManger.LoadPanel(Path);
                instance = go.GetComponent<MobileMiniPanel>();
                instance.Initalize();
            }
            return instance;
        }
    }
    private static MobileMiniPanel instance;
    public Button categroyBtn;
    public RawImage showCategroy;
    public Button completeBtn;
    public Button trimBtn;
    public Button rotateBtn;
    public Button sizeBtn;
    public Button resetBtn;
    public Button quitBtn;
    public Button trimCloseBtn;
    public Button sizeSureBtn;
    public GameObject categroyGame;
    public GameObject MaterialGame;
    public RawImage showCategroyImage;
    public GameObject line;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Slider lengthSlider;
    public Slider widthSllider;
    public Toggle lockToggle;
    /// <summary>
    /// defaultLength and defaultWidth are reference sizes from RetrunMaterialWidthAndHeight. Slider
    /// values are fractions of them, so the absolute size is slider value times default.
    /// </summary>
    private int defaultLength;
    private int defaultWidth;
    /// <summary>
    /// Current width and height of the material, read together with the defaults when the size
    /// panel opens.
    /// </summary>
    private int width;
    private int height;
    public Transform matTransParent;
    public GameObject matPrefab;
    /// <summary>
    /// Pool of left-list slots, one per sub-material. It grows as needed, and unused slots are
    /// hidden rather than destroyed.
    /// </summary>
    List<MiniNode> miniNode;
    public GameObject categoryBtnPrefab;
    public Transform categoryParent;
    List<CategoryBtnNode> categoryNode;
    public GameObject sizePanel;
    public GameObject trimPanel;
    public GameObject materialPanel;
    public GameObject leftPanel;
    public GameObject categoryPanel;
    public GameObject materialListPanel;
    /// <summary>
    /// Starts at -1 and is overwritten when the size panel opens. Each rotate click adds 45, so 90
    /// becomes 135.
    /// </summary>
    private double textureAngle = -1;
    /// <summary>
    /// Finds the room product whose GUID is the chosen object's name, then looks up its product
    /// info. It fills productID, CompanyID and CanSell, and leaves them unchanged when either
    /// lookup finds nothing. The dictionary is keyed by the product ID parsed as an int.
    /// </summary>
    public void ProductData()
    {
        RoomProductDto roomProductdto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
        if (roomProductdto != null)
        {
            Dictionary<int, Products> productDic;
            CSencesController.Instance.GetProductInfoByProducts(roomProductdto.productID, out productDic);
            if (productDic.Count > 0)
            {
                Products product = productDic[int.Parse(roomProductdto.productID)];
                productID = long.Parse(product.ID);
                CompanyID = product.ProductCompanyID;
                CanSell = product.CanSell;
            }
        }
    }
    /// <summary>
    /// Parses the stored login JSON on every read and returns null when nothing is stored.
    /// LoadProductOrMaterails reads it twice, so the JSON is parsed twice.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            var json = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return LitJson.JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(json);
        }
    }
    bool CanSell;
    /// <summary>
    /// True是我的产品/材质， false是衣橱摆件
    /// </summary>
    public bool LoadProductOrMaterails
    {
        get
        {
            bool isproduct = false;
            if (D3UserData == null)
            {
                return isproduct;
            }
            if (D3UserData.CompanyID == CompanyID && CanSell)
            {
                isproduct = true;
            }
            return isproduct;
        }
    }
    /// <summary>
    /// Write-only switch that shows or hides the reset, size, trim and rotate buttons together.
    /// </summary>
    private bool SetSelectState
    {
        set
        {
            resetBtn.gameObject.SetActive(value);
            sizeBtn.gameObject.SetActive(value);
            trimBtn.gameObject.SetActive(value);
            rotateBtn.gameObject.SetActive(value);
        }
    }
    /// <summary>
    /// Looks up the RawImage on showCategroy once and caches it.
    /// </summary>
    public RawImage CategroyImage
    {
        get
        {
            if (categoryImage == null)
            {
                categoryImage = showCategroy.GetComponent<RawImage>();
            }
            return categoryImage;
        }
    }
    private RawImage categoryImage;
    /// <summary>
    /// Looks up the first Text under showCategroy once and caches it.
    /// </summary>
    public Text CategroyTxt
    {
        get
        {
            if (categoryTxt == null)
            {
                categoryTxt = showCategroy.GetComponentInChildren<Text>();
            }
            return categoryTxt;
        }
    }
    private Text categoryTxt;
    public ScrollRect rect;
    bool categoryBtnState = false;
    bool isClear = false;
    /// <summary>
    /// Category sent with material requests. It is 0 until a category button is clicked.
    /// </summary>
    int categoryID = 0;

    /// <summary>
    /// Setting true shows the category grid, hides the material grid and destroys the listed
    /// material entries. The first true after Open also fetches the categories. Either value hides
    /// the category header and line, and ClcikCategroyBtn turns them back on after toggling.
    /// </summary>
    private bool CategroyBtnState
    {
        get
        {
            return categoryBtnState;
        }
        set
        {
            if (value && !isLoadCategory)
            {
                GetCategory();
            }
            categroyGame.SetActive(value);
            MaterialGame.SetActive(!value);
            showCategroy.gameObject.SetActive(false);
            line.gameObject.SetActive(false);
            if (value)
            {
                DestroyExistPrefab();
            }
            categoryBtnState = value;
        }
    }

    int leftMatIndex = 0;
    /// <summary>
    /// Offset requests a new page only while this is None. LoadMaterails sets BeginLoading, and
    /// LoadSolutionImage sets Loading, then Finished, then None once its queue is empty. A failed
    /// material request also resets it to None.
    /// </summary>
    LoadStatus status = LoadStatus.None;
    MiniModelMaterialData MiniModeMatData;
    MaterialLibraryData miniMaterialLibrayData;
    /// <summary>
    /// These two flags turn true only when the pointer enters a slider. Slider changes send size
    /// commands only while the flag is set, so values set by code after the flags are cleared send
    /// nothing.
    /// </summary>
    bool enterWidthSlider = false;
    bool enterLengthSlider = false;
    /// <summary>
    /// Called once, from Instance. It hides the templates, builds 10 left-list slots up front and
    /// attaches every button, slider and toggle listener.
    /// </summary>
    public void Initalize()
    {
        matPrefab.SetActive(false);
        CreatePool(10);
        categoryBtnPrefab.SetActive(false);
        rotateBtn.onClick.AddListener(() =>
        {
            if (!IsChangeMaterail)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
                return;
            }
            // Sends "2_" plus the new angle. For example, an angle of 90 becomes 135 and sends
            // "2_135".
            textureAngle = textureAngle + 45;
            RotationHandle((float)textureAngle);
        });
        // Each arrow sends a command starting with 1 and carrying ±0.5 in one of the two following
        // fields. Up and down use the first field, and left and right use the second.
        upBtn.onClick.AddListener(() =>
        {
            FineTurning("1_0.5_0");
        });
        downBtn.onClick.AddListener(() =>
        {
            FineTurning("1_-0.5_0");
        });
        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("1_0_0.5");
        });
        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("1_0_-0.5");
        });
        rect.onValueChanged.AddListener(Offset);
        lockToggle.onValueChanged.AddListener((bool n) =>
        {
            // isLock is stored before the material check, and percent is only refreshed when the
            // check passes.
            isLock = n;
            if (n)
            {
                if (!IsChangeMaterail)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
                    return;
                }
                // The ratio is taken at the moment of locking, from the absolute width and
                // length.
                percent = (widthSllider.value * defaultWidth) / (lengthSlider.value * defaultLength);
            }
        });

        // With the lock on, the width slider follows so that width/length stays at percent. For
        // example, with defaultLength 1000, defaultWidth 500 and percent 0.5, a length slider of
        // 0.6 gives a length of 600 and a width of 300, so the width slider becomes 0.6.
        // changWidth holds the absolute length in both branches.
        lengthSlider.onValueChanged.AddListener((float a) =>
        {
            if (!IsChangeMaterail)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
                return;
            }
            float changWidth = 0;
            if (isLock)
            {
                float newWidth = lengthSlider.value * defaultLength * percent;
                widthSllider.value = newWidth / defaultWidth;
                changWidth = lengthSlider.value * defaultLength;
            }
            else
            {
                changWidth = lengthSlider.value * defaultLength;
            }
            if (enterLengthSlider)
            {
                // Builds the size command "0_<width>_<length>", rounded to whole numbers by F0,
                // for example "0_300_600".
                string strMessage = string.Format("0_{0:F0}_{1:F0}", widthSllider.value * defaultWidth, changWidth);
                FineTurning(strMessage);
            }
        });
        // Mirror of the length handler: with the lock on, length = width / percent. changlength
        // holds the absolute width and becomes the first field of the command.
        widthSllider.onValueChanged.AddListener((float a) =>
        {
            if (!IsChangeMaterail)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
                return;
            }
            float changlength = 0;
            if (isLock)
            {
                float newlegth = widthSllider.value * defaultWidth / percent;
                lengthSlider.value = newlegth / defaultLength;
                changlength = widthSllider.value * defaultWidth;
            }
            else
            {
                changlength = widthSllider.value * defaultWidth;
            }
            if (enterWidthSlider)
            {
                string strMessage = string.Format("0_{0:F0}_{1:F0}", changlength, lengthSlider.value * defaultLength);
                FineTurning(strMessage);
            }
        });
        // Both sub-panel close buttons return to the material panel.
        trimCloseBtn.onClick.AddListener(() =>
        {
            trimPanel.SetActive(false);
            materialPanel.SetActive(true);
        });
        sizeSureBtn.onClick.AddListener(() =>
        {
            sizePanel.SetActive(false);
            materialPanel.SetActive(true);
        });
        // Only the enter events set anything; the exit handlers are empty.
        EventTriggerListener.Get(widthSllider.gameObject).onEnter += EnterWidthSlider;
        EventTriggerListener.Get(widthSllider.gameObject).onExit += ExitWidthSlider;
        EventTriggerListener.Get(lengthSlider.gameObject).onEnter += EnterlengthSlider;
        EventTriggerListener.Get(lengthSlider.gameObject).onExit += ExitlengthSlider;
        completeBtn.onClick.AddListener(() =>
        {
            EndMiniMaterialsChange();
        });
        trimBtn.onClick.AddListener(() =>
        {
            trimPanel.SetActive(true);
            sizePanel.SetActive(false);
        });
        sizeBtn.onClick.AddListener(() =>
        {
            trimPanel.SetActive(false);
            sizePanel.SetActive(true);
            // Loads the selected material's current size and angle into the sliders and
            // textureAngle.
            CaculateTextureWidthAndHeight();
        });
        categroyBtn.onClick.AddListener(() =>
        {
            CategroyBtnState = !CategroyBtnState;
        });
        // Restores the model's default materials, then rebuilds the left list from fresh data.
        // CreateMat also reselects the first slot.
        resetBtn.onClick.AddListener(() =>
        {
            Debug.Log("RESET");
            ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
            List<MiniModelMaterialData> matData = ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
            CreateMat(matData);
        });
        // When the model has unsaved changes, asks for confirmation and routes the answer to
        // CallBack. Otherwise it takes the same path as the complete button.
        quitBtn.onClick.AddListener(() =>
        {
            bool ischaged = ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified();
            if (ischaged)
            {
                GlobalAlterPanel.Instance.Open("是否保存修改", "取消", "确定", CallBack);
                // The scale factor is set after Open, on the alert panel's CanvasScaler.
                GlobalAlterPanel.Instance.gameObject.GetComponent<CanvasScaler>().scaleFactor = 1.5f;
            }
            else
            {
                completeBtn.onClick.Invoke();
            }
        });
    }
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
    /// Passes the dialog answer to closeMiniModelChangeMat and then runs the complete path, which
    /// closes the panel.
    /// </summary>
    void CallBack(bool state)
    {
        ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(state);
        completeBtn.onClick.Invoke();
    }
    /// <summary>
    /// ScrollRect reports its normalized position, and y at or below 0 means the bottom of the
    /// list. That requests the next page, but only when no load is in progress.
    /// </summary>
    void Offset(Vector2 offset)
    {
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index++;
            status = LoadStatus.Waiting;
            isClear = false;
            LoadMaterails();
        }
    }


    /// <summary>
    /// The reply arrives in MaterialCategorysCallBack.
    /// </summary>
    void GetCategory()
    {
        MobileController.Instance.personGetMaterialCategories(productID, new MobileController.PersonGetMaterialCategoriesCallBack(MaterialCategorysCallBack));
    }
    bool isLoadCategory = false;
    /// <summary>
    /// isLoadCategory is set only on success, so a failed fetch is retried the next time the grid
    /// is shown. On failure the server message is shown as a toast.
    /// </summary>
    void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data)
    {
        if (state && data.IsOperationSuccess)
        {
            isLoadCategory = true;
            CreateCaterogyBtnList(data.Result);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }
    void CategroysCallBack(bool state, MaterialCategoryReponseResultData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                RawImage categroyImage = null;

                for (int j = 0; j < data.Result.Count; j++)
                {
                    StartCoroutine(LoadCategoryList(data.Result[j].ImageUrl, categroyImage));
                }
            }

        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }
    /// <summary>
    /// Downloads the image and assigns its texture to the given RawImage. After a failed download
    /// the image keeps its previous texture.
    /// </summary>
    IEnumerator LoadCategoryList(string url, RawImage image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            image.texture = texture;
        }
    }
    /// <summary>
    /// Each button is named after its index so that ClcikCategroyBtn can parse the name back into
    /// categoryNode. A category without an image URL keeps whatever texture its pooled button last
    /// had.
    /// </summary>
    void CreateCaterogyBtnList(List<MaterialCategoriesData> data)
    {
        if (CreateCategroyBtnPool(data.Count))
        {
            for (int i = 0; i < data.Count; i++)
            {
                categoryNode[i].item.SetActive(true);
                categoryNode[i].item.name = i.ToString();
                categoryNode[i].categoryId = data[i].ID;
                if (!string.IsNullOrEmpty(data[i].ImageUrl))
                {
                    StartCoroutine(LoadCategoryList(data[i].ImageUrl, categoryNode[i].image));
                }
                categoryNode[i].titleText.text = data[i].Name;
            }
        }
    }
    void MaterialsCallBack(bool state, MaterialsReponseResultData data)
    {
        // Unity's null check catches a panel destroyed while the request was pending. A hidden
        // panel also ignores the reply.
        if (this == null)
        {
            return;
        }
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (state && data.IsOperationSuccess)
        {
            // A successful reply with no records adds nothing.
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
    /// <summary>
    /// 获取材质
    /// </summary>
    void LoadMaterails()
    {
        status = LoadStatus.BeginLoading;
        if (ZFTools.IsConnectInternet())
        {
            MobileController.Instance.personGetMaterials(categoryID, Index, 10, new MobileController.PersonMaterialCallBack(MaterialsCallBack));
        }
    }
    /// <summary>
    /// Appends entries to the list rather than replacing it, which is how paging grows the list.
    /// Each entry is named by its material ID. That name is the lookup key and also the cache
    /// folder for its thumbnail.
    /// </summary>
    void CreateMaterials(List<MaterialLibraryData> jsonData)
    {
        if (jsonData.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < jsonData.Count; i++)
        {
            GameObject materialsPrefab = Instantiate(materialPrefab, materialParent);
            materialsPrefab.name = jsonData[i].ID.ToString();
            materialsPrefab.transform.localEulerAngles = Vector3.zero;
            materialsPrefab.transform.localScale = Vector3.one;
            materialsPrefab.SetActive(true);

            MaterialsNode node = new MaterialsNode();
            node.item = materialsPrefab;
            node.libraryData = jsonData[i];
            node.image = materialsPrefab.transform.Find("contentImage").GetComponent<Image>();
            node.imageCover = materialsPrefab.transform.Find("CoverImage").GetComponent<Image>();
            node.imageCover.gameObject.SetActive(false);
            Dictionary<string, object> content = new Dictionary<string, object>();
            content["url"] = node.libraryData.DisplayImageUrl;
            content["image"] = node.image;
            content["name"] = node.item.name;

            bool isLocalHave = false;
            var fileName = System.IO.Path.GetFileName(jsonData[i].DisplayImageUrl);
            string savePath = materialsPath(materialsPrefab.name, fileName);
            // A thumbnail already saved under materialsPath is shown at once. Any other thumbnail
            // is queued for download.
            if (ZFTools.DisplaySprite(savePath) != null)
            {
                materialsPrefab.transform.Find("contentImage").GetComponent<Image>().sprite = ZFTools.DisplaySprite(savePath);
                isLocalHave = true;
            }
            if (!isLocalHave)
            {
                waitLoading.Add(content);
            }
            // The closure captures this entry's own GameObject, so each click resolves its own
            // node.
            materialsPrefab.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickMaterialBg(materialsPrefab);
            });
            items.Add(node);
        }
        // The download coroutine starts only when online, so offline the queued entries stay
        // blank.
        if (ZFTools.IsConnectInternet())
        {
            StartCoroutine(LoadSolutionImage());
        }
    }
    /// <summary>
    /// Saves each downloaded thumbnail under materialsPath(name, file) so a later CreateMaterials
    /// finds it on disk. It then builds a centered sprite from the texture. Entries whose Image has
    /// been destroyed are dropped without saving.
    /// </summary>
    IEnumerator LoadSolutionImage()
    {
        // The queue is worked from its head. An entry is removed once its download has been
        // attempted, so status goes back to None once every queued thumbnail has been tried.
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;
            Dictionary<string, object> dic = waitLoading[0];
            string url = dic["url"].ToString();
            Image image = dic["image"] as Image;
            string name = dic["name"].ToString();
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error) && image != null)
            {
                string fileName = System.IO.Path.GetFileName(url);
                string savePath = materialsPath(name, fileName);
                ShareMethods.CreateAssetsFile(savePath, www.bytes, www.bytes.Length);
                Texture2D texture = www.texture;
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = sprite;
            }
            if (waitLoading.Count > 0)
            {
                waitLoading.RemoveAt(0);
            }
            // Runs after each item to release textures that are no longer referenced.
            Resources.UnloadUnusedAssets();
            status = LoadStatus.Finished;
        }
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
        }
    }
    string materialsPath(string idStr, string fileName)
    {
        string savePath = null;
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            savePath = Application.dataPath.Replace("Assets", "AssetBundles") + "/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            savePath = Application.dataPath.Replace("Assets", string.Empty) + "AssetBundles\\Materials\\" + idStr + "\\" + fileName;
            savePath = savePath.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            savePath = Application.persistentDataPath + "/APP/Others/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            savePath = CSencesController.strAndroidPath + "Others/Materials/" + idStr + "/" + fileName;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            savePath = Application.persistentDataPath + "/App/Others/Materials/" + idStr + "/" + fileName;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("materialsPath 22 path=" + savePath);
        return savePath;
    }
    /// <summary>
    /// Shows the cover image on the clicked entry only, then applies its library material to the
    /// selected left slot. The slot is tinted from RGBColor, read as "r,g,b" in 0–255. For example,
    /// "255,128,0" becomes (1, 0.502, 0, 1).
    /// </summary>
    void ClickMaterialBg(GameObject go)
    {
        MaterialsNode node = GetSolutionData(go.name);
        foreach (var item in items)
        {
            if (item.item.name.Equals(go.name))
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
        string[] start = rgb.Split(',');
        Color color = new Color(float.Parse(start[0]) / 255.0f, float.Parse(start[1]) / 255.0f, float.Parse(start[2]) / 255.0f, 1.0f);
        miniNode[leftMatIndex].Imagecolor = color;
    }
    /// <summary>
    /// Linear search by GameObject name. It returns null when no entry matches or the list is
    /// empty.
    /// </summary>
    MaterialsNode GetSolutionData(string id)
    {
        MaterialsNode solutionData = null;
        if (items.Count > 0)
        {
            foreach (var item in items)
            {
                if (item.item.name.Equals(id))
                {
                    solutionData = item;
                    break;
                }
            }
        }
        return solutionData;
    }
    
    #region category

    /// <summary>
    /// The button's name is its index in categoryNode. Toggling CategroyBtnState here closes the
    /// grid, because it was open when clicked. StopAllCoroutines cancels pending downloads before
    /// the list and queue are cleared, so old thumbnails are not applied to new entries. The new
    /// category then loads from page 1.
    /// </summary>
    void ClcikCategroyBtn(GameObject go)
    {
        int index = int.Parse(go.name);
        isClear = true;
        Index = 1;
        categoryID = categoryNode[index].categoryId;
        tempCategoryID = categoryID;
        CategroyBtnState = !CategroyBtnState;
        showCategroy.gameObject.SetActive(true);
        CategroyImage.texture = categoryNode[index].image.texture;
        CategroyTxt.text = categoryNode[index].titleText.text;
        line.SetActive(true);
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

    #endregion
    #region mini    

    /// <summary>
    /// Wraps the angle as a "2_" command. float formatting keeps decimals, for example "2_22.5".
    /// </summary>
    void RotationHandle(float angle)
    {
        string str = string.Format("2_{0}", angle);
        FineTurning(str);
    }
    /// <summary>
    /// Every adjustment goes through here. It requires the selected slot's material to have been
    /// replaced, then passes the command to the slot's material name together with the last picked
    /// library material.
    /// </summary>
    void FineTurning(string dir)
    {
        if (!IsChangeMaterail)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
            return;
        }
        ShareMethods.shareMethods.miniModelChangMaterial.SetMatSizeAndAngleByMatName(MiniModeMatData.materialName, dir, miniMaterialLibrayData);
    }
    /// <summary>
    /// Runs ProductData first, because the title check reads CompanyID and CanSell. It then resets
    /// loading state and sub-panels and fills the left list, which selects slot 0. Setting
    /// CategroyBtnState false and then invoking the button toggles it to true. The panel therefore
    /// opens on the category grid and, since isLoadCategory was just cleared, fetches categories.
    /// </summary>
    public void Open(List<MiniModelMaterialData> data)
    {
        ProductData();
        if (LoadProductOrMaterails)
        {
            listTitleText.text = "工厂材质";
        }
        else
        {
            listTitleText.text = "材质列表";
        }
        CUserInterface.fnSetLoading("0");
        clickIndex = 0;
        enterLengthSlider = false;
        enterLengthSlider = false;
        isLoadCategory = false;
        categroyGame.SetActive(false);
        MaterialGame.SetActive(false);
        materialPrefab.SetActive(false);
        showCategroy.gameObject.SetActive(false);
        trimPanel.SetActive(false);
        sizePanel.SetActive(false);
        line.SetActive(false);
        status = LoadStatus.None;
        string deviceModel = UnityEngine.SystemInfo.deviceModel;
        // For these two device model identifiers the left panel is shifted 100 units right.
        if (deviceModel.Contains("iPhone10,3") || deviceModel.Contains("iPhone10,6"))
        {
            leftPanel.transform.localPosition = new Vector3(100f, 0, 0);
        }

        this.gameObject.SetActive(true);
        lockToggle.isOn = false;
        CreateMat(data);
        CategroyBtnState = false;
        categroyBtn.onClick.Invoke();
    }
    /// <summary>
    /// Slots are named "0".."n-1" so MatClick can parse the index back, while their labels count
    /// from 1. Null or empty data leaves the list unchanged. Otherwise slot 0 is selected.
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
                    string name = (i + 1).ToString();
                    miniNode[i].image.texture = data[i].DiffuseTexture;
                    miniNode[i].Imagecolor = data[i].RGBColor;
                    miniNode[i].MiniData = data[i];
                    miniNode[i].nameTitle.text = string.Format("部位{0}", name);
                }
            }
            MatClick(miniNode[0].item);
        }
    }
    /// <summary>
    /// Highlights only the clicked slot, shows the adjustment buttons and material panel, and makes
    /// this slot's data the target of later changes. clickIndex is reset so that unSelect starts
    /// counting again.
    /// </summary>
    void MatClick(GameObject go)
    {
        leftMatIndex = int.Parse(go.name);
        for (int i = 0; i < miniNode.Count; i++)
        {
            if (i == leftMatIndex)
            {
                miniNode[i].State = true;
            }
            else
            {
                miniNode[i].State = false;
            }
        }
        clickIndex = 0;
        SetSelectState = true;
        materialPanel.SetActive(true);
        trimPanel.SetActive(false);
        sizePanel.SetActive(false);
        MiniModeMatData = miniNode[leftMatIndex].MiniData;
        ShareMethods.shareMethods.miniModelChangMaterial.selectMiniModelSubMaterial(miniNode[leftMatIndex].MiniData);
    }

    /// <summary>
    /// Sets each slider to current size over default size. For example, a width of 300 with
    /// defaultWidth 500 gives 0.6. A zero on either side falls back to 0.3. The enter flags are
    /// cleared before the values are set, so these changes send no size command.
    /// </summary>
    void CaculateTextureWidthAndHeight()
    {
        ShareMethods.shareMethods.miniModelChangMaterial.RetrunMaterialWidthAndHeight(MiniModeMatData.materialName, out width, out height, out textureAngle, out defaultWidth, out defaultLength);
        enterLengthSlider = false;
        enterWidthSlider = false;
        if (width == 0 || defaultWidth == 0)
        {
            widthSllider.value = 0.3f;
        }
        else
        {
            widthSllider.value = (float)width / defaultWidth;
        }
        if (height == 0 || defaultLength == 0)
        {
            lengthSlider.value = 0.3f;
        }
        else
        {
            lengthSlider.value = (float)height / defaultLength;
        }
    }

    /// <summary>
    /// Grows the pool to at least count slots and never shrinks it, then hides and deselects every
    /// slot. Callers re-show the slots they need. It returns false only when there is no template.
    /// </summary>
    bool CreatePool(int count)
    {
        if (matPrefab == null)
        {
            return false;
        }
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
            node.bgImage = item.transform.Find("bg").GetComponent<Image>();
            node.nameTitle = item.GetComponentInChildren<Text>();
            node.image = item.transform.Find("contentImage").GetComponentInChildren<RawImage>();
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                MatClick(item);
            });
            miniNode.Add(node);
        }
        for (int j = 0; j < miniNode.Count; j++)
        {
            miniNode[j].item.SetActive(false);
            miniNode[j].State = false;
        }
        return true;
    }
    
    #endregion

    #region  categroy
    /// <summary>
    /// Same pooling as CreatePool, for category buttons: it grows to count, never shrinks and hides
    /// all buttons.
    /// </summary>
    bool CreateCategroyBtnPool(int count)
    {
        if (categoryBtnPrefab == null)
        {
            return false;
        }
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
            node.image = item.GetComponentInChildren<RawImage>();
            node.titleText = item.GetComponentInChildren<Text>();
            categoryNode.Add(node);
        }
        for (int j = 0; j < categoryNode.Count; j++)
        {
            categoryNode[j].item.SetActive(false);
        }
        return true;
    }
    
    #endregion
    /// <summary>
    /// Hides the panel, stops downloads, and empties the material list and download queue. Pooled
    /// left slots and category buttons are kept.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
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
    /// Destroys every child of materialParent except the first, working from last to first.
    /// DestroyImmediate makes the indexes change at once rather than at frame end.
    /// </summary>
    private void DestroyExistPrefab()
    {
        if (materialParent.childCount > 0)
        {
            for (int i = materialParent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(materialParent.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// Saves the current edit, resets lighting and notifies CUserInterface, then closes the panel.
    /// </summary>
    void EndMiniMaterialsChange()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        CUserInterface.fnMiniModelMaterialComplete();
        Close();
    }

    /// <summary>
    /// Counts unSelect calls since the last slot selection.
    /// </summary>
    int clickIndex = 0;
    /// <summary>
    /// Width/length ratio captured when the lock is turned on.
    /// </summary>
    float percent;
    bool isLock = false;
    /// <summary>
    /// Needs MiniModeMatData, which MatClick sets, so every handler that reads it depends on a slot
    /// having been selected.
    /// </summary>
    private bool IsChangeMaterail
    {
        get
        {
            return ShareMethods.shareMethods.miniModelChangMaterial.IsChanged(MiniModeMatData.materialName);
        }
    }
    /// <summary>
    /// The first call closes the trim and size panels. The second hides the material panel and
    /// adjustment buttons, resets lighting and deselects every slot. Later calls do nothing until
    /// MatClick or Open resets the count.
    /// </summary>
    public void unSelect()
    {
        clickIndex++;
        switch (clickIndex)
        {
            case 1:
                trimPanel.SetActive(false);
                sizePanel.SetActive(false);
                break;
            case 2:
                SetSelectState = false;
                materialPanel.SetActive(false);
                ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
                foreach (var item in miniNode)
                {
                    item.State = false;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// View of one left-list slot. Its color setters write straight to the slot's UI components.
    /// </summary>
    class MiniNode
    {
        public GameObject item;
        public Color BgColor
        {
            set
            {
                bgImage.color = value;
            }
        }
        public Text nameTitle;
        public RawImage image;
        public MiniModelMaterialData MiniData;
        public Image bgImage;
        public Color Imagecolor
        {
            set
            {
                image.color = value;
            }
        }
        public Color titleColor
        {
            set
            {
                nameTitle.color = value;
            }
        }
        private bool state;
        /// <summary>
        /// Write-only. True gives a grey (103/255) background with white text, and false gives
        /// white with black text.
        /// </summary>
        public bool State
        {
            set
            {
                if (value)
                {
                    BgColor = new Color(103 / 255.0f, 103 / 255.0f, 103 / 255.0f, 1);
                    titleColor = Color.white;
                }
                else
                {
                    BgColor = Color.white;
                    titleColor = Color.black;
                }
            }
        }
    }
    /// <summary>
    /// Pooled category button, holding the category ID that ClcikCategroyBtn sends.
    /// </summary>
    class CategoryBtnNode
    {
        public GameObject item;
        public RawImage image;
        public int categoryId;
        public Text titleText;
    }

    /// <summary>
    /// One listed library material. imageCover is its selection highlight.
    /// </summary>
    class MaterialsNode
    {
        public GameObject item;
        public Image imageCover;
        public MaterialLibraryData libraryData;
        public Image image;
    }
    /// <summary>
    /// Template copied under materialParent for each library entry.
    /// </summary>
    public GameObject materialPrefab;
    public Transform materialParent;
}
