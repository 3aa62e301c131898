using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The rotation knob of the product panels: dragging around its centre turns the knob and reports
/// its angle (degrees, 0 to 360, counter-clockwise) through RotationAngleHandle on every move.
/// </summary>
public class DragRotationProduct : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public event Action<float> RotationAngleHandle;

    float startKnobAngle;
    float startPointerAngle;

    float PointerAngle(PointerEventData eventData)
    {
        Camera cam = eventData.pressEventCamera;
        Vector2 centre = cam != null ? (Vector2)cam.WorldToScreenPoint(transform.position) : (Vector2)transform.position;
        Vector2 d = eventData.position - centre;
        return Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startKnobAngle = transform.localEulerAngles.z;
        startPointerAngle = PointerAngle(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float angle = Mathf.Repeat(startKnobAngle + PointerAngle(eventData) - startPointerAngle, 360f);
        transform.localEulerAngles = new Vector3(0, 0, angle);
        if (RotationAngleHandle != null) RotationAngleHandle(angle);
    }
}
