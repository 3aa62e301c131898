// Part of the stand-in for the Unity engine: Animation keeps its states; Animator keeps no parameters, as
// nothing reads them back; no clip is played (the clips were scene art, which is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public bool enabled;
        public float speed = 1f, time, length = 1f;
        public void Sample() { }
        public float normalizedTime { get { return length == 0f ? 0f : time / length; } set { time = value * length; } }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }
}
