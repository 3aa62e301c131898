// Part of the stand-in for the Unity engine: Input. No keyboard or touch screen is attached; the mouse is played by
// the host (the start's lines, a test): it puts the pointer and presses or lets go of a button (SetMouseButton).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, C = 99, D = 100, E = 101, Q = 113, S = 115, W = 119,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, NintendoNetworkAccount, Social, Search }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        static readonly bool[] held = new bool[3];
        static readonly int[] downIn = new int[3], upIn = new int[3];

        // The host presses (down) or lets go of a mouse button: GetMouseButtonDown/Up hold in the next frame only.
        public static void SetMouseButton(int button, bool down)
        {
            held[button] = down;
            (down ? downIn : upIn)[button] = Time.s_FrameCount + 1;
        }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return downIn[button] == Time.s_FrameCount; }
        public static bool GetMouseButtonUp(int button) { return upIn[button] == Time.s_FrameCount; }
    }
}
