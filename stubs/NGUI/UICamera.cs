// Stand-in for the NGUI plugin's event camera. There is no device: no touch is read and no event is
// sent by itself; the static state below is what the last event would have left.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    private static readonly List<UICamera> list = new List<UICamera>();

    public static RaycastHit lastHit;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    /// <summary>Camera of the first enabled event camera.</summary>
    public static Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; } }

    void OnEnable()
    {
        list.Add(this);
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
