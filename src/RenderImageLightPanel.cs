/*
 * Lists light types as pooled, draggable tiles while the user adds lights for a render, switching
 * between SpotLightList and MianGuagnList, and returns to StartRenderPanel on close or completion.
 * Both lists share one node pool under pointParent; each refresh grows it if needed, hides every
 * node, then shows one per light type with a DragLight carrying that type's data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RenderImageLightPanel : UIBase
{
    public Button closeBtn;
    public Button resetBtn;
    public Button completeBtn;

    [SerializeField]
    private Button spotBtn;
    [SerializeField]
    private Button areaBtn;

    public GameObject lightPrefab;
    public Transform pointParent;
    public Transform areaParent;

    public GameObject pointView;

    private List<LightNode> pointNode;
    private List<LightNode> areaNode;

    public override void Init()
    {
        // Close quits light adding, whereas complete closes it with "Close"; both reopen
        // StartRenderPanel.
        closeBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnQuitAddLight();
            Close();
            UIBaseManger.GetWindow<StartRenderPanel>().Open(string.Empty);
        });
        resetBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnResetAddLight();
        });
        completeBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnOpenOrCloseAddLight("Close");
            Close();
            UIBaseManger.GetWindow<StartRenderPanel>().Open(string.Empty);
        });
        // Ten tiles are created up front; RefreshSpot adds more when a list is longer.
        CreatePoint(10);
        spotBtn.onClick.AddListener(() =>
        {
            // The green label marks the active list.
            spotBtn.GetComponent<Text>().color = Color.green;
            areaBtn.GetComponent<Text>().color = Color.black;

            RefreshSpot(RoomStyleAndType.Instance.SpotLightList);
        });
        areaBtn.onClick.AddListener(() =>
        {
            spotBtn.GetComponent<Text>().color = Color.black;
            areaBtn.GetComponent<Text>().color = Color.green;

            RefreshSpot(RoomStyleAndType.Instance.MianGuagnList);
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Each open starts on the spot list.
        spotBtn.GetComponent<Text>().color = Color.green;
        areaBtn.GetComponent<Text>().color = Color.black;

        RefreshSpot(RoomStyleAndType.Instance.SpotLightList);
    }

    public class LightNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }

    #region 刷新节点
    /// <summary>
    /// 刷新点状光井
    /// </summary>
    /// <param name="typeList"></param>
    private void RefreshSpot(List<LightTypeData> typeList)
    {
        // Nodes beyond the list stay hidden by CreatePool; DragLight is added only once per node
        // and its data replaced on reuse.
        if (CreatePoint(typeList.Count))
        {
            for (int i = 0; i < typeList.Count; i++)
            {
                pointNode[i].item.SetActive(true);
                DragLight drag = pointNode[i].item.GetComponent<DragLight>();
                if (drag == null)
                {
                    drag = pointNode[i].item.AddComponent<DragLight>();
                }
                drag.lightData = typeList[i];
                pointNode[i].image.sprite = ZFTools.LoadSprite(typeList[i].Name, "2D");
                pointNode[i].text.text = typeList[i].Name;
            }
        }
    }
    #endregion

    #region 循环体

    /// <summary>
    /// 产生点状光源
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreatePoint(int count)
    {
        if (lightPrefab == null)
        {
            return false;
        }
        if (pointNode == null)
        {
            pointNode = new List<LightNode>();
        }

        // Only missing nodes are created, each named by its index; existing ones are reused.
        for (int i = pointNode.Count; i < count; i++)
        {
            GameObject go = Instantiate(lightPrefab);
            go.name = i.ToString();
            go.transform.SetParent(pointParent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            LightNode node = new LightNode();
            node.item = go;
            node.image = go.GetComponent<Image>();
            node.text = go.GetComponentInChildren<Text>();
            pointNode.Add(node);
        }

        for (int i = 0; i < pointNode.Count; i++)
        {
            pointNode[i].item.SetActive(false);
        }
        return true;
    }
    #endregion
}
