// Part of the stand-in for the Unity engine: the player loop. It keeps the scene's GameObjects and calls the
// scripts' messages by name, as the engine does (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnGUI, OnDisable, OnDestroy, OnApplicationQuit), steps coroutines, runs InvokeRepeating and
// deferred Destroy. The host (the start program, tests) drives it:
//   PlayerLoop.RunFrames(n), RunUntilIdle(maxFrames), Quit(), Reset().
// Hooks for the rest of the engine stand-in: RootObjects() (root GameObjects of the scene, in creation order),
// activeScene (the name of the loaded scene, kept for the scene manager),
// Object.IsDontDestroyOnLoad(go), s_BuildingAsset (> 0: new GameObjects are assets, outside the scene),
// s_PendingLoad (a scene load asked for in this frame: it completes at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // Simulated seconds per frame.
        internal const float frameStep = 1f / 30f;
        public static string activeScene = "";
        const float FixedStep = 0.02f;
        static float s_FixedTime;
        internal static int s_BuildingAsset;
        internal static Action s_PendingLoad;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time, rate;
        }

        // ---- host API ----
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        // Runs frames until no coroutine or deferred Destroy is waiting (an InvokeRepeating never ends, so it
        // doesn't count), then one frame more, as the engine goes on running frames (the scripts' Update and
        // FixedUpdate that poll for finished work see it there); returns the frames run. While a coroutine waits
        // on background work (a download), each frame also gives that work a few milliseconds of real time (so a
        // timer running beside it does not outrun it).
        public static int RunUntilIdle(int maxFrames)
        {
            int n = 0;
            for (bool idle = false; n < maxFrames && !(idle && IsIdle); n++)
            {
                idle = IsIdle;
                if (!idle && s_Coroutines.Exists(WaitsOnBackground)) System.Threading.Thread.Sleep(5);
                Frame();
            }
            return n;
        }

        static bool IsIdle
        {
            get
            {
                s_Coroutines.RemoveAll(c => c.m_Done);
                return s_Coroutines.Count == 0 && s_DestroyQueue.Count == 0 && s_PendingLoad == null;
            }
        }

        // Application quit: OnApplicationQuit to every script, then everything is destroyed.
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours(false)) CallMessage(mb, "OnApplicationQuit");
            Reset();
        }

        // Destroys every object and clears time, coroutines and Invokes (for tests).
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null) DestroyGameObject(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_PendingLoad = null;
            Time.s_Time = Time.s_DeltaTime = 0f;
            Time.s_FrameCount = 0;
            s_FixedTime = 0f;
            activeScene = "";
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed && !s_Objects[i].m_IsAsset) yield return s_Objects[i];
        }

        public static List<GameObject> RootObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in SceneObjects())
                if (go.transform.m_Parent == null) roots.Add(go);
            return roots;
        }

        internal static void Register(GameObject go)
        {
            if (s_Objects.Count > 64 && s_Objects.Count % 256 == 0) s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Objects.Add(go);
        }

        // ---- one frame ----
        static void Frame()
        {
            Time.s_FrameCount++;
            // Each frame advances exactly frameStep here, whatever real time passed; Unity takes
            // deltaTime from the real time between frames, capped by Time.maximumDeltaTime.
            Time.s_DeltaTime = frameStep;
            Time.s_Time += Time.s_DeltaTime;

            List<MonoBehaviour> scripts = Behaviours(true);
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.m_Started || !mb.isActiveAndEnabled || mb.m_Destroyed) continue;
                mb.m_Started = true;
                CallMessage(mb, "Start");
            }
            // FixedUpdate runs once per fixed step (0.02 s of game time) that the frame covers; in it deltaTime is that step.
            for (s_FixedTime += Time.s_DeltaTime; s_FixedTime >= FixedStep; s_FixedTime -= FixedStep)
            {
                Time.s_DeltaTime = FixedStep;
                RunMessage(scripts, "FixedUpdate");
                Time.s_DeltaTime = frameStep;
            }
            RunMessage(scripts, "Update");
            RunInvokes();
            StepCoroutines(Ready);
            RunMessage(scripts, "LateUpdate");
            // OnGUI runs once per frame here; Unity calls it at least twice per frame, for a
            // layout and a repaint event, and once more for each input event.
            RunMessage(scripts, "OnGUI");
            StepCoroutines(c => c.m_Wait is WaitForEndOfFrame);
            RunDestroyQueue();
            Action load = s_PendingLoad;
            s_PendingLoad = null;
            if (load == null) return;
            load();
            RunDestroyQueue();   // what the new scene's Awake destroyed is gone before its first frame
        }

        static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (activeOnly && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) list.Add(mb);
                }
            }
            return list;
        }

        static void RunMessage(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour mb in scripts)
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, message);
        }

        // ---- calling scripts by name ----
        static MethodInfo FindMethod(Type type, string name, Type argType, bool anyArgs)
        {
            Dictionary<string, MethodInfo> cache;
            if (!s_Methods.TryGetValue(type, out cache)) s_Methods[type] = cache = new Dictionary<string, MethodInfo>();
            string key = anyArgs ? name + ":" + (argType == null ? "" : argType.FullName) : name;
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            MethodInfo noArg = null, oneArg = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && noArg == null) noArg = m;
                    else if (anyArgs && ps.Length == 1 && oneArg == null && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
                        oneArg = m;
                }
                if (noArg != null || oneArg != null) break;
            }
            found = argType != null ? oneArg ?? noArg : noArg ?? oneArg;
            cache[key] = found;
            return found;
        }

        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            return FindMethod(type, name, value == null ? null : value.GetType(), true);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        static void CallMessage(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, null, false);
            if (m == null) return;
            IEnumerator routine = Call(mb, m, null) as IEnumerator;
            if (routine != null && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
        }

        // ---- life cycle ----
        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
        }

        // The activeInHierarchy of go and the children that follow it changed to 'active'.
        internal static void Activate(GameObject go, bool active)
        {
            if (active && !go.activeInHierarchy) return;
            ActivateTree(go, active, true);
        }

        static void ActivateTree(GameObject go, bool active, bool isRoot)
        {
            if (!isRoot && !go.m_ActiveSelf || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (active) Awaken(mb);
                else
                {
                    if (mb.m_Awoken && mb.m_Enabled) CallMessage(mb, "OnDisable");
                    StopCoroutines(mb, r => true);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) ActivateTree(child.gameObject, active, false);
        }

        internal static void EnableChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null) return;
            if (!enabled) CallMessage(mb, "OnDisable");
            else if (!mb.m_Awoken) Awaken(mb);
            else CallMessage(mb, "OnEnable");
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            var tree = new List<GameObject>();
            Collect(go, tree);
            if (go.activeInHierarchy)
                foreach (GameObject g in tree)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.m_Components.ToArray())
                        {
                            MonoBehaviour mb = c as MonoBehaviour;
                            if (mb != null && mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed) CallMessage(mb, "OnDisable");
                        }
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && !mb.m_Destroyed) CallMessage(mb, "OnDestroy");
                }
            Transform parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour) Forget((MonoBehaviour)c);
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_Children) Collect(child.gameObject, tree);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                if (c.gameObject != null) LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_Awoken && mb.isActiveAndEnabled) CallMessage(mb, "OnDisable");
                if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                Forget(mb);
            }
            if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, r => true);
            s_Invokes.RemoveAll(e => e.owner == mb);
        }

        internal static void QueueDestroy(Object obj) { s_DestroyQueue.Add(obj); }

        static void RunDestroyQueue()
        {
            // OnDestroy may ask for more.
            while (s_DestroyQueue.Count > 0)
            {
                Object[] due = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in due)
                    if (!o.m_Destroyed) o.DestroyNow();
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == owner && !c.m_Done && match(c)) c.m_Done = true;
        }

        static bool Ready(Coroutine c)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return false;
            if (c.m_YieldFrame >= Time.s_FrameCount) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_ResumeTime;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static bool WaitsOnBackground(Coroutine c)
        {
            AsyncOperation op = c.m_Wait as AsyncOperation;
            return op != null ? !op.isDone : !c.m_Done && c.m_Stack.Peek() is CustomYieldInstruction;
        }

        static void StepCoroutines(Predicate<Coroutine> ready)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner != null && c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (ready(c)) Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_YieldFrame = Time.s_FrameCount;
                if (y is WaitForSeconds) c.m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
        }

        // ---- InvokeRepeating ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(0f, time), rate = rate });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.time > Time.time || !s_Invokes.Contains(e)) continue;
                e.time += Math.Max(e.rate, frameStep);
                MethodInfo m = FindMethod(e.owner.GetType(), e.method, null, false);
                if (m == null) LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m, null);
            }
        }

        // ---- log ----
        internal static void Log(string message) { Debug.Log(message); }
        internal static void LogError(string message) { Debug.LogError(message); }
        internal static void LogException(Exception e) { Debug.LogException(e); }
    }
}
