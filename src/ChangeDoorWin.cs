/*
 * A Unity component that mirrors, deletes, or confirms new sizes for a door, window or wall hole
 * found by name. It keeps the item's data record, its 2D plan object, its 3D object and its host
 * wall mesh in step. Each operation looks the name up in door, window and hole data, and acts on
 * the first kind that matches in that order. It records an undo entry in 2D or 3D mode as the
 * flags allow, changes the record, then updates the scene objects. A flip state is a two-character
 * code that GetFlipStatus turns into sign multipliers, which are applied to absolute scales. The
 * static instance is set in Awake and cHouse3D is found in Start, so delete and confirm depend on
 * Start having run.
 */
using System.Collections.Generic;
using UnityEngine;
//门窗处理
public class ChangeDoorWin : MonoBehaviour
{
    /// <summary>
    /// The scene's CHouse3D component, used to rebuild a wall mesh around its openings and to
    /// refresh outer walls; it stays null until Start runs.
    /// </summary>
    CHouse3D cHouse3D;
    /// <summary>
    /// Set in Awake, so if more than one instance exists, the last one to wake is the one other
    /// code reaches.
    /// </summary>
    public static ChangeDoorWin changeDoorWin;
    void Awake()
    {
        changeDoorWin = this;
    }
    void Start()
    {
        // Needs a scene object named exactly "CHouse3D" that carries the CHouse3D component.
        cHouse3D = GameObject.Find("CHouse3D").GetComponent<CHouse3D>();
    }
    ///镜像效果
    public void mirror_DoorAndWindow(string MirrorType, string cName, bool isUndoOrRedo, bool isParam)
    {
        ShareMethods.shareMethods.AddLogStrMessage("mirror_DoorAndWindow begin");
        // All three lookups run on the same name, but the branches below only act on the first
        // non-null record in the order door, window, hole.
        RoomWallDoorDto doorData = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto windowData = ShareMethods.searchWindowFromData(cName);
        GameObject door2DGObj = ShareMethods.GetWinAndDoor2DGObj(cName);
        GameObject door3DGObj = ShareMethods.GetWinAndDoor3DGObj(cName);
        RoomWallHoleDto hole_data = ShareMethods.searchHoleFromData(cName);

        // The undo entry is recorded before any FlipStatus or scale changes below. Undo and redo
        // replays pass true, so they do not add entries of their own.
        if (isUndoOrRedo == false)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  11");
            if (ShareMethods.is3D)
            {
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.MirrorDoorOrWin, null, null, null, doorData, windowData, null, null, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MirrorDoorOrWin, null, null, null, null,
                   doorData, windowData, null, null, null,
                    null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }

        // Prefers wallGUID over backWallGUID. It stays empty if no record matched or both GUIDs
        // are null.
        string wallGUID = string.Empty;
        if (doorData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  2");
            if (doorData.wallGUID != null)
            {
                wallGUID = doorData.wallGUID;
            }
            else if (doorData.backWallGUID != null)
            {
                wallGUID = doorData.backWallGUID;
            }
        }
        else if (windowData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  33");
            if (windowData.wallGUID != null)
            {
                wallGUID = windowData.wallGUID;
            }
            else if (windowData.backWallGUID != null)
            {
                wallGUID = windowData.backWallGUID;
            }
        }
        else if (hole_data != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  4");
            if (hole_data.wallGUID != null)
            {
                wallGUID = hole_data.wallGUID;
            }
            else if (hole_data.backWallGUID != null)
            {
                wallGUID = hole_data.backWallGUID;
            }
        }
        if (isParam == false)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  5");
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            RoomDto roomA = null;
            RoomDto roomB = null;
            ShareMethods.Get2DWallMeshInRoom(wallDto, out roomA, out roomB);
            bool isBelongCurRoom = false;
            if (ShareMethods.is3D == true && ShareMethods.currentClickRoomGUID != null && roomA != null && ShareMethods.currentClickRoomGUID.Contains(roomA.gUID))
            {
                isBelongCurRoom = true;
            }
        }

        // A door flips its 2D and 3D objects independently. A window or hole flips its 3D object
        // only when its 2D object exists. In all three cases FlipStatus is stored only when the 2D
        // object exists.
        if (doorData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  6");
            if (door2DGObj != null)
            {
                doorData.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, door2DGObj, false);
            }
            if (door3DGObj != null)
            {
                MirrorOverturnDoorOrWin(MirrorType, door3DGObj, true);
            }
        }
        else if (windowData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  7");
            if (door2DGObj != null)
            {
                windowData.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, door2DGObj, false);
                if (door3DGObj != null)
                {
                    MirrorOverturnDoorOrWin(MirrorType, door3DGObj, true);
                }
            }
        }
        else if (hole_data != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("mirror_DoorAndWindow  8");
            if (door2DGObj != null)
            {
                hole_data.FlipStatus = MirrorType;
                MirrorOverturnDoorOrWin(MirrorType, door2DGObj, false);
                if (door3DGObj != null)
                {
                    MirrorOverturnDoorOrWin(MirrorType, door3DGObj, true);
                }
            }
        }
        // Redraws the 2D wall size labels after the opening has been flipped.
        DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);
        ShareMethods.shareMethods.AddLogStrMessage("mirror_DoorAndWindow end");
    }
    /// <summary>
    /// The sign pair from GetFlipStatus is applied to the absolute scale, so the result depends
    /// only on the code and not on earlier flips. A 2D plan object uses x and y as its plan axes,
    /// while a 3D object uses x and z. Example with "01" (pmx 1, pmz -1): the 3D scale (2, 1, 3)
    /// becomes (2, 1, -3), and the 2D scale (2, 3, 1) becomes (2, -3, 1).
    /// </summary>
    public void MirrorOverturnDoorOrWin(string MirrorValue, GameObject _Obj, bool is3D)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturnDoorOrWin  start");
        int pmx = 1;
        int pmz = 1;
        GetFlipStatus(MirrorValue, out pmx, out pmz);

        if (is3D == false)
        {
            _Obj.transform.localScale = new Vector3(Mathf.Abs(_Obj.transform.localScale.x) * pmx, Mathf.Abs(_Obj.transform.localScale.y) * pmz, Mathf.Abs(_Obj.transform.localScale.z));
        }
        else
        {
            _Obj.transform.localScale = new Vector3(Mathf.Abs(_Obj.transform.localScale.x) * pmx, Mathf.Abs(_Obj.transform.localScale.y), Mathf.Abs(_Obj.transform.localScale.z) * pmz);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturnDoorOrWin  end");
    }
    /// <summary>
    /// The first character of the code sets the x sign and the second sets the z sign, where '1'
    /// means negate. So "10" gives (-1, 1) and "11" gives (-1, -1). Null or any unrecognised string
    /// falls through to (1, 1), leaving the item unflipped.
    /// </summary>
    public void GetFlipStatus(string curFlipStatus, out int pmx, out int pmz)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus  start curFlipStatus=" + curFlipStatus);
        pmx = 1;
        pmz = 1;
        if (curFlipStatus == "01")
        {
            pmx = 1;
            pmz = -1;
        }
        else if (curFlipStatus == "00")
        {
            pmx = 1;
            pmz = 1;
        }
        else if (curFlipStatus == "11")
        {
            pmx = -1;
            pmz = -1;
        }
        else if (curFlipStatus == "10")
        {
            pmx = -1;
            pmz = 1;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetFlipStatus  end");
    }
    //删除门窗
    public void delete_DoorAndWindow(string cName, bool IsRecordDelete)
    {
        ShareMethods.shareMethods.AddLogStrMessage("delete_DoorAndWindow begin");
        RoomWallDoorDto wallDoorData = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto windowDataData = ShareMethods.searchWindowFromData(cName);
        RoomWallHoleDto holeData = ShareMethods.searchHoleFromData(cName);

        // Pass false when replaying undo or redo, so the deletion is not recorded again. In 3D
        // mode the outer walls are refreshed before the entry is stored.
        if (IsRecordDelete == true)
        {
            if (ShareMethods.is3D == true)
            {
                cHouse3D.refreshOuterWall();
                CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.DeleteDoorOrWin, null, null, null, wallDoorData, windowDataData, holeData, null, null);
                DrawWallSizeInfo.current.WeldeFenChooseEnd();
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteDoorOrWin, null, null, null, null,
                    wallDoorData, windowDataData, holeData, null, null,
                     null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  1");
        //设置2D门窗
        GameObject door2DGObj = ShareMethods.GetWinAndDoor2DGObj(cName);
        GameObject door3DGObj = ShareMethods.GetWinAndDoor3DGObj(cName);
        RoomWallDto wallData = null;
        //设置数据
        if (wallDoorData != null && wallDoorData.wallGUID != null && wallDoorData.wallGUID.Length > 5)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  2");
            wallDoorData.DeleteStatus = 1;
            wallData = ShareMethods.GetWallDataByGUID(wallDoorData.wallGUID);
            ShareMethods.shareMethods.removeProToUsed(wallDoorData.doorProductID);
        }
        else if (windowDataData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  3");
            // Only windows also remove a default light, keyed by the window's own gUID.
            ShareMethods.shareMethods.deleteDefaultLightByProGUID(windowDataData.gUID);
            windowDataData.DeleteStatus = 1;
            wallData = ShareMethods.GetWallDataByGUID(windowDataData.wallGUID);
            ShareMethods.shareMethods.removeProToUsed(windowDataData.doorProductID);
        }
        else if (holeData != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  4");
            //洞
            holeData.DeleteStatus = 1;

            wallData = ShareMethods.GetWallDataByGUID(holeData.wallGUID);
            ShareMethods.shareMethods.removeProToUsed(holeData.doorProductID);
        }

        // Scene objects are hidden rather than destroyed.
        if (door2DGObj != null)
        {
            door2DGObj.SetActive(false);
        }

        if (door3DGObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("delete_DoorAndWindow  5");

            // Before the 3D object is hidden, every furniture object listed as overlapping it is
            // recoloured to outColor, together with its children.
            GameObject xnt = CHouse3D_Drag.getXNT(door3DGObj);
            if (xnt != null)
            {
                FurnitureInfo3D fun = xnt.GetComponent<FurnitureInfo3D>();
                if (fun != null)
                {
                    if (fun.currentOverlapFurs != null)
                    {
                        foreach (GameObject furD in fun.currentOverlapFurs)
                        {
                            if (furD != null)
                            {
                                CHouse3D_Drag.setObjectColorWithChild(furD, CHouse3D_Drag.outColor);
                            }
                        }
                    }
                }
            }
            door3DGObj.SetActive(false);
            // Detaching the object from its parent keeps the hidden object out of that parent's
            // hierarchy.
            door3DGObj.transform.parent = null;
        }
        if (wallData != null)
        {
            // Rebuilding the wall mesh from its data lets the wall reflect the opening's new
            // DeleteStatus.
            cHouse3D.CreateWinAndDoorWallMesh(wallData);
        }
        // Ends the 2D drag and refresh cycle so that plan dimensions update after the removal.
        DrawLineTo2D.current.OnDragMoveEnd(1, Vector2.zero);
        ShareMethods.shareMethods.AddLogStrMessage("delete_DoorAndWindow end");
    }
    //修改数值后确认显示
    public void sure_doorAndWindow(Params paramsData, string cName)
    {
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow begin");
        RoomWallDoorDto doorData = ShareMethods.searchDoorFromData(cName);
        RoomWallWindowDto windowData = ShareMethods.searchWindowFromData(cName);
        RoomWallHoleDto holeData = ShareMethods.searchHoleFromData(cName);

        //设置2D门窗
        GameObject door2DGObj = ShareMethods.GetWinAndDoor2DGObj(cName);
        GameObject door3DGObj = ShareMethods.GetWinAndDoor3DGObj(cName);
        RoomWallDto wallData = null;
        List<string> siezlist = new List<string>();
        double marginFloor = 0.0;
        int pmx = 1;
        int pmz = 1;
        if (ShareMethods.is3D == true)
        {
            CHous3D_UndoAndRedo.Instance.fnSertPosAndRotData(UndoOrRedoType.ChangeDoorOrWin, null, null, null, doorData, windowData, holeData, null, null);
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeDoorOrWin, null, null, null, null,
            doorData, windowData, holeData, null, null, null,
            null, null, null,
           null, null, null, null, null, null, null, null, null);
        }
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  1");
        string curDoorProductID = string.Empty;
        string oldSizeStr = string.Empty;
        string curDoorName = "门";
        //设置数据
        if (doorData != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  2");
            // originalSize is an underscore-separated "width_length_height" string. realSize is
            // overwritten only when originalSize splits into exactly three parts.
            string[] _sz = doorData.originalSize.Split('_');
            siezlist = new List<string>(_sz);
            GetFlipStatus(doorData.FlipStatus, out pmx, out pmz);
            if (siezlist.Count == 3)
            {
                doorData.realSize = paramsData.width + "_" + paramsData.length + "_" + paramsData.height;
            }
            // Example: a margin of 900 stores a marginFloor of 90.0.
            doorData.marginFloor = paramsData.margin / 10d;//地面偏移厘米
            marginFloor = doorData.marginFloor;
            wallData = ShareMethods.GetWallDataByGUID(doorData.wallGUID);
            curDoorProductID = doorData.doorProductID;
            // This reads realSize after the update above, so it holds the new size whenever the
            // three-part check passed.
            oldSizeStr = doorData.realSize;
            curDoorName = doorData.name;
        }
        else if (windowData != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  3");
            string[] _sz = windowData.originalSize.Split('_');
            siezlist = new List<string>(_sz);
            GetFlipStatus(windowData.FlipStatus, out pmx, out pmz);
            if (siezlist.Count == 3)
            {
                windowData.realSize = paramsData.width + "_" + paramsData.length + "_" + paramsData.height;
            }
            windowData.marginFloor = paramsData.margin / 10d;//地面偏移厘米
            marginFloor = windowData.marginFloor;
            wallData = ShareMethods.GetWallDataByGUID(windowData.wallGUID);
            curDoorProductID = windowData.doorProductID;
            oldSizeStr = windowData.realSize;
            curDoorName = windowData.name;
        }
        else if (holeData != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  4");
            string[] _sz = holeData.originalSize.Split('_');
            siezlist = new List<string>(_sz);
            GetFlipStatus(holeData.FlipStatus, out pmx, out pmz);
            if (siezlist.Count == 3)
            {
                holeData.realSize = paramsData.width + "_" + paramsData.length + "_" + paramsData.height;
            }
            holeData.marginFloor = paramsData.margin / 10d;//地面偏移厘米
            marginFloor = holeData.marginFloor;
            wallData = ShareMethods.GetWallDataByGUID(holeData.wallGUID);
            curDoorProductID = holeData.doorProductID;
            oldSizeStr = holeData.realSize;
            curDoorName = holeData.name;
        }

        // If no record matched, oldSizeStr is still the empty string, which splits into a single
        // part, so all the scene updates inside are skipped.
        if (oldSizeStr != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow  5");
            string[] _sz = oldSizeStr.Split('_');
            // The size parts are parsed as integers. A part that fails to parse becomes 0.
            if (_sz.Length == 3)
            {
                int _width = 0;
                int.TryParse(_sz[0], out _width);
                int _lenght = 0;
                int.TryParse(_sz[1], out _lenght);
                int _height = 0;
                int.TryParse(_sz[2], out _height);

                int _heightMargin = 0;
                // This value is taken from the second field of originalSize, not from the new
                // size.
                int.TryParse(siezlist[1], out _heightMargin);
                if (door2DGObj != null)
                {
                    Products pro = CSencesController.Instance.fnGetProducts(curDoorProductID);
                    Vector3 curscale = door2DGObj.transform.localScale;
                    // Objects with the default door, window or opening tags get a fixed category
                    // ID chosen by the item's name. Any other name keeps the first value. Other
                    // objects use the CategoryID of their product.
                    if (door2DGObj.CompareTag("2DDefaultDoorTag") || door2DGObj.CompareTag("2DDefaultWinTag") || door2DGObj.CompareTag("2DDefaultYaKouTag"))
                    {
                        int cid = 7305;//入户门 
                        if (curDoorName == "门" || curDoorName == "入户门")
                        {
                            cid = 7305;//入户门 
                        }
                        else if (curDoorName == "推拉门")
                        {
                            cid = 10000;//推拉门
                        }
                        else if (curDoorName == "窗")
                        {
                            cid = 7325;//窗
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(door2DGObj, cid, _width, _heightMargin);
                    }
                    else
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage(door2DGObj, pro.CategoryID, _width, _heightMargin);
                    }
                    // Reapplies the flip signs from the stored FlipStatus to the scale captured
                    // before the plan image was set, and forces z to 1.
                    door2DGObj.transform.localScale = new Vector3(Mathf.Abs(curscale.x) * pmx, Mathf.Abs(curscale.z) * pmz, 1);
                }
                if (door3DGObj != null)
                {
                    if (siezlist.Count == 3)
                    {
                        // The 3D scale is the new size divided by the original size, mapping width
                        // to x, height to y and length to z. Example: an original of
                        // "800_200_2100" and a new size of "900_200_2100" give (1.125·pmx, 1,
                        // 1·pmz).
                        door3DGObj.transform.localScale = new Vector3((float)_width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(siezlist[0]) * pmx, (float)_height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(siezlist[2]), (float)_lenght / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(siezlist[1]) * pmz);
                    }
                    // The floor margin becomes the local y position, divided by
                    // ShareMethods.exceptNum. The x and z positions are kept.
                    door3DGObj.transform.localPosition = new Vector3(door3DGObj.transform.localPosition.x, (float)marginFloor / ShareMethods.exceptNum, door3DGObj.transform.localPosition.z);
                }
            }
            // The wall mesh is rebuilt even when the size string did not have three parts.
            if (wallData != null)
            {
                cHouse3D.CreateWinAndDoorWallMesh(wallData);
            }
        }

        // Refreshes the 2D wall size labels so that they show the changed opening.
        DrawLineTo2D.current.refreshDoorWallSize(Vector2.zero);
        ShareMethods.shareMethods.AddLogStrMessage("sure_doorAndWindow end");
    }
}
