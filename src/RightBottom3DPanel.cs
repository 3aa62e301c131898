/*
 * Buttons of the bottom-right 3D menu: render, capture, picture library, fast save and quotation,
 * each forwarding to CUserInterface or another panel. Render requires a connection, VIP status and
 * no render in progress. Only then does it close the popups and open panels and show
 * RenderImageTypePanel. Update hides the menu on a left click that is not over UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBottom3DPanel : MonoBehaviour {

    public Button renderBtn;
	public Button captureBtn;
    public Button libraryBtn;
    public Button saveBtn;
    /// <summary>
    /// 报价
    /// </summary>
    public Button quotaionBtn;

	void Start()
	{
        renderBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsConnectInternet())
            {
                if (ZFTools.IsVip)
                {
                    // A render already running ends the click with a tip and leaves the open
                    // panels as they are.
                    if (RoomStyleAndType.Instance.IsRender)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("正在渲染请稍后重试....", 5f);
                        return;
                    }
                    UIBaseManger.ClosePopPanel();
                    UIBaseManger.CloseOpenPane();
                    UIBaseManger.GetWindow<RenderImageTypePanel>().Open(string.Empty);
                }
                else
                {
                    VipPanel.Instance.Open(()=>{
                        return;
                    });
                }
            }
            else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有检查到网络，请检查网络", 5f);
                return;
            }
        });
		captureBtn.onClick.AddListener (()=> {
            ZFTools.HideAlert();
			CUserInterface.userInterface.fnProCaptureEffectPicture(string.Empty);
		});
		libraryBtn.onClick.AddListener (() => {
			CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
			// The menu hides itself once the library is requested.
			this.gameObject.SetActive(false);
		});
        saveBtn.onClick.AddListener(() =>
        {
            // saveStatus is set to FastSave before the request, matching the save type carried by
            // the dto.
            PCController.saveStatus = (int)SaveType.FastSave;
            SaveDataBaseDto dto = new SaveDataBaseDto((int)SaveType.FastSave,(int)SaveSpace.WhileDesign);
            CUserInterface.userInterface.fnModifySaveDataBase(dto.toJsonStr());
        });

        quotaionBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnGetPrintData();
        });
	}

	void Update()
	{
		// Clicks on UI, including this menu's own buttons, keep it open; any other left click
		// while it is active hides it.
		if (Input.GetMouseButtonDown (0) && this.gameObject.activeSelf && !UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
			this.gameObject.SetActive (false);
		}
	}
}
