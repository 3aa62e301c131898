/*
 * Builds the 3D scene geometry for a room from floor-plan data: the openings on a wall, the
 * ceiling and floor slabs, and the wall faces. GetDoorWinListByWall gathers a wall's doors,
 * windows, holes and double-face attachment into MyDoorWinInWall entries ordered along the wall.
 * returnLengthHeightMarginFlootByMyDoorWinInWall then reads size and floor offset back out of one
 * such entry. Create3DCeilAndFloor and Create3DWall each look up an existing scene object by name
 * and reuse it, or create and register one in all3DCeilingParent, all3DFloorParent or
 * all3DWallParent, so calling them again rebuilds meshes in place. Plan coordinates are divided by
 * exceptNum, and catalogue sizes also by furnitureScale, to get scene units.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;
using GaiaDrawingEnginee;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityVector2 = UnityEngine.Vector2;


public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Decodes one opening entry into scene-unit length, height, floor offset and GUID. The first
    /// non-null kind wins, checked as door, window, hole, then double-face attachment.
    /// </summary>
    private void returnLengthHeightMarginFlootByMyDoorWinInWall(RoomWallDto _wall, MyDoorWinInWall _doorWinInWall, out float length, out float height, out float marginFloor, out string guid)
    {
        // Outputs start at zero or null, so an entry that holds none of the four kinds, or a
        // double-face entry whose wall reports no attachment, yields zeros and a null GUID.
        length = 0;
        height = 0;
        marginFloor = 0;
        guid = null;

        if (_doorWinInWall._myDoor != null)
        {
            // realSize must have at least three '_'-separated parts; part 0 is used as length and
            // part 2 as height. For example, "800_120_2000" gives 800 and 2000, each divided by
            // furnitureScale and then by exceptNum, while part 1 is ignored.
            string[] _realS = _doorWinInWall._myDoor.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realS[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realS[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;

            // The floor offset is divided only by exceptNum, not by furnitureScale, unlike the two
            // sizes above.
            marginFloor = System.Convert.ToSingle(_doorWinInWall._myDoor.marginFloor) / ShareMethods.exceptNum;
            guid = _doorWinInWall._myDoor.gUID;
        }
        else if (_doorWinInWall._myWin != null)
        {
            string[] _realS = _doorWinInWall._myWin.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realS[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realS[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;

            marginFloor = System.Convert.ToSingle(_doorWinInWall._myWin.marginFloor) / ShareMethods.exceptNum;
            guid = _doorWinInWall._myWin.gUID;
        }
        else if (_doorWinInWall._myHole != null)
        {
            string[] _realS = _doorWinInWall._myHole.realSize.Split('_');
            length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realS[0]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;
            height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_realS[2]) / ShareMethods.furnitureScale / ShareMethods.exceptNum;

            marginFloor = System.Convert.ToSingle(_doorWinInWall._myHole.marginFloor) / ShareMethods.exceptNum;
            guid = _doorWinInWall._myHole.gUID;
        }
        else if (_doorWinInWall.doubleFaceAttachment != null)
        {
            // The attachment values are read from the entry itself, but only when the wall found
            // by this GUID currently reports a double-face attachment.
            GaiaWall _w = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
            if (_w.GetLWinBDoubleFaceAttachments() != null)
            {
                // Length comes from the Specification2 view of the spec and height from the base
                // spec. Neither is divided by furnitureScale, unlike the door, window and hole
                // branches.
                length = (_doorWinInWall.doubleFaceAttachment.LWinBSpecification as Specification2).Length / ShareMethods.exceptNum;
                height = (_doorWinInWall.doubleFaceAttachment.LWinBSpecification.Height / ShareMethods.exceptNum);
                // HeightFromGround is nullable; when it has no value, marginFloor stays 0.
                if(_doorWinInWall.doubleFaceAttachment.HeightFromGround != null)
                {
                    marginFloor = System.Convert.ToSingle(_doorWinInWall.doubleFaceAttachment.HeightFromGround.Value) / ShareMethods.exceptNum;
                }
                guid = _doorWinInWall.doubleFaceAttachment.GUID;
            }
        }
    }

    
	/// <summary>
    /// 返回房间下墙的门窗孔
    /// </summary>
    public void GetDoorWinListByWall(RoomWallDto _wall, out List<MyDoorWinInWall> doorWinInWall, bool isMarginBP)
    {
        // Fills doorWinInWall with one entry per live opening on the wall, each carrying
        // marginLeft as its distance from the chosen wall end, then sorts the list by that
        // distance. returnLengthHeightMarginFlootByMyDoorWinInWall can later read each entry's
        // sizes.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall start  ");
        
        // A fresh list is assigned on every call, so the out value is never null and is empty when
        // the wall has no openings.
        doorWinInWall = new List<MyDoorWinInWall>();
        
		RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        
        ShareMethods.GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);

        // The double-face attachment is added before the endpoint check, so it is returned even
        // when the wall endpoints cannot be found. Its marginLeft is half its spec length, not a
        // distance measured from a wall end.
        GaiaWall _w = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wall.gUID);
        if (_w != null && _w.GetLWinBDoubleFaceAttachments() != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 4  ");
            MyDoorWinInWall opening = new MyDoorWinInWall();

            opening.doubleFaceAttachment = _w.GetLWinBDoubleFaceAttachments();

            opening.marginLeft = (_w.GetLWinBDoubleFaceAttachments().LWinBSpecification as Specification2).Length/2;
            
            doorWinInWall.Add(opening);
        }
        

        // Without both endpoints, the per-type loops and the sort are skipped, and only the
        // attachment entry, if any, is returned.
        if (beginPoint != null && endPoint != null)
        {
            // isMarginBP chooses the reference end: true measures from the begin point, false from
            // the end point.
            UnityVector2 _pointV2 = new UnityVector2((float)beginPoint.x, (float)beginPoint.y);
            if (!isMarginBP)
            {
                _pointV2 = new UnityVector2((float)endPoint.x, (float)endPoint.y);
            }

            if (_wall.WallDoorList != null && _wall.WallDoorList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 1  ");
                foreach (RoomWallDoorDto door in _wall.WallDoorList)
                {
                    // Null entries and entries whose DeleteStatus is 1 are left out of the result.
                    if (door != null && door.DeleteStatus != 1)
                    {
                        MyDoorWinInWall opening = new MyDoorWinInWall();
                        opening._myDoor = door;
                        // Under ProviderVersion 2 an opening can belong to this wall as either its
                        // front wall or its back wall, and the matching distance field is used. If
                        // neither GUID matches, marginLeft keeps its initial value, but the entry
                        // is still added.
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (door.wallGUID == _wall.gUID)
                            {
                                // The distance along the wall is turned into a plan point, and
                                // marginLeft is that point's straight-line distance from the
                                // reference end. For example, a reference at (0,0) and an opening
                                // point at (300,0) give 300.
                                UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, door.distanceFromStart);
                                opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2);
                            }
                            else if (door.backWallGUID == _wall.gUID)
                            {
                            
                                UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, door.backWallDistanceFromStart);
                                opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2);
                            }
                        }
                        else
                        {
                            // Outside ProviderVersion 2 only the front distance is used, and
                            // lineWidth is subtracted. With the example above, the result becomes
                            // 300 minus lineWidth.
                            UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, door.distanceFromStart);
                            opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2) - ShareMethods.lineWidth;
                        }
                        doorWinInWall.Add(opening);
                    }
                }
            }
            // Windows follow the same front/back and version rules as doors.
            if (_wall.WallWindowList != null && _wall.WallWindowList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 2  ");
                foreach (RoomWallWindowDto window in _wall.WallWindowList)
                {
                    if (window != null && window.DeleteStatus != 1)
                    {
                        MyDoorWinInWall opening = new MyDoorWinInWall();
                        opening._myWin = window;

                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (window.wallGUID == _wall.gUID)
                            {
                                UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, window.distanceFromStart);
                                opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2);
                            }
                            else if (window.backWallGUID == _wall.gUID)
                            {

                                UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, window.backWallDistanceFromStart);
                                opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2);
                            }
                        }
                        else
                        {
                            UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, window.distanceFromStart);
                            opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2) - ShareMethods.lineWidth;
                        }
                        doorWinInWall.Add(opening);

                    }
                }
            }
            // Holes follow the same front/back and version rules as doors and windows.
            if (_wall.WallHoleList != null && _wall.WallHoleList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 3  ");
                foreach (RoomWallHoleDto hole in _wall.WallHoleList)
                {
                    if (hole != null && hole.DeleteStatus != 1)
                    {
                        MyDoorWinInWall opening = new MyDoorWinInWall();

                        opening._myHole = hole;
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            if (hole.wallGUID == _wall.gUID)
                            {
                                UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, hole.distanceFromStart);
                                opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2);
                            }
                            else if (hole.backWallGUID == _wall.gUID)
                            {

                                UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, hole.backWallDistanceFromStart);
                                opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2);
                            }
                        }
                        else
                        {
                            UnityVector2 doorV2 = ShareMethods.GetDisStartPointLocation(_wall.gUID, hole.distanceFromStart);
                            opening.marginLeft = DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(_pointV2, doorV2) - ShareMethods.lineWidth;
                        }
                        doorWinInWall.Add(opening);
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall 5  ");
            // This is an in-place exchange sort in ascending marginLeft, quadratic in the number
            // of openings. For example, margins [500, 120, 300] end as [120, 300, 500]. Entries
            // with equal margins may change their relative order.
            for (int i = 0; i < doorWinInWall.Count; i++)
            {
                for (int j = i + 1; j < doorWinInWall.Count; j++)
                {
                    if (doorWinInWall[i].marginLeft > doorWinInWall[j].marginLeft)
                    {
                        MyDoorWinInWall _t = doorWinInWall[i];
                        doorWinInWall[i] = doorWinInWall[j];
                        doorWinInWall[j] = _t;
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDoorWinListByWall end  ");

        return;
    }

    public void Create3DRoom(List<RoomDto> _roomList, List<RoomWallDto> _wallList)
    {
        
    }

    public void Create3DCeilAndFloor(RoomDto _room, bool isDiBan)
    {
        // Builds the room outline from its corner points, then creates or refreshes a ceiling
        // object at room height and a floor object at height 0. isDiBan selects the default floor
        // UV scale instead of the texture-size UV path.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor start  ");

        List<UnityVector2> _pointList = new List<UnityVector2>();
        List<string> _pointGUIDList = new List<string>();

        // A point is kept only once, only if it is not deleted, and only if the walls on its two
        // sides number more than one in total. This keeps points that join walls.
        foreach (string p in _room.PointGUIDList)
        {
            if (_pointGUIDList.Contains(p))
                continue;
            
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(p);
            if (_point == null || _point.DeleteStatus == 1)
                continue;

            List<RoomWallDto> _wallLeft = null;
            List<RoomWallDto> _wallRight = null;

            ShareMethods.GetWallsByPoint(_point, out _wallLeft, out _wallRight);
            if (_wallLeft != null && _wallRight != null && _wallRight.Count + _wallLeft.Count > 1)
            {
                if (!_pointGUIDList.Contains(p))
                {
                    _pointGUIDList.Add(p);
                }
            }
        }
        // Each room point, walked from last to first, is checked against the filtered GUID list.
        // _pointList is built only after this, from whatever _pointGUIDList then holds.
        for (int i = _room.PointGUIDList.Count - 1; i >= 0; i--)
        {
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(_room.PointGUIDList[i]);
            DrawHouseImage.current.checkPointRelation(_pointGUIDList, _point);
        }
        foreach (string p in _pointGUIDList)
        {
            RoomPointDto _point = ShareMethods.GetPointDataByGUID(p);
            if (_point == null || _point.DeleteStatus == 1)
                continue;

            // Plan x and y become scene x and z (via Vector2) after division by exceptNum.
            _pointList.Add(new UnityVector2(System.Convert.ToSingle(_point.x) / exceptNum, System.Convert.ToSingle(_point.y) / exceptNum));
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 1  ");


        bool _hasCeil = false;
        GameObject _ceil = null;

        // The ceiling is found by the name "<roomGUID>_3DCeil". Null entries are skipped, so
        // destroyed objects left in the list are ignored.
        foreach (GameObject co in all3DCeilingParent)
        {
            if (co != null)
            {
                if (co.name == _room.gUID + "_3DCeil")
                {
                    _hasCeil = true;
                    _ceil = co;

                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 2  ");

        if (!_hasCeil)
        {
            _ceil = new GameObject();
        }
        _ceil.name = _room.gUID + "_3DCeil";
        _ceil.tag = "Celling";

        // Only a newly created ceiling gets a mesh filter, a renderer and a Diffuse material; a
        // reused ceiling keeps its current material.
        if (!_hasCeil)
        {
            _ceil.AddComponent<MeshFilter>();
            _ceil.AddComponent<MeshRenderer>();
            _ceil.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor RefreshFloor");
        ShareMethods.RefreshFloor(_ceil, _pointList, true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 3  ");

        // All old colliders are removed before one is added again, so colliders do not pile up
        // over repeated rebuilds. Unity's Destroy takes effect at the end of the frame.
        if (_ceil.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] colliders = _ceil.GetComponents<MeshCollider>();
            foreach (MeshCollider m in colliders)
            {
                Destroy(m);
            }
        }

        // The collider is skipped only when some edge of the closed outline is shorter than 0.001
        // and ProviderVersion is 1. For example, consecutive points (0,0) and (0,0.0005) trigger
        // this. In every other case a collider is added.
        bool _isAddMeshCollider = true;

        // With two or fewer points the edge check does not run, and a collider is added.
        if (_pointList.Count > 2)
        {
            for (int j = 0; j < _pointList.Count; j++)
            {
                UnityVector2 _p1 = _pointList[j];

                UnityVector2 _p2 = UnityVector2.zero;
                // The last point is paired with the first, so the closing edge is checked too.
                if (j == _pointList.Count - 1)
                {
                    _p2 = _pointList[0];
                }
                else
                {
                    _p2 = _pointList[j + 1];
                }

                if (UnityVector2.Distance(_p1, _p2) < 0.001f)
                {
                    _isAddMeshCollider = false;

                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 4  ");

        if (!_isAddMeshCollider && ShareMethods.currentProgramData.ProviderVersion == 1)
        {

        }
        else
        {
            _ceil.AddComponent<MeshCollider>();
        }

        // The ceiling is lifted to room height and mirrored in y, so the same outline used for the
        // floor sits upside down at the top of the room.
        _ceil.transform.localPosition = new Vector3(0, ShareMethods.returnRoomHeight(_room), 0);
        _ceil.transform.localScale = new Vector3(1, -1, 1);

        if (!_hasCeil)
        {
            all3DCeilingParent.Add(_ceil);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor createfloor");

        bool _hasFloor = false;
        GameObject _floor = null;

        // The floor is found by the name "<roomGUID>_3DFloor", in the same way as the ceiling.
        foreach (GameObject co in all3DFloorParent)
        {
            if (co != null)
            {
                if (co.name == _room.gUID + "_3DFloor")
                {
                    _hasFloor = true;
                    _floor = co;

                    break;
                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 6  ");

        if (!_hasFloor)
        {
            _floor = new GameObject();
        }
        _floor.name = _room.gUID + "_3DFloor";
        _floor.tag = "Floor";

        if (!_hasFloor)
        {
            _floor.AddComponent<MeshFilter>();
            _floor.AddComponent<MeshRenderer>();

            // A new floor starts with the shared default wall material.
            _floor.GetComponent<Renderer>().material = GlobalObject.defWallMat;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 7  ");

        ShareMethods.RefreshFloor(_floor, _pointList, true);

        // UVs are recomputed only for an existing floor that already has a texture, when isDiBan
        // is false, and when floorTextureID parses as an integer above newDizhuanID. Because &&
        // stops early, int.Parse runs only after the first three tests pass, and it throws on a
        // non-integer ID.
        if (_hasFloor && _floor.GetComponent<Renderer>().material.mainTexture != null && !isDiBan && int.Parse(_room.floorTextureID) > ShareMethods.newDizhuanID)
        {
            // Tile size defaults to 600 by 600. TexSize "800_400" gives 800 by 400, while a value
            // without exactly two parts, such as "800", keeps the default.
            float _uvSizeX = 600f, _uvSizeY = 600f;

            if (_room.FloorTex.TexSize != string.Empty && _room.FloorTex.TexSize != null && _room.FloorTex.TexSize.Split('_').Length == 2)
            {
                _uvSizeX = float.Parse(_room.FloorTex.TexSize.Split('_')[0]);
                _uvSizeY = float.Parse(_room.FloorTex.TexSize.Split('_')[1]);
            }
            ShareMethods.Refresh3DFloorMesh(_floor, _uvSizeX, _uvSizeY, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 8  ");


        if (isDiBan)
        {
            // For isDiBan the default UV scale is used on both axes, after any texture-size pass
            // above.
            ShareMethods.Refresh3DFloorMesh(_floor, ShareMethods.defFloorUVScale, ShareMethods.defFloorUVScale, true);
        }
        if (_floor.GetComponent<MeshCollider>() != null)
        {
            MeshCollider[] colliders = _floor.GetComponents<MeshCollider>();
            foreach (MeshCollider m in colliders)
            {
                Destroy(m);
            }
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 9  ");

        // The floor collider follows the same short-edge and version rule as the ceiling.
        if (!_isAddMeshCollider && ShareMethods.currentProgramData.ProviderVersion == 1)
        {

        }
        else
        {
            _floor.AddComponent<MeshCollider>();
        }
        _floor.transform.localPosition = new Vector3(0, 0, 0);
        _floor.transform.localScale = new Vector3(1, 1, 1);

        if (!_hasFloor)
        {
            all3DFloorParent.Add(_floor);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor 10  ");

        // Both objects end up with a WallMeshInfo component; on reuse its points list is emptied
        // rather than a second component being added.
        WallMeshInfo wmi_ceil = _ceil.GetComponent<WallMeshInfo>();
        if (wmi_ceil == null)
        {
            wmi_ceil = _ceil.AddComponent<WallMeshInfo>();
        }
        else
        {
            wmi_ceil.points.Clear();
        }

        WallMeshInfo wmi_floor = _floor.GetComponent<WallMeshInfo>();
        if (wmi_floor == null)
        {
            wmi_floor = _floor.AddComponent<WallMeshInfo>();
        }
        else
        {
            wmi_floor.points.Clear();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DCeilAndFloor end  ");
    }

    public void Create3DWall(RoomWallDto wall, List<UnityVector2> v2, List<UnityVector2> beginUvPoints, List<UnityVector2> endUvPoints, bool v3Change)
    {
		

        // Turns the wall outline v2 (plan units) into a wall object with one vertical quad per
        // outline edge. Edges matching the two main faces become WallMesh_A and WallMesh_B; all
        // other edges, plus top and bottom caps, are merged into one ConsolidationMesh.
        // beginUvPoints and endUvPoints each need at least two points, otherwise the method
        // returns after only the room lookup.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall start  ");

        RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(wall.RoomDtoGuid);

        if (beginUvPoints.Count <= 1 || endUvPoints.Count <= 1)
            return;
        
        // An existing wall object is reused, and its children are then sorted out below.
        GameObject wallObj = ShareMethods.GetWall3DGObj(wall);

        bool _hasWall = false;
        GameObject _mainWallObj_A = null;
        GameObject _mainWallObj_B = null;

        int wallLayer = 0;

        if (wallObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 1  ");

            _hasWall = true;
            //检查子物体
            for (int c = wallObj.transform.childCount - 1; c >= 0; c--)
            {
                // The main faces and the merged mesh are kept. Other children with names shorter
                // than 20 characters are destroyed, and longer names survive. wallLayer is copied
                // from a main face so that the merged mesh can reuse it; it stays 0 when there is
                // none.
                GameObject _childObj = wallObj.transform.GetChild(c).gameObject;

                if (_childObj.name == "WallMesh_A")
                {
                    _mainWallObj_A = _childObj;
                    wallLayer = _mainWallObj_A.layer;
                }
                else if (_childObj.name == "WallMesh_B")
                {
                    _mainWallObj_B = _childObj;
                    wallLayer = _mainWallObj_B.layer;
                }
                else if (_childObj.name == "ConsolidationMesh")
                {
                    
                }
                else
                {
                    if (_childObj.name.Length < 20)
                    {
                        Destroy(_childObj);
                    }
                }
            }

        }

        //检查墙面是否为平顶
        if (_mainWallObj_A != null && _mainWallObj_B != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 2  ");

            bool _isFlatJoinA = true;
            float _mainHeightA = 0f;

            MeshFilter filterA = _mainWallObj_A.GetComponent<MeshFilter>();
            _mainHeightA = filterA.mesh.bounds.max.y;

            if (Mathf.Abs(ShareMethods.returnRoomHeight(_room) - _mainHeightA) < 0.001f)
            {
                _isFlatJoinA = false;
            }

            if (!_isFlatJoinA && v3Change)
            {
            }
        }

        if (!_hasWall)
        {
            // A new wall parent is registered in all3DWallParent so that later lookups and cleanup
            // can find it.
            wallObj = new GameObject();

            all3DWallParent.Add(wallObj);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 3  ");

        wallObj.name = wall.gUID;
        wallObj.tag = "WallParent";
        wallObj.transform.localPosition = new Vector3(0, 0, 0);


        List<Vector3> _wallTop = new List<Vector3>();
        List<Vector3> _wallBottom = new List<Vector3>();


        List<GameObject> _needConsolidationObjs = new List<GameObject>();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 4  ");

        // Top and bottom cap outlines collect v2 in reverse order. Each edge j to j+1, wrapping
        // from the last point to point 0, becomes a quad ordered top j, top j+1, bottom j+1,
        // bottom j.
        for (int j = 0; j < v2.Count; j++)
        {
            _wallTop.Add(new Vector3(System.Convert.ToSingle(v2[v2.Count - j - 1].x) / exceptNum, ShareMethods.returnRoomHeight(_room), System.Convert.ToSingle(v2[v2.Count - j - 1].y) / exceptNum));
            _wallBottom.Add(new Vector3(System.Convert.ToSingle(v2[v2.Count - j - 1].x) / exceptNum, 0, System.Convert.ToSingle(v2[v2.Count - j - 1].y) / exceptNum));

            List<Vector3> _wallPoints = new List<Vector3>();
            UnityVector2 v1;
            UnityVector2 v4;
            if (j == v2.Count - 1)
            {
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[j].x) / exceptNum, ShareMethods.returnRoomHeight(_room), System.Convert.ToSingle(v2[j].y) / exceptNum));
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[0].x) / exceptNum, ShareMethods.returnRoomHeight(_room), System.Convert.ToSingle(v2[0].y) / exceptNum));
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[0].x) / exceptNum, 0, System.Convert.ToSingle(v2[0].y) / exceptNum));
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[j].x) / exceptNum, 0, System.Convert.ToSingle(v2[j].y) / exceptNum));

                v1 = v2[j];
                v4 = v2[0];
            }
            else
            {
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[j].x) / exceptNum, ShareMethods.returnRoomHeight(_room), System.Convert.ToSingle(v2[j].y) / exceptNum));
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[j + 1].x) / exceptNum, ShareMethods.returnRoomHeight(_room), System.Convert.ToSingle(v2[j + 1].y) / exceptNum));
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[j + 1].x) / exceptNum, 0, System.Convert.ToSingle(v2[j + 1].y) / exceptNum));
                _wallPoints.Add(new Vector3(System.Convert.ToSingle(v2[j].x) / exceptNum, 0, System.Convert.ToSingle(v2[j].y) / exceptNum));

                v1 = v2[j];
                v4 = v2[j + 1];
            }


            // An edge is face A when its ends lie within 1 plan unit of beginUvPoints[1] and
            // endUvPoints[0], in either direction. Face B, below, uses beginUvPoints[0] and
            // endUvPoints[1].
            if (UnityVector2.Distance(v1, beginUvPoints[1]) < 1f && UnityVector2.Distance(v4, endUvPoints[0]) < 1f || UnityVector2.Distance(v4, beginUvPoints[1]) < 1f && UnityVector2.Distance(v1, endUvPoints[0]) < 1f)
            {
                // The top height is worked in plan units times furnitureScale and is lowered to
                // the smallest MarginFloor of live YaoXian entries whose WallMeshName contains
                // "a". For example, if exceptNum times furnitureScale is 1000, a 2.8 room gives
                // 2800, and a YaoXian at 2400 brings the top vertices down to 2.4.
                float _floorHeight = ShareMethods.returnRoomHeight(_room) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in wall.YaoXianList)
                    {
                        if (yaoxian.DeleteStatus == 1)
                            continue;

                        if (yaoxian.WallMeshName.Contains("a") && _floorHeight > yaoxian.MarginFloor)
                        {
                            _floorHeight = (float)yaoxian.MarginFloor;
                        }
                    }
                }

                // Only vertices above 0, which are the two top corners, are moved; the bottom
                // corners stay on the floor.
                for (int y=0;y< _wallPoints.Count;y++)
                {
                    if (_wallPoints[y].y > 0)
                    {
                        _wallPoints[y] = new Vector3(_wallPoints[y].x, _floorHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, _wallPoints[y].z);
                    }
                }

                // The existing A object is passed in so its mesh can be rebuilt instead of a
                // duplicate being created.
                Create3DWallMesh(wallObj, "WallMesh_A", _wallPoints, false, _mainWallObj_A);

            }
            else if (UnityVector2.Distance(v1, beginUvPoints[0]) < 1f && UnityVector2.Distance(v4, endUvPoints[1]) < 1f || UnityVector2.Distance(v4, beginUvPoints[0]) < 1f && UnityVector2.Distance(v1, endUvPoints[1]) < 1f)
            {

                // Face B is capped the same way, using YaoXian entries whose WallMeshName contains
                // "b".
                float _floorHeight = ShareMethods.returnRoomHeight(_room) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoxian in wall.YaoXianList)
                    {
                        if (yaoxian.DeleteStatus == 1)
                            continue;

                        if (yaoxian.WallMeshName.Contains("b") && _floorHeight > yaoxian.MarginFloor)
                        {
                            _floorHeight = (float)yaoxian.MarginFloor;
                        }
                    }
                }

                for (int y = 0; y < _wallPoints.Count; y++)
                {
                    if (_wallPoints[y].y > 0)
                    {
                        _wallPoints[y] = new Vector3(_wallPoints[y].x, _floorHeight / ShareMethods.exceptNum / ShareMethods.furnitureScale, _wallPoints[y].z);
                    }
                }

                Create3DWallMesh(wallObj, "WallMesh_B", _wallPoints, false, _mainWallObj_B);
            }
            else
            {
                // Each non-main edge gets a temporary mesh named by its index, which is merged and
                // destroyed later.
                GameObject _suduiWall = Create3DWallMesh(wallObj, "WallMesh" + j, _wallPoints, false, null);
                _needConsolidationObjs.Add(_suduiWall);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 5  ");
        // The reversed top and bottom outlines become the caps and join the merge list.
        GameObject _topWall = Create3DWallMesh(wallObj, "WallMesh_Top", _wallTop, true, null);

        _needConsolidationObjs.Add(_topWall);
        GameObject _bottomWall = Create3DWallMesh(wallObj, "WallMesh_Bottom", _wallBottom, true, null);
        _needConsolidationObjs.Add(_bottomWall);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall 6  ");

        // Edge lines are built first, then the side faces and caps are merged, then the opening
        // meshes are rebuilt from wall data, and finally the YaoXian on this wall are refreshed.
        CreateTiJiaoXianAndDingXianByData(wall, wallObj);

        ConsolidationMesh(_needConsolidationObjs, wallObj, wallLayer);

        CreateWinAndDoorWallMesh(wall);


        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Create3DWall end  ");
    }


    private void ConsolidationMesh(List<GameObject> meshObjs, GameObject wallParent, int layer)
    {
        // Merges the given meshes into one child named ConsolidationMesh under wallParent, reusing
        // that child if it exists. It then destroys the source objects, so every object passed in
        // must have a MeshFilter.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConsolidationMesh start  ");

        List<Vector3> _vertices = new List<Vector3>();
        List<int> _triangles = new List<int>();

        int _startIndexValue = 0;
        foreach (GameObject obj in meshObjs)
        {
            MeshFilter filter = obj.GetComponent<MeshFilter>();
            Mesh _mesh = filter.mesh;

            // Vertices are appended in list order, and each mesh's triangle indices are shifted by
            // the count of vertices already added. For example, after a 4-vertex quad, the next
            // mesh's index 0 becomes 4.
            foreach (Vector3 v in _mesh.vertices)
            {
                _vertices.Add(v);
            }
            foreach (int i in _mesh.triangles)
            {
                _triangles.Add(i + _startIndexValue);
            }
            _startIndexValue += _mesh.vertices.Length;
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConsolidationMesh 1  ");

        GameObject _mergeObj = null;
        GameObject _mergeWhileBlurObj = ShareMethods.GetSubGameObjectBySubName(wallParent, "ConsolidationMesh");


        if (_mergeWhileBlurObj != null)
        {
            _mergeObj = _mergeWhileBlurObj;
        }
        else
        {
            _mergeObj = new GameObject();
            _mergeObj.AddComponent<MeshRenderer>();
            _mergeObj.AddComponent<MeshFilter>();
        }


        Vector3[] _resultVectors = new Vector3[_vertices.Count];
        // The UV array is left at its default, so every merged vertex has UV (0,0).
        Vector2[] _resultUV = new Vector2[_vertices.Count];

        MeshFilter _resultMeshFilter = _mergeObj.GetComponent<MeshFilter>();

        for (int i = 0; i < _vertices.Count; i++)
        {
            _resultVectors[i] = _vertices[i];
        }
        _resultMeshFilter.mesh = ShareMethods.DrawMesh(_resultVectors, _resultUV, _triangles.ToArray());
        _mergeObj.name = "ConsolidationMesh";
        _mergeObj.transform.parent = wallParent.transform;



        foreach (GameObject obj in meshObjs)
        {
            Destroy(obj);
        }

        // The merged mesh always takes the WallOtherMat material from Resources and the layer
        // copied from the wall's main faces.
        _mergeObj.GetComponent<Renderer>().material = (Resources.Load("UnityCore/WallOtherMat") as Material);

        _mergeObj.layer = layer;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ConsolidationMesh end  ");
    }
}
