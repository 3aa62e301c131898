// Part of the stand-in for the Unity engine: Time and the things a coroutine can yield
// (Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Time
    {
        internal static float s_Time, s_DeltaTime;
        internal static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        // The engine's clock is simulated: each frame advances it by 1/30 s, however long the frame took.
        public static float realtimeSinceStartup { get { return s_Time; } }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeTime;
        internal int m_YieldFrame;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A yield that keeps its coroutine waiting while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // Base of the engine's background operations (web requests, asset loads). It is done from the start
    // unless a derived class clears m_IsDone and sets it again (from any thread) when the work ends.
    // A coroutine that yields it resumes on the first frame that sees isDone.
    public class AsyncOperation : YieldInstruction
    {
        protected internal volatile bool m_IsDone = true;

        public virtual bool isDone { get { return m_IsDone; } }
    }
}
