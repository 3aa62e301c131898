/*
 * Lists the current customer's house layout solutions fifteen per page, with a search box, a pager
 * and a select-then-delete mode. Enabling the panel resets the search and loads page 1. Searching,
 * paging and deletion all go through GetHouseSolution, whose response rebuilds a reused pool of
 * solution buttons and sets the pager's page count. Each button reports clicks to ClickSolution,
 * which opens a detail panel or an alert, and reports selection toggles to SelectCallBack, which
 * collects row positions for ClickDelect. The pool, houseLayoutMutiDataItems and solutionIndex all
 * index rows by the same zero-based position on the current page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PersonSoluionPanel : MonoBehaviour
{

    /// <summary>
    /// Grows to the largest page seen and is never shrunk; hidden items are reused on later pages.
    /// </summary>
    List<SolutionButtonNode> solutionButonPool;
    int id;
    /// <summary>
    /// Positions in houseLayoutMutiDataItems of the rows ticked in selection mode; cleared on every
    /// refresh and every toggle of the select button.
    /// </summary>
    List<int> solutionIndex = new List<int>();
    public Text recordTxt;
    public GameObject solutionPrefab;
    public Transform solutionParent;
    public PageController controller;
    public InputField mInput;
    public Button selectBtn;

    public Button delBtn;
    bool selctionState;
    static PCController.personDeleteHouseLayoutSolutionCallback rp;
    /// <summary>
    /// Rows of the page last loaded; ClickSolution and ClickDelect index into it by button
    /// position.
    /// </summary>
    List<GetHouseLayoutMutiData> houseLayoutMutiDataItems 
    {
        get;
        set;
    }
    Text SelectText
    {
        get { return selectBtn.GetComponentInChildren<Text>(); }
    }
    void Awake()
    {
        // Fifteen matches the request's PageSize, so a full page normally needs no new instances.
        CreateSolutionPool(15);

        // Finishing an edit starts a fresh search from page 1 using the whole field text.
        mInput.onEndEdit.AddListener(n =>
        {
            GetHouseSolution(mInput.text, 1);
        });
        selectBtn.onClick.AddListener(()=> {
            // Switching mode in either direction drops any ticked rows.
            SelectionState = !SelectionState;
            solutionIndex.Clear();
        });

        delBtn.onClick.AddListener(ClickDelect);

    }
  
    void PageCallBack(int index)
    {
        // Pages are numbered from 1; smaller indices are ignored.
        if (index < 1)
        {
            return;
        }
        GetHouseSolution(mInput.text, index);
    }
    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so repeated enable cycles don't stack
        // handlers.
        controller.PageChangCallBack += PageCallBack;
        // Pager shows no pages until the first response arrives.
        controller.setMaxPageCount(0,1);
        mInput.text =  string.Empty;
        GetHouseSolution(mInput.text, 1);
     
        delBtn.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        mInput.text = string.Empty;
        controller.PageChangCallBack -= PageCallBack;
    }

    void GetHouseSolution(string key, int index)
    {
        // Each read of ShowSolutionLayout builds a new request, so setting the name and page here
        // doesn't carry over into later calls.
        var req = ShowSolutionLayout;
        req.SolutionName = key;
        req.PageIndex = index;
        ZFTools.OpenLoadingPanel("正在加载");
        
        PCController.pcController.personGetHouseLayoutSolutions(req, (n, data) =>
        {
            ZFTools.CloseLoadingPanel();
            // If either the transport flag or the service result fails, the pager is emptied and
            // the service error is shown for five seconds.
            if (n && data.IsOperationSuccess)
            {

                recordTxt.text = data.Result.RecordCount > 0 ? string.Empty : "没有加载到数据";
                RefreshHouseLayout(data.Result.Solutions);
                // Page count rounds up: 31 records give CeilToInt(31 / 15f) = 3 pages, and 0
                // records give 0 pages; index is passed as the current page.
                controller.setMaxPageCount(Mathf.CeilToInt(data.Result.RecordCount / 15f), index);
            }
            else
            {
                controller.setMaxPageCount(0, 1);
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
            }
        });
    }
    GetHouseLayoutSolutionsRequestData ShowSolutionLayout
    {
        get
        {
            GetHouseLayoutSolutionsRequestData req = new GetHouseLayoutSolutionsRequestData();
            req.LoginCustomerID = ZFTools.GetCustomerID();
            req.SolutionAuthorityTypes = new int[] { 0 };
            req.Status = new int[] { 1, 2, 3, 4, 5, 6, 7 };
            req.OrderBy = -1;
            req.IsOrderByDescending = true;
            req.IsOlnyCustomerFavorite = false;
            req.IsListCustomerAllSolutions = true;
            // Must stay in step with the pool size and the divisor used for the page count.
            req.PageSize = 15;
            return req;
        }

    }

    /// <summary>
    /// Instantiates buttons until the pool holds at least count items, then hides every item, so
    /// callers must re-show the ones they use. Returns false without a prefab, and the caller then
    /// shows nothing.
    /// </summary>
    bool CreateSolutionPool(int count)
    {
        if (solutionPrefab == null)
        {
            return false;
        }
        if (solutionButonPool == null)
        {
            solutionButonPool = new List<SolutionButtonNode>();
        }
        for (int i = solutionButonPool.Count; i < count; i++)
        {
            var item = GameObject.Instantiate(solutionPrefab);
            // GameObject names start at 1 while node.index starts at 0.
            item.name = (i+1).ToString();
            Transform parent = item.transform;
            parent.SetParent(solutionParent, true);
            parent.localEulerAngles = Vector3.zero;
            parent.localScale = Vector3.one;
            SolutionButtonNode node = item.GetComponent<SolutionButtonNode>();
            if (node == null)
            {
                node = item.AddComponent<SolutionButtonNode>();
            }
            // The button passes this index back to ClickSolution and SelectCallBack, so it must
            // equal the position of the data row the button shows.
            node.index = i;
            node.item = item;
            solutionButonPool.Add(node);
        }
        for (int i = 0; i < solutionButonPool.Count; i++)
        {
            solutionButonPool[i].item.SetActive(false);
        }
        return true;
    }

    void RefreshHouseLayout(List<GetHouseLayoutMutiData> data)
    {
        houseLayoutMutiDataItems = data;
        solutionIndex.Clear();
        if (CreateSolutionPool(data.Count))
        {
            for (int j = 0; j < data.Count; j++)
            {
                solutionButonPool[j].item.SetActive(true);
                solutionButonPool[j].SelectImageState(false);
                solutionButonPool[j].timerText.text = data[j].CreatedOn;
                solutionButonPool[j].nameText.text = data[j].SolutionName;
                // SolutionRangeType 0 gets the first label; any other value gets the second.
                solutionButonPool[j].item.transform.Find("RangeText").GetComponent<Text>().text = data[j].SolutionRangeType==0 ? " 办 公" : " 民 用";

                // The thumbnail download only starts while this panel is active. Otherwise, or
                // when there is no URL, the image is cleared and set to the same fixed size used
                // after a download.
                if (!string.IsNullOrEmpty(data[j].SmallImageFullName) && this.gameObject.activeSelf)
                {
                    CoroutineRunner.Instance.StartCoroutineRunner(GetSprite(data[j].SmallImageFullName,solutionButonPool[j].ImageShow));
                }
                else
                {
                    solutionButonPool[j].ImageShow.sprite = null;
                    solutionButonPool[j].ImageShow.GetComponent<RectTransform>().sizeDelta = new Vector2(285, 215.65f);
                }
                // Removing before adding keeps exactly one subscription per handler, even though
                // the same pooled button is refreshed on every load.
                solutionButonPool[j].CallBack -= ClickSolution;
                solutionButonPool[j].SelectCallBack -= SelectCallBack;
                solutionButonPool[j].CallBack += ClickSolution;
                solutionButonPool[j].SelectCallBack += SelectCallBack;
            }
        }
    }
  
    /// <summary>
    /// Refuses rows whose range type differs from PCController.CurrentRangeType or whose
    /// ProviderVersion is 2, showing an alert whose answer goes to CallBack; otherwise requests the
    /// details by SolutionGUID.
    /// </summary>
    void ClickSolution(int index)
    {
        if (houseLayoutMutiDataItems[index].SolutionRangeType !=PCController.CurrentRangeType )
        {
            UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("选择的类型不匹配，无法操作，如果查看请切换类型。", "取消", "确定",CallBack);
            return;
        }
        if (houseLayoutMutiDataItems[index].ProviderVersion==2)
        {
            UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("精准量房样板间电脑端暂时不支持打开，请使用iPad端打开。",  string.Empty, "确定",CallBack);
            return;
        }
        ZFTools.OpenLoadingPanel("正在加载");
        PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[index].SolutionGUID, GetCallBack);
        // id is kept for GetCallBack, which hands it to the details panel together with the loaded
        // result.
        id = houseLayoutMutiDataItems[index].SolutionID;
    }
    /// <summary>
    /// Runs when the alert is answered; only a true answer closes this panel and opens the home
    /// panel.
    /// </summary>
    private void CallBack(bool state)
    {
        if (state)
        {
            Close();
            PersonHomePanel panel = UIManger.Instance.OpenPanel<PersonHomePanel>();
            panel.Open();
            panel.ClickBaic();
        }
    }
    void Close()
    {
        gameObject.SetActive(false);
    }
    void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        ZFTools.CloseLoadingPanel();
        // Only IsOperationSuccess is checked here; the first argument is not used.
        if (data.IsOperationSuccess)
        {
            if (data.Result == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间",2f);
                return;
            }
            ViewSolutionsDetailsPanel panel = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
            panel.Initialize(data.Result, id, false);
            panel.Open();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
    }

    public bool SelectionState
    {
        get { return selctionState; }
        set
        {
            // Setting the current value does nothing, so the button text and the delete button
            // change only on a real switch.
            if (selctionState==value)
            {
                return;
            }
            selctionState = value;
            delBtn.gameObject.SetActive(value);
            SelectText.text = value ? "取消" : "选择";
            // Every pooled button is updated, including hidden ones.
            for (int i = 0; i < solutionButonPool.Count; i++)
            {
                solutionButonPool[i].SelectImageState(value);
            }
        }
    }
    void ClickDelect()
    {
        // Leaves selection mode first; the setter does not touch solutionIndex, so the rows ticked
        // before are still used below.
        SelectionState = !SelectionState;
        if (solutionIndex!=null)
        {
            for (int i = 0; i < solutionIndex.Count; i++)
            {
                // Sends one delete request per ticked row; a failure only shows the service error
                // and is neither retried nor collected.
                PCController.pcController.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(),houseLayoutMutiDataItems[solutionIndex[i]].SolutionGUID, (n, data) =>
                {
                    if (!n ||!data.IsOperationSuccess)
                    {
                        PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
                    }
                });
            }
            // Indices are cleared at once, and the reload runs after the end of the frame without
            // waiting for the delete callbacks.
            solutionIndex.Clear();
            CoroutineRunner.Instance.StartCoroutine(Wait());
        }
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        GetHouseSolution(mInput.text, 1);
    }
    /// <summary>
    /// Add does not check for an existing entry and Remove drops only the first match, so the list
    /// follows the exact sequence of select and deselect reports.
    /// </summary>
    public void SelectCallBack(int index, bool isSelected)
    {
        if (isSelected)
        {
            solutionIndex.Add(index);
        }
        else
        {
            solutionIndex.Remove(index);
        }
    }
    /// <summary>
    /// Downloads the image with WWW and turns it into a sprite spanning the whole texture with a
    /// centred pivot.
    /// </summary>
    IEnumerator GetSprite(string url,Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // The image may be destroyed while downloading; Unity's null comparison then skips the
        // assignment.
        if (image!=null)
        {
            // A failed download clears the sprite instead of keeping the picture from an earlier
            // page.
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                Texture2D texture = www.texture;
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                RectTransform imageRect = (RectTransform)image.transform;
                imageRect.sizeDelta = new Vector2(285, 215.65f);
                image.sprite = sprite;
            }
            else
            {
                image.sprite =null;
            }
        }
    }
}
