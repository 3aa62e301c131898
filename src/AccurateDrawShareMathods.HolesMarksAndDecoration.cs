/*
 * Adds holes, wall marks and notes to the 2D floor plan through the drawing engine, and switches a
 * finished plan into decoration mode. The add methods share one path: a world drop point is
 * converted into the local space of the 2D parent and projected onto the hit wall's segment. The
 * distance from the wall's start point then becomes the offset passed to the engine. When the
 * engine succeeds, the affected rooms are redrawn and the GameObjects of walls and marks the
 * engine removed are destroyed. State is shared through AccurateDrawCreateGObj.current,
 * ShareMethods.currentProgramData and the addMarkByDataNum counter, which is raised only on
 * success. CanEnterDeco checks the plan, and the EnterDecoration coroutine saves it, converts it,
 * reloads it and rebuilds it under a new GUID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee.ActionResults;

using System;
using LitJson;
public partial class AccurateDrawShareMathods : MonoBehaviour
{
    //添加模型
    public void  add2Dhole(AddMarkData markData,Vector3 dropPoint, GameObject wall)
    {
        // A drop counts only if it hit a GameObject tagged "Wall". fnDragMarkDontAdd(true) tells
        // the UI the drag added nothing, and false lets it go on.
        if (wall == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (wall.CompareTag("Wall"))
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }
        }

       

        // Holes are refused while forced wall-length mode is on or while the current room is not
        // closed, and the drag is reported as not added.
        GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
        if (current.isForceSetwalllength || !curRoom.IsClosed)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }



        GaiaWall TheCurrentSelectionOfWall = null;
        // The wall GameObject's name is matched against the GaiaWall GUIDs to find the engine wall
        // behind it.
        getTheCurrentSelectionOfWall(wall, out TheCurrentSelectionOfWall);
      
        List<DoubleFaceAttachment> doubleFaceAttachments = TheCurrentSelectionOfWall.GetDoubleFaceAttachments();
        // A wall that already has any door, window or hole gets no further hole. This return does
        // not call fnDragMarkDontAdd.
        if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
        {
            return;
        }
        // The drop point is converted into the 2D parent's local space. Wall points live in the
        // same plane, with their x,z mapping to x,y here.
        Vector3 theDropPointOfTheAccuarteDrawWorld2DCamera = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(dropPoint);

        int wallWidth = 0;
        // The wall's on-screen width comes from its UIWidget. A longer hole is shrunk and centred
        // on the wall. Example: width 80 and length 120 give length 70, placed 40 from the start
        // (80/2). Width 300 gives length 260, placed 150 from the start.
        wallWidth = wall.GetComponent<UITexture>().GetComponent<UIWidget>().width;
        if (markData.Length > wallWidth)
        {
            if (wallWidth < 100)
            {
                markData.Length = wallWidth - 10;
                theDropPointOfTheAccuarteDrawWorld2DCamera = Vector3.MoveTowards(TheCurrentSelectionOfWall.StartingPoint.ToVector3(), TheCurrentSelectionOfWall.EndingPoint.ToVector3(), wallWidth / 2);
                // MoveTowards works in the wall's x,z plane, so x and z are repacked into x,y to
                // match the 2D local space.
                theDropPointOfTheAccuarteDrawWorld2DCamera = new Vector3(theDropPointOfTheAccuarteDrawWorld2DCamera.x,theDropPointOfTheAccuarteDrawWorld2DCamera.z);
            }
            else if (wallWidth >= 100)
            {
                markData.Length = wallWidth - 40;
                theDropPointOfTheAccuarteDrawWorld2DCamera = Vector3.MoveTowards(TheCurrentSelectionOfWall.StartingPoint.ToVector3(), TheCurrentSelectionOfWall.EndingPoint.ToVector3(), wallWidth / 2);
                theDropPointOfTheAccuarteDrawWorld2DCamera = new Vector3(theDropPointOfTheAccuarteDrawWorld2DCamera.x, theDropPointOfTheAccuarteDrawWorld2DCamera.z);
            }
        }

        // The specification is built after any shrinking, so the engine receives the adjusted
        // length.
        Specification3 HoleSpecification = new Specification3
        {
           Length = markData.Length,
           Width = markData.Width,
           Height = markData.Height
        };

       
        // The drop point is projected onto the wall segment with a snap distance of 40. The
        // projected point is used whether or not isAdsorb is set, and its distance from the wall
        // start becomes the hole's offset along the wall.
        bool isAdsorb = false;
        int distanceadsorb = 40;
        Vector2 theCalculateTheProjectedPoint = Vector2.zero;
        
        Vector2 theDropPoint = new Vector2(theDropPointOfTheAccuarteDrawWorld2DCamera.x, theDropPointOfTheAccuarteDrawWorld2DCamera.y);
        Vector2 theStartingPoint = new Vector2(TheCurrentSelectionOfWall.StartingPoint.ToVector3().x, TheCurrentSelectionOfWall.StartingPoint.ToVector3().z);
        Vector2 theEndingPoint = new Vector2(TheCurrentSelectionOfWall.EndingPoint.ToVector3().x, TheCurrentSelectionOfWall.EndingPoint.ToVector3().z);

        DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(theStartingPoint, theEndingPoint, theDropPoint, distanceadsorb, out theCalculateTheProjectedPoint, out isAdsorb);
        float distancebetw1point2 = Vector2.Distance(theStartingPoint, theCalculateTheProjectedPoint);


        // A temporary hole prefab, placed at the projected point and rotated to the wall angle
        // plus 180, serves only as a measuring tool. Its child "closingfalngpoint" is moved
        // Width+10 along local y and read back in parent space. That gives a probe point just past
        // the hole's depth.
        GameObject HoleGameObject = NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawHolePrefab);
        HoleGameObject.transform.localPosition = new Vector3(theCalculateTheProjectedPoint.x, theCalculateTheProjectedPoint.y, 0);
        float holeAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(theStartingPoint, theEndingPoint);
        HoleGameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180 + holeAngle));

        GameObject HoleCloseGameObject = ShareMethods.GetSubGameObjectBySubName(HoleGameObject, "closingfalngpoint");
        Vector2 HoleCloseGameObject_2DtoWolrd = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(HoleCloseGameObject.transform.position);
        Vector3 HoleCloseGameObject_2DtoWolrd3 = new Vector3(HoleCloseGameObject_2DtoWolrd.x, 0, HoleCloseGameObject_2DtoWolrd.y);

        HoleCloseGameObject.transform.localPosition = new Vector3(0, HoleSpecification.Width + 10, 0);
        Vector2 HoleCloseGameObject_2DtoWolrd2 = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(HoleCloseGameObject.transform.position);

        // Destroy takes effect at frame end, but every value needed from the prefab has already
        // been read.
        Destroy(HoleGameObject);
       


        GaiaWall holeIntersectionWall = null;
        Vector3 holeIntersectionPoint = Vector3.zero;
        // This checks whether the line from the projected point to the probe point meets another
        // wall. If it does, the hole is created through both walls as one double-face attachment.
        checkDoubleFaceAttachmentFaceInFaceWall(TheCurrentSelectionOfWall, theCalculateTheProjectedPoint, HoleCloseGameObject_2DtoWolrd2, out holeIntersectionWall, out holeIntersectionPoint);
        if (holeIntersectionWall != null)
        {

            Vector2 holeIntersectionWall_Startpoint = new Vector2(holeIntersectionWall.StartingPoint.ToVector3().x, holeIntersectionWall.StartingPoint.ToVector3().z);
            // The offset on the facing wall is measured from that wall's own start point and
            // truncated to int, like the offset on the selected wall.
            float holeIntersectionPoint_distancebetw1point2 = Vector2.Distance(holeIntersectionWall_Startpoint, holeIntersectionPoint);


            // The facing wall's 2D object is fetched before the engine call so it can be released
            // together with the selected wall's object afterwards.
            GameObject wall2DObj = current.get2DWallGObjByName(holeIntersectionWall.GUID);

            // The engine receives the facing wall first and the selected wall second, with their
            // offsets in the same order. On failure nothing is counted, rendered or destroyed.
            ManagerDoubleFaceAttachment AddDoubleFaceAttachment_status1 = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(holeIntersectionWall, TheCurrentSelectionOfWall, AttachmentType.OtherHole, HoleSpecification, (int)holeIntersectionPoint_distancebetw1point2, (int)distancebetw1point2, 0);
            if (!AddDoubleFaceAttachment_status1.IsSuccess)
            {
                return;
            }
            addMarkByDataNum++;
            // Several affected walls can belong to one room, so room GUIDs are collected and each
            // room is rendered only once.
            List<string> theCurGUIDRoom_list = new List<string>();
            foreach (GaiaWall item in AddDoubleFaceAttachment_status1.AffactedWalls)
            {
                if (!theCurGUIDRoom_list.Contains(item.Room.GUID))
                {
                    theCurGUIDRoom_list.Add(item.Room.GUID);
                    AccurateDrawCreateGObj.current.RenderCurrentRoom(item.Room);
                }
            }

            //删除墙饰
            foreach (string deleteWallMarkGUID in AddDoubleFaceAttachment_status1.deleteWallMarkGUIDs)
            {
                // 2D wall marks the engine deleted are found under the 2D parent by their GUID
                // name and removed immediately with DestroyImmediate. Their 3D counterparts, named
                // GUID plus "_3DWallMark", are destroyed at frame end.
                GameObject wallmarkChildObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, deleteWallMarkGUID);
                if (wallmarkChildObj != null)
                    DestroyImmediate(wallmarkChildObj);

                GameObject wallMark3d = GameObject.Find(deleteWallMarkGUID + "_3DWallMark");
                if (wallMark3d != null)
                {
                    Destroy(wallMark3d);
                }
            }


            foreach (string deleteWallGUID in AddDoubleFaceAttachment_status1.deleteWallGUIDs)
            {
                // The 2D objects of walls the engine deleted are destroyed and also passed to
                // destoryWallGObj.
                GameObject wallGameObj = current.get2DWallGObjByName(deleteWallGUID);
                Destroy(wallGameObj);
                destoryWallGObj(wallGameObj);
            }

            // After the rooms are re-rendered, the old GameObjects of both the selected wall and
            // the facing wall are released.
            destoryWallGObj(wall);
            destoryWallGObj(wall2DObj);

        }
        else
        {
            // Single-wall case: the hole sits at the projected offset from the wall start. The
            // cleanup matches the double-wall path, but only the selected wall's object is
            // released.
            ManagerDoubleFaceAttachment AddDoubleFaceAttachment_status = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment(TheCurrentSelectionOfWall, AttachmentType.OtherHole, HoleSpecification, (int)distancebetw1point2, 0, false);
            if (!AddDoubleFaceAttachment_status.IsSuccess)
            {
                return;
            }
            addMarkByDataNum++;
            List<string> theCurGUIDRoom_list = new List<string>();
            foreach (GaiaWall item in AddDoubleFaceAttachment_status.AffactedWalls)
            {
                if (!theCurGUIDRoom_list.Contains(item.Room.GUID))
                {
                    theCurGUIDRoom_list.Add(item.Room.GUID);
                    AccurateDrawCreateGObj.current.RenderCurrentRoom(item.Room);
                }
            }

            //删除墙饰
            foreach (string deleteWallMarkGUID in AddDoubleFaceAttachment_status.deleteWallMarkGUIDs)
            {
                GameObject wallmarkChildObj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, deleteWallMarkGUID);
                if (wallmarkChildObj != null)
                    DestroyImmediate(wallmarkChildObj);

                GameObject wallMark3d = GameObject.Find(deleteWallMarkGUID + "_3DWallMark");
                if (wallMark3d != null)
                {
                    Destroy(wallMark3d);
                }
            }


            foreach (string deleteWallGUID in AddDoubleFaceAttachment_status.deleteWallGUIDs)
            {
                GameObject wallGameObj = current.get2DWallGObjByName(deleteWallGUID);
                Destroy(wallGameObj);
                destoryWallGObj(wallGameObj);
            }

            destoryWallGObj(wall);
        }
        
   
    }


    /// <summary>
    /// Scans the engine's walls in a straight line and returns the first whose GUID equals the
    /// GameObject's name, or null when none matches.
    /// </summary>
    public void getTheCurrentSelectionOfWall(GameObject wall, out GaiaWall _getwall)
    {
        GaiaWall getWall = null;
        List<GaiaWall> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        GaiaWall wallItemGaiaRoom = null;
        foreach(GaiaWall walldata in rooms)
        {
            if(walldata.GUID == wall.name)
            {
                getWall = walldata;
                break;
            }
        }

        _getwall = getWall;
        
    }

    //添加备注
    public void addComment(AddMarkData markData, Vector3 dropPoint)
    {
        // The note belongs to the current room and starts with fixed text. Its anchor is the drop
        // point, and its text position is 100 units further along z.
        GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
        // The drop point comes from the raycast in the world; the note keeps it in the plan.
        dropPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(dropPoint);
        ManagerCommentResult comment = AccurateDrawCreateGObj.current.drawingEnginee.AddComment(curRoom, "点击添加备注内容，点击添加备注内容，点击添加备注内容，点击添加备注内容", new Vector3(dropPoint.x, dropPoint.y, dropPoint.z + 100), dropPoint);
        // Only a successful engine call triggers a redraw, via RenderCurrentRoom(null).
        if (!comment.IsSuccess)
        {
            return;
        }
        AccurateDrawCreateGObj.current.RenderCurrentRoom(null);



    }

    public  void addWallMark(AddMarkData markData, Vector3 dropPoint,GameObject hitGobj)
    {
        bool isPolePeerType = false;

        if (hitGobj == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            if (hitGobj.CompareTag("Wall"))
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }
        }




        GaiaWall hitWall = null;
    
        // Wall marks use the same convention as holes: the hit object's name is the wall GUID, and
        // the lookup returns null when no wall matches.
        hitWall = current.GetGaiaWallByWallGUID(hitGobj.transform.name);
            
        // A wall carrying any door, window or hole refuses wall marks, and the drag is reported as
        // not added.
        if (hitWall.GetDoubleFaceAttachments().Count > 0 && hitWall.GetDoubleFaceAttachments() != null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
            
            

        Specification3 WallMarkSpec = new Specification3
        {
            Height = markData.Height,
            Width = markData.Width,
            Length = markData.Length
        };
        if (isPolePeerType)
        {
            if (hitGobj.name.Split('_').Length > 0)
            {
                GaiaRoom curGaiaRoom = GetGaiaRoomByRoomGUID(hitGobj.name.Split('_')[0]);

                if (curGaiaRoom != null)
                {

                    var status = AccurateDrawCreateGObj.current.drawingEnginee.AddBeam(curGaiaRoom, dropPoint* ShareMethods.exceptNum, WallMarkSpec);
                    if (!status.IsSuccess)
                    {
                        return;
                    }
                    AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(curGaiaRoom, false);

                }



            }

        }
        else
        {
            WallMarkType wallMarkType = WallMarkType.AirconditionerHole;
            // markData.Name is compared with a fixed set of names, each mapped to one
            // WallMarkType. Any name not listed keeps the default, AirconditionerHole.
            switch (markData.Name)
            {
                case "壁挂炉":
                    wallMarkType = WallMarkType.GasBoiler;
                    break;
                case "开关":
                    wallMarkType = WallMarkType.Switch;
                    break;
                case "空调孔":
                    wallMarkType = WallMarkType.AirconditionerHole;
                    break;
                case "暖气片":
                    wallMarkType = WallMarkType.Radiator;
                    break;
                case "强电箱":
                    wallMarkType = WallMarkType.StrongElecticBox;
                    break;
                case "燃气表":
                    wallMarkType = WallMarkType.GasMeter;
                    break;
                case "弱电箱":
                    wallMarkType = WallMarkType.WeakElecticBox;
                    break;
                case "三孔":
                    wallMarkType = WallMarkType.ThreeHole;
                    break;
                case "水表":
                    wallMarkType = WallMarkType.WaterMeter;
                    break;
                case "网口":
                    wallMarkType = WallMarkType.NetworkPort;
                    break;
                case "五孔":
                    wallMarkType = WallMarkType.FiveHole;
                    break;
                case "有线":
                    wallMarkType = WallMarkType.WiredTelevision;
                    break;
                case "房梁":
                    wallMarkType = WallMarkType.HouseBeam;
                   
                    break;
                case "墙柱":
                    wallMarkType =  WallMarkType.WallPole;
                    break;
                case "烟道":
                    wallMarkType = WallMarkType.SmokeExhause;
                    break;
            }


            //计算 2d上的墙饰显示
            Vector3 hitObjSpriteRendererDrop = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(dropPoint);
            // The drop point moves into 2D local space, and z is dropped so it can be projected in
            // the plan.
            hitObjSpriteRendererDrop = new Vector2(hitObjSpriteRendererDrop.x, hitObjSpriteRendererDrop.y);

            // The RoomDto is looked up by the wall's GUID and later supplies the room height.
            RoomDto roomdto = ShareMethods.GetRoomDtoDataByGUID(hitWall.GUID);
            Vector2 wallpointa = new Vector2(hitWall.StartingPoint.ToVector3().x, hitWall.StartingPoint.ToVector3().z);
            Vector2 wallpointb = new Vector2(hitWall.EndingPoint.ToVector3().x, hitWall.EndingPoint.ToVector3().z);
            bool isAdsorb = false;
            int distanceadsorb = 40;

            Vector2 theCalculateTheProjectedPoint = Vector2.zero;
            Vector2 theDropPoint = new Vector2(hitObjSpriteRendererDrop.x, hitObjSpriteRendererDrop.y);
            // The projection uses the same 40-unit snap as holes. distancelength is the full wall
            // length, and calculateDistancelength is the projection's offset from the start.
            DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(wallpointa, wallpointb, theDropPoint, distanceadsorb, out theCalculateTheProjectedPoint, out isAdsorb);
            float distancelength = Vector2.Distance(hitWall.StartingPoint.ToVector2(), hitWall.EndingPoint.ToVector2());
            float calculateDistancelength = Vector2.Distance(wallpointa, theCalculateTheProjectedPoint);
            Vector3 V3Final = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), calculateDistancelength);



            // The mark's centre is clamped to stay at least Length/2 from each end, with integer
            // division. Example: on a 300 wall, a mark of length 60 projected at 10 is centred at
            // 30, and one projected at 290 is centred at 270.
            if (calculateDistancelength <= WallMarkSpec.Length / 2)
            {
                V3Final = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), WallMarkSpec.Length / 2);
            }
            else
            {
                if (calculateDistancelength > distancelength - WallMarkSpec.Length / 2)
                {
                    V3Final = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), distancelength - WallMarkSpec.Length / 2);
                }
            }

            GaiaWall adjoiningWall = null;

            // A mark counts as a pedestal when its projection lies within 10+Length/2 of the
            // nearer end. isBegin records whether that end is the start. With length 60, a
            // projection within 40 of the start gives isBegin true. Exactly equal distances match
            // neither branch.
            float distance = Vector2.Distance(theCalculateTheProjectedPoint, new Vector2(hitWall.StartingPoint.ToVector3().x, hitWall.StartingPoint.ToVector3().z));
            float distanceToEnd = Vector2.Distance(theCalculateTheProjectedPoint, new Vector2(hitWall.EndingPoint.ToVector3().x, hitWall.EndingPoint.ToVector3().z));
            bool isPedestal = false;
            bool isRight = false;
            bool isBegin = false;
            if (distance > distanceToEnd && distanceToEnd <= 10 + WallMarkSpec.Length / 2)
            {
                isPedestal = true;
                isBegin = false;
            }
            else if (distance < distanceToEnd && distance <= 10 + WallMarkSpec.Length / 2)
            {
                isPedestal = true;
                isBegin = true;
            }
            if (isPedestal)
            {
                //2d渲染出墙饰 计算墙饰的旋转角度和位置，是否能够形成直角 计算该墙饰镜像位置
                AccurateDrawCreateGObj.current.JudgeWhetherTheTwoWallsAreRightAngles(hitWall, theCalculateTheProjectedPoint, out adjoiningWall, out isRight);
                // The corner check fills adjoiningWall and isRight. Only a right-angle corner
                // keeps the adjoining wall; otherwise it is cleared and the mark is added to
                // hitWall alone.
                if (isRight)
                {
                    // A temporary 2D prefab acts as a measuring tool. It is placed at the clamped
                    // centre (wall x,z become plan x,y) and rotated to the wall. Its child is
                    // moved -Width/2 along local y, so the read-back point lies half the mark's
                    // width off the wall line.
                    GameObject hole2DGameObject = NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.WallMark_2DPrefab);
                    hole2DGameObject.transform.localPosition = new Vector3(V3Final.x, V3Final.z, 0);
                    float holeAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallpointa, wallpointb);
                    hole2DGameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180 + holeAngle));
                    GameObject hole2DGameObjectclosingfalngpoint = ShareMethods.GetSubGameObjectBySubName(hole2DGameObject, "closingfalngpoint");
                    hole2DGameObjectclosingfalngpoint.transform.localPosition = new Vector3(0, -WallMarkSpec.Width / 2, 0);
                    Vector2 HoleCloseGameObject_2DtoWolrd = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(hole2DGameObjectclosingfalngpoint.transform.position);
                    Destroy(hole2DGameObject);

                    //新墙饰的2D位置
                    bool isExituintyPoint = false;
                    // The perpendicular foot of that point on the adjoining wall is tested. If it
                    // exists, the centre is set exactly Length/2 from the corner end, choosing the
                    // start or end by isBegin. Otherwise the adjoining wall is dropped.
                    Vector2 newWallMark2DPos = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(adjoiningWall.StartingPoint.ToVector2(), adjoiningWall.EndingPoint.ToVector2(), new Vector2(HoleCloseGameObject_2DtoWolrd.x, HoleCloseGameObject_2DtoWolrd.y), out isExituintyPoint);
                    if (isExituintyPoint)
                    {
                        //新墙饰的3D位置
                        if (isBegin)
                        {
                            V3Final = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), WallMarkSpec.Length / 2);
                        }
                        else
                        {
                            V3Final = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), distancelength - WallMarkSpec.Length / 2);
                        }

                    }
                    else
                    {
                        adjoiningWall = null;
                    }
                }
                else
                {
                    adjoiningWall = null;
                }
            }

            // The vertical centre depends on the type. A wall pole or flue spans the room
            // height×100 and is centred at half of it. A beam hangs from the ceiling, so with
            // height 2.8 and beam height 40 its centre is 280−20=260. Any other mark sits with its
            // bottom at markData.Margin.
            if (wallMarkType == WallMarkType.WallPole || wallMarkType == WallMarkType.SmokeExhause)
            {
                WallMarkSpec.Height = (int)(ShareMethods.returnRoomHeight(roomdto) * 100);
                V3Final = new Vector3(V3Final.x, WallMarkSpec.Height / 2, V3Final.z);
            }
            else if (wallMarkType == WallMarkType.HouseBeam)
            {
                V3Final = new Vector3(V3Final.x, ShareMethods.returnRoomHeight(roomdto) * 100 - WallMarkSpec.Height / 2, V3Final.z);
            }
            else
            {
                V3Final = new Vector3(V3Final.x, markData.Margin + WallMarkSpec.Height / 2, V3Final.z);
            }

            if (hitWall != null)
            {
                // The scene is cleared before the engine call and re-rendered afterwards; on
                // failure the error is shown and the room is rendered again as it was.
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);

                // The engine receives the clamped 3D centre, the specification and the adjoining
                // wall, or null when there is none.
                var status = AccurateDrawCreateGObj.current.drawingEnginee.AddWallMark(hitWall, wallMarkType, V3Final, WallMarkSpec, adjoiningWall);
                if (!status.IsSuccess)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(status.ErrorMessage);
                    AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                   

                    return;
                }
                addMarkByDataNum++;
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                // For wall poles and flues only, the hit wall's GameObject is released after
                // success, since the room has already been re-rendered.
                if (wallMarkType == WallMarkType.WallPole || wallMarkType == WallMarkType.SmokeExhause)
                {
                    destoryWallGObj(hitGobj);
                }

            }
        }     
    }

 
    /// <summary>
    /// Linear scan of the engine's walls by GUID. Returns the first match, or null.
    /// </summary>
    public GaiaWall  GetGaiaWallByWallGUID(string guid)
    {
        List<GaiaWall> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        GaiaWall wallItemGaiaRoom = null;
        foreach (GaiaWall wall in rooms)
        {
            if (wall.GUID == guid)
            {
                wallItemGaiaRoom = wall;
                break;
            }
        }
        return wallItemGaiaRoom;
    }

    /// <summary>
    /// Searches Result.Rooms by GUID and returns the first match, or null.
    /// </summary>
    public GaiaRoom GetGaiaRoomByRoomGUID(string guid)
    {
        GaiaRoom gaiaRoom = null;
        foreach(GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if(room.GUID == guid)
            {
                gaiaRoom = room;
                break;
            }
        }
        return gaiaRoom;
    }

    //到3D进行装修时，查看空间是否存在，空间是否没有闭合
    public void CanEnterDeco()
    {
        // Two checks must pass before the decoration prompt appears: at least one room must exist,
        // and every room must be closed. Each failure shows its own toast.
        List<GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
        if (rooms.Count <= 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间");
            return;

        }


        bool isAllClosed = true;
        foreach (GaiaRoom item in rooms)
        {
            if (!item.IsClosed)
            {
                isAllClosed = false;
                break;
            }
        }

        if (!isAllClosed)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间");
            return;
        }

        CSencesController.Instance.fnShowEnterDecoAlert();




    }

    /// <summary>
    /// The saved plan JSON is written before the engine conversion runs, so the save reflects the
    /// plan as drawn. The converted engine state then becomes the program data under a new id and
    /// GUID.
    /// </summary>
    public IEnumerator EnterDecoration(string newHouseID)
    {
        // 2d一些墙没有显示的数据进行处理，例如充
        AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();     //处理2D图门附着墙的数据
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();  //处理3d墙的标记
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint();

        // DisplayType is reset and the loading indicator shown before the long work starts.
        ShareMethods.currentProgramData.DisplayType = 0;

        CUserInterface.fnSetLoading("1");
        // For each engine room, the products chosen by getRemoveProductIDsByRoom are cleared from
        // its RoomDto before saving.
        foreach (GaiaRoom gaiaroom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            RoomDto roomdto = ShareMethods.GetRoomDtoDataByGUID(gaiaroom.GUID);
            ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomdto), roomdto);
        }
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SaveProgramDataToJson(true));

        // The scene is cleared without re-rendering before the conversion. A failed conversion
        // only shows its message, and the coroutine carries on with the engine's current state.
        AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);
        CommonActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.EnterDecorationChangeWallColumnAndflue();
        if (!result.IsSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage);
        }
        // The engine is serialized with ToString into the program data. weakupDrawingEnginee then
        // reloads the engine from that same string.
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();



        DrawRoomScript.drawRoomScript.ChangeCurDataGUID(ShareMethods.currentProgramData, true);

        AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);



        // newHouseID must parse as an int; otherwise int.Parse throws and the coroutine stops
        // after the save has already happened.
        ShareMethods.currentProgramData.id = int.Parse(newHouseID);
        // A fresh layout GUID is generated, and every group product is re-pointed at it.
        ShareMethods.currentProgramData.gUID = System.Guid.NewGuid().ToString();
        foreach (HouseGroupProduct groupProduct in ShareMethods.currentProgramData.groupProductList)
        {
            groupProduct.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        }

        // The engine and 2D undo/redo histories are emptied, and the UI receives JSON that
        // disables both buttons.
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        ShareMethods.currentProgramData.solutionTextures.Clear();


        UndoRedoDisplayStatusData undoRedoDisplayStatusData = new UndoRedoDisplayStatusData
        {
            canUndo = false,
            canRedo = false
        };

        string stringvalue = JsonMapper.ToJson(undoRedoDisplayStatusData);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(stringvalue);

        // If the 3D view is active, it returns to 2D before the scene is rebuilt from the engine
        // data.
        if (ShareMethods.is3D)
        {
            CHouse3D.cHouse3D.Back2D(true);
        }
        ShareMethods.currentProgramData.ProviderType = 1;
        CreateRoomWallDoorWinHoleByGaiaData(null);
        // After the rebuild, one frame is allowed to finish before 2D undo recording is enabled
        // and all rooms are rendered.
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.isRecordHave2D = true;


        AccurateDrawCreateGObj.current.RenderAllRoom();


        // Rebuilds the 2D doors, windows and holes. Walls with DeleteStatus 1 are skipped. A GUID
        // listed on more than one wall is handled once. Only items marked isGaiaDefault get 2D
        // objects, built from the engine attachment with that GUID.
        List<string> doorWinIsRenderGUID = new List<string>();
        for (int indexwall = 0; indexwall < ShareMethods.currentProgramData.WallList.Count; indexwall++)
        {
            var wallList = ShareMethods.currentProgramData.WallList[indexwall];
            if (wallList.DeleteStatus == 1)
                continue;
           
            GaiaWall hitWall = current.GetGaiaWallByWallGUID(wallList.gUID);
            if (hitWall != null)
            {
                if (wallList.WallDoorList != null && wallList.WallDoorList.Count > 0)
                {
                    for(int index = 0; index < wallList.WallDoorList.Count; index++)
                    {
                        if (wallList.WallDoorList[index].DeleteStatus == 1 || doorWinIsRenderGUID.Contains(wallList.WallDoorList[index].gUID))
                            continue;
                        doorWinIsRenderGUID.Add(wallList.WallDoorList[index].gUID);

                        if (wallList.WallDoorList[index].isGaiaDefault)
                        {
                            DoubleFaceAttachment doubleFaceAttachment = current.GetDoubleFaceAttachmentByGUID(wallList.WallDoorList[index].gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(doubleFaceAttachment, hitWall);
                        }
                    }
                }

                if (wallList.WallWindowList != null && wallList.WallWindowList.Count > 0)
                {
                    for (int index = 0; index < wallList.WallWindowList.Count; index++)
                    {
                        if (wallList.WallWindowList[index].DeleteStatus == 1 || doorWinIsRenderGUID.Contains(wallList.WallWindowList[index].gUID))
                            continue;
                        doorWinIsRenderGUID.Add(wallList.WallWindowList[index].gUID);

                        if (wallList.WallWindowList[index].isGaiaDefault)
                        {
                            DoubleFaceAttachment doubleFaceAttachment = current.GetDoubleFaceAttachmentByGUID(wallList.WallWindowList[index].gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(doubleFaceAttachment, hitWall);
                        }
                    }
                }

                if (wallList.WallHoleList != null && wallList.WallHoleList.Count > 0)
                {
                    for (int index = 0; index < wallList.WallHoleList.Count; index++)
                    {
                        if (wallList.WallHoleList[index].DeleteStatus == 1 || doorWinIsRenderGUID.Contains(wallList.WallHoleList[index].gUID))
                            continue;
                        doorWinIsRenderGUID.Add(wallList.WallHoleList[index].gUID);

                        if (wallList.WallHoleList[index].isGaiaDefault)
                        {
                            DoubleFaceAttachment doubleFaceAttachment = current.GetDoubleFaceAttachmentByGUID(wallList.WallHoleList[index].gUID);
                            AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(doubleFaceAttachment, hitWall);
                        }
                    }
                }
            }
        }

        // Final cleanup, then the layout JSON write is started as a separate coroutine that is not
        // awaited, and the room data is handed to DrawHouseV2SenseController.
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint();
        StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
    }
}
