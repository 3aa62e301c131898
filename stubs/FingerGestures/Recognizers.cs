// Stand-in for the FingerGestures plugin's gesture recognizers. Nothing is recognized (no device): the
// components are there for the code and the scenes that name them.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
}

public class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
}

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    /// <summary>Longest pause, in seconds, between the taps of one multi-tap.</summary>
    public float MaxDelayBetweenTaps = 0.25f;
}

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
}

public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
}

public class LongPressRecognizer : GestureRecognizerTS<LongPressGesture>
{
}
