using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown while a smart-room layout is being placed; its button cancels the placing. The panel's
/// object stays active so Instance is there before the first Open; only the box under it shows.
/// </summary>
public class AiRoomCancelPanel : MonoBehaviour
{
    public static AiRoomCancelPanel Instance { get; private set; }

    public GameObject box;
    public Button cancelBtn;

    void Awake()
    {
        Instance = this;
        cancelBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCancelAiRoom();
            Close();
        });
        box.SetActive(false);
    }

    public void Open()
    {
        box.SetActive(true);
    }

    public void Close()
    {
        box.SetActive(false);
    }
}
