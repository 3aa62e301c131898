/*
 * Gathers the texture and product IDs to be rendered and returns them as JSON, answers queries
 * about the YaoXian entries stored on walls, and applies texture shift, tile-size and rotation
 * commands to scene objects. Everything reads shared static state: currentProgramData's room, wall
 * and product lists, and currentClickRoomGUID for the single-room case. The two UV methods take an
 * underscore-joined command whose first part picks the action. They edit the object's mesh or
 * material, then write the result into the DTO chosen by the object's tag. The resize path runs
 * the mesh rebuild first and then calls back into the shift path, so that a saved offset is
 * applied again to the new mesh.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using System.Management;
using System.Security.Cryptography;
using System.Security;

public partial class ShareMethods : MonoBehaviour {

    /// <summary>
    /// Fills RenderingAllArticle.AllFurnitureGUIDList with the texture IDs of floors, ceilings and
    /// wall faces and the product IDs of room products, doors, windows and holes. It then
    /// serialises the result with LitJson. A texture ID is counted only when it is non-null,
    /// non-empty and not "0"; product IDs are added as they are, with no such test. Nothing is
    /// de-duplicated, so a texture used on two surfaces is listed twice.
    /// </summary>
    public static string GetRenderingAllArticle()
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle");
        RenderingAllArticle _RenderingAllArticle = new RenderingAllArticle();
        // The count includes null and deleted entries. A program with one live room and one
        // deleted room therefore takes the single-room branch below. The wall tests in this branch
        // compare against RoomList[0] even when that entry is deleted.
        if (currentProgramData.RoomList.Count == 1)//全屋设计
        {
            foreach (RoomDto _Room in currentProgramData.RoomList) {
                if (_Room == null || _Room.DeleteStatus == 1)
                {
                    continue;
                }
                if (_Room.floorTextureID != null && _Room.floorTextureID.Length > 0 && _Room.floorTextureID!="0")
                {
                    _RenderingAllArticle.AllFurnitureGUIDList.Add(_Room.floorTextureID);
                }
                if (_Room.ceilingTextureID != null && _Room.ceilingTextureID.Length > 0 && _Room.ceilingTextureID != "0")
                {
                    _RenderingAllArticle.AllFurnitureGUIDList.Add(_Room.ceilingTextureID);
                }
            }
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 11");
            // Every live product in the program is added here, with no check on which room it
            // belongs to.
            foreach (RoomProductDto _RoomProduct in currentProgramData.RoomProductDtoList)
            {
                if (_RoomProduct == null || _RoomProduct.DeleteStatus == 1)
                {
                    continue;
                }
                _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomProduct.productID);
            }
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 22");
            foreach (RoomWallDto _RoomWall in currentProgramData.WallList) {
                if (_RoomWall == null || _RoomWall.DeleteStatus == 1)
                {
                    continue;
                }
                // The scene wall is found by the wall's gUID, and its two faces by the child names
                // "WallMesh_A" and "WallMesh_B". GetWallMeshInRoom then gives the room each face
                // lies in. A face's texture is taken only when that room is RoomList[0], and a
                // face that lies in no room (null) adds nothing.
                GameObject currentWallParent = getWallObjectByGUID(_RoomWall.gUID);
                GameObject currentWallA = GetSubGameObjectBySubName(currentWallParent, "WallMesh_A");
                GameObject currentWallB = GetSubGameObjectBySubName(currentWallParent, "WallMesh_B");
                RoomDto wallARoom = GetWallMeshInRoom(_RoomWall, currentWallA);
                RoomDto wallBRoom = GetWallMeshInRoom(_RoomWall, currentWallB);
                if (wallARoom!=null && wallARoom.gUID == currentProgramData.RoomList[0].gUID && _RoomWall.WallmeshATextureID != null && _RoomWall.WallmeshATextureID.Length > 0 && _RoomWall.WallmeshATextureID != "0")
                {
                    _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWall.WallmeshATextureID);
                }
                if (wallBRoom != null && wallBRoom.gUID == currentProgramData.RoomList[0].gUID && _RoomWall.WallmeshBTextureID != null && _RoomWall.WallmeshBTextureID.Length > 0 && _RoomWall.WallmeshBTextureID != "0")
                {
                    _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWall.WallmeshBTextureID);
                }
                // Doors, windows and holes are added for every live wall in this branch, whatever
                // room its faces border. Only the face textures above are filtered by room.
                if (_RoomWall.WallDoorList != null && _RoomWall.WallDoorList.Count > 0) {
                    foreach (RoomWallDoorDto _Art in _RoomWall.WallDoorList)
                    {
                        if (_Art == null || _Art.DeleteStatus == 1)
                        {
                            continue;
                        }
                        _RenderingAllArticle.AllFurnitureGUIDList.Add(_Art.doorProductID);
                    }
                }
                if (_RoomWall.WallWindowList != null && _RoomWall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto _RoomWallWindow in _RoomWall.WallWindowList)
                    {
                        if (_RoomWallWindow == null || _RoomWallWindow.DeleteStatus == 1)
                        {
                            continue;
                        }
                        _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWallWindow.doorProductID);
                    }
                }
                if (_RoomWall.WallHoleList != null && _RoomWall.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto _RoomWallHole in _RoomWall.WallHoleList)
                    {
                        if (_RoomWallHole == null || _RoomWallHole.DeleteStatus == 1)
                        {
                            continue;
                        }
                        _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWallHole.doorProductID);
                    }
                }
            }
        }
        else//单房间设计
        {
            shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 333");
            // Single-room path, scoped to the room whose GUID is in currentClickRoomGUID. If no
            // room is found, nothing is added and the JSON of an empty list is returned.
            RoomDto currenRoom = GetRoomDtoDataByGUID(currentClickRoomGUID);
            if (currenRoom != null) {
                if (currenRoom.floorTextureID != null && currenRoom.floorTextureID.Length > 0 && currenRoom.floorTextureID != "0")//地面贴图
                {
                    _RenderingAllArticle.AllFurnitureGUIDList.Add(currenRoom.floorTextureID);
                }
                if (currenRoom.ceilingTextureID != null && currenRoom.ceilingTextureID.Length > 0 && currenRoom.ceilingTextureID != "0")//顶面贴图
                {
                    _RenderingAllArticle.AllFurnitureGUIDList.Add(currenRoom.ceilingTextureID);
                }
                foreach (RoomWallDto _RoomWall in currentProgramData.WallList)
                {
                    if (_RoomWall == null || _RoomWall.DeleteStatus == 1)
                    {
                        continue;
                    }
                    GameObject currentWallParent = getWallObjectByGUID(_RoomWall.gUID);
                    GameObject currentWallA = GetSubGameObjectBySubName(currentWallParent, "WallMesh_A");
                    GameObject currentWallB = GetSubGameObjectBySubName(currentWallParent, "WallMesh_B");
                    RoomDto wallARoom = GetWallMeshInRoom(_RoomWall, currentWallA);
                    RoomDto wallBRoom = GetWallMeshInRoom(_RoomWall, currentWallB);
                    // A wall shared with a neighbouring room contributes only the face lying in
                    // this room. For example, face A here and face B next door adds only
                    // WallmeshATextureID.
                    if (wallARoom != null  && wallARoom.gUID == currenRoom.gUID && _RoomWall.WallmeshATextureID != null && _RoomWall.WallmeshATextureID.Length > 0 && _RoomWall.WallmeshATextureID != "0")
                    {
                        _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWall.WallmeshATextureID);
                    }
                    if (wallBRoom != null && wallBRoom.gUID == currenRoom.gUID && _RoomWall.WallmeshBTextureID != null && _RoomWall.WallmeshBTextureID.Length > 0 && _RoomWall.WallmeshBTextureID != "0")
                    {
                        _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWall.WallmeshBTextureID);
                    }
                    // Openings use a different test from the face textures. The wall's gUID must
                    // be listed in the room's WallGUIDList; the face-to-room match above is not
                    // used.
                    if (currenRoom != null && currenRoom.WallGUIDList.Contains(_RoomWall.gUID))
                    {
                        if (_RoomWall.WallDoorList != null && _RoomWall.WallDoorList.Count > 0)
                        {
                            foreach (RoomWallDoorDto _Art in _RoomWall.WallDoorList)
                            {
                                if (_Art == null || _Art.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                _RenderingAllArticle.AllFurnitureGUIDList.Add(_Art.doorProductID);
                            }
                        }
                        if (_RoomWall.WallWindowList != null && _RoomWall.WallWindowList.Count > 0)
                        {
                            foreach (RoomWallWindowDto _RoomWallWindow in _RoomWall.WallWindowList)
                            {
                                if (_RoomWallWindow == null || _RoomWallWindow.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWallWindow.doorProductID);
                            }
                        }
                        if (_RoomWall.WallHoleList != null && _RoomWall.WallHoleList.Count > 0)
                        {
                            foreach (RoomWallHoleDto _RoomWallHole in _RoomWall.WallHoleList)
                            {
                                if (_RoomWallHole == null || _RoomWallHole.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomWallHole.doorProductID);
                            }
                        }
                    }
                    
                }
                shareMethods.AddDiagnosisLogStrMessage("GetRenderingAllArticle 4444");
                foreach (RoomProductDto _RoomProduct in currentProgramData.RoomProductDtoList)
                {
                    if (_RoomProduct == null || _RoomProduct.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // A product belongs to the room when its RoomDtoGuid contains the room's gUID.
                    // Products with a null RoomDtoGuid are left out.
                    if (_RoomProduct.RoomDtoGuid != null && _RoomProduct.RoomDtoGuid.Contains(currenRoom.gUID))
                    {
                        _RenderingAllArticle.AllFurnitureGUIDList.Add(_RoomProduct.productID);
                    }
                }
            }
        }
        return JsonMapper.ToJson(_RenderingAllArticle);
    }

    /// <summary>
    /// //根据当前墙编号或墙数据，返还当前墙在该房间内的腰线集合,curWallName 跟curWall 只需要传递一个值
    /// </summary>
    public static List<YaoXianDto> ReturnCurWallYaoXianNum(string curWallName, RoomWallDto curWall,string roomName)
    {
        // curWallName wins when both are given; curWall is used only when the name is null. A name
        // that GetWallDataByGUID can't resolve does not fall back to curWall and gives an empty
        // list. Only live entries (DeleteStatus 0) whose RoomGUID equals roomName are returned. A
        // wall between two rooms therefore reports only the entries for the room asked about.
        shareMethods.AddDiagnosisLogStrMessage("ReturnCurWallYaoXianNum");
        List<YaoXianDto> myYaoXianList = new List<YaoXianDto>();
        RoomWallDto _ClickRWall = null;
        if (curWallName != null)
        {
            _ClickRWall = GetWallDataByGUID(curWallName);
        }
        else if (curWall != null)
        {
            _ClickRWall = curWall;
        }
        if (_ClickRWall != null)
        {
            // YaoXianList is iterated without a null check, so any wall that resolves must carry a
            // list.
            foreach (YaoXianDto _YaoXianDto in _ClickRWall.YaoXianList)
            {
                if (_YaoXianDto.DeleteStatus == 0 && _YaoXianDto.RoomGUID== roomName)
                {
                    myYaoXianList.Add(_YaoXianDto);
                }
            }
        }
        return myYaoXianList;
    }

    /// <summary>
    /// 检查房间每面墙上的腰线是否都少于2条
    /// </summary>
    /// <param name="_room">选中定制的房间</param>
    public static bool CheckYaoXianIsCreateAllWall(RoomDto _room)
    {
        shareMethods.AddDiagnosisLogStrMessage("CheckYaoXianIsCreateAllWall");
        bool isCreateAllWall = true;
        // Returns true only if every wall in the room's WallGUIDList has fewer than two live
        // entries for this room. A room with no walls gives true. A wall GUID that doesn't resolve
        // reaches ReturnCurWallYaoXianNum with both wall arguments null and counts as zero.
        foreach (string wallGuid in _room.WallGUIDList)
        {
            RoomWallDto curWall = GetWallDataByGUID(wallGuid);
            List<YaoXianDto> allList = ReturnCurWallYaoXianNum(null, curWall, _room.gUID);
            // The loop stops at the first wall with two or more entries. For example, counts 0, 1,
            // 2 return false at the third wall without looking at any later ones.
            if (allList.Count >= 2)
            {
                isCreateAllWall = false;
                break;
            }

        }
        
        return isCreateAllWall;
    }

    //返回同一分组的腰线集合
    public static List<YaoXianDto> getGroupYaoXianDto(string groupGUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("getGroupYaoXianDto");
        List<YaoXianDto> allYaoxianList = new List<YaoXianDto>();
        // A group GUID that is null, empty or five characters or shorter is treated as no group
        // and gives an empty list.
        if (groupGUID != null && groupGUID != string.Empty && groupGUID.Length > 5)
        {
            // Every non-deleted wall in the program is searched, not one room, so a group spread
            // over walls of several rooms comes back whole. The walls themselves are not
            // null-checked.
            foreach (RoomWallDto _wall in currentProgramData.WallList)
            {
                if (_wall.DeleteStatus == 1)
                {
                    continue;
                }
                if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
                {
                    for (int j = 0; j < _wall.YaoXianList.Count; j++)
                    {
                        if (_wall.YaoXianList[j].DeleteStatus == 0 && _wall.YaoXianList[j].MyGroupGUID == groupGUID)
                        {
                            allYaoxianList.Add(_wall.YaoXianList[j]);
                        }
                    }
                }

            }
        }
        return allYaoxianList;
    }

    //腰线分区材质包更改uv及mesh的形状
    /// <param name="cValue">0_x_y/1_3_3/2_x</param>
    public static void SetYaoxianUVMeshChange(GameObject currentObj, string cValue)
    {
        // cValue is split on '_', and the first part picks the action: "0" shifts UVs by x,y, "1"
        // sets tile size w,h, and "2" rotates by an angle in degrees. The change is then recorded
        // according to tag. A "yaoxianfenqu" object stores it in the YaoXianDto on its
        // FurnitureInfo3D, a "Wall" object in its wall face texture, and an "SGXFloor" object in
        // its floor product's ProductFloor. Other tags get the mesh or material change with
        // nothing stored. Non-numeric parts make float.Parse throw, and the exception is not
        // caught here.
        shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange cValue = "+cValue);
        if (currentObj == null || cValue == null || currentObj.GetComponent<MeshFilter>() == null)
        {
            return;
        }
        // For example, "0_Infinity_1" becomes "0_0_1" before parsing, so an infinite shift is
        // treated as zero.
        cValue = cValue.Replace("Infinity","0");//修复Infinity
        Mesh mesh = currentObj.GetComponent<MeshFilter>().mesh;

        // An empty cValue splits into one empty part, matches no branch and leaves the object
        // unchanged. A command with too few parts, such as "1_300", also does nothing.
        string[] valueArr = cValue.Split('_');

        //平移贴图
        if (valueArr[0] == "0" && valueArr.Length>=3)
        {
            shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 11");
            float x = float.Parse(valueArr[1]);
            float y = float.Parse(valueArr[2]);
            // If either value is still infinite, the method returns before the mesh is touched.
            if (float.IsInfinity(x) || float.IsInfinity(y)) {
                return;
            }
            // A new mesh is built from the same vertices and triangles, with every UV moved by (x,
            // y). The shift adds to whatever offset the UVs already carry.
            Vector2[] uv = new Vector2[mesh.uv.Length];
            for (var j = 0; j < mesh.uv.Length; j++)
            {
                uv[j] = new Vector2(mesh.uv[j].x + x, mesh.uv[j].y + y);

            }
            currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(mesh.vertices, uv, mesh.triangles);

            if (currentObj.CompareTag("yaoxianfenqu"))//平移贴图
            {
                YaoXianDto _YaoXianDto = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                float wallmeshTexOffsetX = 0;
                float wallmeshTexOffsetY = 0;
                if (_YaoXianDto.WallTex.TexOffset != null && _YaoXianDto.WallTex.TexOffset.Length > 0)
                {
                    string[] nums = _YaoXianDto.WallTex.TexOffset.Split('_');
                    wallmeshTexOffsetX = float.Parse(nums[0]);
                    wallmeshTexOffsetY = float.Parse(nums[1]);
                }
                // The stored offset accumulates in step with the total shift on the mesh. A stored
                // "0.5_0" plus a shift of 0.25, 0.1 becomes "0.75_0.1", and a missing offset
                // starts from zero. A stored value without '_' would make nums[1] fail.
                _YaoXianDto.WallTex.TexOffset = (x + wallmeshTexOffsetX) + "_" + (y + wallmeshTexOffsetY);
            }
            else if (currentObj.CompareTag("Wall"))//这里至墙体本体的材质进行操作
            {
                // The wall is found by the parent object's name, so a face must be a direct child
                // of the object named after the wall's GUID. "A" is tested before "B", so a name
                // containing both is treated as face A. A name with neither letter moves the UVs
                // but stores no offset.
                RoomWallDto _curWall = GetWallDataByGUID(currentObj.transform.parent.name);
                float wallmeshTexOffsetX = 0;
                float wallmeshTexOffsetY = 0;
                if (currentObj.name.Contains("A"))
                {
                    if (_curWall.WallMeshATex.TexOffset != null && _curWall.WallMeshATex.TexOffset.Length > 0)
                    {
                        string[] nums = _curWall.WallMeshATex.TexOffset.Split('_');
                        wallmeshTexOffsetX = float.Parse(nums[0]);
                        wallmeshTexOffsetY = float.Parse(nums[1]);
                    }
                    _curWall.WallMeshATex.TexOffset = (x + wallmeshTexOffsetX) + "_" + (y + wallmeshTexOffsetY);
                }
                else if (currentObj.name.Contains("B"))
                {
                    if (_curWall.WallMeshBTex.TexOffset != null && _curWall.WallMeshBTex.TexOffset.Length > 0)
                    {
                        string[] nums = _curWall.WallMeshBTex.TexOffset.Split('_');
                        wallmeshTexOffsetX = float.Parse(nums[0]);
                        wallmeshTexOffsetY = float.Parse(nums[1]);
                    }
                    _curWall.WallMeshBTex.TexOffset = (x + wallmeshTexOffsetX) + "_" + (y + wallmeshTexOffsetY);
                }
            }
            else if (currentObj.CompareTag("SGXFloor"))//这里只针对地面贴图进行操作,暂时应该也只需要进行这个地面操作
            {
                float floorTexOffsetX = 0;
                float floorTexOffsetY = 0;
                // The floor product is found by the grandparent's name, so the SGXFloor object
                // sits two levels below the product's root object.
                RoomProductDto _curFloorpp = GetProductDataByGUID(currentObj.transform.parent.parent.name);
                if (_curFloorpp.ProductFloor.TexOffset != null && _curFloorpp.ProductFloor.TexOffset.Length > 0)
                {
                    string[] nums = _curFloorpp.ProductFloor.TexOffset.Split('_');
                    floorTexOffsetX = float.Parse(nums[0]);
                    floorTexOffsetY = float.Parse(nums[1]);
                }
                _curFloorpp.ProductFloor.TexOffset = (x + floorTexOffsetX) + "_" + (y + floorTexOffsetY);
            }
        }
        else if (valueArr[0] == "1" && valueArr.Length >= 3)
        {
            shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22");
            // w and h are the tile width and height. Only their integer parts are stored: 600.8
            // and 300.2 are saved as "600_300".
            float w = float.Parse(valueArr[1]);
            float h = float.Parse(valueArr[2]);
            RoomWallDto _curWall = null;
            float maxWallMeshHeight = 0;
            if (currentObj.CompareTag("yaoxianfenqu"))
            {
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 aaa");
                YaoXianDto _YaoXianDto = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                _curWall = GetWallDataByGUID(_YaoXianDto.WallGUID);
                RoomDto _Room = GetRoomDtoDataByGUID(_curWall.RoomDtoGuid);
                // The height left above this entry is the room height minus its converted floor
                // margin. For example, a room height of 2.8 with a margin converting to 0.9 gives
                // 1.9. If another entry on the same face has a margin converting to 1.5, the loop
                // below lowers the limit to 0.6.
                maxWallMeshHeight = (float)(returnRoomHeight(_Room) - _YaoXianDto.MarginFloor / exceptNum / furnitureScale);
                foreach (YaoXianDto _YaoXian in _curWall.YaoXianList)
                {
                    if (_YaoXian.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // A higher trim on the same surface (case-insensitive name match) caps the
                    // height at the gap between the two margins. The nearest higher trim sets the
                    // cap.
                    if (_YaoXianDto.WallMeshName.ToLower() == _YaoXian.WallMeshName.ToLower() && _YaoXian.GUID != _YaoXianDto.GUID && _YaoXian.MarginFloor > _YaoXianDto.MarginFloor)
                    {
                        maxWallMeshHeight = Mathf.Min(maxWallMeshHeight, (float)(_YaoXian.MarginFloor - _YaoXianDto.MarginFloor) / exceptNum / furnitureScale);
                    }
                }
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 aaa 111");
                _YaoXianDto.WallTex.TexSize = ((int)w) + "_" + ((int)h);
                // The mesh is rebuilt for the new tile size within the height limit. This must
                // happen before the offset is applied again below, because the shift works on the
                // mesh's current UVs.
                AccordingLengWidthRefreshMesh(currentObj, w, h, maxWallMeshHeight);
                // TexOffset is reset to "0_0" before the recursive shift because the shift adds
                // its x,y onto the stored offset. Without the reset, a stored "0.5_0" would be
                // written back as "1_0". With it, the rebuilt mesh is moved by 0.5 and the stored
                // value ends as "0.5_0" again. A null or empty offset skips the shift.
                if (_YaoXianDto.WallTex.TexOffset != null && _YaoXianDto.WallTex.TexOffset.Length > 0)
                {
                    string storedTexOffset = _YaoXianDto.WallTex.TexOffset;
                    _YaoXianDto.WallTex.TexOffset = "0_0";
                    SetYaoxianUVMeshChange(currentObj, "0_" + storedTexOffset);
                }
            }
            else if (currentObj.CompareTag("Wall"))//这里至墙体本体的材质进行操作
            {
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 bbb");
                _curWall = GetWallDataByGUID(currentObj.transform.parent.name);
                RoomDto _Room = GetRoomDtoDataByGUID(_curWall.RoomDtoGuid);
                // On a wall face, the height limit starts at the room's full height.
                maxWallMeshHeight = returnRoomHeight(_Room);
                string wallSurName = "a";
                if (currentObj.name.Contains("A"))
                {
                    wallSurName = "a";
                    // The comparison uses the truncated size string. Sending 600.4 when "600_300"
                    // is already stored returns without rebuilding the mesh.
                    if (((int)w) + "_" + ((int)h)== _curWall.WallMeshATex.TexSize) {
                        return;
                    }
                    _curWall.WallMeshATex.TexSize = ((int)w) + "_" + ((int)h);
                }
                else if (currentObj.name.Contains("B"))
                {
                    wallSurName = "b";
                    if (((int)w) + "_" + ((int)h) == _curWall.WallMeshBTex.TexSize)
                    {
                        return;
                    }
                    _curWall.WallMeshBTex.TexSize = ((int)w) + "_" + ((int)h);
                }
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 bbb 111");
                if (_curWall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto _YaoXian in _curWall.YaoXianList)
                    {
                        if (_YaoXian.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // The lowest live entry whose WallMeshName contains this face's lowercase
                        // letter sets the limit, so the face mesh reaches up to it. For example, a
                        // room height of 2.8 with margins converting to 1.2 and 0.9 gives 0.9.
                        // Contains is case-sensitive here, unlike the ToLower comparison used in
                        // the entry branch above.
                        if (_YaoXian.WallMeshName.Contains(wallSurName) && maxWallMeshHeight > _YaoXian.MarginFloor / exceptNum / furnitureScale)
                        {
                            maxWallMeshHeight = (float)(_YaoXian.MarginFloor) / exceptNum / furnitureScale;
                        }
                    }
                }
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 bbb 222");
                AccordingLengWidthRefreshMesh(currentObj, w, h, maxWallMeshHeight);
            }
            else if (currentObj.CompareTag("SGXFloor"))//这里只针对地面贴图进行操作,暂时应该也只需要进行这个地面操作
            {
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 ccc");
                RoomProductDto _curFloorpp = GetProductDataByGUID(currentObj.transform.parent.parent.name);
                // With a fourth part, an unchanged size returns early and keeps the stored offset,
                // while a changed size first resets the offset to "0_0". With exactly three parts,
                // the size is always stored and the mesh rebuilt, and the offset is left as it is.
                if (valueArr.Length>3) {//说明初始化是一个地面材质包材质
                    if (_curFloorpp.ProductFloor.TexSize != ((int)w) + "_" + ((int)h))
                    {
                        _curFloorpp.ProductFloor.TexOffset = "0_0";
                    }
                    else {
                        return;
                    }

                }
                shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 22 ccc 111");
                _curFloorpp.ProductFloor.TexSize = ((int)w) + "_" + ((int)h);
                // The floor mesh is rebuilt for w and h without the height limit used for walls
                // and entries.
                Refresh3DWallMeshBaseLWSGX(currentObj, w, h);
            }
        }
        // This is a separate if rather than else-if, but valueArr[0] can match only one of "0",
        // "1" and "2", so at most one action runs per call.
        if (valueArr[0] == "2" && valueArr.Length >= 2)
        {
            shareMethods.AddLogStrMessage("SetYaoxianUVMeshChange 33");
            // The angle is converted from degrees to radians for the shader's _RotationSpeed, so
            // 90 becomes about 1.5708. TexAngle below stores the degrees as they were sent.
            float rotateDegress = (float.Parse(valueArr[1]) / 180.0f) * 3.1415927f;
            // The texture scale is read before the shader swap and written back at the end, so the
            // tiling is kept. Renderer.material gives this renderer its own material instance, so
            // the swap affects only this object.
            Vector2 scale = currentObj.GetComponent<Renderer>().material.mainTextureScale;
            Texture mainTexture = currentObj.GetComponent<Renderer>().material.mainTexture;
            currentObj.GetComponent<Renderer>().material.shader = Resources.Load("UnityCore/RotateUVs") as Shader;
            currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", rotateDegress);
            RoomWallDto _curWall = null;
            if (currentObj.CompareTag("yaoxianfenqu"))
            {
                YaoXianDto _YaoXianDto = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                _YaoXianDto.WallTex.TexAngle = float.Parse(valueArr[1]);
            }
            else if (currentObj.CompareTag("Wall"))//这里至墙体本体的材质进行操作
            {
                _curWall = GetWallDataByGUID(currentObj.transform.parent.name);
                if (currentObj.name.Contains("A"))
                {
                    _curWall.WallMeshATex.TexAngle = float.Parse(valueArr[1]);
                }
                else if (currentObj.name.Contains("B"))
                {
                    _curWall.WallMeshBTex.TexAngle = float.Parse(valueArr[1]);
                }
            }
            else if (currentObj.CompareTag("SGXFloor"))//这里只针对地面贴图进行操作,暂时应该也只需要进行这个地面操作
            {
                RoomProductDto _curFloorpp = GetProductDataByGUID(currentObj.transform.parent.parent.name);
                _curFloorpp.ProductFloor.TexAngle = float.Parse(valueArr[1]);
            }
            currentObj.GetComponent<Renderer>().material.mainTextureScale = scale;
        }
    }

    /// <summary>
    /// 主体柜子上的腰线
    /// </summary>
    public static void SetYaoxianOnZhuZiUVMeshChange(RoomProductDto _ZhuZiProDto, GameObject currentObj, string cValue)
    {
        // Takes the same command format and uses the same tag dispatch as SetYaoxianUVMeshChange,
        // but logs through AddDiagnosisLogStrMessage. _ZhuZiProDto is passed unchanged into the
        // recursive call in the resize path.
        shareMethods.AddDiagnosisLogStrMessage("SetYaoxianOnZhuZiUVMeshChange cValue = " + cValue);
        if (currentObj == null || cValue == null || currentObj.GetComponent<MeshFilter>() == null)
        {
            return;
        }
        cValue = cValue.Replace("Infinity", "0");//修复Infinity
        Mesh mesh = currentObj.GetComponent<MeshFilter>().mesh;

        string[] valueArr = cValue.Split('_');

        //平移贴图
        if (valueArr[0] == "0" && valueArr.Length >= 3)
        {
            shareMethods.AddDiagnosisLogStrMessage("SetYaoxianOnZhuZiUVMeshChange 111");
            float x = float.Parse(valueArr[1]);
            float y = float.Parse(valueArr[2]);
            if (float.IsInfinity(x) || float.IsInfinity(y))
            {
                return;
            }
            // As in SetYaoxianUVMeshChange, the mesh is rebuilt with every UV moved by (x, y), and
            // the shift is added to any offset the UVs already have.
            Vector2[] uv = new Vector2[mesh.uv.Length];
            for (var j = 0; j < mesh.uv.Length; j++)
            {
                uv[j] = new Vector2(mesh.uv[j].x + x, mesh.uv[j].y + y);

            }
            currentObj.GetComponent<MeshFilter>().mesh = DrawMesh(mesh.vertices, uv, mesh.triangles);

            if (currentObj.CompareTag("yaoxianfenqu"))//平移贴图
            {
                YaoXianDto _YaoXianDto = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                float wallmeshTexOffsetX = 0;
                float wallmeshTexOffsetY = 0;
                if (_YaoXianDto.WallTex.TexOffset != null && _YaoXianDto.WallTex.TexOffset.Length > 0)
                {
                    string[] nums = _YaoXianDto.WallTex.TexOffset.Split('_');
                    wallmeshTexOffsetX = float.Parse(nums[0]);
                    wallmeshTexOffsetY = float.Parse(nums[1]);
                }
                // The stored offset is the running total of all shifts: "0.5_0" plus 0.25, 0.1
                // gives "0.75_0.1".
                _YaoXianDto.WallTex.TexOffset = (x + wallmeshTexOffsetX) + "_" + (y + wallmeshTexOffsetY);
            }
            else if (currentObj.CompareTag("Wall"))//这里至墙体本体的材质进行操作
            {
                RoomWallDto _curWall = GetWallDataByGUID(currentObj.transform.parent.name);
                float wallmeshTexOffsetX = 0;
                float wallmeshTexOffsetY = 0;
                if (currentObj.name.Contains("A"))
                {
                    if (_curWall.WallMeshATex.TexOffset != null && _curWall.WallMeshATex.TexOffset.Length > 0)
                    {
                        string[] nums = _curWall.WallMeshATex.TexOffset.Split('_');
                        wallmeshTexOffsetX = float.Parse(nums[0]);
                        wallmeshTexOffsetY = float.Parse(nums[1]);
                    }
                    _curWall.WallMeshATex.TexOffset = (x + wallmeshTexOffsetX) + "_" + (y + wallmeshTexOffsetY);
                }
                else if (currentObj.name.Contains("B"))
                {
                    if (_curWall.WallMeshBTex.TexOffset != null && _curWall.WallMeshBTex.TexOffset.Length > 0)
                    {
                        string[] nums = _curWall.WallMeshBTex.TexOffset.Split('_');
                        wallmeshTexOffsetX = float.Parse(nums[0]);
                        wallmeshTexOffsetY = float.Parse(nums[1]);
                    }
                    _curWall.WallMeshBTex.TexOffset = (x + wallmeshTexOffsetX) + "_" + (y + wallmeshTexOffsetY);
                }
            }
            else if (currentObj.CompareTag("SGXFloor"))//这里只针对地面贴图进行操作,暂时应该也只需要进行这个地面操作
            {
                float floorTexOffsetX = 0;
                float floorTexOffsetY = 0;
                RoomProductDto _curFloorpp = GetProductDataByGUID(currentObj.transform.parent.parent.name);
                if (_curFloorpp.ProductFloor.TexOffset != null && _curFloorpp.ProductFloor.TexOffset.Length > 0)
                {
                    string[] nums = _curFloorpp.ProductFloor.TexOffset.Split('_');
                    floorTexOffsetX = float.Parse(nums[0]);
                    floorTexOffsetY = float.Parse(nums[1]);
                }
                _curFloorpp.ProductFloor.TexOffset = (x + floorTexOffsetX) + "_" + (y + floorTexOffsetY);
            }
        }
        else if (valueArr[0] == "1" && valueArr.Length >= 3)
        {
            shareMethods.AddDiagnosisLogStrMessage("SetYaoxianOnZhuZiUVMeshChange 22");
            float w = float.Parse(valueArr[1]);
            float h = float.Parse(valueArr[2]);
            RoomWallDto _curWall = null;
            float maxWallMeshHeight = 0;
            if (currentObj.CompareTag("yaoxianfenqu"))
            {
                // The entry's wall comes from its WallGUID, and the room from that wall's
                // RoomDtoGuid. The room height is then read from that room.
                YaoXianDto _YaoXianDto = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                _curWall = GetWallDataByGUID(_YaoXianDto.WallGUID);
                RoomDto _Room = GetRoomDtoDataByGUID(_curWall.RoomDtoGuid);
                // Room height minus the trim's floor margin gives the trim's available height; a
                // higher trim on the same surface caps it at the gap, and the nearest such trim
                // sets the cap.
                maxWallMeshHeight = (float)(returnRoomHeight(_Room) - _YaoXianDto.MarginFloor / exceptNum / furnitureScale);
                foreach (YaoXianDto _YaoXian in _curWall.YaoXianList)
                {
                    if (_YaoXian.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (_YaoXianDto.WallMeshName.ToLower() == _YaoXian.WallMeshName.ToLower() && _YaoXian.GUID != _YaoXianDto.GUID && _YaoXian.MarginFloor > _YaoXianDto.MarginFloor)
                    {
                        maxWallMeshHeight = Mathf.Min(maxWallMeshHeight, (float)(_YaoXian.MarginFloor - _YaoXianDto.MarginFloor) / exceptNum / furnitureScale);
                    }
                }
                _YaoXianDto.WallTex.TexSize = ((int)w) + "_" + ((int)h);
                // The mesh must be rebuilt before the stored offset is applied again on the next
                // line, since the shift moves the current UVs.
                AccordingLengWidthRefreshMesh(currentObj, w, h, maxWallMeshHeight);
                // The stored offset is sent through the shift path to move the rebuilt mesh's UVs.
                // A null or empty offset gives "0_", which splits into only two parts and moves
                // nothing.
                SetYaoxianOnZhuZiUVMeshChange(_ZhuZiProDto, currentObj, "0_" + _YaoXianDto.WallTex.TexOffset);
            }
            else if (currentObj.CompareTag("Wall"))//这里至墙体本体的材质进行操作
            {
                _curWall = GetWallDataByGUID(currentObj.transform.parent.name);
                RoomDto _Room = GetRoomDtoDataByGUID(_curWall.RoomDtoGuid);
                maxWallMeshHeight = returnRoomHeight(_Room);
                string wallSurName = "a";
                if (currentObj.name.Contains("A"))
                {
                    wallSurName = "a";
                    // An unchanged truncated size, such as 600.4 against a stored "600_300",
                    // returns before any rebuild.
                    if (((int)w) + "_" + ((int)h) == _curWall.WallMeshATex.TexSize)
                    {
                        return;
                    }
                    _curWall.WallMeshATex.TexSize = ((int)w) + "_" + ((int)h);
                }
                else if (currentObj.name.Contains("B"))
                {
                    wallSurName = "b";
                    if (((int)w) + "_" + ((int)h) == _curWall.WallMeshBTex.TexSize)
                    {
                        return;
                    }
                    _curWall.WallMeshBTex.TexSize = ((int)w) + "_" + ((int)h);
                }
                if (_curWall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto _YaoXian in _curWall.YaoXianList)
                    {
                        if (_YaoXian.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // The limit falls to the lowest live entry whose WallMeshName contains
                        // this face's lowercase letter. For example, margins converting to 1.2 and
                        // 0.9 under a room height of 2.8 give 0.9.
                        if (_YaoXian.WallMeshName.Contains(wallSurName) && maxWallMeshHeight > _YaoXian.MarginFloor / exceptNum / furnitureScale)
                        {
                            maxWallMeshHeight = (float)(_YaoXian.MarginFloor) / exceptNum / furnitureScale;
                        }
                    }
                }
                AccordingLengWidthRefreshMesh(currentObj, w, h, maxWallMeshHeight);
            }
            else if (currentObj.CompareTag("SGXFloor"))//这里只针对地面贴图进行操作,暂时应该也只需要进行这个地面操作
            {
                RoomProductDto _curFloorpp = GetProductDataByGUID(currentObj.transform.parent.parent.name);
                // A fourth part keeps an unchanged size as it is (early return) and resets the
                // offset on a new size. Three parts always store the size and rebuild the mesh.
                if (valueArr.Length > 3)
                {//说明初始化是一个地面材质包材质
                    if (_curFloorpp.ProductFloor.TexSize != ((int)w) + "_" + ((int)h))
                    {
                        _curFloorpp.ProductFloor.TexOffset = "0_0";
                    }
                    else
                    {
                        return;
                    }

                }
                _curFloorpp.ProductFloor.TexSize = ((int)w) + "_" + ((int)h);
                Refresh3DWallMeshBaseLWSGX(currentObj, w, h);
            }
        }
        if (valueArr[0] == "2" && valueArr.Length >= 2)
        {
            shareMethods.AddDiagnosisLogStrMessage("SetYaoxianOnZhuZiUVMeshChange 333");
            // The degrees are converted to radians for the shader (180 gives about 3.1416), while
            // TexAngle stores the degrees as sent. The texture scale is kept across the shader
            // swap.
            float rotateDegress = (float.Parse(valueArr[1]) / 180.0f) * 3.1415927f;
            Vector2 scale = currentObj.GetComponent<Renderer>().material.mainTextureScale;
            Texture mainTexture = currentObj.GetComponent<Renderer>().material.mainTexture;
            currentObj.GetComponent<Renderer>().material.shader = Resources.Load("UnityCore/RotateUVs") as Shader;
            currentObj.GetComponent<Renderer>().material.SetFloat("_RotationSpeed", rotateDegress);
            RoomWallDto _curWall = null;
            if (currentObj.CompareTag("yaoxianfenqu"))
            {
                YaoXianDto _YaoXianDto = currentObj.GetComponent<FurnitureInfo3D>().yaoXianDto;
                _YaoXianDto.WallTex.TexAngle = float.Parse(valueArr[1]);
            }
            else if (currentObj.CompareTag("Wall"))//这里至墙体本体的材质进行操作
            {
                _curWall = GetWallDataByGUID(currentObj.transform.parent.name);
                if (currentObj.name.Contains("A"))
                {
                    _curWall.WallMeshATex.TexAngle = float.Parse(valueArr[1]);
                }
                else if (currentObj.name.Contains("B"))
                {
                    _curWall.WallMeshBTex.TexAngle = float.Parse(valueArr[1]);
                }
            }
            else if (currentObj.CompareTag("SGXFloor"))//这里只针对地面贴图进行操作,暂时应该也只需要进行这个地面操作
            {
                RoomProductDto _curFloorpp = GetProductDataByGUID(currentObj.transform.parent.parent.name);
                _curFloorpp.ProductFloor.TexAngle = float.Parse(valueArr[1]);
            }
            currentObj.GetComponent<Renderer>().material.mainTextureScale = scale;
        }
    }
}
