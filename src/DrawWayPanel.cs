using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PC screen for choosing how to get a floor plan: search the house types of a community, or draw
/// the house freely. JsonValue carries whether the user is an enterprise ("True"/"False"); ShowState
/// keeps the last one, so the search screen can open this one again as it was.
/// </summary>
public class DrawWayPanel : MonoBehaviour, UIInterface
{
    public static bool ShowState;

    public Button closeBtn;
    public Button houseTypeBtn;
    public Button designBtn;

    public string JsonValue { get; set; }

    public bool State { get { return gameObject.activeSelf; } }

    public void Initialize()
    {
        closeBtn.onClick.AddListener(() =>
        {
            CUserInterface.fnBackToIosView();
            Close();
        });
        houseTypeBtn.onClick.AddListener(() =>
        {
            if (!ZFTools.IsConnectInternet())
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请检查网络", 0);
                return;
            }
            HouseUIManger.Instance.HouseTypeSearch.Open();
            Close();
        });
        designBtn.onClick.AddListener(() =>
        {
            Close();
            PanelManger.CombineInfo(1, null, -1);
        });
        gameObject.SetActive(false);
    }

    public void Open()
    {
        bool state;
        if (bool.TryParse(JsonValue, out state))
        {
            ShowState = state;
        }
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
