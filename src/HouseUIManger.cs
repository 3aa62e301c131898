/*
 * Keeps a static reference to the most recently awakened HouseUIManger and, in Awake, finds the
 * existing canvas named "PCCanvas" and sets its CanvasScaler to match on height. Each panel
 * property creates its prefab as a child of that canvas the first time it is read, runs the
 * panel's init method, caches the component and returns the cached one afterwards. Awake must run
 * before any panel property is read, because the canvas transform it stores becomes the parent of
 * every new panel. State shows or hides the manager's own GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 组件ui
/// </summary>
public class HouseUIManger : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake, so Instance is null until Awake has run, and a second HouseUIManger
    /// that wakes later replaces the first.
    /// </summary>
    private static HouseUIManger instance;
    /// <summary>
    /// canvas创建好用脚本找canvas
    /// </summary>

    CanvasScaler canvasScaler;
    Transform parent;
    /// <summary>
    /// GameObject.Find finds only active objects; if none with this name exists it returns null and
    /// Awake fails on .transform.
    /// </summary>
    const string parentName = "PCCanvas";
    /// <summary>
    /// 选择户型画法
    /// </summary>

    DrawWayPanel drawWay;
    [SerializeField] GameObject drawObj;
    /// <summary>
    /// 户型分类搜索
    /// </summary>
    HouseTypeSearchPanel houseTypeSearch;
    [SerializeField] GameObject houseTypeObj;
    /// <summary>
    /// 户型筛选口
    /// </summary>
    HouseSearchResultPanel houseResult;
    [SerializeField] GameObject houseResultObj;
    /// <summary>
    /// 材质替换
    /// </summary>
    MiniModelMaterialPanel miniMatePanel;
    [SerializeField] GameObject miniMatObj;
    /// <summary>
    /// 测量
    /// </summary>
    ClickMeasurPanel measurePanel;
    [SerializeField] GameObject measureObj;
    /// <summary>
    /// Filled only through Add, which keeps the first GameObject registered under a name.
    /// </summary>
    Dictionary<string, GameObject> list = new Dictionary<string, GameObject>();
    public static HouseUIManger Instance  { get { return instance; } }
    public bool State
    {
        get
        {
            // activeSelf reports this object's own flag, so it can be true while an inactive
            // parent keeps the object hidden.
            return gameObject.activeSelf;
        }
        set
        {
            if (gameObject != null)
            {
                gameObject.SetActive(value);
            }
        }
    }
    void Awake()
    {
        instance = this;
        parent = GameObject.Find(parentName).transform;
        canvasScaler = parent.GetComponent<CanvasScaler>();//cavans不由脚本创建
        // A value of 1 scales the UI from the reference height only, ignoring width, when the
        // scaler uses width-or-height matching.
        canvasScaler.matchWidthOrHeight = 1;
    }
    /// <summary>
    /// 绘制方式
    /// </summary>
    public DrawWayPanel DrawWay
    {
        get
        {
            // Unity's == treats a destroyed panel as null, so destroying the panel makes the next
            // read create a fresh one.
            if (drawWay == null)
            {
                GameObject gg = Instantiate(drawObj, parent);
                drawWay = gg.GetComponent<DrawWayPanel>();
                drawWay.Initialize();
            }
            return drawWay;
        }

        // Setting null clears the cache, so the next get instantiates and initializes a new panel.
        set
        {
            drawWay = value;
        }
    }
    /// <summary>
    /// 户型分类搜索
    /// </summary>
    public HouseTypeSearchPanel HouseTypeSearch
    {
        get
        {
            if (houseTypeSearch == null)
            {
                GameObject gg = Instantiate(houseTypeObj, parent);
                houseTypeSearch = gg.GetComponent<HouseTypeSearchPanel>();
                houseTypeSearch.Initialize();
            }
            return houseTypeSearch;
        }
    }
    /// <summary>
    /// 户型筛选口
    /// </summary>
    public HouseSearchResultPanel HouseResult
    {
        get
        {
            if (houseResult == null)
            {
                GameObject gg = Instantiate(houseResultObj, parent);
                houseResult = gg.GetComponent<HouseSearchResultPanel>();
                houseResult.Initialize();
            }
            return houseResult;
        }
    }
    /// <summary>
    /// 材质替换
    /// </summary>
    public MiniModelMaterialPanel MiniMatPanel
    {
        get
        {
            if (miniMatePanel == null)
            {
                GameObject gg = Instantiate(miniMatObj, parent);
                miniMatePanel = gg.GetComponent<MiniModelMaterialPanel>();
                miniMatePanel.Initialize();
            }
            return miniMatePanel;
        }
    }
    /// <summary>
    /// 测量
    /// </summary>
    public ClickMeasurPanel MeaasurePanel
    {
        get
        {
            if (measurePanel == null)
            {
                GameObject gg = Instantiate(measureObj, parent);
                measurePanel = gg.GetComponent<ClickMeasurPanel>();
                // Unlike the other panels, this one is initialized with Init and then closed at
                // once, so the first access returns it hidden.
                measurePanel.Init();
                measurePanel.Close();
            }
            return measurePanel;
        }
    }

    void Add(string name, GameObject game)
    {
        // A duplicate name is ignored, so an existing entry is never overwritten.
        if (!list.ContainsKey(name))
        {
            list[name] = game;
        }
    }

}
