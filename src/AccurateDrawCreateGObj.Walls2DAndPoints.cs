/*
 * Builds, refreshes and tears down the NGUI 2D objects for rooms: walls, their end points, wall
 * marks, double-face attachments, floor marks and comments. Each object is a child of
 * accurateDraw2DParent named by its engine GUID, and each GUID's has-render flag (GetHasRender,
 * SetHasRender, RemoveHasRender) decides whether it still has to be built. ClearCurrentRoom
 * destroys a room's objects, clears their flags and then calls RenderCurrentRoom, which creates
 * whatever has no flag and then refreshes size labels and the floor. Engine X/Z coordinates become
 * 2D x/y throughout. Editing an attachment's offset goes through the engine first and ends in a
 * full clear and re-render.
 */
using UnityEngine;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using System.Security.Cryptography;
using System.Timers;
using System;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using UnityEngine.UI;
using ZXing.QrCode;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// Destroys the 2D objects of one room's walls, points, wall marks and attachments, plus every
    /// floor mark in the data context, and removes their flags. It then calls RenderCurrentRoom so
    /// that everything without a flag is built again. A null room does nothing, including no
    /// re-render.
    /// </summary>
    public void ClearCurrentRoom(GaiaRoom _room)
    {

        if (_room != null)
        {
            // The room DTOs are rebuilt before GetWallDataByGUID is read below, so the door, hole
            // and window lists are taken from this room's current data.
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(_room);
            List<GaiaWall> walls = _room.GetWalls();
            foreach (GaiaWall wall in walls)
            {
                if (wall == null)
                {
                    continue;
                }
                // Walls without a flag skip object and mark removal, but their points and
                // attachments are still handled further down.
                if (GetHasRender(wall.GUID))
                {
                    GameObject wallGObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.GUID);
                    if (wallGObj != null)
                    {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wall.GUID);
                        if (wallDto != null)
                        {
                            // Doors, holes and windows are children of the wall object, and
                            // destroying a GameObject destroys its children. They are moved up to
                            // the wall's parent first so they survive the DestroyImmediate below.
                            foreach (RoomWallDoorDto doorDto in wallDto.WallDoorList)
                            {
                                if (doorDto != null && wallGObj.transform.Find(doorDto.gUID) != null)
                                {
                                    GameObject doorGObj = wallGObj.transform.Find(doorDto.gUID).gameObject;
                                    if (doorGObj != null)
                                    {
                                        doorGObj.transform.parent = wallGObj.transform.parent;
                                    }
                                }
                            }
                            foreach (RoomWallHoleDto holeDto in wallDto.WallHoleList)
                            {

                                if (holeDto != null && wallGObj.transform.Find(holeDto.gUID) != null)
                                {
                                    GameObject holeGObj = wallGObj.transform.Find(holeDto.gUID).gameObject;
                                    if (holeGObj != null)
                                    {
                                        holeGObj.transform.parent = wallGObj.transform.parent;
                                    }
                                }
                            }

                            foreach (RoomWallWindowDto windowDto in wallDto.WallWindowList)
                            {
                                if (windowDto != null && wallGObj.transform.Find(windowDto.gUID) != null)
                                {
                                    GameObject windowGobj = wallGObj.transform.Find(windowDto.gUID).gameObject;
                                    if (windowGobj != null)
                                    {
                                        windowGobj.transform.parent = wallGObj.transform.parent;
                                    }
                                }
                            }
                        }

                        // DestroyImmediate removes the old wall before RenderCurrentRoom runs
                        // later in this same call. Destroy would leave it in the hierarchy until
                        // the end of the frame.
                        DestroyImmediate(wallGObj);
                        // The flag is cleared only when the wall object was found. A flagged wall
                        // with no object keeps its flag, and the render below does not rebuild it.
                        RemoveHasRender(wall.GUID);
                    }


                    List<WallMark> wallMarkList = wall.GetRoomWallMarks();
                    if (wallMarkList.Count > 0)
                    {
                        foreach (WallMark wallmark in wallMarkList)
                        {
                            if (wallmark == null)
                            {
                                continue;
                            }
                            GameObject wallmarkGobj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wallmark.GUID);
                            if (wallmarkGobj != null)
                            {
                                GameObject.DestroyImmediate(wallmarkGobj);
                            }
                            RemoveHasRender(wallmark.GUID);
                        }
                    }
                }
                // When two walls carry the same point GUID, the first pass clears the flag. The
                // second wall then skips that point instead of destroying it twice.
                if (wall.StartingPoint != null && GetHasRender(wall.StartingPoint.GUID))
                {
                    GameObject wallPointGobj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.StartingPoint.GUID);
                    DestroyImmediate(wallPointGobj);
                    RemoveHasRender(wall.StartingPoint.GUID);
                }
                if (wall.EndingPoint != null && GetHasRender(wall.EndingPoint.GUID))
                {
                    GameObject wallPointGobj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.EndingPoint.GUID);
                    DestroyImmediate(wallPointGobj);
                    RemoveHasRender(wall.EndingPoint.GUID);
                }
                List<DoubleFaceAttachment> dlList = wall.GetDoubleFaceAttachments();
                if (dlList != null && dlList.Count > 0)
                {
                    // Attachment flags are cleared even when no object is found, so every
                    // attachment is offered to RenderCurrentRoom again.
                    foreach (DoubleFaceAttachment df in dlList)
                    {
                        GameObject attachmentGObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, df.GUID);
                        if (attachmentGObj != null)
                        {
                            GameObject.DestroyImmediate(attachmentGObj);
                        }
                        RemoveHasRender(df.GUID);
                    }
                }

            }
            // Floor marks come from the whole data context and are not filtered by this room.
            // Marks of other rooms are removed here too, and RenderCurrentRoom offers every
            // unflagged mark for creation again.
            List<RoomFloorMark> frroms = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
            foreach (RoomFloorMark rfMark in frroms)
            {
                GameObject floormarkGobj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, rfMark.GUID);
                if (floormarkGobj != null)
                {
                    GameObject.DestroyImmediate(floormarkGobj);
                }
                RemoveHasRender(rfMark.GUID);
            }
            RenderCurrentRoom(_room);

            current.LeftSanJiaoPrefab.SetActive(false);
            current.RightSanJiaoPrefab.SetActive(false);
        }
    }
    /// <summary>
    /// Creates 2D objects for every part of a room that has no has-render flag, then refreshes wall
    /// size labels and the floor. Floor marks and comments from the whole data context are
    /// processed even when no room is available. Walls, points, new attachments and comments are
    /// flagged before they are built, so repeated calls build each of them once until the flag is
    /// removed.
    /// </summary>
    public void RenderCurrentRoom(GaiaRoom curRoom = null)
    {
        if (curRoom == null)
        {
            // A null argument falls back to getCurRoom(). If that also yields null, only floor
            // marks and comments are handled.
            curRoom = getCurRoom();
        }
        if (curRoom != null)
        {
            ShareMethods.shareMethods.CreateRoomDtoByGaiaRoom(curRoom);
            List<WallMark> wallmarks = drawingEnginee.Result.DataContext.GetWallMarks();
            List<GaiaWall> walls = curRoom.GetWalls();
            foreach (GaiaWall wall in walls)
            {
                if (!GetHasRender(wall.GUID))
                {
                    SetHasRender(wall.GUID);
                    bool isCanSeted = true;
                    if (curRoom.IsClosed)
                    {
                        if (walls.Count - 1 >= 0 && wall == walls[walls.Count - 1])
                        {
                            isCanSeted = false;
                        }
                        else if (walls.Count - 2 >= 0 && wall == walls[walls.Count - 2])
                        {
                            isCanSeted = false;
                        }
                    }
                    // create2DWallGObj reuses whatever get2DWallGObjByName returns for the GUID. A
                    // wall whose flag was cleared while its object survived is laid out again
                    // rather than created twice.
                    create2DWallGObj(wall);
                }
                // Start and end points are checked separately by GUID. A point that another wall
                // of the room already created with the same GUID is not created again.
                if (!GetHasRender(wall.StartingPoint.GUID))
                {
                    SetHasRender(wall.StartingPoint.GUID);

                    createPointGObjByGaiaPoint(wall.StartingPoint);
                }
                if (!GetHasRender(wall.EndingPoint.GUID))
                {
                    SetHasRender(wall.EndingPoint.GUID);
                    createPointGObjByGaiaPoint(wall.EndingPoint);
                }


                List<DoubleFaceAttachment> getDls = wall.GetDoubleFaceAttachments();
                if (getDls != null && getDls.Count > 0)
                {
                    foreach (DoubleFaceAttachment p in getDls)
                    {
                        // New attachment objects are created only when ProviderType is 2. For any
                        // other provider, and for attachments already flagged, the existing object
                        // is looked up by GUID instead.
                        if (!GetHasRender(p.GUID) && ShareMethods.currentProgramData.ProviderType == 2)
                        {
                            SetHasRender(p.GUID);
                            create2DDoubleFaceAttachments(p, wall);
                        }
                        else
                        {
                            GameObject globj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, p.GUID);
                            // For an attachment whose AttachedWallFaceGUID has more than five
                            // characters, the BeginPoint under the object's leftpoint child is
                            // deactivated.
                            if (p.AttachedWallFaceGUID != null && p.AttachedWallFaceGUID.Length > 5)
                            {
                                GameObject leftObj = ShareMethods.GetSubGameObjectBySubName(globj, "leftpoint");
                                GameObject BeginPointObj = ShareMethods.GetSubGameObjectBySubName(leftObj, "BeginPoint");
                                if (BeginPointObj != null)
                                {
                                    BeginPointObj.SetActive(false);
                                }
                            }
                        }

                    }
                }
                //create2DWallMarkGObj
                List<WallMark> wms = wall.GetRoomWallMarks();
                if (wms.Count > 0)
                {
                    foreach (WallMark wm in wms)
                    {
                        if (!GetHasRender(wm.GUID))
                        {
                            CreateWallMarkGobjByWallMark(wm, wall);
                        }
                    }
                }

            }
            // Size labels are adjusted only after every wall exists, because
            // SetWallSizeDisplayStatue looks up each wall object, including the third-last or last
            // wall's Point child.
            SetWallSizeDisplayStatue(curRoom);
            // A closed room gets its floor built. For an open room, any existing floor object is
            // removed with the deferred Destroy.
            if (curRoom.IsClosed)
            {
                createRoom2DFloor(curRoom);
            }
            else
            {
                GameObject floorObj = ShareMethods.GetFloorGObj(curRoom.GUID);
                if (floorObj != null)
                {
                    Destroy(floorObj);
                }
            }
            current.LeftSanJiaoPrefab.SetActive(false);
            current.RightSanJiaoPrefab.SetActive(false);
        }
        //create3DFloorMarkGObj

        List<RoomFloorMark> floorMarks = drawingEnginee.Result.DataContext.GetRoomFloorMarks();
        // Every floor mark in the data context gets a 2D object. The 3D version is added only in
        // 3D mode and only for marks whose room GUID equals the current room's.
        foreach (RoomFloorMark rfm in floorMarks)
        {
            if (!GetHasRender(rfm.GUID))
            {
                CreateFloorMarkGobjByFloorMark(rfm);
                if (ShareMethods.is3D)
                {
                    if (curRoom != null)
                    {
                        if (rfm.Room.GUID == curRoom.GUID)
                        {
                            createFloorMark3DGobjByGaiaRoom(rfm);
                        }
                    }
                }
            }
        }
        //create 2D Comment

        List<GaiaDrawingEnginee.Attachment.Comment> comments = drawingEnginee.Result.DataContext.GetComments();
        foreach (GaiaDrawingEnginee.Attachment.Comment comment in comments)
        {
            if (!GetHasRender(comment.GUID))
            {
                SetHasRender(comment.GUID);
                create2DComment(comment);
            }
        }

        // In 3D mode the room's 3D wall marks are built on every call; this step is not gated by
        // any has-render flag.
        if (curRoom != null && ShareMethods.is3D)
        {
            createWallMark3DGobjByRoom(curRoom, false);
        }
    }

    /// <summary>
    /// Renders each room the engine holds by passing it explicitly to RenderCurrentRoom, so
    /// getCurRoom() is not consulted. Floor marks and comments are checked on each room's pass, but
    /// comments are flagged on creation and so are built only once.
    /// </summary>
    public void RenderAllRoom()
    {
        foreach (GaiaRoom curRoom in drawingEnginee.Result.Rooms)
        {
            if (!curRoom.IsClosed)
            {
                // Any open room sets isDrawRoom to true before it is rendered. Nothing here sets
                // it back to false.
                DrawRoomScript.drawRoomScript.isDrawRoom = true;
            }
            RenderCurrentRoom(curRoom);

        }
        current.LeftSanJiaoPrefab.SetActive(false);
        current.RightSanJiaoPrefab.SetActive(false);
    }
    public void createEntranceDoorGObjByPoint(Vector3 point)
    {
    }
    /// <summary>
    /// Sets the visibility of each wall's size sprite (Sprite_B) and of the wall's "Point" child.
    /// In a closed room only walls marked isSetted show their size, while ProviderType 1 with
    /// basicsProviderType 2 shows it on every wall. In an open room Sprite_B keeps the state
    /// changeWallGObjByGaiaWall gave it, unless that provider rule applies.
    /// </summary>
    public void SetWallSizeDisplayStatue(GaiaRoom _room)
    {
        if (_room != null && _room.GetWalls().Count > 0)
        {
            List<GaiaWall> walls = _room.GetWalls();
            foreach (GaiaWall wall in walls)
            {
                GameObject wallObj = AccurateDrawShareMathods.current.get2DWallGObjByName(wall.GUID);
                if (wallObj != null)
                {
                    GameObject spriteB = wallObj.transform.Find("Sprite_B").gameObject;
                    if (wall.Room.IsClosed)
                    {
                        if (!wall.isSetted)
                        {
                            spriteB.SetActive(false);
                        }
                        else
                        {
                            spriteB.SetActive(true);
                        }
                    }
                    if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2)
                    {
                        spriteB.SetActive(true);
                    }
                }

            }
            // For a closed room with at least three walls, the Point of the third-last wall is
            // hidden. With five walls, that is walls[2].
            if (_room.IsClosed)
            {
                if (walls.Count >= 3)
                {
                    string guid = walls[walls.Count - 3].GUID;
                    GameObject thirdLastWallObj = AccurateDrawShareMathods.current.get2DWallGObjByName(guid);
                    if (thirdLastWallObj != null)
                    {
                        GameObject point = thirdLastWallObj.transform.Find("Point").gameObject;
                        point.SetActive(false);
                    }
                }
            }
            else
            {
                // For an open room the last wall's Point is shown and moved to (length − 5, −10).
                // The wall object sits at its start point and is rotated along its line, so local
                // x runs along the wall: a wall 300 long puts the Point at (295, −10), just short
                // of its end.
                if (walls.Count > 0)
                {
                    GaiaWall wall = walls[walls.Count - 1];
                    if (wall != null)
                    {
                        GameObject lastWallObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.GUID);
                        if (lastWallObj != null)
                        {
                            GameObject lastWallPoint = ShareMethods.GetSubGameObjectBySubName(lastWallObj, "Point");
                            lastWallPoint.SetActive(true);
                            lastWallPoint.transform.localPosition = new Vector2(wall.GetWallRealDistance() - 5, -10);
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// Gets the wall object named by the GUID, or creates it from LinePrefab under the 2D parent
    /// with tag "Wall", then lays it out. Arc walls get their mesh afterwards, which relies on the
    /// position and rotation that changeWallGObjByGaiaWall has just set.
    /// </summary>
    public void create2DWallGObj(GaiaWall wall)
    {
        GameObject wallGObj = AccurateDrawShareMathods.current.get2DWallGObjByName(wall.GUID);
        if (wallGObj == null)
        {
            SetHasRender(wall.GUID);
            wallGObj = NGUITools.AddChild(accurateDraw2DParent, LinePrefab);
            wallGObj.tag = "Wall";
            wallGObj.name = wall.GUID;
        }
        changeWallGObjByGaiaWall(wallGObj, wall);
        if (wall.isArcWall)
        {
            create2DArcWall(wall, wallGObj);
        }

        // When ProviderVersion is 2, ProviderType is 1 and basicsProviderType is 1, the wall's
        // BoxCollider is disabled, so collider hits no longer reach it.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 1)
            {
                wallGObj.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Builds the curved form of an arc wall. GetRadWallWithPointList2D returns curve points in the
    /// wall object's local frame together with width points. The curve points are converted into
    /// the 2D parent's frame and stored on the wall through createArcPoint, and then
    /// DrawWallMeshWith2D builds the mesh from the width points.
    /// </summary>
    private void create2DArcWall(GaiaWall _wall, GameObject wallGobj)
    {
        if (_wall == null && null == wallGobj)
        {
            return;
        }
        Vector3 v1 = _wall.StartingPoint.ToVector3();
        Vector3 v2 = _wall.EndingPoint.ToVector3();
        float distance = Vector3.Distance(v1, v2);
        List<Vector3> WidthPointList = new List<Vector3>();
        // Orientation 1 flips the sign of the depth; a depth of 40 is passed as −40. The
        // orientation itself is also passed to GetRadWallWithPointList2D.
        float arcDepth = _wall.arcDepth;
        if (_wall.arcOrientation == 1)
        {
            arcDepth = -arcDepth;
        }
        List<Vector3> radPointList = DrawCastingBase.drawCastingBase.GetRadWallWithPointList2D(distance, arcDepth, out WidthPointList, _wall.arcOrientation);
        // A temporary child converts each point. Its local position is set in the wall's frame,
        // its world position is read, and InverseTransformPoint of the wall's parent maps that
        // into the parent's frame.
        GameObject arcPointProbe = new GameObject();
        arcPointProbe.transform.parent = wallGobj.transform;
        List<Vector3> arcPoints = new List<Vector3>();
        for (int i = 0; i < radPointList.Count; i++)
        {
            arcPointProbe.transform.localPosition = radPointList[i];
            Vector3 arcPoint = wallGobj.transform.parent.InverseTransformPoint(arcPointProbe.transform.position);
            arcPoints.Add(arcPoint);
        }
        // Destroy is deferred, so the probe remains a child of the wall object until the end of
        // the frame.
        Destroy(arcPointProbe);
        _wall.createArcPoint(arcPoints);
        wallGobj = DrawCastingBase.drawCastingBase.DrawWallMeshWith2D(_wall, wallGobj, WidthPointList);
        // Places the mesh object at the start point, using the same X/Z to x/y mapping, with z set
        // to −8 instead of the 0 given by changeWallGObjByGaiaWall.
        wallGobj.transform.localPosition = new Vector3(v1.x, v1.z, -8);
        if (ShareMethods.currentProgramData.ProviderType == 1)
        {
            if (ShareMethods.currentProgramData.basicsProviderType == 2)
            {
                if (_wall.isArcWall)
                {
                    wallGobj.GetComponent<UnityEngine.Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }
        }

        // Setted arc walls take the default wall colour whatever the provider settings are.
        if (_wall.isSetted)
        {
            wallGobj.GetComponent<UnityEngine.Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
        }
    }
    /// <summary>
    /// Keeps the size label readable by turning it 180° for some wall directions. The line angle
    /// plus 180 matches the rotation given to the wall object. If anglefromLine returns 30, the
    /// value is 210, which lies in [180, 355], so the label is flipped; if it returns 200, the
    /// value is 380 and the label is left as is.
    /// </summary>
    public void setWallNumeAnele(GameObject wallGObj, GaiaWall wall)
    {
        if (wallGObj != null && wall != null)
        {
            Vector2 startPoint = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 endPoint = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startPoint, endPoint);
            GameObject sprite_b = wallGObj.transform.Find("Sprite_B").gameObject;
            UILabel lable = sprite_b.GetComponentInChildren<UILabel>();
            if (lable != null)
            {
                angle = angle + 180;
                if (angle >= 180 && angle <= 355)
                {
                    lable.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
            }
        }
    }
    /// <summary>
    /// Lays out a straight wall from its engine data. The object is placed at the start point and
    /// rotated by the line angle plus 180, so its local x axis runs from start to end. Its width,
    /// collider and label all derive from GetWallRealDistance, while colour and label text depend
    /// on isSetted, whether the room is closed, and the provider type.
    /// </summary>
    private void changeWallGObjByGaiaWall(GameObject wallGObj, GaiaWall wall)
    {
        if (wallGObj != null && wall != null)
        {
            Vector2 startPoint = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 endPoint = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);

            Vector2 startPoint1 = new Vector2(wall.StartingPoint.X * 10, wall.StartingPoint.Z * 10);
            Vector2 endPoint1 = new Vector2(wall.EndingPoint.X * 10, wall.EndingPoint.Z * 10);

            wallGObj.transform.localPosition = new Vector3(startPoint.x, startPoint.y, 0); ;

            float distance = wall.GetWallRealDistance();

            // The width is the truncated length, so a length of 250.7 gives a width of 250.
            wallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distance;

            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(startPoint, endPoint);
            wallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));
            // The collider is 40 high and as long as the truncated length. Its centre sits at half
            // the length because the pivot is at the start point: length 250.7 gives size x 250
            // and centre x 125.35.
            wallGObj.GetComponent<BoxCollider>().size = new Vector3((int)distance, 40, 0);
            wallGObj.GetComponent<BoxCollider>().center = new Vector3(distance / 2.0f, 0, 0);
            setWallNumeAnele(wallGObj, wall);

            List<DoubleFaceAttachment> dfAttachs = wall.GetDoubleFaceAttachments();

            GameObject sprite_b = wallGObj.transform.Find("Sprite_B").gameObject;
            if (sprite_b != null)
            {
                sprite_b.transform.localScale = new Vector3(1, 1, 1);
                sprite_b.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)distance;
                UILabel lable = sprite_b.GetComponentInChildren<UILabel>();
                sprite_b.SetActive(true);
                sprite_b.transform.localScale = new Vector3(1, 1, 1);
                lable.transform.localPosition = new Vector3(distance / 2.0f, 10, 0);
                lable.color = UnityEngine.Color.black;
                lable.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                lable.transform.localPosition = new Vector3(lable.transform.localPosition.x, 10, 0);
                // Lengths under 0.5 hide the size sprite entirely.
                if (distance < 0.5)
                {
                    sprite_b.SetActive(false);
                }
                else
                {
                    if (!wall.isSetted)
                    {
                        // Unset walls show their measured length times ten. The int cast happens
                        // before the multiplication, so 250.7 shows as 2500. In a closed room the
                        // sprite is hidden; in an open room the text turns orange.
                        lable.text = ((int)distance * 10).ToString();
                        if (wall.Room.IsClosed)
                        {
                            sprite_b.SetActive(false);
                        }
                        else
                        {
                            lable.color = new UnityEngine.Color(1, 0.4f, 0);
                        }
                    }
                    else
                    {
                        // Setted walls show their stored displayDistance instead of the measured
                        // length.
                        lable.text = wall.displayDistance.ToString();
                    }
                }

                UITexture wallTexture = wallGObj.transform.GetComponent<UITexture>();
                // Walls stay orange until they are set, and take the default colour once they are.
                if (!wall.isSetted)
                {
                    wallTexture.color = new UnityEngine.Color(1, 0.4f, 0);
                }
                else
                {
                    wallTexture.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
                // ProviderType 1 with basicsProviderType 2 always uses the default colour and
                // keeps the size sprite visible.
                if (ShareMethods.currentProgramData.ProviderType == 1)
                {
                    if (ShareMethods.currentProgramData.basicsProviderType == 2)
                    {
                        wallTexture.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                        sprite_b.SetActive(true);
                    }
                }
                // Any double-face attachment on the wall turns the wall's collider off.
                if (dfAttachs != null && dfAttachs.Count > 0)
                {
                    wallGObj.transform.GetComponent<BoxCollider>().enabled = false;

                }
                // A setted wall with displayDistance 0 is hidden by zero scale instead of
                // deactivation, so the SetActive(true) calls in SetWallSizeDisplayStatue do not
                // reveal it. The next layout resets the scale to 1.
                if (wall.isSetted && wall.displayDistance == 0)
                {
                    sprite_b.transform.localScale = new Vector3(0, 0, 0);
                }
            }
        }
    }
    /// <summary>
    /// Flags the point, then creates it from pointPrefab at the engine X/Z position, named by GUID,
    /// tagged "Point" and inactive. Its size and collider come from PlatformDefaultValue, and the
    /// collider is 15 deep.
    /// </summary>
    private GameObject createPointGObjByGaiaPoint(GaiaPoint point)
    {
        SetHasRender(point.GUID);
        GameObject pointGobj = NGUITools.AddChild(accurateDraw2DParent, DrawRoomScript.drawRoomScript.pointPrefab);

        pointGobj.transform.localPosition = new Vector3(point.X, point.Z, 0);

        pointGobj.name = point.GUID;
        pointGobj.transform.localScale = new Vector3(1, 1, 1);
        pointGobj.tag = "Point";

        pointGobj.SetActive(false);
        pointGobj.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.pointSize;
        pointGobj.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.pointSize;
        BoxCollider boxCollider = pointGobj.transform.GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
        DrawRoomScript.drawRoomScript.set2DPointScale(null, pointGobj);
        return pointGobj;
    }
    /// <summary>
    /// Makes an unnamed, untagged, unflagged point. It takes v3.x and v3.y directly, so the caller
    /// passes 2D coordinates rather than engine X/Z, and the object is left in the prefab's active
    /// state.
    /// </summary>
    public GameObject createPointGObj(Vector3 v3)
    {

        GameObject pointGobj = NGUITools.AddChild(accurateDraw2DParent, DrawRoomScript.drawRoomScript.pointPrefab);

        pointGobj.transform.localPosition = new Vector3(v3.x, v3.y, 0);
        pointGobj.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.pointSize;
        pointGobj.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.pointSize;
        BoxCollider boxCollider = pointGobj.transform.GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15);
        DrawRoomScript.drawRoomScript.set2DPointScale(null, pointGobj);
        return pointGobj;
    }
    /// <summary>
    /// Previews suggested closing points for an open room. Indices 0, 1 and 2 are each tied to a
    /// fixed marker and button pair, and each button position is stored in biheBtnPos1, 2 or 3.
    /// Each marker gets two preview walls: one from the room's last point to the marker, and one
    /// from the marker back to the room's first point.
    /// </summary>
    public void createSuggestionClisingPoints(List<Vector3> SuggestionClosingPoints)
    {
        // Earlier closing previews are cleared before the new ones are drawn.
        clearBiHeGObj();
        if (SuggestionClosingPoints.Count > 0)
        {
            for (int i = 0; i < SuggestionClosingPoints.Count; i++)
            {
                GameObject p = null;
                GameObject btn = null;
                Vector3 point = SuggestionClosingPoints[i];
                if (i == 0)
                {
                    p = biHePoint1;
                    btn = biHeBtn;
                    biheBtnPos1 = new Vector2(point.x, point.z);
                }
                else if (i == 1)
                {
                    p = biHePoint11;
                    btn = biHeBtn1;
                    biheBtnPos2 = new Vector2(point.x, point.z);
                }
                else if (i == 2)
                {
                    p = biHePoint3;
                    btn = biHeBtn3;
                    biheBtnPos3 = new Vector2(point.x, point.z);
                }
                // Engine z becomes local y, and the marker's z is 0.
                p.transform.localPosition = new Vector3(point.x, point.z);
                btn.SetActive(true);
                btn.GetComponentInChildren<UIWidget>().width = PlatformDefaultValue.closeBtnWidth;
                btn.GetComponentInChildren<UIWidget>().height = PlatformDefaultValue.closeBtnHeight;
                btn.transform.localPosition = p.transform.localPosition;
                GaiaPoint lastPoint = current.getCurRoom().GetLastPoint();
                Vector2 toSuggestionStart = new Vector2(lastPoint.ToVector3().x, lastPoint.ToVector3().z);
                Vector2 toSuggestionEnd = new Vector2(p.transform.localPosition.x, p.transform.localPosition.y);
                createClosingWall(toSuggestionStart, toSuggestionEnd);
                Vector2 backToFirstStart = new Vector2(p.transform.localPosition.x, p.transform.localPosition.y);
                Vector2 backToFirstEnd = new Vector2(getCurRoom().FirstProint.ToVector3().x, getCurRoom().FirstProint.ToVector3().z);
                createClosingWall(backToFirstStart, backToFirstEnd);
                Vector2 centerP = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(backToFirstStart, backToFirstEnd);
                // The third suggestion's button is moved from the marker to the midpoint of its
                // wall back to the first point.
                if (i == 2)
                {
                    btn.transform.localPosition = new Vector3(centerP.x, centerP.y);
                }
            }
        }
    }

    /// <summary>
    /// Applies an edited distance from a tapped dimension line to the current double-face
    /// attachment. The change becomes a new start offset on the face or back wall line and is sent
    /// to the engine. On success, the display lengths of the two wall segments beside the
    /// attachment are updated, the old 3D object is removed and everything is cleared and
    /// re-rendered.
    /// </summary>
    public void modified2DDoubleFaceAttachmentPosition(TapMarkLineData markLineData)
    {

        // Integer division turns the display value into engine units, which are one tenth as
        // large; a changedLength of 1234 becomes 123.
        int newLength = markLineData.changedLength / 10;
        string curLineWallGUID = null;
        if (MeasuredOnFaceWall(curDoubleFaceAttachment))
        {
            curLineWallGUID = curDoubleFaceAttachment.AttachedWallFaceGUID;

        }
        else
        {
            curLineWallGUID = curDoubleFaceAttachment.AttachedWallBackGUID;

        }
        // Only negative values are rejected; a toast is shown before anything is changed.
        if (newLength < 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("修改尺寸不能0", 0);
            return;
        }
        bool isInsideWall = false;

        int oldLength = markLineData.curLength;
        int modifiedLength = newLength - oldLength;
        // Windows move along their face wall line, as their lines are drawn and measured there; doors, openings and the other
        // attachments along their back wall line.
        if (MeasuredOnFaceWall(curDoubleFaceAttachment))
        {
            isInsideWall = true;
            // Type 1 lines are measured from the start side, so the offset grows by the
            // difference; type 2 lines are measured from the other side, so it shrinks. With
            // offset 100, curLength 50 and changedLength 800, the difference is 80 − 50 = 30,
            // giving 130 for type 1 and 70 for type 2.
            if (markLineData.type == 1)
            {
                modifiedLength = curDoubleFaceAttachment.OffsetOfFaceWallLineStartingPoint + modifiedLength;
            }
            else if (markLineData.type == 2)
            {
                modifiedLength = curDoubleFaceAttachment.OffsetOfFaceWallLineStartingPoint - modifiedLength;
            }

        }
        else
        {
            if (markLineData.type == 1)
            {
                modifiedLength = curDoubleFaceAttachment.OffsetOfBackWallLineStartingPoint + modifiedLength;
            }
            else if (markLineData.type == 2)
            {
                modifiedLength = curDoubleFaceAttachment.OffsetOfBackWallLineStartingPoint - modifiedLength;
            }

        }
        // isInsideWall is true only when the attachment is measured on its face wall line, and it
        // is passed to the engine with the new offset.
        CommonActionResult result = current.drawingEnginee.UpdateDoubleFaceAttachmentOffsetOfStartingPoint(curDoubleFaceAttachment, modifiedLength, isInsideWall);
        // If the engine refuses the new offset, nothing is redrawn and the display lengths stay as they were.
        if (!result.IsSuccess)
        {
            return;
        }
        if (markLineData.type == 1)
        {

            // The edited segment takes changedLength, and the opposite segment takes the rest of
            // the wall's display length minus the attachment's length times ten. A 3000 wall with
            // 800 edited and a length-90 attachment leaves 3000 − 800 − 900 = 1300. Type 2 does
            // the same with _wall1 and _wall2 swapped.
            ShareMethods.setWallDisplayLength(curTapObj.name + "_wall1", current.curTapMarkingLineData.changedLength);
            int curWallLength = ShareMethods.getWallDisplayLengt(curLineWallGUID);
            int lastWallLength = curWallLength - current.curTapMarkingLineData.changedLength - ((Specification2)curDoubleFaceAttachment.Specification).Length * 10;
            ShareMethods.setWallDisplayLength(curTapObj.name + "_wall2", lastWallLength);
        }
        else if (markLineData.type == 2)
        {

            ShareMethods.setWallDisplayLength(curTapObj.name + "_wall2", current.curTapMarkingLineData.changedLength);
            int curWallLength = ShareMethods.getWallDisplayLengt(curLineWallGUID);
            int lastWallLength = curWallLength - current.curTapMarkingLineData.changedLength - ((Specification2)curDoubleFaceAttachment.Specification).Length * 10;
            ShareMethods.setWallDisplayLength(curTapObj.name + "_wall1", lastWallLength);

        }
        // The object named GUID + "_3D" is destroyed immediately, so it is already gone when
        // ClearAllAndRenderRoom(true) runs.
        GameObject _objName = GameObject.Find(curDoubleFaceAttachment.GUID + "_3D");
        if (_objName != null)
        {
            DestroyImmediate(_objName);
        }
        ClearAllAndRenderRoom(true);
    }

}
