// Stand-in for the FingerGestures plugin's gesture recognizers. Nothing is recognized by itself (no
// device); Raise hands a gesture to the object's handler the way a recognizer would.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    /// <summary>Name of the method the gesture is sent to on this object.</summary>
    public string EventMessageName;
}

public class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
    /// <summary>Sends the gesture to EventMessageName on this object, when the recognizer is enabled.</summary>
    public void Raise(T gesture)
    {
        if (enabled && !string.IsNullOrEmpty(EventMessageName))
        {
            gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    /// <summary>Longest pause, in seconds, between the taps of one multi-tap.</summary>
    public float MaxDelayBetweenTaps = 0.25f;

    public TapRecognizer() { EventMessageName = "OnTap"; }
}

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
    public DragRecognizer() { EventMessageName = "OnDrag"; }
}

public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
    public PinchRecognizer() { EventMessageName = "OnPinch"; }
}

public class LongPressRecognizer : GestureRecognizerTS<LongPressGesture>
{
    public LongPressRecognizer() { EventMessageName = "OnLongPress"; }
}
