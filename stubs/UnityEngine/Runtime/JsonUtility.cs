// Part of the stand-in for the Unity engine: JsonUtility reads JSON (through the framework's JSON reader)
// into the public and [SerializeField] fields of a serializable class; members the JSON lacks keep their values.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Unity's FromJson throws for a type deriving from MonoBehaviour or ScriptableObject, and
        /// for JSON whose top level is not an object; here no type is refused, and a top-level JSON
        /// array is read into an array or list type.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            using (var reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(json), XmlDictionaryReaderQuotas.Max))
                return (T)Read(XElement.Load(reader), typeof(T));
        }

        static object Read(XElement e, Type type)
        {
            string kind = (string)e.Attribute("type");
            if (kind == "null") return null;
            if (type == typeof(string)) return e.Value;
            if (type.IsEnum) return Enum.ToObject(type, long.Parse(e.Value, CultureInfo.InvariantCulture));
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(e.Value, type, CultureInfo.InvariantCulture);
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var values = e.Elements().Select(x => Read(x, item)).ToArray();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(item, values.Length);
                    for (int i = 0; i < values.Length; i++) a.SetValue(values[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var v in values) list.Add(v);
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    XElement member = e.Elements().FirstOrDefault(x => ((string)x.Attribute("item") ?? x.Name.LocalName) == f.Name);
                    if (member != null) f.SetValue(obj, Read(member, f.FieldType));
                }
            return obj;
        }
    }
}
