/*
 * Switches the drawing into the 3D view for one chosen room or for every room. A chain of guards
 * checks the drawing state first; each failing guard logs, shows a toast and returns before any
 * state is changed. For provider type 1 it resolves a single target room, stores its GUID in
 * ShareMethods.currentClickRoomGUID and in cur3DDisplayRoom, and skips clearing if that room is
 * already displayed. Unused products are cleared for the target room, or for every room when there
 * is no target. It then gathers the 3D products, resets per-run collections and hands the rest to
 * the AccurateDrawGo3DByAsynchronous coroutine.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DrawRoomScript: MonoBehaviour
{
    /// <summary>
    /// Passes null for both the product-ID list and the room to clearDontUsedProByIDs.
    /// AccurateDrawGo3D instead passes one room's removable IDs together with that room's RoomDto.
    /// </summary>
    void Clear3DHome()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Clear3DHome");
        ShareMethods.shareMethods.clearDontUsedProByIDs(null, null);
    }

    /// <summary>
    /// 精准定位3d模型
    /// </summary>
    void AccurateDrawGo3D()
    {
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D  begin");
        // The guards run in a fixed order and the first one that fails decides the toast. An empty
        // room list stops here, so the later Rooms[0] access always has an element.
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间");
            return;
        }
        if (facsimileStart)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 正在设置临摹底图");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置临摹底图");
            return;
        }
        // A true isDrawRoom gets the same message as an empty room list, so the toast alone does
        // not tell these two cases apart.
        if (isDrawRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间");
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 正在设置组合");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置组合");
            return;
        }
        // This flag is true when at least one room is still open; a single open
        // room blocks the switch.
        bool hasOpenRoom = false;
        // The loop stops at the first room whose IsClosed is false; later rooms are not checked.
        foreach (GaiaDrawingEnginee.GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!gaiaRoom.IsClosed)
            {
                hasOpenRoom = true;
                break;
            }
        }
        if (hasOpenRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 请先闭合房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间");
            return; 
        }
        GaiaDrawingEnginee.GaiaRoom accurateRoom = null;
        // This stays true unless provider type 1 finds that the selected room is already the
        // displayed one. Every other path, including provider type 2, clears products below.
        bool isClear3DDisplayRoom = true;
        // Because the earlier guard returns on an empty list, this condition is always true when
        // it is reached.
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 如果房间总数大于一个，并且没有选中一间房间进入3d，则提示需选中一间");
            if (ShareMethods.currentProgramData.ProviderType == 1)
            {
                #region 3df
                // Provider type 1 needs a definite room: with several rooms and no selection it
                // stops. A null or empty selection GUID, or one matching no room, also stops.
                if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count > 1 && string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 需选中一间房间");
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("需选中一间房间");
                    return;
                }
                else
                {
                    // With exactly one room, that room is taken whatever the stored selection is.
                    // Its GUID overwrites currentClickRoomGUID, so the display check below and
                    // later callers see it as selected.
                    if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count == 1)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 1");
                        ShareMethods.currentClickRoomGUID = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0].GUID;
                        accurateRoom = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0];
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 2");
                        // GUIDs are compared by string equality and the first match wins. A stale
                        // GUID matches nothing and leads to the toast below.
                        foreach (GaiaDrawingEnginee.GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                        {
                            if (gaiaRoom.GUID == ShareMethods.currentClickRoomGUID)
                            {
                                accurateRoom = gaiaRoom;
                                break;
                            }
                        }
                        if (accurateRoom == null)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 需选中一间房间");
                            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("需选中一间房间");
                            return;
                        }
                    }

                    if (accurateRoom != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 3");
                        List<RoomPointDto> roomPoints = new List<RoomPointDto>();
                        // Each point maps X to x and the engine's Z to y, which gives a 2D outline
                        // of the room on the floor plane.
                        for (int i = 0; i < accurateRoom.GetPoints().Count; i++)
                        {
                            GaiaDrawingEnginee.GaiaPoint gaiaPoint = accurateRoom.GetPoints()[i];
                            RoomPointDto roomPoint = new RoomPointDto();
                            roomPoint.gUID = gaiaPoint.GUID;
                            roomPoint.x = gaiaPoint.X;
                            roomPoint.y = gaiaPoint.Z;
                            roomPoints.Add(roomPoint);
                        }
                    }

                    // Example: cur3DDisplayRoom "A" with selection "A" turns clearing off.
                    // Selection "B" records "B" and keeps clearing on. A null value is treated as
                    // a first entry and also records the selection.
                    if (AccurateDrawCreateGObj.current.cur3DDisplayRoom != null)
                    {
                        if (AccurateDrawCreateGObj.current.cur3DDisplayRoom == ShareMethods.currentClickRoomGUID)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 4");
                            isClear3DDisplayRoom = false;
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 4 2");
                            AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 4 3");
                        AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
                    }
                }
                #endregion
            }
            else if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                // Provider type 2 needs no selection. A matching GUID sets the target room, and no
                // match leaves accurateRoom null. Any other provider type also leaves it null, so
                // all rooms are processed below.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 5");
                if (ShareMethods.currentClickRoomGUID != null && ShareMethods.currentClickRoomGUID != string.Empty)
                {
                    foreach (GaiaDrawingEnginee.GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                    {
                        if (gaiaRoom.GUID == ShareMethods.currentClickRoomGUID)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 5 1");
                            accurateRoom = gaiaRoom;
                            break;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);
        // The loading indicator is turned on before the synchronous clearing and product
        // collection, which can take time.
        CUserInterface.fnSetLoading("1");
        if (isClear3DDisplayRoom)
        {
            ShareMethods.shareMethods.AddLogStrMessage("Go3D isClear3DDisplayRoom");
            // Global 2D cleanup runs first, then the per-room cleanup that follows.
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            if (accurateRoom != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 7");
                RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(accurateRoom.GUID);
                // The target room's RoomDto is passed to Set3DGObjRendered before that room's
                // removable products are cleared.
                Set3DGObjRendered(roomDto);
                ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomDto), roomDto);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 8");
                // With no target room, each room's RoomDto and removable product IDs are fetched
                // and cleared in turn.
                foreach (GaiaDrawingEnginee.GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                {
                    RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
                    ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomDto), roomDto);
                }
            }
        }
        ShareMethods.clearNullWallObject();
        // accurateRoom may be null here, in the same cases that took the all-rooms branch above.
        ShareMethods.shareMethods.getNy3DAllProducts(accurateRoom);
        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
        // These collections are emptied before the coroutine starts, so entries from an earlier
        // switch do not carry over into this one.
        Go3DIsCreateDoorWin.Clear();
        dontRenderRoom.Clear();
        // The coroutine runs over later frames, so the "end" log below is written before the 3D
        // loading has finished.
        StartCoroutine(AccurateDrawGo3DByAsynchronous(accurateRoom, false));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D end");
    }
}
