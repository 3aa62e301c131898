using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The program-wide question box: a message with a cancel and a confirm button, or with one
/// confirm button, whose answer goes to a callback (true for confirm). It sits on a canvas of its
/// own that stays active; only the box under it is shown and hidden. Each scene's copy takes over
/// Instance when it wakes.
/// </summary>
public class GlobalAlterPanel : MonoBehaviour
{
    public static GlobalAlterPanel Instance { get; private set; }

    public GameObject box;
    public Text text;
    public Button cancleBtn;
    public Button sureBtn;
    /// <summary>
    /// The lone confirm button, shown when there is no cancel title.
    /// </summary>
    public Button sureBtn2;

    Action<bool> callBack;

    void Awake()
    {
        Instance = this;
        cancleBtn.onClick.AddListener(() => Answer(false));
        sureBtn.onClick.AddListener(() => Answer(true));
        sureBtn2.onClick.AddListener(() => Answer(true));
        box.SetActive(false);
    }

    /// <summary>
    /// Shows message; a non-empty cancelTitle shows both buttons, else a non-empty sureTitle shows
    /// the lone confirm button. The box closes on either answer before callback runs.
    /// </summary>
    public void Open(string message, string cancelTitle, string sureTitle, Action<bool> callback)
    {
        bool two = !string.IsNullOrEmpty(cancelTitle);
        cancleBtn.gameObject.SetActive(two);
        sureBtn.gameObject.SetActive(two);
        sureBtn2.gameObject.SetActive(!two && !string.IsNullOrEmpty(sureTitle));
        if (two)
        {
            cancleBtn.GetComponentInChildren<Text>().text = cancelTitle;
            sureBtn.GetComponentInChildren<Text>().text = sureTitle;
        }
        else if (!string.IsNullOrEmpty(sureTitle))
        {
            sureBtn2.GetComponentInChildren<Text>().text = sureTitle;
        }
        text.text = message;
        callBack = callback;
        box.SetActive(true);
    }

    void Answer(bool sure)
    {
        box.SetActive(false);
        Action<bool> cb = callBack;
        callBack = null;
        if (cb != null)
        {
            cb(sure);
        }
    }
}
