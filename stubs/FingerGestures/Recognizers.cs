// Stand-in for the FingerGestures plugin's gesture recognizers and finger event detectors. As the plugin's mouse input
// does, each mouse button is a finger (its index the button's: 0 left, 1 right, 2 middle), as the host plays it (Input):
// each recognizer enabled on an active object follows the button pressed every frame and, when it recognizes its
// gesture, sends its message (EventMessageName) with the gesture to its GameObject. One finger at a time: no pinch.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    /// <summary>The message sent to the object when the gesture is recognized.</summary>
    public string EventMessageName;
    /// <summary>Pixels the finger may move and still stay in place (a tap, a long press); past them a drag starts.</summary>
    public float MoveTolerance = 5f;

    protected Vector2 start, last;
    protected float startTime;
    /// <summary>The mouse button followed as the finger while it is down, else -1.</summary>
    protected int finger = -1;

    protected GestureRecognizer(string message) { EventMessageName = message; }

    void Update()
    {
        Vector2 at = Input.mousePosition;
        int pressed = Input.GetMouseButtonDown(0) ? 0 : Input.GetMouseButtonDown(1) ? 1 : Input.GetMouseButtonDown(2) ? 2 : -1;
        if (pressed >= 0)
        {
            finger = pressed;
            start = last = at;
            startTime = Time.time;
            Down(at);
        }
        else if (finger >= 0 && Input.GetMouseButton(finger)) Held(at);
        else if (finger >= 0 && Input.GetMouseButtonUp(finger))
        {
            Up(at);
            finger = -1;
        }
        last = at;
    }

    protected virtual void Down(Vector2 at) { }
    protected virtual void Held(Vector2 at) { }
    protected virtual void Up(Vector2 at) { }

    protected bool InPlace(Vector2 at) { return (at - start).magnitude <= MoveTolerance; }

    protected void Raise(object e)
    {
        Gesture g = e as Gesture;
        if (g != null) g.ElapsedTime = Time.time - startTime;
        gameObject.SendMessage(EventMessageName, e, SendMessageOptions.DontRequireReceiver);
    }
}

public class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
    protected GestureRecognizerTS(string message) : base(message) { }
}

/// <summary>A press let go in place; RequiredTaps of them, each begun within MaxDelayBetweenTaps of the last.</summary>
public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    public int RequiredTaps = 1;
    /// <summary>Longest pause, in seconds, between the taps of one multi-tap.</summary>
    public float MaxDelayBetweenTaps = 0.25f;
    int taps;
    float lastTap;

    public TapRecognizer() : base("OnTap") { }

    protected override void Up(Vector2 at)
    {
        taps = !InPlace(at) ? 0 : taps > 0 && startTime - lastTap <= MaxDelayBetweenTaps ? taps + 1 : 1;
        lastTap = Time.time;
        if (taps < RequiredTaps) return;
        taps = 0;
        Raise(new TapGesture { Position = at });
    }
}

/// <summary>A press moved past the tolerance: Started where it was pressed, Updated as it moves, Ended where let go.</summary>
public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
    bool dragging;

    public DragRecognizer() : base("OnDrag") { }

    protected override void Down(Vector2 at) { dragging = false; }

    protected override void Held(Vector2 at)
    {
        if (!dragging && InPlace(at)) return;
        if (!dragging) Raise(new DragGesture { Position = last = start, Phase = ContinuousGesturePhase.Started });
        dragging = true;
        if (at != last) Raise(new DragGesture { Position = at, DeltaMove = at - last, Phase = ContinuousGesturePhase.Updated });
    }

    protected override void Up(Vector2 at)
    {
        if (dragging) Raise(new DragGesture { Position = at, Phase = ContinuousGesturePhase.Ended });
        dragging = false;
    }
}

public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
    public PinchRecognizer() : base("OnPinch") { }
}

/// <summary>A press held in place for Duration seconds.</summary>
public class LongPressRecognizer : GestureRecognizerTS<LongPressGesture>
{
    public float Duration = 1f;
    bool over;

    public LongPressRecognizer() : base("OnLongPress") { }

    protected override void Down(Vector2 at) { over = false; }

    protected override void Held(Vector2 at)
    {
        if (over || !InPlace(at)) { over = true; return; }
        if (Time.time - startTime < Duration) return;
        over = true;
        Raise(new LongPressGesture { Position = at });
    }
}

/// <summary>The finger's own events: OnFingerDown as it touches, OnFingerUp as it lifts.</summary>
public class FingerDownDetector : GestureRecognizer
{
    public FingerDownDetector() : base("OnFingerDown") { }

    protected override void Down(Vector2 at) { Raise(new FingerDownEvent { Finger = new FingerGestures.Finger { Index = finger, Position = at }, Position = at }); }
}

public class FingerUpDetector : GestureRecognizer
{
    public FingerUpDetector() : base("OnFingerUp") { }

    protected override void Up(Vector2 at) { Raise(new FingerUpEvent { Finger = new FingerGestures.Finger { Index = finger, Position = at }, Position = at }); }
}
