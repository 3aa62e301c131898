// Part of the stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Image, RawImage, Text) and
// the text types of UnityEngine (Font, FontStyle, TextAnchor, wrap modes). Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public sealed class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font { name = fontname }; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        // The preferred size along an axis (0 horizontal, 1 vertical), read by LayoutUtility.
        internal virtual float PreferredSize(int axis) { return 0f; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        internal override float PreferredSize(int axis)
        {
            return sprite == null ? 0f : axis == 0 ? sprite.rect.width : sprite.rect.height;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Texture mainTexture { get { return texture; } }
        internal override float PreferredSize(int axis)
        {
            return texture == null ? 0f : (axis == 0 ? texture.width * uvRect.width : texture.height * uvRect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        // No font is rasterised: a character is taken as half the font size wide, a full-width (CJK)
        // character as the font size; a line is the font size high.
        internal override float PreferredSize(int axis)
        {
            string[] lines = m_Text.Split('\n');
            if (axis == 1) return lines.Length * fontSize;
            float widest = 0f;
            foreach (string line in lines)
            {
                float w = 0f;
                foreach (char c in line) w += c >= 0x2E80 ? fontSize : fontSize * 0.5f;
                widest = Mathf.Max(widest, w);
            }
            return widest;
        }
    }
}
