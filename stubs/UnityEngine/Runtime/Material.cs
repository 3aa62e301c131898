// Part of the stand-in for the Unity engine: Shader (a name and its properties) and Material (holds the
// values that are set on it). Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        internal readonly HashSet<string> properties = new HashSet<string> { "_Color", "_MainTex" };

        /// <summary>
        /// Unity's Shader.Find gives null for a name it does not know; here every name gives a
        /// shader, cached per name, whose properties are only _Color and _MainTex, plus _BumpMap
        /// when the name contains "Bump".
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!found.TryGetValue(name, out shader))
            {
                found[name] = shader = new Shader { name = name };
                if (name.Contains("Bump")) shader.properties.Add("_BumpMap");
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            values = new Dictionary<string, object>(source.values);
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        internal override Object CloneAsset() { return new Material(this) { name = name + "(Clone)" }; }

        T Get<T>(string name, T fallback) { object v; return values.TryGetValue(name, out v) ? (T)v : fallback; }

        public bool HasProperty(string name) { return values.ContainsKey(name) || (shader != null && shader.properties.Contains(name)); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color value) { values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetFloat(string name, float value) { values[name] = value; }
        public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        /// <summary>
        /// Here this does nothing and gives true for any pass; in Unity it activates the pass for
        /// rendering.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }
}
