/*
 * Drags a 2D marker widget over the floor plan and, on release, moves a 3D target to match it,
 * through NGUI OnPress and OnDrag. Press saves the marker's position, builds a drag plane facing
 * the UI camera and resets the TBOrbit camera's ideal yaw, pitch and distance to zero without
 * smoothing. Drag moves the marker along that plane and keeps it on screen. Release puts the
 * marker back if it lies outside the clicked room, then copies its position to targetObj. Both
 * handlers return at once while CSencesController.IsLock2Dand3D is set, and drags with more than
 * one touch are ignored.
 */
using UnityEngine;

//户型图中模型拖动
public class DragCameraIn2D : MonoBehaviour
{
    public Transform target;
    public Vector3 scale = Vector3.one;

    private Vector3 mLastPos = Vector3.zero;
    Plane referencePlane;
    CHouse2D cHouse2D;

    public GameObject mainCamera;
    public GameObject targetObj;

    TBOrbit cTBOrbit;

    /// <summary>
    /// Marker position at press, used to undo a drop outside the room.
    /// </summary>
    Vector2 oldPos;
    bool have3DGObj = false;
    private Vector3 oldPoint = new Vector3();
    void Start()
    {
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        cTBOrbit = mainCamera.GetComponent<TBOrbit>();
    }

    void OnPress(bool pressed)
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (pressed)
        {
            oldPos = new Vector2(transform.localPosition.x, transform.localPosition.y);

            mLastPos = UICamera.lastHit.point;

            Transform t = UICamera.currentCamera.transform;
            referencePlane = new Plane((t.rotation * Vector3.back).normalized, mLastPos);

            target = transform;
            if (mainCamera.activeSelf == false)
            {
                mainCamera.SetActive(true);
            }
            cTBOrbit.enabled = true;
            mainCamera.GetComponent<TBOrbit>().idealYaw = 0;
            mainCamera.GetComponent<TBOrbit>().idealPitch = 0;
            mainCamera.GetComponent<TBOrbit>().idealDistance = 0;
            mainCamera.GetComponent<TBOrbit>().smoothMotion = false;

            DrawRoomScript.drawRoomScript.isDragCameraLocation = true;
        }
        else
        {
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (currentRoomDto != null)
            {
                // A true result means the drop point lies outside the room's walls, so the marker
                // returns to oldPos.
                bool isOutSizeInRoom = ShareMethods.TriangleInPolygonOuterOther(currentRoomDto.WallGUIDList, new Vector2(transform.localPosition.x, transform.localPosition.y));
                if (isOutSizeInRoom)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("只能放在房间内", 0);
                    transform.localPosition = new Vector3(oldPos.x, oldPos.y, transform.localPosition.z);
                }
            }
            // With several touches the flag is cleared but targetObj is not moved.
            if (FingerGestures.Touches.Count > 1)
            {
                DrawRoomScript.drawRoomScript.isDragCameraLocation = false;
                return;
            }
            if (mainCamera.activeSelf == false)
            {
                mainCamera.SetActive(true);
            }
            cTBOrbit.enabled = true;
            // Plan X and Y map to the 3D X and Z, each divided by exceptNum, and the 3D height
            // stays. With a divisor of 100, a marker at (250, -100) puts the target at (2.5, y,
            // -1).
            targetObj.transform.localPosition = new Vector3(transform.localPosition.x / ShareMethods.exceptNum, targetObj.transform.localPosition.y, transform.localPosition.y / ShareMethods.exceptNum);


            DrawRoomScript.drawRoomScript.isDragCameraLocation = false;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        if (FingerGestures.Touches.Count > 1)
        {
            return;
        }
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        float dist = 0f;

        // Works only while the ray meets the plane built at press; otherwise this frame does
        // nothing.
        if (referencePlane.Raycast(ray, out dist))
        {
            Vector3 currentPos = ray.GetPoint(dist);
            Vector3 offset = currentPos - mLastPos;
            mLastPos = currentPos;

            // The offset is scaled per axis in the target's own space, so a zero entry in scale
            // blocks movement along that local axis.
            if (offset.x != 0f || offset.y != 0f)
            {
                offset = target.InverseTransformDirection(offset);
                offset.Scale(scale);
                offset = target.TransformDirection(offset);
            }
            Vector3 pos = target.position;
            pos += offset;

            // Prevent the widget from moving off-screen
            Camera cam = UICamera.currentCamera;

            Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(target);
            Vector3 bottomLeft = new Vector3(target.position.x - b.size.x / 2, target.position.y - b.size.y / 2, 0.0f);
            Vector3 bottomLeftScreen = cam.WorldToScreenPoint(bottomLeft);
            Vector3 topRight = new Vector3(target.position.x + b.size.x / 2, target.position.y + b.size.y / 2, 0.0f);
            Vector3 topRightScreen = cam.WorldToScreenPoint(topRight);
            float widgetWidth = topRightScreen.x - bottomLeftScreen.x;
            float widgetHeight = topRightScreen.y - bottomLeftScreen.y;
            // The widget's screen size, measured before this move, sets the limits so its centre
            // stays half a widget inside the edges. A 100-pixel-wide widget on a 1080-pixel screen
            // is clamped to x between 50 and 1030.
            Vector3 min = new Vector3(widgetWidth / 2, widgetHeight / 2, 0f);
            Vector3 max = new Vector3(Screen.width - widgetWidth / 2, Screen.height - widgetHeight / 2, 0f);
            Vector3 v = cam.WorldToScreenPoint(pos);
            v.x = Mathf.Clamp(v.x, min.x, max.x);
            v.y = Mathf.Clamp(v.y, min.y, max.y);
            target.position = cam.ScreenToWorldPoint(v);

            // DrawLineTo2D is told about every accepted move.
            DrawLineTo2D.current.fnSetCurrenXNT(target.gameObject);
        }
    }
}
