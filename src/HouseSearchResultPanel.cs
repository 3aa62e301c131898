/*
 * Lists the floor plans found for one community, eight per page: Init stores the search, Open
 * resets the count and asks PCController for page 1, and ResultCallBack adds one item per plan and
 * records the total. Scrolling to the bottom asks for the next page while fewer items are shown
 * than the total and no request is pending. Clicking an item turns its plan into layout data for
 * CSencesController. Close stops image loads and destroys every item made so far.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PC list of the house types found for a community: pages of floor plans are fetched as the list
/// is scrolled to its end, and choosing one starts the design from that plan. With no result the
/// user can go on to draw the house.
/// </summary>
public class HouseSearchResultPanel : MonoBehaviour, UIInterface
{
    const int PageSize = 8;

    public Button closeBtn;
    public Button drawBtn;
    public Text resultText;
    public GameObject noResult;
    public ScrollRect scroll;
    public Transform content;
    /// <summary>
    /// Item copied for each plan: a "contentImage" Image, a "houseLocation" Text and a Button.
    /// </summary>
    public GameObject template;

    string localPos;
    string communityName;
    int pageIndex;
    int recordCount;
    bool loading;
    readonly List<GameObject> items = new List<GameObject>();

    public bool State { get { return gameObject.activeSelf; } }

    public void Initialize()
    {
        closeBtn.onClick.AddListener(() =>
        {
            HouseUIManger.Instance.HouseTypeSearch.Open();
            Close();
        });
        drawBtn.onClick.AddListener(() =>
        {
            Close();
            PanelManger.CombineInfo(1, null, -1);
        });
        scroll.onValueChanged.AddListener(offset =>
        {
            // A normalized y of 0 is the bottom of the list. With 20 plans, pages 1 to 3 give 8,
            // 16 and 20 items; at 20 the test fails and loading stops.
            if (offset.y <= 0 && !loading && items.Count < recordCount) LoadPage(pageIndex + 1);
        });
        template.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the search: localPos is "province-city", name the community.
    /// </summary>
    public void Init(string localPos, string name)
    {
        this.localPos = localPos;
        communityName = name;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        noResult.SetActive(false);
        resultText.text = "正在为您搜索数据,请耐心等待...";
        recordCount = 0;
        LoadPage(1);
    }

    void LoadPage(int index)
    {
        // loading keeps the scroll handler from asking again until the answer arrives; pageIndex
        // is where the next page is counted from.
        loading = true;
        pageIndex = index;
        PCController.pcController.personalSolutionJson(localPos, communityName, index, PageSize, ResultCallBack);
    }

    void ResultCallBack(bool state, SolutionJsonsReponseResultData data)
    {
        // loading is cleared before the checks so the next Open can load again. An answer that
        // arrives after the panel was closed or destroyed is dropped; Unity's destroyed objects
        // compare equal to null.
        loading = false;
        if (this == null || !gameObject.activeSelf) return;
        if (!state || !data.IsOperationSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            return;
        }
        // RecordCount is the total over all pages, not this page's size; it colours the count red
        // when plans were found and green when none were.
        recordCount = data.Result.RecordCount;
        string color = recordCount > 0 ? "red" : "green";
        resultText.text = string.Format("为您找到<color={0}>{1}</color>张符合要求的户型图", color, recordCount);
        noResult.SetActive(recordCount <= 0);
        if (data.Result.SolutionJsons == null) return;
        foreach (SolutionJsonsData plan in data.Result.SolutionJsons)
        {
            GameObject go = Instantiate(template, content);
            go.name = plan.ID.ToString();
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            string info = string.IsNullOrEmpty(plan.HouseTypeDescription) ? "   " : plan.HouseTypeDescription;
            go.transform.Find("houseLocation").GetComponent<Text>().text = string.Format("{0}  建筑面积约为{1}㎡", info, plan.FloorAreaSquareMeter);
            if (!string.IsNullOrEmpty(plan.SolutionSmallImageUrl))
                StartCoroutine(LoadSprite(plan.SolutionSmallImageUrl, go.transform.Find("contentImage").GetComponent<Image>()));
            // Each item's button keeps its own plan.
            SolutionJsonsData chosen = plan;
            go.GetComponent<Button>().onClick.AddListener(() => Choose(chosen));
            items.Add(go);
        }
    }

    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // The image may have been destroyed meanwhile; a failed download leaves the sprite as it
        // was.
        if (image != null && www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }

    void Choose(SolutionJsonsData plan)
    {
        DesignHouseLayoutInfoData info = new DesignHouseLayoutInfoData();
        info.Location = HouseUIManger.Instance.HouseTypeSearch.LocationValue;
        info.CommunityName = communityName;
        info.ProvideVersion = 1;
        info.mobileSelectDrawType = -1;
        info.ScanningJsonUrl = plan.SolutionJsonUrl;
        info.ScanningID = plan.ID.ToString();
        Close();
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(JsonMapper.ToJson(info));
    }

    public void Close()
    {
        // Image loads stop first so none writes to a destroyed item; the emptied list lets the
        // next Open start from nothing.
        StopAllCoroutines();
        foreach (GameObject go in items) Destroy(go);
        items.Clear();
        gameObject.SetActive(false);
    }
}
