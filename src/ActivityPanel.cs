/*
 * Builds a list of reminder buttons and shows the selected reminder's page in an embedded browser.
 * Open requests page PageIndex; each reply creates one button per reminder, keeps buttonPool and
 * reminderData in matching order, and requests the next page until all have arrived, then labels
 * the buttons and selects the first. A click reads the button's 1-based position from its name to
 * recolor the buttons and load that reminder's Url. Close resets paging and destroys the created
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;

public class ActivityPanel : UIView
{
    public Button closeBtn;
    public Transform parent;
    public GameObject buttonPrefab;
    public Browser brower;
    /// <summary>
    /// 1-based number of the next page to request; set to 1 in Init and Close and raised by one per
    /// received page.
    /// </summary>
    private int PageIndex { get; set; }
    private int PageCount { get; set; }
    public Text txtNoRecords;

    /// <summary>
    /// buttonPool and reminderData are parallel: entry k of each belongs to the button named k+1.
    /// </summary>
    List<ButtonNode> buttonPool = new List<ButtonNode>();
    List<RemindersData> reminderData = new List<RemindersData>();

    Color selectColor = new Color((float)80 / 255, (float)165 / 255, (float)81 / 255, 1);
    Color defaultColor = new Color((float)255 / 255, (float)255 / 255, (float)255 / 255, 1);

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        // Replaces any Browser assigned in the inspector with the first one found under this
        // panel.
        brower = GetComponentInChildren<Browser>();
        PageIndex = 1;

        brower.onNavStateChange += () =>
        {
            if (brower.IsLoadingRaw)
            {
                ZFTools.OpenLoadingPanel("正在加载，请稍后");
            }
            else
            {
                ZFTools.CloseLoadingPanel();
            }
        };
    }

    public override void Open()
    {
        base.Open();
        UpdateActivity(PageIndex);
    }

    void UpdateActivity(int pageIndex)
    {
        GetReminderRequestData data = new GetReminderRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.IsOnlyPopup = false;
        data.IsAllArchivedIDsRequired = false;
        // Must stay 10 to match the 10 used for PageCount and the index math in the callback.
        data.PageSize = 10;

        PCController.pcController.personGetReminder(data, pageIndex, GetReminderCallBack);
    }

    void GetReminderCallBack(bool state, GetReminderReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            int RecordCount = data.Result.RecordCount;
            // For example, 23 records give ceil(2.3) = 3 pages; 0 records give 0 pages, so the
            // else branch runs and no button is built.
            PageCount = Mathf.CeilToInt((float)RecordCount / 10);

            if (PageIndex <= PageCount)
            {

                // ii is the reminder's 0-based position across all pages; on page 2 with 4
                // reminders it runs 10 to 13, naming the buttons 11 to 14.
                for (int ii = (PageIndex - 1) * 10; ii < ((((PageIndex - 1) * 10) + data.Result.Reminders.Count)); ii++) {

                    int i = ii;
                    GameObject go = Instantiate(buttonPrefab);
                    go.name = ((i) + 1).ToString();// 记录当前点击的计数
                    go.transform.SetParent(parent);
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localScale = Vector3.one;

                    ButtonNode node = new ButtonNode();
                    node.item = go;
                    node.image = go.transform.GetComponent<Image>();
                    node.text = go.transform.Find("Text").GetComponent<Text>();
                    // The handler captures this button's object, and CallBack reads the position
                    // back from its name.
                    go.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        CallBack(go);
                    });
                    buttonPool.Add(node);
                    // Turns the global position into an index within this page: on page 2,
                    // position 12 gives |10 - 12| = 2; page 1 positions are already page-local.
                    if (i >= 10)
                    {
                        reminderData.Add(data.Result.Reminders[System.Math.Abs((10 * (PageIndex - 1)) - i)]);
                    }
                    else
                    {
                        reminderData.Add(data.Result.Reminders[i]);
                    }
                }
                PageIndex++;

                // Once the last page is stored, every button is activated and titled, and the
                // first is selected, which loads its Url.
                if (PageIndex > PageCount)
                {
                    for (int i = 0; i < reminderData.Count; i++)
                    {
                        buttonPool[i].item.SetActive(true);
                        buttonPool[i].text.text = reminderData[i].Title;
                    }

                    if (RecordCount > 0)
                    {
                        CallBack(buttonPool[0].item);
                    }
                }
                // Also called after the last page, so that reply finds PageIndex above PageCount
                // and runs the else branch.
                UpdateActivity(PageIndex);
            }
            else
            {
                for (int i = 0; i < reminderData.Count; i++)
                {
                    buttonPool[i].item.SetActive(true);
                    buttonPool[i].text.text = reminderData[i].Title;
                }

                if (RecordCount > 0)
                {
                    CallBack(buttonPool[0].item);
                }
            }

            SetNoRecordMsg(true);
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
        }

    }

    /// <summary>
    /// A name that does not parse is ignored; a name n highlights buttonPool[n-1] with white text,
    /// sets every other button to defaultColor with black text, and loads reminderData[n-1].Url.
    /// </summary>
    void CallBack(GameObject go)
    {
        int i;
        if (int.TryParse(go.name, out i))
        {
            for (int k = 0; k < buttonPool.Count; k++)
            {
                if (i - 1 == k)
                {
                    buttonPool[k].image.color = selectColor;
                    buttonPool[k].text.color = Color.white;
                }
                else
                {
                    buttonPool[k].image.color = defaultColor;
                    buttonPool[k].text.color = Color.black;
                }
            }
            SetUrl(reminderData[i - 1].Url);
        }
    }

    void SetUrl(string url)
    {
        brower.Url = url;
    }

    /// <summary>
    /// Passing false always clears the text, so Close leaves no empty-list message behind for the
    /// next Open.
    /// </summary>
    void SetNoRecordMsg(bool NotFirstLoad)
    {
        if (reminderData.Count == 0 && NotFirstLoad)
        {
            txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            txtNoRecords.text = string.Empty;
        }
    }

    public override void Close()
    {
        base.Close();
        SetNoRecordMsg(false);
        // Resetting to 1 makes the next Open fetch from the first page again.
        PageIndex = 1;
        buttonPool.Clear();
        reminderData.Clear();
        if (parent.childCount > 0)
        {
            // Counts down from the last child to index 1, leaving the first child under parent in
            // place.
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Holds one created button's object, background Image and label Text so CallBack can recolor
    /// them directly.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }
}
