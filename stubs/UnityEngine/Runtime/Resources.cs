// Part of the stand-in for the Unity engine: Resources are loaded from the folder <dataPath>/Resources
// (a file named like the path with any extension: text -> TextAsset, image -> Texture2D or Sprite).
// Missing art (the project holds none) is a blank placeholder: an empty asset GameObject with the name,
// a blank 2x2 texture or sprite, a plain material, the shader of that name. Other missing assets are null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return TextOf(data); } }
        public byte[] bytes { get { return data; } }

        // The bytes read as UTF-8, a leading byte order mark skipped. Used by WWW.text too.
        internal static string TextOf(byte[] data)
        {
            int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return System.Text.Encoding.UTF8.GetString(data, start, data.Length - start);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] images = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
            asset = FromFile(path, systemTypeInstance) ?? Placeholder(Path.GetFileName(path), systemTypeInstance);
            if (asset != null) loaded[key] = asset;
            return asset;
        }

        static Object FromFile(string path, Type type)
        {
            if (path.Length == 0) return null;
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                Object asset = FromBytes(File.ReadAllBytes(file), Path.GetExtension(file).ToLowerInvariant(), type);
                if (asset != null) { asset.name = Path.GetFileName(path); return asset; }
            }
            return null;
        }

        internal static Object FromBytes(byte[] bytes, string extension, Type type)
        {
            if (Array.IndexOf(images, extension) >= 0 && (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)))
            {
                var tex = new Texture2D(2, 2);
                if (!tex.LoadImage(bytes)) return null;
                return type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            if (Array.IndexOf(images, extension) < 0 && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(bytes);
            return null;
        }

        internal static Object Placeholder(string name, Type type)
        {
            Object asset = null;
            if (type == typeof(GameObject)) asset = AssetGameObject(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(2, 2);
            else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) return Shader.Find(name);
            if (asset != null) asset.name = name;
            return asset;
        }

        // A GameObject that is an asset (a prefab): not part of the scene until it is instantiated.
        internal static GameObject AssetGameObject(string name)
        {
            PlayerLoop.s_BuildingAsset++;
            try { return new GameObject(name); }
            finally { PlayerLoop.s_BuildingAsset--; }
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // Bundles in the engine's own format cannot be read here: a bundle whose data is an image holds that
    // texture as its main asset; any other bundle's art is missing and its main asset is a blank placeholder.
    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            var bundle = new AssetBundle { name = "AssetBundle" };
            bundle.mainAsset = Resources.FromBytes(binary, ".png", typeof(Texture2D)) ?? Resources.AssetGameObject("AssetBundle");
            return new AssetBundleCreateRequest(bundle);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset != null) DestroyImmediate(mainAsset);
            DestroyImmediate(this);
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; private set; }
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; }
    }
}
