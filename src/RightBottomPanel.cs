/*
 * Switches between a 2D and a 3D bottom-right submenu from one menu button, choosing by
 * ShareMethods.is3D. Init, Open and Close each leave both submenus hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightBottomPanel : UIBase {
	[SerializeField]
	public Button menuBtn;
	[SerializeField]
	public GameObject menu2dPanel;
	[SerializeField]
	public GameObject menu3dPanel;
	public override void Init(){
		 menuBtn.onClick.AddListener (() => {
            if (ShareMethods.is3D)
            {
                menu2dPanel.SetActive(false);
                menu3dPanel.SetActive(true);
            }
            else {
                menu2dPanel.SetActive(true);
                // Only the 2D submenu's RightBottomBase is initialised again, each time it is
                // shown.
                menu2dPanel.GetComponent<RightBottomBase>().Init();
                menu3dPanel.SetActive(false);
            }
			
		});
		menu2dPanel.SetActive (false);
		menu3dPanel.SetActive (false);
	}

	public override void Open (string str)
	{
		base.Open (str);
		menu2dPanel.SetActive(false);
		menu3dPanel.SetActive (false);
	}

	public override void Close ()
	{
		base.Close ();
		// Closing the panel also hides whichever submenu was showing.
		CloseRightPop ();
	}
	public void CloseRightPop()
	{
		menu2dPanel.SetActive(false);
		menu3dPanel.SetActive (false);
	}
}
