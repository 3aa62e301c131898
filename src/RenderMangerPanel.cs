using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

/// <summary>
/// Shows a render-coin account: Open requests a summary, and CoinCallBack fills the totals and
/// selects the purchase tab. Each tab toggle sets ChangeTypeFlag, whose setter clears the list and
/// requests 30-record pages. GetCoinCallBack appends pages until all are fetched, then UpdateButton
/// fills rows from a pool that CreateButton grows on demand. historyRequestId tags each history
/// request, so answers from a previous tab or a closed panel are ignored.
/// </summary>
public class RenderMangerPanel : UIView
{
    public Button closeBtn;
    public Text ownText;
    public Text buyText;
    public Text earnText;
    public Text useText;
    public Button buyBtn;
    public Toggle buyRdToggle;
    public Toggle useRdToggle;
    public Toggle earnRdToggle;

    /// <summary>
    /// PageIndex is the next page to request, 1-based; PageCount is derived from RecordCount at 30
    /// per page.
    /// </summary>
    private int PageIndex { get; set; }//页面
    private int PageCount { get; set; }//数据数量

    /// <summary>
    /// Accumulates fetched records for the current tab; for 30 or fewer records it is replaced by
    /// the server list instead of appended to.
    /// </summary>
    List<CoinRecordData> Items = new List<CoinRecordData>();

    public Transform parent;
    public GameObject textPerfab;
    /// <summary>
    /// Reused row objects; created lazily and only ever grown, never destroyed.
    /// </summary>
    List<ButtonNode> buttonPool;

    //标识交易记录列表
    public GameObject[] titles;
    public Text txtNoRecords;//没记录的说明

    int changeTypeFlag = 0;
    /// <summary>
    /// Incremented on every tab change and on Close; a pending callback compares its captured value
    /// against it.
    /// </summary>
    int historyRequestId = 0;//当前历史请求标识

    private PCController.personGetCoinHistoryCallback HistoryCallback()
    {
        int id = historyRequestId;
        // Captures the id at creation time. If the tab changed or the panel closed before the
        // answer arrives, the ids differ and the response is dropped.
        return (state, data) => { if (id == historyRequestId) GetCoinCallBack(state, data); };
    }

    public int ChangeTypeFlag
    {
        get { return changeTypeFlag; }
        // Setting the same flag does nothing, so re-selecting the current tab does not refetch.
        private set
        {
            if (changeTypeFlag == value)
            {
                return;
            }
            PageIndex = 1;
            if (Items != null)
            {
                Items.Clear();
            }
            changeTypeFlag = value;
            historyRequestId++;
            // Flag 1, 2 or 3 is sent as the server-side filter, starting with page 1 of size 30.
            PCController.pcController.personGetCoinHistory(GetCoinData(value, PageIndex, 30), HistoryCallback());
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        buyBtn.onClick.AddListener(() => { UIManger.Instance.OpenPanel<BuyRenderPanel>().Open(); });
        buyRdToggle.onValueChanged.AddListener((bool isOn) => { BuyRecordClick(isOn); });
        useRdToggle.onValueChanged.AddListener((bool isOn) => { UseRecordClick(isOn); });
        earnRdToggle.onValueChanged.AddListener((bool isOn) => { EarnRecordClick(isOn); });
        // Pre-creates 30 rows so the first page can be shown without instantiation.
        CreateButton(30);
    }
    void BuyRecordClick(bool state)
    {
        if (state)
        {
            ChangeTypeFlag = 1;
            // Forces the purchase toggle on, since CoinCallBack calls this listener directly
            // rather than through the toggle.
            this.buyRdToggle.isOn = true;
        }

    }
    void UseRecordClick(bool state)
    {
        if (state)
        {
            ChangeTypeFlag = 2;
        }

    }
    void EarnRecordClick(bool state)
    {
        if (state)
        {
            ChangeTypeFlag = 3;
        }

    }

    /// <summary>
    /// Maps flag 1..3 to titles[0..2]; any other flag hides every title.
    /// </summary>
    void HideOrShow(int index)
    {

        for (int i = 0; i < titles.Length; i++)
        {
            if (index - 1 == i)
            {
                titles[i].SetActive(true);
            }
            else
                titles[i].SetActive(false);
        }
    }
    void UpdateButton()
    {
        HideOrShow(ChangeTypeFlag);
        SetNoRecordMsg(Items.Count, true);
        // CreateButton returns false when no prefab is set, in which case no rows are filled.
        if (CreateButton(Items.Count))
        {
            for (int i = 0; i < Items.Count; i = i + 1)
            {
                buttonPool[i].item.SetActive(true);
                // Amounts are shown as absolute values with no decimals, so spending -15 shows as
                // 15.
                buttonPool[i].text1.text = Math.Abs(Items[i].ChangeAmount).ToString("F0");
                string value = string.Empty;
                if (Items[i] != null)
                {
                    value = Items[i].Note;
                    // A note containing ".00渲染币" after its first character gets that text
                    // replaced; otherwise a note ending in ".00" has each ".00" replaced with
                    // "个渲染币".
                    if (value.IndexOf(".00渲染币") > 0)
                    {
                        value = value.Replace(".00渲染币","个渲染币");
                    }
                    else if (value.IndexOf(".00") == value.Length - 3)
                    {
                        value = value.Replace(".00", "个渲染币");
                    }
                }
                // For the earn tab (flag 3) the second column shows the rewritten note and the
                // third the date; for flags 1 and 2 the second column shows the date and the third
                // is blank.
                buttonPool[i].text2.text = ChangeTypeFlag > 2 ? value : Items[i].CreatedOn;
                buttonPool[i].text3.text = ChangeTypeFlag > 2 ? Items[i].CreatedOn : string.Empty;
            }
        }
    }

    public override void Open()
    {
        base.Open();
        // A null flag with page size 10 requests the unfiltered summary; only its totals are used
        // here.
        PCController.pcController.personGetCoinHistory(GetCoinData(null, 1, 10), new PCController.personGetCoinHistoryCallback(CoinCallBack));
        // This coroutine only waits two end-of-frame points and then finishes.
        StartCoroutine(Wait());
    }
    void CoinCallBack(bool state, GetCoinCostHistoryReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            ownText.text = data.Result.SummaryAmounts.CurrentBalance.ToString();
            buyText.text = data.Result.SummaryAmounts.TotalBuyAmount.ToString();
            useText.text = Math.Abs(data.Result.SummaryAmounts.TotalUsedAmount).ToString("F0");
            // Earned amount is derived as balance plus spent minus bought: balance 50, used -30,
            // bought 60 gives 50 + 30 - 60 = 20.
            earnText.text = (data.Result.SummaryAmounts.CurrentBalance + Math.Abs(data.Result.SummaryAmounts.TotalUsedAmount) - data.Result.SummaryAmounts.TotalBuyAmount).ToString();
            // Calls the listener even if the toggle is already on. Because Close resets
            // changeTypeFlag to 0, this always triggers a fresh fetch for flag 1.
            buyRdToggle.onValueChanged.Invoke(true);
        }
    }
    void GetCoinCallBack(bool state, GetCoinCostHistoryReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            int count = data.Result.ChangeItems.RecordCount;
            // Results of 30 or fewer records are taken in one page; larger results are paged.
            if (count > 30)
            {
                // Example: 45 records give PageCount 2. Pages 1 and 2 are appended and page 3 is
                // requested. Its response finds PageIndex 3 above 2 and calls UpdateButton without
                // appending.
                PageCount = Mathf.CeilToInt(count / 30.0f);
                if (PageIndex <= PageCount)
                {
                    foreach (CoinRecordData item in data.Result.ChangeItems.Items)
                    {
                        Items.Add(item);
                    }
                    PageIndex++;
                    // Uses the captured-id callback so a later tab switch abandons this page
                    // chain.
                    PCController.pcController.personGetCoinHistory(GetCoinData(ChangeTypeFlag, PageIndex, 30), HistoryCallback());
                }
                else
                {
                    UpdateButton();
                }
            }
            else
            {
                // The list reference is replaced rather than copied, so later Clear calls clear
                // the server's list object.
                Items = data.Result.ChangeItems.Items;
                UpdateButton();
            }
        }

    }

    /// <summary>
    /// Builds a request for the logged-in customer that always asks for summary totals; a null
    /// index means no type filter.
    /// </summary>
    GetCustomerCoinHistoryRequestData GetCoinData(int? index, int pageIndex, int pageSize)
    {
        return new GetCustomerCoinHistoryRequestData
        {
            CustomerID = ZFTools.GetCustomerID(),
            PageIndex = pageIndex,
            PageSize = pageSize,
            IsNeedSummaryAmounts = 1,
            ChangeTypeFlag = index,
        };
    }
    /// <summary>
    /// Grows the pool to at least count rows, naming them 1-based. Each row must have children "1",
    /// "2" and "3" with Text components. Every pooled row is then hidden, so callers re-activate
    /// only the rows they fill.
    /// </summary>
    bool CreateButton(int count)
    {
        if (textPerfab == null)
        {
            return false;
        }
        if (buttonPool == null)
        {
            buttonPool = new List<ButtonNode>();
        }
        for (int i = buttonPool.Count; i < count; i = i + 1)
        {
            GameObject createItem = Instantiate(textPerfab);
            createItem.name = (i + 1).ToString();
            Transform itemTransform = createItem.transform;
            // Keeps world position when reparenting, then resets local rotation and scale to
            // identity.
            itemTransform.SetParent(parent, true);
            itemTransform.localEulerAngles = Vector3.zero;
            itemTransform.localScale = Vector3.one;
            ButtonNode node = new ButtonNode();
            node.item = createItem;
            node.text1 = itemTransform.Find("1").GetComponent<Text>();
            node.text2 = itemTransform.Find("2").GetComponent<Text>();
            node.text3 = itemTransform.Find("3").GetComponent<Text>();
            buttonPool.Add(node);
        }
        //清空
        for (int i = 0; i < buttonPool.Count; i = i + 1)
        {
            buttonPool[i].item.SetActive(false);
        }
        return true;
    }

    public override void Close()
    {
        base.Close();
        if (Items != null)
        {
            Items.Clear();
        }
        PageIndex = 1;
        // Writes the field directly to skip the setter, so no request is sent while closing.
        changeTypeFlag = 0;
        // Invalidates any history callback still in flight.
        historyRequestId++;
        StopAllCoroutines();
        // Close dereferences buttonPool, which Init fills via CreateButton.
        for (int i = 0; i < buttonPool.Count; i = i + 1)
        {
            buttonPool[i].item.SetActive(false);
        }
        SetNoRecordMsg(0, false);
    }
    System.Collections.IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The "no records" text appears only when a loaded tab has zero items; on Close it is cleared.
    /// </summary>
    private void SetNoRecordMsg(int dataCount, bool NotFirstLoad)
    {
        if (dataCount == 0 && NotFirstLoad)
        {
            txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            txtNoRecords.text = string.Empty;
        }
    }
    /// <summary>
    /// Holds one pooled row and its three column labels.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;

        public Text text1;

        public Text text2;

        public Text text3;
    }
}
