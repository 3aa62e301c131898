/*
 * Edits a measurement line as a plain MonoBehaviour with its own JsonValue, not a UIBase. Open
 * stores the DistanceLineData JSON, shows the distance and loads each line option's image into the
 * toggle at the same index, checking the toggle whose GUID matches SelectGUID. Confirm sends the
 * typed distance and the selected line's GUID through fnGetFromIOSMeasureMent. A left click that
 * PanelManger does not report as over UI closes the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClickMeasurPanel : MonoBehaviour {

    public Button closeBtn;
    public Button sureBtn;
    public InputField disInput;

    public Toggle[] toggles;

    /// <summary>
    /// Index into LineData of the chosen option; it is set by Open and by the two toggles.
    /// </summary>
    private int NowIndex;

    public DistanceLineData DisD
    {
        get
        {
            return LitJson.JsonMapper.ToObject<DistanceLineData>(JsonValue);
        }
    }

    private string JsonValue = string.Empty;

    public void Init()
    {
        closeBtn.onClick.AddListener(() => 
        {
            Close();
        });

        sureBtn.onClick.AddListener(() => 
        {
            double res;
            // Text that is not a number leaves the panel open and sends nothing.
            if(double.TryParse(disInput.text,out res))
            {
                DistanceLineData distanceData = DisD;
                distanceData.Distance = res;
                // The GUID comes from a second deserialization, indexed by NowIndex.
                distanceData.SelectGUID = DisD.LineData[NowIndex].GUID;
                string json = LitJson.JsonMapper.ToJson(distanceData);
                Close();
                //ios 修改尺寸的方法
                CUserInterface.userInterface.fnGetFromIOSMeasureMent(json);
            }
            else
            {
                return;
            }
        });

        // Only the switch-on event is handled, so switching a toggle off never changes NowIndex.
        // There are listeners only for toggles 0 and 1.
        toggles[0].onValueChanged.AddListener(delegate (bool n) 
        {
            if(n)
            {
                Set(0, n);
            }
        });

        toggles[1].onValueChanged.AddListener(delegate (bool n)
        {
            if (n)
            {
                Set(1, n);
            }
        });
    }

    private void Set(int index,bool state)
    {
        toggles[index].isOn = state;
        NowIndex = index;
    }

    public void Open(string str)
    {
        this.gameObject.SetActive(true);
        JsonValue = str;

        disInput.text = DisD.Distance.ToString("F0");

        // Toggles are indexed like LineData, so the number of lines must not exceed the toggles
        // array. Each pass through the loop deserializes JsonValue again.
        for (int i = 0; i < DisD.LineData.Count;i++ ) 
        {
            StartCoroutine(RoomStyleAndType.Instance.LoasSprite(DisD.LineData[i].SamllImageUrl, toggles[i].transform.Find("Background").GetComponent<Image>()));

            if(DisD.SelectGUID.Equals(DisD.LineData[i].GUID))
            {
                toggles[i].isOn = true;
                NowIndex = i;
            }
            else
            {
                toggles[i].isOn = false;
            }
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // The panel closes on a left mouse press while it is active and PanelManger.IsClickOnUGUI
        // is null or empty.
        if (Input.GetMouseButtonDown(0) && this.gameObject.activeSelf && string.IsNullOrEmpty(PanelManger.IsClickOnUGUI))
        {
            Close();
        }
    }
}
