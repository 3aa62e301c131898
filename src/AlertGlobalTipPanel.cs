using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The program-wide toast: a tip that shows a message for some seconds and then hides. The
/// component sits on an object of its own that stays active; only the tip under it is shown and
/// hidden. Each scene's copy takes over Instance when it wakes.
/// </summary>
public class AlertGlobalTipPanel : MonoBehaviour
{
    public static AlertGlobalTipPanel Instance { get; private set; }

    public GameObject tip;
    public Text text;

    Coroutine hideRoutine;

    void Awake()
    {
        Instance = this;
        tip.SetActive(false);
    }

    /// <summary>
    /// Shows message and hides it again after seconds; a new message replaces the one shown.
    /// </summary>
    public void ShowTipsMessgae(string message, float seconds)
    {
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
        }
        text.text = message;
        tip.SetActive(true);
        hideRoutine = StartCoroutine(HideAfter(seconds));
    }

    IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        hideRoutine = null;
        tip.SetActive(false);
    }

    public void Close()
    {
        if (hideRoutine != null)
        {
            StopCoroutine(hideRoutine);
            hideRoutine = null;
        }
        tip.SetActive(false);
    }
}
