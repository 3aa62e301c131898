// Stand-in for the NGUI plugin's event camera. Each frame the first enabled event camera looks under the pointer
// (where the host's mouse put it) and, as NGUI does with the mouse's left button, sends the object under it OnSelect
// and OnPress(true) as the button goes down; to that object, while it is held, OnDrag(delta) as the pointer moves;
// as it comes up, OnPress(false), then OnClick if it is let go over that object undragged.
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
    static GameObject pressed, selected;
    static bool dragged;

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
        Vector2 delta = (Vector2)Input.mousePosition - currentTouch.pos;
        currentTouch.pos = Input.mousePosition;
        Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out lastHit, 20f);
        GameObject under = lastHit.collider != null ? lastHit.collider.gameObject : null;
        if (Input.GetMouseButtonDown(0))
        {
            if (under != selected) { Notify(selected, "OnSelect", false); Notify(selected = under, "OnSelect", true); }
            dragged = false;
            Notify(pressed = under, "OnPress", true);
        }
        else if (Input.GetMouseButton(0) && delta != Vector2.zero && pressed != null) { dragged = true; Notify(pressed, "OnDrag", delta); }
        if (!Input.GetMouseButtonUp(0) || pressed == null) return;
        GameObject was = pressed;
        pressed = null;
        Notify(was, "OnPress", false);
        if (was == under && !dragged) Notify(was, "OnClick", null);
    }

    static void Notify(GameObject go, string message, object value)
    {
        if (go != null) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
