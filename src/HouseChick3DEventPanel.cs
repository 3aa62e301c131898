/*
 * Drives the pop-up edit panel for one product placed in a 3D room, using the product record that
 * DCPType parses from the panel's JSON. Button, toggle and drag handlers each fill a ChangeType
 * and pass it to CombineMethod, which names the action, serializes it with LitJson and hands the
 * string to CUserInterface. Open must run before any handler, because it fills the size inputs,
 * the mirror index and the favourite flag from the product. Turning on the order toggle downloads
 * the product's details and builds a grid of price-option buttons. A click on one of those buttons
 * moves mchoosedPrice to the price that matches the new option mix, sends the change to the
 * engine, and refreshes the enabled and selected state of every button.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;


public class HouseChick3DEventPanel : UIBase
{
    /// <summary>
    /// 关闭建
    /// </summary>
    public Button closeBtn;
    /// <summary>
    /// 文本
    /// </summary>
    public Text text;
    /// <summary>
    /// 确定建
    /// </summary>
    public Button sureBtn;

    /// <summary>
    /// 转移脚本
    /// </summary>
    public DragRotationProduct dragRotation;

    /// <summary>
    /// 复制提示
    /// </summary>
    public Button copyBtn;
    /// <summary>
    /// 收藏
    /// </summary>
    public Button favroiteBtn;
    /// <summary>
    /// 删除
    /// </summary>
    public Button delBtn;
    /// <summary>
    /// 镜像
    /// </summary>
    public Button mirrorBtn;
    /// <summary>
    /// 放置椅子
    /// </summary>
    public Button putChiarBtn;
    /// <summary>
    /// 编辑材质
    /// </summary> 
    public Button editMatBtn;
    /// <summary>
    /// 精细调整
    /// </summary>
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    /// <summary>
    /// 旋转调整
    /// </summary>
    public Button minusNinetyBtn;
    public Button zeroBtn;
    public Button hEightdegressBtn;
    public Button nineDegressBtn;

    /// <summary>
    /// 设计模式
    /// </summary>
    public Button selectBtn;
    public Button lastBtn;
    public Button nextBtn;

    /// <summary>
    /// 界面切换
    /// </summary>
    public Toggle rotationTog;  //旋转
    public Toggle orderTog;     //明细
    public Toggle fineTog;      //精调
    public Toggle assortTog;    //搭配

    /// <summary>
    /// input
    /// </summary>
    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    /// <summary>
    /// 精细调整的父物体
    /// </summary>
    public GameObject finePanel;
    /// <summary>
    /// 旋转的父物体
    /// </summary>
    public GameObject rotatePanel;//旋转的panel
    /// <summary>
    /// 明细的父物体
    /// </summary>
    public GameObject orderPanel;

    /// <summary>
    /// 明细的父亲物体
    /// </summary>
    public Transform parent;
    /// <summary>
    /// 标题和行的预制体
    /// </summary>
    public GameObject titlePrefab;

    /// <summary>
    /// 标题和行的内容
    /// </summary>
    public GameObject contentPrefab;
    public GameObject contentTitlePrefab;


    public GameObject setContentPrefab;
    public Transform priceParent;

    /// <summary>
    /// 无收藏
    /// </summary>
    public Sprite unFavrioutSprite;
    /// <summary>
    /// 收藏
    /// </summary>
    public Sprite favrioutSprite;

    public Toggle lockTogle;
    /// <summary>
    /// Length-to-width ratio, taken when the lock toggle is turned on; the length and width
    /// end-edit handlers use it to keep the two sizes in proportion.
    /// </summary>
    private float percent;
    private PriceOptionButtonNode selectButtonNode;

    /// <summary>
    /// 模型列表
    /// </summary>
    public List<ServiceResponseProductModelData> mModels;
    /// <summary>
    /// 价格列表
    /// </summary>
    public List<ServiceResponseProductPriceData> mPrices;
    /// <summary>
    /// 价格详情列表
    /// </summary>
    public List<ServiceResponseProductPriceDetailData> mPriceDetails;
    /// <summary>
    /// 价格选项列表
    /// </summary>
    public List<ServiceResponseProductPriceOptionData> mPriceOptions;
    /// <summary>
    /// 价格选项详情
    /// </summary>
    public List<ServiceResponseProductPriceOptionDetailData> mPriceOptionDetails;
    /// <summary>
    /// 选择的价格
    /// </summary>
    public ServiceResponseProductPriceData mchoosedPrice;

    const string exterion = "_3DProduct";//外部调用的外部标识


    /// <summary>
    /// Every price-option button built by initPriceView; OptionButtonCallBack walks this list to
    /// refresh each button's state after a click.
    /// </summary>
    List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();

    /// <summary>
    /// 选择概念集索引
    /// </summary>
    public int EnumIndex { get; private set; }
    private Image favSprtie;

    /// <summary>
    /// Returns null when no favourite button is assigned; otherwise it fetches the button's Image
    /// once and caches it in favSprtie.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            else
            {
                if (favSprtie == null)
                {
                    favSprtie = favroiteBtn.GetComponent<Image>();
                }
                return favSprtie;
            }
        }
    }

    bool favrioutSate;      //收藏状态
    /// <summary>
    /// The setter asks ZFTools to store the new state for the product's ID, parsed as an int. The
    /// sprite changes only when that callback reports true, but the field is set right away.
    /// Assigning the current value does nothing.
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
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID), value, (n) =>
            {
                if (n == true)
                {
                    ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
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
    /// The setter clamps to the range 1..PageCount and enables the previous button only above page
    /// 1 and the next button only below the last page. With PageCount 0 the value is clamped to 0
    /// and then raised to 1.
    /// </summary>
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        private set
        {
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 1)
                value = 1;

            ButtonState(value > 1, value < PageCount);
            pageIndex = value;
        }
    }

    private int pageCount;
    private int pageIndex = 1;
    public int PageCount
    {
        get
        {
            return pageCount;
        }
        // Setting a count of one or less disables both paging buttons; a larger count enables only
        // the next button, because paging starts on page 1.
        private set
        {
            if (value <= 1)
            {
                ButtonState(false, false);

            }
            else
            {
                ButtonState(false, true);
            }
            pageCount = value;
        }
    }
    /// <summary>
    /// Switches the previous (lastBtn) and next (nextBtn) paging buttons.
    /// </summary>
    void ButtonState(bool left, bool right)
    {
        lastBtn.interactable = left;
        nextBtn.interactable = right;
    }

    /// <summary>
    /// 初始化方法
    /// </summary>
    public override void Init()
    {
        // Registers every listener once. None of these handlers reads the product until Open has
        // set up the panel's JSON.
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // Checks length, height, width and then floor margin, each against its own range; the
            // first failed check returns, so nothing is sent and the panel stays open.
            if (!ZFTools.JudgeInput(lengthInput, 10f, 100000000))
            {
                return;
            }
            if (!ZFTools.JudgeInput(heightIput, 10f, 9999999))
            {
                return;
            }
            if (!ZFTools.JudgeInput(widthInput, 10f, 100000000))
            {
                return;
            }
            if (!ZFTools.JudgeInput(disLandInput, 0f, 1000000000))
            {
                return;
            }

            ChangeType ctype = new ChangeType();
            // Sends the current mirror state with the new sizes. The enum name loses its first
            // character, the prefix that Initialized adds to FlipStatus before parsing.
            int mirrorindext = EnumIndex % 4;
            string strving = ((MirrorEnum)mirrorindext).ToString();
            string mirrorstr = strving.Substring(1, strving.Length - 1);
            ctype.paramsAry.MirrorValue = mirrorstr;

            ctype.paramsAry.length = double.Parse(lengthInput.text);
            ctype.paramsAry.height = double.Parse(heightIput.text);
            ctype.paramsAry.width = double.Parse(widthInput.text);
            ctype.paramsAry.margin = double.Parse(disLandInput.text);

            // Uses the "_3DProductSucai" suffix instead of the default one, so the engine receives
            // the method name "sure_3DProductSucai".
            CombineMethod("sure", ctype, "_3DProductSucai");
            Close();
        });

        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });
        //朝下
        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });
        //朝左
        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });
        //朝右
        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });

        // Each button sends a fixed angle of -90, 0, 180 or 90 through RotationHandle, the same
        // path that the drag control uses below.
        minusNinetyBtn.onClick.AddListener(() =>
        {
            RotationHandle(-90);
        });
        zeroBtn.onClick.AddListener(() =>
        {
            RotationHandle(0);
        });
        hEightdegressBtn.onClick.AddListener(() =>
        {
            RotationHandle(180);
        });
        nineDegressBtn.onClick.AddListener(() =>
        {
            RotationHandle(90);
        });

        // The drag control is optional; when there is one, its angle event feeds RotationHandle,
        // so dragging and the angle buttons send the same "rotation" message.
        dragRotation = base.transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        delBtn.onClick.AddListener(() =>
        {
            // The delete message is sent before the panel closes; copy, below, sends its message
            // and leaves the panel open.
            CombineMethod("delete", new ChangeType());
            Close();
        });

        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", new ChangeType());
        });

        mirrorBtn.onClick.AddListener(() =>
        {
            // Steps to the next mirror state. For example, when EnumIndex goes from 3 to 4, 4 % 4
            // = 0 selects the first MirrorEnum value, whose name, without its first character, is
            // sent by Mirror.
            EnumIndex++;
            int mirrorindext = EnumIndex % 4;
            var strving = ((MirrorEnum)mirrorindext).ToString();
            string mirrorstr = strving.Substring(1, strving.Length - 1);
            Mirror(mirrorstr);
        });
        putChiarBtn.onClick.AddListener(() =>
        {
            // The chair panel gets the product's size before it opens; DCPType re-parses the JSON,
            // so it receives a fresh RoomProduct object.
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType.RoomProduct);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
            UIBaseManger.GetWindow<PutTheChairPanel>().Open(String.Empty);
        });

        //编辑材质
        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            UIBaseManger.CloseOpenPane();
            Close();
        });


        lockTogle.onValueChanged.AddListener((n) =>
        {
            if (n == true)
            {
                // Stores length divided by width at the moment the lock turns on. For example,
                // 2000 and 1000 store 2, which the end-edit handlers below then keep.
                percent = float.Parse(lengthInput.text) / float.Parse(widthInput.text);
            }
        });
        lengthInput.onEndEdit.AddListener((string a) =>
        {
            //限制输入大小
            if (ZFTools.JudgeInput(lengthInput, 10f, 9999999) && lockTogle.isOn == true)
            {
                widthInput.text = ((double.Parse(lengthInput.text)) / percent).ToString("F0");
            }

        });
        widthInput.onEndEdit.AddListener((string a) =>
        {
            //限制输入大小
            if (ZFTools.JudgeInput(widthInput, 10f, 9999999) && lockTogle.isOn == true)
            {
                lengthInput.text = ((long.Parse(widthInput.text)) * percent).ToString("F0");
            }
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            // Flips the favourite flag through the property setter, which sends the change to
            // ZFTools.
            FavrioutState = !FavrioutState;

        });



        // The rotation tab is the starting view; Open resets the panel to it on each opening.
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
        orderPanel.SetActive(false);

        rotationTog.onValueChanged.AddListener((n) =>
        {
            if (n == true)
            {
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                orderPanel.SetActive(false);

                // Sets the toggle itself, because Open invokes this handler directly with true
                // even when the toggle is off.
                rotationTog.isOn = true;
            }
        });
        fineTog.onValueChanged.AddListener((n) =>
        {
            if (n == true)
            {
                // Only the rotation and fine panels are switched here; orderPanel keeps whatever
                // state it had.
                rotatePanel.SetActive(false);
                finePanel.SetActive(true);

            }
        });
        assortTog.onValueChanged.AddListener((n) =>
        {
            if (n == true)
            {
                // Returns to the first page each time the assort tab is turned on.
                PageIndex = 1;
            }

        });
        orderTog.onValueChanged.AddListener((n) =>
        {
            ChangeColor(n);
        });
    }

    /// <summary>
    /// Runs only when the order toggle turns on; it requests the details of the current product,
    /// and ProductCallBack builds the price options from the reply.
    /// </summary>
    private void ChangeColor(bool state)
    {
        if (state)
        {
            var arr = new List<string>();
            arr.Add(DCPType.RoomProduct.productID);

            PCController.pcController.GetProductDetailController(arr, ProductCallBack);
        }
    }
    private void RecommedCallBack(bool state, GetRecommedProductResulstData data)
    {
        if (data.IsOperationSuccess)
        {
            PageCount = data.Result.RecordCount / 10 + 1;
        }
    }

    //精调的方法
    void FineTurning(string dir)
    {
        // dir is one of "up", "down", "left" or "right", from the four fine-tune buttons, and is
        // sent as the engine method "finetuning_3DProduct".
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }

    //镜像的方法
    void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    /// <summary>
    /// Order matters: base.Open runs first, then the lock is cleared before Initialized fills the
    /// inputs. The favourite state arrives later in a callback, and the panel is reset to the
    /// rotation tab.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        lockTogle.isOn = false;

        Initialized();

        // The callback's code 0 marks the product as a favourite and 1 marks it as not one; 2
        // returns without touching the sprite or the field, and any other code is treated as not a
        // favourite.
        ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID, (n) =>
        {
            bool state = false;
            switch (n)
            {
                case 0:
                    state = true;
                    break;
                case 1:
                    state = false;
                    break;
                case 2:
                    return;
                default:
                    break;
            }
            ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            // Writes the backing field directly rather than the property, so loading the state
            // does not send it back to ZFTools.
            favrioutSate = state;
        });



        rotationTog.onValueChanged.Invoke(true);



        int categoryID = DCPType.RoomProduct.categoryID;

        // The chair button is shown only for the category whose Value equals the fixed
        // conference-table title. When the category lookup returns null, the button keeps its
        // previous visibility.
        var pcOption = PCDatabase.pcDatabase.GetProductCatogory(categoryID);
        if (pcOption != null)
        {
            if (!String.IsNullOrEmpty(pcOption.Value) && pcOption.Value.Equals("会议桌"))
            {
                putChiarBtn.gameObject.SetActive(true);
            }
            else
            {
                putChiarBtn.gameObject.SetActive(false);
            }
        }
        if (!putChiarBtn.gameObject.activeSelf)
        {
            // When the chair button is hidden, the material button takes over its position and
            // size so that no gap is left; the material button is then shown only for mini-version
            // products.
            editMatBtn.transform.localPosition = putChiarBtn.transform.localPosition;
            editMatBtn.transform.GetComponent<RectTransform>().sizeDelta = putChiarBtn.transform.GetComponent<RectTransform>().sizeDelta;
        }
        editMatBtn.gameObject.SetActive(DCPType.RoomProduct.isMiniVersion);
    }



    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        // Acts only on a reply that is both successful and holds at least one record. It stops the
        // sprite downloads, clears the old option view, stores the products in PCDatabase and
        // rebuilds the view from the first product. A reply that fails either check shows its
        // error message with the argument 3.
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.RecordCount > 0)
            {
                StopAllCoroutines();
                DestroyChild();

                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false) && data.Result.Products.Count > 0)
                {
                    ServiceResponseProductData product = data.Result.Products[0];

                    mModels = product.Models;
                    mPrices = product.Prices;
                    mPriceDetails = product.PriceDetails;
                    mPriceOptions = product.PriceOptions;
                    mPriceOptionDetails = product.PriceOptionDetails;
                    if (mPrices.Count > 0)
                    {
                        // The first price is the default choice. With an empty price list,
                        // mchoosedPrice keeps its old value.
                        mchoosedPrice = mPrices[0];
                    }
                    initPriceView(mPriceOptions, mPriceOptionDetails, mPrices, mPriceDetails, mchoosedPrice);
                }
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
        }
    }


    /// <summary>
    /// Sends the chosen option to the engine. It starts from the product's current flip, angle,
    /// realSize ("length_width_height", where a part that fails to parse stays 0) and floor margin.
    /// A specification option replaces the size; any other bound option changes the model and
    /// material; an option bound to NONE sends nothing.
    /// </summary>
    void toU3dEngine(ServiceResponseProductPriceOptionDetailData ProducProductPriceOptionDetailtPrice)
    {
        ChangeType chageType = new ChangeType();

        chageType.paramsAry.MirrorValue = DCPType.RoomProduct.FlipStatus;

        chageType.paramsAry.angle = DCPType.RoomProduct.angle;

        var size = DCPType.RoomProduct.realSize;
        string[] newsize = size.Split('_');
        if (newsize.Length == 3)
        {
            double length = 0;
            double width = 0;
            double height = 0;
            double.TryParse(newsize[0], out length);
            double.TryParse(newsize[1], out width);
            double.TryParse(newsize[2], out height);
            chageType.paramsAry.length = length;
            chageType.paramsAry.width = width;
            chageType.paramsAry.height = height;
        }

        chageType.paramsAry.margin = DCPType.RoomProduct.marginFloor;

        if (ProducProductPriceOptionDetailtPrice.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
        {
            // A specification title holds three numbers separated by '*'. For example,
            // "1600*800*750" gives length 1600, width 800 and height 750. This message goes
            // straight to fnClickToModifyTheProductSize without a methodType; any other number of
            // parts shows an alert instead.
            string[] title = ProducProductPriceOptionDetailtPrice.Title.Split('*');
            if (title.Length == 3)
            {
                chageType.paramsAry.length = double.Parse(title[0]);
                chageType.paramsAry.width = double.Parse(title[1]);
                chageType.paramsAry.height = double.Parse(title[2]);
                var str = JsonMapper.ToJson(chageType);
                CUserInterface.userInterface.fnClickToModifyTheProductSize(str);
            }
            else
                PCController.pcController.showAlertMessage("数据异常",3);
        }
        //布艺
        else if (ProducProductPriceOptionDetailtPrice.BindType != ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoNONE)
        {

            // mchoosedPrice has already been moved to the new price by OptionButtonCallBack, so
            // the texture is taken from the new combination: the first of its option details with
            // a TextureID above 0.
            int PriceID = mchoosedPrice.ID;
            int makeupId = 0;
            for (int i = 0; i < ProductPriceOptionDetailsByPrice(mchoosedPrice).Count; i++)
            {
                var t = ProductPriceOptionDetailsByPrice(mchoosedPrice)[i].TextureID;
                if (t != null && t > 0)
                {
                    makeupId = ProductPriceOptionDetailsByPrice(mchoosedPrice)[i].TextureID.Value;
                }
                if (makeupId > 0)
                {
                    break;
                }
            }
            int ModelID = 0;
            // The inner break leaves only the current model's loop, so when several models hold
            // that texture, the last match wins; a ModelID of 0 means none was found.
            for (int i = 0; i < mModels.Count; i++)
            {
                ServiceResponseProductModelData model = mModels[i];
                for (int j = 0; j < model.Textures.Count; j++)
                {
                    if (makeupId == model.Textures[j].ID)
                    {
                        ModelID = model.Textures[j].ModelID;
                        break;
                    }
                }
            }
            chageType.paramsAry.ModelID = ModelID;
            chageType.paramsAry.MakeupID = makeupId;
            chageType.paramsAry.PriceID = PriceID;//用价格ID去调找对的模型或者材质          
            CombineMethod("ChangeModel", chageType);
        }
    }

    /// <summary>
    /// 展示价格选项
    /// </summary>
    /// <param name="PriceOptions"></param>
    /// <param name="PriceOptionDetails"></param>
    /// <param name="Prices"></param>
    /// <param name="PriceDetails"></param>
    /// <param name="choosedPrice"></param>
    void initPriceView(List<ServiceResponseProductPriceOptionData> PriceOptions, List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, List<ServiceResponseProductPriceData> Prices, List<ServiceResponseProductPriceDetailData> PriceDetails, ServiceResponseProductPriceData choosedPrice)
    {
        //清除上一次的模型选项
        if (selectButtonList.Count > 0)
        {
            // Only the list is cleared here; the old button objects are destroyed by DestroyChild
            // in ProductCallBack before this runs.
            selectButtonList.Clear();
        }

        // Each price option gets a title row and a grid of buttons under priceParent. Text options
        // use 120x20 cells and image options 50x50. Every option detail is compared with every
        // option, so the work grows with options times details.
        for (int i = 0; i < PriceOptions.Count; i++)
        {
            ServiceResponseProductPriceOptionData priceOption = PriceOptions[i];
            GameObject title = GameObject.Instantiate(titlePrefab);
            title.name = priceOption.Title;
            title.transform.localEulerAngles = Vector3.zero;
            title.transform.localScale = Vector3.one;

            title.GetComponent<Text>().text = priceOption.Title;
            title.transform.SetParent(priceParent);

            GameObject content = GameObject.Instantiate(setContentPrefab);

            if (priceOption.DisplayType == PriceOptionDto.PriceOptionDtoText)
            {
                content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(120, 20);
            }
            else
            {
                content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(50, 50);
            }

            content.name = priceOption.Title + "Panel";
            content.transform.localEulerAngles = Vector3.zero;
            content.transform.localScale = Vector3.one;
            content.transform.SetParent(priceParent);

            //产品详情里面每个大类的内容
            for (int j = 0; j < PriceOptionDetails.Count; j++)
            {
                ServiceResponseProductPriceOptionDetailData priceOptionDetail = PriceOptionDetails[j];
                if (priceOption.ID == priceOptionDetail.PriceOptionID)
                {


                    GameObject tGameObject = null;
                    if (priceOptionDetail.DisplayType == PriceOptionDto.PriceOptionDtoText)
                    {
                        tGameObject = GameObject.Instantiate(contentTitlePrefab);
                    }
                    else
                    {
                        tGameObject = GameObject.Instantiate(contentPrefab);

                    }
                    tGameObject.name = priceOptionDetail.Title;
                    tGameObject.transform.localEulerAngles = Vector3.zero;
                    tGameObject.transform.localScale = Vector3.one;
                    tGameObject.transform.SetParent(content.transform);

                    PriceOptionButtonNode button = tGameObject.GetComponent<PriceOptionButtonNode>();
                    if (button == null)
                        button = tGameObject.AddComponent<PriceOptionButtonNode>();

                    button.priceOptionDetailData = priceOptionDetail;
                    // A button is clickable only when putting it in place of its option's choice
                    // in the current price still matches some price, and it shows as selected when
                    // its detail belongs to the current price.
                    button.GetComponent<Button>().interactable = CanChoosed(button.priceOptionDetailData);
                    button.SelectState = isChoosed(button.priceOptionDetailData);

                    if (priceOptionDetail.DisplayType == PriceOptionDto.PriceOptionDtoText)
                    {
                        button.ContextTitle = priceOptionDetail.Title;
                    }
                    else
                    {
                        button.ContextTitle = priceOptionDetail.Title;
                        // Image options download their picture in a coroutine; a failed download
                        // leaves the prefab's image unchanged.
                        StartCoroutine(LoadSprite(priceOptionDetail.TitleImageURL, button.ContentImage));
                    }


                    selectButtonList.Add(button);
                    // Removing the handler before adding it keeps each button to a single
                    // subscription, even if the same component is reused.
                    button.CallBack -= OptionButtonCallBack;
                    button.CallBack += OptionButtonCallBack;

                }
            }

        }
    }

    /// <summary>
    /// Order matters: first a new price is picked for the clicked option, then the engine is told
    /// about the change, and then every button's selected and enabled state is recomputed against
    /// the new mchoosedPrice. Any exception is only logged, which leaves the later steps undone.
    /// </summary>
    void OptionButtonCallBack(GameObject go)
    {
        //在此设置其他选项的按钮禁用状态和选择状态
        PriceOptionButtonNode button = go.GetComponent<PriceOptionButtonNode>();
        if (button != null)
        {
            try
            {
                mchoosedPrice = changeChoosePrice(button.priceOptionDetailData);
                toU3dEngine(button.priceOptionDetailData);
                for (int i = 0; i < selectButtonList.Count; i++)
                {
                    selectButtonList[i].SelectState = isChoosed(selectButtonList[i].priceOptionDetailData);
                    selectButtonList[i].transform.GetComponent<Button>().interactable = CanChoosed(selectButtonList[i].priceOptionDetailData);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
    }
    /// <summary>
    /// 传入的选项是否能是选择  判断标准根据选择的价格的选项详情中的选项里面是否存在传入的选项
    /// </summary>
    /// <param name="BtnPriceOptionDetail">传入的选项</param>
    /// <returns></returns>
    bool CanChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        // Builds the option set of the current price, replaces the entry that shares the
        // candidate's PriceOptionID, and asks whether any price covers the result. For example,
        // with prices {a,x}, {b,x} and {b,y} and current {a,x}, candidate b gives {b,x} (enabled)
        // and candidate y gives {a,y} (disabled).
        bool isChoose = false;//标志位
        List<int> thePriceOptiondetailIDs = PriceOptiondetailIDsByPrice(mchoosedPrice);//保持选择的价格中所有的AOI信息
        List<ServiceResponseProductPriceOptionDetailData> ChoosedPriceOptiondetails = PriceOptiondetailsByPriceOptiondetailIDs(thePriceOptiondetailIDs);

        for (int i = 0; i < ChoosedPriceOptiondetails.Count; i++)
        {
            //配置单中又是判断选项类别和判断选项的ID,这样实现了假设有改变的选项的价格配置，如果能形成一个价格组合，就把哪个选项返回给设计端
            if (BtnPriceOptionDetail.PriceOptionID == ChoosedPriceOptiondetails[i].PriceOptionID)
            {
                ChoosedPriceOptiondetails[i] = BtnPriceOptionDetail;
            }
        }
        isChoose = PriceOptionDetailsIsInOnePriceGroup(ChoosedPriceOptiondetails);

        return isChoose;
    }

    /// <summary>
    /// True only when the candidate's ID is one of the option-detail IDs listed for the current
    /// price.
    /// </summary>
    bool isChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        bool isChoose = false;//标志位
        List<int> thePriceOptiondetailIDs = PriceOptiondetailIDsByPrice(mchoosedPrice);//保持选择的价格中所有价格选项详情ID

        for (int i = 0; i < thePriceOptiondetailIDs.Count; i++)
        {
            if (BtnPriceOptionDetail.ID == thePriceOptiondetailIDs[i])
            {
                isChoose = true;
                break;
            }
        }
        return isChoose;
    }

    /// <summary>
    /// 传入一个选项集合，判断该选项集合是否存在一个任意的价格中
    /// </summary>
    /// <param name="tPriceOptionDetails">选项</param>
    /// <returns></returns>
    bool PriceOptionDetailsIsInOnePriceGroup(List<ServiceResponseProductPriceOptionDetailData> tPriceOptionDetails)
    {
        // The set must have exactly one entry per price option, and some price must contain every
        // ID in it. The first such price stops the search; an empty price list gives false.
        bool isTrue = false;

        //判断传入的价格选项中是否包含所有的价格选项结构
        if (tPriceOptionDetails.Count == mPriceOptions.Count)
        {


            //判断是否有任意一个价格的是否能包含传入价格选项中
            for (int i = 0; i < mPrices.Count; i++)
            {
                ServiceResponseProductPriceData tPrice = mPrices[i];
                List<ServiceResponseProductPriceDetailData> tPriceDetails = PriceDetailsByPrice(tPrice);

                List<int> thePriceOptionDetailIDs = new List<int>();
                for (int j = 0; j < tPriceDetails.Count; j++)
                {
                    thePriceOptionDetailIDs.Add(tPriceDetails[j].PriceOptionDetailID);
                }
                bool isBelongToPriceOptionDetail = true;

                //判断是否存在所有价格选项详情的所有ID
                for (int j = 0; j < tPriceOptionDetails.Count; j++)
                {
                    bool isContain = thePriceOptionDetailIDs.Contains(tPriceOptionDetails[j].ID);
                    if (!isContain)
                    {
                        isBelongToPriceOptionDetail = false;
                        break;
                    }
                }

                isTrue = isBelongToPriceOptionDetail;
                if (isTrue)
                {
                    break;
                }

            }


        }
        else
        {
            isTrue = false;
        }
        return isTrue;
    }

    /// <summary>
    /// Linear filter of mPriceDetails by PriceID; a price with no rows gives an empty list.
    /// </summary>
    List<ServiceResponseProductPriceDetailData> PriceDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<ServiceResponseProductPriceDetailData> tPriceDetails = new List<ServiceResponseProductPriceDetailData>();
        for (int i = 0; i < mPriceDetails.Count; i++)
        {
            if (tPrice.ID == mPriceDetails[i].PriceID)
            {
                tPriceDetails.Add(mPriceDetails[i]);
            }
        }
        return tPriceDetails;
    }
    /// <summary>
    /// Same filter as PriceDetailsByPrice, but it keeps only the option-detail IDs.
    /// </summary>
    List<int> PriceOptiondetailIDsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<int> tPriceOptiondetailIDs = new List<int>();
        for (int i = 0; i < mPriceDetails.Count; i++)
        {
            if (tPrice.ID == mPriceDetails[i].PriceID)
            {
                tPriceOptiondetailIDs.Add(mPriceDetails[i].PriceOptionDetailID);

            }

        }
        return tPriceOptiondetailIDs;
    }
    /// <summary>
    /// 通过id获取对应的选项类集合
    /// </summary>
    /// <param name="PriceOptiondetailIDs"></param>
    /// <returns></returns>
    List<ServiceResponseProductPriceOptionDetailData> PriceOptiondetailsByPriceOptiondetailIDs(List<int> PriceOptiondetailIDs)
    {
        // Results follow the order of mPriceOptionDetails, not the order of the IDs, and an ID
        // listed twice adds its detail twice.
        List<ServiceResponseProductPriceOptionDetailData> tPriceOptiondetails = new List<ServiceResponseProductPriceOptionDetailData>();
        for (int i = 0; i < mPriceOptionDetails.Count; i++)
        {
            for (int j = 0; j < PriceOptiondetailIDs.Count; j++)
            {
                if (PriceOptiondetailIDs[j] == mPriceOptionDetails[i].ID)
                {
                    tPriceOptiondetails.Add(mPriceOptionDetails[i]);
                }
            }
        }
        return tPriceOptiondetails;
    }

    /// <summary>
    /// 获取此价格的价格选项详情集合
    /// </summary>
    /// <param name="tPrice">此价格</param>
    /// <returns>返回集合</returns>
    List<ServiceResponseProductPriceOptionDetailData> ProductPriceOptionDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<ServiceResponseProductPriceDetailData> tPriceDetails = PriceDetailsByPrice(tPrice);

        List<int> tPriceOptionIDs = new List<int>();
        for (int j = 0; j < tPriceDetails.Count; j++)
        {
            tPriceOptionIDs.Add(tPriceDetails[j].PriceOptionDetailID);
        }

        return PriceOptiondetailsByPriceOptiondetailIDs(tPriceOptionIDs);
    }

    /// <summary>
    /// 根据功能方法点击的选项为基础  获取价格
    /// </summary>
    /// <param name="PriceOptionDetails">物体选项数组</param>
    /// <param name="btnCanChoosedOptionDetail">点击后可以选择的基础选项</param>
    /// <returns>价格</returns>
    ServiceResponseProductPriceData PriceByProductPriceOptionDetails(List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, ServiceResponseProductPriceOptionDetailData btnCanChoosedOptionDetail)
    {
        // Returns the first price that contains every given detail. Otherwise it returns the last
        // price scanned whose rows include the clicked detail, or null when none does or when the
        // count differs from mPriceOptions. For example, with current {a,x} and a click on y, no
        // price has {a,y}, so {b,y} is returned as the fallback.
        ServiceResponseProductPriceData price = null;
        ServiceResponseProductPriceData fallbackPrice = null;//用来临时保存如果没查找到合适的价格就返回第一个包含能选择的选项
        bool isTrue = false;//标志位

        //判断传入的价格选项中是否包含所有的价格选项结构
        if (PriceOptionDetails.Count == mPriceOptions.Count)
        {

            ServiceResponseProductPriceData tPrice = null;
            //判断是否有任意一个价格的是否能包含传入价格选项中
            for (int i = 0; i < mPrices.Count; i++)
            {
                tPrice = mPrices[i];
                List<ServiceResponseProductPriceDetailData> tPriceDetails = PriceDetailsByPrice(tPrice);

                List<int> thePriceOptionDetailIDs = new List<int>();

                for (int j = 0; j < tPriceDetails.Count; j++)
                {
                    var tCheckPriceOption = tPriceDetails[j];
                    thePriceOptionDetailIDs.Add(tPriceDetails[j].PriceOptionDetailID);
                    if (tCheckPriceOption.PriceOptionDetailID == btnCanChoosedOptionDetail.ID)
                    {
                        fallbackPrice = tPrice;
                    }
                }

                bool isBelongToPriceOptionDetail = true;

                //判断是否存在所有价格选项详情的所有ID
                for (int j = 0; j < PriceOptionDetails.Count; j++)
                {
                    bool isContain = thePriceOptionDetailIDs.Contains(PriceOptionDetails[j].ID);
                    if (!isContain)
                    {
                        isBelongToPriceOptionDetail = false;
                        break;
                    }
                }
                isTrue = isBelongToPriceOptionDetail;
                if (isTrue)
                {
                    price = tPrice;
                    break;
                }
                price = fallbackPrice;
            }


        }
        return price;
    }



    /// <summary>
    /// Copies the current price's option details, swaps in the clicked detail for its option, and
    /// resolves the resulting set to a price, which may be the fallback or null.
    /// </summary>
    ServiceResponseProductPriceData changeChoosePrice(ServiceResponseProductPriceOptionDetailData btnCanChoosedPriceOptionDetail)
    {
        List<ServiceResponseProductPriceOptionDetailData> tPriceOptionDetails = ProductPriceOptionDetailsByPrice(mchoosedPrice);
        for (int j = 0; j < tPriceOptionDetails.Count; j++)
        {
            if (btnCanChoosedPriceOptionDetail.PriceOptionID == tPriceOptionDetails[j].PriceOptionID)
            {
                tPriceOptionDetails[j] = btnCanChoosedPriceOptionDetail;
            }
        }
        return PriceByProductPriceOptionDetails(tPriceOptionDetails, btnCanChoosedPriceOptionDetail);
    }
    /// <summary>
    /// realSize must hold at least three '_'-separated parts, for length, width and height. The
    /// margin is shown at ten times its stored value, so 7.5 becomes "75". The mirror index comes
    /// from parsing "a" followed by FlipStatus as a MirrorEnum name.
    /// </summary>
    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = DCPType.RoomProduct.productID;
        var str = DCPType.RoomProduct.realSize;
        string[] newsize = str.Split('_');
        lengthInput.text = newsize[0];
        widthInput.text = newsize[1];
        heightIput.text = newsize[2];

        disLandInput.text = string.Format("{0:F0}", DCPType.RoomProduct.marginFloor * 10);
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.RoomProduct.FlipStatus);
    }

    //3D物体中的属性
    void RotationHandle(float angle)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.angle = angle;
        CombineMethod("rotation", ctype);
    }

    /// <summary>
    /// Joins the action name and suffix into methodType. For example, "rotation" with the default
    /// suffix becomes "rotation_3DProduct". The whole ChangeType is then serialized and passed to
    /// fnModifyProduce3D.
    /// </summary>
    void CombineMethod(string method, ChangeType ctype, string exterions = "_3DProduct")
    {
        ctype.methodType = string.Format("{0}{1}", method, exterions);
        var str = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(str);
    }
    //把从家装中传的转换为类
    public DoubleClickProduct DCPType
    {
        // Parses JsonValue again on every access, so changes to the returned object are not kept.
        // When the JSON has no RoomProduct member, the whole JSON is read as the room product
        // itself.
        get
        {
            DoubleClickProduct jsonObj = JsonMapper.ToObject<DoubleClickProduct>(JsonValue);
            //这个是默认的方法
            if (jsonObj.RoomProduct == null)
            {
                RoomProductDto room = JsonMapper.ToObject<RoomProductDto>(JsonValue);
                jsonObj.RoomProduct = room;
            }
            return jsonObj;
        }
    }
    void DestroyChild()
    {
        StopCoroutine("LoadSprite");
        if (priceParent.childCount > 0)
        {
            // Walks backwards because DestroyImmediate removes each child at once, so counting
            // forward would skip children as their indexes shift.
            for (int i = priceParent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(priceParent.GetChild(i).gameObject);
            }
        }

    }
    IEnumerator LoadSprite(string url, Image image)
    {
        var www = new WWW(url);
        yield return www;
        // On a successful download, the whole texture becomes a sprite with a centred pivot; on
        // error the image is left as it was.
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            var texture = www.texture;
            Sprite spriteFromTexture = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            image.sprite = spriteFromTexture;
        }

    }

}
