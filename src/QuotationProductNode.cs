/*
 * Runs the product table for one room in a quotation. It keeps a pool of row objects built from a
 * prefab, fills them from product data or from previously saved entries, keeps the room subtotal
 * and exports the row contents as several record lists. Setting SortData drives CreatePool, and
 * row i always pairs with sortData[i]. tempOrders and _writeData must be set before SortData,
 * because CreatePool reads them while filling rows. Rows report amount changes through
 * AmountCallBack into CountBack and TotalCount, which passes the difference on to CallBack. Close
 * unhooks and hides every row before the panel is reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 报价产品面板管理节点
/// </summary>
public class QuotationProductNode : MonoBehaviour
{
    public Text title;                     //房间名称
    public Text totalText;                 //表格小计
    public GameObject productPrefab;       //表格内容预制物
    public Transform productParent;        //父项
    public GameObject item;

    public string solutionGUID;            //外部传入方案ID

    /// <summary>
    /// Row pool. It only grows, and it always holds at least sortData.Count entries once CreatePool
    /// has run.
    /// </summary>
    private List<QuotationButtonNode> node;
    private List<PrintDataproductlist> sortData;
    #region Property
    /// <summary>
    /// 订单信息
    /// </summary>
    public OrdersData tempOrders { get; set; }
    /// <summary>
    /// 已保存信息
    /// </summary>
    public WriteData _writeData { get; set; }

    /// <summary>
    /// 数据划分
    /// </summary>
    public List<PrintDataproductlist> SortData
    {
        get { return sortData; }
        set
        {
            // Stops image downloads started for the previous data, so a late download cannot set a
            // texture on a reused row.
            StopAllCoroutines();
            // An empty list returns early and leaves the previous rows and sortData untouched. A
            // null value throws here.
            if (value.Count <= 0)
                return;
            // Rows are built before sortData is assigned; CreatePool works from its argument, not
            // from the field.
            CreatePool(value);
            sortData = value;
        }
    }
    /// <summary>
    /// 数量
    /// </summary>
    public int NumberCount
    {
        // Sums quantities over the visible rows only, so rows hidden by CreateProduct or Close are
        // skipped. Without any rows the result is 0.
        get
        {
            int result = 0;
            if (node != null)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i].gameObject.activeSelf)
                    {
                        result += node[i].NumberCount;
                    }
                }

            }
            return result;
        }
    }
    /// <summary>
    /// 单个房间的总价
    /// </summary>
    public double TotalOriginalAmount
    {
        // Uses the original price, not the edited one. Example: visible rows of 3 × 120 and 2 × 50
        // give 460.
        get
        {
            double result = 0d;
            if (node != null)
            {
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i].gameObject.activeSelf)
                    {
                        result += node[i].NumberCount * node[i].originPrice;
                    }
                }
            }
            return result;
        }
    }

    private bool editorState;
    /// <summary>
    /// 编辑状态
    /// </summary>
    public bool EditorState
    {
        get { return editorState; }
        set
        {
            // Requires rows to exist, since node is not null-checked. Only visible rows receive
            // the state; rows shown later by CreatePool do not get it.
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].item.activeSelf)
                {
                    node[i].EditorState = value;
                }
            }
            editorState = value;
        }
    }
    public Action<double> CallBack;
    private double totalCount;
    /// <summary>
    /// 总价
    /// </summary>
    public double TotalCount
    {
        get { return totalCount; }
        private set
        {
            // Negative totals are clamped to 0 before CallBack sees them. CallBack gets the
            // change, not the new total: going from 500 to 350 sends -150.
            if (value <= 0)
            {
                value = 0;
            }
            if (CallBack != null)
            {
                CallBack(value - totalCount);
            }
            totalCount = value;
            TotalContent = value.ToString();
        }
    }
    /// <summary>
    /// 表格小计文本
    /// </summary>
    public string TotalContent
    {
        get { return totalText.text; }
        // Wraps the value in a red rich-text tag with a ￥ prefix. The getter returns the full
        // string, markup included.
        set { totalText.text = string.Format("<color=red>￥{0:F2}</color>", value); }
    }

    /// <summary>
    /// 表格数据
    /// </summary>
    public List<DetailsData> Details
    {
        // Builds one DetailsData for every sortData entry, hidden rows included. Returns null
        // before the first SortData assignment.
        get
        {
            List<DetailsData> result = new List<DetailsData>();
            if (SortData == null)
            {
                return null;
            }
            for (int i = 0; i < sortData.Count; i++)
            {
                DetailsData data = new DetailsData();
                data.RoomGUID = sortData[i].RoomGUID;
                data.SolutionGUID = solutionGUID;
                data.IsCustomizedImage = false;
                data.PriceID = string.IsNullOrEmpty(sortData[i].PriceID)? 0 :int.Parse(sortData[i].PriceID);
                // int.Parse throws if a product ID is not numeric; an empty PriceID becomes 0
                // instead.
                data.ProductID = int.Parse(sortData[i].ID);
                data.ProductName = node[i].nameInput.text;
                data.ProductSpecification = node[i].sizeInput.text;
                data.ProductMaterialDescription = node[i].describInput.text;
                data.ProductUnit = node[i].unitText.text;
                data.ProductCount = node[i].NumberCount;
                data.Price = node[i].originPrice;
                data.ModifiedPrice = double.Parse(node[i].priceInput.text);
                // The discount is the edited price divided by the original price, rounded to six
                // decimals through a string round-trip: 90 / 120 gives "0.750000", so 0.75. An
                // original price of 0 sets the discount to 0 and avoids the division.
                if (node[i].originPrice == 0f)
                    data.PriceDiscount = 0;
                else
                    data.PriceDiscount = double.Parse(string.Format("{0:F6}", double.Parse(node[i].priceInput.text) / node[i].originPrice));

                data.FormulaModifiledAmount = node[i].totalCount;
                data.ProductImageUrl = sortData[i].imageurl;
                data.RoomName = title.text;
                result.Add(data);
            }
            return result;
        }
    }
    /// <summary>
    /// 临时数据
    /// </summary>
    public List<TempNode> TempData
    {
        // Snapshot of every row as TempNode strings. The texture is null when the row's image is
        // not a Texture2D.
        get
        {
            List<TempNode> result = new List<TempNode>();
            if (sortData == null)
            {
                return null;
            }
            for (int i = 0; i < sortData.Count; i++)
            {
                TempNode productRow = new TempNode();
                productRow.ID = sortData[i].ID;
                productRow.Name = node[i].nameInput.text;
                productRow.Size = node[i].sizeInput.text;
                productRow.Unit = node[i].unitText.text;
                productRow.texture = node[i].image.texture as Texture2D;
                productRow.Number = node[i].NumberCount.ToString();
                productRow.Price = node[i].Price.ToString();
                productRow.modifyPrice = node[i].originPrice.ToString();
                productRow.Count = node[i].totalCount.ToString();
                productRow.Description = node[i].describInput.text;
                result.Add(productRow);
            }
            return result;
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public List<DetailsInfo> WriteData
    {
        // Unlike Details, this list skips hidden rows. It returns null when no data or no rows
        // exist.
        get
        {
            List<DetailsInfo> result = new List<DetailsInfo>();
            if (sortData == null)
            {
                return null;
            }
            if (node == null || node.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < node.Count; i++)
            {
                if (node[i].gameObject.activeSelf)
                {
                    DetailsInfo detailsInfo = new DetailsInfo();
                    detailsInfo.ID = node[i].productID.ToString();
                    detailsInfo.Name = node[i].nameInput.text;
                    detailsInfo.GuiGe = node[i].sizeInput.text;
                    detailsInfo.imageurl = sortData[i].imageurl;
                    detailsInfo.count = node[i].NumberCount;
                    detailsInfo.modifyPrice = node[i].Price;
                    detailsInfo.price = node[i].originPrice;
                    detailsInfo.RoomGUID = sortData[i].RoomGUID;
                    detailsInfo.PriceID = sortData[i].PriceID;
                    detailsInfo.Description = node[i].describInput.text;
                    result.Add(detailsInfo);
                }
            }

            return result;
        }
    }


    #endregion

    #region Method
    /// <summary>
    /// CreateProduct makes sure enough rows exist and hides all of them; then each data entry shows
    /// and fills its row by index.
    /// </summary>
    public void CreatePool(List<PrintDataproductlist> data)
    {
        if (data != null && data.Count > 0)
        {
            if (CreateProduct(data.Count))
            {
                for (int i = 0; i < data.Count; i++)
                {
                    node[i].item.SetActive(true);
                    node[i].orderText.text = (i + 1).ToString();
                    node[i].originPrice = data[i].price;
                    node[i].productID = int.Parse(data[i].ID);
                    // Removing before adding keeps exactly one subscription when a pooled row is
                    // filled again.
                    node[i].deleteCallBack -= DeleteBack;
                    node[i].deleteCallBack += DeleteBack;
                    node[i].priceID = data[i].PriceID;
                    DetailsInfo tempInfo = GetReadInfo(data[i].RoomGUID, data[i].ID, data[i].PriceID);
                    // GetReadInfo returns an empty DetailsInfo when nothing matches, so an empty
                    // ID counts as "no saved entry". In that case the fresh product data is used;
                    // otherwise the saved name, spec, count and edited price are used.
                    bool isWriteData = tempInfo == null || string.IsNullOrEmpty(tempInfo.ID) ? true : false;
                    node[i].nameInput.text = isWriteData ? data[i].Name : tempInfo.Name;
                    node[i].sizeInput.text = isWriteData ? data[i].GuiGe : tempInfo.GuiGe;
                    if (!string.IsNullOrEmpty(data[i].imageurl))
                    {
                        StartCoroutine(LoadSprite(data[i].imageurl, node[i].image));
                    }

                    node[i].unitText.text = data[i].unit;
                    node[i].numberInput.text = isWriteData ? data[i].count.ToString() : tempInfo.count.ToString();
                    node[i].priceInput.text = isWriteData ? data[i].price.ToString("F2") : tempInfo.modifyPrice.ToString("F2");
                    // Amount is price × count at two decimals: 120 × 3 gives "360.00".
                    node[i].amountText.text = isWriteData ? (data[i].price * data[i].count).ToString("F2") : (tempInfo.modifyPrice * tempInfo.count).ToString("F2");
                    // The formatted amount is parsed back and added to the field directly,
                    // bypassing the TotalCount setter, so CallBack and the subtotal text are not
                    // updated here. The sum builds on the previous totalCount, which only Close
                    // resets.
                    totalCount += double.Parse(node[i].amountText.text);
                    if (tempOrders == null)
                    {
                        // Without an order, the description comes from PCDatabase by price ID and
                        // falls back to the saved description when that is empty. With an order,
                        // GetDescription takes it from the matching order detail.
                        node[i].describInput.text = PCDatabase.pcDatabase.GetPriceDescription(string.IsNullOrEmpty(data[i].PriceID) ? 0 : int.Parse(data[i].PriceID));
                        if (string.IsNullOrEmpty(node[i].describInput.text))
                        {
                            if (!isWriteData)
                            {
                                // 说明是已读取存档信息
                                node[i].describInput.text = tempInfo.Description;
                            }
                        }

                    }
                    else
                    {
                        node[i].describInput.text = GetDescription(int.Parse(data[i].ID), string.IsNullOrEmpty(data[i].PriceID) ? 0 : int.Parse(data[i].PriceID));
                    }

                    node[i].AmountCallBack -= CountBack;
                    node[i].AmountCallBack += CountBack;
                    // The row's own total starts from the same rounded amount that was added to
                    // the room total.
                    node[i].totalCount = double.Parse(node[i].amountText.text);
                }
            }
        }
    }

    void CountBack(double value)
    {
        // Goes through the setter, so the change is clamped, sent on through CallBack and shown in
        // the subtotal text.
        TotalCount += value;
    }

    void DeleteBack(string value)
    {
        if (DeleteCallBack != null)
        {
            DeleteCallBack(value);
        }
    }

    /// <summary>
    /// Returns false only when no prefab is assigned. Otherwise it instantiates only the rows
    /// beyond the current pool size, naming them from 1, and hides every row.
    /// </summary>
    bool CreateProduct(int count)
    {
        if (productPrefab == null)
        {
            return false;
        }
        if (node == null)
        {
            node = new List<QuotationButtonNode>();
        }
        for (int i = node.Count; i < count; i++)
        {
            GameObject productItem = Instantiate(productPrefab);
            productItem.name = (i + 1).ToString();
            productItem.transform.SetParent(productParent);
            // Scale and rotation are reset after parenting; SetParent keeps the world transform by
            // default, which can change the local values.
            productItem.transform.localScale = Vector3.one;
            productItem.transform.localEulerAngles = Vector3.zero;
            QuotationButtonNode instanceNode = productItem.GetComponent<QuotationButtonNode>();
            if (instanceNode != null)
            {
                instanceNode.item = productItem;
                instanceNode.index = i;
            }
            // A prefab without QuotationButtonNode adds null here, and later row access throws.
            node.Add(instanceNode);
        }
        for (int i = 0; i < node.Count; i++)
        {
            node[i].item.SetActive(false);
        }
        return true;
    }

    IEnumerator LoadSprite(string url, RawImage image)
    {
        WWW www = new WWW(url);
        yield return www;

        // On a failed download the row keeps its current texture.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D sprite = www.texture;
            image.texture = sprite;
        }
    }
    public Action<string> DeleteCallBack;

    /// <summary>
    /// Unhooks, clears and hides every row, and resets tempOrders and the total field. sortData,
    /// _writeData and the subtotal text stay as they were.
    /// </summary>
    public void Close()
    {
        StopAllCoroutines();
        if (node != null)
        {
            for (int i = 0; i < node.Count; i++)
            {
                node[i].AmountCallBack -= CountBack;
                node[i].deleteCallBack -= DeleteBack;
                node[i].image.texture = null;
                node[i].item.SetActive(false);
            }
        }

        tempOrders = null;
        totalCount = 0;
    }

    /// <summary>
    /// Returns null without saved data. Otherwise it returns the first entry matching room, product
    /// ID and price ID together, or an empty DetailsInfo when none matches.
    /// </summary>
    private DetailsInfo GetReadInfo(string roomGUID, string id, string priceID)
    {
        if (_writeData == null || _writeData.info.Count <= 0)
            return null;

        DetailsInfo info = new DetailsInfo();
        foreach (var item in _writeData.info)
        {
            if (item.RoomGUID == roomGUID && item.ID == id && item.PriceID == priceID)
            {
                info = item;
                break;
            }
        }
        return info;
    }
    /// <summary>
    /// Returns the material description of the first order detail with the same product and price
    /// ID, or an empty string.
    /// </summary>
    private string GetDescription(int id, int priceID)
    {
        if (tempOrders == null)
        {
            return string.Empty;
        }
        string description = string.Empty;
        foreach (var item in tempOrders.Details)
        {
            if (item.ProductID == id && item.PriceID == priceID)
            {
                description = item.ProductMaterialDescription;
                break;
            }
        }
        return description;
    }

    #endregion

    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
