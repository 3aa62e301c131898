/*
 * Unity component made up of public fields: a GameObject and Selectable, a model object and seven
 * hot-point object slots. It also holds manager links, a current room data slot and wall settings
 * kept as numbers and strings. It has no methods, so every value is set in the Inspector or by
 * other scripts.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenFulcrum.EmbeddedBrowser;
using Newtonsoft.Json;

/// <summary>
/// 消除类变量并做好注释方便日后区分
/// </summary>
public class CustomerUnityLauncherManagerNO : MonoBehaviour
{
    public GameObject loom;
    public Selectable selectable;
    public GameObject lantaviaModel;
    public GameObject m_HotPointAdd;
    public GameObject m_HotYaoXianPointAdd;
    public GameObject m_HotBoDaXianPointAdd;
    public GameObject m_HotKouDingLinePointAdd;
    public GameObject m_HotBoDaXianLinePointAdd;
    public GameObject m_HotBoDaXianStatuePointAdd;
    public GameObject m_HotStatueFrPointAdd;
    public ABManager aBManager = null;
    public GameObject newF3ConstructGameObject = null; //现在建构的物体
    public FurnitureMove currentFurnitureMove;

    public GameObject horizonpipe;
    public UICalculateVolume uICalculateVolume;
    public float takebackcurentVolume;

    //自定义
    public GameObject Horizonpipe;

    public int Piecenumber;

    public GameObject Deletezixiananniu;
    public C11F1CWallManager c11F1CWallManager;
    public UIMoveRooms uIMoveRooms;

    public RoomPolygon3DSerialization currentRoomDaba;
    public float heightMessage;
    public string wallColorMessage;
    public string wallUrlMessage;
    public int wallFangxiang;
    public int texillingNumber;
    public int qiangTexillingNumber;
    public int deletenumber = 0;

    public string ProductWidthMessage;

    public int editorType = 0;
}
