/*
 * Keeps one persistent overlay that checks ZFTools.IsConnectInternet every frame. With no
 * connection, it shows the no-network message and makes the panel Image block raycasts; otherwise
 * clicks pass through.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntenetTipPanel : MonoBehaviour
{
    public Text internetTipMsg;
    public GameObject panel;
    public static IntenetTipPanel Instance;

    private void OnEnable()
    {
        CheckInit();
    }

    private void Awake()
    {
        CheckInit();
    }

    /// <summary>
    /// Runs from both Awake and OnEnable. The first instance claims Instance, and any other copy
    /// destroys its own GameObject.
    /// </summary>
    private void CheckInit()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        { Debug.LogWarning("There is already an instance of FingerGestures created (" + Instance.name + "). Destroying new one."); Destroy(this.gameObject); return; }
    }

    private void Init()
    {
        internetTipMsg.text = "没有检查到网络，请重新连接网络";
        CheckState();
    }

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void Update()
    {
        CheckState();
    }
    //检查网络状态
    private void CheckState()
    {
        internetTipMsg.gameObject.SetActive(!ZFTools.IsConnectInternet());
        //面板是否能交互
        if (ZFTools.IsConnectInternet())
        {
            panel.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            panel.GetComponent<Image>().raycastTarget = true;
        }
    }
    /// <summary>
    /// The message set here stays until it is replaced. CheckState only toggles whether it is
    /// visible.
    /// </summary>
    public void SetTipMsg(string msg)
    {
        this.internetTipMsg.text = msg;
    }
}
