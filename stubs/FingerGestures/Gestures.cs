// Stand-in for the FingerGestures plugin's gesture and finger event data, filled in by the recognizers
// (Recognizers.cs) from the mouse.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    public class Finger
    {
        public int Index { get; set; }
        public Vector2 Position { get; set; }
    }

    /// <summary>Fingers touching the screen: none, as there is no touch device.</summary>
    public static readonly List<Finger> Touches = new List<Finger>();
}

public enum ContinuousGesturePhase
{
    None = 0,
    Started = 1,
    Updated = 2,
    Ended = 3,
}

public class Gesture
{
    public Vector2 Position { get; set; }
    public float ElapsedTime { get; set; }
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public class DragGesture : ContinuousGesture
{
    public Vector2 DeltaMove { get; set; }
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>Change of the gap between the two fingers since the last update.</summary>
    public float Delta { get; set; }
}

public class TapGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}

public class FingerEvent
{
    public FingerGestures.Finger Finger { get; set; }
    public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}
