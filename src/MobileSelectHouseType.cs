/*
 * Shows a static panel for choosing a house layout type. The first Open loads the panel through
 * PanelManger.LoadPanel and wires its buttons; later calls only reactivate it. Every Open records
 * where it was called from and sets the shared canvas scaler to expand mode. Each layout button
 * closes the panel and passes a type code to PanelManger.CombineInfo. The close button returns to
 * MobileDrawWay or to the iOS view, depending on the recorded origin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class MobileSelectHouseType
{
    static string path = "MobileSelectHouseTypePanel";
    static GameObject panel;
    static Button closeBtn;
    static Button btn1;//方盒子
    static Button btn2;//下沉厅
    static Button btn3;//错圈层
    static Button btn4;//挑高厅
    static Button btn5;//圈廊式
    static Button desingBtn;//自由设计

    /// <summary>
    /// 判断是区域设计调用户型设计还是户型设计内部调用
    /// </summary>
    static bool rangeType;
    public static void Open(bool state)
    {
        if (panel == null)
        {
            // The first call does not call SetActive(true), so the panel shows in whatever state
            // LoadPanel leaves it.
            Init();
        }
        else
        {
            panel.SetActive(true);
        }
        // Stored after Init; the close listener reads it at click time, so the value from the
        // latest Open decides where closing goes.
        rangeType = state;
        PanelManger.scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;//按长宽比自适应
    }

    static UnityAction nf;
    static UnityAction ng;
    static UnityAction nh;
    static UnityAction ni;
    static UnityAction nj;
    static UnityAction nk;
    static UnityAction nl;
    static void Init()
    {
        panel = PanelManger.LoadPanel(path);
        closeBtn = panel.transform.Find("TopPanel/closeBtn").GetComponent<Button>();
        btn1 = panel.transform.Find("CenterPanel/Image1").GetComponent<Button>();
        btn1.onClick.AddListener(delegate()
        {
            HouseDesign(1);
        });
        btn2 = panel.transform.Find("CenterPanel/image2").GetComponent<Button>();
        btn2.onClick.AddListener(delegate ()
        {
            HouseDesign(2);
        });
        btn3 = panel.transform.Find("CenterPanel/image3").GetComponent<Button>();
        btn3.onClick.AddListener(delegate ()
        {
            // Codes do not follow the button order: image3 passes 4 and image4 passes 3.
            HouseDesign(4);
        });
        btn4 = panel.transform.Find("CenterPanel/image4").GetComponent<Button>();
        btn4.onClick.AddListener(delegate ()
        {
            HouseDesign(3);
        });
        btn5 = panel.transform.Find("CenterPanel/image5").GetComponent<Button>();
        btn5.onClick.AddListener(delegate ()
        {
            HouseDesign(5);
        });
        desingBtn = panel.transform.Find("CenterPanel/image6").GetComponent<Button>();
        desingBtn.onClick.AddListener(delegate ()
        {
            // The free-design button passes 0, not a layout code.
            HouseDesign(0);
        });
        closeBtn.onClick.AddListener(delegate ()
        {
            if (rangeType)
            {
                MobileDrawWay.Open();
            }
            else
            {
                CUserInterface.fnBackToIosView();
            }
            Close();
        });
    }
    private static void HouseDesign(int index)
    {
        // The panel is hidden before CombineInfo runs.
        Close();
        PanelManger.CombineInfo(1, null, index, null);
    }
    public static void Close()
    {
        // Requires Open to have run once; while panel is still null this throws
        // NullReferenceException.
        panel.SetActive(false);
    }
}
