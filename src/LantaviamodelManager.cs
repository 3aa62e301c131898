using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;





using ZenFulcrum.EmbeddedBrowser;

//新方法添加//可以使得墙体移动
public class LantaviamodelManager : MonoBehaviour
{

    /// <summary>
    /// Typed as Camera, unlike UICamera and top_Camera, which are GameObjects and need GetComponent
    /// to reach a Camera.
    /// </summary>
    public Camera main_Camera;//主摄像机三个Camera视口不一样，scale颜色为红，这是为了开启导航
    public GameObject BtnPailie;//排列按钮MainSceneButtonPailie 70231-ButtonPailie
    public GameObject ButtonBottom;//下面一排按钮预制体 7021-ButtonBottom
    public GameObject BtnTrain;//复制训练提交按钮70211-btnTrain
    public GameObject BtnPromise;//点击复制弹出的同意按钮70212-btnPromise
    public GameObject BtnAllFurnitures;//全部家具按钮70213-btnAllFurnitures
    public GameObject BtnAlllayouts;//所有方案按钮70214-BtnAlllayouts
    public GameObject BtnFormwork_1;//常用户型按钮预制体7026-BtnFormwork_1
    public GameObject BtnFormwork_2;//二室一厅按钮预制体7027-BtnFormwork_2
    public GameObject BtnFormwork_3;//三室两厅按钮预制体7028-BtnFormwork_3
    public GameObject BtnExit;//退出按钮预制体Panel-ExitApp70221-btnExit
    public GameObject BtnCancel;//退出界面的取消50111-BtnCancel
    /// <summary>
    /// This is a GameObject, not a Camera. Fetch the Camera component before using it as one.
    /// </summary>
    public GameObject UICamera;//UI摄像机的位置 Main Camera
    public GameObject plane;//用来显示的平面
    public GameObject PriorityPopUp;//左侧功能栏的菜单板
    /// <summary>
    /// Declares two separate fields, Wall and Ceiling, on one line.
    /// </summary>
    public GameObject Wall, Ceiling;//墙面地面和天花板 
    public GameObject top_Camera;//顶部摄像机
}
