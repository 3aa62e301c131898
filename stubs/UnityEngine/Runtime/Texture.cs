// Part of the stand-in for the Unity engine: textures hold real pixels (Color32, row 0 at the bottom);
// PNG/JPG go through System.Drawing. Nothing is uploaded or drawn.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Texture2D keeps its pixels in a managed Color32 array with row 0 at the bottom, and reads
    /// and writes that array directly. No mip levels are kept, so every miplevel and mipChain
    /// argument is ignored. Apply does nothing here, whereas the engine uploads the pixels to the
    /// GPU.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    // No renderer: a render texture is only a target that cameras name.
    public class RenderTexture : Texture { }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        /// <summary>
        /// The format is only recorded. Pixels always keep 8-bit RGBA whatever the format is,
        /// whereas the engine stores them in that format. So an Alpha8 or DXT texture here reads
        /// back colour detail that the engine would lose.
        /// </summary>
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format;
            Init(width, height);
        }

        internal override Object CloneAsset() { var copy = (Texture2D)base.CloneAsset(); copy.pixels = (Color32[])pixels.Clone(); return copy; }

        void Init(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % width) + width) % width; y = ((y % height) + height) % height; }
            else { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); }
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return pixels.Length == 0 ? new Color(0, 0, 0, 0) : (Color)pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }

        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0, ty = fy - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        public Color[] GetPixels(int miplevel = 0) { return GetPixels(0, 0, width, height); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel = 0)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = pixels[(y + j) * width + x + i];
            return result;
        }
        public void SetPixels(Color[] colors, int miplevel = 0) { SetPixels(0, 0, width, height, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }
        public Color32[] GetPixels32(int miplevel = 0) { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] colors, int miplevel = 0) { Array.Copy(colors, pixels, pixels.Length); }

        public void Apply() { }
        public bool Resize(int w, int h) { Init(w, h); return true; }

        // Packs the textures in rows into this texture (scaled down when they don't fit in
        // maximumAtlasSize); returns each one's place in UV units.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            for (float scale = 1f; ; scale *= 0.9f)
            {
                int area = 0, widest = 1;
                var sizes = new int[textures.Length, 2];
                for (int i = 0; i < textures.Length; i++)
                {
                    sizes[i, 0] = Math.Max(1, (int)(textures[i].width * scale));
                    sizes[i, 1] = Math.Max(1, (int)(textures[i].height * scale));
                    area += (sizes[i, 0] + padding) * (sizes[i, 1] + padding);
                    widest = Math.Max(widest, sizes[i, 0]);
                }
                int w = Math.Min(maximumAtlasSize, Math.Max(widest, (int)Math.Ceiling(Math.Sqrt(area)))), x = 0, y = 0, rowH = 0;
                var places = new int[textures.Length, 2];
                for (int i = 0; i < textures.Length; i++)
                {
                    if (x > 0 && x + sizes[i, 0] > w) { x = 0; y += rowH + padding; rowH = 0; }
                    places[i, 0] = x; places[i, 1] = y;
                    x += sizes[i, 0] + padding;
                    rowH = Math.Max(rowH, sizes[i, 1]);
                }
                int h = y + rowH;
                if ((widest > w || h > maximumAtlasSize) && scale > 0.001f) continue;
                Init(w, Math.Max(h, 1));
                var rects = new Rect[textures.Length];
                for (int i = 0; i < textures.Length; i++)
                {
                    int tw = sizes[i, 0], th = sizes[i, 1];
                    for (int j = 0; j < th; j++)
                        for (int k = 0; k < tw; k++)
                            SetPixel(places[i, 0] + k, places[i, 1] + j, textures[i].GetPixelBilinear((k + 0.5f) / tw, (j + 0.5f) / th));
                    rects[i] = new Rect((float)places[i, 0] / width, (float)places[i, 1] / height, (float)tw / width, (float)th / height);
                }
                return rects;
            }
        }

        // Reads the screen; nothing is rendered, so the source is black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.black);
        }

        public bool LoadImage(byte[] data)
        {
            try
            {
                using (var bmp = new Bitmap(new MemoryStream(data)))
                {
                    Init(bmp.Width, bmp.Height);
                    format = Image.IsAlphaPixelFormat(bmp.PixelFormat) ? TextureFormat.ARGB32 : TextureFormat.RGB24;
                    var raw = new byte[width * height * 4];
                    using (var argb = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb))
                    {
                        using (var g = System.Drawing.Graphics.FromImage(argb)) g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
                        var bd = argb.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                        for (int row = 0; row < height; row++)
                            Marshal.Copy(bd.Scan0 + row * bd.Stride, raw, row * width * 4, width * 4);
                        argb.UnlockBits(bd);
                    }
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            int o = ((height - 1 - y) * width + x) * 4; // BGRA, top row first
                            pixels[y * width + x] = new Color32(raw[o + 2], raw[o + 1], raw[o], raw[o + 3]);
                        }
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        byte[] Encode(ImageFormat imageFormat, EncoderParameters parameters)
        {
            var raw = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    int o = ((height - 1 - y) * width + x) * 4;
                    raw[o] = c.b; raw[o + 1] = c.g; raw[o + 2] = c.r; raw[o + 3] = c.a;
                }
            using (var bmp = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb))
            using (var ms = new MemoryStream())
            {
                var bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int row = 0; row < height; row++)
                    Marshal.Copy(raw, row * width * 4, bd.Scan0 + row * bd.Stride, width * 4);
                bmp.UnlockBits(bd);
                if (parameters == null) bmp.Save(ms, imageFormat);
                else
                {
                    foreach (var codec in ImageCodecInfo.GetImageEncoders())
                        if (codec.FormatID == imageFormat.Guid) { bmp.Save(ms, codec, parameters); break; }
                }
                return ms.ToArray();
            }
        }

        public byte[] EncodeToPNG() { return Encode(ImageFormat.Png, null); }
        public byte[] EncodeToJPG(int quality = 75)
        {
            var p = new EncoderParameters(1);
            p.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            return Encode(ImageFormat.Jpeg, p);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored and not kept, unlike the engine, where the sprite stores it as its
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }
}
