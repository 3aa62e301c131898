/*
 * Shows a list of the customer's clients, ten per page, with search and paging, and returns the
 * chosen client through CallBackHandle. OpenPanel opens the panel, requests page 1 with no search
 * text and stores the callback. Each response fills a pool of ten reused buttons whose names are
 * their indices, so a clicked button's name indexes Items. The search text and page index are
 * shared by the search box and the paging buttons, so page requests keep the current search.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class SingleSelectCustomerPanel : UIView
{

    public Button closeBtn;
    public InputField searchInput;
    public GameObject customItemPrefab;
    public Transform viewParent;
    public GameObject nextPage;
    public GameObject previousPage;

    private List <ButtonNode> _buttonPool;

    int dataCount;

    public Action<ClientsResponseData> CallBackHandle;

    int pageCount{ get; set; }

    int pageIndex = 1;

    string searchKey = string.Empty;

    List<ClientsResponseData> Items{ get; set; }


    private void PreviousPage (GameObject go)
    {
        // The post-decrement compares the old value and lowers pageIndex before the branch reads
        // it, so from page 3 the request is for page 2.
        pageIndex = pageIndex-- >= 1 ? pageIndex : 1;
        PCController.pcController.personalGetCustomerClients (ZFTools.GetCustomerID (), searchKey, SearchCallBack, 10, pageIndex);
    }

    private void NextPage (GameObject go)
    {
        // Likewise from page 2 of 3 the request is for page 3; once pageIndex has reached
        // pageCount it stays at pageCount.
        pageIndex = pageIndex++ >= pageCount ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients (ZFTools.GetCustomerID (), searchKey, SearchCallBack, 10, pageIndex);
    }

    public override void Init ()
    {
        closeBtn.onClick.AddListener (() => {
            Close ();
        });

        EventTriggerListener.Get (nextPage).onClick = NextPage;
        EventTriggerListener.Get (previousPage).onClick = PreviousPage;
        searchInput.onValueChanged.AddListener ( n =>{
            // Each keystroke requests page 1 for the new text; the paging buttons keep that text.
            pageIndex = 1;
            searchKey = n;
            PCController.pcController.personalGetCustomerClients (ZFTools.GetCustomerID (), n, SearchCallBack, 10, 1);
        });
        CreateButtonPool (10);
    }

    void Initialize ()
    {
        previousPage.SetActive (false);
        nextPage.SetActive (false);
        pageIndex = 1;
        searchKey = string.Empty;
        PCController.pcController.personalGetCustomerClients (ZFTools.GetCustomerID (), string.Empty, SearchCallBack, 10, 1);
    }	

    void SearchCallBack (bool state, GetCustomerClientsData data)
    {
       
        if (data.IsOperationSuccess) {
            dataCount = data.Result.RecordCount;
            this.Items = data.Result.Items;
            // Pages hold 10 records, matching the pool size; for example, 23 records give
            // CeilToInt(2.3) = 3 pages.
            pageCount = Mathf.CeilToInt ((float)data.Result.RecordCount / 10);
            Refresh ();
            IsShowPageButton ();
        }
    }

    void Refresh ()
    {
        if (Items != null && Items.Count > 0) {
            // Fills one pooled button per returned item, which requires Items.Count to be no more
            // than the pool size of 10, and hides the unused buttons.
            for (int i = 0; i < Items.Count; i++) {
                _buttonPool [i].name.text = Items [i].Name;
                _buttonPool [i].timer.text = Items [i].CreatedOn;
                _buttonPool [i].item.SetActive (true);
                EventTriggerListener.Get (_buttonPool [i].item).onClick = ClickBack;
            }
            for (int i = Items.Count; i < _buttonPool.Count; i++) {
                _buttonPool [i].item.SetActive (false);
            }
        } else if (_buttonPool != null) {
            for (int i = 0; i < _buttonPool.Count; i++) {
                _buttonPool [i].item.SetActive (false);
            }
        }
    }

    void ClickBack (GameObject go)
    {
        // Pool buttons are named by their index, so the name gives the matching position in Items.
        int index = int.Parse (go.name);
        if (CallBackHandle != null) {
            CallBackHandle (Items [index]);
        }
        this.Close ();
    }

    public class ButtonNode
    {
        public GameObject item;
        public Text timer;
        public Text name;
    }

    void IsShowPageButton ()
    {
        // With one page or none, both buttons are hidden.
        if (pageCount > 1) {
            if (pageIndex <= 1) {
                previousPage.SetActive (false);
                nextPage.SetActive (true);
            } else if (pageIndex >= pageCount) {
                nextPage.SetActive (false);
                previousPage.SetActive (true);
            } else {
                previousPage.SetActive (true);
                nextPage.SetActive (true);
            }
        } else {
            previousPage.SetActive (false);
            nextPage.SetActive (false);
        }
    }

    bool CreateButtonPool (int count)
    {
        if (customItemPrefab == null)
            return false;

        if (_buttonPool == null) {
            _buttonPool = new List<ButtonNode> ();
        }

        // Starts at the current pool size, so calling this again only adds the missing buttons.
        for (int i = _buttonPool.Count; i < count; i++) {
            GameObject item = GameObject.Instantiate (customItemPrefab);
            item.name = i.ToString ();
            Transform trans = item.transform;
            trans.SetParent (viewParent);
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;

            Text name = trans.Find ("title").GetComponent<Text> ();
            Text timer = trans.Find ("timer").GetComponent<Text> ();

             ButtonNode node = new ButtonNode () {
                item = item,
                name = name,
                timer = timer,
            };
            _buttonPool.Add (node);
        }

        for (int i = 0; i < _buttonPool.Count; i++) {
            _buttonPool [i].item.SetActive (false);
        }

        return true;
    }

    public void OpenPanel (Action<ClientsResponseData> callback)
    {
        this.Open ();
        Initialize ();
        // The callback is stored after the request is sent, so it is replaced for each opening.
        this.CallBackHandle = callback;

    }
}
