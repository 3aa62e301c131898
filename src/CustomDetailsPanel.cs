/*
 * A Unity UI panel that shows one client's details in an editable form, above three tabbed lists
 * for that client: house-layout solutions, render images and quotation orders. Init looks up the
 * child controls, wires every button and builds a fixed pool of 12 list items per tab. It also
 * subscribes to PersonHomePanel so that ShowCustomDetails fills the form and stores
 * clientDetailsData. Each tab click records curSelectType, resets paging and sends a request
 * through PCController; the reply is ignored unless curSelectType still matches, otherwise it sets
 * PageCount from RecordCount and fills pooled items. Leaving edit mode saves the form through
 * Refresh.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dest.Math;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LitJson;
/// <summary>
/// Overrides the UIView lifecycle: Init wires everything once, Open always lands on the solutions
/// tab, and Close resets paging, stops image downloads and detaches pooled click handlers.
/// </summary>
public class CustomDetailsPanel : UIView {
	public System.Action<string> HouseLayoutDeatailsHandel;
    /// <summary>
    /// Set only by ShowCustomDetails. The tab handlers check it for null before requesting, but
    /// RenderImage, RefreshQuotation, UpdateCurrentPage and Refresh read it directly, so a client
    /// must have been pushed in first.
    /// </summary>
    private ClientsResponseData clientDetailsData;
    private Button closeBtn;
    private Text title;
    private Button editorBtn;
    private Dropdown customType;
    private InputField customTitileInput;
    private InputField buildingInput;
    private InputField buildAreaInput;
    private InputField houseTypeInput;
    private InputField wqInput;
	private InputField telephoneInput;
    /// <summary>
    /// Covers the form while it is read-only. The State setter shows it whenever State is false and
    /// hides it in edit mode.
    /// </summary>
    private GameObject mask;

    //TAB栏
    private Button solutionBtn;
    private Button renderBtn;
    private Button quotationBtn;

    //样板间选项
    List<SolutionButtonNode> solutionButonPool;
    public GameObject solutionPrefab;
    public Transform solutionParent;

    //效果图选项
    List<RenderImageButtonNode> renderButtonPool;
    public GameObject renderImagePrefab;
    public Transform renderParent;

    //报价单选项
    List<QuotationNode> quotaionButtonPool;
    public GameObject quotationPrefab;
    public Transform quotationParent;

    //界面滚动条
    public GameObject solutionScrollView;
    public GameObject renderScrollView;
    public GameObject quotaioScrollView;

    //选择按钮
    public Button selectBtn;
    public Button delBtn;
    public GameObject showSelctBtnPanel;

    //跳页选项
    public Button preBtn;
    public Button nextBtn;
    public Button deterBtn;
    public Button jumpBtn;
    public InputField enterInput;
    public Text pageText;
    public GameObject jumpPanel;

    //无通知
    public Text noRecordText;
    /// <summary>
    /// Recomputed on every NoRecordsMessage call; true means the current tab showed no items.
    /// </summary>
    bool bNoRecords = false;

    #region 记录数组下标
    /// <summary>
    /// Each counter holds how many items the last refresh of that tab displayed. NoRecordsMessage
    /// reads the one for its tab and then zeroes all three.
    /// </summary>
    private int solutionNum = 0;
    private int quotationNum = 0;
    private int renderNum = 0;
    #endregion

    #region 当前类型值
    /// <summary>
    /// 1:样板间
    /// 2:效果图
    /// 3:报价单
    /// </summary>
    private int curSelectType = 0;
    
    /// <summary>
    /// Page positions ticked in selection mode, added and removed by SelectCallBack and consumed by
    /// ClickDelect. It is cleared on every select toggle and on every new solutions page, so
    /// positions never outlive the page they came from.
    /// </summary>
    List<int> solutionIndex=new List<int>();
    #endregion
    #region 当前请求值
    /// <summary>
    /// One-based current page, written only through the clamping PageIndex setter.
    /// </summary>
    private int pageIndex = 1;
    #endregion

    /// <summary>
    /// Replaced wholesale by each successful solutions reply, so it holds one page of at most 12
    /// entries.
    /// </summary>
    private List<GetHouseLayoutMutiData> houseLayoutMutiDataItems { get; set; }
    private List<RenderImageData> renderImageDataItems { get; set; }
    private List<OrdersData> ordersDataItems { get; set; }
    /// <summary>
    /// The last solutions request built by ShowSolutionLayout. UpdateCurrentPage reuses it and only
    /// changes PageIndex, so solution paging needs ShowSolutionLayout to have run first.
    /// </summary>
    private GetHouseLayoutSolutionsRequestData Request { get; set; }

    #region 底部背景
    private Image renderImageBg;
    /// <summary>
    /// Lazily finds the "Image" child under renderBtn and caches it. renderState shows or hides it
    /// as the highlight behind the selected tab.
    /// </summary>
    public Image RenderImageBg
    {
        get
        {
            if (renderImageBg == null)
            {
                renderImageBg = renderBtn.transform.Find("Image").GetComponent<Image>();
            }
            return renderImageBg;
        }
    }
    private Image solutionImageBg;
    /// <summary>
    /// Same lazy lookup as RenderImageBg, but under solutionBtn.
    /// </summary>
    public Image SolutionImageBg
    {
        get
        {
            if (solutionImageBg == null)
            {
                solutionImageBg = solutionBtn.transform.Find("Image").GetComponent<Image>();
            }
            return solutionImageBg;
        }
    }

    private Image orderImageBg;
    /// <summary>
    /// Same lazy lookup, under quotationBtn.
    /// </summary>
    public Image OrderImageBg
    {
        get
        {
            if (orderImageBg == null)
            {
                orderImageBg = quotationBtn.transform.Find("Image").GetComponent<Image>();
            }
            return orderImageBg;
        }
    }
    #endregion

    #region 页码值
    private int pageCount = 0;
    /// <summary>
    /// Set from each reply's RecordCount. For example, 30 records at 12 per page gives
    /// CeilToInt(2.5) = 3; with PageIndex at 1, the previous button is disabled and the next and
    /// jump buttons are enabled. A value of 0 or 1 disables all three. When the value is above 1
    /// and PageIndex is already past 1, the buttons keep their current state.
    /// </summary>
    public int PageCount
    {
        get
        {
            return pageCount;
        }
        private set
        {
            if (value<=1)
            {
                preBtn.interactable = false;
                nextBtn.interactable = false;
                jumpBtn.interactable = false;
            }
            else
            {
                if (PageIndex<=1)
                {
                    preBtn.interactable = false;
                    nextBtn.interactable = true;
                    jumpBtn.interactable = true;
                }
            }
            pageCount = value;
            // With no pages the label reads 0 of 0 instead of showing the stored PageIndex of 1.
            pageText.text = string.Format("{0}/{1}页", value <= 0 ? 0 : PageIndex, value).ToString();
        }
    }

    /// <summary>
    /// Clamps the requested page into 1..pageCount, checking the upper bound first, then enables
    /// the previous and next buttons. With pageCount 3, a request for 5 becomes 3, enabling
    /// previous and disabling next. With pageCount 0 the value drops to 0 and is then raised to 1.
    /// </summary>
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        private set
        {
            //设置具体页码数在最大页码数范围之内
            if (value >= pageCount)
            {
                value = pageCount;
            }
            if (value <= 1)
            {
                value = 1;
            }
            //显示数在范围之类，则出现相应的滚动按钮。
            JumpPageBtnState(value > 1, value < pageCount);
            // The tab handlers assign 1 before their reply arrives, so the clamp runs against the
            // previous tab's pageCount; the lower bound still guarantees page 1.
            pageIndex = value;
            pageText.text = string.Format("{0}/{1}", value, pageCount);
        }
    }

    #endregion

    #region 是否可编辑属性
    private bool state=false;
    /// <summary>
    /// Only acts when the value changes. It swaps the edit button label and toggles the mask. Going
    /// from true to false calls Refresh, so turning edit mode off is what sends the form to the
    /// server.
    /// </summary>
    public bool State 
    {
        set
        {
            if (state !=value)
            {
                EditorText.text = value == false?"编辑":"保存";
                mask.SetActive(!value);
                state = value;
                if (!state)
                {
                    Refresh();
                }
            }
        }
        get
        {
            return state;
        }
    }
    #endregion

    #region 是否打开选择属性
    public bool selctionState = false;
    /// <summary>
    /// Only acts on change. It shows the delete button while selecting and swaps the select label.
    /// If the solutions view is showing, it toggles the tick image on every pooled solution node,
    /// hidden ones included.
    /// </summary>
    public bool SelectionState
    {
        set
        {
            if (selctionState!=value)
            {
                selctionState = value;
                delBtn.gameObject.SetActive(value);
                SelectText.text = value == false?"选择":"取消";
                //样板间是否在浏览状态
                if (SolutionViewState)
                {
                    for (int i = 0; i < solutionButonPool.Count; i++)
                    {
                        solutionButonPool[i].SelectImageState(value);
                    }
                }
            }
        }
        get
        {
            return selctionState;
        }
    }

    //判断样板间是否在当前视野
    private bool SolutionViewState
    {
        // Whichever scroll view is active is how UpdateCurrentPage and ClickDelect tell which tab
        // is on screen.
        get
        {
            return solutionScrollView.gameObject.activeSelf;
        }
    }

    //判断效果图是否在当前视野
    private bool RenderViewState
    {
        // True only while the render list is the visible tab; UpdateCurrentPage re-requests
        // renders when it is.
        get
        {
            return renderScrollView.gameObject.activeSelf;
        }
    }

    //判断报价单是否在当前视野  
    private bool QuotaioViewState
    {
        // True only while the quotation list is the visible tab; UpdateCurrentPage re-requests
        // quotations when it is.
        get
        {
            return quotaioScrollView.activeSelf;
        }
    }
    #endregion

    private Text EditorText
    {
        get
        {
            // Looked up on every access rather than cached.
            return editorBtn.GetComponentInChildren<Text>();
        }
    }

    private Text SelectText
    {
        get
        {
            // Also looked up on every access; the SelectionState setter writes the select or
            // cancel label through it.
            return selectBtn.GetComponentInChildren<Text>();
        }
    }

    #region 通用方法
    /// <summary>
    /// Looks up controls by path, attaches every listener, builds the item pools and subscribes to
    /// the client-selection event. All later methods rely on the fields and pools set here.
    /// </summary>
    public override void Init()
    {
		// SetEditableState looks the inputs up by path rather than through the fields, so it can
		// run before they are assigned. With State false it makes every input read-only and the
		// dropdown non-interactive.
		SetEditableState ();
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        title = transform.Find("Top/ShowCustomLabel").GetComponent<Text>();
        editorBtn = transform.Find("Top/EditorBtn").GetComponent<Button>();
        title.GetComponent<RectTransform>().sizeDelta = new Vector2(460, 35);
        title.GetComponent<RectTransform>().localPosition = new Vector3(254, 0, 0);
		#region 添加相关事件
		//关闭按钮
		closeBtn.onClick.AddListener(()=>{
            // Close resets paging and hides the lists before control returns to PersonHomePanel.
            Close();
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
        });
        //编辑按钮
        editorBtn.onClick.AddListener(()=>{
            // State flips first so SetEditableState reads the new value. Flipping from edit to
            // view also triggers the save inside the State setter.
            State =! State;
			SetEditableState();
			});
		customType = this.transform.Find("CenterPoint/CustomType").GetComponent<Dropdown>();
		customTitileInput = this.transform.Find("CenterPoint/CustomTitileInput").GetComponent<InputField>();
        buildingInput = this.transform.Find("CenterPoint/BuildingInput").GetComponent<InputField>();
        buildAreaInput = this.transform.Find("CenterPoint/BuildAreaInput").GetComponent<InputField>();
        houseTypeInput = this.transform.Find("CenterPoint/HouseTypeInput").GetComponent<InputField>();
        wqInput = this.transform.Find("CenterPoint/WQInput").GetComponent<InputField>();
        telephoneInput = this.transform.Find("CenterPoint/TelephoneInput").GetComponent<InputField>();
        mask = this.transform.Find("CenterPoint/mask").transform.gameObject;
		// Starts covered to match the initial read-only state.
		mask.SetActive (true);

        #region 底部按钮事件
        //样板间按钮
        solutionBtn = transform.Find("Bottom/SolutionBtn").GetComponent<Button>();
        // Solutions tab: curSelectType is set first so any pending render or quotation reply is
        // discarded. Selection mode is left, page 1 is set, and the selection panel is shown (only
        // this tab has it). HidePool hides all items and stops image downloads.
        solutionBtn.onClick.AddListener(()=>
        {
            curSelectType = 1;
            renderButtonPoolClear();
            SelectionState = false;
            PageIndex = 1;
            showSelctBtnPanel.SetActive(true);
            solutionScrollView.gameObject.SetActive(true);
            renderScrollView.gameObject.SetActive(false);
            ViewButtonState(2);
			HidePool ();
            quotaioScrollView.SetActive(false);
            if (clientDetailsData != null)
            {
                ShowSolutionLayout(clientDetailsData);
                // Runs right after the request is sent, so it uses the count left by the previous
                // refresh; RefreshHouseLayout sets the message again when the reply arrives.
                NoRecordsMessage(2);
            }
        });

        //效果图按钮
        renderBtn = transform.Find("Bottom/RenderBtn").GetComponent<Button>();
        // Render tab: it keeps the render click handlers, because RefreshRenderImage detaches and
        // reattaches them on every refresh.
        renderBtn.onClick.AddListener(()=>
        {
            curSelectType = 2;
            HidePool();
            PageIndex = 1;
            showSelctBtnPanel.SetActive(false);
            solutionScrollView.gameObject.SetActive(false);
            renderScrollView.gameObject.SetActive(true);
            quotaioScrollView.SetActive(false);
            ViewButtonState(1);
            if (clientDetailsData != null)
            {
                RenderImage();
                NoRecordsMessage(1);
            }
        });

        //报价单按钮
        quotationBtn = transform.Find("Bottom/OrderBtn").GetComponent<Button>();
        // Quotation tab: it detaches render handlers, hides all pools and requests the current
        // page of orders.
        quotationBtn.onClick.AddListener(()=>
        {
            curSelectType = 3;
            renderButtonPoolClear();
            HidePool();
            PageIndex = 1;
            showSelctBtnPanel.SetActive(false);
            renderScrollView.SetActive(false);
            solutionScrollView.SetActive(false);
            quotaioScrollView.SetActive(true);
            ViewButtonState(0);
            if (clientDetailsData != null)
            {
                NoRecordsMessage(0);
                RefreshQuotation();
            }
        });
        #endregion
        //选择按钮
        selectBtn.onClick.AddListener(()=>
        {
            // Toggling either way empties the picked positions, so each selection session starts
            // empty.
            SelectionState = !SelectionState;
            solutionIndex.Clear();
            });
        //删除按钮
        delBtn.onClick.AddListener(ClickDelect);
        // Stays hidden until the SelectionState setter shows it in selection mode.
        delBtn.gameObject.SetActive(false);

        #endregion
        #region 页码按钮及选项添加
        //样板间创建
        CreateSolutionLayoutButton(12);
        solutionScrollView.gameObject.SetActive(false);
        renderScrollView.gameObject.SetActive(false);
        quotaioScrollView.gameObject.SetActive(false);
        jumpPanel.SetActive(false);
        jumpBtn.onClick.AddListener(()=>
        {
            jumpPanel.SetActive(!jumpPanel.activeSelf);
        });
        preBtn.onClick.AddListener(()=>
        {
            // At page 1 the setter clamps this back to 1, and the same page is requested again.
            PageIndex = PageIndex-1;
            renderButtonPoolClear();
            UpdateCurrentPage();
        });
        nextBtn.onClick.AddListener(()=>
        {
            // At the last page the setter clamps to pageCount, so the current page is reloaded.
            PageIndex = PageIndex+1;
            renderButtonPoolClear();
            UpdateCurrentPage();
        });
        deterBtn.onClick.AddListener(()=>
        {
            int pageNumber;
            // Rejects non-numbers and anything outside 1..PageCount. With PageCount 3, an input of
            // "4" or "x" shows the alert, while "2" loads page 2 and closes the jump panel.
            if (!int.TryParse(enterInput.text, out pageNumber)||pageNumber<1||pageNumber>PageCount)
            {
                PCController.pcController.showAlertMessage("输入页码不对，请重新输入", 3);
            }
            else
            {
                PageIndex = pageNumber;
                UpdateCurrentPage();
                jumpPanel.SetActive(false);
            }
        });
        #endregion
        // The home panel pushes the selected client through this event, which is the only way
        // clientDetailsData gets set.
        UIManger.Instance.OpenPanel<PersonHomePanel>().SetCusotmerDataDetailHandel += ShowCustomDetails;

    }

    public override void Open()
    {
        base.Open();
        // Runs the solutions tab handler, so the panel always opens on solutions at page 1.
        solutionBtn.onClick.Invoke();
    }

    #region ButtonEvent
    /// <summary>
    /// Leaves selection mode and then deletes every picked solution. Each successful delete reloads
    /// the solutions tab once its reply arrives.
    /// </summary>
    private void ClickDelect()
    {
        // The delete button is visible only in selection mode, so this leaves selection mode. The
        // setter does not clear solutionIndex, so the picked positions are still available for the
        // loop below.
        SelectionState = !SelectionState;
        if (SolutionViewState)
        {
            if (solutionIndex != null)
            {
                for (int i = 0; i < solutionIndex.Count; i++)
                {
                    // Sends one delete request per picked position, taking each GUID from the
                    // current page's data; every reply goes to the same callback.
                    PCController.pcController.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[solutionIndex[i]].SolutionGUID,
                        DeleteCallBack);
                }
            }
            solutionIndex.Clear();
        }
    }

    private IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        solutionBtn.onClick.Invoke();
    }
    /// <summary>
    /// On success, it looks for the deleted GUID among the picked positions, removes the matching
    /// entry and redraws the list. If the solutions tab is still showing, it then re-runs the tab
    /// handler, which requests page 1 again. On failure it shows the server message.
    /// </summary>
    private void DeleteCallBack(bool state, DeleteHouseLayoutSolutionReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            for (int i = 0; i < solutionIndex.Count; i++) 
            {
                if (data.Result.DeleteGUID.Equals(houseLayoutMutiDataItems[solutionIndex[i]].SolutionGUID))
                {
                    houseLayoutMutiDataItems.RemoveAt(solutionIndex[i]);
                    solutionIndex.Remove(i);
                    RefreshHouseLayout();
                }
            }
            if (curSelectType == 1)
            {
                solutionBtn.onClick.Invoke();
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage,3);
        }
    }
    #endregion

    //详细信息
    private void ShowCustomDetails(ClientsResponseData data)
    {
        // A null argument is ignored and the previous client stays shown. The category is written
        // straight into the dropdown caption rather than by choosing an option, and Refresh reads
        // it back from that caption.
        if (data != null)
        {
            clientDetailsData = data;
			title.text = data.Name;
           customType.captionText.text = data.Category;
            customTitileInput.text = data.Name;
			buildingInput.text = data.HouseAddress;
			buildAreaInput.text = data.HouseAreaSquareMeter.ToString();
			houseTypeInput.text = data.HouseType;
			wqInput.text = data.WeiXin;
			telephoneInput.text = data.PhoneNumber;
        }
    }
    #endregion

    #region 样板间服务方法
    //获取样板间
    private void ShowSolutionLayout(ClientsResponseData data)
    {
        // Always builds a fresh request for page 1 with 12 per page, and stores it in Request so
        // the paging buttons can reuse it with a different PageIndex.
        GetHouseLayoutSolutionsRequestData requestData = new GetHouseLayoutSolutionsRequestData();
        requestData.SolutionName = string.Empty;
        requestData.LoginCustomerID = ZFTools.GetCustomerID();
        requestData.SolutionCustomerID = data.ID;
        requestData.SolutionAuthorityTypes = new int[]{0};
        requestData.Status = new int[]{1,2,3,4,5,6,7};
        requestData.OrderBy = -1;
        requestData.IsOrderByDescending = true;
        requestData.IsOlnyCustomerFavorite = false;
        requestData.IsListCustomerAllSolutions = true;
        requestData.PageSize = 12;
        requestData.PageIndex = 1;
        Request = requestData;
        PCController.pcController.personGetHouseLayoutSolutions(Request, GetSolutionLayoutCallBack);
    }

    //获取样板间回应函数
    private void GetSolutionLayoutCallBack(bool state, GetHouseLayoutSolutionResponseResultData data)
    {
        // A reply that arrives after the user has switched tabs is dropped.
        if (curSelectType==1)
        {
            if (data.IsOperationSuccess)
            {
                houseLayoutMutiDataItems = data.Result.Solutions;
                solutionIndex.Clear();
                // For example, 25 records gives CeilToInt(2.08) = 3 pages; 0 records gives 0
                // pages.
                PageCount = Mathf.CeilToInt(data.Result.RecordCount / 12f);
                // Stops image downloads still running for the previous page, so they cannot write
                // sprites into nodes that are about to be reused.
                StopAllCoroutines();
                RefreshHouseLayout();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
            }
        }
    }

    //样板间刷新
    private void RefreshHouseLayout()
    {
        // Hides every pool, then shows one node per entry. The 12-node pool holds a full page only
        // because the request asks for 12 per page.
        solutionNum = 0;
        HidePool();
        if (houseLayoutMutiDataItems != null)
        {
            solutionNum = houseLayoutMutiDataItems.Count;
            for (int i = 0; i < solutionNum; i++)
            {
                solutionButonPool[i].item.SetActive(true);
                solutionButonPool[i].SelectImageState(selctionState);
                solutionButonPool[i].timerText.text = houseLayoutMutiDataItems[i].CreatedOn;
                solutionButonPool[i].nameText.text = houseLayoutMutiDataItems[i].SolutionName;
                // A SolutionRangeType of 0 selects the first label, and any other value selects
                // the second.
                solutionButonPool[i].item.transform.Find("RangeText").GetComponent<Text>().text = houseLayoutMutiDataItems[i].SolutionRangeType == 0 ? " 办 公" : " 民 用";
                // Unity cannot start a coroutine on an inactive GameObject, so when the panel is
                // hidden the node falls back to an empty image instead.
                if (!string.IsNullOrEmpty(houseLayoutMutiDataItems[i].SmallImageFullName) && gameObject.activeSelf)
                {
                    StartCoroutine(GetSprite(houseLayoutMutiDataItems[i].SmallImageFullName, solutionButonPool[i].ImageShow));
                }
                else
                {
                    solutionButonPool[i].ImageShow.sprite = null;
                    solutionButonPool[i].ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(285, 215.65f);
                }
                // Removing the handler before adding it keeps exactly one subscription per node,
                // even though this runs on every page load.
                solutionButonPool[i].CallBack -= ClickSolution;
                solutionButonPool[i].CallBack += ClickSolution;
                solutionButonPool[i].SelectCallBack -= SelectCallBack;
                solutionButonPool[i].SelectCallBack += SelectCallBack;
            }
        }
        NoRecordsMessage(2);
    }

    //获取当前类型的样板间
    [ObsoleteAttribute("获取当前类型的样板间")]
    private List<GetHouseLayoutMutiData> ReturnCurrentRangeType(List<GetHouseLayoutMutiData> data)
    {
        List<GetHouseLayoutMutiData> items = new List<GetHouseLayoutMutiData>();
        foreach (var item in data)
        {
            if (item.SolutionRangeType == PCController.CurrentRangeType)
            {
                items.Add(item);
            }
        }
        return items;
    }

    //点击选择回调
    public void SelectCallBack(int index, bool isSelected)
    {
        // The index is the node's pool position. List.Remove deletes only the first matching
        // value, so each tick and untick pair is balanced.
        if (isSelected)
        {
            solutionIndex.Add(index);
        }
        else
        {
            solutionIndex.Remove(index);
        }
    }

    //点击任意一个样板间查看详情
    private void ClickSolution(int index)
    {
        // Clicks are ignored in edit and selection modes. A range mismatch or ProviderVersion 2
        // shows an alert instead of loading. Otherwise a loading panel opens, the details are
        // requested, and SolutionID is kept in id for GetCallBack.
        if (!State && !SelectionState)
		{
            
			if (houseLayoutMutiDataItems[index].SolutionRangeType !=PCController.CurrentRangeType)
			{
				UIManger.Instance.OpenPanel<PersonAlertPanel>()
					.alertMessage("选择的类型不匹配，无法操作，如果查看请切换类型", "取消", "确定", CallBack);
			}
			else
			{
                if (houseLayoutMutiDataItems[index].ProviderVersion==2)
                {
                    UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("精准量房样板间电脑端暂时不支持打开，请使用iPad端打开。", string.Empty, "确定", CallBack);
                }
                else
                {
                    ZFTools.OpenLoadingPanel("正在加载");
                    PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[index].SolutionGUID, GetCallBack);
                    id = houseLayoutMutiDataItems[index].SolutionID;
                }
			}
			
        }
    }
	//测试添加修改回馈函数
	private void CallBack(bool state)
	{
		// A confirmed alert closes this panel and returns to the home panel, calling ClickBaic on
		// it.
		if (state)
		{
			Close();
		PersonHomePanel panel=	UIManger.Instance.OpenPanel<PersonHomePanel>();
		panel.Open();
		panel.ClickBaic();
		}
	}

    private int id = 0;

    /// <summary>
    /// The loading panel is closed first on every path. A successful reply with no result shows a
    /// tip rather than opening the details panel.
    /// </summary>
    private void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            if (data.Result == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2f);
            }
            else
            {
                ViewSolutionsDetailsPanel panel = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
                panel.Initialize(data.Result, id, true);
                panel.Open();
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
    }

    #endregion

    #region 样板间，效果图，报价单的显示
    //创建各视图下对应的预制件
    private bool CreateSolutionLayoutButton(int count)
    {
        // Returns early if any prefab is unassigned. Each loop starts at the pool's current Count,
        // so repeated calls only top each pool up to count.
        if (solutionPrefab == null || renderImagePrefab == null || quotationPrefab == null)
        {
            return false;
        }
        if (solutionButonPool == null)
        {
            solutionButonPool = new List<SolutionButtonNode>();
        }
        if (renderButtonPool == null)
        {
            renderButtonPool = new List<RenderImageButtonNode>();
        }
        if (quotaionButtonPool == null)
        {
            quotaionButtonPool = new List<QuotationNode>();
        }
        //样板间
        for (int i = solutionButonPool.Count; i < count; i++)
        {
            GameObject go = Instantiate(solutionPrefab);
            // Solution and render items are named from 1, while quotation items are named from 0,
            // because the quotation handlers parse the name straight into a list index.
            go.name = (i + 1).ToString();
            Transform t = go.transform;
            t.SetParent(solutionParent, true);
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
            // RefreshHouseLayout finds this child by the name "RangeText" to write the vertical
            // range label.
            GameObject verticalText = new GameObject("RangeText");
            verticalText.transform.SetParent(go.transform);
            Transform textTrans = verticalText.transform;
            if (textTrans != null)
            {
                Destroy(textTrans);
            }
            RectTransform textRecTransform=verticalText.AddComponent<RectTransform>();
            // Pins the box's anchors to the parent's bottom-left corner before the offset and size
            // below are applied.
            textRecTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
            textRecTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
            textRecTransform.anchoredPosition = new Vector3(15, -40, 0);
            textRecTransform.sizeDelta = new Vector2(30, 80);
            verticalText.AddComponent<VerticalText>();
            Text verticalTexts = verticalText.AddComponent<Text>();
            // The font is taken from the operating system's Arial at size 20.
            verticalTexts.font = Font.CreateDynamicFontFromOSFont("Arial", 20);
            verticalTexts.color = Color.black;
            verticalTexts.horizontalOverflow = HorizontalWrapMode.Overflow;
            verticalTexts.verticalOverflow = VerticalWrapMode.Overflow;
            verticalTexts.raycastTarget = false;
            // Reuses the prefab's node component if it has one. The index set here is what the
            // node passes to its callbacks.
            SolutionButtonNode node = go.GetComponent<SolutionButtonNode>();
            if (node == null)
            {
                node = go.AddComponent<SolutionButtonNode>();
            }
            node.index = i;
            solutionButonPool.Add(node);
        }
        //效果图
        for (int i = renderButtonPool.Count; i < count; i++)
        {
            GameObject go = Instantiate(renderImagePrefab);
            go.name = (i + 1).ToString();
            Transform t = go.transform;
            t.SetParent(renderParent, true);
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
            RenderImageButtonNode node = go.GetComponent<RenderImageButtonNode>();
            if (node == null)
            {
                node = go.AddComponent<RenderImageButtonNode>();
            }
            node.index = i;
            renderButtonPool.Add(node);
        }
        //订单
        for (int i = quotaionButtonPool.Count; i < count; i++)
        {
            GameObject go = Instantiate(quotationPrefab);
            go.name = i.ToString();
            Transform t = go.transform;
            t.SetParent(quotationParent, true);
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
            // QuotationNode is a plain class, so its Text children are cached here by name instead
            // of coming from a component.
            QuotationNode node = new QuotationNode();
            node.item = go;
            node.clientName = go.transform.Find("clientName").GetComponent<Text>();
            node.creatTime = go.transform.Find("createTime").GetComponent<Text>();
            node.contactName = go.transform.Find("contanctName").GetComponent<Text>();
            node.phone = go.transform.Find("phoen").GetComponent<Text>();
            node.count = go.transform.Find("count").GetComponent<Text>();
            quotaionButtonPool.Add(node);
        }

        // Every pooled item starts hidden until a refresh fills it.
        for (int i = 0; i < solutionButonPool.Count; i++)
        {
            solutionButonPool[i].item.SetActive(false);
        }
        for (int i = 0; i < renderButtonPool.Count; i++)
        {
            renderButtonPool[i].item.SetActive(false);
        }
        for (int i = 0; i < quotaionButtonPool.Count; i++)
        {
            quotaionButtonPool[i].item.SetActive(false);
        }
        return false;
    }

    //显示文子型提示
    private void NoRecordsMessage(int indexTab)
    {
        // && binds tighter than ||, so each clause pairs one counter with its tab code: 0
        // quotation, 1 render, 2 solution. For example, tab 1 with renderNum 4 clears the message,
        // while renderNum 0 shows it.
        if (quotationNum > 0 && indexTab==0 || renderNum > 0 && indexTab==1 || solutionNum > 0 && indexTab==2)
        {
            bNoRecords = false;
        }
        else
        {
            bNoRecords = true;
        }
        if (bNoRecords)
        {
            noRecordText.text = "目前尚无记录！";
        }
        else
        {
            noRecordText.text = string.Empty;
        }
        // Zeroing all counters means a second call without a refresh in between reports no
        // records.
        quotationNum = 0;
        renderNum = 0;
        solutionNum = 0;
    }
    #endregion

    //员工编辑状态
    private void SetEditableState()
    {
		// Fields are read-only exactly when State is false, and the dropdown is interactive
		// exactly when it is true.
		transform.Find("CenterPoint/CustomTitileInput").gameObject.GetComponent<InputField>().readOnly = !State;
		transform.Find("CenterPoint/CustomType").GetComponent<Dropdown>().interactable = State;
        transform.Find("CenterPoint/BuildingInput").GetComponent<InputField>().readOnly = !State;
        transform.Find("CenterPoint/BuildAreaInput").GetComponent<InputField>().readOnly = !State;
        transform.Find("CenterPoint/HouseTypeInput").GetComponent<InputField>().readOnly = !State;
        transform.Find("CenterPoint/WQInput").GetComponent<InputField>().readOnly = !State;
        transform.Find("CenterPoint/TelephoneInput").GetComponent<InputField>().readOnly = !State;
    }

    private void UpdateSolution(ClientsResponseData data)
    { }


    #region 效果图
    //获取效果图
    public void RenderImage()
    {
        // Uses the current PageIndex with 12 per page and the client's ID; the quotation request
        // uses the client's GUID instead.
        PCController.pcController.personGetRenderImage(ZFTools.GetCustomerID(),clientDetailsData.ID, PageIndex, 12, GetRenderImageCallBack);
    }

    //获取效果图回应函数
    private void GetRenderImageCallBack(bool state, GetRenderImageResponseResultData data)
    {
        if (curSelectType==2)
        {
            if (data.IsOperationSuccess)
            {
                renderImageDataItems = data.Result.Images;
                // For example, 13 records gives 2 pages.
                PageCount= Mathf.CeilToInt(data.Result.RecordCount/12f);
                RefreshRenderImage();
                NoRecordsMessage(1);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
            }
        }
        
    }

    //效果图刷新
    private void RefreshRenderImage()
    {
        // Fills the first nodes and hides the rest. Image types 3 and 5 show the panorama badge,
        // and type 5 also relabels it. A null list leaves the pool as it was.
        renderNum = 0;
        if (renderImageDataItems != null)
        {
            renderNum = renderImageDataItems.Count;
            for (int i = 0; i < renderImageDataItems.Count; i++)
            {
                renderButtonPool[i].timerText.text = renderImageDataItems[i].CreateDate;
                // The visible caption for each image comes from ZFTools.ReturnImageType.
                string type=ZFTools.ReturnImageType(renderImageDataItems[i].ImageType);
                renderButtonPool[i].nameText.text = type;
                if (renderImageDataItems[i].ImageType == 3)
                {
                    renderButtonPool[i].panoalert.SetActive(true);
                }
                else if (renderImageDataItems[i].ImageType==5)
                {
                    renderButtonPool[i].panoalert.SetActive(true);
                    renderButtonPool[i].panoalert.transform.Find("Image/Text").gameObject.GetComponent<Text>().text = "查看全屋漫游";
                }
                else
                {
                    renderButtonPool[i].panoalert.SetActive(false);
                }
                //获取图片
                if (renderImageDataItems[i].SmallImageUrl != null && gameObject.activeSelf)
                {
                    StartCoroutine(GetSprite(renderImageDataItems[i].SmallImageUrl, renderButtonPool[i].ImageShow));
                }
                //图片为空或不存在
                else
                {
                    renderButtonPool[i].ImageShow.sprite = null;
                    renderButtonPool[i].ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(285, 215.65f);
                }
                // Detach-then-attach keeps a single handler per node. This is what re-binds
                // handlers after renderButtonPoolClear removed them.
                renderButtonPool[i].CallBack -= ClickRenderImage;
                renderButtonPool[i].CallBack += ClickRenderImage;
                renderButtonPool[i].item.SetActive(true);

            }

            // For example, 5 images leave nodes 5 through 11 hidden.
            for (int i = renderImageDataItems.Count; i < renderButtonPool.Count; i++)
            {
                renderButtonPool[i].item.SetActive(false);
            }
        }
    }

    //点击图片出现大图
    private void ClickRenderImage(int index)
    {
        // Ignored in edit mode. A non-empty URL of type 3 requests a panorama link from the
        // server; type 5 shows a QR code and opens the URL in a browser; any other type opens the
        // full-image panel. An empty URL shows an alert.
        if (State)
           return;
        string url = renderImageDataItems[index].ImageUrl;
        string imageguid = renderImageDataItems[index].ImageGUID;
        int imageType = renderImageDataItems[index].ImageType;       
        if (!string.IsNullOrEmpty(renderImageDataItems[index].ImageUrl) && (renderImageDataItems[index].ImageType != 5 && renderImageDataItems[index].ImageType!=3))
        {
            UIManger.Instance.OpenPanel <LoadSolutionImagePanel> ().Open();
            UIManger.Instance.OpenPanel<LoadSolutionImagePanel> ().ViewFullImage (url, string.Empty, string.Empty, imageguid,imageType,null);
        }
        else if (!string.IsNullOrEmpty(renderImageDataItems[index].ImageUrl) && renderImageDataItems[index].ImageType == 5)
        {
            string ulr = renderImageDataItems[index].ImageUrl;
            QrCodeManger.Instance.InitializeQC(ulr);
            // The QR code for a type 5 image is shown without its download button.
            QrCodeManger.Instance.downLoadBtn.gameObject.SetActive(false);
            OpenWebUrl(ulr);
        }
        else if (!string.IsNullOrEmpty(renderImageDataItems[index].ImageUrl) && renderImageDataItems[index].ImageType == 3)//全景图
        {
            // Only the image GUID and URL identify the panorama; the room and solution GUIDs are
            // left empty.
            RenderHousePanoramaRequestData data = new RenderHousePanoramaRequestData();
            data.RoomGUID = string.Empty;
            data.SolutionGUID = string.Empty;
            data.ImageGUID = imageguid;
            data.ImageURL = url;
            ZFTools.OpenLoadingPanel("正在生成链接,请稍后...");
            if (data != null)
            {
                PCController.pcController.personRenderHousePanorama(data,delegate(bool n, RenderHousePanoramaReponseData response)
                {
                    ZFTools.CloseLoadingPanel();
                    // Opening the link requires both the transport flag and the server's success
                    // flag.
                    if (n&&response.IsOperationSuccess)
                    {
                        QrCodeManger.Instance.InitializeQC(response.Result);
                        OpenWebUrl(response.Result); 
                    }
                    else
                    {
                        ZFTools.AlertTips("生成失败"+response.ErrorMessage, 1f);
                    }
                });
            }
            else
            {
                ZFTools.CloseLoadingPanel();
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("图片地址不存在",5f); 
        }

       
    }

    //在浏览器中打开网页链接
    private static void OpenWebUrl(string url)
    {
        // Only absolute http or https URIs are passed to Process.Start, which opens them with the
        // system's default handler. A relative path or a file URI is ignored without any message.
        Uri uri;
        if (Uri.TryCreate(url, UriKind.Absolute, out uri) &&
            (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            System.Diagnostics.Process.Start(uri.AbsoluteUri);
        }
    }

    #endregion

    #region 报价单

    //请求报价单
    //报价单刷新
    private void RefreshQuotation()
    {
        // Asks for the current PageIndex with 10 orders per page, keyed by the client's GUID.
        PCController.pcController.personGetQuotationOrder(clientDetailsData.GUID,"2",PageIndex,10, new PCController.personGetQuotationCallback(QuotationCallBack));
    }

    //报价单回馈函数
    void QuotationCallBack(bool state, GetQuotationOrderReponseData data)
    {
        if (curSelectType==3)
        {
            if (data.IsOperationSuccess)
            {
                ordersDataItems = data.Result.Orders;
                // For example, 21 records gives CeilToInt(2.1) = 3 pages.
                PageCount=Mathf.CeilToInt(data.Result.RecordCount/10f);
                RefreshQuotationItem();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3);
            }
        }
       
    }
    //报价单信息整理
    void RefreshQuotationItem()
    {
        quotationNum = 0;
        if (ordersDataItems != null)
        {
            quotationNum = ordersDataItems.Count;
            // At most 10 orders come per page, so they always fit the 12-node pool.
            for (int i = 0; i < ordersDataItems.Count; i++)
            {
                quotaionButtonPool[i].clientName.text = "客户: " + ordersDataItems[i].Client.Name;
                quotaionButtonPool[i].creatTime.text = ordersDataItems[i].CreatedTime;
                quotaionButtonPool[i].contactName.text = "联系人: " + ordersDataItems[i].Client.ContactName;
                quotaionButtonPool[i].count.text = "电话: " + ordersDataItems[i].Client.ContactPhoneNumber; 
                quotaionButtonPool[i].phone.text = "商品数量: " + ordersDataItems[i].ProductTotalCount.ToString();
                quotaionButtonPool[i].item.SetActive(true);
                // Assigning with = replaces the previous handler, so refreshes never stack clicks
                // on reused items.
                EventTriggerListener.Get(quotaionButtonPool[i].item).onClick = ClickQuotation;
                // The "delete" child of each item is routed to the GameObject overload of
                // DeleteCallBack.
                EventTriggerListener.Get(quotaionButtonPool[i].item.transform.Find("delete").gameObject).onClick = DeleteCallBack;
            }
            for (int i = ordersDataItems.Count; i < quotaionButtonPool.Count; i++)
            {
                quotaionButtonPool[i].item.SetActive(false);
            }
        }
        NoRecordsMessage(0);
    }
    //点击报价单回馈
    private void ClickQuotation(GameObject go)
    {
        // Quotation items are named with their zero-based pool position, which matches the order's
        // position in ordersDataItems.
        int i = int.Parse(go.name);
		QuotationOrderPanel.Instance.JsonValue = string.Empty;
		QuotationOrderPanel.Instance.Open(ordersDataItems[i]);
    }
    private void DeleteCallBack(GameObject go)
    {
        // The clicked object is the "delete" child, so its parent's name gives the order position.
        // The GUID is read only after the user confirms.
        int index = int.Parse(go.transform.parent.name);
        GlobalAlterPanel.Instance.Open("是否要删除当前报价单", "取消", "确定",
           delegate (bool n)
           {
               if (n)
               {
                   string guid = ordersDataItems[index].GUID;
                   PCController.pcController.personDeleteOrder(guid, DeleteOrderCallBack);
               }
           });
    }

    /// <summary>
    /// On success it reloads the current quotation page so the list reflects the removal.
    /// </summary>
    private void DeleteOrderCallBack(bool state, defaultAddData data)
    {
        if (data.IsOperationSuccess)
        {
            ZFTools.AlertTips("删除报价单成功", 1f);
            RefreshQuotation();
        }
        else
        {
            ZFTools.AlertTips(data.ErrorMessage, 1f);
        }
    }
    #endregion
    #region 通用方法

    #region 刷新客户详细信息
    /// <summary>
    /// Builds ClientData from the form fields, keeping the untouched fields from clientDetailsData,
    /// and sends it under the same GUID. It runs when edit mode is switched off. ReminderTime is
    /// set to the current time on every save.
    /// </summary>
    void Refresh()
    {
        ClientData data = new ClientData();
        data.GUID = clientDetailsData.GUID;
        data.Name = customTitileInput.text;
        data.Category = customType.captionText.text;
        data.HouseName = clientDetailsData.HouseName;
        data.HouseAddress = buildingInput.text;
        double area;
        // Math.Round rounds halves to even, so 85.6 saves as 86 and 84.5 as 84; text that does not
        // parse keeps the previous area.
        data.HouseAreaSquareMeter = double.TryParse(buildAreaInput.text, out area) ? (int)Math.Round(area) : clientDetailsData.HouseAreaSquareMeter;
        data.HouseType = houseTypeInput.text;
        data.WeiXin = wqInput.text;
        data.PhoneNumber = telephoneInput.text;
        data.ReminderTime = ZFTools.GetNowTime();
        data.ReminderContent = clientDetailsData.ReminderContent;
        data.Country = clientDetailsData.Country;
        data.Provience = clientDetailsData.Provience;
        data.City = clientDetailsData.City;
		data.ContactName = clientDetailsData.ContactName;
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), data, CreateCallBack);
    }

    /// <summary>
    /// 修改客户信息的回馈函数
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存成功", 5); 
            // Only the phone number and category are written back to the cached selected-client
            // JSON; the other edited fields are not written to that cache.
            ClientsResponseData clientInfo= JsonMapper.ToObject<ClientsResponseData>(ZFTools.GetCurSelectClientDataJsonStr());
			clientInfo.PhoneNumber = telephoneInput.text;
			clientInfo.Category = customType.captionText.text;
			string clientJson = JsonMapper.ToJson(clientInfo);
			ZFTools.SetCurSelectClientDataJsonStr(clientJson);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("保存失败:"+data.ErrorMessage, 5);
        }
    }
    #endregion
    //当前可点击状态
    private void JumpPageBtnState(bool left , bool right)
    {
        // Only the previous and next buttons change here; the jump button is set only in the
        // PageCount setter.
        preBtn.interactable = left;
        nextBtn.interactable = right;
    }
    //跳转页码后更新当前页面
    private void UpdateCurrentPage()
    {
        // Clears the pools, then re-requests the tab whose scroll view is active. The solutions
        // path reuses the stored Request with the new page number.
        HidePool();
        if (SolutionViewState)
        {
            Request.PageIndex = PageIndex;
            PCController.pcController.personGetHouseLayoutSolutions(Request, GetSolutionLayoutCallBack);
        }
        if (RenderViewState)
        {
            PCController.pcController.personGetRenderImage(ZFTools.GetCustomerID(), clientDetailsData.ID, PageIndex, 12, GetRenderImageCallBack);
        }
        if (QuotaioViewState)
        {
            RefreshQuotation();
        }
    }
    #endregion

    #region 获取图片
    IEnumerator GetSprite(string str, Image image)
    {
        WWW www = new WWW(str);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            RectTransform rec = (RectTransform)image.transform;
            rec.sizeDelta = new Vector2(285, 215.65f);
            image.sprite = sprite;
        }
        else
        {
            image.sprite=null;
        }
        yield break;
    }
    #endregion

    public override void Close()
    {
        // Clear runs after base.Close, resetting the page to 1 and hiding all views and the jump
        // panel.
        base.Close();
        Clear();
        StopAllCoroutines();
        // Solution and render handlers are detached here. Quotation handlers are assigned with =
        // and are simply replaced on the next refresh.
        if (solutionButonPool.Count >0 && solutionButonPool != null)
        {
            for (int i = 0; i < solutionButonPool.Count; i++)
            {
                solutionButonPool[i].CallBack -= ClickSolution;
                solutionButonPool[i].SelectCallBack -= SelectCallBack;
            }
        }
        renderButtonPoolClear();
        if (noRecordText.text!=string.Empty)
        {
            noRecordText.text = string.Empty;
        }
    }

    public void renderButtonPoolClear()
    {
        // Detaches only the image click handlers; the items keep their content and visibility.
        if (renderButtonPool.Count > 0 && renderButtonPool != null)
        {
            for (int i = 0; i < renderButtonPool.Count; i++)
            {
                renderButtonPool[i].CallBack -= ClickRenderImage;
            }
        }
    }
    #region 清空缓存
    public void Clear()
    {
        // Goes through the setter, so the paging buttons and label update too.
        PageIndex = 1;
        solutionIndex.Clear();
        solutionScrollView.gameObject.SetActive(false);
        renderScrollView.gameObject.SetActive(false);
        quotaioScrollView.gameObject.SetActive(false);
        jumpPanel.SetActive(false);
        // Forces a full garbage collection each time the panel closes.
        System.GC.Collect();
    }
    #endregion
    #region 切换按钮状态
    //type :0:报价单、1:效果图、2:样板间
    private void ViewButtonState(int index)
    {
        // These codes differ from curSelectType: here 0 is quotation, 1 render and 2 solution. Any
        // other value changes nothing.
        switch (index)
        {
            case 0:
                orderState(true);
                renderState(false);
                solutionState(false);
                break;
            case 1:
                orderState(false);
                renderState(true);
                solutionState(false);
                break;
            case 2:
                orderState(false);
                renderState(false);
                solutionState(true);
                break;
        }
    }
    private void orderState(bool state)
    {
        // The selected tab gets white text and its highlight image; the others get black text and
        // no highlight.
        quotationBtn.GetComponentInChildren<Text>().color = state ? Color.white : Color.black;
        OrderImageBg.gameObject.SetActive(state);
    }
    private void renderState(bool state)
    {
        renderBtn.GetComponentInChildren<Text>().color = state ? Color.white : Color.black;
        RenderImageBg.gameObject.SetActive(state);
    }
    private void solutionState(bool state)
    {
        solutionBtn.GetComponentInChildren<Text>().color = state ? Color.white : Color.black;
        SolutionImageBg.gameObject.SetActive(state);
    }
    private void HidePool()
    {
        // Downloads are stopped before the nodes are reset, so a late image cannot land on a
        // hidden or reused node. Each image gets the "loadmask" placeholder at 50 by 50; Unity
        // drops the Vector3's z when assigning it to sizeDelta.
        StopAllCoroutines();
        if (solutionButonPool.Count > 0 && solutionButonPool != null)
        {
            for (int i = 0; i < solutionButonPool.Count; i++)
            {
                solutionButonPool[i].item.SetActive(false);
                solutionButonPool[i].ImageShow.sprite = ZFTools.LoadSprite("loadmask", "2D");
                solutionButonPool[i].ImageShow.GetComponent<RectTransform>().sizeDelta=new Vector3(50,50);

            }
        }
        if (renderButtonPool.Count>0 &&renderButtonPool!=null)
        {
            for (int i = 0; i < renderButtonPool.Count; i++)
            {
                renderButtonPool[i].item.SetActive(false);
                // Render captions are blanked too, so a page with fewer images shows no stale
                // text.
                renderButtonPool[i].nameText.text = string.Empty;
                renderButtonPool[i].ImageShow.sprite = ZFTools.LoadSprite("loadmask", "2D");
                renderButtonPool[i].ImageShow.GetComponent<RectTransform>().sizeDelta=new Vector3(50,50);
            }
        }
        if (quotaionButtonPool.Count > 0 && quotaionButtonPool != null)
        {
            for (int i = 0; i < quotaionButtonPool.Count; i++)
            {
                quotaionButtonPool[i].item.SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// Caches the Text fields of one pooled quotation item so the refresh does not look them up by
    /// name each time.
    /// </summary>
    class QuotationNode
    {
        public GameObject item;
        public Text clientName;
        public Text creatTime;
        public Text contactName;
        public Text phone;
        public Text count;
    }
}
