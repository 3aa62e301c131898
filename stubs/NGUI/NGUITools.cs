// Stand-in for the NGUI plugin's helpers NGUITools.AddChild and NGUIMath.CalculateAbsoluteWidgetBounds.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Copy of the prefab under the parent, at the parent's origin, with the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class NGUIMath
{
    /// <summary>World-space box around every widget under the transform (each widget's box placed by its pivot).</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
        {
            for (int c = 0; c < 4; c++)
            {
                Vector3 corner = w.transform.TransformPoint(new Vector3((c % 2 - w.pivotOffset.x) * w.width, (c / 2 - w.pivotOffset.y) * w.height, 0f));
                min = Vector3.Min(min, corner);
                max = Vector3.Max(max, corner);
                any = true;
            }
        }
        if (!any) return new Bounds(trans.position, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
