/*
 * Sends camera perspective settings to CSencesController as code_value strings: 0 for field of
 * view, 1 for clip distance and 2 for distance, with 3_0 as a reset. Moving a slider sends its raw
 * value, while Open resends all three, with clip and distance rounded to one decimal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSettingPanel : UIBase
{
    public Text fovText;
    public Text clipText;
    public Text disText;
    public Slider fovSlider;
    public Slider clipSlider;
    public Slider disSlider;
    public Button resetBtn;

    /// <summary>
    /// Default slider values restored by ResetValue.
    /// </summary>
    private float fov = 60;
    private float clip = 0.3f;
    private float dis = 1.4f;

    public override void Init()
    {
        fovSlider.onValueChanged.AddListener(delegate (float value) {
            CSencesController.Instance.fnSetCloudPerspective(string.Format("{0}_{1}",0,value));
            fovText.text = string.Format("{0:F0}°", value);
        });

        clipSlider.onValueChanged.AddListener(delegate (float value) {
            CSencesController.Instance.fnSetCloudPerspective(string.Format("{0}_{1}", 1, value));
            clipText.text = string.Format("{0:F1}m", value);
        });

        disSlider.onValueChanged.AddListener(delegate (float value) {
            CSencesController.Instance.fnSetCloudPerspective(string.Format("{0}_{1}", 2, value));
            disText.text = string.Format("{0:F1}m", value);
        });

        resetBtn.onClick.AddListener(delegate {

            // The reset command is sent before the sliders return to their defaults, and their
            // handlers then send the defaults again.
            CSencesController.Instance.fnSetCloudPerspective("3_0");

            ResetValue();
        });
        // Setting a slider's value fires its handler when the value changes, so this call also
        // sends the defaults.
        ResetValue();
    }


    public override void Open(string str)
    {
        base.Open(str);
        var fovSetting = string.Format("{0}_{1}", 0, fovSlider.value);
        fovText.text = string.Format("{0:F0}°", fovSlider.value);
        CSencesController.Instance.fnSetCloudPerspective(fovSetting);

        var clipSetting = string.Format("{0}_{1:F1}", 1, clipSlider.value);
        clipText.text = string.Format("{0:F1}m", clipSlider.value);
        CSencesController.Instance.fnSetCloudPerspective(clipSetting);

        var distanceSetting = string.Format("{0}_{1:F1}", 2, disSlider.value);
        disText.text = string.Format("{0:F1}m", disSlider.value);
        CSencesController.Instance.fnSetCloudPerspective(distanceSetting);
        
    }

    private void ResetValue()
    {
        fovSlider.value = fov;
        clipSlider.value = clip;
        disSlider.value = dis;
    }
}
