// Part of the stand-in for the Unity engine: the base of every engine object (Object): identity, name,
// the "== null" of a destroyed object, Instantiate (clone), Destroy (deferred to the end of the frame),
// DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;
        int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
        string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null) return false;
            return this == o;
        }
        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return CloneOf(original, null, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return CloneOf(original, parent, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneOf(original, null, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        // The clone is placed (parent, position, rotation) before its scripts get Awake and OnEnable.
        static Object CloneOf(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null) return original.CloneAsset();
            if (srcComp != null) srcGo = srcComp.gameObject;

            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            var copies = new Dictionary<object, object>(new SameObject());
            foreach (var pair in map)
            {
                Component dst = pair.Value as Component;
                if (dst != null) CopyFields(pair.Key, dst, map, copies);
            }
            clone.m_IsAsset = false;
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            PlayerLoop.Activate(clone, true);
            return srcComp != null ? map[srcComp] : clone;
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            foreach (Component c in src.m_Components)
            {
                Component dst;
                if (c is Transform)
                {
                    if (c.GetType() != typeof(Transform)) go.ReplaceTransform(c.GetType());
                    dst = go.transform;
                    go.transform.CopyState((Transform)c);
                }
                else dst = go.CreateComponent(c.GetType());
                map[c] = dst;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)dst).m_Enabled = b.m_Enabled;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                GameObject childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.AttachTo(go.transform);
            }
            return go;
        }

        // Copies the fields of a component as the engine's serializer would: all fields of engine types, the
        // public and [SerializeField] fields of serializable types of the scripts; serializable classes, lists
        // and arrays are copied deep (each one once per Instantiate); references into the cloned hierarchy
        // point at the clones.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || !IsSerializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, copies));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays or lists whose elements are themselves arrays or lists count as serializable
            // here and are copied; Unity's serializer does not serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            // A null field stays null in the clone here; Unity's serializer gives a null field of
            // a serializable class, array or list a new empty instance.
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type t = v.GetType();
            // A struct is taken as it is, so a reference it holds into the cloned hierarchy keeps
            // pointing at the original; Unity serializes a serializable struct field by field and
            // would point such a reference at the clone.
            if (t.IsValueType || v is string) return v;
            object copy;
            // Shared instances stay shared in the clone here; Unity stores plain serializable
            // classes, arrays and lists inline, so two fields that held the same instance hold
            // separate copies after Instantiate.
            if (copies.TryGetValue(v, out copy)) return copy;
            Array arr = v as Array;
            if (arr != null)
            {
                if (t.GetElementType().IsPrimitive) return copies[v] = arr.Clone();
                Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
                copies[v] = a;
                for (int i = 0; i < arr.Length; i++) a.SetValue(CopyValue(arr.GetValue(i), map, copies), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                copies[v] = list;
                foreach (object e in (IList)v) list.Add(CopyValue(e, map, copies));
                return list;
            }
            if (!IsSerializable(t)) return v;
            try { copy = Activator.CreateInstance(t, true); } catch (MissingMethodException) { return v; }
            copies[v] = copy;
            CopyFields(v, copy, map, copies);
            return copy;
        }

        sealed class SameObject : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        // Assets (textures, materials ...) are copied member for member.
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) PlayerLoop.QueueDestroy(obj);
        }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here, and assets are destroyed like scene objects;
            // Unity refuses to destroy an asset unless it is true and logs an error instead.
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        // DontDestroyOnLoad marks a root GameObject so that a scene load keeps it; see IsDontDestroyOnLoad. As the engine
        // does, an object under a parent is not kept (its scene's root goes with the scene).
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null && go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else if (go != null) go.m_DontDestroyOnLoad = true;
        }

        // Hook for the scene manager: true when the object's root was given to DontDestroyOnLoad.
        public static bool IsDontDestroyOnLoad(GameObject go)
        {
            return go != null && go.transform.root.gameObject.m_DontDestroyOnLoad;
        }
    }
}
