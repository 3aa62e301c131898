/*
 * Builds a three-level product category browser. When opened, it measures the content template's
 * width and, if no category list is held yet, requests the customer's categories from
 * PCController. A successful reply is stored through the Result setter, which groups the flat list
 * into ItemNode entries by ParentID. The setter then instantiates one content block per top-level
 * category, a bold clickable line per second-level category, and wrapped rows of third-level
 * entries beneath it. Each clickable text carries an ItemClassficationNode, and clicking one or
 * the close button opens ShowSingleProduct and closes this view. Open must run before the reply
 * arrives, because grouping appends to the list Open creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ClassificationGoods : UIView
{
    /// <summary>
    /// Top-level categories found during grouping; created in Open and appended to by
    /// SetFilterFirstKey, so entries accumulate if the setter runs more than once.
    /// </summary>
    List<ItemNode> tempNode;
    public Button closeBtn;
    public Transform parent;
    public GameObject contentPrefab;
    public GameObject titlePrefab;
    public GameObject itemParentPrefab;
    public GameObject itemChildPrefab;
    public GameObject itemPrefab;

    /// <summary>
    /// Read in Open; third-level entries move to a new row once a row's width plus 30 exceeds this
    /// value.
    /// </summary>
    float width;//存储contentPrefab的宽度；

    public List<ProductCategoryABCs> Result
    {
        get { return result; }
        // Private setter: assigning a list immediately builds the whole category UI from it, and
        // it is only assigned from the category callback.
        private set
        {
            result = value;
            //分类好分类数据
            SetFilterFirstKey(value);
        }
    }
    List<ProductCategoryABCs> result;
    public override void Open()
    {
        base.Open();
        //获取contentPrefab的宽度
        width = contentPrefab.transform.GetComponent<RectTransform>().sizeDelta.x;
        if (tempNode == null)
        {
            tempNode = new List<ItemNode>();
        }
        // The request is only made while no list is held, so a view that already received
        // categories does not fetch or rebuild them.
        if (result == null)
        {
            PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, string.Empty, CategorySuccessCallBack);
        }
    }

    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        // A successful reply with an empty list is handled like a failure: the reply's
        // ErrorMessage is shown and nothing is built.
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            Result = data.Result;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
    }

    public override void Init()
    {
        // Closing still opens ShowSingleProduct, passing category ID -1 and an empty name, before
        // this view closes.
        closeBtn.onClick.AddListener(() =>
        {
            var classify = UIManger.Instance.OpenPanel<ShowSingleProduct>();
            classify.InitCategoryIDS(-1, string.Empty);
            classify.Open();
            Close();
        });
    }

    /// <summary>
    /// 分类好分类数据
    /// </summary>
    /// <param name="data"></param>
    void SetFilterFirstKey(List<ProductCategoryABCs> data)
    {
        foreach (ProductCategoryABCs category in data)
        {
            // A category counts as top-level only when its ParentID renders as an empty string;
            // its Value becomes the node key and its ID the node id.
            if (string.IsNullOrEmpty(category.ParentID.ToString()))
            {
                ItemNode node = new ItemNode();
                node.key = category.Value;
                node.id = category.ID;
                tempNode.Add(node);
            }
        }

        // For each top-level node, node receives a single child found by SetFilterSecondKey, and
        // item receives all direct children, which become the second-level lines.
        for (int i = 0; i < tempNode.Count; i++)
        {
            tempNode[i].node = SetFilterSecondKey(tempNode[i].id, data);
            tempNode[i].item = SetFilterThridKey(tempNode[i].id, data);
        }

        //第一级
        for (int i = 0; i < tempNode.Count; i++)
        {
            GameObject content = Instantiate(contentPrefab);
            content.transform.SetParent(parent, true);
            content.transform.localScale = Vector3.one;
            // The title goes under the block's child named top, while second-level rows are added
            // directly under the block itself.
            Transform top = content.transform.Find("top").transform;
            GameObject title = Instantiate(titlePrefab);
            title.transform.SetParent(top);
            title.transform.localScale = Vector3.one;
            title.transform.Find("Text").GetComponent<Text>().text = tempNode[i].key;
            //设置title的图片。
            Sprite bg;
            // Two specific category names get the jiaju sprite; every other name gets the shipin
            // sprite.
            if (tempNode[i].key.Equals("家具") || tempNode[i].key.Equals("墙"))
            {
                bg = Resources.Load<Sprite>("PC/2D/jiaju@2x");
            }
            else
            {
                bg = Resources.Load<Sprite>("PC/2D/shipin@2x");
            }
            title.transform.Find("Image").GetComponent<Image>().sprite = bg;
            Resources.UnloadUnusedAssets();


            //第二级
            for (int j = 0; j < tempNode[i].item.Count; j++)
            {
                GameObject childParent = Instantiate(itemParentPrefab);
                childParent.transform.SetParent(content.transform, true);
                childParent.transform.localScale = Vector3.one;
                GameObject childNode = Instantiate(itemChildPrefab);
                childNode.transform.SetParent(childParent.transform, true);
                // The first row of each second-level entry is moved to index 0 inside childParent;
                // rows created later by wrapping are appended after it.
                childNode.transform.SetSiblingIndex(0);
                childNode.transform.localScale = Vector3.one;
                GameObject item = Instantiate(itemPrefab);
                item.transform.SetParent(childNode.transform);
                item.transform.localScale = Vector3.one;
                Text text = item.GetComponent<Text>();
                EventTriggerListener.Get(item).onClick = OnClick;
                // Second-level labels are bold and wrapped in a black colour tag, e.g. a Value of
                // Sofa becomes <color=black>Sofa  |</color>.
                text.text = string.Format("<color=black>{0}</color>", tempNode[i].item[j].Value + "  |");
                ItemClassficationNode secondLevelNode = text.GetComponent<ItemClassficationNode>();
                // Name and ID are only written when the component is added here; a prefab that
                // already carries one keeps its own values.
                if (secondLevelNode == null)
                {
                    secondLevelNode = text.gameObject.AddComponent<ItemClassficationNode>();
                    secondLevelNode.Name = tempNode[i].item[j].Value;
                    secondLevelNode.ID = tempNode[i].item[j].ID;

                }
                text.fontStyle = FontStyle.Bold;
                // node.item is reused as a scratch list holding the current second-level entry's
                // direct children, and it is overwritten for every j.
                tempNode[i].node.item = SetFilterThridKey(tempNode[i].item[j].ID, data);
                foreach (ProductCategoryABCs category in tempNode[i].node.item)
                {
                    item = Instantiate(itemPrefab);
                    item.transform.SetParent(childNode.transform, true);
                    item.transform.localScale = Vector3.one;
                    text = item.GetComponent<Text>();
                    text.fontStyle = FontStyle.Normal;
                    text.text = "  " + category.Value + "   |";
                    EventTriggerListener.Get(item).onClick = OnClick;
                    ItemClassficationNode thirdLevelNode = text.GetComponent<ItemClassficationNode>();
                    if (thirdLevelNode == null)
                    {
                        thirdLevelNode = text.gameObject.AddComponent<ItemClassficationNode>();
                        thirdLevelNode.Name = category.Value;
                        thirdLevelNode.ID = category.ID;
                    }

                    //如果子类的长度+新的item的长度比父类的长度大，则创建新的一行
                    float childWidth = childNode.transform.GetComponent<RectTransform>().sizeDelta.x;
                    if (childWidth + 30 > width)
                    {
                        childNode = Instantiate(itemChildPrefab);
                        childNode.transform.SetParent(childParent.transform, true);
                        childNode.transform.localScale = Vector3.one;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 二级分类数据
    /// </summary>
    /// <returns></returns>
    ItemNode SetFilterSecondKey(int parentID, List<ProductCategoryABCs> data)
    {
        ItemNode node = new ItemNode();
        foreach (ProductCategoryABCs category in data)
        {
            if (category.ParentID == parentID)
            {
                node.key = category.Value;
                node.id = category.ID;
            }
        }
        return node;
    }

    /// <summary>
    /// 三级分类数据
    /// </summary>
    /// <returns>The filter thrid key.</returns>
    /// <param name="parentID">Parent I.</param>
    /// <param name="data">Data.</param>
    List<ProductCategoryABCs> SetFilterThridKey(int parentID, List<ProductCategoryABCs> data)
    {
        List<ProductCategoryABCs> childList = new List<ProductCategoryABCs>();
        foreach (ProductCategoryABCs category in data)
        {
            if (category.ParentID == parentID)
            {
                childList.Add(category);
            }
        }
        return childList;
    }

    /// <summary>
    /// 第二级分类对象
    /// </summary>
    public class ItemNode
    {
        public string key;
        public int id;
        public List<ProductCategoryABCs> item;
        public ItemNode node;

        public ItemNode()
        {
            item = new List<ProductCategoryABCs>();
            node = null;
        }
    }

    /// <summary>
    /// Reads the ItemClassficationNode attached when the label was built, then opens
    /// ShowSingleProduct filtered to that ID and name.
    /// </summary>
    void OnClick(GameObject go)
    {
        if (go != null)
        {
            ItemClassficationNode node = go.GetComponent<ItemClassficationNode>();
            var productPanel = UIManger.Instance.OpenPanel<ShowSingleProduct>();
            productPanel.InitCategoryIDS(node.ID, node.Name);
            productPanel.Open();
            Close();
        }
    }

    /// <summary>
    /// Empties the held list, drops the grouping list and then forces a full garbage collection.
    /// </summary>
    void OnDestroy()
    {
        if (result != null)
        {
            result.Clear();
        }
        if (tempNode != null)
        {
            tempNode = null;
        }
        System.GC.Collect();
    }

    /// <summary>
    /// 物品分类名称字段
    /// </summary>
    public class ItemClassficationNode : MonoBehaviour
    {
        public string Name;
        public int ID;
    }
}
