// Part of the stand-in for the Unity engine: RectTransform, RectTransformUtility, Canvas, CanvasGroup.
namespace UnityEngine
{
    // The transform of a UI object. Its rectangle is laid out in the parent's rectangle by anchors (fractions
    // of the parent's size), sizeDelta and pivot; anchoredPosition is the pivot's offset from the anchor
    // point and is kept in localPosition (x, y), so both views stay one value.
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return m_Pivot; } set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; Vector2 r = AnchorPoint(); return new Vector2(p.x - r.x, p.y - r.y); }
            set { Vector2 r = AnchorPoint(); localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        public Rect rect { get { Vector2 s = Size(); return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }

        internal Vector2 Size()
        {
            RectTransform p = parent as RectTransform;
            Vector2 ps = p != null ? p.Size() : Vector2.zero;
            return new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        // Gives the rectangle this size along the axis with its anchors as they are.
        internal void SetSize(int axis, float size)
        {
            RectTransform p = parent as RectTransform;
            m_SizeDelta[axis] = size - (p != null ? p.Size()[axis] : 0f) * (m_AnchorMax[axis] - m_AnchorMin[axis]);
        }

        // The anchor point (anchors interpolated by the pivot) in the parent's local space.
        Vector2 AnchorPoint()
        {
            RectTransform p = parent as RectTransform;
            if (p == null) return Vector2.zero;
            Vector2 ps = p.Size();
            return new Vector2(ps.x * (Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x) - p.m_Pivot.x),
                               ps.y * (Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y) - p.m_Pivot.y));
        }

        // Anchors the rectangle to one edge of the parent, inset from it, with the given size along that axis.
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            Vector2 a = anchoredPosition;
            m_AnchorMin[axis] = m_AnchorMax[axis] = end ? 1f : 0f;
            m_SizeDelta[axis] = size;
            a[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            anchoredPosition = a;
        }
    }

    public static class RectTransformUtility
    {
        // Where the ray through the screen point (from the camera, or straight in along z for an overlay
        // canvas: camera null) meets the plane of the rectangle.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            if (!plane.Raycast(ray, out enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }
    }

    // The root of a UI tree. Nothing is drawn.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
