/*
 * Builds cloud-render DTOs for one room's walls and for the doors, windows, L-shaped windows and
 * holes on them, reading positions, scales and rotations from the live Unity scene objects found
 * by GUID-derived names. GetWallWindowList and GetWallHoleList each take a wall's openings,
 * briefly detach each opening's 3D object from its parent so its local transform values equal
 * world values, copy those values into a CloudRenderProductDto appended to the caller's list, and
 * then re-attach it. SetCloudRenderResultWallData adds the room's own walls and also walls listed
 * by no other live room; for the latter it closes the wall ends with fill walls from
 * AddCloudRenderResultFillWall. Sizes, flags and product data come from ShareMethods,
 * CSencesController and AccurateDrawShareMathods. Any temporary Translate on a scene object is
 * undone in the same block.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Appends one DTO per live opening on _roomWall to wallWindowList, which the caller owns;
    /// nothing is cleared first. It then appends a second DTO for the other leg of each L-window
    /// attached to this wall's last Gaia wall. Openings whose 3D object cannot be found still have
    /// their ids and sizes parsed but are not added.
    /// </summary>
    private void GetWallWindowList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallWindowList, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallWindowList start");
        // Room outline in plan coordinates, scaled down by exceptNum. It is built once and reused
        // by every opening for the inside/outside test on the outer-face probe point. Points whose
        // data is missing are skipped, so the polygon can have fewer vertices than PointGUIDList
        // has entries.
        List<Vector2> cplistTemp = new List<Vector2>();
        foreach (string pointguid in _room.PointGUIDList)
        {
            RoomPointDto point = ShareMethods.GetPointDataByGUID(pointguid);
            if (point == null)
            {
                continue;
            }
            Vector2 p = new Vector2((float)point.x / exceptNum, (float)point.y / exceptNum);
            cplistTemp.Add(p);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallWindowList 1");
        foreach (RoomWallWindowDto wall_window in _roomWall.WallWindowList)
        {
            // Null and deleted (DeleteStatus 1) openings produce no DTO.
            if (wall_window == null || wall_window.DeleteStatus == 1)
            {
                continue;
            }
            GameObject gameObject3D = ShareMethods.GetProduct3DGObj(wall_window.gUID);
            GameObject gameObject3DParent = null;
            // The object is chosen in this order: an L-window uses its "_3D3" object, even when it
            // is also a Gaia default; other Gaia default models use "_3D"; everything else keeps
            // the product object from GetProduct3DGObj.
            if (wall_window.CurWinType == AttachmentType.Lwin)
            {
                gameObject3D = GameObject.Find(wall_window.gUID + "_3D3");
            }
            else if (wall_window.isGaiaDefault == true)
            {
                gameObject3D = GameObject.Find(wall_window.gUID + "_3D");
            }
            // Setting transform.parent to null keeps the world pose, so every localPosition,
            // localScale and localRotation read below is in world space. The original parent is
            // remembered so the object can be re-attached after the DTO is built.
            if (gameObject3D != null && gameObject3D.transform.parent != null)
            {
                gameObject3DParent = gameObject3D.transform.parent.gameObject;
                gameObject3D.transform.parent = null;
            }
            CloudRenderProductDto pro = new CloudRenderProductDto();
            pro.isMiniVersion = wall_window.isMiniVersion;
            // Non-default openings need a numeric doorProductID, because long.Parse throws on
            // anything else. Gaia default models are sent with id 0.
            if (wall_window.isGaiaDefault == false)
            {
                pro.ProductID = long.Parse(wall_window.doorProductID);
            }
            else
            {
                pro.ProductID = 0;
            }
            // originalSize must hold at least three underscore-separated numbers in length, width,
            // height order; for example, "900_240_2100" gives 900, 240 and 2100.
            pro.Length = double.Parse(wall_window.originalSize.Split('_')[0]);
            pro.Width = double.Parse(wall_window.originalSize.Split('_')[1]);
            pro.Height = double.Parse(wall_window.originalSize.Split('_')[2]);

            if (gameObject3D != null)
            {
                pro.Scale = new CloudRenderScale();
                pro.Scale.X = gameObject3D.transform.localScale.x;
                pro.Scale.Y = gameObject3D.transform.localScale.y;
                pro.Scale.Z = gameObject3D.transform.localScale.z;

                pro.Coordinate = new CloudRenderPointDto();

                // For an L-window the render coordinate is the midpoint of the wall named by
                // wallGUID, not the object's position. MoveTowards by half the distance lands
                // halfway. For example, a start of (0,0) and an end of (4000,0) give a distance of
                // 4000 and a midpoint of (2000,0), which is then divided by
                // ShareMethods.exceptNum. The plan y goes into Z, and the height comes from the
                // object.
                if (wall_window.CurWinType == AttachmentType.Lwin)
                {
                    pro.Scale.X = gameObject3D.transform.localScale.x;
                    RoomWallDto _Wall = ShareMethods.GetWallDataByGUID(wall_window.wallGUID);
                    if (_Wall == null || _Wall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    RoomPointDto startPointDto = null;
                    RoomPointDto endPointDto = null;
                    ShareMethods.GetWallBeginAndEndPoint(_Wall, out startPointDto, out endPointDto);
                    if (startPointDto != null && endPointDto != null)
                    {
                        Vector2 v1 = new Vector2((float)startPointDto.x, (float)startPointDto.y);
                        Vector2 v2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);
                        float curDistance = Vector2.Distance(v1, v2);
                        Vector2 newV = Vector2.MoveTowards(v1, v2, curDistance / 2.0f);
                        pro.Coordinate.X = (double)newV.x / (double)ShareMethods.exceptNum;
                        pro.Coordinate.Y = gameObject3D.transform.localPosition.y;
                        pro.Coordinate.Z = (double)newV.y / (double)ShareMethods.exceptNum;
                    }
                    // LwinType 2 marks this leg, which comes from the opening's own list; the legs
                    // added in the DoubleFaceAttachment pass below use LwinType 1.
                    pro.LwinType = 2;
                    DoubleFaceAttachment lwinModel = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(wall_window.gUID);
                    if (lwinModel != null)
                    {
                        // The other leg's width is taken from LWinBSpecification.Width multiplied
                        // by 10. The field stays at its default when no double-face attachment has
                        // this GUID.
                        pro.LWinOtherWidth = lwinModel.LWinBSpecification.Width * 10;
                    }

                    // The "_3D2" object carries the scale of the joint between the two legs; if it
                    // is absent, LWinIncludedAngleScale stays null.
                    GameObject gameObject3DIncludeAngle = GameObject.Find(wall_window.gUID + "_3D2");
                    if (gameObject3DIncludeAngle != null)
                    {
                        pro.LWinIncludedAngleScale = new CloudRenderScale();
                        pro.LWinIncludedAngleScale.X = gameObject3DIncludeAngle.transform.localScale.x;
                        pro.LWinIncludedAngleScale.Y = gameObject3DIncludeAngle.transform.localScale.y;
                        pro.LWinIncludedAngleScale.Z = gameObject3DIncludeAngle.transform.localScale.z;
                    }
                    // AddLWinCoordinate is filled only when the wall's end point has data, and it
                    // holds the detached object's world position.
                    RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(_Wall.EndPointGUID);
                    if (wallEndPoint != null)
                    {
                        pro.AddLWinCoordinate = new CloudRenderPointDto();
                        pro.AddLWinCoordinate.X = gameObject3D.transform.localPosition.x;
                        pro.AddLWinCoordinate.Y = gameObject3D.transform.localPosition.y;
                        pro.AddLWinCoordinate.Z = gameObject3D.transform.localPosition.z;
                    }
                }
                else
                {
                    pro.LwinType = 0;
                    pro.Coordinate.X = gameObject3D.transform.localPosition.x;
                    pro.Coordinate.Y = gameObject3D.transform.localPosition.y;
                    pro.Coordinate.Z = gameObject3D.transform.localPosition.z;
                }
                //产品外径坐标
                string[] realSize = wall_window.realSize.Split('_');
                // realSize is read as width_thickness and each part is divided by 1000; for
                // example, "1200_240" gives a width of 1.2 and a thickness of 0.24. Both values
                // are used only for the probe offsets below.
                float thickness = float.Parse(realSize[1]) / 1000.0f;
                float width = float.Parse(realSize[0]) / 1000.0f;
                pro.WaiJingCoordinate = new CloudRenderPointDto();
                Products products = CSencesController.Instance.fnGetProducts(wall_window.doorProductID);
                // The product record's isMiniVersion overrides the flag copied from the opening,
                // and the later yaw flip uses the opening's own flag rather than this one.
                if (products.isMiniVersion != pro.isMiniVersion)
                {
                    pro.isMiniVersion = products.isMiniVersion;
                }
                // Probes both faces along the object's local forward axis. It moves forward by the
                // thickness and samples vp1, moves back twice and samples vp2, then moves forward
                // once, so the net displacement is zero. If isInPolygonOuterByVecs returns false
                // for vp1's x/z, vp2 is used; otherwise vp1 is used. With a thickness of 0.24 the
                // probes sit at +0.24 and -0.24.
                if (products.proSort == ProduceSortList.defultYangTai)
                {
                    gameObject3D.transform.Translate(Vector3.forward * thickness);
                    Vector3 vp1 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                    gameObject3D.transform.Translate(Vector3.forward * -thickness);
                    gameObject3D.transform.Translate(Vector3.forward * -thickness);
                    Vector3 vp2 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                    gameObject3D.transform.Translate(Vector3.forward * thickness);
                    if (ShareMethods.isInPolygonOuterByVecs(cplistTemp, new Vector2(vp1.x, vp1.z)) == false)
                    {
                        pro.WaiJingCoordinate.X = vp2.x;
                        pro.WaiJingCoordinate.Y = vp2.y;
                        pro.WaiJingCoordinate.Z = vp2.z;
                    }
                    else
                    {
                        pro.WaiJingCoordinate.X = vp1.x;
                        pro.WaiJingCoordinate.Y = vp1.y;
                        pro.WaiJingCoordinate.Z = vp1.z;
                    }
                }
                else if (ShareMethods.currentProgramData.ProviderVersion == 1)
                {
                    gameObject3D.transform.Translate(Vector3.forward * (thickness / 2.0f));
                    Vector3 vp1 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                    gameObject3D.transform.Translate(Vector3.forward * (-thickness / 2.0f));
                    gameObject3D.transform.Translate(Vector3.forward * (-thickness / 2.0f));
                    Vector3 vp2 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                    gameObject3D.transform.Translate(Vector3.forward * (thickness / 2.0f));
                    if (ShareMethods.isInPolygonOuterByVecs(cplistTemp, new Vector2(vp1.x, vp1.z)) == false)
                    {
                        pro.WaiJingCoordinate.X = vp2.x;
                        pro.WaiJingCoordinate.Y = vp2.y;
                        pro.WaiJingCoordinate.Z = vp2.z;
                    }
                    else
                    {
                        pro.WaiJingCoordinate.X = vp1.x;
                        pro.WaiJingCoordinate.Y = vp1.y;
                        pro.WaiJingCoordinate.Z = vp1.z;
                    }
                }
                else
                {
                    // This is the default probe, identical to the defultYangTai branch with the
                    // full thickness.
                    gameObject3D.transform.Translate(Vector3.forward * thickness);
                    Vector3 vp1 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                    gameObject3D.transform.Translate(Vector3.forward * -thickness);
                    gameObject3D.transform.Translate(Vector3.forward * -thickness);
                    Vector3 vp2 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                    gameObject3D.transform.Translate(Vector3.forward * thickness);
                    if (ShareMethods.isInPolygonOuterByVecs(cplistTemp, new Vector2(vp1.x, vp1.z)) == false)
                    {
                        pro.WaiJingCoordinate.X = vp2.x;
                        pro.WaiJingCoordinate.Y = vp2.y;
                        pro.WaiJingCoordinate.Z = vp2.z;
                    }
                    else
                    {
                        pro.WaiJingCoordinate.X = vp1.x;
                        pro.WaiJingCoordinate.Y = vp1.y;
                        pro.WaiJingCoordinate.Z = vp1.z;
                    }
                    // For an L-window the chosen point is replaced. Moving left by -width/2 is a
                    // move right by half the width, and the move back is thickness + 0.02. With a
                    // width of 1.2 and a thickness of 0.24 that is 0.6 right and 0.26 back. Both
                    // moves are reversed right after vp3 is sampled.
                    if (wall_window.CurWinType == AttachmentType.Lwin)
                    {
                        gameObject3D.transform.Translate(Vector3.left * (-width / 2.0f));
                        gameObject3D.transform.Translate(Vector3.forward * (-thickness - 0.02f));
                        Vector3 vp3 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                        pro.WaiJingCoordinate.X = vp3.x;
                        pro.WaiJingCoordinate.Y = vp3.y;
                        pro.WaiJingCoordinate.Z = vp3.z;
                        gameObject3D.transform.Translate(Vector3.left * (width / 2.0f));
                        gameObject3D.transform.Translate(Vector3.forward * (thickness + 0.02f));
                    }
                }
                // Because the object is detached, these Euler angles are its world rotation.
                pro.RotateAngle = new CloudRenderRotateAngle();
                pro.RotateAngle.X = gameObject3D.transform.localRotation.eulerAngles.x;
                pro.RotateAngle.Y = gameObject3D.transform.localRotation.eulerAngles.y;
                pro.RotateAngle.Z = gameObject3D.transform.localRotation.eulerAngles.z;
                // An L-window's yaw is replaced by the direction of the wall linked at the end
                // point of this wall's Gaia wall, as returned by anglefromLine, plus 180. For
                // example, a line angle of 90 gives 270 before the flip further down.
                if (wall_window.CurWinType == AttachmentType.Lwin)
                {
                    GaiaWall wall_ = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWall.gUID);
                    GaiaPoint endpoint = wall_.EndingPoint;
                    Vector2 m = new Vector2(endpoint.GetEndPointWall().StartingPoint.ToVector3().x, endpoint.GetEndPointWall().StartingPoint.ToVector3().z);
                    Vector2 n = new Vector2(endpoint.GetEndPointWall().EndingPoint.ToVector3().x, endpoint.GetEndPointWall().EndingPoint.ToVector3().z);
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(m, n);
                    angle += 180.0f;
                    pro.RotateAngle.Y = angle;
                }
                // Gaia default models are sent with texture 0 and isDefModel 1. Door, HalfWallLwin
                // and Window get model types 2, 5 and 3 and have their yaw reset to the object's
                // own yaw. Other default types keep the DTO's default model type and whatever yaw
                // was set above.
                if (wall_window.isGaiaDefault)
                {
                    pro.TextureID = 0;
                    pro.isDefModel = 1;
                    if (wall_window.CurWinType == AttachmentType.Door)
                    {
                        pro.defModelType = 2;
                        pro.RotateAngle.Y = gameObject3D.transform.localRotation.eulerAngles.y;
                    }
                    else if (wall_window.CurWinType == AttachmentType.HalfWallLwin)
                    {
                        pro.defModelType = 5;
                        pro.RotateAngle.Y = gameObject3D.transform.localRotation.eulerAngles.y;
                    }
                    else if (wall_window.CurWinType == AttachmentType.Window)
                    {
                        pro.defModelType = 3;
                        pro.RotateAngle.Y = gameObject3D.transform.localRotation.eulerAngles.y;
                    }
                }
                else
                {
                    pro.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(wall_window.doorProductID);
                }
                // Final yaw flip: 180 is added for every mini-version opening, and for non-mini
                // openings unless the product is defultYangTai. For example, a yaw of 90 becomes
                // 270.
                if (wall_window.isMiniVersion == true)
                {
                    pro.RotateAngle.Y = pro.RotateAngle.Y + 180;
                }
                else
                {
                    if (products.proSort == ProduceSortList.defultYangTai)
                    {
                    }
                    else
                    {
                        pro.RotateAngle.Y = pro.RotateAngle.Y + 180;
                    }
                }
                
                wallWindowList.Add(pro);
            }
            // Re-attaching keeps the world pose, and every Translate above was reversed, so the
            // object ends where it started, apart from float rounding.
            if (gameObject3DParent != null)
            {
                gameObject3D.transform.parent = gameObject3DParent.transform;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallWindowList 2");
        // Second pass: each Lwin-type DoubleFaceAttachment on the last wall of this wall's Gaia
        // wall yields one more DTO, built from its "_3D1" object and the opening data found by its
        // GUID. No DTO from this pass is added when the Gaia wall is missing or has no
        // attachments.
        GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_roomWall.gUID);
        if (wall != null)
        {
            List<DoubleFaceAttachment> dfas = wall.GetLastWall().GetDoubleFaceAttachments();
            if (dfas != null && dfas.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallWindowList 3");
                foreach (DoubleFaceAttachment lwinModel in dfas)
                {
                    if (lwinModel.Type == AttachmentType.Lwin)
                    {
                        RoomWallWindowDto wall_window = ShareMethods.searchWindowFromData(lwinModel.GUID);
                        GameObject gameObject3D = null;
                        GameObject gameObject3DParent = null;
                        gameObject3D = GameObject.Find(lwinModel.GUID + "_3D1");
                        if (gameObject3D != null && gameObject3D.transform.parent != null)
                        {
                            gameObject3DParent = gameObject3D.transform.parent.gameObject;
                            gameObject3D.transform.parent = null;
                        }
                        CloudRenderProductDto pro = new CloudRenderProductDto();
                        pro.isMiniVersion = wall_window.isMiniVersion;
                        // Unlike the first pass, there is no Gaia-default case here, so
                        // doorProductID must always parse as a number.
                        pro.ProductID = long.Parse(wall_window.doorProductID);
                        pro.Length = double.Parse(wall_window.originalSize.Split('_')[0]);
                        pro.Width = double.Parse(wall_window.originalSize.Split('_')[1]);
                        pro.Height = double.Parse(wall_window.originalSize.Split('_')[2]);

                        if (gameObject3D != null)
                        {
                            pro.Scale = new CloudRenderScale();
                            pro.Scale.X = gameObject3D.transform.localScale.x;
                            pro.Scale.Y = gameObject3D.transform.localScale.y;
                            pro.Scale.Z = gameObject3D.transform.localScale.z;

                            pro.Coordinate = new CloudRenderPointDto();

                            // This pass places the leg at the midpoint of _roomWall itself, not of
                            // wall_window.wallGUID, and uses the same half-distance MoveTowards
                            // step as the first pass.
                            if (wall_window.CurWinType == AttachmentType.Lwin)
                            {
                                RoomWallDto _Wall = ShareMethods.GetWallDataByGUID(_roomWall.gUID);
                                if (_Wall == null || _Wall.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                RoomPointDto startPointDto = null;
                                RoomPointDto endPointDto = null;
                                ShareMethods.GetWallBeginAndEndPoint(_Wall, out startPointDto, out endPointDto);
                                if (startPointDto != null && endPointDto != null)
                                {
                                    Vector2 v1 = new Vector2((float)startPointDto.x, (float)startPointDto.y);
                                    Vector2 v2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);
                                    float curDistance = Vector2.Distance(v1, v2);
                                    Vector2 newV = Vector2.MoveTowards(v1, v2, curDistance / 2.0f);
                                    pro.Coordinate.X = (double)newV.x / (double)ShareMethods.exceptNum;
                                    pro.Coordinate.Y = gameObject3D.transform.localPosition.y;
                                    pro.Coordinate.Z = (double)newV.y /(double)ShareMethods.exceptNum;
                                }
                                pro.LwinType = 1;
                                if (lwinModel != null)
                                {
                                    // The width is taken from Specification.Width times 10,
                                    // whereas the first pass uses LWinBSpecification.
                                    pro.LWinOtherWidth = lwinModel.Specification.Width * 10;
                                }

                                GameObject gameObject3DIncludeAngle = GameObject.Find(wall_window.gUID + "_3D2");
                                if (gameObject3DIncludeAngle != null)
                                {
                                    pro.LWinIncludedAngleScale = new CloudRenderScale();
                                    pro.LWinIncludedAngleScale.X = gameObject3DIncludeAngle.transform.localScale.x;
                                    pro.LWinIncludedAngleScale.Y = gameObject3DIncludeAngle.transform.localScale.y;
                                    pro.LWinIncludedAngleScale.Z = gameObject3DIncludeAngle.transform.localScale.z;
                                }
                                RoomPointDto wallEndPoint = ShareMethods.GetPointDataByGUID(_Wall.EndPointGUID);
                                if (wallEndPoint != null)
                                {
                                    pro.AddLWinCoordinate = new CloudRenderPointDto();
                                    pro.AddLWinCoordinate.X = gameObject3D.transform.localPosition.x;
                                    pro.AddLWinCoordinate.Y = gameObject3D.transform.localPosition.y;
                                    pro.AddLWinCoordinate.Z = gameObject3D.transform.localPosition.z;
                                }
                                string[] realSize = wall_window.realSize.Split('_');
                                // Both probe offsets come from LWinBSpecification divided by 100;
                                // for example, a Width of 24 and a Length of 120 give a thickness
                                // of 0.24 and a width of 1.2. The object moves left by thickness +
                                // 0.02 and forward by width/2, vp3 is sampled, and Vector3.right
                                // and Vector3.back undo both moves.
                                float thickness = lwinModel.LWinBSpecification.Width / 100.0f;
                                float width = lwinModel.LWinBSpecification.Length / 100.0f;
                                gameObject3D.transform.Translate(Vector3.left * (thickness + 0.02f));
                                gameObject3D.transform.Translate(Vector3.forward * (width / 2.0f));
                                Vector3 vp3 = new Vector3(gameObject3D.transform.localPosition.x, gameObject3D.transform.localPosition.y, gameObject3D.transform.localPosition.z);
                                pro.WaiJingCoordinate = new CloudRenderPointDto();
                                pro.WaiJingCoordinate.X = vp3.x;
                                pro.WaiJingCoordinate.Y = vp3.y;
                                pro.WaiJingCoordinate.Z = vp3.z;
                                gameObject3D.transform.Translate(Vector3.right * (thickness + 0.02f));
                                gameObject3D.transform.Translate(Vector3.back * (width / 2.0f));

                                // The yaw comes from the wall linked at the end point of the
                                // attachment's own wall face, plus 180. This pass applies no
                                // further flip, so the value is sent as computed, for example 90
                                // becomes 270.
                                GaiaWall wall_ = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(lwinModel.AttachedWallFaceGUID);
                                GaiaPoint endpoint = wall_.EndingPoint;
                                Vector2 m = new Vector2(endpoint.GetEndPointWall().StartingPoint.ToVector3().x, endpoint.GetEndPointWall().StartingPoint.ToVector3().z);
                                Vector2 n = new Vector2(endpoint.GetEndPointWall().EndingPoint.ToVector3().x, endpoint.GetEndPointWall().EndingPoint.ToVector3().z);
                                float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(m, n);
                                angle += 180.0f;
                                pro.RotateAngle = new CloudRenderRotateAngle();
                                pro.RotateAngle.X = gameObject3D.transform.localRotation.eulerAngles.x;
                                pro.RotateAngle.Y = angle;
                                pro.RotateAngle.Z = gameObject3D.transform.localRotation.eulerAngles.z;
                                
                                pro.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(wall_window.doorProductID);
                                wallWindowList.Add(pro);
                            }
                        }
                        if (gameObject3DParent != null)
                        {
                            gameObject3D.transform.parent = gameObject3DParent.transform;
                        }
                    }
                   
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallWindowList end");
    }
     
    /// <summary>
    /// Appends one DTO per live hole on _roomWall to wallHoleList, following the same detach, read
    /// and re-attach steps as GetWallWindowList but without any probing. The coordinate is the
    /// object's world position, and there is no L-window handling. Holes without a 3D object are
    /// not added.
    /// </summary>
    private void GetWallHoleList(RoomWallDto _roomWall, List<CloudRenderProductDto> wallHoleList, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallHoleList start");
        foreach (RoomWallHoleDto wall_Hole in _roomWall.WallHoleList)
        {
            if (wall_Hole == null || wall_Hole.DeleteStatus == 1)
            {
                continue;
            }
            GameObject gameObject3D = ShareMethods.GetProduct3DGObj(wall_Hole.gUID);
            // A Gaia default hole is looked up by its "_3D" object, replacing the product object.
            if (wall_Hole.isGaiaDefault == true)
            {
                gameObject3D = GameObject.Find(wall_Hole.gUID + "_3D");
            }
            GameObject gameObject3DParent = null;
            if (gameObject3D != null && gameObject3D.transform.parent != null)
            {
                gameObject3DParent = gameObject3D.transform.parent.gameObject;
                gameObject3D.transform.parent = null;
            }
            CloudRenderProductDto pro = new CloudRenderProductDto();
            pro.isMiniVersion = wall_Hole.isMiniVersion;
            // As with windows, only non-default holes parse doorProductID, and default ones get id
            // 0.
            if (wall_Hole.isGaiaDefault == false)
            {
                pro.ProductID = long.Parse(wall_Hole.doorProductID);
            }
            else
            {
                pro.ProductID = 0;
            }
            pro.Length = double.Parse(wall_Hole.originalSize.Split('_')[0]);
            pro.Width = double.Parse(wall_Hole.originalSize.Split('_')[1]);
            pro.Height = double.Parse(wall_Hole.originalSize.Split('_')[2]);

            if (gameObject3D != null)
            {
                pro.Scale = new CloudRenderScale();
                pro.Scale.X = gameObject3D.transform.localScale.x;
                pro.Scale.Y = gameObject3D.transform.localScale.y;
                pro.Scale.Z = gameObject3D.transform.localScale.z;
                pro.Coordinate = new CloudRenderPointDto();
                pro.Coordinate.X = gameObject3D.transform.localPosition.x;
                pro.Coordinate.Y = gameObject3D.transform.localPosition.y;
                pro.Coordinate.Z = gameObject3D.transform.localPosition.z;
                pro.RotateAngle = new CloudRenderRotateAngle();
                pro.RotateAngle.X = gameObject3D.transform.localRotation.eulerAngles.x;
                pro.RotateAngle.Y = gameObject3D.transform.localRotation.eulerAngles.y;
                pro.RotateAngle.Z = gameObject3D.transform.localRotation.eulerAngles.z;
                // A Gaia default hole is sent with texture 0, isDefModel 1 and model type 4; other
                // holes take the texture mapped to their product id.
                if (wall_Hole.isGaiaDefault == true)
                {
                    pro.TextureID = 0;
                    pro.isDefModel = 1;
                    pro.defModelType = 4; 
                }
                else
                {
                    pro.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(wall_Hole.doorProductID);
                }
                // Every hole's yaw is flipped by 180, with no mini-version or product exception;
                // for example, 0 becomes 180.
                pro.RotateAngle.Y = pro.RotateAngle.Y + 180;

                wallHoleList.Add(pro);
            }
            if (gameObject3DParent != null)
            {
                gameObject3D.transform.parent = gameObject3DParent.transform;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetWallHoleList end");
    }

    /// <summary>
    /// Appends wall DTOs for _room to cloudRender. First come the room's own walls as side 0. Then
    /// every live wall that no room lists comes in as sides 1 and 2, each with two fill walls
    /// closing its ends. The wall entries come from AddCloudRenderResultWall, and the fill walls
    /// come from AddCloudRenderResultFillWall.
    /// </summary>
    private void SetCloudRenderResultWallData(CloudRenderResult cloudRender, RoomDto _room)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultWallData start");
        foreach (string wallGUID in _room.WallGUIDList)
        {
            RoomWallDto wallTemp = ShareMethods.GetWallDataByGUID(wallGUID);
            GameObject wallObject = ShareMethods.getWallObjectByGUID(wallGUID);
            // A room wall is skipped when either its data or its scene object is missing.
            if (wallTemp == null || wallObject == null)
            {
                continue;
            }
            AddCloudRenderResultWall(cloudRender, _room, wallTemp, wallObject, 0);
            
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultWallData 1");
        foreach (RoomWallDto dto in ShareMethods.currentProgramData.WallList)
        {
            if (dto == null || dto.DeleteStatus == 1)
            {
                continue;
            }
            // Walls in _room's list were already handled above. Only walls outside it are checked
            // against the other rooms.
            if (_room.WallGUIDList.Contains(dto.gUID) == false)
            {
                // inNoOtherRoom stays true only when no other live room lists this wall. Deleted rooms and
                // _room itself are ignored here.
                bool inNoOtherRoom = true;
                foreach (RoomDto otherRoom in ShareMethods.currentProgramData.RoomList)
                {
                    if (otherRoom == null || otherRoom.DeleteStatus == 1 || otherRoom.gUID == _room.gUID)
                    {
                        continue;
                    }
                    if (otherRoom.WallGUIDList.Contains(dto.gUID))
                    {
                        inNoOtherRoom = false;
                        break;
                    }
                }
                if (inNoOtherRoom == true)
                {
                    RoomPointDto startPoint = ShareMethods.GetPointDataByGUID(dto.BeginPointGUID);
                    RoomPointDto endPoint = ShareMethods.GetPointDataByGUID(dto.EndPointGUID);
                    // Both end points must exist and be live (DeleteStatus 0), or the wall adds
                    // nothing.
                    if (startPoint != null && endPoint != null && startPoint.DeleteStatus == 0 && endPoint.DeleteStatus == 0)
                    {
                        GameObject wall = ShareMethods.getWallObjectByGUID(dto.gUID);
                        if (dto != null && wall != null)
                        {
                            // The same standalone wall is added twice, as side 1 and side 2.
                            AddCloudRenderResultWall(cloudRender, _room, dto, wall, 1);
                            AddCloudRenderResultWall(cloudRender, _room, dto, wall, 2);
                        }
                        // Fill walls need child objects named "wallmesh_a" and "wallmesh_b", each
                        // with a WallMeshInfo. If any is missing, the two side walls added above
                        // stay, but no fill walls are added.
                        GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wall, "wallmesh_a");
                        GameObject wallMeshB = ShareMethods.GetSubGameObjectBySubName(wall, "wallmesh_b");
                        if (wallMeshA == null || wallMeshB == null)
                        {
                            continue;
                        }
                        WallMeshInfo wmiA = wallMeshA.GetComponent<WallMeshInfo>();
                        WallMeshInfo wmiB = wallMeshB.GetComponent<WallMeshInfo>();
                        if (wmiA == null || wmiB == null)
                        {
                            continue;
                        }
                        // Type 2 joins A's first point to B's second point, and type 1 joins B's
                        // first point to A's second point. Together they close both ends of the
                        // wall.
                        AddCloudRenderResultFillWall(cloudRender, wmiA, wmiB, 2);
                        AddCloudRenderResultFillWall(cloudRender, wmiA, wmiB, 1);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCloudRenderResultWallData end");
    }

    /// <summary>
    /// 12.10 贴补墙体
    /// </summary>
    private void AddCloudRenderResultFillWall(CloudRenderResult cloudRender, WallMeshInfo wmiA, WallMeshInfo wmiB, int addType)
    {
        // Builds one end-closing wall between mesh faces A and B and appends it to
        // cloudRender.Walls, which must already exist. Both WallMeshInfo.points arrays need at
        // least two entries, and A's needs three. Any addType other than 1 takes the second
        // branch.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall start");
        CloudRenderWallDto wallFill = new CloudRenderWallDto();
        if (addType == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall 1");
            // The segment runs in plan x/z, stored as Begin/End X/Y. For example, B.points[0] at
            // (0,0,0.24) and A.points[1] at (0,0,0) give a length of 0.24.
            wallFill.BeginX = wmiB.points[0].x;
            wallFill.BeginY = wmiB.points[0].z;
            wallFill.EndX = wmiA.points[1].x;
            wallFill.EndY = wmiA.points[1].z;
            wallFill.WallLength = Vector3.Distance(wmiB.points[0], wmiA.points[1]);
            // In both branches the height is the distance from A.points[1] to A.points[2]; for
            // example, (0,0,0) and (0,2.8,0) give 2.8.
            wallFill.WallHigh = Vector3.Distance(wmiA.points[1], wmiA.points[2]);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall 2");
            wallFill.BeginX = wmiA.points[0].x;
            wallFill.BeginY = wmiA.points[0].z;
            wallFill.EndX = wmiB.points[1].x;
            wallFill.EndY = wmiB.points[1].z;
            wallFill.WallLength = Vector3.Distance(wmiA.points[0], wmiB.points[1]);
            wallFill.WallHigh = Vector3.Distance(wmiA.points[1], wmiA.points[2]);
        }
        // The fill wall uses longZeroNum as its texture and gets empty opening, window, hole and
        // line lists rather than null ones.
        wallFill.WallTextureID = longZeroNum;
        wallFill.Doors = new List<CloudRenderProductDto>();
        wallFill.Windows = new List<CloudRenderProductDto>();
        wallFill.Holes = new List<CloudRenderProductDto>();
        wallFill.YaoXians = new List<CloudRenderYaoXianDto>();

        cloudRender.Walls.Add(wallFill);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AddCloudRenderResultFillWall end");
    }
}
