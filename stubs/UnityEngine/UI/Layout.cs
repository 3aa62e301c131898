// Part of the stand-in for the Unity engine: UnityEngine.UI layout (ScrollRect, CanvasScaler, GridLayoutGroup,
// ContentSizeFitter, LayoutRebuilder, LayoutUtility) and RectOffset. Layout runs when the code asks for it
// (LayoutRebuilder.ForceRebuildLayoutImmediate); there is no drawing pass that would run it each frame.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Layout here is one recursive pass, started by the caller. It first sizes fitted rectangles
    /// from the sizes their grid groups and graphics ask for, then places grid children in fixed
    /// cells.
    /// </summary>
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}

namespace UnityEngine.UI
{
    // No pointer drags the content: it moves only when the code moves it.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content { get; set; }
        public float scrollSensitivity { get; set; } = 1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
    }

    // Each frame sets the canvas's scale factor from the screen size, as the engine's scaler does.
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;

        protected virtual void Update()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            float s = scaleFactor;
            // ConstantPhysicalSize is not computed here and keeps scaleFactor, whereas the engine
            // derives its factor from the screen DPI.
            if (uiScaleMode == ScaleMode.ScaleWithScreenSize && referenceResolution.x > 0f && referenceResolution.y > 0f)
            {
                float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
                if (screenMatchMode == ScreenMatchMode.Expand) s = Mathf.Min(w, h);
                else if (screenMatchMode == ScreenMatchMode.Shrink) s = Mathf.Max(w, h);
                else s = Mathf.Pow(2f, Mathf.Lerp((float)Math.Log(w, 2), (float)Math.Log(h, 2), matchWidthOrHeight));
            }
            canvas.scaleFactor = s;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
        protected RectTransform rectTransform { get { return transform as RectTransform; } }
        internal abstract float MinSize(int axis);
        internal abstract float PreferredSize(int axis);
        // Places the children in the group's rectangle.
        internal abstract void Arrange();

        protected System.Collections.Generic.List<RectTransform> Children()
        {
            var list = new System.Collections.Generic.List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform c = transform.GetChild(i) as RectTransform;
                if (c != null && c.gameObject.activeSelf) list.Add(c);
            }
            return list;
        }
    }

    // Cells of cellSize, filled row by row from the upper left.
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        int Columns(int n, bool preferred)
        {
            if (constraint == Constraint.FixedColumnCount) return Math.Max(1, constraintCount);
            if (constraint == Constraint.FixedRowCount) return Math.Max(1, (n + constraintCount - 1) / Math.Max(1, constraintCount));
            if (preferred) return Math.Max(1, Mathf.CeilToInt(Mathf.Sqrt(n)));
            float width = rectTransform.rect.width;
            return Math.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        float Extent(int axis, int cells)
        {
            return (axis == 0 ? padding.horizontal : padding.vertical) + cells * cellSize[axis] + Math.Max(0, cells - 1) * spacing[axis];
        }

        internal override float MinSize(int axis)
        {
            int n = Children().Count;
            return axis == 0 ? Extent(0, constraint == Constraint.Flexible ? Math.Min(1, n) : Math.Min(n, Columns(n, true))) : PreferredSize(1);
        }

        internal override float PreferredSize(int axis)
        {
            int n = Children().Count;
            int cols = Columns(n, axis == 0);
            return axis == 0 ? Extent(0, Math.Min(n, cols)) : Extent(1, (n + cols - 1) / cols);
        }

        /// <summary>
        /// childAlignment is ignored here. The grid always starts at the upper left of the padded
        /// rectangle, whereas the engine shifts the whole block of cells by the alignment.
        /// </summary>
        internal override void Arrange()
        {
            var kids = Children();
            int cols = Columns(kids.Count, false);
            for (int i = 0; i < kids.Count; i++)
            {
                RectTransform c = kids[i];
                c.anchorMin = c.anchorMax = new Vector2(0f, 1f);
                c.sizeDelta = cellSize;
                c.anchoredPosition = new Vector2(padding.left + (i % cols) * (cellSize.x + spacing.x) + cellSize.x * c.pivot.x,
                                                 -(padding.top + (i / cols) * (cellSize.y + spacing.y) + cellSize.y * (1f - c.pivot.y)));
            }
        }
    }

    // Sizes its rectangle to the minimum or preferred size of its content when the layout is rebuilt.
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        internal void Fit(RectTransform rt, int axis)
        {
            FitMode mode = axis == 0 ? horizontalFit : verticalFit;
            if (mode == FitMode.Unconstrained) return;
            rt.SetSize(axis, mode == FitMode.MinSize ? LayoutUtility.GetMinSize(rt, axis) : LayoutUtility.GetPreferredSize(rt, axis));
        }
    }

    public static class LayoutRebuilder
    {
        // Children first, then this rectangle's fitter (width, then height), then its group places the children.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            for (int i = 0; i < layoutRoot.childCount; i++)
            {
                RectTransform c = layoutRoot.GetChild(i) as RectTransform;
                if (c != null) ForceRebuildLayoutImmediate(c);
            }
            ContentSizeFitter fitter = layoutRoot.GetComponent<ContentSizeFitter>();
            if (fitter != null) { fitter.Fit(layoutRoot, 0); fitter.Fit(layoutRoot, 1); }
            LayoutGroup group = layoutRoot.GetComponent<LayoutGroup>();
            if (group != null) group.Arrange();
        }
    }

    // The largest size that the layout components of the rectangle ask for (axis 0 width, 1 height).
    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis)
        {
            LayoutGroup group = rect.GetComponent<LayoutGroup>();
            return group != null ? group.MinSize(axis) : 0f;
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            LayoutGroup group = rect.GetComponent<LayoutGroup>();
            float size = group != null ? Mathf.Max(group.MinSize(axis), group.PreferredSize(axis)) : 0f;
            foreach (Graphic g in rect.GetComponents<Graphic>()) size = Mathf.Max(size, g.PreferredSize(axis));
            return size;
        }
    }
}
