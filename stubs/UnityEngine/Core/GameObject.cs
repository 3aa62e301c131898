// Part of the stand-in for the Unity engine: GameObject (components, activation, tag, layer, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsAsset;
        Transform m_Transform;
        int m_Layer;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            SetName(name);
            m_IsAsset = PlayerLoop.s_BuildingAsset > 0;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            PlayerLoop.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept as the layer here; Unity accepts only layers 0 to 31 and logs an error
        /// for a value outside that range.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        /// <summary>
        /// Any string is taken as a tag here, and null becomes Untagged; Unity accepts only tags
        /// defined in the project's tag list and raises an error for any other.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// This is a plain string comparison, so an undefined tag simply gives false here, where
        /// Unity reports an error that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform;
                for (; t.m_Parent != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return t.m_GameObject.m_ActiveSelf && !t.m_GameObject.m_IsAsset;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool parentActive = m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (parentActive && !m_IsAsset) PlayerLoop.Activate(this, value);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (m_Transform.GetType() == componentType) return null;
                return ReplaceTransform(componentType);
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = CreateComponent(componentType);
            if (c is BoxCollider) ((BoxCollider)c).FitMesh();
            if (activeInHierarchy) PlayerLoop.Awaken(c);
            return c;
        }

        internal Component CreateComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        internal Transform ReplaceTransform(Type type)
        {
            Transform old = m_Transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = this;
            t.CopyState(old);
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform child in t.m_Children) child.m_Parent = t;
            if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            m_Components[m_Components.IndexOf(old)] = t;
            m_Transform = t;
            old.m_Destroyed = true;
            return t;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, true, true)); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = Collect(type, true, includeInactive, false);
            return found.Count > 0 ? found[0] : null;
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T[] GetComponentsInChildren<T>() { return Cast<T>(Collect(typeof(T), true, false, true)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive, true)); }

        internal List<Component> Collect(Type type, bool children, bool includeInactive, bool all)
        {
            var found = new List<Component>();
            CollectInto(found, type, children, includeInactive, all);
            return found;
        }
        // The object searched from is searched even while inactive (the scripts read a widget of a point they
        // have just hidden); below it, inactive objects are skipped unless includeInactive.
        void CollectInto(List<Component> found, Type type, bool children, bool includeInactive, bool all, bool start = true)
        {
            if (!includeInactive && !start && !m_ActiveSelf) return;
            foreach (Component c in m_Components)
            {
                if (!type.IsInstanceOfType(c) || c.m_Destroyed) continue;
                found.Add(c);
                if (!all) return;
            }
            if (!children) return;
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInto(found, type, true, includeInactive, all, false);
                if (!all && found.Count > 0) return;
            }
        }
        static T[] Cast<T>(List<Component> list)
        {
            T[] a = new T[list.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
            return a;
        }

        // ---- Find ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut);
                foreach (GameObject go in PlayerLoop.SceneObjects())
                {
                    if (go.m_Transform.m_Parent != null || go.name != first || !go.activeInHierarchy) continue;
                    if (cut < 0) return go;
                    Transform t = go.m_Transform.Find(path.Substring(cut + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (name.StartsWith("/")) return null;
                foreach (GameObject go in PlayerLoop.SceneObjects())
                {
                    if (go.name != first || !go.activeInHierarchy) continue;
                    Transform t = cut < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(cut + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in PlayerLoop.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        // ---- messages: call a method by its name on every script of the object ----
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                PlayerLoop.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component t in Collect(typeof(Transform), true, false, true))
                received |= t.gameObject.Deliver(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                PlayerLoop.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = PlayerLoop.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                PlayerLoop.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return received;
        }

        internal override void DestroyNow() { PlayerLoop.DestroyGameObject(this); }
    }
}
