/*
 * Tip dialog that reports the user's choice through a callback. Close passes true and continue
 * passes false, then the panel closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DrawMessageTipsPanel : UIBase
{
    UnityAction<bool> callBack;
    public Text text;
    public Button closeBtn;
    public Button continueBtn;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            if (callBack != null) { callBack(true); }
            Close();
        });
        continueBtn.onClick.AddListener(() =>
        {
            if (callBack != null) { callBack(false); }
            Close();
        });
    }

    /// <summary>
    /// Reopens the panel with its current JsonValue, sets the tip text and stores the callback for
    /// the next button press.
    /// </summary>
    public void Open(string tips, UnityAction<bool> action)
    {
        Open(JsonValue);
        text.text = tips;
        callBack = action;
    }

    /// <summary>
    /// Clearing the callback keeps an earlier caller's action from firing after the panel is
    /// reused. For the same reason, the buttons invoke it before calling Close.
    /// </summary>
    public override void Close()
    {
        base.Close();
        callBack = null;
    }
}
