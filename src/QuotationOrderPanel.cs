/*
 * Shows a quotation order as groups of products per room and keeps its totals, discount, local
 * save file and server submission in step. Products come from one of three sources: a single
 * item's saved JSON (parameterless Open), the JSON in JsonValue, or an existing OrdersData.
 * ColleactData groups them into dic, and Init fills one pooled QuotationProductNode per group. The
 * nodes report price changes through TotalCallBack and deletions through DeleteBack, which saves
 * and then reopens the panel. Edits and the discount are written as JSON to a per-solution .txt
 * file under ZFTools.GeneralPath; the quote is sent through PCController and can be exported by
 * email or PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class QuotationOrderPanel : MonoBehaviour {
    /// <summary>
    /// Lazily created singleton: the first access instantiates the prefab from Resources and keeps
    /// it alive across scene loads.
    /// </summary>
    private static QuotationOrderPanel instance;

    public static QuotationOrderPanel Instance {
        get {
            if (instance == null) {
                var prefab = Instantiate(Resources.Load<GameObject>("PC/3D/QuotationOrder"));

                instance = prefab.GetComponent<QuotationOrderPanel>();
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }
    public Texture2D texture;
    public InputField companyInput;
    public InputField userName;
    public InputField userNumber;

    public InputField clientName;
    public InputField clientContactName;
    public InputField clientNumber;
    public Button closeBtn;
    public Button editorBtn;
    public Button completeBtn;
    public Button shareBtn;
    public Button geneQuoSheetBtn;
    public Button exportExcel;
    public Button exportPdf;
    public Button sureExportBtn;
    public Text amountTitleTxt;
    public Text amountText;
    public Text depositText;
    public Text balanceText;
    public Button disBtn;
    [SerializeField] public GameObject disGameObject;
    public Text showCount;
    public InputField disInput;
    public Button savaeDisBtn;
    /// <summary>
    /// 分享容器，导出报价单和发送Email容器
    /// </summary>
    public GameObject expandGame;
    /// <summary>
    /// Scroll content whose local position is reset to zero after each rebuild, so the list starts
    /// at the top.
    /// </summary>
    public Transform content;
    private ScrollRect rect;
    /// <summary>
    /// 导出报价单
    /// </summary>
    public GameObject exportGame;
    public Button closeExprotGameBtn;
    [SerializeField] public InputField emailInput;
    private double discount = 0.30;
    /// <summary>
    /// Discount multiplier; -1 means none has been set. Values typed by the user are kept between
    /// 0.1 and 1, so 0.8 is shown as 8折.
    /// </summary>
    private double tempDiscount = -1;
    /// <summary>
    /// GUID generated by the last GetData call; the email export uses it when the panel is not
    /// showing an existing order.
    /// </summary>
    private string tempGUID = string.Empty;
    /// <summary>
    /// Save file of the single-item view; WriteSaveData uses it instead of TxtPath when
    /// isSingleItem is set.
    /// </summary>
    private string singlePath = string.Empty;
    /// <summary>
    /// 判断Json数据是否来源，意向预算界面
    /// </summary>
    public string JsonValue;
    public GameObject productContainer;
    public Transform containerTransform;
    private string path;
    /// <summary>
    /// Index where the current room run starts while ColleactData splits the sorted list.
    /// </summary>
    private int runStart = 0;
    /// <summary>
    /// True once the server has confirmed quote generation, or when an existing order is open; it
    /// allows Excel export and blocks generating again.
    /// </summary>
    private bool isCrateOrder = false;
    /// <summary>
    /// Set only by the parameterless Open; it makes DeleteBack call Open() again, leaves the cover
    /// image key empty and saves to singlePath.
    /// </summary>
    private bool isSingleItem = false;
    /// <summary>
    /// Pool of room containers; Create grows it but never shrinks it, and only Close destroys its
    /// members.
    /// </summary>
    List<QuotationProductNode> productNode;
    /// <summary>
    /// The existing order being viewed; null on the JSON and single-item routes.
    /// </summary>
    private OrdersData orderItem { get; set; }
    returnPrintData returnData;
    /// <summary>
    /// Room key to product list; its enumeration order is copied into showData so Init can index
    /// groups by position.
    /// </summary>
    Dictionary<string, List<PrintDataproductlist>> dic;
    List<string> showData;
    /// <summary>
    /// Locally saved data handed to each node; null when there is none or when an existing order is
    /// shown.
    /// </summary>
    private WriteData _writeData;
    private ClientsResponseData clientData;
    private MutilDeviceLoginReponseResultData userData;
    /// <summary>
    /// Undiscounted sum of all node totals; the discount is applied only when displaying or
    /// submitting.
    /// </summary>
    private double totalCount;

    /// <summary>
    /// The setter clamps negatives to 0, stores the undiscounted value and redraws the labels. For
    /// example, 1000 with tempDiscount 0.8 shows 800, a deposit of 240 and a balance of 560.
    /// Because every assignment redraws, assigning the current value again refreshes the text after
    /// the discount changes.
    /// </summary>
    public double TotalCount {
        get { return totalCount; }
        private set {
            if (value <= 0) {
                value = 0;
            }

            totalCount = value;
            string disMessage;
            double amount = 0;
            // Neither an unset discount nor exactly 1 adds a discount note to the title.
            if (tempDiscount == -1 || tempDiscount == 1) {
                amount = value;
                disMessage = string.Empty;
            } else {
                amount = value * tempDiscount;
                disMessage = string.Format("<color=red>{0}</color>", DisTipsMessage);
            }

            amountTitleTxt.text = string.Format("订单总价{0}:", disMessage);
            amountText.text = string.Format("<color=red>￥{0:F2}</color>", amount);
            depositText.text = string.Format("<color=red>￥{0:F2}</color>", amount * 0.30f);
            balanceText.text = string.Format("<color=red>￥{0:F2}</color>", amount * 0.70f);
        }
    }

    private bool editorState;

    /// <summary>
    /// Edit mode reaches only active nodes, so hidden pooled containers keep their state; it also
    /// swaps the edit, complete and share buttons and unlocks the client fields.
    /// </summary>
    public bool EditorState {
        get { return editorState; }
        set {
            if (productNode != null && productNode.Count > 0) {
                for (int i = 0; i < productNode.Count; i++) {
                    if (productNode[i].item.activeSelf) {
                        productNode[i].EditorState = value;
                    }
                }
           
            }
      
            editorBtn.gameObject.SetActive(!value);
            completeBtn.gameObject.SetActive(value);
            shareBtn.gameObject.SetActive(!value);
            ClientInfoState(value);
            editorState = value;
        }
    }

    private bool mineState;

    /// <summary>
    /// True means an existing order is shown read-only with only sharing available; false shows
    /// only the complete button. Callers set the client fields separately through ClientInfoState.
    /// </summary>
    public bool MineState {
        get { return mineState; }
        private set {
            if (value) {
                //此种情况一定不能编辑状态
                editorBtn.gameObject.SetActive(false);
                completeBtn.gameObject.SetActive(false);
                shareBtn.gameObject.SetActive(true);
            } else {
                editorBtn.gameObject.SetActive(false);
                completeBtn.gameObject.SetActive(true);
                shareBtn.gameObject.SetActive(false);
            }

            mineState = value;
        }
    }

    //用于编辑界面，编辑完成按钮，验证信息完善状态
    private bool CanSubmitState {
        get {
            // Only the client name is required before leaving edit mode.
            if (Verify(clientName.text, "请输入客户名称")) {
                return true;
            }

            return false;
        }
    }

    //验证
    private bool Verify(string value, string tips) {
        // Null and empty both fail, and the tip stays for 5 seconds.
        if (string.IsNullOrEmpty(value)) {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(tips, 5f);
            return false;
        }

        return true;
    }

    void Awake() {
        // A ScrollRect must exist among the children, otherwise the next line throws.
        rect = transform.GetComponentInChildren<ScrollRect>();
        rect.scrollSensitivity = 6;
        returnData = new returnPrintData();
        tempDiscount = -1;
        disGameObject.SetActive(false);
        dic = new Dictionary<string, List<PrintDataproductlist>>();
        showData = new List<string>();
        _writeData = new WriteData();
        shareBtn.gameObject.SetActive(false);
        expandGame.SetActive(false);
        exportGame.SetActive(false);
        // Base folder for every local save file built by TxtPath.
        path = ZFTools.GeneralPath;
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        completeBtn.onClick.AddListener(() => {
            // After validation, edit mode is closed first so the nodes settle before their data is
            // collected and saved.
            if (CanSubmitState) {
                EditorState = false;
                WriteSaveData();
            }
        });
        editorBtn.onClick.AddListener(() => {
            EditorState = !EditorState;
            if (expandGame.activeSelf) {
                expandGame.SetActive(false);
            }
        });
        shareBtn.onClick.AddListener(() => {
            expandGame.SetActive(!expandGame.activeSelf);
        });
        geneQuoSheetBtn.onClick.AddListener(() => {
            expandGame.SetActive(false); //隐藏掉分享窗口
            // An existing order, or one already generated in this session, cannot be submitted
            // again.
            if (MineState || isCrateOrder)  {
                    GlobalAlterPanel.Instance.Open("不能重复生成报价单", string.Empty, "确定", (confirmed) => {
                        return;
                    });
                return;
            }
            List<string> urlList = new List<string>();
            // A single item sends no image URL; other sources send the scheme image from
            // returnData.
            if (!isSingleItem) {
                urlList.Add(returnData.ImageUrl);
            }
            ZFTools.OpenLoadingPanel("正在生成报价单");
            // GetData is a property, so the request, including a fresh GUID stored in tempGUID, is
            // built at the moment of the click.
            PCController.pcController.personSaveQuotationOrder2V(GetData, urlList, CallBack);
        });
        exportExcel.onClick.AddListener(() => {
            expandGame.SetActive(false); //隐藏掉分享窗口
            // Email export needs a generated quote, so the address box only opens after CallBack
            // has set isCrateOrder.
            if (isCrateOrder) {
                exportGame.SetActive(true);
            } else {
                GlobalAlterPanel.Instance.Open("请先生成报价单在导出", string.Empty, "确定", (confirmed) => {
                    return;
                });
            }
        });
        exportPdf.onClick.AddListener(() => {
            // ReturnExprotData is built from the current field texts and active nodes at click
            // time.
            SelectPicturePanel.Instance.SavePdf(ReturnExprotData);
        });
        closeExprotGameBtn.onClick.AddListener(() => {
            exportGame.SetActive(false);
        });
        sureExportBtn.onClick.AddListener(() => {
            if (!string.IsNullOrEmpty(emailInput.text) && ZFTools.IsCorrectEmialAddress(emailInput.text)) {
                exportGame.SetActive(false);
                // An existing order exports under its own GUID, a generated quote under tempGUID;
                // when neither is set, nothing is sent.
                string guid = MineState ? orderItem.GUID : tempGUID;
                if (!string.IsNullOrEmpty(guid)) {
                    PCController.pcController.personExportOrder(guid, emailInput.text, ExportCallBack);
                }

            } else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请输入正确的邮箱地址", 5f);
            }

        });
        disBtn.onClick.AddListener(() => {
            disGameObject.SetActive(!disGameObject.activeSelf);
            // The dialog shows the undiscounted total and pre-fills either the current discount or
            // 0.30.
            showCount.text = string.Format("总价：  {0:F2}", TotalCount);
            if (tempDiscount != -1) {
                disInput.text = tempDiscount.ToString();
            } else {
                disInput.text = string.Format("{0}", 0.30);
            }

        });
        disInput.onEndEdit.AddListener((enteredText) => {
            double enteredDiscount;
            // Text that does not parse is left as typed; the save button rejects it later.
            if (double.TryParse(enteredText, out enteredDiscount)) {
                if (enteredDiscount >= 0.1 && enteredDiscount <= 1) {
                    disInput.text = enteredText;
                } else {
                    // Out-of-range values are cleared, so saving then fails to parse and shows the
                    // same tip.
                    disInput.text = string.Empty;
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入的折扣有误，请重新输入", 5f);
                }

            }
        });
        savaeDisBtn.onClick.AddListener(() => {
            // Only a value that parses is applied; onEndEdit keeps accepted values in the range
            // 0.1 to 1.
            double parsedDiscount;
            if (!double.TryParse(disInput.text, out parsedDiscount)) {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入的折扣有误，请重新输入", 5f);
                return;
            }
            tempDiscount = parsedDiscount;
            // Assigning the stored total back through the setter redraws the discounted labels
            // before the new discount is saved to disk.
            TotalCount = totalCount;
            WriteSaveData();
            disGameObject.SetActive(false);
        });
    }

    private void ExportCallBack(bool state, defaultAddData data) {
        // Success is judged only by data.IsOperationSuccess; the server's error text is shown
        // otherwise.
        if (data.IsOperationSuccess) {
            GlobalAlterPanel.Instance.Open("已发送到您的邮箱", string.Empty, "确定", (confirmed) => {
                return;
            });
        } else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    private void CallBack(bool state, defaultAddData data) {
        // The loading panel opened by the generate button is closed whatever the outcome.
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess) {
            GlobalAlterPanel.Instance.Open("报价单生成成功", string.Empty, "确定", (confirmed) => {
                return;
            });
            isCrateOrder = true;
        } else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }
    /// <summary>
    /// 专门针对iapdemo弹出报价单
    /// </summary>
    public void Open() {
        //专门针对，iOSdemo
        isSingleItem = true;
        // The single-item view is always editable, so the discount button and client fields are
        // enabled.
        MineState = false;
        disBtn.gameObject.SetActive(!MineState);
        ClientInfoState(!MineState);
        //读取当前案例的当前方案下的第一个案例内容
        var singleGUID = UIManger.Instance.OpenPanel<SingleDetailItem>().ExitSingleItem;
        clientData = JsonMapper.ToObject<ClientsResponseData>(ZFTools.GetSingleItemClientJsonStr());
        userData = JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        InitClientInfo(userData.CompanyName, userData.NickName, userData.PhoneNumber, clientData.Name, clientData.ContactName,
                        clientData.PhoneNumber);
        // With no saved data, only the total is reset and the panel's visibility is left
        // unchanged.
        if (!string.IsNullOrEmpty(singleGUID)) {
            WriteData _data = JsonMapper.ToObject<WriteData>(singleGUID);
            {
                if (!string.IsNullOrEmpty(_data.disCount)) {
                    // A stored discount string restores tempDiscount; a missing one clears it to
                    // -1.
                    tempDiscount = double.Parse(_data.disCount);
                } else {
                    tempDiscount = -1;
                }

                singlePath = UIManger.Instance.OpenPanel<SingleDetailItem>().TxtPath;
            }
            base.gameObject.SetActive(true);
            exportGame.SetActive(false);
            expandGame.SetActive(false);
            returnData = new returnPrintData();
            returnData.ImageUrl = _data.ImageUrl;
            List<PrintDataproductlist> singlePriorityProduct = new List<PrintDataproductlist>();
            UIManger.Instance.OpenPanel<SingleDetailItem>().ResetProductInfo();
            if (_data.info.Count > 0) {
                // Each saved DetailsInfo is copied into the product shape the nodes expect.
                for (int i = 0; i < _data.info.Count; i++) {
                    var p = new PrintDataproductlist();
                    p.ID = _data.info[i].ID.ToString();
                    p.Name = _data.info[i].Name;
                    p.GuiGe = _data.info[i].Description;
                    p.RoomGUID = _data.info[i].RoomGUID;
                    p.imageurl = _data.info[i].imageurl;
                    p.unit = _data.info[i].unit;
                    p.price = _data.info[i].price;
                    p.PriceID = _data.info[i].PriceID.ToString();
                    p.count = _data.info[i].count;
                    singlePriorityProduct.Add(p);
                }

                returnData.GUID = _data.GUID;
                returnData.ProductList = singlePriorityProduct;
                // A single item always uses one container titled "意向框", which receives the parsed
                // save data directly.
                if (Create(1)) {
                    productNode[0].item.SetActive(true);
                    productNode[0].title.text = "意向框";
                    productNode[0].solutionGUID = returnData.soulutionGUID;
                    productNode[0].tempOrders = orderItem;
                    productNode[0]._writeData = _data;
                    // Removing before adding keeps one subscription when Open runs again after a
                    // delete.
                    productNode[0].DeleteCallBack -= DeleteBack;
                    productNode[0].DeleteCallBack += DeleteBack;
                    productNode[0].SortData = singlePriorityProduct;
                    productNode[0].CallBack -= TotalCallBack;
                    productNode[0].CallBack += TotalCallBack;
                    productNode[0].EditorState = !MineState;
                    productNode[0].TotalContent = productNode[0].TotalCount.ToString("F2");
                    // Adds to the running total, which Close or DeleteBack has already set to 0.
                    TotalCount += productNode[0].TotalCount;
                }
                content.localPosition = Vector3.zero;
            } else {
                // Create(0) hides every pooled container, so an empty item shows no groups and a
                // zero total.
                Create(0);
                tempDiscount = -1;
                TotalCount = 0;
                return;
            }
        } else {
            TotalCount = 0;
        }




    }

    public void Open(OrdersData data) {

        base.gameObject.SetActive(true);
        exportGame.SetActive(false);
        expandGame.SetActive(false);
        // A null order means an editable new quote; a real order is read-only and counts as
        // already generated, so it can be exported.
        MineState = data == null ? false : true;
        disBtn.gameObject.SetActive(!MineState);
        isCrateOrder = MineState;
        ClientInfoState(!MineState);
        // JsonValue takes priority over the passed order, and orderItem is cleared on that route.
        if (!string.IsNullOrEmpty(JsonValue)) {
            orderItem = null;
            returnData = JsonMapper.ToObject<returnPrintData>(JsonValue);
            var jsonStr = ZFTools.GetCurSelectClientDataJsonStr();
            clientData = JsonMapper.ToObject<ClientsResponseData>(jsonStr);
            var dataStr = ZFTools.GetLoginD3UserDataJsonStr();
            userData = JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(dataStr);
            InitClientInfo(userData.CompanyName, userData.NickName, userData.PhoneNumber, clientData.Name, clientData.ContactName,
                            clientData.PhoneNumber);
        } else {
            orderItem = data;
            // Products are appended to returnData.ProductList, which Close empties, using the
            // order's modified price and room name.
            for (int i = 0; i < data.Details.Count; i++) {
                var p = new PrintDataproductlist();
                p.ID = data.Details[i].ProductID.ToString();
                p.Name = data.Details[i].ProductName;
                p.GuiGe = data.Details[i].ProductSpecification;
                p.RoomGUID = data.Details[i].RoomGUID;
                p.imageurl = data.Details[i].ProductImageUrl;
                p.unit = data.Details[i].ProductUnit;
                p.price = data.Details[i].ModifiedPrice;
                p.PriceID = data.Details[i].PriceID.ToString();
                p.count = data.Details[i].ProductCount;
                p.RoomName = data.Details[i].RoomName;
                returnData.ProductList.Add(p);
            }

            // Missing seller or client phone numbers become empty strings before they fill the
            // fields.
            var privateMobile = string.IsNullOrEmpty(data.Seller.SellerPhoneNumber) ? string.Empty : data.Seller.SellerPhoneNumber;
            var contanctMnumber = string.IsNullOrEmpty(data.Client.ContactPhoneNumber) ? string.Empty : data.Client.ContactPhoneNumber;
            InitClientInfo(data.Seller.CompanyName, data.Seller.Nickname, privateMobile,
                            data.Client.Name, data.Client.ContactName, contanctMnumber);
        }


        // Every Open(OrdersData) route ends by grouping the products and building the containers.
        ColleactData();
    }

    /// <summary>
    /// 集合前台返回的数据
    /// </summary>
    void ColleactData() {
        //排序
        var sortData = returnData.ProductList.OrderBy(c => c.RoomGUID).ToList();
        // With no products, the discount and total reset and all containers are hidden.
        if (returnData.ProductList.Count <= 0) {
            tempDiscount = -1;
            TotalCount = 0;
            Create(0);
            return;
        }
        var reverData = ReadSaveData();
        // Local save data counts only for editable quotes; an existing order takes its discount
        // from PriceDiscount, and no value means -1.
        if (!string.IsNullOrEmpty(reverData) && !MineState) {
            _writeData = JsonMapper.ToObject<WriteData>(reverData);
            if (!string.IsNullOrEmpty(_writeData.disCount)) {
                tempDiscount = double.Parse(_writeData.disCount);
            } else {
                tempDiscount = -1;
            }
        } else {
            _writeData = null;
            if (MineState) {
                if (!orderItem.PriceDiscount.HasValue) {
                    tempDiscount = -1;
                } else {
                    tempDiscount = orderItem.PriceDiscount.Value;
                }
            } else {
                tempDiscount = -1;
            }

        }
        //排序完成后
        var roomGUID = sortData[0].RoomGUID;
        // Null or empty GUIDs sort first, so an empty first and an empty last GUID mean no product
        // has a room, and they all form one group keyed "Item".
        if (string.IsNullOrEmpty(roomGUID) && string.IsNullOrEmpty(sortData[sortData.Count - 1].RoomGUID)) {
            dic.Add("Item", returnData.ProductList);
        } else {
            // A single product forms one group under its own room.
            if (returnData.ProductList.Count == 1) {
                dic.Add(roomGUID, returnData.ProductList);
            } else {
                runStart = 0;
                // Each time the room changes at index i, the run that started at runStart is
                // stored for the previous room. The remainder from i onward is provisionally
                // stored for the new room.
                for (int i = 1; i < sortData.Count; i++) {
                    // Products with no room (a null or empty GUID, sorted first) make one run, keyed "".
                    var lastGUID = sortData[i - 1].RoomGUID ?? string.Empty;
                    if ((sortData[i].RoomGUID ?? string.Empty) != lastGUID) {
                        var count = i - runStart;
                        if (!dic.ContainsKey(lastGUID)) {
                            dic.Add(lastGUID, sortData.Skip(runStart).Take(i).ToList());
                        } else {
                            // The run for a room that already holds a provisional remainder is
                            // overwritten with its exact slice of i - runStart items.
                            dic[lastGUID].Clear();
                            dic[lastGUID] = sortData.Skip(runStart).Take(i - runStart).ToList();
                        }

                        // The new room is added only once; its provisional remainder is trimmed
                        // when its own run ends.
                        if (!dic.ContainsKey(sortData[i].RoomGUID)) {
                            dic.Add(sortData[i].RoomGUID, sortData.Skip(i).Take((sortData.Count - i)).ToList());
                        }

                        runStart = i;
                    }
                }
                // If runStart is still 0, every item shares one RoomGUID, so the whole list
                // becomes one group.
                if (runStart == 0) {
                    dic.Add(roomGUID, returnData.ProductList);
                }
            }
        }
        // showData mirrors dic's key order, so index i in Init selects the i-th group.
        showData.Clear();
        foreach (var item in dic) {
            showData.Add(item.Key);
        }
        Init(dic);
    }
    /// <summary>
    /// 初始化容器内容
    /// </summary>
    /// <param name="data"></param>
    void Init(Dictionary<string, List<PrintDataproductlist>> data) {
        // Create returns false only without a container prefab, in which case nothing is shown.
        if (Create(data.Count)) {
            for (int i = 0; i < data.Count; i++) {
                productNode[i].item.SetActive(true);
                //产品名称转换
                string title = string.IsNullOrEmpty(data[showData[i]][0].RoomGUID) ? "意向框" : data[showData[i]][0].RoomName;
                // Read-only orders and room-less groups show the title as stored. Editable groups
                // parse the room name as an integer room-type code and look it up, and an empty
                // name shows "未命名".
                if (MineState || string.IsNullOrEmpty(data[showData[i]][0].RoomGUID)) {
                    productNode[i].title.text = title;
                } else {
                    productNode[i].title.text = string.IsNullOrEmpty(title) ? "未命名" : RoomStyleAndType.Instance.FindRoomTypeByCode(int.Parse(title));
                }

                productNode[i].solutionGUID = returnData.soulutionGUID;
                productNode[i].DeleteCallBack -= DeleteBack;
                productNode[i].DeleteCallBack += DeleteBack;
                productNode[i].tempOrders = orderItem;
                productNode[i]._writeData = _writeData;
                productNode[i].SortData = data[showData[i]];
                productNode[i].CallBack -= TotalCallBack;
                productNode[i].CallBack += TotalCallBack;
                // Nodes are editable unless an existing order is shown.
                productNode[i].EditorState = !MineState;
                productNode[i].TotalContent = productNode[i].TotalCount.ToString("F2");
                // Each group's total is added through the setter, so the labels update as the
                // groups are filled.
                TotalCount += productNode[i].TotalCount;
            }
        }
        content.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 删除容器后返回的CallBack,在此做数据集合，写入本地
    /// </summary>
    /// <param name="value"></param>
    void DeleteBack(string value) {
        // All node subscriptions are removed first, because the reopen below subscribes them
        // again.
        for (int i = 0; i < productNode.Count; i++) {
            productNode[i].DeleteCallBack -= DeleteBack;
            productNode[i].CallBack -= TotalCallBack;
        }

        // The value has the form "ID_PriceID"; the two parts identify the product to remove.
        var idParts = value.Split('_');
        // dic is emptied so ColleactData can add the same room keys again without duplicates.
        dic.Clear();
        // The remaining node state is saved before the rebuild reads it back through ReadSaveData.
        WriteSaveData();
        TotalCount = 0;
        // A single item is rebuilt from its own save data by running the parameterless Open again.
        if (isSingleItem) {
            Open();
        } else {
            if (orderItem == null) {
                // On the JSON route, the matching product is removed from a fresh parse and
                // JsonValue is rewritten, so Open(null) below parses the shorter list.
                returnData = JsonMapper.ToObject<returnPrintData>(JsonValue);
                for (int i = 0; i < returnData.ProductList.Count; i++) {
                    if (returnData.ProductList[i].ID.Equals(idParts[0]) && returnData.ProductList[i].PriceID.Equals(idParts[1])) {
                        returnData.ProductList.RemoveAt(i);
                    }
                }
                JsonValue = JsonMapper.ToJson(returnData);
            }
            Open(orderItem);
        }
    }

    /// <summary>
    /// 初始化客户，设计师信息
    /// </summary>
    /// <param name="salsCompany"></param>
    /// <param name="salsContanct"></param>
    /// <param name="salsPhone"></param>
    /// <param name="clientname"></param>
    /// <param name="clientContact"></param>
    /// <param name="clientPhone"></param>
    void InitClientInfo(string salsCompany, string salsContanct, string salsPhone, string clientname, string clientContact, string clientPhone) {
        companyInput.text = salsCompany;
        userName.text = salsContanct;
        userNumber.text = salsPhone;
        clientName.text = clientname;
        clientContactName.text = clientContact;
        clientNumber.text = clientPhone;
    }

    /// <summary>
    /// 客户信息的输入状态
    /// </summary>
    /// <param name="value"></param>
    void ClientInfoState(bool value) {
        // Turning off interaction and each field's background Image makes read-only client info
        // appear as plain text.
        companyInput.interactable = value;
        companyInput.GetComponent<Image>().enabled = value;
        userName.interactable = value;
        userName.GetComponent<Image>().enabled = value;
        userNumber.interactable = value;
        userNumber.GetComponent<Image>().enabled = value;
        clientName.interactable = value;
        clientName.GetComponent<Image>().enabled = value;
        clientContactName.interactable = value;
        clientContactName.GetComponent<Image>().enabled = value;
        clientNumber.interactable = value;
        clientNumber.GetComponent<Image>().enabled = value;
    }

    /// <summary>
    /// 统计总价格回调
    /// </summary>
    /// <param name="value"></param>
    void TotalCallBack(double value) {
        // Nodes report price changes as differences; the setter keeps the sum at 0 or above.
        TotalCount += value;
    }

    /// <summary>
    /// 生成报价单
    /// </summary>
    bool Create(int count) {
        // Without a prefab nothing can be built, so callers skip filling.
        if (productContainer == null) {
            return false;
        }

        if (productNode == null) productNode = new List<QuotationProductNode>();

        // The pool grows to count containers with names starting at 1. With 3 existing and count
        // 2, none are created and all 3 are hidden, and Init then shows the first 2.
        for (int i = productNode.Count; i < count; i++) {
            var container = Instantiate(productContainer);
            container.name = (i + 1).ToString();
            container.transform.SetParent(containerTransform);
            container.transform.localScale = Vector3.one;
            container.transform.localEulerAngles = Vector3.zero;
            var item = container.GetComponent<QuotationProductNode>();
            if (item != null) {
                item.item = container;
            }

            productNode.Add(item);
        }
        // Every container is hidden; callers reactivate only those they fill.
        for (int i = 0; i < productNode.Count; i++) {
            productNode[i].item.SetActive(false);
        }
        return true;
    }
    public void Close() {
        // Resets the per-order state so the next Open starts from an empty product list and a zero
        // total.
        dic.Clear();
        exportGame.SetActive(false); 
        isCrateOrder = false;
        _writeData = null;
        returnData.ProductList.Clear();
        runStart = 0;
        orderItem = null;
        if (productNode != null && productNode.Count > 0) {
            for (int i = 0; i < productNode.Count; i++) {
                productNode[i].DeleteCallBack -= DeleteBack;
                productNode[i].CallBack -= TotalCallBack;
                // Containers are destroyed immediately, so a later Create builds a new set.
                DestroyImmediate(productNode[i].item);
            }
            productNode.Clear();
        }
        base.gameObject.SetActive(false);
        // The field is set directly, so the labels are not redrawn while the panel is hidden.
        totalCount = 0;
        tempGUID = string.Empty;
        isSingleItem = false;
        singlePath = string.Empty;
        disGameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a new request on each read, and each read also replaces tempGUID with a new GUID.
    /// </summary>
    private SaveQuotationOrder2VReqeustData GetData {
        get {
            SaveQuotationOrder2VReqeustData data = new SaveQuotationOrder2VReqeustData();
            data.Version = 2;
            if (isSingleItem) {
                //如果是单件案例，直接传一个空的字符串
                data.CoverImageKey = string.Empty;
            } else {
                //复数方案的时候 ，传方案  GUID
                data.CoverImageKey = Path.GetFileNameWithoutExtension(returnData.ImageUrl);
            }
            data.IsSendingFinanceAuditing = false; //不审核
            Client client = new Client();
            client.GUID = clientData.GUID;
            client.Name = clientName.text;
            client.ContactName = clientContactName.text;
            client.ContactPhoneNumber = clientNumber.text;
            client.Category = clientData.Category;
            data.Client = client;
            var details = new List<DetailsData>();
            var productNumber = 0;
            double totalOriginal = 0;
            if (productNode != null && productNode.Count > 0) {
                for (int i = 0; i < productNode.Count; i++) {
                    // Only active containers contribute details, product counts and original
                    // amounts.
                    if (productNode[i].item.activeSelf) {
                        details.AddRange(productNode[i].Details);
                        productNumber += productNode[i].NumberCount;
                        totalOriginal += productNode[i].TotalOriginalAmount;
                    }
                }
            }
            data.Details = details;
            // Payment and delivery terms are fixed values, and only the address comes from the
            // logged-in user.
            Payment payment = new Payment();
            payment.MethodDescription = "银行转帐";
            payment.PayerTypeDescription = "客户本身";
            payment.PaymentTermsCode = "15";
            payment.PaymentTermsDescription = "预付30%订金，余款到账发货；此金额含税金，含运费及安装费。";
            data.Payment = payment;
            var deliver = new Delivery();
            deliver.CountryName = "中国";
            deliver.CountryCode = "中国";
            deliver.ProvienceID = 110000;
            deliver.CityID = 110100;
            deliver.Address = userData.AddressDetail;
            deliver.DeliveryTimeDay = 15;
            deliver.PackageTypeDescription = "单套包装";
            data.Delivery = deliver;
            data.CustomerID = ZFTools.GetCustomerID();
            // The formula total is undiscounted. For example, 2000 with a discount of 0.9 sends
            // PriceDiscount 0.9 and FinalTotalAmount 1800; an unset discount sends 1 and 2000.
            data.FormulaTotalAmount = TotalCount;

            data.GUID = Guid.NewGuid().ToString();
            tempGUID = data.GUID;//再重新赋值GUID，供后边导出使用
            data.TotalOriginalAmount = totalOriginal;
            //如果没有修改折扣系数，则传入1
            data.PriceDiscount = tempDiscount == -1 ? 1 : tempDiscount;
            data.FinalTotalAmount = tempDiscount == -1 ? TotalCount : TotalCount * tempDiscount;
            data.ProductTotalCount = productNumber;
            data.CreatedTime = DateTime.Now.ToString();
            data.Note = "备注";
            return data;
        }
    }
    //导出需要的数据
    private ExportData ReturnExprotData {
        get {
            // Returns null when no product data exists.
            if (returnData == null) {
                return null;
            } else {
                ExportData exportData = new ExportData();
                exportData.companyName = companyInput.text;
                exportData.userName = userName.text;
                exportData.userPhone = userNumber.text;
                exportData.clientName = clientName.text;
                exportData.clientContanctName = clientContactName.text;
                exportData.clientPhone = clientNumber.text;
                if (productNode != null && productNode.Count > 0) {
                    for (int i = 0; i < productNode.Count; i++) {
                        if (productNode[i].gameObject.activeSelf) {
                            // The index is appended to each title so that two rooms with the same
                            // name, such as "意向框0" and "意向框1", stay separate keys.
                            exportData.dicProducts.Add(productNode[i].title.text + i, productNode[i].TempData);
                        }
                    }
                }
                //总价
                var efficeintDiscount = tempDiscount == -1 ? 1 : tempDiscount;
                // The total is written unformatted, while the balance (70%) and deposit (30%) are
                // rounded to two decimals.
                exportData.totalCount = (TotalCount * efficeintDiscount).ToString();
                exportData.remindCount = string.Format("{0:F2}", TotalCount * efficeintDiscount * 0.70f);
                exportData.disCount = string.Format("{0:F2}", TotalCount * efficeintDiscount * 0.30f);
                exportData.dis = DisTipsMessage;
                return exportData;
            }
        }
    }

    private string DisTipsMessage {
        get {
            string disMessage = string.Empty;
            // No note for an unset discount or for one within 0.001 of 1; otherwise the multiplier
            // is shown in tenths, so 0.85 becomes "(已折扣8.5折)".
            if (tempDiscount == -1 || Math.Abs(tempDiscount - 1) <= 0.001f) {
                disMessage = string.Empty;
            } else {
                var newValue = tempDiscount * 10;
                disMessage = string.Format("(已折扣{0}折)", newValue);
            }

            return disMessage;
        }
    }

    /// <summary>
    /// 封装写入本地数据的格式
    /// </summary>
    /// <returns></returns>
    private WriteData AssemblyWriteData() {
        WriteData data = new WriteData();
        // Without product data there is nothing to save, and WriteSaveData skips writing.
        if (returnData == null) {
            return null;
        }

        data.GUID = returnData.GUID;
        data.soulutionGUID = returnData.soulutionGUID;
        data.ImageUrl = returnData.ImageUrl;
        data.SmallImageUrl = returnData.SmallImageUrl;
        data.info = new List<DetailsInfo>();
        if (productNode != null && productNode.Count > 0) {
            for (int i = 0; i < productNode.Count; i++) {
                // Only active containers contribute their saved rows.
                if (productNode[i].gameObject.activeSelf) {
                    data.info.AddRange(productNode[i].WriteData);
                }
            }
        }
        // With no rows, the discount is stored as "-1", so reloading clears it.
        if (data.info.Count > 0) {
            data.disCount = tempDiscount.ToString();
        } else {
            data.disCount = string.Format("{0}", -1);
        }



        return data;

    }

    /// <summary>
    /// 写入本地缓存数据
    /// </summary>
    private void WriteSaveData() {
        // Creates the save folder on first use so the write below has a directory.
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        if (AssemblyWriteData() != null) {
            var content = JsonMapper.ToJson(AssemblyWriteData());
            string tempPath = null;
            // A single item saves to the path its detail panel supplied; other quotes use the
            // per-solution file.
            if (isSingleItem && !string.IsNullOrEmpty(singlePath)) {
                tempPath = singlePath;
            } else {
                tempPath = TxtPath;
            }
            SaveDataToLocal(tempPath, content);
        }

    }
    /// <summary>
    /// <param name="path">文件路径</param>
    /// <param name="content">写入信息</param>
    /// </summary>
    private void SaveDataToLocal(string path, string content) {
        // Both branches write the content as UTF-8 and replace any earlier file.
        if (File.Exists(path)) {
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            File.WriteAllBytes(path, bytes);
        } else {
            FileInfo tempInfo = new FileInfo(path);
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            File.WriteAllBytes(path, bytes);
        }
    }

    /// <summary>
    /// 读取本地数据
    /// </summary>
    /// <returns></returns>
    private string ReadSaveData() {
        // A missing file gives an empty string, which ColleactData treats as no saved data.
        if (File.Exists(TxtPath)) {
            var readValue = File.ReadAllText(TxtPath, Encoding.UTF8);

            return readValue;
        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// The path is "&lt;GeneralPath&gt;/&lt;soulutionGUID&gt;.txt"; without returnData it is just
    /// the folder.
    /// </summary>
    private string TxtPath {
        get {
            if (returnData != null) {
                return path + "/" + returnData.soulutionGUID + ".txt";
            } else {
                return path;
            }

        }
    }

    void OnDestroy() {
        // Saves pending container state when the panel is destroyed with groups still built.
        if (productNode != null && productNode.Count > 0) {
            WriteSaveData();
        }
        GC.Collect();
    }
}
