/*
 * Lets the user drag a line object in the room drawing through NGUI OnPress and OnDrag events,
 * shifting it along X or along Y. On press it marks a drag in progress on DrawRoomScript and
 * ShareMethods, tints the object and records the hit point in the local space of
 * GlobalObject.lines. Each drag frame raycasts the cursor and looks up this object's wall and its
 * two endpoints in the BoDaXianDto by the object's name. It moves both endpoints to the cursor on
 * one axis and asks DownloadAndCreateAssect to rebuild the lines. Release clears the flags and
 * restores white.
 */
using UnityEngine;
//拖动玻打线
public class DragBodaxian : MonoBehaviour
{

    public Transform target;
    public Vector3 scale = Vector3.one;

    private Vector3 mLastPos = Vector3.zero;
    Plane referencePlane;
    bool isPressed = false;
    /// <summary>
    /// Last cursor position in GlobalObject.lines local space; OnDrag overwrites it every frame.
    /// </summary>
    private Vector3 currentWallVs = new Vector3();


    void OnPress(bool pressed)
    {
        isPressed = pressed;
        if (pressed)
        {
            mLastPos = UICamera.lastHit.point;

            Transform t = UICamera.currentCamera.transform;
            referencePlane = new Plane((t.rotation * Vector3.back).normalized, mLastPos);

            target = transform;
            DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
            ShareMethods.isDragWallandPoint = true;
            // Pink tint, red 1 and green and blue 195/255, shows the object is held; release
            // resets it to white.
            GetComponent<Renderer>().material.color = new Color(1f, (float)195 / 255, (float)195 / 255);
            Ray r = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(r, out hitInfo))
            {
                // If the press ray hits nothing, the value from the previous drag is kept.
                currentWallVs = GlobalObject.lines.transform.InverseTransformPoint(hitInfo.point);
            }

        }
        else
        {
            DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
            ShareMethods.isDragWallandPoint = false;
            GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);
        }
    }

    void OnDrag(Vector2 delta)
    {
        
        // If the ray hits nothing the drag frame is skipped and the line keeps its position.
        Vector3 currentVs = new Vector3();
        Ray r = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(r, out hitInfo))
        {
            currentVs = GlobalObject.lines.transform.InverseTransformPoint(hitInfo.point);
            // The follow-mouse marker tracks the raw world hit point, not the local one.
            DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hitInfo.point;
        }
        else
        {
            return;
        }
        
        BoDaXianDto currentBoDaXianDto = GetComponent<FurnitureInfo3D>().boDaXianDto;
        if (currentBoDaXianDto != null)
        {
            // The wall is found by this GameObject's name, so the name must match a wall entry in
            // the DTO.
            BoDaXianWallDto currentWallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto(name, currentBoDaXianDto);
            BoDaXianPointDto beginPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(currentWallDto.BeginPointGUID, currentBoDaXianDto);
            BoDaXianPointDto endPointDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(currentWallDto.EndPointGUID, currentBoDaXianDto);
            if (beginPointDto != null)
            {
                Vector2 beginV = new Vector2((float)beginPointDto.X, (float)beginPointDto.Y);
                Vector2 endV = new Vector2((float)endPointDto.X, (float)endPointDto.Y);
                float currentAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginV, endV);
                float moveDisNUmX = 0.0f;
                float moveDisNUmY = 0.0f;
                // An angle below 45, between 135 and 225, or above 315 moves both endpoints to the
                // cursor's Y; any other angle, including exactly 45, 135, 225 or 315, moves them
                // to its X. For example, at 10 degrees both points take currentVs.y. The wall
                // keeps its direction and only slides.
                if (currentAngle < 45.0f || ((currentAngle < 225.0f) && (currentAngle > 135.0f)) || currentAngle > 315.0f)
                {
                    moveDisNUmY = currentVs.y - currentWallVs.y;
                    // Adding the difference simply sets this coordinate to currentVs.y.
                    currentWallVs = new Vector3(currentWallVs.x, currentWallVs.y + moveDisNUmY, currentWallVs.z);
                    beginPointDto.Y = currentVs.y;
                    endPointDto.Y = currentVs.y;
                }
                else
                {
                    moveDisNUmX = currentVs.x - currentWallVs.x;
                    currentWallVs = new Vector3(currentWallVs.x + moveDisNUmX, currentWallVs.y, currentWallVs.z);
                    beginPointDto.X = currentVs.x;
                    endPointDto.X = currentVs.x;
                }

                // The edited point DTOs are only shown after this rebuild.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(currentBoDaXianDto);
            }
        }
        
    }
}
