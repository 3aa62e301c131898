/*
 * Lists the render image types offered to the current customer and starts a render for the one
 * picked. Open clears the old items and sends two requests for the customer. One returns the coin
 * balance, which is stored in count. The other returns the types, and each type becomes a
 * clickable item named by its ImageType. A click parses that name back and finds the matching
 * entry in ListData. If the price is within count, it sets a cloud render status, hands the type
 * to StartRenderPanel and closes; otherwise it shows an alert.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RenderImageTypePanel : UIBase
{
    public Button closeBtn;
    public GameObject prefab;
    public Transform parent;

    /// <summary>
    /// Coin balance from the last successful balance reply. Before any reply it is 0, and it keeps
    /// its old value until the reply comes, since the two requests in Open are not ordered.
    /// </summary>
    double count;
    List<GetRenderFeeImageTypeData> ListData { get; set; }
    public override void Init()
    {
        // Closing hands control back to the manager's own Open.
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIBaseManger.Instance.Open();
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        if (parent.childCount > 0)
        {
            // Walks the children from the last index down, so a removal never shifts an index
            // still to be visited. DestroyImmediate empties parent before the new items are added.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                UnityEngine.GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
        PCController.pcController.personGetRenderCoin(ZFTools.GetCustomerID(),RenderCountCallBack);
        PCController.pcController.personnGetRenderType(ZFTools.GetCustomerID(), RenderCallBack);
    }
    void RenderCallBack(bool state, GetRenderFeeReponseResultData data)
    {
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            ListData = data.Result;
            for (int i = 0; i < data.Result.Count; i++)
            {
                GameObject go = GameObject.Instantiate(prefab);
                go.transform.SetParent(parent);
                // The item's name carries its ImageType, for example 2 becomes "2", which
                // ClickRenderType parses back to find the entry.
                go.name = data.Result[i].ImageType.ToString();
                // SetParent keeps the world transform by default, so local rotation and scale are
                // reset after parenting.
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.GetComponent<Image>().sprite = ZFTools.LoadSprite(data.Result[i].ImageType.ToString(),"2D");
                // Each known type writes a width*height pair into the "type" text, and either its
                // price or the free label for type 1 into the "coin" text. Any other type keeps
                // the prefab's texts.
                switch (data.Result[i].ImageType)
                {
                    case 1:
                        go.transform.Find("type").GetComponent<Text>().text = string.Format("{0}*{1}", 800, 600);
                        go.transform.Find("coin").GetComponent<Text>().text = "免费";
                        break;
                    case 2:
                        go.transform.Find("type").GetComponent<Text>().text = string.Format("{0}*{1}", 2048, 1536);
                        go.transform.Find("coin").GetComponent<Text>().text = string.Format("{0}渲染币", data.Result[i].Price);
                        break;
                    case 4:
                        go.transform.Find("type").GetComponent<Text>().text = string.Format("{0}*{1}", 4000, 3000);
                        go.transform.Find("coin").GetComponent<Text>().text = string.Format("{0}渲染币", data.Result[i].Price);
                        break;
                    case 3:
                        go.transform.Find("type").GetComponent<Text>().text = string.Format("{0}*{1}", 4096, 2048);
                        go.transform.Find("coin").GetComponent<Text>().text = string.Format("{0}渲染币", data.Result[i].Price);
                        break;
                    default:
                        break;
                }

                // go is declared inside the loop, so each listener captures its own item.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ClickRenderType(go);
                });
            }
        }
    }

    void ClickRenderType(GameObject go)
    {
        int type;
        if (int.TryParse(go.name, out type))
        {
            foreach (GetRenderFeeImageTypeData data in ListData)
            {
                if (data.ImageType == type)
                {
                    // For example, Price 30 with count 50 passes, while Price 60 shows the alert
                    // and returns without closing.
                    if (data.Price <= count)
                    {
                        // The type is compared with the treeView program type to choose which
                        // status setter receives "1".
                        if (type != (int)Dto.ProgramType.treeView)
                        {
                            CUserInterface.userInterface.fnSetCloudRenderStatus("1");
                        }
                        else
                        {
                            CSencesController.Instance.fnSetCurCloudPanorama("1");
                        }
                        UIBaseManger.GetWindow<StartRenderPanel>().SetImageType(type);
                        UIBaseManger.GetWindow<StartRenderPanel>().Open(string.Empty);
                        Close();
                    }
                    else
                    {
                        PCController.pcController.showAlertMessage("渲染币不足，重新选择", 3f);
                        return;
                    }
                    
                }
            }
        }
    }

    void RenderCountCallBack(bool state, GetRenderCoinReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            count = data.Result;
        }
    }

    public class RenderTyepNode
    {
        public GameObject item;
        public Image mainImage;
        public Image typeImage;
        public Text typeText;
        public Text coinText;
    }
}
