/*
 * Drives the personal home screen. A left column switches between customer management, basic
 * settings and solution sub-panels. The customer list is paged and drawn into a pool of ten
 * reusable rows, a pair of toggles switches the range type, and the settings area holds actions
 * such as version check and logout. Init looks up controls by child path, wires the listeners and
 * builds the row pool; Open then fills the profile header, picks the starting sub-panel and, on
 * first open, collects reminder popups page by page. Server requests go through PCController and
 * answer via callbacks that update shared fields such as pageIndex, pageCount, Items and dataCount
 * before redrawing, and Close clears login data, stops coroutines and detaches row callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 个人版首页界面类
/// </summary>
public class PersonHomePanel : UIView {
    /// <summary>
    /// 打开新界面后传递客户信息数据
    /// </summary>
    public Action<ClientsResponseData> SetCusotmerDataDetailHandel;
    /// <summary>
    /// 个人数据按钮
    /// </summary>
    private Button selfDataBtn;
    /// <summary>
    /// 客户管理按钮
    /// </summary>
    private Button customMgrBtn;
    /// <summary>
    /// 基础设置按钮
    /// </summary>
    private Button basicBtn;
    /// <summary>
    /// 方案按钮
    /// </summary>
    private Button solutionBtn;
    /// <summary>
    /// 显示昵称文本
    /// </summary>
    private Text selfText;
    /// <summary>
    /// 显示头像Image
    /// </summary>
    private RawImage selfImage;
    /// <summary>
    /// vip标识
    /// </summary>
    public GameObject vipImage;
    /// <summary>
    /// 默认头像贴图
    /// </summary>
    private Texture2D defaultTexture;
    /// <summary>
    /// 底部菜单个人按钮
    /// </summary>
    private Button selfBtn;
    /// <summary>
    /// 底部菜单设计按钮
    /// </summary>
    private Button designBtn;
    /// <summary>
    /// 底部菜单配置器
    /// </summary>
    public Button singleItemBtn;
    /// <summary>
    /// 客户管理子界面创建按钮
    /// </summary>
    private Button createBtn;
    /// <summary>
    /// 搜索按钮
    /// </summary>
    private Button searchBtn;
    /// <summary>
    /// 搜索输入框
    /// </summary>
    private InputField searchInput;
    /// <summary>
    /// 客户管理子界面路径
    /// </summary>
    private static string center = "Center/CustomInfoPanel/";
    /// <summary>
    /// 活动按钮
    /// </summary>
    private Button activityBtn;
    /// <summary>
    /// 贴图/VR效果图按钮
    /// </summary>
    private Button renderBtn;
    /// <summary>
    /// 关于我们按钮
    /// </summary>
    private Button abortBtn;
    /// <summary>
    /// 版本更新按钮
    /// </summary>
    private Button versionBtn;
    /// <summary>
    /// 退出按钮
    /// </summary>
    private Button quitBtn;

    /// <summary>
    /// 客户管理子界面
    /// </summary>
    public GameObject clientInfoGameObject;

    /// <summary>
    /// 基础设置子界面
    /// </summary>
    public GameObject basicGameObject;
    /// <summary>
    /// 方案子界面
    /// </summary>
    public GameObject personSolutionGameObject;

    /// <summary>
    /// Each left button has a default and a selected sprite; SetLeftBtnState swaps between the
    /// pairs according to which button is active.
    /// </summary>
    public Sprite defaultSpritecustom;//客户默认
    public Sprite selectSpriteCustom;
    public Sprite defaultSpritebasic;//基础数据默认
    public Sprite selectSpritebase;
    public Sprite defaultSpriteSoluiton;
    public Sprite selectSpriteSoluiton;
    public Sprite defaultSpriteSingle;
    public Sprite selectSpriteSingle;

    /// <summary>
    /// Sprite pair for the bottom self button, swapped by ClickMySelfBtn and ClickSingleItemBtn
    /// together with the single-item pair above.
    /// </summary>
    public Sprite defaultMySelfSprite;
    public Sprite selectMySelfSprite;

    /// <summary>
    /// 市场和住宅挂载父级
    /// </summary>
    public GameObject civeAndOfficeGame;
    /// <summary>
    /// 市场toggle
    /// </summary>
    public Toggle civeTog;

    /// <summary>
    /// 住宅toggle
    /// </summary>
    public Toggle officeTog;

    /// <summary>
    /// 控件缓存池
    /// </summary>
    private List<ButtonNode> _buttonPool = new List<ButtonNode>();
    /// <summary>
    /// 总条数
    /// </summary>
    private int dataCount;

    /// <summary>
    /// Login sources read by Open in order of preference: NewLoginData first, then infoData, then
    /// the stored login JSON when both are null; Close sets all of them back to null.
    /// </summary>
    private DeviceAutoLoginResponseResultData LoginData;
    private MutilDeviceLoginReponseResultData NewLoginData;
    private GetCustomerInfoData infoData;

    /// <summary>
    /// One-based page number of the customer list, kept between 1 and pageCount by the paging
    /// handlers and reset to 1 by Initialize and the search button.
    /// </summary>
    private int pageIndex = 1;

    /// <summary>
    /// Last submitted search text, kept so PreviousPage and NextPage request further pages of the
    /// same search.
    /// </summary>
    private string searchKey = string.Empty;

    /// <summary>
    /// Reminders gathered across all pages by UpdateActivityCallBack, in the same order as
    /// popTextureList and popStr.
    /// </summary>
    private List<RemindersData> remindersItem = new List<RemindersData>();

    /// <summary>
    /// Invoking the basic button runs every listener added to it, so it has the same effect as a
    /// user click on that button.
    /// </summary>
    public void ClickBaic() {
        basicBtn.onClick.Invoke();
    }

    /// <summary>
    /// A value of 1 turns officeTog on and runs OfficeClick, which requests range type 0; any other
    /// value runs CiveClick on civeTog's current state.
    /// </summary>
    public void SetCivleOrOffice(int tempValue) {
        StopCoroutine("Waitfor");
        if (tempValue == 1) {
            officeTog.isOn = true;
            OfficeClick(officeTog.gameObject);
        }
        else {
            CiveClick(civeTog.gameObject);
        }
    }

    /// <summary>
    /// Handles a click on civeTog. If the toggle is on, it requests range type 1 and turns
    /// officeTog off. If the click left it off, it is turned back on, so one of the two toggles
    /// always stays selected. rangeTypeIndex records the requested type until RangeTypeCallBack
    /// confirms it.
    /// </summary>
    private void CiveClick(GameObject go) {
        if (go.GetComponent<Toggle>().isOn) {
            rangeTypeIndex = 1;
            officeTog.isOn = false;
            ZFTools.OpenLoadingPanel("正在切換，请稍后...");
            PCController.pcController.personUpdateRangeType(1, RangeTypeCallBack);
        }
        else {
            civeTog.isOn = true;
        }
    }

    /// <summary>
    /// Mirror of CiveClick for officeTog, requesting range type 0.
    /// </summary>
    private void OfficeClick(GameObject go) {
        if (go.GetComponent<Toggle>().isOn) {
            rangeTypeIndex = 0;
            civeTog.isOn = false;
            ZFTools.OpenLoadingPanel("正在切換，请稍后...");
            PCController.pcController.personUpdateRangeType(0, RangeTypeCallBack);
        }
        else {
            officeTog.isOn = true;
        }
    }

    /// <summary>
    /// On success it fires three follow-up requests (category config, product categories, menu
    /// metadata), commits rangeTypeIndex to PCController.CurrentRangeType and syncs both toggles to
    /// it. The loading panel stays open until MenuCallBack closes it. On failure the toggles go
    /// back to the previous CurrentRangeType, and the tip is shown only to identities other than
    /// YeZhu.
    /// </summary>
    private void RangeTypeCallBack(bool state, defaultData data) {
        if (state && data.IsOperationSuccess) {
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, string.Empty, CategorySuccessCallBack);
            PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), MenuCallBack);
            PCController.CurrentRangeType = rangeTypeIndex;
            civeTog.isOn = PCController.CurrentRangeType == 1; officeTog.isOn = PCController.CurrentRangeType == 0;
        }
        else {
            ZFTools.CloseLoadingPanel();
            if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(string.Format("切换失败--{0}", data.ErrorMessage), 5f);
            civeTog.isOn = PCController.CurrentRangeType == 1; officeTog.isOn = PCController.CurrentRangeType == 0;
        }
    }

    /// <summary>
    /// Product categories are written to the local database only when the response holds at least
    /// one entry; an empty successful result changes nothing.
    /// </summary>
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data) {
        if (data.IsOperationSuccess) {
            if (data.Result.Count > 0) {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// Success is detected by the exact string "Success" in ActionResult.Result; any other value
    /// shows the returned message.
    /// </summary>
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data) {
        if (data.ActionResult.Result == "Success") {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ActionResult.Message, 5f);
        }
    }

    /// <summary>
    /// Last step of the range switch: it saves the menu response as JSON via ZFTools and closes the
    /// loading panel on both success and failure.
    /// </summary>
    private void MenuCallBack(bool state, GetClientMeunMateResponseData data) {
        if (data.IsOperationSuccess) {
            ZFTools.SaveLeftMenuTxt(JsonMapper.ToJson(data));
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换成功,基础数据获得成功", 1f);
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// Keeps the download URL in newVersionDownloadURL so checkVersionAlertMessageCallback can use
    /// it after the user answers the confirm dialog.
    /// </summary>
    private void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data) {
        if (isSuceess) {
            if (data.IsOperationSuccess) {
                if (data.Result.HasFound) {
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("有新版本(" + data.Result.LatestAppVersionInfo.Version + ") 是否更新?", "取消", "确定", checkVersionAlertMessageCallback);
                }
                else {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("当前已经是最新版本", 5f);
                }
            }
            else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败 : " + data.ErrorMessage, 5f);
            }
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败 : " + data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// The stored URL is passed to runCMD only if it parses as an absolute URI with an http or
    /// https scheme; anything else, including a null URL, shows an invalid-address tip.
    /// </summary>
    private void checkVersionAlertMessageCallback(bool isTrue) {
        if (isTrue) {
            Uri downloadUri;
            if (Uri.TryCreate(newVersionDownloadURL, UriKind.Absolute, out downloadUri)
                && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps)) {
                PCController.pcController.runCMD(downloadUri.AbsoluteUri);
            }
            else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("下载地址无效", 5f);
            }
        }
    }

    /// <summary>
    /// Called with the user's answer from the quit confirmation; only a confirm sends the logoff
    /// request.
    /// </summary>
    private void alertMessageCallback(bool isTrue) {
        if (isTrue) {
            PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp, NewDeviceLogoffCallback);
        }
    }

    /// <summary>
    /// After a successful logoff it deletes the selected client data, closes this panel and opens
    /// HomePanel; on failure the panel stays open and shows the server message.
    /// </summary>
    private void NewDeviceLogoffCallback(bool isSuceess, defaultAddData data) {
        if (isSuceess && data.IsOperationSuccess) {
            ZFTools.DeleteCurSelectClientData();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("退出成功", 1f);
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// The true argument to Obsolete makes any use of this method a compile-time error.
    /// </summary>
    [Obsolete("废弃的退出回调", true)]
    private void deviceLogoffCallback(bool isSuceess, DeviceLogoffResponseData data) {
        if (isSuceess && data.IsOperationSuccess) {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("退出成功", 1f);
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }


    // 左侧按钮初始化颜色
    private Color selectColor = new Color(80 / 255f, 165 / 255f, 81 / 255f, 1);

    private Color defaultColor = new Color(1, 1, 1, 1);


    /// <summary>
    /// Listeners on customMgrBtn run in the order they were added. This one runs first: it
    /// highlights the button, shows the customer panel and resets paging. The second listener,
    /// added in Init, then fetches page 1 with an empty search.
    /// </summary>
    private void ClickCustomerBtn() {
        SetLeftBtnState(true, false, false);
        CloseSinglePanel(1);
        Initialize();
    }

    /// <summary>
    /// Passing false to SetNoRecordMsg clears the no-record text and the search input.
    /// </summary>
    private void ClickBasicInfoBtn() {
        SetLeftBtnState(false, true, false);
        CloseSinglePanel(2);
        SetNoRecordMsg(false);
    }

    private void ClickSolutionBtn() {
        SetLeftBtnState(false, false, true);
        CloseSinglePanel(3);
    }

    /// <summary>
    /// 设置左侧按钮选中状态
    /// </summary>
    /// <param name="custom">客户</param>
    /// <param name="basic">基本</param>
    /// <param name="solution">方案</param>
    private void SetLeftBtnState(bool custom, bool basic, bool solution) {
        // 客户管理
        customMgrBtn.GetComponent<Image>().color = custom ? selectColor : defaultColor;
        // The text color is chosen by the same flag, white on the selected background and black
        // otherwise.
        customMgrBtn.GetComponentInChildren<Text>().color = custom ? Color.white : Color.black;
        customMgrBtn.transform.Find("Image").GetComponent<Image>().sprite = custom ? selectSpriteCustom : defaultSpritecustom;
        // 基础数据
        basicBtn.GetComponent<Image>().color = basic ? selectColor : defaultColor;
        basicBtn.GetComponentInChildren<Text>().color = basic ? Color.white : Color.black;
        basicBtn.transform.Find("Image").GetComponent<Image>().sprite = basic ? selectSpritebase : defaultSpritebasic;
        // 方案
        solutionBtn.GetComponent<Image>().color = solution ? selectColor : defaultColor;
        solutionBtn.GetComponentInChildren<Text>().color = solution ? Color.white : Color.black;
        solutionBtn.transform.Find("Image").GetComponent<Image>().sprite = solution ? selectSpriteSoluiton : defaultSpriteSoluiton;
    }

    /// <summary>
    /// 关闭所有子界面
    /// </summary>
    private void CloseSinglePanel(int index) {
        // Only the panel matching the index stays active (1 customer, 2 basic, 3 solution); any
        // other index hides all three.
        clientInfoGameObject.SetActive(index == 1 ? true : false);

        basicGameObject.SetActive(index == 2 ? true : false);

        personSolutionGameObject.SetActive(index == 3 ? true : false);
    }

    /// <summary>
    /// Moves the bottom highlight to the single-item button and resets the self button to its
    /// default look; ClickMySelfBtn does the reverse.
    /// </summary>
    private void ClickSingleItemBtn() {
        selfBtn.GetComponent<Image>().color = Color.white;
        selfBtn.GetComponentInChildren<Text>().color = Color.black;
        SelfBtnImageBg.sprite = defaultMySelfSprite;
        singleItemBtn.GetComponent<Image>().color = PCController.textGreenColor;
        singleItemBtn.GetComponentInChildren<Text>().color = Color.white;
        SingleBtnImageBg.sprite = selectSpriteSingle;
    }

    /// <summary>
    /// The sprite swaps go through SelfBtnImageBg and SingleBtnImageBg, which look up the child
    /// "Image" on first use.
    /// </summary>
    private void ClickMySelfBtn() {
        selfBtn.GetComponent<Image>().color = PCController.textGreenColor;
        selfBtn.GetComponentInChildren<Text>().color = Color.white;
        SelfBtnImageBg.sprite = selectMySelfSprite;
        singleItemBtn.GetComponent<Image>().color = Color.white;
        singleItemBtn.GetComponentInChildren<Text>().color = Color.black;
        SingleBtnImageBg.sprite = defaultSpriteSingle;
    }
    // 客户管理面板相关
    // 客户管理面板创建Button
    public GameObject customItemPrefab;
    // 客户管理面板ViewPanel
    public Transform viewParent;
    // C->总数/LimitTime->条数
    private int customerNum;
    // 界面切换按钮
    // 下一页
    public GameObject nextPage;
    // 上一页
    public GameObject previousPage;

    /// <summary>
    /// Shows a message only after a finished search with zero records; see SetNoRecordMsg.
    /// </summary>
    public Text txtNoRecords;

    /// <summary>
    /// Hides both paging buttons until SearchCallBack calls IsShowPageButton with the new
    /// pageCount.
    /// </summary>
    private void Initialize() {
        previousPage.SetActive(false);
        nextPage.SetActive(false);
        pageIndex = 1;
    }
    /// <summary>
    /// 旧的登录数据赋值
    /// </summary>
    /// <param name="data"></param>
    [Obsolete("旧的接口登录的数据传回的登录人信息")]
    public void ReceivePersonInfo(DeviceAutoLoginResponseResultData data) {
        // Kept only for the obsolete login path; Close clears it together with the other login
        // fields.
        LoginData = data;
    }
    /// <summary>
    /// 新的登录接口的数据赋值
    /// </summary>
    /// <param name="data">登录人信息</param>
    public void ReceivePersonInfo(MutilDeviceLoginReponseResultData data) {
        // Read by Open as the first choice for the header name and avatar.
        NewLoginData = data;
    }


    /// <summary>
    /// Second choice for the header when NewLoginData is null.
    /// </summary>
    public void ReceiveInfoData(GetCustomerInfoData data) {
        infoData = data;
    }

    //创建Button对象池
    private bool CreateButtonPool(int count) {

        // Without a prefab no rows are built, and the method returns false.
        if (customItemPrefab == null) return false;

        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }

        // Adds rows only from the current pool size up to count, so repeated calls never duplicate
        // rows. For example, a pool of 10 and count 12 adds rows named "11" and "12" with indices
        // 10 and 11.
        for (int i = _buttonPool.Count; i < count; i++)
        {
            // 生成一个带Button组件的对象
            GameObject item = GameObject.Instantiate(customItemPrefab);
            // 初始化客户管理子界面item
            item.name = (i + 1).ToString();
            // 设置父级
            Transform itemTransform = item.transform;
            // Parenting with worldPositionStays true keeps the world transform, so rotation and
            // scale are reset to local identity on the next lines.
            itemTransform.SetParent(viewParent, true);
            // 重载item
            itemTransform.localEulerAngles = Vector3.zero;
            itemTransform.localScale = Vector3.one;

            // item的各个Text控件
            // 导入
            Text import = itemTransform.Find("import").GetComponent<Text>();
            // 姓名
            Text name = itemTransform.Find("name").GetComponent<Text>();
            // 电话
            Text phone = itemTransform.Find("phone").GetComponent<Text>();
            // 地址
            Text build = itemTransform.Find("build").GetComponent<Text>();
            // 类型
            Text type = itemTransform.Find("type").GetComponent<Text>();
            // 时间
            Text timer = itemTransform.Find("timer").GetComponent<Text>();

            // item子界面的整体按钮
            Button _button = itemTransform.GetComponent<Button>();
            // The index stored here is the row's position in the pool; Refresh fills row i from
            // Items[i], so the index also selects the matching customer in OnCallBack.
            ButtonNode buttonNode = new ButtonNode(item, _button, import, name, phone, build, type, timer, i);

            _buttonPool.Add(buttonNode);
        }
        
        // All rows, new and old, start hidden; Refresh shows only as many as the current page has
        // customers.
        for (int i = 0; i < _buttonPool.Count; i++)
        {
            // 隐藏冗余的模拟item
            _buttonPool[i].item.SetActive(false);
        }
        return true;

    }

    //设置是否显示翻页按钮
    private void IsShowPageButton() {

        // With one page or none, the buttons are left as they are; Initialize has already hidden
        // them.
        if (pageCount <= 1)
        {
            return;
        }

        // Worked case with pageCount 3: page 1 shows only next, page 3 shows only previous, and
        // page 2 shows both.
        if (pageIndex <= 1)
        {
            previousPage.SetActive(false);
            nextPage.SetActive(true);
        }
        else if (pageIndex >= pageCount)
        {
            nextPage.SetActive(false);
            previousPage.SetActive(true);
        }
        else
        {
            previousPage.SetActive(true);
            nextPage.SetActive(true);
        }
    }

    //上一页被点击
    public void PreviousPage() {
        // The post-decrement runs before the assignment. From page 3 the test 3 >= 1 holds,
        // pageIndex becomes 2, and 2 is assigned. The previous button is hidden on page 1 by
        // IsShowPageButton.
        pageIndex= pageIndex-- >= 1 ? pageIndex : 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchKey, SearchCallBack, 10, pageIndex);
    }

    //下一页被点击
    public void NextPage() {
        // From page 2 of 3 the test 2 >= 3 fails, so the incremented value 3 is kept. From page 3
        // the test holds and pageCount 3 is assigned, so the page never goes past the last one.
        pageIndex = (pageIndex++ >= pageCount) ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchKey, SearchCallBack, 10, pageIndex);
    }

    /// <summary>
    /// Updates the list only while scene 0 is current. On a failed request Items and pageCount keep
    /// their previous values and only the error is shown.
    /// </summary>
    private void SearchCallBack(bool state, GetCustomerClientsData data) {
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0)) {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // With ten rows per page, 23 records give ceil(2.3) = 3 pages, and 0 records give 0.
            pageCount = Mathf.CeilToInt(dataCount / 10f);
            Refresh();
            IsShowPageButton();
        }
        else {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
        // Runs after both success and failure, so the no-record message reflects the latest
        // dataCount.
        SetNoRecordMsg(true);
    }

    /// <summary>
    /// NotFirstLoad false (sub-panel switch or Close) always clears the message and the search
    /// input. True shows the no-record text only when dataCount is 0.
    /// </summary>
    private void SetNoRecordMsg(bool NotFirstLoad) {
        if (txtNoRecords.text != null)
        {
            if (dataCount == 0 && NotFirstLoad && txtNoRecords != null)
            {
                txtNoRecords.text = "目前尚无记录！";
            }else
            {
                txtNoRecords.text = string.Empty;
            }

            if (!NotFirstLoad)
                searchInput.text = string.Empty;
        }
    }

    // 顶部菜单
    #region Top Menu
    public override void Init() {
        // Each control is found by a fixed child path; if a path does not match the prefab, Find
        // returns null and the following GetComponent call throws.
        selfDataBtn = transform.Find("Left/InfoBtn/HeadImag").GetComponent<Button>();
        selfDataBtn.onClick.AddListener(delegate {
            Close();
            UIManger.Instance.OpenPanel<CustomerDataInfoPanel>().Open();
        });
        // 客户管理按钮
        customMgrBtn = transform.Find("Left/LeftBtn/CustomMgrBtn").GetComponent<Button>();
        // 基础设置按钮
        basicBtn = transform.Find("Left/LeftBtn/BasicSetBtn").GetComponent<Button>();
        // 方案按钮
        solutionBtn = transform.Find("Left/LeftBtn/SolutionBtn").GetComponent<Button>();
        // 左侧按钮Action
        customMgrBtn.onClick.AddListener(ClickCustomerBtn);
        // customMgrBtn gets a second listener further down; both run on every click,
        // ClickCustomerBtn first.
        basicBtn.onClick.AddListener(ClickBasicInfoBtn);
        solutionBtn.onClick.AddListener(ClickSolutionBtn);

        // 获得左上人物的Text控件
        selfText = transform.Find("Left/InfoBtn/Text").GetComponent<Text>();
        // 获得左上人物的照片
        selfImage = transform.Find("Left/InfoBtn/HeadImag").GetComponent<RawImage>();
        // 创建客户(Custom)按钮
        createBtn = transform.Find(center + "CreateCustomBtn").GetComponent<Button>();
        // Opening the create-customer panel closes this one, which also runs the cleanup in Close.
        createBtn.onClick.AddListener(delegate {
            Close();
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open();
        });
        // 搜索客户按钮
        searchBtn = transform.Find(center + "SearchBtn").GetComponent<Button>();
        // A new search always starts from page 1 and stores the text in searchKey so later paging
        // keeps the same filter.
        searchBtn.onClick.AddListener(delegate {
            pageIndex = 1;
            searchKey = searchInput.text;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchKey, SearchCallBack, 10, 1);
        });
        // 搜索输入栏
        searchInput = transform.Find(center + "SearchCustomInput").GetComponent<InputField>();

        // 底部菜单个人按钮
        selfBtn = transform.Find("Bottom/MyBtn").GetComponent<Button>();
        // The self button has only an empty listener here, so invoking it from Open runs nothing
        // visible through this listener.
        selfBtn.onClick.AddListener(() => {
        });
        // 底部菜单设计按钮
        designBtn = transform.Find("Bottom/DesignBtn").GetComponent<Button>();

        // Starts a new design through the controller without changing this panel.
        designBtn.onClick.AddListener(() => {
            PCController.pcController.BeginNewDesign();
        });

        // 客户管理按钮
        customMgrBtn.onClick.AddListener(delegate {
            // Clears the stored search so later paging lists all customers, matching the empty key
            // sent in this request.
            searchKey = string.Empty;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), string.Empty, SearchCallBack, 10, 1);
        });

        // 底部菜单配置器按钮
        singleItemBtn.onClick.AddListener(delegate {
            // Highlights the single-item button before opening the product panel; this panel stays
            // open.
            ClickSingleItemBtn();
            UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();
        });
        // 活动按钮
        activityBtn = transform.Find("Center/BasicInfoPanel/Scroll View/Viewport/Content/ActiviBtn").GetComponent<Button>();
        // 贴图按钮
        renderBtn = transform.Find("Center/BasicInfoPanel/Scroll View/Viewport/Content/RendeBtn").GetComponent<Button>();
        // 关于我们按钮
        abortBtn = transform.Find("Center/BasicInfoPanel/Scroll View/Viewport/Content/AbortBtn").GetComponent<Button>();
        abortBtn.onClick.AddListener(() => {
        });
        // 版本更新按钮
        versionBtn = transform.Find("Center/BasicInfoPanel/Scroll View/Viewport/Content/VersionBtn").GetComponent<Button>();
        // Shows the running application version in the button label.
        versionBtn.GetComponentInChildren<Text>().text = "版本更新(" + Application.version + ")";
        // 退出按钮
        quitBtn = transform.Find("Center/BasicInfoPanel/Scroll View/Viewport/Content/QuitBtn").GetComponent<Button>();
        // 活动按钮
        activityBtn.onClick.AddListener(delegate {
            UIManger.Instance.OpenPanel<ActivityPanel>().Open();
        });

        // 贴图按钮
        renderBtn.onClick.AddListener(delegate {
            UIManger.Instance.OpenPanel<RenderMangerPanel>().Open();
        });


        abortBtn.onClick.AddListener(delegate {
            UIManger.Instance.OpenPanel<AbortUsPanel>().Open();
        });
        // Toggle clicks go through EventTriggerListener to CiveClick and OfficeClick, which
        // receive the toggle's GameObject.
        EventTriggerListener.Get(civeTog.gameObject).onClick += CiveClick;
        EventTriggerListener.Get(officeTog.gameObject).onClick += OfficeClick;
        // 版本更新点击回调
        versionBtn.onClick.AddListener(() => {
            PCController.pcController.checkVersion(myCheckVersionCallback);
        });
        // 退出按钮点击回调
        quitBtn.onClick.AddListener(() => {
            UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("确定要退出吗?", "取消", "确定", alertMessageCallback);
        });

        // The avatar texture present at Init is kept as the fallback that RefreshSelfInfo uses
        // when no image URL is available.
        defaultTexture = selfImage.mainTexture as Texture2D;

        // Ten rows match the page size of 10 sent with every customer request; Refresh writes into
        // _buttonPool[i] for each item, so a page must not hold more items than the pool has rows.
        CreateButtonPool(10);

        // The single-item button starts hidden.
        singleItemBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the self button at the center, the design button 500 units to the right and the
    /// single-item button 500 units to the left.
    /// </summary>
    private void SetBottomBtnPos() {
        selfBtn.transform.localPosition = Vector3.zero;
        designBtn.transform.localPosition = new Vector3(500, 0, 0);
        singleItemBtn.transform.localPosition = new Vector3(-500, 0, 0);

    }


    #endregion

    /// <summary>
    /// YeZhu identities skip the customer button click, and at the end they get the solution panel
    /// plus an automatic fetch of their first client.
    /// </summary>
    public override void Open() {
        base.Open();
        //设置Vip
        vipImage.SetActive(ZFTools.IsVip);
        ZFTools.HideAlert();

        // Reminder popups are fetched on the first open only; UpdateIsPopup also returns at once
        // once PCController.ActivityState is set.
        if (UIManger.Instance.isFirstOpen){
            UpdateIsPopup(1);
        }
        // 底部菜单按钮初始化为选中
        selfBtn.onClick.Invoke();
        // 左侧按钮初始化为客户管理
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
            customMgrBtn.onClick.Invoke();

        civeTog.interactable = false; officeTog.interactable = false;
        StartCoroutine(Waitfor());
        civeTog.interactable = true; officeTog.interactable = true;
        // The header name uses NickName when present and otherwise Username, with the same rule in
        // each of the three branches.
        if (NewLoginData != null)  // 已登录
        {
            string name = string.IsNullOrEmpty(NewLoginData.NickName) ? NewLoginData.Username : NewLoginData.NickName;
            RefreshSelfInfo(name, NewLoginData.ImageUrl);
        }
        else if (infoData != null)  // 已登录
        {
            string name = string.IsNullOrEmpty(infoData.NickName) ? infoData.Username : infoData.NickName;
            RefreshSelfInfo(name, infoData.ImageUrl);
        }
        // The stored login JSON is used only when neither login object was passed in.
        if (!string.IsNullOrEmpty(ZFTools.GetLoginD3UserDataJsonStr()) && NewLoginData == null && infoData == null) {
            MutilDeviceLoginReponseResultData data = JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
            string name = string.IsNullOrEmpty(data.NickName) ? data.Username : data.NickName;
            RefreshSelfInfo(name, data.ImageUrl);
        }

        // For YeZhu the customer management button and panel are hidden, the solution panel is
        // selected, and the first client is loaded through GetCusotmerData.
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu) {
            customMgrBtn.gameObject.SetActive(false);
            clientInfoGameObject.SetActive(false);
            solutionBtn.onClick.Invoke();
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), string.Empty, GetCusotmerData, 10, 1);
        }
        else {
            customMgrBtn.gameObject.SetActive(true);
            clientInfoGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Makes sure a current client is selected: the first returned client is stored as the
    /// selection. If the list is empty, a placeholder client is created and the list is requested
    /// again, so the new client is then selected.
    /// </summary>
    private void GetCusotmerData(bool state, GetCustomerClientsData data) {
        if (state && data.IsOperationSuccess) {
            // Only the first item of page 1 is used; a failed request leaves the selection
            // unchanged.
            if (data.Result.Items.Count >= 1)
                ZFTools.SetCurSelectClientDataJsonStr(JsonMapper.ToJson(data.Result.Items[0]));
            else {

                // The placeholder gets a new GUID and the current time for both creation and
                // reminder time; if creation fails, nothing further happens.
                PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), new ClientData {
                    GUID = Guid.NewGuid().ToString(),
                    CreatedOn = ZFTools.GetNowTime(),
                    ReminderTime = ZFTools.GetNowTime(),
                    Name = "test",
                    Category = "普通用户"
                }, (succeeded, data) => {
                    if (succeeded && data.IsOperationSuccess) {
                       PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), string.Empty, GetCusotmerData, 10, 1);
                    }
                });
            }
        }
    }
    /// <summary>
    /// Waits three end-of-frame points before showing the range toggles.
    /// </summary>
    private IEnumerator Waitfor() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SwitchRangeType(PCController.IsCanRange);
    }

    /// <summary>
    /// One-based page of reminders requested next; reset to 1 by Close.
    /// </summary>
    private int _index = 1;
    /// <summary>
    /// Total reminder count from the latest response.
    /// </summary>
    int count;

    /// <summary>
    /// Requests one page of popup-only reminders, ten per page. The index argument is passed
    /// through to the request, while the callback tracks progress in _index.
    /// </summary>
    private void UpdateIsPopup(int index) {
        if (PCController.ActivityState) return;
        GetReminderRequestData requestData = new GetReminderRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.IsOnlyPopup = true;
        requestData.IsAllArchivedIDsRequired = true;
        requestData.PageSize = 10;
        PCController.pcController.personGetReminder(requestData, index, UpdateActivityCallBack);
    }

    /// <summary>
    /// Walks the reminder pages one response at a time. While _index is within pageCount, it adds
    /// the page's reminders and requests the next page. Once _index passes pageCount, it sets
    /// ActivityState so the sequence does not run again and shows the popup panel if any reminders
    /// exist and scene 0 is current. With 23 reminders, pages 1 to 3 are collected, and the reply
    /// for page 4 ends the loop.
    /// </summary>
    void UpdateActivityCallBack(bool state, GetReminderReponseResultData data) {
        if (data.IsOperationSuccess) {
            count = data.Result.RecordCount;
            // With zero reminders pageCount is 0, so the first reply goes straight to the closing
            // branch and no panel opens.
            int pageCount = Mathf.CeilToInt(count / 10f);
            if (_index <= pageCount) {
                // The loop runs over global positions; for _index 2 with four reminders, i runs
                // from 10 to 13.
                for (int i = (_index - 1) * 10; i < (_index - 1) * 10 + data.Result.Reminders.Count; i++) {
                    // From the second page onward, 10 * (_index - 1) is subtracted to get the
                    // position within the page: i = 12 on page 2 reads Reminders[2].
                    if (i >= 10) {
                        remindersItem.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)]);
                        popTextureList.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)].Url);
                        popStr.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)].Title);
                    }
                    else {
                        remindersItem.Add(data.Result.Reminders[i]);
                        popTextureList.Add(data.Result.Reminders[i].Url);
                        popStr.Add(data.Result.Reminders[i].Title);
                    }
                }
                // Moves to the next page before requesting it, so the field matches the page the
                // next reply belongs to.
                _index++;
                UpdateIsPopup(_index);
            }
            else {
                // Set before the panel check, so the popups are shown at most once even when the
                // scene check fails.
                PCController.ActivityState = true;
                if (count > 0 && ZFTools.IsCurrentScene(0)) {
                    ShowActivityPanel panel= UIManger.Instance.OpenPanel<ShowActivityPanel>();
                    panel.InitTexture(popTextureList,popStr);
                    panel.Open();
                }
            }
        }
    }

    /// <summary>
    /// Image URLs and titles of the collected reminders, passed to ShowActivityPanel.InitTexture in
    /// matching order.
    /// </summary>
    private List<string> popTextureList = new List<string>();
    private List<string> popStr = new List<string>();

    /// <summary>
    /// Sets the name at once. The avatar is downloaded only when a URL exists and this object is
    /// active, since a coroutine cannot start on an inactive object; otherwise the default texture
    /// is shown.
    /// </summary>
    private void RefreshSelfInfo(string name, string url) {
        selfText.text = name;

        if (!string.IsNullOrEmpty(url) && gameObject.activeSelf) {

            //使用协程去查网络图片
            StartCoroutine(GetHead(url));
        }
        else {
            selfImage.texture = defaultTexture;
        }
    }

    /// <summary>
    /// Holds the range type requested by the last toggle click (1 for civeTog, 0 for officeTog)
    /// until RangeTypeCallBack copies it into CurrentRangeType; -1 before any click.
    /// </summary>
    int rangeTypeIndex = -1;

    /// <summary>
    /// Shows or hides the range toggles according to PCController.IsCanRange.
    /// </summary>
    void SwitchRangeType(bool state) {

        // When the quit button is hidden, the toggle group takes its place in the layout.
        if (!quitBtn.gameObject.activeSelf) {
            civeAndOfficeGame.transform.localPosition = quitBtn.transform.localPosition;
        }
        civeAndOfficeGame.SetActive(state);

        // When hidden, the toggles keep their current state; otherwise they are synced to the
        // current range type.
        if (!state) return;
        civeTog.isOn = (PCController.CurrentRangeType == 1); officeTog.isOn = (PCController.CurrentRangeType == 0);

    }
    /// <summary>
    /// 使用url去下载图片，一个协程返回WWW对象信息
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator GetHead(string url) {
        // Downloads the avatar with the WWW API; the coroutine resumes when the request finishes.
        WWW www = new WWW(url);

        yield return www;

        // The texture is replaced only on a download without errors; a failed download leaves the
        // current avatar in place.
        if (string.IsNullOrEmpty(www.error) && www.isDone) {
            selfImage.texture = www.texture;
        }

    }

    // 设置个人界面按钮状态

    public Image SelfBtnImageBg {
        // Looks up the child "Image" of the self button on first access and caches it.
        get 
        {
            if (selfBtnImageBg == null) {
                selfBtnImageBg = selfBtn.transform.Find("Image").GetComponent<Image>();
            }
            return selfBtnImageBg;
        }
    }
    private Image selfBtnImageBg;

    public Image SingleBtnImageBg {
        get
        {
            if (singleBtnImageBg == null)
            {
                singleBtnImageBg = singleItemBtn.transform.Find("Image").GetComponent<Image>();
            }
            return singleBtnImageBg;
        }
    }
    private Image singleBtnImageBg;
    // 客户管理子界面ViewContent的每个Item的按钮控件
    public class ButtonNode
    {
        /// <summary>
        /// References to one pooled customer row and its six text fields, so Refresh can fill the
        /// row without repeated lookups.
        /// </summary>
        public GameObject item;
        public Button button;
        public Text import;
        public Text name;
        public Text phone;
        public Text build;
        public Text type;
        public Text timer;
        public int index;
        public Action<int> CallBack;

        /// <summary>
        /// The click listener added here reads CallBack when the click happens, so subscribers
        /// added or removed later are honored. A row with no subscriber ignores clicks.
        /// </summary>
        public ButtonNode(GameObject item, Button button, Text import, Text name, Text phone, Text build, Text type, Text timer, int index)
        {
            this.item = item;
            this.button = button;
            this.import = import;
            this.name = name;
            this.phone = phone;
            this.build = build;
            this.type = type;
            this.timer = timer;
            this.index = index;
            // 设置item包含的按钮回调
            this.button.onClick.AddListener(delegate
            {
                // The captured index is the row's pool position, fixed when the row is built.
                if (CallBack != null)
                    CallBack(index);
            });
        }
    }

    /// <summary>
    /// Fills one pooled row per item on the current page, shows those rows and hides the rest. When
    /// dataCount is 0, every row is hidden.
    /// </summary>
    private void Refresh() {

        if (Items != null && Items.Count > 0 && dataCount > 0)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // Stops partway if the scene changes while rows are being filled.
                if (!ZFTools.IsCurrentScene(0)) return;
                _buttonPool[i].import.text = Items[i].Category;
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].phone.text = Items[i].PhoneNumber;
                _buttonPool[i].build.text = Items[i].HouseAddress;
                _buttonPool[i].type.text = Items[i].HouseType;
                _buttonPool[i].timer.text = Items[i].CreatedOn;

                // Removing before adding keeps exactly one OnCallBack subscription per row across
                // repeated refreshes.
                _buttonPool[i].CallBack -= OnCallBack;
                _buttonPool[i].CallBack += OnCallBack;

                _buttonPool[i].item.SetActive(true);
            }
            // Hides leftover rows; a page of 4 items hides rows 4 to 9 of the ten-row pool.
            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {

                _buttonPool[i].item.SetActive(false);
            }
        }
        // Empty results hide all rows, even when Items still holds the previous page.
        if(dataCount == 0){
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 客户管理子界面ViewContent的Item回调
    /// </summary>
    /// <param name="index"></param>
    private void OnCallBack(int index)
    {
        // The selected customer is handed to any subscriber, saved as JSON as the current
        // selection, and then the details panel opens and this panel closes.
        if (SetCusotmerDataDetailHandel != null) {
            SetCusotmerDataDetailHandel(Items[index]);
        }
        ZFTools.SetCurSelectClientDataJsonStr(JsonMapper.ToJson(Items[index]));
        UIManger.Instance.OpenPanel<CustomDetailsPanel>().Open();
        Close();
    }


    /// <summary>
    /// Number of customer pages, set by SearchCallBack from RecordCount with ten records per page.
    /// </summary>
    private int pageCount
    {
        get;
        set;
    }

    /// <summary>
    /// Customers on the page shown now; row i of the pool displays Items[i].
    /// </summary>
    private List<ClientsResponseData> Items
    {
        get;
        set;
    }

    /// <summary>
    /// Set by myCheckVersionCallback and checked in checkVersionAlertMessageCallback before use.
    /// </summary>
    private string newVersionDownloadURL;

    #region system

    /// <summary>
    /// Resets the state that Open and the list depend on, so a later Open starts without leftover
    /// login data, coroutines or row subscriptions.
    /// </summary>
    public override void Close() {
        base.Close();
        infoData = null;
        LoginData = null;
        NewLoginData = null;

        // Stops Waitfor, GetHead and any other coroutine started by this component.
        StopAllCoroutines();

        if (_buttonPool.Count > 0 && _buttonPool != null)
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                // Detaches OnCallBack from every row; Refresh subscribes again when the next page
                // is drawn.
                _buttonPool[i].CallBack -= OnCallBack;
            }
        }
        // Lets a later reminder pass start again from page 1; SetNoRecordMsg(false) clears the
        // no-record text and the search input.
        _index = 1;
        SetNoRecordMsg(false);
    }
    #endregion
}
