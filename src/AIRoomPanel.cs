/*
 * Drives a side panel that shows AI-generated rooms in pages of four tiles, a list of room types
 * to filter them, and a view of a chosen solution's products split into used and unused. Opening
 * the panel reads the current room from UnityToPC, then asks PCController for the type list and
 * for the first page of rooms. The callbacks fill pooled tiles, and their thumbnails load in
 * coroutines. Type clicks and paging both go through LoadAiRoomData, with tempName and roomJson
 * deciding which type code is sent. The product view uses ReturnData's Load and NoLoad id lists,
 * and dragging a product moves its id from the unused list to the used one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 添加空间
/// </summary>
public class AIRoomPanel : LeftSingleBase
{
    public Button topBtn;
    public Button spaceBtn;//空间
    public Button solutionBtn;//方案

    public Button unUsedBtn;
    public Button usedBtn;

    public GameObject aiProductPrefab;
    public GameObject childListPrefab;
    public GameObject usedSolutionPrefab;
    public GameObject aiTitlePanl;
    public GameObject aichildPanel;
    public GameObject aiShowItemPanel;
    public GameObject aiUsedPanel;
    public GameObject aiUsedProductPanel;
    public GameObject productPrefab;

    /// <summary>
    /// Parent of the four pooled room tiles; childParent holds the type list items and
    /// usedandUnParent holds the product items of the used panel.
    /// </summary>
    public Transform itemParent;
    public Transform childParent;
    public Transform usedandUnParent;

    public Button lastBtn;
    public Button nextBtn;

    /// <summary>
    /// Type list items reused across opens; each item's index in this list is also its GameObject
    /// name, which Click parses back.
    /// </summary>
    private List<AIRightButtonNode> _aiNode;
    public returnUnuserdProducts ReturnData { get; private set; }
    private WeldefenRoomJson roomJson;
    /// <summary>
    /// Pool of room tiles, one per room on the current page.
    /// </summary>
    private List<AIRoomButtonNode> _buttonNode;
    /// <summary>
    /// Product items of the used panel, rebuilt by CreatSolutionNode each time the panel is
    /// refreshed.
    /// </summary>
    private List<UsedSolutionNode> _usedSolutionNode;
    private string originalSolutioName;
    private const string defaultSpritePath = "PC/Ace/LeftSprite/";

    public Text recordTextMsg;

    public class AIRightButtonNode
    {
        public GameObject item;
        public Text text;
        /// <summary>
        /// Room type code received from the server in GetAITypeBack, which Click sends to load that
        /// type's rooms.
        /// </summary>
        public int type;
    }

    public class AIRoomButtonNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }

    public class UsedSolutionNode
    {
        public GameObject item;
        public Text text;
        /// <summary>
        /// Product ID; UsedProduct and UnUsedProduct compare it with the parsed id strings to
        /// decide visibility.
        /// </summary>
        public int id;
        public Sprite sprite;
    }

    private bool topState;

    /// <summary>
    /// Setting a new value flips the arrow and toggles the item grid; the title panel then takes
    /// the opposite state of the grid, the type list follows the value, and the product view is
    /// hidden. Setting the current value does nothing.
    /// </summary>
    public bool TopState
    {
        get { return topState; }
        set
        {
            if (topState == value)
            {
                return;
            }

            RecordTextState(1);

            TopBtnImageObj.transform.localEulerAngles = new Vector3(0, 0, value ? 180 : 0);
            // Toggles rather than sets, so the grid's new state depends on its state before the
            // call, not on value.
            aiShowItemPanel.SetActive(!aiShowItemPanel.activeSelf);
            aiTitlePanl.SetActive(!aiShowItemPanel.activeSelf);
            aichildPanel.SetActive(value);
            aiUsedProductPanel.SetActive(false);
            topState = value;
        }
    }
    private Text titleText;
    private Text TitleText
    {
        get
        {
            if (titleText == null)
            {
                titleText = topBtn.GetComponentInChildren<Text>();
            }
            return titleText;
        }
    }

    private Text usedText;
    public Text UsedText
    {
        get { if (usedText == null) { usedText = solutionBtn.GetComponentInChildren<Text>(); } return usedText; }
    }

    /// <summary>
    /// Reloads the used and unused data first, so the product panel shows current lists when it
    /// appears.
    /// </summary>
    public void ShowUsedPanel()
    {
        UpdateUsedPanel();
        aiShowItemPanel.SetActive(false);
        aiTitlePanl.SetActive(false);
        aichildPanel.SetActive(false);
        aiShowItemPanel.SetActive(false);
        aiUsedProductPanel.SetActive(true);
    }


    private bool solutionState;

    /// <summary>
    /// Setting true hides the item grid and false shows it; the arrow turns the opposite way from
    /// TopState's arrow, 0 degrees when true and 180 when false.
    /// </summary>
    public bool SolutionState
    {
        get { return solutionState; }
        set
        {
            if (solutionState == value)
            {
                return;
            }

            RecordTextState(1);
            aiShowItemPanel.SetActive(!value);
            SolutionBtnImageObj.transform.localEulerAngles = new Vector3(0, 0, value ? 0 : 180);
            solutionState = value;

        }
    }

    private GameObject topBtnImageObj;
    public GameObject TopBtnImageObj
    {get {if (topBtnImageObj == null){topBtnImageObj = topBtn.transform.Find("Image").gameObject;} return topBtnImageObj;}}

    private GameObject solutionBtnImageObj;
    public GameObject SolutionBtnImageObj
    {get {if (solutionBtnImageObj == null){solutionBtnImageObj = solutionBtn.transform.Find("Image").gameObject;} return solutionBtnImageObj;}}

    /// <summary>
    /// Id strings of products in use and not in use; after UpdateUsedPanel they are the same list
    /// objects as ReturnData's, so EndDrag's moves change those lists too.
    /// </summary>
    private List<string> tempLoad = new List<string>();
    private List<string> tempNoLoad = new List<string>();

    /// <summary>
    /// Name of the last type clicked in the list; while it is empty, paging falls back to
    /// roomJson's room type, or to 0 when there is no room.
    /// </summary>
    private string tempName = string.Empty;
    private int pageIndex = 1;
    /// <summary>
    /// Clamps to 1..PageCount and shows the previous and next buttons only when a page exists in
    /// that direction; with PageCount 3, setting 4 stores 3 and hides next.
    /// </summary>
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        set
        {
            if (value <= 1)
            {
                value = 1;
            }
            if (value >= PageCount)
            {
                value = PageCount;
            }
            lastBtn.gameObject.SetActive(value > 1);
            nextBtn.gameObject.SetActive(value < PageCount);
            pageIndex = value;
        }
    }
    private int pageCount = 1;

    public int PageCount
    {
        get
        {
            return pageCount;
        }
        // Ignored while the current page is past 1, so only a load made on the first page can
        // change the count; a count above 1 shows next and hides previous.
        set
        {
            if (PageIndex > 1) { return; }
            if (value <= 1)
            {
                nextBtn.gameObject.SetActive(false);
                lastBtn.gameObject.SetActive(false);
            }
            if (value > 1)
            {
                nextBtn.gameObject.SetActive(true);
                lastBtn.gameObject.SetActive(false);
            }
            pageCount = value;
        }
    }

    /// <summary>
    /// The type list is grown first to the known type count, then to at least ten items;
    /// CreateRightChild only adds missing items, so the second call adds only what the first left
    /// out. EndDrag is subscribed to the shared DragImage, and OnDestroy removes it.
    /// </summary>
    public override void Init()
    {
        topBtn.onClick.AddListener(delegate
        {
            TopState = !TopState;
        });
        spaceBtn.onClick.AddListener(delegate
        {
            // Shows every type item, including pooled ones that no result has filled.
            for (int i = 0; i < _aiNode.Count; i++)
            {
                _aiNode[i].item.SetActive(true);
            }
        });
        solutionBtn.onClick.AddListener(delegate
        {
            SolutionState = !SolutionState;
        });

        lastBtn.onClick.AddListener(delegate
         {
             PageIndex--;
             // The type code comes from the clicked name when one is stored. Otherwise it comes
             // from roomJson.RoomType, where int.Parse throws if the value is not numeric, or it
             // is 0 when there is no room.
             int currentType = string.IsNullOrEmpty(tempName) ? (roomJson != null ? int.Parse(roomJson.RoomType) : 0) : RoomStyleAndType.Instance.FindRTypeCodeByName(tempName);
             LoadAiRoomData(null, currentType, PageIndex);
         }
        );
        nextBtn.onClick.AddListener(delegate
        {
            PageIndex++;
            int currentType = string.IsNullOrEmpty(tempName) ? (roomJson != null ? int.Parse(roomJson.RoomType) : 0) : RoomStyleAndType.Instance.FindRTypeCodeByName(tempName);
            LoadAiRoomData(null, currentType, PageIndex);
        }
        );
        originalSolutioName = UsedText.text;

        unUsedBtn.onClick.AddListener(UnUsedProduct);
        usedBtn.onClick.AddListener(UsedProduct);

        CreateRightChild(RoomStyleAndType.Instance.CurrentRangeType.Count);
        _usedSolutionNode = new List<UsedSolutionNode>();
        CreateAIRoomPool(4);
        CreateRightChild(10);

        DragImage.Instance.OnDragEnd += EndDrag;
    }


    /// <summary>
    /// Resets to the grid on page 1 and starts two requests: the type list, and the rooms of the
    /// current room's type. A RoomType that fails to parse leaves type 0, so the load still runs;
    /// only a negative code shows the generic title and opens the type list through topBtn.
    /// </summary>
    public override void Open()
    {
        base.Open();
        aiTitlePanl.SetActive(false);
        aichildPanel.SetActive(false);
        aiUsedPanel.SetActive(false);
        aiShowItemPanel.SetActive(true);
        aiUsedProductPanel.SetActive(false);
        PageIndex = 1;
        roomJson = UnityToPC.unityToPC.WeldefenRoomJson;
        PCController.pcController.personGetAIRoomTypes(GetAITypeBack);
        int type = 0;
        if (roomJson != null)
        {
             int.TryParse(roomJson.RoomType, out type);
        }
        if (type >= 0)
        {
            TitleText.text = RoomStyleAndType.Instance.FindRoomTypeByCode(type);
            LoadAiRoomData(null, type, PageIndex);
        }
        else
        {
            TitleText.text = "空间";
            topBtn.onClick.Invoke();
        }
    }

    private void GetAITypeBack(bool state, AIRoomTypeReponseResultData data)
    {
        // A failed transport state or a failed operation shows the server's error message and
        // leaves the list as it was.
        if (!data.IsOperationSuccess ||!state)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
        else
        {
            // Each success callback replaces the Click handler on the reused type items, so
            // repeated opens keep a single handler.
            if (CreateRightChild(data.Result.Count))
            {
                if (data.Result.Count > 0)
                {
                    // Items are matched to results by index; items beyond the result count stay
                    // hidden from CreateRightChild.
                    for (int i = 0; i < data.Result.Count; i++)
                    {
                        _aiNode[i].item.SetActive(true);
                        _aiNode[i].text.text = data.Result[i].Description;
                        _aiNode[i].type = data.Result[i].RoomType;
                        EventTriggerListener.Get(_aiNode[i].item).onClick -= Click;
                        EventTriggerListener.Get(_aiNode[i].item).onClick += Click;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the loading panel, which AIRoomCallBack closes, and puts a 50x50 placeholder on every
    /// tile until LoadSprite replaces it with the thumbnail at 315x202. All calls in this class
    /// pass a null style.
    /// </summary>
    private void LoadAiRoomData(int? styleID, int typeID, int index)
    {
        ZFTools.OpenLoadingPanel("正在加载，请稍后");

        for (int i = 0; i < _buttonNode.Count; i++)
        {
            _buttonNode[i].image.sprite = ZFTools.LoadSprite("loadmask", "2D");
            _buttonNode[i].image.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        }

        PCController.pcController.personGetAIRooms(ZFTools.GetCustomerID(), styleID, typeID, index, AIRoomCallBack);
    }
    /// <summary>
    /// When rooms come back, it stores them locally and sets the page count from the total; for
    /// example, RecordCount 9 gives 9/4 = 2.25, rounded up to 3 pages. An empty page keeps the old
    /// count. A failure hides every tile and sets the count to 1 through the PageCount setter. The
    /// loading panel closes on both paths.
    /// </summary>
    private void AIRoomCallBack(bool state, GetAIRoomsReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result.Rooms.Count > 0)
            {
                PCDatabase.pcDatabase.insertAIRooms(data.Result.Rooms);
                PageCount = Mathf.CeilToInt(data.Result.RecordCount / 4f);
                UpdateRefesh(data.Result.Rooms);
            }
            else {
                UpdateRefesh(data.Result.Rooms);
            }
            RecordTextState(data.Result.Rooms.Count);
        }
        else
        {
            RecordTextState(0);
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
            PageCount = 1;
            for (int i = 0; i < _buttonNode.Count; i++)
            {
                _buttonNode[i].item.SetActive(false);
            }
        }
        ZFTools.CloseLoadingPanel();
    }
    /// <summary>
    /// Room i fills tile i with a style/type caption, a thumbnail and the GUID used for dragging,
    /// and tiles after the last room are hidden. The loop returns early when the panel's object is
    /// inactive.
    /// </summary>
    private void UpdateRefesh(List<AIRoomsData> Rooms)
    {
        for (int i = 0; i < Rooms.Count; i++)
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }
            _buttonNode[i].text.text = string.Format("{0}/{1}", RoomStyleAndType.Instance.FindRoomStyleByCode(Rooms[i].StyleID), RoomStyleAndType.Instance.FindRoomTypeByCode(Rooms[i].RoomType));
            if (Rooms[i].SmallImageFilePath != null)
            {
                StartCoroutine(LoadSprite(Rooms[i].SmallImageFilePath, _buttonNode[i].image));
            }

            // The drag component is added once and then reused, with only its GUID replaced.
            DragAIRoomImage drager = _buttonNode[i].item.GetComponent<DragAIRoomImage>();
            if (drager == null)
            {
                drager = _buttonNode[i].item.AddComponent<DragAIRoomImage>();
            }
            drager.guid = Rooms[i].GUID;
            _buttonNode[i].item.SetActive(true);
            _buttonNode[i].item.transform.localScale = Vector3.one;
        }
        for (int i = Rooms.Count; i < _buttonNode.Count; i++)
        {
            _buttonNode[i].item.SetActive(false);
        }
    }

    /// <summary>
    /// Loads an image from url and wraps its texture in a sprite pivoted at its center. The product
    /// panel's contentImage and images under a DragProductItem keep their layout size, while other
    /// images such as the room tiles are resized to 315x202 and centered. A failed request leaves
    /// the placeholder.
    /// </summary>
    private IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            image.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            if (image.transform.gameObject.name.Equals("contentImage")
                || image.transform.parent.GetComponent<DragProductItem>() != null)
            {
                yield break;
            }
            image.GetComponent<RectTransform>().sizeDelta = new Vector2(315, 202);
            image.transform.localPosition = Vector3.zero;
        }
    }

    private void ShowUsedSolution()
    {
    }

    /// <summary>
    /// Adds count tiles under itemParent on every call, names them by index, then hides every tile;
    /// returns false when there is no prefab.
    /// </summary>
    private bool CreateAIRoomPool(int count)
    {
        if (aiProductPrefab == null)
        {
            return false;
        }
        if (_buttonNode == null)
        {
            _buttonNode = new List<AIRoomButtonNode>();
        }
        for (int i = 0; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(aiProductPrefab);
            item.name = i.ToString();
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.SetParent(itemParent, false);
            AIRoomButtonNode tempNode = new AIRoomButtonNode();
            tempNode.item = item;
            tempNode.image = item.transform.Find("Image").GetComponent<Image>();
            tempNode.text = item.GetComponentInChildren<Text>();
            _buttonNode.Add(tempNode);
        }
        for (int i = 0; i < _buttonNode.Count; i++)
        {
            _buttonNode[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Tops the type list up to count items and never removes any, so its length only grows. Every
    /// item is then hidden, and GetAITypeBack shows the ones it fills. Returns false when there is
    /// no prefab.
    /// </summary>
    private bool CreateRightChild(int count)
    {
        if (childListPrefab == null)
        {
            return false;
        }
        if (_aiNode == null)
        {
            _aiNode = new List<AIRightButtonNode>();
        }
        for (int i = _aiNode.Count; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(childListPrefab);
            item.name = i.ToString();
            item.transform.SetParent(childParent);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            AIRightButtonNode tempNode = new AIRightButtonNode();
            tempNode.item = item;
            tempNode.text = item.GetComponentInChildren<Text>();
            _aiNode.Add(tempNode);
        }

        for (int i = 0; i < _aiNode.Count; i++)
        {
            _aiNode[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Maps the clicked item back to its node through the index stored in its name. It remembers
    /// the item's text for paging, then loads page 1 of that type with the grid showing.
    /// </summary>
    private void Click(GameObject go)
    {
        int index = int.Parse(go.name);
        tempName = _aiNode[index].text.text;
        TitleText.text = _aiNode[index].text.text;
        PageIndex = 1;
        aiTitlePanl.SetActive(false);
        aichildPanel.SetActive(false);
        aiShowItemPanel.SetActive(true);
        LoadAiRoomData(null, _aiNode[index].type, PageIndex);

    }

    /// <summary>
    /// Fresh lists are made first, so a missing ReturnData leaves both lists empty. With data, the
    /// Load and NoLoad ids are parsed to ints, which throws on a non-numeric id, and looked up in
    /// PCDatabase. The product image and its style/type caption are then set, and the item list is
    /// rebuilt.
    /// </summary>
    private void UpdateUsedPanel()
    {
        tempLoad = new List<string>();
        tempNoLoad = new List<string>();
        ReturnData = UnityToPC.unityToPC.ReturnData;

        RecordTextState(1);

        if (ReturnData != null)
        {
            tempLoad = ReturnData.Load;
            tempNoLoad = ReturnData.NoLoad;
            List<string> productIds = new List<string>();
            productIds.AddRange(tempLoad);
            productIds.AddRange(tempNoLoad);
            List<int> num = new List<int>();
            productIds.ForEach(itemId =>
            {
                num.Add(int.Parse(itemId));
            });
            List<ServiceResponseProductData> pdata = PCDatabase.pcDatabase.GetProduct(num);
            if (ReturnData.SmallImageUrl != null)
            {
                StartCoroutine(LoadSprite(ReturnData.SmallImageUrl, aiUsedProductPanel.transform.Find("contentImage").GetComponent<Image>()));
            }

            aiUsedProductPanel.transform.Find("contentImage").GetComponentInChildren<Text>().text = this.JointStyleAndType(ReturnData.StyleID, int.Parse(ReturnData.RoomType));
            CreatSolutionNode(pdata);
        }
    }

    private void CreatSolutionNode(List<ServiceResponseProductData> pdata)
    {
        // Old item objects of the previous nodes are destroyed before the node list is cleared.
        for (int i = 0; i < _usedSolutionNode.Count; i++)
        {
            if (_usedSolutionNode[i].item != null)
            {
                GameObject.DestroyImmediate(_usedSolutionNode[i].item);
            }
        }
        _usedSolutionNode.Clear();
        // Every child of usedandUnParent is removed before new items are made, so only the current
        // products remain under it.
        if (pdata.Count > 0)
        {
            //先清空
            if (usedandUnParent.childCount > 0)
            {
                for (int i = usedandUnParent.childCount - 1; i >= 0; i--)
                {
                    GameObject.DestroyImmediate(usedandUnParent.GetChild(i).gameObject);
                }
            }
            for (int j = 0; j < pdata.Count; j++)
            {
                GameObject item = GameObject.Instantiate(productPrefab);
                item.name = j.ToString();
                item.transform.localEulerAngles = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.transform.SetParent(usedandUnParent, false);
                DragProductItem drag = item.GetComponent<DragProductItem>();
                if (drag == null)
                {
                    drag = item.AddComponent<DragProductItem>();
                }
                drag.ID = pdata[j].ID;
                drag.canShow = true;
                // Each item reports its drag end to EndDrag, which moves the product from unused
                // to used.
                drag.OnDragEnd += EndDrag;
                UsedSolutionNode tempPn = new UsedSolutionNode();
                tempPn.item = item;
                tempPn.id = pdata[j].ID;
                tempPn.text = item.transform.Find("Text").GetComponent<Text>();
                if (pdata[j].SmallImageURL != null)
                {
                    StartCoroutine(LoadSprite(pdata[j].SmallImageURL, tempPn.item.transform.Find("Image").GetComponent<Image>()));
                }
                // Taken from the item's own Image at creation, before the coroutine sets the child
                // Image.
                tempPn.sprite = tempPn.item.GetComponent<Image>().sprite;
                tempPn.text.text = pdata[j].ID.ToString();

                _usedSolutionNode.Add(tempPn);
            }
        }
        // Invoking the used button leaves the panel showing the products in use.
        usedBtn.onClick.Invoke();
    }

    /// <summary>
    /// A NoLoad id string matching id moves to tempLoad, then the unused view is redrawn so the
    /// dropped product disappears from it.
    /// </summary>
    private void EndDrag(int id)
    {
        for (int i = 0; i < tempNoLoad.Count; i++)
        {
            if (tempNoLoad[i].Equals(id.ToString()))
            {
                tempLoad.Add(tempNoLoad[i]);
                tempNoLoad.Remove(tempNoLoad[i]);
            }
        }
        UnUsedProduct();
    }


    private void UsedProduct()
    {
        UseStateText(true, false);
        // A node stays visible only if its id is in the list; each node is hidden first, so an
        // empty list hides them all.
        for (int i = 0; i < _usedSolutionNode.Count; i++)
        {
            _usedSolutionNode[i].item.SetActive(false);
            for (int j = 0; j < tempLoad.Count; j++)
            {
                if (_usedSolutionNode[i].id == int.Parse(tempLoad[j]))
                {
                    _usedSolutionNode[i].item.SetActive(true);
                    break;
                }
                else
                {
                    _usedSolutionNode[i].item.SetActive(false);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Same filtering as UsedProduct, but against tempNoLoad; ids are compared as ints, so a string
    /// such as 07 matches 7.
    /// </summary>
    private void UnUsedProduct()
    {
        UseStateText(false, true);
        for (int i = 0; i < _usedSolutionNode.Count; i++)
        {
            _usedSolutionNode[i].item.SetActive(false);
            for (int j = 0; j < tempNoLoad.Count; j++)
            {
                if (_usedSolutionNode[i].id == int.Parse(tempNoLoad[j]))
                {
                    _usedSolutionNode[i].item.SetActive(true);
                    break;
                }
                else
                {
                    _usedSolutionNode[i].item.SetActive(false);
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// 设置已使用/未使用按钮的文字颜色
    /// </summary>
    /// <param name="use">使用状态</param>
    /// <param name="unUse">未使用状态</param>
    private void UseStateText(bool use, bool unUse)
    {
        // The selected button's text turns green and the other button's text turns light grey.
        usedBtn.GetComponentInChildren<Text>().color = use ? PCController.textGreenColor : new Color(0.8627451f, 0.8627451f, 0.8627451f);
        unUsedBtn.GetComponentInChildren<Text>().color = unUse ? PCController.textGreenColor : new Color(0.8627451f, 0.8627451f, 0.8627451f);
    }

    /// <summary>
    /// Returns the style name and the type name joined by a slash.
    /// </summary>
    private string JointStyleAndType(int style, int type)
    {
        string styleName = RoomStyleAndType.Instance.FindRoomStyleByCode(style);
        string typeName = RoomStyleAndType.Instance.FindRoomTypeByCode(type);
        return string.Format("{0}/{1}", styleName, typeName);
    }

    /// <summary>
    /// Stopping coroutines halts pending thumbnail loads so they do not write into tiles after the
    /// panel closes; the no-records message is also cleared.
    /// </summary>
    public override void Close()
    {
        base.Close();
        StopAllCoroutines();

        RecordTextState(1);
    }

    /// <summary>
    /// DragImage is a shared instance, so the handler added in Init has to be removed here.
    /// </summary>
    private void OnDestroy()
    {
        DragImage.Instance.OnDragEnd -= EndDrag;
    }

    /// <summary>
    /// A count of 0 or less shows the no-records message, and any positive count clears it, which
    /// is why other methods pass 1.
    /// </summary>
    private void RecordTextState(int count)
    {
        if (count <= 0)
        {
            recordTextMsg.text = "暂无记录";
        }
        else
        {
            recordTextMsg.text = string.Empty;
        }
    }
}
