/*
 * Shows a text message in a panel that closes itself one second after it opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : UIView
{
    public Text text;

    Transform self;


    Coroutine _coroutine;

    public void ShowTipsMessgae (string message)
    {
        this.Open ();
        text.text = message;
        // The handle is kept so that Close can stop a pending timer.
        _coroutine = StartCoroutine (WaitTimer ());
    }

    IEnumerator WaitTimer ()
    {
        yield return new WaitForSeconds (1f);
        this.Close ();
    }

    public override void Close ()
    {
        // Stops the pending timer before closing, so a close that was already pending does not run
        // later.
        if (_coroutine != null) {
            StopCoroutine (_coroutine);
            _coroutine = null;
        }
        base.Close ();
    }
}
