/*
 * Runs the panel for creating the border line (BoDaXian) either by hand or automatically. The hand
 * button asks the scene controller to start manual creation, closes this panel, the top and menu
 * windows, and opens ClickShowBoDaXianPanel. The auto button only reveals a nested distance panel.
 * Its confirm button validates the distance and sends a "100_<distance>" string for automatic
 * creation.
 */
using LitJson;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClickCreateBoDaXianPanel : UIBase
{
    public Button cancleBtn;
    public Button sureBtn;
    public Button autoBtn;
    public Button handBtn;
    public Button enterCancleBtn;
    public Button enterSureBtn;
    public InputField disInput;
    public UnityEngine.GameObject enterPanel;

    public override void Init()
    {
        cancleBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            Close();
        });

        autoBtn.onClick.AddListener(() =>
        {
            enterPanel.SetActive(true);
        });

        handBtn.onClick.AddListener(() =>
        {
			CSencesController.Instance.CreateBoDaXianByStrToU3D("Hand");
			Close();
			UIBaseManger.GetWindow<TopOpratePanel>().Close();
			UIBaseManger.GetWindow<MenuListManger>().Close();
			// Passing an empty string opens the display panel with no JSON payload.
			UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Open(string.Empty);
		});

        enterCancleBtn.onClick.AddListener(() =>
        {
            enterPanel.SetActive(false);
        });

        enterSureBtn.onClick.AddListener(() =>
        {
            if(!ZFTools.JudgeInput(disInput,0))
            {
                return;
            }

            // Zero or negative distances fall back to "100_0". For example, input "50" sends
            // "100_50" and "-3" sends "100_0"; the raw text, not the parsed number, is appended.
            CSencesController.Instance.AutoCreateBoDaXianToU3D(double.Parse(disInput.text) <= 0 ? "100_0" : "100_" + disInput.text);
            Close();
        });

        // The nested distance panel starts hidden, and Open hides it again so each opening shows
        // only the first-level choices.
        enterPanel.SetActive(false);
    }

    public override void Open(string str)
    {
        base.Open(str);
        enterPanel.SetActive(false);
	}
}
