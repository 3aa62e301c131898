/*
 * Builds and rebuilds the Unity 3D objects for attachments that sit on the face side and/or back
 * side of a wall. createDoubleFaceAttachment3DGobjByRoom walks the drawing engine's double-face
 * attachment list and destroys whatever object is already rendered for each one. It finds those
 * objects by the GUID + "_3D" naming and tracks them with the
 * GetHasRender3D/SetHasRender3D/RemoveHasRender3D flags, then rebuilds through the
 * DoubleFaceAttachment overload only when the attachment touches one of the room's walls. Both
 * create overloads place a prefab by walking along the host wall line by a stored offset and
 * divide plan coordinates by ShareMethods.exceptNum. They scale by real size over prefab size,
 * turn the object by the negated wall angle and parent it under the wall's 3D object. The DTO
 * overload first tries to reuse a child of the wall object whose name contains the GUID.
 */
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawCreateGObj : MonoBehaviour {

    /// <summary>
    /// Passing null skips the room test, so every attachment in the drawing is torn down and
    /// rebuilt.
    /// </summary>
    public void createDoubleFaceAttachment3DGobjByRoom(GaiaRoom _curRoom)
    {
        // Stays empty when no room is given; in that case the room test below is not reached.
        List<GaiaWall> curRoomWall = new List<GaiaWall>();
        if (_curRoom != null)
        {
            curRoomWall = _curRoom.GetWalls();
        }

        // A null or empty list skips the loop, and only createLwin3DGobj runs.
        List<DoubleFaceAttachment> doubleAttachments = current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        if (doubleAttachments != null && doubleAttachments.Count > 0)
        {
            foreach (DoubleFaceAttachment attachment in doubleAttachments)
            {
                // An attachment belongs to the room when either its face wall or its back wall is
                // one of the room's walls; one side alone is enough, and the back-wall test can
                // only set the flag, never clear it.
                bool isWithinRoom = false;

                if (_curRoom != null)
                {
                    if (attachment.AttachedWallFaceGUID != null)
                    {
                        // 获取构件所属墙体
                        GaiaWall faceWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);
                        // A GUID whose wall is not among the room's walls leaves the flag as it
                        // was.
                        if (curRoomWall.Contains(faceWall))
                        {
                            isWithinRoom = true;
                        }
                    }
                    if (attachment.AttachedWallBackGUID != null)
                    {
                        // 获取构图所属墙体
                        GaiaWall backWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallBackGUID);
                        if (curRoomWall.Contains(backWall))
                        {
                            isWithinRoom = true;
                        }
                    }
                }
                else if (_curRoom == null)
                {
                    // Without a room, every attachment counts as inside.
                    isWithinRoom = true;
                }

                // 判断是否已经添加
                if (GetHasRender3D(attachment.GUID))
                {
                    // An attachment that is already rendered is torn down first and its flag
                    // cleared, so an in-room attachment is rebuilt from current data on each call
                    // instead of keeping an older object.
                    RemoveHasRender3D(attachment.GUID);
                    GameObject delete3DWin = GameObject.Find(attachment.GUID + "_3D");
                    Destroy(delete3DWin);

                    // These suffixes must match the names set by
                    // create3DDoubleFaceAttachment(DoubleFaceAttachment) for the three-segment
                    // type; the plain _3D lookup would miss them.
                    if (attachment.Type == AttachmentType.AT_有线障碍物)
                    {
                        // 三段需要单独删除
                        GameObject deletePart3DObj = GameObject.Find(attachment.GUID + "_3D1");
                        Destroy(deletePart3DObj);
                        deletePart3DObj = GameObject.Find(attachment.GUID + "_3D2");
                        Destroy(deletePart3DObj);
                        deletePart3DObj = GameObject.Find(attachment.GUID + "_3D3");
                        Destroy(deletePart3DObj);
                    }
                }

                if (isWithinRoom)
                {
                    // The flag is set before the object is built, so a later call finds it and
                    // removes the object first.
                    if (!GetHasRender3D(attachment.GUID))
                    {
                        SetHasRender3D(attachment.GUID);
                        create3DDoubleFaceAttachment(attachment);
                    }
                }
                else
                {
                    // Out-of-room attachments are cleared whether or not they were rendered;
                    // GameObject.Find returns null when no object carries the name.
                    RemoveHasRender3D(attachment.GUID);
                    GameObject delete3DWin = GameObject.Find(attachment.GUID + "_3D");
                    Destroy(delete3DWin);

                    if (attachment.Type == AttachmentType.AT_有线障碍物)
                    {
                        // 三段需要单独删除
                        GameObject deletePart3DObj = GameObject.Find(attachment.GUID + "_3D1");
                        Destroy(deletePart3DObj);
                        deletePart3DObj = GameObject.Find(attachment.GUID + "_3D2");
                        Destroy(deletePart3DObj);
                        deletePart3DObj = GameObject.Find(attachment.GUID + "_3D3");
                        Destroy(deletePart3DObj);
                    }
                }
            }
        }

        // Runs on every call, even when there are no attachments.
        createLwin3DGobj();
    }

    /// <summary>
    /// Uses only one DTO, picking the first non-null one in door, window, hole order; with all
    /// three null it does nothing.
    /// </summary>
    public void create3DDoubleFaceAttachment(RoomWallDoorDto doorDto, RoomWallWindowDto winDto, RoomWallHoleDto holeDto)
    {
        if (doorDto == null && winDto == null && holeDto == null) return;

        RoomWallDto hostWallData = null;
        float distanceFromStart = 0.0f;
        string guid = string.Empty;
        string doorProductID = string.Empty;
        float marginFloor = 0.0f;
        string FlipStatus = string.Empty;
        string realSize = string.Empty;
        ProduceSortList mySortList = ProduceSortList.defaultMenID;

        // Defaults are the door values; each branch overwrites them, and on new objects they end
        // up in FurnitureInfo3D.myType and the Furniture_XNT tag (1 door tag, 2 window tag, 3 hole
        // tag).
        int fitTagType = 1;
        string colliderTag = "3DDefaultDoorTag";

        // True means no existing 3D object was found for this GUID and one is built here. False
        // means a child of the wall object is reused and the collider and info setup at the end is
        // skipped.
        bool isHasInstance3DObj = true;     //物品实例是否存在
        GameObject my3D = null;

        if (doorDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 1 ");
            // The face-side wall GUID wins; a GUID of five characters or fewer counts as absent,
            // and then the back wall and its own offset are used. If neither qualifies,
            // hostWallData stays null and the object is destroyed further down.
            if (doorDto.wallGUID != null && doorDto.wallGUID.Length > 5)
            {
                hostWallData = ShareMethods.GetWallDataByGUID(doorDto.wallGUID);
                distanceFromStart = (float)doorDto.distanceFromStart;
            }
            else if (doorDto.backWallGUID != null && doorDto.backWallGUID.Length > 5)
            {
                hostWallData = ShareMethods.GetWallDataByGUID(doorDto.backWallGUID);
                distanceFromStart = (float)doorDto.backWallDistanceFromStart;
            }
            guid = doorDto.gUID;
            doorProductID = doorDto.doorProductID;
            marginFloor = (float)doorDto.marginFloor;
            FlipStatus = doorDto.FlipStatus;
            realSize = doorDto.realSize;
            mySortList = ProduceSortList.defaultMenID;

            fitTagType = 1;
            colliderTag = "3DDefaultDoorTag";

            // Scans the direct children of the wall's 3D object for a name containing the GUID; an
            // object named "abc_3D" matches GUID "abc". The first match is reused.
            GameObject my3D_pod_wall = ShareMethods.GetWall3DGObj(hostWallData);
            if (my3D_pod_wall != null)
            {
                for (int i = 0; i < my3D_pod_wall.transform.childCount; i++)
                {
                    GameObject childObj = my3D_pod_wall.transform.GetChild(i).gameObject;
                    if (childObj != null && childObj.name.Contains(guid))
                    {
                        isHasInstance3DObj = false;
                        my3D = childObj;
                        break;
                    }
                }

            }
            if (isHasInstance3DObj)
            {
                // A new object is an empty root with the instantiated prefab as its only child,
                // which the GetChild(0) search for Furniture_XNT at the end relies on.
                my3D = new GameObject();
                my3D.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                my3D.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                GameObject fur = Instantiate(my3DDoorPrefab);//创建门实体prefab 
                fur.transform.parent = my3D.transform;
                fur.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else if (winDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 2 ");
            // Same steps as the door branch, but with the window prefab, the window sort id and
            // tag type 2.
            if (winDto.wallGUID != null && winDto.wallGUID.Length > 5)
            {
                hostWallData = ShareMethods.GetWallDataByGUID(winDto.wallGUID);
                distanceFromStart = (float)winDto.distanceFromStart;
            }
            else if (winDto.backWallGUID != null && winDto.backWallGUID.Length > 5)
            {
                hostWallData = ShareMethods.GetWallDataByGUID(winDto.backWallGUID);
                distanceFromStart = (float)winDto.backWallDistanceFromStart;
            }
            guid = winDto.gUID;
            doorProductID = winDto.doorProductID;
            marginFloor = (float)winDto.marginFloor;
            FlipStatus = winDto.FlipStatus;
            realSize = winDto.realSize;
            mySortList = ProduceSortList.defaultChuangID;

            fitTagType = 2;
            colliderTag = "3DDefaultWinTag";

            GameObject my3D_pod_wall = ShareMethods.GetWall3DGObj(hostWallData);
            if (my3D_pod_wall != null)
            {
                for (int i = 0; i < my3D_pod_wall.transform.childCount; i++)
                {
                    GameObject childObj = my3D_pod_wall.transform.GetChild(i).gameObject;
                    if (childObj != null && childObj.name.Contains(guid))
                    {
                        isHasInstance3DObj = false;
                        my3D = childObj;
                        break;
                    }
                }

            }
            if (isHasInstance3DObj)
            {
                my3D = new GameObject();
                my3D.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                my3D.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                GameObject fur = Instantiate(my3DwinPingkaiChuangPrefab);//创建窗户实体prefab 
                fur.transform.parent = my3D.transform;
                fur.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }
        else if (holeDto != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 2 ");
            // Same steps again, with my3DPassPrefab, the wall-hole sort id and tag type 3.
            if (holeDto.wallGUID != null && holeDto.wallGUID.Length > 5)
            {
                hostWallData = ShareMethods.GetWallDataByGUID(holeDto.wallGUID);
                distanceFromStart = (float)holeDto.distanceFromStart;
            }
            else if (holeDto.backWallGUID != null && holeDto.backWallGUID.Length > 5)
            {
                hostWallData = ShareMethods.GetWallDataByGUID(holeDto.backWallGUID);
                distanceFromStart = (float)holeDto.backWallDistanceFromStart;
            }
            guid = holeDto.gUID;
            doorProductID = holeDto.doorProductID;
            marginFloor = (float)holeDto.marginFloor;
            FlipStatus = holeDto.FlipStatus;
            realSize = holeDto.realSize;
            mySortList = ProduceSortList.defaultWallHole;

            fitTagType = 3;
            colliderTag = "3DDefaultYaKouTag";

            GameObject my3D_pod_wall = ShareMethods.GetWall3DGObj(hostWallData);
            if (my3D_pod_wall != null)
            {
                for (int i = 0; i < my3D_pod_wall.transform.childCount; i++)
                {
                    GameObject childObj = my3D_pod_wall.transform.GetChild(i).gameObject;
                    if (childObj != null && childObj.name.Contains(guid))
                    {
                        isHasInstance3DObj = false;
                        my3D = childObj;
                        break;
                    }
                }

            }
            if (isHasInstance3DObj)
            {
                my3D = new GameObject();
                my3D.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                my3D.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                GameObject fur = Instantiate(my3DPassPrefab);//创建窗户实体prefab 
                fur.transform.parent = my3D.transform;
                fur.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            }
        }

        // The rotation and scale reset also applies to a reused object before both are computed
        // again below.
        my3D.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));//欧拉角熟悉
        my3D.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Height uses the same exceptNum divisor as the plan x and z below, so vertical and
        // horizontal distances share one scale.
        float my3Dy = marginFloor / ShareMethods.exceptNum;//剩余位置距离地面的高度

        RoomPointDto startPoint = null;
        RoomPointDto endPoint = null;
        // If hostWallData is null or its end points cannot be resolved, the else branch at the end
        // destroys the object.
        ShareMethods.GetWallBeginAndEndPoint(hostWallData, out startPoint, out endPoint);
        if (startPoint != null && endPoint != null)
        {
            Vector2 hostWallStartV2 = new Vector2((float)startPoint.x, (float)startPoint.y);
            Vector2 hostWallEndV2 = new Vector2((float)endPoint.x, (float)endPoint.y);
            float angleR = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(hostWallStartV2, hostWallEndV2);

            // realSize is read as three '_'-separated numbers; "900_240_2100" gives my3Dx 900,
            // my3DZ 240, my3Dw 2100. A part that fails to parse stays 0, and fewer than three
            // parts throws on indexing.
            string[] all = realSize.Split('_');
            float my3Dx = 0.0f;
            float my3DZ = 0.0f;
            float my3Dw = 0.0f;
            float.TryParse(all[0], out my3Dx);
            float.TryParse(all[1], out my3DZ);
            float.TryParse(all[2], out my3Dw);

            if (winDto != null)
            {
                // Windows map part one over length×10 to local X, part three over height×10 to Y,
                // and part two over width×10 to Z. If my3DwinPingkaiChuangLength were 90, a first
                // part of 900 gives X scale 900/900 = 1.
                float scaleZ = my3Dx / (my3DwinPingkaiChuangLength * 10);
                float scaleX = my3Dw / (my3DwinPingkaiChuangHeight * 10);
                float scaleY = my3DZ / (my3DwinPingkaiChuangWidth * 10);
                my3D.transform.localScale = new Vector3(scaleZ, scaleX, scaleY);

            }
            else
            {
                // Doors and holes both scale against the door prefab's dimensions, using the same
                // part-to-axis mapping as windows.
                float scaleX = my3Dx / (my3DDoorLength * 10);
                float scaleY = my3Dw / (my3DDoorHeight * 10);
                float scaleZ = my3DZ / (my3DDoorWidth * 10);
                my3D.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);//攻取单门宽度换算
            }

            // MoveTowards walks from the start toward the end and stops at the end. A wall from
            // (0,0) to (3000,0) with distance 1200 gives (1200,0); with 5000 it gives (3000,0).
            Vector2 newP = Vector2.MoveTowards(hostWallStartV2, hostWallEndV2, (float)distanceFromStart);
            // The name must stay GUID + "_3D" so that the child search above and GameObject.Find
            // in the room method can find it.
            my3D.name = guid + "_3D";
            my3D.transform.localPosition = new Vector3(newP.x / ShareMethods.exceptNum, my3Dy, newP.y / ShareMethods.exceptNum);
            // Only the Y axis turns, so the object stays upright and follows the wall line.
            my3D.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angleR, 0.0f));

            //把创建的门窗墙板挂在父结构上
            GameObject parentWallGobj = ShareMethods.GetWall3DGObjByWallGUID(hostWallData.gUID);
            if (parentWallGobj != null)
            {
                my3D.transform.parent = parentWallGobj.transform;
            }

            // Only newly built objects get the collider and info setup; reused ones keep what they
            // already had.
            if (isHasInstance3DObj)
            {
                //修改实例的Collider，胶囊体包裹整个物品
                ShareMethods.ModificationObjCollider(my3D, false);

                // The prefab must carry a FurnitureInfo3D component somewhere in its hierarchy; if
                // none is found, the next line throws.
                FurnitureInfo3D myinfo = my3D.GetComponentInChildren<FurnitureInfo3D>();
                myinfo.myType = fitTagType;
                myinfo.myProGUID = guid;
                myinfo.myProSort = mySortList;
                myinfo.furniture = my3D;//墙体实例
                myinfo.dtoParms = null;

                myinfo.parentWall = ShareMethods.GetWallGObj(hostWallData);

                // Searches only the direct children of the prefab instance; the first one named
                // Furniture_XNT gets the branch's collider tag.
                for (int i = 0; i < my3D.transform.GetChild(0).childCount; i++)
                {
                    GameObject child = my3D.transform.GetChild(0).GetChild(i).gameObject;

                    if (child.name == "Furniture_XNT")
                    {
                        child.tag = colliderTag;
                        break;
                    }
                }
            }
        }
        else
        {
            // Without wall end points there is nothing to place against, so the object is removed,
            // even when it was a reused child of the wall.
            Destroy(my3D);
        }
    }

    //DoubleFaceAttachment
    public void create3DDoubleFaceAttachment(DoubleFaceAttachment attachment)
    {
        // Builds nothing when neither the face GUID nor the back GUID resolves to a wall in the
        // engine's data.
        if (drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID) == null
            && drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallBackGUID) == null)
        {
            return;
        }

        GameObject my3DAttachment = null;
        GameObject my3DAttachmentS = null;
        GameObject my3DAttachmentZ = null;
        if (attachment == null) return;

        // The type picks the prefab. AT_有线障碍物 instantiates three prefabs that are scaled and
        // placed together.
        if (attachment.Type == AttachmentType.AT_门)
        {
            my3DAttachment = Instantiate(my3DDoorPrefab);//创建门实体prefab 
        }
        else if (attachment.Type == AttachmentType.AT_推拉窗)
        {
            my3DAttachment = Instantiate(my3DwinPingkaiChuangPrefab);//创建窗户实体prefab 
        }
        else if (attachment.Type == AttachmentType.AT_飘窗)
        {
            my3DAttachment = Instantiate(my3DwinPiaoChuangPrefab);//创建窗户实体prefab 
        }
        else if (attachment.Type == AttachmentType.AT_落地窗)
        {
            my3DAttachment = Instantiate(my3DwinluiodiChuangPrefab);//创建窗户实体prefab 
        }
        else if (attachment.Type == AttachmentType.AT_无线障碍物)
        {
            my3DAttachment = Instantiate(my3DPassPrefab);//创建窗户实体prefab 
        }

        //三线窗    
        else if (attachment.Type == AttachmentType.AT_有线障碍物)
        {
            my3DAttachment = Instantiate(my3DwinL1PiaoChuangPrefab);
            my3DAttachmentS = Instantiate(my3DwinL2PiaoChuangPrefab);
            my3DAttachmentZ = Instantiate(my3DwinL3PiaoChuangPrefab);
        }

        my3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));//欧拉角熟悉
        my3DAttachment.transform.localScale = new Vector3(1f, 1f, 1f);

        //三线窗添加volume volSize

        if (attachment.Type == AttachmentType.AT_有线障碍物)
        {
            // Activates all three copies, whatever active state their prefabs were saved with.
            my3DAttachment.SetActive(true);
            my3DAttachmentS.SetActive(true);
            my3DAttachmentZ.SetActive(true);

            // Each segment's scale is a real dimension divided by the matching model dimension
            // stored on current; an LWinBSpecification Width of 600 over an Lwin1Width of 60 gives
            // an X scale of 10. Both specifications must be Specification2, or the casts throw.
            float volSizeX =
                ((Specification2)attachment.LWinBSpecification).Width // 3d尺寸
                / (float)current.Lwin1Width; // 3d模型尺寸
            float volSizeY =
                attachment.Specification.Height
                / (float)current.Lwin1Height;
            float volSizeZ =
                ((Specification2)attachment.LWinBSpecification).Length
                / (float)current.Lwin1Length;

            // The middle segment takes its X from LWinBSpecification's width and its Z from
            // Specification's width, while the third segment takes length and width from
            // Specification and height from LWinBSpecification.
            float volSizeSX =
                ((Specification2)attachment.LWinBSpecification).Width // 3d尺寸
                / (float)current.Lwin2Length; // 3d模型尺寸
            float volSizeSY =
                attachment.Specification.Height
                / (float)current.Lwin2Height;
            float volSizeSZ =
                ((Specification2)attachment.Specification).Width
                / (float)current.Lwin2Width;

            float volSizeZX =
                ((Specification2)attachment.Specification).Length // 3d尺寸
                / (float)current.Lwin3Length; // 3d模型尺寸
            float volSizeZY =
                attachment.LWinBSpecification.Height
                / (float)current.Lwin3Height;
            float volSizeZZ =
                ((Specification2)attachment.Specification).Width
                / (float)current.Lwin3Width;

            my3DAttachment.transform.localScale = new Vector3(volSizeX, volSizeY, volSizeZ);
            my3DAttachmentS.transform.localScale = new Vector3(volSizeSX, volSizeSY, volSizeSZ);
            my3DAttachmentZ.transform.localScale = new Vector3(volSizeZX, volSizeZY, volSizeZZ);

            // All three segments share one anchor: the face wall's end point at HeightFromGround,
            // which must have a value, or .Value throws.
            GaiaWall faceWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(attachment.AttachedWallFaceGUID);
            GaiaPoint newP = faceWall.EndingPoint;

            my3DAttachment.transform.localPosition = new Vector3(newP.ToVector2().x / ShareMethods.exceptNum, attachment.HeightFromGround.Value / ShareMethods.exceptNum, newP.ToVector2().y / ShareMethods.exceptNum);
            my3DAttachmentS.transform.localPosition = new Vector3(newP.ToVector2().x / ShareMethods.exceptNum, attachment.HeightFromGround.Value / ShareMethods.exceptNum, newP.ToVector2().y / ShareMethods.exceptNum);
            my3DAttachmentZ.transform.localPosition = new Vector3(newP.ToVector2().x / ShareMethods.exceptNum, attachment.HeightFromGround.Value / ShareMethods.exceptNum, newP.ToVector2().y / ShareMethods.exceptNum);

            // The angle comes from the wall that GetEndPointWall returns for that end point, not
            // from the face wall, and all three segments get the same rotation.
            Vector2 nextWallStartV2 = new Vector2(newP.GetEndPointWall().StartingPoint.ToVector3().x, newP.GetEndPointWall().StartingPoint.ToVector3().z);
            Vector2 nextWallEndV2 = new Vector2(newP.GetEndPointWall().EndingPoint.ToVector3().x, newP.GetEndPointWall().EndingPoint.ToVector3().z);
            float angleR = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(nextWallStartV2, nextWallEndV2);
            my3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angleR, 0.0f));
            my3DAttachmentS.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angleR, 0.0f));
            my3DAttachmentZ.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angleR, 0.0f));
            // These names are the ones the room method looks up when it deletes the three
            // segments.
            my3DAttachment.name = attachment.GUID + "_3D1";
            my3DAttachmentS.name = attachment.GUID + "_3D2";
            my3DAttachmentZ.name = attachment.GUID + "_3D3";

            //把创建的门窗墙板挂在父结构上
            GameObject parentWallGobj = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
            if (parentWallGobj != null)
            {
                my3DAttachment.transform.parent = parentWallGobj.transform;
                my3DAttachmentS.transform.parent = parentWallGobj.transform;
                my3DAttachmentZ.transform.parent = parentWallGobj.transform;
            }
        }
        else
        {
            // HeightFromGround must have a value; reading .Value on an empty nullable throws.
            float my3DPositionZ = attachment.HeightFromGround.Value / ShareMethods.exceptNum;//放置的高度Z轴，在unity中是Y轴高度值。

            #region Vector3
            //面2D墙体线的门处理 处理过程【1】找到门托管的墙体线";【2】根据门托管的墙体线"算出角度;【3】根据长度和宽度，算出对应Unity模型大小缩放比扩大缩小，与高度限制。
            if (attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID.Length > 0)
            {
                GaiaWall faceWall = drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                Vector2 faceWallStartV2 = new Vector2(faceWall.StartingPoint.ToVector3().x, faceWall.StartingPoint.ToVector3().z);
                Vector2 faceWallEndV2 = new Vector2(faceWall.EndingPoint.ToVector3().x, faceWall.EndingPoint.ToVector3().z);
                float angleR = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(faceWallStartV2, faceWallEndV2);

                // Walks along the wall line in plan coordinates by the face-side offset; an offset
                // longer than the wall clamps to the end point.
                Vector3 my3DsPosition = Vector3.MoveTowards(faceWall.StartingPoint.ToVector3(), faceWall.EndingPoint.ToVector3(), (float)attachment.OffsetOfFaceWallLineStartingPoint);

                // Each window type scales against its own prefab's size fields; every other type,
                // including AT_门 and AT_无线障碍物, uses the door prefab sizes.
                if (attachment.Type == AttachmentType.AT_推拉窗)
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DwinPingkaiChuangLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DwinPingkaiChuangHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DwinPingkaiChuangWidth;//单门宽度比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }
                else if (attachment.Type == AttachmentType.AT_飘窗)
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DwinPiaoChuangLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DwinPiaoChuangHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DwinPiaoChuangWidth;//单门宽度比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }
                else if (attachment.Type == AttachmentType.AT_落地窗)
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DwinLuoDiChuangLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DwinLuoDiChuangHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DwinLuoDiChuangWidth;//单门宽度比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }
                else
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DDoorLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DDoorHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DDoorWidth;//单门宽度比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }

                // Half of this value is moved backwards in the object's own axes after rotation,
                // which shifts it off the wall line by half its width. A width of 240 moves it
                // 120/exceptNum. AT_飘窗 is not shifted and stays on the line.
                float smoveValue = ((Specification2)attachment.Specification).Width / ShareMethods.exceptNum;

                my3DAttachment.name = attachment.GUID + "_3D";
                my3DAttachment.transform.localPosition = new Vector3(my3DsPosition.x / ShareMethods.exceptNum, my3DPositionZ, my3DsPosition.z / ShareMethods.exceptNum);
                my3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angleR, 0.0f));
                if (attachment.Type != AttachmentType.AT_飘窗)
                {
                    my3DAttachment.transform.Translate(Vector3.back * smoveValue / 2);
                }

                // Falls back to the back wall's 3D object when the face wall has none; if both are
                // missing, the object stays at the scene root.
                GameObject my3DParent = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
                if (my3DParent == null)
                {
                    my3DParent = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
                }
                if (my3DParent != null)
                {//把创建的门窗墙板挂在父墙体上
                    my3DAttachment.transform.parent = my3DParent.transform;
                }

            }
            else if (attachment.AttachedWallBackGUID != null && attachment.AttachedWallBackGUID.Length > 0)
            {
                // Mirrors the face-wall branch, but uses the back-side offset and prefers the back
                // wall's 3D object as parent.
                GaiaWall backWall = drawingEnginee.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                Vector2 backWallStartV2 = new Vector2(backWall.StartingPoint.ToVector3().x, backWall.StartingPoint.ToVector3().z);
                Vector2 backWallEndV2 = new Vector2(backWall.EndingPoint.ToVector3().x, backWall.EndingPoint.ToVector3().z);
                float angleR_2 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(backWallStartV2, backWallEndV2);

                Vector3 my3DsPosition = Vector3.MoveTowards(backWall.StartingPoint.ToVector3(), backWall.EndingPoint.ToVector3(), (float)attachment.OffsetOfBackWallLineStartingPoint);

                if (attachment.Type == AttachmentType.AT_推拉窗)
                {
                    // Sliding windows are scaled against the casement prefab sizes, as in the
                    // face-wall branch.
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DwinPingkaiChuangLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DwinPingkaiChuangHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DwinPingkaiChuangWidth;//单门的宽比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }
                else if (attachment.Type == AttachmentType.AT_飘窗)
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DwinPiaoChuangLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DwinPiaoChuangHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DwinPiaoChuangWidth;//单门的宽比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }
                else if (attachment.Type == AttachmentType.AT_落地窗)
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DwinLuoDiChuangLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DwinLuoDiChuangHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DwinLuoDiChuangWidth;//单门的宽比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }
                else
                {
                    float lengthScale = ((Specification2)attachment.Specification).Length / (float)my3DDoorLength;//单门宽度比例值
                    float heightScale = attachment.Specification.Height / (float)my3DDoorHeight;//单门的高比例值
                    float widthScale = ((Specification2)attachment.Specification).Width / (float)my3DDoorWidth;//单门的宽比例值
                    my3DAttachment.transform.localScale = new Vector3(lengthScale, heightScale, widthScale);
                }

                float smoveValue = ((Specification2)attachment.Specification).Width / ShareMethods.exceptNum;

                my3DAttachment.name = attachment.GUID + "_3D";
                my3DAttachment.transform.localPosition = new Vector3(my3DsPosition.x / ShareMethods.exceptNum, my3DPositionZ, my3DsPosition.z / ShareMethods.exceptNum);
                my3DAttachment.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, -angleR_2, 0.0f));
                if (attachment.Type != AttachmentType.AT_飘窗)
                {
                    my3DAttachment.transform.Translate(Vector3.back * smoveValue / 2);
                }
                GameObject my3DParent = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallBackGUID);
                if (my3DParent == null)
                {
                    my3DParent = ShareMethods.GetWall3DGObjByWallGUID(attachment.AttachedWallFaceGUID);
                }
                if (my3DParent != null)
                {//把创建的门窗墙板挂在父墙体上
                    my3DAttachment.transform.parent = my3DParent.transform;
                }

            }

            // Furniture_XNT must be a direct child of the prefab root; Find returns null otherwise
            // and .gameObject throws. For the three-segment type it is looked up on the first
            // segment only.
            GameObject FurnitureXNT = my3DAttachment.transform.Find("Furniture_XNT").gameObject;

            // The added MeshCollider is inactive together with its object, so it takes no part in
            // physics until Furniture_XNT is enabled again.
            FurnitureXNT.AddComponent<MeshCollider>();
            FurnitureXNT.SetActive(false);
            #endregion
        }
    }

}
