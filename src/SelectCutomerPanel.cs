/*
 * Lists the user's customers ten at a time, with a search box and previous/next paging, and hands
 * the chosen customer to a callback. Every list change goes through personalGetCustomerClients
 * with a page size of 10. SearchCallBack stores the returned page in Items, derives pageCount,
 * redraws the pooled rows and sets the paging buttons. Init builds a pool of ten prefab rows, and
 * each row's GameObject name is its pool index, which ClickBack parses to pick the matching entry
 * in Items. Both Open and OpenPanel reset the list to page 1 with an empty search.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

public class SelectCutomerPanel : UIBase {

    public Button closeBtn;

    public InputField searchInput;

    public Button addBtn;

    public GameObject customItemPrefab;

    public Transform viewParent;

    public GameObject nextPage;

    public GameObject previousPage;

    /// <summary>
    /// Holds one pooled row and the two Text fields that Refresh writes into.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;

        public Text timer;

        public Text name;
    }

    private List<ButtonNode> _buttonPool;

    private int pageIndex = 1;

    private string searchKey = string.Empty;

    private int pageCount { get; set; }

    private int dataCount;

    private List<ClientsResponseData> Items {get;set;}

    public Action<ClientsResponseData> CallBackHandle;

    private void PreviousPage(GameObject go) {
        // The post-decrement tests the old page number, so on page 3 the check 3 >= 1 holds and
        // pageIndex ends at 2.
        pageIndex = pageIndex-- >= 1 ? pageIndex : 1;
        // Paging requests pass the last search text, so a typed filter applies to every page.
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchKey, SearchCallBack, 10, pageIndex);
    }

    private void NextPage(GameObject go)
    {
        // The old page number is compared with pageCount: on page 2 of 3 it becomes 3, and on page
        // 3 of 3 it stays at 3.
        pageIndex = pageIndex++ >= pageCount ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchKey, SearchCallBack, 10, pageIndex);

    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => {
            Close();
        });

        EventTriggerListener.Get(nextPage).onClick = NextPage;

        EventTriggerListener.Get(previousPage).onClick = PreviousPage;

        // Each keystroke sends a new search and goes back to page 1.
        searchInput.onValueChanged.AddListener((string searchText) => {
            pageIndex = 1;
            searchKey = searchText;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchText, SearchCallBack, 10, 1);
        });

        addBtn.onClick.AddListener(() => {
            Close();
            UIBaseManger.GetWindow<CreateDesignCustomerPanel>().Open(string.Empty);
        });

       

        CreateButtonPool(10);
    }

    /// <summary>
    /// Hides both paging buttons until the first response arrives, then requests page 1 with no
    /// search text.
    /// </summary>
    private void Initialize() {
        previousPage.SetActive(false);
        nextPage.SetActive(false);
        pageIndex = 1;
        searchKey = string.Empty;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), string.Empty, SearchCallBack, 10, 1);
    }

    private void SearchCallBack(bool state, GetCustomerClientsData data) {
        if (data.IsOperationSuccess) {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // Rounds up to whole pages of ten: 25 records give (25 + 9) / 10 = 3 pages, and 0
            // records still count as 1 page.
            pageCount = Math.Max(1, (dataCount + 9) / 10);
            Refresh();
            IsShowPageButton();
        }
    }

    private void Refresh() {
        // Fills one pooled row per item and hides the rest; with no items every pooled row is
        // hidden.
        if (Items != null && Items.Count > 0) {
            for (int i = 0; i < Items.Count; i++) {
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].timer.text = Items[i].CreatedOn;
                _buttonPool[i].item.SetActive(true);
                EventTriggerListener.Get(_buttonPool[i].item).onClick = ClickBack;
            }

            for (int i = Items.Count; i < _buttonPool.Count; i++) {
                _buttonPool[i].item.SetActive(false);
            }
        } else if (_buttonPool != null) {
            for (int i = 0; i < _buttonPool.Count; i++) {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }

    private void ClickBack(GameObject go) { 
        // CreateButtonPool named each row after its pool index, so clicking row "4" selects
        // Items[4] of the current page.
        int index = int.Parse(go.name);
        if (CallBackHandle != null) {
            CallBackHandle(Items[index]);
        }
        Close();
    }

    /// <summary>
    /// With one page or none, both buttons are hidden.
    /// </summary>
    private void IsShowPageButton() {
        if (pageCount > 1) {
            if (pageIndex <= 1) {
                previousPage.SetActive(false);
                nextPage.SetActive(true);
            } else if (pageIndex >= pageCount) {
                nextPage.SetActive(false);
                previousPage.SetActive(true);
            } else {
                previousPage.SetActive(true);
                nextPage.SetActive(true);
            }
        } else {
            previousPage.SetActive(false);
            nextPage.SetActive(false);
        }
    }

    /// <summary>
    /// Tops the pool up to count rows, so a later call adds only the missing ones, then hides every
    /// row; it returns false without building anything if no prefab is assigned.
    /// </summary>
    private bool CreateButtonPool(int count)
    {
        if (customItemPrefab == null)
        {
            return false;
        }

        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }
        
        for (int i = _buttonPool.Count; i < count; i++)
        {
            GameObject go = GameObject.Instantiate<GameObject>(customItemPrefab);
            go.name = i.ToString();
            Transform tran = go.transform;
            tran.SetParent(viewParent, true);
            tran.localEulerAngles = Vector3.zero;
            tran.localScale = Vector3.one;
            // The prefab must have children named title and timer that carry Text components.
            Text name = tran.Find("title").GetComponent<Text>();
            Text timer = tran.Find("timer").GetComponent<Text>();

            ButtonNode node = new ButtonNode();

            node.item = go;
            node.name = name;
            node.timer = timer;
            

            _buttonPool.Add(node);
        }

        for (int i = 0; i < _buttonPool.Count; i++)
        {
            _buttonPool[i].item.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// Open leaves CallBackHandle unchanged, so the callback from an earlier OpenPanel call still
    /// receives the pick.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        Initialize();
    }

    public void OpenPanel(Action<ClientsResponseData> callback) {
        base.Open(JsonValue);
        Initialize();
        CallBackHandle = callback;
    }

}
