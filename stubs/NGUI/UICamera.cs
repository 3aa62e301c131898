// Stand-in for the NGUI plugin's event camera. There is no device: no touch is read and no event is
// sent by itself; the static state below is what the last event would have left. Each frame the first
// enabled event camera looks under the pointer (where whoever plays the device put it), as NGUI does.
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

    // The nearest collider under the pointer within the UI camera's depth (NGUI makes it from -10 to 10), or none.
    void Update()
    {
        Camera cam = GetComponent<Camera>();
        if (list[0] != this || !cam.enabled) return;
        currentTouch.pos = Input.mousePosition;
        Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out lastHit, 20f);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
