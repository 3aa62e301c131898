// Stand-in for the FingerGestures plugin's TBOrbit camera: each frame it turns and places the
// camera around the target from the ideal yaw, pitch and distance the program sets; a drag that
// the camera's DragRecognizer recognizes turns it (while enabled and isrotate).
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    public Transform target;
    public float minDistance = 1f;
    public float maxDistance = 30f;
    public float minPitch = 0f;
    public float maxPitch = 80f;
    public bool smoothMotion = true;
    public float smoothing = 5f;
    /// <summary>Whether dragging may turn the camera.</summary>
    public bool isrotate = true;
    /// <summary>Degrees turned per pixel dragged.</summary>
    public float yawSensitivity = 0.2f;
    public float pitchSensitivity = 0.2f;

    public float idealDistance;
    public float idealYaw;
    public float idealPitch;

    private float distance;
    private float yaw;
    private float pitch;

    public float IdealDistance
    {
        get { return idealDistance; }
        set { idealDistance = Mathf.Clamp(value, minDistance, maxDistance); }
    }

    public float IdealYaw
    {
        get { return idealYaw; }
        set { idealYaw = value; }
    }

    public float Pitch { get { return pitch; } }

    /// <summary>Clears the pan offset; there is no panning input, so the camera already looks at the target.</summary>
    public void ResetPanning()
    {
    }

    void OnDrag(DragGesture gesture)
    {
        if (!enabled || !isrotate) return;
        IdealYaw += gesture.DeltaMove.x * yawSensitivity;
        idealPitch -= gesture.DeltaMove.y * pitchSensitivity;
    }

    void LateUpdate()
    {
        idealPitch = Mathf.Clamp(idealPitch, minPitch, maxPitch);
        float k = smoothMotion ? Mathf.Clamp(Time.deltaTime * smoothing, 0f, 1f) : 1f;
        distance += (idealDistance - distance) * k;
        // Angles take the short way round: the difference is brought into -180..180 first.
        yaw += (((idealYaw - yaw) % 360f + 540f) % 360f - 180f) * k;
        pitch += (((idealPitch - pitch) % 360f + 540f) % 360f - 180f) * k;
        if (target != null)
        {
            transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
            transform.position = target.position - transform.rotation * Vector3.forward * distance;
        }
    }
}
