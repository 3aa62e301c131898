using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace GaiaDrawingEnginee.Serialization
{
    /// <summary>
    /// Writes a plan to XML and reads it back, by reflection over the public read-write properties
    /// (those marked [XmlIgnore] are skipped). A property holding a DrawingElement is written as the
    /// element's GUID and resolved after reading; a list is written as a child element holding its
    /// items; any other class as a child element holding that one object. Values (numbers, text,
    /// enums, vectors "x,y,z", specifications "length,width,height") are attributes.
    /// </summary>
    public static class PlanXml
    {
        static readonly Dictionary<Type, List<PropertyInfo>> mObjectPropertyInfos = new Dictionary<Type, List<PropertyInfo>>();
        /// <summary>
        /// Read can only build these types. The key is the bare class Name, the same name Write
        /// gives the element, so two listed types sharing a Name would make ToDictionary throw.
        /// </summary>
        static readonly Dictionary<string, Type> types = new[]
        {
            typeof(DrawingResult), typeof(House.GaiaHouse), typeof(GaiaRoom), typeof(GaiaPoint), typeof(GaiaWall),
            typeof(Attachment.DoubleFaceAttachment), typeof(Attachment.WallMark), typeof(Attachment.RoomFloorMark),
            typeof(Attachment.Beam), typeof(Attachment.Comment)
        }.ToDictionary(t => t.Name);

        static List<PropertyInfo> Properties(Type type)
        {
            List<PropertyInfo> propertyInfos;
            if (!mObjectPropertyInfos.TryGetValue(type, out propertyInfos))
            {
                // GetSetMethod() with no argument returns only a public setter, so a property with
                // a non-public setter is neither written nor read.
                propertyInfos = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetSetMethod() != null && !p.IsDefined(typeof(XmlIgnoreAttribute), true)).ToList();
                mObjectPropertyInfos[type] = propertyInfos;
            }
            return propertyInfos;
        }

        public static string Write(object root)
        {
            return ToElement(root).ToString(SaveOptions.DisableFormatting);
        }

        public static T Read<T>(string xml)
        {
            // References are resolved only after the whole tree is read, because an element may
            // point to one that appears later in the document.
            var byGuid = new Dictionary<string, DrawingElement>();
            var links = new List<Action>();
            var result = (T)FromElement(XElement.Parse(xml), byGuid, links);
            foreach (var link in links)
            {
                link();
            }
            return result;
        }

        static XElement ToElement(object o)
        {
            var e = new XElement(o.GetType().Name);
            foreach (var p in Properties(o.GetType()))
            {
                object v = p.GetValue(o, null);
                // A null value is left out, so on reading the property keeps the value its
                // constructor gave it.
                if (v == null)
                {
                    continue;
                }
                // This test comes first, so a property holding a DrawingElement is stored as a
                // reference and never nested as a copy.
                if (v is DrawingElement)
                {
                    e.SetAttributeValue(p.Name, ((DrawingElement)v).GUID);
                }
                else if (v is IList)
                {
                    // Each item is written under its own type name, so a list may hold any mix of
                    // the listed types.
                    e.Add(new XElement(p.Name, ((IList)v).Cast<object>().Select(ToElement)));
                }
                else if (IsValue(p.PropertyType))
                {
                    e.SetAttributeValue(p.Name, Format(v));
                }
                else
                {
                    // The nested object sits one level down: an element named after the property,
                    // holding one element named after the type.
                    e.Add(new XElement(p.Name, ToElement(v)));
                }
            }
            return e;
        }

        static object FromElement(XElement e, Dictionary<string, DrawingElement> byGuid, List<Action> links)
        {
            // An element whose name is not in types throws KeyNotFoundException here. Each listed
            // type needs a public parameterless constructor.
            object o = Activator.CreateInstance(types[e.Name.LocalName]);
            foreach (var p in Properties(o.GetType()))
            {
                var attribute = e.Attribute(p.Name);
                var child = e.Element(p.Name);
                if (attribute != null && typeof(DrawingElement).IsAssignableFrom(p.PropertyType))
                {
                    var property = p;
                    string guid = attribute.Value;
                    // p is copied into property so each deferred action sets its own property.
                    links.Add(() =>
                    {
                        DrawingElement target;
                        // A GUID with no matching element leaves the property unset, without
                        // error.
                        if (byGuid.TryGetValue(guid, out target))
                        {
                            property.SetValue(o, target, null);
                        }
                    });
                }
                else if (attribute != null)
                {
                    p.SetValue(o, Parse(attribute.Value, p.PropertyType), null);
                }
                else if (child != null && typeof(IList).IsAssignableFrom(p.PropertyType))
                {
                    // The property type must be a list class with a parameterless constructor,
                    // such as List<T>.
                    var list = (IList)Activator.CreateInstance(p.PropertyType);
                    foreach (var item in child.Elements())
                    {
                        list.Add(FromElement(item, byGuid, links));
                    }
                    p.SetValue(o, list, null);
                }
                else if (child != null && child.HasElements)
                {
                    // Only the first child element is read. An empty child leaves the property as
                    // constructed.
                    p.SetValue(o, FromElement(child.Elements().First(), byGuid, links), null);
                }
            }
            var element = o as DrawingElement;
            if (element != null)
            {
                // Registered after its children are read. A repeated GUID replaces the earlier
                // element in the map.
                byGuid[element.GUID] = element;
            }
            return o;
        }

        static bool IsValue(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Specification3);
        }

        static string Format(object v)
        {
            var c = CultureInfo.InvariantCulture;
            if (v is Vector3)
            {
                var p = (Vector3)v;
                // "R" with the invariant culture lets floats read back exactly, with "." as the
                // decimal point so it cannot clash with the "," separator. For example, (1.5, 0,
                // -2) gives "1.5,0,-2".
                return string.Join(",", new[] { p.x, p.y, p.z }.Select(f => f.ToString("R", c)).ToArray());
            }
            var s = v as Specification3;
            if (s != null)
            {
                return s.Length + "," + s.Width + "," + s.Height;
            }
            if (v is Enum)
            {
                // Enums are stored as numbers, so renumbering a member changes what saved files
                // mean, while renaming one does not.
                return Convert.ToInt32(v).ToString(c);
            }
            return Convert.ToString(v, c);
        }

        static object Parse(string text, Type t)
        {
            var c = CultureInfo.InvariantCulture;
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(Vector3))
            {
                // The text must hold at least three numbers, or f[2] throws.
                var f = text.Split(',').Select(x => float.Parse(x, c)).ToArray();
                return new Vector3(f[0], f[1], f[2]);
            }
            if (t == typeof(Specification3))
            {
                // Each field must be a whole number. For example, "3000,240,2800" gives Length
                // 3000, Width 240 and Height 2800.
                var n = text.Split(',').Select(x => int.Parse(x, c)).ToArray();
                return new Specification3 { Length = n[0], Width = n[1], Height = n[2] };
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, int.Parse(text, c));
            }
            return Convert.ChangeType(text, t, c);
        }
    }
}
