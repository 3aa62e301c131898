/*
 * Tracks the wall-length label that is selected for editing in the room drawing, through a
 * singleton created on first access. InitLabelCompent deselects any previous label, stores the new
 * one in myLabel and calls WallLabelSelect. WallLabelSelect saves the label's text and rotation,
 * highlights it and passes the value to ZFTools and CUserInterface. ExternalWallSize writes a new
 * value into the selected label, and WallInputFiledSubmit applies it to the wall through
 * WallCenterLineDrawScript. Deselecting restores the saved text, rotation, color and font size,
 * and the UnSelect setter drops myLabel and closes the calculator and number-input panels.
 */
using UnityEngine;

public class WallSizeController
{
	/// <summary>
	/// Created by Instance on first use. The private constructor stops other code from making more
	/// instances.
	/// </summary>
	private static WallSizeController instance;

    /// <summary>
    /// Becomes true when a label is selected and false when WallLabelSelect deselects it. UnSelect
    /// set to true clears myLabel without changing this flag.
    /// </summary>
    private bool selectState;

    public bool SelectState
    {
        get { return selectState; }
    }

    public UILabel myLabel
    {
        get;
        set;
    }

    /// <summary>
    /// Holds the text saved at selection, which deselection puts back. A submit overwrites it, so
    /// the submitted size survives deselection.
    /// </summary>
    private string oldValue
    {
        get;
        set;
    }

    private Quaternion oldQua
    {
        get;
        set;
    }

    private long currentValue;

    public static WallSizeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WallSizeController();
            }
            return instance;
        }
    }

    private WallSizeController() { }

    //外部设置墙尺寸
    public void ExternalWallSize(string value)
    {
        // Does nothing when no label is selected.
        if (myLabel != null)
        {
            myLabel.text = value;
            WallInputFiledSubmit();
        }
    }

    private void WallLabelSelect(UILabel label, bool value, bool isDrawRoomSelectWall)
    {
        Quaternion quaternion = label.gameObject.transform.localRotation;
        // The first UITexture under the label serves as its highlight background.
        UITexture tex = label.gameObject.transform.GetComponentInChildren<UITexture>();
        if (value)
        {
            selectState = value;
            oldValue = label.text;
            oldQua = label.gameObject.transform.localRotation;

            if (isDrawRoomSelectWall == true)
            {
                label.fontSize = PlatformDefaultValue.wallLabelSelectedFontSize;

                // When selected from the draw room the background is made fully transparent,
                // otherwise opaque white.
                tex.color = new Color(0, 0, 0, 0);
            }
            else
            {
                float rotation = label.gameObject.transform.parent.localEulerAngles.z;
                // Maps the parent's z angle into -269 to 91. For example, 270 becomes -90 while 30
                // stays 30.
                rotation = rotation > 91? rotation - 360 : rotation;
                float abs = Mathf.Abs(rotation) - 90;
                // Any angle with magnitude under 90.1 passes, since abs is then negative or below
                // 0.1. Such a label gets the opposite angle, which cancels the parent's turn so it
                // reads level. An angle of 180 gives abs 90 and keeps its rotation.
                if(abs < 0.1f)
                {
                    label.gameObject.transform.localEulerAngles = new Vector3(0, 0, -rotation);
                }
                tex.color = new Color(1, 1, 1, 1);
            }

            ZFTools._UserSetWallSize(label.text);
			CUserInterface.fnExternalWallSize(label.text);

            label.color = PlatformDefaultValue.wallLabelSelectedFontColor;
        }
        else
        {
            selectState = value;
            // Closes the calculator panel if it is still open when the label loses selection.
            if (CaculatePanel.Instance.gameObject.activeSelf)
            {
                CaculatePanel.Instance.Close();
            }

            tex.color = new Color(0, 0, 0, 0);
            label.gameObject.transform.localRotation = oldQua;
            label.text = oldValue;
            label.color = PlatformDefaultValue.wallLabelDefaultFontColor;
            label.fontSize = PlatformDefaultValue.wallLabelFontSize;
        }
    }

    private void WallInputFiledSubmit()
    {
        string inputString = myLabel.text;
        UITexture tex = myLabel.gameObject.transform.GetComponentInChildren<UITexture>();
        // Replacing the value saved at selection makes a later deselection keep the new size.
        oldValue = inputString;
        tex.color = new Color(tex.color.r, tex.color.g, tex.color.b, 0f);
        myLabel.gameObject.transform.localRotation = oldQua;
        // int.Parse throws on text that is not a whole number or does not fit an int. For example,
        // "3000" passes the value 3000.
        WallCenterLineDrawScript.current.changeWallSize(int.Parse(inputString));
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
    }

    public void InitLabelCompent(UILabel label, bool isDrawRoomSelectWall)
    {
        if (myLabel != null)
        {
            WallLabelSelect(myLabel, false, isDrawRoomSelectWall);

            if (isDrawRoomSelectWall == true)
            {
                // After deselecting the previous label, its background becomes transparent white
                // in the draw room and opaque black otherwise.
                Instance.SetUITextureColor(myLabel, 0);
            }
            else
            {
                Instance.SetUITextureColor(myLabel, 1);
            }
        }
        string temString = label.text;
        myLabel = label;
        currentValue = 0;
        if (!string.IsNullOrEmpty(myLabel.text))
        {
            long parsedValue = 0;
            // currentValue stays 0 when the text is empty or is not a whole number.
            if (long.TryParse(myLabel.text, out parsedValue))
            {
                currentValue = parsedValue;
            }
        }
        WallLabelSelect(myLabel, true, isDrawRoomSelectWall);
    }

    public bool UnSelect
    {
        set
        {
            if (myLabel != null)
            {
                if (!value)
                {
                    // Only false restores the label's saved text and look. True just drops the
                    // reference and leaves the label as it is.
                    WallLabelSelect(myLabel, false, false);
                }
                myLabel = null;
            }
            if (CaculatePanel.Instance.gameObject.activeSelf)
            {
                CaculatePanel.Instance.Close();
            }
            if (InputNumberPanel.Instance.gameObject.activeSelf)
            {
                InputNumberPanel.Instance.Close();
            }

        }
    }

    public void SetUITextureColor(UILabel label, int colorState)
    {
        UITexture tempTexture = label.GetComponentInChildren<UITexture>();
        // colorState also serves as alpha, so 0 gives transparent white and 1 gives opaque black.
        // Any other value leaves the color unchanged.
        switch (colorState)
        {
            case 0:
                tempTexture.color = new Color(1, 1, 1, colorState);
                break;
            case 1:
                tempTexture.color = new Color(0, 0, 0, colorState);
                break;
        }
    }
}
