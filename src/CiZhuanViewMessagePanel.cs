/*
 * Lets the user adjust a product's size, position and rotation. Each change goes to
 * CUserInterface.CiZhuanGuiGe as an underscore-joined message whose first field is 0 for a move, 1
 * for a size and 2 for a rotation. Open registers the panel as a popup, fills the inputs from
 * JsonValue and shows the rotation panel.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Ci转产品查看等待详情页
/// </summary>
public class CiZhuanViewMessagePanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;

    public DragRotationProduct dragRotation;
    public Toggle rotationTog;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button minusNinetyBtn;
    public Button zeroBtn;
    public Button hEightdegressBtn;
    public Button nineDegressBtn;


    public InputField lengthInput;
    public InputField widthInput;
    public GameObject rotationPanel;
    public GameObject funPanel;
    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate
        {
            Close();
        });

        sureBtn.onClick.AddListener(delegate
        {

            // Length must pass JudgeInput between 25 and 10000000, and width between 25 and
            // 1000000; if either fails, nothing is sent and the panel stays open.
            if (ZFTools.JudgeInput(lengthInput, 25, 10000000) == false || ZFTools.JudgeInput(widthInput, 25, 1000000) == false)
            {
                return;
            }
            CiZhuanValueChange(string.Format("{0}_{1}_{2}", 1, double.Parse(lengthInput.text), double.Parse(widthInput.text)));
            Close();
        });
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            // Angles from dragging go through the same rotation message as the angle buttons.
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        upBtn.onClick.AddListener(delegate {

            // Moves are sent as two offsets of 0.5: up and down change the first offset, and left
            // and right change the second.
            CiZhuanValueChange(string.Format("{0}_{1}_{2}", 0, 0.5f, 0));

        });
        downBtn.onClick.AddListener(delegate {

            CiZhuanValueChange(string.Format("{0}_{1}_{2}", 0, -0.5f, 0));

        });
        leftBtn.onClick.AddListener(delegate {

            CiZhuanValueChange(string.Format("{0}_{1}_{2}", 0, 0, 0.5f));

        });
        rightBtn.onClick.AddListener(delegate {

            CiZhuanValueChange(string.Format("{0}_{1}_{2}", 0, 0, -0.5f));
        });

        minusNinetyBtn.onClick.AddListener(delegate {
            RotationHandle(-90);
        });
        zeroBtn.onClick.AddListener(delegate {

            RotationHandle(0);
        });
        hEightdegressBtn.onClick.AddListener(delegate {

            RotationHandle(180);
        });
        nineDegressBtn.onClick.AddListener(delegate {

            RotationHandle(90);
        });

        // Only turning the toggle on has an effect: it shows the rotation panel and hides the
        // other panel.
        rotationTog.onValueChanged.AddListener(delegate (bool n) {
            if (n)
            {
                rotationPanel.SetActive(true);
                funPanel.SetActive(false);
                rotationTog.isOn = true;
            }
        
        });


        rotationPanel.SetActive(true);
        funPanel.SetActive(false);
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        rotationTog.onValueChanged.Invoke(true);
    }

    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // JsonValue needs at least four underscore-separated parts: length first, width second and
        // the caption fourth.
        var reMoreMessage = JsonValue.Split('_');

        text.text = reMoreMessage[3];
        lengthInput.text = reMoreMessage[0];
        widthInput.text = reMoreMessage[1];
    }
    
    private void RotationHandle(float angle)
    {
        CiZhuanValueChange(string.Format("{0}_{1}", 2, angle));
    }

    private void CiZhuanValueChange(string message)
    {
        CUserInterface.userInterface.CiZhuanGuiGe(message);
    }

    /// <summary>
    /// Parses JsonValue as JSON on every read, so each read produces a new object.
    /// </summary>
    public RoomProductDto RPType
    {
        get
        {
            return LitJson.JsonMapper.ToObject<RoomProductDto>(JsonValue);
        }
    }

    private const string exterion = "_3DProduct";
}
