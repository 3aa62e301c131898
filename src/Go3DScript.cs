/*
 * Switches the planner from 2D drawing to the 3D view. Go3DSetDefault flips cameras and shared
 * state and moves gesture input to the 3D house object. Go3DCreateWall and Go3DCreateBoDaXian then
 * build geometry for each live wall and room. Go3DSetShiPinHeight re-applies heights to the items
 * queued per room in willDownloadedShiPin.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Windows.Forms; 

public class Go3DScript : MonoBehaviour
{

    public Go3DScript() 
    { 
    } 


    #region 从2d界面，点击切换为3d界面 设置默认值 
    /// <summary>
    /// When isRelationRoom is true, the camera and state switch is skipped, but the gesture
    /// recognizers are still swapped below.
    /// </summary>
    public static void Go3DSetDefault( bool isRelationRoom )
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault"); 
        if(!isRelationRoom){
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            CSencesController.Instance.fnUserClickMapGoto3D();

                        GlobalObject.camera3D.gameObject.SetActive(true);
                        CHouse2D_API.close2DScript();
                        ShareMethods.open3DScript();
                        ShareMethods.is3D = true;
                        DrawRoomScript.drawRoomScript.EndDrawRoom();
                        DrawRoomScript.drawRoomScript.EndRectDrawRoom();
                        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
                        // The 2D camera now draws into an off-screen texture and is disabled.
                        // Clearing the 3D camera's targetTexture makes it render to the screen.
                        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
                        GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
                        GlobalObject.cameraRoam.SetActive(true);
                        
                        GlobalObject.camera3D.targetTexture = null;  
                        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
                        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
                        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
                        CHouse3D.cHouse3D.CancelDragEnabled_True();
                        CHouse3D.cHouse3D.RefulshWall(false);
 
                        // Emptying the pending dictionary here means Go3DSetShiPinHeight only sees
                        // items queued after this switch.
                        ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault 222");

        // All drag, tap and long-press recognizers on the drawing object are turned off, so 2D
        // editing gestures stop responding in 3D.
        foreach (DragRecognizer d in DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>())
        {
            d.enabled = false;
        }

        foreach (TapRecognizer d in DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>())
        {
            d.enabled = false;
        }

        foreach (LongPressRecognizer l in DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>())
        {
            l.enabled = false;
        }

        // GetComponent returns null when no PinchRecognizer exists, so this line needs the drawing
        // object to carry one.
        DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = false;
        GameObject obj = DrawRoomScript.drawRoomScript.cHouse3D.gameObject;
        // The same gesture types are then enabled on the 3D house object, which takes over input.
        foreach (TapRecognizer d in obj.GetComponents<TapRecognizer>())
        {
            d.enabled = true;
            d.MaxDelayBetweenTaps = 0.3f; //加快手势识别，比较颗粒感
        }

        foreach (DragRecognizer d in obj.GetComponents<DragRecognizer>())
        {
            d.enabled = true;
        }

        foreach (LongPressRecognizer l in obj.GetComponents<LongPressRecognizer>())
        {
            l.enabled = true;
        }

        foreach (PinchRecognizer p in obj.GetComponents<PinchRecognizer>())
        {
            p.enabled = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault  333"); 
    }
    #endregion

    #region 进入3D 开始创建实体墙
    public static void Go3DCreateWall(System.Collections.Generic.List<RoomWallDto> walls)
    { 
        foreach (RoomWallDto wall in walls)
        {
            // Null entries and walls with DeleteStatus 1 produce no 3D geometry.
            if (wall == null || wall.DeleteStatus==1)
            {
                continue;
            } 

            List<Vector2> pUp, pDown;
            RoomPointDto lp, rp;   
            // The vertex list comes back as the return value, and the upper and lower outlines
            // come back through out parameters. Create3DWall consumes all three.
            List<Vector2> vecs = ShareMethods.GetWallVertexs(wall, out pUp, out pDown, out lp, out rp);


            CHouse3D.cHouse3D.Create3DWall(wall,vecs,pUp,pDown,true); 
        }
    }


    public static void Go3DCreateBoDaXian(List<RoomDto> rooms)
    {
        foreach (RoomDto room in rooms)
        {
            // Rooms are filtered the same way as walls: null or DeleteStatus 1 is skipped.
            if (room == null || room.DeleteStatus==1)
            {
                continue;
            }
            DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(room, true);  
        }
    }


    public static void Go3DSetShiPinHeight()
    {
        // Nothing is logged or refreshed when the dictionary is null or empty.
        if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
        {

            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
            // Each key names a room, and its queued value is passed together with that key.
            foreach (string room in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[room], room);
            }
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
        }
    }


    #endregion


} 
