/*
 * A static controller for a panel that is loaded once, on the first Open, and is afterwards only
 * shown or hidden. Its buttons go back to the iOS view, open the house-type selector, or open the
 * search panel when online.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileDrawWay{

	private static string path = "MobileDrawWayPanel";
	private static GameObject panel;
	private static Button closeBtn;
	private static Button houseTypeBtn;
	private static Button desingBtn;

	public static void Open()
	{
		if(panel == null)
		{
			Init();
		}
		else
		{
			panel.SetActive(true);
		}
		PanelManger.scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
	}

	static void Init()
	{
		panel = PanelManger.LoadPanel(path);

		closeBtn = panel.transform.Find("TopPanel/closeBtn").GetComponent<Button>();
		houseTypeBtn = panel.transform.Find("CenterPanel/HouseType").GetComponent<Button>();
		desingBtn = panel.transform.Find("CenterPanel/Design").GetComponent<Button>();
		// The design button uses an EventTriggerListener click, not onClick, so ClickDesignType
		// receives the clicked GameObject.
		EventTriggerListener.Get(desingBtn.gameObject).onClick = ClickDesignType;

		closeBtn.onClick.AddListener(delegate ()
		{
			CUserInterface.fnBackToIosView();
			Close();
		});
		houseTypeBtn.onClick.AddListener(HouseTypeCallBack);
	}

	static void ClickDesignType(GameObject go)
	{
		MobileSelectHouseType.Open(true);
		Close();
	}

	static void HouseTypeCallBack()
	{//断网时弹出提示
        if(ZFTools.IsConnectInternet() == true)
		{
			GameObject.Find("MobileCanvas").transform.Find("MobileSearchTypePanel").gameObject.GetComponent<MobileSearchTypePanel>().Open();
			Close();
		}
		else
		{
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请检查网络", 0);
		}
	}

	/// <summary>
	/// Open must have run at least once before this is called, because panel is only assigned in
	/// Init.
	/// </summary>
	public static void Close()
	{
		panel.SetActive(false);
	}

}
